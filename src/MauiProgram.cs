using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Maui.Devices.Sensors;
using SynoTia.Components;
using SynoTia.Services;
using SynoTia.Services.Authentication;
using SynoTia.Services.Canstract;
using SynoTia.Services.ICacheServices;
using SynoTia.Services.INavigationServices;
using SynoTia.Services.Sessions;

namespace SynoTia
{
    /// <summary>
    /// The start: the MAUI BlazorWebView does not run here, so the same components are served as a
    /// Blazor Web App with interactive server rendering.
    /// </summary>
    public static class MauiProgram
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            // Serves the framework's files (blazor.web.js) from the build output in any environment.
            builder.WebHost.UseStaticWebAssets();

            builder.Services.AddRazorComponents().AddInteractiveServerComponents();
            builder.Services.AddAuthorizationCore();
            builder.Services.AddBlazoredLocalStorage();
            builder.Services.AddScoped(_ => new HttpClient
            {
                BaseAddress = new Uri(builder.Configuration["ApiBaseUrl"] ?? API.BaseUrl + "/")
            });
            builder.Services.AddScoped<AuthenticationStateProvider, CustomAuthenticationStateProvider>();
            builder.Services.AddScoped<IsAuthentication>();
            builder.Services.AddScoped<IPubSubService, PubSubService>();
            builder.Services.AddScoped<INavigationService, NavigationService>();
            builder.Services.AddScoped<ITTSService, TTSService>();
            builder.Services.AddScoped<ICacheService, CacheService>();
            builder.Services.AddScoped<DataService>();
            builder.Services.AddScoped<VersionCheckService>();
            builder.Services.AddScoped<ConnectivityService>();
            builder.Services.AddSingleton<IConnectivity, Connectivity>();
            builder.Services.AddSingleton<IMagnetometer, MagnetometerImplementation>();

            var app = builder.Build();
            app.UseStaticFiles();
            app.MapStaticAssets();
            app.UseAntiforgery();
            app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
            app.Run();
        }
    }
}
