/*
 * Declares a cache that is read and written by object key, typed per call.
 */
namespace Norlerex.Core.Base.Utilitites.Caching;

public interface IDataCache
{
    public T TryGetValueFromCache<T>(object key);

    public void SetValueForKey<T>(object key, T value);
}
