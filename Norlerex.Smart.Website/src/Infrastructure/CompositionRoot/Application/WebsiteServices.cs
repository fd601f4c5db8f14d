/*
 * Registers the website's shared infrastructure: the HTTP context accessor, a websocket client,
 * one preconfigured HttpClient, the settings and security providers, and the translation and
 * permission providers. Register adds the MVC-related services first, then the translation and
 * permission services, and finally VisibleUserGroups as a transient.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Norlerex.Ablaufsteuerung.Services.Websocket;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Core.Internationalisation.Language.TranslationService;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.UserGroups;
using Norlerex.Smart.Website.Infrastructure.Authorization.PageAuthorization.Permissions;
using Norlerex.Smart.Website.Infrastructure.Hub;
using Norlerex.Smart.Website.Infrastructure.Menu;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class WebsiteServices
    {
        private readonly IServiceCollection Services;

        public WebsiteServices(IServiceCollection services) => Services = services;

        public void Register()
        {
            RegisterMvcDependencies();
            RegisterHardwareDependencies();

            // A transient registration creates a new VisibleUserGroups on every resolution.
            Services.AddTransient<VisibleUserGroups>();
        }

        private void RegisterMvcDependencies()
        {
            // The permission handler reads route data through this accessor, so it must be
            // registered for page authorization to work.
            Services.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
            Services.AddSingleton<AstWebSocketClient>();
            // GetHttpClient runs here at registration time, so the whole application shares one
            // client instance.
            Services.AddSingleton<HttpClient>(GetHttpClient());

            Services.AddSingleton<ISecurityPermissionProvider, SecurityPermissionProvider>();
            Services.AddSingleton<IGeneralSettingsProvider, GeneralSettingsProvider>();
        }

        private static HttpClient GetHttpClient()
        {
            // This is a process-wide static setting, changed as a side effect of registration, and
            // it affects connections made through ServicePointManager.
            ServicePointManager.DefaultConnectionLimit = 10;
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            // The Accept header is cleared first, so every request from this client asks only for
            // application/x-msgpack.
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-msgpack"));
            // Setting ConnectionClose to false keeps connections alive between requests.
            httpClient.DefaultRequestHeaders.ConnectionClose = false;
            return httpClient;
        }

        private void RegisterHardwareDependencies()
        {
            // The translation service is built eagerly; the language file is passed as a delegate
            // rather than read here.
            Services.AddSingleton<ITranslationService>(new DefaultTranslationService(LanguageLoadOptions.LoadEmbeddedResources, () => WebsiteResources.LanguageFile));

            // A factory is used, so the permission CSV is parsed only when IPermissionProvider is
            // first resolved, and any parse error appears then rather than at startup.
            Services.AddSingleton<IPermissionProvider>(x => new DefaultPermissionProvider(() => WebsiteResources.PermissionFile));
            Services.AddSingleton<Ast12MenuProvider>();
        }
    }
}
