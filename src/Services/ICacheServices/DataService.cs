/*
 * Loads categories, stories and per-category project lists from the HTTP API and keeps them in the
 * Preferences store of ICacheService. Unless forceRefresh is set, each getter reads the cache
 * first while the entry exists and has not expired. Otherwise it fetches, saves the result with
 * its own lifetime, and on any fetch failure falls back to the stored copy even if expired, then
 * to an empty collection. Per-category lists live under projects_category_{id} and the combined
 * home view under home_all_data. UpdateSingleCategory and SmartUpdate keep both in step, using
 * VersionCheckService to decide which categories to refresh.
 */
using System.Net.Http.Json;
using SynoTia.Components.Pages;
using SynoTia.Services.DTOs.Admin;
using SynoTia.Services.DTOs.Products;

namespace SynoTia.Services.ICacheServices;

public class DataService
{
    private readonly HttpClient _httpClient;
    private readonly ICacheService _cacheService;
    private readonly IConnectivity _connectivity;
    private readonly VersionCheckService _versionCheckService;

    public DataService(HttpClient httpClient, ICacheService cacheService, IConnectivity connectivity, VersionCheckService versionCheckService)
    {
        _httpClient = httpClient;
        _cacheService = cacheService;
        _connectivity = connectivity;
        _versionCheckService = versionCheckService;
    }
    public async Task<List<CategoryModel>> GetCategories(bool forceRefresh = false)
    {
        string cacheKey = "categories";

        // A present key returns the stored list until its 24-hour expiry; after that, or with
        // forceRefresh, the request goes to the network.
        if (!forceRefresh && await _cacheService.ExistsAsync(cacheKey))
        {
            // GetAsync can still return null here when the stored JSON fails to deserialize.
            return await _cacheService.GetAsync<List<CategoryModel>>(cacheKey);
        }

        try
        {
            var data = await _httpClient.GetFromJsonAsync<List<CategoryModel>>("GetCategory");

            if (data != null)
            {
                await _cacheService.SetAsync(cacheKey, data, TimeSpan.FromHours(24));
            }

            return data ?? new List<CategoryModel>();
        }
        catch (Exception ex)
        {
            // GetAsync ignores expiry, so a stale list is served when the request fails.
            var cachedData = await _cacheService.GetAsync<List<CategoryModel>>(cacheKey);
            return cachedData ?? new List<CategoryModel>();
        }
    }

    public async Task<List<ProjectViewModel>> GetProjectsByCategory(int categoryId, bool forceRefresh = false)
    {
        string cacheKey = $"projects_category_{categoryId}";

        if (!forceRefresh && await _cacheService.ExistsAsync(cacheKey))
        {
            return await _cacheService.GetAsync<List<ProjectViewModel>>(cacheKey);
        }

        try
        {
            var data = await _httpClient.GetFromJsonAsync<List<ProjectViewModel>>($"GetProjectTenCategoryApp/{categoryId}");

            if (data != null)
            {
                // Project lists expire after 12 hours, against 24 for categories and 6 for
                // stories.
                await _cacheService.SetAsync(cacheKey, data, TimeSpan.FromHours(12));
            }

            return data ?? new List<ProjectViewModel>();
        }
        catch
        {
            var cachedData = await _cacheService.GetAsync<List<ProjectViewModel>>(cacheKey);
            return cachedData ?? new List<ProjectViewModel>();
        }
    }
    public async Task<List<StoryModel>> GetStories(bool forceRefresh = false)
    {
        string cacheKey = "stories";

        if (!forceRefresh && await _cacheService.ExistsAsync(cacheKey))
        {
            return await _cacheService.GetAsync<List<StoryModel>>(cacheKey);
        }

        try
        {
            var data = await _httpClient.GetFromJsonAsync<List<StoryModel>>("https://api.shopapp.example/GetStories");

            if (data != null)
            {
                await _cacheService.SetAsync(cacheKey, data, TimeSpan.FromHours(6));
            }

            return data ?? new List<StoryModel>();
        }
        catch
        {
            var cachedData = await _cacheService.GetAsync<List<StoryModel>>(cacheKey);
            return cachedData ?? new List<StoryModel>();
        }
    }

