/*
 * Makes sure the translation service and the thread cultures use the configured system language
 * before the rest of the pipeline runs. The language is reapplied when none is set yet or when the
 * current one differs from the cached settings, and only on paths that IsAction accepts. Failures
 * are swallowed so the request always continues.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Http;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Smart.Website.Infrastructure.Hub;
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Http;
using System;
using System.Threading.Tasks;

namespace Norlerex.Smart.Website.Infrastructure.Middleware
{
    public sealed class RequestLanguageMiddleware
    {
        private readonly RequestDelegate Next;
        private const string FallBackLanguage = "en";

        public RequestLanguageMiddleware(RequestDelegate next)
        {
            Next = next;
        }

        /// <summary>
        /// Per-request services are injected into Invoke rather than into the constructor, which
        /// runs once.
        /// </summary>
        public async Task Invoke(HttpContext context, ITranslationService translationService, IGeneralSettingsService generalSettings, IGeneralSettingsProvider generalSettingsProvider)
        {
            try
            {
                bool shouldSetLanguage = !translationService.IsLanguageSet;

                if (!shouldSetLanguage)
                {
                    string language = translationService.CurrentLanguage;
                    GeneralSetting settings = await generalSettingsProvider.GetGeneralSetting();
                    // A null cached setting yields a null language, which differs from any set
                    // language and forces a reload.
                    shouldSetLanguage = language != settings?.SystemLanguage;
                }


                if (shouldSetLanguage && context.Request.Path.IsAction())
                {
                    await SetLanguage(translationService, generalSettings, generalSettingsProvider);
                }
            }
            catch (Exception)
            {
            }

            await Next(context);
        }

        /// <summary>
        /// Reads settings from the service, not the cache, then refreshes the cache. An empty
        /// language or any failure leaves "en". After a failure the cache is not updated, so a
        /// later request may see a mismatch and try again.
        /// </summary>
        private static async Task SetLanguage(ITranslationService translationService, IGeneralSettingsService generalSettingsService, IGeneralSettingsProvider generalSettingsProvider)
        {
            string systemLanguage = FallBackLanguage;

            try
            {
                GeneralSetting generalSettings = await generalSettingsService.GetGeneralSetting();
                generalSettingsProvider.CacheGeneralSettings(generalSettings);
                systemLanguage = generalSettings.SystemLanguage;

                if (string.IsNullOrEmpty(systemLanguage))
                    systemLanguage = FallBackLanguage;
            }
            catch (Exception)
            {
            }

            translationService.ChangeLanguage(systemLanguage);
            LanguageSetter.SetLanguage(systemLanguage);
        }
    }
}
