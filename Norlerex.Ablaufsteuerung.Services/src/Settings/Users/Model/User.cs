/*
 * User record read from and posted to the users settings URI by UserService; when created with an
 * empty UserId, CreateOrUpdate fills the id in from the server reply.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Users.Model
{
    using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

    [ArrayDimensions(50)]
    public class User
    {
        public string UserId { get; set; }

        public string UserName { get; set; }

        public UserGroup UserGroup { get; set; }

        public bool IsEditable { get; set; }

        public string ApiToken { get; set; }

        public bool IsUserActive { get; set; }

        public int? TimeSpanUntilAutoLogout { get; set; }
    }
}
