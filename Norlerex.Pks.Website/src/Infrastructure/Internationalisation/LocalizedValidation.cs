/*
 * Exposes fixed translation keys for model-binding and validation messages as methods. Each
 * returns the key's text in whatever language the static translation service currently uses.
 */
namespace Norlerex.Pks.Website.Infrastructure.Internationalisation
{
    using Norlerex.Core.Internationalisation.Language;

    public static class LocalizedValidation
    {
        /// <summary>
        /// Assigned once at startup; every method dereferences it, so calling one earlier throws a
        /// NullReferenceException.
        /// </summary>
        public static ITranslationService TranslationService { get; set; }

        /// <summary>
        /// Each method translates on every call instead of caching, so a later language switch
        /// shows up in the next message.
        /// </summary>
        public static string MissingBindRequiredValue() => TranslationService.Translate("MissingBindRequiredValue");

        public static string MissingKeyOrValue() => TranslationService.Translate("MissingKeyOrValue");

        public static string ValueMustNotBeNull() => TranslationService.Translate("ValueMustNotBeNull");

        public static string AttemptedValueIsInvalid() => TranslationService.Translate("AttemptedValueIsInvalid");

        public static string UnknownValueIsInvalid() => TranslationService.Translate("UnknownValueIsInvalid");

        public static string ValueIsInvalid() => TranslationService.Translate("ValueIsInvalid");

        public static string ValueMustBeANumber() => TranslationService.Translate("ValueMustBeANumber");

        public static string MissingRequestBodyRequiredValue() => TranslationService.Translate("MissingRequestBodyRequiredValue");

        /// <summary>
        /// The NonProperty variants use separate keys, so their wording can differ from the
        /// property ones.
        /// </summary>
        public static string NonPropertyAttemptedValueIsInvalid() => TranslationService.Translate("NonPropertyAttemptedValueIsInvalid");

        public static string NonPropertyUnknownValueIsInvalid() => TranslationService.Translate("NonPropertyUnknownValueIsInvalid");

        public static string NonPropertyValueMustBeANumber() => TranslationService.Translate("NonPropertyValueMustBeANumber");
    }
}
