/*
 * Wraps a dependency container behind resolve, register and unregister calls. It is disposable so
 * the container behind it can be released along with its owner.
 */
using System;

namespace Norlerex.Core.Base.Crosscutting.Dependency
{
    public interface IDependencyResolver : IDisposable
    {
        /// <summary>
        /// Resolves the given type and casts the result to T.
        /// </summary>
        T Resolve<T>(Type type);
        T Resolve<T>();
        object Resolve(Type type);
        void RegisterInstance<TInterface>(TInterface instance);
        void RegisterSingleton<T>();
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
        void Register<TFrom, TTo>() where TTo : TFrom;
        void Register(Type from, Type to);
        void UnregisterInstance(Type type);
        void EnableDiagnostic();
    }
}
