/*
 * Applies each IServiceRegistration to one shared IServiceCollection in enumeration order, so a
 * later registration can add to or override an earlier one.
 */
using System.Collections.Generic;

using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Mvc.Core.Startup.ServiceRegistration
{
    public class ServiceRegistrationExecution
    {
        private readonly IEnumerable<IServiceRegistration> ServiceRegistrations;
        private readonly IServiceCollection ServiceCollection;

        public ServiceRegistrationExecution(IEnumerable<IServiceRegistration> serviceRegistrations,
            IServiceCollection serviceCollection)
        {
            // The sequence is stored as given, not copied, so a lazy enumerable is evaluated again
            // on each Execute.
            ServiceRegistrations = serviceRegistrations;
            ServiceCollection = serviceCollection;
        }

        public void Execute()
        {
            foreach (IServiceRegistration serviceRegistration in ServiceRegistrations)
            {
                serviceRegistration.Register(ServiceCollection);
            }
        }
    }
}
