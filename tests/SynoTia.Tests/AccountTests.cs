/*
 * Browser tests drive the running app through Playwright and check onboarding, sign-in, the
 * sidebar, an admin's story upload, profile edits, favourites and friends. Each test opens its own
 * page from the shared ProgramFixture and signs in through it where needed. Uploaded pictures are
 * checked by fetching the shown image's src and comparing its bytes with what was sent.
 * AccountPageTests instead render single components with bUnit on AppTestContext. They cover the
 * toast, the authentication state provider, NavMenu's profile subscription (counted by a fake
 * IPubSubService) and the profile page's failure messages.
 */
using System.Text.RegularExpressions;
using Bunit;
using Microsoft.Playwright;
using SynoTia.Components.Expaction;
using SynoTia.Components.Layout;
using SynoTia.Components.Profile;
using SynoTia.Services.Authentication;
using SynoTia.Services.Canstract;
using SynoTia.Services.DTOs;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Forms;
using static Microsoft.Playwright.Assertions;

namespace SynoTia.Tests;

/// <summary>
/// Onboarding, sign-in, the sidebar and the account pages, used in the browser against the
/// servers' stand-in (seed user 2, سارا: wallet 250000, favourites 4, 8, 28, friends 1, 3, 4).
/// </summary>
[Collection(ProgramCollection.Name)]
public class AccountTests(ProgramFixture program)
{
    /// <summary>
    /// Sara's phone number, used by several tests to sign in as that seed user.
    /// </summary>
    private const string Sara = "09120000002";
    /// <summary>
    /// Image bytes uploaded as a PNG and later compared byte for byte with what the server hands
    /// back.
    /// </summary>
    private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC");
    /// <summary>
    /// A file in the app's data folder that the onboarding test deletes before it expects the
    /// onboarding steps.
    /// </summary>
    private string Marker => Path.Combine(program.AppDataDirectory, "zenratixFileName.txt");

    [Fact]
    public async Task Onboarding_steps_lead_home_once()
    {
        // Without the marker, / starts on the splash screen; the second visit to / landing on
        // /home shows that the finished steps are remembered.
        File.Delete(Marker);
        var page = await program.NewPageAsync();
        await page.GotoAsync("/");
        await page.Locator(".splash-screen").GetByText("بعدی").ClickAsync();
        await page.Locator("#page-two").GetByText("بعدی").ClickAsync();
        await page.Locator("#page-three").GetByText("شروع").ClickAsync();
        await Expect(page).ToHaveURLAsync(new Regex("/home$"));

        await page.GotoAsync("/");
        await Expect(page).ToHaveURLAsync(new Regex("/home$"));
    }

    [Fact]
    public async Task Sign_in_from_Home_fills_the_sidebar_whose_links_and_logout_work()
    {
        var page = await program.NewPageAsync();
        await page.GotoAsync("/home");
        for (var visit = 0; visit < 2; visit++) // the page's script runs again on a second visit
        {
            // Going back returns to /home, so the same project click and login prompt are tried a
            // second time.
            if (visit > 0) await page.GoBackAsync();
            await page.GetByText("مدیریت کارها").First.ClickAsync(); // a project that needs sign-in
            await page.GetByText("ورود / ثبت\u200cنام").ClickAsync();
            await Expect(page).ToHaveURLAsync(new Regex("/login$"));
        }
        // Sara is a plain user, so the sidebar checks below also expect no admin entry.
        await program.SignInAsync(page, Sara);
        // A successful sign-in leaves the token in the browser's localStorage.
        Assert.NotNull(await page.EvaluateAsync<string>("() => localStorage.getItem('Token')"));

        var sidebar = await OpenSidebarAsync(page);
        await Expect(sidebar.Locator(".text-user h3")).ToHaveTextAsync("سارا محمدی");
        await Expect(sidebar.Locator(".text-user p")).ToHaveTextAsync(Sara);
        await Expect(sidebar.Locator(".head-balance")).ToContainTextAsync("250,000");
        // A count of 0 proves the admin link is absent for a non-admin, not merely hidden.
        await Expect(sidebar.GetByText("پنل ادمین")).ToHaveCountAsync(0);
        await sidebar.GetByText("درباره همه ابزار").ClickAsync();
        await Expect(page.GetByRole(AriaRole.Heading, new() { Name = "درباره ما" })).ToBeVisibleAsync();
        // Following a sidebar link closes the sidebar, which is why OpenSidebarAsync is called
        // again below.
        await Expect(sidebar).ToBeHiddenAsync();

        await (await OpenSidebarAsync(page)).GetByText("خروج از حساب").ClickAsync();
        // Logout is confirmed by the token leaving localStorage, not by a fixed delay.
        await page.WaitForFunctionAsync("() => localStorage.getItem('Token') === null");
        await Expect(sidebar).ToBeHiddenAsync(); // the app reloads from /
        // Signed out, the sidebar offers the sign-in entry in place of the user's details.
        await Expect((await OpenSidebarAsync(page)).GetByText("ورود به حساب کاربری")).ToBeVisibleAsync();
    }

