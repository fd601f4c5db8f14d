/*
 * Registers the security and general settings services as scoped. It registers the Swagger IP
 * replacer and the data hub connector as singletons, and the licence view-model loader as a scoped
 * concrete type.
 */
using Norlerex.Smart.Services.Hardware.Settings.SecuritySettings;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Smart.Website.Areas.Settings.Industry40.Infrastructure;
using Norlerex.Smart.Website.Infrastructure.Hub;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class SettingsServicesRegister
    {
        private readonly IServiceCollection Services;

        public SettingsServicesRegister(IServiceCollection services) => Services = services;

        public void Register()
        {
            Services.AddScoped<ISecuritySettingsService, SecuritySettingsService>();
            Services.AddScoped<IGeneralSettingsService, GeneralSettingsService>();

            // This is registered by its class, not an interface, so consumers must ask for
            // SwaggerIpReplacer itself.
            Services.AddSingleton<SwaggerIpReplacer>();

            Services.AddSingleton<IDataHubConnector, DataHubConnector>();
            // This is also registered as its own type, with one instance per request scope.
            Services.AddScoped<Areas.Settings.Licence.LicenceViewModelLoader>();
        }
    }
}
