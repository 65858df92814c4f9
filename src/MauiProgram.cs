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

            // The tools send their files' bytes from the page to .NET (saves); SignalR's 32 KB
            // default would close the circuit on any image or PDF larger than that.
            builder.Services.AddRazorComponents().AddInteractiveServerComponents()
                .AddHubOptions(options => options.MaximumReceiveMessageSize = 64 * 1024 * 1024);
            AddAppServices(builder.Services, builder.Configuration);

            var app = builder.Build();
            app.UseStaticFiles();
            app.MapStaticAssets();
            app.UseAntiforgery();
            app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
            app.Run();
        }

        /// <summary>
        /// The services every page injects (AppComponnetBase) and those some pages inject.
        /// </summary>
        public static void AddAppServices(IServiceCollection services, IConfiguration configuration)
        {
            services.AddAuthorizationCore();
            services.AddBlazoredLocalStorage();
            services.AddScoped(_ => new HttpClient
            {
                BaseAddress = new Uri(configuration["ApiBaseUrl"] ?? API.BaseUrl + "/")
            });
            services.AddScoped<AuthenticationStateProvider, CustomAuthenticationStateProvider>();
            services.AddScoped<IsAuthentication>();
            services.AddScoped<IPubSubService, PubSubService>();
            services.AddScoped<INavigationService, NavigationService>();
            services.AddScoped<ITTSService, TTSService>();
            services.AddScoped<ICacheService, CacheService>();
            services.AddScoped<DataService>();
            services.AddScoped<VersionCheckService>();
            services.AddScoped<ConnectivityService>();
            services.AddSingleton<IConnectivity, Connectivity>();
            services.AddSingleton<IMagnetometer, MagnetometerImplementation>();
        }
    }
}
