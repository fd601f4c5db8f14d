/*
 * Provides translated labels and select-list items for the FbDhcp values Active and Inactive,
 * keyed by FbDhcpActive and FbDhcpInactive.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public sealed class FbDhcpProvider
    {
        private static readonly Dictionary<FbDhcp, string> Translations;

        static FbDhcpProvider()
        {
            Translations = new Dictionary<FbDhcp, string>();

            Translations.Add(FbDhcp.Active, "FbDhcpActive");
            Translations.Add(FbDhcp.Inactive, "FbDhcpInactive");
        }

        public IEnumerable<SelectListItem> All()
        {
            var selectListItems = new List<SelectListItem>();

            foreach (var translation in Translations)
            {
                // Each item carries the translated text for display and the enum name, Active or
                // Inactive, as the submitted value.
                var selectListItem = new SelectListItem(translation.Value.Translate(), translation.Key.ToString());
                selectListItems.Add(selectListItem);
            }

            return selectListItems;
        }

        public string Translate(FbDhcp value)
        {
            // The indexer throws KeyNotFoundException for any FbDhcp value not added in the static
            // constructor.
            var translationKey = Translations[value];
            return translationKey.Translate();
        }
    }
}
