using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using QRCoder;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Production;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WifiScan;
namespace VELSANIA.DashCam.UsbTest
{
    public partial class TwoUsbDShowTestForm : Form
    {
        // 改为支持多个摄像头
        private readonly List<OpenCvSharp.VideoCapture> _captures = new List<OpenCvSharp.VideoCapture>();
        private readonly List<PictureBox> _pictureBoxes = new List<PictureBox>();
        /// <summary>
        /// Holds at most 1000 pairs of strings; FormClosing calls CompleteAdding on it, after which
        /// no further pair can be added.
        /// </summary>
        private BlockingCollection<(string, string)> _dataQueue = new BlockingCollection<(string, string)>(1000);
        /// <summary>
        /// One source for the whole life of the form. Its token goes to every UsbSerialPortManager
        /// that initusbport builds, and FormClosing cancels it before the manager is disposed.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private List<(string PortName, int Velue)> AvailablePorts = new List<(string, int)>(3);
        /// <summary>
        /// Space-separated ids of the items to test. It stays empty until the first device passes
        /// the handshake and the selection dialog closes; initDataGrid and button1_Click set it,
        /// and every later grid is filtered by the same list.
        /// </summary>
        private string msgidlist = "";
        /// <summary>
        /// Per-slot copy of Testlists, made on Load and made again and filtered for each handshake
        /// in initDataGrid. StartAutoTest walks it in enumeration order, and because each slot has
        /// its own dictionary, removing items for one slot never affects the other.
        /// </summary>
        private Dictionary<string, string> Testlists1;
        /// <summary>
        /// Slot 2's copy, handled like Testlists1 but chosen when the port matches labelusb2.
        /// </summary>
        private Dictionary<string, string> Testlists2;
        private Dictionary<string, string> Testlists3;
        /// <summary>
        /// Each value is "display name;method". Method 1 items are sent automatically in
        /// StartAutoTest. Method 2 items are manual steps driven by the grid and the embedded
        /// confirmation forms. Method 0 marks the final step, id 99, which is handled by
        /// showTestisOKForm. StartAutoTest sends commands in the order the per-device copy
        /// enumerates, so changing the order here changes the order the device receives them.
        /// </summary>
        private Dictionary<string, string> Testlists = new Dictionary<string, string>
        {
           {"2","软件版本号;1"},
           {"3","获取机器ID;1"},
           {"4","机器wifi名和wifi密码;1"},
           {"5","机器wifi信号值;1"},
           {"6","获取机器时间;1"},
           {"7","获取重力感应;1"},
           {"8","GPS测试;1"},
           {"10","SD卡的读写速度;1"},
           {"11","电流电压;1"},
           {"12","语音是否激活;1"},
           {"9","拍照测试;1"},
           {"35","Led灯测试;2"},
           {"32","按键检测;2"},
           {"31","麦克风和喇叭检测;2"},
           {"51","0号摄像头视频预览;2"},
            {"52","1号摄像头视频预览;2"},
           {"33","开启红外效果测试;2"},
           {"34","关闭红外效果测试;2"},
           {"53","2号摄像头视频预览;2"},
            {"54","3号摄像头视频预览;2"},
            {"55","4号摄像头视频预览;2"},
            {"56","5号摄像头视频预览;2"},
            {"57","6号摄像头视频预览;2"},
            {"58","7号摄像头视频预览;2"},
           {"99","恢复出厂设置;0"}
        };
        /// <summary>
        /// Number of key presses the slot 1 key test expects, taken from the handshake's "key num"
        /// field and passed to the key form as its SendCmd text; it is 0 when the field is absent.
        /// </summary>
        private int presskeycount1 = 0;
        /// <summary>
        /// Slot 2's expected key count, set the same way from that device's handshake.
        /// </summary>
        private int presskeycount2 = 0;
        private int presskeycount3 = 0;
        /// <summary>
        /// Replaced whenever initusbport runs. The event handlers read this field each time rather
        /// than holding their own reference, so they always send through the current manager.
        /// </summary>
        private UsbSerialPortManager _portManager;
        /// <summary>
        /// Built in initusbCamera over the two slot picture boxes. It also receives the port
        /// manager at construction, so initusbport has to run before initusbCamera.
        /// </summary>
        private OptimizedMultiCameraCapture _cameraManager;
        /// <summary>
        /// True while slot 1 holds a device that passed the handshake. UpdatePortStatus sets it; a
        /// disconnect, a failed check or UpdateTestStatus clears it; timer1 reads it together with
        /// the grid's row count to decide whether to resend the handshake.
        /// </summary>
        private bool dotest1 = false;
        /// <summary>
        /// Slot 2's flag, with the same rules. Slot 2 is claimed only when slot 1 is already taken.
        /// </summary>
        private bool dotest2 = false;

        /// <summary>
        /// Confirmation form for slot 1's camera checks and final step. Each slot keeps one
        /// reference per kind of embedded form, and before a new question is shown the visible
        /// forms of that slot are closed, so the top panel holds one live question at a time.
        /// </summary>
        ProductFrmManualTest productFrmManualTest1;
        /// <summary>
        /// Slot 2's confirmation form, hosted in splitContainer3 instead of splitContainer2.
        /// </summary>
        ProductFrmManualTest productFrmManualTest2;
        /// <summary>
        /// Key-test forms for the two slots. showautotestResult drops key reports for a slot whose
        /// key form is not visible.
        /// </summary>
        ProducKeyON ProducKeyform1;
        ProducKeyON ProducKeyform2;
        /// <summary>
        /// Question form used for the microphone, IR and LED checks of slot 1. Each check builds a
        /// new instance and replaces this reference.
        /// </summary>
        ProductRecodingSoundCheckMic productRecodingSoundCheckMicform1;
        /// <summary>
        /// Slot 2's question form, built the same way inside splitContainer3.Panel1.
        /// </summary>
        ProductRecodingSoundCheckMic productRecodingSoundCheckMicform2;
        /// <summary>
        /// Index of the last slot 1 row started through dtGridView1_CellContentClick. doManualtest1
        /// only starts a "未开始" row that lies below it, and initDataGrid resets it to 0 for every
        /// new grid.
        /// </summary>
        private int CurrentTestOrderSort1 = 0;
        /// <summary>
        /// Slot 2's counterpart, set by dtGridView2_CellContentClick and read by doManualtest2.
        /// </summary>
        private int CurrentTestOrderSort2 = 0;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Filled once in the Shown handler. If it is empty, every WifiTimer tick skips the scan.
        /// </summary>
        private IList<WifiConnector.WirelessNetworkInterface> LocalnetworkInterfacelist = new List<WifiConnector.WirelessNetworkInterface>();
        /// <summary>
        /// Set only by buttonCreate_Click. While it is true, a passing handshake asks for the
        /// version and the Wi-Fi name and shows a QR panel instead of building a test grid, and a
        /// disconnect also removes that slot's QR panel.
        /// </summary>
        private bool isCreateQRCode = false;
        /// <summary>
        /// It starts empty and is rewritten from each msg_id 4 reply that arrives outside QR mode.
        /// </summary>
        private string wifipre = "";//WIFI名称的前缀字符串用来搜索设备的WIFI
        /// <summary>
        /// SSID that slot 1's device reported for msg_id 4. ScanWifiList compares each network name
        /// with it exactly, and while it is empty no network is credited to slot 1.
        /// </summary>
        private string wifiname1 = "";
        /// <summary>
        /// Slot 2's reported SSID, used the same way.
        /// </summary>
        private string wifiname2 = "";
        /// <summary>
        /// Version text from slot 1's msg_id 2 reply with "Version=" removed. ShowQRCodeForm prints
        /// it under that slot's QR code, which is why the version query is sent before the Wi-Fi
        /// query.
        /// </summary>
        private string dev1Version = "";
        /// <summary>
        /// Slot 2's version text. ParsingData stores here any version reply whose port is not slot
        /// 1's.
        /// </summary>
        private string dev2Version = "";

        /// <summary>
        /// Item selection dialog. initDataGrid shows it modally for the first device, and
        /// button1_Click shows it again when the operator wants to change the list.
        /// </summary>
        TestItemListForm testItemListform;
        /// <summary>
        /// True only while initDataGrid has the selection dialog open.
        /// </summary>
        private bool showtestlisting = false;
        /// <summary>
        /// Ticks counted by timer1 while slot 1 is free and its grid is empty. At 5 the handshake
        /// is resent and the count goes back to 0, so with a 3000 ms tick the retry comes about
        /// every 15 s.
        /// </summary>
        private int waittimes1 = 0;
        /// <summary>
        /// Slot 2's tick counter, with the same rule.
        /// </summary>
        private int waittimes2 = 0;
        /// <summary>
        /// Guards the slot-claiming logic in UpdatePortStatus, which can be entered from different
        /// worker threads at the same time.
        /// </summary>
        private readonly object _testLock = new object();
        /// <summary>
        /// Only the window and the baud rate are set up here. Ports, cameras and timer1 wait for
        /// the start button or the QR button.
        /// </summary>
        public TwoUsbDShowTestForm()
        {
            InitializeComponent();
            this.Text = "串口测试模式";
            this.WindowState = FormWindowState.Maximized;
            // Index 2 selects 115200, the last of the three designer items.
            comboBoxBaudRate.SelectedIndex = 2;
        }
        /// <summary>
        /// Because this is async void, btnstart_Click and buttonCreate_Click carry on as soon as
        /// the first await yields. The manager is given _portManager when it is built, so the port
        /// manager must already exist.
        /// </summary>
        private async void initusbCamera()
        {
            // 初始化多摄像头管理器
            _cameraManager = new OptimizedMultiCameraCapture(
                new[] { pictureBox1, pictureBox2 }, // 根据实际摄像头数量添加
               _portManager);

            // Camera status messages only go to the console and not to the Serilog log.
            _cameraManager.CameraStatusChanged += message =>
            {
                Console.WriteLine(message);
            };

            // The callers never wait for this to finish. Each slot's stream is tied to its device
            // later with StartCameraBySerialPort and slot index 0 or 1.
            await _cameraManager.StartAllCamerasAsync();
        }
        /// <summary>
        /// Creates a fresh port manager and hooks its three events. Each handler checks the form
        /// first and then uses Invoke, because the manager raises the events off the UI thread.
        /// btnstart_Click and buttonCreate_Click each call this once.
        /// </summary>
        private void initusbport()
        {
            // The constructor selects index 2, so this check fails only if the selection has been
            // cleared.
            if (comboBoxBaudRate.SelectedIndex >= 0)
            {
                // 释放旧的端口管理器（如果存在）
                _portManager?.Dispose();
                // The pause gives the old manager's ports time to close before the same ports are
                // opened again at the new baud rate.
                Thread.Sleep(500);
                // The combo box is a drop-down list of fixed numbers, so Parse only sees one of
                // 9600, 19200 or 115200.
                int sbaudrate = int.Parse(comboBoxBaudRate.Text);
                // The form's single cancellation token is shared with every manager built here.
                _portManager = new UsbSerialPortManager(sbaudrate, _cts.Token);
                // 注册事件处理
                _portManager.DataReceived += (s, e) =>
                {
                    // An exception thrown inside the Invoke delegate on the UI thread is rethrown
                    // on this thread, so it lands in the catch blocks below and is logged instead
                    // of escaping to the serial event.
                    try
                    {
                        // 检查窗体是否已释放
                        if (this.IsDisposed || !this.IsHandleCreated) return;

                        // The serial event is raised off the UI thread. Invoke blocks that thread
                        // until the UI has logged and split the data. The form is checked again
                        // inside the delegate because it can be disposed between the outer check
                        // and the dispatch.
                        this.Invoke(new Action(() =>
                        {
                            // 再次检查窗体状态（防止在调度时释放）
                            if (!this.IsDisposed)
                            {
                                // Serial traffic in this form is written with Log.Error, so it
                                // stays in the log under any minimum level up to Error.
                                Log.Error($"串口 {e.PortName}接收到数据：  {e.Data}{Environment.NewLine}");
                                // Partial lines wait for the rest of the reply; whole lines are parsed in order.
                                _portManager.ParseLinesInOrder(e.PortName, e.Data, ParsingData);
                                // The Wi-Fi scan timer only starts once some device has sent data.
                                // Before that, wifipre is empty and there is nothing to match.
                                if (!WifiTimer.Enabled)
                                {
                                    // Setting Enabled starts the timer once; later data finds it
                                    // running and leaves it alone.
                                    WifiTimer.Enabled = true;
                                }
                            }
                        }));
                    }
                    catch (ObjectDisposedException)
                    {
                        // 窗体已释放，忽略此异常
                    }
                    catch (Exception ex)
                    {
                        // 记录其他异常
                        Log.Error($"处理接收数据时出错: {ex.Message}");
                    }
                };

                // Connection changes drive slot ownership: a new port starts the handshake, and a
                // lost port frees whichever slot holds its name.
                _portManager.PortStatusChanged += (s, e) =>
                {
                    try
                    {
                        if (this.IsDisposed || !this.IsHandleCreated) return;

                        this.Invoke(new Action(() =>
                        {
                            if (!this.IsDisposed)
                            {
                                Log.Error($"[系统] 串口 {e.PortName} {(e.IsConnected ? "已连接" : "已断开")}{Environment.NewLine}");
                               
                                // A new connection does not claim a slot. It only starts the
                                // handshake, and the slot is taken when the reply to msg_id 1
                                // passes the check.
                                if (e.IsConnected)
                                {
                                    // 串口连接成功
                                    SendCheckCMD(e.PortName);
                                    
                                }
                                else
                                {
                                    // This handler runs on the UI thread, and UpdatePortStatus
                                    // must not take its lock there, so the release is queued to
                                    // the thread pool instead.
                                    _ = Task.Run(() => UpdatePortStatus(e.PortName, -1));
                                }
                            }
                        }));
                    }
                    catch (ObjectDisposedException)
                    {
                        // 窗体已释放，忽略此异常
                    }
                    catch (Exception)
                    {
                    }
                };

                // Only updates the status text with the number of ports the manager reports; slots
                // are not touched here.
                _portManager.PortListUpdated += (s, e) =>
                {
                    if (this.IsDisposed || !this.IsHandleCreated)
                        return;
                    this.Invoke(new Action(() =>
                    {
                        if (IsHandleCreated)
                        {
                            lblStatus.Text = $"检测到 {e.AvailablePorts.Count} 个USB串口";
                        }
                    }));
                };
            }
        }



