/*
 * Stores and fetches values in an injected IMemoryCache, giving each entry a ten-minute sliding
 * expiration.
 */
using Microsoft.Extensions.Caching.Memory;
using System;

namespace Norlerex.Core.Base.Utilitites.Caching.DefaultDataCache;

public class DefaultDataCache : IDataCache
{
    private readonly IMemoryCache MemoryCache;

    private readonly TimeSpan DefaultExpirationTime = TimeSpan.FromMinutes(10);

    public DefaultDataCache(IMemoryCache memoryCache)
    {
        MemoryCache = memoryCache;
    }

    public T TryGetValueFromCache<T>(Object key)
    {
        // A missing key and a stored value that is not a T both leave data as default(T), so a
        // stored null looks the same as a miss.
        MemoryCache.TryGetValue(key, out T data);
        return data;
    }

    public void SetValueForKey<T>(Object key, T value)
    {
        // Each read restarts the ten-minute window, so an entry read every five minutes stays.
        // Setting an existing key replaces its value.
        var cacheOptions = new MemoryCacheEntryOptions().SetSlidingExpiration(DefaultExpirationTime);
        MemoryCache.Set(key, value, cacheOptions);
    }
}
