/*
 * Runs a production test station that finds camera devices by Wi-Fi SSID prefix, joins them one at
 * a time, runs a fixed list of HTTP CGI checks and operator-confirmed video checks, and queues
 * each pass/fail result for upload. It needs two wireless adapters. The first scans:
 * WifiTimer_Tick runs ScanWifiList to fill DevWifiList, and refreshTree shows that list. The
 * second joins devices from the self-rescheduling CheckDoConnetWifiAndTest loop, whose successful
 * join starts DoTestGrid1 (live preview, then StartAutoTest1). Manual items then chain through
 * showautotestResult, dtGridView1_CellContentClick and doManualtest1 until sumtestResult submits
 * through SubmittoService, and AdvanceToNextDevice frees the station for the next SSID.
 */
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using VELSANIA.DashCam.Comm;
using DeviceModel = AutoTest.dev_RunningLog.DeviceModel;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using System.ComponentModel;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using WifiScan;

namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// Form kept to a single live instance through the static frm field. CreateSingleInstrance
    /// hands that instance out, and ProductGKSigleWifiAPTestForm_FormClosed clears it so a later
    /// call builds a fresh form.
    /// </summary>
    public class ProductGKSigleWifiAPTestForm : Form
    {
        /// <summary>
        /// Services are resolved once in the constructor, and GetService yields null for anything
        /// not registered. UploadStatusTimer_Tick checks _uploadQueue for null. SubmittoService
        /// calls it inside a try block, so a missing queue there ends as a failed save rather than
        /// a crash.
        /// </summary>
        private readonly Microsoft.Extensions.DependencyInjection.ServiceProvider _serviceProvider;
        private readonly IUserInfoService _userInfoService;
        private readonly IAccountService _accountService;
        private readonly ITestResultUploadQueue _uploadQueue;

        // 上传状态监控定时器
        private System.Windows.Forms.Timer uploadStatusTimer;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Set true in FormClosing and false again in button1_Click. While it is true, refreshTree
        /// empties the tree instead of redrawing the scanned list.
        /// </summary>
        private bool stopScam;
        /// <summary>
        /// Guards the connect loop so CheckDoConnetWifiAndTest is started at most once per form.
        /// The flag is set before the first await, so a second click on the start button while the
        /// first call is still running does not start a second loop.
        /// </summary>
        private bool connectLoopStarted;
        /// <summary>
        /// Grid row index of the item most recently run from the grid. doManualtest1 only
        /// relaunches an unfinished manual row whose index is greater than this, so each manual
        /// item is tried once per pass. DoTestGrid1 resets it to 0 for every new device.
        /// </summary>
        private int CurrentTestOrderSort1;
        private LibVLC libVLC;
        /// <summary>
        /// Holds the background InitializePlayers task started in the Shown handler. FormClosing
        /// awaits it before disposing mp and libVLC, so disposal waits until the player has been
        /// created. It starts as a completed task, so closing before Shown does not block.
        /// </summary>
        private Task playersReady = Task.CompletedTask;
        /// <summary>
        /// upload holds the outcome of the last SubmittoService call. lastIsPass and lastTestResult
        /// keep the last finished result so buttonNext_Click can resubmit it. isUploading is true
        /// while a submission is in progress and makes buttonNext_Click refuse to move on.
        /// </summary>
        private bool upload;
        private bool lastIsPass;
        private bool isUploading;
        private MediaPlayer mp;
        private Label countdownLabel;
        private System.Windows.Forms.Timer countdownTimer;
        private ProductFrmManualTest productFrmManualTest1;
        /// <summary>
        /// Tracks the device being tested. state is 0 when idle (set in Shown, button1_Click and
        /// AdvanceToNextDevice) and 1 after a successful join. The connect loop only joins when
        /// state is 0 or 3, and wifiname holds the joined SSID so it is not joined again.
        /// </summary>
        private DeviceModel deviceModel1;
        /// <summary>
        /// True from the start of DoTestGrid1 until AdvanceToNextDevice or button1_Click clears it.
        /// A DoTestGrid1 call that finds it already true returns at once.
        /// </summary>
        private bool dotesting1;
        /// <summary>
        /// Points at Testlists once initDataGrid has run; every test path reads its items through
        /// this field. It is null before the first initDataGrid call, which the Shown handler makes
        /// first.
        /// </summary>
        private Dictionary<string, string> Testlists1;
        /// <summary>
        /// Per-request HTTP timeout for ordinary device commands. The same 3000 ms value is reused
        /// as the upload-status polling interval and as the duration of some auto-closing message
        /// boxes. Commands matched by NoRetryCmds get SlowCmdTimeoutMs instead.
        /// </summary>
        private const int DeviceCmdTimeoutMs = 3000;
        private const int SlowCmdTimeoutMs = 30000;
        private const int DeviceCmdRetry = 2;

        private IContainer components;
        private DataGridViewTextBoxColumn TestMode;
        private DataGridViewTextBoxColumn GridView2testvalue;
        private Panel panel1;
        private Label lblFetchType;
        private Label lblDeviceNo;
        private Label lblDeviceIP;
        private Label lblProductId;
        private Label lblDeviceMode;
        private Label lblOrderNo;
        private Label lblOrderId;
        private Label lblSolutionId;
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
        private Panel panel9;
        private Button btnSD;
        private FlowLayoutPanel flowLayoutPanel1;
        private ProgressBar progressBarvideo;
        private Button buttonNext;
        private Label labelresult;
        private TextBox textBoxpaswd;
        private Label label1;
        private Button button2;
        private TextBox textBoxDB;
        private Label label4;

        /// <summary>
        /// Win32 entry points declared for direct calls into kernel32 and the WLAN API. Handles are
        /// passed as nint, and SetLastError lets Marshal.GetLastWin32Error read the failure code
        /// after a call.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetDllDirectory", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        [DllImport("wlanapi.dll", EntryPoint = "WlanCloseHandle", SetLastError = true)]
        private static extern int WlanCloseHandle(nint hClientHandle, nint pReserved);

        [DllImport("wlanapi.dll", EntryPoint = "WlanDisconnect", SetLastError = true)]
        private static extern int WlanDisconnect(nint hClientHandle, [MarshalAs(UnmanagedType.LPStruct)] Guid pInterfaceGuid, nint pReserved);

        /// <summary>
        /// SSID prefix typed in textBoxwifi. An empty prefix makes WifiTimer_Tick skip scanning and
        /// makes button1_Click skip all station setup.
        /// </summary>
        private string wifipre = "";
        /// <summary>
        /// Signal threshold in dBm, compared by absolute value in ScanWifiList. It keeps this
        /// default until textBoxDB parses; the designer fills textBoxDB with -55, so a clean start
        /// uses -55.
        /// </summary>
        private float wifidb = -50f;
        private string fwversion = "";
        private string lastTestResult = "";
        private int remainingSeconds = 5;
        /// <summary>
        /// Candidate devices keyed by SSID. ScanWifiList writes it from a pool thread, refreshTree
        /// copies it on the UI thread, and the connect loop and AdvanceToNextDevice remove entries.
        /// All of these go through lockerCheck.
        /// </summary>
        private Dictionary<string, DevWifi> DevWifiList = new Dictionary<string, DevWifi>();
        /// <summary>
        /// SSIDs of devices already finished. ScanWifiList will not add them to DevWifiList again.
        /// AdvanceToNextDevice keeps at most 300 entries, and button1_Click clears the list for a
        /// new run.
        /// </summary>
        private IList<string> testedList = new BindingList<string>();
        /// <summary>
        /// Host of the device currently joined; all CGI, RTSP and playback URLs are built from it.
        /// After each successful join the connect loop replaces it with the join adapter's gateway,
        /// or with the default host when no gateway is found.
        /// </summary>
        private string cameraIp = Public.DeviceHost("192.168.0.1");
        /// <summary>
        /// After LoadConfiguredNetworkInterfaces, index 0 is the scanning adapter and index 1 is
        /// the adapter used to join devices. Most code guards index 1 with a Count &gt; 1 check.
        /// </summary>
        private IList<WifiConnector.WirelessNetworkInterface> LocalnetworkInterfacelist = new List<WifiConnector.WirelessNetworkInterface>();
        /// <summary>
        /// Address and SSID of the device under test, both empty when no test is running.
        /// button2_Click treats a non-empty testip1 as an active test. testSSID1 becomes the
        /// ProductId of the uploaded result and the entry added to testedList.
        /// </summary>
        private string testip1 = "";
        private string testSSID1 = "";
        /// <summary>
        /// Each value is "name;method;CGI path", and the key is the msgid that matches a grid row.
        /// Method 1 items run unattended in StartAutoTest1; method 2 items run through the
        /// grid-click chain with operator confirmation. getdatetime() in item 2 is replaced with
        /// the current time formatted yyyyMMddHHmmss. Item 21 has no path because it only checks
        /// the live preview.
        /// </summary>
        private Dictionary<string, string> Testlists = new Dictionary<string, string>()
        {
            { "1", "软件版本号;1;/cgi-bin/hisnet/getdeviceattr.cgi?" },
            { "2", "同步机器时间;1;/cgi-bin/hisnet/setsystime.cgi?&-time=getdatetime()" },
            { "3", "检查TF卡状态;1;/cgi-bin/hisnet/getsdstatus.cgi?" },
            { "4", "格式化卡;1;/cgi-bin/hisnet/sdcommand.cgi?&-format" },
            { "21", "检查视频流;2;" },
            { "22", "开始录像;2;/cgi-bin/hisnet/workmodecmd.cgi?-cmd=start" },
            { "23", "回放视频;2;/cgi-bin/hisnet/getdirfilelist.cgi?&-dir=norm&-start=0&-end=22" }
        };

        /// <summary>
        /// lockerCheck is static, so all instances share one lock around DevWifiList. It is the
        /// lock refreshTree, ScanWifiList, the connect loop and AdvanceToNextDevice use.
        /// </summary>
        private static ProductGKSigleWifiAPTestForm frm = null;
        private static readonly object lockerCheck = new object();
        // 这些指令执行较慢且不能重复投递
        private static readonly string[] NoRetryCmds = new string[] { "sdcommand.cgi?&-format" };

        /// <summary>
        /// Resolves the services from the container, sets the window title and local IP label, and
        /// starts polling the upload queue every DeviceCmdTimeoutMs. The FormClosed lambda stops
        /// that timer; device scanning does not start here but in the Shown handler and
        /// button1_Click.
        /// </summary>
        public ProductGKSigleWifiAPTestForm(Microsoft.Extensions.DependencyInjection.ServiceProvider serviceProvider)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _accountService = _serviceProvider.GetService<IAccountService>();
            _uploadQueue = _serviceProvider.GetService<ITestResultUploadQueue>();
            _configuration = _serviceProvider.GetService<IConfiguration>();
            this.Text = "示例产品测试系统__" + "国科" + "芯片" + "Wi-Fi模式" + " V" + Public.Version;
            txtIP.Text = "本机IP：" + GlobalVars.localIP;
            
            // 初始化上传状态监控定时器
            uploadStatusTimer = new System.Windows.Forms.Timer();
            // The 3000 ms timeout constant doubles as the refresh period of the upload status
            // label.
            uploadStatusTimer.Interval = DeviceCmdTimeoutMs;
            uploadStatusTimer.Tick += UploadStatusTimer_Tick;
            uploadStatusTimer.Start();
            
            // 窗体关闭时停止定时器，避免计时器残留导致关闭卡死
            this.FormClosed += (s, e) =>
            {
                try
                {
                    uploadStatusTimer?.Stop();
                    uploadStatusTimer?.Dispose();
                }
                catch { }
            };
        }

        /// <summary>
        /// 上传状态监控定时器事件
        /// </summary>
        private void UploadStatusTimer_Tick(object sender, EventArgs e)
        {
            // A WinForms timer ticks on the UI thread, so lbInfo is written directly. A non-zero
            // pending count wins over the last-success time, and the last error is appended when
            // there is one. Exceptions are swallowed so a failing queue read cannot raise an
            // unhandled error from the timer.
            try
            {
                if (_uploadQueue == null) return;

                int pendingCount = _uploadQueue.GetPendingCount();
                if (pendingCount > 0)
                {
                    string lastError = _uploadQueue.LastError;
                    lbInfo.Text = string.IsNullOrEmpty(lastError)
                        ? $"待上传:{pendingCount}"
                        : $"待上传:{pendingCount} 原因:{lastError}";
                    return;
                }

                var lastSuccessTime = _uploadQueue.LastSuccessTime;
                lbInfo.Text = lastSuccessTime.HasValue
                    ? "上传正常 " + lastSuccessTime.Value.ToString("HH:mm:ss")
                    : "上传正常";
            }
            catch { }
        }


        /// <summary>
        /// Returns the one live form, building a new one when none exists or the old one is
        /// disposed. A new form is sized to the primary screen minus 100 by 200 pixels, so a
        /// 1920×1080 screen gives 1820×880. The designer sets WindowState to Maximized, so this
        /// size is the restore size.
        /// </summary>
        public static ProductGKSigleWifiAPTestForm CreateSingleInstrance(Microsoft.Extensions.DependencyInjection.ServiceProvider serviceProvider)
        {
            if (ProductGKSigleWifiAPTestForm.frm == null || ProductGKSigleWifiAPTestForm.frm.IsDisposed)
            {
                ProductGKSigleWifiAPTestForm.frm = new ProductGKSigleWifiAPTestForm(serviceProvider);

                // 获取主屏幕的分辨率
                int screenWidth = Screen.PrimaryScreen.Bounds.Width;
                int screenHeight = Screen.PrimaryScreen.Bounds.Height;

                // 设置窗口的大小
                frm.Width = screenWidth - 100;
                frm.Height = screenHeight - 200;

                // 将窗口位置设置为屏幕中央
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            return ProductGKSigleWifiAPTestForm.frm;
        }

        /// <summary>
        /// Stops the scan timer first so no new scan or tree refresh is queued. Then it disposes
        /// the player on a pool thread and sets stopScam so a pending refreshTree empties the tree.
        /// </summary>
        private void ProductGKSigleWifiAPTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (WifiTimer != null)
            {
                WifiTimer.Stop();
                WifiTimer = null;
            }
            // Disposal runs off the UI thread because Stop can block. It awaits playersReady first
            // so a player still being created in the background is disposed after it exists, not
            // before.
            _ = Task.Run(async () =>
            {
                // 播放器可能还在后台初始化：等它完成再释放
                await playersReady;
                if (mp != null)
                {
                    if (mp.IsPlaying)
                    {
                        mp.Stop();
                    }
                    mp.Dispose();
                    mp = null;
                }
                if (libVLC != null)
                {
                    libVLC.Dispose();
                    libVLC = null;
                }
            });
            stopScam = true;
        }
        //stop decode
        private void stopRTSPVide1()
        {
            // Stops playback on a pool thread without disposing the media or detaching the view,
            // so the same player can be started again.
            _ = Task.Run(async () =>
            {
                if (mp != null)
                {
                    if (mp.IsPlaying)
                    {
                        mp.Stop();
                    }
                }
            });
        }

        /// <summary>
        /// Advances the manual test chain. It scans the rows in grid order and runs the first
        /// manual (method 2) or method 0 row that is not yet passed and lies after
        /// CurrentTestOrderSort1, or whose result cell is empty. When no such row is left, it runs
        /// sumtestResult to total the device. Every row starts as 未开始, so each manual row counts as
        /// unfinished until it has been run. Example: after item 21 at row index 4 passes,
        /// CurrentTestOrderSort1 is 4, so the next call skips row 4 and runs item 22 at row 5.
        /// </summary>
        private void doManualtest1()
        {
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                string testMethod = row.Cells["testMethod"].Value.ToString();
                if (testMethod == "2" || testMethod == "0")
                {
                    var cellvalue = row.Cells["testOK"].FormattedValue;
                    if (cellvalue != null && !string.IsNullOrEmpty(cellvalue.ToString()))
                    {
                        if (cellvalue.ToString() != "通过")
                        {
                            if (CurrentTestOrderSort1 < row.Index)
                            {
                                row.Selected = true;
                                dtGridView1.CurrentCell = row.Cells[1];
                                // The click handler reads dtGridView1.CurrentRow rather than the
                                // event's row, which is why CurrentCell is moved to this row
                                // first. SelectedCells[1] requires at least two cells to be
                                // selected.
                                dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(btnInput.Index, dtGridView1.SelectedCells[1].RowIndex));
                                return;
                            }
                        }
                    }
                    else
                    {
                        row.Selected = true;
                        dtGridView1.CurrentCell = row.Cells[1];
                        dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(btnInput.Index, dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            sumtestResult();
        }

        /// <summary>
        /// Writes one item's value and verdict into the grid row whose msgid matches. A null info
        /// returns without touching the row, so an item whose parsed value is missing stays 未开始.
        /// Calls from worker threads re-post themselves to the UI thread, and are dropped if the
        /// form has no handle yet.
        /// </summary>
        private void showautotestResult(string deviceIP, string msgid, string info, string testok = "")
        {
            if (info == null) return;

            // 入口：确保在 UI 线程调用
            if (this.InvokeRequired)
            {
                try
                {
                    if (this.IsHandleCreated && !this.IsDisposed)
                        this.BeginInvoke((MethodInvoker)(() => showautotestResult(deviceIP, msgid, info, testok)));
                    // 若未 Handle，则丢弃（窗体未准备好）
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error("测试结果封送UI线程异常: " + ex.Message);
                }
                return;
            }

            // Green bold marks a pass and red bold marks a failure. Both styles are built fresh on
            // each call from the grid's current font.
            DataGridViewCellStyle style = new DataGridViewCellStyle
            {
                ForeColor = System.Drawing.Color.Green,
                Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold)
            };
            DataGridViewCellStyle stylerror = new DataGridViewCellStyle
            {
                ForeColor = System.Drawing.Color.Red,
                Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold)
            };

            // 遍历 dtGridView1 找到 msgid 的行并更新单元格
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                string currid = row.Cells["msgid"].Value?.ToString();
                if (currid != msgid) continue;

                string value = info;
                row.Cells["testvalue"].Value = value;

                // An empty testok means pass. 失败 also turns the cell red. Any other text, such as
                // 正在测试, is written without a style change, which is how in-progress states are
                // shown.
                if (testok != "")
                {
                    row.Cells["testOK"].Value = testok;
                    if (testok == "失败") row.Cells["testOK"].Style = stylerror;
                }
                else
                {
                    row.Cells["testOK"].Value = "通过";
                    row.Cells["testOK"].Style = style;
                }

                // An empty value always ends as a failure, overriding whatever testok asked for;
                // this is how a command that returned nothing is marked.
                if (value == "")
                {
                    row.Cells["testOK"].Value = "失败";
                    row.Cells["testOK"].Style = stylerror;
                }
                else if (msgid == "21" && this.IsHandleCreated)
                {
                    // 特殊业务：21 开始播放 IPC预览
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        this.button2.Enabled = true;
                        // The preview refresh button is only clicked when the player is not
                        // already showing a video track, so an active stream is not restarted.
                        bool hasVideo = mp.IsPlaying && mp.Media?.Tracks?.Any(t => t.TrackType == TrackType.Video) == true;
                        if (!hasVideo)
                        {
                            this.button2.PerformClick();
                        }

                        // 将焦点定位在对应的状态列（测试值）
                        row.Selected = true;
                        this.dtGridView1.CurrentCell = row.Cells["testvalue"];
                        this.CurrentTestOrderSort1 = this.dtGridView1.CurrentRow.Index;

                        // 人工确认弹窗
                        this.productFrmManualTest1 = new ProductFrmManualTest("请检查预览画面是否显示正常？", "", null);
                        this.productFrmManualTest1.setlabdescfont();
                        var gridScreenPos = this.dtGridView1.PointToScreen(System.Drawing.Point.Empty);
                        var gridClientInForm = this.PointToClient(gridScreenPos);
                        // Converts the grid's top-left corner from screen to form client
                        // coordinates, then places the confirmation popup at that X and below it
                        // by the popup height plus 80 pixels.
                        this.productFrmManualTest1.Location = new System.Drawing.Point(gridClientInForm.X, gridClientInForm.Y + this.productFrmManualTest1.Size.Height + 80);

                        // OK marks the row passed and No marks it failed, and both continue the
                        // chain through doManualtest1. Any other dialog result leaves the row and
                        // the chain where they are.
                        this.productFrmManualTest1.SetCallback(result =>
                        {
                            if (productFrmManualTest1.FormResult == DialogResult.OK)
                            {
                                row.Cells["testOK"].Value = "通过";
                                row.Cells["testOK"].Style = style;
                                row.Cells["testvalue"].Value = "成功";
                                doManualtest1();
                                return;
                            }
                            if (productFrmManualTest1.FormResult == DialogResult.No)
                            {
                                row.Cells["testOK"].Value = "失败";
                                row.Cells["testOK"].Style = stylerror;
                                row.Cells["testvalue"].Value = "失败";
                                doManualtest1();
                            }
                        });
                        this.productFrmManualTest1.Show(this);
                    }));
                }

                // Without a handle BeginInvoke would throw, so the version comparison and focus
                // move below are skipped.
                if (!this.IsHandleCreated) break;

                // Queued after the pass/fail writes above, so for item 1 the version comparison
                // has the final say on the row's verdict.
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    // 固件版本与输入的版本号比对
                    if (msgid == "1")
                    {
                        fwversion = value;
                        // The first device reported sets the reference version when the box is
                        // empty; every later device must match that text exactly to pass.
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

                    // 确保焦点停在该行的测试值单元格
                    if (row.DataGridView != null && row.DataGridView.Columns.Contains("testvalue"))
                    {
                        row.DataGridView.CurrentCell = row.Cells["testvalue"];
                        row.Selected = true;
                    }
                }));
                // Only the first row with the given msgid is updated, so duplicate keys in the
                // grid would never see their later rows change.
                return;
            }
        }

        /// <summary>
        /// Rebuilds the grid from Testlists on the UI thread. The rows are filled in the
        /// dictionary's enumeration order, which is the order both test passes follow. Nothing
        /// happens if the form has no handle yet, though Testlists1 is still set.
        /// </summary>
        private void initDataGrid()
        {
            Testlists1 = Testlists;
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                 {
                     dtGridView1.Rows.Clear();
                     foreach (var v in Testlists1)
                     {
                         // Columns are msgid, name, method, an empty value and 未开始. The non-empty
                         // result text is what makes doManualtest1 treat every manual row as not
                         // yet passed.
                         this.dtGridView1.Rows.Add(v.Key, v.Value.Split(";")[0], v.Value.Split(";")[1], "", "未开始");
                     }
                     dtGridView1.AllowUserToAddRows = false;
                 }));
            }
        }
        /// <summary>
        /// Sends one GET and returns the body, or an empty string after the last failed attempt; it
        /// never returns null. An empty body counts as a failure the same as an exception. Ordinary
        /// commands get up to three attempts 300 ms apart. A URL matching NoRetryCmds gets a single
        /// attempt with the 30 s timeout, because resending a format that already ran would format
        /// the card again.
        /// </summary>
        private string HttpGetDeviceCmd(string url)
        {
            const int RetryCount = 2;                                      // 瞬时网络抖动重试次数（总计最多 1+RetryCount 次请求）
            int allowedRetries = RetryCount;
            bool isSlowCmd = false;
            foreach (string slowCmd in NoRetryCmds)
            {
                if (url.IndexOf(slowCmd, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    allowedRetries = 0;                                    // 不重试，避免指令实际已执行后重复投递
                    isSlowCmd = true;
                    break;
                }
            }
            // Example with allowedRetries 2: attempts 1 and 2 fail and sleep, and attempt 3 fails
            // and, because 3 > 2, returns an empty string. With allowedRetries 0, the first
            // failure already satisfies 1 > 0 and returns.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.ProtocolVersion = HttpVersion.Version10;        // 使用HTTP/1.0协议
                    request.Timeout = isSlowCmd
                        ? SlowCmdTimeoutMs
                        : DeviceCmdTimeoutMs;
                    // The read/write timeout matches the connect timeout, so a device that accepts
                    // the request but stalls while sending the body fails within the same limit.
                    request.ReadWriteTimeout = request.Timeout;
                    request.KeepAlive = false;                              // 不复用连接
                    request.Proxy = null;                                   // 不使用代理

                    using (var response = (HttpWebResponse)request.GetResponse())
                    using (var responseStream = response.GetResponseStream())
                    using (var reader = new StreamReader(responseStream))
                    {
                        string body = reader.ReadToEnd();
                        if (!string.IsNullOrEmpty(body))
                        {
                            return body;
                        }
                        Serilog.Log.Error($"设备指令空响应(第{attempt}/{allowedRetries + 1}次)：{url}");
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"设备指令通讯异常(第{attempt}/{allowedRetries + 1}次)：{url} {ex.Message}");
                }

                if (attempt > allowedRetries)
                {
                    return "";
                }
                System.Threading.Thread.Sleep(300);                     // 短暂间隔后重试
            }
        }
        /// <summary>
        /// Joins host and path and returns the body or an empty string. Because it never returns
        /// null, callers call Replace and ParseCMDInfo on the result without a null check. The body
        /// is logged at error level on every success.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdKey)
        {
            try
            {
                string url = httpip + httpcmd;

                string content = HttpGetDeviceCmd(url);
                if (string.IsNullOrEmpty(content))
                {
                    return "";
                }

                Serilog.Log.Error("content=" + content);
                return content;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Parses device replies made of lines like var key="value"; into a dictionary. Each line
        /// is split on "var " and "=" with empty pieces dropped. Exactly two pieces become key and
        /// value, with spaces, quotes and semicolons trimmed from the value. Example: var
        /// sdstatus="1"; gives sdstatus → 1. A value containing '=' gives three pieces and is
        /// skipped, and a later duplicate key overwrites an earlier one. Empty input gives an empty
        /// dictionary, so GetValueOrDefault returns null.
        /// </summary>
        public static Dictionary<string, string> ParseCMDInfo(string input)
        {
            var varDict = new Dictionary<string, string>();

            var lines = input.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in lines)
            {
                var parts = line.Split(new[] { "var ", "=" }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                {
                    string key = parts[0].Trim();
                    string value = parts[1].Trim(new[] { ' ', '"', ';' });
                    varDict[key] = value;
                }
            }

            return varDict;
        }
        /// <summary>
        /// Runs on a pool thread. It registers this PC with the device, runs every method 1 item in
        /// Testlists1 order, then starts the manual chain. Results go through showautotestResult,
        /// which re-posts them to the UI thread. Exceptions inside one item are swallowed, so a
        /// failing item leaves its row as last written and the loop moves on.
        /// </summary>
        private async Task StartAutoTest1(string deviceIP)
        {
            string httpip = "http://" + deviceIP;
            //自动化测试指令
            AutoTestCMD(httpip, "/cgi-bin/hisnet/client.cgi?&-operation=register&-ip=" + GlobalVars.localIP, "info");
            foreach (KeyValuePair<string, string> kvp in Testlists1)
            {
                if (kvp.Value.Split(";")[1] == "1")
                {
                    string command = kvp.Value.Split(";")[2];
                    try
                    {
                        if (kvp.Key == "1")
                        {
                            string cmdvalue = AutoTestCMD(httpip, command, "info");      //获取设备固件版本
                            if (!string.IsNullOrEmpty(cmdvalue))
                            {
                                // The version is the softversion field of the reply. When the
                                // reply lacks it the value is null, and showautotestResult then
                                // leaves the row unchanged.
                                cmdvalue = ParseCMDInfo(cmdvalue).GetValueOrDefault("softversion");
                                fwversion = cmdvalue;
                                showautotestResult(deviceIP, kvp.Key, cmdvalue);

                            }
                            else
                            {
                                showautotestResult(deviceIP, kvp.Key, "失败", "失败");
                            }
                        }
                        else if (kvp.Key == "2")
                        {
                            // The placeholder becomes the local time as 14 digits in
                            // yyyyMMddHHmmss order. A reply of Success, with line breaks removed,
                            // is shown as 成功; any other reply is shown as is and counts as a pass
                            // unless it is empty.
                            command = command.Replace("getdatetime()", DateTime.Now.ToString("yyyyMMddHHmmss"));
                            string cmdvalue = AutoTestCMD(httpip, command, "info");   //同步时间
                            if (cmdvalue.Replace("\r\n", "") == "Success")
                            {
                                cmdvalue = "成功";
                            }
                            showautotestResult(deviceIP, kvp.Key, cmdvalue);
                        }
                        else if (kvp.Key == "3")
                        {
                            string cmdvalue = AutoTestCMD(httpip, command, "info");     //检查卡状态
                            // The card passes only when the reply's sdstatus is exactly "1"; an
                            // empty reply parses to null and fails.
                            string kk0 = ParseCMDInfo(cmdvalue).GetValueOrDefault("sdstatus");
                            if (kk0 != "1")
                            {
                                cmdvalue = "失败";
                                showautotestResult(deviceIP, kvp.Key, cmdvalue, cmdvalue);
                            }
                            else
                            {
                                cmdvalue = "成功";
                                showautotestResult(deviceIP, kvp.Key, cmdvalue);
                            }
                        }
                        else if (kvp.Key == "4")
                        {
                            // Shows the in-progress state, stops recording, waits 300 ms, then
                            // formats. Format is the slow, single-attempt command in NoRetryCmds.
                            // sdstatus "1" in the format reply means success.
                            showautotestResult(deviceIP, kvp.Key, "正在格式化", "正在测试");
                            AutoTestCMD(httpip, "/cgi-bin/hisnet/workmodecmd.cgi?-cmd=stop", "info");    //格式化前先停止录像
                            await Task.Delay(300);
                            string cmdvalue = AutoTestCMD(httpip, command, "info");  //格式化SD卡
                            string kk0 = ParseCMDInfo(cmdvalue).GetValueOrDefault("sdstatus");
                            if (kk0 == "1")
                            {
                                await Task.Delay(500);
                                cmdvalue = "成功";
                                // A successful format empties the card, so the playback file
                                // buttons from an earlier listing are cleared.
                                this.BeginInvoke((MethodInvoker)(() =>
                                {
                                    this.flowLayoutPanel1.Controls.Clear();
                                }));
                                showautotestResult(deviceIP, kvp.Key, cmdvalue);
                            }
                            else
                            {
                                await Task.Delay(500);
                                showautotestResult(deviceIP, kvp.Key, cmdvalue, "失败");
                            }

                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke((MethodInvoker)(() =>
                                {
                                    this.btnSD.Enabled = true;
                                }));
                            }
                        }
                        else
                        {
                            // Generic path for any other method 1 item: Success becomes 成功, and
                            // anything else is shown raw.
                            string cmdvalue = AutoTestCMD(httpip, command, "info");
                            if (cmdvalue.Replace("\r\n", "") == "Success")
                            {
                                cmdvalue = "成功";
                            }
                            showautotestResult(deviceIP, kvp.Key, cmdvalue);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    Log.Error($"[{deviceIP} 发送] {command}{Environment.NewLine}");
                }
                // The 350 ms pause follows every entry, manual ones included, which spaces out the
                // commands sent to the device.
                System.Threading.Thread.Sleep(350);
            }

            //发送人工指令
            Log.Error("发送人工指令");
            // Only the first method 2 item is looked at. If it is item 21, marking it 正在测试 makes
            // showautotestResult open the preview confirmation popup, and the rest of the manual
            // chain follows from that popup.
            foreach (KeyValuePair<string, string> kvp1 in Testlists1)
            {
                if (kvp1.Value.Split(";")[1] == "2")
                {
                    if (kvp1.Key == "21" && this.IsHandleCreated)
                    {
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            showautotestResult(deviceIP, kvp1.Key, "正在测试", "正在测试");
                        }));
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Fallback stop used when the form has no handle. It detaches the view on the UI thread if
        /// it can, and stops the player and disposes its media on a pool thread.
        /// </summary>
        private void StopPlayer1()
        {
            _ = Task.Run(async () =>
            {
                if (mp != null)
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            try
                            {
                                this.videoView1.MediaPlayer = null;
                                this.videoView1.BackColor = System.Drawing.Color.Black;
                            }
                            catch (Exception ex)
                            {
                                Log.Error("停止播放器时出错: " + ex.Message);
                            }
                        }));
                    }
                    mp.Stop();
                    if (mp.Media != null)
                    {
                        mp.Media.Dispose();
                        mp.Media = null;
                    }
                }
            });
        }
        /// <summary>
        /// Synchronous stop that must run on the UI thread because it touches videoView1. It stops
        /// the player, disposes and clears its media, and blanks the view. Errors are logged, not
        /// rethrown.
        /// </summary>
        private void StopStreamAndDisposeMedia()
        {
            try
            {
                if (mp != null)
                {
                    if (mp.IsPlaying) mp.Stop();
                    if (mp.Media != null)
                    {
                        mp.Media.Dispose();
                        mp.Media = null;
                    }
                }
                if (videoView1 != null && videoView1.IsHandleCreated)
                {
                    videoView1.MediaPlayer = null;
                    videoView1.BackColor = Color.Black;
                }
            }
            catch (Exception ex)
            {
                Log.Error("停止播放器时出错: " + ex.Message);
            }
        }

        // 断开无线网络前优先主动停流，避免底层socket被强行关闭
        private void StopStreamsBeforeNetworkChange(int settleMs = 250)
        {
            // Called from worker threads before the join adapter is disconnected. hadStream is
            // read before stopping, so the settle delay is only paid when a stream or media was
            // actually active. Invoke blocks the caller until the UI thread has stopped the
            // stream, so the sleep starts after the stop is done.
            try
            {
                bool hadStream = mp != null && (mp.IsPlaying || mp.Media != null);
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)StopStreamAndDisposeMedia);
                    }
                    else
                    {
                        StopStreamAndDisposeMedia();
                    }
                }
                else
                {
                    StopPlayer1();
                }
                // 给播放器工作线程收尾时间，再去拆掉网络
                if (hadStream && settleMs > 0)
                {
                    System.Threading.Thread.Sleep(settleMs);
                }
            }
            catch (Exception ex)
            {
                Log.Error("断开网络前停流异常: " + ex.Message);
            }
        }

        /// <summary>
        /// Creates the LibVLC instance and player once; later calls do nothing. Binding the player
        /// to videoView1 is posted to the UI thread because this normally runs from the background
        /// task in the Shown handler.
        /// </summary>
        private void InitializePlayers()
        {
            if (libVLC == null)
            {
                libVLC = new LibVLC();
                mp = new MediaPlayer(libVLC);
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        this.videoView1.MediaPlayer = mp;
                    }));
                }
            }
        }

        /// <summary>
        /// Plays a file from the device over HTTP for the playback check. Any current playback is
        /// stopped first, and the media is created on the calling thread. The view binding and Play
        /// are posted to the UI thread, so nothing plays if the form has no handle.
        /// </summary>
        private void PlayFile(MediaPlayer player, VideoView view, string fileurl)
        {
            if (player != null && player.IsPlaying)
            {
                player.Stop();
            }
            Log.Error("PlayFile:" + fileurl);
            Media media = new Media(libVLC, new Uri(fileurl));
            media.AddOption(":network-caching=3000");       // 增加缓存时间到3000ms
            media.AddOption(":vout=any");
            media.AddOption(":drop-late-frames");          // 丢弃延迟的帧
            media.AddOption(":skip-frames");               // 跳过帧-降低CPU占用
            media.AddOption(":file-caching=500");          // 文件缓存时间设为500ms
            media.AddOption(":avcodec-hw=any");            // 启用硬件加速解码
            media.AddOption(":demux=avformat");            // 使用avformat容器解封装（格式自适应）
            media.AddOption(":no-audio=0");              // 显式启用音频
            media.AddOption(":audio-volume=100");        // 确保音频音量正常 
            player.Volume = 100;

            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)(() =>
               {
                   view.MediaPlayer = player; // ✅ 一定要先绑定MediaPlayer
                   player.Mute = false;
                   player.Volume = 100;       // 声音最大
                   player.Play(media);
               }));
            }
        }

        private void PlayStream(MediaPlayer player, VideoView view, string deviceIP)
        {
            Log.Error("PlayStream:" + deviceIP);   //don't delay
            Uri uri = new(deviceIP);
            Media media = new(libVLC, uri);
            // These options favour low delay on the live RTSP preview: very short caching, RTSP
            // over TCP, dropped late frames and reconnect attempts. The media is created here but
            // only played once the UI thread runs the posted block.
            media.AddOption(":live-caching=150");       // 实时流缓存150ms
            media.AddOption(":network-caching=150");
            media.AddOption(":rtsp-frame-buffer-size=0");
            media.AddOption(":mms-timeout=200");
            media.AddOption(":http-reconnect");
            media.AddOption(":network-reconnect=1");
            media.AddOption(":network-reconnect-timeout=300");
            media.AddOption(":rtsp-timeout=30000");
            media.AddOption(":drop-late-frames");
            media.AddOption(":skip-frames");
            media.AddOption(":file-caching=0");
            media.AddOption(":rtsp-tcp");
            media.AddOption(":avcodec-hw=any");
            player.Volume = 100;                // 声音最大
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    view.MediaPlayer = player;
                    player.Volume = 100;                // 声音最大
                    player.Play(media);
                }));
            }
        }
        // 显示视频
        private async Task showRTSPvideo()
        {
            Log.Error("准备开始showRTSPvideo:" + cameraIp);
            // Any existing stream is stopped and its media disposed before a new one starts. The
            // UI-thread stop is used while the form is alive and StopPlayer1 only after the UI is
            // gone.
            if (mp != null && (mp.IsPlaying || mp.Media != null))
            {
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    if (this.InvokeRequired)
                        this.Invoke((MethodInvoker)StopStreamAndDisposeMedia);
                    else
                        StopStreamAndDisposeMedia();
                }
                else
                {
                    StopPlayer1();                   // UI 已销毁才走兜底
                }
                // Short pause so the old stream has finished stopping before the next one opens on
                // the same player.
                Thread.Sleep(150);
            }
            InitializePlayers();
            PlayStream(mp, videoView1, "rtsp://" + cameraIp + "/livestream/1");
        }
        /// <summary>
        /// Clears the shared device address list and the static instance so CreateSingleInstrance
        /// builds a new form next time.
        /// </summary>
        private void ProductGKSigleWifiAPTestForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            GlobalVars.deviceIPlist.Clear();
            ProductGKSigleWifiAPTestForm.frm.Dispose();
            ProductGKSigleWifiAPTestForm.frm = null;
        }

        /// <summary>
        /// Starts testing a freshly joined device: it waits 3 s, records the device, starts the
        /// preview, rebuilds the grid, waits 1 s and runs the automatic items. The dotesting1 check
        /// is made before the first delay, and the flag is set only after it.
        /// </summary>
        private async void DoTestGrid1(string ip, string ssids)
        {
            if (dotesting1) return;
            await Task.Delay(3000);        // 客户端刚加进AP，给设备侧一点转发规则同步/路由更新时间
            CurrentTestOrderSort1 = 0;
            dotesting1 = true;
            testip1 = ip;
            testSSID1 = ssids;
            // Preview first, then grid rebuild, then the automatic pass. The 1 s wait gives the
            // posted grid rebuild time to run before StartAutoTest1 writes into the rows.
            await Task.Run(() => showRTSPvideo()); //显示视频
            initDataGrid();
            await Task.Delay(1000);
            //自动化测试
            await Task.Run(() => StartAutoTest1(testip1));

        }
        /// <summary>
        /// Redraws the device tree from a copy of DevWifiList taken under lockerCheck, so drawing
        /// never holds the lock.
        /// </summary>
        private async void refreshTree()
        {
            if (stopScam)
            {
                tvTree.BeginUpdate();
                tvTree.Nodes.Clear();
                tvTree.EndUpdate();
                tvTree.Refresh();
                return;
            }
            // The list is copied under lockerCheck, which the scan and the connect loop hold while
            // they use it. The connect loop holds it across a whole join and calls Invoke on this
            // thread inside it, so a busy lock skips this refresh instead of waiting.
            Dictionary<string, DevWifi> wifilist;
            if (!Monitor.TryEnter(lockerCheck)) return;
            try { wifilist = new Dictionary<string, DevWifi>(DevWifiList); } finally { Monitor.Exit(lockerCheck); }
            tvTree.BeginUpdate(); // stop redrawing
            tvTree.Nodes.Clear(); // clear all nodes
            TreeNode homeNode = new TreeNode("机器Wifi");
            tvTree.Nodes.Add(homeNode);
            var wifikeys = wifilist.Keys;
            Log.Information("找到机器SSID 个数 " + wifikeys.Count);
            foreach (var ss in wifikeys)
            {
                DevWifi devwifi = wifilist[ss];
                var node = new TreeNode(ss + " 信号:" + devwifi.Signal);
                // The icon index follows signal strength: above -60 dBm uses image 1, above -70
                // uses 2, anything weaker uses 3. Example: -65 is not above -60 but is above -70,
                // so it gets image 2.
                int imageIndex = devwifi.Signal > -60 ? 1 : (devwifi.Signal > -70 ? 2 : 3);
                node.SelectedImageIndex = node.ImageIndex = imageIndex;
                homeNode.Nodes.Add(node);
            }
            tvTree.ExpandAll();
            tvTree.EndUpdate();  // restart redrawing
            tvTree.Refresh();
        }
        //扫描到符合条件的wifi添加到列表中
        private void ScanWifiList()
        {
            // Lists networks through the scanning adapter (index 0) only and adds matching SSIDs
            // to DevWifiList. It runs on a pool thread from WifiTimer_Tick, right after the
            // snapshot call refreshes the scan.
            Log.Information("ScanWifiList " + WifiDevice.List(LocalnetworkInterfacelist[0].Name).Count);
            foreach (WifiDevice device in WifiDevice.List(LocalnetworkInterfacelist[0].Name))
            {
                Log.Information("dev= " + device.Name + " ss=" + LocalnetworkInterfacelist[0].Name);
                // Networks are taken strongest first, since a signal of -40 sorts ahead of -60 and
                // a null entry counts as 0.
                var aaa = device.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray();

                foreach (WifiScan.Wifi wifi in aaa)
                {
                    if (wifi != null && wifi.SSID.Contains(wifipre))
                    {
                        // The list is read and changed under lockerCheck, the lock the connect
                        // loop holds while it enumerates DevWifiList.
                        lock (lockerCheck)
                        {
                        if (DevWifiList.ContainsKey(wifi.SSID))
                        {
                            // A known SSID whose signal is now weaker than the threshold is
                            // dropped; otherwise its signal is refreshed. Example with threshold
                            // -55: a reading of -60 gives 60 > 55 and removes the entry, while -50
                            // keeps it and stores -50.
                            if (Math.Abs(wifi.Signal) > Math.Abs(wifidb))
                            {
                                DevWifiList.Remove(wifi.SSID);
                                continue;
                            }
                            else
                                DevWifiList.GetValueOrDefault(wifi.SSID).Signal = wifi.Signal;                 //更新信号
                        }
                        else if (!testedList.Contains(wifi.SSID) && Math.Abs(wifi.Signal) <= Math.Abs(wifidb))
                        {
                            Log.Information("找到机器SSID " + wifi.SSID);
                            //发现新wifi热点 
                            DevWifi dev = new DevWifi();
                            dev.Signal = wifi.Signal;
                            dev.SSID = wifi.SSID;
                            dev.BSSID = wifi.BSSID;
                            dev.testcout = 1;
                            lock (lockerCheck)
                            {
                                // The outer lock is already held (the lock is re-entrant), so
                                // the SSID found missing above is still missing here.
                                // Dictionary.Add would throw on a duplicate SSID.
                                if (DevWifiList.GetValueOrDefault(wifi.SSID) == null)
                                    DevWifiList.Add(wifi.SSID, dev);
                            }
                        }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Startup sequence in order: grid and column setup, saved prefix and password from
        /// config.ini, the two-adapter check and configuration, a disconnect of the join adapter,
        /// the test quota check, parsing the prefix and threshold, background player creation, and
        /// finally an automatic start click when a prefix is present. Each failed check closes the
        /// form and returns.
        /// </summary>
        private async void ProductGKSigleWifiAPTestForm_Shown(object sender, EventArgs e)
        {
            labelresult.Text = "";//测试结果
            dtGridView1.AllowUserToAddRows = false;
            initDataGrid();
            string strValue, strValueCom;
            foreach (var dd in dtGridView1.Columns)
            {
                ((DataGridViewColumn)dd).SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
            strValue = GlobalVars.ReadIniValue(exePath, "UserSettings", "wifiname");
            strValueCom = GlobalVars.ReadIniValue(exePath, "UserSettings", "wifipassword");
            if (strValue != null && strValue != "")
            {
                textBoxwifi.Text = strValue;
            }
            if (strValueCom != null && strValueCom != "")
            {
                textBoxpaswd.Text = strValueCom;
            }
            deviceModel1 = new DeviceModel();
            deviceModel1.NO = 1;
            deviceModel1.state = 0;
            // The first adapter count comes straight from the system;
            // LoadConfiguredNetworkInterfaces then replaces the list with the two adapters chosen
            // in settings.
            LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames("");
            if (LocalnetworkInterfacelist.Count <= 1)
            {
                AutoClosingMessageBox.Show("至少要有2个无线网卡才能测试","提示",5000);
                this.Close();
                return;
            }
            var configuredInterfaces = LoadConfiguredNetworkInterfaces();
            if (configuredInterfaces == null)
            {
                AutoClosingMessageBox.Show("未完成无线网卡设置，无法继续测试", "提示", 5000);
                this.Close();
                return;
            }
            LocalnetworkInterfacelist = configuredInterfaces;
            if (LocalnetworkInterfacelist.Count >= 2)
            {
                // The join adapter is disconnected at startup so the connect loop begins from a
                // clean state.
                await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name));
                labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
            }
            btnSerach.Enabled = true;
            btnSerach.Text = "开始测试";
            btnSerach.ForeColor = Color.Green;
            btnSerach.Font = new System.Drawing.Font(btnSerach.Font, FontStyle.Bold);
            btnSerach.Enabled = true;

            // ========== 检查可用测试数量（使用充值记录 - 已使用数量） ==========
            try
            {
                // The remaining quota is the sum of quantity over recharge records with status 1,
                // minus the count already tested. Zero or less closes the form; under 10 only
                // warns. Example: records of 100 and 50 with status 1 plus 20 with another status
                // give 150; with 145 used, 5 remain and the warning shows. A failed lookup is only
                // logged and testing continues.
                if (GlobalVars.IsSelfCreate)
                {
                    var httpClientFactory = _serviceProvider.GetService<System.Net.Http.IHttpClientFactory>();
                    var records = await _accountService.GetRechargeRecordsAsync(httpClientFactory, GlobalVars.AccessToken);
                    long totalPurchased = (records ?? new List<RechargeRecordItem>()).Where(r => r.status == 1).Sum(r => r.quantity);
                    long used = await _accountService.GetTestedMachineCountAsync(httpClientFactory, GlobalVars.AccessToken);
                    long available = totalPurchased - used;
                    if (available <= 0)
                    {
                        AutoClosingMessageBox.Show("可用测试数量为0，无法继续测试，请联系管理员充值。", "提示", 5000);
                        this.Close();
                        return;
                    }
                    else if (available < 10)
                    {
                        AutoClosingMessageBox.Show($"可用测试数量剩余{available}个了，请及时充值。", "提示", 5000);
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("检查可用测试数量失败: " + ex.Message);
            }

            try
            {
                wifipre = textBoxwifi.Text;
                // A threshold that does not parse leaves wifidb at its previous value, and only a
                // message is shown.
                wifidb = float.Parse(textBoxDB.Text);

            }
            catch (Exception)
            {
                textBoxwifi.Focus();
                System.Windows.Forms.MessageBox.Show("请输入正确的wifi前缀");
            }
            try
            {
                WifiScan.WinAPI.SetProcessDPIAware();
            }
            catch (Exception e3)
            {
                Log.Error(e3.Message);
            }

            // The task is stored in playersReady before it is awaited, so FormClosing can wait on
            // the same creation if the form closes during startup. Creation errors are swallowed,
            // leaving mp null.
            await (playersReady = Task.Run(new Action(() =>
            {
                try
                {
                    InitializePlayers();
                }
                catch (Exception)
                { }
            })));

            // A saved prefix starts the station without operator input by clicking the start
            // button.
            if (textBoxwifi.Text != "")
            {
                btnSerach.PerformClick();
            }
        }

        // 读取 appsettings.json 中配置的两块无线网卡，找不到时让操作员重新选择
        private IList<WifiConnector.WirelessNetworkInterface> LoadConfiguredNetworkInterfaces()
        {
            // Returns the scanning adapter and the join adapter named by the WLANNet and
            // WLANDevice settings, in that order. Both names must match different adapters present
            // on this PC. Otherwise the adapter picker dialog is shown and the configuration is
            // reloaded on the next pass, for up to three passes. A cancelled dialog or three
            // failed passes return null, which makes the Shown handler close the form.
            string settingsPath = Path.Combine(Directory.GetCurrentDirectory(), "appsettings.json");
            for (int attempt = 1; attempt <= 3; attempt++)
            {
                (_configuration as IConfigurationRoot)?.Reload();
                string wlanNet = _configuration?["WLANNet"] ?? "";
                string wlanDevice = _configuration?["WLANDevice"] ?? "";
                var interfaces = WifiConnector.GetLocalNetworkInterfaceNames("");
                if (!string.IsNullOrWhiteSpace(wlanNet) && !string.IsNullOrWhiteSpace(wlanDevice))
                {
                    var netInterface = interfaces.FirstOrDefault(item => item.Name == wlanNet);
                    var deviceInterface = interfaces.FirstOrDefault(item => item.Name == wlanDevice);
                    // ReferenceEquals stops both settings from pointing at the same adapter, since
                    // one adapter cannot scan and stay joined to a device at once.
                    if (netInterface != null && deviceInterface != null && !ReferenceEquals(netInterface, deviceInterface))
                    {
                        return new List<WifiConnector.WirelessNetworkInterface> { netInterface, deviceInterface };
                    }
                    Serilog.Log.Error("配置的无线网卡在本机找不到 WLANNet=" + wlanNet + " WLANDevice=" + wlanDevice);
                    AutoClosingMessageBox.Show("appsettings.json 里配置的无线网卡在本机不存在，请重新选择", "提示", DeviceCmdTimeoutMs);
                }
                // The picker receives the adapter list and the settings path; a changed choice is
                // read back by the Reload at the top of the next pass.
                using (var adapterForm = new WifiAdapterForm(interfaces, settingsPath))
                {
                    if (adapterForm.ShowDialog(this) != DialogResult.OK)
                    {
                        Serilog.Log.Error("操作员取消了无线网卡设置");
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first IPv4 gateway of the named adapter that shares its subnet, by
        /// IsSameSubnet, with the adapter's first IPv4 address. If the adapter has no IPv4 address,
        /// any IPv4 gateway is accepted. It returns null when the adapter is down, absent or has no
        /// such gateway, and the caller then falls back to the default host.
        /// </summary>
        private string GetAdapterDefaultGateway(string adapterName)
        {
            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus == OperationalStatus.Up && string.Equals(nic.Name, adapterName, StringComparison.OrdinalIgnoreCase))
                    {
                        IPInterfaceProperties ipProps = nic.GetIPProperties();
                        string ifaceIp = ipProps.UnicastAddresses
                            .FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork)?.Address?.ToString();
                        foreach (var gw in ipProps.GatewayAddresses)
                        {
                            if (gw.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                if (string.IsNullOrEmpty(ifaceIp) || IsSameSubnet(gw.Address, IPAddress.Parse(ifaceIp)))
                                {
                                    return gw.Address.ToString();
                                }
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("GetAdapterDefaultGateway: " + ex.Message);
            }
            return null;
        }

        private static bool IsSameSubnet(IPAddress a, IPAddress b)
        {
            byte[] ba = a.GetAddressBytes();
            byte[] bb = b.GetAddressBytes();
            return ba.Length == 4 && bb.Length == 4 && ba[0] == bb[0] && ba[1] == bb[1] && ba[2] == bb[2];
        }

        /// <summary>
        /// Connect loop: under lockerCheck it takes the first unconnected SSID that is not the
        /// current device and joins it on the second adapter, but only while the station is idle. A
        /// successful join sets state 1, which blocks further joins until AdvanceToNextDevice
        /// resets it. A failed join removes the SSID and shows a notice. Either way at most one
        /// SSID is handled per pass.
        /// </summary>
        private async void CheckDoConnetWifiAndTest()
        {
            if (DevWifiList.Count > 0)
            {
                lock (lockerCheck)
                {
                    foreach (var ssid in DevWifiList.Keys)
                    {
                        var dev = DevWifiList[ssid];
                        if (dev != null)
                        {
                            if (!dev.isConnected)
                            {
                                if (ssid != deviceModel1.wifiname)
                                {
                                    // States 0 and 3 allow a new join. State 1 means a device is
                                    // under test, so the loop passes over every SSID until the
                                    // station is freed.
                                    if (deviceModel1.state == 0 || deviceModel1.state == 3)
                                    {
                                        if (LocalnetworkInterfacelist.Count > 1)
                                        {
                                            var wlaniface = LocalnetworkInterfacelist[1];
                                            Serilog.Log.Error("系统断开 wifi " + wlaniface.Name);
                                            // The preview is stopped before the adapter drops, so
                                            // the player is not left reading from a socket that
                                            // disappears underneath it.
                                            StopStreamsBeforeNetworkChange(250);
                                            WifiConnector.DisconnectToWifiByCmd(wlaniface.Name);
                                            // The profile is set to auto-connect for this SSID
                                            // before joining; the password textbox decides which
                                            // join call is used.
                                            WifiConnector.EnableAutoConnect(wlaniface.Name, ssid);
                                            bool connected = false;
                                            if (textBoxpaswd.Text.Trim() != "")
                                            {
                                                connected = WifiConnector.ConnectToWifiByAPIWithPaswd(wlaniface.Name, ssid, textBoxpaswd.Text.Trim());
                                            }
                                            else
                                            {
                                                connected = WifiConnector.ConnectToWifiByAPI(wlaniface.Name, ssid, textBoxpaswd.Text.Trim());
                                            }
                                            if (connected)
                                            {
                                                Serilog.Log.Error("ConnectToWifiByAPI 完成");
                                                LocalnetworkInterfacelist[1].SSID = ssid;
                                                string gatewayIp = GetAdapterDefaultGateway(wlaniface.Name);
                                                // The device is reached at the adapter's gateway,
                                                // since the PC joins the device's own access point;
                                                // without a gateway the default host is used.
                                                cameraIp = Public.DeviceHost(string.IsNullOrEmpty(gatewayIp) ? "192.168.0.1" : gatewayIp);
                                                string testip = cameraIp;
                                                if (testip != "")
                                                {
                                                    deviceModel1.wifiname = ssid;
                                                    deviceModel1.macid = dev.BSSID;
                                                    deviceModel1.state = 1;
                                                    dev.isConnected = true;
                                                    if (this.IsHandleCreated)
                                                    {
                                                        this.BeginInvoke((MethodInvoker)(() =>
                                                        {
                                                            labeldeviceNo1.Text = ssid;
                                                            labelresult.Text = "正在测试";  //测试结果
                                                            upload = false;
                                                            lastTestResult = "";
                                                        }));
                                                    }
                                                    // The test runs on its own task, so the lock is
                                                    // released and this loop keeps its 2 s schedule
                                                    // while the device is tested.
                                                    Task.Run(() => DoTestGrid1(testip, ssid));
                                                }
                                                // Breaking right after the join or the removal ends
                                                // the enumeration, so the foreach never continues
                                                // over a dictionary that has just changed.
                                                break;
                                            }
                                            // 无法连接的wifi从列表中移除，换下一台
                                            lock (lockerCheck)
                                            {
                                                DevWifiList.Remove(ssid);
                                            }
                                            AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }//end lock
            }
            // The method reschedules itself every 2 s through Task.Run, so after the first call it
            // keeps polling until the form is disposed. button1_Click starts it only once.
            await Task.Delay(2000);
            // The loop ends once the form is disposed, and is otherwise queued again on a pool
            // thread.
            if (this.IsDisposed) return;
            await Task.Run(() => CheckDoConnetWifiAndTest());
        }


        //查找可用机器Wifi&检测配置文件是否存在
        private void WifiTimer_Tick(object sender, EventArgs e)
        {
            // Nothing is scanned while the prefix is empty. The scan only runs when both adapters
            // are known, and its exceptions are swallowed so a failed scan waits for the next 3 s
            // tick.
            if (wifipre != "")
            {
                // The scan runs on a pool thread while refreshTree is queued straight away. The
                // tree therefore shows the list from the previous tick, up to about 3 s old, or
                // older when refreshTree skips a tick.
                Task.Run(() =>
                {
                    try
                    {
                        if (LocalnetworkInterfacelist.Count > 1)
                        {
                            WifiApi.Snapshoot2(wifipre, LocalnetworkInterfacelist[0].Name);
                            ScanWifiList();
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        refreshTree();
                    }));
                }
            }
        }

        /// <summary>
        /// Start and refresh button. It parses the prefix and threshold, deletes saved wireless
        /// profiles with that prefix, forgets tested SSIDs, saves the prefix and password to
        /// config.ini, resets the device state and enables scanning. A parse failure shows a
        /// message and stops before any state changes.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            //删除以wifipre开头的wifi配置
            try
            {
                wifipre = textBoxwifi.Text;
                wifidb = float.Parse(textBoxDB.Text);
                // Deleting the saved profiles first keeps earlier device profiles from interfering
                // with the new run.
                WifiConnector.DeleteAllwifi(wifipre);
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("请输入正确的字符");
                return;
            }
            // Clearing the tested list lets devices already finished be found and tested again
            // after a refresh.
            testedList.Clear();
            if (wifipre != "")
            {
                string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
                GlobalVars.WriteIniValue(exePath, "UserSettings", "wifiname", wifipre);
                GlobalVars.WriteIniValue(exePath, "UserSettings", "wifipassword", textBoxpaswd.Text.Trim());
                if (mp != null && mp.IsPlaying)
                {
                    mp.Stop();
                }
                labeldeviceNo1.Text = "";
                deviceModel1.wifiname = "";
                deviceModel1.state = 0;
                dotesting1 = false;
                testip1 = "";
                testSSID1 = "";
                // Scanning restarts on each click, but the connect loop below is started only by
                // the first one.
                WifiTimer.Enabled = true;
                stopScam = false;
                btnSerach.Text = "刷新";
                // 连接循环只启动一次，之后每2秒自己重排
                if (!connectLoopStarted)
                {
                    connectLoopStarted = true;
                    await Task.Run(() => CheckDoConnetWifiAndTest());
                }
            }
        }

        private void btnfullscren1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Enter in the prefix box moves on to the password box.
        /// </summary>
        private void textBoxwifi_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                textBoxpaswd.Focus();
            }
        }

        /// <summary>
        /// Enter in the password box starts the run, as if the start button were clicked.
        /// </summary>
        private void textBoxpaswd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnSerach.PerformClick();
            }
        }
        /// <summary>
        /// Shows a large red 5-second countdown centred over the video panel during the recording
        /// check. The label is created for each recording and removed by CountdownTimer_Tick when
        /// the count reaches zero.
        /// </summary>
        private void InitializeCountdown()
        {
            remainingSeconds = 5; // 录制时间固定为5秒

            // 创建倒计时标签
            countdownLabel = new Label();
            countdownLabel.AutoSize = true;
            countdownLabel.Font = new System.Drawing.Font("Arial", 48, FontStyle.Bold);
            countdownLabel.ForeColor = Color.Red;
            countdownLabel.BackColor = System.Drawing.Color.Transparent;
            countdownLabel.Text = remainingSeconds.ToString();

            // 将标签添加到视频播放区域面板
            panel8.Controls.Add(countdownLabel);
            countdownLabel.BringToFront();
            // 调整倒计时标签位置（居中显示）
            countdownLabel.Location = new Point(
                (panel8.Width - countdownLabel.Width) / 2,  // 水平居中
                (panel8.Height - countdownLabel.Height) / 2 // 垂直居中
            );

            // 启动倒计时定时器
            countdownTimer = new System.Windows.Forms.Timer();
            // Ticks every 900 ms, so counting 5 down to 0 takes about 4.5 s of wall time.
            countdownTimer.Start();
            countdownTimer.Interval = 900;
            countdownTimer.Tick += new EventHandler(CountdownTimer_Tick);

            // 立即更新显示
            countdownLabel.Text = remainingSeconds.ToString();
        }
        // 倒计时定时器事件
        private void CountdownTimer_Tick(object sender, EventArgs e)
        {
            // Counts down once per tick. At zero the label is detached and disposed and the timer
            // is disposed, which stops further ticks.
            remainingSeconds--;
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    this.countdownLabel.Text = remainingSeconds.ToString();
                }));
            }

            if (remainingSeconds <= 0)
            {
                // 倒计时结束，移除倒计时标签
                if (countdownLabel != null && countdownLabel.Parent != null)
                    countdownLabel.Parent.Controls.Remove(countdownLabel);
                countdownLabel?.Dispose();
                countdownTimer.Dispose();
            }
        }
        //各项testItem测试，sort从小到大
        private async void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Uses the current row, not e.RowIndex. Callers in code set CurrentCell before
            // calling. Only a click on the row's 重测 button runs the item.
            if (e.ColumnIndex != btnInput.Index || e.RowIndex < 0) return;
            string msgid = dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();
            // The row index is recorded before the item runs, so the doManualtest1 call at the end
            // of this item moves on to the rows after it. The host comes from cameraIp, the
            // address of the joined device.
            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
            string httpip = @"http://" + cameraIp;
            switch (msgid)
            {
                // The preview check only makes sure video is showing and marks the row in
                // progress. Because msgid is 21, showautotestResult then opens the confirmation
                // popup.
                case "21":
                    //开始显示视频预览
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            this.button2.Enabled = true;
                            bool hasVideo = mp.IsPlaying && mp.Media?.Tracks?.Any(t => t.TrackType == TrackType.Video) == true;
                            if (!hasVideo)
                            {
                                this.button2.PerformClick();
                            }
                        }));
                    }
                    showautotestResult(cameraIp, msgid, "正在测试", "正在测试");
                    break;

                case "22":
                    //测试录像
                    string stopValue = await Task.Run(() => AutoTestCMD(httpip, "/cgi-bin/hisnet/workmodecmd.cgi?-cmd=stop", "info"));  //停止录制
                    // Recording starts from a stopped state. If the stop command does not answer
                    // Success, the item fails and the chain moves on without recording.
                    stopValue = stopValue.Replace("\r\n", "");

                    if (stopValue != "Success")
                    {
                        showautotestResult(cameraIp, msgid, "失败", "失败");
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke((MethodInvoker)(() =>
                            {
                                doManualtest1();
                            }));

                        }
                        return;
                    }
                    // 初始化倒计时
                    try
                    {
                        // The countdown is only visual and its errors are logged. The preview
                        // refresh button is disabled during the recording.
                        InitializeCountdown();
                        this.button2.Enabled = false;
                    }
                    catch (Exception ex)
                    {
                        Log.Error("初始化倒计时失败: " + ex.Message);
                    }
                    showautotestResult(cameraIp, msgid, "正在录制5秒的视频", "正在测试");
                    await Task.Delay(200);
                    foreach (var item in Testlists1)
                    {
                        if (item.Key == msgid)
                        {
                            //开始录制视频
                            await Task.Run(() =>
                            {
                                string command = item.Value.Split(";")[2];
                                string cmdvalue1 = AutoTestCMD(httpip, command, "info");  //开始录制
                                if (cmdvalue1.Replace("\r\n", "") == "Success")
                                {
                                    // Record for 4 s, stop, and judge the item by the stop reply.
                                    // A 500 ms pause follows before the chain continues, so the
                                    // device has finished the file before the playback item lists
                                    // it.
                                    System.Threading.Thread.Sleep(4000);
                                    cmdvalue1 = AutoTestCMD(httpip, "/cgi-bin/hisnet/workmodecmd.cgi?-cmd=stop", "info");  //停止录制
                                    if (cmdvalue1.Replace("\r\n", "") == "Success")
                                    {
                                        cmdvalue1 = "成功";
                                        showautotestResult(cameraIp, item.Key, cmdvalue1);
                                    }
                                    else
                                    {
                                        cmdvalue1 = "失败";
                                        showautotestResult(cameraIp, item.Key, cmdvalue1, "失败");
                                    }
                                    System.Threading.Thread.Sleep(500);
                                    if (this.IsHandleCreated)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            doManualtest1();
                                        }));

                                    }
                                }
                                else
                                {
                                    showautotestResult(cameraIp, item.Key, "失败", "失败");
                                    if (this.IsHandleCreated)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            doManualtest1();
                                        }));

                                    }
                                }
                            });
                        }
                    }
                    break;

                case "23":
                    //回放视频
                    this.button2.Enabled = false;
                    showautotestResult(cameraIp, msgid, "正在测试", "正在测试");
                    foreach (var item in Testlists1)
                    {
                        if (item.Key == msgid)
                        {
                            string command = item.Value.Split(";")[2];
                            string cmdvalue1 = await Task.Run(() => AutoTestCMD(httpip, command, "info"));   //获取回放视频文件列表
                            // This result marker in the listing is treated as a failure with no
                            // files to play, so the popup is skipped and the chain moves on.
                            if (cmdvalue1.Contains("SvrFuncResult=\"-2222\""))
                            {
                                showautotestResult(cameraIp, msgid, "失败", "失败");
                                doManualtest1();
                                return;
                            }
                            else
                            {
                                if (this.IsHandleCreated)
                                {
                                    this.BeginInvoke((MethodInvoker)(() =>
                                    {
                                        showfilelist(cmdvalue1);
                                    }));
                                }
                            }
                            break;
                        }
                    }
                    // The popup is positioned like the preview popup. OK passes and No fails, and
                    // both continue the chain.
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            this.productFrmManualTest1 = new ProductFrmManualTest("正在回放TF卡文件，请确认视频画面是否显示正常？", "", null);
                            this.productFrmManualTest1.setlabdescfont();

                            var gridScreenPos = this.dtGridView1.PointToScreen(System.Drawing.Point.Empty);
                            var gridClientInForm = this.PointToClient(gridScreenPos);
                            this.productFrmManualTest1.Location = new System.Drawing.Point(gridClientInForm.X, gridClientInForm.Y + this.productFrmManualTest1.Size.Height + 80); // 将手动测试窗口放在表格下方
                            productFrmManualTest1.SetCallback(result =>
                            {
                                if (productFrmManualTest1.FormResult == DialogResult.OK)
                                {
                                    showautotestResult(cameraIp, msgid, "成功");
                                    doManualtest1();
                                    return;
                                }
                                if (productFrmManualTest1.FormResult == DialogResult.No)
                                {
                                    showautotestResult(cameraIp, msgid, "失败", "失败");
                                    doManualtest1();
                                }
                            });
                            productFrmManualTest1.Show(this);
                        }));
                    }
                    break;
                // Manual rerun of the format item, in the same sequence as the automatic pass.
                // Here it awaits on the UI thread, so the file list is cleared directly and the
                // chain continues from this item.
                case "4":
                    //格式化TF卡
                    this.btnSD.Enabled = false;
                    showautotestResult(cameraIp, msgid, "正在格式化", "正在测试");
                    await Task.Run(() => AutoTestCMD(httpip, "/cgi-bin/hisnet/workmodecmd.cgi?-cmd=stop", "info"));    //格式化前先停止录像
                    await Task.Delay(300);
                    foreach (var item in Testlists1)
                    {
                        if (item.Key == msgid)
                        {
                            string command = item.Value.Split(";")[2];
                            string cmdvalue = await Task.Run(() => AutoTestCMD(httpip, command, "info"));  //格式化SD卡
                            string kk0 = ParseCMDInfo(cmdvalue).GetValueOrDefault("sdstatus");
                            if (kk0 == "1")
                            {
                                await Task.Delay(500);
                                cmdvalue = "成功";
                                this.flowLayoutPanel1.Controls.Clear();
                                showautotestResult(cameraIp, item.Key, cmdvalue);
                                doManualtest1();
                            }
                            else
                            {
                                await Task.Delay(500);
                                showautotestResult(cameraIp, item.Key, cmdvalue, "失败");
                                doManualtest1();
                            }

                            this.btnSD.Enabled = true;
                            break;
                        }
                    }
                    break;
                // Reruns the version read. The value goes through showautotestResult, so it is
                // compared again with textBoxVersion.
                case "1":
                    this.button2.Enabled = true;  //固件版本
                    foreach (var item in Testlists1)
                    {
                        if (item.Key == msgid)
                        {
                            string command = item.Value.Split(";")[2];
                            string cmdvalue = await Task.Run(() => AutoTestCMD(httpip, command, "info"));   //获取设备固件版本
                            if (!string.IsNullOrEmpty(cmdvalue))
                            {
                                cmdvalue = ParseCMDInfo(cmdvalue).GetValueOrDefault("softversion");
                                showautotestResult(cameraIp, item.Key, cmdvalue);
                            }
                            else
                            {
                                showautotestResult(cameraIp, item.Key, "失败", "失败");
                            }
                            break;
                        }
                    }
                    break;
                // Reruns the time sync with a fresh timestamp.
                case "2":
                    this.button2.Enabled = true;  //同步时间
                    foreach (var item in Testlists1)
                    {
                        if (item.Key == msgid)
                        {
                            string command = item.Value.Split(";")[2];
                            command = command.Replace("getdatetime()", DateTime.Now.ToString("yyyyMMddHHmmss"));
                            string cmdvalue = await Task.Run(() => AutoTestCMD(httpip, command, "info"));   //同步时间
                            if (cmdvalue.Replace("\r\n", "") == "Success")
                            {
                                cmdvalue = "成功";
                            }
                            showautotestResult(cameraIp, item.Key, cmdvalue);
                            break;
                        }
                    }
                    break;
                // Reruns the card check. An empty testok means pass; on failure 失败 is both the
                // value and the verdict.
                case "3"://检查卡状态
                    this.button2.Enabled = true;
                    foreach (var item in Testlists1)
                    {
                        if (item.Key == msgid)
                        {
                            string command = item.Value.Split(";")[2];
                            string cmdvalue = await Task.Run(() => AutoTestCMD(httpip, command, "info"));        //检查卡状态
                            var atk = ParseCMDInfo(cmdvalue);

                            string kk = atk.GetValueOrDefault("sdstatus");
                            if (kk == "1")
                            {
                                cmdvalue = "成功";
                            }
                            else
                            {
                                cmdvalue = "失败";
                            }
                            showautotestResult(cameraIp, item.Key, cmdvalue, kk == "1" ? "" : cmdvalue);
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void pictureBox1_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Shared click handler of every playback file button. The Tag holds the file URL, and
        /// backslashes become forward slashes before it is played.
        /// </summary>
        private void FileButton_DoubleClick(object sender, EventArgs e)
        {
            var path = (sender as Button).Tag.ToString();
            path = path.Replace("\\", "/");
            PlayFile(mp, videoView1 ,path);
        }
        /// <summary>
        /// Builds one button per file from a semicolon-separated listing and auto-plays the first
        /// file. Each path gets a leading slash and has // collapsed, and each button's Tag is the
        /// full HTTP URL on the device. Example: a listing of a.mp4;b.mp4; gives /a.mp4 and /b.mp4,
        /// and the empty entry after the last semicolon ends the loop.
        /// </summary>
        private void showfilelist(string file)
        {

            flowLayoutPanel1.Controls.Clear();
            if (!string.IsNullOrEmpty(file))
            {
                var files = file.Split(";");
                for (int i = 0; i < files.Count(); i++)
                {
                    // The first blank entry ends the whole listing, not just that entry.
                    if (files[i].Trim() == "")
                        return;
                    string path = "/" + files[i].Replace(";", "").Replace("\r\n", "").Replace("//", "/");

                    Panel panel11 = new Panel();
                    panel11.Width = 440;
                    panel11.Height = 276;
                    Button b1 = new Button();
                    b1.Text = Path.GetFileName(path);
                    b1.Dock = DockStyle.Bottom;
                    b1.Click += FileButton_DoubleClick;
                    b1.Width = 440;
                    b1.Height = 216;
                    b1.Tag = "http://" + cameraIp + path;
                    panel11.Controls.Add(b1);
                    flowLayoutPanel1.Controls.Add(panel11);
                    if (i == 0)
                    {
                        PlayFile(mp, videoView1, "http://" + cameraIp + path);
                    }
                }
            }
        }
        /// <summary>
        /// Lists the recorded files without recording or judging anything: it stops recording,
        /// waits 200 ms and shows the listing with the same path as the playback item.
        /// </summary>
        private async void btnSD_Click(object sender, EventArgs e)
        {
            string httpip = @"http://" + cameraIp;
            await Task.Run(() => AutoTestCMD(httpip, "/cgi-bin/hisnet/workmodecmd.cgi?-cmd=stop", "info"));    //先停止录像
            await Task.Delay(200);
            string cmdvalue1 = await Task.Run(() => AutoTestCMD(httpip, "/cgi-bin/hisnet/getdirfilelist.cgi?&-dir=norm&-start=0&-end=22", "info"));   //获取回放视频文件列表
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    showfilelist(cmdvalue1);
                }));
            }
        }

        /// <summary>
        /// Restarts the live preview, but only while a device test is active.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (testip1 != "")
            {
                PlayStream(mp, videoView1, "rtsp://" + cameraIp + "/livestream/1");
            }
        }

        /// <summary>
        /// Totals the grid for the current device and submits it. It first repeats the quota check,
        /// which can close the form before anything is submitted. Each row becomes a ResultModel
        /// and the list is serialized to JSON. A pass moves to the next device once the result is
        /// saved; a failure is saved but the station stays on the device until the operator presses
        /// 测试下一台. It writes labels directly, so it must run on the UI thread.
        /// </summary>
        private async Task sumtestResult()
        {
            // ========== 检查可用测试数量（使用充值记录 - 已使用数量） ==========
            try
            {
                if (GlobalVars.IsSelfCreate)
                {
                    var httpClientFactory = _serviceProvider.GetService<System.Net.Http.IHttpClientFactory>();
                    var records = await _accountService.GetRechargeRecordsAsync(httpClientFactory, GlobalVars.AccessToken);
                    long totalPurchased = (records ?? new List<RechargeRecordItem>()).Where(r => r.status == 1).Sum(r => r.quantity);
                    long used = await _accountService.GetTestedMachineCountAsync(httpClientFactory, GlobalVars.AccessToken);
                    long available = totalPurchased - used;
                    if (available <= 0)
                    {
                        AutoClosingMessageBox.Show("可用测试数量为0，无法继续测试，请联系管理员充值。", "提示", 5000);
                        this.Close();
                        return;
                    }
                    else if (available < 10)
                    {
                        AutoClosingMessageBox.Show($"可用测试数量剩余{available}个了，请及时充值。", "提示", 5000);
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("检查可用测试数量失败: " + ex.Message);
            }

            // A device passes only when every row's verdict reads 通过; any other text, including
            // 正在测试 or 未开始, fails it.
            var isPass = true;
            int size = 0;
            List<ResultModel> resultModel = new List<ResultModel>();
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                size++;
                string ssflag = row.Cells["testOK"]?.FormattedValue?.ToString() ?? "";
                if (!ssflag.Equals("通过", StringComparison.OrdinalIgnoreCase))
                {
                    isPass = false;
                    ssflag = "0";
                }
                else
                {
                    ssflag = "1";
                }
                string result1 = row.Cells["CmdName"]?.FormattedValue?.ToString() ?? "";
                string result2 = row.Cells["testvalue"]?.FormattedValue?.ToString() ?? "";
                // OrderSort counts rows from 1 in grid order. Value is 1 for a passed row and 0
                // otherwise, and Cmdvalue is the value shown in the grid.
                resultModel.Add(new ResultModel { Cmd = result1.ToString(), OrderSort = size, Value = ssflag.ToString(), Cmdvalue = result2.ToString() });
            }
            string CMD1 = JsonConvert.SerializeObject(resultModel);
            // The result is kept in lastTestResult before submitting, so a failed save can be
            // resubmitted from buttonNext_Click.
            if (isPass)
            {
                labelresult.Text = "通过";
                labelresult.ForeColor = Color.Green;
                lastIsPass = true;
                lastTestResult = CMD1;
                var submitok = await SubmittoService(true, CMD1);
                PlayStream(mp, videoView1, "rtsp://" + cameraIp + "/livestream/1");
                if (submitok)
                {
                    await AdvanceToNextDevice();
                }
                else
                {
                    AutoClosingMessageBox.Show("测试结果本地保存失败，请点击[测试下一台]重试","提示",8000);
                }
            }
            else
            {
                // A failed device is submitted once and the preview restarted; advancing is left
                // to the operator.
                labelresult.Text = "不通过";
                labelresult.ForeColor = Color.Red;
                lastIsPass = false;
                lastTestResult = CMD1;
                await SubmittoService(false, CMD1);
                PlayStream(mp, videoView1, "rtsp://" + cameraIp + "/livestream/1");
            }
        }
        /// <summary>
        /// Queues one result for background upload and returns whether the queue accepted it. It
        /// returns false when no user info is available or anything throws. isUploading is raised
        /// for the duration so buttonNext_Click cannot advance mid-save.
        /// </summary>
        private async Task<bool> SubmittoService(bool ispass, string testresult)
        {
            upload = false;
            isUploading = true;
            try
            {
                var _userinfo = await _userInfoService.GetUserInfo();
                if (_userinfo != null)
                {
                    // 测试结果加入后台持久化上传队列，由队列负责重试上传
                    ProductTestResultRequestModel apiRequest = new ProductTestResultRequestModel
                    {
                        UserId = _userinfo.UserName,
                        ProductModel = "国科",
                        ProductId = testSSID1,
                        BarCode = "",
                        Mac = deviceModel1?.macid,
                        Remark = fwversion,
                        IsPass = ispass,
                        Result = testresult
                    };
                    // Enqueue only stores the result locally; the queue itself retries the network
                    // upload, which is why success here is enough to move on.
                    upload = _uploadQueue.Enqueue(apiRequest);
                    if (upload)
                        Log.Information("测试结果已加入后台上传队列: " + testSSID1);
                    else
                        Log.Error("测试结果加入本地待上传队列失败: " + testSSID1);
                }
                else
                {
                    Log.Error("提交出错:未获取到用户信息");
                }
            }
            catch (Exception)
            {
                upload = false;
                Log.Error("提交出错");
            }
            isUploading = false;
            return upload;
        }

        /// <summary>
        /// Closes and disposes the open confirmation popup so a stale callback cannot update the
        /// grid of the next device. Errors are logged only.
        /// </summary>
        private void CloseManualTestPopup()
        {
            try
            {
                if (productFrmManualTest1 != null && !productFrmManualTest1.IsDisposed)
                {
                    if (productFrmManualTest1.Visible)
                        productFrmManualTest1.Close();
                    productFrmManualTest1.Dispose();
                    productFrmManualTest1 = null;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("关闭人工测试弹窗失败: " + ex.Message);
            }
        }

        /// <summary>
        /// Operator-driven move to the next device. It stops video, closes the popup and refuses
        /// while a save is in progress. If the last finished result was not saved, it submits that
        /// result again first and advances only when the save succeeds. A device whose test has not
        /// finished has an empty lastTestResult, so it is left without any submission.
        /// </summary>
        private async void buttonNext_Click(object sender, EventArgs e)
        {
            StopStreamAndDisposeMedia();               // 先停掉视频
            CloseManualTestPopup();
            if (isUploading)
            {
                AutoClosingMessageBox.Show("正在保存测试结果，请稍候...", "提示",DeviceCmdTimeoutMs);
                return;
            }
            // If the last save of this device's finished test failed, it is retried here with the
            // stored result. The station will not move to another device until the result is stored.
            // A test still running has no result yet, so nothing is submitted for it.
            if (!upload && lastTestResult != "")
            {
                // 测试已完成但结果缺失（最后一次提交时本地保存失败），这里补提交才允许换机
                bool ok = await SubmittoService(lastIsPass, lastTestResult);
                if (!ok)
                {
                    AutoClosingMessageBox.Show("测试结果本地保存失败，请点击[测试下一台]重试","提示",8000);
                    return;
                }
            }
            await AdvanceToNextDevice();
        }

        // 测试下一台：断开当前机器、切到下一台，UI操作全部封送到UI线程
        private async Task AdvanceToNextDevice()
        {
            // Marks the current SSID as tested and removes it from the candidates, resets the
            // device state, disconnects the join adapter and clears the screen. Once state returns
            // to 0, the connect loop picks up the next SSID on its following pass.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    btnSerach.Enabled = false;
                }));
            }
            if (testSSID1 != "")
            {
                // testedList holds at most 300 entries; the oldest is dropped first. The SSID is
                // also removed from DevWifiList under the lock, and the scan will not add it again
                // while it stays in testedList.
                if (testedList.Count >= 300) testedList.RemoveAt(0);
                testedList.Add(testSSID1);
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID1);
                }
            }
            // The disconnect and the preview stop run on a pool thread, because
            // StopStreamsBeforeNetworkChange calls Invoke and sleeps.
            await Task.Run(() =>
            {
                testip1 = "";
                testSSID1 = "";
                dotesting1 = false;
                if (LocalnetworkInterfacelist != null && LocalnetworkInterfacelist.Count() >= 2)
                {
                    LocalnetworkInterfacelist[1].SSID = "";
                    StopStreamsBeforeNetworkChange(250);
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                }
                if (deviceModel1 != null)
                {
                    deviceModel1.wifiname = "";
                    deviceModel1.macid = "";
                    deviceModel1.state = 0;
                }
            });
            // UI更新封送到UI线程
            if (this.IsHandleCreated)
            {
                // The grid is cleared here but not rebuilt; DoTestGrid1 rebuilds it when the next
                // device joins.
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    try
                    {
                        dtGridView1.Rows.Clear();
                        labeldeviceNo1.Text = "";
                        labelresult.Text = "连接下一台";
                        labelresult.ForeColor = Color.Black;
                        this.flowLayoutPanel1.Controls.Clear();
                        btnSerach.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error("进入下一台更新UI异常: " + ex.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Disposes the designer components, including the scan timer. The player and LibVLC are
        /// disposed in FormClosing, not here.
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
        /// Builds the layout: settings panel and device tree on the left, preview and file list in
        /// the middle, test grid and result area on the right. It also wires the button, grid, form
        /// and timer events, and sets the scan timer to 3000 ms while leaving it disabled until
        /// button1_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProductGKSigleWifiAPTestForm));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            panel1 = new Panel();
            textBoxVersion = new TextBox();
            label2 = new Label();
            lblFetchType = new Label();
            lblDeviceNo = new Label();
            lblDeviceIP = new Label();
            lblProductId = new Label();
            lblDeviceMode = new Label();
            lblOrderNo = new Label();
            lblOrderId = new Label();
            lblSolutionId = new Label();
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
            label1 = new Label();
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
            progressBarvideo = new ProgressBar();
            videoView1 = new VideoView();
            panel4 = new Panel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            panel9 = new Panel();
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
            ((ISupportInitialize)videoView1).BeginInit();
            panel4.SuspendLayout();
            panel9.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(textBoxVersion);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(lblFetchType);
            panel1.Controls.Add(lblDeviceNo);
            panel1.Controls.Add(lblDeviceIP);
            panel1.Controls.Add(lblProductId);
            panel1.Controls.Add(lblDeviceMode);
            panel1.Controls.Add(lblOrderNo);
            panel1.Controls.Add(lblOrderId);
            panel1.Controls.Add(lblSolutionId);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(4, 4);
            panel1.Name = "panel1";
            panel1.Size = new Size(1362, 32);
            panel1.TabIndex = 1;
            // 
            // textBoxVersion
            // 
            textBoxVersion.Location = new Point(91, 6);
            textBoxVersion.Name = "textBoxVersion";
            textBoxVersion.Size = new Size(246, 23);
            textBoxVersion.TabIndex = 25;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(14, 9);
            label2.Name = "label2";
            label2.Size = new Size(71, 17);
            label2.TabIndex = 24;
            label2.Text = "固件版本号:";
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
            // tlpBottom
            // 
            tlpBottom.ColumnCount = 2;
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.Controls.Add(txtIP, 0, 0);
            tlpBottom.Controls.Add(panel5, 1, 0);
            tlpBottom.Dock = DockStyle.Bottom;
            tlpBottom.Location = new Point(4, 712);
            tlpBottom.Name = "tlpBottom";
            tlpBottom.RowCount = 1;
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            tlpBottom.Size = new Size(1362, 33);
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
            panel5.Location = new Point(684, 3);
            panel5.Name = "panel5";
            panel5.Size = new Size(675, 27);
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
            tlpAccount.Size = new Size(1370, 749);
            tlpAccount.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.Controls.Add(scMain);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(4, 43);
            panel2.Name = "panel2";
            panel2.Size = new Size(1362, 662);
            panel2.TabIndex = 2;
            // 
            // scMain
            // 
            scMain.Dock = DockStyle.Fill;
            scMain.Location = new Point(0, 0);
            scMain.Margin = new Padding(2, 3, 2, 3);
            scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            scMain.Panel1.Controls.Add(tvTree);
            scMain.Panel1.Controls.Add(pwinfo);
            // 
            // scMain.Panel2
            // 
            scMain.Panel2.Controls.Add(tableLayoutPanel1);
            scMain.Size = new Size(1362, 662);
            scMain.SplitterDistance = 260;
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
            tvTree.Size = new Size(260, 325);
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
            pwinfo.Controls.Add(label1);
            pwinfo.Controls.Add(textBoxwifi);
            pwinfo.Controls.Add(label10);
            pwinfo.Controls.Add(label33);
            pwinfo.Controls.Add(btnSerach);
            pwinfo.Controls.Add(lbInfo2);
            pwinfo.Controls.Add(lbInfo);
            pwinfo.Dock = DockStyle.Bottom;
            pwinfo.Location = new Point(0, 325);
            pwinfo.Margin = new Padding(2, 3, 2, 3);
            pwinfo.Name = "pwinfo";
            pwinfo.Size = new Size(260, 337);
            pwinfo.TabIndex = 2;
            // 
            // textBoxDB
            // 
            textBoxDB.BorderStyle = BorderStyle.FixedSingle;
            textBoxDB.Font = new Font("Microsoft YaHei UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            textBoxDB.Location = new Point(26, 196);
            textBoxDB.Margin = new Padding(2);
            textBoxDB.Name = "textBoxDB";
            textBoxDB.Size = new Size(140, 28);
            textBoxDB.TabIndex = 18;
            textBoxDB.Text = "-55";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new Font("Microsoft YaHei UI", 16.125F, FontStyle.Bold, GraphicsUnit.Point, 134);
            label4.Location = new Point(14, 162);
            label4.Margin = new Padding(2, 0, 2, 0);
            label4.Name = "label4";
            label4.Size = new Size(124, 30);
            label4.TabIndex = 17;
            label4.Text = "合格DB值 :";
            // 
            // textBoxpaswd
            // 
            textBoxpaswd.BorderStyle = BorderStyle.FixedSingle;
            textBoxpaswd.Font = new Font("Microsoft YaHei UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            textBoxpaswd.Location = new Point(26, 132);
            textBoxpaswd.Margin = new Padding(2);
            textBoxpaswd.Name = "textBoxpaswd";
            textBoxpaswd.KeyDown += textBoxpaswd_KeyDown;
            textBoxpaswd.Size = new Size(140, 28);
            textBoxpaswd.TabIndex = 16;
            textBoxpaswd.Text = "12345678";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft YaHei UI", 16.125F, FontStyle.Bold, GraphicsUnit.Point, 134);
            label1.Location = new Point(14, 98);
            label1.Margin = new Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new Size(112, 30);
            label1.TabIndex = 15;
            label1.Text = "wifi密码 :";
            // 
            // textBoxwifi
            // 
            textBoxwifi.BorderStyle = BorderStyle.FixedSingle;
            textBoxwifi.Font = new Font("Microsoft YaHei UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 134);
            textBoxwifi.Location = new Point(26, 67);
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
            label10.Location = new Point(10, 32);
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
            btnSerach.Location = new Point(26, 237);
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
            tableLayoutPanel1.Size = new Size(1090, 662);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // panel6
            // 
            panel6.Controls.Add(buttonNext);
            panel6.Controls.Add(labelresult);
            panel6.Dock = DockStyle.Fill;
            panel6.Location = new Point(634, 385);
            panel6.Name = "panel6";
            panel6.Size = new Size(452, 273);
            panel6.TabIndex = 7;
            // 
            // buttonNext
            // 
            buttonNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            buttonNext.Font = new Font("Microsoft YaHei UI", 15F, FontStyle.Bold, GraphicsUnit.Point, 134);
            buttonNext.Location = new Point(153, 184);
            buttonNext.Name = "buttonNext";
            buttonNext.Size = new Size(156, 61);
            buttonNext.TabIndex = 1;
            buttonNext.Text = "测试下一台";
            buttonNext.UseVisualStyleBackColor = true;
            buttonNext.Click += buttonNext_Click;
            // 
            // labelresult
            // 
            labelresult.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelresult.Font = new Font("Microsoft YaHei UI", 24F, FontStyle.Bold, GraphicsUnit.Point, 134);
            labelresult.Location = new Point(18, 86);
            labelresult.Name = "labelresult";
            labelresult.Size = new Size(418, 42);
            labelresult.TabIndex = 0;
            labelresult.Text = "正在测试 ";
            labelresult.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // splitContainer3
            // 
            splitContainer3.Dock = DockStyle.Fill;
            splitContainer3.Location = new Point(633, 3);
            splitContainer3.Margin = new Padding(2);
            splitContainer3.Name = "splitContainer3";
            splitContainer3.Orientation = Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            splitContainer3.Panel1.Controls.Add(panel7);
            // 
            // splitContainer3.Panel2
            // 
            splitContainer3.Panel2.Controls.Add(dtGridView1);
            splitContainer3.Size = new Size(454, 376);
            splitContainer3.SplitterDistance = 37;
            splitContainer3.SplitterWidth = 2;
            splitContainer3.TabIndex = 1;
            // 
            // panel7
            // 
            panel7.Controls.Add(labelTestList);
            panel7.Dock = DockStyle.Fill;
            panel7.Location = new Point(0, 0);
            panel7.Name = "panel7";
            panel7.Size = new Size(454, 37);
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
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dtGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dtGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView1.Columns.AddRange(new DataGridViewColumn[] { msgid, CmdName, testMethod, testvalue, testOK, btnInput });
            dtGridView1.Dock = DockStyle.Fill;
            dtGridView1.Location = new Point(0, 0);
            dtGridView1.Name = "dtGridView1";
            dtGridView1.ReadOnly = true;
            dtGridView1.RowHeadersWidth = 50;
            dtGridView1.Size = new Size(454, 337);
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
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = "重测";
            btnInput.DefaultCellStyle = dataGridViewCellStyle2;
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
            panel3.Size = new Size(623, 374);
            panel3.TabIndex = 0;
            // 
            // splitContainer2
            // 
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.Location = new Point(0, 0);
            splitContainer2.Margin = new Padding(2);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            splitContainer2.Panel1.Controls.Add(button2);
            splitContainer2.Panel1.Controls.Add(labelnetwork1);
            splitContainer2.Panel1.Controls.Add(labeldeviceNo1);
            // 
            // splitContainer2.Panel2
            // 
            splitContainer2.Panel2.BackColor = SystemColors.Window;
            splitContainer2.Panel2.Controls.Add(panel8);
            splitContainer2.Size = new Size(623, 374);
            splitContainer2.SplitterDistance = 36;
            splitContainer2.SplitterWidth = 2;
            splitContainer2.TabIndex = 0;
            // 
            // button2
            // 
            button2.Location = new Point(461, 3);
            button2.Margin = new Padding(2);
            button2.Name = "button2";
            button2.Size = new Size(117, 30);
            button2.TabIndex = 9;
            button2.Text = "刷新";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // labelnetwork1
            // 
            labelnetwork1.AutoSize = true;
            labelnetwork1.Location = new Point(2, 11);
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
            labeldeviceNo1.Location = new Point(314, 11);
            labeldeviceNo1.Margin = new Padding(2, 0, 2, 0);
            labeldeviceNo1.Name = "labeldeviceNo1";
            labeldeviceNo1.Size = new Size(43, 17);
            labeldeviceNo1.TabIndex = 0;
            labeldeviceNo1.Text = "  机器:";
            // 
            // panel8
            // 
            panel8.Controls.Add(progressBarvideo);
            panel8.Controls.Add(videoView1);
            panel8.Dock = DockStyle.Fill;
            panel8.Location = new Point(0, 0);
            panel8.Name = "panel8";
            panel8.Size = new Size(623, 336);
            panel8.TabIndex = 15;
            // 
            // progressBarvideo
            // 
            progressBarvideo.Dock = DockStyle.Bottom;
            progressBarvideo.Location = new Point(0, 324);
            progressBarvideo.Maximum = 0;
            progressBarvideo.Name = "progressBarvideo";
            progressBarvideo.Size = new Size(623, 12);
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
            videoView1.Size = new Size(623, 336);
            videoView1.TabIndex = 14;
            videoView1.Text = "videoView3";
            // 
            // panel4
            // 
            panel4.Controls.Add(flowLayoutPanel1);
            panel4.Controls.Add(panel9);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(4, 385);
            panel4.Name = "panel4";
            panel4.Size = new Size(623, 273);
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
            flowLayoutPanel1.Size = new Size(623, 226);
            flowLayoutPanel1.TabIndex = 3;
            // 
            // panel9
            // 
            panel9.Controls.Add(btnSD);
            panel9.Dock = DockStyle.Top;
            panel9.Location = new Point(0, 0);
            panel9.Name = "panel9";
            panel9.Size = new Size(623, 47);
            panel9.TabIndex = 2;
            // 
            // btnSD
            // 
            btnSD.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnSD.Location = new Point(252, 8);
            btnSD.Name = "btnSD";
            btnSD.Size = new Size(108, 30);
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
            // ProductGKSigleWifiAPTestForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1370, 749);
            Controls.Add(tlpAccount);
            KeyPreview = true;
            Name = "ProductGKSigleWifiAPTestForm";
            Text = "生产测试  示例科技有限公司研发 (技术支持电话：000-0000-0000)";
            WindowState = FormWindowState.Maximized;
            FormClosing += ProductGKSigleWifiAPTestForm_FormClosing;
            FormClosed += ProductGKSigleWifiAPTestForm_FormClosed;
            Shown += ProductGKSigleWifiAPTestForm_Shown;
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
            ((ISupportInitialize)videoView1).EndInit();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            panel9.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
