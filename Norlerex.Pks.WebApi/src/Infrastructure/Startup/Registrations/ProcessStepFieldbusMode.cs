/*
 * Registers the fieldbus-mode handler, which is created fresh on every resolve, and the fieldbus
 * world-position gateway, of which each DI scope gets one instance. Its StepNumber of 400 is
 * shared with both process-step registrations.
 */
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Gateway;
using Norlerex.Pks.WebApi.Process.Modes.FieldbusMode;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations
{
    public sealed class ProcessStepFieldbusMode : IServiceRegistration
    {
        public int StepNumber => 400;

        public void Register(IServiceCollection services)
        {
            services.AddTransient<FieldbusHandling>();
            services.AddScoped<IFieldbusWorldPositionGateway, FieldbusWorldPositionGateway>();
        }
    }
}