        /// <summary>
        /// The wireless adapter list is read once here. WifiTimer_Tick scans only if an adapter was
        /// found.
        /// </summary>
        private async void TwoUsbDShowTestForm_Shown(object sender, EventArgs e)
        {
            // The result decides whether WifiTimer_Tick ever scans. The list is not read again
            // later, so an adapter plugged in afterwards is not seen.
            LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames("");
            if (LocalnetworkInterfacelist.Count == 0)
            {
                AutoClosingMessageBox.Show("电脑需要无线网卡", "提示", 40000);
            }

            // Without the extra new-row, every row in the grids comes from initDataGrid, so the
            // Value.ToString calls on the id and method cells in doManualtest and the click
            // handlers always find a value.
            dtGridView1.AllowUserToAddRows = false;
            dtGridView2.AllowUserToAddRows = false;
            // Sorting is turned off because rows are found by position. The manual sequence
            // compares row indexes, so a sorted grid would change which row runs next.
            foreach (DataGridViewColumn c in dtGridView1.Columns)
            {
                c.SortMode = DataGridViewColumnSortMode.NotSortable; // 禁用排序
            }
            foreach (DataGridViewColumn c in dtGridView2.Columns)
            {
                c.SortMode = DataGridViewColumnSortMode.NotSortable; // 禁用排序
            }
            // PortListUpdated fills the status label once ports are found.
            lblStatus.Text = "";
            // An empty slot label means the slot is free. UpdatePortStatus, StartAutoTest,
            // showautotestResult, ScanWifiList and timer1 all find a slot by comparing a port name
            // with these texts, so they have to start empty.
            labelusb1.Text = "";
            labelusb2.Text = "";
        }

        /// <summary>
        /// The same button starts the session and later closes the form; the QR button offers the
        /// same exit.
        /// </summary>
        private async void btnstart_Click(object sender, EventArgs e)
        {
            // The button text is the state. "开始" (Start) opens the ports and cameras once, and the
            // changed text turns the next click into closing the form.
            if (btnstart.Text == "开始")
            {
                // 初始化串口
                initusbport();

                // 初始化摄像头
                initusbCamera();
                // timer1 starts only here, so the handshake retries do not run in QR mode.
                timer1.Start();
                btnstart.Text = "退出";
            }
            else
            {
                // Closing runs TwoUsbDShowTestForm_FormClosing, which stops the cameras and
                // disposes the ports.
                this.Close();
            }
        }

        /// <summary>
        /// Called without await from the connect handler and from timer1, so several of these
        /// sequences can run at the same time, one per port, each lasting about two seconds. The
        /// reply is not read here; it comes back later through DataReceived and ParsingData.
        /// </summary>
        private async void SendCheckCMD(string portName)
        {
            string data;
            // The first message carries the host's local time as yyyy-MM-dd HH:mm:ss. The
            // handshake request follows one second later, and its reply is handled by ParsingData.
            data = "msg_id=00 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            _portManager.SendCommand(portName, data);
            Log.Error($"[{portName} 发送] {data}{Environment.NewLine}");
            await Task.Delay(1000);
            data = "msg_id=1";
            _portManager.SendCommand(portName, data);
            Log.Error($"[{portName} 发送] {data}{Environment.NewLine}");
            await Task.Delay(1000);
        }

        /// <summary>
        /// newValue 1 claims the first free slot for a device that passed the handshake. 0 is sent
        /// after a failed handshake. -1 is sent when a port disconnects and releases the slot that
        /// holds that port name.
        /// </summary>
        public void UpdatePortStatus(string portName, int newValue)
        {
            // The lock holds across Invoke, which blocks until the UI thread has run the delegate.
            // Two handshakes therefore cannot both see dotest1 as false and claim slot 1. This
            // lock must never be taken on the UI thread, or Invoke would deadlock.
            lock (_testLock)
            {
                // Claiming goes by the dotest flags, not by the labels: slot 1 is taken first, and
                // slot 2 only when slot 1 is busy. With both busy nothing changes, and outside QR
                // mode the following initDataGrid call finds no label matching the port, so that
                // device gets no grid.
                if (newValue == 1)
                {
                    if (dotest1 == false)
                    {
                        // The flag and the label change inside Invoke while the lock is still
                        // held, so the next caller waiting on the lock already sees slot 1 as
                        // taken once the handle exists.
                        this.Invoke(new Action(() =>
                        {
                            if (this.IsHandleCreated)
                            {
                                labelusb1.Text = portName;
                                //找到设备，先设置摄像头为黑屏
                                dotest1 = true;
                                // A 1×1 black image stretched to fill the box blanks the previous
                                // device's last frame until the new stream starts.
                                Bitmap blackbmp = new Bitmap(1, 1);
                                blackbmp.SetPixel(0, 0, Color.Black);
                                pictureBox1.Image = blackbmp;
                                // Lists the active ports in the log when a slot is claimed; the
                                // loop writes nothing else.
                                var items = _portManager.GetActivePorts();
                                for (int i = 0; i < items.Count(); i++)
                                {
                                    Log.Error("_portManager.GetActivePorts()" + _portManager.GetActivePorts()[i]);
                                }
                                // The second argument is the slot index. 0 sends frames to
                                // pictureBox1, which is the first box passed to the camera manager
                                // in initusbCamera.
                                _cameraManager.StartCameraBySerialPort(portName, 0);
                                pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
                            }
                        }));
                    }
                    else if (dotest2 == false)
                    {
                        this.Invoke(new Action(() =>
                        {
                            labelusb2.Text = portName;
                            dotest2 = true;
                            Bitmap blackbmp = new Bitmap(1, 1);
                            blackbmp.SetPixel(0, 0, Color.Black);
                            pictureBox2.Image = blackbmp;
                            var items = _portManager.GetActivePorts();
                            for (int i = 0; i < items.Count(); i++)
                            {
                                Log.Error("_portManager.GetActivePorts()" + _portManager.GetActivePorts()[i]);
                            }
                            _cameraManager.StartCameraBySerialPort(portName, 1);
                            pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
                        }));
                    }
                }//检测成功
                else if (newValue == 0)
                {
                    // This branch only touches a slot whose label is empty, meaning a slot no
                    // device has claimed. An occupied slot is never reset by a failed handshake
                    // from another port.
                    if (labelusb1.Text == "")
                    {
                        this.Invoke(new Action(() =>
                        {
                            labelusb1.Text = "";
                            dotest1 = false;
                            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
                            // The checkerror image marks a failed check; a disconnect shows the
                            // drop image instead.
                            pictureBox1.Image = Properties.Resources.checkerror;
                            // A slot left in full screen is moved back into its own panel.
                            if (btnfull1.Text == "退出全屏")
                            {
                                btnfull1.PerformClick();
                            }
                        }));
                    }
                    else if (labelusb2.Text == "")
                    {
                        this.Invoke(new Action(() =>
                        {
                            labelusb2.Text = "";
                            dotest2 = false;
                            pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
                            pictureBox2.Image = Properties.Resources.checkerror;
                            if (btnfull2.Text == "退出全屏")
                            {
                                btnfull2.PerformClick();
                            }
                        }));
                    }
                }//找到设备后突然断开
                else if (newValue == -1)
                {
                    // A port that holds neither slot, such as one that never passed the handshake,
                    // leaves every slot as it is.
                    if (labelusb1.Text == portName)
                    {
                        this.Invoke(new Action(() =>
                        {
                            labelusb1.Text = "";
                            // Clearing the rows here matters because timer1 treats "slot free and
                            // grid empty" differently from "slot free and grid still has rows".
                            dotest1 = false; dtGridView1.Rows.Clear();
                            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
                            pictureBox1.Image = Properties.Resources.drop;
                            // Any question still open for this slot is closed, since its rows were
                            // just cleared and there is nothing left for the answer to belong to.
                            if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                            {
                                productFrmManualTest1.Close();
                            }
                            if (ProducKeyform1 != null && ProducKeyform1.Visible)
                            {
                                ProducKeyform1.Close();
                            }
                            if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                            {
                                productRecodingSoundCheckMicform1.Close();
                            }
                            // Only the QR panel for this slot is removed. The other slot's panel
                            // uses a different tag.
                            if (isCreateQRCode)
                            {
                                CloseQRCodePanel(dtGridView1);
                            }
                            // Leaving full screen moves panelVideo1 back into panel4 before the
                            // slot is reused.
                            if (btnfull1.Text == "退出全屏")
                            {
                                btnfull1.PerformClick();
                            }
                        }));
                    }
                    else if (labelusb2.Text == portName)
                    {
                        // Slot 2 is released the same way, with its own forms, QR panel and
                        // full-screen button.
                        this.Invoke(new Action(() =>
                        {
                            labelusb2.Text = "";
                            dotest2 = false; dtGridView2.Rows.Clear();
                            pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
                            pictureBox2.Image = Properties.Resources.drop;
                            if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                            {
                                productFrmManualTest2.Close();
                            }
                            if (ProducKeyform2 != null && ProducKeyform2.Visible)
                            {
                                ProducKeyform2.Close();
                            }
                            if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                            {
                                productRecodingSoundCheckMicform2.Close();
                            }
                            if (isCreateQRCode)
                            {
                                CloseQRCodePanel(dtGridView2);
                            }
                            if (btnfull2.Text == "退出全屏")
                            {
                                btnfull2.PerformClick();
                            }
                        }));
                    }

                }
            }
        }

        /// <summary>
        /// The reset waits 5 seconds after the call. When the delay ends, the slot is matched by
        /// port name again, so a slot already taken by another port is left alone.
        /// </summary>
        public async void UpdateTestStatus(string portName, int newValue)
        {
            // Any value other than -1 does nothing.
            if (newValue == -1)
            {
                await DelayedFunction.ExecuteAfterDelayAsync(() =>
                {
                    if (labelusb1.Text == portName)
                    {
                        // Only the flag is cleared. The label and the rows stay, so timer1 sees a
                        // free slot that still has rows and resends the handshake on every tick.
                        dotest1 = false;
                    }
                    else if (labelusb2.Text == portName)
                    {
                        dotest2 = false;
                    }
                }, 5000);
            }
        }

