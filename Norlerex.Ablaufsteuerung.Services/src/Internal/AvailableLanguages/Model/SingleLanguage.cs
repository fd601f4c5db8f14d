/*
 * Pairs a language's ISO code with its human-readable description string.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.AvailableLanguages.Model
{
    public sealed class SingleLanguage
    {
        public string IsoCode { get; set; }
        public string LanguageDescription { get; set; }
    }
}
