using System;
using System.Threading.Tasks;

namespace SynoTia.Services.ICacheServices
{
    /// <summary>
    /// Cache contract keyed by strings, with typed reads and writes, get-or-compute methods that
    /// take an async factory, removal of one key or all keys, and an existence check. Expiry is an
    /// optional TimeSpan, and null leaves the lifetime to the implementation.
    /// </summary>
    public interface ICacheService
    {
        Task<T> GetCachedDataAsync<T>(string key);
        Task SetCacheDataAsync<T>(string key, T data, TimeSpan? cacheDuration = null);
        Task<T> GetOrFetchAsync<T>(string key, Func<Task<T>> fetchFunction,TimeSpan? cacheDuration=null);
        void ClearCache(string key);
        void ClearAllCache();
        Task<T> GetOrSetAsync<T>(string key,Func<Task<T>> factory, TimeSpan? expiration = null);
        Task<T> GetAsync<T>(string key);
        Task SetAsync<T>(string key, T value, TimeSpan? expiration = null);
        Task RemoveAsync(string key);
        Task<bool> ExistsAsync(string key);
        Task ClearAllAsync();

    }
}
