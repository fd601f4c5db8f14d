/*
 * Registers the fieldbus services in the dependency injection container.
 */
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Gateway;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure.Heartbeat;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations
{
    public sealed class Fieldbus : IServiceRegistration
    {
        public int StepNumber => 420;

        public void Register(IServiceCollection services)
        {
            services.AddSingleton<IFieldBusFunctions, FieldBusFunctions>();
            services.AddSingleton<IFieldBusIoHandler, FieldBusIoHandler>();
            services.AddSingleton<IFieldBusSettingsHandler, FieldBusSettingsHandler>();
            services.AddSingleton<IFieldBus, FieldBus>();
            // The settings gateway is the only scoped service here, so each scope gets its own
            // instance. The other five registrations share one instance each for the whole
            // application.
            services.AddScoped<IFieldbusSettingGateway, FieldbusSettingGateway>();
            services.AddSingleton<IFieldbusIoService, FieldbusIoService>();
        }
    }
}
