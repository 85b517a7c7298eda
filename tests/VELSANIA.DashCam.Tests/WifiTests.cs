using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Production;
using WifiScan;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// The Wi-Fi layer on the SimpleWifi stand-in, over a Wi-Fi file of the test's own
    /// (DASHCAM_WIFI_FILE; tests that set it share this collection, so none changes it meanwhile).
    /// </summary>
    [Collection(WebApiStandIn.Collection)]
    public class WifiTests : IDisposable
    {
        /// <summary>
        /// xunit makes a new class instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "dashcam-wifi-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor overwrites it, so Dispose can restore it. A null value
        /// removes the variable again.
        /// </summary>
        private readonly string _oldWifiFile = Environment.GetEnvironmentVariable("DASHCAM_WIFI_FILE");

        public WifiTests()
        {
            Directory.CreateDirectory(_dir);
            // Three adapters and three CAM networks. CAM_169_103 at signal 40 is the weak one the
            // signal test expects to be left out.
            File.WriteAllText(Path.Combine(_dir, "wifi.json"),
                "{\"adapters\":[{\"name\":\"wlan0\"},{\"name\":\"wlan1\"},{\"name\":\"wlan2\"}],\"networks\":[" +
                "{\"ssid\":\"CAM_169_101\",\"signal\":96,\"password\":\"12345678\",\"address\":\"127.0.169.101\",\"family\":\"FH\"}," +
                "{\"ssid\":\"CAM_169_102\",\"signal\":90,\"password\":\"12345678\",\"address\":\"127.0.169.102\",\"family\":\"FH\"}," +
                "{\"ssid\":\"CAM_169_103\",\"signal\":40,\"password\":\"12345678\",\"address\":\"127.0.169.103\",\"family\":\"FH\"}]}");
            Environment.SetEnvironmentVariable("DASHCAM_WIFI_FILE", Path.Combine(_dir, "wifi.json"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DASHCAM_WIFI_FILE", _oldWifiFile);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// GetAwaiter().GetResult() rethrows the original exception rather than an
        /// AggregateException. Task.Run keeps the awaits off a blocked UI thread.
        /// </summary>
        private static T Run<T>(Func<Task<T>> call) => Task.Run(call).GetAwaiter().GetResult();

        /// <summary>
        /// Single throws if the adapter is missing or listed twice. An unconnected adapter reports
        /// an empty SSID.
        /// </summary>
        private static string Ssid(string adapter) => WifiConnector.GetLocalNetworkInterfaceNames("").Single(i => i.Name == adapter).SSID;

        [Fact]
        public void Adapter_form_lists_the_adapters_and_writes_the_choice_to_appsettings()
        {
            // The current directory is process-wide and ChooseAdapters changes it, so it is
            // restored even when an assert fails.
            string oldDir = Directory.GetCurrentDirectory();
            try
            {
                UiThread.Run(() => ChooseAdapters());
                var config = new ConfigurationBuilder().SetBasePath(_dir).AddJsonFile("appsettings.json").Build();
                Assert.Equal("wlan1", config["WLANNet"]);
                Assert.Equal("wlan2", config["WLANDevice"]);
            }
            finally
            {
                Directory.SetCurrentDirectory(oldDir);
            }
        }

        private void ChooseAdapters()
        {
            // BaseTestMain.btnSet_Click: the adapters, and appsettings.json in the current directory.
            Directory.SetCurrentDirectory(_dir);
            // Seeds wlan0 and wlan1, so the form's preselection can be checked against the file.
            File.WriteAllText("appsettings.json", "{\n  \"WLANNet\": \"wlan0\",\n  \"WLANDevice\": \"wlan1\"\n}");
            var nvisList = WifiConnector.GetLocalNetworkInterfaceNames("");
            var filePath = Path.Combine(Directory.GetCurrentDirectory(), "appsettings.json");
            // Looked up by its full type name; after a rename, GetType returns null and
            // CreateInstance throws.
            var formType = typeof(WifiConnector).Assembly.GetType("VELSANIA.DashCam.WifiAdapterForm");
            using (var form = (Form)Activator.CreateInstance(formType, nvisList, filePath))
            {
                form.Show();
                var net = (ComboBox)form.Controls.Find("comboBoxNet", true)[0];
                var local = (ComboBox)form.Controls.Find("comboBoxLocal", true)[0];
                Assert.Equal(new[] { "wlan0", "wlan1", "wlan2" }, net.Items.Cast<string>());
                Assert.Equal("wlan1", local.SelectedItem);

                // Differs from the seeded values, so the values read back prove the form wrote the
                // new choice.
                local.SelectedItem = "wlan2";
                net.SelectedItem = "wlan1";
                ((Button)form.Controls.Find("button1", true)[0]).PerformClick();
                // OK confirms that button1 accepted the choice.
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void Connect_with_a_wrong_password_fails_and_the_saved_one_stays_until_deleted()
        {
            // A wrong password returns false and leaves wlan1 unconnected.
            Assert.False(WifiConnector.ConnectToWifiByAPIWithPaswd("wlan1", "CAM_169_101", "87654321"));
            Assert.Equal("", Ssid("wlan1"));
            // ByAPI keeps the saved profile, so the stations delete them before a search.
            Assert.False(WifiConnector.ConnectToWifiByAPI("wlan1", "CAM_169_101", "12345678"));
            // Clears the saved CAM profile, after which the same correct-password connect
            // succeeds.
            WifiConnector.DeleteAllwifi("CAM");
            Assert.True(WifiConnector.ConnectToWifiByAPI("wlan1", "CAM_169_101", "12345678"));
            Assert.Equal("CAM_169_101", Ssid("wlan1"));
            // The adapter on the uplink network is left out of the list.
            Assert.Equal(new[] { "wlan0", "wlan2" }, WifiConnector.GetLocalNetworkInterfaceNames("CAM_169_101").Select(i => i.Name));

            // Disconnecting returns true and clears the SSID again.
            Assert.True(WifiConnector.DisconnectToWifiByCmd("wlan1"));
            Assert.Equal("", Ssid("wlan1"));
        }

        [Fact]
        public void Signal_station_records_the_networks_over_the_threshold_and_not_the_weak_one() => UiThread.Run(RecordSignals);

        private void RecordSignals()
        {
            var http = WebApiStandIn.HttpClientFactory;
            // A per-test database file inside the temp folder, deleted with it. The setting key is
            // used as the program spells it.
            using (var sp = WebApiStandIn.ProgramServices(Path.Combine(_dir, "local.db"), new Dictionary<string, string> { ["DefalutPageSize"] = "20" }))
            {
                // Signed in as MainForm does; a Wi-Fi step of the seed order's line: prefix CAM, pass at -60 dBm.
                string token = WebApiStandIn.StoreSignIn(sp);
                var processes = sp.GetRequiredService<IProductProcessService>();
                // A unique name, so the process can be found in the store that all tests share.
                string name = "Wifi-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                Assert.True(Run(() => processes.CreateProductOtherProcessAsync(http, token, new ProductOtherProcessPostModel
                {
                    ProductLineId = 1, ProcessName = name, ProcessType = (int)ProcessType.Wifi, Param1 = "CAM", Param2 = "0", Param3 = "-60"
                })));
                // Single also proves that no other process has this name.
                int processId = Run(() => processes.GetProductProcessListAsync(http, token, 1)).Single(p => p.ProcessName == name).ProcessId;

                var form = scanwifiForm.CreateInstrance(sp, "1", processId.ToString());
                form.Show();
                var query = new ProductMesRequestModel { OrderId = 1, ProcessId = processId, ProductId = "$$", BarCode = "$$", Token = token, PageSize = 20 };
                var grid = (DataGridView)form.Controls.Find("dataGridView1", true)[0];
                var watch = Stopwatch.StartNew();
                // Pumps the message loop on this thread so the form can do its work. It needs two
                // rows, one for each network above the threshold, within 30 s.
                while (grid.Rows.Count < 2)
                {
                    Assert.True(watch.Elapsed.TotalSeconds < 30, "timed out waiting for the records");
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                form.Close();

                var records = Run(() => sp.GetRequiredService<IProductMesService>().GetProductMesPagedAsync(http, query)).Data;
                // Sorted, so the comparison does not depend on scan order. By the quality/2 − 100
                // mapping that gives -52 below, 96 and 90 become -52 and -55 dBm, both passing
                // -60, while 40 becomes -80 and is dropped.
                Assert.Equal(new[] { "CAM_169_101", "CAM_169_102" }, records.Select(r => r.ProductId).OrderBy(id => id));
                Assert.All(records, r => Assert.True(r.IsPass));
                // 96 % signal quality is -52 dBm.
                Assert.Contains("-52", records.Single(r => r.ProductId == "CAM_169_101").Result);
            }
        }
    }
}
