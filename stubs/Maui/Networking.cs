// Stand-in for MAUI Essentials connectivity (see README): this machine's network, reported as
// Internet access while any of its interfaces is up (the servers' stand-ins are on loopback).
using System.Net.NetworkInformation;

namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }

    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; }

        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public class Connectivity : IConnectivity
    {
        public Connectivity()
        {
            NetworkChange.NetworkAvailabilityChanged += (_, _) =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(NetworkAccess));
        }

        public NetworkAccess NetworkAccess =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus != OperationalStatus.Down)
            ? NetworkAccess.Internet : NetworkAccess.None;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }
}