    [Fact]
    public async Task Login_refuses_a_malformed_phone_and_a_wrong_code()
    {
        var page = await program.NewPageAsync();
        await page.GotoAsync("/Login");
        // Seven digits fail the rule of eleven digits starting with 09, so the form refuses before
        // any code is sent.
        await page.Locator("input[type=number]").FillAsync("0912345");
        await page.GetByText("ارسال کد").ClickAsync();
        await Expect(page.GetByText("شماره موبایل نامعتبر است (الزاماً ۱۱ رقم و با ۰۹ شروع شود)")).ToBeVisibleAsync();

        // A valid number with a wrong code fails later, at the server's check.
        await program.SignInAsync(page, "09120000003", wrongCode: true);
        await Expect(page.Locator(".toast-body")).ToContainTextAsync("کد تایید صحیح نمی باشد");
        // No token is stored after the failed code.
        Assert.Null(await page.EvaluateAsync<string>("() => localStorage.getItem('Token')"));
    }

    [Fact]
    public async Task Admin_uploads_a_story_that_Home_shows_and_opens_the_panel_from_the_sidebar()
    {
        var page = await program.NewPageAsync();
        // User 1 is the admin, which is why the sidebar later shows the admin panel entry.
        await program.SignInAsync(page, "09120000001");
        var stories = page.Locator("#stories .story-item");
        await Expect(stories.First).ToBeVisibleAsync();
        // The story count before the upload, so the check after the reload does not depend on the
        // seed data.
        var count = await stories.CountAsync();

        await page.GetByText("داستان های من").ClickAsync();
        await page.Locator("#mdllAddStory input[type=file]").SetInputFilesAsync(new FilePayload { Name = "s.png", MimeType = "image/png", Buffer = Png });
        await page.GetByText("آپلود استوری").ClickAsync();
        await Expect(page.Locator("#mdllAddStory .alert")).ToHaveTextAsync("استوری با موفقیت آپلود شد!");
        await page.ReloadAsync();
        await Expect(stories).ToHaveCountAsync(count + 1);
        // The last story's image is fetched through the page's request context, and its bytes must
        // equal the uploaded PNG, which shows that the new story is the one appended.
        Assert.Equal(Png, await (await page.APIRequest.GetAsync(await stories.Last.Locator("img").GetAttributeAsync("src"))).BodyAsync());

        await (await OpenSidebarAsync(page)).GetByText("پنل ادمین").ClickAsync();
        await Expect(page).ToHaveURLAsync(new Regex("/DashbordPannel$"));
        // Opening the admin panel also closes the sidebar.
        await Expect(page.Locator("#mdllSidebar-connected")).ToBeHiddenAsync();
    }

    [Fact]
    public async Task Profile_edits_and_picture_are_stored_and_shown_in_the_sidebar()
    {
        var page = await program.NewPageAsync();
        await program.SignInAsync(page, "09120000004");
        await (await OpenSidebarAsync(page)).GetByText("پروفایل من").ClickAsync();
        var fields = page.Locator(".form-edit-profile .form-control");
        await Expect(fields.First).ToHaveValueAsync("مریم احمدی"); // loaded
        string[] values = ["مریم کاظمی", "maryam.k", "طراح و عکاس", "maryam@example.com"];
        // The four values go into the edit form's fields in their order on the page.
        for (var i = 0; i < values.Length; i++) await fields.Nth(i).FillAsync(values[i]);
        await page.GetByText("به‌روزرسانی پروفایل").ClickAsync();
        await Expect(page.Locator(".toast-body")).ToHaveTextAsync("اطلاعات با موفقیت به‌روزرسانی شد.");
        await page.Locator(".btn-upload-icon input").SetInputFilesAsync(new FilePayload { Name = "me.png", MimeType = "image/png", Buffer = Png });
        // The picture upload reports its own toast, separate from the form's save.
        await Expect(page.Locator(".toast-body")).ToHaveTextAsync("تصویر با موفقیت آپلود شد.");

        await page.ReloadAsync(); // read back from GetUserID
        for (var i = 0; i < values.Length; i++) await Expect(fields.Nth(i)).ToHaveValueAsync(values[i]);
        // Back on the previous page, the sidebar must show the new name and the new picture.
        await page.GoBackAsync();
        var sidebar = await OpenSidebarAsync(page);
        await Expect(sidebar.Locator(".text-user h3")).ToHaveTextAsync(values[0]);
        Assert.Equal(Png, await (await page.APIRequest.GetAsync(await sidebar.Locator(".image_user img").GetAttributeAsync("src"))).BodyAsync());
    }

