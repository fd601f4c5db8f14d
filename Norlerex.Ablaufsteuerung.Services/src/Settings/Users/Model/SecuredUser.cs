/*
 * A User that also carries a keyphrase string next to the inherited fields.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Users.Model
{
    public class SecuredUser : User
    {
        public string Keyphrase { get; set; }
    }
}
