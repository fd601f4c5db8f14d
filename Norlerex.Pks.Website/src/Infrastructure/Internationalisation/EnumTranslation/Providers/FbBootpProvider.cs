/*
 * Provides translated labels and select-list items for the two FbBootp values, Active and
 * Inactive.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public sealed class FbBootpProvider
    {
        private static readonly Dictionary<FbBootp, string> Translations;

        static FbBootpProvider()
        {
            Translations = new Dictionary<FbBootp, string>();

            Translations.Add(FbBootp.Active, "FbBootpActive");
            Translations.Add(FbBootp.Inactive, "FbBootpInactive");
        }

        /// <summary>
        /// Builds a new list on each call, with one item per dictionary entry and the enum name as
        /// the posted value.
        /// </summary>
        public IEnumerable<SelectListItem> All()
        {
            var selectListItems = new List<SelectListItem>();

            foreach (var translation in Translations)
            {
                var selectListItem = new SelectListItem(translation.Value.Translate(), translation.Key.ToString());
                selectListItems.Add(selectListItem);
            }

            return selectListItems;
        }

        public string Translate(FbBootp value)
        {
            // A value without an entry, for example an integer cast to FbBootp, makes the
            // dictionary indexer throw KeyNotFoundException.
            var translationKey = Translations[value];
            return translationKey.Translate();
        }
    }
}
