using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using VELSANIA.DashCam.UsbTest;
using Xunit;

namespace VELSANIA.DashCam.Tests
{
    /// <summary>
    /// The USB serial stations, opened as FHMain (串口模式) and BaseTestMain (btnHX) open them, driven
    /// against stand-in units (stubs/UsbUnit) on pseudo-terminals. Mono's SerialPort can open no
    /// pty and raises no DataReceived, and WMI names no port here, so each unit is linked to the
    /// station's UsbSerialPortManager where a found port would be: its command queue is written to
    /// the pty and what the unit answers is raised as the manager's DataReceived.
    /// </summary>
    [Collection("Wi-Fi file")]
    public class UsbTests : IDisposable
    {
        /// <summary>
        /// Used by Field to reach private instance fields, and by Activator to reach
        /// SerialPortWrapper's non-public constructor.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Kept so Dispose can put the variable back. The shared xUnit collection keeps tests that
        /// swap this variable from running at once.
        /// </summary>
        private readonly string _oldWifiFile = Environment.GetEnvironmentVariable("DASHCAM_WIFI_FILE");
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own file name
        /// from a fresh GUID.
        /// </summary>
        private readonly string _wifiFile = Path.Combine(Path.GetTempPath(), "usb-wifi-" + Guid.NewGuid().ToString("N") + ".json");
        private readonly List<IDisposable> _open = new List<IDisposable>();

        /// <summary>
        /// The two SSIDs match the --ssid arguments the tests pass to the units, so each unit finds
        /// its network in this file.
        /// </summary>
        public UsbTests()
        {
            // The station's WLAN sees the passing unit's AP strong (95% = -53 dBm) and the failing one weak.
            File.WriteAllText(_wifiFile, "{\"adapters\":[{\"name\":\"wlan0\",\"description\":\"Stand-in adapter 0\"}],\"networks\":[" +
                "{\"ssid\":\"USBCAM-PASS\",\"signal\":95,\"password\":\"12345678\",\"address\":\"127.0.1.1\",\"family\":\"FH\"}," +
                "{\"ssid\":\"USBCAM-FAIL\",\"signal\":30,\"password\":\"12345678\",\"address\":\"127.0.1.2\",\"family\":\"FH\"}]}");
            // Set only after the file is fully written, so a station never reads a half-written
            // file.
            Environment.SetEnvironmentVariable("DASHCAM_WIFI_FILE", _wifiFile);
        }

        /// <summary>
        /// Units and forms are disposed while the variable still names the file. Then the variable
        /// is restored and both files are deleted, for example usb-wifi-x.json and
        /// usb-wifi-x.state.json.
        /// </summary>
        public void Dispose()
        {
            // Disposes in the order the objects were added, so a form opened before its units is
            // closed first.
            _open.ForEach(o => o.Dispose());
            Environment.SetEnvironmentVariable("DASHCAM_WIFI_FILE", _oldWifiFile);
            File.Delete(_wifiFile);
            File.Delete(Path.ChangeExtension(_wifiFile, ".state.json"));
        }

        /// <summary>
        /// Checks the title, baud rate and start-button toggle of all three forms, which stay open
        /// side by side until Dispose.
        /// </summary>
        [Fact]
        public void The_three_stations_open_as_their_callers_open_them_and_start_their_ports()
        {
            // Open shows each form on the UI thread and keeps it for disposal.
            foreach (var ui in new Func<Form>[] { () => new TwoUsbDShowTestForm(), () => new TALRITECTwoUsbDShowTestForm(), () => new UsbDShowTestForm() }.Select(Open))
            {
                Assert.Equal("串口测试模式", ui.Get(f => f.Text));
                Assert.Equal("115200", ui.Get(f => Field<ComboBox>(f, "comboBoxBaudRate").Text));
                ui.Do(f => Field<Button>(f, "btnstart").PerformClick());
                Assert.Equal("退出", ui.Get(f => Field<Button>(f, "btnstart").Text));
                // The manager is only read after the start click, and Unit depends on it existing.
                Assert.NotNull(ui.Get(f => Field<UsbSerialPortManager>(f, "_portManager")));
                Assert.True(ui.Get(f => Field<System.Windows.Forms.Timer>(f, "timer1").Enabled), "the reconnect timer runs");
            }
        }

