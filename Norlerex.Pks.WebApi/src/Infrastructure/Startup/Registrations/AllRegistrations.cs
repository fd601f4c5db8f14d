/*
 * Builds the fixed list of service registrations for the application by constructing each
 * registration object directly instead of discovering them. Each read of the property returns a
 * new list holding new instances.
 */
using System.Collections.Generic;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations.Infrastructure;

// ReSharper disable once CheckNamespace

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations
{
    public static class AllRegistrations
    {

        public static List<IServiceRegistration> RegistrationsWithoutReflectionAsBeagleBoneIsNotHighPerformanceGpu
        {
            get
            {
                // The initial capacity of 10 matches the ten entries below.
                return new List<IServiceRegistration>(10)
                {
                    new Authentication(),
                    new Infrastructures(),
                    new Persistence(),
                    new Repositories(),

                    new StartSteps(),
                    new HardwareAbstractions(),
                    new ProcessStepsAstMode(),
                    new ProcessStepsPlcMode(),
                    new ProcessStepFieldbusMode(),
                    new Fieldbus(),
                };
            }
        }
    }
}
