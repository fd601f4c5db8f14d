/*
 * Registers delegates on MVC's ModelBindingMessageProvider so that binding and validation errors
 * show translated text. Because each accessor is a delegate, the translation is fetched every time
 * MVC needs a message rather than once at registration. Templates with placeholders are filled
 * through string.Format with the current culture, while templates without arguments are passed as
 * method groups.
 */
using System.Globalization;

using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Mvc.Core.Internationalization.Validation
{
    public class LocalizedValidationService
    {
        private readonly LocalizedValidation LocalizedValidation;

        public LocalizedValidationService(LocalizedValidation localizedValidation)
        {
            LocalizedValidation = localizedValidation;
        }

        /// <summary>
        /// Call this while configuring MvcOptions; each accessor set here replaces MVC's built-in
        /// message.
        /// </summary>
        public void SetTranslations(MvcOptions options)
        {
            // string.Format throws FormatException if the translated text names a placeholder
            // index beyond the arguments supplied, such as {1} here.
            options.ModelBindingMessageProvider.SetMissingBindRequiredValueAccessor(
                fieldName => string.Format(CultureInfo.CurrentCulture, LocalizedValidation.MissingBindRequiredValue(), fieldName));

            // MissingKeyOrValue takes no arguments, so the method group itself serves as the
            // Func<string> accessor.
            options.ModelBindingMessageProvider.SetMissingKeyOrValueAccessor(
                LocalizedValidation.MissingKeyOrValue);

            options.ModelBindingMessageProvider.SetValueMustNotBeNullAccessor(
                fieldName => string.Format(CultureInfo.CurrentCulture, LocalizedValidation.ValueMustNotBeNull(), fieldName));

            // MVC passes the attempted value and then the field name, which fill {0} and {1}.
            options.ModelBindingMessageProvider.SetAttemptedValueIsInvalidAccessor(
                (param1, param2) => string.Format(CultureInfo.CurrentCulture, LocalizedValidation.AttemptedValueIsInvalid(), param1, param2));

            options.ModelBindingMessageProvider.SetUnknownValueIsInvalidAccessor(
                fieldName => string.Format(CultureInfo.CurrentCulture, LocalizedValidation.UnknownValueIsInvalid(), fieldName));

            options.ModelBindingMessageProvider.SetValueIsInvalidAccessor(
                fieldName => string.Format(CultureInfo.CurrentCulture, LocalizedValidation.ValueIsInvalid(), fieldName));

            options.ModelBindingMessageProvider.SetValueMustBeANumberAccessor(
                fieldName => string.Format(CultureInfo.CurrentCulture, LocalizedValidation.ValueMustBeANumber(), fieldName));

            options.ModelBindingMessageProvider.SetMissingRequestBodyRequiredValueAccessor(
                LocalizedValidation.MissingRequestBodyRequiredValue);

            // For this accessor MVC passes the attempted value, whatever the lambda parameter is
            // called.
            options.ModelBindingMessageProvider.SetNonPropertyAttemptedValueIsInvalidAccessor(
                fieldName => string.Format(CultureInfo.CurrentCulture, LocalizedValidation.NonPropertyAttemptedValueIsInvalid(), fieldName));

            options.ModelBindingMessageProvider.SetNonPropertyUnknownValueIsInvalidAccessor(
                LocalizedValidation.NonPropertyUnknownValueIsInvalid);

            options.ModelBindingMessageProvider.SetNonPropertyValueMustBeANumberAccessor(
                LocalizedValidation.NonPropertyValueMustBeANumber);
        }
    }
}
