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

    /// <summary>The app's HttpClient, answered by <paramref name="answer"/> instead of the servers.</summary>
    protected void UseServer(Func<HttpRequestMessage, HttpResponseMessage> answer, string baseAddress = "https://api.shop.example/") =>
        Services.AddScoped(_ => new HttpClient(new FakeServer(answer)) { BaseAddress = new Uri(baseAddress) });

    protected static HttpResponseMessage Json(string json) =>
        new() { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") };

    private sealed class FakeServer(Func<HttpRequestMessage, HttpResponseMessage> answer) : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token) =>
            Task.FromResult(answer(request));
    }
}
