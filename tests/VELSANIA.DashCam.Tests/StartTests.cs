/*
 * Drives the application's start path end to end: the sign-in window, registration, the
 * start-of-work data check and the three main windows, each built on the services that
 * Program.ConfigureServices registers. Every window is created on the shared UiThread, while the
 * test thread acts through Invoke or BeginInvoke and polls for results with Wait every 100 ms.
 * Controls are found by name, and message boxes are read through their private msgbox_text field.
 * The tests touch process-wide state (GlobalVars, Public.AppID, an environment variable, the
 * registry, config.ini and the local database), and WithAppId and WithAdapters put back what they
 * change.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// The start path as Program.Main runs it: sign-in (MainForm), the start-of-work check and the three
    /// main windows, with the services of Program.ConfigureServices and the web-API stand-in.
    /// </summary>
    [Collection(WebApiStandIn.Collection)]
    public class StartTests
    {
        /// <summary>
        /// With a nonzero port, a second IConfiguration singleton is registered, and resolving
        /// takes the last registration. The listener then sees the in-memory SocketType and
        /// SocketPort layered over the original configuration, and every other key still comes from
        /// that original. For example, port 50123 gives SocketType TCP and SocketPort "50123".
        /// </summary>
        private static ServiceProvider Services(int socketPort = 0)
        {
            var services = new ServiceCollection();
            Program.ConfigureServices(services);
            if (socketPort != 0)
            {
                // The listener port of FrmBase: a free one instead of appsettings' SocketPort.
                var config = services.BuildServiceProvider().GetRequiredService<IConfiguration>();
                services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddConfiguration(config)
                    .AddInMemoryCollection(new Dictionary<string, string> { ["SocketType"] = "TCP", ["SocketPort"] = socketPort.ToString() }).Build());
            }
            return services.BuildServiceProvider();
        }

        /// <summary>Signs in through the stand-in and stores the user as MainForm's login does.</summary>
        private static ServiceProvider SignedIn(string user, string password, int socketPort = 0)
        {
            var sp = Services(socketPort);
            // Removes any stored user first, so the store holds only the account signed in next;
            // Task.Run with Wait runs the async delete to completion before going on.
            Task.Run(() => sp.GetRequiredService<IUserInfoService>().DeleteUserInfo()).Wait();
            WebApiStandIn.StoreSignIn(sp, user, password);
            return sp;
        }

        /// <summary>
        /// Shared by all tests and filled from the UI thread, so it is touched only under its own
        /// lock; Errors appends everything gathered so far to failure messages.
        /// </summary>
        private static readonly List<Exception> UiErrors = new List<Exception>();

        /// <summary>Opens the form on the UI thread (Show, or ShowDialog as Program shows MainForm) and waits for it to load.</summary>
        private static T Open<T>(Func<T> create, bool modal = false) where T : Form
        {
            T form = null;
            var loaded = new ManualResetEventSlim();
            UiThread.Failed = e => { lock (UiErrors) UiErrors.Add(e); };
            // The form is made inside the posted callback, so it belongs to the UI thread. With
            // modal set, ShowDialog keeps that callback running, but its own loop goes on pumping,
            // so Load still fires and releases the test thread within 30 seconds.
            UiThread.Post(() =>
            {
                form = create();
                form.Load += (s, e) => loaded.Set();
                if (modal) form.ShowDialog(); else form.Show();
            });
            Assert.True(loaded.Wait(30000), typeof(T).Name + " did not load; " + Errors());
            return form;
        }

        private static string Errors()
        {
            lock (UiErrors) return string.Join("; ", UiErrors.Select(e => e.ToString()));
        }

        /// <summary>
        /// Waits for the action to finish on the control's thread.
        /// </summary>
        private static void On(Control control, Action action) => control.Invoke((MethodInvoker)(() => action()));

        /// <summary>
        /// Only queues the press, because a click that opens a modal dialog would otherwise hold
        /// the test thread until the dialog closes; Single throws when the name matches no button
        /// or several.
        /// </summary>
        private static void Click(Form form, string button) =>
            form.BeginInvoke((MethodInvoker)(() => ((Button)form.Controls.Find(button, true).Single()).PerformClick()));

        private static List<Form> Forms()
        {
            // Copies the open forms into a list under a lock, so callers filter a snapshot and not
            // the live collection.
            lock (Application.OpenForms) return Application.OpenForms.Cast<Form>().ToList();
        }

        private static T Wait<T>(Func<T> find, string what, int seconds = 30) where T : class
        {
            // Polls every 100 ms until find returns non-null. On timeout the message lists each
            // open form's type and title, the box text where the form has a msgbox_text field, and
            // the UI errors gathered so far.
            for (var until = DateTime.Now.AddSeconds(seconds); DateTime.Now < until; Thread.Sleep(100))
            {
                var found = find();
                if (found != null) return found;
            }
            throw new TimeoutException("timed out waiting for " + what + "; open: " + string.Join(", ", Forms().Select(f => f.GetType().Name + " " + f.Text + " " + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f))) + "; " + Errors());
        }

        /// <summary>Waits for a message box whose text contains the words, closing the other boxes on the way.</summary>
        private static string Message(string words, int seconds = 30) => Wait(() =>
        {
            // Every box seen is closed, matching or not, so a box that comes up before the wanted
            // one is dismissed; the first match's text is returned, and null keeps Wait polling.
            foreach (var box in Forms().Where(f => f.GetType().Name == "MessageBoxForm"))
            {
                var text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                On(box, box.Close);
                if (text.Contains(words)) return text;
            }
            return null;
        }, "a message with " + words, seconds);

        /// <summary>Closes the message boxes that come up meanwhile (first-run help, update check, PowerShell hint).</summary>
        private static void CloseMessages()
        {
            // A fixed pause lets the startup boxes appear; any box that comes up later is left
            // open.
            Thread.Sleep(1500);
            foreach (var box in Forms().Where(f => f.GetType().Name == "MessageBoxForm"))
            {
                On(box, box.Close);
            }
        }

        private static void CloseAll(Form main)
        {
            foreach (var form in Forms().Where(f => f != main))
            {
                // Other windows close first and the main window last; a window that can no longer
                // be invoked is skipped.
                try { On(form, form.Close); } catch (InvalidOperationException) { }
            }
            On(main, main.Close);
        }

        /// <summary>Clicks each button and checks that its window (by title or class) opens, then closes it.</summary>
        private static void EachOpens(Form main, params (string button, string window)[] buttons)
        {
            foreach (var (button, window) in buttons)
            {
                // The snapshot taken before the click tells the new window apart from those
                // already open; it is matched by title text or by exact type name.
                var before = Forms();
                Click(main, button);
                var opened = Wait(() => Forms().Except(before).FirstOrDefault(f => f.Text.Contains(window) || f.GetType().Name == window),
                    button + " opening " + window);
                // A station makes its video players on a pool thread at Shown, and closing releases LibVLC on
                // another: closed before the players exist, libvlc crashes making one. So close once they do.
                var players = new List<FieldInfo>();
                // Walks from the window's own type up to Form, because DeclaredOnly with NonPublic
                // returns only the fields each type declares, and private fields of base classes
                // are not reached through a derived type.
                for (var type = opened.GetType(); type != typeof(Form); type = type.BaseType)
                    players.AddRange(type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(f => f.FieldType.FullName == "LibVLCSharp.Shared.MediaPlayer"));
                // A window with no player fields passes at once, since All over an empty list is
                // true.
                Wait(() => players.All(f => f.GetValue(opened) != null) ? opened : null, button + "'s video players", 60);
                On(opened, opened.Close);
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port; the listener is stopped so the
            // application can bind that number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Sets the version the stand-in's update.xml serves for the current AppID.</summary>
        private static void ServeVersion(string version) =>
            Assert.True(WebApiStandIn.HttpClientFactory.CreateClient().PostAsync(WebApiStandIn.BaseUrl + "/test/update/" + Uri.EscapeDataString(Public.AppID) + "/" + version, null).Result.IsSuccessStatusCode);

        /// <summary>Runs with a Wi-Fi file of stand-in adapters and no cameras: the stations and btnSet list the adapters.</summary>
        private static void WithAdapters(Action test)
        {
            var saved = Environment.GetEnvironmentVariable("DASHCAM_WIFI_FILE");
            var file = CameraStandIn.WriteWifiFile();
            Environment.SetEnvironmentVariable("DASHCAM_WIFI_FILE", file);
            // Fresh stations: an SSID prefix saved by an earlier station run would start a scan at Shown.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"));
            // The variable and the files are put back in finally, so a failing test still restores
            // them; the state file sits beside the Wi-Fi file, so wifi.txt gives wifi.state.json.
            try { test(); }
            finally
            {
                Environment.SetEnvironmentVariable("DASHCAM_WIFI_FILE", saved);
                File.Delete(file);
                File.Delete(Path.ChangeExtension(file, ".state.json"));
            }
        }

        private static void WithAppId(string appId, Action test)
        {
            var saved = Public.AppID;
            // Public.AppID is static, so the previous value is restored in finally whatever the
            // test does.
            Public.AppID = appId;
            try { test(); }
            finally { Public.AppID = saved; }
        }

        [Fact]
        public void Sign_in_refuses_a_wrong_password_and_stops_a_seeded_account_at_the_PC_authorisation()
        {
            // Cleared so that the final check shows neither sign-in attempt kept a token.
            GlobalVars.AccessToken = "";
            var main = Open(() => new MainForm(Services()), modal: true);
            CloseMessages();

            On(main, () => { main.Controls.Find("txtName", true)[0].Text = "operator"; main.Controls.Find("txtPassword", true)[0].Text = "wrong"; });
            Click(main, "btnLogin");
            Assert.Contains("登录失败", Message("登录失败"));

            On(main, () => main.Controls.Find("txtPassword", true)[0].Text = "op123456");
            Click(main, "btnLogin");
            // The seeded operator's correct password passes the credential check but stops at PC
            // authorisation, and a second sign-in failure box follows.
            Assert.Contains("请联系管理员授权", Message("请联系管理员授权"));
            Message("登录失败");
            Assert.NotEqual(DialogResult.OK, main.DialogResult);
            Assert.Equal("", GlobalVars.AccessToken ?? "");
            CloseAll(main);
        }

        [Fact]
        public void A_new_user_registers_from_the_sign_in_window_and_can_then_sign_in()
        {
            var main = Open(() => new MainForm(Services()), modal: true);
            CloseMessages();
            // A random eight-character suffix keeps the user name unique across runs.
            var name = "new" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Click(main, "buttonNewuser");
            var register = Wait(() => Forms().OfType<NewUser>().FirstOrDefault(), "the registration window");
            On(register, () =>
            {
                foreach (var (box, text) in new[] { ("txtCompany", "样例电子"), ("txtPhone", "13800000009"), ("txtUserName", name), ("txtPassWord", "pw123456"), ("txtConfirmPassWord", "pw123456") })
                    register.Controls.Find(box, true)[0].Text = text;
            });
            Click(register, "btnOk");
            Message("注册成功");
            // Signs in directly through WebApiStandIn to show that registration created the
            // account with that password.
            Assert.True(WebApiStandIn.SignInAsync(name, "pw123456").Result.ContainsKey("access_token"));
            CloseAll(main);
        }

        [Fact]
        public void Start_of_work_check_passes_on_a_clean_store_and_asks_for_the_unlock_code_after_a_pending_result_is_deleted()
        {
            // A clean store: no ledger file, no counters, no pending results.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "AutoTest", "testledger.dat"));
            // With false, DeleteSubKeyTree does not throw when the key is absent; together with
            // the ledger file, this clears the counters.
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\VELSANIA\GJGQ", false);
            var sp = Services();
            var queue = sp.GetRequiredService<ITestResultUploadQueue>();
            // The |DataDirectory| placeholder is replaced with the working directory, so the raw
            // SQL opens the same database file that the services use.
            var connection = sp.GetRequiredService<IConfiguration>().GetSection("ConnectionStrings")["Default"].Replace("|DataDirectory|", Directory.GetCurrentDirectory());
            void Sql(string sql)
            {
                using (var db = new SqliteConnection(connection))
                {
                    db.Open();
                    using (var command = db.CreateCommand()) { command.CommandText = sql; command.ExecuteNonQuery(); }
                }
            }
            Sql("DELETE FROM PendingTestResult");
            Assert.True(Program.VerifyLocalData(sp));

            Assert.True(queue.Enqueue(new ProductTestResultRequestModel { UserId = "1", ProductModel = "NTK", ProductId = "SN-1", IsPass = true }));
            // A result enqueued through the queue keeps the check passing; the DELETE after it
            // removes the row outside the services, which the next check must notice.
            Assert.True(Program.VerifyLocalData(sp));
            Sql("DELETE FROM PendingTestResult");

            bool? passed = null;
            // Posted to the UI thread because this check opens TamperUnlockForm, and the test
            // expects its answer only after the form is done; passed stays null until then.
            UiThread.Post(() => passed = Program.VerifyLocalData(sp));
            var unlock = Wait(() => Forms().OfType<TamperUnlockForm>().FirstOrDefault(), "the unlock window");
            var guard = sp.GetRequiredService<LocalDataGuard>();
            On(unlock, () =>
            {
                Assert.Contains("被删除", unlock.Controls.Find("txtReason", true)[0].Text);
                Assert.Equal(guard.MachineCode, unlock.Controls.Find("txtMachineCode", true)[0].Text);
                // A wrong code is rejected, and the form stays open for another try.
                unlock.Controls.Find("txtCode", true)[0].Text = "00000000";
            });
            Click(unlock, "btnUnlock");
            Assert.Contains("解锁码不正确", Message("解锁码"));

            // The valid code is built from the machine code shown in the form and today's date in
            // yyyyMMdd form.
            On(unlock, () => unlock.Controls.Find("txtCode", true)[0].Text = LocalDataGuard.BuildUnlockCode(guard.MachineCode, DateTime.Now.ToString("yyyyMMdd")));
            Click(unlock, "btnUnlock");
            Message("已解除限制");
            // Boxed because Wait needs a reference type; after unlocking, the pending check
            // returns true, and a further check passes as well.
            Assert.Equal(true, Wait(() => passed.HasValue ? (object)passed.Value : null, "the check's answer"));
            Assert.True(Program.VerifyLocalData(sp));
        }

        /// <summary>A window that takes the device messages, as the station windows do.</summary>
        private sealed class Receiver : Form, IMessageReceiver
        {
            /// <summary>
            /// Written from whatever thread delivers the address and read by the test, so both
            /// sides lock the list.
            /// </summary>
            public readonly List<string> Ips = new List<string>();

            public void ReceiveMessage(string msg, string fromip)
            {
            }

            public void ReceiveIPMessage(string ip)
            {
                lock (Ips) Ips.Add(ip);
            }
        }

        [Fact]
        public void FrmBase_shows_the_buttons_by_role_hands_device_connections_on_and_each_button_opens_its_window()
        {
            WithAppId(Public.AppID_VELSANIA, () =>
            {
                int port = FreePort();
                var sp = SignedIn("admin", "admin123", port);
                var main = Open(() => new FrmBase(sp));
                CloseMessages();
                On(main, () =>
                {
                    // An admin sees all eight management buttons, and the station button btnNTK
                    // stays hidden.
                    Assert.All(new[] { "btnUserMgr", "btnPreMgr", "btnSolutionMgr", "btnModeMgr", "btnProcessMgr", "btnOrderMgr", "btnProductMgr", "btnReportMgr" },
                        b => Assert.True(main.Controls.Find(b, true)[0].Visible, b));
                    Assert.False(main.Controls.Find("btnNTK", true)[0].Visible);
                });

                // A device connects to the listener: it is answered and handed to the open receiver windows.
                Receiver receiver = null;
                On(main, () => { receiver = new Receiver(); receiver.Show(); });
                using (var device = new TcpClient("127.0.0.1", port))
                {
                    var stream = device.GetStream();
                    // Sends a two-byte JSON object and expects the listener to answer Hello! in
                    // ASCII before it passes the address on.
                    stream.Write(Encoding.UTF8.GetBytes("{}"), 0, 2);
                    var reply = new byte[16];
                    Assert.Equal("Hello!", Encoding.ASCII.GetString(reply, 0, stream.Read(reply, 0, reply.Length)));
                }
                // Wait stops only on a non-null result, so the empty string stands for found.
                Wait(() => { lock (receiver.Ips) return receiver.Ips.Contains("127.0.0.1") ? "" : null; }, "the device address");
                Assert.Contains("127.0.0.1", GlobalVars.deviceIPlist);

                EachOpens(main, ("btnUserMgr", "用户管理"), ("btnPreMgr", "权限管理"), ("btnSolutionMgr", "指令集管理"), ("btnModeMgr", "产品型号管理"),
                    ("btnProcessMgr", "工序管理"), ("btnOrderMgr", "订单管理"), ("btnProductMgr", "生产管理"), ("btnReportMgr", "测试结果报表"));
                var notes = (ToolStripMenuItem)typeof(FrmBase).GetField("更新说明ToolStripMenuItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
                On(main, notes.PerformClick);
                Wait(() => Forms().FirstOrDefault(f => f.Text == "版本更新说明"), "the release notes");
                CloseAll(main);

                // An operator (roles 4,5,7) sees only orders, production and the report.
                var operatorSp = SignedIn("operator", "op123456", FreePort());
                var operatorView = Open(() => new FrmBase(operatorSp));
                CloseMessages();
                // The names of the visible buttons in the panel are sorted, so the expected list
                // is in alphabetical order.
                On(operatorView, () => Assert.Equal(new[] { "btnOrderMgr", "btnProductMgr", "btnReportMgr" },
                    operatorView.Controls.Find("flowLayoutPanel1", true)[0].Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Name).OrderBy(n => n)));
                CloseAll(operatorView);
            });
        }

        [Fact]
        public void BaseTestMain_shows_the_payment_to_a_self_created_account_and_each_button_opens_its_window()
        {
            WithAppId(Public.AppID_Public, () =>
            {
                var sp = SignedIn("customer1", "cust1234");
                var main = Open(() => new BaseTestMain(sp));
                CloseMessages();
                On(main, () => Assert.True(main.Controls.Find("buttonpay", true)[0].Visible));
                On(main, () => Assert.False(main.Controls.Find("btnHX", true)[0].Visible));
                // The stations close for a self-created account with no paid quota: the test pays a recharge.
                var recharge = Task.Run(() => new AccountService(null).CreateRechargeOrderAsync(WebApiStandIn.HttpClientFactory, GlobalVars.AccessToken, "R" + Guid.NewGuid().ToString("N").Substring(0, 8), 1000, "wechat")).Result;
                using (var client = new HttpClient())
                    Assert.True(client.PostAsync(WebApiStandIn.BaseUrl + "/test/recharge/" + recharge.orderNo + "/pay", null).Result.IsSuccessStatusCode);
                WithAdapters(() => EachOpens(main, ("btnNTK", "ProductNTKThreeWifiAPTestForm"), ("btnGK", "ProductGKSigleWifiAPTestForm"),
                    ("btnTX", "ProductTaiXinSigleWifiAPTestForm"), ("btnMstar", "ProductMstarSigleWifiAPTestForm"), ("btnYz", "ProductYZSigleWifiAPTestForm"),
                    ("btnQZ", "ProductThreeWifiAP_ByQZForm"), ("btnICatch", "ProductICatchSigleWifiAPTestForm"), ("buttonReport", "测试报表"),
                    ("buttonpay", "PaymentForm"), ("btnSet", "WifiAdapterForm"), ("btnHelp", "软件使用帮助")));

                // 检查更新: update.xml serves this version, then a newer one, which asks before Update.exe (answered no).
                Click(main, "btnCheckUpdate");
                // With the same version served, an AutoClosingMessageBox reports no update; its
                // text is read on the UI thread from the controls of its first child.
                var same = Wait(() => Forms().FirstOrDefault(f => f.GetType().Name == "AutoClosingMessageBox"), "the update answer");
                Assert.Contains("未发现更新版本", UiThread.Invoke(() => string.Join(" ", same.Controls[0].Controls.Cast<Control>().Select(c => c.Text))));
                Wait(() => same.IsDisposed ? same : null, "the update answer to close itself");
                // 9.99 is served as newer than the running version; finally serves Public.Version
                // again, so later checks find no update.
                ServeVersion("9.99");
                try
                {
                    Click(main, "btnCheckUpdate");
                    var ask = Wait(() => Forms().FirstOrDefault(f => f.Text == "更新提示"), "the update question");
                    Assert.Contains("发现了新版本", (string)ask.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ask));
                    var no = Wait(() => ((Button[])ask.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ask)).FirstOrDefault(b => b?.Text == "No"), "the No button");
                    On(ask, no.PerformClick);
                    Wait(() => Forms().Contains(ask) ? null : ask, "the update question to close");
                }
                finally
                {
                    ServeVersion(Public.Version);
                }
                CloseAll(main);
            });
        }

        [Fact]
        public void FHMain_opens_without_sign_in_and_each_mode_opens_its_window()
        {
            WithAppId(Public.AppID_FH, () =>
            {
                var sp = Services();
                var main = Open(() => new FHMain(sp));
                CloseMessages();
                // With the FH AppID the main window opens straight from the service provider, with
                // no sign-in, and both mode buttons must open their windows.
                WithAdapters(() => EachOpens(main, ("btnAPTest", "ProductTwoWifiAP_ByFHForm"), ("button1", "TwoUsbDShowTestForm")));
                CloseAll(main);
            });
        }
    }
}
