namespace Norlerex.Smart.Services.Hardware.Settings.Users.Model
{
    /// <summary>
    /// Represents a user.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Gets or sets a value indicating the Id of a user.
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets a value representing the name of the user.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets a value representing the user name as lower case (since windows is not case-sensitive).
        /// </summary>
        public string UserNameToLower { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the user group of the user (e.g. administrator etc.)
        /// </summary>
        public UserGroup UserGroup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user is editable by the frontend.
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets the api token.
        ///    Is not null or empty when the user group is api user.
        /// </summary>
        public string ApiToken { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this user is active.
        /// </summary>
        public bool IsUserActive { get; set; }

        /// <summary>
        /// The minimum char length of the plain text password.
        /// </summary>
        public const int MinPasswdLength  = 4;

        /// <summary>
        /// The maximum char length of the plain text password.
        /// </summary>
        public const int MaxPasswdLength  = 20;
        
        /// <summary>
        /// The minimum char length of the user-name.
        /// </summary>
        public const int MinLengthUserName  = 2;

        /// <summary>
        /// The maximum char length of the user-name.
        /// </summary>
        public const int MaxLengthUserName  = 20;
    }
}
