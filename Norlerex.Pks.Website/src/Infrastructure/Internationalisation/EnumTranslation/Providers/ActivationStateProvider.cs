/*
 * Turns an ActivationState value into display text. The static constructor fills a static map
 * once, giving each value a language key. Translate looks the key up there and passes it to
 * EnumTranslationProvider.Translate, so the translation service must be set first.
 */
namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;

using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

/// <summary>
/// Maps ActivationState values to translation keys.
/// </summary>
public class ActivationStateProvider
{
    private static readonly Dictionary<ActivationState, string> Translations;

    static ActivationStateProvider()
    {
        // Only Activated and Deactivated get keys. For example, Activated maps to
        // ActivationStateActivated, and the service supplies its text.
        Translations = new Dictionary<ActivationState, string>
        {
            [ActivationState.Activated] = "ActivationStateActivated",
            [ActivationState.Deactivated] = "ActivationStateDeactivated"
        };
    }

    public IEnumerable<SelectListItem> All()
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// A value missing from the map throws KeyNotFoundException.
    /// </summary>
    public string Translate(ActivationState value)
    {
        var languageKey = Translations[value];
        return EnumTranslationProvider.Translate(languageKey);
    }
}
