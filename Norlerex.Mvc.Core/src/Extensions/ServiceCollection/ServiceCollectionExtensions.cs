/*
 * Registers implementation types found by reflection under one service type, and checks whether a
 * service collection already holds a matching registration. The public Has methods each fix a
 * lifetime and hand it to one of three private lookups. Those lookups scan the descriptors in
 * order, stop at the first one whose service type and lifetime match plus one further condition,
 * and report whether any was found. Registration only ever adds descriptors, so earlier
 * registrations for the same service type stay in place.
 */
using System.Linq;
using System.Reflection;

using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader.Helper;

using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Mvc.Core.Extensions.ServiceCollection
{
    /// <summary>
    /// Registration and inspection helpers for the service collection.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers every type the loader finds for T under the service type T, with the given
        /// lifetime.
        /// </summary>
        public static void RegisterAllTypes<T>(
            this IServiceCollection services,
            string assemblyFilter,
            ServiceLifetime lifetime = ServiceLifetime.Transient) where T : class
        {
            var typeLoader = new CachedTypeLoader();
            typeLoader.AssemblyFilter = assemblyFilter;
            var implementationTypes = typeLoader.Load<T>();
            foreach (var implementationType in implementationTypes)
            {
                // No existing descriptor is checked, so calling this twice for the same T
                // registers each implementation twice; resolving T alone yields the last one
                // added, while IEnumerable<T> yields all of them.
                services.Add(new ServiceDescriptor(typeof(T), implementationType, lifetime));
            }
        }

        [System.Obsolete("Use overload with cached typeloader")]
        public static void RegisterAllTypes<T>(
            this IServiceCollection services,
            Assembly[] assemblies,
            ServiceLifetime lifetime = ServiceLifetime.Transient)
        {
            // Only types that implement the interface T are picked up; T as a base class is never
            // matched.
            var typesFromAssemblies = assemblies.SelectMany(a => a.DefinedTypes.Where(
                x => !x.IsAbstract && !x.IsInterface && x.GetInterfaces().Contains(typeof(T))));

            // The query is lazy, so the reflection over DefinedTypes runs here. GetInterfaces
            // includes inherited interfaces, so a subclass of an implementing class is registered
            // as well.
            foreach (var type in typesFromAssemblies)
            {
                services.Add(new ServiceDescriptor(typeof(T), type, lifetime));
            }
        }

        /// <summary>
        /// True when any singleton descriptor exists for the service type, whatever its
        /// implementation.
        /// </summary>
        public static bool HasSingletonOfType<TServiceType>(this IServiceCollection serviceCollection)
            => HasServiceTypeOfLifetime<TServiceType>(serviceCollection, ServiceLifetime.Singleton);

        /// <summary>
        /// Matches any scoped descriptor for the service type, whether it was registered by type or
        /// by factory.
        /// </summary>
        public static bool HasScopedType<TServiceType>(this IServiceCollection serviceCollection)
            => HasServiceTypeOfLifetime<TServiceType>(serviceCollection, ServiceLifetime.Scoped);

        /// <summary>
        /// Matches only scoped registrations made through a factory delegate.
        /// </summary>
        public static bool HasScopedImplementedFactory<TServiceType>(this IServiceCollection serviceCollection) where TServiceType : class
            => HasScopedImplementedFactoryOfLifetime<TServiceType>(serviceCollection, ServiceLifetime.Scoped);

        /// <summary>
        /// The implementation type must be exactly TImplementation; a descriptor for a derived or
        /// base class of it does not count.
        /// </summary>
        public static bool HasSingletonImplementedOfType<TServiceType, TImplementation>(this IServiceCollection serviceCollection) where TServiceType : class where TImplementation : class
            => HasImplementationForServiceOfLifetime<TServiceType, TImplementation>(serviceCollection, ServiceLifetime.Singleton);

        public static bool HasTransientImplementedServiceType<TServiceType, TImplementation>(this IServiceCollection serviceCollection) where TServiceType : class where TImplementation : class
            => HasImplementationForServiceOfLifetime<TServiceType, TImplementation>(serviceCollection, ServiceLifetime.Transient);

        public static bool HasScopedImplementedServiceType<TServiceType, TImplementation>(this IServiceCollection serviceCollection) where TServiceType : class where TImplementation : class
            => HasImplementationForServiceOfLifetime<TServiceType, TImplementation>(serviceCollection, ServiceLifetime.Scoped);

        private static bool HasImplementationForServiceOfLifetime<TServiceType, TImplementation>(
            IServiceCollection serviceCollection,
            ServiceLifetime serviceLifetime)
            where TServiceType : class
            where TImplementation : class
        {
            // Service type, implementation type and lifetime must all match; factory or instance
            // registrations have no implementation type and never match.
            ServiceDescriptor service = serviceCollection.FirstOrDefault(c =>
                c.ServiceType == typeof(TServiceType)
                && c.ImplementationType == typeof(TImplementation)
                && c.Lifetime == serviceLifetime);

            // FirstOrDefault followed by a null test gives the same answer as Any with the same
            // predicate.
            return service != null;
        }

        /// <summary>
        /// Unlike the implementation lookup, this ignores how the service is provided, so a factory
        /// or instance registration with the right lifetime also returns true.
        /// </summary>
        private static bool HasServiceTypeOfLifetime<TServiceType>(IServiceCollection serviceCollection, ServiceLifetime serviceLifetime)
        {
            ServiceDescriptor service = serviceCollection.FirstOrDefault(c =>
                c.ServiceType == typeof(TServiceType)
                && c.Lifetime == serviceLifetime);

            return service != null;
        }

        /// <summary>
        /// HasScopedImplementedFactory is the only caller shown and always passes Scoped.
        /// </summary>
        private static bool HasScopedImplementedFactoryOfLifetime<TServiceType>(IServiceCollection serviceCollection, ServiceLifetime serviceLifetime) where TServiceType : class
        {
            // For example, AddScoped<IFoo>(sp => new Foo()) sets ImplementationFactory and
            // matches, while AddScoped<IFoo, Foo>() leaves it null and does not.
            ServiceDescriptor service = serviceCollection.FirstOrDefault(c =>
                c.ServiceType == typeof(TServiceType)
                && c.ImplementationFactory != null
                && c.Lifetime == serviceLifetime);

            return service != null;
        }
    }
}
