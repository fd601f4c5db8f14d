/*
 * Login request that Authenticate posts: user name, password and a flag that asks for a password
 * change. All three are fixed at construction and cannot be changed.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Security.Model
{
    public sealed class UserCredentails
    {
        public UserCredentails(string userName, string password, bool passwordChangeRequested)
        {
            UserName = userName;
            Password = password;
            PasswordChangeRequested = passwordChangeRequested;
        }

        public string UserName { get; }
        public string Password { get; }
        public bool PasswordChangeRequested { get; }
    }
}
