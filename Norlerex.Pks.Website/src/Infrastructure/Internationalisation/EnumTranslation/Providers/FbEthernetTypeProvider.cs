/*
 * Translates the FbEthernetType values FbTypeEthercat, FbTypeEthernetIp and FbTypeProfinet into
 * labels and select-list items for forms.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public sealed class FbEthernetTypeProvider
    {
        private static readonly Dictionary<FbEthernetType, string> Translations;

        /// <summary>
        /// Each key joins the enum type name and the member name, so FbTypeProfinet gives
        /// FbEthernetTypeFbTypeProfinet. A new member needs a matching entry here.
        /// </summary>
        static FbEthernetTypeProvider()
        {
            Translations = new Dictionary<FbEthernetType, string>();

            Translations.Add(FbEthernetType.FbTypeEthercat, "FbEthernetTypeFbTypeEthercat");
            Translations.Add(FbEthernetType.FbTypeEthernetIp, "FbEthernetTypeFbTypeEthernetIp");
            Translations.Add(FbEthernetType.FbTypeProfinet, "FbEthernetTypeFbTypeProfinet");
        }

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

        /// <summary>
        /// Looks up the key and translates it; a value missing from the dictionary throws
        /// KeyNotFoundException.
        /// </summary>
        public string Translate(FbEthernetType value)
        {
            var translationKey = Translations[value];
            return translationKey.Translate();
        }
    }
}
