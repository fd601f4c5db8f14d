/*
 * Maps each ActivationState value to a translation key and returns the text for the current
 * language through EnumTranslationProvider.
 */
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation.EnumTranslation.Providers
{
    public class ActivationStateProvider
    {
        private static readonly Dictionary<ActivationState, string> Translations;

        static ActivationStateProvider()
        {
            // The static constructor fills the table once per process. Every instance shares it.
            Translations = new Dictionary<ActivationState, string>();
            Translations.Add(ActivationState.Activated, "ActivationStateActivated");
            Translations.Add(ActivationState.Deactivated, "ActivationStateDeactivated");
        }

        public IEnumerable<SelectListItem> All()
        {
            throw new System.NotSupportedException();
        }

        public string Translate(ActivationState value)
        {
            // The indexer throws KeyNotFoundException for any value without an entry, such as an
            // integer cast to ActivationState.
            var key = Translations[value];
            return EnumTranslationProvider.Translate(key);
        }
    }
}
