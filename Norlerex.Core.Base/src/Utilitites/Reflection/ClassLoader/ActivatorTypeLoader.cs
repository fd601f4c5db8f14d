/*
 * Creates a new instance of every type the shared cache finds for the requested type, calling its
 * constructor directly.
 */
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;

public class ActivatorTypeLoader : ITypeLoader
{
    public string AssemblyFilter {
        get => CachedTypeLoader.AssemblyFilter;
        set => CachedTypeLoader.AssemblyFilter = value;
    }
    private readonly CachedTypeLoader CachedTypeLoader = new();

    public List<TypeToLoad> LoadAndResolve<TypeToLoad>() where TypeToLoad : class
    {
        // Passing null makes the params array itself null, which selects the parameterless
        // constructor in the overload below.
        return LoadAndResolve<TypeToLoad>(null);
    }

    public List<TypeToLoad> LoadAndResolve<TypeToLoad>(params object[] args) where TypeToLoad : class
    {
        List<TypeToLoad> resultTypes = new();

        var types = CachedTypeLoader.Load<TypeToLoad>().ToList();
        // With args, each found type needs a public constructor matching them. Each call builds
        // fresh instances.
        resultTypes.AddRange(types.Select(type => args is null ? (TypeToLoad)Activator.CreateInstance(type) : (TypeToLoad)Activator.CreateInstance(type, args)));
        return resultTypes;
    }
}
