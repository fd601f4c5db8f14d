/*
 * Builds, on every read of the property, a new list of eleven service registrations, constructing
 * each one directly rather than discovering them by reflection. Each registration supplies its own
 * StepNumber alongside its Register method.
 */
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations.OpcUa.Objects;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations;

public static class AllRegistrations {
    public static List<IServiceRegistration> RegistrationsWithoutReflectionAsBeagleBoneIsNotHighPerformanceGpu {
        get {
            // Capacity 11 matches the entries added below; adding another registration only makes
            // the list grow past it.
            var registrations = new List<IServiceRegistration>(11);
            registrations.Add(new Authentication());
            registrations.Add(new Infrastructure.Infrastructures());

            registrations.Add(new Persistence());
            registrations.Add(new Repositories());

            registrations.Add(new Cronologic());
            registrations.Add(new StartSteps());
            registrations.Add(new OpcUaRegistrations());

            registrations.Add(new GeneralRegistrations());
            registrations.Add(new NetworkRegistrations());
            registrations.Add(new LocalRegistrations());
            registrations.Add(new SoftwareItemIdentificationRegistrations());

            return registrations;
        }
    }
}
