/*
 * User account data exchanged with the users settings endpoints, with length bounds for names and
 * passwords declared as constants.
 */
namespace Norlerex.Pks.Services.Hardware.Settings.Users.Model
{
    public class User
    {
        /// <summary>
        /// These bounds are only declared here; no code shown in this class enforces them.
        /// </summary>
        public const int MinPasswdLength = 4;
        public const int MaxPasswdLength = 20;
        public const int MinLengthUserName = 2;
        public const int MaxLengthUserName = 20;

        public string UserId { get; set; }
        public string UserName { get; set; }
        public string UserNameToLower { get; set; }
        public UserGroup UserGroup { get; set; }
        public bool IsEditable { get; set; }
        public string ApiToken { get; set; }
        public bool IsUserActive { get; set; }
    }
}
