/*
 * Finds the public types that implement or extend a given type across the loaded assemblies, and
 * caches the result per type and filter. Load returns the cached list when one exists. Otherwise
 * AddToCache scans the current app domain, skipping framework assemblies and any whose name lacks
 * the filter, and stores what it finds. The cache is static, so every instance and every loader
 * built on it shares the same entries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Norlerex.Core.Base.Utilitites.Reflection.ClassLoader.Helper;

public class CachedTypeLoader
{
    /// <summary>
    /// Keys come from GetKey and are compared case-insensitively. A list, once stored, is never
    /// refreshed, so assemblies loaded later are not seen for that key.
    /// </summary>
    private static readonly ConcurrentDictionary<string, List<Type>> CachedTypes = new(StringComparer.OrdinalIgnoreCase);

    public string AssemblyFilter { get; set; } = "Norlerex";

    public List<Type> Load<TypeToLoad>() where TypeToLoad : class
    {
        var typeOfT = typeof(TypeToLoad);
        return Load(typeOfT);
    }

    public List<Type> Load(Type typeOfT)
    {
        var key = GetKey(typeOfT);
        if (CachedTypes.ContainsKey(key))
        {
            // Returns the cached list itself, not a copy, so changing it changes the cache.
            return CachedTypes[key];
        }

        // Two threads can both scan for the same key. TryAdd keeps the first list, and both
        // threads then read that one.
        AddToCache(typeOfT);

        return CachedTypes[key];
    }

    private void AddToCache(Type typeOfT)
    {
        var key = GetKey(typeOfT);
        if (CachedTypes.ContainsKey(key))
        {
            return;
        }
        // Assemblies whose names begin with Microsoft. or System., in any letter case, are skipped
        // before the filter check.
        var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(x => !x.FullName.StartsWith("Microsoft.", StringComparison.InvariantCultureIgnoreCase) && !x.FullName.StartsWith("System.", StringComparison.InvariantCultureIgnoreCase)).ToList();

        var items = FindAllImplementations(typeOfT, AssemblyFilter, assemblies);

        CachedTypes.TryAdd(key, items);
    }

    private string GetKey(Type type)
    {
        // Type full name plus filter, e.g. "Foo.IPlugin" with "Norlerex" gives
        // "Foo.IPluginNorlerex".
        return type + AssemblyFilter;
    }

    private static List<Type> FindAllImplementations(Type type, string filter, IEnumerable<Assembly> inAssemblies)
    {
        List<Type> types = new();
        foreach (var assembly in inAssemblies)
        {
            try
            {
                // This Contains check is case-sensitive and runs on the assembly's display name. A
                // null or empty filter lets every remaining assembly through.
                if (!string.IsNullOrEmpty(filter) && !assembly.ToString().Contains(filter))
                {
                    continue;
                }

                var assemblyTypes = assembly.GetExportedTypes();

                var result = assemblyTypes.Select(t => new { t, interfaces = t.GetInterfaces() })
                    .Where(c =>
                    {
                        // A type qualifies in three cases: it is non-abstract and implements the
                        // type; its direct base class is the type, even if it is abstract; or it
                        // implements a constructed form of a generic definition. For example, with
                        // IHandler<> as the type, a class implementing IHandler<int> matches.
                        if (c.t.IsAbstract || !(c.interfaces.Contains(type)))
                        {
                            if (!(c.t.BaseType != null && c.t.BaseType == type))
                            {
                                return c.interfaces.Any(o => o.IsGenericType && o.GetGenericTypeDefinition() == type);
                            }
                        }

                        return true;
                    })
                    .Select(c => c.t);

                types.AddRange(result);
            }
            catch (ReflectionTypeLoadException ex)
            {
                var loaderExceptions = ex.LoaderExceptions.Select(c => c.Message);
                var messages = string.Join(", ", loaderExceptions);
                // Joins the loader messages into the text so the failing dependencies show without
                // opening the inner exception.
                throw new Exception(assembly.FullName + ": " + messages, ex);
            }
            catch (Exception ex)
            {
                var text = "CurrentAssembly: " + assembly.FullName + ", Filter: " + filter;
                // Folds the original exception's text into the message; it is not attached as an
                // inner exception.
                throw new Exception(text + ex);
            }

        }

        return types;
    }
}
