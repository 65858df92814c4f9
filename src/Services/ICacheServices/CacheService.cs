/*
 * Two separate caches sit behind one service. In-memory entries hold objects with an absolute UTC
 * expiry and last only as long as the process. Preferences entries persist as JSON strings, with
 * an optional companion key ending in _expiry that holds the expiry as ticks and is read by
 * IsExpired. Neither store sees the other's entries.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace SynoTia.Services.ICacheServices;

public class CacheService : ICacheService
{
    private readonly ILogger<CacheService> _logger;
    /// <summary>
    /// Values are stored as object and cast back to T on read; an expired entry stays here until it
    /// is overwritten or cleared, because reads only skip it.
    /// </summary>
    private readonly ConcurrentDictionary<string, (object Data, DateTime ExpiresAt)> _memoryCache;
    private readonly object _lockObject = new();

    public CacheService(ILogger<CacheService> logger)
    {
        _logger = logger;
        _memoryCache = new ConcurrentDictionary<string, (object, DateTime)>();
    }

    public Task<T?> GetCachedDataAsync<T>(string key)
    {
        if (_memoryCache.TryGetValue(key, out var cache) &&
            cache.ExpiresAt > DateTime.UtcNow)
        {
            _logger.LogInformation($"Cache HIT for key: {key}");
            return Task.FromResult((T)cache.Data);
        }

        _logger.LogInformation($"Cache MISS for key: {key}");
        return Task.FromResult<T?>(default);
    }

    public Task SetCacheDataAsync<T>(string key, T data, TimeSpan? cacheDuration = null)
    {
        // With no duration given, an entry lives 7 days; for example, TimeSpan.FromHours(1) set at
        // 10:00 UTC expires at 11:00 UTC.
        var duration = cacheDuration ?? TimeSpan.FromDays(7);
        _memoryCache[key] = (data, DateTime.UtcNow.Add(duration));
        _logger.LogInformation($"Cache SET for key: {key}, expires at {DateTime.UtcNow.Add(duration)}");
        return Task.CompletedTask;
    }

    public async Task<T?> GetOrFetchAsync<T>(string key, Func<Task<T?>> fetchFunction, TimeSpan? cacheDuration = null)
    {
        var cachedData = await GetCachedDataAsync<T>(key);
        if (cachedData != null)
        {
            return cachedData;
        }

        var data = await fetchFunction();

        // A null fetch result is stored as well, but later reads treat it as a miss and fetch
        // again.
        await SetCacheDataAsync(key, data, cacheDuration);

        return data;
    }

    public void ClearCache(string key)
    {
        _memoryCache.TryRemove(key, out _);
        _logger.LogInformation($"Cache cleared for key: {key}");
    }

    public void ClearAllCache()
    {
        _memoryCache.Clear();
        _logger.LogInformation("All cache cleared");
    }
    public async Task<T?> GetOrSetAsync<T>(
    string key,
    Func<Task<T?>> factory,
    TimeSpan? expiration = null)
    {
        var cachedData = await GetAsync<T?>(key);
        // The expiry check runs only when a value was found; a null or unreadable value always
        // goes to the factory.
        if (cachedData != null && !IsExpired(key))
        {
            return cachedData;
        }

        var freshData = await factory();
        // Null results are not persisted, so the previous entry, possibly expired, stays in
        // Preferences.
        if (freshData != null)
        {
            await SetAsync(key, freshData, expiration);
        }

        return freshData;
    }

    public async Task<T?> GetAsync<T>(string key)
    {
        try
        {
            // A missing key yields the empty string, which returns default(T). Expiry is not
            // checked here, so callers use ExistsAsync or IsExpired first when freshness matters.
            var json = Preferences.Get(key, string.Empty!);
            if (string.IsNullOrEmpty(json))
                return default(T);

            return JsonConvert.DeserializeObject<T>(json);
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error reading from cache: {ex.Message}");
            return default(T);
        }
    }

    public async Task SetAsync<T>(string key, T value, TimeSpan? expiration = null)
    {
        try
        {
            var json = JsonConvert.SerializeObject(value!);
            Preferences.Set(key, json);

            // Without an expiration, this call writes no _expiry key.
            if (expiration.HasValue)
            {
                var expirationDate = DateTime.UtcNow.Add(expiration.Value);
                Preferences.Set(key + "_expiry", expirationDate.Ticks);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error writing to cache: {ex.Message}");
        }
    }

    public async Task RemoveAsync(string key)
    {
        Preferences.Remove(key);
        Preferences.Remove(key + "_expiry");
    }

    public async Task<bool> ExistsAsync(string key)
    {
        // True while the value key is present and its expiry entry, if any, has not passed.
        return Preferences.ContainsKey(key) && !IsExpired(key);
    }

    public async Task ClearAllAsync()
    {
        // Clears the whole Preferences container, including keys not written through this service.
        Preferences.Clear();
    }
    private bool IsExpired(string key)
    {
        var expiryKey = key + "_expiry";
        if (Preferences.ContainsKey(expiryKey))
        {
            var expiryTicks = Preferences.Get(expiryKey, 0L);
            // The ticks were taken from DateTime.UtcNow in SetAsync, so comparing against UtcNow
            // stays consistent.
            var expiryDate = new DateTime(expiryTicks);
            return DateTime.UtcNow > expiryDate;
        }
        return false;
    }

}
