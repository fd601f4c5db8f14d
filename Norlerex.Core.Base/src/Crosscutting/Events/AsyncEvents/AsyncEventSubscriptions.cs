/*
 * Builds a lookup from event type to consumer classes once, in Init. It does this from the classes
 * that CachedTypeLoader returns for IAsyncEventConsumer<> under the given prefix.
 * GetAsyncSubscriptions then resolves consumers on each call through a ServiceProviderResolver
 * wrapping the given provider. Init must run before GetAsyncSubscriptions, because Cache and
 * DependencyResolver stay null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader.Helper;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Core.Base.Crosscutting.Events.AsyncEvents
{
    public sealed class AsyncEventSubscriptions : IAsyncSubscriptionService
    {
        private ILookup<Type, Implementation> Cache;
        private IDependencyResolver DependencyResolver;

        public void Init(string companyDllPrefix, IServiceProvider serviceProvider)
        {
            DependencyResolver = new ServiceProviderResolver(serviceProvider);
            var consumerType = typeof(IAsyncEventConsumer<>);


            CachedTypeLoader typeLoader = new CachedTypeLoader();
            typeLoader.AssemblyFilter = companyDllPrefix;
            var consumerClasses = typeLoader.Load(consumerType);

            var implementations = new List<Implementation>();

            foreach (var cc in consumerClasses)
            {
                foreach (var i in cc.GetInterfaces())
                {
                    // Only closed forms of IAsyncEventConsumer<> count. Example: a class
                    // implementing IAsyncEventConsumer<A> and IAsyncEventConsumer<B> adds the
                    // entries (A, class) and (B, class).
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

            // ToLookup groups the entries by event type, so one type can map to several consumer
            // classes.
            Cache = implementations.ToLookup(c => c.Interface);
        }

        public IList<IAsyncEventConsumer<T>> GetAsyncSubscriptions<T>()
        {
            Type t = typeof(T);

            // An event type with no consumers returns an empty array instead of throwing, so
            // publishing it does nothing.
            if (!Cache.Contains(t))
            {
                return new IAsyncEventConsumer<T>[0];
            }

            var implementations = Cache[t];

            // The consumer class is passed as the concrete type, so it comes from the provider or,
            // if unregistered, is constructed. ToList makes all resolution happen here rather than
            // during enumeration.
            return implementations.Select(c => DependencyResolver.Resolve<IAsyncEventConsumer<T>>(c.ImplementationClass)).ToList();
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
