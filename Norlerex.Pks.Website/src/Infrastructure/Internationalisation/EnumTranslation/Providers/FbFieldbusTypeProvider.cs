/*
 * Translates FbFieldbusType values for display. Only FbTypeProfibus is registered, so All yields a
 * single item.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public sealed class FbFieldbusTypeProvider
    {
        private static readonly Dictionary<FbFieldbusType, string> Translations;

        static FbFieldbusTypeProvider()
        {
            Translations = new Dictionary<FbFieldbusType, string>();

            Translations.Add(FbFieldbusType.FbTypeProfibus, "FbFieldbusTypeFbTypeProfibus");
        }

        public IEnumerable<SelectListItem> All()
        {
            var selectListItems = new List<SelectListItem>();

            foreach (var translation in Translations)
            {
                // The posted value is the enum name FbTypeProfibus, while the visible text is the
                // translation of FbFieldbusTypeFbTypeProfibus.
                var selectListItem = new SelectListItem(translation.Value.Translate(), translation.Key.ToString());
                selectListItems.Add(selectListItem);
            }

            return selectListItems;
        }

        public string Translate(FbFieldbusType value)
        {
            // Any value other than FbTypeProfibus has no entry and makes the indexer throw
            // KeyNotFoundException.
            var translationKey = Translations[value];
            return translationKey.Translate();
        }
    }
}
