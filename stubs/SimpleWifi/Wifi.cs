// Stand-in for the SimpleWifi package's top-level API (Wifi, AccessPoint, AuthRequest) over the
// stand-in adapters and networks of the shared Wi-Fi file (see WifiAir.cs). Only the members the
// program calls.
using System.Security.Cryptography;
using System.Text;
using SimpleWifi.Win32;

namespace SimpleWifi
{
    public enum WifiStatus
    {
        Disconnected,
        Connected
    }

    public class WifiStatusEventArgs : EventArgs
    {
        public WifiStatusEventArgs(WifiStatus status)
        {
            NewStatus = status;
        }

        public WifiStatus NewStatus { get; }
    }

    public class Wifi
    {
        private WifiStatus _lastStatus;

        public Wifi()
        {
            _lastStatus = ConnectionStatus;
            WifiAir.Changed += () =>
            {
                var status = ConnectionStatus;
                if (status == _lastStatus) return;
                _lastStatus = status;
                ConnectionStatusChanged?.Invoke(this, new WifiStatusEventArgs(status));
            };
        }

        public event EventHandler<WifiStatusEventArgs> ConnectionStatusChanged;

        /// <summary>Connected while any adapter has joined a network.</summary>
        public WifiStatus ConnectionStatus =>
            new WlanClient().Interfaces.Any(i => i.CurrentSsid != "") ? WifiStatus.Connected : WifiStatus.Disconnected;

        /// <summary>The networks every adapter can see.</summary>
        public List<AccessPoint> GetAccessPoints() => new WlanClient().Interfaces.SelectMany(i => i.GetAccessPoints()).ToList();

        /// <summary>Takes every adapter off its network.</summary>
        public void Disconnect() => WifiAir.Disconnect(null);
    }

    public class AccessPoint
    {
        private readonly AirNetwork _network;

        internal AccessPoint(WlanInterface wlanInterface, AirNetwork network)
        {
            Interface = wlanInterface;
            _network = network;
            // A stable, locally administered MAC address made from the SSID.
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(network.Ssid ?? ""));
                hash[0] = (byte)((hash[0] & 0xFC) | 0x02);
                BssId = string.Join(":", hash.Take(6).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>The adapter that sees this network.</summary>
        public WlanInterface Interface { get; }

        public string Name => _network.Ssid ?? "";

        public string BssId { get; }

        /// <summary>Signal quality in percent (0-100).</summary>
        public uint SignalStrength => (uint)Math.Max(0, Math.Min(100, _network.Signal));

        public bool IsConnected => Interface.CurrentSsid == Name;

        /// <summary>
        /// Joins the network on this access point's adapter. The password of the request is saved as
        /// the network's profile when the adapter has none for it yet, or when overwriteProfile is
        /// set; otherwise the saved profile is used.
        /// </summary>
        public bool Connect(AuthRequest request, bool overwriteProfile = false)
        {
            return WifiAir.Connect(Interface.InterfaceName, Name, request?.Password, overwriteProfile);
        }
    }

    public class AuthRequest
    {
        public AuthRequest(AccessPoint accessPoint)
        {
            AccessPoint = accessPoint;
        }

        public AccessPoint AccessPoint { get; }

        public string Password { get; set; }
    }
}
