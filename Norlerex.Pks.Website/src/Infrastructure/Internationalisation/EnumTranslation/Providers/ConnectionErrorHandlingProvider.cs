/*
 * Maps the ConnectionErrorHandling values Buffer and Ignore to translation keys, then turns them
 * into translated drop-down items or a single translated label.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public class ConnectionErrorHandlingProvider
    {
        private static readonly Dictionary<ConnectionErrorHandling, string> Translations;

        /// <summary>
        /// The static constructor fills the dictionary once per process. An enum value needs an
        /// entry here to appear in All or to be accepted by Translate.
        /// </summary>
        static ConnectionErrorHandlingProvider()
        {
            Translations = new Dictionary<ConnectionErrorHandling, string>();

            Translations.Add(ConnectionErrorHandling.Buffer, "ConnectionErrorHandlingBuffer");
            Translations.Add(ConnectionErrorHandling.Ignore, "ConnectionErrorHandlingIgnore");
        }

        public IEnumerable<SelectListItem> All()
        {
            var selectListItems = new List<SelectListItem>();

            foreach (var translation in Translations)
            {
                // Text is the translated label, and Value is the enum name, such as Buffer, which
                // model binding can parse back into the enum.
                var selectListItem = new SelectListItem(translation.Value.Translate(), translation.Key.ToString());
                selectListItems.Add(selectListItem);
            }

            return selectListItems;
        }

        public string Translate(ConnectionErrorHandling value)
        {
            var translationKey = Translations[value];
            return translationKey.Translate();
        }
    }
}
