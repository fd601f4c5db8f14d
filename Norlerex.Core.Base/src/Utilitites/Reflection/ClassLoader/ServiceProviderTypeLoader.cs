/*
 * Finds implementations through CachedTypeLoader and fetches each concrete type from an
 * IServiceProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader.Helper;

namespace Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;

public class ServiceProviderTypeLoader:ITypeLoader
{
    private readonly IServiceProvider ServiceProvider;

    public string AssemblyFilter {
        get => CachedTypeLoader.AssemblyFilter;
        set => CachedTypeLoader.AssemblyFilter = value;
    }

    private readonly CachedTypeLoader CachedTypeLoader = new();


    public ServiceProviderTypeLoader(IServiceProvider serviceProvider,string assemblyFilter)
    {
        ServiceProvider = serviceProvider;
        // Setting the filter in the constructor means it applies from the first lookup. A null or
        // empty filter scans all non-framework assemblies.
        AssemblyFilter= assemblyFilter;
    }

    public List<TypeToLoad> LoadAndResolve<TypeToLoad>() where TypeToLoad : class
    {
        List<TypeToLoad> resultTypes = new();
        var types = CachedTypeLoader.Load<TypeToLoad>().ToList();
        // GetService returns null for a type that is not registered, so such a type becomes a null
        // entry in the list rather than an error.
        resultTypes.AddRange(types.Select(type => (TypeToLoad)ServiceProvider.GetService(type)));
        return resultTypes;
    }

    public List<InterfaceToLoad> LoadAndResolve<InterfaceToLoad>(params object[] args) where InterfaceToLoad : class
    {
        throw new NotSupportedException();
    }
}
