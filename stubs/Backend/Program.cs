// Stand-in for the app's servers (see README): one ASP.NET Core app that answers with HTTPS on
// 127.0.0.1:443 for every outside host the code names (the hosts file points them here), doing
// the servers' work for the calls that src/ makes. Paths do not clash between the hosts, so the
// routes answer on any of them.
using System.Net;
using Backend;

// Run from its folder (start.sh does); from elsewhere, the folder three up from bin/Debug/net10.0.
var root = File.Exists("seed.json")
    ? Directory.GetCurrentDirectory()
    : Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", ".."));
var store = new Store(root);
var certificate = Certificate.Make(Path.Combine(store.RunDir, "cert.pem"));

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = root });
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(kestrel =>
{
    kestrel.Listen(IPAddress.Loopback, 443, listen => listen.UseHttps(certificate));
    // Uploads go up to 10 MB a file (OCR takes several at once).
    kestrel.Limits.MaxRequestBodySize = 100 * 1024 * 1024;
});
builder.Services.AddSingleton(store);
// Page scripts on http://127.0.0.1:5000 load from these hosts (chart.js, images, audio).
builder.Services.AddCors(cors => cors.AddDefaultPolicy(policy => policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()));

var app = builder.Build();
app.UseCors();
MainApi.Map(app, store);
Services.Map(app, store);
Console.WriteLine($"Backend stand-in: https://127.0.0.1:443 for {string.Join(", ", Certificate.Hosts)}");
app.Run();
