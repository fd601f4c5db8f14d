/*
 * Registers the PLC-mode process step types, from waiting for program selection through position
 * detection, processing and results to the part-finished step. All are transient except
 * StopRequestedFromPlc, which is a singleton whose one instance and state are shared by every
 * consumer.
 */
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.WebApi.Process.Modes.PlcMode;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations
{
    public sealed class ProcessStepsPlcMode : IServiceRegistration
    {
        public int StepNumber => 400;

        public void Register(IServiceCollection services)
        {
            services.AddTransient<WaitForProgramSelection>();

            services.AddTransient<PositionDetectionForPlc>();
            services.AddTransient<InPositionForPlc>();
            services.AddTransient<NextStepForPlc>();
            services.AddTransient<ProcessingForPlc>();
            services.AddTransient<ProcessingResultsForPlc>();
            services.AddTransient<PartFinishedWaitForProgramGoToLow>();
            services.AddSingleton<StopRequestedFromPlc>();
        }
    }
}
