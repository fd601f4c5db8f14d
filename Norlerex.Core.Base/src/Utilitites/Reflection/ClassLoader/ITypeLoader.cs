/*
 * Declares a loader that returns instances of a class type, optionally passing extra arguments,
 * under a settable assembly filter.
 */
namespace Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;

public interface ITypeLoader
{
    public string AssemblyFilter { get; set; }

    public List<TypeToLoad> LoadAndResolve<TypeToLoad>() where TypeToLoad : class;

    public List<TypeToLoad> LoadAndResolve<TypeToLoad>(params object[] args) where TypeToLoad : class;
}
