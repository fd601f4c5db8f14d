namespace Norlerex.Smart.Services.Hardware.Settings.Users.Model
{
    /// <summary>
    /// Represents a user together with its key phrase.
    /// </summary>
    public class SecuredUser : User
    {
        /// <summary>
        /// Gets or sets the key phrase.
        /// </summary>
        public string Keyphrase { get; set; }
    }
}