    public async Task<Dictionary<int, List<ProjectViewModel>>> LoadAllHomeData(bool forceRefresh = false)
    {
        string cacheKey = "home_all_data";

        // When the combined entry is fresh, it is returned whole, without touching the
        // per-category entries.
        if (!forceRefresh && await _cacheService.ExistsAsync(cacheKey))
        {
            return await _cacheService.GetAsync<Dictionary<int, List<ProjectViewModel>>>(cacheKey);
        }

        try
        {
            var result = new Dictionary<int, List<ProjectViewModel>>();

            // forceRefresh is passed down, so without it each category can still come from its own
            // cache entry. GetProjectsByCategory catches its own failures, so a failing category
            // gives an empty list instead of failing the whole load.
            var tasks = new[]
            {
            GetProjectsByCategory(1, forceRefresh),
            GetProjectsByCategory(2, forceRefresh),
            GetProjectsByCategory(3, forceRefresh),
            GetProjectsByCategory(4, forceRefresh),
            GetProjectsByCategory(5, forceRefresh),
            GetProjectsByCategory(6, forceRefresh),
            GetProjectsByCategory(7, forceRefresh),
            GetProjectsByCategory(9, forceRefresh)
        };

            // The eight requests run concurrently, and their results come back in the order of the
            // tasks array.
            var results = await Task.WhenAll(tasks);

            for (int i = 0; i < results.Length; i++)
            {
                result[i + 1] = results[i];
            }

            // The result is saved even when some lists came back empty from failed requests.
            await _cacheService.SetAsync(cacheKey, result, TimeSpan.FromHours(12));

            return result;
        }
        catch
        {
            var cachedData = await _cacheService.GetAsync<Dictionary<int, List<ProjectViewModel>>>(cacheKey);
            return cachedData ?? new Dictionary<int, List<ProjectViewModel>>();
        }
    }
    public async Task<List<ProjectViewModel>> UpdateSingleCategory(int categoryId, bool forceRefresh = false)
    {
        string cacheKey = $"projects_category_{categoryId}";

        try
        {
            var freshData = await _httpClient.GetFromJsonAsync<List<ProjectViewModel>>(
                $"GetProjectTenCategoryApp/{categoryId}");

            if (freshData != null)
            {
                await _cacheService.SetAsync(cacheKey, freshData, TimeSpan.FromHours(12));
                // Keeps the combined home entry in step with the per-category entry just written.
                await UpdateHomeCache(categoryId, freshData);
            }

            return freshData ?? new List<ProjectViewModel>();
        }
        catch (Exception ex)
        {
            // On failure neither cache entry is changed, and the stored list, if any, is returned.
            Console.WriteLine($"Error updating category {categoryId}: {ex.Message}");
            return await _cacheService.GetAsync<List<ProjectViewModel>>(cacheKey) ??
                   new List<ProjectViewModel>();
        }
    }

    private async Task UpdateHomeCache(int categoryId, List<ProjectViewModel> newData)
    {
        var homeCacheKey = "home_all_data";
        var allData = await _cacheService.GetAsync<Dictionary<int, List<ProjectViewModel>>>(homeCacheKey);

        // Only categories already present in the home entry are replaced. If the home entry is
        // missing, nothing is written, and LoadAllHomeData builds it later.
        if (allData != null && allData.ContainsKey(categoryId))
        {
            allData[categoryId] = newData;
            await _cacheService.SetAsync(homeCacheKey, allData, TimeSpan.FromHours(12));
        }
    }

    public async Task<Dictionary<int, List<ProjectViewModel>>> SmartUpdate()
    {
        // An empty result also comes back when the count request fails, so the cached home data is
        // returned as it is.
        var changedCategories = await _versionCheckService.GetChangedCategories();

        if (!changedCategories.Any())
        {

            // Can be null when no home data has been stored yet.
            return await _cacheService.GetAsync<Dictionary<int, List<ProjectViewModel>>>("home_all_data");
        }

        await Task.WhenAll(
            changedCategories.Select(catId =>
                UpdateSingleCategory(catId, forceRefresh: true)
            )
        );

        // The counts are fetched again rather than reused, and they become the baseline for the
        // next comparison. If this request fails, an empty list is saved, and the next
        // GetChangedCategories then reports every category.
        var newCounts = await _versionCheckService.GetCategoriesCount();
        await _versionCheckService.SaveCategoriesCount(newCounts);

        return await _cacheService.GetAsync<Dictionary<int, List<ProjectViewModel>>>("home_all_data");
    }
}
