using Bunit;
using Microsoft.Extensions.Configuration;

namespace SynoTia.Tests;

/// <summary>
/// A bUnit context with the app's own services registered as the start registers them.
/// </summary>
public abstract class AppTestContext : BunitContext
{
    static AppTestContext()
    {
        // The MAUI stand-in keeps its data folder (preferences, the onboarding marker) here.
        Environment.SetEnvironmentVariable("MAUI_APPDATA", Path.Combine(Path.GetTempPath(), "synotia-tests-" + Environment.ProcessId));
    }

    protected AppTestContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        MauiProgram.AddAppServices(Services, new ConfigurationBuilder().Build());
    }
}
