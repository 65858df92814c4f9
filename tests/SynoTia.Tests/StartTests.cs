/*
 * Checks the splash page: with the marker file deleted, pressing start leads to /home and writes
 * the marker; with the marker present, rendering alone lands on /home.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Maui.Storage;
using SynoTia.Components.SplashScreen;

namespace SynoTia.Tests;

public class StartTests : AppTestContext
{
    [Fact]
    public void Onboarding_start_goes_home_and_later_visits_skip_it()
    {
        var marker = Path.Combine(FileSystem.Current.AppDataDirectory, "zenratixFileName.txt");
        File.Delete(marker);
        var nav = Services.GetRequiredService<NavigationManager>();

        var page = Render<SplashScreenPage>();
        page.Find("button:contains('شروع')").Click();

        Assert.EndsWith("/home", nav.Uri);
        // Retried rather than checked once, because the marker may appear after the click returns.
        page.WaitForAssertion(() => Assert.True(File.Exists(marker)));

        nav.NavigateTo("/");
        Render<SplashScreenPage>();
        Assert.EndsWith("/home", nav.Uri);
    }
}
