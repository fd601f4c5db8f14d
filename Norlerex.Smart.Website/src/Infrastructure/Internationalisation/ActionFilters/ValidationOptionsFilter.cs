/*
 * Before every action it wraps, this filter resets FluentValidation's global options. It installs
 * a language manager built on the injected translation service. It also installs a display name
 * resolver that translates LocalizedDisplayName attributes. ValidatorOptions.Global is static, so
 * the options set by the latest run apply to all validators in the process.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Smart.Website.Infrastructure.Validation;
using FluentValidation;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Internationalisation.ActionFilters
{
    public class ValidationOptionsFilter : IAsyncActionFilter
    {
        private readonly ITranslationService TranslationService;

        public ValidationOptionsFilter(ITranslationService translationService)
        {
            TranslationService = translationService;
        }

        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            SetValidationOptions();
            // Options are set before next() so that validation run inside the action or later in
            // the pipeline uses the current translation service.
            await next();
        }

        private void SetValidationOptions()
        {
            ValidatorOptions.Global.LanguageManager = new FluentValidationLanguageManager(TranslationService);
            ValidatorOptions.Global.DisplayNameResolver =
              (type, memberInfo, expression) =>
              {
                  // With no member there is no name to show, so an empty string is returned.
                  if (memberInfo == null)
                      return string.Empty;
                  var displayNameAttribute =
                      memberInfo.GetCustomAttributes<LocalizedDisplayNameAttribute>().FirstOrDefault();
                  // A missing or blank attribute falls back to the member name. For example, a
                  // property Port without the attribute is shown as "Port".
                  if (displayNameAttribute != null && !string.IsNullOrWhiteSpace(displayNameAttribute.DisplayName))
                  {
                      // A null translation becomes an empty string rather than null.
                      return TranslationService.Translate(displayNameAttribute.DisplayName) ?? string.Empty;
                  }
                  return memberInfo.Name;
              };
        }
    }
}
