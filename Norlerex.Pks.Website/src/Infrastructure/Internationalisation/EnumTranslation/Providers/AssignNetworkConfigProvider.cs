/*
 * Maps each AssignNetworkConfig value to a language key and turns those keys into translated text.
 * It does this either as a select list of every option or for a single value.
 */
namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;

using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

public sealed class AssignNetworkConfigProvider
{
    private static readonly Dictionary<AssignNetworkConfig, string> Translations;

    static AssignNetworkConfigProvider()
    {
        // Built once per process; both public methods only read it.
        Translations = new Dictionary<AssignNetworkConfig, string>
        {
            [AssignNetworkConfig.Dhcp] = "AssignNetworkConfigDhcp",
            [AssignNetworkConfig.Manual] = "AssignNetworkConfigManual"
        };
    }

    public IEnumerable<SelectListItem> All()
    {
        var items = new List<SelectListItem>();
        foreach(var entry in Translations)
        {
            // Text is the translated key and value is the enum member name, e.g. "Dhcp", so the
            // submitted form value is the member name rather than a number.
            var item = new SelectListItem(EnumTranslationProvider.Translate(entry.Value), entry.Key.ToString());
            items.Add(item);
        }

        return items;
    }

    public string Translate(AssignNetworkConfig value)
    {
        // A value with no entry in the dictionary throws KeyNotFoundException.
        var languageKey = Translations[value];
        return EnumTranslationProvider.Translate(languageKey);
    }
}
