/*
 * Supplies translated model-binding message templates. Each method asks the translation service
 * for the text stored under its own method name, taken through nameof, so renaming a method
 * changes the key it looks up. The strings returned are templates whose placeholders
 * LocalizedValidationService fills in.
 */
using Norlerex.Core.Internationalisation.Language;

namespace Norlerex.Mvc.Core.Internationalization.Validation
{
    public class LocalizedValidation
    {
        /// <summary>
        /// Nothing is cached here, so every call to a method below goes to the service again.
        /// </summary>
        private readonly ITranslationService TranslationService;

        public LocalizedValidation(ITranslationService translationService)
        {
            TranslationService = translationService;
        }

        /// <summary>
        /// LocalizedValidationService formats this text with the field name as {0}.
        /// </summary>
        public string MissingBindRequiredValue() => TranslationService.Translate(nameof(MissingBindRequiredValue));

        public string MissingKeyOrValue() => TranslationService.Translate(nameof(MissingKeyOrValue));

        public string ValueMustNotBeNull() => TranslationService.Translate(nameof(ValueMustNotBeNull));

        /// <summary>
        /// Formatted with two arguments: the attempted value as {0} and the field name as {1}.
        /// </summary>
        public string AttemptedValueIsInvalid() => TranslationService.Translate(nameof(AttemptedValueIsInvalid));

        public string UnknownValueIsInvalid() => TranslationService.Translate(nameof(UnknownValueIsInvalid));

        public string ValueIsInvalid() => TranslationService.Translate(nameof(ValueIsInvalid));

        public string ValueMustBeANumber() => TranslationService.Translate(nameof(ValueMustBeANumber));

        public string MissingRequestBodyRequiredValue() => TranslationService.Translate(nameof(MissingRequestBodyRequiredValue));

        public string NonPropertyAttemptedValueIsInvalid() => TranslationService.Translate(nameof(NonPropertyAttemptedValueIsInvalid));

        public string NonPropertyUnknownValueIsInvalid() => TranslationService.Translate(nameof(NonPropertyUnknownValueIsInvalid));

        public string NonPropertyValueMustBeANumber() => TranslationService.Translate(nameof(NonPropertyValueMustBeANumber));
    }
}
