/*
 * Registers the storage services for settings, users, sequences, process data, diagnostics,
 * manuals, messages and modules, mostly as interface-to-implementation pairs. Lifetimes differ by
 * service. Transient ones are built anew on each resolution, scoped ones once per request scope,
 * and the type plate storage and activatable modules file are singletons shared app-wide.
 */
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage.Services;
using Norlerex.Pks.WebApi.Domain.Internal.KeyValue.Storage;
using Norlerex.Pks.WebApi.Domain.Internal.TypePlates.Storage;
using Norlerex.Pks.WebApi.Domain.Processdata.FinalValues.Storage.Services;
using Norlerex.Pks.WebApi.Domain.Sequences.Storage;
using Norlerex.Pks.WebApi.Domain.SequencesDbImages;
using Norlerex.Pks.WebApi.Domain.Service.Manuals.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.Ast.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.Barcode.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Mqtt.Storage.Services;
using Norlerex.Pks.WebApi.Domain.Settings.Industry40.Webhook.Storage.Services;
using Norlerex.Pks.WebApi.Domain.Settings.Security.Storage;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage.Services;
using Norlerex.Pks.WebApi.Domain.Settings.Users.Storage;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Pks.WebApi.Domain.SystemOverview.SystemData.Storage;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations;

public sealed class Repositories : IServiceRegistration
{
    public void Register(IServiceCollection services)
    {
        //-----------------------------------------Services----------------------------------------------
        services.AddTransient<IAstSettingServiceDb, AstSettingServiceDb>();
        services.AddScoped<ISecuritySettingsServiceDb, SecuritySettingsServiceDb>();
        services.AddTransient<IGeneralSettingsServiceDb, GeneralSettingsServiceDb>();
        services.AddScoped<ISequenceSettingsServiceDb, SequenceSettingsServiceDb>();
        services.AddTransient<IWebhookSettingServiceDb, WebhookSettingServiceDb>();
        services.AddTransient<IMqttSettingServiceDb, MqttSettingServiceDb>();
        services.AddTransient<IDiagnosticSettingsServiceDb, DiagnosticSettingsServiceDb>();
        services.AddScoped<ISystemDataDb, SystemDataDb>();
        // TypePlateStorage is registered by its own class and lives for the whole application.
        services.AddSingleton<TypePlateStorage>();
        services.AddTransient<IFinalValuesServiceDb, FinalValuesServiceDb>();
        services.AddScoped<IUserServiceDb, UserServiceDb>();
        services.AddScoped<IKeyValueDbService, KeyValueDbService>();
        services.AddTransient<ISystemMessageServiceDb, SystemMessageServiceDb>();

        // The modules JSON file is one shared singleton, while the modules database service beside
        // it is transient.
        services.AddSingleton<ActivatableModulesJsonFile>();
        services.AddTransient<IActivatableModulesDb, ActivatableModulesDb>();
        services.AddScoped<IManualService, ManualService>();

        // Consumers of ISequenceDbService receive CachedSequenceDbService. SequenceDbService is
        // also registered by its own class, so it can be resolved directly as a separate
        // transient.
        services.AddTransient<ISequenceDbService, CachedSequenceDbService>();
        services.AddTransient<SequenceDbService>();
        services.AddScoped<IBarcodeDbService, BarCodeDbService>();
        services.AddScoped<ISequenceImagesService, SequenceImagesService>();
    }

    /// <summary>
    /// Order value 500, higher than Infrastructures' 200 and StartSteps' 100.
    /// </summary>
    public int StepNumber => 500;
}
