/*
 * Runs a factory test station for up to three devices, each reached through a USB serial port and
 * a camera. The start button first creates UsbSerialPortManager from the chosen baud rate, then
 * the camera manager, which is given that port manager. Serial events are marshalled onto the UI
 * thread. A newly connected port gets a two-step handshake, and a disconnected port has its slot
 * released. UpdatePortStatus maps each port to one of three slots (label, picture box, grid,
 * dotest flag, dialogs), and labelusbN.Text holding the port name is the mapping that the other
 * methods read back. StartAutoTest walks a slot's test list, sending automatic commands at fixed
 * delays and then issuing the first manual item.
 */
using Microsoft.Extensions.Configuration;
using OpenCvSharp;
using VELSANIA.DashCam.Production;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VELSANIA.DashCam.UsbTest
{
    public partial class UsbDShowTestForm : Form
    {
        // USB摄像头采集类
        private readonly List<VideoCapture> _captures = new List<VideoCapture>();
        private readonly List<PictureBox> _pictureBoxes = new List<PictureBox>();

        // 数据更新浏览器显示用
        private BlockingCollection<(string portName, string data)> _dataQueue = new BlockingCollection<(string portName, string data)>(1000);
        /// <summary>
        /// Its token goes to every UsbSerialPortManager that initusbport creates, so a re-created
        /// manager shares this one source.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private List<(string portName, int eqIndex)> AvailablePorts = new(3);
        /// <summary>
        /// Per-slot test lists read by StartAutoTest for slots 1 to 3. Each value has the form
        /// "name;mode". StartAutoTest enumerates them with foreach, so each must be assigned before
        /// that method runs for its slot.
        /// </summary>
        private Dictionary<string, string> Testlists1;
        private Dictionary<string, string> Testlists2;
        private Dictionary<string, string> Testlists3;
        /// <summary>
        /// Counters kept per slot, one for each of the three slots.
        /// </summary>
        private int presskeycount1;
        private int presskeycount2;
        private int presskeycount3;
        /// <summary>
        /// Created, and replaced on re-entry, by initusbport. The serial event handlers,
        /// SendCheckCMD and StartAutoTest all send through this instance.
        /// </summary>
        private UsbSerialPortManager _portManager;
        /// <summary>
        /// Built by initusbCamera with the three picture boxes in slot order. UpdatePortStatus then
        /// starts a camera at index 0, 1 or 2 to match them.
        /// </summary>
        private OptimizedMultiCameraCapture _cameraManager;
        private string msgidlist = "";
        /// <summary>
        /// The key is the msg_id sent to the device, and the value is "label;mode". In
        /// StartAutoTest, mode 1 entries are sent during the automatic pass and the first mode 2
        /// entry starts the manual pass. Mode 0 (key 99) is sent by neither pass. This table holds
        /// 11 mode 1 entries, 13 mode 2 entries and 1 mode 0 entry.
        /// </summary>
        private Dictionary<string, string> Testlists = new Dictionary<string, string>
           {
               { "2", "软件版本号;1" },
               { "3", "获取机器ID;1" },
               { "4", "机器wifi名和wifi密码;1" },
               { "5", "机器wifi信号值;1" },
               { "6", "获取机器时间;1" },
               { "7", "获取重力感应;1" },
               { "8", "GPS测试;1" },
               { "10", "SD卡的读写速度;1" },
               { "11", "电流电压;1" },
               { "12", "语音是否激活;1" },
               { "9", "拍照测试;1" },
               { "35", "Led灯测试;2" },
               { "32", "按键检测;2" },
               { "31", "麦克风和喇叭检测;2" },
               { "51", "0号摄像头视频预览;2" },
               { "52", "1号摄像头视频预览;2" },
               { "33", "开启红外效果测试;2" },
               { "34", "关闭红外效果测试;2" },
               { "53", "2号摄像头视频预览;2" },
               { "54", "3号摄像头视频预览;2" },
               { "55", "4号摄像头视频预览;2" },
               { "56", "5号摄像头视频预览;2" },
               { "57", "6号摄像头视频预览;2" },
               { "58", "7号摄像头视频预览;2" },
               { "99", "恢复出厂设置;0" },
           };
        // 1. 定义成员变量
        private IList<WifiConnector.WirelessNetworkInterface> LocalnetworkInterfacelist = new List<WifiConnector.WirelessNetworkInterface>();
        private string wifipre = "";
        private string wifiname1 = "";
        private string wifiname2 = "";
        private string wifiname3 = "";
        /// <summary>
        /// Slot-occupied flags. UpdatePortStatus sets them inside Invoke while _testLock is held,
        /// and UpdatePortStatus and UpdateTestStatus clear them.
        /// </summary>
        private bool dotest1 = false;
        private bool dotest2 = false;
        private bool dotest3 = false;
        /// <summary>
        /// Serializes UpdatePortStatus calls. Invoke is synchronous, so a slot's dotest flag is
        /// already set when the lock is released, and two ports cannot claim the same slot.
        /// </summary>
        private readonly object _testLock = new object();
        /// <summary>
        /// Manual-test, key and microphone dialogs kept per slot. UpdatePortStatus closes the
        /// visible ones when that slot's port disconnects.
        /// </summary>
        private ProductFrmManualTest productFrmManualTest1;
        private ProductFrmManualTest productFrmManualTest2;
        private ProductFrmManualTest productFrmManualTest3;
        private ProducKeyON ProducKeyform1;
        private ProducKeyON ProducKeyform2;
        private ProducKeyON ProducKeyform3;
        private ProductRecodingSoundCheckMic productRecodingSoundCheckMicform1;
        private ProductRecodingSoundCheckMic productRecodingSoundCheckMicform2;
        private ProductRecodingSoundCheckMic productRecodingSoundCheckMicform3;
        int CurrentTestOrderSort1 = 0;
        int CurrentTestOrderSort2 = 0;
        int CurrentTestOrderSort3 = 0;
        private readonly IConfiguration _configuration;
        private TestItemListForm testItemListform;

        bool showtestlisting = false;
        int waittimes1 = 0;
        int waittimes2 = 0;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tlpAccount;
        private TableLayoutPanel tlpBottom;
        private Label txtIP;
        private Panel panel5;
        private Panel panel1;
        private Label lblFetchType;
        private Label lblDeviceNo;
        private Label lblDeviceIP;
        private Label lblProductId;
        private Label lblDeviceMode;
        private Label lblOrderNo;
        private Label lblOrderId;
        private Label lblSolutionId;
        private Label lblBaudrate;
        private Panel panel2;
        private TableLayoutPanel tableLayoutPanel1;
        private SplitContainer splitContainer4;
        private Label labelusb3;
        private SplitContainer splitContainer3;
        private Label labelusb2;
        private Panel panel3;
        private SplitContainer splitContainer2;
        private Label labelusb1;
        private DataGridView dtGridView1;
        private Panel panel4;
        private Panel panel6;
        private Panel panelVideo2;
        private Panel panel7;
        private Panel panelVideo3;
        private LibVLCSharp.WinForms.VideoView videoView1;
        private LibVLCSharp.WinForms.VideoView videoView2;
        private LibVLCSharp.WinForms.VideoView videoView3;
        private LibVLCSharp.WinForms.VideoView videoView4;
        private LibVLCSharp.WinForms.VideoView videoView5;
        private LibVLCSharp.WinForms.VideoView videoView6;
        private ComboBox comboBoxBaudRate;
        private Button btnstart;
        private Panel panelVideo1;
        private Button btnfull1;
        private Button btnrefresh1;
        private PictureBox pictureBox2;
        private NumericUpDown numericUpDown1;
        private PictureBox pictureBox3;
        private Button btnfull3;
        private Button btnrefresh3;
        private Label lblStatus;
        private PictureBox pictureBox1;
        private DataGridView dtGridView3;
        private DataGridView dtGridView2;
        private Button btnfull2;
        private Button btnrefresh2;
        private TextBox textBoxVersion;
        private Label label1;
        /// <summary>
        /// Started by the start button together with the port and camera managers.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private Label label2;
        private Button button1;
        private DataGridViewTextBoxColumn msgid;
        private DataGridViewTextBoxColumn CmdName;
        private DataGridViewTextBoxColumn testMethod;
        private DataGridViewTextBoxColumn testvalue;
        private DataGridViewTextBoxColumn testOK;
        private DataGridViewButtonColumn btnInput;
        private DataGridViewTextBoxColumn msgid3;
        private DataGridViewTextBoxColumn CmdName3;
        private DataGridViewTextBoxColumn testMethod3;
        private DataGridViewTextBoxColumn testvalue3;
        private DataGridViewTextBoxColumn testOK3;
        private DataGridViewButtonColumn btnInput3;
        private DataGridViewTextBoxColumn msgid2;
        private DataGridViewTextBoxColumn CmdName2;
        private DataGridViewTextBoxColumn testMethod2;
        private DataGridViewTextBoxColumn testvalue2;
        private DataGridViewTextBoxColumn testOK2;
        private DataGridViewButtonColumn btnInput2;
        /// <summary>
        /// Enabled by the first serial data received. Later data leaves it running.
        /// </summary>
        private System.Windows.Forms.Timer WifiTimer;

        /// <summary>
        /// Index 2 selects the third baud-rate entry. initusbport parses the combo's text with
        /// int.Parse, so every item must be a plain integer.
        /// </summary>
        public UsbDShowTestForm()
        {
            InitializeComponent();
            this.Text = "串口测试模式";
            this.WindowState = FormWindowState.Maximized;
            comboBoxBaudRate.SelectedIndex = 2;
        }

      

        /// <summary>
        /// 初始化摄像头监听线程
        /// </summary>
        private async void initusbCamera()
        {
            // Needs _portManager, so this must run after initusbport, which is the order
            // btnstart_Click uses. Picture box order sets the camera index for each slot.
            _cameraManager = new OptimizedMultiCameraCapture(
               new[] { pictureBox1, pictureBox2, pictureBox3 }, _portManager);

            // Camera status messages only go to the console; the UI does not change.
            _cameraManager.CameraStatusChanged += (message) =>
            {
                Console.WriteLine(message);
            };
            // 启动摄像头
            await _cameraManager.StartAllCamerasAsync();
        }

        /// <summary>
        /// 初始化端口监听线程
        /// </summary>
        private void initusbport()
        {
            // With no baud rate selected, nothing is created and any earlier _portManager is kept.
            if (comboBoxBaudRate.SelectedIndex >= 0)
            {
                // The previous manager is disposed before a new one replaces it. The sleep blocks
                // the calling thread, the UI thread when reached from the start button, for half a
                // second.
                _portManager?.Dispose();
                Thread.Sleep(500);
                // A non-numeric combo text makes int.Parse throw FormatException here, before any
                // handler is attached.
                _portManager = new UsbSerialPortManager(int.Parse(comboBoxBaudRate.Text), _cts.Token);
                // Invoke runs the body on the UI thread and blocks this handler until it finishes,
                // so lines from one port are handled one at a time, in order.
                _portManager.DataReceived += (s, e) =>
                {
                    try
                    {
                        if (IsDisposed || !IsHandleCreated) return;
                        Invoke(new Action(() =>
                        {
                            // Checked again because the form can close between the outer check and
                            // the marshalled call running.
                            if (this.IsDisposed) return;
                            Serilog.Log.Error($"串口 {e.PortName}接收到数据：  {e.Data}{Environment.NewLine}");
                            // Partial lines wait for the rest of the reply; whole lines are parsed in order.
                            _portManager.ParseLinesInOrder(e.PortName, e.Data, ParsingData);

                            // The timer is switched on lazily. Data on any port starts it once,
                            // and it is never stopped here.
                            if (!WifiTimer.Enabled)
                            {
                                WifiTimer.Enabled = true;
                            }

                        }));
                    }
                    catch (ObjectDisposedException) { /* 忽略已释放对象 */ }
                    catch (Exception ex)
                    {
                        // Any other failure is only logged, so one bad reply does not stop later
                        // DataReceived events.
                        Serilog.Log.Error($"处理接收数据时出错: {ex.Message}");
                    }
                };
                // Connection and disconnection are the only two outcomes. A connected port is sent
                // the handshake, and a disconnected one has its slot freed.
                _portManager.PortStatusChanged += (s, e) =>
                {
                    try
                    {
                        if (IsDisposed || !IsHandleCreated) return;
                        Invoke(new Action(() =>
                        {
                            if (this.IsDisposed) return;
                            Serilog.Log.Error($"[系统] 串口 {e.PortName} {(e.IsConnected ? "已连接" : "已断开")}{Environment.NewLine}");

                            if (e.IsConnected)
                            {
                                // SendCheckCMD is async void and is not awaited, so its two sends
                                // spread over the next second after this handler returns.
                                SendCheckCMD(e.PortName);
                            }
                            else
                            {
                                // The release runs on a pool thread. There, UpdatePortStatus waits
                                // for _testLock and makes its own Invoke back to the UI thread,
                                // once this marshalled call has returned.
                                _ = Task.Run(() => UpdatePortStatus(e.PortName, -1));
                            }

                        }));
                    }
                    catch (ObjectDisposedException) { /* 忽略已释放对象 */ }
                    catch (Exception)
                    {
                    }
                };
                // Only the USB serial port count label is updated. Slots are not touched here.
                _portManager.PortListUpdated += (s, e) =>
                {
                    if (IsDisposed || !IsHandleCreated) return;
                    Invoke(new Action(() =>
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
        /// 图传和串口数据和驱动加载完成后开始加载
        /// </summary>
        private async void UsbTestForm_Shown(object sender, EventArgs e)
        {
            // A wireless adapter is required. With none found, a warning is shown and the rest of
            // the setup still runs.
            LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames("");
            if (LocalnetworkInterfacelist.Count == 0)
            {
                AutoClosingMessageBox.Show($"电脑需要无线网卡", "提示", 40000);
            }

            // Grids hold only rows added by code, and no blank new-row line is shown.
            dtGridView1.AllowUserToAddRows = false;
            dtGridView2.AllowUserToAddRows = false;
            dtGridView3.AllowUserToAddRows = false;

            // Sorting is disabled so rows stay in the order they were added.
            foreach (DataGridViewColumn column in dtGridView1.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewColumn column in dtGridView2.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewColumn column in dtGridView3.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Empty labels mark free slots. UpdatePortStatus, UpdateTestStatus and StartAutoTest
            // find a port's slot by matching its name against these labels.
            lblStatus.Text = "";
            labelusb1.Text = "";
            labelusb2.Text = "";
            labelusb3.Text = "";
        }

        // 开始和退出
        private async void btnstart_Click(object sender, EventArgs e)
        {
            // 开始
            if (btnstart.Text == "开始")
            {
                // The port manager must exist before initusbCamera passes it to the camera
                // manager. initusbCamera is async void, so camera start-up continues after this
                // handler returns.
                initusbport();
                initusbCamera();
                timer1.Start();
                btnstart.Text = "退出";
            }
            else
            {
                // After a start, the button text is "退出", so a second click closes the form.
                this.Close();
            }

        }

        /// <summary>
        /// 检查一下端口是否有数据，然后发送命令
        /// </summary>
        /// <param name="portName"></param>
        private async void SendCheckCMD(string portName)
        {
            // First handshake message: msg_id=00 followed by the local time in yyyy-MM-dd HH:mm:ss
            // format.
            string checkcmd = "msg_id=00 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            _portManager.SendCommand(portName, checkcmd);

            Serilog.Log.Error($"[{portName} 发送] {checkcmd}{Environment.NewLine}");

            await Task.Delay(1000);

            // The second message is sent one second after the first.
            checkcmd = "msg_id=1";
            _portManager.SendCommand(portName, checkcmd);

            Serilog.Log.Error($"[{portName} 发送] {checkcmd}{Environment.NewLine}");

            // Nothing awaits this async void method, so the trailing delay holds back no caller.
            await Task.Delay(1000);
        }

        /// <summary>
        /// 更新UI界面，并开始测试
        /// </summary>
        /// <param name="portName"></param>
        public void UpdatePortStatus(string portName, int newValue)
        {
            // The newValue codes: 1 claims the first free slot, 0 takes the branch below that
            // reads empty labels, and -1 releases the slot whose label equals portName. Example:
            // ports A and B both report 1 in turn. A sets dotest1 and takes slot 1, then B finds
            // dotest1 true and takes slot 2.
            lock (_testLock)
            {
                if (newValue == 1)
                {
                    // Slots are tried in the order 1, 2, 3. With all three flags set, a claim
                    // changes nothing.
                    if (dotest1 == false)
                    {
                        Invoke(new Action(() =>
                        {
                            // Only slot 1 checks the handle. If the handle is not created, dotest1
                            // stays false and the slot remains free.
                            if (this.IsHandleCreated)
                            {
                                labelusb1.Text = portName;
                                dotest1 = true;
                                // 创建一个1x1像素的Bitmap对象
                                Bitmap singlePixelBitmap = new Bitmap(1, 1);

                                // 设置像素的颜色为黑色
                                singlePixelBitmap.SetPixel(0, 0, System.Drawing.Color.Black);

                                // 将PictureBox的Image属性设置为创建的单像素图像
                                pictureBox1.Image = singlePixelBitmap;

                                // Logs every active port. This is diagnostic only, and slot
                                // assignment does not depend on it.
                                for (int i = 0; i < _portManager.GetActivePorts().Count(); i++)
                                {
                                    Serilog.Log.Error("_portManager.GetActivePorts()" + _portManager.GetActivePorts()[i]);
                                }

                                // Camera index 0 pairs with pictureBox1, the first box handed to
                                // OptimizedMultiCameraCapture.
                                _cameraManager.StartCameraBySerialPort(portName, 0);
                                pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;

                            }

                        }));
                        // Returning after one claim means each call fills at most one slot.
                        return;
                    }
                    if (dotest2 == false)
                    {
                        Invoke(new Action(() =>
                        {
                            labelusb2.Text = portName;
                            dotest2 = true;
                            // 创建一个1x1像素的Bitmap对象
                            Bitmap singlePixelBitmap = new Bitmap(1, 1);

                            // 设置像素的颜色为黑色
                            singlePixelBitmap.SetPixel(0, 0, System.Drawing.Color.Black);

                            // 将PictureBox的Image属性设置为创建的单像素图像
                            pictureBox2.Image = singlePixelBitmap;

                            for (int i = 0; i < _portManager.GetActivePorts().Count(); i++)
                            {
                                Serilog.Log.Error("_portManager.GetActivePorts()" + _portManager.GetActivePorts()[i]);
                            }
                            _cameraManager.StartCameraBySerialPort(portName, 1);
                            pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
                        }));
                        return;
                    }
                    if (dotest3 == false)
                    {
                        Invoke(new Action(() =>
                        {
                            labelusb3.Text = portName;
                            dotest3 = true;
                            // 创建一个1x1像素的Bitmap对象
                            Bitmap singlePixelBitmap = new Bitmap(1, 1);

                            // 设置像素的颜色为黑色
                            singlePixelBitmap.SetPixel(0, 0, System.Drawing.Color.Black);

                            // 将PictureBox的Image属性设置为创建的单像素图像
                            pictureBox3.Image = singlePixelBitmap;

                            for (int i = 0; i < _portManager.GetActivePorts().Count(); i++)
                            {
                                Serilog.Log.Error("_portManager.GetActivePorts()" + _portManager.GetActivePorts()[i]);
                            }

                            _cameraManager.StartCameraBySerialPort(portName, 2);
                            pictureBox3.SizeMode = PictureBoxSizeMode.StretchImage;
                        }));
                        return;
                    }
                }
                else if (newValue == 0)
                {

                    // This branch picks the first slot whose label is already empty. It clears
                    // that slot's flag, shows the checkerror image centred, then returns.
                    if (labelusb1.Text == "")
                    {
                        Invoke(new Action(() =>
                        {
                            labelusb1.Text = "";
                            dotest1 = false;
                            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
                            pictureBox1.Image = VELSANIA.DashCam.Properties.Resources.checkerror;

                            // A caption of 退出全屏 marks a slot shown full screen. PerformClick runs
                            // that button's own click handler before the slot is reset.
                            if (this.btnfull1.Text == "退出全屏")
                            {
                                this.btnfull1.PerformClick();
                            }
                        }));
                        return;
                    }

                    if (labelusb2.Text == "")
                    {
                        Invoke(new Action(() =>
                        {
                            labelusb2.Text = "";
                            dotest2 = false;
                            pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
                            pictureBox2.Image = VELSANIA.DashCam.Properties.Resources.checkerror;
                            if (this.btnfull2.Text == "退出全屏")
                            {
                                this.btnfull2.PerformClick();
                            }
                        }));
                        return;
                    }
                    if (labelusb3.Text == "")
                    {

                        Invoke(new Action(() =>
                        {
                            labelusb3.Text = "";
                            dotest3 = false;
                            pictureBox3.SizeMode = PictureBoxSizeMode.CenterImage;
                            pictureBox3.Image = VELSANIA.DashCam.Properties.Resources.checkerror;
                            if (this.btnfull3.Text == "退出全屏")
                            {
                                this.btnfull3.PerformClick();
                            }
                        }));
                        return;

                    }
                }
                else if (newValue == -1)
                {

                    // Only the slot whose label equals portName is reset. A port that holds no
                    // slot leaves everything unchanged.
                    if (labelusb1.Text == portName)
                    {
                        Invoke(new Action(() =>
                        {
                            labelusb1.Text = "";
                            dotest1 = false;
                            // Clearing the grid removes the disconnected device's result rows.
                            // Emptying the label frees the slot for the next claim.
                            dtGridView1.Rows.Clear();
                            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
                            pictureBox1.Image = VELSANIA.DashCam.Properties.Resources.drop;
                            // The Visible check skips dialogs that were never opened or are
                            // already hidden.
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
                            if (this.btnfull1.Text == "退出全屏")
                            {
                                this.btnfull1.PerformClick();
                            }
                        }));
                        return;
                    }

                    // Same reset for slot 2: label, flag, grid, drop image, dialogs and
                    // full-screen state.
                    if (labelusb2.Text == portName)
                    {
                        Invoke(new Action(() =>
                        {
                            labelusb2.Text = "";
                            dotest2 = false;
                            dtGridView2.Rows.Clear();
                            pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
                            pictureBox2.Image = VELSANIA.DashCam.Properties.Resources.drop;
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
                            if (this.btnfull2.Text == "退出全屏")
                            {
                                this.btnfull2.PerformClick();
                            }
                        }));
                        return;
                    }
                    // Same reset for slot 3.
                    if (labelusb3.Text == portName)
                    {
                        Invoke(new Action(() =>
                        {
                            labelusb3.Text = "";
                            dotest3 = false;
                            dtGridView3.Rows.Clear();
                            pictureBox3.SizeMode = PictureBoxSizeMode.CenterImage;
                            pictureBox3.Image = VELSANIA.DashCam.Properties.Resources.drop;
                            if (productFrmManualTest3 != null && productFrmManualTest3.Visible)
                            {
                                productFrmManualTest3.Close();
                            }
                            if (ProducKeyform3 != null && ProducKeyform3.Visible)
                            {
                                ProducKeyform3.Close();
                            }
                            if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                            {
                                productRecodingSoundCheckMicform3.Close();
                            }
                            if (this.btnfull3.Text == "退出全屏")
                            {
                                this.btnfull3.PerformClick();
                            }
                        }));
                        return;
                    }
                }
            }

           
        }


        /// <summary>
        /// 更新摄像头的启动和退出状态，-1时，视频流还没播出来
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="newValue"></param>
        public async void UpdateTestStatus(string portName, int newValue)
        {
            // Only -1 is acted on. After a 5000 ms delay, the flag of the slot whose label matches
            // portName is cleared. The label is kept, so the port still maps to that slot while
            // the next UpdatePortStatus(…, 1) can claim the slot again.
            if (newValue == -1)
            {
                await DelayedFunction.ExecuteAfterDelayAsync(() =>
                {
                    if (labelusb1.Text == portName)
                    {
                        dotest1 = false;
                        return;
                    }

                    if (labelusb2.Text == portName)
                    {
                        dotest2 = false;
                        return;
                    }

                    if (labelusb3.Text == portName)
                    {
                        dotest3 = false;
                        return;
                    }
                }, 5000);
                return;
            }
        }

        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="portName"></param>
        private async void StartAutoTest(string portName)
        {
            // The slot is found by label text. A port shown in no label sends nothing.
            if (portName == labelusb1.Text)
            {
                // Automatic pass: each mode 1 entry sends "msg_id=" plus its key. Every entry
                // waits 500 ms whether or not it was sent, except key 9, which waits 1500 ms. For
                // a list shaped like Testlists, that is 24 × 500 + 1500 = 13500 ms, followed by a
                // further 1500 ms pause.
                foreach (KeyValuePair<string, string> entry in Testlists1)
                {
                    // Split(";")[1] assumes every value contains a semicolon. A value without one
                    // throws IndexOutOfRangeException and ends the method.
                    if (entry.Value.Split(";")[1] == "1")
                    {
                        string testmsgid = entry.Key;
                        string testmsg = "msg_id=" + testmsgid;
                        _portManager.SendCommand(portName, testmsg);
                        Serilog.Log.Error($"[{portName} 发送] {testmsg}{Environment.NewLine}");
                    }
                    if (entry.Key == "9")
                    {
                        await Task.Delay(1500);
                        continue;
                    }
                    await Task.Delay(500);
                }


                await Task.Delay(1500);
                Serilog.Log.Error("[" + portName + " 发送人工指令]");
                // Manual pass: non-mode 2 entries are skipped, and the method returns at the first
                // mode 2 entry, so each call issues only one manual step. For Testlists order,
                // that entry is key 35.
                foreach (KeyValuePair<string, string> entry in Testlists1)
                {
                    if (entry.Value.Split(";")[1] != "2")
                    {
                        continue;
                    }
                    if (entry.Key == "32")
                    {
                        // Key 32 opens the slot's manual dialog on the UI thread instead of
                        // sending a command.
                        this.Invoke(new Action(() =>
                        {
                            this.doManualtest1();
                        }));
                        return;
                    }
                    string testmsgid = entry.Key;
                    string testmsg = "msg_id=" + testmsgid;
                    _portManager.SendCommand(portName, testmsg);
                    Serilog.Log.Error($"[{portName} 发送] {testmsg}{Environment.NewLine}");

                    return;
                }
            }
            else if (portName == labelusb2.Text)
            {
                // Slot 2 runs the same two passes over Testlists2, with doManualtest2 for key 32.
                foreach (KeyValuePair<string, string> entry in Testlists2)
                {
                    if (entry.Value.Split(";")[1] == "1")
                    {
                        string testmsgid = entry.Key;
                        string testmsg = "msg_id=" + testmsgid;
                        _portManager.SendCommand(portName, testmsg);
                        Serilog.Log.Error($"[{portName} 发送] {testmsg}{Environment.NewLine}");
                    }
                    if (entry.Key == "9")
                    {
                        await Task.Delay(1500);
                        continue;
                    }
                    await Task.Delay(500);
                }

                await Task.Delay(1500);
                Serilog.Log.Error("[" + portName + " 发送人工指令]");
                foreach (KeyValuePair<string, string> entry in Testlists2)
                {
                    if (entry.Value.Split(";")[1] != "2")
                    {
                        continue;
                    }
                    if (entry.Key == "32")
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.doManualtest2();
                        }));
                        return;
                    }
                    string testmsgid = entry.Key;
                    string testmsg = "msg_id=" + testmsgid;
                    _portManager.SendCommand(portName, testmsg);
                    Serilog.Log.Error($"[{portName} 发送] {testmsg}{Environment.NewLine}");

                    return;
                }
            }
            else if (portName == labelusb3.Text)
            {
                // Slot 3 runs the same two passes over Testlists3, with doManualtest3 for key 32.
                foreach (KeyValuePair<string, string> entry in Testlists3)
                {
                    if (entry.Value.Split(";")[1] == "1")
                    {
                        string testmsgid = entry.Key;
                        string testmsg = "msg_id=" + testmsgid;
                        _portManager.SendCommand(portName, testmsg);
                        Serilog.Log.Error($"[{portName} 发送] {testmsg}{Environment.NewLine}");
                    }
                    if (entry.Key == "9")
                    {
                        await Task.Delay(1500);
                        continue;
                    }
                    await Task.Delay(500);
                }

                await Task.Delay(1500);
                Serilog.Log.Error("[" + portName + " 发送人工指令]");
                foreach (KeyValuePair<string, string> entry in Testlists3)
                {
                    if (entry.Value.Split(";")[1] != "2")
                    {
                        continue;
                    }
                    if (entry.Key == "32")
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.doManualtest3();
                        }));
                        return;
                    }
                    string testmsgid = entry.Key;
                    string testmsg = "msg_id=" + testmsgid;
                    _portManager.SendCommand(portName, testmsg);
                    Serilog.Log.Error($"[{portName} 发送] {testmsg}{Environment.NewLine}");

                    return;
                }
            }
        }

    }
   
}
