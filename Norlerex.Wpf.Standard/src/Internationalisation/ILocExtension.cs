namespace Norlerex.Wpf.Standard.Internationalisation;

/// <summary>
/// A translated text that LocalizationManager updates when the culture changes.
/// </summary>
public interface ILocExtension
{
    string TranslationName { get; }
    bool IsControlAlive { get; }
    void UpdateVisibleContent(string translation);
}
