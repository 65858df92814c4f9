/*
 * Wraps MAUI IConnectivity. IsConnected and the ConnectivityChanged event report true only for
 * full Internet access, while HasInternetAccess probes reachability with a real HTTP request.
 */
using Microsoft.Maui.Networking;

namespace SynoTia.Services.ICacheServices;

public class ConnectivityService
{
    private readonly IConnectivity _connectivity;

    public ConnectivityService(IConnectivity connectivity)
    {
        _connectivity = connectivity;
    }

    public bool IsConnected => _connectivity.NetworkAccess == NetworkAccess.Internet;

    public event EventHandler<bool> ConnectivityChanged;

    /// <summary>
    /// Each call adds another subscription, so pair it with StopMonitoring; calling it twice raises
    /// the event twice for each change.
    /// </summary>
    public void StartMonitoring()
    {
        _connectivity.ConnectivityChanged += OnConnectivityChanged;
    }

    public void StopMonitoring()
    {
        _connectivity.ConnectivityChanged -= OnConnectivityChanged;
    }

    private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
    {
        var isConnected = e.NetworkAccess == NetworkAccess.Internet;
        ConnectivityChanged?.Invoke(this, isConnected);
    }

    public async Task<bool> HasInternetAccess()
    {
        try
        {
            // Any exception, such as a timeout or DNS failure, yields false, and so does a
            // non-success status.
            using var client = new HttpClient();
            var response = await client.GetAsync("https://www.google.com");
            return response.IsSuccessStatusCode;
        }
        catch
        {
            return false;
        }
    }
}
