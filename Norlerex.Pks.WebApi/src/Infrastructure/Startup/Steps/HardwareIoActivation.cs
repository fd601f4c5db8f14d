/*
 * Starts the hardware input and output services at startup, in a fixed order. Analog inputs are
 * activated and awaited first. Temperature acquisition and position detection are then started.
 * Finally the fieldbus is started with false as its argument and awaited. Nothing is caught here,
 * so a failure in any service leaves Execute and the services after it are not started.
 */
using System;
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AnalogInput;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.PositionDetection;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.TemperatureMeasurement;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public class HardwareIoActivation : IAsyncStartupStep
    {
        private readonly IServiceProvider ServiceProvider;

        public int StepNumber { get { return 1001; } }

        public IApplicationBuilder AppBuilder { get; set; }

        public HardwareIoActivation(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public async Task Execute()
        {
            // GetService returns null for an unregistered type, which would make the call on the
            // next line throw.
            var enableAnalogInputsService = ServiceProvider.GetService<EnableAnalogInputs>();
            await enableAnalogInputsService.ActivateAnalogInputs();

            var temperatureCompensationService = ServiceProvider.GetService<ITemperatureCompensation>();
            temperatureCompensationService.StartAquireTemperature();
            
            var positionService = ServiceProvider.GetService<IPositionDetection>();
            positionService.Start();

            var fieldBus = ServiceProvider.GetService<IFieldBus>();
            await fieldBus.StartFieldBus(false);
        }
    }
}
