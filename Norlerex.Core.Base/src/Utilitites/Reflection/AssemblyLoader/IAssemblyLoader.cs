/*
 * Declares loading of assemblies from a directory, filtered by text in their names.
 */
namespace Norlerex.Core.Base.Utilitites.Reflection.AssemblyLoader;

public interface IAssemblyLoader
{
    public void LoadAssembliesInDirectory(string inDirectory, string assemblyNameShouldContainText);
}