        /// <summary>
        /// This can start on the UI thread, when the first device's grid is built through the
        /// selection dialog, or on a ParsingData worker thread for later devices, so the step that
        /// touches controls is wrapped in Invoke. With the full list, each of the 25 items waits
        /// 500 ms except photo test 9 at 1500 ms: 24 × 500 + 1500 = 13500 ms, then 1500 ms more
        /// before the first manual item, about 15 s in all.
        /// </summary>
        private async void StartAutoTest(string portName)
        {
            if (portName == labelusb1.Text)
            {
                // Commands go out in the copy's order without waiting for any reply. Replies are
                // matched to rows by id later, not by the order in which they arrive.
                foreach (var kv in Testlists1)
                {
                    string KeySend = kv.Key;
                    // Only method-1 items are sent in this pass. Other items still take part in
                    // the pacing below, so each one adds at least 500 ms.
                    if (kv.Value.Split(";")[1] == "1")
                    {
                        string data;
                        data = "msg_id=" + KeySend;
                        _portManager.SendCommand(portName, data);
                        Log.Error($"[{portName} 发送] {data}{Environment.NewLine}");
                    }
                    // The photo test (9) gets 1500 ms before the next command, presumably so its
                    // capture has time to finish. Every other item gets 500 ms.
                    if (KeySend == "9")
                    {
                        await Task.Delay(1500);
                    }
                    else
                    {
                        await Task.Delay(500);
                    }
                }

                // After a 1.5 s pause, only the first method-2 item in the list is started. The
                // rest run one after another through doManualtest1, which each confirmation
                // callback calls.
                await Task.Delay(1500);
                Log.Error($"[{portName} 发送人工指令]");
                // The second pass looks only for the first manual item; automatic and final items
                // are passed over here.
                foreach (var kv in Testlists1)
                {
                    string KeySend = kv.Key;
                    if (kv.Value.Split(";")[1] == "2")
                    {
                        // The key test has no device command to start it. It opens the key form on
                        // the UI thread through doManualtest1.
                        if (KeySend == "32") //按键测试
                        {
                            this.Invoke(new Action(() =>
                            {
                                doManualtest1();
                            }));
                            // Returning here means method-0 items (99) are never started from
                            // StartAutoTest. They are reached through doManualtest1.
                            return;
                        }
                        else
                        {
                            // In the default order the first manual item is 35, the LED check. Its
                            // id is sent, the device's reply opens the LED question in
                            // showautotestResult, and the answer calls doManualtest1, which moves
                            // on to the next due row, the key test 32.
                            string data;
                            data = "msg_id=" + KeySend;
                            _portManager.SendCommand(portName, data);
                            Log.Error($"[{portName} 发送] {data}{Environment.NewLine}");
                            return;

                        }
                    }
                }
            }
            else if (portName == labelusb2.Text)
            {
                // Slot 2 runs the same two passes over Testlists2, with the same pacing.
                foreach (var kv in Testlists2)
                {
                    string KeySend = kv.Key;
                    if (kv.Value.Split(";")[1] == "1")
                    {
                        string data;
                        data = "msg_id=" + KeySend;
                        _portManager.SendCommand(portName, data);
                        Log.Error($"[{portName} 发送] {data}{Environment.NewLine}");
                    }
                    if (KeySend == "9")
                    {
                        await Task.Delay(1500);
                    }
                    else
                    {
                        await Task.Delay(500);
                    }
                }

                await Task.Delay(1500);
                Log.Error($"[{portName} 发送人工指令]");
                foreach (var kv in Testlists2)
                {
                    string KeySend = kv.Key;
                    if (kv.Value.Split(";")[1] == "2")
                    {
                        if (KeySend == "32") //按键测试
                        {
                            this.Invoke(new Action(() =>
                            {
                                doManualtest2();
                            }));
                            return;
                        }
                        else
                        {
                            string data;
                            data = "msg_id=" + KeySend;
                            _portManager.SendCommand(portName, data);
                            Log.Error($"[{portName} 发送] {data}{Environment.NewLine}");
                            return;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// This shows the closing confirmation for id 99 inside the slot's top panel. Both answers
        /// send msg_id 99 and restore the panel, so the result only closes the run; it does not
        /// change any row.
        /// </summary>
        private void showTestisOKForm(string portName)
        {
            if (portName == labelusb1.Text)
            {
                // The top panel is resized and its other children are hidden before the
                // confirmation form is added.
                hidePanel1ctr();
                // A form that is still visible is reused and brought forward instead of being
                // stacked a second time.
                if (productFrmManualTest1 == null || productFrmManualTest1.IsDisposed || !productFrmManualTest1.Visible)
                {
                    productFrmManualTest1 = new ProductFrmManualTest($"测试完毕请检查测试结果", "", null);

                    productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                    // A non-top-level form is hosted as a child control. That is what lets it sit
                    // inside the split container panel.
                    productFrmManualTest1.TopLevel = false; // 关键设置
                    productFrmManualTest1.Dock = DockStyle.Fill;
                    productFrmManualTest1.Location = new Point(0, 0);
                    splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                    productFrmManualTest1.Size = this.splitContainer2.Panel1.ClientSize;
                    productFrmManualTest1.SetCallback((result) =>
                    {
                        // 处理返回结果
                        if (productFrmManualTest1.FormResult == DialogResult.OK)
                        {
                            string data = "msg_id=99";
                            _portManager.SendCommand(portName, data);
                            Log.Error($"[{portName} 发送] {data}{Environment.NewLine}");
                            // 65 is the height the top panel returns to once the confirmation is
                            // answered. hidePanel1ctr set it to at most 200.
                            splitContainer2.SplitterDistance = 65;
                            // Restoring visibility on every child also shows the closed form if it
                            // is still in the collection.
                            foreach (Control c in splitContainer2.Panel1.Controls)
                            {
                                c.Visible = true;
                            }
                        }
                        else
                        {
                            string data = "msg_id=99";
                            _portManager.SendCommand(portName, data);
                            Log.Error($"[{portName} 发送] {data}{Environment.NewLine}");
                            splitContainer2.SplitterDistance = 65;
                            foreach (Control c in splitContainer2.Panel1.Controls)
                            {
                                c.Visible = true;
                            }
                        }
                    });
                    productFrmManualTest1.Show();
                }
                else
                {
                    productFrmManualTest1.BringToFront();
                    productFrmManualTest1.Focus();
                }
            }
            else if (portName == labelusb2.Text)
            {
                // Slot 2 uses splitContainer3 and its own form reference, with the same reuse
                // rule.
                hidePanel2ctr();
                if (productFrmManualTest2 == null || productFrmManualTest2.IsDisposed || !productFrmManualTest2.Visible)
                {
                    productFrmManualTest2 = new ProductFrmManualTest($"测试完毕请检查测试结果", "", null);

                    productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                    productFrmManualTest2.TopLevel = false; // 关键设置
                    productFrmManualTest2.Dock = DockStyle.Fill;
                    productFrmManualTest2.Location = new Point(0, 0);
                    splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                    productFrmManualTest2.Size = this.splitContainer3.Panel1.ClientSize;
                    productFrmManualTest2.SetCallback((result) =>
                    {
                        // 处理返回结果
                        if (productFrmManualTest2.FormResult == DialogResult.OK)
                        {
                            string data = "msg_id=99";
                            _portManager.SendCommand(portName, data);
                            Log.Error($"[{portName} 发送] {data}{Environment.NewLine}");
                            splitContainer3.SplitterDistance = 65;
                            foreach (Control c in splitContainer3.Panel1.Controls)
                            {
                                c.Visible = true;
                            }
                        }
                        else
                        {
                            string data = "msg_id=99";
                            _portManager.SendCommand(portName, data);
                            Log.Error($"[{portName} 发送] {data}{Environment.NewLine}");
                            splitContainer3.SplitterDistance = 65;
                            foreach (Control c in splitContainer3.Panel1.Controls)
                            {
                                c.Visible = true;
                            }
                        }
                    });
                    productFrmManualTest2.Show();
                }
                else
                {
                    productFrmManualTest2.BringToFront();
                    productFrmManualTest2.Focus();
                }
            }
        }


        /// <summary>
        /// ParseLinesInOrder hands each complete line here. The work moves to the thread pool, so
        /// anything below that touches controls goes through Invoke, either here or in the methods
        /// it calls.
        /// </summary>
        private async Task ParsingData(string PortName, string data)
        {
            await Task.Run(() =>
            {
                // The split is only used for its length. A Split result always has at least one
                // element, so every non-empty line goes on to the JSON parse.
                string[] parts = data.Split(",");
                if (parts.Length > 0)
                {
                    JObject json = null;
                    // 解析 JSON
                    try
                    {
                        // The cast needs a JSON object. A JSON array or a bare value makes the
                        // cast throw, which is logged the same way as a parse error and leaves
                        // json null, so the line is dropped.
                        json = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(data);
                    }
                    catch (Exception ex)
                    {
                        // 记录错误日志
                        Log.Error(data + " 数据解析出错: " + ex.Message);
                    }
                    if (json == null)
                    {
                        return;
                    }
                    // msg_id 1 is the power-on handshake reply. Its "info" field is itself a
                    // key=value string, and ParseKeyValueString turns it into a dictionary.
                    if (json["msg_id"].ToString() == "1")  //开机握手
                    {
                        Dictionary<string, string> dict = Tools.ParseKeyValueString(json["info"].ToString());

                        // The handshake needs the keys ciphertext, cipherlen, iv and msgid, and
                        // cipherlen must parse as an integer. A missing key or a non-numeric
                        // length throws inside this Task and is not caught here, so the port gets
                        // no slot.
                        if (Tools.checkFHDevInfo(dict["ciphertext"], int.Parse(dict["cipherlen"]), dict["iv"]))
                        {
                            // The slot is assigned before the grid is built. initDataGrid and
                            // StartAutoTest pick the grid by comparing the port with labelusb1 and
                            // labelusb2, which UpdatePortStatus fills in.
                            UpdatePortStatus(PortName, 1);
                            if (!isCreateQRCode)
                            {
                                // "key num" is optional. When it is present, it sets how many
                                // presses the key test expects. When it is absent, the count is 0.
                                if (dict.ContainsKey("key num"))
                                {
                                    // A "key num" value that is not an integer throws here, before
                                    // any grid is built.
                                    initDataGrid(PortName, dict["msgid"], int.Parse(dict["key num"]));
                                }
                                else
                                {
                                    initDataGrid(PortName, dict["msgid"]);
                                }
                            }
                            else
                            {
                                // In QR mode no tests run. Only the version (2) and Wi-Fi (4)
                                // queries are sent. Version goes first so dev1Version or
                                // dev2Version is already set when the reply to 4 builds the QR
                                // panel.
                                Task.Delay(1000);
                                string cmd = "msg_id=2";
                                _portManager.SendCommand(PortName, cmd);
                                Task.Delay(500);
                                // This sleep blocks the worker thread for 500 ms between the
                                // version query and the Wi-Fi query.
                                Thread.Sleep(500);
                                cmd = "msg_id=4";
                                _portManager.SendCommand(PortName, cmd);
                            }
                        }
                        else
                        {
                            // The warning box appears for each failed check. The port then stays
                            // without a slot until a later handshake from it passes.
                            AutoClosingMessageBox.Show("机器协议校验不通过", "错误", 40000);
                            Log.Error(data + "握手协议校验不对");
                            // A failed check marks the slot as lost. UpdatePortStatus only acts on
                            // a slot whose label is still empty, so a slot that already belongs to
                            // a device is left alone.
                            UpdatePortStatus(PortName, 0);
                        }
                    }
                    else if (json["msg_id"].ToString() == "2") //获取软件版本号
                    {
                        string msgid = json["msg_id"].ToString();
                        string info = json["info"].ToString();
                        // The version row is written first; the comparison with the reference
                        // version happens inside showautotestResult.
                        showautotestResult(PortName, msgid, info);
                        if (PortName == labelusb1.Text)
                        {
                            // The stored version drops the "Version=" prefix. For example,
                            // "Version=1.0.3" is kept as "1.0.3" and later printed under the QR
                            // code.
                            dev1Version = info.Replace("Version=", "");
                        }
                        else
                        {
                            dev2Version = info.Replace("Version=", "");
                        }

                    }
                    else if (json["msg_id"].ToString() == "4")
                    {
                        // In QR mode the reply to 4 only produces the QR panel: no row is written
                        // and wifipre is not changed.
                        if (isCreateQRCode)
                        {
                            string info = json["info"].ToString();
                            try
                            {
                                // The SSID is the text after the first '=' in the first
                                // comma-separated field. For example, "SSID=CAM-0001,PWD=x" gives
                                // "CAM-0001". A reply with no '=' throws, which is caught and only
                                // logged.
                                string ssid = info.Split(",")[0].Split("=")[1];
                                // Any port that is not slot 1 is treated as slot 2 here.
                                string version = (PortName == labelusb1.Text ? dev1Version : dev2Version);
                                ShowQRCodeForm(ssid, version, PortName == labelusb1.Text);
                            }
                            catch (Exception ex)
                            {
                                Log.Error($"解析SSID失败: {ex.Message}");
                            }
                        }
                        else
                        {
                            // Outside QR mode the reply sets the scan prefix and then goes through
                            // the normal row update, which also sets wifiname1 or wifiname2.
                            string msgid = json["msg_id"].ToString();
                            string info = json["info"].ToString();
                            try
                            {
                                // wifipre becomes the part of the SSID before the first '-'. For
                                // example, "SSID=CAM-0001,..." gives "CAM". ScanWifiList uses this
                                // prefix to find the devices' access points. A reply in another
                                // shape leaves the previous prefix unchanged.
                                wifipre = info.Split(",")[0].Split("=")[1].Split("-")[0];
                            }
                            catch
                            {
                                // 静默是弄 不做任何处理
                            }
                            showautotestResult(PortName, msgid, info);
                        }

                    }
                    else
                    {
                        // Every other id, including the manual ones, goes straight to the row
                        // update. What a reply means for each id is decided in showautotestResult.
                        string msgid = json["msg_id"].ToString();
                        string info = json["info"].ToString();
                        showautotestResult(PortName, msgid, info);

                    }
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// 显示二维码窗体
        /// </summary>
        /// <param name="ssid"></param>
        /// <param name="version"></param>
        /// <param name="isGridView1"></param>
        private void ShowQRCodeForm(string ssid, string version, bool isGridView1)
        {
            // This is called from a worker thread. It checks the form before Invoke, and again
            // inside the delegate in case the form was disposed in between.
            if (this.IsDisposed || !this.IsHandleCreated)
                return;

            this.Invoke(new Action(() =>
            {
                if (this.IsDisposed)
                    return;

                // A grid that is missing or not yet shown gives the panel nowhere to be placed, so
                // nothing is drawn.
                var targetGrid = isGridView1 ? dtGridView1 : dtGridView2;
                if (targetGrid == null || !targetGrid.IsHandleCreated)
                    return;

                // 1. 先关闭已存在的二维码窗体
                string qrPanelTag = isGridView1 ? "QRCodePanel_1" : "QRCodePanel_2";
                // Only the first panel with this tag is disposed, and the loop stops right after
                // the collection changes.
                foreach (Control ctrl in this.Controls)
                {
                    if (ctrl is Panel && ctrl.Tag != null && ctrl.Tag.ToString() == qrPanelTag)
                    {
                        ctrl.Dispose();
                        break;
                    }
                }

                // 2. 计算显示尺寸和位置（修正坐标问题）
                int displayWidth = Math.Max((int)((targetGrid.Width - 60) * 0.50), 200);
                int displayHeight = Math.Max((int)((targetGrid.Height - 60) * 1.2), 270);

                // 3. 创建容器Panel
                var pnl = new Panel
                {
                    Size = new Size(displayWidth, displayHeight),
                };
                // 计算相对于主窗体的位置
                Point gridScreenPos = targetGrid.PointToScreen(Point.Empty);
                Point gridClientPos = this.PointToClient(gridScreenPos);

                // 设置Panel位置
                int panelX = gridClientPos.X + Math.Max((targetGrid.Width - pnl.Width) / 2, 10);
                int panelY = gridClientPos.Y + Math.Max((targetGrid.Height - pnl.Height) / 2, 10);
                pnl.Location = new Point(panelX, panelY);  // 直接使用主窗体坐标

                // 设置Panel样式
                pnl.BackColor = Color.White;
                pnl.BorderStyle = BorderStyle.FixedSingle;
                pnl.Visible = true;
                // 4. 生成二维码
                using (QRCodeGenerator qrGenerator = new QRCodeGenerator())
                using (QRCode qrCode = new QRCode(qrGenerator.CreateQrCode(
                    ssid,
                    QRCodeGenerator.ECCLevel.Q,
                    false,
                    false,
                    QRCodeGenerator.EciMode.Default,
                    -1)))
                {
                    // 动态调整像素大小（根据窗体尺寸）
                    int pixelSize = Math.Max(8, displayWidth / 25);
                    // The bitmap is outside the using blocks; it stays alive as the PictureBox
                    // image after the generator and the code object are disposed.
                    Bitmap qrBitmap = qrCode.GetGraphic(pixelSize);

                    // 5. 创建二维码PictureBox
                    var pb = new PictureBox
                    {
                        SizeMode = PictureBoxSizeMode.Zoom,
                        Dock = DockStyle.Top,
                        Height = displayHeight - 80, // 留出文本空间
                        Image = qrBitmap,
                        Padding = new Padding(5)
                    };

                    // 6. 创建文本显示区域
                    var ssidLabel = new Label
                    {
                        Text = $"SSID: {ssid}",
                        TextAlign = ContentAlignment.MiddleCenter,
                        Dock = DockStyle.Bottom,
                        Font = new Font("Arial", 11, FontStyle.Bold),
                        Height = 40,
                        BackColor = Color.LightGray,
                        AutoSize = false
                    };

                    var versionLabel = new Label
                    {
                        Text = $"Version: {version}",
                        TextAlign = ContentAlignment.MiddleCenter,
                        Dock = DockStyle.Bottom,
                        Font = new Font("Arial", 11, FontStyle.Regular),
                        Height = 40,
                        BackColor = Color.LightGray,
                        AutoSize = false
                    };

                    // 7. 添加控件到容器
                    pnl.Controls.Add(ssidLabel);
                    // Both labels dock to the bottom, and the label added first sits lowest. The
                    // version line therefore appears above the SSID line.
                    pnl.Controls.Add(versionLabel);
                    // The picture box is added last and docked to the top. Its height leaves
                    // exactly the 80 pixels taken by the two 40-pixel labels; in the example that
                    // is 408 − 80 = 328.
                    pnl.Controls.Add(pb);
                    pnl.Tag = qrPanelTag; // 标记为二维码窗体

                    // 8. 显示窗体
                    this.Controls.Add(pnl);
                    pnl.BringToFront();
                }
            }));
        }

        /// <summary>
        /// 关闭二维码窗口
        /// </summary>
        /// <param name="gridView"></param>
        private void CloseQRCodePanel(DataGridView gridView)
        {
            if (gridView == null || !gridView.IsHandleCreated)
                return;

            // Any grid other than dtGridView1 is treated as slot 2.
            string qrPanelTag = gridView == dtGridView1 ? "QRCodePanel_1" : "QRCodePanel_2";
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl is Panel && ctrl.Tag != null && ctrl.Tag.ToString() == qrPanelTag)
                {
                    ctrl.Dispose();
                    break;
                }
            }
        }

        /// <summary>
        /// Cameras are stopped and disposed before the ports, and nothing here cancels the close,
        /// so the window always goes away.
        /// </summary>
        private void TwoUsbDShowTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling first signals the port manager's token before its Dispose runs below.
            _cts?.Cancel();
            _dataQueue?.CompleteAdding();

            if (_cameraManager != null)
            {
                _cameraManager.StopAllCameras();
                _cameraManager.Dispose();
            }
            // Disposing the ports can hang. It runs on the thread pool and is given 3 s, after
            // which closing carries on without it.
            if (!Task.Run(() => _portManager?.Dispose()).Wait(3000))
            {
                Log.Warning("资源释放超时，强制关闭");
            }
        }

        /// <summary>
        /// This starts the next manual or final row in slot 1. A row is due if its result is empty,
        /// or if it still reads "未开始" (not started) and lies below the last row started. Rows with
        /// any other result are skipped.
        /// </summary>
        private void doManualtest1()
        {
            // Rows are checked in grid order and the first due row wins. If none is due, nothing
            // starts and the manual sequence ends there. In the default order 99 is the last row,
            // so it is reached only when no earlier manual row is due.
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                // Only manual (2) and final (0) rows are considered; automatic rows are settled by
                // their replies.
                if (row.Cells["testMethod"].Value.ToString() == "2" || row.Cells["testMethod"].Value.ToString() == "0")
                {
                    // 检查"Confirmation"格子的值是否为空
                    object confirmationValue = row.Cells["testOK"].FormattedValue; // 或者 .Value
                    if (confirmationValue != null && !string.IsNullOrEmpty(confirmationValue.ToString()))
                    {
                        // 如果"Confirmation"的值不是空的，则跳过这一行
                        if (confirmationValue.ToString() == "未开始" && CurrentTestOrderSort1 < row.Index)
                        {

                            row.Selected = true;
                            dtGridView1.CurrentCell = row.Cells[1];
                            // The handler reads CurrentRow, not the event arguments, so setting
                            // CurrentCell first is what chooses the row. Column 3 is only nominal.
                            dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                            return;
                        }
                        continue;
                    }
                    else
                    {
                        // A row with an empty result starts without the order check.
                        row.Selected = true;
                        dtGridView1.CurrentCell = row.Cells[1];
                        dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Slot 2's copy of the same walk, using the testMethod2 and testOK2 columns and
        /// CurrentTestOrderSort2.
        /// </summary>
        private void doManualtest2()
        {
            foreach (DataGridViewRow row in dtGridView2.Rows)
            {
                if (row.Cells["testMethod2"].Value.ToString() == "2" || row.Cells["testMethod2"].Value.ToString() == "0")
                {
                    // 检查"Confirmation"格子的值是否为空
                    object confirmationValue = row.Cells["testOK2"].FormattedValue; // 或者 .Value
                    if (confirmationValue != null && !string.IsNullOrEmpty(confirmationValue.ToString()))
                    {
                        // 如果"Confirmation"的值不是空的，则跳过这一行
                        if (confirmationValue.ToString() == "未开始" && CurrentTestOrderSort2 < row.Index)
                        {

                            row.Selected = true;
                            dtGridView2.CurrentCell = row.Cells[1];
                            dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                            return;
                        }
                        continue;
                    }
                    else
                    {
                        row.Selected = true;
                        dtGridView2.CurrentCell = row.Cells[1];
                        dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The question paths call this first, so a minimised main window comes back maximised and
        /// in front before the operator is asked anything.
        /// </summary>
        private void RestoreParentForm()
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Maximized;
            }

            this.BringToFront();
            this.Activate();
        }

        /// <summary>
        /// ScanWifiList calls this from a worker thread, and the final-step click calls it from the
        /// UI thread; the first case is moved to the UI thread before any row is read.
        /// </summary>
        private void showWifiDBResult(string portName, string msgid, string info)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => showWifiDBResult(portName, msgid, info)));
                return;
            }
            if (portName == labelusb1.Text)
            {
                foreach (DataGridViewRow row in dtGridView1.Rows)
                {
                    // Only the first row with id 5 is touched. If there is no such row, the call
                    // does nothing.
                    if (row.Cells["msgid"].Value?.ToString() == msgid)
                    {
                        DataGridViewCellStyle stylegreen = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Green,
                            Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        DataGridViewCellStyle stylered = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Red,
                            Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        // An empty value is the final check from step 99. It only fails a row
                        // still waiting on the scan, and never overrides a reading already
                        // recorded.
                        if (info == "")
                        {
                            if (row.Cells["testOK"].Value.ToString() == "测试中")
                            {
                                row.Cells["testOK"].Value = " 不通过";
                                row.Cells["testOK"].Style = stylered;
                            }
                        }
                        else
                        {
                            // The signal passes when its magnitude is at most 55. For example, -48
                            // passes and -60 fails. A value that is not an integer throws.
                            if (Math.Abs(int.Parse(info)) <= 55)
                            {
                                // Each matching scan writes the signal again, so the row shows the
                                // reading from the latest scan.
                                row.Cells["testvalue"].Value = info;
                                row.Cells["testOK"].Value = "通过";
                                row.Cells["testOK"].Style = stylegreen;
                            }
                            else
                            {
                                row.Cells["testvalue"].Value = info;
                                row.Cells["testOK"].Value = "不通过";
                                row.Cells["testOK"].Style = stylered;
                            }
                        }
                        break;
                    }
                }
            }
            else if (portName == labelusb2.Text)
            {
                // Slot 2's signal row is kept the same way, in the columns whose names end in 2.
                foreach (DataGridViewRow row in dtGridView2.Rows)
                {
                    if (row.Cells["msgid2"].Value?.ToString() == msgid)
                    {
                        DataGridViewCellStyle stylegreen = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Green,
                            Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        DataGridViewCellStyle stylered = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Red,
                            Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        if (info == "")
                        {
                            if (row.Cells["testOK2"].Value.ToString() == "测试中")
                            {
                                row.Cells["testOK2"].Value = "不通过";
                                row.Cells["testOK2"].Style = stylered;
                            }
                        }
                        else
                        {
                            if (Math.Abs(int.Parse(info)) <= 55)
                            {
                                row.Cells["testvalue2"].Value = info;
                                row.Cells["testOK2"].Value = "通过";
                                row.Cells["testOK2"].Style = stylegreen;
                            }
                            else
                            {
                                row.Cells["testvalue2"].Value = info;
                                row.Cells["testOK2"].Value = "不通过";
                                row.Cells["testOK2"].Style = stylered;
                            }
                        }
                        break;
                    }

                }
            }
        }
        private void hidePanel1ctr()
        {
            // The top panel takes 35% of the container height, capped at 200. For example, a
            // height of 329 gives 115, and a height of 700 gives 200.
            if (splitContainer2.Height * 0.35 > 200)
            {
                splitContainer2.SplitterDistance = 200;
            }
            else
            {
                splitContainer2.SplitterDistance = (int)(splitContainer2.Height * 0.35);
            }
            // Every existing child is hidden before an embedded form is added, so only that form
            // is visible in the panel.
            foreach (Control c in splitContainer2.Panel1.Controls)
            {
                c.Visible = false;
            }
        }
        /// <summary>
        /// Slot 2's container gets the same height rule, 35% of its height capped at 200, and its
        /// children are hidden.
        /// </summary>
        private void hidePanel2ctr()
        {
            if (splitContainer3.Height * 0.35 > 200)
            {
                splitContainer3.SplitterDistance = 200;
            }
            else
            {
                splitContainer3.SplitterDistance = (int)(splitContainer3.Height * 0.35);
            }
            foreach (Control c in splitContainer3.Panel1.Controls)
            {
                c.Visible = false;
            }
        }
        /// <summary>
        /// This applies one device reply to the row with the same id in that port's grid. It also
        /// forwards the reply to every open form that implements IMessageReceiver.
        /// </summary>
        private void showautotestResult(string portName, string msgid, string info)
        {
            // Once the method is on the UI thread, each Invoke further down runs at once on that
            // same thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => showautotestResult(portName, msgid, info)));
                return;
            }
            // A port in neither slot skips both grids and only reaches the forwarding loop at the
            // end.
            if (portName == labelusb1.Text)
            {
                foreach (DataGridViewRow row in dtGridView1.Rows)
                {
                    // A key report (32) is ignored unless the key form is open. The return exits
                    // the whole method, so the forwarding to IMessageReceiver at the end is
                    // skipped too. The key form only receives presses while it is visible.
                    if (msgid == "32")
                    {
                        if (ProducKeyform1 == null || !ProducKeyform1.Visible)
                        {
                            return;
                        }
                    }
                    // Only the first row with a matching id is updated, because of the break
                    // below.
                    if (row.Cells["msgid"].Value?.ToString() == msgid) //id匹配
                    {
                        // These three prefixes are stripped for display and checks. For example,
                        // "UUID=AB12" shows as "AB12" and "Gsensor x=1" shows as "x=1".
                        string value = info.Replace("Version=", "").Replace("UUID=", "").Replace("Gsensor ", "");
                        // The value cell is written before any verdict, so even a failing or
                        // ignored reply shows what the device sent.
                        row.Cells["testvalue"].Value = value;
                        DataGridViewCellStyle style = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Green,
                            Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        DataGridViewCellStyle stylerror = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Red,
                            Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        // An empty reply fails every item, including manual ones. None of the
                        // per-id handling below runs for it.
                        if (value == "")
                        {
                            row.Cells["testOK"].Value = "失败";
                            row.Cells["testOK"].Style = stylerror;
                        }
                        else
                        {
                            // The GPS verdict is left to Tools.FHCheckGPSisOK, which gets the
                            // stripped value.
                            if (msgid == "8") //gps
                            {
                                if (Tools.FHCheckGPSisOK(value))
                                {
                                    row.Cells["testOK"].Value = "通过";
                                    row.Cells["testOK"].Style = style;
                                }
                                else
                                {
                                    row.Cells["testOK"].Value = "失败";
                                    row.Cells["testOK"].Style = stylerror;
                                }
                            }
                            else if (msgid == "4")
                            {
                                // A first field without '=' throws inside the try. The catch then
                                // leaves the result cell as it was, with only the value written.
                                try
                                {
                                    // The pass rule is that text follows '=' in the first field.
                                    // wifiname1 is also the SSID that ScanWifiList matches to
                                    // report signal strength for row 5.
                                    wifiname1 = info.Split(",")[0].Split("=")[1];
                                    if (wifiname1 != "")
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                    }
                                    else
                                    {
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                    }
                                }
                                catch
                                {
                                    // 静默是弄 不做任何处理
                                }
                            }
                            else if (msgid == "5") //wifi信号值
                            {
                                // Row 5 stays "测试中" (testing) until a scan finds this device's
                                // SSID. If the operator reaches step 99 first, it is marked
                                // failed.
                                row.Cells["testOK"].Value = "测试中";
                            }
                            else if (msgid == "7") //gsensor
                            {
                                // The G-sensor passes on any non-empty reply that does not contain
                                // "not found".
                                if (value.Contains("not found"))
                                {
                                    row.Cells["testOK"].Value = "失败";
                                    row.Cells["testOK"].Style = stylerror;
                                }
                                else
                                {
                                    row.Cells["testOK"].Value = "通过";
                                    row.Cells["testOK"].Style = style;
                                }
                            }
                            else if (msgid == "10") //sd卡
                            {
                                // The SD item passes on any non-empty reply that does not contain
                                // "SD card is abnormal".
                                if (value.Contains("SD card is abnormal"))
                                {
                                    row.Cells["testOK"].Value = "失败";
                                    row.Cells["testOK"].Style = stylerror;
                                }
                                else
                                {
                                    row.Cells["testOK"].Value = "通过";
                                    row.Cells["testOK"].Style = style;
                                }
                            }
                            else if (msgid == "12") //语音提示
                            {
                                // The voice item needs this exact text. Anything else fails,
                                // including the same words with different spacing.
                                if (value == "The voice has been activated")
                                {
                                    row.Cells["testOK"].Value = "通过";
                                    row.Cells["testOK"].Style = style;
                                }
                                else
                                {
                                    row.Cells["testOK"].Value = "失败";
                                    row.Cells["testOK"].Style = stylerror;
                                }
                            }
                            else if (msgid == "31") //麦克风喇叭
                            {
                                // The embedded forms must be created on the UI thread. This method
                                // moves itself to the UI thread on entry, and the form-building
                                // branches are also wrapped in Invoke.
                                this.Invoke(new Action(() =>
                                {
                                    // Only CmdName and the question in Param2 differ between the
                                    // models built for the microphone, IR and LED checks, and each
                                    // is passed to the form with the same "-1" first argument.
                                    SolutionCmdModel model = new SolutionCmdModel
                                    {
                                        Id = 0,
                                        CmdName = "麦克风和喇叭测试",
                                        TestMethod = 2,
                                        TestMode = null,
                                        CmdAttr = 2,
                                        ImgSrc = null,
                                        ListenKey = "15",
                                        ListenValue = "15",
                                        OrderSort = 1,
                                        Param1 = "",
                                        Param2 = "请对讲，然后听机器是否有播放你的对讲声音？",
                                        ReturnKey = "",
                                        ReturnValue = "",
                                        SendCmd = ""
                                    };
                                    // The row shows "正在测试" (testing) while the operator answers.
                                    row.Cells["testOK"].Value = "正在测试";
                                    // Any question already open for this slot is closed first, so
                                    // only the new form stays in the top panel.
                                    if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                    {
                                        productRecodingSoundCheckMicform1.Close();
                                    }
                                    if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                                    {
                                        productFrmManualTest1.Close();
                                    }
                                    if (ProducKeyform1 != null && ProducKeyform1.Visible)
                                    {
                                        ProducKeyform1.Close();
                                    }
                                    RestoreParentForm();
                                    hidePanel1ctr();
                                    // A new form is built each time and replaces the reference.
                                    // The old one was closed just above if it was visible.
                                    productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, model);
                                    productRecodingSoundCheckMicform1.setlabdescfont();
                                    productRecodingSoundCheckMicform1.notshowtimer();
                                    productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                    productRecodingSoundCheckMicform1.TopLevel = false; // 关键设置
                                    productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                    productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                    splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                    productRecodingSoundCheckMicform1.Size = this.splitContainer2.Panel1.ClientSize;
                                    // The callback captures this row. The answer is written to the
                                    // row that started the test even if another row is current by
                                    // then.
                                    productRecodingSoundCheckMicform1.SetCallback((result) =>
                                    {
                                        // 处理返回结果
                                        if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                        {
                                            // 用户选择了通过
                                            row.Cells["testOK"].Value = "通过";
                                            row.Cells["testOK"].Style = style;
                                            // 继续你的逻辑
                                            doManualtest1();
                                        }
                                        else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                        {
                                            // 用户选择了拒绝
                                            row.Cells["testOK"].Value = "失败";
                                            row.Cells["testOK"].Style = stylerror;
                                            doManualtest1();
                                        }
                                    });
                                    productRecodingSoundCheckMicform1.Show();
                                }));

                            }
                            else if (msgid == "32") //按键测试
                            {
                                // A key report that arrives while a question form (microphone, IR,
                                // LED, video or final) is open is dropped. The return also skips
                                // the version block and the forwarding loop.
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                {
                                    return;
                                }
                                if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                                {
                                    return;
                                }
                                this.Invoke(new Action(() =>
                                {
                                    // The key row is found through CurrentRow, not the matched
                                    // row. doManualtest1 made the key row current before opening
                                    // the key form.
                                    dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";
                                    RestoreParentForm();

                                }));
                            }
                            else if (msgid == "33") //开启红外灯
                            {
                                // The IR-on question is built like the microphone one, with its
                                // own wording.
                                this.Invoke(new Action(() =>
                                {
                                    SolutionCmdModel model = new SolutionCmdModel
                                    {
                                        Id = 0,
                                        CmdName = "开启红外灯测试",
                                        TestMethod = 2,
                                        TestMode = null,
                                        CmdAttr = 2,
                                        ImgSrc = null,
                                        ListenKey = "15",
                                        ListenValue = "15",
                                        OrderSort = 1,
                                        Param1 = "",
                                        Param2 = "红外灯开启后是否有明显效果？",
                                        ReturnKey = "",
                                        ReturnValue = "",
                                        SendCmd = ""
                                    };
                                    row.Cells["testOK"].Value = "正在测试";
                                    if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                    {
                                        productRecodingSoundCheckMicform1.Close();
                                    }
                                    if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                                    {
                                        productFrmManualTest1.Close();
                                    }
                                    if (ProducKeyform1 != null && ProducKeyform1.Visible)
                                    {
                                        ProducKeyform1.Close();
                                    }


                                    RestoreParentForm();
                                    hidePanel1ctr();

                                    productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, model);

                                    productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                    productRecodingSoundCheckMicform1.TopLevel = false; // 关键设置
                                    productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                    productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                    splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                    productRecodingSoundCheckMicform1.Size = this.splitContainer2.Panel1.ClientSize;
                                    productRecodingSoundCheckMicform1.notshowtimer();
                                    productRecodingSoundCheckMicform1.SetCallback((result) =>
                                    {
                                        // 处理返回结果
                                        if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                        {
                                            // 用户选择了通过
                                            row.Cells["testOK"].Value = "通过";
                                            row.Cells["testOK"].Style = style;
                                            // After the IR-on question is answered, msg_id 34
                                            // switches the light off. The device's reply to 34
                                            // then opens the IR-off question on the 34 row in the
                                            // branch below; doManualtest1 starting that row sends
                                            // 34 once more.
                                            string data = "msg_id=34";
                                            _portManager.SendCommand(portName, data);

                                            doManualtest1();
                                        }
                                        else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                        {
                                            // 用户选择了拒绝
                                            row.Cells["testOK"].Value = "失败";
                                            row.Cells["testOK"].Style = stylerror;
                                            string data = "msg_id=34";
                                            _portManager.SendCommand(portName, data);
                                            doManualtest1();
                                        }
                                    });
                                    productRecodingSoundCheckMicform1.Show();
                                }));

                            }
                            else if (msgid == "34") //关闭红外灯
                            {
                                // Each reply to 34 replaces any open question for this slot with a
                                // fresh IR-off question on the 34 row.
                                this.Invoke(new Action(() =>
                                {
                                    SolutionCmdModel model = new SolutionCmdModel
                                    {
                                        Id = 0,
                                        CmdName = "开启红外灯测试",
                                        TestMethod = 2,
                                        TestMode = null,
                                        CmdAttr = 2,
                                        ImgSrc = null,
                                        ListenKey = "15",
                                        ListenValue = "15",
                                        OrderSort = 1,
                                        Param1 = "",
                                        Param2 = "红外灯关闭后是否有明显效果？",
                                        ReturnKey = "",
                                        ReturnValue = "",
                                        SendCmd = ""
                                    };
                                    row.Cells["testOK"].Value = "正在测试";
                                    if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                    {
                                        productRecodingSoundCheckMicform1.Close();
                                    }
                                    if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                                    {
                                        productFrmManualTest1.Close();
                                    }
                                    if (ProducKeyform1 != null && ProducKeyform1.Visible)
                                    {
                                        ProducKeyform1.Close();
                                    }
                                    RestoreParentForm();
                                    hidePanel1ctr();

                                    productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, model);

                                    productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                    productRecodingSoundCheckMicform1.TopLevel = false; // 关键设置
                                    productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                    productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                    splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                    productRecodingSoundCheckMicform1.Size = this.splitContainer2.Panel1.ClientSize;

                                    productRecodingSoundCheckMicform1.notshowtimer();
                                    productRecodingSoundCheckMicform1.SetCallback((result) =>
                                    {
                                        // 处理返回结果
                                        if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                        {
                                            // 用户选择了通过
                                            row.Cells["testOK"].Value = "通过";
                                            row.Cells["testOK"].Style = style;
                                            doManualtest1();
                                        }
                                        else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                        {
                                            // 用户选择了拒绝
                                            row.Cells["testOK"].Value = "失败";
                                            row.Cells["testOK"].Style = stylerror;
                                            doManualtest1();
                                        }
                                    });
                                    productRecodingSoundCheckMicform1.Show();
                                }));

                            }
                            else if (msgid == "35") //Ledd测试
                            {
                                // In the default order this is the first question the operator
                                // sees, because 35 is the first manual id in the list.
                                this.Invoke(new Action(() =>
                                {
                                    SolutionCmdModel model = new SolutionCmdModel
                                    {
                                        Id = 0,
                                        CmdName = "Ledd灯测试",
                                        TestMethod = 2,
                                        TestMode = null,
                                        CmdAttr = 2,
                                        ImgSrc = null,
                                        ListenKey = "15",
                                        ListenValue = "15",
                                        OrderSort = 1,
                                        Param1 = "",
                                        Param2 = "是否有看到Led灯在闪烁？",
                                        ReturnKey = "",
                                        ReturnValue = "",
                                        SendCmd = ""
                                    };
                                    row.Cells["testOK"].Value = "正在测试";
                                    if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                    {
                                        productRecodingSoundCheckMicform1.Close();
                                    }
                                    if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                                    {
                                        productFrmManualTest1.Close();
                                    }
                                    if (ProducKeyform1 != null && ProducKeyform1.Visible)
                                    {
                                        ProducKeyform1.Close();
                                    }
                                    RestoreParentForm();
                                    hidePanel1ctr();

                                    productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, model);

                                    productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                    productRecodingSoundCheckMicform1.TopLevel = false; // 关键设置
                                    productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                    productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                    splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                    productRecodingSoundCheckMicform1.Size = this.splitContainer2.Panel1.ClientSize;

                                    productRecodingSoundCheckMicform1.notshowtimer();

                                    productRecodingSoundCheckMicform1.SetCallback((result) =>
                                    {
                                        // 处理返回结果
                                        if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                        {
                                            // 用户选择了通过
                                            row.Cells["testOK"].Value = "通过";
                                            row.Cells["testOK"].Style = style;
                                            doManualtest1();
                                        }
                                        else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                        {
                                            // 用户选择了拒绝
                                            row.Cells["testOK"].Value = "失败";
                                            row.Cells["testOK"].Style = stylerror;
                                            doManualtest1();
                                        }
                                    });
                                    productRecodingSoundCheckMicform1.Show();
                                }));

                            }
                            else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58") //视频预览
                            {
                                // "Camera Switch" means the device changed its stream source. The
                                // refresh restarts the preview before the operator is asked to
                                // judge it. "Same Camera" skips the restart.
                                if (value.Contains("Camera Switch")) //切换摄像头
                                {
                                    this.Invoke(new Action(() =>
                                    {
                                        // Making this row current keeps the later CurrentRow reads
                                        // aimed at the camera row.
                                        row.Selected = true;
                                        dtGridView1.CurrentCell = row.Cells["testvalue"];
                                        // PerformClick starts the async refresh, which returns at
                                        // its first await, so the question opens during the
                                        // one-second black pause, before the stream restarts.
                                        btnrefresh1.PerformClick();

                                        if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                        {
                                            productRecodingSoundCheckMicform1.Close();
                                        }
                                        if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                                        {
                                            productFrmManualTest1.Close();
                                        }
                                        if (ProducKeyform1 != null && ProducKeyform1.Visible)
                                        {
                                            ProducKeyform1.Close();
                                        }
                                        RestoreParentForm();
                                        hidePanel1ctr();
                                        productFrmManualTest1 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                        productFrmManualTest1.setlabdescfont();
                                        productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                                        productFrmManualTest1.TopLevel = false; // 关键设置
                                        productFrmManualTest1.Dock = DockStyle.Fill;
                                        productFrmManualTest1.Location = new Point(0, 0);
                                        splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                                        productFrmManualTest1.Size = this.splitContainer2.Panel1.ClientSize;

                                        productFrmManualTest1.SetCallback((result) =>
                                        {
                                            // 处理返回结果
                                            if (productFrmManualTest1.FormResult == DialogResult.OK)
                                            {
                                                // 用户选择了通过
                                                row.Cells["testOK"].Value = "通过";
                                                row.Cells["testOK"].Style = style;
                                                // 继续你的逻辑
                                                doManualtest1();
                                            }
                                            else if (productFrmManualTest1.FormResult == DialogResult.No)
                                            {
                                                // 用户选择了拒绝
                                                row.Cells["testOK"].Value = "失败";
                                                row.Cells["testOK"].Style = stylerror;
                                                doManualtest1();
                                            }
                                        });
                                        productFrmManualTest1.Show();
                                    }));
                                }
                                else if (value.Contains("Same Camera")) //正常摄像头
                                {
                                    this.Invoke(new Action(() =>
                                    {
                                        row.Selected = true;
                                        dtGridView1.CurrentCell = row.Cells["testvalue"];
                                        if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                        {
                                            productRecodingSoundCheckMicform1.Close();
                                        }
                                        if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                                        {
                                            productFrmManualTest1.Close();
                                        }
                                        if (ProducKeyform1 != null && ProducKeyform1.Visible)
                                        {
                                            ProducKeyform1.Close();
                                        }
                                        RestoreParentForm();
                                        hidePanel1ctr();
                                        productFrmManualTest1 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);

                                        productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                                        productFrmManualTest1.TopLevel = false; // 关键设置
                                        productFrmManualTest1.Dock = DockStyle.Fill;
                                        productFrmManualTest1.Location = new Point(0, 0);
                                        splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                                        productFrmManualTest1.Size = this.splitContainer2.Panel1.ClientSize;

                                        productFrmManualTest1.SetCallback((result) =>
                                        {
                                            // 处理返回结果
                                            if (productFrmManualTest1.FormResult == DialogResult.OK)
                                            {
                                                // 用户选择了通过
                                                row.Cells["testOK"].Value = "通过";
                                                row.Cells["testOK"].Style = style;
                                                // 继续你的逻辑
                                                doManualtest1();
                                            }
                                            else if (productFrmManualTest1.FormResult == DialogResult.No)
                                            {
                                                // 用户选择了拒绝
                                                row.Cells["testOK"].Value = "失败";
                                                row.Cells["testOK"].Style = stylerror;
                                                doManualtest1();
                                            }
                                        });
                                        productFrmManualTest1.Show();
                                    }));
                                }
                                else if (value.Contains("Not support") || value.Contains("Not online"))//不支持摄像头
                                {
                                    // An unsupported or offline camera fails without a question,
                                    // and the sequence moves on at once. A reply that contains
                                    // none of the four phrases only shows its value and starts
                                    // nothing.
                                    this.Invoke(new Action(() =>
                                    {
                                        row.Selected = true;
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        doManualtest1();
                                    }));
                                }
                            }
                            else
                            {
                                // Any other id with a non-empty reply passes, for example 3
                                // (machine ID), 6 (time), 9 (photo) and 11 (current and voltage),
                                // and also 2 before the version check below.
                                row.Cells["testOK"].Value = "通过";
                                row.Cells["testOK"].Style = style;
                            }
                        }
                        this.Invoke(new Action(() =>
                        {
                            // The first version reported in this session becomes the reference in
                            // textBoxVersion. Every later unit must match it exactly, and a
                            // mismatch overrides the pass set above.
                            if (msgid == "2") //固件版本号
                            {
                                // For example, if the first unit reports "1.0.3", the box takes
                                // that value and the row keeps its pass; a later unit that reports
                                // "1.0.2" fails.
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = value;
                                }
                                else
                                {
                                    if (textBoxVersion.Text == value)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                    }
                                    else
                                    {
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                    }
                                }
                            }
                            // The replied row becomes current and selected, so the grid shows the
                            // operator the latest reply.
                            if (dtGridView1.Columns.Contains("testvalue"))
                            {
                                dtGridView1.CurrentCell = row.Cells["testvalue"];
                                row.Selected = true;
                            }

                        }));
                        break;
                    }
                }
            }
            else if (portName == labelusb2.Text)
            {
                // Slot 2 repeats every rule above on dtGridView2, with the columns whose names end
                // in 2 and the slot 2 forms in splitContainer3.
                foreach (DataGridViewRow row in dtGridView2.Rows)
                {
                    if (msgid == "32")
                    {
                        if (ProducKeyform2 == null || !ProducKeyform2.Visible)
                        {
                            return;
                        }
                    }
                    if (row.Cells["msgid2"].Value?.ToString() == msgid)
                    {
                        string value = info.Replace("Version=", "").Replace("UUID=", "").Replace("Gsensor ", "");
                        row.Cells["testvalue2"].Value = value;
                        DataGridViewCellStyle style = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Green,
                            Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        DataGridViewCellStyle stylerror = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Red,
                            Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        if (value == "")
                        {
                            row.Cells["testOK2"].Value = "失败";
                            row.Cells["testOK2"].Style = stylerror;
                        }
                        else
                        {
                            if (msgid == "8") //gps
                            {
                                if (Tools.FHCheckGPSisOK(value))
                                {
                                    row.Cells["testOK2"].Value = "通过";
                                    row.Cells["testOK2"].Style = style;
                                }
                                else
                                {
                                    row.Cells["testOK2"].Value = "失败";
                                    row.Cells["testOK2"].Style = stylerror;
                                }
                            }
                            else if (msgid == "4")
                            {
                                try
                                {
                                    // wifiname2 feeds ScanWifiList's match for slot 2, as
                                    // wifiname1 does for slot 1.
                                    wifiname2 = info.Split(",")[0].Split("=")[1];
                                    if (wifiname2 != "")
                                    {
                                        row.Cells["testOK2"].Value = "通过";
                                        row.Cells["testOK2"].Style = style;
                                    }
                                    else
                                    {
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                    }
                                }
                                catch
                                {
                                    // 静默是弄 不做任何处理
                                }
                            }
                            else if (msgid == "5") //wifi信号值
                            {
                                // Slot 2's signal row also waits at "测试中" until a scan finds its
                                // SSID or step 99 closes it.
                                row.Cells["testOK2"].Value = "测试中";
                            }
                            else if (msgid == "7") //gsensor
                            {
                                if (value.Contains("not found"))
                                {
                                    row.Cells["testOK2"].Value = "失败";
                                    row.Cells["testOK2"].Style = stylerror;
                                }
                                else
                                {
                                    row.Cells["testOK2"].Value = "通过";
                                    row.Cells["testOK2"].Style = style;
                                }
                            }
                            else if (msgid == "10") //sd卡
                            {
                                if (value.Contains("SD card is abnormal"))
                                {
                                    row.Cells["testOK2"].Value = "失败";
                                    row.Cells["testOK2"].Style = stylerror;
                                }
                                else
                                {
                                    row.Cells["testOK2"].Value = "通过";
                                    row.Cells["testOK2"].Style = style;
                                }
                            }
                            else if (msgid == "12") //语音提示
                            {
                                if (value == "The voice has been activated")
                                {
                                    row.Cells["testOK2"].Value = "通过";
                                    row.Cells["testOK2"].Style = style;
                                }
                                else
                                {
                                    row.Cells["testOK2"].Value = "失败";
                                    row.Cells["testOK2"].Style = stylerror;
                                }
                            }
                            else if (msgid == "31") //麦克风喇叭
                            {
                                this.Invoke(new Action(() =>
                                {
                                    SolutionCmdModel model = new SolutionCmdModel
                                    {
                                        Id = 0,
                                        CmdName = "麦克风和喇叭测试",
                                        TestMethod = 2,
                                        TestMode = null,
                                        CmdAttr = 2,
                                        ImgSrc = null,
                                        ListenKey = "15",
                                        ListenValue = "15",
                                        OrderSort = 1,
                                        Param1 = "",
                                        Param2 = "请对讲，然后听机器是否有播放你的对讲声音？",
                                        ReturnKey = "",
                                        ReturnValue = "",
                                        SendCmd = ""
                                    };
                                    row.Cells["testOK2"].Value = "正在测试";
                                    if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                    {
                                        productRecodingSoundCheckMicform2.Close();
                                    }
                                    if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                                    {
                                        productFrmManualTest2.Close();
                                    }
                                    if (ProducKeyform2 != null && ProducKeyform2.Visible)
                                    {
                                        ProducKeyform2.Close();
                                    }
                                    RestoreParentForm();
                                    hidePanel2ctr();
                                    productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, model);
                                    productRecodingSoundCheckMicform2.notshowtimer();
                                    productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                    productRecodingSoundCheckMicform2.TopLevel = false; // 关键设置
                                    productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                    productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                    splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                    productRecodingSoundCheckMicform2.Size = this.splitContainer3.Panel1.ClientSize;
                                    productRecodingSoundCheckMicform2.SetCallback((result) =>
                                    {
                                        // 处理返回结果
                                        if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                        {
                                            // 用户选择了通过
                                            row.Cells["testOK2"].Value = "通过";
                                            row.Cells["testOK2"].Style = style;
                                            // 继续你的逻辑
                                            doManualtest2();
                                        }
                                        else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                        {
                                            // 用户选择了拒绝
                                            row.Cells["testOK2"].Value = "失败";
                                            row.Cells["testOK2"].Style = stylerror;
                                            doManualtest2();
                                        }
                                    });
                                    productRecodingSoundCheckMicform2.Show();
                                }));

                            }
                            else if (msgid == "32") //按键测试
                            {
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                {
                                    return;
                                }
                                if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                                {
                                    return;
                                }
                                this.Invoke(new Action(() =>
                                {

                                    // Slot 2's key row is found through CurrentRow too;
                                    // doManualtest2 made it current before opening the key form.
                                    dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";
                                    RestoreParentForm();
                                }));
                            }
                            else if (msgid == "33") //开启红外灯
                            {
                                this.Invoke(new Action(() =>
                                {
                                    SolutionCmdModel model = new SolutionCmdModel
                                    {
                                        Id = 0,
                                        CmdName = "开启红外灯测试",
                                        TestMethod = 2,
                                        TestMode = null,
                                        CmdAttr = 2,
                                        ImgSrc = null,
                                        ListenKey = "15",
                                        ListenValue = "15",
                                        OrderSort = 1,
                                        Param1 = "",
                                        Param2 = "红外灯开启后是否有明显效果？",
                                        ReturnKey = "",
                                        ReturnValue = "",
                                        SendCmd = ""
                                    };
                                    row.Cells["testOK2"].Value = "正在测试";
                                    if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                    {
                                        productRecodingSoundCheckMicform2.Close();
                                    }
                                    if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                                    {
                                        productFrmManualTest2.Close();
                                    }
                                    if (ProducKeyform2 != null && ProducKeyform2.Visible)
                                    {
                                        ProducKeyform2.Close();
                                    }


                                    RestoreParentForm();
                                    hidePanel2ctr();

                                    productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, model);

                                    productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                    productRecodingSoundCheckMicform2.TopLevel = false; // 关键设置
                                    productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                    productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                    splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                    productRecodingSoundCheckMicform2.Size = this.splitContainer3.Panel1.ClientSize;
                                    productRecodingSoundCheckMicform2.notshowtimer();
                                    productRecodingSoundCheckMicform2.SetCallback((result) =>
                                    {
                                        // 处理返回结果
                                        if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                        {
                                            // 用户选择了通过
                                            row.Cells["testOK2"].Value = "通过";
                                            row.Cells["testOK2"].Style = style;
                                            // As for slot 1, either answer to the IR-on question
                                            // turns the light off with msg_id 34 before moving on.
                                            string data = "msg_id=34";
                                            _portManager.SendCommand(portName, data);

                                            doManualtest2();
                                        }
                                        else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                        {
                                            // 用户选择了拒绝
                                            row.Cells["testOK2"].Value = "失败";
                                            row.Cells["testOK2"].Style = stylerror;
                                            string data = "msg_id=34";
                                            _portManager.SendCommand(portName, data);
                                            doManualtest2();
                                        }
                                    });
                                    productRecodingSoundCheckMicform2.Show();
                                }));

                            }
                            else if (msgid == "34") //关闭红外灯
                            {
                                this.Invoke(new Action(() =>
                                {
                                    SolutionCmdModel model = new SolutionCmdModel
                                    {
                                        Id = 0,
                                        CmdName = "开启红外灯测试",
                                        TestMethod = 2,
                                        TestMode = null,
                                        CmdAttr = 2,
                                        ImgSrc = null,
                                        ListenKey = "15",
                                        ListenValue = "15",
                                        OrderSort = 1,
                                        Param1 = "",
                                        Param2 = "红外灯关闭后是否有明显效果？",
                                        ReturnKey = "",
                                        ReturnValue = "",
                                        SendCmd = ""
                                    };
                                    row.Cells["testOK2"].Value = "正在测试";
                                    if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                    {
                                        productRecodingSoundCheckMicform2.Close();
                                    }
                                    if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                                    {
                                        productFrmManualTest2.Close();
                                    }
                                    if (ProducKeyform2 != null && ProducKeyform2.Visible)
                                    {
                                        ProducKeyform2.Close();
                                    }

                                    RestoreParentForm();
                                    hidePanel2ctr();

                                    productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, model);

                                    productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                    productRecodingSoundCheckMicform2.TopLevel = false; // 关键设置
                                    productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                    productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                    splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                    productRecodingSoundCheckMicform2.Size = this.splitContainer3.Panel1.ClientSize;

                                    productRecodingSoundCheckMicform2.notshowtimer();
                                    productRecodingSoundCheckMicform2.SetCallback((result) =>
                                    {
                                        // 处理返回结果
                                        if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                        {
                                            // 用户选择了通过
                                            row.Cells["testOK2"].Value = "通过";
                                            row.Cells["testOK2"].Style = style;
                                            doManualtest2();
                                        }
                                        else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                        {
                                            // 用户选择了拒绝
                                            row.Cells["testOK2"].Value = "失败";
                                            row.Cells["testOK2"].Style = stylerror;
                                            doManualtest2();
                                        }
                                    });
                                    productRecodingSoundCheckMicform2.Show();
                                }));
                            }
                            else if (msgid == "35") //Ledd测试
                            {
                                this.Invoke(new Action(() =>
                                {
                                    SolutionCmdModel model = new SolutionCmdModel
                                    {
                                        Id = 0,
                                        CmdName = "Ledd灯测试",
                                        TestMethod = 2,
                                        TestMode = null,
                                        CmdAttr = 2,
                                        ImgSrc = null,
                                        ListenKey = "15",
                                        ListenValue = "15",
                                        OrderSort = 1,
                                        Param1 = "",
                                        Param2 = "是否有看到Led灯在闪烁？",
                                        ReturnKey = "",
                                        ReturnValue = "",
                                        SendCmd = ""
                                    };
                                    row.Cells["testOK2"].Value = "正在测试";
                                    if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                    {
                                        productRecodingSoundCheckMicform2.Close();
                                    }
                                    if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                                    {
                                        productFrmManualTest2.Close();
                                    }
                                    if (ProducKeyform2 != null && ProducKeyform2.Visible)
                                    {
                                        ProducKeyform2.Close();
                                    }

                                    RestoreParentForm();
                                    hidePanel2ctr();

                                    productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, model);

                                    productRecodingSoundCheckMicform2.notshowtimer();
                                    productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                    productRecodingSoundCheckMicform2.TopLevel = false; // 关键设置
                                    productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                    productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                    splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                    productRecodingSoundCheckMicform2.Size = this.splitContainer3.Panel1.ClientSize;
                                    productRecodingSoundCheckMicform2.SetCallback((result) =>
                                    {
                                        // 处理返回结果
                                        if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                        {
                                            // 用户选择了通过
                                            row.Cells["testOK2"].Value = "通过";
                                            row.Cells["testOK2"].Style = style;
                                            // 继续你的逻辑
                                            doManualtest2();
                                        }
                                        else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                        {
                                            // 用户选择了拒绝
                                            row.Cells["testOK2"].Value = "失败";
                                            row.Cells["testOK2"].Style = stylerror;
                                            doManualtest2();
                                        }
                                    });
                                    productRecodingSoundCheckMicform2.Show();
                                }));

                            }
                            else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58") //视频预览
                            {
                                if (value.Contains("Camera Switch")) //切换摄像头
                                {
                                    this.Invoke(new Action(() =>
                                    {
                                        row.Selected = true;
                                        dtGridView2.CurrentCell = row.Cells["testvalue2"];
                                        // Clicking btnrefresh2 restarts slot 2's stream at once,
                                        // without the one-second pause that slot 1 has.
                                        btnrefresh2.PerformClick();

                                        if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                        {
                                            productRecodingSoundCheckMicform2.Close();
                                        }
                                        if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                                        {
                                            productFrmManualTest2.Close();
                                        }
                                        if (ProducKeyform2 != null && ProducKeyform2.Visible)
                                        {
                                            ProducKeyform2.Close();
                                        }
                                        RestoreParentForm();
                                        hidePanel2ctr();
                                        productFrmManualTest2 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                        productFrmManualTest2.setlabdescfont();
                                        productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                                        productFrmManualTest2.TopLevel = false; // 关键设置
                                        productFrmManualTest2.Dock = DockStyle.Fill;
                                        productFrmManualTest2.Location = new Point(0, 0);
                                        splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                                        productFrmManualTest2.Size = this.splitContainer3.Panel1.ClientSize;

                                        productFrmManualTest2.SetCallback((result) =>
                                        {
                                            // 处理返回结果
                                            if (productFrmManualTest2.FormResult == DialogResult.OK)
                                            {
                                                // 用户选择了通过
                                                row.Cells["testOK2"].Value = "通过";
                                                row.Cells["testOK2"].Style = style;
                                                // 继续你的逻辑
                                                doManualtest2();
                                            }
                                            else if (productFrmManualTest2.FormResult == DialogResult.No)
                                            {
                                                // 用户选择了拒绝
                                                row.Cells["testOK2"].Value = "失败";
                                                row.Cells["testOK2"].Style = stylerror;
                                                doManualtest2();
                                            }
                                        });
                                        productFrmManualTest2.Show();
                                    }));
                                }
                                else if (value.Contains("Same Camera")) //正常摄像头
                                {
                                    this.Invoke(new Action(() =>
                                    {
                                        row.Selected = true;
                                        dtGridView2.CurrentCell = row.Cells["testvalue2"];
                                        if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                        {
                                            productRecodingSoundCheckMicform2.Close();
                                        }
                                        if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                                        {
                                            productFrmManualTest2.Close();
                                        }
                                        if (ProducKeyform2 != null && ProducKeyform2.Visible)
                                        {
                                            ProducKeyform2.Close();
                                        }

                                        RestoreParentForm();
                                        hidePanel2ctr();
                                        productFrmManualTest2 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);

                                        productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                                        productFrmManualTest2.TopLevel = false; // 关键设置
                                        productFrmManualTest2.Dock = DockStyle.Fill;
                                        productFrmManualTest2.Location = new Point(0, 0);
                                        splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                                        productFrmManualTest2.Size = this.splitContainer3.Panel1.ClientSize;

                                        productFrmManualTest2.SetCallback((result) =>
                                        {
                                            // 处理返回结果
                                            if (productFrmManualTest2.FormResult == DialogResult.OK)
                                            {
                                                // 用户选择了通过
                                                row.Cells["testOK2"].Value = "通过";
                                                row.Cells["testOK2"].Style = style;
                                                // 继续你的逻辑
                                                doManualtest2();
                                            }
                                            else if (productFrmManualTest2.FormResult == DialogResult.No)
                                            {
                                                // 用户选择了拒绝
                                                row.Cells["testOK2"].Value = "失败";
                                                row.Cells["testOK2"].Style = stylerror;
                                                doManualtest2();
                                            }
                                        });
                                        productFrmManualTest2.Show();
                                    }));
                                }
                                else if (value.Contains("Not support") || value.Contains("Not online"))//不支持摄像头
                                {
                                    // As for slot 1, these replies fail the row and move on
                                    // without a question.
                                    this.Invoke(new Action(() =>
                                    {
                                        row.Selected = true;
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        doManualtest2();
                                    }));
                                }
                            }
                            else
                            {
                                row.Cells["testOK2"].Value = "通过";
                                row.Cells["testOK2"].Style = style;
                            }
                        }
                        this.Invoke(new Action(() =>
                        {
                            if (msgid == "2") //固件版本号
                            {
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = value;
                                }
                                else
                                {
                                    if (textBoxVersion.Text == value)
                                    {
                                        row.Cells["testOK2"].Value = "通过";
                                        row.Cells["testOK2"].Style = style;
                                    }
                                    else
                                    {
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                    }
                                }
                            }
                            if (dtGridView2.Columns.Contains("testvalue2"))
                            {
                                dtGridView2.CurrentCell = row.Cells["testvalue2"];
                            }
                            row.Selected = true;
                        }));
                        break;
                    }
                }
            }
            // Forms are matched by interface, not by slot. The payload is "info__msgid" together
            // with the port name, so each receiver has to filter by port itself.
            foreach (var form in Application.OpenForms)
            {
                // Each open form that implements IMessageReceiver gets every reply that reaches
                // this loop, whichever slot it came from.
                if (form is IMessageReceiver receiver)
                {
                    receiver.ReceiveMessage(info + "__" + msgid, portName);  //你的数据回调方法
                }
            }

        }

        /// <summary>
        /// keycount is 0 when the handshake has no "key num". The method either opens the selection
        /// dialog or builds the grid for the port's slot and then starts the automatic run.
        /// </summary>
        private void initDataGrid(string portName, string idlist, int keycount = 0)
        {
            // An empty msgidlist means no item selection has been made yet. The first device to
            // pass the handshake opens the selection dialog, and later devices reuse the same
            // selection.
            if (msgidlist == "")
            {
                //页面一打开就会弹出选项供用户手动选择后再进行测试
                if (!showtestlisting)
                {
                    // The flag is set before the dialog opens. A second handshake that arrives
                    // while the dialog is open then returns without building a grid, instead of
                    // opening a second dialog.
                    showtestlisting = true;
                    // Invoke carries the dialog to the UI thread. The recursive call below then
                    // runs there too, which is why StartAutoTest can begin on the UI thread.
                    this.Invoke(new Action(() =>
                    {
                        if (this.IsHandleCreated)
                        {
                            testItemListform = new TestItemListForm(idlist);
                            testItemListform.BringToFront();
                            // ShowDialog is modal inside Invoke. The worker thread that called
                            // initDataGrid stays blocked until the operator closes the dialog.
                            testItemListform.ShowDialog(this);
                            if (testItemListform.DialogResult == DialogResult.OK)
                            {
                                // returnKey becomes the id list for this grid and for every later
                                // one.
                                msgidlist = testItemListform.returnKey;
                                // The flag is cleared before the recursive call. The call now sees
                                // a non-empty msgidlist and goes straight to building the grid.
                                showtestlisting = false;
                                initDataGrid(portName, msgidlist, keycount);

                            }
                            else
                            {
                                // Cancelling the dialog falls back to the full id list the device
                                // reported, so every item it offers is tested.
                                msgidlist = idlist;
                                showtestlisting = false;
                                initDataGrid(portName, msgidlist, keycount);
                            }
                        }
                    }));
                }
            }
            else
            {
                // A port that matches neither label builds no grid and starts nothing.
                if (portName == labelusb1.Text)
                {
                    // Each device gets its own copy of the master table, so removing unselected
                    // items never shrinks the table used for the other slot or for the next
                    // handshake.
                    Testlists1 = Testlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone());
                    // This device's key count is stored for the key form that opens later.
                    presskeycount1 = keycount;
                    CurrentTestOrderSort1 = 0;

                    // msgidlist holds ids separated by single spaces. Any other separator leaves
                    // the whole string as one id, and then every item except 2 and 99 is removed.
                    var allowedKeys = new HashSet<string>(msgidlist.Split(' '));

                    // Example: with msgidlist "3 4 31", the copy keeps 2, 3, 4, 31 and 99. The
                    // automatic pass sends 2, 3 and 4, spends 500 ms on each of the five items
                    // (2.5 s), waits 1.5 s, and then sends 31, the first manual id.
                    foreach (var key in Testlists1.Keys.Where(key => !allowedKeys.Contains(key)).ToList())
                    {
                        // Ids 2 and 99 stay in the list even when the chosen set leaves them out.
                        // The version check and the final step therefore always appear on the
                        // grid.
                        if (key != "2" && key != "99") // 排除指定键
                        {
                            Testlists1.Remove(key);
                        }
                    }
                    this.Invoke(new Action(() =>
                    {
                        if (this.IsHandleCreated)
                        {
                            // Old rows are cleared, so a device that passes the handshake again
                            // starts with a fresh grid.
                            dtGridView1.Rows.Clear();
                            foreach (var kv in Testlists1)
                            {
                                // Each row gets the id, the display name and the method from the
                                // list, an empty value, and "未开始" (not started) as its result,
                                // which doManualtest1 treats as due.
                                dtGridView1.Rows.Add(new object[] { kv.Key, kv.Value.Split(";")[0], kv.Value.Split(";")[1], "", "未开始" });
                            }
                            dtGridView1.AllowUserToAddRows = false;
                        }
                    }));
                    // StartAutoTest is async void, so this call returns at its first await while
                    // the commands keep going out.
                    StartAutoTest(portName);
                }
                else if (portName == labelusb2.Text)
                {
                    // Slot 2's grid is built the same way from its own fresh copy.
                    Testlists2 = Testlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone());
                    presskeycount2 = keycount;
                    CurrentTestOrderSort2 = 0;

                    var allowedKeys = new HashSet<string>(msgidlist.Split(' '));

                    foreach (var key in Testlists2.Keys.Where(key => !allowedKeys.Contains(key)).ToList())
                    {
                        if (key != "2" && key != "99") // 排除指定键
                        {
                            Testlists2.Remove(key);
                        }
                    }
                    this.Invoke(new Action(() =>
                    {
                        if (this.IsHandleCreated)
                        {
                            dtGridView2.Rows.Clear();
                            foreach (var kv in Testlists2)
                            {
                                dtGridView2.Rows.Add(new object[] { kv.Key, kv.Value.Split(";")[0], kv.Value.Split(";")[1], "", "未开始" });
                            }
                            dtGridView2.AllowUserToAddRows = false;
                        }
                    }));
                    StartAutoTest(portName);
                }
            }

        }

        /// <summary>
        /// Both copies are created on load so StartAutoTest has a list to walk even before any
        /// handshake has narrowed them.
        /// </summary>
        private void TwoUsbDShowTestForm_Load(object sender, EventArgs e)
        {
            Testlists1 = Testlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone());
            Testlists2 = Testlists.ToDictionary(entry => entry.Key, entry => (string)entry.Value.Clone());
        }

        /// <summary>
        /// Full screen moves panelVideo1 from its grid cell into panel2, which covers the whole
        /// test area. The button text records which of the two parents holds it.
        /// </summary>
        private void btnfull1_Click(object sender, EventArgs e)
        {
            if (btnfull1.Text == "全屏")
            {

                panel4.Controls.Remove(panelVideo1);
                panel2.Controls.Add(panelVideo1);
                // The panel moves between two parents, and Dock.Fill makes it take the whole of
                // whichever one holds it.
                panelVideo1.Dock = DockStyle.Fill;
                panelVideo1.Location = new Point(0, 0);
                panelVideo1.BringToFront();

                btnfull1.Text = "退出全屏";
            }
            else
            {
                panel2.Controls.Remove(panelVideo1);
                panel4.Controls.Add(panelVideo1);
                panelVideo1.Dock = DockStyle.Fill;
                panelVideo1.Location = new Point(0, 0);
                panelVideo1.BringToFront();
                btnfull1.Text = "全屏";
            }
        }

        /// <summary>
        /// Slot 2's video panel moves between panel6 and panel2 the same way, and btnfull2's text
        /// records where it is.
        /// </summary>
        private void btnfull2_Click(object sender, EventArgs e)
        {
            if (btnfull2.Text == "全屏")
            {

                panel6.Controls.Remove(panelVideo2);
                panel2.Controls.Add(panelVideo2);
                panelVideo2.Dock = DockStyle.Fill;
                panelVideo2.Location = new Point(0, 0);
                panelVideo2.BringToFront();

                btnfull2.Text = "退出全屏";
            }
            else
            {
                panel2.Controls.Remove(panelVideo2);
                panel6.Controls.Add(panelVideo2);
                panelVideo2.Dock = DockStyle.Fill;
                panelVideo2.Location = new Point(0, 0);
                panelVideo2.BringToFront();
                btnfull2.Text = "全屏";
            }
        }

        /// <summary>
        /// The black frame and the 1 s pause come before the stream for slot 1 restarts on
        /// pictureBox1.
        /// </summary>
        private async void btnrefresh1_Click(object sender, EventArgs e)
        {
            // Nothing happens while slot 1 is free.
            if (labelusb1.Text != "")
            {
                Bitmap blackbmp = new Bitmap(1, 1);
                blackbmp.SetPixel(0, 0, Color.Black);
                pictureBox1.Image = blackbmp;
                // The form is still on the UI thread after this await, so the camera restart and
                // the image update run on the UI thread.
                await Task.Delay(1000);
                _cameraManager.StartCameraBySerialPort(labelusb1.Text, 0);
                pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            }
        }

        /// <summary>
        /// Slot 2's refresh blanks pictureBox2 and restarts the stream with slot index 1 straight
        /// away, with no pause.
        /// </summary>
        private async void btnrefresh2_Click(object sender, EventArgs e)
        {
            if (labelusb2.Text != "")
            {
                Bitmap blackbmp = new Bitmap(1, 1);
                blackbmp.SetPixel(0, 0, Color.Black);
                pictureBox2.Image = blackbmp;
                var items = _portManager.GetActivePorts();
                int index = items.IndexOf(labelusb2.Text);

                _cameraManager.StartCameraBySerialPort(labelusb2.Text, 1);
                pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            }
        }

        /// <summary>
        /// Operator clicks and doManualtest1 both land here, and the row comes from CurrentRow, not
        /// from the event arguments. The final row opens the closing question, the key row opens
        /// the key form, and any other row sends its id again.
        /// </summary>
        private void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dtGridView1.CurrentRow == null)
            {
                return;
            }
            string msgid = dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();
            // Recording the row index here is what lets doManualtest1 move past this row once the
            // row is answered.
            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
            if (msgid == "99")
            {
                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                {
                    productRecodingSoundCheckMicform1.Close();
                }
                if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                {
                    productFrmManualTest1.Close();
                }
                if (ProducKeyform1 != null && ProducKeyform1.Visible)
                {
                    ProducKeyform1.Close();
                }
                dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";
                // Starting step 99 closes the Wi-Fi signal row. If no scan has matched this
                // device's SSID by now, the row is marked failed.
                showWifiDBResult(labelusb1.Text, "5", "");//检测WIFI信号的msgid是5
                showTestisOKForm(labelusb1.Text);
            }
            else if (msgid == "32")
            {
                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                {
                    productRecodingSoundCheckMicform1.Close();
                }
                if (productFrmManualTest1 != null && productFrmManualTest1.Visible)
                {
                    productFrmManualTest1.Close();
                }
                if (ProducKeyform1 != null && ProducKeyform1.Visible)
                {
                    ProducKeyform1.Close();
                }
                // The key form reports through its callback. presskeycount1, taken from the
                // handshake's "key num", is passed in SendCmd as the number of presses to expect.
                dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";
                SolutionCmdModel model = new SolutionCmdModel
                {
                    Id = int.Parse(msgid),
                    CmdName = "按键测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "0",
                    ListenValue = msgid,
                    OrderSort = 1,
                    Param1 = "",
                    Param2 = "按键测试",
                    ReturnKey = "",
                    ReturnValue = "",
                    SendCmd = presskeycount1.ToString() ?? "",
                };
                // The main window is restored and the top panel resized before the key form is
                // added to it.
                RestoreParentForm();
                hidePanel1ctr();
                ProducKeyform1 = new ProducKeyON("1", labelusb1.Text, model);
                ProducKeyform1.FormBorderStyle = FormBorderStyle.None;
                ProducKeyform1.TopLevel = false; // 关键设置
                ProducKeyform1.Dock = DockStyle.Fill;
                ProducKeyform1.Location = new Point(0, 0);
                splitContainer2.Panel1.Controls.Add(ProducKeyform1);
                ProducKeyform1.Size = this.splitContainer2.Panel1.ClientSize;
                // The result is written to whichever row is current when the key form answers, so
                // the key row has to stay current until then.
                ProducKeyform1.SetCallback((result) =>
                {
                    // 处理返回结果
                    if (ProducKeyform1.FormResult == DialogResult.OK)
                    {
                        // 用户选择了通过
                        dtGridView1.CurrentRow.Cells["testOK"].Value = "通过";
                        dtGridView1.CurrentRow.Cells["testOK"].Style = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Green,
                            Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        // 继续你的逻辑
                        doManualtest1();
                    }
                    else if (ProducKeyform1.FormResult == DialogResult.No)
                    {
                        // 用户选择了拒绝
                        dtGridView1.CurrentRow.Cells["testOK"].Value = "失败";
                        dtGridView1.CurrentRow.Cells["testOK"].Style = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Red,
                            Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        doManualtest1();
                    }
                });


                ProducKeyform1.Show();
            }
            else
            {
                // Any other row is retried by sending its id again. The reply is applied by
                // showautotestResult in the usual way.
                string data;
                // For example, clicking the LED row sends msg_id=35 and the reply opens a fresh
                // LED question; clicking an automatic row such as 6 just asks again and updates
                // that row.
                data = "msg_id=" + msgid;
                _portManager.SendCommand(labelusb1.Text, data);
                Log.Error($"[{labelusb1.Text} 发送] {data}{Environment.NewLine}");
                dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";
            }
        }

        /// <summary>
        /// Slot 2's click handler, with the same three cases on dtGridView2 and splitContainer3.
        /// </summary>
        private void dtGridView2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dtGridView2.CurrentRow == null)
            {
                return;
            }
            string msgid = dtGridView2.CurrentRow.Cells["msgid2"].Value.ToString();
            CurrentTestOrderSort2 = dtGridView2.CurrentRow.Index;
            if (msgid == "99")
            {
                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                {
                    productRecodingSoundCheckMicform2.Close();
                }
                if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                {
                    productFrmManualTest2.Close();
                }
                if (ProducKeyform2 != null && ProducKeyform2.Visible)
                {
                    ProducKeyform2.Close();
                }
                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";
                showWifiDBResult(labelusb2.Text, "5", "");//检测WIFI信号的msgid是5
                showTestisOKForm(labelusb2.Text);
            }
            else if (msgid == "32")
            {
                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                {
                    productRecodingSoundCheckMicform2.Close();
                }
                if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                {
                    productFrmManualTest2.Close();
                }
                if (ProducKeyform2 != null && ProducKeyform2.Visible)
                {
                    ProducKeyform2.Close();
                }
                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";
                SolutionCmdModel model = new SolutionCmdModel
                {
                    Id = int.Parse(msgid),
                    CmdName = "按键测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "0",
                    ListenValue = msgid,
                    OrderSort = 1,
                    Param1 = "",
                    Param2 = "按键测试",
                    ReturnKey = "",
                    ReturnValue = "",
                    SendCmd = presskeycount2.ToString() ?? "",
                };
                RestoreParentForm();
                hidePanel2ctr();
                ProducKeyform2 = new ProducKeyON("1", labelusb2.Text, model);
                ProducKeyform2.FormBorderStyle = FormBorderStyle.None;
                ProducKeyform2.TopLevel = false; // 关键设置
                ProducKeyform2.Dock = DockStyle.Fill;
                ProducKeyform2.Location = new Point(0, 0);
                splitContainer3.Panel1.Controls.Add(ProducKeyform2);
                ProducKeyform2.Size = this.splitContainer3.Panel1.ClientSize;
                // As for slot 1, the result goes to whichever row is current when the key form
                // answers.
                ProducKeyform2.SetCallback((result) =>
                {
                    // 处理返回结果
                    if (ProducKeyform2.FormResult == DialogResult.OK)
                    {
                        // 用户选择了通过
                        dtGridView2.CurrentRow.Cells["testOK2"].Value = "通过";
                        dtGridView2.CurrentRow.Cells["testOK2"].Style = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Green,
                            Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        // 继续你的逻辑
                        doManualtest2();
                    }
                    else if (ProducKeyform2.FormResult == DialogResult.No)
                    {
                        // 用户选择了拒绝
                        dtGridView2.CurrentRow.Cells["testOK2"].Value = "失败";
                        dtGridView2.CurrentRow.Cells["testOK2"].Style = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Red,
                            Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold) // 设置加粗
                        };
                        doManualtest2();
                    }
                });
                ProducKeyform2.Show();
            }
            else
            {
                string data;
                data = "msg_id=" + msgid;
                _portManager.SendCommand(labelusb2.Text, data);
                Log.Error($"[{labelusb2.Text} 发送] {data}{Environment.NewLine}");
                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";
            }
        }

        /// <summary>
        /// This tick runs every 3000 ms. When a slot has no device, the handshake is sent again to
        /// any active port that is not already the other slot's port. For example, with ports A and
        /// B active and slot 2 holding A, B is asked.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Nothing happens before the start button has created the port manager.
            if (_portManager != null)
            {
                // Only exactly two or three active ports lead to a retry; with one port, or with
                // more than three, the tick does nothing.
                if (_portManager.GetActivePorts().Count == 2)
                {
                    // If a slot lost its device but still has rows, the handshake is resent on
                    // every tick. If the grid is empty, it is resent only every fifth tick, about
                    // every 15 s, so a device that is still starting up is not flooded.
                    if (dotest1 == false && dtGridView1.Rows.Count > 0)
                    {
                        if (labelusb2.Text == _portManager.GetActivePorts()[0])
                        {
                            Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
                            SendCheckCMD(_portManager.GetActivePorts()[1]);
                        }
                        else if (labelusb2.Text == _portManager.GetActivePorts()[1])
                        {
                            Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
                            SendCheckCMD(_portManager.GetActivePorts()[0]);
                        }
                        else if (labelusb2.Text == "")
                        {
                            foreach (var item in _portManager.GetActivePorts().ToList())
                            {
                                Log.Error("启动重连=" + item);
                                SendCheckCMD(item);
                            }
                        }
                    }
                    if (dotest1 == false && dtGridView1.Rows.Count == 0)
                    {
                        waittimes1++;
                        if (waittimes1 >= 5)
                        {
                            if (labelusb2.Text == _portManager.GetActivePorts()[0])
                            {
                                Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
                                SendCheckCMD(_portManager.GetActivePorts()[1]);
                            }
                            else if (labelusb2.Text == _portManager.GetActivePorts()[1])
                            {
                                Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
                                SendCheckCMD(_portManager.GetActivePorts()[0]);
                            }
                            else if (labelusb2.Text == "")
                            {
                                foreach (var item in _portManager.GetActivePorts().ToList())
                                {
                                    Log.Error("启动重连=" + item);
                                    SendCheckCMD(item);
                                }
                            }
                            waittimes1 = 0;
                        }
                    }
                    else if (dotest2 == false && dtGridView2.Rows.Count > 0)
                    {
                        if (labelusb1.Text == _portManager.GetActivePorts()[0])
                        {
                            Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
                            SendCheckCMD(_portManager.GetActivePorts()[1]);
                        }
                        else if (labelusb1.Text == _portManager.GetActivePorts()[1])
                        {
                            Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
                            SendCheckCMD(_portManager.GetActivePorts()[0]);
                        }
                    }
                    else if (dotest2 == false && dtGridView2.Rows.Count == 0)
                    {
                        waittimes2++;
                        if (waittimes2 >= 5)
                        {
                            if (labelusb1.Text == _portManager.GetActivePorts()[0])
                            {
                                Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
                                SendCheckCMD(_portManager.GetActivePorts()[1]);
                            }
                            else if (labelusb1.Text == _portManager.GetActivePorts()[1])
                            {
                                Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
                                SendCheckCMD(_portManager.GetActivePorts()[0]);
                            }
                            waittimes2 = 0;
                        }
                    }
                    else
                    {
                        waittimes1 = 0;
                        waittimes2 = 0;
                    }
                }
                else if (_portManager.GetActivePorts().Count == 3)
                {
                    if (dotest1 == false && dtGridView1.Rows.Count > 0)
                    {
                        foreach (var item in _portManager
                            .GetActivePorts()
                            .Where(item => item != labelusb2.Text)
                            .ToList())
                        {
                            Log.Error("启动重连=" + item);
                            SendCheckCMD(item);
                        }
                    }
                    else if (dotest2 == false && dtGridView2.Rows.Count > 0)
                    {
                        // Slot 2 is handled here only when slot 1 is not free with rows.
                        foreach (var item in _portManager
                            .GetActivePorts()
                            .Where(item => item != labelusb1.Text)
                            .ToList())
                        {
                            Log.Error("启动重连=" + item);
                            SendCheckCMD(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This lets the operator change the selection after the first device has set it. The new
        /// list only applies to grids built at a later handshake.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (msgidlist != "")
            {
                testItemListform = new TestItemListForm(msgidlist, 0);
                testItemListform.ShowDialog();
                if (testItemListform.DialogResult == DialogResult.OK)
                {
                    // Only OK replaces the list; any other result keeps the old one.
                    msgidlist = testItemListform.returnKey;
                }
            }
            else
            {
                AutoClosingMessageBox.Show("请先通过usb连接测试机器", "提示", 40000);
            }
        }

        private void dtGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>
        /// This reads the networks whose SSID contains wifipre, strongest first. A network's signal
        /// is written to a slot's row only when its SSID exactly matches the name that slot's
        /// device reported for msg_id 4.
        /// </summary>
        private void ScanWifiList()
        {
            // A failure anywhere in the scan ends it for this tick, and WifiTimer_Tick drops the
            // exception.
            foreach (var device in WifiDevice.List())
            {
                // Networks are sorted strongest first. When one SSID appears more than once, each
                // entry is written in turn, so the last and weakest of them is the one that stays
                // on the row.
                Wifi[] items = device?.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray();
                foreach (var item in items)
                {
                    if (item != null)
                    {
                        if (item.SSID.Contains(wifipre))
                        {
                            Log.Information("找到机器SSID " + item.SSID);
                            DevWifi wifi = new DevWifi
                            {
                                Signal = item.Signal,
                                SSID = item.SSID,
                                BSSID = item.BSSID,
                                testcout = 1
                            };
                            // wifiname1 must be non-empty. Otherwise any network would match
                            // before the device has answered msg_id 4.
                            if (item.SSID == wifiname1 && wifiname1 != "")
                            {
                                showWifiDBResult(labelusb1.Text, "5", wifi.Signal.ToString() ?? "");
                            }
                            else if (item.SSID == wifiname2 && wifiname2 != "")
                            {
                                showWifiDBResult(labelusb2.Text, "5", wifi.Signal.ToString() ?? "");
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each tick starts a new scan without waiting for the previous one, so two scans can
        /// overlap if one takes longer than the timer's interval.
        /// </summary>
        private void WifiTimer_Tick(object sender, EventArgs e)
        {
            // The scan runs off the UI thread so the 3 s tick never freezes the form. Any failure
            // is dropped, and the next tick tries again.
            Task.Run(() =>
            {
                try
                {
                    // With no wireless adapter, which the Shown handler warns about, no scan is
                    // made and row 5 can only end as failed.
                    if (LocalnetworkInterfacelist.Count > 0)
                    {
                        WifiApi.Snapshoot(wifipre);
                        ScanWifiList();
                    }
                }
                catch (Exception)
                {

                }
            });

        }

        /// <summary>
        /// The flag is set before the ports open. Every handshake reply then follows the QR path in
        /// ParsingData instead of building a test grid.
        /// </summary>
        private void buttonCreate_Click(object sender, EventArgs e)
        {
            if (buttonCreate.Text == "退出")
            {
                this.Close();
                return;
            }
            isCreateQRCode = true;
            // Ports and cameras open here the same way as for a test run.
            initusbport();
            initusbCamera();
            // The start button is hidden so the same session cannot also begin a normal test run.
            buttonCreate.Text = "退出";
            btnstart.Visible = false;
        }
    }
}
