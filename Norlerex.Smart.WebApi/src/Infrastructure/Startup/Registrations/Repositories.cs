/*
 * Registration step 500 for the storage services: security and general settings, system data,
 * users, system messages, key-value, activatable modules, demo licence, and procedure settings and
 * security. Settings, system data, users and messages are scoped. The activatable modules JSON
 * file is a singleton, and the rest are transient.
 */
using AutoMapper;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Smart.WebApi.Domain.Audit.Storage.Create;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Smart.WebApi.Domain.Internal.Demo.Storage;
using Norlerex.Smart.WebApi.Domain.Internal.KeyValue.Storage;
using Norlerex.Smart.WebApi.Domain.Procedure.Security.Storage.Services;
using Norlerex.Smart.WebApi.Domain.Procedure.Settings.Storage.Services;
using Norlerex.Smart.WebApi.Domain.Settings.GeneralSettings.Storage.Services;
using Norlerex.Smart.WebApi.Domain.Settings.Security.Storage;
using Norlerex.Smart.WebApi.Domain.Settings.Users.Storage;
using Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Smart.WebApi.Domain.SystemOverview.SystemData.Storage;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations;

public sealed class Repositories : IServiceRegistration
{
    public void Register(IServiceCollection services)
    {
        // Scoped, so consumers within one scope, such as one request, share an instance. A
        // singleton depending on it would hold it for the whole application.
        services.AddScoped<ISecuritySettingsServiceDb, SecuritySettingsServiceDb>();
        services.AddScoped<IGeneralSettingsServiceDb, GeneralSettingsServiceDb>();

        services.AddScoped<ISystemDataDb, SystemDataDb>();
        services.AddScoped<IUserServiceDb, UserServiceDb>();

        // Transient, unlike the scoped services around it: every resolution gets a new key-value
        // service.
        services.AddTransient<IKeyValueDbService, KeyValueDbService>();
        services.AddScoped<ISystemMessageServiceDb, SystemMessageServiceDb>();

        // Singleton: one object for the whole application, even though IActivatableModulesDb below
        // is created anew each time.
        services.AddSingleton<ActivatableModulesJsonFile>();
        services.AddTransient<IActivatableModulesDb, ActivatableModulesDb>();
        services.AddTransient<IDemoLicenceStorage, DemoLicenceStorage>();

        services.AddTransient<IProcedureSettingsServiceDb, ProcedureSettingsServiceDb>();
        services.AddTransient<IProcedureSecurityServiceDb, ProcedureSecurityServiceDb>();
    }

    /// <summary>
    /// Placed after Register but read the same way. It puts this step between Persistence at 390
    /// and the OPC UA steps at 998 and 999.
    /// </summary>
    public int StepNumber => 500;
}
