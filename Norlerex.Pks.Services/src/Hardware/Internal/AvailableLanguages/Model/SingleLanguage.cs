namespace Norlerex.Pks.Services.Hardware.Internal.AvailableLanguages.Model
{
    /// <summary>
    /// DTO for available languages.
    /// </summary>
    public sealed class SingleLanguage
    {
        /// <summary>
        /// IsoCode
        /// </summary>
        public string IsoCode { get; set; }
        /// <summary>
        /// Language description
        /// </summary>
        public string LanguageDescription { get; set; }
    }
}
