/*
 * Keeps the translation service and thread cultures in line with the system language from the
 * general settings, then passes each request on. It first checks cached settings to see whether a
 * change is needed, and only then reloads settings from the service.
 */
namespace Norlerex.Pks.Website.Infrastructure.Middleware;

using System;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Http;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.Model;
using Norlerex.Pks.Website.Infrastructure.Hub;
using Norlerex.Pks.Website.Infrastructure.Internationalisation;
using Microsoft.AspNetCore.Http;

public sealed class RequestLanguageMiddleware
{
    private const string FallBackLanguage = "en";

    private readonly RequestDelegate Next;

    public RequestLanguageMiddleware(RequestDelegate next)
    {
        Next = next;
    }

    /// <summary>
    /// ASP.NET Core resolves the parameters after context from dependency injection on each call.
    /// </summary>
    public async Task Invoke(
        HttpContext context,
        ITranslationService translationService,
        Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.IGeneralSettingsService generalSettings,
        IGeneralSettingsProvider generalSettingsProvider)
    {
        try
        {
            // No language yet always triggers a switch. Otherwise the current language is compared
            // with the cached setting: current "de" against a stored "fr" triggers one, and a null
            // setting compares as null.
            var languageChanged = !translationService.IsLanguageSet;

            if(!languageChanged)
            {
                var currentLanguage = translationService.CurrentLanguage;
                var generalSetting = await generalSettingsProvider.GetGeneralSetting();

                languageChanged = currentLanguage != generalSetting?.SystemLanguage;
            }

            // The switch only happens for paths that pass IsAction.
            if(languageChanged && context.Request.Path.IsAction())
                await SetLanguage(translationService, generalSettings, generalSettingsProvider);
        }
        catch(Exception)
        {
        }

        // Any failure above is swallowed, so the request always continues even if the language
        // could not be checked.
        await Next(context);
    }

    private static async Task SetLanguage(
        ITranslationService translationService,
        Norlerex.Pks.Services.Hardware.Settings.GeneralSettings.IGeneralSettingsService generalSettingsService,
        Norlerex.Pks.Website.Infrastructure.Hub.IGeneralSettingsProvider generalSettingsProvider)
    {
        var systemLanguage = FallBackLanguage;

        try
        {
            var generalSettings = await generalSettingsService.GetGeneralSetting();
            // Caching here updates what the comparison in Invoke reads on later requests.
            generalSettingsProvider.CacheGeneralSettings(generalSettings);

            systemLanguage = generalSettings.SystemLanguage;

            // An empty language, or any failure while loading (including null settings), leaves
            // the fallback "en".
            if(string.IsNullOrEmpty(systemLanguage))
                systemLanguage = FallBackLanguage;
        }
        catch(Exception)
        {
        }

        // Both the translation service and the thread cultures switch together, so text and
        // formatting use the same language.
        translationService.ChangeLanguage(systemLanguage);
        LanguageSetter.SetLanguage(systemLanguage);
    }
}