    [Fact]
    public async Task Favorites_delete_one_and_friends_open_their_chat()
    {
        var page = await program.NewPageAsync();
        await program.SignInAsync(page, Sara);
        await page.GotoAsync("/Favorites");
        var names = page.Locator(".un-myItem-list h2");
        // Sara's seeded favourites, shown by name in this order.
        await Expect(names).ToHaveTextAsync(["ساخت QR کد", "ویرایشگر تصویر", "تبدیل واحد"]);
        // Only the row whose link holds this name has its delete icon clicked.
        await page.Locator(".nav-link", new() { HasText = "ویرایشگر تصویر" }).Locator(".ri-delete-bin-3-fill").ClickAsync();
        await Expect(names).ToHaveTextAsync(["ساخت QR کد", "تبدیل واحد"]); // reloaded from GetFavorite

        await page.GotoAsync("/Friends");
        // Items of the navigation bar are excluded, so only the friends list is matched.
        await Expect(page.Locator("li:not(.nav-item)")).ToContainTextAsync(["مدیر همه ابزار (admin)", "علی رضایی (ali)"]);
        await page.GetByText("علی رضایی (ali)").ClickAsync();
        // Clicking the friend opens the chat route with that friend's id, 3.
        await Expect(page).ToHaveURLAsync(new Regex("/chat/3$"));
    }

    /// <summary>
    /// Opens the sidebar from the header's menu button and waits until it is visible. A link inside
    /// it closes it, so each use opens it again.
    /// </summary>
    private static async Task<ILocator> OpenSidebarAsync(IPage page)
    {
        await page.Locator(".menu-sidebar button").ClickAsync(); // AppHeader's menu button
        var sidebar = page.Locator("#mdllSidebar-connected");
        await Expect(sidebar).ToBeVisibleAsync();
        return sidebar;
    }
}

public class AccountPageTests : AppTestContext
{
    [Fact]
    public void Toast_page_renders_hidden_until_shown()
    {
        var page = Render<Toast>();
        // The toast is in the markup from the start, only hidden by inline style.
        Assert.Contains("display:none", page.Find(".toast-container").GetAttribute("style"));
        // Show runs on the renderer's dispatcher, so the re-render happens before the text is
        // read.
        page.InvokeAsync(() => page.Instance.Show("پیام"));
        Assert.Equal("پیام", page.Find(".toast-body").TextContent);
    }

    [Fact]
    public async Task Sign_in_state_is_authenticated_with_a_token_and_anonymous_without_one()
    {
        // Built directly with a null argument, outside dependency injection.
        var provider = new CustomAuthenticationStateProvider(null);
        var signedIn = new List<bool>();
        // Records IsAuthenticated on every state change, in order.
        provider.AuthenticationStateChanged += async state => signedIn.Add((await state).User.Identity.IsAuthenticated);
        // An unsigned JWT carrying only the UserID and Role claims, set on the static session
        // holder that the provider reads.
        UserSeessionDTo.Token = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: [new Claim("UserID", "2"), new Claim("Role", "user")]));
        await provider.UpdateAuthenticationState();
        // The static token goes back to null, which also leaves later tests signed out.
        UserSeessionDTo.Token = null;
        await provider.UpdateAuthenticationState();
        // One authenticated change with the token, then one anonymous change without it.
        Assert.Equal([true, false], signedIn);
    }

    [Fact]
    public void NavMenu_keeps_one_profile_subscription_until_it_is_disposed()
    {
        var pubSub = new Subscriptions();
        // The counting fake replaces the app's own pub-sub for this render.
        Services.AddScoped<IPubSubService>(_ => pubSub);
        AddAuthorization();
        var menu = Render<NavMenu>();
        // The two extra renders must not add subscriptions, so a count of 1 shows that NavMenu
        // subscribes only once.
        menu.Render();
        menu.Render();
        Assert.Equal(1, pubSub.Count);
        // Disposing runs the unsubscribe delegate that Subscribe returned, bringing the count back
        // to 0.
        DisposeComponentsAsync().Wait();
        Assert.Equal(0, pubSub.Count);
    }

    [Fact]
    public void Profile_says_when_its_save_or_upload_fails()
    {
        // Every POST throws a network error, while any other request gets a profile JSON, so
        // loading the page works and saving or uploading fails.
        UseServer(request => request.Method == HttpMethod.Post ? throw new HttpRequestException("قطع شبکه") : Json("""{"fullName":"مریم احمدی"}"""), "https://api.toolbox.example/");
        var page = Render<UserProfile>();
        // The save goes through the page's own client, which the tests' process cannot reach.
        page.Find("a[aria-label='پروفایل']").Click();
        // Up to ten seconds, since the save goes out through a client that cannot reach its
        // server; only the start of the message is fixed.
        page.WaitForAssertion(() => Assert.StartsWith("خطا در به\u200cروزرسانی اطلاعات: ", page.Find(".toast-body").TextContent), TimeSpan.FromSeconds(10));
        // The upload goes through the faked client, so its message ends with the thrown error's
        // text.
        page.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary([1, 2, 3], "me.png"));
        page.WaitForAssertion(() => Assert.Equal("خطا در آپلود تصویر: قطع شبکه", page.Find(".toast-body").TextContent));
    }

    /// <summary>
    /// A pub-sub fake that only counts live subscriptions: Subscribe adds one and returns a
    /// delegate that takes it away again, and Publish does nothing.
    /// </summary>
    private sealed class Subscriptions : IPubSubService
    {
        public int Count;
        public void Publish(string message, object payload) { }
        public Action Subscribe(string message, Action<object> handler)
        {
            Count++;
            return () => Count--;
        }
    }
}
