/*
 * Detects which project categories changed on the server by comparing a fresh per-category
 * snapshot of item count and last-update time with the snapshot stored under categories_count.
 * HasAnyCategoryChanged answers yes or no, and GetChangedCategories returns the changed ids.
 * SaveCategoriesCount must be called after refreshing so that the next comparison starts from the
 * new baseline.
 */
using System.Net.Http.Json;

namespace SynoTia.Services.ICacheServices;

public class VersionCheckService
{
    private readonly HttpClient _httpClient;
    private readonly ICacheService _cacheService;

    public VersionCheckService(HttpClient httpClient, ICacheService cacheService)
    {
        _httpClient = httpClient;
        _cacheService = cacheService;
    }

    public async Task<List<CategoryCountModel>> GetCategoriesCount()
    {
        try
        {
            var counts = await _httpClient.GetFromJsonAsync<List<CategoryCountModel>>(
                "api/GetCategoriesCount");
            // A failed or empty response gives an empty list, which the comparison methods read as
            // having no current categories.
            return counts ?? new List<CategoryCountModel>();
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error getting counts: {ex.Message}");
            return new List<CategoryCountModel>();
        }
    }

    public async Task<bool> HasAnyCategoryChanged()
    {
        try
        {
            var currentCounts = await GetCategoriesCount();

            var cachedCounts = await _cacheService.GetAsync<List<CategoryCountModel>>("categories_count");

            // A missing or empty stored snapshot counts as changed.
            if (cachedCounts == null || !cachedCounts.Any())
                return true;

            // Only categories in the current snapshot are checked; a category dropped from the
            // server but still stored is not reported.
            foreach (var current in currentCounts)
            {
                var cached = cachedCounts.FirstOrDefault(c => c.CategoryId == current.CategoryId);

                if (cached == null)
                    return true;

                if (cached.ItemCount != current.ItemCount)
                    return true;

                // GetChangedCategories compares the same two fields.
                if (cached.LastUpdate != current.LastUpdate)
                    return true;
            }

            return false;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error checking changes: {ex.Message}");
            // Errors report no change, so a failure here never triggers a refresh.
            return false;
        }
    }

    public async Task SaveCategoriesCount(List<CategoryCountModel> counts)
    {
        // The one-day lifetime writes an _expiry key, but GetAsync ignores it, so both comparison
        // methods still read the snapshot after it expires.
        await _cacheService.SetAsync("categories_count", counts, TimeSpan.FromDays(1));
    }

    public async Task<List<int>> GetChangedCategories()
    {
        var changedCategories = new List<int>();

        try
        {
            var currentCounts = await GetCategoriesCount();
            var cachedCounts = await _cacheService.GetAsync<List<CategoryCountModel>>("categories_count");

            // With no stored snapshot, every current category counts as changed; an empty stored
            // list gets the same result through the loop below.
            if (cachedCounts == null)
                return currentCounts.Select(c => c.CategoryId).ToList();

            foreach (var current in currentCounts)
            {
                // For example, stored {id 3: 10 items} and current {id 3: 11 items, id 4: 2 items}
                // add both 3 and 4.
                var cached = cachedCounts.FirstOrDefault(c => c.CategoryId == current.CategoryId);

                // A category that was edited but keeps the same count is refreshed through its
                // LastUpdate.
                if (cached == null || cached.ItemCount != current.ItemCount || cached.LastUpdate != current.LastUpdate)
                {
                    changedCategories.Add(current.CategoryId);
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error getting changed categories: {ex.Message}");
        }

        return changedCategories;
    }

    public class CategoryCountModel
    {
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        public int ItemCount { get; set; }
        public DateTime LastUpdate { get; set; }
    }
}
