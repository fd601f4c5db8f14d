using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Pks.Services.Hardware.Internal.Security.Model
{
    /// <summary>
    /// Authentication result for a user
    /// </summary>
    public sealed class UserAuthenticationResult
    {
        /// <summary>
        /// The User Identifier of the user to be authenticated
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// The usergroup of the user to be authenticated
        /// </summary>
        public UserGroup UserGroup { get; set; }
        /// <summary>
        /// The Api-User-Token of the user to be authenticated
        /// </summary>
        public string ApiToken { get; set; }
        /// <summary>
        /// Standard contructor
        /// </summary>
        public UserAuthenticationResult()
        { }
        /// <summary>
        /// Customized constructor
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="userGroup"></param>
        /// <param name="apiToken"></param>
        public UserAuthenticationResult(string userId, UserGroup userGroup, string apiToken)
        {
            // Copies the values as given. A null token or id is stored unchanged.
            UserId = userId;
            UserGroup = userGroup;
            ApiToken = apiToken;
        }
    }
}
