/*
 * Implements IDependencyResolver over a private Unity container that each instance creates for
 * itself, passing resolve and register calls straight through. Singleton registrations use
 * ContainerControlledLifetimeManager, so the container keeps one instance per registration until
 * UnregisterInstance clears it or the container is disposed. Disposing the resolver disposes the
 * container.
 */
using System;
using System.Linq;
using Unity;
using Unity.Extension;
using Unity.Lifetime;

namespace Norlerex.Core.Base.Crosscutting.Dependency
{
    public class UnityResolver : IDependencyResolver
    {
        private readonly Unity.IUnityContainer Container = new Unity.UnityContainer();
        private bool Disposed;

        public UnityResolver()
        {
        }
        public void EnableDiagnostic()
        {
            // Adds Unity's Diagnostic extension to this resolver's container.
            Container.AddExtension(new Unity.Diagnostic());
        }

        public T Resolve<T>(Type type)
        {
            return (T)Container.Resolve(type);
        }

        public T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        public object Resolve(Type type)
        {
            return Container.Resolve(type);
        }

        public void RegisterInstance<TInterface>(TInterface instance)
        {
            Container.RegisterInstance(instance);
        }

        public void RegisterSingleton<T>()
        {
            Container.RegisterType<T>(new ContainerControlledLifetimeManager());
        }

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            Container.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
        }

        public void Register<TFrom, TTo>() where TTo : TFrom
        {
            // Registers a plain mapping without a lifetime manager, so Unity's default lifetime
            // applies.
            Container.RegisterType(typeof(TFrom), typeof(TTo));
        }

        public void Register(Type from, Type to)
        {
            Container.RegisterType(from, to);
        }

        public void UnregisterInstance(Type type)
        {
            // A registration is cleared only when all three conditions hold: its registered type
            // equals type, its name equals the type's simple name, and its lifetime manager is
            // exactly ContainerControlledLifetimeManager rather than a subclass.
            foreach (var registration in Container.Registrations.Where(p => p.RegisteredType == type && p.Name == type.Name && p.LifetimeManager.GetType() == typeof(ContainerControlledLifetimeManager)))
            {
                // Drops the held singleton value while keeping the registration itself.
                registration.LifetimeManager.RemoveValue(null);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Disposed)
                return;
            Disposed = true;
            // The container is disposed only when disposing is true.
            if (disposing)
                Container.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
