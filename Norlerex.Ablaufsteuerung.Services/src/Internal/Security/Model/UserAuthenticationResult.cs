/*
 * Successful reply of the authentication call: the user's id, user group and API token. They can
 * be set one by one when the reply is filled, or all at once through the constructor.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Security.Model
{
    public sealed class UserAuthenticationResult
    {
        public string UserId { get; set; }

        public UserGroup UserGroup { get; set; }

        public string ApiToken { get; set; }

        public UserAuthenticationResult() { }

        public UserAuthenticationResult(string userId, UserGroup userGroup, string apiToken)
        {
            UserId = userId;
            UserGroup = userGroup;
            ApiToken = apiToken;
        }
    }
}
