/*
 * Tests Home and the category pages in two ways. HomeTests drives the running program in Chromium
 * through the shared ProgramFixture, and every test opens its own page. The tests wait on text and
 * locators instead of fixed delays. HomeCacheTests renders Home and calls DataService under bUnit,
 * with HTTP answered by Serve and Preferences seeded before each run. Each cache test clears
 * Preferences in finally, so later tests start with none.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Bunit;
using Microsoft.Maui.Storage;
using SynoTia.Components.Pages;
using static Microsoft.Playwright.Assertions;

namespace SynoTia.Tests;

/// <summary>Home and the category pages, used in the browser against the servers' stand-in.</summary>
[Collection(ProgramCollection.Name)]
public class HomeTests(ProgramFixture program)
{
    [Fact]
    public async Task Home_lists_the_servers_categories_and_projects()
    {
        var page = await program.NewPageAsync();
        await page.GotoAsync("/home");

        // First is used because the same text can appear more than once on Home; these waits pass
        // only once categories and stories have rendered.
        await page.GetByText("ماشین حساب‌ها").First.WaitForAsync();
        await page.GetByText("تبدیل واحد").First.WaitForAsync();
        await page.Locator("#stories .story-item").First.WaitForAsync();
        // Home shows today's Persian date as year/month/day with two-digit month and day, so month
        // 3 day 7 is expected as "…/03/07".
        var (fa, now) = (new PersianCalendar(), DateTime.Now);
        await page.GetByText($"{fa.GetYear(now)}/{fa.GetMonth(now):00}/{fa.GetDayOfMonth(now):00}").WaitForAsync();
    }

    /// <summary>
    /// A null phone means signed out. A null path means the project needs a sign-in, so the sign-in
    /// prompt is expected instead of a URL.
    /// </summary>
    [Theory]
    [InlineData(null, "تبدیل تاریخ", "/ConvertToDate")]
    [InlineData(null, "مدیریت کارها", null)]
    [InlineData("09120000002", "مدیریت کارها", "/ToDoList")]
    public async Task Home_opens_a_project_or_asks_a_signed_out_user_to_sign_in(string phone, string project, string path)
    {
        var page = await program.NewPageAsync();
        if (phone != null) await program.SignInAsync(page, phone);
        await page.GotoAsync("/home");
        await page.GetByText(project).First.ClickAsync();

        // The regex is anchored with $, so the URL must end with the project's path.
        if (path == null) await page.GetByText("نیاز به ورود").WaitForAsync();
        else await Expect(page).ToHaveURLAsync(new Regex(path + "$"));
    }

    [Fact]
    public async Task A_category_from_Home_lists_its_projects_and_opens_one()
    {
        var page = await program.NewPageAsync();
        await page.GotoAsync("/home");
        // ToHaveTextAsync with an array requires exactly these titles, in this order and no
        // others.
        await page.Locator("a[href='/CategoryDetails/8']").ClickAsync();

        await Expect(page.Locator(".product-title")).ToHaveTextAsync(new[] { "قیمت طلا و ارز", "محاسبه سود بانکی" });
        await page.GetByText("محاسبه سود بانکی").First.ClickAsync();
        await Expect(page).ToHaveURLAsync(new Regex("/Sood$"));
    }

    [Fact]
    public async Task The_search_box_and_the_filter_modal_narrow_the_projects()
    {
        var page = await program.NewPageAsync();
        await page.GotoAsync("/CategoryDetails");
        await page.Locator(".product-title").First.WaitForAsync(); // the user types once the list is there
        // Typing in the search box filters titles by the typed text, leaving the two titles that
        // contain it.
        await page.Locator("#content input").First.FillAsync("گفتار");
        await Expect(page.Locator(".product-title")).ToHaveTextAsync(new[] { "متن به گفتار", "گفتار مرورگر" });

        // The expected titles after applying do not contain the earlier search text, so the
        // modal's category filter replaces the search box's result rather than narrowing it
        // further.
        await page.Locator("button[data-bs-target='#mdllFilter']").ClickAsync();
        var filter = page.Locator("#mdllFilter");
        await filter.Locator("input.form-control").FillAsync("تبدیل");
        await filter.Locator("li", new() { HasText = "تبدیل" }).Locator("input[type=checkbox]").CheckAsync();
        await filter.GetByText("اعمال").ClickAsync();
        await Expect(page.Locator(".product-title")).ToHaveTextAsync(new[] { "تبدیل واحد", "تبدیل تاریخ" });
    }
}

public class HomeCacheTests : AppTestContext
{
    /// <summary>
    /// expired moves the stored expiry an hour into the past or the future. A fresh cache shows the
    /// stored category and never the server's, and an expired one shows the server's.
    /// </summary>
    [Theory]
    [InlineData(false, "از حافظه", "از سرور")]
    [InlineData(true, "از سرور", "از حافظه")] // kept past its expiry
    public void Home_shows_the_categories_kept_in_preferences_before_the_servers(bool expired, string shown, string notShown)
    {
        UseServer(Serve);
        Preferences.Set("categories", """[{"Category_ID":99,"CategoryName":"از حافظه"}]""");
        // The expiry is stored as UTC ticks.
        Preferences.Set("categories_expiry", DateTime.UtcNow.AddHours(expired ? -1 : 1).Ticks);
        try
        {
            var home = Render<Home>();
            // Loading is asynchronous, so the markup is retried until the expected name appears;
            // the absent name is checked only after that.
            home.WaitForAssertion(() => Assert.Contains(shown, home.Markup));
            Assert.DoesNotContain(notShown, home.Markup);
        }
        finally
        {
            // Preferences outlive a test, so they are cleared even when an assertion fails.
            Preferences.Clear();
        }
    }

    /// <summary>
    /// The cached count and the server's count are both one item for category 1, but the server's
    /// lastUpdate is later. Getting the new project name therefore shows that SmartUpdate compares
    /// lastUpdate and not only the count.
    /// </summary>
    [Fact]
    public async Task SmartUpdate_refreshes_a_category_edited_with_the_same_count()
    {
        UseServer(Serve);
        Preferences.Set("categories_count", """[{"CategoryId":1,"ItemCount":1,"LastUpdate":"2025-01-01T00:00:00"}]""");
        Preferences.Set("home_all_data", """{"1":[{"Project_ID":5,"ProjectName":"کهنه"}]}""");
        try
        {
            var data = await Services.GetRequiredService<SynoTia.Services.ICacheServices.DataService>().SmartUpdate();
            Assert.Equal("تازه", data[1].Single().ProjectName);
        }
        finally
        {
            Preferences.Clear();
        }
    }

    /// <summary>
    /// Answers by request path; any other path gets an empty JSON array.
    /// </summary>
    private static HttpResponseMessage Serve(HttpRequestMessage request) => Json(request.RequestUri.AbsolutePath switch
    {
        "/GetCategory" => """[{"Category_ID":98,"CategoryName":"از سرور"}]""",
        "/api/GetCategoriesCount" => """[{"categoryId":1,"itemCount":1,"lastUpdate":"2025-01-02T00:00:00"}]""",
        "/GetProjectTenCategoryApp/1" => """[{"Project_ID":5,"ProjectName":"تازه"}]""",
        _ => "[]"
    });
}
