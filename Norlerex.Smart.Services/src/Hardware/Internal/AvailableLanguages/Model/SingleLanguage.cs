namespace Norlerex.Smart.Services.Hardware.Internal.AvailableLanguages.Model;

/// <summary>
/// Describes a a single language
/// </summary>
public sealed class SingleLanguage
{
    /// <summary>
    /// The language code
    /// </summary>
    public string? IsoCode { get; set; }

    /// <summary>
    /// The language description / name
    /// </summary>
    public string? LanguageDescription { get; set; }
}
