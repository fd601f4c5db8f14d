/*
 * Registers the settings services, covering AST, security, MQTT, general, sequence, software
 * update and update status, date and time, network, fieldbus, barcode and webhook. It also
 * registers a Swagger IP replacer and the data hub connector. The settings services are scoped per
 * request, while the replacer and the connector are singletons kept for the application's
 * lifetime. Register adds everything in one call, with the hub registration last.
 */
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Pks.Services.Hardware.Settings.AstSettings;
using Norlerex.Pks.Services.Hardware.Settings.SecuritySettings;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Mqtt;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Pks.Website.Areas.Settings.Industry40.Infrastructure;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings;
using Norlerex.Pks.Services.Hardware.Settings.Update;
using Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings;
using Norlerex.Pks.Website.Infrastructure.Hub;

using Norlerex.Pks.Services.Hardware.Settings.FieldbusSettings;
using Norlerex.Pks.Services.Hardware.Settings.Barcode;
using Norlerex.Pks.Services.Hardware.Settings.Industry40.Webhook;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class SettingsServicesRegister
    {
        private readonly IServiceCollection Services;

        public SettingsServicesRegister(IServiceCollection services)
        {
            Services = services;
        }

        public void Register()
        {
            Services.AddScoped<IAstSettingService, AstSettingService>();
            Services.AddScoped<ISecuritySettingsService, SecuritySettingsService>();
            Services.AddScoped<IMqttSettingService, MqttSettingService>();
            Services.AddScoped<IGeneralSettingsService, GeneralSettingsService>();
            Services.AddScoped<ISequenceSettingsService, SequenceSettingsService>();
            Services.AddScoped<ISoftwareUpdateService, SoftwareUpdateService>();
            Services.AddScoped<ISoftwareUpdateStatusService, SoftwareUpdateStatusService>();
            Services.AddScoped<IDateTimeSettingsService, DateTimeSettingsService>();
            Services.AddScoped<INetworkSettingsService, NetworkSettingsService>();
            Services.AddScoped<IFieldbusSettingService, FieldbusSettingService>();
            Services.AddScoped<IBarCodeService, BarCodeService>();
            Services.AddScoped<IWebhookSettingService, WebhookSettingService>();
            // Registered as its own class, so consumers must ask for SwaggerIpReplacer itself, and
            // one instance serves all requests.
            Services.AddSingleton<SwaggerIpReplacer>();
            AddHubs();
        }

        private void AddHubs()
        {
            // Singleton, so every consumer in every request shares one DataHubConnector and any
            // state it holds.
            Services.AddSingleton<IDataHubConnector, DataHubConnector>();
        }
    }
}
