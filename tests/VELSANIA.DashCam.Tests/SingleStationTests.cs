/*
 * Drives the single-camera Wi-Fi station forms end to end on the shared UI thread. Each test
 * writes a Wi-Fi description file, starts CameraStandIn on it and signs in, which builds a service
 * provider and starts its upload queue. It then saves an SSID prefix to config.ini and opens a
 * station through its static CreateSingleInstrance. A WinForms timer started in the constructor
 * calls Operate every 300 ms: it clicks the chosen answer on each visible manual-test prompt, and
 * records and closes each message box. Pump keeps the message loop running while it polls a
 * condition, and Report reads the outcome back from WebApiStandIn through TestResultService.
 */
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Production;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// BaseTestMain's single-camera Wi-Fi stations on the camera and Wi-Fi stand-ins: the camera sits
    /// on the address the station falls back to (no adapter gateway here), results go through the
    /// upload queue to the web-API stand-in and are read back as the single-device report reads them.
    /// </summary>
    [Collection(WebApiStandIn.Collection)]
    public class SingleStationTests : IDisposable
    {
        /// <summary>
        /// A new SQLite file for each test instance; xUnit builds a fresh instance per test, so
        /// upload-queue rows and local results never carry over from one test to another.
        /// </summary>
        private readonly string _db = Path.Combine(Path.GetTempPath(), "dashcam-single-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// The stations read the saved SSID prefix and password from this config.ini. It is deleted
        /// on construction and on disposal so that a prefix saved by one test cannot start a scan
        /// in the next.
        /// </summary>
        private readonly string _ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
        /// <summary>
        /// A WinForms timer raises Tick on the thread that started it, so Start and Stop go through
        /// UiThread.Invoke to keep Operate on the thread where the station forms live.
        /// </summary>
        private readonly System.Windows.Forms.Timer _operator = new System.Windows.Forms.Timer { Interval = 300 };
        /// <summary>
        /// Texts of the message boxes Operate has closed, read by tests looking for a specific
        /// message; every access takes a lock on the list.
        /// </summary>
        private readonly List<string> _messages = new List<string>();
        /// <summary>
        /// The prompt button Operate presses on every manual-test popup: btn1 passes each item, and
        /// a test sets btn2 before opening a station to fail the first prompt.
        /// </summary>
        private string _answer = "btn1";
        private ServiceProvider _sp;
        /// <summary>
        /// Token returned by WebApiStandIn.StoreSignIn; Report sends it with every report query.
        /// </summary>
        private string _token;

        public SingleStationTests()
        {
            Public.DeviceHosts["192.168."] = "127.0.";
            // Starting without config.ini means a station has no saved prefix or password until
            // the test writes one.
            File.Delete(_ini);
            _operator.Tick += (s, e) => Operate();
            UiThread.Invoke(_operator.Start);
        }

        public void Dispose()
        {
            UiThread.Invoke(_operator.Stop);
            UiThread.CloseAll();
            File.Delete(_ini);
            // GlobalVars.IsSelfCreate is process-wide, so it is reset here to keep a
            // self-registered sign-in from affecting the tests that follow.
            GlobalVars.IsSelfCreate = false;
        }

        /// <summary>Signs in as MainForm does and builds the services the stations take, the upload queue as Program starts it.</summary>
        private void SignIn(string user, string password)
        {
            // The shipped appsettings.json: adapters WLANNet wlan0 / WLANDevice wlan1, the internet Wi-Fi.
            var config = new ConfigurationBuilder().SetBasePath(AppDomain.CurrentDomain.BaseDirectory).AddJsonFile("appsettings.json").Build();
            var services = new ServiceCollection();
            services.AddSingleton<IConfiguration>(config);
            // Both the options and the context are scoped, over the per-test database file, so
            // each scope the stations create gets its own context on the same file.
            services.AddDbContext<SqLiteDbContext>(o => o.UseSqlite("Data Source=" + _db), ServiceLifetime.Scoped, ServiceLifetime.Scoped);
            services.AddHttpClient();
            services.AddScoped<IUserInfoService, UserInfoService>();
            // AccountService and TestResultService are built directly from the configuration in a
            // factory instead of being constructed by the container.
            services.AddScoped<IAccountService>(x => new AccountService(config));
            services.AddScoped<ITestResultService>(x => new TestResultService(config));
            // The queue gets its own options on the same SQLite file, so it sees the rows the
            // stations' scoped contexts write. Its token is a delegate over GlobalVars.AccessToken
            // rather than a fixed string.
            services.AddSingleton<ITestResultUploadQueue>(x => new TestResultUploadQueue(new DbContextOptionsBuilder<SqLiteDbContext>().UseSqlite("Data Source=" + _db).Options,
                x.GetRequiredService<ITestResultService>(), x.GetRequiredService<IHttpClientFactory>(), () => GlobalVars.AccessToken));
            _sp = services.BuildServiceProvider();

            // Signs in against WebApiStandIn with the built provider, and keeps the returned token
            // for Report.
            _token = WebApiStandIn.StoreSignIn(_sp, user, password);
            // The singleton queue is resolved and started only after the sign-in, so that sign-in
            // is already complete when it begins running.
            _sp.GetRequiredService<ITestResultUploadQueue>().Start();
        }

        /// <summary>Opens the station as BaseTestMain's button does.</summary>
        private Form Open(Type station)
        {
            // CreateSingleInstrance is looked up by name on the station type and invoked as a
            // static method with the provider as its only argument. A type without that method
            // makes Invoke throw, because GetMethod then returns null.
            var form = (Form)station.GetMethod("CreateSingleInstrance").Invoke(null, new object[] { _sp });
            form.StartPosition = FormStartPosition.CenterScreen;
            // Show rather than ShowDialog returns at once, so the test keeps control and drives
            // the form through Pump and Operate.
            form.Show();
            return form;
        }

        /// <summary>The operator: answers each confirmation (btn1 测试通过, btn2 测试不通过) and reads and closes each message box.</summary>
        private void Operate()
        {
            // OpenForms is copied with ToList because clicking a prompt or closing a box can
            // change the collection while it is being walked.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                // Only visible prompts that need no marshalling are answered. Find searches nested
                // controls, and [0] expects the button named by _answer to exist.
                if (form is ProductFrmManualTest popup && popup.Visible && !popup.InvokeRequired)
                    ((Button)popup.Controls.Find(_answer, true)[0]).PerformClick();
                if (form is AutoClosingMessageBox box && box.IsHandleCreated)
                {
                    // The message text sits on the first child of the box's first child control.
                    // IsHandleCreated ensures the box has been shown before it is read and closed.
                    lock (_messages) _messages.Add(box.Controls[0].Controls[0].Text);
                    // Close is posted with BeginInvoke, so the box closes after this tick returns
                    // instead of during the enumeration.
                    box.BeginInvoke((MethodInvoker)box.Close);
                }
            }
        }

        /// <summary>
        /// Polls done between half-second slices in which the message loop is pumped, so station
        /// forms keep working and the timer keeps firing on this thread. The test fails once the
        /// limit passes; with the default 90 s, done is checked about 180 times.
        /// </summary>
        private static void Pump(Func<bool> done, string what, int seconds = 90)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                // The limit is checked before each slice, so a condition met just before 90 s
                // still passes, and a wait can run past the limit by up to one 500 ms slice.
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
                // DoEvents every 20 ms for 500 ms; a plain Sleep here would freeze the stations
                // and the operator timer, which share this thread.
                for (var until = watch.ElapsedMilliseconds + 500; watch.ElapsedMilliseconds < until; Thread.Sleep(20)) Application.DoEvents();
            }
        }

        /// <summary>The camera's row in the single-device report (SigleTestReport's query), or null.</summary>
        private SigleTestResultModel Report(string model, string ssid)
        {
            // Today's date is both the start and the end of the range, for the given product model
            // and customer, page 1 with up to 100 rows. The camera's row is then picked out by
            // ProductId equal to its SSID.
            var query = new SigleTestProductRequestModel { ProductModel = model, customerID = "operator", startday = DateTime.Now.ToString("yyyy-MM-dd"), endday = DateTime.Now.ToString("yyyy-MM-dd"), Page = 1, PageSize = 100 };
            // Task.Run keeps the async call's continuations off this thread, which blocks on
            // Result while its message loop is not being pumped.
            var page = Task.Run(() => new TestResultService(null).GetSigleTestProductListAsync(WebApiStandIn.HttpClientFactory, _token, query)).Result;
            // Stays null until the queue has delivered the camera's result, which is what the Pump
            // conditions in the tests wait on.
            return page.Data.FirstOrDefault(r => r.ProductId == ssid);
        }

        /// <summary>Two adapters and one camera, strong enough for every station's threshold (96% = -52 dBm).</summary>
        private static string WifiFile(string ssid, string address, string family)
        {
            // A unique temp file for each call, so repeated tests never share a Wi-Fi description.
            var file = Path.Combine(Path.GetTempPath(), "dashcam-single-" + Guid.NewGuid().ToString("N") + ".json");
            // Two adapters, wlan0 and wlan1, and one network with signal 96, password 12345678 and
            // the given address and family. The SSID and other values are joined in unescaped, so
            // they must not contain quotes.
            File.WriteAllText(file, "{\"adapters\":[{\"name\":\"wlan0\"},{\"name\":\"wlan1\"}],\"networks\":[{\"ssid\":\"" + ssid +
                "\",\"signal\":96,\"password\":\"12345678\",\"address\":\"" + address + "\",\"family\":\"" + family + "\"}]}");
            return file;
        }

        /// <summary>
        /// One row per protocol: 亿智's through the Mstar button's station (the 亿智 station under its own
        /// product model), 国科's CGI text, 凌阳's and 泰芯's JSON.
        /// </summary>
        [Theory]
        [InlineData(typeof(ProductMstarSigleWifiAPTestForm), "YZ", "127.0.169.1", "Sigmstar")]
        [InlineData(typeof(ProductGKSigleWifiAPTestForm), "GK", "127.0.0.1", "国科")]
        [InlineData(typeof(ProductICatchSigleWifiAPTestForm), "ICatch", "127.0.169.1", "凌阳")]
        [InlineData(typeof(ProductTaiXinSigleWifiAPTestForm), "TaiXin", "127.0.169.1", "泰芯")]
        public void Station_passes_a_good_camera_fails_a_bad_card_and_both_reach_the_report(Type station, string family, string address, string model)
        {
            // The second argument, 300, is passed only by the longer tests in this class; the
            // others use UiThread.Run's default.
            UiThread.Run(() =>
            {
                // A random six-hex-digit suffix keeps each run's SSID, and so its report row,
                // apart from earlier runs on the same day, since Report searches only today.
                string ssid = family + "_" + Guid.NewGuid().ToString("N").Substring(0, 6);
                using (var cameras = new CameraStandIn(WifiFile(ssid, address, family)))
                {
                    SignIn("operator", "op123456");
                    // Saving family plus an underscore as the prefix makes the station match this
                    // camera's SSID when it scans.
                    GlobalVars.WriteIniValue(_ini, "UserSettings", "wifiname", family + "_");
                    var form = Open(station);

                    // The saved prefix starts the scan at Shown: join, automatic items, the manual chain, next device.
                    Pump(() => Report(model, ssid)?.IsPass == true, "the good camera's pass in the report");
                    // The camera's state must show timeSet after the pass.
                    Assert.True((bool)cameras.State(ssid)["timeSet"]);

                    // The same camera now answers with a bad card; pressing btnSerach afterwards
                    // tests it again and produces a second result for the same SSID.
                    cameras.Post(ssid, "", "{\"card\":\"bad\"}");
                    ((Button)form.Controls.Find("btnSerach", true)[0]).PerformClick();
                    // Waiting for TestCount to reach 2, not just for IsPass to turn false, makes
                    // sure the second run has been counted before the row is checked.
                    Pump(() => Report(model, ssid)?.TestCount == 2, "the bad card's result in the report");
                    Assert.False(Report(model, ssid).IsPass);
                    // The station's own result label must also show the fail.
                    Assert.Equal("不通过", form.Controls.Find("labelresult", true)[0].Text);
                }
            }, 300);
        }

        [Fact]
        public void Operator_failing_the_preview_fails_the_camera()
        {
            UiThread.Run(() =>
            {
                string ssid = "TaiXin_" + Guid.NewGuid().ToString("N").Substring(0, 6);
                using (new CameraStandIn(WifiFile(ssid, "127.0.169.1", "TaiXin")))
                {
                    SignIn("operator", "op123456");
                    GlobalVars.WriteIniValue(_ini, "UserSettings", "wifiname", "TaiXin_");
                    // With btn2 set before the station opens, Operate fails the camera's manual
                    // prompt, so the result must be uploaded as not passed.
                    _answer = "btn2";
                    Open(typeof(ProductTaiXinSigleWifiAPTestForm));

                    // Any row for this camera ends the wait; the assertion below then checks its
                    // verdict.
                    Pump(() => Report("泰芯", ssid) != null, "the camera's result in the report");
                    Assert.False(Report("泰芯", ssid).IsPass);
                }
            });
        }

        /// <summary>测试下一台 pressed while the camera's items still run: it moves on, and no result is queued under that camera.</summary>
        [Theory]
        [InlineData(typeof(ProductYZSigleWifiAPTestForm), "YZ", "127.0.169.1", "亿智")]
        [InlineData(typeof(ProductGKSigleWifiAPTestForm), "GK", "127.0.0.1", "国科")]
        [InlineData(typeof(ProductTaiXinSigleWifiAPTestForm), "TaiXin", "127.0.169.1", "泰芯")]
        public void Next_pressed_while_the_camera_is_still_testing_queues_no_result_under_it(Type station, string family, string address, string model)
        {
            UiThread.Run(() =>
            {
                string ssid = family + "_" + Guid.NewGuid().ToString("N").Substring(0, 6);
                using (new CameraStandIn(WifiFile(ssid, address, family)))
                {
                    SignIn("operator", "op123456");
                    GlobalVars.WriteIniValue(_ini, "UserSettings", "wifiname", family + "_");
                    var form = Open(station);
                    // dtGridView1 lists the camera's items, one row each.
                    var grid = (DataGridView)form.Controls.Find("dtGridView1", true)[0];

                    // A row with a non-empty testvalue means at least one item has finished while
                    // the run continues; buttonNext is pressed at that point.
                    Pump(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (r.Cells["testvalue"].Value?.ToString() ?? "") != ""), "the camera's first result");
                    ((Button)form.Controls.Find("buttonNext", true)[0]).PerformClick();
                    // labelresult reading 连接下一台 marks that the station has moved on to the next
                    // device.
                    Pump(() => form.Controls.Find("labelresult", true)[0].Text == "连接下一台", "the next device");
                    // Draining the queue first means any result queued under the skipped camera
                    // would already be in the report before the null check.
                    Pump(() => _sp.GetRequiredService<ITestResultUploadQueue>().GetPendingCount() == 0, "the upload queue");
                    Assert.Null(Report(model, ssid));
                }
            });
        }

        /// <summary>Clicking an item's text runs nothing (here: the card check, with the card good again); its 重测 button runs it.</summary>
        [Theory]
        [InlineData(typeof(ProductYZSigleWifiAPTestForm), "YZ", "127.0.169.1", "亿智")]
        [InlineData(typeof(ProductGKSigleWifiAPTestForm), "GK", "127.0.0.1", "国科")]
        [InlineData(typeof(ProductICatchSigleWifiAPTestForm), "ICatch", "127.0.169.1", "凌阳")]
        [InlineData(typeof(ProductTaiXinSigleWifiAPTestForm), "TaiXin", "127.0.169.1", "泰芯")]
        public void Only_the_retest_button_runs_an_item_not_a_click_on_its_text(Type station, string family, string address, string model)
        {
            UiThread.Run(() =>
            {
                string ssid = family + "_" + Guid.NewGuid().ToString("N").Substring(0, 6);
                using (var cameras = new CameraStandIn(WifiFile(ssid, address, family)))
                {
                    // A bad card fails the run, so the station stays on the camera with its items shown.
                    cameras.Post(ssid, "", "{\"card\":\"bad\"}");
                    SignIn("operator", "op123456");
                    GlobalVars.WriteIniValue(_ini, "UserSettings", "wifiname", family + "_");
                    var form = Open(station);
                    // The failed run appearing in the report shows that the first pass is over
                    // before the card is made good again.
                    Pump(() => Report(model, ssid) != null, "the camera's result in the report");
                    // From here the card answers as good, so any rerun of the card item should
                    // pass.
                    cameras.Post(ssid, "", "{\"card\":\"ok\"}");

                    var grid = (DataGridView)form.Controls.Find("dtGridView1", true)[0];
                    // The card check is the row whose msgid is 3; Single fails unless exactly one
                    // such row exists.
                    var card = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["msgid"].Value?.ToString() == "3");
                    Assert.Equal("失败", card.Cells["testOK"].Value?.ToString());
                    // OnCellContentClick is protected, so it is called by reflection. This raises
                    // CellContentClick for the chosen column of the card row, as a mouse click on
                    // that cell would.
                    Action<string> click = column =>
                    {
                        grid.CurrentCell = card.Cells[column];
                        typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns[column].Index, card.Index) });
                    };
                    // A click on the CmdName text column must not rerun the item.
                    click("CmdName");
                    var watch = Stopwatch.StartNew();
                    // A time-only condition keeps the message loop running for five seconds,
                    // giving a wrongly started rerun time to change the row.
                    Pump(() => watch.Elapsed.TotalSeconds > 5, "a while");
                    Assert.Equal("失败", card.Cells["testOK"].Value?.ToString());

                    // btnInput is the retest button column; this click reruns the card check,
                    // which now passes.
                    click("btnInput");
                    Pump(() => card.Cells["testOK"].Value?.ToString() == "通过", "the card check's pass");
                }
            }, 300);
        }

        /// <summary>Closed while it skips a camera that will not take its password: the closed station joins no other camera.</summary>
        [Theory]
        [InlineData(typeof(ProductYZSigleWifiAPTestForm), "YZ", "127.0.169.1")]
        [InlineData(typeof(ProductGKSigleWifiAPTestForm), "GK", "127.0.0.1")]
        [InlineData(typeof(ProductTaiXinSigleWifiAPTestForm), "TaiXin", "127.0.169.1")]
        public void A_closed_station_joins_no_more_cameras(Type station, string family, string address)
        {
            UiThread.Run(() =>
            {
                string ssid = family + "_" + Guid.NewGuid().ToString("N").Substring(0, 6);
                // The locked network added below gets signal 99 against the good camera's 96.
                var file = WifiFile(ssid, address, family);
                // A stronger camera, tried first, on another password.
                File.WriteAllText(file, File.ReadAllText(file).Replace("\"networks\":[", "\"networks\":[{\"ssid\":\"" + family +
                    "_locked\",\"signal\":99,\"password\":\"other123\",\"address\":\"127.0.55.1\",\"family\":\"" + family + "\"},"));
                using (new CameraStandIn(file))
                {
                    SignIn("operator", "op123456");
                    GlobalVars.WriteIniValue(_ini, "UserSettings", "wifiname", family + "_");
                    var form = Open(station);
                    // A message containing 无法连接 shows the station has tried the locked camera and
                    // skipped it.
                    Pump(() => { lock (_messages) return _messages.Any(m => m.Contains("无法连接")); }, "the locked camera skipped");
                    form.Close();
                    var watch = Stopwatch.StartNew();
                    // Six idle seconds give a closed station time to join the remaining camera, if
                    // it were still going to.
                    Pump(() => watch.Elapsed.TotalSeconds > 6, "a while");
                    // An empty SSID on wlan1 shows that no camera was joined after the close.
                    Assert.Equal("", WifiConnector.GetLocalNetworkInterfaceNames("").Single(i => i.Name == "wlan1").SSID);
                }
            });
        }

        [Fact]
        public void A_saved_wifi_password_with_an_equals_sign_is_read_back_whole()
        {
            // The stations save the password typed at start to config.ini and fill it in from there on the next open.
            GlobalVars.WriteIniValue(_ini, "UserSettings", "wifipassword", "ab=cd==");
            // The ini helpers must round-trip a value that contains '=' signs, so ab=cd== is read
            // back as ab=cd== and not cut at the first '='.
            Assert.Equal("ab=cd==", GlobalVars.ReadIniValue(_ini, "UserSettings", "wifipassword"));
        }

        [Fact]
        public void Self_created_account_without_paid_quota_is_stopped_before_testing()
        {
            UiThread.Run(() =>
            {
                string ssid = "YZ_" + Guid.NewGuid().ToString("N").Substring(0, 6);
                using (new CameraStandIn(WifiFile(ssid, "127.0.169.1", "YZ")))
                {
                    // A customer of its own (self-registered, as NewUser does), so no other test's payment counts.
                    string customer = "c" + Guid.NewGuid().ToString("N").Substring(0, 8);
                    // Registration must return Success before the new customer can sign in.
                    Assert.Equal("Success", Task.Run(() => new AccountService(null).RegisterClientAsync(WebApiStandIn.HttpClientFactory, customer, "样例电子", "13800000009", "pass1234")).Result);
                    SignIn(customer, "pass1234");
                    GlobalVars.WriteIniValue(_ini, "UserSettings", "wifiname", "YZ_");
                    var form = Open(typeof(ProductYZSigleWifiAPTestForm));

                    // The station is expected to close itself within 30 s, before any camera is
                    // joined.
                    Pump(() => form.IsDisposed, "the station to close", 30);
                    // The 可用测试数量为0 message shows the zero quota was the reason the station closed.
                    lock (_messages) Assert.Contains(_messages, m => m.Contains("可用测试数量为0"));
                    // wlan1 having no SSID confirms the station never connected to the camera.
                    Assert.Equal("", WifiConnector.GetLocalNetworkInterfaceNames("").Single(i => i.Name == "wlan1").SSID);
                }
            });
        }
    }
}
