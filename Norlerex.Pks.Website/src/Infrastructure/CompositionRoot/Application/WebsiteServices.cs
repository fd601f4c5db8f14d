/*
 * Registers web-layer services: a websocket client, HTTP context access, one shared HttpClient,
 * the security and general settings providers, translation, page permissions and the menu
 * provider, all as singletons. Register adds the MVC pieces first, then the hardware-facing ones,
 * and finally the transient VisibleUserGroups. Translation and permission data are read from
 * WebsiteResources through delegates.
 */
using System.Net;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Core.Internationalisation.Language.TranslationService;
using Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure.UserGroups;
using Norlerex.Pks.Website.Infrastructure.Authorization.PageAuthorization.Permissions;
using Norlerex.Pks.Website.Infrastructure.Hub;
using Norlerex.Pks.Website.Infrastructure.Menu;
using Microsoft.AspNetCore.Http;

using Norlerex.Pks.Services.Websocket;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class WebsiteServices
    {
        private readonly IServiceCollection Services;

        public WebsiteServices(IServiceCollection services)
        {
            Services = services;
        }

        public void Register()
        {
            RegisterMvcDependencies();
            RegisterHardwareDependencies();
            // Transient, so a new VisibleUserGroups is created on each resolution, even within one
            // request.
            Services.AddTransient<VisibleUserGroups>();
        }

        private void RegisterMvcDependencies()
        {
            Services.AddSingleton<AstWebSocketClient>();
            Services.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
            // GetHttpClient runs during registration, so the same client instance exists before
            // the container is built and is handed to all consumers.
            Services.AddSingleton(GetHttpClient());
            Services.AddSingleton<ISecurityPermissionProvider, SecurityPermissionProvider>();
            Services.AddSingleton<IGeneralSettingsProvider, GeneralSettingsProvider>();
        }

        private static HttpClient GetHttpClient()
        {
            // This is a process-wide static setting that caps concurrent connections per endpoint
            // at 10. It applies to connections that honor ServicePointManager and is set as a side
            // effect of building the client.
            ServicePointManager.DefaultConnectionLimit = 10;
            HttpClient httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            // By default, every request from this client asks for MessagePack responses; a
            // different format needs a per-request Accept header.
            httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/x-msgpack"));
            // Keeps connections open between requests instead of closing them after each response.
            httpClient.DefaultRequestHeaders.ConnectionClose = false;
            return httpClient;
        }

        private void RegisterHardwareDependencies()
        {
            // Constructed immediately during registration, while the permission provider below
            // waits for first resolution; the language file is supplied through a delegate.
            Services.AddSingleton<ITranslationService>(new DefaultTranslationService(LanguageLoadOptions.UserLanguage, () => WebsiteResources.LanguageFile));
            // A factory registration, so the CSV parse in DefaultPermissionProvider runs on first
            // resolution, and the singleton then keeps the table and its lookup cache for the
            // application's lifetime.
            Services.AddSingleton<IPermissionProvider>(x =>
                    new DefaultPermissionProvider(() => WebsiteResources.PermissionFile));
            Services.AddSingleton<Ast12MenuProvider>();
        }
    }
}
