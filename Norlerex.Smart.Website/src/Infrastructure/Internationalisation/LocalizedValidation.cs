/*
 * Returns translated model-validation messages. Each method passes a fixed key, identical to its
 * own name, to the shared static TranslationService. The text is fetched anew on every call, so it
 * reflects the language active at that moment, and nothing is cached here.
 */
using Norlerex.Core.Internationalisation.Language;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation
{
    public static class LocalizedValidation
    {
        /// <summary>
        /// Assigned once at startup. Every method below dereferences it, so calling any of them
        /// while it is still null throws a NullReferenceException.
        /// </summary>
        public static ITranslationService TranslationService { get; set; }

        /// <summary>
        /// Keys are string literals, so renaming a method leaves its key, and thus its translation
        /// entry, unchanged.
        /// </summary>
        public static string MissingBindRequiredValue()
        {
            return TranslationService.Translate("MissingBindRequiredValue");
        }

        public static string MissingKeyOrValue()
        {
            return TranslationService.Translate("MissingKeyOrValue");
        }

        public static string ValueMustNotBeNull()
        {
            return TranslationService.Translate("ValueMustNotBeNull");
        }

        public static string AttemptedValueIsInvalid()
        {
            return TranslationService.Translate("AttemptedValueIsInvalid");
        }

        public static string UnknownValueIsInvalid()
        {
            return TranslationService.Translate("UnknownValueIsInvalid");
        }

        public static string ValueIsInvalid()
        {
            return TranslationService.Translate("ValueIsInvalid");
        }

        public static string ValueMustBeANumber()
        {
            return TranslationService.Translate("ValueMustBeANumber");
        }

        public static string MissingRequestBodyRequiredValue()
        {
            return TranslationService.Translate("MissingRequestBodyRequiredValue");
        }
        public static string NonPropertyAttemptedValueIsInvalid()
        {
            return TranslationService.Translate("NonPropertyAttemptedValueIsInvalid");
        }

        public static string NonPropertyUnknownValueIsInvalid()
        {
            return TranslationService.Translate("NonPropertyUnknownValueIsInvalid");
        }

        public static string NonPropertyValueMustBeANumber()
        {
            return TranslationService.Translate("NonPropertyValueMustBeANumber");
        }
    }
}
