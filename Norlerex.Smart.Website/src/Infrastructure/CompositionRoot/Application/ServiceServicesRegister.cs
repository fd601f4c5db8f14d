/*
 * Registers the manuals, backup and default-settings services as scoped, so each request scope
 * gets its own instances.
 */
using Norlerex.Smart.Services.Hardware.Service.Manuals;
using Norlerex.Smart.Services.Hardware.Service.Backup;
using Norlerex.Smart.Services.Hardware.Settings.DefaultSettings;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Smart.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class ServiceServicesRegister
    {
        private readonly IServiceCollection Services;

        public ServiceServicesRegister(IServiceCollection services) => Services = services;

        public void Register()
        {
            // Each of these three is created per request scope and disposed with that scope if it
            // is disposable.
            Services.AddScoped<IManualsService, ManualsService>();
            Services.AddScoped<IBackupService, BackupService>();
            Services.AddScoped<IDefaultSettingsService, DefaultSettingsService>();
        }
    }
}
