/*
 * Before each action runs, points FluentValidation's global options at the site's translation
 * service, so validation messages and property display names come out in the current language.
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Website.Infrastructure.Validation;
using FluentValidation;
using FluentValidation.Resources;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Norlerex.Pks.Website.Infrastructure.Internationalisation.ActionFilters
{
    public class ValidationOptionsFilter : IAsyncActionFilter
    {
        private readonly ITranslationService TranslationService;

        public ValidationOptionsFilter(ITranslationService translationService)
        {
            this.TranslationService = translationService;
        }

        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            this.SetValidationOptions();

            await next.Invoke();
        }

        private void SetValidationOptions()
        {
            // ValidatorOptions.Global is static, so this assignment affects validation on every
            // thread, not just the current request.
            ValidatorOptions.Global.LanguageManager = new FluentValidationLanguageManager(TranslationService);

            // A null member gives an empty string. A LocalizedDisplayNameAttribute with a
            // non-blank DisplayName gives its translation, or an empty string if Translate returns
            // null. Otherwise the member name is used, so an unattributed property Speed shows as
            // Speed.
            ValidatorOptions.Global.DisplayNameResolver = (type, memberInfo, expression) =>
            {
                if (memberInfo == null)
                {
                    return string.Empty;
                }

                var resourceAttribute = memberInfo.GetCustomAttributes<LocalizedDisplayNameAttribute>().FirstOrDefault();

                if (resourceAttribute != null &&
                    !string.IsNullOrWhiteSpace(resourceAttribute.DisplayName))
                {
                    return TranslationService.Translate(resourceAttribute.DisplayName) ?? string.Empty;
                }

                return memberInfo.Name;
            };
        }
    }
}
