/*
 * Drives the FH Wi-Fi stations (ProductTwoWifiAP_ByFHForm and ProductThreeWifiAPTestForm) on the
 * thread that `Ui` owns, against cameras that CameraStandIn serves from a Wi-Fi file. Each test
 * first posts msg_id lists and faults to the cameras, then presses search with an SSID prefix. It
 * waits for each camera's label and grid rows, and then answers the prompts or pushes key and ACC
 * events until every row holds its verdict. The `Field` helper reads private controls by
 * reflection. `Station` wraps one camera's grid, its verdict and id columns, and the prompts
 * hosted beside it. `Wait` polls every 200 ms and gives up after a timeout. Call order matters:
 * `Search`, then `Slot` for each camera, then `Verdicts`, before any manual answer.
 */
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Production;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// The FH Wi-Fi stations standalone (FHMain's Wi-Fi模式 as FHMain opens it, and the FH
    /// three-camera station through CreateSingleInstrance; its order mode is in ThreeStationTests),
    /// each taking stand-in cameras (stubs/Camera, on 127.0.91.x / 127.0.92.x) through the
    /// handshake, the automatic msg_id items and the operator's prompts to a verdict per camera.
    /// </summary>
    [Collection(WebApiStandIn.Collection)]
    public class FHStationTests
    {
        /// <summary>
        /// Instance members of any visibility; `Field` and the call to DataGridView's protected
        /// OnCellContentClick need the non-public ones.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// xUnit builds a new instance for each test, so this mapping is written before any station
        /// in the class is created.
        /// </summary>
        public FHStationTests()
        {
            Public.DeviceHosts["192.168."] = "127.0.";
        }

        [Fact]
        public void Wifi_mode_takes_a_passing_and_a_failing_camera_through_every_item_to_their_verdicts()
        {
            // Two FH cameras, each given as (SSID, address, kind); disposing `cams` stops them.
            using (var cams = new CameraStandIn(("FHW_91_101", "127.0.91.101", "FH"), ("FHW_91_102", "127.0.91.102", "FH")))
            {
                // The same item list goes to both cameras, so their grids hold the same rows.
                const string items = "{\"msgid\":\"2 3 7 10 31 32 33 35 51 52 98 99\"}";
                cams.Post("FHW_91_101", "", items);
                cams.Post("FHW_91_102", "", items);
                // Only the second camera gets these faults; below it is expected to fail items 7
                // and 10 while the first camera passes them.
                cams.Post("FHW_91_102", "", "{\"card\":\"bad\",\"gsensor\":false}");
                // FHMain.btnAPTest_Click
                var ui = new Ui(() => ProductTwoWifiAP_ByFHForm.CreateSingleInstrance(Services()));
                // The prefix "FHW" matches both camera SSIDs.
                Search(ui, "FHW");

                // Camera 1 fills labeldeviceNo1 and dtGridView1, with verdict column testOK and id
                // column msgid; camera 2 uses the same names with a 2 suffix.
                var good = Slot(ui, "labeldeviceNo1", "dtGridView1", "testOK", "msgid", "FHW_91_101");
                var bad = Slot(ui, "labeldeviceNo2", "dtGridView2", "testOK2", "msgid2", "FHW_91_102");
                // `Verdicts` waits until each row leaves "未开始" or empty before it reads it.
                Assert.All(good.Verdicts("2", "3", "7", "10"), v => Assert.Equal("通过", v));
                Assert.Equal(new[] { "通过", "通过", "失败", "失败" }, bad.Verdicts("2", "3", "7", "10"));

                // The manual chain, in the station's order: LED, keys (pushed on TCP 5000), mic,
                // camera 0 (same camera), camera 1 (switch + refresh), IR, ACC (pushed), final.
                good.Answer("35", true);
                // The key prompt is only waited for, not answered; the camera's key push below
                // decides row 32 on its own.
                good.Prompted("32", false);
                // "%20" is a URL-encoded space, so both keys K1 and K2 arrive in one push.
                cams.Post("FHW_91_101", "keys?k=K1%20K2");
                good.Wait("32", "通过");
                good.Answer("31", true);
                good.Answer("51", true);
                good.Answer("52", true);
                good.Answer("33", true);
                // ACC is decided by the camera as well: an unplug followed by a plug, after which
                // row 98 reads "通过".
                good.Prompted("98", false);
                cams.Post("FHW_91_101", "acc?plugged=false");
                cams.Post("FHW_91_101", "acc?plugged=true");
                good.Wait("98", "通过");
                // The final check writes the camera's overall verdict into row 99.
                Assert.Equal("通过", good.Final(true));

                bad.Answer("35", false);
                bad.Prompted("32", false);
                // Only K1 arrives, so row 32 never passes by itself and the operator has to fail
                // it.
                cams.Post("FHW_91_102", "keys?k=K1");
                bad.Answer("32", false);
                bad.Answer("31", true);
                bad.Answer("51", true);
                bad.Answer("52", true);
                bad.Answer("33", false);
                bad.Prompted("98", false);
                cams.Post("FHW_91_102", "acc?plugged=false");
                cams.Post("FHW_91_102", "acc?plugged=true");
                // ACC still passes on the failing camera; its overall verdict is already failed by
                // the earlier rows.
                bad.Wait("98", "通过");
                // The operator presses fail on the final check, and row 99 becomes "失败".
                Assert.Equal("失败", bad.Final(false));

                // msg_id=99 reset both cameras and freed both slots.
                Wait(() => !(bool)cams.State("FHW_91_101")["timeSet"] && !(bool)cams.State("FHW_91_102")["timeSet"], "factory reset");
                // A freed slot shows an empty device label.
                Wait(() => ui.Get(f => Field<Label>(f, "labeldeviceNo1").Text == "" && Field<Label>(f, "labeldeviceNo2").Text == ""), "slots freed");
                // Disposed inside the `using`, so the station closes before the cameras stop.
                ui.Dispose();
            }
        }

        [Fact]
        public void FH_three_station_alone_takes_a_passing_and_a_failing_camera_through_its_items_to_their_verdicts()
        {
            // The three-camera station's cameras sit on 127.0.92.x, apart from the Wi-Fi mode's
            // 127.0.91.x.
            using (var cams = new CameraStandIn(("FHT_92_101", "127.0.92.101", "FH"), ("FHT_92_102", "127.0.92.102", "FH")))
            {
                const string items = "{\"msgid\":\"2 3 8 18 32 98 99\"}";
                cams.Post("FHT_92_101", "", items);
                cams.Post("FHT_92_102", "", items);
                // These faults belong to the second camera only; the asserts below expect its
                // items 2, 8 and 18 to fail.
                cams.Post("FHT_92_102", "", "{\"firmware\":\"FH_V9.9.9\",\"gps\":[20,10,5,1],\"sim\":false}");
                var ui = new Ui(() => ProductThreeWifiAPTestForm.CreateSingleInstrance(Services()));
                // The cameras are powered on after the station's "power on now" prompt: until then
                // the air holds no network.
                var air = File.ReadAllText(cams.WifiFile);
                // Empties the networks array in a parsed copy of the file; `air` keeps the
                // original text.
                var dark = Newtonsoft.Json.Linq.JObject.Parse(air);
                dark["networks"] = new Newtonsoft.Json.Linq.JArray();
                // Written before the search, so the station finds no network until the file is
                // restored.
                CameraStandIn.Rewrite(cams.WifiFile, dark.ToString());
                Search(ui, "FHT");
                // Restored only after `Search` returns, so the cameras appear once the search has
                // already started.
                CameraStandIn.Rewrite(cams.WifiFile, air);

                var good = Slot(ui, "labeldeviceNo1", "dtGridView1", "testOK", "msgid", "FHT_92_101");
                var bad = Slot(ui, "labeldeviceNo2", "dtGridView2", "testOK2", "msgid2", "FHT_92_102");
                Assert.All(good.Verdicts("2", "3", "8", "18"), v => Assert.Equal("通过", v));
                Assert.Equal(new[] { "失败", "通过", "失败", "失败" }, bad.Verdicts("2", "3", "8", "18"));

                // Keys and ACC come as pushes on TCP 5000; the passing camera reports both keys.
                foreach (var (cam, slot, keys) in new[] { ("FHT_92_101", good, "K1%20K2"), ("FHT_92_102", bad, "K1") })
                {
                    // In each pass the key prompt appears first, then the keys are pushed.
                    slot.Prompted("32", false);
                    cams.Post(cam, "keys?k=" + keys);
                    // A single key leaves row 32 pending, so the operator fails it; two keys pass
                    // it without an answer.
                    if (keys == "K1") slot.Answer("32", false); else slot.Wait("32", "通过");
                    slot.Prompted("98", false);
                    cams.Post(cam, "acc?plugged=false");
                    cams.Post(cam, "acc?plugged=true");
                    slot.Wait("98", "通过");
                    // Both final checks are answered with pass; the returned verdict is not
                    // asserted here.
                    slot.Final(true);
                }
                // Item 99 is in this list too, so both cameras end reset.
                Wait(() => !(bool)cams.State("FHT_92_101")["timeSet"] && !(bool)cams.State("FHT_92_102")["timeSet"], "factory reset");
                ui.Dispose();
            }
        }

        /// <summary>
        /// Pressing search three times must leave one connect loop running, which the test measures
        /// by counting Wi-Fi joins.
        /// </summary>
        [Fact]
        public void Wifi_mode_search_pressed_again_keeps_one_connect_loop()
        {
            // The one unit in the air has no address in its name: each pass of the connect loop
            // joins it again and goes no further, so the joins count the passes (one per 2 s).
            var air = Environment.GetEnvironmentVariable("DASHCAM_WIFI_FILE");
            Environment.SetEnvironmentVariable("DASHCAM_WIFI_FILE", CameraStandIn.WriteWifiFile(("FHL_94", "127.0.94.1", "FH")));
            int joins = 0;
            // Changed is a non-public static event, so the handler is attached through its add
            // accessor by reflection.
            var changed = Type.GetType("SimpleWifi.WifiAir, SimpleWifi").GetEvent("Changed", BindingFlags.NonPublic | BindingFlags.Static);
            // Joins arrive from the loop's thread, so the count is changed atomically.
            Action joined = () => Interlocked.Increment(ref joins);
            changed.AddMethod.Invoke(null, new object[] { joined });
            var ui = new Ui(() => ProductTwoWifiAP_ByFHForm.CreateSingleInstrance(Services()));
            var form = ui.Get(f => f);
            try
            {
                for (int i = 0; i < 3; i++) Search(ui, "FHL");
                // The first join proves the loop runs; the counter is then reset, so the startup
                // joins don't count.
                Wait(() => Volatile.Read(ref joins) > 0, "a join");
                Interlocked.Exchange(ref joins, 0);
                Thread.Sleep(10000);
                // 10 s at one pass per 2 s is about 5 joins, and the range 1–7 leaves room for
                // timing. Three loops would give about 15.
                Assert.InRange(Volatile.Read(ref joins), 1, 7);
            }
            finally
            {
                // Detached in `finally`, so joins from later tests are not counted here.
                changed.RemoveMethod.Invoke(null, new object[] { joined });
                ui.Dispose();
                // The loop outlives the station: leave it nothing to join.
                Wait(() => form.IsDisposed, "the station closed");
                // Clears DevWifiList while holding the form's static lockerCheck object, so the
                // loop has nothing left to join.
                lock (typeof(ProductTwoWifiAP_ByFHForm).GetField("lockerCheck", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                    Field<System.Collections.IDictionary>(form, "DevWifiList").Clear();
                // Puts back the previous value, which may be null.
                Environment.SetEnvironmentVariable("DASHCAM_WIFI_FILE", air);
            }
        }

        /// <summary>
        /// The camera is stopped between the reset press and the operator's pass, and the test
        /// expects the slot to keep the camera and row 99 to read "失败".
        /// </summary>
        [Fact]
        public void Wifi_mode_keeps_the_camera_whose_factory_reset_does_not_reach_it()
        {
            using (var cams = new CameraStandIn(("FHR_91_103", "127.0.91.103", "FH")))
            {
                // Only item 2 and the reset item 99.
                cams.Post("FHR_91_103", "", "{\"msgid\":\"2 99\"}");
                var ui = new Ui(() => ProductTwoWifiAP_ByFHForm.CreateSingleInstrance(Services()));
                Search(ui, "FHR");
                var slot = Slot(ui, "labeldeviceNo1", "dtGridView1", "testOK", "msgid", "FHR_91_103");
                // Waits for item 2 to finish before the reset row is clicked.
                slot.Verdicts("2");
                // The operator presses 恢复出厂设置; the camera is gone before the 测试通过.
                ui.Do(f =>
                {
                    var grid = Field<DataGridView>(f, "dtGridView1");
                    // Makes row 99's verdict cell current, as a user click would.
                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells["msgid"].Value?.ToString() == "99").Cells["testOK"];
                    // Raises CellContentClick through the protected OnCellContentClick, the way
                    // the grid reacts to a click on cell content.
                    typeof(DataGridView).GetMethod("OnCellContentClick", Any).Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex) });
                });
                // Stops the camera before the pass is pressed.
                cams.Dispose();
                ui.Do(f => Field<Button>(Field<ProductFrmManualTest>(f, "productFrmManualTest1"), "btn1").PerformClick());
                // Waits for either outcome, so the asserts below tell which one happened instead
                // of timing out.
                Wait(() => ui.Get(f => Field<Label>(f, "labeldeviceNo1").Text == "") || slot.Value("99") == "失败", "the reset's outcome");
                Assert.Equal("FHR_91_103", ui.Get(f => Field<Label>(f, "labeldeviceNo1").Text));
                Assert.Equal("失败", slot.Value("99"));
                ui.Dispose();
            }
        }

        // ---------- helpers ----------

        /// <summary>The services the standalone stations ask for, as Program.ConfigureServices registers them.</summary>
        private static ServiceProvider Services()
        {
            // Only "wwwwifi:ssid" is configured, set to "factory-net".
            var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["wwwwifi:ssid"] = "factory-net" }).Build();
            var services = new ServiceCollection();
            services.AddSingleton<IConfiguration>(config);
            // Registers IHttpClientFactory for the stations to resolve.
            services.AddHttpClient();
            return services.BuildServiceProvider();
        }

        /// <summary>Types the SSID prefix and presses 搜索 once the adapters are reset (returns when its prompts have closed).</summary>
        private static void Search(Ui ui, string prefix)
        {
            // Waits until the search button is enabled, up to 60 s.
            Wait(() => ui.Get(f => Field<Button>(f, "btnSerach").Enabled), "the search button");
            ui.Do(f =>
            {
                // Typing and clicking happen in one call on the station's thread.
                Field<TextBox>(f, "textBoxwifi").Text = prefix;
                Field<Button>(f, "btnSerach").PerformClick();
            });
        }

        /// <summary>
        /// Returns only after the label shows `ssid` and the grid has at least one row, so row
        /// lookups that follow have rows to find.
        /// </summary>
        private static Station Slot(Ui ui, string label, string grid, string ok, string id, string ssid)
        {
            Wait(() => ui.Get(f => Field<Label>(f, label).Text) == ssid, ssid + " joined");
            var slot = new Station { Ui = ui, Grid = grid, Ok = ok, Id = id };
            Wait(() => ui.Get(f => Field<DataGridView>(f, grid).Rows.Count) > 0, ssid + " items");
            return slot;
        }

        /// <summary>
        /// Looks only at fields declared on the runtime type itself; it throws if the name is
        /// missing.
        /// </summary>
        private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Any).GetValue(owner);

        /// <summary>
        /// `done` is checked before every 200 ms sleep, so a condition that is already true returns
        /// at once. It throws TimeoutException after `seconds`, 60 by default.
        /// </summary>
        private static void Wait(Func<bool> done, string what, int seconds = 60)
        {
            for (var until = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(200))
            {
                if (DateTime.Now > until) throw new TimeoutException("no " + what);
            }
        }

        /// <summary>One camera's test area: its grid and the prompts embedded beside it.</summary>
        private class Station
        {
            public Ui Ui;
            public string Grid, Ok, Id;

            /// <summary>
            /// First throws if no row holds `msgid`.
            /// </summary>
            private DataGridViewRow Row(Form f, string msgid) =>
                Field<DataGridView>(f, Grid).Rows.Cast<DataGridViewRow>().First(r => r.Cells[Id].Value?.ToString() == msgid);

            /// <summary>
            /// A null cell reads as "".
            /// </summary>
            public string Value(string msgid) => Ui.Get(f => Row(f, msgid).Cells[Ok].Value?.ToString() ?? "");

            public string[] Verdicts(params string[] msgids)
            {
                // "未开始" and "" both count as not yet decided.
                foreach (var m in msgids) FHStationTests.Wait(() => Value(m) != "未开始" && Value(m) != "", "verdict of " + m);
                return msgids.Select(Value).ToArray();
            }

            public void Wait(string msgid, string verdict) => FHStationTests.Wait(() => Value(msgid) == verdict, msgid + " " + verdict);

            /// <summary>Waits for the item's prompt beside the grid (the row shows 正在测试, a camera view shows none).</summary>
            public Form Prompted(string msgid, bool answerable = true)
            {
                Form prompt = null;
                // A prompt counts when the row shows "正在测试". Items whose id starts with "5" are
                // accepted without that, since their row does not show it.
                FHStationTests.Wait(() => (prompt = Ui.Get(f => Value(msgid) == "正在测试" || msgid.StartsWith("5") ? Prompt(f, answerable) : null)) != null, "prompt of " + msgid);
                return prompt;
            }

            /// <summary>Presses 测试通过 or 测试不通过 on the item's prompt.</summary>
            public void Answer(string msgid, bool pass)
            {
                // Waits for a prompt whose btn1 is enabled before clicking.
                var prompt = Prompted(msgid);
                // The click runs on the prompt's own thread.
                prompt.Invoke((MethodInvoker)(() => Field<Button>(prompt, pass ? "btn1" : "btn2").PerformClick()));
                // Returns only once the row shows the verdict matching the pressed button.
                FHStationTests.Wait(() => Value(msgid) == (pass ? "通过" : "失败"), "verdict of " + msgid);
            }

            /// <summary>Answers the final check (row 99) and returns the verdict it writes there.</summary>
            public string Final(bool pass)
            {
                Form prompt = null;
                // The final check is the ProductFrmManualTest prompt shown while row 99 is
                // selected.
                FHStationTests.Wait(() => (prompt = Ui.Get(f => Prompt(f, true) is ProductFrmManualTest p && Row(f, "99").Selected ? p : null)) != null, "final check");
                return Ui.Get(f =>
                {
                    var row = Row(f, "99");
                    // Clicks and reads the verdict in one call on the UI thread, so the returned
                    // value is what the click wrote.
                    Field<Button>(prompt, pass ? "btn1" : "btn2").PerformClick();
                    return row.Cells[Ok].Value?.ToString();
                });
            }

            private Form Prompt(Form f, bool answerable)
            {
                // The grid's grandparent is a SplitContainer, and the prompts are forms hosted in
                // its Panel1.
                var panel = ((SplitContainer)Field<DataGridView>(f, Grid).Parent.Parent).Panel1;
                // Takes the last visible prompt. With `answerable`, it also needs btn1 enabled.
                return panel.Controls.OfType<Form>().LastOrDefault(p => p.Visible && (!answerable || Field<Button>(p, "btn1").Enabled));
            }
        }
    }
}