        [Fact]
        public void FH_station_takes_a_passing_and_a_failing_unit_through_the_handshake_to_their_verdicts()
        {
            // The first unit to shake hands lands in slot 1 (labelusb1), the second in slot 2
            // (labelusb2).
            var ui = Open(() => new TwoUsbDShowTestForm { StartPosition = FormStartPosition.CenterScreen });
            ui.Do(f => Field<Button>(f, "btnstart").PerformClick());
            var good = Unit(ui, "--ssid USBCAM-PASS");
            // The item dialog opens at the first unit's handshake. These tags are unticked before
            // it is confirmed.
            ChooseItems(ui, "35", "32", "31", "51", "52", "33", "34");
            Assert.Equal(good.Port, ui.Get(f => Field<Label>(f, "labelusb1").Text));
            var bad = Unit(ui, "--fail --ssid USBCAM-FAIL --version 9.9.9");
            Assert.Equal(bad.Port, ui.Get(f => Field<Label>(f, "labelusb2").Text));

            // Blocks until rows 2 to 12 have each left 未开始, 测试中 and 正在测试, for up to 40 seconds.
            var pass = Verdicts(ui, "dtGridView1", "testOK", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12");
            Assert.All(pass.Values, v => Assert.Equal("通过", v));
            // 1.0.3 is the passing unit's version, the same value the QR test expects from a unit
            // started without --version.
            Assert.Equal("1.0.3", ui.Get(f => Field<TextBox>(f, "textBoxVersion").Text));

            var fail = Verdicts(ui, "dtGridView2", "testOK2", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12");
            // Trim removes padding the station may put around a verdict.
            Assert.Equal(new[] { "失败", "通过", "通过", "不通过", "通过", "失败", "失败", "失败", "失败", "通过", "失败" }, fail.Values.Select(v => v.Trim()));
        }

        [Fact]
        public void FH_station_asks_the_infrared_off_question_after_the_infrared_on_question()
        {
            var ui = Open(() => new TwoUsbDShowTestForm { StartPosition = FormStartPosition.CenterScreen });
            ui.Do(f => Field<Button>(f, "btnstart").PerformClick());
            Unit(ui, "--ssid USBCAM-PASS");
            // Everything but 33 and 34 is unticked, so only the two infrared questions run.
            ChooseItems(ui, "35", "32", "31", "51", "52");

            // The operator passes the IR-on question, then fails the IR-off question.
            foreach (var (question, button) in new[] { ("红外灯开启后是否有明显效果？", "btn1"), ("红外灯关闭后是否有明显效果？", "btn2") })
            {
                // Read fresh on every poll. The field is null until the panel exists, hence the ?.
                // in the wait.
                Form Panel(Form f) => Field<Form>(f, "productRecodingSoundCheckMicform1");
                // PerformClick does nothing on a disabled button, so the wait also requires the
                // answer button to be enabled.
                Wait(() => ui.Get(f => Panel(f)?.Visible == true && Field<Label>(Panel(f), "labdesc").Text == question && Field<Button>(Panel(f), button).Enabled), question);
                // btn1 passes the question and btn2 fails it, giving 通过 for row 33 and 失败 for row
                // 34.
                ui.Do(f => Field<Button>(Panel(f), button).PerformClick());
            }
            Assert.Equal(new[] { "通过", "失败" }, Verdicts(ui, "dtGridView1", "testOK", "33", "34").Values);
        }

        [Fact]
        public void FH_station_in_QR_mode_shows_the_units_SSID_and_version_as_a_QR_code_and_runs_no_items()
        {
            // QR mode starts from buttonCreate instead of btnstart.
            var ui = Open(() => new TwoUsbDShowTestForm());
            ui.Do(f => Field<Button>(f, "buttonCreate").PerformClick());
            var unit = Unit(ui, "--ssid USBCAM-PASS");
            // The panel is found by its Tag. The suffix _1 names slot 1.
            Wait(() => ui.Get(f => f.Controls.OfType<Panel>().Any(p => (p.Tag as string) == "QRCodePanel_1")), "QR code");
            var texts = ui.Get(f => f.Controls.OfType<Panel>().First(p => (p.Tag as string) == "QRCodePanel_1").Controls.OfType<Label>().Select(l => l.Text).ToArray());
            Assert.Contains("SSID: USBCAM-PASS", texts);
            Assert.Contains("Version: 1.0.3", texts);
            Assert.Equal(unit.Port, ui.Get(f => Field<Label>(f, "labelusb1").Text));
            // No grid rows means no test items were run in this mode.
            Assert.Equal(0, ui.Get(f => Field<DataGridView>(f, "dtGridView1").Rows.Count));
        }

        [Fact]
        public void HX_station_answers_the_challenge_and_takes_a_passing_and_a_failing_unit_to_their_verdicts()
        {
            var ui = Open(() => new TALRITECTwoUsbDShowTestForm { StartPosition = FormStartPosition.CenterScreen });
            ui.Do(f => Field<Button>(f, "btnstart").PerformClick());
            // --hx makes the unit answer the HX challenge handshake.
            var good = Unit(ui, "--hx --ssid USBCAM-PASS");
            // The three unticked tags are the items left out for both slots.
            ChooseItems(ui, "HX-led", "HX-key", "HX-mic");
            Assert.Equal(good.Port, ui.Get(f => Field<Label>(f, "labelusb1").Text));
            var bad = Unit(ui, "--hx --fail --ssid USBCAM-FAIL");
            Assert.Equal(bad.Port, ui.Get(f => Field<Label>(f, "labelusb2").Text));

            string[] items = { "HX-gsensor", "HX-gps", "HX-sdcardstatus", "HX-soundcontrol", "HX-photo" };
            Assert.All(Verdicts(ui, "dtGridView1", "testOK", items).Values, v => Assert.Equal("通过", v));
            Assert.All(Verdicts(ui, "dtGridView2", "testOK2", items).Values, v => Assert.Equal("失败", v));

            // Unit 2 runs the items chosen at unit 1's handshake, without the ones left out.
            string[] Rows(string grid) => ui.Get(f => Field<DataGridView>(f, grid).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()).ToArray());
            // Slot 2 takes its item choice from slot 1's dialog, so HX-led is missing from its
            // grid too.
            Assert.DoesNotContain("HX-led", Rows("dtGridView2"));
            Assert.Equal(Rows("dtGridView1"), Rows("dtGridView2"));
        }

        [Fact]
        public void HX_station_slot_2_runs_its_manual_items_and_judges_as_slot_1_does()
        {
            var ui = Open(() => new TALRITECTwoUsbDShowTestForm { StartPosition = FormStartPosition.CenterScreen });
            ui.Do(f => Field<Button>(f, "btnstart").PerformClick());
            var one = Unit(ui, "--hx --ssid USBCAM-PASS");
            // Nothing is unticked, so the manual LED and key items run in both slots.
            ChooseItems(ui);
            var two = Unit(ui, "--hx --ssid USBCAM-PASS --key-num 3");
            // Each press line goes to the unit's standard input.
            one.Press("K1 K2");
            two.Press("K1 K2 K3");

            // Each unit has all its keys pressed (unit 2 has one more); the operator fails the LED of unit 1, then of unit 2.
            var verdicts = new List<string[]>();
            foreach (var n in new[] { "1", "2" })
            {
                // Appends the slot number, so slot 2 reads ProducKeyform2.
                Form Panel(Form f, string name) => Field<Form>(f, name + n);
                Wait(() => ui.Get(f => Panel(f, "productRecodingSoundCheckMicform")?.Visible == true && Field<Button>(Panel(f, "productRecodingSoundCheckMicform"), "btn2").Enabled), "LED panel " + n);
                ui.Do(f => Field<Button>(Panel(f, "productRecodingSoundCheckMicform"), "btn2").PerformClick());
                Wait(() => ui.Get(f => Panel(f, "ProducKeyform")?.Visible == true), "key panel " + n);
                // Slot 1's verdict column is testOK and slot 2's is testOK2.
                var rows = Verdicts(ui, "dtGridView" + n, n == "1" ? "testOK" : "testOK2", "HX-cpuid", "HX-led", "HX-key").Values;
                // The key panel's label becomes the fourth entry, after the cpuid, led and key
                // verdicts.
                verdicts.Add(rows.Append(ui.Get(f => Field<Label>(Panel(f, "ProducKeyform"), "labdesc").Text)).ToArray());
            }
            Assert.Equal(new[] { "通过", "失败", "通过", "按键测试：power menu" }, verdicts[0]);
            // Slot 2 must give the same four entries even though its unit has an extra key, K3.
            Assert.Equal(verdicts[0], verdicts[1]);
        }

        [Fact]
        public void USB_station_joins_a_reply_that_arrives_split_across_two_reads()
        {
            var ui = Open(() => new UsbDShowTestForm());
            ui.Do(f => Field<Button>(f, "btnstart").PerformClick());
            // split: true hands each read to the station in two halves, so the handshake below
            // only completes if the station joins them.
            var unit = Unit(ui, "--ssid USBCAM-PASS", split: true);
            ChooseItems(ui);
            Assert.Equal(unit.Port, ui.Get(f => Field<Label>(f, "labelusb1").Text));
        }

        // ---------- helpers ----------

        /// <summary>Answers the item dialog the first unit's handshake opens: the manual items are unticked, then 确定.</summary>
        private static void ChooseItems(Ui ui, params string[] untick)
        {
            // Polled through ui.Get, so OpenForms is read on the UI thread. The form argument goes
            // unused.
            Wait(() => ui.Get(f => Application.OpenForms.OfType<TestItemListForm>().Any()), "item dialog");
            ui.Do(f =>
            {
                var dialog = Application.OpenForms.OfType<TestItemListForm>().First();
                var list = Field<CheckedListBox>(dialog, "checkedListBox1");
                // Only the listed tags are unticked. Every other item keeps the state the dialog
                // gave it.
                for (int i = 0; i < list.Items.Count; i++)
                    if (untick.Contains(((TestItemListForm.CheckedListItem)list.Items[i]).Tag)) list.SetItemChecked(i, false);
                // button1 is the dialog's 确定 button.
                Field<Button>(dialog, "button1").PerformClick();
            });
        }

        /// <summary>Waits until every named row has a verdict, then returns them by row key.</summary>
        private static Dictionary<string, string> Verdicts(Ui ui, string grid, string column, params string[] keys)
        {
            // Captured by the poll, so the last snapshot is returned without a second read.
            Dictionary<string, string> now = null;
            Wait(() =>
            {
                // Column 0 holds the row key and must be non-null. A duplicate key makes
                // ToDictionary throw. A null verdict becomes "".
                now = ui.Get(f => Field<DataGridView>(f, grid).Rows.Cast<DataGridViewRow>()
                    .ToDictionary(r => r.Cells[0].Value.ToString(), r => r.Cells[column].Value?.ToString() ?? ""));
                // An empty cell is not one of the three pending texts, so it passes this check.
                return keys.All(k => now.ContainsKey(k) && now[k] != "未开始" && now[k] != "测试中" && now[k] != "正在测试");
            }, grid + " verdicts", 40);
            // Only the keys asked for are returned.
            return keys.ToDictionary(k => k, k => now[k]);
        }

        /// <summary>
        /// The form's _portManager is read, so this runs after the start or create click.
        /// </summary>
        private Linked Unit(Ui ui, string args, bool split = false)
        {
            var unit = new Linked(args, ui.Get(f => Field<UsbSerialPortManager>(f, "_portManager")), split);
            // Added before the wait, so a handshake timeout still stops the unit process.
            _open.Add(unit);
            // Either slot may take the port, depending on which is free.
            Wait(() => ui.Get(f => Field<Label>(f, "labelusb1").Text == unit.Port || Field<Label>(f, "labelusb2").Text == unit.Port), "handshake of " + unit.Port);
            return unit;
        }

        private Ui Open(Func<Form> create)
        {
            var ui = new Ui(create);
            _open.Add(ui);
            return ui;
        }

        /// <summary>
        /// Runs on the calling thread, which is why the tests call it inside ui.Get and ui.Do. A
        /// missing name gives a null FieldInfo and throws, and a private field of a base type is
        /// not found.
        /// </summary>
        private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Any).GetValue(owner);

