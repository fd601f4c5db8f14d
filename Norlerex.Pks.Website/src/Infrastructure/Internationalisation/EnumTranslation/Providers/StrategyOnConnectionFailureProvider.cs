/*
 * Translates StrategyOnConnectionFailure values for display. Only Ignore is registered, so All
 * produces one item.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public sealed class StrategyOnConnectionFailureProvider
    {
        private static readonly Dictionary<StrategyOnConnectionFailure, string> Translations;

        static StrategyOnConnectionFailureProvider()
        {
            Translations = new Dictionary<StrategyOnConnectionFailure, string>();

            Translations.Add(StrategyOnConnectionFailure.Ignore, "StrategyOnConnectionFailureIgnore");
        }

        public IEnumerable<SelectListItem> All()
        {
            var selectListItems = new List<SelectListItem>();

            foreach (var translation in Translations)
            {
                // The item's value is the enum name Ignore, and its text is the translation of
                // StrategyOnConnectionFailureIgnore.
                var selectListItem = new SelectListItem(translation.Value.Translate(), translation.Key.ToString());
                selectListItems.Add(selectListItem);
            }

            return selectListItems;
        }

        public string Translate(StrategyOnConnectionFailure value)
        {
            // Other values have no entry, so the dictionary indexer throws KeyNotFoundException
            // instead of returning a label.
            var translationKey = Translations[value];
            return translationKey.Translate();
        }
    }
}
