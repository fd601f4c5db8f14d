/*
 * Synchronous counterpart of the consumer lookup. The constructor takes the classes that
 * CachedTypeLoader returns for IEventConsumer<> under the given prefix and groups them by event
 * type in a lookup that is never rebuilt. GetSubscriptions then resolves the consumer classes for
 * a requested event type through the injected resolver on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader.Helper;

namespace Norlerex.Core.Base.Crosscutting.Events
{
    public sealed class EventSubscriptions : ISubscriptionService
    {
        private readonly ILookup<Type, Implementation> Cache;
        private readonly IDependencyResolver DependencyResolver;

        public EventSubscriptions(string companyDllPrefix, IDependencyResolver dependencyResolver)
        {
            DependencyResolver = dependencyResolver;

            var consumerType = typeof(IEventConsumer<>);


            CachedTypeLoader typeLoader = new CachedTypeLoader();
            typeLoader.AssemblyFilter = companyDllPrefix;
            var consumerClasses = typeLoader.Load(consumerType);

            var implementations = new List<Implementation>();

            foreach (var cc in consumerClasses)
            {
                foreach (var i in cc.GetInterfaces())
                {
                    // Only closed forms of IEventConsumer<> count; a class handling two event
                    // types produces two entries, one for each type argument.
                    if (i.IsGenericType && i.GetGenericTypeDefinition() == consumerType)
                    {
                        var typeArgs = i.GetGenericArguments().Select(c => c);
                        foreach (var t in typeArgs)
                        {
                            implementations.Add(new Implementation(t, cc));
                        }
                    }
                }
            }

            // Groups the entries by event type, keeping every consumer class registered for a
            // type.
            Cache = implementations.ToLookup(c => c.Interface);
        }

        public IList<IEventConsumer<T>> GetSubscriptions<T>()
        {
            Type t = typeof(T);

            // An event type with no consumers yields an empty array.
            if (!Cache.Contains(t))
            {
                return new IEventConsumer<T>[0];
            }

            var implementations = Cache[t];

            // Each concrete consumer class is handed to Resolve<T>(Type). With
            // ServiceProviderResolver, an unregistered class falls back to construction. ToList
            // builds all consumers before returning.
            return implementations.Select(c => DependencyResolver.Resolve<IEventConsumer<T>>(c.ImplementationClass)).ToList();
        }

        private class Implementation
        {
            public Implementation(Type interfaceClass, Type implementationClass)
            {
                ImplementationClass = implementationClass;
                Interface = interfaceClass;
            }

            public Type Interface { get; }

            public Type ImplementationClass { get; }
        }
    }
}
