/*
 * Registers six service-area components as scoped on the collection supplied to the constructor.
 * They cover manuals, backup, default settings, diagnostic settings and two hardware monitor
 * services.
 */
using Microsoft.Extensions.DependencyInjection;
using Norlerex.Pks.Services.Hardware.Service.Manuals;
using Norlerex.Pks.Services.Hardware.Service.Backup;
using Norlerex.Pks.Services.Hardware.Settings.DefaultSettings;
using Norlerex.Pks.Services.Hardware.Internal.Diagnostic;
using Norlerex.Pks.Services.Hardware.Service.HardwareMonitor;
using Norlerex.Pks.Services.Hardware.Internal.HardwareMonitor;

namespace Norlerex.Pks.Website.Infrastructure.CompositionRoot.Application
{
    public sealed class ServiceServicesRegister
    {
        private readonly IServiceCollection Services;

        public ServiceServicesRegister(IServiceCollection services)
        {
            Services = services;
        }

        public void Register()
        {
            Services.AddScoped<IManualsService, ManualsService>();
            Services.AddScoped<IBackupService, BackupService>();
            Services.AddScoped<IDefaultSettingsService, DefaultSettingsService>();
            Services.AddScoped<IDiagnosticSettingsService, DiagnosticSettingsService>();
            // Two monitor interfaces from different namespaces are registered side by side, each
            // mapped to its own class and resolved independently.
            Services.AddScoped<IHardwareMonitorService, HardwareMonitorService>();
            Services.AddScoped<IInternalHardwareMonitorService, InternalHardwareMonitorService>();
        }
    }
}
