/*
 * Maps the interfaces of the internal hardware services (languages, module activation and
 * deactivation, key-value storage, websocket authentication and the demo licence) to their
 * implementations, each scoped to the request.
 */
using Norlerex.Smart.Services.Hardware.Internal.AvailableLanguages;
using Norlerex.Smart.Services.Hardware.Internal.Activation;
using Norlerex.Smart.Services.Hardware.Internal.DeActivation;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Smart.Services.Hardware.Internal.KeyValueStorage;
using Norlerex.Smart.Services.Hardware.Internal.WebsocketAuth;
using Norlerex.Smart.Services.Hardware.Internal.Demo;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class InternalServicesRegister
    {
        private readonly IServiceCollection Services;

        /// <summary>
        /// The constructor only keeps the collection; nothing is added until Register is called.
        /// </summary>
        public InternalServicesRegister(IServiceCollection services) => Services = services;

        public void Register()
        {
            // If the same interface is registered again later, the container resolves the last
            // registration for a single service.
            Services.AddScoped<IAvailableLanguagesService, AvailableLanguagesService>();
            Services.AddScoped<IActivationService, ActivationService>();
            Services.AddScoped<IDeactivationService, DeActivationService>();
            Services.AddScoped<IActivatableModulesService, ActivatableModulesService>();
            Services.AddScoped<IKeyValueStorageService, KeyValueStorageService>();
            Services.AddScoped<IWebsocketAuthService, WebSocketAuthService>();
            Services.AddScoped<IDemoLicenceService, DemoLicenceService>();
        }
    }
}
