using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// Runs the dash-camera stand-in (stubs/Camera, built before the tests) on a Wi-Fi file of the
    /// test's choosing, with its test-control routes on a free 127.0.0.1 port, and stops it on
    /// Dispose. DASHCAM_WIFI_FILE in this process points the SimpleWifi stand-in at the same file.
    /// Each camera listens on its own loopback address, so two stand-ins running at once need
    /// different addresses: give each test class its own range (e.g. 127.0.77.x).
    /// Control (see stubs/Camera/Program.cs): State(ssid); Post(ssid, "", "{\"card\":\"bad\"}") sets
    /// state; Post(ssid, "keys?k=K1%20K2"), "acc?plugged=false", "push", "drop", "select",
    /// "announce?to=127.0.0.1:9000" (TCP, or &udp=true).
    /// </summary>
    public sealed class CameraStandIn : IDisposable
    {
        private readonly Process _server;
        private readonly StringBuilder _errors = new StringBuilder();

        public string ControlUrl { get; }
        public string WifiFile { get; }

        /// <summary>On stubs/wifi.json (found above the tests), or DASHCAM_WIFI_FILE when set.</summary>
        public CameraStandIn() : this(Environment.GetEnvironmentVariable("DASHCAM_WIFI_FILE") ?? Above("stubs/wifi.json"))
        {
        }

        /// <summary>On a Wi-Fi file written for the given cameras (family: FH, YZ, GK, ICatch, TaiXin, NTK, QZ, Mstar, LAN).</summary>
        public CameraStandIn(params (string ssid, string address, string family)[] cameras) : this(WriteWifiFile(cameras))
        {
        }

        public CameraStandIn(string wifiFile)
        {
            WifiFile = wifiFile;
            Environment.SetEnvironmentVariable("DASHCAM_WIFI_FILE", wifiFile);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ControlUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/_standin/";
            listener.Stop();

            // Artifacts layout (bin/Camera/<pivot>) or the project's own bin/<Configuration>/net10.0.
            var here = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            var dll = Above("Camera/" + here.Name + "/Camera.dll", "stubs/Camera/bin/" + here.Parent?.Name + "/net10.0/Camera.dll");
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", $"\"{dll}\" --control {ControlUrl.Replace("/_standin/", "")}")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                WorkingDirectory = Path.GetDirectoryName(dll)
            };
            start.EnvironmentVariables["DASHCAM_WIFI_FILE"] = wifiFile;
            _server = Process.Start(start);
            _server.ErrorDataReceived += (s, e) => { lock (_errors) _errors.AppendLine(e.Data); };
            _server.BeginErrorReadLine();
            for (var until = DateTime.Now.AddSeconds(60); ; Thread.Sleep(200))
            {
                try
                {
                    Get("cameras");
                    break;
                }
                catch (AggregateException)
                {
                }
                if (_server.HasExited || DateTime.Now > until)
                {
                    Dispose();
                    throw new InvalidOperationException("The camera stand-in did not start: " + _errors);
                }
            }
        }

        /// <summary>A camera's state as JSON: clock, timeSet, card, files, keys, mode, recording, heartbeats ...</summary>
        public JObject State(string ssid) => JObject.Parse(Get(Uri.EscapeDataString(ssid)));

        /// <summary>POST to a camera's control route; answers its state afterwards.</summary>
        public string Post(string ssid, string route = "", string body = "")
        {
            using (var http = new HttpClient())
            {
                var reply = http.PostAsync(ControlUrl + Uri.EscapeDataString(ssid) + (route == "" ? "" : "/" + route), new StringContent(body)).Result;
                reply.EnsureSuccessStatusCode();
                return reply.Content.ReadAsStringAsync().Result;
            }
        }

        private string Get(string route)
        {
            using (var http = new HttpClient())
                return http.GetStringAsync(ControlUrl + route).Result;
        }

        public void Dispose()
        {
            if (_server.HasExited) return;
            try
            {
                using (var http = new HttpClient())
                    http.PostAsync(ControlUrl + "quit", new StringContent("")).Wait(5000);
            }
            catch (AggregateException)
            {
            }
            if (!_server.WaitForExit(5000)) _server.Kill();
        }

        /// <summary>A Wi-Fi file (stubs/wifi.json format) with two adapters and one network per camera.</summary>
        /// <summary>Changes what the air holds; the Wi-Fi stand-in may be reading the file at that moment.</summary>
        public static void Rewrite(string wifiFile, string json)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    File.WriteAllText(wifiFile, json);
                    return;
                }
                catch (IOException) when (attempt < 50)
                {
                    Thread.Sleep(20);
                }
            }
        }

        public static string WriteWifiFile(params (string ssid, string address, string family)[] cameras)
        {
            var file = Path.Combine(Path.GetTempPath(), "dashcam-wifi-" + Guid.NewGuid().ToString("N") + ".json");
            var json = new JObject
            {
                ["adapters"] = new JArray(Enumerable.Range(0, 4).Select(i => new JObject { ["name"] = "wlan" + i, ["description"] = "Stand-in adapter " + i })),
                ["networks"] = new JArray(cameras.Select(c => new JObject
                {
                    ["ssid"] = c.ssid, ["signal"] = 80, ["password"] = "12345678", ["address"] = c.address, ["family"] = c.family
                }))
            };
            File.WriteAllText(file, json.ToString());
            return file;
        }

        /// <summary>The first of the relative paths found in a folder above the tests.</summary>
        private static string Above(params string[] relative)
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
                foreach (var path in relative.Select(r => Path.Combine(dir.FullName, r)))
                    if (File.Exists(path)) return path;
            throw new FileNotFoundException("Not found above the tests: " + string.Join(", ", relative));
        }
    }
}