        /// <summary>
        /// Checks done every 200 ms and throws TimeoutException, for example with "no item dialog",
        /// once the deadline passes (20 seconds by default).
        /// </summary>
        private static void Wait(Func<bool> done, string what, int seconds = 20)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > until) throw new TimeoutException("no " + what);
                Thread.Sleep(200);
            }
        }

        /// <summary>A stand-in unit process, its pty linked to the manager as a found port; split raises each read in two halves.</summary>
        private class Linked : IDisposable
        {
            /// <summary>
            /// The pty path the unit prints as its first line of output.
            /// </summary>
            public readonly string Port;
            private readonly Process _process;
            private readonly FileStream _pty;
            /// <summary>
            /// Volatile so both pump threads see Dispose set it.
            /// </summary>
            private volatile bool _closed;

            public Linked(string args, UsbSerialPortManager manager, bool split = false)
            {
                _process = Process.Start(new ProcessStartInfo("dotnet", "\"" + FindUnit() + "\" " + args)
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                });
                // Blocks until the unit prints its pty path.
                Port = _process.StandardOutput.ReadLine();
                // A buffer size of 1 turns off FileStream buffering, so writes reach the pty at
                // once and a read returns what is waiting.
                _pty = new FileStream(Port, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);

                // As UsbSerialPortManager.AddPort does for a port WMI found: a SerialPortWrapper
                // under the port's name, then the connect event.
                var wrapperType = typeof(UsbSerialPortManager).Assembly.GetType("VELSANIA.DashCam.UsbTest.SerialPortWrapper");
                // Constructor arguments are the port name and 115200, the baud the stations show.
                var wrapper = Activator.CreateInstance(wrapperType, Any, null, new object[] { Port, 115200 }, null);
                ((IDictionary)Field<object>(manager, "_activePorts")).Add(Port, wrapper);
                // The station queues its commands here instead of writing to a real SerialPort.
                // The thread below drains the queue.
                var queue = Field<ConcurrentQueue<string>>(wrapper, "_commandQueue");
                new Thread(() =>
                {
                    while (!_closed)
                    {
                        while (queue.TryDequeue(out var command))
                        {
                            // Each command goes out as ASCII with CR LF appended.
                            var line = Encoding.ASCII.GetBytes(command + "\r\n");
                            _pty.Write(line, 0, line.Length);
                            _pty.Flush();
                        }
                        Thread.Sleep(20);
                    }
                }) { IsBackground = true }.Start();
                new Thread(() =>
                {
                    var buffer = new byte[4096];
                    int n;
                    // Read blocks until the unit writes. The loop ends when a read returns 0 or
                    // the flag is seen after a read.
                    while (!_closed && (n = _pty.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        var data = Encoding.ASCII.GetString(buffer, 0, n);
                        // For a 7-byte read, the parts are 3 and 4 characters. ASCII keeps the
                        // character and byte counts equal.
                        foreach (var part in split ? new[] { data.Substring(0, n / 2), data.Substring(n / 2) } : new[] { data })
                            Raise(manager, "DataReceived", new SerialDataEventArgs(Port, part));
                    }
                }) { IsBackground = true }.Start();
                // Raised only after both threads are running, so nothing the station sends on
                // connect is dropped.
                Raise(manager, "PortStatusChanged", new PortStatusEventArgs(Port, true));
            }

            public void Press(string keys) => _process.StandardInput.WriteLine("press " + keys);

            /// <summary>
            /// Reads the event's backing delegate by name and invokes it with the manager as
            /// sender. With no handler the field is null and nothing happens.
            /// </summary>
            private static void Raise(UsbSerialPortManager manager, string name, EventArgs args) =>
                Field<Delegate>(manager, name)?.DynamicInvoke(manager, args);

            /// <summary>
            /// Walks up from the test output folder. For …/bin/Debug/net10.0 it tries
            /// dir/UsbUnit/net10.0 and dir/stubs/UsbUnit/bin/Debug/net10.0 at each level.
            /// </summary>
            private static string FindUnit()
            {
                // Trimming the trailing separator makes Name the last folder instead of an empty
                // string.
                var here = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
                for (var dir = here; dir != null; dir = dir.Parent)
                {
                    foreach (var dll in new[]
                    {
                        Path.Combine(dir.FullName, "UsbUnit", here.Name, "UsbUnit.dll"),
                        Path.Combine(dir.FullName, "stubs", "UsbUnit", "bin", here.Parent?.Name ?? "Debug", "net10.0", "UsbUnit.dll"),
                    })
                    {
                        if (File.Exists(dll)) return dll;
                    }
                }
                throw new FileNotFoundException("stubs/UsbUnit is not built");
            }

            public void Dispose()
            {
                // Set first so both threads stop at their next check.
                _closed = true;
                _process.StandardInput.Close();
                // Closing standard input ends the unit's input. The process gets 3 seconds to exit
                // before it is killed, and the pty is closed last.
                if (!_process.WaitForExit(3000)) _process.Kill();
                _pty.Dispose();
            }
        }
    }
}
