/*
 * Runs a Wi-Fi production test station for dash cameras. Adapter 0 of LocalnetworkInterfacelist
 * scans for hotspots whose SSID contains the entered prefix, and adapter 1 joins them one at a
 * time. Each joined camera goes through the Testlists items over HTTP, a LibVLC live preview and a
 * playback check, and then a pass or fail result is queued for upload. WifiTimer_Tick and
 * ScanWifiList fill DevWifiList under lockerCheck, while the self-rescheduling
 * CheckDoConnetWifiAndTest loop picks one hotspot, sets deviceModel1.state to 1 and starts
 * DoTestGrid1, which builds the grid, starts the preview and runs StartAutoTest1. The item-20
 * status posted there opens the first operator popup; each answer calls doManualtest1, which
 * clicks the next manual row and finally calls sumtestResult, whose pass path calls
 * AdvanceToNextDevice to put state back to 0 for the next camera. The subclass at the end changes
 * only the title and the productModel sent with results, and shares the same single-instance
 * field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Net.Http;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Services;
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

using VELSANIA.DashCam.Comm;
using DeviceModel = AutoTest.dev_RunningLog.DeviceModel;

namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// The static frm field is declared here and reused by the subclass, so the two
    /// CreateSingleInstrance methods together keep at most one of these forms alive; FormClosed
    /// disposes it and sets frm back to null.
    /// </summary>
    public class ProductYZSigleWifiAPTestForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The services below are resolved once in the constructor with the null-forgiving
        /// operator, so a missing registration leaves the field null instead of throwing at
        /// construction.
        /// </summary>
        private readonly ServiceProvider _serviceProvider;
        private readonly IUserInfoService _userInfoService;
        private readonly IAccountService _accountService;
        private readonly ITestResultUploadQueue _uploadQueue;
        /// <summary>
        /// Polls the upload queue every 3000 ms from the constructor until FormClosed stops and
        /// disposes it.
        /// </summary>
        private System.Windows.Forms.Timer uploadStatusTimer;
        private readonly IConfiguration _configuration;
        private readonly VELSANIA.DashCam.Core.RequestModel.ProductRequestModel requestModel;
        /// <summary>
        /// Set when the form is closing and read by refreshTree, which then only clears the tree;
        /// button1_Click sets it back to false when scanning restarts.
        /// </summary>
        private bool stopScam;
        /// <summary>
        /// Guards button1_Click so the connect loop is started once per form; after that the loop
        /// reschedules itself every 2 s until the form is disposed.
        /// </summary>
        private bool connectLoopStarted;
        /// <summary>
        /// Row index of the last item that was run or confirmed. doManualtest1 only picks
        /// not-started or running rows below this index, so resetting it to 0 in DoTestGrid1
        /// restarts the manual chain from the top of the grid.
        /// </summary>
        private int CurrentTestOrderSort1;
        List<VELSANIA.DashCam.Core.Models.ResultModel> listResultModel = new List<VELSANIA.DashCam.Core.Models.ResultModel>();
        /// <summary>
        /// Built from cameraIp on every read, so the retry inside PlayStream uses the address of
        /// the camera joined most recently, not the one captured when playback first started.
        /// </summary>
        string rtspurl { get { return "rtsp://" + cameraIp; } }
        /// <summary>
        /// Last list returned by YZGetFilelist; null when that call failed. FileButton_Click looks
        /// up file sizes in it by name.
        /// </summary>
        private List<FileModel> FileList;
        /// <summary>
        /// Live preview and file playback each get their own LibVLC instance and player (mp with
        /// libVLC, mp2 with libFileVLC), created once by InitializePlayers and disposed on a worker
        /// when the form closes.
        /// </summary>
        LibVLC libVLC;
        LibVLC libFileVLC;
        /// <summary>
        /// Upper bound for the automatic restarts PlayStream schedules when the stream is not
        /// playing 8 s after it was started.
        /// </summary>
        private const int MaxRealtimeRetry = 3;
        MediaPlayer mp, mp2;
        /// <summary>
        /// Set while GetFilelistProccess is running so repeated clicks or retests are ignored until
        /// the worker part finishes.
        /// </summary>
        private bool _getFilelistBusy = false;
        /// <summary>
        /// Generation counter for playback requests. ClearVideoScreen increments it, and PlayFile
        /// captures it on entry and drops its UI binding or its Play call when the value has moved
        /// on in the meantime.
        /// </summary>
        private int _playGen = 0;
        /// <summary>
        /// Set by ClearVideoScreen so a pending 8 s preview retry gives up; showRTSPvideo clears it
        /// again when a new preview is requested.
        /// </summary>
        private bool _realtimeRetrySuppressed = false;
        /// <summary>
        /// Counts preview retries since the last showRTSPvideo call. It is raised with
        /// Interlocked.Increment because the checks run on thread-pool continuations.
        /// </summary>
        private int _realtimeRetryCount = 0;
        /// <summary>
        /// True once SubmittoService has queued the current device's result; buttonNext_Click
        /// queues lastTestResult again only while this is false.
        /// </summary>
        private bool upload;
        /// <summary>
        /// Pass flag and JSON text of the last summed result, kept so buttonNext_Click can resubmit
        /// them. The connect loop resets lastTestResult to empty when a new device is joined.
        /// </summary>
        private bool lastIsPass;
        private string lastTestResult = "";
        /// <summary>
        /// Software version read by item 1; SubmittoService sends it as the Remark of the result.
        /// </summary>
        private string fwversion = "";
        /// <summary>
        /// 上传结果的芯片方案名，单台报表按它统计
        /// </summary>
        protected string productModel = "亿智";
        /// <summary>
        /// Path of the one playback temp file kept on disk. DownloadToTemp deletes the previous
        /// file after each new download, and FormClosed deletes the last one.
        /// </summary>
        private string _playbackTempFile = "";

        /// <summary>
        /// Besides being the per-attempt HTTP timeout, item 22 also sleeps for this many
        /// milliseconds between starting and stopping recording.
        /// </summary>
        const int DeviceCmdTimeoutMs = 3000;
        const int SlowCmdTimeoutMs = 30000; // 格式化SD卡/读取文件列表等慢指令
        const int DeviceCmdRetry = 2;     // 最多重试2次，共3次

        // 格式化等会让设备繁忙、响应很慢的指令：不重试，且用更长单次超时
        private static readonly string[] NoRetryCmds = new string[] { "/app/sdformat" };

        /// <summary>
        /// Shared by both CreateSingleInstrance methods, so whichever form type is created first is
        /// returned to both until it is disposed.
        /// </summary>
        protected static ProductYZSigleWifiAPTestForm? frm = null;
        /// <summary>
        /// SSID filter from the prefix box. An empty value makes WifiTimer_Tick skip scanning, and
        /// ScanWifiList matches it anywhere in the SSID.
        /// </summary>
        string wifipre = "";
        /// <summary>
        /// Guards DevWifiList across the scan worker, the connect loop, refreshTree and
        /// AdvanceToNextDevice.
        /// </summary>
        private static readonly object lockerCheck = new object();
        /// <summary>
        /// Signal threshold in dBm, compared by absolute value. With -60, a hotspot at -55 (55
        /// &lt;= 60) is accepted and one at -65 is rejected or dropped.
        /// </summary>
        float wifidb = -50.0f;
        /// <summary>
        /// Hotspots found by the scan, keyed by SSID. Entries hold the signal, BSSID and the
        /// isConnected flag the connect loop sets.
        /// </summary>
        private Dictionary<string, WifiScan.DevWifi> DevWifiList = new Dictionary<string, WifiScan.DevWifi>();
        /// <summary>
        /// SSIDs that already finished; ScanWifiList will not add them again. AdvanceToNextDevice
        /// caps it at 300 entries and button1_Click clears it.
        /// </summary>
        private IList<string> testedList = new System.ComponentModel.BindingList<string>();
        /// <summary>
        /// After Shown, index 0 is the WLANNet adapter used for scanning and index 1 is the
        /// WLANDevice adapter used to join cameras; most code checks for at least two entries
        /// before indexing.
        /// </summary>
        private IList<WifiConnector.WirelessNetworkInterface> LocalnetworkInterfacelist = new List<WifiConnector.WirelessNetworkInterface>();

        /// <summary>
        /// The one operator confirmation popup currently shown; CreateManualTestPopup closes and
        /// disposes the previous one before storing a new one.
        /// </summary>
        ProductFrmManualTest? productFrmManualTest1;

        /// <summary>
        /// Holds the joined SSID, BSSID and state of the device under test. The connect loop only
        /// joins when state is 0 or 3 and sets it to 1; AdvanceToNextDevice and UpdateTestStatus
        /// put it back to 0.
        /// </summary>
        DeviceModel deviceModel1;
        string testip1 = "";
        string testSSID1 = "";
        /// <summary>
        /// Blocks DoTestGrid1 from starting a second run; cleared by AdvanceToNextDevice,
        /// UpdateTestStatus and button1_Click.
        /// </summary>
        bool dotesting1 = false;
        /// <summary>
        /// Host of the camera under test. The connect loop replaces it with the joined adapter's
        /// default gateway after each join, falling back to the built-in default when no gateway is
        /// found.
        /// </summary>
        private string cameraIp = Public.DeviceHost("192.168.169.1");

        private Label countdownLabel;
        private System.Windows.Forms.Timer countdownTimer;
        /// <summary>
        /// Seconds shown by the recording countdown; InitializeCountdown resets it to 3.
        /// </summary>
        private int remainingSeconds = 3;
        /// <summary>
        /// Each value is "name;method;command". For example "回放视频;2;/app/getfilelist" splits into
        /// the grid name, method "2" for an operator item and the command; method "1" items are run
        /// by StartAutoTest1. initDataGrid turns the entries into grid rows in enumeration order,
        /// and key 20 has an empty command.
        /// </summary>
        Dictionary<string, string> Testlists = new Dictionary<string, string>
        {
            {"1","软件版本号;1;/app/getdeviceattr" },
            {"2","同步机器时间;1;/app/setsystime?date=" },
            {"3","检查TF卡状态;1;/app/getsdinfo" },
            {"20","检查视频流;2;" },
            {"22","开始录像;2;/app/enterrecorder" },
            {"23","回放视频;2;/app/getfilelist" },
        };

        private System.ComponentModel.IContainer components;
        private DataGridViewTextBoxColumn TestMode;
        private DataGridViewTextBoxColumn GridView2testvalue;
        private Panel panel1;
        private Label label1;
        private Label lblFetchType;
        private Label lblDeviceNo;
        private Label lblDeviceIP;
        private Label lblProductId;
        private Label lblDeviceMode;
        private Label lblOrderNo;
        private Label lblOrderId;
        private Label lblSolutionId;
        private Label lblOder;
        private TableLayoutPanel tlpBottom;
        private Label txtIP;
        private Panel panel5;
        private TableLayoutPanel tlpAccount;
        private Panel panel2;
        private SplitContainer scMain;
        private Panel pwinfo;
        private TextBox textBoxwifi;
        private Label label10;
        private Label label33;
        private Button btnSerach;
        private Label lbInfo2;
        private Label lbInfo;
        private TableLayoutPanel tableLayoutPanel1;
        private SplitContainer splitContainer3;
        private Panel panel3;
        private SplitContainer splitContainer2;
        private ImageList imageListDevices;
        private System.Windows.Forms.Timer WifiTimer;
        private Label labelnetwork1;
        private Label labeldeviceNo1;
        private TreeView tvTree;
        private Panel panel4;
        private TextBox textBoxVersion;
        private Label label2;
        private Label label3;
        private DataGridView dtGridView1;
        private DataGridViewTextBoxColumn msgid;
        private DataGridViewTextBoxColumn CmdName;
        private DataGridViewTextBoxColumn testMethod;
        private DataGridViewTextBoxColumn testvalue;
        private DataGridViewTextBoxColumn testOK;
        private DataGridViewButtonColumn btnInput;
        private Panel panel8;
        private VideoView videoView1;
        private Panel panel6;
        private Panel panel7;
        private Label labelTestList;
        private Button button2;
        private Panel panel9;
        private Button btnSD;
        private FlowLayoutPanel flowLayoutPanel1;
        private ProgressBar progressBarvideo;
        private TextBox textBoxDB;
        private Label label4;
        private TextBox textBoxpaswd;
        private Label label5;
        private Button buttonNext;
        private Label labelresult;
        private VideoView videoView2;
        private Button btnformat;

        [DllImport("kernel32.dll", EntryPoint = "SetDllDirectory", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        [DllImport("wlanapi.dll", EntryPoint = "WlanCloseHandle", SetLastError = true)]
        private static extern int WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        [DllImport("wlanapi.dll", EntryPoint = "WlanDisconnect", SetLastError = true)]
        private static extern int WlanDisconnect(IntPtr hClientHandle, [MarshalAs(UnmanagedType.LPStruct)] Guid pInterfaceGuid, IntPtr pReserved);

        /// <summary>
        /// Resolves the services and starts the upload status timer. The window title set here is
        /// replaced by the subclass constructor, which runs after this one.
        /// </summary>
        public ProductYZSigleWifiAPTestForm(ServiceProvider serviceProvider)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _userInfoService = _serviceProvider.GetService<IUserInfoService>()!;
            _accountService = _serviceProvider.GetService<IAccountService>()!;
            _uploadQueue = _serviceProvider.GetService<ITestResultUploadQueue>()!;
            _configuration = _serviceProvider.GetService<IConfiguration>()!;

            // Window title with the product version, set after InitializeComponent so it replaces
            // the designer title.
            this.Text = "示例科技产品测试系统__亿智芯片Wi-Fi模式 V" + Public.Version;
            this.lblOder.Visible = false;
            this.txtIP.Text = "本机IP：" + GlobalVars.localIP;
            this.label1.Text = "";
            // Starts polling at once so the upload state is shown before any test has run.
            uploadStatusTimer = new System.Windows.Forms.Timer { Interval = 3000 };
            uploadStatusTimer.Tick += UploadStatusTimer_Tick;
            uploadStatusTimer.Start();
            // Stops and disposes the status timer when the window closes; any exception from that
            // is ignored.
            this.FormClosed += (s, e) =>
            {
                try { uploadStatusTimer?.Stop(); uploadStatusTimer?.Dispose(); } catch { }
            };
        }

        /// <summary>
        /// Writes the upload queue state into lbInfo every 3 s; errors while reading the queue are
        /// ignored.
        /// </summary>
        private void UploadStatusTimer_Tick(object sender, EventArgs e)
        {
            this.lbInfo.Visible = false;
            try
            {
                if (_uploadQueue == null) return;
                int pending = _uploadQueue.GetPendingCount();
                // With pending work the text shows the count and, when set, the queue's last
                // error, e.g. 2 pending with error "timeout" gives "待上传:2 原因:timeout". With
                // nothing pending it shows the last success time as HH:mm:ss, or the plain text
                // when no upload has succeeded yet.
                if (pending > 0)
                {
                    var err = _uploadQueue.LastError;
                    this.lbInfo.Text = string.IsNullOrEmpty(err) ? $"待上传:{pending}" : $"待上传:{pending} 原因:{err}";
                }
                else
                {
                    var last = _uploadQueue.LastSuccessTime;
                    this.lbInfo.Text = last != null ? "上传正常 " + last.Value.ToString("HH:mm:ss") : "上传正常";
                }
            }
            catch { }
        }

        /// <summary>
        /// Stores an IPv4 address of this host in GlobalVars.localIP. Each IPv4 entry overwrites
        /// the previous one, so the last one listed wins; lookup errors are logged and leave the
        /// old value.
        /// </summary>
        void getlocalIP()
        {
            try
            {
                foreach (var ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        GlobalVars.localIP = ip.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 用 System.Net.NetworkInformation 取指定网卡的默认网关（不走 WMI）
        /// </summary>
        private string? GetAdapterDefaultGateway(string adapterName)
        {
            // Finds the running adapter with this name (case-insensitive) and returns its first
            // IPv4 gateway on the same /24 as the adapter's own IPv4 address. Returns null when
            // the adapter is down or missing, has no such gateway, or an error occurs.
            try
            {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up) continue;
                    if (!string.Equals(nic.Name, adapterName, StringComparison.OrdinalIgnoreCase)) continue;

                    var props = nic.GetIPProperties();
                    // Without an IPv4 address on the adapter, the first IPv4 gateway is taken as
                    // is.
                    var myIp = props.UnicastAddresses
                        .FirstOrDefault(a => a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)?.Address?.ToString();

                    foreach (var gw in props.GatewayAddresses)
                    {
                        if (gw.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            // 优先选与本机同网段的网关
                            if (string.IsNullOrEmpty(myIp) || IsSameSubnet(gw.Address, System.Net.IPAddress.Parse(myIp)))
                                return gw.Address.ToString();
                        }
                    }
                    // Only the first running adapter with the matching name is looked at, even
                    // when none of its gateways qualified.
                    break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("GetAdapterDefaultGateway: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Treats two addresses as one subnet when both are IPv4 and their first three bytes match,
        /// a fixed /24 test that ignores the real mask; IPv6 addresses always give false.
        /// </summary>
        private static bool IsSameSubnet(System.Net.IPAddress a, System.Net.IPAddress b)
        {
            var ba = a.GetAddressBytes(); var bb = b.GetAddressBytes();
            return ba.Length == 4 && bb.Length == 4 && ba[0] == bb[0] && ba[1] == bb[1] && ba[2] == bb[2];
        }

        // 使用单例模式来避免不同线程创建多个实例
        public static ProductYZSigleWifiAPTestForm CreateSingleInstrance(ServiceProvider serviceProvider)
        {
            // A new form is built only when none exists or the last one was disposed, so the size
            // below is set only at creation.
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductYZSigleWifiAPTestForm(serviceProvider);
                int screenWidth = Screen.PrimaryScreen.Bounds.Width;
                int screenHeight = Screen.PrimaryScreen.Bounds.Height;

                // Example: a 1920x1080 primary screen gives an 1820x880 window.
                frm.Width = screenWidth - 100;
                frm.Height = screenHeight - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
            }

            return frm;
        }

        /// <summary>
        /// Stops the scan timer on the UI thread and then disposes both players and both LibVLC
        /// instances on a worker, so closing is not held up by LibVLC; any error there is only
        /// logged.
        /// </summary>
        private void ProductYZSigleWifiAPTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (WifiTimer != null)
            {
                WifiTimer.Stop();
                WifiTimer = null;
            }
            Task.Run(() =>
            {
                try
                {
                    if (mp != null)
                    {
                        if (mp.IsPlaying) { mp.Stop(); }
                        mp.Dispose();
                        mp = null;
                    }
                    if (mp2 != null)
                    {
                        if (mp2.IsPlaying) { mp2.Stop(); }
                        mp2.Dispose();
                        mp2 = null;
                    }
                    if (libVLC != null)
                    {
                        libVLC.Dispose();
                        libVLC = null;
                    }
                    if (libFileVLC != null)
                    {
                        libFileVLC.Dispose();
                        libFileVLC = null;
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error("关闭窗体清理播放器异常: " + ex.Message);
                }
            });
            // Makes refreshTree only clear the tree if another tick is still delivered.
            stopScam = true;
        }

        /// <summary>
        /// Picks the next operator item to run: the first method-2 or method-0 row that has an
        /// empty status, or whose status is not started or running and whose index is above
        /// CurrentTestOrderSort1. It then simulates a click on that row's retest button. When no
        /// row qualifies, the run is over and sumtestResult is called.
        /// </summary>
        private void doManualtest1()
        {
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                if (row.Cells["testMethod"].Value.ToString() == "2" || row.Cells["testMethod"].Value.ToString() == "0")
                {
                    // 注意 row.Cells["testOK"].Value 在数据库返回的是string类型，FormattedValue是本地的转成了中文
                    var test = row.Cells["testOK"].FormattedValue;
                    if (test != null && !string.IsNullOrEmpty(test.ToString()))
                    {
                        // Example: if item 20 sits at index 3 and was just confirmed,
                        // CurrentTestOrderSort1 is 3, so item 22 at index 4 is clicked next; after
                        // item 23 is answered no row qualifies.
                        if ((test.ToString() == "未开始" || test.ToString() == "正在测试") && CurrentTestOrderSort1 < row.Index)
                        {
                            row.Selected = true;

                            // Setting CurrentCell moves CurrentRow, which
                            // dtGridView1_CellContentClick reads to find the item; the row index
                            // passed in the event args is not what chooses it.
                            dtGridView1.CurrentCell = row.Cells[1];

                            dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(btnInput.Index, dtGridView1.SelectedCells[1].RowIndex));
                            return;
                        }
                    }
                    else
                    {
                        // A row with an empty status is taken regardless of CurrentTestOrderSort1.
                        row.Selected = true;

                        dtGridView1.CurrentCell = row.Cells[1];

                        dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(btnInput.Index, dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }

            // Reached only when the loop found no pending operator row.
            sumtestResult();
        }
        /// <summary>
        /// Writes one item's value and status into its grid row and can start follow-up work. It
        /// can be called from any thread and re-posts itself to the UI thread, so callers on
        /// workers do not wait for the grid to change.
        /// </summary>
        private void showautotestResult(string deviceIP, string msgid, string info, string testok = "")
        {
            // A null info is ignored and leaves the row as it was.
            if (info == null) return;
            if (InvokeRequired)
            {
                try
                {
                    // When the handle is not created yet or the form is disposed, the update is
                    // silently dropped.
                    if (IsHandleCreated && !IsDisposed)
                    {
                        BeginInvoke(new MethodInvoker(() => showautotestResult(deviceIP, msgid, info, testok)));
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error("测试结果封送UI线程异常: " + ex.Message);
                }
                return;
            }
            var style = new DataGridViewCellStyle
            {
                ForeColor = System.Drawing.Color.Green,
                Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold)
            };
            var stylerror = new DataGridViewCellStyle
            {
                ForeColor = System.Drawing.Color.Red,
                Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold)
            };
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                // Rows are matched by the msgid cell, and only the first matching row is updated.
                if (row.Cells["msgid"].Value?.ToString() == msgid)
                {
                    var value = info;
                    row.Cells["testvalue"].Value = value;
                    // 人工确认的项（testok传了结果，如重测回放/格式化SD）必须用确认结果覆盖状态列；
                    // 只有自动判定失败(value为空)的项才降级为"失败"
                    if (testok != "")
                    {
                        row.Cells["testOK"].Value = testok;
                        if (testok == "失败") row.Cells["testOK"].Style = stylerror;
                        else row.Cells["testOK"].Style = style;
                    }
                    else
                    {
                        row.Cells["testOK"].Value = "通过";
                        row.Cells["testOK"].Style = style;
                    }

                    // An empty value overrides whatever status was set above. Example: info ""
                    // with testok "通过" ends as "失败".
                    if (value == "")
                    {
                        row.Cells["testOK"].Value = "失败";
                        row.Cells["testOK"].Style = stylerror;
                    }
                    else if (msgid == "20" && IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            this.button2.Enabled = true;
                            // The preview is restarted on a worker only when the live player is
                            // not playing.
                            if (!mp.IsPlaying)
                            {
                                Task.Run(() => { showRTSPvideo(); });
                            }
                            row.Selected = true;

                            dtGridView1.CurrentCell = row.Cells["testvalue"];
                            // Marks item 20 as the current position so doManualtest1 continues
                            // with the rows after it.
                            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
                        }));

                        productFrmManualTest1 = CreateManualTestPopup(new ProductFrmManualTest("请检查预览画面是否显示正常？", "", null));
                        productFrmManualTest1!.setlabdescfont();
                        // 设置窗体位置与dtGridView1的左上角对齐
                        Point gridPos = dtGridView1.PointToScreen(Point.Empty);
                        Point formPos = this.PointToClient(gridPos);
                        // Places the popup at the grid's left edge, one popup height plus 80
                        // pixels below the grid's top as seen from this form.
                        productFrmManualTest1.Location = new Point(formPos.X, formPos.Y + productFrmManualTest1.Size.Height+80);
                        // OK marks the row passed and No marks it failed, and both continue the
                        // chain through doManualtest1. Any other result leaves the row unchanged
                        // and the chain stops there.
                        productFrmManualTest1!.SetCallback((string result) =>
                        {
                            if (productFrmManualTest1.FormResult == DialogResult.OK)
                            {
                                row.Cells["testOK"].Value = "通过";
                                row.Cells["testOK"].Style = style;
                                row.Cells["testvalue"].Value = "成功";
                                doManualtest1();
                            }
                            else if (productFrmManualTest1.FormResult == DialogResult.No)
                            {
                                row.Cells["testOK"].Value = "失败";
                                row.Cells["testOK"].Style = stylerror;
                                row.Cells["testvalue"].Value = "失败";
                                doManualtest1();
                            }
                        });
                        productFrmManualTest1!.Show(this);
                    }
                    // This second post runs after the status assignments above, so for item 1 its
                    // version comparison has the last word on the status.
                    if (IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            // 版本号：首次记录到版本框，之后与版本框比对
                            if (msgid == "1")
                            {
                                // The first version read is stored in the version box, which can
                                // also be pre-filled by the operator. Later reads must equal it
                                // exactly: with "V1.2" stored, a device reporting "V1.3" is marked
                                // failed.
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = value;
                                }
                                else if (textBoxVersion.Text == value)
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
                            if (dtGridView1.Columns.Contains("testvalue"))
                            {
                                dtGridView1.CurrentCell = row.Cells["testvalue"];
                                row.Selected = true;
                            }
                        }));
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Replaces all rows with one row per Testlists entry, each starting with an empty value
        /// and status "未开始". The work is posted to the UI thread, so it runs after the caller has
        /// returned, and nothing happens when the handle is not created.
        /// </summary>
        private void initDataGrid()
        {
            if (IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    dtGridView1.Rows.Clear();
                    foreach (KeyValuePair<string, string> item in Testlists)
                    {
                        // 注意 column顺序 "msgid","CmdName","testMethod","testvalue","testOK"
                        dtGridView1.Rows.Add(new[] { item.Key,item.Value.Split(";")[0], item.Value.Split(";")[1], "", "未开始" });
                    }
                    dtGridView1.AllowUserToAddRows=false;
                }));

            }

        }

        /// <summary>
        /// Sends one HTTP GET to the camera and returns the body, or "" once every attempt failed
        /// or returned an empty body. Normal commands get up to three attempts, 3000 ms apart at
        /// most per timeout, with 300 ms pauses between them. Commands listed in NoRetryCmds get a
        /// single attempt with a 30000 ms timeout.
        /// </summary>
        private string HttpGetDeviceCmd(string url)
        {
            int retry = DeviceCmdRetry;
            bool slow = false;
            // The match is a case-insensitive substring test anywhere in the full URL, so a query
            // parameter containing "/app/sdformat" also switches the request to the single slow
            // attempt.
            foreach (var p in NoRetryCmds)
            {
                if (url.IndexOf(p, StringComparison.OrdinalIgnoreCase) >= 0) { retry = 0; slow = true; break; }
            }

            // With retry = 2 the attempts are 0, 1 and 2; the log text shows them as 1/3, 2/3 and
            // 3/3.
            for (int attempt = 0; attempt <= retry; attempt++)
            {
                try
                {
                    var request = WebRequest.Create(url) as HttpWebRequest;
                    // Each request uses HTTP/1.0 without keep-alive or proxy, so every attempt
                    // opens a fresh direct connection to the camera.
                    request.ProtocolVersion = HttpVersion.Version10;
                    // 关键：给读写加超时，超时后抛异常，重试逻辑才会触发（否则会永久卡住）
                    int to = slow ? SlowCmdTimeoutMs : DeviceCmdTimeoutMs;
                    request.Timeout = to;
                    request.ReadWriteTimeout = to;
                    request.KeepAlive = false;   // 不开长连接：设备HTTP服务器并发能力差
                    request.Proxy = null;        // 直连此IP，绕过系统代理
                    using (var response = request.GetResponse() as HttpWebResponse)
                    using (var stream = response.GetResponseStream())
                    using (var reader = new StreamReader(stream))
                    {
                        var text = reader.ReadToEnd();
                        // An empty body counts as a failed attempt and falls through to the pause
                        // and the next attempt.
                        if (!string.IsNullOrEmpty(text)) return text;   // 成功
                        Serilog.Log.Error($"设备指令空响应(第{attempt + 1}/{retry + 1}次)：{url}");
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"设备指令通讯异常(第{attempt + 1}/{retry + 1}次)：{url} {ex.Message}");
                }
                // There is no pause after the last attempt, so a failed call returns right away.
                if (attempt < retry) Thread.Sleep(300); // 稍等让设备/网卡恢复后再重试
            }
            return ""; // 重试耗尽
        }

        /// <summary>
        /// Runs a camera command and pulls one value out of its JSON reply. It returns "" for no
        /// reply, a reply that is not a JSON object, invalid JSON, a missing info, or a missing
        /// key.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdKey)
        {
            try
            {
                string text = HttpGetDeviceCmd(httpip + httpcmd);
                if (string.IsNullOrEmpty(text)) return "";

                // Only replies whose first non-blank character is '{' are parsed; any other body
                // gives "".
                string trimmedText = text.TrimStart();
                if (trimmedText.StartsWith("{"))
                {
                    try
                    {
                        JObject jsonObject = JObject.Parse(text);
                        JToken infoToken = jsonObject["info"];
                        if (infoToken == null) return "";
                        // When info is a plain value, that value is returned whatever cmdKey is: a
                        // reply with "info":"success" gives "success". When info is an object,
                        // only info[cmdKey] is returned, e.g. the softver entry for item 1.
                        if (infoToken.Type != JTokenType.Object)
                            return infoToken.ToString();  // info 不是对象时直接返回（如 "success"）

                        JObject infoObject = (JObject)infoToken;
                        JToken valueToken = infoObject[cmdKey];
                        return valueToken == null ? "" : valueToken.ToString();
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error("AutoTestCMD JSON 解析失败: " + ex.Message);
                        return "";
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Runs the method-1 items in Testlists order, waiting 350 ms after every entry, and then
        /// handles only the first method-2 item. Each automatic item writes its row through
        /// showautotestResult; exceptions inside an item are swallowed and the loop continues with
        /// the next item.
        /// </summary>
        private async Task StartAutoTest1(string deviceIP)
        {
            // deviceIP is cameraIp as copied by the connect loop, so these URLs and the ones built
            // from cameraIp below point at the same camera unless a new join has replaced cameraIp
            // meanwhile.
            string httpip = "http://" + deviceIP;

            foreach (KeyValuePair<string, string> item in Testlists)
            {
                // 自动测试
                if (item.Value.Split(";")[1] == "1")
                {
                    string command = item.Value.Split(";")[2];
                    try
                    { 
                        // Item 1 turns recording off, waits 1 s, enters setting mode and only then
                        // reads the softver value.
                        if (item.Key == "1")
                        {
                            // 版本号查询前先退录像
                            AutoTestCMD("http://" + cameraIp, "/app/setparamvalue?param=rec&value=0", "info");
                            await Task.Delay(1000);
                            AutoTestCMD("http://" + cameraIp, "/setting?param=enter", "result");
                            string b = AutoTestCMD(httpip, command, "softver");
                            Serilog.Log.Error("1:" + b);
                            fwversion = b;
                            if (b != null) { showautotestResult(deviceIP, item.Key, b, ""); }
                            else { showautotestResult(deviceIP, item.Key, "失败", "失败"); }
                        }
                        else if (item.Key == "2")
                        {
                            // 不退录像，直接进入设置模式同步时间
                            AutoTestCMD("http://" + cameraIp, "/setting?param=enter", "result");
                            // Appends the local time as 14 digits (year, month, day, hour, minute,
                            // second) to the date parameter.
                            command += System.DateTime.Now.ToString("yyyyMMddHHmmss");
                            string b = AutoTestCMD(httpip, command, "info");
                            Serilog.Log.Error("2:" + b);
                            // The reply must contain "success"; an empty reply from a failed call
                            // fails the item.
                            if (b.Contains("success")) { showautotestResult(deviceIP, item.Key, "成功", "通过"); }
                            else { showautotestResult(deviceIP, item.Key, "失败", "失败"); }
                        }
                        else if (item.Key == "3")
                        {
                            // 不退录像，直接进入设置模式读取TF卡状态
                            AutoTestCMD("http://" + cameraIp, "/setting?param=enter", "result");
                            string b = AutoTestCMD(httpip, command, "status");
                            Serilog.Log.Error("3:" + b);
                            // Status "0" or "1" passes; any other reply, including "" from a
                            // failed call, is recorded as "失败".
                            if (b=="0"|| b == "1")
                            {
                                b = "成功";
                                showautotestResult(deviceIP, item.Key, b, "");
                            }
                            else
                            {
                                b = "失败";
                                showautotestResult(deviceIP, item.Key, b, b);
                            }
                        }
                        else if (item.Key == "4")//格式化TF卡
                        {
                            if (IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(() => { btnSD.Enabled = false; }));
                            }

                            AutoTestCMD("http://" + cameraIp, "/setting?param=enter", "result");
                            showautotestResult(deviceIP, item.Key, "正在格式化", "正在测试");
                            await Task.Delay(1000);

                            // 格式化是异步的：先发格式化指令，等待后再查 getsdinfo.status 是否为 0（完成）
                            AutoTestCMD(httpip, command, "result");
                            await Task.Delay(6000);
                            string cmdvalue = AutoTestCMD(httpip, "/app/getsdinfo", "status");
                            Serilog.Log.Error("2:" + cmdvalue);
                            if (cmdvalue == "0")
                            {
                                await Task.Delay(500);
                                cmdvalue = "成功";
                                flowLayoutPanel1.Controls.Clear();
                                showautotestResult(deviceIP, item.Key, cmdvalue, "通过");
                            }
                            else
                            {
                                await Task.Delay(500);
                                showautotestResult(deviceIP, item.Key, cmdvalue, "失败");
                            }
                            if (IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(() => { btnSD.Enabled = true; }));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    // Logs the command text after every method-1 item, whether it passed, failed
                    // or threw.
                    Serilog.Log.Error($"[{deviceIP} 发送] {command}{Environment.NewLine}");
                }
                await Task.Delay(350);
            }
            Serilog.Log.Error("发送人工指令");
            foreach (KeyValuePair<string, string> item in Testlists)
            {
                // 人工测试
                if (item.Value.Split(";")[1] == "2")
                {
                    if (item.Key == "20")
                    {
                        //自动判断就要启动实时视频界面(后台启动可以加快响应速度)
                        if (mp == null || (!mp.IsPlaying && mp.Media == null))
                        {
                            await Task.Run(() => { showRTSPvideo(); });
                        }
                        if (IsHandleCreated)
                        {
                            // Posting "正在测试" for item 20 makes showautotestResult open the preview
                            // popup, which hands the rest of the operator items to doManualtest1.
                            this.BeginInvoke(new MethodInvoker(() => { showautotestResult(deviceIP, item.Key, "正在测试", "正在测试"); }));
                        }
                        // Both branches break, so no later manual item is started from here; items
                        // 22 and 23 are reached only through doManualtest1.
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stops the live player on a worker: the view is detached on the UI thread, then the
        /// player is stopped and its media disposed while the player object itself is kept for
        /// reuse. Errors are logged.
        /// </summary>
        void StopPlayer1()
        {
            Task.Run(() =>
            {
                try
                {
                    var player = mp;
                    if (player == null) return;

                    // UI 解绑 必须在 UI 线程
                    if (IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                videoView1.MediaPlayer = null;
                                videoView1.BackColor = System.Drawing.Color.Black;
                            }
                            catch (Exception ex)
                            {
                                Serilog.Log.Error("停止播放器时出错: " + ex.Message);
                            }
                        }));
                    }

                    player.Stop();


                    // 释放 media（保留 player）
                    if (player.Media != null)
                    {
                        player.Media.Dispose();
                        player.Media = null;
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error("StopPlayer1 异常: " + ex.Message);
                }
            });
        }

        /// <summary>
        /// Creates each LibVLC instance and its player once; later calls change nothing. It runs on
        /// a worker from Shown, and the view binding is posted to the UI thread. PlayStream and
        /// PlayFile bind the views again themselves before playing.
        /// </summary>
        void InitializePlayers()
        {
            if (libVLC == null)
            {
                libVLC = new LibVLC();
                
                mp = new MediaPlayer(libVLC);

                if (IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        videoView1.MediaPlayer = mp;

                    }));
                }
                
            }
            if (libFileVLC == null)
            {

                libFileVLC = new LibVLC();
                mp2 = new MediaPlayer(libFileVLC);
                if (IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        videoView2.MediaPlayer = mp2;
                    }));
                  
                }
            }
        }
        /// <summary>
        /// Plays one recorded file in videoView2 through mp2. The UI swap and binding wait on the
        /// UI thread through Invoke, then the source is resolved, which may download the whole
        /// file, and the generation is checked once more before Play. A 500 ms follow-up unmutes
        /// the player if it is still muted.
        /// </summary>
        private void PlayFile(MediaPlayer player, VideoView view, string fileurl, long fileBytes = 0)
        {
            // Taken before any wait, so a ClearVideoScreen that runs during the download or the
            // Invoke makes this request drop out.
            int playGen = _playGen;
            if (player != null && player.IsPlaying)
            {
                player.Stop(); // 先停止当前播放的URL
            }
            // Blocks the calling thread for 100 ms after the stop; callers in this form invoke
            // this method on the UI thread.
            Thread.Sleep(100);
            if (!IsHandleCreated || IsDisposed) return;
            Task.Run(() =>
            {
                try
                {
                    if (libFileVLC == null || player == null)
                    {
                        Serilog.Log.Error("播放器未初始化，跳过回放播放");
                        return;
                    }

                    // Malformed or empty URLs are logged and skipped without touching the views.
                    if (string.IsNullOrWhiteSpace(fileurl) || !Uri.IsWellFormedUriString(fileurl, UriKind.Absolute))
                    {
                        Serilog.Log.Error("无效的播放地址，跳过回放播放: " + fileurl);
                        return;
                    }

                    if (IsDisposed || !IsHandleCreated)
                    {
                        return;
                    }

                    this.Invoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            // 旧 generation 的请求已被新播放/清屏放弃，跳过绑定，
                            // 否则会出现"信息是下一台的、画面是上一台的"
                            if (playGen != _playGen) return;
                            videoView1.Visible = false;
                            videoView2.Visible = true;
                            videoView2.BringToFront();
                            videoView2.Refresh();
                            if (player.Media != null)
                            {
                                player.Media.Dispose();
                                player.Media = null;
                            }
                            // 重新绑定 VideoView 到播放器，确保视频输出到正确的 VideoView
                            view.MediaPlayer = player;

                            player.Mute = false;   // 回放需要声音
                            player.Volume = 100;
                        }
                        catch (Exception innerEx)
                        {
                            Serilog.Log.Error("回放绑定UI异常: " + innerEx.Message);
                        }
                    }));

                    // The download runs on this worker after the binding, so the view already
                    // shows the playback panel while a short file is being fetched.
                    Uri sourceUri = OpenPlaybackSource(fileurl, fileBytes);
                    if (sourceUri == null)
                    {
                        Serilog.Log.Error("回放源无效，跳过回放: " + fileurl);
                        return;
                    }

                    Media media = new Media(libFileVLC, sourceUri);

                    // 为媒体添加音频和视频编解码器选项
                    media.AddOption(":no-audio=0");  // 确保音频没有被禁用
                    media.AddOption(":audio-volume=100");
                    // Buffers 1500 ms for both network and file input, and the next option turns
                    // hardware decoding off.
                    media.AddOption(":network-caching=1500");
                    media.AddOption(":file-caching=1500");
                    // 强制软解
                    media.AddOption(":avcodec-hw=none");

                    // generation 已变（被新播放/清屏取消），不再起播
                    if (playGen != _playGen) { media.Dispose(); return; }
                    player.Play(media);
                    // Half a second after Play, the player is checked on the UI thread and unmuted
                    // if still muted; the check is skipped once the form is gone.
                    Task.Delay(500).ContinueWith(t =>
                    {
                        if (IsDisposed || !IsHandleCreated) return;
                        try
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (player.Mute)
                                {
                                    Serilog.Log.Error("音频异常: 播放器仍处于静音状态!");
                                    player.Mute = false;
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error("回放播放验证调度异常: " + ex.Message);
                        }
                    });

                }
                catch (Exception ex)
                {
                    Serilog.Log.Error("回放播放异常: " + ex.Message);
                }
            });
        }

        /// <summary>
        /// Chooses what the playback player opens. A file of unknown size (0 or less) or at most 20
        /// MB is downloaded first: 15 MB gives a local file URI and 30 MB gives the camera URL. A
        /// failed download falls back to the camera URL, and a malformed URL gives null.
        /// </summary>
        private Uri OpenPlaybackSource(string fileurl, long fileBytes)
        {
            // 回放短文件优先本地缓存：本地文件比远程渐进下载更稳定。
            if (!string.IsNullOrWhiteSpace(fileurl) && (fileBytes <= 0 || fileBytes <= 20L * 1024 * 1024))
            {
                string localPath = DownloadToTemp(fileurl);
                if (!string.IsNullOrEmpty(localPath))
                {
                    return new Uri(localPath);
                }
            }

            if (!Uri.IsWellFormedUriString(fileurl, UriKind.Absolute))
                return null;

            return new Uri(fileurl);
        }


        /// <summary>
        /// Downloads the URL into a new uniquely named .mp4 in the temp folder with a 30000 ms
        /// request timeout. Returns the path, or null after logging any failure.
        /// </summary>
        private string DownloadToTemp(string url)
        {
            try
            {
                string path = Path.Combine(Path.GetTempPath(), "YZPlayback_" + Guid.NewGuid().ToString("N") + ".mp4");

                var request = WebRequest.Create(url) as HttpWebRequest;
                request.Timeout = 30000;
                request.Proxy = null;

                using (var response = request.GetResponse() as HttpWebResponse)
                using (var stream = response.GetResponseStream())
                using (var fileStream = File.Create(path))
                {
                    stream.CopyTo(fileStream);
                }

                // Only after a successful download is the previous temp file deleted, so at most
                // one earlier download is kept; a failed delete is ignored.
                if (!string.IsNullOrEmpty(_playbackTempFile) && !string.Equals(_playbackTempFile, path, StringComparison.OrdinalIgnoreCase) && File.Exists(_playbackTempFile))
                {
                    try { File.Delete(_playbackTempFile); } catch { }
                }
                _playbackTempFile = path;
                Serilog.Log.Information("回放短文件已本地缓存: " + url + " => " + path);
                return path;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("回放短文件下载到本地失败: " + url + " => " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Starts the live RTSP preview in videoView1. It stops the current stream, waits for the
        /// players if InitializePlayers has not finished, binds and mutes on the UI thread through
        /// Invoke, and plays a new Media each time. An 8 s check restarts the preview when nothing
        /// is playing.
        /// </summary>
        void PlayStream(MediaPlayer player, VideoView view, string deviceIP)
        {
            bool hadPrev = false;
            if (player != null && player.IsPlaying)
            {
                player.Stop();
                hadPrev = true;
            }
            // 若上一路实时流刚被停掉，等设备端释放该 RTSP 通道后再起新流
            Thread.Sleep(hadPrev ? 300 : 100);

            if (!IsHandleCreated || IsDisposed) return;

            // 播放器异步初始化中：最多等 5s，超时放弃本次起播
            for (int waitN = 0; waitN < 50 && (libVLC == null || player == null); waitN++) Thread.Sleep(100);
            if (libVLC == null || player == null)
            {
                Serilog.Log.Error("播放器未就绪，跳过本次实时预览起播");
                return;
            }

            try
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    videoView2.Visible = false;
                    videoView1.Visible = true;
                    videoView1.BringToFront();
                    videoView1.Refresh();
                    if (player != null && player.Media != null)
                    {
                        player.Media.Dispose(); // 释放上一个Media
                    }
                    // 重新绑定 VideoView 到播放器，确保视频输出到正确的 VideoView
                    view.MediaPlayer = player;

                    // The preview is fully muted; PlayFile turns sound back on for playback.
                    player.Mute = true;
                    player.Volume = 0;  // 完全静音
                }));
            }
            catch (Exception uiEx)
            {
                Serilog.Log.Error("实时预览界面绑定异常: " + uiEx.Message);
                return;
            }

            try
            {
                // 每次都创建全新的 Media，避免复用已播放过的对象
                Media media = new Media(libVLC, new Uri(deviceIP));
                Serilog.Log.Error("PlayStream 起播地址: " + deviceIP);

                media.AddOption(":avcodec-hw=none");
                // Forces RTSP over TCP, and the option above turns hardware decoding off.
                media.AddOption(":rtsp-tcp");

                player.Play(media);
            }
            catch (Exception playEx)
            {
                Serilog.Log.Error("实时预览起播异常: " + playEx.Message);
                return;
            }

            // 首次连接失败/超时时播放器可能一直停在打开状态且不报错，
            // 8秒仍未出视频则自动重试几次。
            Task.Delay(8000).ContinueWith(t =>
            {
                try
                {
                    if (IsDisposed || !IsHandleCreated) return;
                    if (_realtimeRetrySuppressed) return;
                    if (player != null && player.IsPlaying) return;
                    // Example: with MaxRealtimeRetry 3, the first three failed checks restart the
                    // stream after 300, 600 and 900 ms, and the fourth only logs and stops.
                    if (Interlocked.Increment(ref _realtimeRetryCount) > MaxRealtimeRetry)
                    {
                        Serilog.Log.Error($"实时预览自动重试已达上限({MaxRealtimeRetry})次，停止重试");
                        return;
                    }
                    StopAndDisposePlayer(player);
                    Thread.Sleep(300 * _realtimeRetryCount);
                    if (_realtimeRetrySuppressed) return;
                    // The restart uses the mp field and the current rtspurl, not the parameters,
                    // so it follows a player or camera address that changed meanwhile.
                    PlayStream(mp, videoView1, rtspurl);
                }
                catch (Exception retryEx)
                {
                    Serilog.Log.Error("实时预览重试异常: " + retryEx.Message);
                }
            });
        }
        /// <summary>
        /// Puts the camera into live view and starts the preview: resets the retry state, stops
        /// both players, then sends exitrecorder, enterrecorder, playback exit and setting exit
        /// with short pauses, ignoring their replies. It blocks on sleeps and HTTP calls, so every
        /// caller runs it on a worker.
        /// </summary>
        private void showRTSPvideo()
        {
            _realtimeRetrySuppressed = false;
            _realtimeRetryCount = 0;
            Serilog.Log.Error("准备开始showRTSPvideo:");
            bool hadPlaybackPlayer1 = mp != null && (mp.IsPlaying || mp.Media != null);
            bool hadPreviewPlayer1 = mp2 != null && (mp2.IsPlaying || mp2.Media != null);
            StopAndDisposePlayer(mp);
            StopAndDisposePlayer(mp2);
            // The extra 200 ms wait happens only when either player had been playing or held
            // media.
            if (hadPlaybackPlayer1 || hadPreviewPlayer1) Thread.Sleep(200);
            var str = AutoTestCMD("http://" + cameraIp, "/app/exitrecorder", "status");
            Thread.Sleep(200);
            str = AutoTestCMD("http://" + cameraIp, "/app/enterrecorder", "status");
            Thread.Sleep(200);
            str = AutoTestCMD("http://" + cameraIp, "/playback?param=exit", "status");
            Thread.Sleep(200);
            str = AutoTestCMD("http://" + cameraIp, "/setting?param=exit", "status");
            Thread.Sleep(100);
            PlayStream(mp, videoView1, rtspurl);
        }


        /// <summary>
        /// Clears the global device list, deletes the last playback temp file and drops the
        /// singleton, so the next CreateSingleInstrance builds a fresh form.
        /// </summary>
        private void ProductYZSigleWifiAPTestForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            GlobalVars.deviceIPlist.Clear();
            try
            {
                if (!string.IsNullOrEmpty(_playbackTempFile) && File.Exists(_playbackTempFile))
                {
                    File.Delete(_playbackTempFile);
                }
            }
            catch { }
            _playbackTempFile = "";
            frm.Dispose();
            frm = null;
        }

        /// <summary>
        /// Starts the test run for a newly joined camera: waits 3 s, resets the manual position and
        /// device fields, rebuilds the grid, starts the preview and then runs the automatic items.
        /// A call while dotesting1 is set returns at once.
        /// </summary>
        private async void DoTestGrid1(string ip,string ssids)
        {
            if (dotesting1) return;
            await Task.Delay(3000);
            CurrentTestOrderSort1 = 0;
            dotesting1 = true;
            testip1 = ip;
            testSSID1 = ssids;
            await Task.Run(() =>
            {
                initDataGrid();
            });
            
            // Starting the preview before StartAutoTest1 lets item 20 find the player already
            // holding media, so it does not start a second preview.
            await Task.Run(() =>
            {
                showRTSPvideo();
            });
            await Task.Delay(200);
            await Task.Run(() => StartAutoTest1(testip1));
        }

        /// <summary>
        /// Rebuilds the whole tree on each WifiTimer tick whose list lock is free. When stopScam is
        /// set, it only clears the tree.
        /// </summary>
        private async void refreshTree()
        {
            // While stopping, the tree is emptied on each refresh and nothing is rebuilt.
            if (stopScam) {
                this.tvTree.BeginUpdate();
                this.tvTree.Nodes.Clear();
                this.tvTree.EndUpdate();
                this.tvTree.Refresh();
                return;
            }
            // The list is copied under lockerCheck, which the scan and the connect loop hold while
            // they use it. The connect loop holds it across a whole join and calls Invoke on this
            // thread inside it, so a busy lock skips this refresh instead of waiting.
            Dictionary<string, WifiScan.DevWifi> wifilist;
            if (!Monitor.TryEnter(lockerCheck)) return;
            try { wifilist = new Dictionary<string, WifiScan.DevWifi>(DevWifiList); } finally { Monitor.Exit(lockerCheck); }
            this.tvTree.BeginUpdate();
            this.tvTree.Nodes.Clear();
            
            TreeNode root = new TreeNode("机器Wifi");
            
            this.tvTree.Nodes.Add(root);
            var mykey = wifilist.Keys;
            Serilog.Log.Information("找到机器SSID 个数 " + mykey.Count);
            foreach (var item in mykey)
            {
                var wifimodel = wifilist[item];
                TreeNode node = new TreeNode(item + " 信号:" + wifimodel.Signal);
                // Icon index by signal: above -60 gives 1, above -70 gives 2, anything weaker
                // gives 3. Example: -55 gives 1, -65 gives 2 and -75 gives 3.
                int num = wifimodel.Signal > -60 ? 1 : wifimodel.Signal > -70 ? 2 : 3;
                node.ImageIndex = num;
                node.SelectedImageIndex = num;
                root.Nodes.Add(node);
            }
            tvTree.ExpandAll();
            this.tvTree.EndUpdate();
            this.tvTree.Refresh();
        }
        /// <summary>
        /// Updates DevWifiList from the networks seen on adapter 0. SSIDs containing the prefix are
        /// visited strongest first. A known SSID weaker than the threshold is dropped and a
        /// stronger one gets its new signal. An unknown SSID is added only when it is not in
        /// testedList and meets the threshold.
        /// </summary>
        private void ScanWifiList()
        {
            // The log line calls List once more before the loop calls it again.
            Serilog.Log.Information("ScanWifiList " + WifiScan.WifiDevice.List(LocalnetworkInterfacelist[0].Name).Count);
            foreach (var item in WifiScan.WifiDevice.List(LocalnetworkInterfacelist[0].Name))
            {
                Serilog.Log.Information("dev= " + item.Name + " ss=" + LocalnetworkInterfacelist[0].Name);
                
                foreach (var info in item.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray())
                {
                    // Contains means the prefix may occur anywhere in the SSID, not only at its
                    // start.
                    if (info != null && info.SSID.Contains(wifipre ))
                    {
                        // The list is read and changed under lockerCheck, the lock the connect
                        // loop holds while it enumerates DevWifiList.
                        lock (lockerCheck)
                        {
                        if (DevWifiList.ContainsKey(info.SSID))
                        {
                            // Example with threshold -60: a listed SSID now at -65 is removed, so
                            // the connect loop can no longer pick it; at -58 it stays and its
                            // signal is updated.
                            if (Math.Abs(info.Signal) > Math.Abs(wifidb))
                            {
                                DevWifiList.Remove(info.SSID);
                            }
                            else
                            {
                               // The stored object is changed in place, so this also updates the
                               // entry the connect loop reads.
                               var v= DevWifiList.GetValueOrDefault(info.SSID);
                                v.Signal = info.Signal;
                            }
                        }
                        else
                        {
                            if (!testedList.Contains(info.SSID) && Math.Abs(info.Signal) <= Math.Abs(wifidb))
                            {

                                Serilog.Log.Information("找到机器SSID " + info.SSID);
                                var wifimodel = new WifiScan.DevWifi();
                                wifimodel.Signal = info.Signal;
                                wifimodel.SSID = info.SSID;
                                wifimodel.BSSID = info.BSSID;
                                // testcout starts at 1 for every new entry; it is not read
                                // anywhere else in this form.
                                wifimodel.testcout = 1;
                                lock (lockerCheck)
                                {
                                    // The outer lock is already held (the lock is re-entrant), so
                                    // the SSID found missing above is still missing here.
                                    if (DevWifiList.GetValueOrDefault(info.SSID) == null)
                                    {
                                        DevWifiList.Add(info.SSID, wifimodel);
                                    }
                                }
                            }

                        }
                        }
                    }
                }
                
            }
        }


        private async void ProductYZSigleWifiAPTestForm_Shown(object sender, EventArgs e)
        {
            // Columns are made unsortable so the row order stays the Testlists order that
            // doManualtest1 relies on when it compares row indexes.
            dtGridView1.AllowUserToAddRows=false;
            foreach (var dd in dtGridView1.Columns)
            {
                ((DataGridViewColumn)dd).SortMode = DataGridViewColumnSortMode.NotSortable;
            };

            string wifiname, wifipass;

            var Settingfile = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "config.ini");
            // The prefix and password saved by the last search click are loaded from config.ini
            // beside the executable; empty or missing values keep the designer defaults.
            wifiname = GlobalVars.ReadIniValue(Settingfile, "UserSettings", "wifiname");
            wifipass = GlobalVars.ReadIniValue(Settingfile, "UserSettings", "wifipassword");

            if (wifiname != "" && wifiname != null)
            {
                this.textBoxwifi.Text = wifiname;
            }
            if (wifipass != "" && wifipass != null)
            {
                this.textBoxpaswd.Text = wifipass;
            }

            deviceModel1 = new DeviceModel();
            deviceModel1.NO = 1;
            deviceModel1.state = 0;

            LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames("");
            // This first check counts every wireless adapter on the machine, before the configured
            // pair is chosen.
            if (LocalnetworkInterfacelist.Count <= 1)
            {
                AutoClosingMessageBox.Show("至少要有2个无线网卡才能测试", "提示", 5000);
                this.Close();
                return;
            }
            var configuredNetworkInterfaces = LoadConfiguredNetworkInterfaces();
            if (configuredNetworkInterfaces == null)
            {
                AutoClosingMessageBox.Show("未完成无线网卡设置，无法继续测试", "提示", 5000);
                this.Close();
                return;
            }
            // From here on index 0 is the WLANNet adapter and index 1 is the WLANDevice adapter.
            LocalnetworkInterfacelist = configuredNetworkInterfaces;
            if (LocalnetworkInterfacelist.Count >= 2)
            {
                _ = await Task.Run(() =>
                {
                   // The device adapter is disconnected first, so no earlier network is still
                   // joined when the first camera is connected; the result is discarded.
                   bool flag = WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                    return flag;
                });
                this.labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;

            }

            btnSerach.Text = "开始测试";
            btnSerach.ForeColor = System.Drawing.Color.Green;
            btnSerach.Font = new System.Drawing.Font(btnSerach.Font, System.Drawing.FontStyle.Bold);
            btnSerach.Enabled = true;
            try
            {
                // Only for self-created accounts: purchased is the sum of quantity over records
                // with status 1, minus the tested count. Example: records of 100 (status 1) and 50
                // (status 0) with 95 tested leave 5, which only warns; 100 tested leaves 0 and
                // closes the form. Any failure is logged and testing continues.
                if (GlobalVars.IsSelfCreate)
                {
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    var records = await _accountService.GetRechargeRecordsAsync(httpClientFactory, GlobalVars.AccessToken);
                    long purchased = (records ?? new List<VELSANIA.DashCam.Core.Models.RechargeRecordItem>()).Where(r => r.status == 1).Sum(r => (long)r.quantity);
                    long tested = await _accountService.GetTestedMachineCountAsync(httpClientFactory, GlobalVars.AccessToken);
                    long remaining = purchased - tested;
                    if (remaining <= 0)
                    {
                        AutoClosingMessageBox.Show("可用测试数量为0，无法继续测试，请联系管理员充值。", "提示", 5000);
                        this.Close();
                        return;
                    }
                    if (remaining < 10)
                    {
                        AutoClosingMessageBox.Show($"可用测试数量剩余{remaining}个了，请及时充值。", "提示", 5000);
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("检查可用测试数量失败: " + ex.Message);
            }

            try
            {
                wifipre =this.textBoxwifi.Text;

                // A threshold that does not parse as a number shows the prefix message and keeps
                // the previous wifidb value.
                wifidb = float.Parse(this.textBoxDB.Text);

            }
            catch (Exception ex)
            {
                this.textBoxwifi.Focus();
                MessageBox.Show("请输入正确的wifi前缀");
            }


            try { WifiScan.WinAPI.SetProcessDPIAware(); }
            catch (Exception exc) { Serilog.Log.Error(exc.Message); }
            getlocalIP();
            this.txtIP.Text = "本机IP：" + GlobalVars.localIP;

            // The players are created on a worker so the window stays responsive; any error is
            // swallowed and PlayStream later gives up after its 5 s wait.
            await Task.Run(() =>
            {
                try
                {
                    InitializePlayers();
                }
                catch { }
            });

            // With a saved prefix the search starts on its own, as if the button had been clicked.
            if (this.textBoxwifi.Text != "")
            {
                btnSerach.PerformClick();
            }
            return;
        }

        /// <summary>
        /// Returns the two adapters named by WLANNet and WLANDevice, in that order, or null. Each
        /// of up to three passes reloads the configuration, which takes effect when it is an
        /// IConfigurationRoot. When the names are missing, unknown or the same, the adapter dialog
        /// is shown with the appsettings.json path. Cancelling returns null, and three passes
        /// without a valid pair also return null.
        /// </summary>
        private IList<WifiConnector.WirelessNetworkInterface>? LoadConfiguredNetworkInterfaces()
        {
            string configFile = Path.Combine(Directory.GetCurrentDirectory(), "appsettings.json");
            for (int attempt = 0; attempt < 3; attempt++)
            {
                (_configuration as IConfigurationRoot)?.Reload();
                string wlanNet = _configuration?["WLANNet"] ?? "";
                string wlanDevice = _configuration?["WLANDevice"] ?? "";
                var availableInterfaces = WifiConnector.GetLocalNetworkInterfaceNames("");
                if (!string.IsNullOrWhiteSpace(wlanNet) && !string.IsNullOrWhiteSpace(wlanDevice))
                {
                    var configuredNet = availableInterfaces.FirstOrDefault(item => item.Name == wlanNet);
                    var configuredDevice = availableInterfaces.FirstOrDefault(item => item.Name == wlanDevice);
                    // Both lookups search one list, so two keys naming the same adapter give the
                    // same object and are rejected by the inequality check.
                    if (configuredNet != null && configuredDevice != null && configuredNet != configuredDevice)
                    {
                        return new List<WifiConnector.WirelessNetworkInterface> { configuredNet, configuredDevice };
                    }
                    Serilog.Log.Error("配置的无线网卡在本机找不到 WLANNet=" + wlanNet + " WLANDevice=" + wlanDevice);
                    AutoClosingMessageBox.Show("appsettings.json 里配置的无线网卡在本机不存在，请重新选择", "提示", 3000);
                }

                using (var selectionForm = new WifiAdapterForm(availableInterfaces, configFile))
                {
                    if (selectionForm.ShowDialog(this) != DialogResult.OK)
                    {
                        Serilog.Log.Error("操作员取消了无线网卡设置");
                        return null;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Connection loop that runs until the form is disposed. Each pass looks at the scanned
        /// hotspots and connects to at most one, then reschedules itself on a worker 2 s later,
        /// whether anything happened or not. A hotspot is picked only if it is not marked
        /// connected, is not the one already in deviceModel1, and deviceModel1.state is 0 or 3.
        /// Setting state to 1 below is what stops new connections until AdvanceToNextDevice or
        /// UpdateTestStatus puts it back to 0.
        /// </summary>
        private async void CheckDoConnetWifiAndTest()
        {
            // The count is read without the lock; the list is only walked under lockerCheck, which
            // stays held through the whole disconnect and join.
            if (DevWifiList.Count > 0)
            {
                lock (lockerCheck)
                {
                    foreach (var ssid in DevWifiList.Keys)
                    {

                        var devwifimodel = DevWifiList[ssid];
                        // Skips entries already joined and the SSID the current device was joined
                        // through.
                        if (devwifimodel != null && !devwifimodel.isConnected && ssid != deviceModel1.wifiname)
                        {
                            
                            if (deviceModel1.state == 0 ||  deviceModel1.state == 3 )
                            {
                                if (LocalnetworkInterfacelist.Count > 1)
                                {
                                    var wifiInterface = LocalnetworkInterfacelist[1];

                                    Serilog.Log.Error("系统断开 wifi " + wifiInterface.Name);
                                    // Streams are stopped before the adapter drops the old camera;
                                    // inside, the screen clearing is marshalled to the UI thread
                                    // with Invoke, which waits for it.
                                    StopStreamsBeforeNetworkChange();
                                    WifiConnector.DisconnectToWifiByCmd(wifiInterface.Name);



                                    WifiConnector.EnableAutoConnect(wifiInterface.Name, ssid);

                                    bool flag = false;

                                    // A non-empty password uses the password API; otherwise the
                                    // plain API is called with the empty text.
                                    if (this.textBoxpaswd.Text.Trim() != "")
                                    {
                                        flag = WifiConnector.ConnectToWifiByAPIWithPaswd(wifiInterface.Name, ssid, this.textBoxpaswd.Text.Trim());
                                    }
                                    else
                                    {
                                        flag = WifiConnector.ConnectToWifiByAPI(wifiInterface.Name, ssid, this.textBoxpaswd.Text.Trim());
                                    }
                                   
                                    if (flag)
                                    {
                                        Serilog.Log.Error("ConnectToWifiByAPI 完成");
                                    LocalnetworkInterfacelist[1].SSID = ssid;

                                        // 设备IP一般就是该网卡的默认网关（设备热点的默认网关）
                                        string? gw = GetAdapterDefaultGateway(wifiInterface.Name);
                                        // The camera is reached through the joined adapter's
                                        // gateway, so cameraIp and rtspurl follow each new device.
                                        cameraIp = Public.DeviceHost(string.IsNullOrEmpty(gw) ? "192.168.169.1" : gw);

                                        string testip = cameraIp;
                                        if (testip != "")
                                        {
                                            deviceModel1.wifiname = ssid;

                                            deviceModel1.macid = devwifimodel.BSSID;


                                            // From here on the loop joins nothing new until state
                                            // returns to 0, and isConnected keeps this entry from
                                            // being picked again.
                                            deviceModel1.state = 1;
                                            devwifimodel.isConnected = true;
                                            if (IsHandleCreated)
                                            {
                                                this.BeginInvoke(new MethodInvoker(() =>
                                                {
                                                    labeldeviceNo1.Text = ssid;
                                                    labelresult.Text = "正在测试";
                                                    // Clearing these on the UI thread makes
                                                    // buttonNext_Click skip resubmission until this
                                                    // device has a result of its own.
                                                    upload = false;
                                                    lastTestResult = "";
                                                }));
                                            }
                                            // The test run is started without waiting, so the lock
                                            // is released right after this pass.
                                            _ = Task.Run(() => { DoTestGrid1(testip, ssid); });

                                            break;
                                        }
                                    }
                                    else
                                    {
                                        lock (lockerCheck)
                                        {
                                            // A hotspot that cannot be joined is removed from the
                                            // list. The break that follows stops the Keys walk
                                            // right after the dictionary changed. A later scan can
                                            // add the hotspot again because it is not in
                                            // testedList.
                                            DevWifiList.Remove(ssid);
                                        }
                                        AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // The next pass always comes 2 s later on a worker, whether this pass joined a device
            // or not, and stops once the form is disposed.
            await Task.Delay(2000);
            if (IsDisposed) return;
            await Task.Run(() =>
            {
                CheckDoConnetWifiAndTest();
            });
        }

        /// <summary>
        /// The scan runs on a worker while the tree refresh is queued immediately. The tree
        /// therefore shows the list from the previous tick, about 3 s old, or older when
        /// refreshTree skips a tick.
        /// </summary>
        private void WifiTimer_Tick(object sender, EventArgs e)
        {
            // Nothing is scanned or redrawn while the prefix is empty.
            if (wifipre != "")
            {
                Task.Run(() =>
                {
                    try
                    {
                        if (LocalnetworkInterfacelist.Count > 1)
                        {
                            // Exceptions from the scan calls are swallowed, so a failing adapter
                            // only leaves the list as it was.
                            WifiScan.WifiApi.Snapshoot2(wifipre, LocalnetworkInterfacelist[0].Name);
                            ScanWifiList();
                        }
                    }
                    catch (Exception ex) { }
                });
                if (IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        refreshTree();
                    }));
                }
            }
        }

        /// <summary>
        /// Starts or restarts scanning with the current prefix and threshold. A parse failure shows
        /// a message and returns before anything else changes. Otherwise the tested list is
        /// cleared, the settings are saved, the screens are cleared, the device state is reset to
        /// 0, the scan timer is enabled and the connect loop is started once.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            try
            {
                wifipre = this.textBoxwifi.Text;
                wifidb = float.Parse(this.textBoxDB.Text);

                WifiConnector.DeleteAllwifi(wifipre);
            }
            catch (Exception ex)
            {
                MessageBox.Show("请输入正确的字符");
                return;
            }
            // Clearing the tested list lets cameras already tested in this session be picked up
            // again.
            testedList.Clear();
            if (wifipre != "")
            {

                var Settingfile = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "config.ini");
                GlobalVars.WriteIniValue(Settingfile, "UserSettings", "wifiname", wifipre);
                GlobalVars.WriteIniValue(Settingfile, "UserSettings", "wifipassword", this.textBoxpaswd.Text.Trim());
                // && binds tighter than ||, so this is true when either player is playing or holds
                // media; only then is there a 250 ms wait after clearing.
                bool hadPlaybackPlayer2 = mp != null && (mp.IsPlaying || mp.Media != null) || (mp2 != null && (mp2.IsPlaying || mp2.Media != null));
                ClearVideoScreen();
                if (hadPlaybackPlayer2) await Task.Delay(250);
                labeldeviceNo1.Text = "";
                deviceModel1.wifiname = "";

                // Resetting state to 0 here lets the running connect loop join a new hotspot on
                // its next pass.
                deviceModel1.state = 0;
                dotesting1 = false;
                testip1 = "";
                testSSID1 = "";
                WifiTimer.Enabled = true;
                stopScam = false;
                btnSerach.Text = "刷新";
                // 连接循环只启动一次，之后每2秒自己重排
                if (!connectLoopStarted)
                {
                    connectLoopStarted = true;
                    await Task.Run(() =>
                    {
                        CheckDoConnetWifiAndTest();
                    });
                }
            }
        }

        /// <summary>
        /// Restarts the live preview, including the camera mode commands, on a worker.
        /// </summary>
        private async void btnrefresh1_Click(object sender, EventArgs e)
        {
            await Task.Run(() => { showRTSPvideo(); });
        }

 
        /// <summary>
        /// Enter in the prefix box moves focus to the password box.
        /// </summary>
        private void textBoxwifi_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                textBoxpaswd.Focus();
            }
        }

        /// <summary>
        /// Enter in the password box starts the search through button1_Click.
        /// </summary>
        private void textBoxpaswd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnSerach.PerformClick();
            }
        }

        /// <summary>
        /// Abandons the current device when newValue is -1 and deviceNo matches the device label.
        /// It stops the preview, clears the test and device fields, puts state back to 0 so the
        /// connect loop can join again, disconnects the adapter when exactly two are configured,
        /// and empties the grid. Unlike AdvanceToNextDevice, the SSID is not added to testedList.
        /// It runs synchronously and returns a completed task.
        /// </summary>
        public Task UpdateTestStatus(string deviceNo, int newValue)
        {
            if ((newValue == -1) && (labeldeviceNo1.Text == deviceNo))
            {
                StopPlayer1();
                testip1 = "";
                testSSID1 = "";
                dotesting1 = false;
                LocalnetworkInterfacelist[1].SSID = "";
                deviceModel1.wifiname = "";
                deviceModel1.macid = "";
                deviceModel1.state = 0;
                if (LocalnetworkInterfacelist.Count()==2)
                {
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                }
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {

                        dtGridView1.Rows.Clear();
                        labeldeviceNo1.Text = "";
                    }));
                }
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Shows a large red 3-2-1 over the video panel, centred on it; each call adds a new label
        /// and starts a new timer.
        /// </summary>
        private void InitializeCountdown()
        {
            remainingSeconds = 3; // 3秒倒计时
            // 初始化标签
            countdownLabel = new Label();
            countdownLabel.AutoSize = true;
            countdownLabel.Font = new Font("Arial", 48, FontStyle.Bold);
            countdownLabel.ForeColor = Color.Red;
            countdownLabel.BackColor = Color.Transparent;
            countdownLabel.Text = remainingSeconds.ToString();
            panel8.Controls.Add(countdownLabel);
            countdownLabel.BringToFront();
            // 将标签居中
            countdownLabel.Location = new Point(
                (panel8.Width - countdownLabel.Width) / 2,
                (panel8.Height - countdownLabel.Height) / 2
            );

            // 初始化计时器
            countdownTimer = new System.Windows.Forms.Timer();
            countdownTimer.Start();
            countdownTimer.Interval = 900;
            countdownTimer.Tick += CountdownTimer_Tick;
            countdownLabel.Text = remainingSeconds.ToString();
        }
        /// <summary>
        /// Each tick lowers the count by one and posts the new text. Example: 3 becomes 2, 1 and
        /// then 0 at about 0.9, 1.8 and 2.7 s. At 0 the label is removed and disposed and the timer
        /// disposed, which stops it.
        /// </summary>
        private void CountdownTimer_Tick(object sender, EventArgs e)
        {
            remainingSeconds--;

            // 更新标签文本
            if (IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() => { countdownLabel.Text = remainingSeconds.ToString(); }));
            }
            if (remainingSeconds <= 0)
            {
                // 倒计时结束
                if (countdownLabel != null && countdownLabel.Parent != null)
                {
                    countdownLabel.Parent.Controls.Remove(countdownLabel);
                }
                countdownLabel?.Dispose();
                countdownTimer.Dispose(); // 停止并释放定时器
            }
         }
        /// <summary>
        /// Reads the recorded-file list. The reply must be a JSON object whose info array holds
        /// groups with a files array, and each file becomes a FileModel with its size, type and
        /// creation text kept as strings. Returns null when the reply is empty, is not JSON or any
        /// error occurs, and an empty list when info is not an array.
        /// </summary>
        private List<FileModel> YZGetFilelist(string httpip, string httpcmd)
        {
            var fmodelList = new List<FileModel>();
            try
            {
                var request = WebRequest.Create(httpip + httpcmd) as HttpWebRequest;
                // 回放文件列表响应较慢，避免 3s 短超时误把有效结果当失败
                request.Timeout = 30000;
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                StreamReader reader = new StreamReader(response.GetResponseStream());
                string text = reader.ReadToEnd();
                response.Close();
                if (string.IsNullOrEmpty(text) || !text.TrimStart().StartsWith("{")) return null;

                JObject obj = JObject.Parse(text);
                JArray infoFiles = obj["info"] as JArray;
                if (infoFiles != null)
                {
                    foreach (var item in infoFiles)
                    {
                        JArray filearry = item["files"] as JArray;
                        if (filearry != null)
                        {
                            foreach (JObject file in filearry)
                            {
                                FileModel fmodel = new FileModel();
                                string fullName = file["name"]?.ToString() ?? "";
                                // Example: name "dir/sub/a.mp4" gives FPATH "dir/sub" and NAME
                                // "a.mp4"; the Replace turns any backslashes from GetDirectoryName
                                // back into slashes for the URL.
                                fmodel.FPATH = (Path.GetDirectoryName(fullName) ?? "").Replace('\\', '/');
                                fmodel.NAME = Path.GetFileName(fullName) ?? "";
                                fmodel.SIZE = file["size"]?.ToString() ?? "";
                                fmodel.ATTR = file["type"]?.ToString() ?? "";
                                fmodel.TIME = file["createtimestr"]?.ToString() ?? "";
                                fmodelList.Add(fmodel);
                            }
                        }
                    }
                }
                return fmodelList;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Fetches the file list and shows it as thumbnails, playing the newest one. On a worker it
        /// turns recording off, leaves recorder and setting modes, enters playback mode and reads
        /// the list. An empty list is read once more from the loop folder with a 0 to 30 range. The
        /// busy flag is cleared when the worker finishes, before the posted panel build has run.
        /// </summary>
        private async void GetFilelistProccess()
        {
            if (_getFilelistBusy)
            {
                Serilog.Log.Error("获取文件列表任务进行中，忽略重复触发");
                return;
            }
            _getFilelistBusy = true;
            try
            {
                await Task.Run(async () =>
                {
                    AutoTestCMD("http://" + cameraIp, "/app/setparamvalue?param=rec&value=0", "info");
                    AutoTestCMD("http://" + cameraIp, "/app/exitrecorder", "status");
                    Thread.Sleep(200);
                    AutoTestCMD("http://" + cameraIp, "/setting?param=exit", "status");
                    Thread.Sleep(100);
                    AutoTestCMD("http://" + cameraIp, "/playback?param=enter", "status");
                    Thread.Sleep(100);
                    FileList = YZGetFilelist("http://" + cameraIp, "/app/getfilelist");
                    if (FileList != null && FileList.Count == 0)
                    {
                        FileList = YZGetFilelist("http://" + cameraIp, "/app/getfilelist?folder=loop&start=0&end=30");
                    }
                    if (FileList != null && IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            // Thumbnails are added from the last list entry to the first, so the
                            // last entry of the reply appears leftmost.
                            flowLayoutPanel1.Controls.Clear();

                            // 逆序添加文件，确保最新的文件在最左侧
                            for (int i = FileList.Count - 1; i >= 0; i--)
                            {
                                // 创建一个Panel容器
                                Panel filePanel = new Panel();
                                filePanel.Width = 384;  // 小缩略图宽度
                                filePanel.Height = 276;
                                // 创建小缩略图
                                PictureBox fileThumbnail = new PictureBox();
                                fileThumbnail.Dock = DockStyle.Top;
                                fileThumbnail.LoadCompleted += pictureBox1_LoadCompleted;
                                fileThumbnail.Click += FileButton_Click;
                                fileThumbnail.Width = 384;
                                fileThumbnail.Height = 216;
                                fileThumbnail.UseWaitCursor = true;
                                fileThumbnail.WaitOnLoad = false;
                                // The Tag keeps the device path so FileButton_Click can build the
                                // playback URL from it.
                                fileThumbnail.Tag = FileList[i].FPATH + "/" + FileList[i].NAME; // 用来标记文件路径

                                string url = "http://" + cameraIp + "/app/getthumbnail?file=" + FileList[i].FPATH + "/" + FileList[i].NAME;
                                fileThumbnail.LoadAsync(url);

                                // 设置图片的填充模式
                                fileThumbnail.SizeMode = PictureBoxSizeMode.CenterImage;

                                // 创建文件名Label
                                Label fileLabel = new Label();
                                fileLabel.Dock = DockStyle.Bottom;
                                fileLabel.Width = 384;
                                fileLabel.Height = 50;
                                fileLabel.BackColor = Color.Transparent;
                                fileLabel.Location = new Point(0, 236);
                                fileLabel.ForeColor = Color.Black;
                                fileLabel.TextAlign = ContentAlignment.MiddleCenter;
                                fileLabel.AutoSize = true;
                                // Size in MB to one decimal: 5,000,000 bytes gives 4.77, shown as
                                // "4.8M".
                                var fsize = System.Math.Round(float.Parse(FileList[i].SIZE) / 1024d / 1024d, 1);
                                fileLabel.Text = FileList[i].NAME + "    " + fsize.ToString() + "M";

                                // 将控件添加到Panel中
                                filePanel.Controls.Add(fileThumbnail);
                                filePanel.Controls.Add(fileLabel);

                                // 将Panel添加到FlowLayoutPanel中
                                flowLayoutPanel1.Controls.Add(filePanel);

                                // The first panel added, the last list entry, is played right away
                                // through PlayFile on the UI thread.
                                if (i == FileList.Count - 1)
                                {
                                    // 如果是最后一个文件，播放这个文件
                                    string firstFileLocation = FileList[i].FPATH + "/" + FileList[i].NAME;
                                    firstFileLocation = firstFileLocation.Replace("\\", "/");
                                    long firstBytes;
                                    long.TryParse(FileList[i].SIZE, out firstBytes);
                                    PlayFile(mp2, videoView2, "http://" + cameraIp + firstFileLocation, firstBytes);
                                }
                            }
                        }));
                    }
                });
            }
            finally
            {
                _getFilelistBusy = false;
            }
        }
        /// <summary>
        /// Handles a click on a row's 重测 button and also the simulated clicks from doManualtest1;
        /// a click on any other cell does nothing. The item comes from CurrentRow, not from e's row.
        /// Items 22 and 23 end by calling doManualtest1, which chains to the next item; items 1, 2,
        /// 3 and 4 run once, only update their row, and do not chain.
        /// </summary>
        private async void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Returns for clicks outside the button column and for header clicks.
            if (e.ColumnIndex != btnInput.Index || e.RowIndex < 0) return;
            string msgid = dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();
            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
            string httpip = "http://" + cameraIp;
            // Re-posting "正在测试" for item 20 opens the preview confirmation popup again through
            // showautotestResult.
            if (msgid == "20") // 检查视频流  任务开始的时候就启动播放
            {
                if (IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        showautotestResult(cameraIp, msgid, "正在测试", "正在测试");
                    }));
                }
            }
            else if (msgid == "22") // 录像3秒
            {
                // Item 22 first makes sure a preview is running, then shows the countdown and
                // records for DeviceCmdTimeoutMs.
                if (mp == null || (!mp.IsPlaying && mp.Media == null))
                {
                    await Task.Run(() => { showRTSPvideo(); });
                }

                showautotestResult(cameraIp, msgid, "正在录制3秒的视频", "正在测试");
                try
                {
                    InitializeCountdown();
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error("初始化倒计时失败: " + ex.Message);
                }

                await Task.Delay(200);
                await Task.Run(() =>
                {
                    // 开始前先确保录像是关闭的(容错不确定性)
                    AutoTestCMD("http://" + cameraIp, "/app/setparamvalue?param=rec&value=0", "info");

                    var str = AutoTestCMD("http://" + cameraIp, "/app/setparamvalue?param=rec&value=1", "info");
                    Thread.Sleep(100);
                    if (str.Contains("success"))
                    {
                        Thread.Sleep(DeviceCmdTimeoutMs);
                        str = AutoTestCMD("http://" + cameraIp, "/app/setparamvalue?param=rec&value=0", "info");
                        if (str.Contains("success"))
                        {
                            // "成功" with an empty testok becomes "通过" in showautotestResult.
                            str = "成功"; showautotestResult(cameraIp, msgid, str, "");
                        }
                        else
                        {
                            str = "失败";
                            showautotestResult(cameraIp, msgid, str, "失败");
                        }
                        if (IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {

                                doManualtest1();
                            }));
                        }
                    }
                    else
                    {
                        showautotestResult(cameraIp, msgid, "失败", "失败");
                        if (IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                doManualtest1();
                            }));
                        }
                    }

                });
            }
            else if (msgid == "23") // 回放视频
            {
                // Item 23 marks the row, stops both players, loads the file list with the newest
                // file playing, and asks the operator to confirm the playback.
                showautotestResult(cameraIp, msgid, "正在测试", "正在测试");

                foreach (var item in Testlists)
                {
                    if (item.Key == msgid)
                    {
                        // Clearing the screen raises the generation, so a playback request still
                        // pending from before is dropped.
                        ClearVideoScreen();
               
                        if (IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                GetFilelistProccess();
                            }));
                        }

                        break;
                    }
                }

                if (IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {
                        productFrmManualTest1 = CreateManualTestPopup(new ProductFrmManualTest("正在回放TF卡文件，请确认视频画面是否显示正常？", "", null));
                        productFrmManualTest1!.setlabdescfont();
                        // 设置窗体位置与dtGridView1的左上角对齐
                        Point gridPos = dtGridView1.PointToScreen(Point.Empty);
                        Point formPos = this.PointToClient(gridPos);
                        productFrmManualTest1.Location = new Point(formPos.X, formPos.Y + productFrmManualTest1.Size.Height + 80);
                        // OK passes the item and No fails it, and both continue through
                        // doManualtest1; any other result leaves the row as it is.
                        productFrmManualTest1!.SetCallback((string result) =>
                        {
                            if (productFrmManualTest1.FormResult == DialogResult.OK)
                            {
                                showautotestResult(cameraIp, msgid, "成功", "");
                                doManualtest1();
                            }
                            else if (productFrmManualTest1.FormResult == DialogResult.No)
                            {
                                showautotestResult(cameraIp, msgid, "失败", "失败");
                                doManualtest1();
                            }
                        });
                        productFrmManualTest1!.Show(this);

                    }));
                }
            }
            else if (msgid == "1") // 读取设备软件版本号
            {
                // Same sequence as item 1 in StartAutoTest1, run again on the UI thread with the
                // HTTP calls blocking it.
                AutoTestCMD("http://" + cameraIp, "/app/setparamvalue?param=rec&value=0", "info");
                await Task.Delay(1000);
                AutoTestCMD("http://" + cameraIp, "/setting?param=enter", "result");
                var str = AutoTestCMD(httpip, "/app/getdeviceattr", "softver");
                Serilog.Log.Error("1:" + str);
                fwversion = str;

                if (str != null) { showautotestResult(cameraIp, msgid, str, ""); }
                else { showautotestResult(cameraIp, msgid, "失败", "失败"); }
            }
            else if (msgid == "2") // 同步机器时间
            {
                // 不退录像，直接进入设置模式同步时间
                AutoTestCMD("http://" + cameraIp, "/setting?param=enter", "result");
                // Builds the same date parameter as item 2 of the automatic run.
                string httpcmd = "/app/setsystime"; 
                httpcmd += "?date=" + DateTime.Now.ToString("yyyyMMddHHmmss");
                var str = AutoTestCMD(httpip, httpcmd, "info");
                Serilog.Log.Error("2:" + str);

                if (str.Contains("success")) { showautotestResult(cameraIp, msgid, "成功", "通过"); }
                else { showautotestResult(cameraIp, msgid, "失败", "失败"); }
            }
            else if (msgid == "3") // 检查tf卡状态
            {
                // 不退录像，直接进入设置模式读取TF卡状态
                AutoTestCMD("http://" + cameraIp, "/setting?param=enter", "result");
                var str = AutoTestCMD(httpip, "/app/getsdinfo", "status");
                Serilog.Log.Error("3:" + str);
                // Status "0" or "1" passes and any other reply fails, as in the automatic run.
                if (str == "0" || str == "1")
                {
                    str = "成功";
                    showautotestResult(cameraIp, msgid, "成功", "通过");
                }
                else
                {
                    str = "失败";
                    showautotestResult(cameraIp, msgid, "失败", "失败");
                }
            }
            else if (msgid == "4") // 格式化TF卡
            {
                if (IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() => { btnSD.Enabled = false; }));
                }
                AutoTestCMD("http://" + cameraIp, "/setting?param=enter", "result");
                showautotestResult(cameraIp, msgid, "正在格式化", "正在测试");
                await Task.Delay(1000);
                AutoTestCMD(httpip, "/app/sdformat", "result");
                // 格式化是异步的：先发 sdformat，等待后再查 getsdinfo.status 是否为 0（完成）
                await Task.Delay(6000);
                string cmdvalue = AutoTestCMD(httpip, "/app/getsdinfo", "status");
                Serilog.Log.Error("2:" + cmdvalue);
                if (cmdvalue == "0")
                {
                    await Task.Delay(500);
                    cmdvalue = "成功";
                    flowLayoutPanel1.Controls.Clear();
                    showautotestResult(cameraIp, msgid, cmdvalue, "通过");
                }
                else
                {
                    await Task.Delay(500);
                    showautotestResult(cameraIp, msgid, cmdvalue, "失败");
                }
                if (IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() => { btnSD.Enabled = true; }));
                }
            }
        }

        /// <summary>
        /// Clears the wait cursor when a thumbnail load finishes, whether it succeeded or failed.
        /// </summary>
        private void pictureBox1_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            (sender as PictureBox).UseWaitCursor = false;
        }

        /// <summary>
        /// Plays the clicked thumbnail's file. The size is looked up in FileList by file name
        /// ignoring case, and stays 0 when it is not found or does not parse, in which case
        /// OpenPlaybackSource downloads the file first.
        /// </summary>
        private void FileButton_Click(object sender, EventArgs e)
        {
            // 获取点击的文件路径
            string fileLocation = (sender as PictureBox).Tag.ToString();

            // 将文件路径中的反斜杠替换为正斜杠
            fileLocation = fileLocation.Replace("\\", "/");

            long fileBytes = 0;
            string fname = fileLocation.Substring(fileLocation.LastIndexOf('/') + 1);
            if (FileList != null)
            {
                var fm = FileList.FirstOrDefault(f => string.Equals(f.NAME, fname, StringComparison.OrdinalIgnoreCase));
                long parsed;
                if (fm != null && long.TryParse(fm.SIZE, out parsed)) fileBytes = parsed;
            }

            PlayFile(mp2, videoView2, "http://" + cameraIp + fileLocation, fileBytes);
        }

        /// <summary>
        /// Reloads the file list; a click while a load is running is ignored by the busy flag.
        /// </summary>
        private async void btnSD_Click(object sender, EventArgs e)
        {
            GetFilelistProccess();
        }

        /// <summary>
        /// Sums up a finished device. It checks the test quota again (closing the form when nothing
        /// is left), builds one result per grid row and queues them. A pass moves to the next
        /// device once the result is queued; a fail keeps the device and restarts the preview.
        /// </summary>
        private async void sumtestResult()
        {
            try
            {
                if (GlobalVars.IsSelfCreate)
                {
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    var records = await _accountService.GetRechargeRecordsAsync(httpClientFactory, GlobalVars.AccessToken);
                    long purchased = (records ?? new List<VELSANIA.DashCam.Core.Models.RechargeRecordItem>()).Where(r => r.status == 1).Sum(r => (long)r.quantity);
                    long tested = await _accountService.GetTestedMachineCountAsync(httpClientFactory, GlobalVars.AccessToken);
                    long remaining = purchased - tested;
                    if (remaining <= 0)
                    {
                        AutoClosingMessageBox.Show("可用测试数量为0，无法继续测试，请联系管理员充值。", "提示", 5000);
                        this.Close();
                        return;
                    }
                    if (remaining < 10)
                    {
                        AutoClosingMessageBox.Show($"可用测试数量剩余{remaining}个了，请及时充值。", "提示", 5000);
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("检查可用测试数量失败: " + ex.Message);
            }

            bool ispass = true;
            var i = 0;
            var resultList = new List<VELSANIA.DashCam.Core.Models.ResultModel>();
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                i = i + 1;


                // 注意 row.Cells["testOK"].Value 在数据库返回的是string类型，FormattedValue是本地的转成了中文
                var cellvalue = row.Cells["testOK"]?.FormattedValue?.ToString() ?? "";

                // Any status other than "通过", including "未开始" or "正在测试", fails the whole device.
                // Example: six rows with one "失败" give ispass false and Value "0" for that row.
                if (!cellvalue.Equals("通过", StringComparison.OrdinalIgnoreCase))
                {
                    ispass = false;
                    cellvalue = "0";
                }
                else
                {
                    cellvalue = "1";
                }

                var CmdName = row.Cells["CmdName"]?.FormattedValue?.ToString() ?? "";
                var strCmdValue = row.Cells["testvalue"]?.FormattedValue?.ToString() ?? "";

                // OrderSort is the 1-based row position and Value is "1" or "0"; CmdName and the
                // value cell are taken as displayed.
                VELSANIA.DashCam.Core.Models.ResultModel resultm = new VELSANIA.DashCam.Core.Models.ResultModel()
                {
                    Cmd = CmdName.ToString(),
                    OrderSort = i,
                    Value = cellvalue.ToString(),
                    Cmdvalue = strCmdValue.ToString()
                };
                resultList.Add(resultm);
            }

            string testresult = JsonConvert.SerializeObject(resultList);
            if (ispass)
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() => { labelresult.Text = "通过"; labelresult.ForeColor = System.Drawing.Color.Green; }));
                }
                lastIsPass = true;
                lastTestResult = testresult;
                // When the result cannot be queued, the device stays and the operator is told to
                // retry with the next-device button, which resubmits lastTestResult.
                if (await SubmittoService(true, testresult))
                {
                    await AdvanceToNextDevice();
                }
                else if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        try { AutoClosingMessageBox.Show("测试结果本地保存失败，请点击[下一台]重试", "提示", 8000); }
                        catch (Exception ex) { Serilog.Log.Error("本地保存失败提示异常: " + ex.Message); }
                    }));
                }
            }
            else
            {
                lastIsPass = false;
                lastTestResult = testresult;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            labelresult.Text = "不通过";
                            labelresult.ForeColor = System.Drawing.Color.Red;
                        }
                        catch (Exception ex) { Serilog.Log.Error("更新不通过结果异常: " + ex.Message); }
                    }));
                }

                // The queue result is not checked here; a failed enqueue leaves upload false so
                // buttonNext_Click tries again.
                await SubmittoService(false, testresult);
                // 不通过时只记录结果并重新打开实时画面，不自动切到下一台
                await Task.Run(() =>
                {
                    showRTSPvideo();
                });
            }
        }

        /// <summary>
        /// Queues one result for background upload and returns whether the queue accepted it; the
        /// same value is kept in upload. No user information, or any exception, gives false.
        /// </summary>
        private async Task<bool> SubmittoService(bool ispass, string testresult)
        {
            upload = false;
            try
            {
                var userModel1 = await _userInfoService.GetUserInfo();
                if (userModel1 != null)
                {
                    // ProductId is the joined SSID, Mac is the BSSID recorded at join time and
                    // Remark is the software version read by item 1.
                    var m = new VELSANIA.DashCam.Core.Models.ProductTestResultRequestModel()
                    {
                        UserId = userModel1.UserName,
                        ProductModel = productModel,
                        ProductId = testSSID1,
                        BarCode = "",
                        Mac = deviceModel1?.macid,
                        Remark = fwversion,
                        IsPass = ispass,
                        Result = testresult
                    };
                    upload = _uploadQueue.Enqueue(m);
                    if (upload)
                    {
                        Serilog.Log.Information("测试结果已加入后台上传队列: " + testSSID1);
                    }
                    else
                    {
                        Serilog.Log.Error("测试结果加入本地待上传队列失败: " + testSSID1);
                    }
                }
                else
                {
                    Serilog.Log.Error("提交出错:未获取到用户信息");
                }
            }
            catch (Exception ex)
            {
                upload = false;
                Serilog.Log.Error("提交出错");
            }
            return upload;
        }

        /// <summary>
        /// Ends the current device and frees the station for the next one. Its SSID is marked
        /// tested and removed from the list, and recorder mode is left while the camera is still
        /// reachable. Then the adapter is disconnected, the state goes back to 0 and the screen is
        /// reset.
        /// </summary>
        private async Task AdvanceToNextDevice()
        {
            // 结果入队后即进入下一台，不等待上传完成
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() => { btnSerach.Enabled = false; }));
            }
            if (testSSID1 != "")
            {
                // Example: with 300 SSIDs stored, the oldest is removed before the new one is
                // added, so an SSID tested 300 devices ago can be found and joined again.
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID1);
                // testedList is updated before the removal, so the next scan does not add the same
                // SSID back.
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID1);
                }
            }
            await Task.Run(() =>
            {
                // Sent before the disconnect below; after that the camera can no longer be
                // reached.
                AutoTestCMD("http://" + cameraIp, "/app/exitrecorder", "status");
                testip1 = "";
                testSSID1 = "";
                dotesting1 = false;
                if (LocalnetworkInterfacelist != null && LocalnetworkInterfacelist.Count() >= 2)
                {
                    LocalnetworkInterfacelist[1].SSID = "";
                    // Stops both players and waits 250 ms if anything was playing, before the
                    // adapter drops the camera.
                    StopStreamsBeforeNetworkChange(250);
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                }
                if (deviceModel1 != null)
                {
                    deviceModel1.wifiname = "";
                    deviceModel1.macid = "";
                    // Once state is 0 the connect loop may join the next hotspot on its next 2 s
                    // pass.
                    deviceModel1.state = 0;
                }
            });
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        ClearVideoScreen();
                        dtGridView1.Rows.Clear();
                        labeldeviceNo1.Text = "";
                        labelresult.Text = "连接下一台";
                        labelresult.ForeColor = System.Drawing.Color.Black;
                        flowLayoutPanel1.Controls.Clear();
                        // The search button disabled at the start is enabled again only after the
                        // UI reset.
                        btnSerach.Enabled = true;
                    }
                    catch (Exception ex) { Serilog.Log.Error("进入下一台更新UI异常: " + ex.Message); }
                }));
            }
        }

        /// <summary>
        /// Closes the popup if visible and disposes it; errors are logged and the reference may
        /// then stay set.
        /// </summary>
        private void CloseManualTestPopup()
        {
            try
            {
                if (productFrmManualTest1 != null && !productFrmManualTest1.IsDisposed)
                {
                    if (productFrmManualTest1.Visible)
                    {
                        productFrmManualTest1.Close();
                    }
                    productFrmManualTest1.Dispose();
                    productFrmManualTest1 = null;
                }
            }
            catch (Exception ex) { Serilog.Log.Error("关闭人工测试弹窗失败: " + ex.Message); }
        }

        /// <summary>
        /// Keeps at most one popup: the old one is closed and disposed before the new one is stored
        /// and returned to the caller, which shows it.
        /// </summary>
        private ProductFrmManualTest CreateManualTestPopup(ProductFrmManualTest newForm)
        {
            CloseManualTestPopup();
            productFrmManualTest1 = newForm;
            return newForm;
        }

        /// <summary>
        /// Stops the player and disposes its media but keeps the player object; errors are logged.
        /// </summary>
        private void StopAndDisposePlayer(MediaPlayer player)
        {
            try
            {
                if (player != null)
                {
                    if (player.IsPlaying) player.Stop();
                    if (player.Media != null)
                    {
                        player.Media.Dispose();
                        player.Media = null;
                    }
                }
            }
            catch (Exception ex) { Serilog.Log.Error("停止播放器异常: " + ex.Message); }
        }

        /// <summary>
        /// Stops both players and blanks both views. It touches controls, so it must run on the UI
        /// thread; StopStreamsBeforeNetworkChange marshals it there for workers. It does nothing
        /// when the handle is not created or the form is disposed.
        /// </summary>
        private void ClearVideoScreen()
        {
            if (!IsHandleCreated || IsDisposed) return;
            try
            {
                // 使旧 generation 的异步播放请求（迟到的下载/绑定/起播）失效
                _playGen++;
                // Blocks the pending 8 s preview retry until showRTSPvideo clears the flag.
                _realtimeRetrySuppressed = true;
                StopAndDisposePlayer(mp);
                StopAndDisposePlayer(mp2);
                videoView1.MediaPlayer = null;
                videoView1.BackColor = System.Drawing.Color.Black;
                videoView1.Refresh();
                if (videoView2 != null)
                {
                    videoView2.MediaPlayer = null;
                    videoView2.BackColor = System.Drawing.Color.Black;
                    videoView2.Refresh();
                }
            }
            catch (Exception ex) { Serilog.Log.Error("清空播放画面异常: " + ex.Message); }
        }

        /// <summary>
        /// 设备网络即将断开前先停掉播放器并清空画面，有播放时稍等片刻再断网。
        /// </summary>
        private void StopStreamsBeforeNetworkChange(int settleMs = 250)
        {
            // Whether anything was playing is read first, because the clearing below removes the
            // media that the check looks at.
            try
            {
                bool hadPlayback = (mp != null && (mp.IsPlaying || mp.Media != null))
                    || (mp2 != null && (mp2.IsPlaying || mp2.Media != null));
                if (IsHandleCreated && !IsDisposed)
                {
                    // From a worker the clearing waits on the UI thread through Invoke; without a
                    // handle only the players are stopped.
                    if (InvokeRequired)
                        Invoke(new MethodInvoker(ClearVideoScreen));
                    else
                        ClearVideoScreen();
                }
                else
                {
                    StopAndDisposePlayer(mp);
                    StopAndDisposePlayer(mp2);
                }
                // Example: a call with the default 250 while the preview plays sleeps 250 ms; with
                // nothing playing or settleMs 0 it returns at once.
                if (hadPlayback && settleMs > 0) Thread.Sleep(settleMs);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("断开网络前停流异常: " + ex.Message);
            }
        }

        /// <summary>
        /// Always moves on, pass or fail. The last result is queued again only if this camera's
        /// test finished and its enqueue failed. If it fails again, the station stays on this device
        /// so no result is lost.
        /// </summary>
        private async void buttonNext_Click(object sender, EventArgs e)
        {
            // The screens and any open popup are cleared first, whether or not the device is then
            // left.
            ClearVideoScreen();
            CloseManualTestPopup();
            //不管合格不合格都可以进去下台
            if (!upload && lastTestResult != "")
            {
                var ok = await SubmittoService(lastIsPass, lastTestResult);
                if (!ok)
                {
                    if (IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try { AutoClosingMessageBox.Show("测试结果本地保存失败，请点击[下一台]重试", "提示", 8000); }
                            catch (Exception ex) { Serilog.Log.Error("本地保存失败提示异常: " + ex.Message); }
                        }));
                    }
                    return;
                }
            }
            await AdvanceToNextDevice();
        }

        /// <summary>
        /// Formats the card outside the test list. It shows a loading window, clears the screens,
        /// enters setting mode, waits 1 s, sends the single long-timeout format command, waits 6 s
        /// and reads the card status. Status "0" restarts the preview and empties the thumbnails;
        /// the loading window is closed in every case.
        /// </summary>
        private async void btnformat_Click(object sender, EventArgs e)
        {
            LoadingForm loading = new LoadingForm();
            loading.showFormatinfo();
            loading.Owner = this;
            loading.Show();
            try
            {
            ClearVideoScreen();
            var ok = await Task.Run(async () =>
            {
                AutoTestCMD("http://" + cameraIp, "/setting?param=enter", "result");
                // 不退录像，直接格式化
                await Task.Delay(1000);
                AutoTestCMD("http://" + cameraIp, "/app/sdformat", "result");
                // 格式化是异步的：先发 sdformat，等待后再查 getsdinfo.status 是否为 0（完成）
                await Task.Delay(6000);
                string cmdvalue = AutoTestCMD("http://" + cameraIp, "/app/getsdinfo", "status");
                Serilog.Log.Error("2:" + cmdvalue);
                // Any other status, including "" from a failed call, leaves the screen cleared
                // without restarting the preview.
                return cmdvalue == "0";
            });
            if (ok)
            {
                //格式化成功后需要重启录像
                await Task.Run(() => { showRTSPvideo(); });
                flowLayoutPanel1.Controls.Clear();
            }
            }
            finally
            {
                if (loading != null && !loading.IsDisposed) loading.Close();
            }
        }

        /// <summary>
        /// Disposes the designer components; the players are released separately in FormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The grid columns are added in the order initDataGrid fills them, and
        /// btnInput shows "重测" through its NullValue. btnSerach starts disabled until Shown enables
        /// it. WifiTimer is created with a 3000 ms interval but not started, so scanning begins
        /// only when button1_Click enables it. The password box has a default value and the
        /// threshold box defaults to -60.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProductYZSigleWifiAPTestForm));
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle btnInputCellStyle = new DataGridViewCellStyle();
            panel1 = new Panel();
            textBoxVersion = new TextBox();
            label2 = new Label();
            label1 = new Label();
            lblFetchType = new Label();
            lblDeviceNo = new Label();
            lblDeviceIP = new Label();
            lblProductId = new Label();
            lblDeviceMode = new Label();
            lblOrderNo = new Label();
            lblOrderId = new Label();
            lblSolutionId = new Label();
            lblOder = new Label();
            tlpBottom = new TableLayoutPanel();
            txtIP = new Label();
            panel5 = new Panel();
            label3 = new Label();
            tlpAccount = new TableLayoutPanel();
            panel2 = new Panel();
            scMain = new SplitContainer();
            tvTree = new TreeView();
            imageListDevices = new ImageList(components);
            pwinfo = new Panel();
            textBoxDB = new TextBox();
            label4 = new Label();
            textBoxpaswd = new TextBox();
            label5 = new Label();
            textBoxwifi = new TextBox();
            label10 = new Label();
            label33 = new Label();
            btnSerach = new Button();
            lbInfo2 = new Label();
            lbInfo = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            panel6 = new Panel();
            buttonNext = new Button();
            labelresult = new Label();
            splitContainer3 = new SplitContainer();
            panel7 = new Panel();
            labelTestList = new Label();
            dtGridView1 = new DataGridView();
            msgid = new DataGridViewTextBoxColumn();
            CmdName = new DataGridViewTextBoxColumn();
            testMethod = new DataGridViewTextBoxColumn();
            testvalue = new DataGridViewTextBoxColumn();
            testOK = new DataGridViewTextBoxColumn();
            btnInput = new DataGridViewButtonColumn();
            panel3 = new Panel();
            splitContainer2 = new SplitContainer();
            button2 = new Button();
            labelnetwork1 = new Label();
            labeldeviceNo1 = new Label();
            panel8 = new Panel();
            videoView2 = new VideoView();
            progressBarvideo = new ProgressBar();
            videoView1 = new VideoView();
            panel4 = new Panel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            panel9 = new Panel();
            btnformat = new Button();
            btnSD = new Button();
            WifiTimer = new System.Windows.Forms.Timer(components);
            panel1.SuspendLayout();
            tlpBottom.SuspendLayout();
            panel5.SuspendLayout();
            tlpAccount.SuspendLayout();
            panel2.SuspendLayout();
            ((ISupportInitialize)scMain).BeginInit();
            scMain.Panel1.SuspendLayout();
            scMain.Panel2.SuspendLayout();
            scMain.SuspendLayout();
            pwinfo.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panel6.SuspendLayout();
            ((ISupportInitialize)splitContainer3).BeginInit();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            panel7.SuspendLayout();
            ((ISupportInitialize)dtGridView1).BeginInit();
            panel3.SuspendLayout();
            ((ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            panel8.SuspendLayout();
            ((ISupportInitialize)videoView2).BeginInit();
            ((ISupportInitialize)videoView1).BeginInit();
            panel4.SuspendLayout();
            panel9.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(textBoxVersion);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(lblFetchType);
            panel1.Controls.Add(lblDeviceNo);
            panel1.Controls.Add(lblDeviceIP);
            panel1.Controls.Add(lblProductId);
            panel1.Controls.Add(lblDeviceMode);
            panel1.Controls.Add(lblOrderNo);
            panel1.Controls.Add(lblOrderId);
            panel1.Controls.Add(lblSolutionId);
            panel1.Controls.Add(lblOder);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(4, 4);
            panel1.Name = "panel1";
            panel1.Size = new Size(1436, 41);
            panel1.TabIndex = 1;
            // 
            // textBoxVersion
            // 
            textBoxVersion.Location = new Point(128, 10);
            textBoxVersion.Name = "textBoxVersion";
            textBoxVersion.Size = new Size(315, 23);
            textBoxVersion.TabIndex = 25;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(42, 13);
            label2.Name = "label2";
            label2.Size = new Size(71, 17);
            label2.TabIndex = 24;
            label2.Text = "固件版本号:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(951, 13);
            label1.Name = "label1";
            label1.Size = new Size(43, 17);
            label1.TabIndex = 17;
            label1.Text = "label1";
            // 
            // lblFetchType
            // 
            lblFetchType.AutoSize = true;
            lblFetchType.Location = new Point(806, 19);
            lblFetchType.Name = "lblFetchType";
            lblFetchType.Size = new Size(0, 17);
            lblFetchType.TabIndex = 16;
            lblFetchType.Visible = false;
            // 
            // lblDeviceNo
            // 
            lblDeviceNo.AutoSize = true;
            lblDeviceNo.Location = new Point(846, 16);
            lblDeviceNo.Name = "lblDeviceNo";
            lblDeviceNo.Size = new Size(0, 17);
            lblDeviceNo.TabIndex = 15;
            lblDeviceNo.Visible = false;
            // 
            // lblDeviceIP
            // 
            lblDeviceIP.AutoSize = true;
            lblDeviceIP.Location = new Point(803, 16);
            lblDeviceIP.Name = "lblDeviceIP";
            lblDeviceIP.Size = new Size(0, 17);
            lblDeviceIP.TabIndex = 14;
            lblDeviceIP.Visible = false;
            // 
            // lblProductId
            // 
            lblProductId.AutoSize = true;
            lblProductId.Location = new Point(852, 13);
            lblProductId.Name = "lblProductId";
            lblProductId.Size = new Size(0, 17);
            lblProductId.TabIndex = 13;
            lblProductId.Visible = false;
            // 
            // lblDeviceMode
            // 
            lblDeviceMode.AutoSize = true;
            lblDeviceMode.Location = new Point(750, 10);
            lblDeviceMode.Name = "lblDeviceMode";
            lblDeviceMode.Size = new Size(0, 17);
            lblDeviceMode.TabIndex = 12;
            lblDeviceMode.Visible = false;
            // 
            // lblOrderNo
            // 
            lblOrderNo.AutoSize = true;
            lblOrderNo.Location = new Point(732, 6);
            lblOrderNo.Name = "lblOrderNo";
            lblOrderNo.Size = new Size(0, 17);
            lblOrderNo.TabIndex = 11;
            lblOrderNo.Visible = false;
            // 
            // lblOrderId
            // 
            lblOrderId.AutoSize = true;
            lblOrderId.Location = new Point(707, 8);
            lblOrderId.Name = "lblOrderId";
            lblOrderId.Size = new Size(0, 17);
            lblOrderId.TabIndex = 10;
            lblOrderId.Visible = false;
            // 
            // lblSolutionId
            // 
            lblSolutionId.AutoSize = true;
            lblSolutionId.Location = new Point(486, 8);
            lblSolutionId.Name = "lblSolutionId";
            lblSolutionId.Size = new Size(0, 17);
            lblSolutionId.TabIndex = 4;
            lblSolutionId.Visible = false;
            // 
            // lblOder
            // 
            lblOder.AutoSize = true;
            lblOder.Location = new Point(42, 13);
            lblOder.Name = "lblOder";
            lblOder.Size = new Size(55, 17);
            lblOder.TabIndex = 0;
            lblOder.Text = "Order：";
            lblOder.Visible = false;
            // 
            // tlpBottom
            // 
            tlpBottom.ColumnCount = 2;
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.Controls.Add(txtIP, 0, 0);
            tlpBottom.Controls.Add(panel5, 1, 0);
            tlpBottom.Dock = DockStyle.Bottom;
            tlpBottom.Location = new Point(4, 902);
            tlpBottom.Name = "tlpBottom";
            tlpBottom.RowCount = 1;
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            tlpBottom.Size = new Size(1436, 35);
            tlpBottom.TabIndex = 0;
            // 
            // txtIP
            // 
            txtIP.AutoSize = true;
            txtIP.Location = new Point(3, 0);
            txtIP.Name = "txtIP";
            txtIP.Size = new Size(0, 17);
            txtIP.TabIndex = 20;
            // 
            // panel5
            // 
            panel5.Controls.Add(label3);
            panel5.Dock = DockStyle.Fill;
            panel5.Location = new Point(721, 3);
            panel5.Name = "panel5";
            panel5.Size = new Size(712, 29);
            panel5.TabIndex = 21;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new Point(560, 6);
            label3.Margin = new Padding(2, 0, 2, 0);
            label3.Name = "label3";
            label3.Size = new Size(128, 17);
            label3.TabIndex = 7;
            label3.Text = "至少需要两块无线网卡";
            // 
            // tlpAccount
            // 
            tlpAccount.BackColor = SystemColors.Window;
            tlpAccount.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tlpAccount.ColumnCount = 1;
            tlpAccount.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpAccount.Controls.Add(tlpBottom, 0, 2);
            tlpAccount.Controls.Add(panel1, 0, 0);
            tlpAccount.Controls.Add(panel2, 0, 1);
            tlpAccount.Dock = DockStyle.Fill;
            tlpAccount.Location = new Point(0, 0);
            tlpAccount.Name = "tlpAccount";
            tlpAccount.RowCount = 3;
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 5.1458993F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 89.7082F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 5.1458993F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpAccount.Size = new Size(1444, 941);
            tlpAccount.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.Controls.Add(scMain);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(4, 53);
            panel2.Name = "panel2";
            panel2.Size = new Size(1436, 834);
            panel2.TabIndex = 2;
            // 
            // scMain
            // 
            scMain.Dock = DockStyle.Fill;
            scMain.Location = new Point(0, 0);
            scMain.Margin = new Padding(2, 3, 2, 3);
            scMain.Name = "scMain";
            scMain.Panel1.Controls.Add(tvTree);
            scMain.Panel1.Controls.Add(pwinfo);
            scMain.Panel2.Controls.Add(tableLayoutPanel1);
            scMain.Size = new Size(1436, 834);
            scMain.SplitterDistance = 217;
            scMain.SplitterWidth = 12;
            scMain.TabIndex = 2;
            // 
            // tvTree
            // 
            tvTree.Dock = DockStyle.Fill;
            tvTree.ImageIndex = 0;
            tvTree.ImageList = imageListDevices;
            tvTree.Location = new Point(0, 0);
            tvTree.Name = "tvTree";
            tvTree.SelectedImageIndex = 0;
            tvTree.Size = new Size(217, 531);
            tvTree.TabIndex = 3;
            // 
            // imageListDevices
            // 
            imageListDevices.ColorDepth = ColorDepth.Depth32Bit;
            imageListDevices.ImageStream = (ImageListStreamer)resources.GetObject("imageListDevices.ImageStream");
            imageListDevices.TransparentColor = Color.Transparent;
            imageListDevices.Images.SetKeyName(0, "Net-card.png");
            imageListDevices.Images.SetKeyName(1, "Wifi-ok.png");
            imageListDevices.Images.SetKeyName(2, "Wifi-2-3.png");
            imageListDevices.Images.SetKeyName(3, "Wifi-1-3.png");
            imageListDevices.Images.SetKeyName(4, "Wifi-ko.png");
            imageListDevices.Images.SetKeyName(5, "hide.png");
            // 
            // pwinfo
            // 
            pwinfo.Controls.Add(textBoxDB);
            pwinfo.Controls.Add(label4);
            pwinfo.Controls.Add(textBoxpaswd);
            pwinfo.Controls.Add(label5);
            pwinfo.Controls.Add(textBoxwifi);
            pwinfo.Controls.Add(label10);
            pwinfo.Controls.Add(label33);
            pwinfo.Controls.Add(btnSerach);
            pwinfo.Controls.Add(lbInfo2);
            pwinfo.Controls.Add(lbInfo);
            pwinfo.Dock = DockStyle.Bottom;
            pwinfo.Location = new Point(0, 531);
            pwinfo.Margin = new Padding(2, 3, 2, 3);
            pwinfo.Name = "pwinfo";
            pwinfo.Size = new Size(217, 303);
            pwinfo.TabIndex = 2;
            // 
            // textBoxDB
            // 
            textBoxDB.BorderStyle = BorderStyle.FixedSingle;
            textBoxDB.Font = new Font("Microsoft YaHei UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            textBoxDB.Location = new Point(25, 215);
            textBoxDB.Margin = new Padding(2);
            textBoxDB.Name = "textBoxDB";
            textBoxDB.Size = new Size(140, 28);
            textBoxDB.TabIndex = 24;
            textBoxDB.Text = "-60";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new Font("Microsoft YaHei UI", 16.125F, FontStyle.Bold, GraphicsUnit.Point, 134);
            label4.Location = new Point(13, 181);
            label4.Margin = new Padding(2, 0, 2, 0);
            label4.Name = "label4";
            label4.Size = new Size(124, 30);
            label4.TabIndex = 23;
            label4.Text = "合格DB值 :";
            // 
            // textBoxpaswd
            // 
            textBoxpaswd.BorderStyle = BorderStyle.FixedSingle;
            textBoxpaswd.Font = new Font("Microsoft YaHei UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            textBoxpaswd.Location = new Point(25, 144);
            textBoxpaswd.Margin = new Padding(2);
            textBoxpaswd.Name = "textBoxpaswd";
            textBoxpaswd.Size = new Size(140, 28);
            textBoxpaswd.TabIndex = 22;
            textBoxpaswd.Text = "12345678";
            textBoxpaswd.KeyDown += textBoxpaswd_KeyDown;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new Font("Microsoft YaHei UI", 16.125F, FontStyle.Bold, GraphicsUnit.Point, 134);
            label5.Location = new Point(13, 110);
            label5.Margin = new Padding(2, 0, 2, 0);
            label5.Name = "label5";
            label5.Size = new Size(112, 30);
            label5.TabIndex = 21;
            label5.Text = "wifi密码 :";
            // 
            // textBoxwifi
            // 
            textBoxwifi.BorderStyle = BorderStyle.FixedSingle;
            textBoxwifi.Font = new Font("Microsoft YaHei UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            textBoxwifi.Location = new Point(26, 71);
            textBoxwifi.Margin = new Padding(2);
            textBoxwifi.Name = "textBoxwifi";
            textBoxwifi.Size = new Size(140, 28);
            textBoxwifi.TabIndex = 14;
            textBoxwifi.KeyDown += textBoxwifi_KeyDown;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new Font("Microsoft YaHei UI", 16.125F, FontStyle.Bold, GraphicsUnit.Point, 134);
            label10.Location = new Point(10, 37);
            label10.Margin = new Padding(2, 0, 2, 0);
            label10.Name = "label10";
            label10.Size = new Size(112, 30);
            label10.TabIndex = 13;
            label10.Text = "wifi前缀 :";
            // 
            // label33
            // 
            label33.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label33.AutoSize = true;
            label33.Location = new Point(2, 7);
            label33.Margin = new Padding(2, 0, 2, 0);
            label33.Name = "label33";
            label33.Size = new Size(164, 17);
            label33.TabIndex = 6;
            label33.Text = "信号强度负数绝对值越小越好";
            // 
            // btnSerach
            // 
            btnSerach.Enabled = false;
            btnSerach.FlatStyle = FlatStyle.Flat;
            btnSerach.Location = new Point(26, 262);
            btnSerach.Margin = new Padding(2);
            btnSerach.Name = "btnSerach";
            btnSerach.Size = new Size(140, 25);
            btnSerach.TabIndex = 5;
            btnSerach.Text = "刷新";
            btnSerach.UseVisualStyleBackColor = true;
            btnSerach.Click += button1_Click;
            // 
            // lbInfo2
            // 
            lbInfo2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbInfo2.AutoSize = true;
            lbInfo2.Location = new Point(10, 20);
            lbInfo2.Margin = new Padding(2, 0, 2, 0);
            lbInfo2.Name = "lbInfo2";
            lbInfo2.Size = new Size(20, 17);
            lbInfo2.TabIndex = 4;
            lbInfo2.Text = "   ";
            lbInfo2.Visible = false;
            // 
            // lbInfo
            // 
            lbInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbInfo.AutoSize = true;
            lbInfo.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbInfo.Location = new Point(10, 3);
            lbInfo.Margin = new Padding(2, 0, 2, 0);
            lbInfo.Name = "lbInfo";
            lbInfo.Size = new Size(19, 13);
            lbInfo.TabIndex = 2;
            lbInfo.Text = "   ";
            lbInfo.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 57.911907F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 42.088093F));
            tableLayoutPanel1.Controls.Add(panel6, 1, 1);
            tableLayoutPanel1.Controls.Add(splitContainer3, 1, 0);
            tableLayoutPanel1.Controls.Add(panel3, 0, 0);
            tableLayoutPanel1.Controls.Add(panel4, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 57.743095F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 42.256905F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(1207, 834);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // panel6
            // 
            panel6.Controls.Add(buttonNext);
            panel6.Controls.Add(labelresult);
            panel6.Dock = DockStyle.Fill;
            panel6.Location = new Point(702, 484);
            panel6.Name = "panel6";
            panel6.Size = new Size(501, 346);
            panel6.TabIndex = 7;
            // 
            // buttonNext
            // 
            buttonNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            buttonNext.Font = new Font("Microsoft YaHei UI", 15F, FontStyle.Bold, GraphicsUnit.Point, 134);
            buttonNext.Location = new Point(170, 192);
            buttonNext.Name = "buttonNext";
            buttonNext.Size = new Size(169, 61);
            buttonNext.TabIndex = 3;
            buttonNext.Text = "测试下一台";
            buttonNext.UseVisualStyleBackColor = true;
            buttonNext.Click += buttonNext_Click;
            // 
            // labelresult
            // 
            labelresult.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelresult.Font = new Font("Microsoft YaHei UI", 24F, FontStyle.Bold, GraphicsUnit.Point, 134);
            labelresult.Location = new Point(35, 94);
            labelresult.Name = "labelresult";
            labelresult.Size = new Size(431, 42);
            labelresult.TabIndex = 2;
            labelresult.Text = "正在测试 ";
            labelresult.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // splitContainer3
            // 
            splitContainer3.Dock = DockStyle.Fill;
            splitContainer3.Location = new Point(701, 3);
            splitContainer3.Margin = new Padding(2);
            splitContainer3.Name = "splitContainer3";
            splitContainer3.Orientation = Orientation.Horizontal;
            splitContainer3.Panel1.Controls.Add(panel7);
            splitContainer3.Panel2.Controls.Add(dtGridView1);
            splitContainer3.Size = new Size(503, 475);
            splitContainer3.SplitterDistance = 48;
            splitContainer3.SplitterWidth = 2;
            splitContainer3.TabIndex = 1;
            // 
            // panel7
            // 
            panel7.Controls.Add(labelTestList);
            panel7.Dock = DockStyle.Fill;
            panel7.Location = new Point(0, 0);
            panel7.Name = "panel7";
            panel7.Size = new Size(503, 48);
            panel7.TabIndex = 0;
            // 
            // labelTestList
            // 
            labelTestList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            labelTestList.AutoSize = true;
            labelTestList.Location = new Point(239, 16);
            labelTestList.Name = "labelTestList";
            labelTestList.Size = new Size(56, 17);
            labelTestList.TabIndex = 0;
            labelTestList.Text = "测试列表";
            // 
            // dtGridView1
            // 
            dtGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font("Microsoft YaHei UI", 9F);
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            dtGridView1.ColumnHeadersDefaultCellStyle = headerCellStyle;
            dtGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView1.Columns.AddRange(new DataGridViewColumn[] { msgid, CmdName, testMethod, testvalue, testOK, btnInput });
            dtGridView1.Dock = DockStyle.Fill;
            dtGridView1.Location = new Point(0, 0);
            dtGridView1.Name = "dtGridView1";
            dtGridView1.ReadOnly = true;
            dtGridView1.RowHeadersWidth = 50;
            dtGridView1.Size = new Size(503, 425);
            dtGridView1.TabIndex = 10;
            dtGridView1.CellContentClick += dtGridView1_CellContentClick;
            // 
            // msgid
            // 
            msgid.FillWeight = 10F;
            msgid.HeaderText = "ID";
            msgid.Name = "msgid";
            msgid.ReadOnly = true;
            // 
            // CmdName
            // 
            CmdName.DataPropertyName = "CmdName";
            CmdName.FillWeight = 20F;
            CmdName.HeaderText = "测试项";
            CmdName.MinimumWidth = 80;
            CmdName.Name = "CmdName";
            CmdName.ReadOnly = true;
            // 
            // testMethod
            // 
            testMethod.HeaderText = "测试类型";
            testMethod.Name = "testMethod";
            testMethod.ReadOnly = true;
            testMethod.Visible = false;
            // 
            // testvalue
            // 
            testvalue.DataPropertyName = "CmdValue";
            testvalue.FillWeight = 40F;
            testvalue.HeaderText = "数据";
            testvalue.MinimumWidth = 100;
            testvalue.Name = "testvalue";
            testvalue.ReadOnly = true;
            // 
            // testOK
            // 
            testOK.DataPropertyName = "SendCmd";
            testOK.FillWeight = 15F;
            testOK.HeaderText = "结果";
            testOK.MinimumWidth = 40;
            testOK.Name = "testOK";
            testOK.ReadOnly = true;
            // 
            // btnInput
            // 
            btnInputCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            btnInputCellStyle.NullValue = "重测";
            btnInput.DefaultCellStyle = btnInputCellStyle;
            btnInput.FillWeight = 15F;
            btnInput.HeaderText = "重测";
            btnInput.MinimumWidth = 40;
            btnInput.Name = "btnInput";
            btnInput.ReadOnly = true;
            btnInput.Resizable = DataGridViewTriState.True;
            btnInput.Text = "重测";
            // 
            // panel3
            // 
            panel3.Controls.Add(splitContainer2);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(4, 4);
            panel3.Name = "panel3";
            panel3.Size = new Size(691, 473);
            panel3.TabIndex = 0;
            // 
            // splitContainer2
            // 
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.Location = new Point(0, 0);
            splitContainer2.Margin = new Padding(2);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = Orientation.Horizontal;
            splitContainer2.Panel1.Controls.Add(button2);
            splitContainer2.Panel1.Controls.Add(labelnetwork1);
            splitContainer2.Panel1.Controls.Add(labeldeviceNo1);
            splitContainer2.Panel2.BackColor = SystemColors.Window;
            splitContainer2.Panel2.Controls.Add(panel8);
            splitContainer2.Size = new Size(691, 473);
            splitContainer2.SplitterDistance = 46;
            splitContainer2.SplitterWidth = 2;
            splitContainer2.TabIndex = 0;
            // 
            // button2
            // 
            button2.Location = new Point(571, 4);
            button2.Margin = new Padding(2);
            button2.Name = "button2";
            button2.Size = new Size(117, 38);
            button2.TabIndex = 7;
            button2.Text = "刷新实时画面";
            button2.UseVisualStyleBackColor = true;
            button2.Click += btnrefresh1_Click;
            // 
            // labelnetwork1
            // 
            labelnetwork1.AutoSize = true;
            labelnetwork1.Location = new Point(2, 15);
            labelnetwork1.Margin = new Padding(2, 0, 2, 0);
            labelnetwork1.Name = "labelnetwork1";
            labelnetwork1.Size = new Size(68, 17);
            labelnetwork1.TabIndex = 1;
            labelnetwork1.Text = "无线网卡名";
            // 
            // labeldeviceNo1
            // 
            labeldeviceNo1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            labeldeviceNo1.AutoSize = true;
            labeldeviceNo1.Location = new Point(314, 15);
            labeldeviceNo1.Margin = new Padding(2, 0, 2, 0);
            labeldeviceNo1.Name = "labeldeviceNo1";
            labeldeviceNo1.Size = new Size(43, 17);
            labeldeviceNo1.TabIndex = 0;
            labeldeviceNo1.Text = "  机器:";
            // 
            // panel8
            // 
            panel8.Controls.Add(videoView2);
            panel8.Controls.Add(progressBarvideo);
            panel8.Controls.Add(videoView1);
            panel8.Dock = DockStyle.Fill;
            panel8.Location = new Point(0, 0);
            panel8.Name = "panel8";
            panel8.Size = new Size(691, 425);
            panel8.TabIndex = 15;
            // 
            // videoView2
            // 
            videoView2.BackColor = Color.Black;
            videoView2.Dock = DockStyle.Fill;
            videoView2.Location = new Point(0, 0);
            videoView2.MediaPlayer = null;
            videoView2.Name = "videoView2";
            videoView2.Size = new Size(691, 413);
            videoView2.TabIndex = 18;
            videoView2.Text = "videoView3";
            videoView2.Visible = false;
            // 
            // progressBarvideo
            // 
            progressBarvideo.Dock = DockStyle.Bottom;
            progressBarvideo.Location = new Point(0, 413);
            progressBarvideo.Maximum = 0;
            progressBarvideo.Name = "progressBarvideo";
            progressBarvideo.Size = new Size(691, 12);
            progressBarvideo.Step = 1;
            progressBarvideo.TabIndex = 17;
            // 
            // videoView1
            // 
            videoView1.BackColor = Color.Black;
            videoView1.Dock = DockStyle.Fill;
            videoView1.Location = new Point(0, 0);
            videoView1.MediaPlayer = null;
            videoView1.Name = "videoView1";
            videoView1.Size = new Size(691, 425);
            videoView1.TabIndex = 14;
            videoView1.Text = "videoView3";
            // 
            // panel4
            // 
            panel4.Controls.Add(flowLayoutPanel1);
            panel4.Controls.Add(panel9);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(4, 484);
            panel4.Name = "panel4";
            panel4.Size = new Size(691, 346);
            panel4.TabIndex = 6;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoScroll = true;
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.BorderStyle = BorderStyle.FixedSingle;
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.Location = new Point(0, 47);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(691, 299);
            flowLayoutPanel1.TabIndex = 3;
            // 
            // panel9
            // 
            panel9.Controls.Add(btnformat);
            panel9.Controls.Add(btnSD);
            panel9.Dock = DockStyle.Top;
            panel9.Location = new Point(0, 0);
            panel9.Name = "panel9";
            panel9.Size = new Size(691, 47);
            panel9.TabIndex = 2;
            // 
            // btnformat
            // 
            btnformat.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnformat.Location = new Point(432, 3);
            btnformat.Name = "btnformat";
            btnformat.Size = new Size(122, 39);
            btnformat.TabIndex = 1;
            btnformat.Text = "格式化SD卡";
            btnformat.UseVisualStyleBackColor = true;
            btnformat.Click += btnformat_Click;
            // 
            // btnSD
            // 
            btnSD.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnSD.Location = new Point(269, 2);
            btnSD.Name = "btnSD";
            btnSD.Size = new Size(122, 39);
            btnSD.TabIndex = 0;
            btnSD.Text = "获取SD卡文件";
            btnSD.UseVisualStyleBackColor = true;
            btnSD.Click += btnSD_Click;
            // 
            // WifiTimer
            // 
            WifiTimer.Interval = 3000;
            WifiTimer.Tick += WifiTimer_Tick;
            // 
            // ProductYZSigleWifiAPTestForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1444, 941);
            Controls.Add(tlpAccount);
            KeyPreview = true;
            Name = "ProductYZSigleWifiAPTestForm";
            Text = "生产测试  示例科技有限公司研发 (技术支持电话：000-0000-0000)";
            WindowState = FormWindowState.Maximized;
            FormClosing += ProductYZSigleWifiAPTestForm_FormClosing;
            FormClosed += ProductYZSigleWifiAPTestForm_FormClosed;
            Shown += ProductYZSigleWifiAPTestForm_Shown;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            tlpBottom.ResumeLayout(false);
            tlpBottom.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            tlpAccount.ResumeLayout(false);
            panel2.ResumeLayout(false);
            scMain.Panel1.ResumeLayout(false);
            scMain.Panel2.ResumeLayout(false);
            ((ISupportInitialize)scMain).EndInit();
            scMain.ResumeLayout(false);
            pwinfo.ResumeLayout(false);
            pwinfo.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            panel6.ResumeLayout(false);
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer3).EndInit();
            splitContainer3.ResumeLayout(false);
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            ((ISupportInitialize)dtGridView1).EndInit();
            panel3.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel1.PerformLayout();
            splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            panel8.ResumeLayout(false);
            ((ISupportInitialize)videoView2).EndInit();
            ((ISupportInitialize)videoView1).EndInit();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            panel9.ResumeLayout(false);
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// Mstar芯片单AP模式产测窗体：测试流程同亿智单AP窗体，结果按 Sigmstar 方案上传
    /// </summary>
    public class ProductMstarSigleWifiAPTestForm : ProductYZSigleWifiAPTestForm
    {
        /// <summary>
        /// The base constructor runs first, so the title and productModel it sets are replaced
        /// here.
        /// </summary>
        public ProductMstarSigleWifiAPTestForm(ServiceProvider serviceProvider) : base(serviceProvider)
        {
            this.Text = "示例科技产品测试系统__Mstar芯片Wi-Fi模式 V" + Public.Version;
            productModel = "Sigmstar";
        }

        // 与亿智窗体共用一个单例，同一时间只开一个单AP测试窗体
        public static new ProductYZSigleWifiAPTestForm CreateSingleInstrance(ServiceProvider serviceProvider)
        {
            // frm is shared with the base class, so an open base-class form is returned as is and
            // no instance of this subclass is created until that form has been disposed.
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductMstarSigleWifiAPTestForm(serviceProvider);
                int screenWidth = Screen.PrimaryScreen.Bounds.Width;
                int screenHeight = Screen.PrimaryScreen.Bounds.Height;

                frm.Width = screenWidth - 100;
                frm.Height = screenHeight - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
            }

            return frm;
        }
    }
}
