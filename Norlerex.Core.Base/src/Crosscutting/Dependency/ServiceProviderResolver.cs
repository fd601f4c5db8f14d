/*
 * Adapts an IServiceProvider to IDependencyResolver for resolving only. The two generic Resolve
 * methods first ask the provider for the type. When the provider returns null, they build an
 * instance with ActivatorUtilities, which fills constructor parameters from the same provider.
 * Every registration member, the non-generic Resolve and EnableDiagnostic throw
 * NotSupportedException, so the provider must be fully configured before this wrapper is used.
 * Disposing only sets a flag; the provider itself is left alone.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Core.Base.Crosscutting.Dependency
{
    public class ServiceProviderResolver : IDependencyResolver
    {
        private bool Disposed;

        public IServiceProvider ServiceProvider { get; }

        public ServiceProviderResolver(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public T Resolve<T>(Type type)
        {
            // A null type is rejected with ArgumentException before the provider is asked.
            if (type == null)
                throw new ArgumentException("type");
            // The cast runs before the fallback, so a non-null service that is not a T throws
            // InvalidCastException instead of reaching TryResolve. For a reference-type T, a null
            // result passes the cast.
            var first = (T)ServiceProvider.GetService(type);
            // The fallback constructs type, not typeof(T). Example: for an unregistered concrete
            // class passed as type, first is null and that class is built through
            // ActivatorUtilities.
            return (T)TryResolve(first, type);
        }

        public T Resolve<T>()
        {
            var service = (T)ServiceProvider.GetService(typeof(T));
            return (T)TryResolve(service, typeof(T));
        }

        /// <summary>
        /// Returns the provider's result when present; otherwise constructs concreteType directly.
        /// </summary>
        private object TryResolve(object resolvedObject, Type concreteType)
        {
            if (resolvedObject != null)
                return resolvedObject;
            return ResolveOrThrowException(concreteType);
        }

        private object ResolveOrThrowException(Type concreteType)
        {
            // Constructor arguments for concreteType are taken from ServiceProvider, so each of
            // its parameters must be resolvable there.
            var instance = ActivatorUtilities.CreateInstance(ServiceProvider, concreteType);
            if (instance == null)
                throw new ResolvingException("Error resolving Type " + concreteType.Name + ".");
            return instance;
        }

        public object Resolve(Type type)
        {
            throw new NotSupportedException();
        }

        public void RegisterInstance<TInterface>(TInterface instance)
        {
            throw new NotSupportedException();
        }

        public void RegisterSingleton<T>()
        {
            throw new NotSupportedException();
        }

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            throw new NotSupportedException();
        }

        public void Register<TFrom, TTo>() where TTo : TFrom
        {
            throw new NotSupportedException();
        }

        public void Register(Type from, Type to)
        {
            throw new NotSupportedException();
        }

        public void UnregisterInstance(Type type)
        {
            throw new NotSupportedException();
        }

        public void EnableDiagnostic()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sets the flag once; later calls return early.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (Disposed)
                return;
            Disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }   
    }
}
