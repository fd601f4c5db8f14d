/*
 * Adds errors that apply to the whole model, either from a text identifier that is translated
 * first or from a ready message; the translating overload delegates to the plain one.
 */
using Norlerex.Core.Internationalisation.Language;

using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Norlerex.Mvc.Core.Extensions.ModelStateDictionary
{
    public static class ModelStateExtensions
    {
        public static void AddModelError(this Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary state, ITranslationService translationService, string textIdentifier)
        {
            string errorMessage = translationService.Translate(textIdentifier);
            AddModelError(state, errorMessage);
        }

        public static void AddModelError(this Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary state, string error)
        {
            // A null or empty message, including an empty translation, adds no error.
            if (string.IsNullOrEmpty(error))
            {
                return;
            }

            // The empty key attaches the error to the model rather than to one property.
            state.AddModelError(string.Empty, error);
        }
    }
}
