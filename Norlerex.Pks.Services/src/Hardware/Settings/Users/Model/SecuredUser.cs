/*
 * A user that also carries a Keyphrase string alongside the User fields.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.Users.Model
{
    public class SecuredUser : User
    {
        public string Keyphrase { get; set; }
    }
}
