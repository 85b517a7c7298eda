// Stand-in for SimpleWifi.Win32 (the Native Wifi client of the SimpleWifi package): the PC's
// wireless adapters, as listed in the shared Wi-Fi file (see WifiAir.cs). Only the members the
// program calls.
using System.Security.Cryptography;
using System.Text;

namespace SimpleWifi.Win32
{
    public class WlanClient
    {
        public WlanInterface[] Interfaces => WifiAir.Load().Adapters.Select(a => new WlanInterface(a.Name, a.Description)).ToArray();
    }

    public class WlanInterface
    {
        // The networks each adapter saw at its last scan.
        static readonly Dictionary<string, List<AirNetwork>> _seen = new Dictionary<string, List<AirNetwork>>();

        internal WlanInterface(string name, string description)
        {
            InterfaceName = name;
            InterfaceDescription = description ?? "";
            using (var md5 = MD5.Create())
            {
                InterfaceGuid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
            }
        }

        public string InterfaceName { get; }

        public string InterfaceDescription { get; }

        public Guid InterfaceGuid { get; }

        /// <summary>SSID of the network the adapter has joined, "" when it has joined none.</summary>
        public string CurrentSsid => WifiAir.ConnectedSsid(InterfaceName);

        public void Scan()
        {
            var networks = WifiAir.Load().Networks;
            lock (_seen) _seen[WifiAir.FilePath + "|" + InterfaceName] = networks;
        }

        /// <summary>The networks found by the last scan (a first scan is made if there was none).</summary>
        public List<AccessPoint> GetAccessPoints()
        {
            List<AirNetwork> networks;
            lock (_seen) _seen.TryGetValue(WifiAir.FilePath + "|" + InterfaceName, out networks);
            if (networks == null)
            {
                Scan();
                return GetAccessPoints();
            }
            return networks.Select(n => new AccessPoint(this, n)).ToList();
        }

        public void Disconnect() => WifiAir.Disconnect(InterfaceName);

        /// <summary>Names (SSIDs) of the profiles saved on the adapter.</summary>
        public string[] GetProfiles() => WifiAir.Profiles(InterfaceName);

        public void DeleteProfile(string profileName) => WifiAir.DeleteProfile(InterfaceName, profileName);
    }
}
