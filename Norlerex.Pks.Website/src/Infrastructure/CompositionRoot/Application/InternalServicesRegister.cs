/*
 * Registers eight internal device services on the collection passed in, each scoped. They cover
 * languages, activation and deactivation, activatable modules, key-value storage, websocket
 * authorization, type plates and on-device LEDs. Register only adds descriptors, and nothing is
 * constructed until a service is resolved.
 */
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Pks.Services.Hardware.Internal.AvailableLanguages;
using Norlerex.Pks.Services.Hardware.Internal.Activation;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Internal.DeActivation;
using Norlerex.Pks.Services.Hardware.Internal.KeyValueStorage;
using Norlerex.Pks.Services.Hardware.Internal.LedsOnDevice;
using Norlerex.Pks.Services.Hardware.Internal.TypePlates;
using Norlerex.Pks.Services.Hardware.Internal.WebsocketAuth;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class InternalServicesRegister
    {
        private readonly IServiceCollection Services;

        public InternalServicesRegister(IServiceCollection services)
        {
            Services = services;
        }

        /// <summary>
        /// Calling Register twice adds duplicate descriptors: a single resolution then returns the
        /// last one, and an enumerable resolution returns both.
        /// </summary>
        public void Register()
        {
            Services.AddScoped<IAvailableLanguagesService, AvailableLanguagesService>();
            Services.AddScoped<IActivationService, ActivationService>();
            Services.AddScoped<IDeactivationService, DeActivationService>();
            Services.AddScoped<IActivatableModulesService, ActivatableModulesService>();
            Services.AddScoped<IKeyValueStorageService, KeyValueStorageService>();
            Services.AddScoped<IWebsocketAuthService, WebSocketAuthService>();
            Services.AddScoped<ITypePlateService, TypePlateService>();
            Services.AddScoped<ILedsOnDeviceService, LedsOnDeviceService>();
        }
    }
}
