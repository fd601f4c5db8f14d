/*
 * Username and password for the user-name ACL; ToString shows the username but masks the password.
 */
namespace Norlerex.Domain.OpcUa.Server.Model
{
    public class UserCredential
    {
        public string Username { get; set; }
        public string Password { get; set; }

        public override string ToString()
        {
            return "Username: " + Username + "; Password: ***;";
        }
    }
}
