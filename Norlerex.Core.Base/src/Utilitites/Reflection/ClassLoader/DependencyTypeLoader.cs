/*
 * Finds implementations through CachedTypeLoader and gets each one from an injected
 * IDependencyResolver instead of constructing it.
 */
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;

public class DependencyTypeLoader : ITypeLoader
{
    private readonly IDependencyResolver DependencyResolver;
    public DependencyTypeLoader(IDependencyResolver dependencyResolver)
    {
        DependencyResolver = dependencyResolver;
    }

    /// <summary>
    /// The filter lives on this instance's CachedTypeLoader, but the cache behind it is static and
    /// shared with every loader.
    /// </summary>
    public string AssemblyFilter {
        get => CachedTypeLoader.AssemblyFilter;
        set => CachedTypeLoader.AssemblyFilter = value;
    }

    private readonly CachedTypeLoader CachedTypeLoader = new();


    public List<TypeToLoad> LoadAndResolve<TypeToLoad>() where TypeToLoad : class
    {
        List<TypeToLoad> resultTypes = new();
        var types = CachedTypeLoader.Load<TypeToLoad>().ToList();
        // Makes one Resolve call per found type, in the order the cached list holds them.
        resultTypes.AddRange(types.Select(type => DependencyResolver.Resolve<TypeToLoad>(type)));
        return resultTypes;
    }

    public List<InterfaceToLoad> LoadAndResolve<InterfaceToLoad>(params object[] args) where InterfaceToLoad : class
    {
        // Constructor arguments are not supported here; callers have to use the parameterless
        // overload.
        throw new NotSupportedException();
    }

}
