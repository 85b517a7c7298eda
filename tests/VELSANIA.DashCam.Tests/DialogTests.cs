using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Production;
using LibVLCSharp.WinForms;
using Xunit;
using Vlc = LibVLCSharp.Shared;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// The test-step dialogs the stations open, each opened as its caller opens it (Show with a
    /// callback, or ShowDialog) on a UI thread of its own, and driven as the operator or the unit
    /// would drive it.
    /// </summary>
    [Collection("Dialogs")]
    public class DialogTests : IClassFixture<DialogTests.Rig>, IClassFixture<WebApiStandIn>
    {
        // The cameras of this class: FH (pushes on 5000, /app/ JSON), LAN answering JSON, Mstar
        // (Config.cgi text), LAN answering XML, Novatek, YZ; and an address where no camera answers.
        private const string Fh = "127.0.66.1", Lan = "127.0.66.2", Mstar = "127.0.66.3", LanXml = "127.0.66.4", Ntk = "127.0.66.5", Yz = "127.0.66.6", Dead = "127.0.67.1";

        /// <summary>The camera stand-in with this class's cameras, and the 70mai DID database.</summary>
        public sealed class Rig : IDisposable
        {
            public readonly CameraStandIn Cameras = new CameraStandIn(("D_FH", Fh, "FH"), ("D_LAN", Lan, "LAN"), ("D_MSTAR", Mstar, "Mstar"), ("D_LANX", LanXml, "LAN"), ("D_NTK", Ntk, "NTK"), ("D_YZ", Yz, "YZ"));
            /// <summary>
            /// Starts a private mysqld and loads the schema once for the class. Tests keep their
            /// rows apart by making a fresh channel name from a Guid.
            /// </summary>
            public readonly MariaDb Db = new MariaDb();

            public Rig()
            {
                // Switches D_LANX to answer in XML for the whole class while D_LAN stays on JSON,
                // so the GPS test can cover both reply formats.
                Cameras.Post("D_LANX", "", "{\"fetch\":\"xml\"}");
            }

            public void Dispose()
            {
                // xUnit disposes class fixtures after the last test of the class, whether or not
                // tests failed, so the camera process and the database server are both stopped
                // here.
                Cameras.Dispose();
                Db.Dispose();
            }
        }

        /// <summary>
        /// Both fields point at the one fixture instance, so any state a test changes on them is
        /// seen by the tests that run after it.
        /// </summary>
        private readonly MariaDb _db;
        private readonly CameraStandIn _cams;

        /// <summary>
        /// xUnit passes in the Rig it built for this class. WebApiStandIn is a fixture too, but the
        /// scan test reaches it through its static TokenAsync, so it is not taken here.
        /// </summary>
        public DialogTests(Rig rig)
        {
            _db = rig.Db;
            _cams = rig.Cameras;
        }

        /// <summary>
        /// Any address other than Fh, Lan and Mstar falls through to "D_LANX", so this mapping is
        /// right only for those four. Tests on the Ntk and Yz cameras pass their SSIDs to _cams
        /// directly.
        /// </summary>
        private static string Ssid(string ip) => ip == Fh ? "D_FH" : ip == Lan ? "D_LAN" : ip == Mstar ? "D_MSTAR" : "D_LANX";

        /// <summary>
        /// Compact JSON with no whitespace, so tests can search it for exact fragments such as
        /// "sn":"" or "did":"DID-...".
        /// </summary>
        private string State(string ip) => _cams.State(Ssid(ip)).ToString(Newtonsoft.Json.Formatting.None);

        private static string Get(string url)
        {
            using (var http = new HttpClient())
                return http.GetStringAsync(url).Result;
        }

        /// <summary>Program.ConfigureServices for what these dialogs resolve, on a store of the test's own.</summary>
        private static ServiceProvider Services(string token = null)
        {
            // The only setting supplied is lanmeTorIP, pointed at the private MariaDB host.
            var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["lanmeTorIP"] = MariaDb.Host }).Build();
            var services = new ServiceCollection();
            services.AddSingleton<IConfiguration>(config);
            // Every call uses a new SQLite file name, so each dialog built through create gets a
            // store that no earlier run has written to.
            string file = Path.Combine(Path.GetTempPath(), "dashcam-dialog-" + Guid.NewGuid().ToString("N") + ".db");
            services.AddDbContext<SqLiteDbContext>(o => o.UseSqlite("Data Source=" + file));
            services.AddHttpClient();
            services.AddScoped<IUserInfoService, UserInfoService>();
            // ProductService is built from the in-memory config directly rather than resolved with
            // its dependencies.
            services.AddScoped<IProductService>(x => new ProductService(config));
            var provider = services.BuildServiceProvider();
            if (token != null)
                provider.GetService<IUserInfoService>().AddUserInfo(new UserInfo { UserName = "admin", AccessToken = token }).Wait();
            return provider;
        }

        /// <summary>Closes the message box the dialog raised and answers its caption.</summary>
        private static string CloseMessageBox()
        {
            Form box = null;
            // Polls every 50 ms for up to 20 s for any open form whose type name contains
            // "MessageBox". The assignment inside the lambda keeps the form that was found.
            Until(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"))) != null, "a message box");
            // Reads the private msgbox_text field by reflection, because the box is closed by the
            // test and not through its buttons.
            string text = Field<string>(box, "msgbox_text");
            // Close has to run on the box's own UI thread. Invoke returns once it has run, and the
            // dialog that raised the box then goes on.
            box.Invoke((MethodInvoker)box.Close);
            return text;
        }
        /// <summary>A dialog running on its own UI thread; Closed completes when it closes.</summary>
        private sealed class Ui<T> where T : Form
        {
            /// <summary>
            /// Set on the UI thread inside Open before shown is signalled, so tests read it only
            /// after Open has returned.
            /// </summary>
            public T Form;
            /// <summary>
            /// Completed with the dialog's result, or with the exception thrown while creating or
            /// showing it. Wait and the tests that check IsCompleted read it.
            /// </summary>
            public readonly TaskCompletionSource<DialogResult> Closed = new TaskCompletionSource<DialogResult>();

            /// <summary>
            /// Runs the action on the form's thread and blocks until it finishes. An action that
            /// raises a message box would therefore block the test, which is why Post exists.
            /// </summary>
            public void Do(Action<T> action) => Form.Invoke((MethodInvoker)(() => action(Form)));

            /// <summary>
            /// Reads a value on the UI thread. The cast is needed because Invoke returns object.
            /// </summary>
            public TV Get<TV>(Func<T, TV> read) => (TV)Form.Invoke((Func<TV>)(() => read(Form)));

            /// <summary>Without waiting: for input that raises a message box.</summary>
            public void Post(Action<T> action) => Form.BeginInvoke((MethodInvoker)(() => action(Form)));

            /// <summary>
            /// Waits up to the given number of seconds (30 by default) for the dialog to close.
            /// </summary>
            public DialogResult Wait(int seconds = 30)
            {
                if (!Closed.Task.Wait(seconds * 1000))
                {
                    // Leaves nothing open (a message box, the dialog) for the tests after this one.
                    UiThread.Post(() => { foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Close(); });
                    // Assert.Fail throws, so the Result below is reached only once Closed has
                    // completed.
                    Assert.Fail(typeof(T).Name + " did not close");
                }
                // Result rethrows a failure from creating or showing the form, or one reported by
                // UiThread.Failed, wrapped in an AggregateException.
                return Closed.Task.Result;
            }
        }

        /// <summary>
        /// Builds the form on UiThread, waits until its Load event has fired so that Invoke on it
        /// works, and returns the wrapper. With modal true the form is shown with ShowDialog;
        /// otherwise it is shown with Show and FormClosed completes Closed.
        /// </summary>
        private static Ui<T> Open<T>(Func<T> create, bool modal) where T : Form
        {
            var ui = new Ui<T>();
            var shown = new ManualResetEventSlim();
            // Plain assignment, so it replaces the handler set by the previous Open. A failure
            // UiThread reports from now on completes only this dialog's Closed.
            UiThread.Failed = ex => ui.Closed.TrySetException(ex);
            UiThread.Post(() =>
            {
                try
                {
                    ui.Form = create();
                    // Attached before the form is shown, because Load fires on the first showing
                    // and could otherwise pass before the handler is there.
                    ui.Form.Load += (s, e) => shown.Set();
                    if (modal)
                    {
                        // ShowDialog returns only after the dialog has closed. TrySetResult leaves
                        // Closed alone if a reported failure has already completed it.
                        ui.Closed.TrySetResult(ui.Form.ShowDialog());
                    }
                    else
                    {
                        // Completed after the handler that closed the form (and called back) is done.
                        ui.Form.FormClosed += (s, e) => UiThread.Post(() => ui.Closed.TrySetResult(ui.Form.DialogResult));
                        // Show returns at once, so the posted action ends and the UI thread keeps
                        // running the form.
                        ui.Form.Show();
                    }
                }
                catch (Exception ex)
                {
                    // A form that fails to build or show also sets shown, so Open does not wait
                    // out its 30 s. The exception then surfaces in Wait.
                    ui.Closed.TrySetException(ex);
                    shown.Set();
                }
            });
            // Fails the test if the form has not loaded within 30 s.
            Assert.True(shown.Wait(30000), typeof(T).Name + " was not shown");
            return ui;
        }

        /// <summary>
        /// Looks up a field by name on the object's runtime type, public or not. A private field
        /// declared on a base class is not found, and a missing name makes GetValue throw
        /// NullReferenceException.
        /// </summary>
        private static TV Field<TV>(object o, string name) =>
            (TV)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);

        /// <summary>Whether the view has been handed video frames by its player.</summary>
        private static bool Shows(VideoView view) => Field<Bitmap>(view, "_frame") != null;

        /// <summary>
        /// Finds only non-public instance fields. The ACC test uses it to shorten the dialog's
        /// countdown.
        /// </summary>
        private static void SetField(object o, string name, object value) =>
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);

        /// <summary>
        /// Checks the condition before the clock, so a condition already true returns at once.
        /// Polls every 50 ms, which is about 400 checks in the default 20 s, then fails with "timed
        /// out waiting for" and the text in what.
        /// </summary>
        private static void Until(Func<bool> condition, string what, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        // ProductTwoWifiAP_ByFHForm.GridClicks: the FH unit's ACC step (msg_id 98), opened with fetch type "2".
        private static SolutionCmdModel AccStep() => new SolutionCmdModel
        {
            Id = 98, CmdName = "ACC测试", TestMethod = 2, CmdAttr = 2, ListenKey = "msg_id", ListenValue = "98", OrderSort = 1,
            Param1 = "请拔掉电源红线", Param2 = "ACC已离线,请接上电源红线", ReturnKey = "info", ReturnValue = "", SendCmd = ""
        };

        /// <summary>
        /// Passes the bare address rather than a URL, with fetch type "2". The dialog acts on
        /// msg_id 98 pushes, so tests open the unit link with Link first. Every string the callback
        /// receives is added to calls.
        /// </summary>
        private static Ui<ProducAccTest> OpenAcc(string ip, List<string> calls)
        {
            return Open(() =>
            {
                var form = new ProducAccTest("2", ip, AccStep());
                form.SetCallback(r => calls.Add(r));
                return form;
            }, false);
        }

        /// <summary>
        /// The F1 case calls the private KeyDown handler directly instead of sending a key. Both
        /// cases expect exactly one callback, "Close", and differ only in FormResult.
        /// </summary>
        [Fact]
        public void Manual_confirm_prompt_reports_the_operators_pass_and_F1_fail_through_the_callback()
        {
            // ProductTwoWifiAP_ByFHForm.GridClicks.showTestisOKForm: text only, no device, callback.
            foreach (var (press, expected) in new[] { ("btn1", DialogResult.OK), ("F1", DialogResult.No) })
            {
                var calls = new List<string>();
                var ui = Open(() =>
                {
                    // An empty second argument and a null step make a text-only prompt with no
                    // unit to contact.
                    var form = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                    form.SetCallback(r => calls.Add(r));
                    return form;
                }, false);
                // The manual prompt always sets this fixed title.
                Assert.Equal("人工确认", ui.Form.Text);
                if (press == "btn1")
                    ui.Do(f => Field<Button>(f, "btn1").PerformClick());
                else
                    ui.Do(f => f.GetType().GetMethod("ProductManualTest_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, new KeyEventArgs(Keys.F1) }));
                ui.Wait();
                Assert.Equal(expected, ui.Form.FormResult);
                Assert.Equal(new[] { "Close" }, calls);
            }
        }

        /// <summary>
        /// Ticking works by calling the private dataGridView1_CellClick on column 0 of each row
        /// whose Cells[1] holds a name in ticks. radioButtonError is checked only when something is
        /// ticked.
        /// </summary>
        [Fact]
        public void Visual_check_hands_back_the_ticked_defects_names_and_codes_or_empty_for_a_pass()
        {
            // ProductThreeTestForm.ManualTestsSlots2And3 (CmdAttr 41): callback(names, codes); empty means pass.
            foreach (var ticks in new[] { new[] { "屏暗", "屏白印" }, new string[0] })
            {
                (string names, string codes) result = (null, null);
                var ui = Open(() =>
                {
                    // The URL is an address none of this class's cameras use.
                    var form = new FrmProductionTestVisual("2", "http://127.0.169.101");
                    form.SetCallback((n, c) => result = (n, c));
                    return form;
                }, false);
                ui.Do(f =>
                {
                    var grid = Field<DataGridView>(f, "dataGridView1");
                    Field<RadioButton>(f, "radioButtonError").Checked = ticks.Length > 0;
                    var click = f.GetType().GetMethod("dataGridView1_CellClick", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Rows are ticked in grid order, and the expected names and codes assume the
                    // two ticked rows come in the order given in ticks.
                    foreach (DataGridViewRow row in grid.Rows)
                        if (ticks.Contains(row.Cells[1].Value))
                            click.Invoke(f, new object[] { grid, new DataGridViewCellEventArgs(0, row.Index) });
                    Field<Button>(f, "buttonOK").PerformClick();
                });
                ui.Wait();
                // For two ticks string.Join gives "屏暗,屏白印". For a pass it gives "", which the
                // dialog must also return.
                Assert.Equal(string.Join(",", ticks), result.names);
                // The two ticked defects map to the codes "PA,PBY". A pass gives an empty code
                // string.
                Assert.Equal(ticks.Length > 0 ? "PA,PBY" : "", result.codes);
            }
        }

        [Fact]
        public void Tip_closes_itself_after_its_timeout_and_shows_failures_in_red()
        {
            // ProductThreeWifiAP_ByFHForm: new TipMessage(text, title, 3000, x, y).Show()
            var watch = Stopwatch.StartNew();
            // Timeout of 1000 ms. The range of 900 to 8000 ms below allows for timer and
            // scheduling delay but catches a tip that never times out.
            var ui = Open(() => new TipMessage("表格1机器测试失败!", "失败", 1000, 400, 300), false);
            // A failure tip shows its text in red. The success tip that follows must not.
            Assert.Equal(Color.Red, Field<Label>(ui.Form, "labdesc").ForeColor);
            ui.Wait(10);
            Assert.InRange(watch.ElapsedMilliseconds, 900, 8000);
            ui = Open(() => new TipMessage("表格1机器测试通过!", "成功", 1000, 400, 300), false);
            Assert.NotEqual(Color.Red, Field<Label>(ui.Form, "labdesc").ForeColor);
            ui.Wait(10);
        }

        /// <summary>
        /// The channel has number 2 and a pool of two DIDs, DID-&lt;channel&gt;-1 and -2, with keys
        /// KEY-1 and KEY-2. The first allocation must take -1 and leave -2 free.
        /// </summary>
        [Fact]
        public void Didkey_dialog_writes_the_DID_MariaDB_allocates_for_the_SN_and_reads_it_back()
        {
            // ProductThreeWifiAP_ByFHForm.ManualTests (CmdAttr 25): CreateInstrance(...).ShowDialog(), OK + returnKey.
            string channel = "CH" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The cross join with (1, 2) creates two pool rows for the one import row of this
            // channel.
            _db.Sql($"INSERT INTO channel_import_detail (channel, number) VALUES ('{channel}', 2);" +
                    $"INSERT INTO did_key_allocate_pool (import_id, channel, did, did_key) SELECT import_id, '{channel}', CONCAT('DID-{channel}-', n), CONCAT('KEY-', n) " +
                    $"FROM channel_import_detail, (SELECT 1 n UNION SELECT 2) t WHERE channel = '{channel}';");
            var step = new SolutionCmdModel
            {
                CmdName = "写DID", CmdAttr = 25, Param3 = "did()", Param1 = "sn", ImgSrc = "/app/getparamvalue?param=sn",
                ListenKey = "/app/getparamvalue?param=did", ListenValue = "did", SendCmd = "/app/setparamvalue?param=did&value=did()",
                ReturnKey = "info", ReturnValue = "success.", TestMode = "2"
            };
            // Clears the unit's DID so the dialog has to allocate one rather than find one.
            Get($"http://{Lan}/app/setparamvalue?param=did&value=");
            // Each open builds a fresh service provider, so every run starts with an empty SQLite
            // store.
            Func<WriteSNFor70Mai> create = () => WriteSNFor70Mai.CreateInstrance(Services(), "2", "http://" + Lan, step, "P1", 1, channel);

            // An SN that is not 18 characters long stops the dialog before any DID is taken.
            Get($"http://{Lan}/app/setparamvalue?param=sn&value=SN0001");
            var ui = Open(create, true);
            // The dialog stays open behind the box and has to be closed by hand.
            Assert.Equal("机器没有SN号，请烧录SN号", CloseMessageBox());
            ui.Do(f => f.Close());
            Assert.NotEqual(DialogResult.OK, ui.Wait());
            // With the 6-character SN refused, nothing is bound in data_bind_detail.
            Assert.Equal("0", _db.Sql("SELECT COUNT(*) FROM data_bind_detail WHERE sn = 'SN0001'"));

            // "SN" plus 8 hex digits plus 8 zeros is 18 characters, the length the dialog accepts.
            string sn = "SN" + channel.Substring(2) + "00000000";
            Get($"http://{Lan}/app/setparamvalue?param=sn&value={sn}");
            ui = Open(create, true);
            Assert.Equal(DialogResult.OK, ui.Wait());
            string did = $"DID-{channel}-1";
            Assert.Equal(did, ui.Form.returnKey);
            // The DID was written to the unit as well as returned.
            Assert.Contains("\"did\":\"" + did + "\"", State(Lan));
            // Sql returns columns separated by tabs, so the bound row reads DID, tab, KEY-1.
            Assert.Equal(did + "\tKEY-1", _db.Sql($"SELECT did, did_key FROM data_bind_detail WHERE sn = '{sn}'"));
            // Rows come in allocate_id order and are separated by newlines: the first DID is taken
            // (status 1) and the second is still free (0).
            Assert.Equal("1\n0", _db.Sql($"SELECT status FROM did_key_allocate_pool WHERE channel = '{channel}' ORDER BY allocate_id"));

            // Run again on the same unit: the DID it holds is the one bound to its SN, nothing new is taken.
            ui = Open(create, true);
            // A second run on the same unit finds the DID bound to its SN and takes no new one, as
            // the unchanged statuses show.
            Assert.Equal(DialogResult.OK, ui.Wait());
            Assert.Equal(did, ui.Form.returnKey);
            Assert.Equal("1\n0", _db.Sql($"SELECT status FROM did_key_allocate_pool WHERE channel = '{channel}' ORDER BY allocate_id"));
        }

        /// <summary>
        /// Five rounds, each with two threads allocating for one SN at once. Each round must bind
        /// the SN once and give both threads the same output. Over all rounds exactly five DIDs are
        /// taken.
        /// </summary>
        [Fact]
        public void Two_stations_allocating_for_the_same_SN_at_once_bind_it_once_and_take_one_DID()
        {
            // ProductTestComplex: new SqlClass(), SQL_Init("XA", lanmeTorIP), SQL_AllocateProductInfo(channel, sn, "DID;DID_KEY"); one each on two threads.
            string channel = NewChannelWithTenDids(20);
            for (int round = 0; round < 5; round++)
            {
                string sn = "SN" + channel.Substring(2) + round.ToString("D8");
                // Both threads are released only after both have connected, so the two allocations
                // overlap instead of running one after the other.
                var start = new Barrier(2);
                var outputs = new string[2];
                var inits = new int[2];
                var threads = Enumerable.Range(0, 2).Select(i => new Thread(() =>
                {
                    var sql = new SQL_OperateLib.SqlClass();
                    // SQL_Init returns 1 on success. The assert below needs it from both threads,
                    // so a failed connect isn't mistaken for a locking result.
                    inits[i] = sql.SQL_Init("XA", MariaDb.Host, out _);
                    start.SignalAndWait();
                    // The out value goes straight into this thread's slot of outputs.
                    sql.SQL_AllocateProductInfo(channel, sn, "DID;DID_KEY", out outputs[i], out _);
                    sql.SQL_Release(out _);
                })).ToList();
                threads.ForEach(t => t.Start());
                threads.ForEach(t => t.Join());
                Assert.Equal(new[] { 1, 1 }, inits);
                Assert.Equal("1", _db.Sql($"SELECT COUNT(*) FROM data_bind_detail WHERE sn = '{sn}'"));
                Assert.Equal(outputs[0], outputs[1]);
            }
            // One DID per SN: five rounds take five of the ten.
            Assert.Equal("5", _db.Sql($"SELECT COUNT(*) FROM did_key_allocate_pool WHERE channel = '{channel}' AND status = 1"));
        }

        [Fact]
        public void Two_station_processes_allocating_for_different_SNs_at_once_never_hand_one_DID_to_both()
        {
            // Each station runs in a process of its own, here an application domain each, so they share no lock but the database.
            string channel = NewChannelWithTenDids(10);
            // Each domain has its own copy of SqlClass's static state. They share the base
            // directory and setup of this domain, so the same assemblies load.
            var stations = Enumerable.Range(0, 2).Select(i => AppDomain.CreateDomain("station" + i, null, AppDomain.CurrentDomain.SetupInformation)).ToList();
            try
            {
                // round is captured by the thread lambdas and read while they run. Both threads
                // are joined before it changes.
                for (int round = 0; round < 5; round++)
                {
                    var start = new Barrier(2);
                    var threads = stations.Select((station, i) => new Thread(() =>
                    {
                        // DoCallBack takes only a parameterless delegate, so the channel and SN
                        // are passed through the domain's data. round * 2 + i gives ten distinct
                        // SNs, 0 to 9; for example round 2 with i 1 gives ...00000005.
                        station.SetData("allocate", new[] { channel, "SN" + channel.Substring(2) + (round * 2 + i).ToString("D8") });
                        start.SignalAndWait();
                        station.DoCallBack(AllocateInThisDomain);
                    })).ToList();
                    threads.ForEach(t => t.Start());
                    threads.ForEach(t => t.Join());
                }
            }
            finally
            {
                // Unloaded in finally, so the domains are removed even when a round fails.
                stations.ForEach(AppDomain.Unload);
            }
            // Ten SNs, ten bound rows and ten distinct DIDs: no DID went to two SNs, and every one
            // of the ten pool entries was used.
            Assert.Equal("10\t10", _db.Sql($"SELECT COUNT(*), COUNT(DISTINCT did) FROM data_bind_detail WHERE channel = '{channel}'"));
        }

        [Fact]
        public void A_MAC_from_a_range_whose_high_bytes_are_zero_keeps_its_twelve_digits()
        {
            // The range starts with two zero bytes. Printed as a plain number, its first MAC would
            // be "A0B0C000", only 8 digits.
            _db.Sql("INSERT INTO mac_allocate_pool (start_bit, end_bit, number) VALUES ('0000A0B0C000', '0000A0B0C0FF', 256);");
            var sql = new SQL_OperateLib.SqlClass();
            sql.SQL_Init("XA", MariaDb.Host, out _);
            // SQL_AllocateProductInfo returns 1 when it has allocated. The first MAC of a fresh
            // range is its start.
            Assert.Equal(1, sql.SQL_AllocateProductInfo("CHMAC", "SN-MAC-1", "WIFI_MAC", out string mac, out _));
            sql.SQL_Release(out _);
            Assert.Equal("0000A0B0C000", mac);
            // The detail table must hold the same 12-digit string. This query expects it to have
            // exactly one row.
            Assert.Equal(mac, _db.Sql("SELECT mac FROM mac_allocate_detail"));
        }

        /// <summary>A new channel with one import of the given number and ten unused DIDs in its pool.</summary>
        private string NewChannelWithTenDids(int number)
        {
            // number is stored on the import row and is separate from the pool size, which is
            // always ten. The callers pass 20 and 10.
            string channel = "CH" + Guid.NewGuid().ToString("N").Substring(0, 8);
            _db.Sql($"INSERT INTO channel_import_detail (channel, number) VALUES ('{channel}', {number});" +
                    $"INSERT INTO did_key_allocate_pool (import_id, channel, did, did_key) SELECT import_id, '{channel}', CONCAT('DID-{channel}-', n), CONCAT('KEY-', n) " +
                    $"FROM channel_import_detail, (SELECT 1 n UNION SELECT 2 UNION SELECT 3 UNION SELECT 4 UNION SELECT 5 UNION SELECT 6 UNION SELECT 7 UNION SELECT 8 UNION SELECT 9 UNION SELECT 10) t WHERE channel = '{channel}';");
            return channel;
        }

        /// <summary>
        /// Runs inside a station domain, so it has to be static. It reads its arguments from that
        /// domain's data and throws away the outputs, because the test checks the database
        /// afterwards.
        /// </summary>
        private static void AllocateInThisDomain()
        {
            var args = (string[])AppDomain.CurrentDomain.GetData("allocate");
            var sql = new SQL_OperateLib.SqlClass();
            sql.SQL_Init("XA", MariaDb.Host, out _);
            sql.SQL_AllocateProductInfo(args[0], args[1], "DID;DID_KEY", out _, out _);
            sql.SQL_Release(out _);
        }

        [Fact]
        public void Scan_dialog_writes_a_whitelisted_SN_reads_it_back_saves_it_and_refuses_a_wrong_prefix_or_a_used_code()
        {
            // ProductThreeWifiAP_ByFHForm.ManualTests (CmdAttr 24): CreateInstrance(...).ShowDialog(), OK + returnKey.
            string token = WebApiStandIn.TokenAsync().Result;
            var step = new SolutionCmdModel
            {
                CmdName = "扫码烧录SN", CmdAttr = 24, Param1 = "20", ListenKey = "/app/getparamvalue?param=sn", ListenValue = "sn",
                SendCmd = "/app/setparamvalue?param=sn&value=sn()", ReturnKey = "", ReturnValue = "", Param2 = "", Param3 = "", ImgSrc = ""
            };
            // Clears the unit's SN, so any SN found on it later must have been written by the
            // dialog.
            Get($"http://{Lan}/app/setparamvalue?param=sn&value=");
            // A new product name each run, so no code recorded on the server for an earlier run
            // gets in the way.
            string product = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Func<ScanORCodeAndWriteSN> create = () => ScanORCodeAndWriteSN.CreateInstrance(Services(token), "2", "http://" + Lan, step, product, 1);

            var ui = Open(create, true);
            // Post, not Do, because this code raises a message box and Do would block until it
            // closed.
            ui.Post(f => Field<TextBox>(f, "textBoxCode").Text = "X6500A01OLL000000001");
            // The refused code starts with X instead of D and is otherwise shaped like the
            // accepted one.
            Assert.Equal("该条码不对,请删除重新扫描!", CloseMessageBox());
            // After the box closes, the dialog empties the text box. Invoke returns object, hence
            // the as string.
            Until(() => ui.Form.Invoke((Func<string>)(() => Field<TextBox>(ui.Form, "textBoxCode").Text)) as string == "", "the box to clear");
            // The refused code was never written to the unit.
            Assert.Contains("\"sn\":\"\"", State(Lan));

            // 11 fixed characters plus the time of day to the millisecond gives 20 characters, and
            // repeated runs are unlikely to repeat a code.
            string sn = "D6500A01OLL" + DateTime.Now.ToString("HHmmssfff");
            // Do is enough here, because an accepted code closes the dialog without a box.
            ui.Do(f => Field<TextBox>(f, "textBoxCode").Text = sn);
            Assert.Equal(DialogResult.OK, ui.Wait());
            Assert.Equal(sn, ui.Form.returnKey);
            Assert.Contains("\"sn\":\"" + sn + "\"", State(Lan));

            // The next unit scanned with the same code: the server already has it.
            Get($"http://{Lan}/app/setparamvalue?param=sn&value=");
            ui = Open(create, true);
            ui.Post(f => Field<TextBox>(f, "textBoxCode").Text = sn);
            Assert.Equal("该条码已经录入过，不能再使用了!", CloseMessageBox());
            ui.Do(f => f.Close());
            Assert.NotEqual(DialogResult.OK, ui.Wait());
            // The refused code was not written to the unit.
            Assert.Contains("\"sn\":\"\"", State(Lan));
        }

        /// <summary>
        /// Fetch type "1" asks the Mstar camera through Config.cgi, and "0" asks the XML-answering
        /// LAN camera at /app/getgps. Each runs once with ReturnValue 3 and once with 4.
        /// </summary>
        [Fact]
        public void Gps_passes_with_enough_satellites_over_the_threshold_and_fails_with_too_few()
        {
            // ProductThreeWifiAPTestForm.ManualTests (CmdAttr 28): Show + callback, FormResult.
            foreach (var (fetch, ip, cmd) in new[] { ("1", Mstar, "/cgi-bin/Config.cgi?action=get&property=gps"), ("0", LanXml, "/app/getgps") })
            {
                foreach (var (count, expected) in new[] { ("3", DialogResult.OK), ("4", DialogResult.No) })
                {
                    var step = new SolutionCmdModel { CmdName = "GPS测试", CmdAttr = 28, SendCmd = cmd, ListenKey = "", ReturnKey = "40", ReturnValue = count, Param1 = "", Param2 = "GPS" };
                    var calls = new List<string>();
                    var ui = Open(() =>
                    {
                        var form = new ProducGPSTest(fetch, "http://" + ip, step);
                        form.SetCallback(r => calls.Add(r));
                        return form;
                    }, false);
                    // No input is given: the dialog decides and closes on its own, calling back
                    // "Close" once.
                    ui.Wait();
                    Assert.Equal(expected, ui.Form.FormResult);
                    Assert.Equal(new[] { "Close" }, calls);
                }
            }
        }

        [Fact]
        public void Photo_step_shows_the_picture_the_unit_took_for_the_operators_pass_and_fails_when_none_is_taken()
        {
            // ProductThreeWifiAP_ByQZForm.PlayersAndManualTests (CmdAttr 21): ShowDialog, DialogResult; and the FH three
            // station's order mode (ProductThreeWifiAPTestForm.ManualTests) with the FH photo, factory test 9.
            var step = new SolutionCmdModel { CmdName = "拍照测试", CmdAttr = 21, SendCmd = "/app/takephoto", ListenKey = "", ListenValue = "", ReturnKey = "default_path", ReturnValue = "", Param1 = "", Param2 = "" };
            // Declared outside the loop because the bad-card run below reuses it.
            Ui<ProductTakePhotoAndCheckCamera> ui;
            foreach (var (ip, cmd) in new[] { (Fh, "/app/factorytest?msg_id=9"), (Lan, "/app/takephoto") })
            {
                // The step object is shared and changed in place. After the loop it holds
                // /app/takephoto, which the bad-card run on Lan uses.
                step.SendCmd = cmd;
                ui = Open(() => new ProductTakePhotoAndCheckCamera("2", "http://" + ip, step), true);
                // Polls on the UI thread until the dialog has loaded the unit's photo into
                // pictureBox1.
                Until(() => ui.Form.Invoke((Func<bool>)(() => Field<PictureBox>(ui.Form, "pictureBox1").Image != null)) is true, "the photo");
                ui.Do(f => Field<Button>(f, "btn1").PerformClick());
                Assert.Equal(DialogResult.OK, ui.Wait());
            }

            // With the card bad no photo is taken, and the dialog closes with No without any
            // operator input.
            _cams.Post("D_LAN", "", "{\"card\":\"bad\"}");
            ui = Open(() => new ProductTakePhotoAndCheckCamera("2", "http://" + Lan, step), true);
            Assert.Equal(DialogResult.No, ui.Wait());
            // Sets the card back for later tests.
            _cams.Post("D_LAN", "", "{\"card\":\"ok\"}");
        }

        [Fact]
        public void Video_step_records_a_clip_on_the_card_and_passes_once_the_newest_plays_or_the_operator_fails_it()
        {
            // ProductThreeWifiAP_ByQZForm.PlayersAndManualTests (CmdAttr 29, Novatek): CreateInstrance(1, ...).ShowDialog().
            var step = new SolutionCmdModel { CmdName = "录像测试", CmdAttr = 29, ListenKey = "3", ListenValue = "", SendCmd = "", ReturnKey = "", ReturnValue = "" };
            // The count is read first, so the check is relative to whatever earlier tests left on
            // the card.
            int files = _cams.State("D_NTK")["files"].Count();
            var ui = Open(() => ProductionTakeVideoSDCard.CreateInstrance(1, "http://" + Ntk, step), true);
            // The dialog records and plays the clip without input, so it gets 60 s instead of 30.
            Assert.Equal(DialogResult.OK, ui.Wait(60));
            Assert.Equal(files + 1, _cams.State("D_NTK")["files"].Count());

            _cams.Post("D_NTK", "", "{\"card\":\"bad\"}");
            ui = Open(() => ProductionTakeVideoSDCard.CreateInstrance(1, "http://" + Ntk, step), true);
            // With a bad card the dialog shows btnrtspNo and waits for the operator.
            Until(() => ui.Form.Invoke((Func<bool>)(() => Field<Button>(ui.Form, "btnrtspNo").Visible)) is true, "the fail button");
            ui.Do(f => Field<Button>(f, "btnrtspNo").PerformClick());
            Assert.Equal(DialogResult.No, ui.Wait());
            _cams.Post("D_NTK", "", "{\"card\":\"ok\"}");
        }

        /// <summary>The station's TCP link to the FH unit (SocketClient on port 5000), once it is up.</summary>
        private SocketClient Link()
        {
            var client = new SocketClient();
            _ = client.StartClientAsync(Fh, 5000);
            Until(() => (int)_cams.State("D_FH")["pushClients"] > 0, "the unit link");
            return client;
        }

        [Fact]
        public void Acc_passes_on_out_then_in_pushed_over_the_unit_link_and_fails_when_nothing_comes()
        {
            // One link serves all three cases, so the pushes of one case must not carry over into
            // the next.
            using (var link = Link())
            {
                var calls = new List<string>();
                var acc = OpenAcc(Fh, calls);
                // Unplugging alone must not end the step: half a second later there is still no
                // callback.
                _cams.Post("D_FH", "acc?plugged=false");
                Thread.Sleep(500);
                Assert.Empty(calls);
                _cams.Post("D_FH", "acc?plugged=true");
                // Unplug then replug, pushed over the link, passes.
                acc.Wait();
                Assert.Equal(DialogResult.OK, acc.Form.FormResult);
                Assert.Equal(new[] { "Close" }, calls);

                // No push at all: the 60 s window (shortened here) runs out and the step fails.
                calls.Clear();
                acc = OpenAcc(Fh, calls);
                // Waits until the t3 timer exists, so the countdown is running before leavetime is
                // lowered to 2.
                Until(() => Field<System.Threading.Timer>(acc.Form, "t3") != null, "the countdown");
                acc.Do(f => SetField(f, "leavetime", 2));
                acc.Wait();
                Assert.Equal(DialogResult.No, acc.Form.FormResult);
                Assert.Equal(new[] { "Close" }, calls);

                // Powered before it was unplugged, then unplugged and never powered again: no replug was seen, so the step fails.
                calls.Clear();
                acc = OpenAcc(Fh, calls);
                // Power comes first, then the unplug. A replug after the unplug is never pushed,
                // so only the countdown can end the step.
                _cams.Post("D_FH", "acc?plugged=true");
                Thread.Sleep(500);
                _cams.Post("D_FH", "acc?plugged=false");
                Thread.Sleep(2000);
                // Two seconds after the unplug the step still has not decided.
                Assert.Empty(calls);
                Until(() => Field<System.Threading.Timer>(acc.Form, "t3") != null, "the countdown");
                acc.Do(f => SetField(f, "leavetime", 2));
                acc.Wait();
                Assert.Equal(DialogResult.No, acc.Form.FormResult);
                Assert.Equal(new[] { "Close" }, calls);
            }
        }

        [Fact]
        public void A_push_longer_than_one_read_with_chinese_text_reaches_the_listeners_whole()
        {
            using (var link = Link())
            {
                var messages = new List<string>();
                // Each MessageReceived adds to the list under a lock, because it may fire on
                // another thread.
                link.MessageReceived += (message, fromIp) => { lock (messages) messages.Add(message); };
                // About 1.5 kB in one write; with 3-byte characters the first 1024-byte read ends inside one.
                string push = "{\"msg_id\":\"32\",\"info\":\"" + new string('键', 500) + "\"}";
                // The head {"msg_id":"32","info":" is 23 ASCII bytes, followed by 1500 bytes of
                // 3-byte characters. 1024 - 23 = 1001 bytes hold 333 characters and 2 bytes of the
                // 334th.
                _cams.Post("D_FH", "push", push);
                Until(() => { lock (messages) return messages.Count > 0; }, "the push");
                // The extra second gives a split push time to arrive as a second message. The
                // assert wants exactly one message, equal to the whole push.
                Thread.Sleep(1000);
                lock (messages) Assert.Equal(new[] { push }, messages);
            }
        }

        [Fact]
        public void Key_step_passes_when_the_unit_reports_as_many_keys_as_asked_and_the_operator_fails_fewer()
        {
            // ProductTwoWifiAP_ByFHForm.GridClicks (msg_id 32): ProducKeyON("2", ip, ...) with a callback.
            using (var link = Link())
            {
                foreach (var (keys, expected) in new[] { ("K1 K2", DialogResult.OK), ("K1", DialogResult.No) })
                {
                    // Two keys are asked for. Reporting "K1 K2" passes by itself; reporting "K1"
                    // leaves the verdict to the operator.
                    var step = new SolutionCmdModel { Id = 32, CmdName = "按键测试", TestMethod = 2, CmdAttr = 2, ListenKey = "msg_id", ListenValue = "32", Param1 = "", Param2 = "按键测试", ReturnKey = "info", ReturnValue = "", SendCmd = "2" };
                    var calls = new List<string>();
                    var ui = Open(() =>
                    {
                        var form = new ProducKeyON("2", Fh, step);
                        form.SetCallback(r => calls.Add(r));
                        return form;
                    }, false);
                    _cams.Post("D_FH", "keys?k=" + Uri.EscapeDataString(keys));
                    if (expected == DialogResult.No)
                    {
                        // btn2 becomes enabled once the short key report has arrived, and the
                        // dialog stays open until it is pressed.
                        Until(() => ui.Form.Invoke((Func<bool>)(() => Field<Button>(ui.Form, "btn2").Enabled)) is true, "the key report");
                        Assert.False(ui.Closed.Task.IsCompleted);
                        ui.Do(f => Field<Button>(f, "btn2").PerformClick());
                    }
                    ui.Wait();
                    Assert.Equal(expected, ui.Form.FormResult);
                    // In both cases the callback receives the reported key string once.
                    Assert.Equal(new[] { keys }, calls);
                }
            }
        }

        /// <summary>
        /// Shared by the two mic dialogs, attribute 22 and 31. SendCmd starts recording on the unit
        /// and ListenKey stops it.
        /// </summary>
        private static SolutionCmdModel MicStep(int attr) => new SolutionCmdModel
        {
            CmdName = "录音测试", CmdAttr = attr, SendCmd = "/app/setparamvalue?param=rec&value=1", ListenKey = "/app/setparamvalue?param=rec&value=0",
            ListenValue = "1", ReturnKey = "result", ReturnValue = "0", Param1 = "请对着麦克风说话", Param2 = "请听回放"
        };

        [Fact]
        public void Mic_step_records_on_the_unit_downloads_the_voice_and_leaves_the_verdict_to_the_operator()
        {
            // ProductThreeWifiAPTestForm.ManualTests (CmdAttr 22): ProductRecodingSoundCheckMic(fetch, url, ...) with a callback.
            // No sound device here: the playback fails quietly and the buttons still come up.
            var step = MicStep(22);
            foreach (var card in new[] { "ok", "bad" })
            {
                // The card is set before the dialog opens, so recording on the unit fails from the
                // start when it is "bad".
                _cams.Post("D_FH", "", "{\"card\":\"" + card + "\"}");
                var calls = new List<string>();
                var ui = Open(() =>
                {
                    var form = new ProductRecodingSoundCheckMic("2", "http://" + Fh, step);
                    form.SetCallback(r => calls.Add(r));
                    return form;
                }, false);
                string done = card == "ok" ? "请听回放" : "录音测试失败";
                // The label reaches the playback prompt after a good recording, or the failure
                // text after a bad one.
                Until(() => ui.Form.Invoke((Func<string>)(() => Field<Label>(ui.Form, "labdesc").Text)) as string == done, done);
                Until(() => ui.Form.Invoke((Func<bool>)(() => Field<Button>(ui.Form, "btn2").Enabled)) is true, "the verdict buttons");
                // btn1, the pass button, is enabled only after a good recording. A failed
                // recording leaves only btn2, the fail button.
                bool canPass = (bool)ui.Form.Invoke((Func<bool>)(() => Field<Button>(ui.Form, "btn1").Enabled));
                Assert.Equal(card == "ok", canPass);
                ui.Do(f => Field<Button>(f, canPass ? "btn1" : "btn2").PerformClick());
                ui.Wait();
                Assert.Equal(card == "ok" ? DialogResult.OK : DialogResult.No, ui.Form.FormResult);
            }
            _cams.Post("D_FH", "", "{\"card\":\"ok\"}");
            // After both runs the unit is no longer recording.
            Assert.False((bool)_cams.State("D_FH")["recording"]);
        }

        [Fact]
        public void Rtsp_preview_shows_the_live_video_for_the_operators_pass_and_nothing_from_a_dead_address_for_a_fail()
        {
            // No caller yet (candidate CmdAttr 27, RtspOrHttpPreview): ShowDialog, DialogResult.
            foreach (var (ip, expected) in new[] { (Lan, DialogResult.OK), (Dead, DialogResult.No) })
            {
                // The Dead case gets its own player on an address where nothing listens.
                var ui = Open(() => new ProductVlcPlayerRtsp($"rtsp://{ip}:554/live"), true);
                var view = Field<VideoView>(ui.Form, "videoView1");
                if (expected == DialogResult.OK)
                    Until(() => Shows(view), "the live picture", 60);
                else
                {
                    // mp is a public field on the form. Error or Ended means the player has given
                    // up on the dead address.
                    Until(() => ui.Form.mp.State == Vlc.VLCState.Error || ui.Form.mp.State == Vlc.VLCState.Ended, "the player to give up", 60);
                    Assert.False(Shows(view));
                }
                // button1 passes and button2 fails. The dialog closes with the matching
                // DialogResult.
                ui.Do(f => Field<Button>(f, expected == DialogResult.OK ? "button1" : "button2").PerformClick());
                Assert.Equal(expected, ui.Wait());
            }
        }

        [Fact]
        public void Second_screen_window_shows_the_shared_players_stream_and_Esc_closes_it_and_stops_that_player()
        {
            // ProductThreeTestForm.DeviceGridAndVideo.extraVLCForm1: the copy player plays the unit's stream, then
            // new VLCForm(copymp), full screen on the other screen, Show(). It gives no verdict.
            Vlc.Core.Initialize();
            // The test owns the LibVLC instance and the player. The form only borrows the player,
            // and the using blocks free both after it closes.
            using (var libVLC = new Vlc.LibVLC())
            using (var copymp = new Vlc.MediaPlayer(libVLC))
            {
                var ui = Open(() =>
                {
                    // Created on the UI thread inside the create lambda, like the other dialogs'
                    // contents, so the form is built only once the stream has started.
                    var media = new Vlc.Media(libVLC, new Uri($"rtsp://{Mstar}:554/live"));
                    // rtsp-tcp asks for the stream over TCP; no-audio drops the sound track.
                    media.AddOption(":rtsp-tcp");
                    media.AddOption(":no-audio");
                    copymp.Play(media);
                    return new VLCForm(copymp)
                    {
                        StartPosition = FormStartPosition.Manual, Location = Screen.AllScreens.Last().Bounds.Location,
                        WindowState = FormWindowState.Maximized, FormBorderStyle = FormBorderStyle.None
                    };
                }, false);
                Until(() => Shows(Field<VideoView>(ui.Form, "_videoView2")), "the stream on the second screen", 60);
                // Calls Control.OnKeyDown on the form with Escape, as a key press would, instead
                // of sending a real key.
                ui.Do(f => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { new KeyEventArgs(Keys.Escape) }));
                ui.Wait();
                // Closing the window must have stopped the shared player.
                Assert.False(copymp.IsPlaying);
            }
        }

        [Fact]
        public void Card_browser_lists_the_clips_at_its_fixed_address_plays_the_one_double_clicked_and_hands_back_the_operators_verdict()
        {
            // ProductTestBySignWif: ProductionSDCard.CreateInstrance(1 NTK | 2 YZ).ShowDialog(), DialogResult.
            // Its fixed camera addresses reach this class's cameras through DeviceHosts, as appsettings maps them.
            var saved = Comm.Public.DeviceHosts.ToList();
            // Cleared first, so only this class's two mappings apply while the test runs. The
            // saved copy is restored in finally.
            Comm.Public.DeviceHosts.Clear();
            Comm.Public.DeviceHosts["192.168.1.254"] = Ntk;
            Comm.Public.DeviceHosts["192.168.169.1"] = Yz;
            try
            {
                foreach (var (chip, ssid) in new[] { (1, "D_NTK"), (2, "D_YZ") })
                {
                    int clips = _cams.State(ssid)["files"].Count();
                    var ui = Open(() => ProductionSDCard.CreateInstrance(chip), true);
                    var tiles = Field<FlowLayoutPanel>(ui.Form, "flowLayoutPanel1");
                    // One tile per file on the card. The count is read on the UI thread with Get,
                    // through the tiles captured above.
                    Until(() => ui.Get(f => tiles.Controls.Count) == clips, "the clips listed");
                    // Double-clicks the first child of the first tile by calling its
                    // OnDoubleClick, which starts that clip.
                    ui.Do(f => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tiles.Controls[0].Controls[0], new object[] { EventArgs.Empty }));
                    Until(() => Shows(Field<VideoView>(ui.Form, "videoView1")), "the clip playing", 60);
                    ui.Do(f => Field<Button>(f, "btnrtspOK").PerformClick());
                    Assert.Equal(DialogResult.OK, ui.Wait());
                    // After the browser closes, the unit is back in record mode.
                    Assert.Equal("record", (string)_cams.State(ssid)["mode"]);

                    // A bad card lists nothing to play: the operator fails it.
                    _cams.Post(ssid, "", "{\"card\":\"bad\"}");
                    ui = Open(() => ProductionSDCard.CreateInstrance(chip), true);
                    // The field's current object is kept, so the wait below can tell "card read,
                    // nothing found" from "not read yet" by comparing references.
                    object before = ui.Get(f => Field<object>(f, "FileList"));
                    Until(() => ui.Get(f => Field<object>(f, "FileList")) != before, "the card listed");
                    // A bad card gives an empty list and no tiles.
                    Assert.Equal(0, ui.Get(f => Field<FlowLayoutPanel>(f, "flowLayoutPanel1").Controls.Count));
                    ui.Do(f => Field<Button>(f, "btnrtspNo").PerformClick());
                    Assert.Equal(DialogResult.No, ui.Wait());
                    _cams.Post(ssid, "", "{\"card\":\"ok\"}");
                }
            }
            finally
            {
                Comm.Public.DeviceHosts.Clear();
                foreach (var pair in saved) Comm.Public.DeviceHosts[pair.Key] = pair.Value;
            }
        }

        [Fact]
        public void Card_browser_shows_the_progress_bar_and_time_of_the_clip_it_plays()
        {
            var saved = Comm.Public.DeviceHosts.ToList();
            Comm.Public.DeviceHosts.Clear();
            // Only the YZ address is mapped, because this test opens chip 2 only.
            Comm.Public.DeviceHosts["192.168.169.1"] = Yz;
            try
            {
                var ui = Open(() => ProductionSDCard.CreateInstrance(2), true);
                var tiles = Field<FlowLayoutPanel>(ui.Form, "flowLayoutPanel1");
                Until(() => ui.Get(f => tiles.Controls.Count) > 0, "the clips listed");
                ui.Do(f => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tiles.Controls[0].Controls[0], new object[] { EventArgs.Empty }));
                Until(() => Shows(Field<VideoView>(ui.Form, "videoView1")), "the clip playing", 60);
                // The progress bar's Maximum becomes positive once the playing clip's length is
                // known.
                Until(() => ui.Get(f => Field<ProgressBar>(f, "progressBarvideo").Maximum) > 0, "the clip's length on the progress bar", 30);
                Assert.True(ui.Get(f => Field<ProgressBar>(f, "progressBarvideo").Visible && Field<Label>(f, "labeltime").Visible));
                ui.Do(f => Field<Button>(f, "btnrtspOK").PerformClick());
                Assert.Equal(DialogResult.OK, ui.Wait());
            }
            finally
            {
                Comm.Public.DeviceHosts.Clear();
                foreach (var pair in saved) Comm.Public.DeviceHosts[pair.Key] = pair.Value;
            }
        }

        [Fact]
        public void Three_unit_video_step_records_for_its_time_plays_the_newest_clip_for_the_operator_and_fails_itself_without_two_clips()
        {
            // ProductThreeTestForm.ManualTests/.ManualTestsSlots2And3 (CmdAttr 30): new ProductionTakeVideoSDCardForThree(3, url, step) with a callback, Show; FormResult.
            var step = new SolutionCmdModel { CmdName = "录像测试", CmdAttr = 30, ListenKey = "2", Param3 = "2", SendCmd = "", ReturnKey = "", ReturnValue = "" };
            // The good card passes with the operator's click. The bad card must fail by itself,
            // because fewer than two clips are there.
            foreach (var card in new[] { "ok", "bad" })
            {
                // The card is set before counting, so the count matches the card the dialog will
                // see.
                _cams.Post("D_MSTAR", "", "{\"card\":\"" + card + "\"}");
                int files = _cams.State("D_MSTAR")["files"].Count();
                var calls = new List<string>();
                var ui = Open(() =>
                {
                    var form = new ProductionTakeVideoSDCardForThree(3, "http://" + Mstar, step);
                    form.SetCallback(r => calls.Add(r));
                    return form;
                }, false);
                if (card == "ok")
                {
                    // Waits until the OK button is visible and the newest clip is playing before
                    // clicking it.
                    Until(() => ui.Get(f => Field<Button>(f, "btnrtspOK").Visible) && Shows(Field<VideoView>(ui.Form, "videoView1")), "the newest clip and the verdict buttons", 60);
                    ui.Do(f => Field<Button>(f, "btnrtspOK").PerformClick());
                }
                ui.Wait(60);
                Assert.Equal(card == "ok" ? DialogResult.OK : DialogResult.No, ui.Form.FormResult);
                // In both cases the callback is called once, with an empty string.
                Assert.Equal(new[] { "" }, calls);
                var state = _cams.State("D_MSTAR");
                // A good run adds one clip to the card, and a bad one adds none.
                Assert.Equal(card == "ok" ? files + 1 : files, state["files"].Count());
                // In both runs the dialog leaves GSensor off and the unit in record mode.
                Assert.Equal("OFF", (string)state["props"]["GSensor"]);
                Assert.Equal("record", (string)state["mode"]);
            }
            _cams.Post("D_MSTAR", "", "{\"card\":\"ok\"}");
        }

        [Fact]
        public void Pc_mic_step_records_downloads_the_voice_and_takes_the_remote_verdict_but_no_pass_after_a_failed_recording()
        {
            // ProductThreeTestForm.ManualTestsSlots2And3 / ProductThreeWifiAPTestForm.ManualTests (CmdAttr 31): ShowDialog with the
            // station's remote keys, DialogResult. No sound device here: the PC's playback fails quietly.
            var step = MicStep(31);
            foreach (var card in new[] { "ok", "bad" })
            {
                _cams.Post("D_FH", "", "{\"card\":\"" + card + "\"}");
                // Sets the remote-key strings so that "ok" and "ng", arriving as messages from the
                // unit, act as the pass and fail keys.
                var ui = Open(() => new ProductRecodingSoundCheckMicByPC("2", "http://" + Fh, step) { okkeystr = "ok", nokeystr = "ng" }, true);
                string done = card == "ok" ? "请听回放" : "录音测试失败";
                // Waits for the label and for btn1's enabled state to match the card. btn1 is
                // enabled only after a good recording.
                Until(() => ui.Get(f => Field<Label>(f, "labdesc").Text == done && Field<Button>(f, "btn1").Enabled == (card == "ok")), done);
                // Delivers "ok" from the test thread as if it came from the FH unit.
                ui.Form.ReceiveMessage("ok", Fh);
                if (card == "bad")
                {
                    // An empty Invoke returns only after any work already queued on the UI thread
                    // has run. If "ok" had queued a close, IsCompleted would show it by now.
                    ui.Do(f => { });
                    Assert.False(ui.Closed.Task.IsCompleted);
                    // After a failed recording only "ng" ends the dialog, with No.
                    ui.Form.ReceiveMessage("ng", Fh);
                }
                Assert.Equal(card == "ok" ? DialogResult.OK : DialogResult.No, ui.Wait());
            }
            _cams.Post("D_FH", "", "{\"card\":\"ok\"}");
            // Neither run leaves the unit recording.
            Assert.False((bool)_cams.State("D_FH")["recording"]);
        }

        [Fact]
        public void Command_step_passes_or_fails_on_the_units_reply_in_both_step_dialogs()
        {
            // ProductThreeWifiAPTestForm.ManualTests (other CmdAttr): ProductFrmManualTest with a callback;
            // ProductTestForm.ManualTests: the older ProductManualTest with ShowDialog.
            foreach (var card in new[] { "ok", "bad" })
            {
                _cams.Post("D_FH", "", "{\"card\":\"" + card + "\"}");
                // An sdformat step that passes when the unit's reply has result 0. A bad card
                // makes the same command fail.
                var step = new SolutionCmdModel { CmdName = "格式化", CmdAttr = 2, SendCmd = "/app/sdformat", ListenKey = "", ListenValue = "", ReturnKey = "result", ReturnValue = "0", Param1 = "", Param2 = "格式化" };
                var expected = card == "ok" ? DialogResult.OK : DialogResult.No;
                var calls = new List<string>();
                var ui = Open(() =>
                {
                    var form = new ProductFrmManualTest("2", "http://" + Fh, step);
                    form.SetCallback(r => calls.Add(r));
                    return form;
                }, false);
                ui.Wait();
                Assert.Equal(expected, ui.Form.FormResult);
                Assert.Equal(new[] { "Close" }, calls);

                // The older modal dialog runs the same step on the same card and must reach the
                // same verdict.
                var modal = Open(() => new ProductManualTest("2", "http://" + Fh, step), true);
                Assert.Equal(expected, modal.Wait());
            }
            _cams.Post("D_FH", "", "{\"card\":\"ok\"}");
        }

    }

    /// <summary>
    /// A private MariaDB server for the 70mai DID tables (SQLOperateLib/schema.sql): its own
    /// data directory and socket under /tmp, listening on 127.0.3.6 at the port MySqlClass uses,
    /// with the user and password MySqlClass connects with. Stopped and removed at the end.
    /// </summary>
    public sealed class MariaDb : IDisposable
    {
        public const string Host = "127.0.3.6";
        /// <summary>
        /// A new folder for each instance. It holds the data directory, the socket, the pid file
        /// and the error log, and Dispose deletes all of it.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "dashcam-mariadb-" + Guid.NewGuid().ToString("N"));
        private readonly Process _server;

        /// <summary>
        /// The mysql client in Sql connects through this Unix socket, not over TCP.
        /// </summary>
        private string Socket => Path.Combine(_dir, "sock");

        public MariaDb()
        {
            // The server runs as the current user, so it does not have to switch users.
            string user = Environment.UserName;
            // Creates the system tables in _dir/data. --no-defaults ignores any option files on
            // the machine, and normal root authentication gives root an ordinary account without a
            // password, which the socket client uses. Run throws if the tool exits non-zero.
            Run("mysql_install_db", $"--no-defaults --datadir={_dir}/data --user={user} --auth-root-authentication-method=normal --skip-test-db", null);
            // Its output is not redirected and goes to error.log. The process is kept so Dispose
            // can stop it.
            _server = Process.Start(new ProcessStartInfo("mysqld",
                $"--no-defaults --datadir={_dir}/data --user={user} --socket={Socket} --bind-address={Host} --port=3306 " +
                $"--skip-name-resolve --pid-file={_dir}/pid --log-error={_dir}/error.log") { UseShellExecute = false });
            try
            {
                var watch = Stopwatch.StartNew();
                // Polls SELECT 1 every 200 ms. An empty database name means no default database,
                // because xinan may not exist yet.
                while (!TrySql("SELECT 1", ""))
                {
                    // Gives up after 30 s, or as soon as mysqld has exited, and includes its error
                    // log in the message.
                    if (watch.Elapsed.TotalSeconds > 30 || _server.HasExited)
                        throw new InvalidOperationException("mysqld did not start: " + File.ReadAllText(Path.Combine(_dir, "error.log")));
                    Thread.Sleep(200);
                }
                Sql(File.ReadAllText(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", "SQLOperateLib", "schema.sql")) +
                    "CREATE OR REPLACE USER 'root'@'127.0.0.1' IDENTIFIED BY '<DB_PASSWORD>'; GRANT ALL ON *.* TO 'root'@'127.0.0.1';", "");
            }
            catch
            {
                // A constructor that throws gives xUnit no object to dispose, so the server and
                // the folder are cleaned up here before rethrowing.
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// With no argument, the compiler fills in the path of this source file at build time.
        /// </summary>
        private static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "") => path;

        /// <summary>
        /// Runs a tool, feeds it input and returns its standard output. A non-zero exit becomes an
        /// InvalidOperationException carrying the tool's stderr.
        /// </summary>
        private static string Run(string file, string args, string input)
        {
            var p = Process.Start(new ProcessStartInfo(file, args)
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true });
            // Null input writes nothing. Closing stdin gives the mysql client end-of-input, so it
            // runs the script and exits.
            p.StandardInput.Write(input ?? "");
            p.StandardInput.Close();
            // Sql runs mysql with -N -B, so the output is rows of tab-separated values with no
            // header line. After Trim, two one-column rows read "1\n0".
            string output = p.StandardOutput.ReadToEnd();
            string error = p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) throw new InvalidOperationException(file + ": " + error);
            return output;
        }

        private bool TrySql(string sql, string db)
        {
            // Only a non-zero exit from Run counts as "not ready". Other exceptions, such as the
            // tool not being found, are passed on.
            try { Sql(sql, db); return true; } catch (InvalidOperationException) { return false; }
        }

        /// <summary>Runs SQL as the local root and answers the rows, tab-separated.</summary>
        public string Sql(string sql, string db = "xinan") => Run("mysql", $"--no-defaults -S {Socket} -u root -N -B {db}", sql).Trim();

        public void Dispose()
        {
            // mysqld is killed outright, with no clean shutdown, since its data is deleted just
            // after.
            if (!_server.HasExited) _server.Kill();
            _server.WaitForExit();
            // Deletes the data, the socket and the logs recursively.
            Directory.Delete(_dir, true);
        }
    }
}
