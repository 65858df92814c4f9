using System.Diagnostics;
using System.Text.RegularExpressions;
using Microsoft.Playwright;
using static Microsoft.Playwright.Assertions;

namespace SynoTia.Tests;

/// <summary>
/// Starts the program as the README starts it (start.sh: the servers' stand-in and the app) and a
/// headless Chromium, once for all browser tests.
/// </summary>
public sealed class ProgramFixture : IAsyncLifetime
{
    public const string AppUrl = "http://127.0.0.1:5099";

    private Process _program;
    private IPlaywright _playwright;

    public IBrowser Browser { get; private set; }

    public string AppDataDirectory { get; } = Directory.CreateTempSubdirectory("synotia-app-").FullName;

    public static string RepositoryRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "start.sh"))) dir = dir.Parent;
            return dir.FullName;
        }
    }

    public async Task InitializeAsync()
    {
        var start = new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = RepositoryRoot, RedirectStandardOutput = true, RedirectStandardError = true };
        start.Environment["NO_BUILD"] = "1";
        start.Environment["APP_URL"] = AppUrl;
        start.Environment["MAUI_APPDATA"] = AppDataDirectory;
        _program = Process.Start(start);
        _program.OutputDataReceived += (_, e) => Log.Add(e.Data);
        _program.ErrorDataReceived += (_, e) => Log.Add(e.Data);
        _program.BeginOutputReadLine();
        _program.BeginErrorReadLine();

        using var http = new HttpClient();
        for (var i = 0; ; i++)
        {
            try
            {
                if ((await http.GetAsync(AppUrl)).IsSuccessStatusCode) break;
            }
            catch (HttpRequestException) when (i < 240 && !_program.HasExited)
            {
            }
            await Task.Delay(500);
        }

        _playwright = await Playwright.CreateAsync();
        Browser = await _playwright.Chromium.LaunchAsync(new()
        {
            ExecutablePath = "/usr/bin/chromium",
            Args = ["--no-sandbox", "--ignore-certificate-errors", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--no-first-run"],
        });
    }

    public List<string> Log { get; } = [];

    /// <summary>A phone-sized page of its own, with the browser console kept for assertions.</summary>
    public async Task<IPage> NewPageAsync(List<string> console = null)
    {
        var context = await Browser.NewContextAsync(new() { ViewportSize = new() { Width = 412, Height = 900 }, IgnoreHTTPSErrors = true, BaseURL = AppUrl });
        var page = await context.NewPageAsync();
        if (console != null) page.Console += (_, m) => console.Add(m.Type + ": " + m.Text);
        return page;
    }

    /// <summary>
    /// Signs in as a user does on /Login (going there unless already on it): phone, ارسال کد, the code the SMS stand-in logged for
    /// that phone, ورود; the app then reloads from / to /home (the onboarding counts as seen). With
    /// wrongCode another code is typed and the page stays.
    /// </summary>
    public async Task SignInAsync(IPage page, string phone, bool wrongCode = false)
    {
        File.WriteAllText(Path.Combine(AppDataDirectory, "zenratixFileName.txt"), "text");
        if (!page.Url.EndsWith("/login", StringComparison.OrdinalIgnoreCase)) await page.GotoAsync("/Login");
        await page.Locator("input[type=number]").FillAsync(phone);
        await page.GetByText("ارسال کد").ClickAsync();
        var boxes = page.Locator("input[type=tel]");
        await boxes.First.ClickAsync();
        var code = File.ReadLines(Path.Combine(RepositoryRoot, "stubs/Backend/.run/sms.txt")).Last(l => l.StartsWith(phone + " "))[^4..];
        if (wrongCode) code = code == "1111" ? "2222" : "1111";
        for (var i = 0; i < 4; i++)
        {
            // Let the page's select-on-focus timer run first, or it takes the focus back.
            await Expect(boxes.Nth(i)).ToBeFocusedAsync();
            await page.EvaluateAsync("() => new Promise(r => setTimeout(r, 20))");
            await page.Keyboard.PressAsync(code[i].ToString());
        }
        await page.Locator("a", new() { HasText = "ورود" }).ClickAsync();
        if (wrongCode) return;
        await Expect(page).ToHaveURLAsync(new Regex("/home$"), new() { Timeout = 15000 });
        // The app's one session (UserSeessionDTo) is set when the menu has read the token, not at the URL.
        await Expect(page.Locator("#mdllSidebar-connected .text-user p")).ToHaveTextAsync(phone);
    }

    public async Task DisposeAsync()
    {
        if (Browser != null) await Browser.CloseAsync();
        _playwright?.Dispose();
        if (_program is { HasExited: false })
        {
            Process.Start("kill", "-TERM " + _program.Id)?.WaitForExit();
            _program.WaitForExit(10000);
        }
    }
}

[CollectionDefinition(Name)]
public class ProgramCollection : ICollectionFixture<ProgramFixture>
{
    public const string Name = "program";
}
