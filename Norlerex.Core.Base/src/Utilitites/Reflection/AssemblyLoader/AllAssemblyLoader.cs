/*
 * Loads, by name, every DLL in one directory whose assembly full name contains a given text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Norlerex.Core.Base.Utilitites.Reflection.AssemblyLoader;
public class AllAssemblyLoader : IAssemblyLoader
{
    public void LoadAssembliesInDirectory(string inDirectory, string assemblyNameShouldContainText)
    {
        // Reading an AssemblyName inspects the file's metadata without loading the assembly, so
        // only matching assemblies get loaded.
        var allAssemblyNamesInDirectory = AllAssemblyNamesInDirectory(inDirectory);

        foreach (var assemblyName in allAssemblyNamesInDirectory)
        {
            // Contains is case-sensitive and matches anywhere in the full name, including the
            // version and culture parts.
            if (assemblyName.FullName.Contains(assemblyNameShouldContainText)){
                Assembly.Load(assemblyName);
            }
        }
    }

    /// <summary>
    /// Only the top directory is searched. Files that are not managed assemblies throw
    /// BadImageFormatException and are dropped as null.
    /// </summary>
    private static IEnumerable<AssemblyName> AllAssemblyNamesInDirectory(string inDirectory)
        => Directory.GetFiles(inDirectory, "*.dll")
                .Select(x =>
                {
                    try
                    {
                        return AssemblyName.GetAssemblyName(x);
                    }
                    catch (BadImageFormatException)
                    {
                        return null;
                    }
                })
                .Where(x => x != null)
                .Distinct()
                .AsEnumerable();
}
