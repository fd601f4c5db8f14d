/*
 * Gives display text and dropdown options for DeviceType values. Both come from one static map of
 * language keys, which the static constructor fills once. All and Translate both pass keys through
 * EnumTranslationProvider.Translate, so the translation service must be set before either is
 * called.
 */
namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers;

using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

public sealed class AstDeviceTypeProvider
{
    private static readonly Dictionary<DeviceType, string> Translations;

    static AstDeviceTypeProvider()
    {
        Translations = new Dictionary<DeviceType, string>
        {
            [DeviceType.Ast11] = "DeviceTypeAst11",
            [DeviceType.Ast12] = "DeviceTypeAst12",
            [DeviceType.ComCenterEd] = "DeviceTypeComCenterEd"
        };
    }

    /// <summary>
    /// Builds one option per mapped device type; a device type missing from the map never appears
    /// as an option.
    /// </summary>
    public IEnumerable<SelectListItem> All()
    {
        var items = new List<SelectListItem>();
        foreach(var entry in Translations)
        {
            // The option value is the enum name. For example, DeviceType.Ast12 gives the value
            // "Ast12", with its text translated from DeviceTypeAst12.
            var item = new SelectListItem(EnumTranslationProvider.Translate(entry.Value), entry.Key.ToString());
            items.Add(item);
        }

        return items;
    }

    public string Translate(DeviceType value)
    {
        var languageKey = Translations[value];
        return EnumTranslationProvider.Translate(languageKey);
    }
}
