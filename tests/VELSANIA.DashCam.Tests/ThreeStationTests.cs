/*
 * Runs the three-camera Wi-Fi stations and the report form through scripted operator sessions, and
 * checks each camera's outcome over WebApiStandIn's HTTP API. Each test writes a Wi-Fi JSON file
 * for CameraStandIn and signs in as admin to get a provider and a token. It may create an order
 * with Order, then opens a station inside Ui, which shows it on the shared UI thread and calls
 * Operate every 300 ms. Search and PowerOn take the station through its adapter reset, SSID prefix
 * and power-on prompt, rewriting the Wi-Fi file so cameras appear only when power is asked for.
 * Results are read back with Sigle, Api or Submit, while Wait polls from the test thread.
 */
using System.Net.Http.Headers;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Production;
using VELSANIA.DashCam.Report;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// The Allwinner (QZ), Novatek (NTK) and FH three-camera Wi-Fi stations, opened as BaseTestMain
    /// (standalone) and the production hub (order mode) open them, taking stand-in cameras
    /// (127.0.88.x / 127.0.89.x / 127.0.92.x, and NTK's fixed 127.0.1.254) through the automatic
    /// items and the operator's prompts to a verdict per camera, read back from the web-API stand-in.
    /// </summary>
    [Collection(WebApiStandIn.Collection)]
    public class ThreeStationTests
    {
        /// <summary>
        /// Public and non-public instance members; Field and the reflective OnCellContentClick
        /// calls use these flags to reach form internals.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Texts of the message boxes and tips that Operate closes, on the UI thread; Wait reads
        /// them from the test thread, so every access takes a lock on the list.
        /// </summary>
        private readonly List<string> _messages = new List<string>();
        private string _token;
        /// <summary>
        /// An address fragment: Operate answers 测试不通过 on any prompt whose IP field contains it.
        /// Left empty, every prompt gets 测试通过.
        /// </summary>
        private string _fails = "";

        public ThreeStationTests()
        {
            // Maps device hosts that begin with 192.168. to 127.0., the range WifiJson gives every
            // camera.
            Public.DeviceHosts["192.168."] = "127.0.";
        }

        [Fact]
        public void Allwinner_station_passes_a_good_camera_and_fails_a_bad_card()
        {
            using (var cams = new CameraStandIn(WifiFile(10, "QZ", "QZ_88_1", "QZ_88_2")))
            {
                // Only the second camera has a bad card, so one pass and one fail are expected.
                cams.Post("QZ_88_2", "", "{\"card\":\"bad\"}");
                var sp = SignIn();
                // BaseTestMain.btnQZ_Click
                using (var ui = new Ui(() => ProductThreeWifiAP_ByQZForm.CreateSingleInstrance(sp), Operate))
                {
                    Search(ui, "QZ_88");
                    PowerOn(cams, "QZ", "QZ_88_1", "QZ_88_2");

                    // Automatic items, then the preview prompt (测试通过), then the upload.
                    Wait(() => Sigle("QZ_88_1") != null && Sigle("QZ_88_2") != null, "both results", 120);
                    Assert.True((bool)Sigle("QZ_88_1")["isPass"]);
                    Assert.False((bool)Sigle("QZ_88_2")["isPass"]);
                    // The result's remark carries the camera's software version string.
                    Assert.Equal("QZ_V1.0.0", (string)Sigle("QZ_88_1")["remark"]);
                    Assert.True((bool)cams.State("QZ_88_1")["timeSet"]);
                }
                // BaseTestMain.buttonReport_Click: 测试报表 lists them under 全志.
                using (var report = new Ui(() => SigleTestReport.CreateInstrance(sp, null), Operate))
                {
                    // Do runs on the UI thread. Choosing the model and then searching fills
                    // dtGridView with that model's results.
                    report.Do(f =>
                    {
                        Field<ComboBox>(f, "comboBoxModel").SelectedItem = "全志";
                        Field<Button>(f, "btnSearch").PerformClick();
                    });
                    // The camera counts as listed if any cell of any row equals its SSID.
                    Wait(() => report.Get(f => Field<DataGridView>(f, "dtGridView").Rows.Cast<DataGridViewRow>().Any(r => r.Cells.Cast<DataGridViewCell>().Any(c => "QZ_88_1".Equals(c.Value)))), "QZ_88_1 in 测试报表");
                }
            }
        }

        [Fact]
        public void Allwinner_station_in_order_mode_saves_each_item_and_submits_to_the_order()
        {
            using (var cams = new CameraStandIn(WifiFile(10, "QZ", "QZ_89_1")))
            {
                var sp = SignIn();
                // Order creates a new solution with these five commands, in this order, under a
                // new device model, and returns the id of an order for it.
                int orderId = Order("QZ", "软件版本号;1", "同步机器时间;1", "检查TF卡状态;1", "格式化卡;1", "检查实时视频画面;2");
                // FrmProductionMain: a Wi-Fi step of the order (line 1, step 2)
                using (var ui = new Ui(() => ProductThreeWifiAP_ByQZForm.CreateInstrance(sp, orderId.ToString(), "2", "QZ_89"), Operate))
                {
                    Search(ui, "QZ_89");
                    PowerOn(cams, "QZ", "QZ_89_1");

                    JArray details = null;
                    // details keeps the last array fetched, so the assertions read the same
                    // response that ended the wait.
                    Wait(() => (details = Api("/api/v2/testresult/product/detail?productId=QZ_89_1")).Count > 0, "the order result", 120);
                    Assert.True((bool)details[0]["isPass"]);
                    var items = JArray.Parse((string)details[0]["result"]);
                    // One entry per order command, so five.
                    Assert.Equal(5, items.Count);
                    // The details are the rows saved locally, one per item.
                    Assert.All(items, i => Assert.Equal("1", (string)i["value"]));
                }
            }
        }

        [Fact]
        public void Novatek_station_passes_a_good_camera_then_fails_a_bad_card()
        {
            using (var cams = new CameraStandIn(WifiFile(10, "NTK", "NTK_7_1", "NTK_7_2")))
            {
                cams.Post("NTK_7_2", "", "{\"card\":\"bad\"}");
                var sp = SignIn();
                // BaseTestMain.btnNTK_Click
                using (var ui = new Ui(() => ProductNTKThreeWifiAPTestForm.CreateSingleInstrance(sp), Operate))
                {
                    Search(ui, "NTK_7");
                    // The first file lists both cameras at signal 10; this rewrite leaves only
                    // NTK_7_1, at 96, so the station picks that camera up first.
                    CameraStandIn.Rewrite(cams.WifiFile, WifiJson(96, "NTK", new[] { "NTK_7_1" }));

                    // Automatic items, live view (测试通过), record 3 s and play back (测试通过), upload.
                    Wait(() => Sigle("NTK_7_1") != null, "the good camera's result", 120);
                    Assert.True((bool)Sigle("NTK_7_1")["isPass"]);
                    // The result JSON must contain an item with value 1.
                    Assert.Contains("\"value\":\"1\"", (string)Sigle("NTK_7_1")["result"]);
                    // Exactly one file is expected on the camera after the record step.
                    Assert.Single((JArray)cams.State("NTK_7_1")["files"]);

                    // 视频测试通过 frees slot 1 for the next camera.
                    ui.Do(f => Field<Button>(f, "btnrtspOK1").PerformClick());
                    // NTK_7_2 is brought in at full signal only after slot 1 is freed.
                    CameraStandIn.Rewrite(cams.WifiFile, WifiJson(96, "NTK", new[] { "NTK_7_2" }));
                    Wait(() => Sigle("NTK_7_2") != null, "the bad card's result", 120);
                    Assert.False((bool)Sigle("NTK_7_2")["isPass"]);
                }
            }
        }

        [Fact]
        public void Novatek_station_in_order_mode_submits_as_a_single_product()
        {
            using (var cams = new CameraStandIn(WifiFile(10, "NTK", "NTK_8_1")))
            {
                var sp = SignIn();
                // An NT order with a single command.
                int orderId = Order("NT", "软件版本号;1");
                // FrmProductionMain: a Wi-Fi step of a Novatek order; the station keeps no order
                // commands and sends its result on the single-product route.
                using (var ui = new Ui(() => ProductNTKThreeWifiAPTestForm.CreateInstrance(sp, orderId.ToString(), "2", "NTK_8"), Operate))
                {
                    Search(ui, "NTK_8");
                    CameraStandIn.Rewrite(cams.WifiFile, WifiJson(96, "NTK", new[] { "NTK_8_1" }));
                    Wait(() => Sigle("NTK_8_1") != null, "the result", 120);
                    Assert.True((bool)Sigle("NTK_8_1")["isPass"]);
                    // The order's detail route stays empty for this camera, which shows nothing
                    // was submitted to the order.
                    Assert.Empty(Api("/api/v2/testresult/product/detail?productId=NTK_8_1"));
                }
            }
        }

        [Fact]
        public void FH_three_station_in_order_mode_submits_a_passing_and_a_failing_camera_to_the_order()
        {
            using (var cams = new CameraStandIn(WifiFile(96, "FH", "TF_92_111", "TF_92_112")))
            {
                // Powered off: no network in the air until the station asks for power.
                CameraStandIn.Rewrite(cams.WifiFile, WifiJson(96, "FH", new string[0]));
                var sp = SignIn();
                int orderId = Order("TF", "Led灯测试;2;/app/factorytest?msg_id=35", "开启红外效果测试;2;/app/factorytest?msg_id=33", "恢复出厂设置;3;/app/factorytest?msg_id=99");
                _fails = "127.0.92.112";
                // FrmProductionMain: a Wi-Fi step of an order whose chip is neither NT nor QZ
                using (var ui = new Ui(() => ProductThreeWifiAPTestForm.CreateInstrance(sp, orderId.ToString(), "2", "TF_92"), Operate))
                {
                    Search(ui, "TF_92");
                    PowerOn(cams, "FH", "TF_92_111", "TF_92_112");

                    // The passing camera first: its device row, deleted after the submit, must not be
                    // written again by the next camera's saves.
                    var results = Submit(ui, "TF_92_111", "TF_92_112");
                    Assert.True((bool)results["TF_92_111"]["isPass"]);
                    // The passing camera's detail must hold exactly two items, both with value 1.
                    Assert.Equal(new[] { "1", "1" }, JArray.Parse((string)results["TF_92_111"]["result"]).Select(i => (string)i["value"]));
                    Assert.False((bool)results["TF_92_112"]["isPass"]);
                    // The passing camera got the order's closing command (factory reset).
                    Assert.False((bool)cams.State("TF_92_111")["timeSet"]);
                }
            }
        }

        [Fact]
        public void FH_three_station_keeps_the_camera_whose_factory_reset_does_not_reach_it()
        {
            // Created outside a using block because the test disposes it midway to take the camera
            // away; the finally block disposes it on every path, including failures.
            var cams = new CameraStandIn(WifiFile(96, "FH", "TF_92_131"));
            try
            {
                CameraStandIn.Rewrite(cams.WifiFile, WifiJson(96, "FH", new string[0]));
                cams.Post("TF_92_131", "", "{\"msgid\":\"2 99\"}");
                var sp = SignIn();
                // BaseTestMain: the FH three-camera station without an order
                using (var ui = new Ui(() => ProductThreeWifiAPTestForm.CreateSingleInstrance(sp), Operate))
                {
                    Search(ui, "TF_92");
                    PowerOn(cams, "FH", "TF_92_131");
                    // status reads testOK from the grid's last row, or null when the grid has no
                    // rows.
                    Func<Form, object> status = f => Field<DataGridView>(f, "dtGridView1").Rows.Cast<DataGridViewRow>().LastOrDefault()?.Cells["testOK"].Value;
                    // Two rows with the first one passed mark that the version item is done and
                    // the reset row is waiting.
                    Wait(() => ui.Get(f => Field<DataGridView>(f, "dtGridView1").Rows.Count == 2 && "通过".Equals(Field<DataGridView>(f, "dtGridView1").Rows[0].Cells["testOK"].Value)), "the version item", 90);
                    // The operator presses 恢复出厂设置; the camera is gone before the 测试通过.
                    ui.Do(f =>
                    {
                        var grid = Field<DataGridView>(f, "dtGridView1");
                        // Row 1's btnInput starts the 恢复出厂设置 item; OnCellContentClick is
                        // protected, so it is invoked by reflection.
                        grid.CurrentCell = grid.Rows[1].Cells["btnInput"];
                        typeof(DataGridView).GetMethod("OnCellContentClick", Any).Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.CurrentCell.ColumnIndex, 1) });
                    });
                    // Disposing the cameras now makes the camera vanish before the operator
                    // confirms.
                    cams.Dispose();
                    // The prompt embedded in the station is clicked directly, because Operate
                    // answers only top-level prompts.
                    ui.Do(f => Field<Button>(Field<ProductFrmManualTest>(f, "productFrmManualTest1"), "btn1").PerformClick());
                    // The wait ends on either outcome, a cleared device label or a failed status;
                    // the assertions then require the label to keep the SSID and the status to be
                    // 失败.
                    Wait(() => ui.Get(f => Field<Label>(f, "labeldeviceNo1").Text == "" || "失败".Equals(status(f))), "the reset's outcome");
                    Assert.Equal("TF_92_131", ui.Get(f => Field<Label>(f, "labeldeviceNo1").Text));
                    Assert.Equal("失败", ui.Get(status));
                }
            }
            finally
            {
                cams.Dispose();
            }
        }

        [Fact]
        public void FH_three_station_in_order_mode_hands_on_the_verdicts_of_its_modal_dialogs()
        {
            using (var cams = new CameraStandIn(WifiFile(96, "FH", "TF_92_121", "TF_92_122", "TF_92_123")))
            {
                CameraStandIn.Rewrite(cams.WifiFile, WifiJson(96, "FH", new string[0]));
                // Only TF_92_123 has a bad card.
                cams.Post("TF_92_123", "", "{\"card\":\"bad\"}");
                var sp = SignIn();
                // Photo, video (Novatek's, which an FH camera can't record), mic played by the PC, keys.
                int orderId = Order("TF", "拍照测试;2;/app/factorytest?msg_id=9;21", "录像测试;2;/?custom=1&cmd=2001&par=1;29;1",
                    "电脑播放录音测试;2;/app/factorytest?msg_id=31;31;;1;result;0", "按键测试;2;/app/factorytest?msg_id=32;26;1");
                // FrmProductionMain: a Wi-Fi step of an FH order
                using (var ui = new Ui(() => ProductThreeWifiAPTestForm.CreateInstrance(sp, orderId.ToString(), "2", "TF_92"), Operate))
                {
                    Search(ui, "TF_92");
                    PowerOn(cams, "FH", "TF_92_121", "TF_92_122", "TF_92_123");
                    var results = Submit(ui, "TF_92_121", "TF_92_122", "TF_92_123");
                    foreach (var ssid in results.Keys)
                        Assert.Equal(new[] { ssid == "TF_92_123" ? "0" : "1", "0", "1", "1" }, JArray.Parse((string)results[ssid]["result"]).Select(i => (string)i["value"]));
                }
            }
        }

        [Fact]
        public void FH_three_station_in_order_mode_writes_the_70mai_DID_of_the_channel_the_camera_reports()
        {
            // sn is SN followed by the channel's eight hex digits and eight zeros; for example,
            // CHab12cd34 gives SNab12cd3400000000.
            string channel = "CH" + Guid.NewGuid().ToString("N").Substring(0, 8), sn = "SN" + channel.Substring(2) + "00000000";
            using (var db = new MariaDb())
            using (var cams = new CameraStandIn(WifiFile(96, "LAN", "TF_92_113")))
            {
                // Seeds one import row for the channel, then one DID and key pair for it in the
                // allocation pool, tied through that row's import_id.
                db.Sql($"INSERT INTO channel_import_detail (channel, number) VALUES ('{channel}', 1);" +
                       $"INSERT INTO did_key_allocate_pool (import_id, channel, did, did_key) SELECT import_id, '{channel}', 'DID-{channel}', 'KEY-1' FROM channel_import_detail WHERE channel = '{channel}';");
                // A 70mai unit answering flat JSON, as this station reads it, with its channel and the SN an earlier step wrote.
                cams.Post("TF_92_113", "", "{\"fetch\":\"flat\",\"channel\":\"" + channel + "\"}");
                // The SN is written onto the camera over HTTP before the station runs.
                using (var http = new HttpClient()) http.GetStringAsync("http://127.0.92.113/app/setparamvalue?param=sn&value=" + sn).Wait();
                // An empty network list keeps the camera out of range until PowerOn lists it.
                CameraStandIn.Rewrite(cams.WifiFile, WifiJson(96, "LAN", new string[0]));
                var sp = SignIn();
                // One command whose ';'-separated fields are, in order: the name, method 2, the
                // sendCmd path, cmdAttr 25, and then the listen and return keys and values that
                // Order maps by position.
                int orderId = Order("TF", "写DID;2;/app/setparamvalue?param=did&value=did();25;/app/getparamvalue?param=did;did;info;success.;/app/getparamvalue?param=sn;sn;;did()");
                using (var ui = new Ui(() => ProductThreeWifiAPTestForm.CreateInstrance(sp, orderId.ToString(), "2", "TF_92"), Operate))
                {
                    Search(ui, "TF_92");
                    PowerOn(cams, "LAN", "TF_92_113");
                    Submit(ui, "TF_92_113");
                    Assert.Equal("DID-" + channel, (string)cams.State("TF_92_113")["props"]["did"]);
                    // Sql returns the row's columns separated by a tab, so the bound row must read
                    // the channel's DID and then KEY-1.
                    Assert.Equal("DID-" + channel + "\tKEY-1", db.Sql($"SELECT did, did_key FROM data_bind_detail WHERE sn = '{sn}'"));
                }
            }
        }

        // ---------- helpers ----------

        /// <summary>
        /// Once each camera is identified and its live view plays, the operator presses its first
        /// item's 测试; the station then walks the manual items and submits the camera to the order.
        /// </summary>
        private Dictionary<string, JToken> Submit(Ui ui, params string[] ssids)
        {
            // Cameras are handled one at a time, in the order given; each one's detail is stored
            // under its SSID.
            var results = new Dictionary<string, JToken>();
            foreach (var ssid in ssids)
            {
                string n = null;
                // Finds which of the slots 1 to 3 shows this SSID with a device id set and its
                // live view playing. The players are named mp, mp2 and mp3, so slot 1's name drops
                // the 1.
                Wait(() => (n = ui.Get(f => new[] { "1", "2", "3" }.FirstOrDefault(i => Field<Label>(f, "labeldeviceNo" + i).Text == ssid
                    && Field<string>(f, "deviceId" + i) != "" && Field<LibVLCSharp.Shared.MediaPlayer>(f, "mp" + i.Replace("1", "")).IsPlaying))) != null, ssid + "'s live view");
                // Clearing old messages makes sure the submit confirmation awaited below belongs
                // to this camera.
                lock (_messages) _messages.Clear();
                string id = ui.Get(f =>
                {
                    var grid = Field<DataGridView>(f, "dtGridView" + n);
                    // The first-item buttons of the three slots are named btnInput, btnInput2 and
                    // btnInput3, following the same pattern as the players.
                    grid.CurrentCell = grid.Rows[0].Cells["btnInput" + n.Replace("1", "")];
                    typeof(DataGridView).GetMethod("OnCellContentClick", Any).Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.CurrentCell.ColumnIndex, 0) });
                    // The device id is read on the UI thread right after the click; it is the
                    // productId for the detail query.
                    return Field<string>(f, "deviceId" + n);
                });
                // The confirmation names the slot's table number, so for slot 2 the wait is for
                // 表格2的测试结果提交成功.
                Wait(() => { lock (_messages) return _messages.Any(m => m.Contains("表格" + n + "的测试结果提交成功")); }, ssid + " submitted", 90);
                // Single requires exactly one detail record for the device.
                results[ssid] = Api("/api/v2/testresult/product/detail?productId=" + id).Single();
            }
            return results;
        }

        /// <summary>Signs in as MainForm does (UserInfo row, access token) and builds the services the stations take.</summary>
        private ServiceProvider SignIn()
        {
            // A new SQLite file for every sign-in, so each test's local rows stay separate.
            string db = Path.Combine(Path.GetTempPath(), "dashcam-three-" + Guid.NewGuid().ToString("N") + ".db");
            // In-memory configuration with just two keys: the internet SSID and the database host
            // the DID step writes to.
            var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["wwwwifi:ssid"] = "factory-net", ["lanmeTorIP"] = MariaDb.Host }).Build();
            var services = new ServiceCollection();
            services.AddSingleton<IConfiguration>(config);
            services.AddHttpClient();
            services.AddDbContext<SqLiteDbContext>(o => o.UseSqlite("Data Source=" + db), ServiceLifetime.Scoped, ServiceLifetime.Scoped);
            services.AddScoped<IUserInfoService, UserInfoService>();
            services.AddScoped<ILocalTestResultService, LocalTestResultService>();
            services.AddScoped<ISolutionService>(x => new SolutionService(config));
            services.AddScoped<IOrderService>(x => new OrderService(config));
            services.AddScoped<IProductService>(x => new ProductService(config));
            services.AddScoped<ITestResultService>(x => new TestResultService(config));
            var sp = services.BuildServiceProvider();

            // Task.Run keeps the async sign-in's continuation off the blocked caller while it
            // waits on Result.
            var reply = Task.Run(() => WebApiStandIn.SignInAsync("admin", "admin123")).Result;
            _token = reply["access_token"];
            // isselfcreate arrives as text and is converted to a bool; the UserInfo row is stored
            // locally through IUserInfoService.
            var info = new UserInfo { UserName = "admin", AccessToken = _token, UserId = reply["id"], IsSelfCreate = Convert.ToBoolean(reply["isselfcreate"]) };
            Assert.True(Task.Run(() => sp.GetService<IUserInfoService>().AddUserInfo(info)).Result);
            // The token is also set process-wide in GlobalVars.AccessToken.
            GlobalVars.AccessToken = _token;
            return sp;
        }

        /// <summary>A Wi-Fi file with four adapters (one scans, three join) and the cameras at the given signal.</summary>
        private static string WifiFile(int signal, string family, params string[] ssids)
        {
            string file = Path.Combine(Path.GetTempPath(), "dashcam-three-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, WifiJson(signal, family, ssids));
            return file;
        }

        private static string WifiJson(int signal, string family, string[] ssids) => new JObject
        {
            ["adapters"] = new JArray(Enumerable.Range(0, 4).Select(i => new JObject { ["name"] = "wlan" + i })),
            ["networks"] = new JArray(ssids.Select(s => new JObject
            {
                ["ssid"] = s, ["signal"] = signal, ["password"] = "12345678", ["family"] = family,
                ["address"] = family == "NTK" ? "127.0.1.254" : "127.0." + s.Substring(s.IndexOf('_') + 1).Replace('_', '.')
            }))
        }.ToString();

        /// <summary>Types the SSID prefix and presses 搜索 once the adapters are reset.</summary>
        private void Search(Ui ui, string prefix)
        {
            // An enabled search button and a filled labelnetwork1 together mark the adapters as
            // reset.
            Wait(() => ui.Get(f => Field<Button>(f, "btnSerach").Enabled && Field<Label>(f, "labelnetwork1").Text != ""), "the adapters");
            ui.Do(f =>
            {
                Field<TextBox>(f, "textBoxwifi").Text = prefix;
                Field<Button>(f, "btnSerach").PerformClick();
            });
        }

        /// <summary>The cameras come close (strong signal) once the station asks for power.</summary>
        private void PowerOn(CameraStandIn cams, string family, params string[] ssids)
        {
            // The cameras stay out of range until the 现在可以给机器上电了 message has been seen.
            Wait(() => { lock (_messages) return _messages.Any(m => m.Contains("现在可以给机器上电了")); }, "the power-on prompt");
            // Rewriting the file at signal 96 with the given SSIDs brings those cameras into
            // range.
            CameraStandIn.Rewrite(cams.WifiFile, WifiJson(96, family, ssids));
        }

        /// <summary>
        /// The operator: answers each prompt with 测试通过 (测试不通过 for the camera at _fails), a photo
        /// once it shows, a video with 测试不通过 once offered, the mic once played back and the keys once
        /// counted down with 测试通过; reads and closes each message box and tip.
        /// </summary>
        private void Operate(Form station)
        {
            // OpenForms is copied because clicks and closes can change it during the loop.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                // Only visible, top-level prompts that need no marshalling are answered, and a
                // missing IP field counts as empty. Prompts embedded in a station are left to the
                // test.
                if (form is ProductFrmManualTest prompt && prompt.Visible && prompt.TopLevel && !prompt.InvokeRequired)
                    Field<Button>(prompt, _fails != "" && (Field<string>(prompt, "IP") ?? "").Contains(_fails) ? "btn2" : "btn1").PerformClick();
                // The answer depends on the form type. The photo check gets btn1 once its picture
                // box holds an image, and the video form always gets btnrtspNo. The mic form gets
                // btn1 once label2 ends in "：0", and the key form always gets btn1; every other
                // form gets none.
                string answer = form is ProductTakePhotoAndCheckCamera && Field<PictureBox>(form, "pictureBox1").Image != null ? "btn1" : form is ProductionTakeVideoSDCard ? "btnrtspNo"
                    : form is ProductRecodingSoundCheckMicByPC && Field<Label>(form, "label2").Text.EndsWith("：0") || form is ProducKeyON ? "btn1" : null;
                // A button is clicked only when it is visible and enabled, so a form that is still
                // counting down is left for a later tick.
                if (answer != null && Field<Button>(form, answer) is Button button && button.Visible && button.Enabled)
                    button.PerformClick();
                if ((form is AutoClosingMessageBox || form is AutoCloseMessageForm || form is TipMessage) && form.IsHandleCreated && !form.IsDisposed)
                {
                    // Gathers each top-level control's direct children followed by the control
                    // itself, joined with spaces, so a message nested in a panel is still
                    // captured.
                    lock (_messages) _messages.Add(string.Join(" ", form.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Append(c)).Select(c => c.Text)));
                    // Close is posted rather than called, so it runs after this tick finishes
                    // walking the forms.
                    form.BeginInvoke((MethodInvoker)form.Close);
                }
            }
        }

        /// <summary>An order of a new device model whose solution lists the given "name;method[;sendCmd[;cmdAttr[;listenKey;listenValue;returnKey;returnValue]]]" http commands, on line 1.</summary>
        private int Order(string family, params string[] commands)
        {
            // The family plus six random hex digits names the solution, the device model and the
            // order alike.
            string tag = family + Guid.NewGuid().ToString("N").Substring(0, 6);
            Post("/api/solution/create", new JObject { ["name"] = tag, ["isEnabled"] = true, ["fetchType"] = 2 });
            // The created solution's id is looked up again by name through the valid route.
            int solution = (int)Post("/api/solution/valid", new JObject { ["name"] = tag })["id"];
            for (int i = 0; i < commands.Length; i++)
            {
                var c = commands[i].Split(';');
                // Fields split on ';': name, test method, an optional sendCmd (empty by default)
                // and an optional cmdAttr (2 by default). orderSort follows the argument order,
                // starting at 1. For example, "软件版本号;1" gives method 1, cmdAttr 2 and an empty
                // sendCmd.
                var cmd = new JObject { ["solutionId"] = solution, ["cmdName"] = c[0], ["testMethod"] = int.Parse(c[1]), ["orderSort"] = i + 1, ["cmdAttr"] = int.Parse(c.ElementAtOrDefault(3) ?? "2"), ["testMode"] = "http", ["sendCmd"] = c.ElementAtOrDefault(2) ?? "" };
                var more = new[] { "listenKey", "listenValue", "returnKey", "returnValue", "imgSrc", "param1", "param2", "param3" };
                // Fields from the fifth on fill listenKey through param3 by position; any that are
                // missing are sent as empty strings.
                for (int k = 0; k < more.Length; k++) cmd[more[k]] = c.ElementAtOrDefault(4 + k) ?? "";
                Post("/api/solution/cmd/create", cmd);
            }
            int device = (int)Post("/api/device/create", new JObject { ["mode"] = tag, ["solutionId"] = solution, ["isEnabled"] = true })["id"];
            Post("/api/v2/order/create", new JObject { ["orderNo"] = tag, ["deviceModeId"] = device, ["quantity"] = 10, ["productLineId"] = 1 });
            return (int)Post("/api/v2/order/valid", new JObject { ["orderNo"] = tag })["id"];
        }

        private JToken Post(string path, JObject body)
        {
            using (var http = new HttpClient())
            {
                http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _token);
                var reply = http.PostAsync(WebApiStandIn.BaseUrl + path, new StringContent(body.ToString(), System.Text.Encoding.UTF8, "application/json")).Result;
                // A failed status fails the test with the path and the reply body.
                Assert.True(reply.IsSuccessStatusCode, path + ": " + reply.Content.ReadAsStringAsync().Result);
                string text = reply.Content.ReadAsStringAsync().Result;
                // An empty reply body gives null; any other body is parsed as JSON.
                return text == "" ? null : JToken.Parse(text);
            }
        }

        private JArray Api(string path)
        {
            using (var http = new HttpClient())
            {
                http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _token);
                // Expects the reply to be a JSON array and sends the same bearer token as Post.
                return JArray.Parse(http.GetStringAsync(WebApiStandIn.BaseUrl + path).Result);
            }
        }

        /// <summary>A camera's latest single-device result, or null.</summary>
        private JToken Sigle(string ssid) => Api("/api/v2/testresult/sigleproudcttestdetailresult?productid=" + ssid).LastOrDefault();

        /// <summary>
        /// Reads a field by name through reflection, public or not; GetField returns null for an
        /// unknown name, which makes the call throw.
        /// </summary>
        private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Any).GetValue(owner);

        /// <summary>
        /// Polls on the calling thread every 300 ms without pumping messages, so it runs off the UI
        /// thread. It throws a TimeoutException naming what it waited for.
        /// </summary>
        private static void Wait(Func<bool> done, string what, int seconds = 60)
        {
            for (var until = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(300))
                if (DateTime.Now > until) throw new TimeoutException("no " + what);
        }

        /// <summary>
        /// The station made and shown (Show, as its caller does) on the tests' UI thread, with
        /// the operator looking at the screen every 300 ms.
        /// </summary>
        private class Ui : IDisposable
        {
            private Form _form;
            private System.Windows.Forms.Timer _operator;

            /// <summary>
            /// The form and the operator timer are both created inside UiThread.Invoke, so they
            /// belong to the UI thread. The constructor then waits up to 30 s for the form's Shown
            /// event.
            /// </summary>
            public Ui(Func<Form> create, Action<Form> operate)
            {
                var shown = new ManualResetEventSlim();
                UiThread.Invoke(() =>
                {
                    _form = create();
                    _form.Shown += (s, e) => shown.Set();
                    _form.Show();
                    _operator = new System.Windows.Forms.Timer { Interval = 300 };
                    // Every 300 ms the timer hands the station to the operate callback, which also
                    // sees every other open form through OpenForms.
                    _operator.Tick += (s, e) => operate(_form);
                    _operator.Start();
                });
                Assert.True(shown.Wait(30000), "form shown");
            }

            /// <summary>
            /// Runs the action on the form's thread and waits for it to finish.
            /// </summary>
            public void Do(Action<Form> action) => _form.Invoke((MethodInvoker)(() => action(_form)));

            /// <summary>
            /// Reads a value on the form's thread and returns it to the caller.
            /// </summary>
            public T Get<T>(Func<Form, T> read) => (T)_form.Invoke(new Func<T>(() => read(_form)));

            /// <summary>Closes the station (as the operator does, once no message box is open: a modal box keeps it open).</summary>
            public void Dispose()
            {
                Wait(() => UiThread.Invoke(() =>
                {
                    // While any modal form is open the station is not closed; Wait tries again
                    // every 300 ms until the form is disposed.
                    if (!_form.IsDisposed && !Application.OpenForms.Cast<Form>().Any(f => f.Modal)) _form.Close();
                    return _form.IsDisposed;
                }), "the station closed");
                // The timer is disposed on the UI thread that created it.
                UiThread.Invoke(_operator.Dispose);
            }
        }
    }
}
