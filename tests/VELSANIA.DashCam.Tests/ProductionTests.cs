/*
 * Drives the production-management forms end to end on a UI thread. Each test signs in, then
 * builds a solution, device model, line, steps and order through the program's services against
 * the web API. It then opens the hub, clicks through to a step's station and feeds that station
 * camera announcements or operator input. A Windows Forms timer started in the constructor checks
 * the open forms every 100 ms, clicks away message boxes and hands other visible forms to the
 * _onForm hook, which a test arms before the action that opens a dialog. Private members are
 * reached by reflection, Pump spins the message loop until a condition holds, and results are read
 * back through the web API, the local store, MES or MariaDB.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Production;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// 生产管理 behind the sign-in: the hub lists the stand-in's orders and opens each step's station;
    /// the order-mode LAN stations test stand-in cameras (announced as FrmBase's listener announces
    /// them) and hand their results to the web API and MES stand-in. Each test makes its own solution,
    /// device model, line, steps and order; the LAN cameras are a camera stand-in of this class.
    /// </summary>
    [Collection(WebApiStandIn.Collection)]
    public class ProductionTests : IClassFixture<ProductionTests.LanCameras>, IDisposable
    {
        /// <summary>
        /// One factory shared by every test; each service call in this class takes it together with
        /// the signed-in token.
        /// </summary>
        private static readonly IHttpClientFactory Http = WebApiStandIn.HttpClientFactory;
        /// <summary>
        /// A fresh database path per test instance, so the local rows of one test never meet
        /// another's; Dispose deletes the file.
        /// </summary>
        private readonly string _db = Path.Combine(Path.GetTempPath(), "prod-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread whose message loop runs it, which is why
        /// the constructor and Dispose start and stop it through UiThread.Invoke.
        /// </summary>
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// Kept so that Dispose can put back the AppID that the MES test switches to AppID_JWS.
        /// </summary>
        private readonly string _appId = Public.AppID;
        /// <summary>
        /// A one-shot hook. Every tick offers each visible form to it, and once it answers true the
        /// tick replaces it with one that rejects everything. A hook that always answers false
        /// therefore stays armed for the whole test.
        /// </summary>
        private Func<Form, bool> _onForm = f => false;
        /// <summary>
        /// Copied into every solution that NewOrder creates. It stays zero unless a test sets it
        /// before calling NewOrder.
        /// </summary>
        private int _writeSNType;
        /// <summary>
        /// Built by SignIn, or directly by tests that need other configuration keys; it is still
        /// null if a test fails before that, hence the ?. in Dispose.
        /// </summary>
        private ServiceProvider _sp;
        private string _token;

        /// <summary>
        /// Eight hex characters of a new GUID keep names apart on a web API shared by all tests.
        /// For example, Unique("S-") yields "S-" followed by eight hex digits, and the Single
        /// lookups in NewOrder depend on that uniqueness.
        /// </summary>
        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        public ProductionTests()
        {
            // Each tick clears whatever blocks the test: message boxes are dismissed first,
            // AutoClosingMessageBox forms are closed, and only the remaining forms reach the hook.
            _timer.Tick += (s, e) =>
            {
                // ToList snapshots OpenForms, because clicking or closing a form changes that
                // collection during the loop. Forms that need Invoke belong to another thread and
                // are skipped, as are hidden ones.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired && f.Visible).ToList())
                {
                    // The message box form is matched by type name and its first entry in the
                    // private "buttons" array is clicked. Because this test comes first, a message
                    // box never reaches _onForm.
                    if (form.GetType().Name == "MessageBoxForm") F<Button[]>(form, "buttons")[0].PerformClick();
                    else if (form is AutoClosingMessageBox) form.Close();
                    else if (_onForm(form)) _onForm = f => false;
                }
            };
            // Starting the timer on the UI thread makes its ticks run there, during DoEvents
            // inside Pump.
            UiThread.Invoke(_timer.Start);
        }

        public void Dispose()
        {
            // The timer is stopped before the forms are closed, so that no tick acts on a form
            // that is being torn down.
            UiThread.Invoke(_timer.Stop);
            UiThread.CloseAll();
            Public.AppID = _appId;
            // deviceIPlist is a static list, so cameras announced in one test would otherwise
            // still be listed when the next test opens a station.
            GlobalVars.deviceIPlist.Clear();
            _sp?.Dispose();
            // File.Delete does nothing when the file is absent. It runs after the provider is
            // disposed.
            File.Delete(_db);
        }

        /// <summary>Signs in as MainForm does (UserInfo row, GlobalVars) and builds Program's services.</summary>
        private void SignIn()
        {
            // Program's services are built over this test's database file, with page size 20, one
            // scan camera address and lanmeTorIP pointed at the MariaDB host.
            _sp = WebApiStandIn.ProgramServices(_db, new Dictionary<string, string> { ["DefalutPageSize"] = "20", ["AppSettings:ScamIp"] = "127.0.10.1", ["AppSettings:ScamNum"] = "1", ["lanmeTorIP"] = MariaDb.Host });
            // The returned token is passed to every later service call, in the same way the
            // signed-in session carries it.
            _token = WebApiStandIn.StoreSignIn(_sp);
        }

        /// <summary>
        /// Task.Run moves the call off the UI thread's synchronization context, so blocking on it
        /// here cannot deadlock waiting for a continuation on the blocked thread.
        /// GetAwaiter().GetResult() rethrows the call's own exception rather than an
        /// AggregateException.
        /// </summary>
        private static T Run<T>(Func<Task<T>> call) => Task.Run(call).GetAwaiter().GetResult();

        /// <summary>
        /// Polls a condition while keeping the UI alive. DoEvents lets the timer tick and the
        /// forms' handlers and async continuations run, and the 20 ms sleep keeps the loop from
        /// spinning.
        /// </summary>
        private static void Pump(Func<bool> done, string what, int seconds = 30)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                // The time limit is checked before each wait, so a condition that already holds
                // returns at once. One that never holds fails the test with "timed out waiting
                // for" plus its description after the given seconds (30 by default, 60 where
                // camera tests are slow).
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Reads a field of any visibility by walking from the runtime type up through its base
        /// types. Type.GetField with NonPublic does not return a private field declared on a base
        /// class, so a field of FrmBase is found only by this walk.
        /// </summary>
        private static T F<T>(object o, string name)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(o);
            }
            // Reached only when no type in the chain declares the name; the message names the
            // runtime type, not the type that was expected.
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>
        /// Invokes an instance method by name. Unlike F it looks only at the runtime type, so a
        /// private method declared on a base class is not found. Exceptions thrown by the handler
        /// arrive wrapped in TargetInvocationException.
        /// </summary>
        private static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);

        /// <summary>
        /// A line with the given steps and an order on it whose device model (chip) runs a new
        /// solution (fetch, scan type, several units) with the given commands; answers the order id
        /// and the steps by name.
        /// </summary>
        private (int order, Dictionary<string, int> steps) NewOrder(string chip, int fetchType, int scamType, int multipleTest,
            ProductOtherProcessPostModel[] steps, params SolutionCmdPostModel[] cmds)
        {
            // Builds the whole chain the hub needs, in dependency order: solution, then commands,
            // device model, line, steps and order. Each create that answers only a bool is
            // followed by a list lookup on the unique name, which recovers the new id.
            var solutions = _sp.GetService<ISolutionService>();
            var name = Unique("S-");
            Assert.True(Run(() => solutions.CreateSolutionAsync(Http, _token, new SolutionPostModel
            { Name = name, FetchType = fetchType, ScamType = scamType, MultipleTest = multipleTest, WriteSNType = _writeSNType, IsEnabled = true })));
            // Single throws if the name is missing or duplicated, so a failed create surfaces here
            // rather than later.
            int solutionId = Run(() => solutions.GetSolutionsAsync(Http, _token)).Single(s => s.Name == name).Id;
            foreach (var cmd in cmds)
            {
                // The caller's command objects are changed in place. LanCommands and the inline
                // arrays build new objects on each call, so no two orders share one.
                cmd.SolutionId = solutionId;
                Assert.True(Run(() => solutions.CreateSolutionCmdAsync(Http, _token, cmd)));
            }
            // The device-mode create answers the created model itself, so its Id is used directly
            // without a lookup.
            var device = Run(() => _sp.GetService<IDeviceService>().CreateDeviceModeAsync(Http, _token,
                new DeviceModePostModel { Mode = Unique("M-"), Chip = chip, Wifi = "LAN", SolutionId = solutionId, IsEnabled = true }));
            var lines = _sp.GetService<IProductLineService>();
            var lineName = Unique("L-");
            Assert.True(Run(() => lines.CreateProductLineAsync(Http, _token, new ProductLinePostModel { LineName = lineName, DeviceModeId = device.Id, IsEnabled = true })));
            int lineId = Run(() => lines.GetProductLineListAsync(Http, _token)).Single(l => l.LineName == lineName).LineId;
            var processes = _sp.GetService<IProductProcessService>();
            foreach (var step in steps)
            {
                // Each step is tied to the new line, in place, just like the commands above.
                step.ProductLineId = lineId;
                Assert.True(Run(() => processes.CreateProductOtherProcessAsync(Http, _token, step)));
            }
            var orders = _sp.GetService<IOrderService>();
            var orderNo = Unique("PO-");
            // Each order has a quantity of 10 and is bound to the new device model and line; the
            // order number is unique so that it can be found again below.
            Assert.True(Run(() => orders.CreateOrderAsync(Http, _token, new OrderPostModel
            { OrderNo = orderNo, DeviceModeId = device.Id, Quantity = 10, ProductLineId = lineId, DeliveryDate = "2026-03-01", CustomerName = "测试客户" })));
            int orderId = Run(() => orders.GetOrderListAsync(Http, _token)).Single(o => o.OrderNo == orderNo).Id;
            // The steps come back keyed by name. ToDictionary throws on a repeated name, so the
            // steps given to one call need distinct names.
            return (orderId, Run(() => processes.GetProductProcessListAsync(Http, _token, lineId)).ToDictionary(p => p.ProcessName, p => p.ProcessId));
        }

        /// <summary>
        /// OrderSort takes the ProcessType value, so the steps sort by their type. Param1 is left
        /// null unless given; several auto-test steps pass "1".
        /// </summary>
        private static ProductOtherProcessPostModel Step(string name, ProcessType type, string param1 = null) =>
            new ProductOtherProcessPostModel { ProcessName = name, ProcessType = (int)type, Param1 = param1, OrderSort = (int)type };

        /// <summary>The LAN device's ID query (a test item too) and its firmware held to an exact value.</summary>
        private static SolutionCmdPostModel[] LanCommands() => new[]
        {
            new SolutionCmdPostModel { CmdName = "设备ID", TestMode = "http", TestMethod = 1, CmdAttr = 1, OrderSort = 1,
                SendCmd = "/cgi-bin/Config.cgi?action=get&property=Camera.menu.UUID", ReturnKey = "Camera.Menu.DeviceUUID" },
            new SolutionCmdPostModel { CmdName = "固件版本", TestMode = "http", TestMethod = 1, CmdAttr = 2, OrderSort = 2,
                SendCmd = "/cgi-bin/Config.cgi?action=get&property=Camera.menu.FWversion", ReturnKey = "Camera.Menu.FWversion", ReturnValue = "LAN_V1.0.0" },
        };

        /// <summary>
        /// Searches only the second level of the tree, where the tests expect orders to sit under
        /// their group node; this is why the tests read Parent.Text to see the group. Every such
        /// node's Tag is cast to OrderModel, and the method answers null while the order is absent.
        /// </summary>
        private static TreeNode OrderNode(Form hub, int orderId) =>
            F<TreeView>(hub, "treeLeft").Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).FirstOrDefault(n => ((OrderModel)n.Tag).Id == orderId);

        /// <summary>Selects the order in the hub and clicks its step's 测试 button; answers the form it opened.</summary>
        private static Form OpenStep(Form hub, int orderId, int processId)
        {
            // The tree fills asynchronously after the hub shows, so the test waits for the node
            // before selecting it. Selecting the node is what loads the grid of steps.
            Pump(() => OrderNode(hub, orderId) != null, "the order in the tree");
            F<TreeView>(hub, "treeLeft").SelectedNode = OrderNode(hub, orderId);
            var grid = F<DataGridView>(hub, "dtGridView");
            // Grid rows are bound to ProductProcessModel, and the step is matched on ProcessId
            // rather than on its row position.
            Pump(() => grid.Rows.Cast<DataGridViewRow>().Any(r => ((ProductProcessModel)r.DataBoundItem).ProcessId == processId), "the step in the grid");
            var row = grid.Rows.Cast<DataGridViewRow>().First(r => ((ProductProcessModel)r.DataBoundItem).ProcessId == processId);
            // The forms open before the click are remembered, so the station is recognised as the
            // first form not in that list.
            var before = Application.OpenForms.Cast<Form>().ToList();
            // The handler is called directly with the btnTest column and the step's row index, the
            // same arguments a click on that button cell produces.
            Call(hub, "dtGridView_CellContentClick", grid, new DataGridViewCellEventArgs(grid.Columns["btnTest"].Index, row.Index));
            Form opened = null;
            // The assignment inside the condition captures the new form as soon as it appears, and
            // the method hands that form back.
            Pump(() => (opened = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f))) != null, "the station");
            return opened;
        }

        private Form OpenHub()
        {
            // The hub is built through its static factory with Program's provider and null as the
            // second argument, then shown modelessly, so that Pump keeps it responsive.
            var hub = FrmProductionMain.CreateInstrance(_sp, null);
            hub.Text = "生产管理";
            hub.Show();
            return hub;
        }

        [Fact]
        public void Hub_lists_the_orders_opens_each_steps_station_and_finishes_an_order()
        {
            // UiThread.Run executes the body on the UI thread, where the forms are created and the
            // timer ticks.
            UiThread.Run(() =>
            {
                SignIn();
                var steps = new[]
                {
                    Step("自动测试", ProcessType.AutoTest, "1"), Step("机器录入", ProcessType.JoinProduct), Step("Wifi测试", ProcessType.Wifi),
                    Step("电压电流", ProcessType.Voltage), Step("产品称重", ProcessType.Weigh)
                };
                // Two LAN orders that differ only in MultipleTest: 0 here opens the single-unit
                // stations and 1 below opens ProductThreeTestForm.
                var lan = NewOrder("MS8336", 1, (int)ScamType.BySocket, 0, steps, LanCommands());
                var lanThree = NewOrder("MS8336", 1, (int)ScamType.BySocket, 1, steps, LanCommands());
                // Each tuple holds a chip, a MultipleTest value and the station type expected for
                // that pair. These orders have one auto-test step and no commands.
                var wifiOrders = new[] { ("NT96670", 0, typeof(ProductTestBySignWif)), ("FH8852", 1, typeof(ProductThreeWifiAPTestForm)),
                    ("NT96670", 1, typeof(ProductNTKThreeWifiAPTestForm)), ("QZ-V536", 1, typeof(ProductThreeWifiAP_ByQZForm)) }
                    .Select(w => (NewOrder(w.Item1, 2, (int)ScamType.ByScamWifiAndConnect, w.Item2, new[] { Step("自动测试", ProcessType.AutoTest) }), w.Item3)).ToList();
                var hub = OpenHub();
                // Waits for the order with id 1, which shows that the tree has loaded before any
                // step is opened.
                Pump(() => OrderNode(hub, 1) != null, "the seed order");

                // Which form each step of the MultipleTest 0 LAN order must open, by step name.
                var expected = new Dictionary<string, Type>
                {
                    ["自动测试"] = typeof(ProductTestForm), ["机器录入"] = typeof(ProducScanForm), ["Wifi测试"] = typeof(WifiScan.scanwifiForm),
                    ["电压电流"] = typeof(FrmProductionVoltage), ["产品称重"] = typeof(ProudctionMesForm)
                };
                foreach (var step in expected)
                {
                    var station = OpenStep(hub, lan.order, lan.steps[step.Key]);
                    Assert.IsType(step.Value, station);
                    // Each station is closed before the next click, so that OpenStep's new-form
                    // check sees only the next station.
                    station.Close();
                }
                var three = OpenStep(hub, lanThree.order, lanThree.steps["自动测试"]);
                Assert.IsType<ProductThreeTestForm>(three);
                three.Close();
                // The statistics open for the order selected last, lanThree, so the grid must end
                // with one row for each of its five steps.
                Call(hub, "btnStatistics_Click", null, EventArgs.Empty);
                var statistics = F<DataGridView>(Application.OpenForms.OfType<ProductionForm>().Single(), "dtGridView");
                Pump(() => statistics.Rows.Count == steps.Length, "the order's steps in 工序统计");
                foreach (var (wifi, type) in wifiOrders)
                {
                    var station = OpenStep(hub, wifi.order, wifi.steps["自动测试"]);
                    Assert.IsType(type, station);
                    station.Close();
                }

                // Finishing acts on the order selected last, the final Wi-Fi order. It must then
                // sit under 已完成订单 in the tree and appear in the web API's finished list.
                Call(hub, "btnFinish_Click", null, EventArgs.Empty);
                Pump(() => OrderNode(hub, wifiOrders.Last().Item1.order)?.Parent.Text == "已完成订单", "the order under 已完成订单");
                Assert.Contains(Run(() => _sp.GetService<IOrderService>().GetFinishOrderListAsync(Http, _token)), o => o.Id == wifiOrders.Last().Item1.order);
            });
        }

        [Fact]
        public void Lan_station_tests_two_cameras_and_both_results_reach_the_web_api_and_the_report()
        {
            UiThread.Run(() =>
            {
                SignIn();
                // Camera A reports the firmware that the firmware command requires, LAN_V1.0.0,
                // and B reports LAN_V0.9.0. A should therefore pass and B should fail.
                LanCameras.Set("PT_LAN_A", "{\"firmware\":\"LAN_V1.0.0\"}");
                LanCameras.Set("PT_LAN_B", "{\"firmware\":\"LAN_V0.9.0\"}");
                var order = NewOrder("MS8336", 1, (int)ScamType.BySocket, 0, new[] { Step("自动测试", ProcessType.AutoTest, "1") }, LanCommands());
                var station = (ProductTestForm)OpenStep(OpenHub(), order.order, order.steps["自动测试"]);
                // The station is ready once VLC has initialised and the command list has loaded;
                // the announcements are sent only after both.
                Pump(() => F<bool>(station, "vlcInited") && F<List<SolutionCmdModel>>(station, "Cmdlist") != null, "the station ready");

                foreach (var ip in new[] { LanCameras.A, LanCameras.B })
                {
                    // FrmBase's listener hands every announcement to the open IMessageReceiver forms.
                    ((IMessageReceiver)station).ReceiveIPMessage(ip);
                }
                var grid = F<DataGridView>(station, "ipGridView");
                // Testing runs in the background, so the test waits up to 60 s for two rows that
                // each have a non-negative autotested value.
                Pump(() => grid.Rows.Count == 2 && grid.Rows.Cast<DataGridViewRow>().All(r => Convert.ToInt32(r.Cells["autotested"].Value) >= 0), "both cameras tested", 60);

                // Submitting uploads asynchronously, so the web API is polled until both results
                // have arrived.
                Call(station, "btnSubmit_Click", null, EventArgs.Empty);
                var tests = _sp.GetService<ITestResultService>();
                var request = new TestProductRequestModel { OrderId = order.order, ProcessId = order.steps["自动测试"], Product = "$$", PageSize = 10, Token = _token };
                Pump(() => Run(() => tests.GetOrderProductListAsync(Http, _token, request)).Data.Count() == 2, "both results on the web API");
                var results = Run(() => tests.GetOrderProductListAsync(Http, _token, request)).Data;
                // Products are keyed by the UUID the camera reports, which Uuid reads from the
                // camera's state.
                Assert.True(results.Single(r => r.ProductId == LanCameras.Uuid("PT_LAN_A")).IsPass);
                Assert.False(results.Single(r => r.ProductId == LanCameras.Uuid("PT_LAN_B")).IsPass);

                // The order's report counts one pass and one failure, matching A and B.
                var report = Run(() => tests.GetTestResultPagedAsync(Http, new TestRequestModel { OrderId = order.order, ProcessName = "$$", PageSize = 10, Token = _token })).Data.Single();
                Assert.Equal(1, report.PassQty);
                Assert.Equal(1, report.NotPassQty);
                // After submission the station removes the order's local rows, which the test
                // waits for.
                Pump(() => _sp.GetService<ILocalTestResultService>().GetLocalTestResultList(t => t.OrderId == order.order).Count == 0, "the local rows removed");
            });
        }

        [Fact]
        public void Lan_station_fails_the_auto_test_of_a_camera_that_gives_no_answer_to_a_command()
        {
            UiThread.Run(() =>
            {
                SignIn();
                // The camera serves nothing on port 1: the third item's request fails and AutoTestCMD throws,
                // and so do the fourth item's averaged readings (AutoTestAverageCMD).
                var order = NewOrder("MS8336", 1, (int)ScamType.BySocket, 0, new[] { Step("自动测试", ProcessType.AutoTest, "1") }, LanCommands().Append(new SolutionCmdPostModel
                { CmdName = "无应答", TestMode = "http", TestMethod = 1, CmdAttr = 2, OrderSort = 3, SendCmd = ":1/cgi-bin/Config.cgi?action=get&property=Camera.menu.FWversion", ReturnKey = "Camera.Menu.FWversion" }).Append(new SolutionCmdPostModel
                { CmdName = "无应答读数", TestMode = "http", TestMethod = 1, CmdAttr = (int)CmdAttr.Average, OrderSort = 4, SendCmd = ":1/cgi-bin/Config.cgi?action=get&property=Camera.menu.FWversion", ReturnKey = "Camera.Menu.FWversion" }).ToArray());
                // The order has four commands: the two LAN commands and the two that get no
                // answer.
                var station = OpenLanStation(OpenHub(), order);
                ((IMessageReceiver)station).ReceiveIPMessage(LanCameras.J);
                var grid = F<DataGridView>(station, "ipGridView");
                Pump(() => grid.Rows.Count == 1 && Convert.ToInt32(grid.Rows[0].Cells["autotested"].Value) >= 0, "the camera tested", 60);
                // A value of 0 means the automatic half failed: the commands that get no answer
                // fail the camera even though its firmware matches.
                Assert.Equal(0, Convert.ToInt32(grid.Rows[0].Cells["autotested"].Value));
            });
        }

        [Fact]
        public void Three_device_station_reports_each_unit_to_mes()
        {
            UiThread.Run(() =>
            {
                SignIn();
                // Switching to the JWS app id makes the three-unit station ask for each unit's SN
                // and report to MES; Dispose restores the old id.
                Public.AppID = Public.AppID_JWS;
                // ResCode FT-01 is written to the config.ini beside the binaries; the MES checks
                // below expect this resource code in each unit's record.
                GlobalVars.WriteIniValue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"), "UserSettings", "ResCode", "FT-01");
                LanCameras.Set("PT_LAN_C", "{\"firmware\":\"LAN_V1.0.0\"}");
                LanCameras.Set("PT_LAN_D", "{\"firmware\":\"LAN_V0.9.0\"}");
                var order = NewOrder("MS8336", 1, (int)ScamType.BySocket, 1, new[] { Step("自动测试", ProcessType.AutoTest, "1") }, LanCommands());
                var station = (ProductThreeTestForm)OpenStep(OpenHub(), order.order, order.steps["自动测试"]);
                // The three-unit station is ready once EntertestUI is set and its command list has
                // loaded.
                Pump(() => GlobalVars.EntertestUI && F<List<SolutionCmdModel>>(station, "Cmdlist") != null, "the station ready");

                string good = Unique("SN-"), bad = Unique("SN-");
                foreach (var (ip, sn) in new[] { (LanCameras.C, good), (LanCameras.D, bad) })
                {
                    // The operator scans the unit's SN into the dialog the slot opens.
                    bool scanned = false;
                    // The hook types this unit's SN into the ScanMESSN dialog and confirms it.
                    // Returning true disarms it, so each unit gets a hook of its own.
                    _onForm = f =>
                    {
                        if (!(f is ScanMESSN)) return false;
                        F<TextBox>(f, "txtSN").Text = sn;
                        F<Button>(f, "btnOK").PerformClick();
                        // The assignment sets the flag and also yields true, which disarms the
                        // hook.
                        return scanned = true;
                    };
                    ((IMessageReceiver)station).ReceiveIPMessage(ip);
                    // Waiting for each dialog before the next announcement makes C take the good
                    // SN and D the bad one.
                    Pump(() => scanned, "the SN dialog");
                }
                var mes = new MESService();
                // Routing to PACK-01 succeeds only for a unit recorded as passing FT-01, so
                // success proves the good unit's result reached MES.
                Pump(() => Run(() => mes.CheckRoutePassedAsync(good, "PACK-01")).Success, "the passing unit recorded OK at FT-01", 60);
                // For the failing unit the route check's error message names FT-01, which shows
                // that a record was still written for it.
                Pump(() => Run(() => mes.CheckRoutePassedAsync(bad, "PACK-01")).ErrorMessage.Contains("FT-01"), "the failing unit recorded", 60);
                // Both slot addresses become empty strings once their units have finished.
                Pump(() => F<string>(station, "testip1") == "" && F<string>(station, "testip2") == "", "both slots free", 60);
                Assert.False(Run(() => mes.CheckRoutePassedAsync(bad, "PACK-01")).Success);
            });
        }

        [Fact]
        public void Three_device_station_tests_each_unit_in_readable_grids_and_submits_its_verdict()
        {
            UiThread.Run(() =>
            {
                SignIn();
                LanCameras.Set("PT_LAN_C", "{\"firmware\":\"LAN_V1.0.0\"}");
                LanCameras.Set("PT_LAN_D", "{\"firmware\":\"LAN_V0.9.0\"}");
                var order = NewOrder("MS8336", 1, (int)ScamType.BySocket, 1, new[] { Step("自动测试", ProcessType.AutoTest, "1") }, LanCommands());
                var station = (ProductThreeTestForm)OpenStep(OpenHub(), order.order, order.steps["自动测试"]);
                Pump(() => GlobalVars.EntertestUI && F<List<SolutionCmdModel>>(station, "Cmdlist") != null, "the station ready");
                // Each of the three unit grids must be taller than 100 pixels, so that its rows
                // stay readable.
                Assert.All(new[] { "dtGridView1", "dtGridView2", "dtGridView3" }, g => Assert.True(F<DataGridView>(station, g).Height > 100, g + " too low"));

                // Outside JWS no SN is scanned: the units come one after the other, each with an empty barcode.
                var tips = new HashSet<string>();
                // The hook records every TipMessage text. The trailing "&& false" always answers
                // false, so the hook stays armed for both verdicts.
                _onForm = f => f is TipMessage && tips.Add(F<Label>(f, "labdesc").Text) && false;
                var tests = _sp.GetService<ITestResultService>();
                var request = new TestProductRequestModel { OrderId = order.order, ProcessId = order.steps["自动测试"], Product = "$$", PageSize = 10, Token = _token };
                // One unit at a time: after C the web API holds one result, and after D it holds
                // two.
                foreach (var (ip, n) in new[] { (LanCameras.C, 1), (LanCameras.D, 2) })
                {
                    ((IMessageReceiver)station).ReceiveIPMessage(ip);
                    Pump(() => Run(() => tests.GetOrderProductListAsync(Http, _token, request)).Data.Count() == n, "the unit's result on the web API", 60);
                }
                var results = Run(() => tests.GetOrderProductListAsync(Http, _token, request)).Data;
                Assert.True(results.Single(r => r.ProductId == LanCameras.Uuid("PT_LAN_C")).IsPass);
                Assert.False(results.Single(r => r.ProductId == LanCameras.Uuid("PT_LAN_D")).IsPass);
                // Each unit's verdict tip ends with the pass text or the fail text; one of each is
                // expected.
                Pump(() => tips.Any(t => t.EndsWith("机器测试通过!")) && tips.Any(t => t.EndsWith("机器测试失败!")), "each unit's verdict from its grid rows");
            });
        }

        [Fact]
        public void Three_device_station_fails_the_auto_test_of_a_unit_that_gives_no_answer_to_a_command()
        {
            UiThread.Run(() =>
            {
                SignIn();
                // Nothing listens on port 1: the averaged item's request fails and AutoTestAverageCMD throws.
                var order = NewOrder("MS8336", 1, (int)ScamType.BySocket, 1, new[] { Step("自动测试", ProcessType.AutoTest, "1") }, LanCommands().Append(new SolutionCmdPostModel
                { CmdName = "无应答", TestMode = "http", TestMethod = 1, CmdAttr = (int)CmdAttr.Average, OrderSort = 3, SendCmd = ":1/cgi-bin/Config.cgi?action=get&property=Camera.menu.FWversion", ReturnKey = "Camera.Menu.FWversion" }).ToArray());
                var station = (ProductThreeTestForm)OpenStep(OpenHub(), order.order, order.steps["自动测试"]);
                Pump(() => GlobalVars.EntertestUI && F<List<SolutionCmdModel>>(station, "Cmdlist") != null, "the station ready");
                ((IMessageReceiver)station).ReceiveIPMessage(LanCameras.K);
                // A scope of its own: the station is using the program's context meanwhile.
                int? AutoTested() { using (var scope = _sp.CreateScope()) return scope.ServiceProvider.GetService<ILocalTestResultService>().GetLocalDeviceResultList(t => t.OrderId == order.order).SingleOrDefault()?.AutoTested; }
                // A null AutoTested compares as false, so the test waits until the row exists and
                // holds a value.
                Pump(() => AutoTested() >= 0, "the unit tested", 60);
                Assert.Equal(0, AutoTested());
            });
        }

        [Fact]
        public void Scan_station_lists_an_announced_camera_and_binds_the_scanned_barcode_to_the_order()
        {
            UiThread.Run(() =>
            {
                SignIn();
                var order = NewOrder("MS8336", 1, (int)ScamType.BySocket, 0, new[] { Step("机器录入", ProcessType.JoinProduct) }, LanCommands());
                var station = OpenStep(OpenHub(), order.order, order.steps["机器录入"]);
                var grid = F<DataGridView>(station, "ipGridView");
                // A bound DataSource marks the scan as started, and announcements are sent only
                // after that.
                Pump(() => grid.DataSource != null, "the scan started");
                ((IMessageReceiver)station).ReceiveIPMessage(LanCameras.E);
                Pump(() => grid.Rows.Count == 1, "the camera listed");

                var barcode = Unique("BC-");
                // The hook fills the ProductNewForm with a unique barcode and saves it.
                _onForm = f =>
                {
                    if (!(f is ProductNewForm)) return false;
                    F<TextBox>(f, "txtBarCode").Text = barcode;
                    F<Button>(f, "btnSave").PerformClick();
                    return true;
                };
                // The current cell is set to the button cell before the handler is called, in the
                // state a real click leaves.
                grid.CurrentCell = grid.Rows[0].Cells["btnInput"];
                Call(station, "ipGridView_CellContentClick", grid, new DataGridViewCellEventArgs(grid.Columns["btnInput"].Index, 0));
                Pump(() => Convert.ToString(grid.Rows[0].Cells["DeviceBarNo"].Value) == barcode, "the barcode on the camera's row");
                // Looking the product up by barcode proves the barcode was bound to camera E's
                // UUID and to this order.
                var product = Run(() => _sp.GetService<IProductService>().GetProductBrCodeAsync(Http, _token, barcode));
                Assert.Equal(LanCameras.Uuid("PT_LAN_E"), product.ProductId);
                Assert.Equal(order.order, product.OrderId);
            });
        }

        [Fact]
        public void Step_records_take_a_failed_unit_and_a_voltage_entry_by_barcode()
        {
            UiThread.Run(() =>
            {
                SignIn();
                // This order has weighing and voltage steps and no commands.
                var order = NewOrder("MS8336", 1, (int)ScamType.BySocket, 0, new[] { Step("产品称重", ProcessType.Weigh), Step("电压电流", ProcessType.Voltage) });
                string barcode = Unique("BC-"), productId = Unique("ID-");
                // The product is created directly, so that both record forms can find it by its
                // barcode.
                Assert.True(Run(() => _sp.GetService<IProductService>().CreateProductAsync(Http, _token, new ProductPostModel { OrderId = order.order, BarCode = barcode, ProductId = productId })));
                var hub = OpenHub();

                var records = OpenStep(hub, order.order, order.steps["产品称重"]);
                _onForm = f =>
                {
                    if (!(f is ProudctionMesNewForm)) return false;
                    F<TextBox>(f, "txtBarCode").Text = barcode;
                    F<Button>(f, "btnSave").PerformClick();
                    return true;
                };
                // btnNotPass opens ProudctionMesNewForm, where the armed hook enters the barcode
                // and saves it.
                Call(records, "btnNotPass_Click", null, EventArgs.Empty);
                var grid = F<DataGridView>(records, "dtGridView");
                // The new record row shows the barcode in Column1 and 否 in Column2.
                Pump(() => grid.Rows.Cast<DataGridViewRow>().Any(r => Convert.ToString(r.Cells["Column1"].Value) == barcode && Convert.ToString(r.Cells["Column2"].FormattedValue) == "否"), "the failed unit in the records");

                var voltage = OpenStep(hub, order.order, order.steps["电压电流"]);
                _onForm = f =>
                {
                    if (!(f is ProudctionVoltageForm)) return false;
                    F<TextBox>(f, "txtBarCode").Text = barcode;
                    // The entry should appear with 12.1 in Column5 and 是 in Column2.
                    F<NumericUpDown>(f, "numVoltage").Value = 12.1m;
                    F<NumericUpDown>(f, "numCurrent").Value = 0.35m;
                    F<Button>(f, "btnPass").PerformClick();
                    return true;
                };
                Call(voltage, "btnPass_Click", null, EventArgs.Empty);
                grid = F<DataGridView>(voltage, "dtGridView");
                Pump(() => grid.Rows.Cast<DataGridViewRow>().Any(r => Convert.ToString(r.Cells["Column5"].FormattedValue) == "12.1" && Convert.ToString(r.Cells["Column2"].FormattedValue) == "是"), "the voltage entry in the records");
            });
        }

        [Fact]
        public void Lan_station_opened_from_FrmBase_gets_a_udp_device_s_keys_and_fails_a_missing_one()
        {
            UiThread.Run(() =>
            {
                int port;
                // Binding to port 0 gets a free port from the system. The client is released at
                // once, so that FrmBase's listener can bind the same port.
                using (var free = new System.Net.Sockets.UdpClient(0)) port = ((System.Net.IPEndPoint)free.Client.LocalEndPoint).Port;
                _sp = WebApiStandIn.ProgramServices(_db, new Dictionary<string, string> { ["DefalutPageSize"] = "20", ["SocketType"] = "UDP", ["SocketPort"] = port.ToString() });
                _token = WebApiStandIn.StoreSignIn(_sp);
                // The order uses fetch type 2 and two commands: the device ID, which expects
                // result 0, and a key item that listens for msg_id 32.
                var order = NewOrder("MS8336", 2, (int)ScamType.BySocket, 0, new[] { Step("自动测试", ProcessType.AutoTest, "1") },
                    new SolutionCmdPostModel { CmdName = "设备ID", TestMode = "http", TestMethod = 1, CmdAttr = 1, OrderSort = 1, SendCmd = "/app/producttest", ReturnKey = "result", ReturnValue = "0" },
                    new SolutionCmdPostModel { CmdName = "按键测试", TestMode = "http", TestMethod = 2, CmdAttr = (int)CmdAttr.SocketlistenKeyDown, OrderSort = 2,
                        ListenKey = "msg_id", ListenValue = "32", ReturnKey = "info", ReturnValue = "", SendCmd = "2", ImgSrc = "", Param1 = "", Param2 = "按键测试" });
                var main = new FrmBase(_sp);
                bool painted = false;
                var production = F<Button>(main, "btnProductMgr");
                // The Paint handler shows that FrmBase has rendered before its button is clicked.
                production.Paint += (s, e) => painted = true;
                main.Show();
                Pump(() => painted, "FrmBase painted");
                // The production button opens the hub, which is found below among the open forms.
                production.PerformClick();
                var station = (ProductTestForm)OpenStep(Application.OpenForms.OfType<FrmProductionMain>().Single(), order.order, order.steps["自动测试"]);
                Pump(() => F<bool>(station, "vlcInited") && F<List<SolutionCmdModel>>(station, "Cmdlist") != null, "the station ready");

                var tests = _sp.GetService<ITestResultService>();
                var request = new TestProductRequestModel { OrderId = order.order, ProcessId = order.steps["自动测试"], Product = "$$", PageSize = 10, Token = _token };
                foreach (var (ssid, keys, pass) in new[] { ("PT_LAN_F", "K1 K2", true), ("PT_LAN_G", "K1", false) })
                {
                    // The device presses its keys once the key item waits for them; the operator fails one key too few.
                    bool pressed = false;
                    // On the first ProducKeyON the hook makes the device press its keys. When the
                    // unit should fail, a later tick clicks btn2 once it is enabled. The hook
                    // answers false, so it stays armed for both.
                    _onForm = f =>
                    {
                        if (f is ProducKeyON && !pressed) LanCameras.Post(ssid, "keys?k=" + Uri.EscapeDataString(keys));
                        else if (f is ProducKeyON && !pass && F<Button>(f, "btn2").Enabled) F<Button>(f, "btn2").PerformClick();
                        // The flag is set after the first ProducKeyON, so the keys are posted only
                        // once for each camera.
                        pressed |= f is ProducKeyON;
                        return false;
                    };
                    // The camera announces itself over UDP to the port that FrmBase listens on.
                    LanCameras.Post(ssid, "announce?udp=true&to=127.0.0.1:" + port);
                    var uuid = LanCameras.Uuid(ssid);
                    TestResultModelv2 result = null;
                    // The result is captured by the condition itself and is then checked against
                    // the expected verdict.
                    Pump(() => (result = Run(() => tests.GetOrderProductListAsync(Http, _token, request)).Data.FirstOrDefault(r => r.ProductId == uuid)) != null, ssid + "'s result on the web API", 60);
                    Assert.Equal(pass, result.IsPass);
                }
            });
        }

        [Fact]
        public void Wifi_step_takes_a_camera_through_the_preview_and_a_manual_item_and_submits_the_verdict()
        {
            UiThread.Run(() =>
            {
                SignIn();
                // Two cameras close by (100% meets the station's -50 dBm), the second one tested, and the
                // factory's internet Wi-Fi (appsettings.json).
                var air = Path.Combine(Path.GetTempPath(), Unique("sw-") + ".json");
                // Two cameras with full signal and one network with a password are listed; the
                // second camera is served at 127.0.10.21.
                File.WriteAllText(air, "{\"adapters\":[{\"name\":\"wlan0\"}],\"networks\":[{\"ssid\":\"LAN_SW1\",\"signal\":100},{\"ssid\":\"LAN_SW2\",\"signal\":100,"
                    + "\"password\":\"12345678\",\"address\":\"127.0.10.21\",\"family\":\"LAN\"},{\"ssid\":\"factory-net\",\"signal\":90,\"password\":\"factory-pass\"}]}");
                // The current DASHCAM_WIFI_FILE value is kept, so that it can be set back once the
                // CameraStandIn over this file is disposed.
                string lanAir = Environment.GetEnvironmentVariable("DASHCAM_WIFI_FILE");
                using (new CameraStandIn(air))
                {
                    // The Cmd local function fills every field that is not given with an empty
                    // string.
                    SolutionCmdPostModel Cmd(int sort, string name, string mode, int method, int attr, string send, string key = "", string value = "") => new SolutionCmdPostModel
                    { OrderSort = sort, CmdName = name, TestMode = mode, TestMethod = method, CmdAttr = attr, SendCmd = send, ReturnKey = key, ReturnValue = value, ListenKey = "", ListenValue = "", ImgSrc = "", Param1 = "", Param2 = "" };
                    var order = NewOrder("NT96670", 1, (int)ScamType.ByScamWifiAndConnect, 0, new[] { Step("自动测试", ProcessType.AutoTest) },
                        Cmd(1, "固件版本", "http", 1, 2, "http://127.0.10.21/cgi-bin/Config.cgi?action=get&property=Camera.menu.FWversion", "Camera.Menu.FWversion", "LAN_V1.0.0"),
                        Cmd(2, "实时视频", "rtsp", 2, 2, "rtsp://127.0.10.21:554/live"),
                        Cmd(3, "指示灯", "http", 2, (int)CmdAttr.ActiveAndManualCheck, "http://127.0.10.21/cgi-bin/Config.cgi?action=set&property=LED&value=on"));
                    var station = OpenStep(OpenHub(), order.order, order.steps["自动测试"]);
                    var grid = F<DataGridView>(station, "ipGridView");
                    // The station must list exactly two rows, with LAN_SW2 in the second.
                    Pump(() => grid.Rows.Count == 2 && (string)grid.Rows[1].Cells["DeviceID"].Value == "LAN_SW2", "the cameras listed");

                    // A click on the second's 去连接: join, the automatic item, then the preview; the operator passes
                    // the video, then the lamp with the live video on again.
                    int column = grid.Columns["deviceConect"].Index;
                    grid.CurrentCell = grid.Rows[1].Cells[column];
                    // A mouse click selects the row, then a content click on the 去连接 cell starts
                    // the connection, matching the order of a real click.
                    Call(station, "ipGridView_CellMouseClick", grid, new DataGridViewCellMouseEventArgs(column, 1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                    Call(station, "ipGridView_CellContentClick", grid, new DataGridViewCellEventArgs(column, 1));
                    // The wait lasts until the VLC player exists and reports that it is playing.
                    Pump(() => F<LibVLCSharp.Shared.MediaPlayer>(station, "mp")?.IsPlaying == true, "the preview");
                    _onForm = f =>
                    {
                        // The hook passes the manual lamp item only while the preview plays again;
                        // until then it answers false and stays armed.
                        if (!(f is ProductManualTest) || F<LibVLCSharp.Shared.MediaPlayer>(station, "mp")?.IsPlaying != true) return false;
                        F<Button>(f, "btn1").PerformClick();
                        return true;
                    };
                    // Passing the video item here lets the station move on to the lamp item.
                    F<Button>(station, "btnrtspOK").PerformClick();

                    // The upload empties the station's list (所有提交成功!).
                    Pump(() => grid.Rows.Count == 0, "the upload", 60);
                    var request = new TestProductRequestModel { OrderId = order.order, ProcessId = order.steps["自动测试"], Product = "$$", PageSize = 10, Token = _token };
                    // For this camera the web API holds the SSID as the product id.
                    Assert.True(Run(() => _sp.GetService<ITestResultService>().GetOrderProductListAsync(Http, _token, request)).Data.Single(r => r.ProductId == "LAN_SW2").IsPass);
                }
                Environment.SetEnvironmentVariable("DASHCAM_WIFI_FILE", lanAir);
            });
        }

        /// <summary>Clicks a button as the operator does: only one that shows inside its panel.</summary>
        private static void Click(Form form, string name)
        {
            // The button is clicked only if it is visible and fully inside its parent's client
            // area; one that is hidden or clipped by the layout fails the test.
            var button = F<Button>(form, name);
            Assert.True(button.Visible && button.Parent.ClientRectangle.Contains(button.Bounds), name + " shows");
            button.PerformClick();
        }

        [Fact]
        public void Hub_buttons_show_finish_and_unfinish_an_order_and_open_its_step_records()
        {
            UiThread.Run(() =>
            {
                SignIn();
                var order = NewOrder("MS8336", 1, (int)ScamType.BySocket, 0, new[] { Step("产品称重", ProcessType.Weigh) });
                var hub = OpenHub();
                // The same button toggles: it reads 完成订单 for an open order and 取消完成 for a finished
                // one, and the order moves to the matching group each time.
                foreach (var (caption, under) in new[] { ("完成订单", "已完成订单"), ("取消完成", "未完成订单") })
                {
                    Pump(() => OrderNode(hub, order.order) != null, "the order in the tree");
                    F<TreeView>(hub, "treeLeft").SelectedNode = OrderNode(hub, order.order);
                    // The caption follows the selected order, so the test waits for the expected
                    // caption before each click.
                    Pump(() => F<Button>(hub, "btnFinish").Text == caption, caption);
                    Click(hub, "btnFinish");
                    Pump(() => OrderNode(hub, order.order)?.Parent.Text == under, "the order under " + under);
                }
                F<TreeView>(hub, "treeLeft").SelectedNode = OrderNode(hub, order.order);
                Click(hub, "btnStatistics");
                var statistics = F<DataGridView>(Application.OpenForms.OfType<ProductionForm>().Single(), "dtGridView");
                // Row 0 of the statistics shows the weighing step's id.
                Pump(() => Convert.ToString(statistics.Rows[0].Cells["Id"].Value) == order.steps["产品称重"].ToString(), "the order's step in 工序统计");
                ProudctionMesForm records = null;
                // The hook keeps the records form and closes it. Its label can still be read
                // afterwards because the field holds the form object.
                _onForm = f =>
                {
                    if (!(f is ProudctionMesForm)) return false;
                    records = (ProudctionMesForm)f;
                    f.Close();
                    return true;
                };
                statistics.CurrentCell = statistics.Rows[0].Cells["btnEdit"];
                // FindForm yields the ProductionForm that owns the grid, which is where the
                // handler is declared.
                Call(statistics.FindForm(), "dtGridView_CellContentClick", statistics, new DataGridViewCellEventArgs(statistics.Columns["btnEdit"].Index, 0));
                // The records form opened from statistics carries the step id in lblSolutionId.
                Assert.Equal(order.steps["产品称重"].ToString(), F<Label>(records, "lblSolutionId").Text);
            });
        }

        /// <summary>Enters the camera into the order (as 机器录入 does), where the station finds it.</summary>
        private string Register(int order, string ssid)
        {
            // The product id is the camera's UUID with a unique barcode, so the station can match
            // the announced camera to this product.
            string id = LanCameras.Uuid(ssid);
            Assert.True(Run(() => _sp.GetService<IProductService>().CreateProductAsync(Http, _token, new ProductPostModel { OrderId = order, BarCode = Unique("BC-"), ProductId = id })));
            return id;
        }

        /// <summary>The camera's row in the local store as it is on disk.</summary>
        private Core.Entities.LocalDeviceResult Saved(string id)
        {
            // A separate scope reads the row afresh instead of through the station's context;
            // Single expects exactly one row for the camera.
            using (var scope = _sp.CreateScope())
                return scope.ServiceProvider.GetService<ILocalTestResultService>().GetLocalDeviceResultList(t => t.DeviceId == id).Single();
        }

        /// <summary>Opens the order's step from the hub and waits for the LAN station to take announcements.</summary>
        private ProductTestForm OpenLanStation(Form hub, (int order, Dictionary<string, int> steps) order)
        {
            // This wait is the same readiness check the tests above make before they announce
            // cameras.
            var station = (ProductTestForm)OpenStep(hub, order.order, order.steps["自动测试"]);
            Pump(() => F<bool>(station, "vlcInited") && F<List<SolutionCmdModel>>(station, "Cmdlist") != null, "the station ready");
            return station;
        }

        [Fact]
        public void Lan_station_shows_and_saves_each_cameras_verdict_when_an_item_is_run_again()
        {
            UiThread.Run(() =>
            {
                SignIn();
                LanCameras.Set("PT_LAN_H", "{\"firmware\":\"LAN_V1.0.0\"}");
                LanCameras.Set("PT_LAN_I", "{\"firmware\":\"LAN_V0.9.0\"}");
                var order = NewOrder("MS8336", 1, (int)ScamType.BySocket, 0, new[] { Step("自动测试", ProcessType.AutoTest) }, LanCommands());
                var station = OpenLanStation(OpenHub(), order);
                var (devices, items) = (F<DataGridView>(station, "ipGridView"), F<DataGridView>(station, "dtGridView"));
                foreach (var (ip, ssid, verdict) in new[] { (LanCameras.H, "PT_LAN_H", 1), (LanCameras.I, "PT_LAN_I", 0) })
                {
                    string id = Register(order.order, ssid);
                    // The Row local function answers null until the camera is listed, and the ??
                    // -1 below keeps the wait going meanwhile.
                    DataGridViewRow Row() => devices.Rows.Cast<DataGridViewRow>().SingleOrDefault(r => (string)r.Cells["DeviceID"].Value == id);
                    ((IMessageReceiver)station).ReceiveIPMessage(ip);
                    Pump(() => Convert.ToInt32(Row()?.Cells["autotested"].Value ?? -1) >= 0, ssid + " tested", 60);
                    // The operator picks the camera and runs its firmware item again.
                    devices.CurrentCell = Row().Cells["DeviceID"];
                    Call(station, "ipGridView_CellMouseClick", devices, new DataGridViewCellMouseEventArgs(0, Row().Index, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                    items.CurrentCell = items.Rows[1].Cells["btnInput"];
                    Call(station, "dtGridView_CellContentClick", items, new DataGridViewCellEventArgs(items.Columns["btnInput"].Index, 1));
                    // The wait covers both the text shown and the value saved, so neither can lag
                    // behind the other.
                    Pump(() => Convert.ToString(Row().Cells["tested"].FormattedValue) == (verdict == 1 ? "通过" : "不通过")
                        && Saved(id).Tested == verdict, ssid + "'s verdict shown and saved");
                }
            });
        }

        /// <summary>A LAN camera whose firmware now fails, stored as having passed both halves earlier (at another address) and not submitted yet.</summary>
        private ((int order, Dictionary<string, int> steps) order, string id) PassedBefore()
        {
            SignIn();
            LanCameras.Set("PT_LAN_I", "{\"firmware\":\"LAN_V0.9.0\"}");
            var order = NewOrder("MS8336", 1, (int)ScamType.BySocket, 0, new[] { Step("自动测试", ProcessType.AutoTest) }, LanCommands());
            string id = Register(order.order, "PT_LAN_I");
            _sp.GetService<ILocalTestResultService>().AddLocalDeviceResult(new Core.Entities.LocalDeviceResult
            { OrderId = order.order, ProcessId = order.steps["自动测试"], DeviceId = id, DeviceBarNo = "BC-1", Tested = 1, AutoTested = 1, ManualTested = 1, CreatedOn = DateTime.Now });
            return (order, id);
        }

        [Fact]
        public void Complex_station_stores_a_camera_that_passed_before_as_failed_when_its_re_run_on_a_new_address_fails_and_closes_its_preview()
        {
            UiThread.Run(() =>
            {
                var (order, id) = PassedBefore();
                // The complex station is built directly from the order and step ids given as
                // strings, without going through the hub.
                var station = ProductTestComplex.CreateInstrance(_sp, order.order.ToString(), order.steps["自动测试"].ToString());
                station.Show();
                // A listdevice count of 1 means the station has loaded the stored row before the
                // camera announces itself.
                Pump(() => F<List<SolutionCmdModel>>(station, "Cmdlist") != null && F<IList<LocalDevice>>(station, "listdevice").Count == 1, "the station ready");
                ((IMessageReceiver)station).ReceiveIPMessage(LanCameras.I);
                Pump(() => Saved(id).AutoTested == 0, "the re-run saved", 60);
                Assert.Equal(0, Saved(id).Tested);

                // The operator opens the camera's preview and closes it. With cross-thread checks on, a
                // panel hidden from the releasing task would throw there and leave the player unreleased.
                Call(station, "showRTSPvideo", LanCameras.I);
                // This flag is static and global, so it is switched off again in finally whatever
                // the outcome.
                Control.CheckForIllegalCrossThreadCalls = true;
                try
                {
                    F<Button>(station, "btnclose").PerformClick();
                    Pump(() => F<object>(station, "mp") == null && !F<Panel>(station, "panelvideo").Visible, "the preview closed", 10);
                }
                finally
                {
                    Control.CheckForIllegalCrossThreadCalls = false;
                }
            });
        }

        [Fact]
        public void Lan_station_stores_a_camera_that_passed_before_as_failed_when_its_re_run_fails()
        {
            UiThread.Run(() =>
            {
                var (order, id) = PassedBefore();
                var station = OpenLanStation(OpenHub(), order);
                Pump(() => F<IList<LocalDevice>>(station, "listdevice").Count == 1, "the camera listed");
                ((IMessageReceiver)station).ReceiveIPMessage(LanCameras.I);
                Pump(() => Saved(id).AutoTested == 0, "the re-run saved", 60);
                Assert.Equal(0, Saved(id).Tested);
            });
        }

        [Fact]
        public void Lan_station_reads_a_70mai_units_channel_and_writes_the_DID_allocated_for_its_SN()
        {
            // The MariaDb instance lives around the whole UI run, so the DID pool and the bind
            // table can be seeded and read back.
            using (var db = new MariaDb())
                UiThread.Run(() =>
                {
                    SignIn();
                    // Each value comes from one unique channel. For example, channel CH1a2b3c4d
                    // gives sn SN1a2b3c4d00000000 and did DID-CH1a2b3c4d-1.
                    string channel = Unique("CH"), sn = "SN" + channel.Substring(2) + "00000000", did = $"DID-{channel}-1";
                    // The channel row is inserted first, because the pool row takes its import_id
                    // from it.
                    db.Sql($"INSERT INTO channel_import_detail (channel, number) VALUES ('{channel}', 1);" +
                        $"INSERT INTO did_key_allocate_pool (import_id, channel, did, did_key) SELECT import_id, '{channel}', '{did}', 'KEY-1' FROM channel_import_detail WHERE channel = '{channel}';");
                    // Camera H is given the channel and the SN, and its DID is cleared, so any DID
                    // it reports later was written during the test.
                    using (var http = new HttpClient())
                        foreach (var (param, value) in new[] { ("devchannel", channel), ("sn", sn), ("did", "") })
                            http.GetStringAsync($"http://{LanCameras.H}/app/setparamvalue?param={param}&value={value}").Wait();
                    // This must be set before NewOrder, which copies it into the solution.
                    _writeSNType = (int)WriteSNType.with70Mai;
                    var order = NewOrder("MS8336", (int)FetchType.ByJson, (int)ScamType.BySocket, 0, new[] { Step("自动测试", ProcessType.AutoTest) },
                        new SolutionCmdPostModel { CmdName = "设备ID", TestMode = "http", TestMethod = 1, CmdAttr = 1, OrderSort = 1, SendCmd = "/app/producttest", ReturnKey = "uuid" },
                        new SolutionCmdPostModel { CmdName = "硬件检测", TestMode = "http", TestMethod = 1, CmdAttr = 2, OrderSort = 2, SendCmd = "/app/getparamvalue?param=devchannel", ReturnKey = "devchannel" },
                        new SolutionCmdPostModel { CmdName = "写DID", TestMode = "http", TestMethod = 2, CmdAttr = 25, OrderSort = 3, SendCmd = "/app/setparamvalue?param=did&value=did()",
                            ReturnKey = "info", ReturnValue = "success.", Param1 = "sn", Param2 = "", Param3 = "did()", ImgSrc = "/app/getparamvalue?param=sn", ListenKey = "/app/getparamvalue?param=did", ListenValue = "did" });
                    Register(order.order, "PT_LAN_H");
                    var station = OpenLanStation(OpenHub(), order);
                    ((IMessageReceiver)station).ReceiveIPMessage(LanCameras.H);

                    // Both automatic items pass and the 70mai step writes the DID the pool holds for the unit's channel.
                    Pump(() => db.Sql($"SELECT did FROM data_bind_detail WHERE sn = '{sn}'") == did, "the DID allocated for the SN", 60);
                    // An empty device grid means the unit has been submitted.
                    Pump(() => F<DataGridView>(station, "ipGridView").Rows.Count == 0, "the unit submitted", 60);
                    var request = new TestProductRequestModel { OrderId = order.order, ProcessId = order.steps["自动测试"], Product = "$$", PageSize = 10, Token = _token };
                    Assert.True(Run(() => _sp.GetService<ITestResultService>().GetOrderProductListAsync(Http, _token, request)).Data.Single().IsPass);
                    // The camera itself reports the written DID.
                    using (var http = new HttpClient())
                        Assert.Contains(did, http.GetStringAsync($"http://{LanCameras.H}/app/getparamvalue?param=did").Result);
                });
        }

        [Fact]
        public void Lan_station_closed_and_opened_again_from_the_hub_tests_the_next_camera()
        {
            UiThread.Run(() =>
            {
                int port;
                using (var free = new System.Net.Sockets.UdpClient(0)) port = ((System.Net.IPEndPoint)free.Client.LocalEndPoint).Port;
                // Only the port is configured here, so FrmBase listens with its default socket
                // type on the free port.
                _sp = WebApiStandIn.ProgramServices(_db, new Dictionary<string, string> { ["DefalutPageSize"] = "20", ["SocketPort"] = port.ToString() });
                _token = WebApiStandIn.StoreSignIn(_sp);
                var order = NewOrder("MS8336", 1, (int)ScamType.BySocket, 0, new[] { Step("自动测试", ProcessType.AutoTest) }, LanCommands().Append(new SolutionCmdPostModel
                {
                    CmdName = "版本确认", TestMode = "http", TestMethod = 2, CmdAttr = 2, OrderSort = 3, SendCmd = "/cgi-bin/Config.cgi?action=get&property=Camera.menu.FWversion",
                    ReturnKey = "Camera.Menu.FWversion", ReturnValue = "{LAN_V}", ListenKey = "", ListenValue = "", ImgSrc = "", Param1 = "", Param2 = ""
                }).ToArray());
                var main = new FrmBase(_sp);
                main.Show();
                F<Button>(main, "btnProductMgr").PerformClick();
                var hub = Application.OpenForms.OfType<FrmProductionMain>().Single();
                var request = new TestProductRequestModel { OrderId = order.order, ProcessId = order.steps["自动测试"], Product = "$$", PageSize = 10, Token = _token };
                // The expected result count grows with each camera, 1 and then 2, because both
                // results belong to the same order and step.
                foreach (var (ssid, firmware, tested) in new[] { ("PT_LAN_H", "LAN_V1.0.0", 1), ("PT_LAN_I", "LAN_V0.9.0", 2) })
                {
                    // Each camera announces itself to FrmBase's TCP listener, runs its items and its confirmation step, and is submitted as it finishes.
                    Register(order.order, ssid);
                    LanCameras.Set(ssid, "{\"firmware\":\"" + firmware + "\"}");
                    var station = OpenLanStation(hub, order);
                    LanCameras.Post(ssid, "announce?to=127.0.0.1:" + port);
                    Pump(() => Run(() => _sp.GetService<ITestResultService>().GetOrderProductListAsync(Http, _token, request)).Data.Count() == tested
                        && F<DataGridView>(station, "ipGridView").Rows.Count == 0, ssid + " tested and submitted", 60);
                    // Each station is closed and a new one is opened from the same hub for the
                    // next camera.
                    station.Close();
                }
            });
        }

        /// <summary>The camera stand-in serving eleven LAN cameras (Config.cgi answered as text) on addresses of this class.</summary>
        public sealed class LanCameras : IDisposable
        {
            /// <summary>
            /// Eleven fixed addresses; .21 is left out, and the Wi-Fi test uses it for LAN_SW2.
            /// </summary>
            public const string A = "127.0.10.11", B = "127.0.10.12", C = "127.0.10.13", D = "127.0.10.14", E = "127.0.10.15", F = "127.0.10.16", G = "127.0.10.17", H = "127.0.10.18", I = "127.0.10.19", J = "127.0.10.20", K = "127.0.10.22";
            /// <summary>
            /// Static so that the static helpers reach the cameras created by the class fixture.
            /// </summary>
            private static CameraStandIn _cameras;
            /// <summary>
            /// Captured when the fixture is created and set back in Dispose.
            /// </summary>
            private readonly string _oldWifiFile = Environment.GetEnvironmentVariable("DASHCAM_WIFI_FILE");

            public LanCameras()
            {
                // Each tuple holds an SSID, an address and the family LAN.
                _cameras = new CameraStandIn(("PT_LAN_A", A, "LAN"), ("PT_LAN_B", B, "LAN"), ("PT_LAN_C", C, "LAN"), ("PT_LAN_D", D, "LAN"), ("PT_LAN_E", E, "LAN"), ("PT_LAN_F", F, "LAN"), ("PT_LAN_G", G, "LAN"), ("PT_LAN_H", H, "LAN"), ("PT_LAN_I", I, "LAN"), ("PT_LAN_J", J, "LAN"), ("PT_LAN_K", K, "LAN"));
            }

            /// <summary>
            /// Posting JSON on the empty route changes the camera's state, such as the firmware it
            /// reports.
            /// </summary>
            public static void Set(string ssid, string json) => _cameras.Post(ssid, "", json);

            public static void Post(string ssid, string route) => _cameras.Post(ssid, route);

            /// <summary>
            /// The UUID is read from the camera's current state, where tests use it as the product
            /// id.
            /// </summary>
            public static string Uuid(string ssid) => _cameras.State(ssid)["uuid"].ToString();

            public void Dispose()
            {
                // The cameras are disposed before the environment variable is set back.
                _cameras.Dispose();
                Environment.SetEnvironmentVariable("DASHCAM_WIFI_FILE", _oldWifiFile);
            }
        }
    }
}
