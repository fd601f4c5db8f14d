namespace Norlerex.Pks.Services.Hardware.Internal.Security.Model
{
    /// <summary>
    /// DTO for transmission of the password
    /// </summary>
    public sealed class Password
    {
        /// <summary>
        /// Gets or Sets the new password.
        /// </summary>
        public string Keyphrase { get; set; }
    }
}
