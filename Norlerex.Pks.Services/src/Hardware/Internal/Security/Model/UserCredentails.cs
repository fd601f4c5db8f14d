namespace Norlerex.Pks.Services.Hardware.Internal.Security.Model
{
    /// <summary>
    /// DTO for transmission of user credentials
    /// </summary>
    public sealed class UserCredentails
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        public UserCredentails(string userName, string password)
        {
            // Both values are fixed at construction and have no setters, so a credentials object
            // cannot be changed after it is built.
            UserName = userName;
            Password = password;
        }
        /// <summary>
        /// Gets the username.
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// Gets keyphrase for the user
        /// </summary>
        public string Password { get; }
    }
}
