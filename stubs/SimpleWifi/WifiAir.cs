// Stand-in for the WLAN hardware behind the SimpleWifi package (Windows Native Wifi): the PC's
// wireless adapters and the networks they can see. Both come from the shared file stubs/wifi.json
// (environment variable DASHCAM_WIFI_FILE names another), which the camera stand-in reads too:
//   {"adapters":[{"name":"wlan0","description":"..."}],
//    "networks":[{"ssid":"...","signal":80,"password":"12345678","address":"127.0.1.254","family":"FH"}]}
// What the adapters do (which network each one has joined, the profiles saved on it) is kept in
// a state file beside it (wifi.state.json), so it lasts like a real adapter's and other processes
// (the camera stand-in) can see which camera the PC has joined.
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace SimpleWifi
{
    [DataContract]
    internal class AirFile
    {
        [DataMember(Name = "adapters")] public List<AirAdapter> Adapters = new List<AirAdapter>();
        [DataMember(Name = "networks")] public List<AirNetwork> Networks = new List<AirNetwork>();
    }

    [DataContract]
    internal class AirAdapter
    {
        [DataMember(Name = "name")] public string Name;
        [DataMember(Name = "description")] public string Description;
    }

    [DataContract]
    internal class AirNetwork
    {
        [DataMember(Name = "ssid")] public string Ssid;
        [DataMember(Name = "signal")] public int Signal;
        [DataMember(Name = "password")] public string Password;
        [DataMember(Name = "address")] public string Address;
        [DataMember(Name = "family")] public string Family;
    }

    [DataContract]
    internal class AirState
    {
        [DataMember(Name = "connections")] public List<AirLink> Connections = new List<AirLink>();
        [DataMember(Name = "profiles")] public List<AirLink> Profiles = new List<AirLink>();
    }

    /// <summary>An adapter joined to a network, or a profile (SSID and password) saved on an adapter.</summary>
    [DataContract]
    internal class AirLink
    {
        [DataMember(Name = "adapter")] public string Adapter;
        [DataMember(Name = "ssid")] public string Ssid;
        [DataMember(Name = "password")] public string Password;
    }

    internal static class WifiAir
    {
        internal static readonly object Gate = new object();

        /// <summary>Raised after any adapter joins or leaves a network.</summary>
        internal static event Action Changed;

        internal static string FilePath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("DASHCAM_WIFI_FILE");
                if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
                // Beside the program, else stubs/wifi.json in a folder above the program or the
                // current directory (the checkout the program runs from).
                foreach (string start in new[] { AppDomain.CurrentDomain.BaseDirectory, Directory.GetCurrentDirectory() })
                {
                    if (File.Exists(Path.Combine(start, "wifi.json"))) return Path.Combine(start, "wifi.json");
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    {
                        string candidate = Path.Combine(dir.FullName, "stubs", "wifi.json");
                        if (File.Exists(candidate)) return candidate;
                    }
                }
                throw new FileNotFoundException("stubs/wifi.json not found; set DASHCAM_WIFI_FILE");
            }
        }

        static string StatePath => Path.ChangeExtension(FilePath, ".state.json");

        internal static AirFile Load() => Read<AirFile>(FilePath) ?? new AirFile();

        internal static AirState LoadState() => File.Exists(StatePath) ? Read<AirState>(StatePath) ?? new AirState() : new AirState();

        internal static void SaveState(AirState state)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(AirState)).WriteObject(stream, state);
                File.WriteAllBytes(StatePath, stream.ToArray());
            }
        }

        static T Read<T>(string path) where T : class
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(File.ReadAllText(path))))
            {
                return new DataContractJsonSerializer(typeof(T)).ReadObject(stream) as T;
            }
        }

        internal static string ConnectedSsid(string adapter)
        {
            lock (Gate)
            {
                return LoadState().Connections.FirstOrDefault(c => c.Adapter == adapter)?.Ssid ?? "";
            }
        }

        /// <summary>
        /// Joins the adapter to the network with the profile saved for it (saving the given password
        /// first when there is none or overwrite is set). The adapter leaves its previous network
        /// either way; it stays off when the network is gone or the password is wrong.
        /// </summary>
        internal static bool Connect(string adapter, string ssid, string password, bool overwrite)
        {
            bool joined;
            lock (Gate)
            {
                var state = LoadState();
                var profile = state.Profiles.FirstOrDefault(p => p.Adapter == adapter && p.Ssid == ssid);
                if (profile == null)
                {
                    profile = new AirLink { Adapter = adapter, Ssid = ssid };
                    state.Profiles.Add(profile);
                    overwrite = true;
                }
                if (overwrite) profile.Password = password ?? "";

                var network = Load().Networks.FirstOrDefault(n => n.Ssid == ssid);
                joined = network != null && (string.IsNullOrEmpty(network.Password) || network.Password == profile.Password);
                state.Connections.RemoveAll(c => c.Adapter == adapter);
                if (joined) state.Connections.Add(new AirLink { Adapter = adapter, Ssid = ssid });
                SaveState(state);
            }
            Changed?.Invoke();
            return joined;
        }

        internal static void Disconnect(string adapter)
        {
            lock (Gate)
            {
                var state = LoadState();
                if (state.Connections.RemoveAll(c => adapter == null || c.Adapter == adapter) == 0) return;
                SaveState(state);
            }
            Changed?.Invoke();
        }

        internal static string[] Profiles(string adapter)
        {
            lock (Gate)
            {
                return LoadState().Profiles.Where(p => p.Adapter == adapter).Select(p => p.Ssid).ToArray();
            }
        }

        internal static void DeleteProfile(string adapter, string ssid)
        {
            lock (Gate)
            {
                var state = LoadState();
                state.Profiles.RemoveAll(p => p.Adapter == adapter && p.Ssid == ssid);
                SaveState(state);
            }
        }
    }
}
