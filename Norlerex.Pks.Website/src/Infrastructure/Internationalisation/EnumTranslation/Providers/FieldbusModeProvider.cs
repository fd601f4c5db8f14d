/*
 * Translates the three FieldbusMode values, FbFieldbus, FbNetwork and FbNone, into labels and
 * select-list items.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public sealed class FieldbusModeProvider
    {
        private static readonly Dictionary<FieldbusMode, string> Translations;

        static FieldbusModeProvider()
        {
            Translations = new Dictionary<FieldbusMode, string>();

            Translations.Add(FieldbusMode.FbFieldbus, "FieldbusModeFbFieldbus");
            Translations.Add(FieldbusMode.FbNetwork,  "FieldbusModeFbNetwork");
            Translations.Add(FieldbusMode.FbNone,     "FieldbusModeFbNone");
        }

        /// <summary>
        /// Builds a fresh list on each call, with one item for each of the three modes. Each item's
        /// value is the enum name, for example FbNone.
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

        public string Translate(FieldbusMode value)
        {
            // Accepts only the three registered modes; any other value throws KeyNotFoundException
            // from the indexer.
            var translationKey = Translations[value];
            return translationKey.Translate();
        }
    }
}
