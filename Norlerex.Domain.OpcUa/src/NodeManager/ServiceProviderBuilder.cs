/*
 * Builds a per-device service provider. A caller-supplied factory creates a base provider from the
 * device parameters, that provider's IServiceCollection gets the node provider's interface
 * registrations, and a new provider is built from it. GetServiceProvider returns null until
 * RegisterAllInterfaceTypesInServiceProvider has run.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Norlerex.NodeProvider;

namespace Norlerex.Domain.OpcUa.NodeManager
{
    public class ServiceProviderBuilder
    {
        private readonly INodeProvider NodeProvider;
        private IServiceProvider ServiceProvider;

        public IServiceProvider GetServiceProvider()
        {
            return ServiceProvider;
        }

        public ServiceProviderBuilder(INodeProvider nodeProvider)
        {
            this.NodeProvider = nodeProvider;
        }

        public void RegisterAllInterfaceTypesInServiceProvider(Func<object[], IServiceProvider> registerServiceProviderFunc, object[] parameters)
        {
            var serviceProvider = GetServiceProviderForThisDevice(registerServiceProviderFunc, parameters);
            // The factory's provider has to resolve its own IServiceCollection, since
            // registrations are added there and not to the provider itself.
            var services = (IServiceCollection)serviceProvider.GetService(typeof(IServiceCollection));

            foreach (var singleInterfaceTypeToRegisterInServiceProvider in NodeProvider.AllInterfaceTypes
                .Where(x => x.Value != null))
            {
                services.AddSingleton(singleInterfaceTypeToRegisterInServiceProvider.Key,
                    singleInterfaceTypeToRegisterInServiceProvider.Value);
            }

            ServiceProvider = services.BuildServiceProvider();
        }

        private static IServiceProvider GetServiceProviderForThisDevice(Func<object[], IServiceProvider> registerServiceProviderFunc, object[] parameters)
        {
            var serviceProvider = registerServiceProviderFunc?.Invoke(parameters);

            if (serviceProvider == null)
            {
                throw new MethodAccessException("IServiceProvider could not be instantiated.");
            }

            return serviceProvider;
        }
    }
}
