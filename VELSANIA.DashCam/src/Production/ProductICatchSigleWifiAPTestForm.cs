/*
 * Runs a production test station that finds device hotspots with one wireless adapter, joins them
 * with a second one, and puts each device through a fixed list of HTTP checks and
 * operator-confirmed checks. A WinForms timer scans for SSIDs that match a prefix and a signal
 * threshold and stores them in DevWifiList, which is guarded by lockerCheck. A self-rescheduling
 * loop then picks one unconnected SSID, connects to it, takes the camera address from the
 * adapter's gateway and starts DoTestGrid1. DoTestGrid1 resets the grid, reads the RTSP address,
 * starts the live preview and sends the automatic commands; the manual rows then follow one at a
 * time through doManualtest1 and popup callbacks. sumtestResult turns the grid into result JSON
 * and enqueues it, and a pass moves on to the next device automatically. Two LibVLC players, one
 * live and one for TF-card playback, share the video area, and _playGen and
 * _realtimeRetrySuppressed cancel playback that a screen clear has made stale.
 */
using WifiScan;
using static VELSANIA.DashCam.Production.WifiConnector;
using Serilog;
using Newtonsoft.Json.Linq;
using System.Net;
using System.IO;
using System.Net.Sockets;
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using System.Collections;
using Newtonsoft.Json;
using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using VELSANIA.DashCam.Comm;
using DeviceModel = AutoTest.dev_RunningLog.DeviceModel;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;

namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// ICatch芯片单AP模式产测主窗体
    /// 适用场景：设备有一个Wi-Fi热点，通过两块无线网卡（上网卡+设备卡）连接设备进行测试
    /// </summary>
    public partial class ProductICatchSigleWifiAPTestForm : Form
    {
        #region 字段和属性

        /// <summary>
        /// 配置信息
        /// </summary>
        private readonly IConfiguration _configuration;

        /// <summary>
        /// 用户信息服务
        /// </summary>
        private readonly IUserInfoService _userInfoService;

        /// <summary>
        /// 账户服务（充值记录、已测数量）
        /// </summary>
        private readonly IAccountService _accountService;

        /// <summary>
        /// 测试结果本地待上传队列
        /// </summary>
        private readonly ITestResultUploadQueue _uploadQueue;

        /// <summary>
        /// 产品型号/订单信息请求模型
        /// </summary>
        private readonly ProductRequestModel requestModel;

        /// <summary>
        /// WiFi热点前缀过滤条件
        /// </summary>
        private string wifipre = "";

        /// <summary>
        /// WiFi信号强度阈值（dBm）
        /// </summary>
        private float wifidb = -50;

        /// <summary>
        /// 停止扫描标志
        /// </summary>
        private bool stopScam = false;
        /// <summary>
        /// Set once by button1_Click so that CheckDoConnetWifiAndTest is started only one time. The
        /// loop reschedules itself afterwards, so a second start would leave two loops walking
        /// DevWifiList and connecting adapters in parallel.
        /// </summary>
        private bool connectLoopStarted;

        /// <summary>
        /// 服务提供者
        /// </summary>
        private readonly ServiceProvider _serviceProvider;

        /// <summary>
        /// Win32 SetDllDirectory adds a directory to the search path used when native libraries are
        /// loaded. It returns false on failure, and because SetLastError is true the error code can
        /// be read with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetDllDirectory", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        /// <summary>
        /// Native Wi-Fi API call that closes a client handle obtained from WlanOpenHandle. It
        /// returns a Win32 error code, where zero means success.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanCloseHandle", SetLastError = true)]
        private static extern int WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        /// <summary>
        /// Native Wi-Fi API call that disconnects the interface identified by the GUID. The GUID is
        /// marshalled as a pointer to the structure, which is what the API expects.
        /// </summary>
        [DllImport("wlanapi.dll", EntryPoint = "WlanDisconnect", SetLastError = true)]
        private static extern int WlanDisconnect(IntPtr hClientHandle, [MarshalAs(UnmanagedType.LPStruct)] Guid pInterfaceGuid, IntPtr pReserved);

        /// <summary>
        /// 标准RTSP实时流地址
        /// </summary>
        private readonly string RtspStreamUrl = Public.DeviceHost("rtsp://192.168.169.1/H264");

        /// <summary>
        /// RTSP实时流播放地址（默认摄像机地址）
        /// </summary>
        private string rtspurl = Public.DeviceHost("rtsp://192.168.169.1/H264");

        /// <summary>
        /// 固件版本号
        /// </summary>
        private string fwversion = "";

        /// <summary>
        /// 存放本次测试的结果JSON（重试提交使用）
        /// </summary>
        private string lastTestResult = "";

        /// <summary>
        /// TF卡文件列表
        /// </summary>
        private List<FileModel> FileList;

        /// <summary>
        /// 实时预览播放器
        /// </summary>
        private LibVLC libVLC;
        /// <summary>
        /// Starts as an already completed task so that FormClosing can await it even if Shown never
        /// ran. Shown replaces it with the InitializePlayers task, so closing waits until the
        /// players exist before disposing them.
        /// </summary>
        private Task playersReady = Task.CompletedTask;
        /// <summary>
        /// Live preview player bound to videoView1. InitializePlayers creates it on a pool thread
        /// and it stays null until then; PlayStream polls for up to about 5 s for it to appear.
        /// </summary>
        private MediaPlayer mp;

        /// <summary>
        /// TF卡文件回放播放器
        /// </summary>
        private LibVLC libFileVLC;
        /// <summary>
        /// Playback player on its own LibVLC instance, libFileVLC, and bound to videoView2.
        /// PlayFile rebinds it for every file and unmutes it, whereas the live player mp is always
        /// muted.
        /// </summary>
        private MediaPlayer mp2;

        /// <summary>
        /// 发现的设备WiFi列表（SSID -> DevWifi信息）
        /// </summary>
        private Dictionary<string, DevWifi> DevWifiList = new Dictionary<string, DevWifi>();

        /// <summary>
        /// 测试项字典：测试ID -> 名称;测试类型;命令URL
        /// 测试类型：1=自动测试(HTTP)，2=人工确认
        /// </summary>
        private Dictionary<string, string> Testlists1 = new Dictionary<string, string>()
        {
            { "1", "软件版本号;1;/app/getdeviceattr" },
            { "2", "同步机器时间;1;/app/setsystime?date=" },
            { "3", "检查TF卡状态;1;/app/getsdinfo" },
            { "4", "格式化卡;1;/app/sdformat" },
            { "20", "检查视频流;2;/" },
            { "22", "开始录像;2;/app/setparamvalue?param=rec&value=1" },
            { "23", "回放视频;2;/app/getfilelist" }
        };

        /// <summary>
        /// 无线网卡列表（索引0=上网卡，索引1=设备卡）
        /// </summary>
        private IList<WirelessNetworkInterface> LocalnetworkInterfacelist = new List<WirelessNetworkInterface>();

        /// <summary>
        /// 已测试过的SSID集合（测试完成后加入，防止重复测试）
        /// </summary>
        private IList<string> testedList = new BindingList<string>();

        /// <summary>
        /// 锁对象，保护DevWifiList的线程安全
        /// </summary>
        private static readonly object lockerCheck = new object();

        /// <summary>
        /// 人工检查窗口实例
        /// </summary>
        private ProductFrmManualTest productFrmManualTest1;

        /// <summary>
        /// 当前测试到第几行（索引）
        /// </summary>
        private int CurrentTestOrderSort1;

        /// <summary>
        /// 测试结果是否已加入上传队列
        /// </summary>
        private bool upload;

        /// <summary>
        /// 最近一次测试是否通过
        /// </summary>
        private bool lastIsPass;

        /// <summary>
        /// 设备型号模型（名称、MAC、状态）
        /// </summary>
        private DeviceModel deviceModel1;

        /// <summary>
        /// 是否正在测试
        /// </summary>
        private Boolean dotesting1;

        /// <summary>
        /// 测试设备IP（摄像机地址）
        /// </summary>
        private string testip1 = "";

        /// <summary>
        /// 测试设备SSID
        /// </summary>
        private string testSSID1 = "";

        /// <summary>
        /// 摄像机IP地址（默认192.168.169.1）
        /// </summary>
        private string cameraIp = Public.DeviceHost("192.168.169.1");

        /// <summary>
        /// 设备命令超时时间（毫秒）
        /// </summary>
        private const int DeviceCmdTimeoutMs = 3000;

        /// <summary>
        /// 慢命令（文件列表、格式化）超时时间（毫秒）
        /// </summary>
        private const int SlowCmdTimeoutMs = 30000;

        /// <summary>
        /// 设备命令重试次数
        /// </summary>
        private const int DeviceCmdRetry = 2;

        /// <summary>
        /// 录像倒计时标签
        /// </summary>
        private Label countdownLabel;

        /// <summary>
        /// 录像倒计时定时器
        /// </summary>
        private System.Windows.Forms.Timer countdownTimer;

        /// <summary>
        /// 录像倒计时剩余秒数
        /// </summary>
        private int remainingSeconds = 3;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数，注入服务提供者
        /// </summary>
        /// <param name="serviceProvider">服务提供者</param>
        public ProductICatchSigleWifiAPTestForm(ServiceProvider serviceProvider)
        {
            // InitializeComponent has to run first, because the lines below write to designer
            // controls such as lblOder, txtIP and label1.
            InitializeComponent();
            _serviceProvider = serviceProvider;
            // GetService returns null for a service that is not registered. UploadStatusTimer_Tick
            // tolerates a null _uploadQueue; the other services are used directly where they are
            // needed.
            _userInfoService = serviceProvider.GetService<IUserInfoService>();
            _accountService = serviceProvider.GetService<IAccountService>();
            _uploadQueue = serviceProvider.GetService<ITestResultUploadQueue>();
            _configuration = serviceProvider.GetService<IConfiguration>();
            this.Text = "云帆产品测试系统__凌阳芯片Wi-Fi模式 V" + Public.Version;
            lblOder.Visible = false;
            // Shows GlobalVars.localIP as it stands when the form is built. Shown later calls
            // getlocalIP and rewrites this text with the fresh value.
            txtIP.Text = "本机IP：" + GlobalVars.localIP;
            label1.Text = "";
            // 启动上传状态监控定时器
            uploadStatusTimer = new System.Windows.Forms.Timer { Interval = 3000 };
            // The handler is attached before Start. A WinForms timer ticks on the UI thread, so
            // the handler can write to lbInfo without marshalling.
            uploadStatusTimer.Tick += UploadStatusTimer_Tick;
            uploadStatusTimer.Start();
            // On FormClosed the upload timer is stopped and disposed so it no longer ticks against
            // a disposed form. Any exception during this cleanup is swallowed.
            FormClosed += (s, e) =>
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
        /// 上传状态监控定时器，显示待上传数量和最后上传时间
        /// </summary>
        private System.Windows.Forms.Timer uploadStatusTimer;

        /// <summary>
        /// Runs every 3 s. lbInfo is set invisible at the start of each tick, and its text is still
        /// refreshed from the queue's pending count, last error and last success time.
        /// </summary>
        private void UploadStatusTimer_Tick(object sender, EventArgs e)
        {
            lbInfo.Visible = false;
            try
            {
                // Without an upload queue the tick does nothing beyond hiding the label.
                if (_uploadQueue == null) return;
                int pending = _uploadQueue.GetPendingCount();
                if (pending > 0)
                {
                    // Example: 4 pending items with LastError "timeout" show as 待上传:4 原因:timeout;
                    // with no error recorded, the text is just 待上传:4.
                    string err = _uploadQueue.LastError;
                    lbInfo.Text = string.IsNullOrEmpty(err)
                        ? $"待上传:{pending}"
                        : $"待上传:{pending} 原因:{err}";
                }
                else
                {
                    // With nothing pending, the text shows the last success time formatted as
                    // HH:mm:ss, or just 上传正常 if no success has been recorded yet.
                    var last = _uploadQueue.LastSuccessTime;
                    lbInfo.Text = last.HasValue ? "上传正常 " + last.Value.ToString("HH:mm:ss") : "上传正常";
                }
            }
            catch { }
        }
        #endregion
        #region 窗体初始化和关闭
        /// <summary>
        /// 获取本机IPv4地址（用于展示）
        /// </summary>
        private void getlocalIP()
        {
            try
            {
                // Resolves this host's own name. Every IPv4 address found overwrites
                // GlobalVars.localIP, so when several adapters have addresses the last IPv4
                // address in the list is the one kept.
                IPAddress[] ipList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                foreach (IPAddress ip in ipList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)//ipv4
                    {
                        GlobalVars.localIP = ip.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // A resolution failure is only logged, and GlobalVars.localIP keeps whatever value
                // it had before.
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 单实例创建工厂方法
        /// 如果窗口已被销毁则重新创建，并按屏幕大小设置窗口尺寸
        /// </summary>
        /// <param name="serviceProvider">服务提供者</param>
        /// <returns>本窗体实例</returns>
        public static ProductICatchSigleWifiAPTestForm CreateSingleInstrance(ServiceProvider serviceProvider)
        {
            // A disposed instance is replaced, and the new window is sized to the screen minus 100
            // by 200.
            if (frm == null || frm.IsDisposed)
            {
                // 尚未创建窗口 或已被销毁，则创建新的窗口
                frm = new ProductICatchSigleWifiAPTestForm(serviceProvider);
                // Example: a 1920×1080 primary screen gives an 1820×880 window, centred on screen.
                int Width = Screen.PrimaryScreen.Bounds.Width;
                int Height = Screen.PrimaryScreen.Bounds.Height;
                frm.Width = Width - 100;
                frm.Height = Height - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            // An existing live instance is returned unchanged, and the serviceProvider passed in
            // is ignored in that case.
            return frm; // 否则直接返回已创建的窗口，无需再次创建
        }

        /// <summary>
        /// 窗体关闭时释放资源：停止播放器、定时器等
        /// </summary>
        private void ProductICatchSigleWifiAPTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The scan timer is stopped and dropped first, so no scan or tree refresh starts while
            // the form is being torn down.
            if (WifiTimer != null)
            {
                WifiTimer.Stop();
                WifiTimer = null;
            }
            // The players are released off the UI thread so that closing does not block.
            System.Threading.Tasks.Task.Run(async () =>
            {
                // 播放器可能还在后台初始化：等它完成再释放
                await playersReady;
                try
                {
                    // Each player is stopped if it is playing, then disposed and set to null. Both
                    // players are released before their LibVLC instances, because every
                    // MediaPlayer was created from one of those instances.
                    if (mp != null)
                    {
                        if (mp.IsPlaying)
                        {
                            mp.Stop();
                        }
                        mp.Dispose();
                        mp = null;
                    }

                    if (mp2 != null)
                    {
                        if (mp2.IsPlaying)
                        {
                            mp2.Stop();
                        }
                        mp2.Dispose();
                        mp2 = null;
                    }

                    // The LibVLC instances are disposed last, after the players that depend on
                    // them are gone.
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
                    Log.Error("关闭窗体清理播放器异常: " + ex.Message);
                }
            });
            // CheckDoConnetWifiAndTest checks this flag after each 2 s delay and stops
            // rescheduling. refreshTree checks it to clear the tree instead of redrawing it.
            stopScam = true;
        }

        #endregion
        #region 测试结果显示与进度推进
       
        /// <summary>
        /// 人工测试推进函数
        /// 从第一行开始向下找未测试（空/未开始/正在测试）的人工测试行
        /// 选中该行并触发CellContentClick事件执行测试
        /// 若没有待人工测试的了，则调用sumtestResult()汇总结果
        /// </summary>
        private void doManualtest1()
        {
            // Rows are scanned top to bottom. Rows of automatic type 1 are skipped, and so are
            // manual rows that already show 通过 or 失败, so each call starts at most one manual row.
            foreach (DataGridViewRow dr in dtGridView1.Rows)
            {
                // Rows of type 2 or 0 count as manual. FormattedValue is read so that an unset
                // cell compares as text.
                if (dr.Cells["testMethod"].Value.ToString() == "2" || dr.Cells["testMethod"].Value.ToString() == "0")
                {
                    Object result = dr.Cells["testOK"].FormattedValue;

                    // Example: with CurrentTestOrderSort1 at 4, a manual row at index 5 showing
                    // 未开始 is started, while the row at index 4 with the same status is passed
                    // over.
                    if (result != null && !string.IsNullOrEmpty(result.ToString()))
                    {
                        if (result.ToString() == "未开始" || result.ToString() == "正在测试")
                        {
                            // A row whose status is 未开始 or 正在测试 is only taken if it lies after
                            // CurrentTestOrderSort1, so the row now under test is not started
                            // again. A row with an empty status is taken regardless of its
                            // position.
                            if (CurrentTestOrderSort1 < dr.Index)
                            {
                                dr.Selected = true;
                                dtGridView1.CurrentCell = dr.Cells[1];
                                // The handler reads CurrentRow and ignores the event's row.
                                // Setting CurrentCell first is what actually selects the row to
                                // run.
                                dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(btnInput.Index, dtGridView1.SelectedCells[1].RowIndex));
                                // After one row is started the method returns. The next call comes
                                // from that row's completion, either a popup callback or the
                                // recording task, and this is what makes the manual rows run one
                                // after another.
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A manual row whose status text is empty is started at once, whatever its
                        // position relative to CurrentTestOrderSort1.
                        dr.Selected = true;
                        dtGridView1.CurrentCell = dr.Cells[1];
                        dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(btnInput.Index, dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            // Once no manual row is left, the results are summarised and queued.
            sumtestResult();
        }

        /// <summary>
        /// 在测试列表中显示测试命令的结果
        /// </summary>
        /// <param name="deviceIP">设备IP（摄像机地址）</param>
        /// <param name="msgid">命令ID</param>
        /// <param name="info">返回值/info字段</param>
        /// <param name="testok">额外结果标记（如"通过"/"失败"）</param>
        private void showautotestResult(string deviceIP, string msgid, string info, string testok = "")
        {
            // A null info is ignored entirely. An empty string is not null, so it goes on and ends
            // with the row marked 失败.
            if (info == null)
                return;
            // Calls from worker threads re-post themselves to the UI thread with the same
            // arguments and return. If the handle does not exist yet or the form is disposed, the
            // update is dropped.
            if (InvokeRequired)
            {
                try
                {
                    if (IsHandleCreated && !IsDisposed)
                        BeginInvoke(new MethodInvoker(() => showautotestResult(deviceIP, msgid, info, testok)));
                }
                catch (Exception ex)
                {
                    Log.Error("测试结果封送UI线程异常: " + ex.Message);
                }
                return;
            }
            // New bold styles are built on every call: green for anything that is not 失败, red for
            // 失败.
            DataGridViewCellStyle style = new DataGridViewCellStyle() { ForeColor = Color.Green, Font = new Font(dtGridView1.Font, FontStyle.Bold) };
            DataGridViewCellStyle stylerror = new DataGridViewCellStyle() { ForeColor = Color.Red, Font = new Font(dtGridView1.Font, FontStyle.Bold) };
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                // Rows are matched on the msgid cell as text. Only the first matching row is
                // updated, because the branch ends with a return.
                if (row.Cells["msgid"].Value?.ToString() == msgid)
                {
                    string value = info;
                    // The raw value is written to testvalue before the status logic runs, so even
                    // a failing row shows what the device returned.
                    row.Cells["testvalue"].Value = value;
                    // With no explicit testok, a non-empty value marks the row 通过.
                    if (testok != "")
                    {
                        // testok is written as given. Only the exact text 失败 turns red; 正在测试, 通过
                        // or any other text is shown in green.
                        row.Cells["testOK"].Value = testok;
                        if (testok == "失败")
                        {
                            row.Cells["testOK"].Style = stylerror;
                        }
                        else
                        {
                            row.Cells["testOK"].Style = style;
                        }
                    }
                    else
                    {
                        row.Cells["testOK"].Value = "通过";
                        row.Cells["testOK"].Style = style;
                    }

                    // An empty value overrides whatever testok said, so a row with no data always
                    // ends as 失败.
                    if (value == "")
                    {
                        row.Cells["testOK"].Value = "失败";
                        row.Cells["testOK"].Style = stylerror;
                    }
                    else
                    {
                        // Test 20 binds the live preview and opens the confirm popup. The
                        // operator's answer is written by the callback, and doManualtest1 then
                        // moves on to the next manual row.
                        if (msgid == "20" && IsHandleCreated)
                        {
                            // 命令20：显示预览画面并弹出人工确认
                            BeginInvoke(new MethodInvoker(() => {
                                button2.Enabled = true;
                                // If the preview is not playing, showRTSPvideo is started on a
                                // pool thread, because it blocks on HTTP calls and sleeps.
                                if (!mp.IsPlaying)
                                    System.Threading.Tasks.Task.Run(() => showRTSPvideo());

                                row.Selected = true;
                                dtGridView1.CurrentCell = row.Cells["testvalue"];
                                // The preview row becomes the current index, so doManualtest1 only
                                // looks at rows after it.
                                CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
                            }));
                            // CreateManualTestPopup closes and disposes any earlier popup first,
                            // so at most one confirmation window is open.
                            productFrmManualTest1 = CreateManualTestPopup(new ProductFrmManualTest("请检查预览画面是否显示正常？", "", null));
                            productFrmManualTest1.setlabdescfont();
                            // The grid's top-left corner is converted to form client coordinates,
                            // and the popup is placed that far down plus its own height plus 80.
                            // Example: a grid at client (10,50) and a popup 200 high give a
                            // location of (10,330).
                            Point ViewControlScreenLoc = dtGridView1.PointToScreen(Point.Empty);
                            Point pt = this.PointToClient(ViewControlScreenLoc);
                            productFrmManualTest1.Location = new Point(pt.X, pt.Y + productFrmManualTest1.Size.Height + 80);
                            // The callback captures this row. OK writes 通过/成功, No writes 失败, and
                            // both then call doManualtest1. Any other FormResult leaves the row as
                            // it is and does not advance.
                            productFrmManualTest1.SetCallback(result =>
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
                            // Show with an owner is non-modal, so this method returns at once and
                            // the operator's answer arrives later through the callback.
                            productFrmManualTest1.Show(this);
                        }
                    }

                    // 比对固件版本号，并选中当前行
                    if (IsHandleCreated)
                        BeginInvoke(new MethodInvoker(() => {
                            // The first firmware version read fills textBoxVersion and then serves
                            // as the reference. Every later device must match it exactly, so the
                            // box keeps the expected version from one device to the next.
                            if (msgid == "1")
                            {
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
                            // After every update the current cell moves to this row's testvalue,
                            // so the grid scrolls to the latest result.
                            if (dtGridView1.Columns.Contains("testvalue"))
                            {
                                dtGridView1.CurrentCell = row.Cells["testvalue"];
                                row.Selected = true;
                            }
                        }));
                    return;
                }
            }
        }

        
        /// <summary>
        /// 初始化或刷新测试结果DataGrid
        /// </summary>
        private void initDataGrid()
        {
            // BeginInvoke only queues the rebuild. The Task.Run in DoTestGrid1 that calls this
            // method therefore completes before the rows exist; later posts from the same flow run
            // after the rebuild, in queue order.
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(() =>
                {
                    dtGridView1.Rows.Clear();
                    foreach (KeyValuePair<string, string> entry in Testlists1)
                    {
                        // Each entry is split on ';' into its name and type. Example: "2" with
                        // "同步机器时间;1;/app/setsystime?date=" becomes the row "2", "同步机器时间", "1", "",
                        // "未开始", in grid column order. The command path is not stored in the grid.
                        dtGridView1.Rows.Add(new object[] { entry.Key, entry.Value.Split(";")[0], entry.Value.Split(";")[1], "", "未开始" });
                    }
                    dtGridView1.AllowUserToAddRows = false;
                }));
        }

        /// <summary>
        /// 不重试的命令列表：此列表中的命令使用长超时且失败后不重试
        /// </summary>
        private static readonly string[] NoRetryCmds = new string[] { "getfilelist", "sdformat" };

        /// <summary>
        /// 向设备发送命令的通用函数，带超时和重试
        /// </summary>
        /// <param name="url">设备命令URL</param>
        /// <returns>命令返回值，失败返回空字符串</returns>
        private string HttpGetDeviceCmd(string url)
        {
            // With DeviceCmdRetry at 2, a normal command gets up to three attempts. Each attempt
            // can wait for both the 3 s request timeout and the 3 s read timeout, plus 300 ms
            // between attempts.
            int retry = DeviceCmdRetry;
            bool noRetry = false;
            foreach (string kw in NoRetryCmds)
            {
                // This is a case-insensitive substring match on the whole URL. Any URL containing
                // getfilelist or sdformat gets one attempt with 30 s timeouts. All other URLs get
                // three attempts with 3 s timeouts and 300 ms between them.
                if (url.IndexOf(kw, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    retry = 0;
                    noRetry = true;
                    break;
                }
            }
            // Example: retry 2 runs attempts 1, 2 and 3; retry 0 for the slow commands runs
            // attempt 1 only.
            for (int attempt = 1; attempt <= retry + 1; attempt++)
            {
                try
                {
                    // A malformed URL makes WebRequest.Create throw inside the try, so it counts
                    // as a failed attempt like any other.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    // HTTP/1.0 with keep-alive off and no proxy, so every command opens a fresh
                    // direct connection to the device.
                    request.ProtocolVersion = HttpVersion.Version10;
                    request.Timeout = noRetry ? SlowCmdTimeoutMs : DeviceCmdTimeoutMs;
                    request.ReadWriteTimeout = noRetry ? SlowCmdTimeoutMs : DeviceCmdTimeoutMs;
                    request.KeepAlive = false;
                    request.Proxy = null;
                    string result;
                    // GetResponse throws a WebException for non-success HTTP statuses, so these
                    // also land in the catch. The using blocks close the response, stream and
                    // reader even when reading fails.
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                    }
                    // An empty body counts as a failure and is retried the same way as an
                    // exception. Callers therefore never see a successful empty response.
                    if (!string.IsNullOrEmpty(result))
                    {
                        return result;
                    }
                    Log.Error($"设备指令空响应(第{attempt}/{retry + 1}次)：{url}");
                }
                catch (Exception ex)
                {
                    Log.Error($"设备指令通讯异常(第{attempt}/{retry + 1}次)：{url} {ex.Message}");
                }
                // No sleep follows the last attempt, so the method returns "" as soon as the final
                // try fails.
                if (attempt > retry) break;
                // The sleep blocks whichever thread called in. That is a pool thread for the
                // automatic run, but it is the UI thread when a grid button reruns tests 1 to 4.
                System.Threading.Thread.Sleep(300);
            }
            return "";
        }

        /// <summary>
        /// 解析设备返回的JSON，取出指定字段的返回值。
        /// </summary>
        /// <param name="httpip">设备IP（带http://前缀）</param>
        /// <param name="httpcmd">HTTP命令路径</param>
        /// <param name="itemParm">顶层字段名（如 info、result）</param>
        /// <param name="subitemParm">子字段名（如 status、softver）</param>
        /// <returns>字段值字符串</returns>
        private string AutoTestCMD(string httpip, string httpcmd, string itemParm, string subitemParm = "")
        {
            try
            {
                // An empty result here means every attempt failed or every response was empty.
                string result = HttpGetDeviceCmd(httpip + httpcmd);
                if (string.IsNullOrEmpty(result)) { return ""; }
                // A body that does not start with '{' yields "", the same as a failed request.
                if (result.TrimStart().StartsWith("{"))
                {
                    // JObject.Parse throws on malformed JSON that starts with '{'; the catch below
                    // turns that into "".
                    JObject json = JObject.Parse(result);

                    // 1.解析info 类型： {"info":"v1.3.2_16475_20231109","result":0}
                    if (!string.IsNullOrEmpty(itemParm) && string.IsNullOrEmpty(subitemParm))
                    {
                        // The raw token text is returned. When the field is an object, the caller
                        // gets its JSON text rather than a scalar.
                        return json[itemParm]?.ToString() ?? "";
                    }

                    // 2.解析info结果里的小项：{"info":{"softver":"v3.2.8_1280_20230330"},"result":0,"status":1}
                    else if (!string.IsNullOrEmpty(itemParm) && !string.IsNullOrEmpty(subitemParm))
                    {
                        // Example: {"info":{"status":0},"result":0} with info/status returns "0";
                        // a missing info returns "". If info is a scalar rather than an object,
                        // indexing it throws and the catch returns "".
                        if (json[itemParm] == null) { return ""; }
                        if (!string.IsNullOrEmpty(subitemParm))
                        {
                            return json[itemParm]?[subitemParm]?.ToString() ?? "";
                        }
                    }

                    // An empty itemParm matches neither branch and yields "".
                    return "";
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// 启动自动测试：逐个发送配置中的设备HTTP命令，完成后开始人工测试项
        /// 每个命令发送后等待350ms
        /// </summary>
        /// <param name="deviceIP">设备IP地址</param>
        private async Task StartAutoTest1(string deviceIP)
        {
            // deviceIP is the camera address chosen by the connect loop, so every command goes to
            // the device's gateway address.
            string httpip = "http://" + deviceIP;
            // Entries are visited in the dictionary's enumeration order. Type 2 entries still cost
            // the 350 ms pause at the end of each pass.
            foreach (KeyValuePair<string, string> item in Testlists1)
            {
                // Only type 1 entries send HTTP commands here.
                if (item.Value.Split(";")[1] == "1") // http命令
                {
                    string command = item.Value.Split(";")[2];
                    try
                    {
                        // The device is put into settings mode before its attributes are read.
                        if (item.Key == "1")
                        {
                            // The version request always follows entering settings mode, whatever
                            // that call returned.
                            string itemvalue = AutoTestCMD(httpip, "/app/setting?param=enter", "result", "");
                            string result1 = AutoTestCMD(httpip, command, "info", "softver");
                            Log.Error("1:" + result1);
                            // fwversion is stored even when it is empty, and SubmittoService later
                            // sends it as Remark.
                            fwversion = result1;
                            // AutoTestCMD returns "" rather than null, so this branch is always
                            // the one taken. An empty version is turned into 失败 by the empty-value
                            // rule in showautotestResult.
                            if (result1 != null)
                            {
                                showautotestResult(deviceIP, item.Key, result1);
                            }
                            else
                            {
                                showautotestResult(deviceIP, item.Key, "失败", "失败");
                            }
                        }
                        else if (item.Key == "2")
                        {
                            // The host clock is appended as yyyyMMddHHmmss. Success is detected by
                            // "success" appearing in info.
                            command = command + DateTime.Now.ToString("yyyyMMddHHmmss");
                            // date= is followed by the host's local clock in yyyyMMddHHmmss, e.g.
                            // 14 digits with the 24-hour time at the end.
                            string result2 = AutoTestCMD(httpip, command, "info", "");
                            Log.Error("2:" + result2);
                            // A substring match: any info text containing "success" counts as a
                            // pass, and an empty info fails.
                            if (result2.Contains("success"))
                            {
                                showautotestResult(deviceIP, item.Key, "成功", "通过");
                            }
                            else
                            {
                                showautotestResult(deviceIP, item.Key, "失败", "失败");
                            }
                        }
                        else if (item.Key == "3")
                        {
                            // "0" becomes 成功 with no explicit testok, so showautotestResult marks
                            // the row 通过. Any other status, including "", becomes 失败.
                            string result3 = AutoTestCMD(httpip, command, "info", "status");
                            Log.Error("3:" + result3);
                            // The SD card counts as good only when info.status is "0".
                            if (result3 == "0")
                            {
                                result3 = "成功";
                                showautotestResult(deviceIP, item.Key, result3);
                            }
                            else
                            {
                                result3 = "失败";
                                showautotestResult(deviceIP, item.Key, result3, result3);
                            }
                        }
                        else if (item.Key == "4")
                        {
                            // btnSD is disabled from the UI thread while the format is under way
                            // and enabled again afterwards, whichever way the format ends.
                            if (IsHandleCreated)
                                BeginInvoke(new MethodInvoker(() =>
                                {
                                    btnSD.Enabled = false;
                                }));
                            // The row shows 正在格式化 with the status 正在测试 until the result arrives.
                            showautotestResult(deviceIP, item.Key, "正在格式化", "正在测试");
                            // Settings mode is entered, then there is a 500 ms wait before the
                            // format command is sent.
                            string itemvalue = AutoTestCMD(httpip, "/app/setting?param=enter", "result", "");
                            await System.Threading.Tasks.Task.Delay(500);
                            // sdformat is in NoRetryCmds, so this is a single attempt with 30 s
                            // timeouts.
                            string result4 = AutoTestCMD(httpip, command, "info", "");
                            if (result4.Contains("success"))
                            {
                                await System.Threading.Tasks.Task.Delay(500);
                                result4 = "成功";
                                if (IsHandleCreated)
                                    BeginInvoke(new MethodInvoker(() => flowLayoutPanel1.Controls.Clear()));
                                showautotestResult(deviceIP, item.Key, "成功", "通过");
                            }
                            else
                            {
                                
                                await System.Threading.Tasks.Task.Delay(500);
                                showautotestResult(deviceIP, item.Key, "失败", "失败");
                            }
                            if (IsHandleCreated)
                                BeginInvoke(new MethodInvoker(() =>
                                {
                                    btnSD.Enabled = true;
                                }));

                        }

                    }
                    catch (Exception)
                    {
                    }
                    // Logged after every type 1 entry, including when the branch above threw and
                    // the exception was swallowed.
                    Log.Error($"[{deviceIP} 发送] {command}{Environment.NewLine}");
                }
                // There is a 350 ms pause after every entry, including the manual ones that were
                // skipped.
                await System.Threading.Tasks.Task.Delay(350);
            }
            Log.Error("发送人工指令");
            // Only the first type 2 entry is looked at. When it is test 20, showing it with the
            // non-empty value 正在测试 makes showautotestResult start the preview and open the
            // confirmation popup, which drives all later manual rows.
            foreach (KeyValuePair<string, string> item in Testlists1)
            {
                if (item.Value.Split(";")[1] == "2") // 人工确认命令
                {
                    if (item.Key == "20")
                    {
                        if (IsHandleCreated)
                            BeginInvoke(new MethodInvoker(() =>
                            {
                                showautotestResult(deviceIP, item.Key, "正在测试", "正在测试");
                            }));
                    }
                    // Only the first manual entry is handled. It marks test 20 as under way, and
                    // the rest follow through doManualtest1.
                    break;
                }
            }
        }

        /// <summary>
        /// 停止实时预览播放器并释放媒体
        /// </summary>
        private void StopPlayer1()
        {
            // 使用后台线程释放播放器，避免阻塞UI线程
            System.Threading.Tasks.Task.Run(async () =>
            {
                // Runs on a pool thread. When the player is active or still holds media, the
                // device is told to leave its settings and playback sessions first, which can
                // block for several seconds.
                if (mp != null)
                {
                    // 检查播放器是否正在播放或已经播放过内容
                    if (mp.IsPlaying || mp.Media != null)
                    {
                        // 先让设备端释放视频流会话
                        SafeReleaseDeviceStream();
                    }

                    // 在UI线程中清空视频窗口
                    if (IsHandleCreated)
                    {
                        // Only the view detach and the black background need the UI thread;
                        // stopping the player continues on the pool thread without waiting for it.
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                // 清空视频窗口的MediaPlayer
                                videoView1.MediaPlayer = null;
                                videoView1.BackColor = Color.Black; // 设置黑色背景，清除最后一帧
                            }
                            catch (Exception ex)
                            {
                                Log.Error("停止播放器时出错: " + ex.Message);
                            }
                        }));
                    }

                    // 在后台线程中停止和释放播放器
                    mp.Stop();

                    // The media is disposed and cleared so that the next PlayStream starts from an
                    // empty player.
                    if (mp.Media != null)
                    {
                        mp.Media.Dispose();
                        mp.Media = null;
                    }
                }
            });
        }
        /// <summary>
        /// 创建实时预览播放器（mp）和回放播放器（mp2）
        /// </summary>
        private void InitializePlayers() // 初始化播放器
        {
            // Each player pair is created only while its LibVLC is null, so repeated calls do
            // nothing once both exist.
            if (libVLC == null)
            {
                libVLC = new LibVLC();
                mp = new MediaPlayer(libVLC);
                // This runs on a pool thread, so the view binding is posted to the UI thread.
                // Without a handle the view stays unbound until PlayStream or PlayFile binds it.
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() => videoView1.MediaPlayer = mp));
            }

            if (libFileVLC == null)
            {
                libFileVLC = new LibVLC();
                mp2 = new MediaPlayer(libFileVLC);
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() => videoView2.MediaPlayer = mp2));
            }
        }

        /// <summary>
        /// 播放TF卡文件（回放播放器独立libFileVLC）
        /// </summary>
        /// <param name="player">用于回放的播放器实例（mp2）</param>
        /// <param name="view">显示视图（VideoView2）</param>
        /// <param name="fileurl">文件URL，格式：http://IP/xxx.mp4</param>
        private void PlayFile(MediaPlayer player, VideoView view, string fileurl)
        {
            // The generation is captured before the stop and the sleep, so a clear that happens
            // during them also cancels this playback.
            int playGen = _playGen;
            // 停止播放器，确保不会卡顿
            if (player != null && player.IsPlaying)
            {
                // The stop and the 100 ms sleep run on the calling thread, which is the UI thread
                // when called from the file list or a thumbnail click.
                player.Stop();
            }

            // 增加短暂延时，确保播放器完全停止
            System.Threading.Thread.Sleep(100);

            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            // Validation, media creation and Play run on a pool thread; only the view binding goes
            // back to the UI thread.
            Task.Run(() =>
            {
                try
                {
                    // 检查播放器是否已初始化
                    if (libFileVLC == null || player == null)
                    {
                        Log.Error("播放器未初始化，跳过回放播放");
                        return;
                    }

                    // 检查播放地址
                    if (string.IsNullOrWhiteSpace(fileurl) || !Uri.IsWellFormedUriString(fileurl, UriKind.Absolute))
                    {
                        // Relative or malformed addresses are rejected. Device paths have their
                        // backslashes turned into slashes before reaching here.
                        Log.Error("无效的播放地址，跳过回放播放: " + fileurl);
                        return;
                    }

                    if (IsDisposed || !IsHandleCreated)
                    {
                        return;
                    }
                    // Invoke waits for the UI thread, so the view is bound and the old media
                    // disposed before the new Media is built.
                    Invoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            // playGen was captured on the calling thread before any background
                            // work. ClearVideoScreen increments _playGen, so a bind queued before
                            // a clear is dropped and cannot rebind a stale file to videoView2.
                            if (playGen != _playGen)
                            {
                                return;
                            }

                            // 唯一可见视频区应为回放 View（实时画面隐藏，避免两路重叠）
                            videoView1.Visible = false;
                            videoView2.Visible = true;
                            videoView2.BringToFront();
                            videoView2.Refresh();

                            // Media left from an earlier file is disposed on the UI thread before
                            // the player is rebound.
                            if (player.Media != null)
                            {
                                player.Media.Dispose();
                                player.Media = null;
                            }

                            view.MediaPlayer = player;

                            // 确保静音状态正确
                            player.Mute = false;
                            // Playback is unmuted at full volume, the opposite of the live preview
                            // settings in PlayStream.
                            player.Volume = 100;
                        }
                        catch (Exception ex)
                        {
                            Log.Error("回放绑定UI异常: " + ex.Message);
                        }
                    }));

                    // The file media belongs to libFileVLC, the playback instance, never to the
                    // live libVLC. The option strings are passed to libVLC as they are.
                    Media media = new Media(libFileVLC, new Uri(fileurl));
                    // Audio is explicitly enabled for playback.
                    media.AddOption(":no-audio=0"); // 明确启用音频解码
                    media.AddOption(":audio-volume=100"); // 设置音频音量为最大

                    // The generation is checked a second time after the Media is built. The media
                    // is disposed here because it was never handed to the player.
                    if (playGen != _playGen)
                    {
                        media.Dispose();
                        return;
                    }
                    player.Play(media);

                    // 延迟检查，确保没有处于静音状态
                    System.Threading.Tasks.Task.Delay(500).ContinueWith(t =>
                    {
                        // The continuation runs on a pool thread about 500 ms after Play. It does
                        // nothing once the form is gone and otherwise re-unmutes through the UI
                        // thread.
                        if (IsDisposed || !IsHandleCreated)
                        {
                            return;
                        }
                        try
                        {
                            BeginInvoke(new MethodInvoker(() =>
                            {
                                if (player.Mute == true)
                                {
                                    Log.Error("音频异常: 播放器仍处于静音状态!");
                                    player.Mute = false;
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            Log.Error("回放播放验证调度异常: " + ex.Message);
                        }
                    });
                }
                catch (Exception ex)
                {
                    Log.Error("回放播放异常: " + ex.Message);
                }
            });
        }

        /// <summary>
        /// 播放实时视频流（RTSP）
        /// 播放前先停止已有播放器；静音播放
        /// </summary>
        /// <param name="player">使用的播放器（mp）</param>
        /// <param name="view">显示用的VideoView</param>
        /// <param name="deviceIP">流地址</param>
        private void PlayStream(MediaPlayer player, VideoView view, string deviceIP)
        {
            // hadPlayer records whether a stream was really stopped, which decides the length of
            // the wait below.
            bool hadPlayer = player != null && player.IsPlaying;
            if (hadPlayer)
            {
                // 只在本次真正停过流才多等
                player.Stop();
            }
            // The wait is 300 ms after a real stop, otherwise 100 ms.
            System.Threading.Thread.Sleep(hadPlayer ? 300 : 100);

            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            // 等待播放器初始化完成（最多5秒）
            for (int i = 0; i < 50 && (libVLC == null || player == null); i++)
            {
                // Polls at most 50 times at 100 ms, so about 5 s, for both libVLC and player to be
                // non-null.
                System.Threading.Thread.Sleep(100);
            }

            if (libVLC == null || player == null)
            {
                Log.Error("播放器未就绪，跳过本次实时预览起播");
                return;
            }
            // 绑定显示视图只允许 UI 线程
            try
            {
                // Invoke blocks the worker until the UI thread has switched views and bound the
                // player, so Play below starts on a bound view. An exception here aborts this
                // start.
                Invoke(new MethodInvoker(() =>
                {
                    // 唯一可见视频区应为实时 View
                    videoView2.Visible = false;
                    videoView1.Visible = true;
                    videoView1.BringToFront();
                    videoView1.Refresh();

                    // 释放上一次媒体资源（Stop 不会释放 Media）
                    if (player != null && player.Media != null)
                    {
                        // Stop does not release the previous Media, so it is disposed here before
                        // rebinding.
                        player.Media.Dispose();
                    }

                    view.MediaPlayer = player;

                    // Live preview is always muted. File playback unmutes instead.
                    player.Mute = true;
                    player.Volume = 0; // 设置音量为0，确保没有噪音
                }));
            }
            catch (Exception ex)
            {
                Log.Error("实时预览界面绑定异常: " + ex.Message);
                return;
            }

            try
            {
                // A malformed address makes new Uri throw, which is logged and stops this start
                // without scheduling a retry check. :no-audio drops the audio track for the live
                // stream.
                Media media = new Media(libVLC, new Uri(deviceIP));
                media.AddOption(":no-audio");
                player.Play(media);
            }
            catch (Exception ex)
            {
                Log.Error("实时预览起播异常: " + ex.Message);
                return;
            }

            // 异步检查播放状态，未播放则重试
            Task.Delay(1500).ContinueWith(t =>
            {
                try
                {
                    if (IsDisposed || !IsHandleCreated) return;
                    // ClearVideoScreen sets this flag, so a check already scheduled will not
                    // restart a stream that was cleared for the next device or a network change.
                    // It is checked again after the backoff sleep, because a clear can land during
                    // that wait.
                    if (_realtimeRetrySuppressed)
                    {
                        return;
                    }
                    // A stream that is playing at the 1.5 s check ends the chain, and the retry
                    // counter is left as it is.
                    if (player != null && player.IsPlaying)
                    {
                        return;
                    }
                    // 自动重试有上限，避免频繁 Stop/Release 拖慢机器
                    if (Interlocked.Increment(ref _realtimeRetryCount) > MaxRealtimeRetry)
                    {
                        Log.Error($"实时预览自动重试已达上限({MaxRealtimeRetry})次，停止重试");
                        return;
                    }
                    // Example: the first failed check raises the count to 1, stops the player,
                    // waits 300 ms, switches to the standard address and starts again, which
                    // schedules another check. A fourth failure makes the count 4, more than 3,
                    // and the chain ends.
                    StopAndDisposePlayer(player);
                    // Backoff grows with each retry: 300 ms before the first, 600 ms before the
                    // second and 900 ms before the third. The counter is read after the increment,
                    // so each continuation waits according to its own place in the sequence.
                    System.Threading.Thread.Sleep(300 * _realtimeRetryCount); // 退避
                    if (_realtimeRetrySuppressed)
                    {
                        return;
                    }
                    // 首次重试改用标准 RTSP 地址
                    if (_realtimeRetryCount == 1)
                    {
                        // From the first retry on, rtspurl holds the fixed standard address;
                        // getrtsprul can replace it again for the next device.
                        rtspurl = RtspStreamUrl;
                    }
                    // The retry uses the field mp and videoView1, not the player that was passed
                    // in.
                    PlayStream(mp, videoView1, rtspurl);
                }
                catch (Exception ex)
                {
                    Log.Error("实时预览重试异常: " + ex.Message);
                }
            });
        }

        
        /// <summary>
        /// 刷新并显示RTSP实时视频（播放前先停止旧播放并让设备退出设置/回放模式）
        /// </summary>
        private void showRTSPvideo()
        {
            // These reset before anything else so that a fresh preview gets its full three retries
            // and is not stopped by a suppression left over from a clear.
            _realtimeRetrySuppressed = false;
            _realtimeRetryCount = 0;
            Log.Error("准备开始showRTSPvideo:");

            // hadPlayer is read before the stop so that the 150 ms settle wait is spent only when
            // a stream or media really existed.
            bool hadPlayer = mp != null && (mp.IsPlaying || mp.Media != null);
            StopAndDisposePlayer(mp);
            if (hadPlayer)
            {
                // 有真实停流时再短等
                System.Threading.Thread.Sleep(150);
            }

            // The device is taken out of settings mode, which tests 1 and 4 enter, and out of
            // playback mode, which the file list enters, before the RTSP stream is requested. Each
            // of these calls may retry up to three times.
            AutoTestCMD($"http://{cameraIp}", $"/app/setting?param=exit", "result", "");
            System.Threading.Thread.Sleep(100);
            AutoTestCMD($"http://{cameraIp}", $"/app/playback?param=exit", "result", "");
            System.Threading.Thread.Sleep(100);
            PlayStream(mp, videoView1, rtspurl);

        }

        /// <summary>
        /// 窗体关闭后清理静态引用
        /// </summary>
        private void ProductICatchSigleWifiAPTestForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears the shared device address list before the single instance is disposed.
            GlobalVars.deviceIPlist.Clear();
            // The static reference is cleared so the next CreateSingleInstrance call builds a new
            // form.
            frm.Dispose();
            frm = null;
        }

        /// <summary>
        /// 获取RTSP实时视频流地址：http://IP/app/getmediainfo
        /// </summary>
        private void getrtsprul()
        {
            try
            {
                // The request goes to the camera address chosen by the connect loop, with the
                // normal 3 s timeouts and retries.
                string sourceURL = $"http://{cameraIp}/app/getmediainfo";
                string result = HttpGetDeviceCmd(sourceURL);
                if (string.IsNullOrEmpty(result))
                {
                    Log.Error("获取实时流地址失败(空响应)：" + sourceURL);
                    return;
                }
                JObject json = JObject.Parse(result);
                // 设备返回 result 字段，0 表示成功
                if (json["result"] != null && (int)json["result"] != 0)
                {
                    // Example: {"result":-1} logs the failure and keeps the current rtspurl. A
                    // non-numeric result makes the int cast throw, and the catch below logs it.
                    Log.Error("获取实时流地址失败(result=" + (int)json["result"] + ")：" + result);
                    return;
                }
                // rtsp 在嵌套对象 info 内：{"info":{"rtsp":"rtsp://192.168.169.1/H264"},"result":0}
                JToken info = json["info"];
                // The address is read from info.rtsp. If it is empty, the previous rtspurl is
                // kept.
                string rtsp = (info != null && info["rtsp"] != null) ? info["rtsp"].ToString() : "";
                if (!string.IsNullOrEmpty(rtsp))
                {
                    rtspurl = rtsp;
                    Log.Information("已从设备获取实时流地址：" + rtspurl);
                }
                else
                {
                    Log.Error("获取实时流地址失败(info.rtsp 为空)：" + result);
                }
            }
            catch (Exception ex)
            {
                Log.Error("获取实时流地址异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 开始一台设备的测试流程
        /// </summary>
        /// <param name="ip">设备IP（摄像机地址）</param>
        /// <param name="ssids">设备SSID</param>
        private async void DoTestGrid1(string ip, string ssids)
        {
            // A test already running ignores further starts until dotesting1 is cleared.
            if (dotesting1)
            {
                // The start is dropped silently; the connect loop has already marked the device as
                // connected.
                return;
            }
            // 等3秒，等待设备连接稳定
            await Task.Delay(3 * 1000);

            // 全部初始化，准备开始测试
            CurrentTestOrderSort1 = 0;
            // dotesting1 stays true until AdvanceToNextDevice, UpdateTestStatus or button1_Click
            // clears it.
            dotesting1 = true;
            // testip1 and testSSID1 describe the device under test. testSSID1 is sent as ProductId
            // and added to testedList when the device is finished.
            testip1 = ip;
            testSSID1 = ssids;
            // Each step is awaited in its own Task.Run, so the steps run one after another on pool
            // threads and the blocking calls inside them stay off the UI thread.
            await System.Threading.Tasks.Task.Run(() =>
            {
                initDataGrid();
            });
            await System.Threading.Tasks.Task.Run(() =>
            {
                getrtsprul();
            });
            await System.Threading.Tasks.Task.Run(() =>
            {
                showRTSPvideo();
            });
            // The steps run in this order: reset the grid, read the RTSP address, start the
            // preview, then send the HTTP tests. The preview is already playing when test 20 needs
            // it.
            await System.Threading.Tasks.Task.Run(() => StartAutoTest1(testip1));
        }

        /// <summary>
        /// 刷新左侧设备树
        /// 把查找到的所有设备WiFi按信号分色显示
        /// </summary>
        private async void refreshTree()
        {
            // 软件关闭后，将直接返回
            if (stopScam)
            {
                // When scanning has been stopped, the tree is emptied instead of redrawn.
                tvTree.BeginUpdate();
                tvTree.Nodes.Clear();
                tvTree.EndUpdate();
                tvTree.Refresh();
                return;
            }


            // 把查找到的所有设备展示出来
            // The connect loop holds lockerCheck across a whole join and calls Invoke on this
            // thread inside it, so a busy lock skips this refresh instead of waiting.
            List<KeyValuePair<string, DevWifi>> wifiArr;
            if (!Monitor.TryEnter(lockerCheck)) return;
            // The dictionary is copied under the lock and the tree is built from that copy, so the
            // lock is not held while controls are updated.
            try { wifiArr = DevWifiList.ToList(); } finally { Monitor.Exit(lockerCheck); }

            tvTree.BeginUpdate();

            tvTree.Nodes.Clear();

            // Every refresh rebuilds one root node with one child per candidate SSID.
            TreeNode current = new TreeNode("机器Wifi");

            tvTree.Nodes.Add(current);


            Log.Information("找到机器SSID 个数 " + wifiArr.Count);
            foreach (var pair in wifiArr)
            {
                string ssid = pair.Key;
                var wifi = pair.Value;
                // Example: an SSID with signal -55 is shown as "<ssid> 信号:-55".
                TreeNode wifiNode = new TreeNode(ssid + " 信号:" + wifi.Signal);
                // Signal maps to an icon as follows: above -60 is image 1, above -70 is image 2,
                // anything else is image 3. For example, -55 gives 1, -65 gives 2 and -75 gives 3.
                var imageindex = wifi.Signal > -60 ? 1 : wifi.Signal > -70 ? 2 : 3;
                wifiNode.SelectedImageIndex = imageindex;
                wifiNode.ImageIndex = imageindex;
                current.Nodes.Add(wifiNode);
            }
            tvTree.ExpandAll();
            tvTree.EndUpdate();
            tvTree.Refresh();

            
        }

        /// <summary>
        /// 扫描WiFi列表：过滤并保存符合条件的设备
        /// （信号+指定前缀）
        /// </summary>
        private void ScanWifiList()
        {
            // Only adapter 0, the scan adapter, is used; adapter 1 stays free for the device
            // connection.
            Log.Information("ScanWifiList " + WifiDevice.List(LocalnetworkInterfacelist[0].Name).Count);
            // 1.遍历每张卡的WiFi
            foreach (WifiDevice dev in WifiDevice.List(LocalnetworkInterfacelist[0].Name))
            {
                Log.Information("dev= " + dev.Name + " ss=" + LocalnetworkInterfacelist[0].Name);

                // Networks are walked strongest first.
                foreach (Wifi info in dev.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray())
                {
                    // string.Contains is ordinal and case-sensitive, so the prefix must match
                    // exactly as typed; an empty prefix matches every SSID.
                    if ((info != null) && info.SSID.Contains(wifipre))// 1.要求是同样wifi前缀
                    {
                        // The whole check-and-update for one network runs under lockerCheck, so it
                        // does not interleave with the connect loop's walk over the same
                        // dictionary.
                        lock (lockerCheck)
                        {
                        if (DevWifiList.ContainsKey(info.SSID))
                        {
                            // Magnitudes are compared. With wifidb at -60, a reading of -65 gives
                            // 65 > 60 and the network is dropped, while -55 is kept. A reading
                            // exactly at the threshold is kept.
                            if (Math.Abs(info.Signal) > Math.Abs(wifidb))  // 信号弱于阈值则移除
                            {
                                DevWifiList.Remove(info.SSID);
                            }
                            else
                               if (DevWifiList.GetValueOrDefault(info.SSID) is DevWifi _wifidev) _wifidev.Signal = info.Signal;  // 更新信号强度
                        }
                        else
                        if (!testedList.Contains(info.SSID)) // 1.要求是未测试过的wifi
                        {
                            // Example: with wifidb at -50, a new SSID at -48 is added and one at
                            // -52 is ignored until it reads -50 or stronger.
                            if (Math.Abs(info.Signal) <=Math.Abs(wifidb))
                            {
                                Log.Information("找到机器SSID " + info.SSID);
                                DevWifi wifi1 = new DevWifi();
                                wifi1.Signal = info.Signal;
                                wifi1.SSID = info.SSID;
                                wifi1.BSSID = info.BSSID;
                                wifi1.testcout = 1;
                                lock (lockerCheck)// 获取独占式控制
                                {
                                    // The key is checked again under the lock, because the connect
                                    // loop and other scans share this dictionary.
                                    if (DevWifiList.GetValueOrDefault(info.SSID) == null)
                                    {
                                        DevWifiList.Add(info.SSID, wifi1);
                                    }
                                }
                            }
                        }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 扫描定时器：扫描WiFi列表 + 刷新设备树
        /// </summary>
        private void WifiTimer_Tick(object sender, EventArgs e)
        {
            // Nothing is scanned until a prefix has been set.
            if (wifipre != "") // 要设定wifi关键字符才开始扫描wifi
            {
                // The scan runs on a pool thread so the UI tick does not block. Any scan exception
                // is swallowed and the next tick simply tries again.
                Task.Run(() =>
                {
                    try
                    {
                        // Scanning only happens once at least two adapters are known.
                        if (LocalnetworkInterfacelist.Count > 1)
                        {
                            // Snapshoot2 is given the prefix and the scan adapter's name before
                            // the network list is read.
                            WifiApi.Snapshoot2(wifipre, LocalnetworkInterfacelist[0].Name);
                            ScanWifiList();
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
                // The tree is refreshed without waiting for the scan task, so it shows the list as
                // of the previous scan.
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        refreshTree();
                    }));
            }

        }


        /// <summary>
        /// 窗体显示事件
        /// 1.读取配置
        /// 2.检查并选择无线网卡
        /// 3.检查可用测试数量
        /// 4.初始化播放器并自动开始搜索
        /// </summary>
        private async void ProductICatchSigleWifiAPTestForm_Shown(object sender, EventArgs e)
        {
            // Row adding and column sorting are turned off so that row order stays the test order
            // used by doManualtest1 and sumtestResult.
            dtGridView1.AllowUserToAddRows = false;
            //列禁止排序
            foreach (DataGridViewColumn dd in dtGridView1.Columns)
            {
                dd.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // 读取配置
            string configFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
            // Values saved by button1_Click in config.ini prefill the prefix and password; a
            // missing or empty value leaves the textbox as it is.
            string wifiname = GlobalVars.ReadIniValue(configFilePath, "UserSettings", "wifiname");
            string wifipassword = GlobalVars.ReadIniValue(configFilePath, "UserSettings", "wifipassword");
            if (wifiname != null && wifiname != "")
            {
                textBoxwifi.Text = wifiname;
            }
            if (wifipassword != null && wifipassword != "")
            {
                textBoxpaswd.Text = wifipassword;
            }

            // state 0 is what lets the connect loop pick a device; the loop sets 1 once a device
            // is connected.
            deviceModel1 = new DeviceModel();

            deviceModel1.NO = 1;
            deviceModel1.state = 0;

            // 1.获取本机无线网卡
            LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames("");
            // At least two wireless adapters are required. Index 0 scans and index 1 connects to
            // the device.
            if (LocalnetworkInterfacelist.Count <= 1)
            {
                // Fewer than two adapters closes the form from inside Shown, and the rest of this
                // method is skipped.
                AutoClosingMessageBox.Show("至少要有2个无线网卡才能测试", "提示", 5000);
                Close();
                return;
            }

            // The detected list is replaced by the configured pair, with the internet adapter at
            // index 0 and the device adapter at index 1.
            IList<WirelessNetworkInterface> resolvedInterfaces = LoadConfiguredNetworkInterfaces();
            if (resolvedInterfaces == null)
            {
                AutoClosingMessageBox.Show("未完成无线网卡设置，无法继续测试", "提示", 5000);
                Close();
                return;
            }
            LocalnetworkInterfacelist = resolvedInterfaces;

            // 2.断开第2个无线网卡的连接，准备连接设备
            if (LocalnetworkInterfacelist.Count >= 2)
            {
                // The device adapter is disconnected on a pool thread before scanning starts, so
                // that it is free to join a device hotspot.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    return WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                });

                labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
            }

            btnSerach.Text = "开始测试";
            btnSerach.ForeColor = Color.Green;
            btnSerach.Font = new Font(btnSerach.Font, FontStyle.Bold);
            btnSerach.Enabled = true;

            // 2.1 检查可用测试数量
            try
            {
                if (GlobalVars.IsSelfCreate)
                {
                    var httpClientFactory = _serviceProvider.GetService<System.Net.Http.IHttpClientFactory>();
                    var rechargeList = await _accountService.GetRechargeRecordsAsync(httpClientFactory, GlobalVars.AccessToken);
                    // A null recharge list is treated as empty, which makes purchased 0 and then
                    // closes the form unless tested is negative.
                    long purchased = (rechargeList ?? new List<RechargeRecordItem>())
                        .Where(r => r.status == 1).Sum(r => r.quantity);
                    long tested = await _accountService.GetTestedMachineCountAsync(httpClientFactory, GlobalVars.AccessToken);
                    long available = purchased - tested;
                    // The available count is purchased minus tested, where only recharge records
                    // with status 1 count toward purchased. For example, 100 purchased and 95
                    // tested leaves 5, which shows a warning. Zero or less closes the form. If the
                    // check throws, it is only logged and testing goes on.
                    if (available <= 0)
                    {
                        AutoClosingMessageBox.Show("可用测试数量为0，无法继续测试，请联系管理员充值。", "提示", 5000);
                        Close();
                        return;
                    }
                    if (available < 10)
                    {
                        AutoClosingMessageBox.Show($"可用测试数量剩余{available}个了，请及时充值。", "提示", 5000);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("检查可用测试数量失败: " + ex.Message);
            }

            // 3.读取搜索条件
            try
            {
                wifipre = textBoxwifi.Text;
                // If parsing fails, the earlier prefix and threshold stay in place.
                wifidb = float.Parse(textBoxDB.Text);
            }

            catch (Exception)
            {
                textBoxwifi.Focus();
                MessageBox.Show("请输入正确的wifi前缀");
            }
            // 4.Dpi缩放后获取元素信息错位
            try
            {
                // The process is made DPI-aware; a failure is only logged.
                WinAPI.SetProcessDPIAware();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
            getlocalIP();
            txtIP.Text = "本机IP：" + GlobalVars.localIP;

            // playersReady is assigned before it is awaited, so FormClosing waits on the same
            // task. Exceptions are swallowed inside, so the task always completes.
            await (playersReady = System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    InitializePlayers(); //初始化视频播放器
                }
                catch (Exception)
                {
 
                }
            }));
            if (textBoxwifi.Text != "")
            {
                // With a saved prefix, testing starts automatically as if the operator had clicked
                // the button.
                btnSerach.PerformClick();
            }
            return;

        }
        /// <summary>
        /// 从 appsettings.json 读取配置的无线网卡；配置无效或为空时弹窗让操作员选择
        /// PC 重启后无线网卡可能变化，配置会失效；弹窗选择后写回 appsettings.json 持久化。
        /// </summary>
        /// <returns>按"上网卡在前、设备卡在后"排序的两张卡；
        /// null 表示操作员取消（或配置仍无效）</returns>
        private IList<WirelessNetworkInterface> LoadConfiguredNetworkInterfaces()
        {
            // appsettings.json is looked up in the current working directory, while config.ini is
            // looked up in the application base directory.
            string appsetingPath = Path.Combine(Directory.GetCurrentDirectory(), "appsettings.json");
            // The configuration is reloaded each round, because the dialog writes
            // appsettings.json. Cancelling returns null, and so do three rounds that never produce
            // a valid pair.
            for (int round = 1; round <= 3; round++)
            {
                // 重新读取配置（弹窗保存后重新加载校验）
                (_configuration as IConfigurationRoot)?.Reload();
                // WLANNet names the internet adapter and WLANDevice names the device adapter; both
                // are read as top-level keys.
                string wlanNet = _configuration?["WLANNet"] ?? "";
                string wlanDevice = _configuration?["WLANDevice"] ?? "";

                // 枚举当前本机的无线网卡
                IList<WirelessNetworkInterface> localNics =
                    WifiConnector.GetLocalNetworkInterfaceNames("");

                if (!string.IsNullOrWhiteSpace(wlanNet) && !string.IsNullOrWhiteSpace(wlanDevice))
                {
                    // Names are compared exactly and case-sensitively against the adapters
                    // enumerated this round.
                    WirelessNetworkInterface netNic = localNics.FirstOrDefault(item => item.Name == wlanNet);
                    WirelessNetworkInterface deviceNic = localNics.FirstOrDefault(item => item.Name == wlanDevice);
                    // Both names must resolve to two different adapters. The returned order is
                    // internet adapter first, device adapter second.
                    if (netNic != null && deviceNic != null && !ReferenceEquals(netNic, deviceNic))
                    {
                        return new List<WirelessNetworkInterface> { netNic, deviceNic };
                    }
                    // A configured pair that cannot be resolved is reported, and then the
                    // selection dialog is shown.
                    Log.Error("配置的无线网卡在本机找不到 WLANNet=" + wlanNet + " WLANDevice=" + wlanDevice);
                    AutoClosingMessageBox.Show("appsettings.json 里配置的无线网卡在本机不存在，请重新选择", "提示", 3000);
                }

                // 弹窗让操作员选择（保存时写回 appsettings.json 持久化）
                using (WifiAdapterForm adapterForm = new WifiAdapterForm(localNics, appsetingPath))
                {
                    // OK loops back to reload and validate what the dialog saved; anything else
                    // returns null and Shown closes the form.
                    if (adapterForm.ShowDialog(this) != DialogResult.OK)
                    {
                        Log.Error("操作员取消了无线网卡设置");
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 数据网格数据错误处理事件
        /// </summary>
        private void ipGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Log.Error(e.Exception.ToString());
        }

        #endregion

        // ==================== WiFi检测与连接 ====================
        /// <summary>
        /// 获取指定网卡的默认网关地址（即设备热点地址）
        /// 网关需与本机IP在同一网段
        /// </summary>
        private string GetAdapterDefaultGateway(string adapterName)
        {
            // Any failure while enumerating adapters is logged and yields null, and the caller
            // then falls back to the fixed camera address.
            try
            {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Adapters that are not Up are skipped, so a device adapter that has not
                    // finished connecting gives no gateway.
                    if (nic.OperationalStatus != OperationalStatus.Up) continue;
                    if (!string.Equals(nic.Name, adapterName, StringComparison.OrdinalIgnoreCase)) continue;
                    var props = nic.GetIPProperties();
                    // The adapter's first IPv4 unicast address is used as the local address for
                    // the subnet test.
                    string localIpStr = props.UnicastAddresses
                        .FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                        ?.Address?.ToString();
                    foreach (var gw in props.GatewayAddresses)
                    {
                        if (gw.Address.AddressFamily != AddressFamily.InterNetwork) continue;
                        // 热点网关必须在本机同网段
                        if (string.IsNullOrEmpty(localIpStr) || IsSameSubnet(gw.Address, IPAddress.Parse(localIpStr)))
                            return gw.Address.ToString();
                    }
                    // Only the adapter with the matching name is examined. The search stops there
                    // even if no gateway matched.
                    break;
                }
            }
            catch (Exception ex) { Log.Error("GetAdapterDefaultGateway: " + ex.Message); }
            return null;
        }

        /// <summary>
        /// Compares only the first three octets, as a fixed /24, without looking at the real mask.
        /// IPv6 addresses have 16 bytes and always give false.
        /// </summary>
        private static bool IsSameSubnet(IPAddress a, IPAddress b)
        {
            var aBytes = a.GetAddressBytes();
            var bBytes = b.GetAddressBytes();
            return aBytes.Length == 4 && bBytes.Length == 4 &&
                   aBytes[0] == bBytes[0] && aBytes[1] == bBytes[1] && aBytes[2] == bBytes[2];
        }

        /// <summary>
        /// 检查是否需要连接新的测试WiFi并开始测试（每2秒循环）
        /// 包含：WiFi连接建立、触发测试流程
        /// </summary>
        private async void CheckDoConnetWifiAndTest()
        {
            // This loop reschedules itself every 2 s for as long as the form lives. A connection
            // is only attempted while deviceModel1.state is 0 or 3, and at most one SSID is tried
            // per pass.
            if (DevWifiList.Count>0)
            {
                // The lock is held through the disconnect, connect and gateway lookup, so scans
                // wait and refreshTree skips until the attempt is done.
                lock (lockerCheck)
                {
                    foreach (string ssid in DevWifiList.Keys)
                    {
                        DevWifi devwifi = DevWifiList[ssid];
                        if (devwifi != null)
                        {
                            // 未连接且不是当前设备的wifi才去连接
                            if (!devwifi.isConnected && ssid!= deviceModel1.wifiname)
                            {
                                // Example: with state 1 while a device is under test, every
                                // candidate is passed over until the state returns to 0.
                                if (deviceModel1.state == 0|| deviceModel1.state == 3)
                                {
                                    if (LocalnetworkInterfacelist.Count > 1)
                                    {
                                        string wifinamelast = LocalnetworkInterfacelist[1].SSID;
                                        Log.Error("系统断开 wifi " + LocalnetworkInterfacelist[1].Name);
                                        // 断网前先让设备与主机的视频会话结束
                                        StopStreamsBeforeNetworkChange();
                                        // The adapter is disconnected and the profile set to
                                        // auto-connect before the connect call for the new SSID.
                                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                                        WifiConnector.EnableAutoConnect(LocalnetworkInterfacelist[1].Name, ssid);
                                        bool bret = false;
                                        // A non-empty password uses the password variant;
                                        // otherwise the open-network variant is called.
                                        if (textBoxpaswd.Text.Trim() != "")
                                        {
                                            bret = WifiConnector.ConnectToWifiByAPIWithPaswd(LocalnetworkInterfacelist[1].Name, ssid, textBoxpaswd.Text.Trim());
                                        }
                                        else
                                        {
                                            bret = WifiConnector.ConnectToWifiByAPI(LocalnetworkInterfacelist[1].Name, ssid, textBoxpaswd.Text.Trim());
                                        }
                                        if (bret)
                                        {
                                            Log.Error("ConnectToWifiByAPI 完成");
                                            // The joined SSID is recorded on the adapter object;
                                            // UpdateTestStatus and AdvanceToNextDevice clear it
                                            // again.
                                            LocalnetworkInterfacelist[1].SSID = ssid;
                                                var gw = GetAdapterDefaultGateway(LocalnetworkInterfacelist[1].Name);
                                                // The device adapter's gateway is taken as the
                                                // camera address. When no matching gateway is found,
                                                // the fixed default address is used.
                                                cameraIp = Public.DeviceHost(string.IsNullOrEmpty(gw) ? "192.168.169.1" : gw);
                                                 string testip = cameraIp;
                                                if (testip != "")
                                                {
                                                    // state 1 and isConnected stop both this loop and
                                                    // later passes from connecting again until the
                                                    // device is finished.
                                                    deviceModel1.wifiname = ssid;
                                                    deviceModel1.macid = devwifi.BSSID;
                                                    deviceModel1.state = 1;
                                                    devwifi.isConnected = true;
                                                    if (IsHandleCreated)
                                                        BeginInvoke(new MethodInvoker(() =>
                                                        {
                                                            labeldeviceNo1.Text = ssid;
                                                            labelresult.Text = "正在测试";
                                                            // upload and lastTestResult are cleared so that
                                                            // buttonNext_Click does not resubmit the previous
                                                            // device's result.
                                                            upload = false;
                                                            lastTestResult = "";
                                                        }));

                                                    // The test is started without awaiting, so this pass
                                                    // finishes and reschedules while the test runs.
                                                    System.Threading.Tasks.Task.Run(() => DoTestGrid1(testip, ssid));// 开始测试
                                                }
                                        }
                                        else
                                        {
                                            lock (lockerCheck)
                                            {
                                                // The lock is re-entrant, so taking it again here is
                                                // allowed. The break that follows keeps the
                                                // dictionary enumerator from moving on after this
                                                // removal.
                                                DevWifiList.Remove(ssid);
                                            }
                                            // The failed SSID is dropped from the candidates but
                                            // not added to testedList, so a later scan can find it
                                            // again.
                                            AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                        }
                                        // Only one connection attempt is made per pass, whether it
                                        // succeeds or fails.
                                        break;
                                    }
                                }

                                
                            }
                        }
                    }
                }
            }

            await System.Threading.Tasks.Task.Delay(2 * 1000);
            // Once scanning has been stopped, no further pass is scheduled and the loop ends.
            if (stopScam) return;
            // The next pass is scheduled after the delay, not on a timer, so passes never overlap.
            await System.Threading.Tasks.Task.Run(() => CheckDoConnetWifiAndTest());             
        }

        /// <summary>
        /// 开始测试/刷新按钮事件
        /// 保存搜索条件，清空已测列表，启动扫描定时器和连接测试循环
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // An unparsable threshold shows a message and returns before any state changes.
                // DeleteAllwifi is called with the new prefix before the search restarts.
                wifipre = textBoxwifi.Text;
                wifidb = float.Parse(textBoxDB.Text);
                WifiConnector.DeleteAllwifi(wifipre);
            }
            catch (Exception)
            {
                MessageBox.Show("请输入正确的字符");
                return;
            }
            // Clearing testedList lets devices already tested in this session be found and tested
            // again.
            testedList.Clear();
            if (wifipre != "")
            {
                // The prefix and the trimmed password are saved to config.ini so that Shown can
                // prefill them next time.
                string configFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
                GlobalVars.WriteIniValue(configFilePath, "UserSettings", "wifiname", wifipre);
                GlobalVars.WriteIniValue(configFilePath, "UserSettings", "wifipassword", textBoxpaswd.Text.Trim());
                // 正在播放时先清屏并等待停流完成
                bool pushingUI = (mp != null && (mp.IsPlaying || mp.Media != null)) ||
                                 (mp2 != null && (mp2.IsPlaying || mp2.Media != null));
                // ClearVideoScreen bumps _playGen and suppresses preview retries before the
                // players stop, so no pending start brings an old stream back.
                ClearVideoScreen();
                if (pushingUI) await Task.Delay(250); // 让 stop/release 先走
                labeldeviceNo1.Text = "";
                // The device state is reset so that the connect loop can pick a new device on its
                // next pass.
                deviceModel1.wifiname = "";
                deviceModel1.state = 0;
                dotesting1 = false;
                testip1 = "";
                testSSID1 = "";
                // Enabling WifiTimer starts the scan and tree-refresh ticks.
                WifiTimer.Enabled = true;
                stopScam = false;
                btnSerach.Text = "刷新";
                // 连接循环只启动一次，之后每2秒自己重排
                if (!connectLoopStarted)
                {
                    // The flag is set before the await, so a second click while the first loop is
                    // starting does not start another loop.
                    connectLoopStarted = true;
                    await System.Threading.Tasks.Task.Run(() => CheckDoConnetWifiAndTest());// 开始测试
                }
            }

        }
        // 点击事件
        /// <summary>
        /// 刷新RTSP视频按钮事件
        /// </summary>
        private async void btnrefresh1_Click(object sender, EventArgs e)
        {
            // The preview refresh runs on a pool thread because showRTSPvideo blocks on HTTP calls
            // and sleeps.
            await System.Threading.Tasks.Task.Run(() => showRTSPvideo());
        }

        private void btnfullscren1_Click(object sender, EventArgs e)
        {
        }

        // 其他事件
        /// <summary>
        /// WiFi前缀文本框 - 回车跳转到密码框
        /// </summary>
        private void textBoxwifi_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the prefix box moves to the password box; Enter there starts the search.
            if (e.KeyCode == Keys.Enter)
            {
                textBoxpaswd.Focus();
            }
        }
        /// <summary>
        /// WiFi密码文本框 - 回车触发搜索
        /// </summary>
        private void textBoxpaswd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnSerach.PerformClick();
            }
        }

        /// <summary>
        /// 更新测试状态（设备断开连接时调用）
        /// 清空所有连接信息和测试数据
        /// </summary>
        public Task UpdateTestStatus(string deviceNo, int newValue)
        {
            // The reset applies only when the disconnect is for the device currently shown.
            if (newValue == -1 && labeldeviceNo1.Text == deviceNo)
            {
                // 停止播放器
                StopPlayer1();
                // The test state is cleared so that a later DoTestGrid1 is no longer blocked by
                // dotesting1.
                testip1 = "";
                testSSID1 = "";
                dotesting1 = false;
                LocalnetworkInterfacelist[1].SSID = "";
                deviceModel1.wifiname = "";
                deviceModel1.macid = "";
                deviceModel1.state = 0;
                // 自动断开设备连接
                if (LocalnetworkInterfacelist.Count() == 2)
                {
                    // The device adapter is disconnected only when exactly two adapters are in the
                    // list.
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                }
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        // Clearing the grid and the device label is posted to the UI thread, since
                        // this may be called from another thread.
                        dtGridView1.Rows.Clear();
                        labeldeviceNo1.Text = "";
                    }));
            }
            // All work is synchronous apart from the posted UI updates, so an already completed
            // task is returned.
            return Task.CompletedTask;
        }

        #region 录像倒计时



        /// <summary>
        /// Each call adds a new red label centred in panel8 and a new 900 ms timer that counts it
        /// down from 3.
        /// </summary>
        private void InitializeCountdown()
        {
            // 初始化倒计时标签
            remainingSeconds = 3;
            countdownLabel = new Label
            {
                AutoSize = true,
                Font = new Font("Arial", 48, FontStyle.Bold),
                ForeColor = Color.Red,
                BackColor = System.Drawing.Color.Transparent,
                Text = remainingSeconds.ToString()
            };

            // 将标签添加到视频控件上
            panel8.Controls.Add(countdownLabel);
            countdownLabel.BringToFront();
            countdownLabel.Location = new Point(
                (panel8.Width - countdownLabel.Width) / 2,
                (panel8.Height - countdownLabel.Height) / 2);




            // 初始化定时器
            countdownTimer = new System.Windows.Forms.Timer();
            countdownTimer.Start();             // 启动定时器
            countdownTimer.Interval = 900;  // 间隔（毫秒）
            // With a 900 ms interval, the label steps 3→2→1→0 in about 2.7 s.
            countdownTimer.Tick += CountdownTimer_Tick;
            countdownLabel.Text = remainingSeconds.ToString();

        }

        /// <summary>
        /// 定时器事件
        /// </summary>
        private void CountdownTimer_Tick(object sender, EventArgs e)
        {
            // 更新剩余时间
            remainingSeconds--;


            // The tick already runs on the UI thread; the label text is updated through a post
            // queued after this handler.
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(() =>
                {
                    countdownLabel.Text = remainingSeconds.ToString();
                }));

            // 如果剩余时间小于等于0，移除标签并释放定时器
            if (remainingSeconds <= 0)
            {
                // At zero the label is detached and disposed, and the timer is disposed, which
                // also stops it.
                if (countdownLabel != null && countdownLabel.Parent != null)
                {
                    // 从父容器中移除标签
                    countdownLabel.Parent.Controls.Remove(countdownLabel);
                }
                countdownLabel?.Dispose();
                countdownTimer.Dispose();

            }

        }

        #endregion


        #region TF卡获取文件列表


        /// <summary>
        /// Uses the slow single-attempt path because the URL contains getfilelist. Example:
        /// {"info":[{"files":[{"name":"a\\b.mp4","size":"1","createtime":"t","type":"v"}]}]} gives
        /// one FileModel named b.mp4 with FPATH a\b.mp4.
        /// </summary>
        private List<FileModel> ICathGetFilelist(string httpip, string httpcmd)
        {
            try
            {
                string result = HttpGetDeviceCmd(httpip + httpcmd);
                if (string.IsNullOrEmpty(result))
                {
                    // The result is null for an empty response or an exception, and an empty list
                    // for a non-JSON body.
                    return null;
                }
                if (result != null)
                {
                    // 解析文件列表 {"info":[{"files":[{"name":...,"size":...,"createtime":...,"type":...}]}]}
                    List<FileModel> _files = new List<FileModel>();
                    if (result.TrimStart().StartsWith("{"))
                    {
                        JObject json = JObject.Parse(result);

                        // A missing info, or an info that is not an array, yields an empty list
                        // rather than null.
                        JArray fileArray = json["info"] as JArray;
                        if (fileArray != null)
                        {
                            foreach (JToken item in fileArray)
                            {
                                JArray files = item["files"] as JArray;
                                if (files != null)
                                {
                                    foreach (JToken i in files)
                                    {
                                        // NAME is the file name only, while FPATH keeps the device
                                        // path used for playback.
                                        _files.Add(new FileModel()
                                        {
                                            NAME = Path.GetFileName(i["name"]?.ToString()) ?? "",
                                            FPATH = i["name"]?.ToString() ?? "",
                                            SIZE = i["size"]?.ToString() ?? "",
                                            TIMECODE = i["createtime"]?.ToString() ?? "",
                                            ATTR = i["type"]?.ToString() ?? ""
                                        });
                                    }
                                }
                            }
                        }
                        return _files;
                    }
                    else
                    {
                        return _files;
                    }

                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"ICathGetFilelist 失败: {httpip}{httpcmd} => {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Only read and written from posts to the UI thread in this class, so requests from btnSD
        /// and test 23 do not overlap.
        /// </summary>
        private bool _getFilelistBusy = false;

        /// <summary>
        /// 获取TF卡文件列表（getfilelist），逐个加载缩略图并播放最新文件
        /// </summary>
        private async void GetFilelistProccess()
        {
            // The busy flag clears once the background task ends. The UI build it queued may still
            // be running at that point.
            if (_getFilelistBusy)
            {
                Log.Error("获取文件列表任务进行中，忽略重复触发");
                return;
            }
            _getFilelistBusy = true;
            try
            {
            await Task.Run(async () =>
            {
                // The device is put into playback mode and given 300 ms before the list is
                // requested; the mode reply is not examined.
                AutoTestCMD($"http://{cameraIp}", $"/app/playback?param=enter", "info", "");
                await Task.Delay(300);
                FileList = ICathGetFilelist($"http://{cameraIp}", $"/app/getfilelist");
                // A null list leaves the panel as it was. An empty list clears the panel and
                // starts no playback.
                if (FileList != null && IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        flowLayoutPanel1.Controls.Clear();
                        // 倒序处理文件，使新文件显示在前面
                        for (int i = FileList.Count - 1; i >= 0; i--)
                        {
                            // The loop runs from the last index down. Example: with 3 files, index
                            // 2 is added first, then 1, then 0.
                            var fileplan = new Panel();
                            fileplan.Width = 384;
                            fileplan.Height = 276;

                            // 创建PictureBox显示文件缩略图
                            PictureBox pictureBox1 = new PictureBox();
                            pictureBox1.Dock = DockStyle.Top;
                            // The load handler clears the wait cursor, and a click plays the file
                            // stored in Tag.
                            pictureBox1.LoadCompleted += new AsyncCompletedEventHandler(pictureBox1_LoadCompleted);
                            pictureBox1.Click += new EventHandler(FileButton_Click);
                            pictureBox1.Width = 384;
                            pictureBox1.Height = 216;
                            pictureBox1.UseWaitCursor = true;
                            pictureBox1.WaitOnLoad = false;

                            pictureBox1.Tag = FileList[i].FPATH;
                            // LoadAsync fetches the thumbnail in the background, so building the
                            // panel does not wait for images.
                            pictureBox1.LoadAsync($"http://{cameraIp}/app/getthumbnail?file={FileList[i].FPATH}");
                            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
                            fileplan.Controls.Add(pictureBox1);
                            Label label1 = new Label();
                            label1.Dock = DockStyle.Bottom; ;
                            label1.Width = 384;
                            label1.Height = 50;
                            label1.BackColor = System.Drawing.Color.Transparent;
                            label1.Location = new Point(0, 236);
                            label1.ForeColor = System.Drawing.Color.Black;
                            label1.TextAlign = ContentAlignment.MiddleCenter;
                            label1.Text = FileList[i].NAME;
                            fileplan.Controls.Add(label1);
                            flowLayoutPanel1.Controls.Add(fileplan);

                            // 有文件时，播放最新的一个文件
                            if (i == (FileList.Count - 1))
                            {
                                // The last file in device order is the first one drawn, and it
                                // starts playing straight away; PlayFile blocks this UI post for
                                // 100 ms.
                                string sourceURL = FileList[i].FPATH;
                                // Backslashes in the device path are turned into URL slashes.
                                sourceURL = sourceURL.Replace("\\", "/");
                                PlayFile(mp2, videoView2, $"http://{cameraIp}/" + sourceURL);
                            }
                        }
                    }));
                }
            });
            }
            finally
            {
                // The busy flag clears here even if the background task threw, so a failed request
                // does not block later ones.
                _getFilelistBusy = false;
            }
        }

        #endregion

        #region 测试操作命令事件
        /// <summary>
        /// 处理测试表中重测按钮的点击（执行/重测对应测试项）
        /// </summary>
        private async void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only clicks in the btnInput column on a real row are handled. doManualtest1 passes
            // btnInput.Index, so its synthetic calls pass this filter.
            if (e.ColumnIndex != btnInput.Index || e.RowIndex < 0) return;
            // The test is taken from CurrentRow, not from e.RowIndex, so callers must set the
            // current cell first.
            string msgid = dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();
            // Recording the current index makes doManualtest1 look only at rows after this one
            // when it moves on.
            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
            string httpip = "http://" + cameraIp;
            if (msgid == "20")
            {
                // A rerun of test 20 posts 正在测试 as a non-empty value, which makes
                // showautotestResult start the preview and open the confirmation popup.
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() => showautotestResult(cameraIp, msgid, "正在测试", "正在测试")));
            }
            else if (msgid == "22")
            {
                // The preview is restarted on a pool thread if it is not playing, so recording
                // happens with a live picture.
                if (!mp.IsPlaying)
                {
                    System.Threading.Tasks.Task.Run(() => showRTSPvideo());
                }
                try
                {
                    // The 3-second countdown is shown on panel8 and button2 is disabled while
                    // recording runs.
                    InitializeCountdown();
                    button2.Enabled = false;
                }
                catch (Exception ex)
                {
                    Log.Error("初始化倒计时失败: " + ex.Message);
                }
                showautotestResult(cameraIp, msgid, "正在录制3秒的视频", "正在测试");

                // The rec=1, 3 s wait, rec=0 sequence runs on a pool thread; results reach the
                // grid through showautotestResult's own marshalling.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    // 2.1开始录像
                    var result = AutoTestCMD(httpip, $"/app/setparamvalue?param=rec&value=1", "info", "");
                    if (result.Contains("success"))
                    {
                        // Recording runs for 3 s between rec=1 and rec=0.
                        System.Threading.Thread.Sleep(3 * 1000);
                        // Stopping the recording must also reply with success; otherwise the row
                        // fails even though recording started.
                        result = AutoTestCMD(httpip, $"/app/setparamvalue?param=rec&value=0", "info", "");
                        if (result.Contains("success"))
                        {
                            result = "成功";
                            showautotestResult(cameraIp, msgid, result);
                        }
                        else
                        {
                            result = "失败";
                            showautotestResult(cameraIp, msgid, result, result);

                        }
                        // 暂停1秒
                        System.Threading.Thread.Sleep(1 * 1000);
                        // After a 1 s pause the next manual row is started on the UI thread,
                        // whether stopping the recording passed or failed.
                        if (IsHandleCreated)
                            BeginInvoke(new MethodInvoker(() =>
                            {
                                doManualtest1();
                            }));
                    }
                    else
                    {
                        // If recording does not start, the row fails at once and the flow still
                        // moves on to the next manual row.
                        showautotestResult(cameraIp, msgid, "失败", "失败");
                        if (IsHandleCreated)
                            BeginInvoke(new MethodInvoker(() =>
                            {
                                doManualtest1();
                            }));
                    }
                });

            }
            else if (msgid == "23")
            {
                // button2 is disabled and the row is marked under test before the file list
                // request is posted.
                button2.Enabled = false;
                showautotestResult(cameraIp, msgid, "正在测试", "正在测试");

                // The file list is requested only when 23 is present in Testlists1.
                foreach (KeyValuePair<string, string> item in Testlists1)
                {
                    if (item.Key == msgid)
                    {
                        if (IsHandleCreated)
                            BeginInvoke(new MethodInvoker(() => {
                                    GetFilelistProccess();
                        }));
                        break;
                    }
                }

                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(delegate
                    {
                        // The popup is created in a post that runs after the GetFilelistProccess
                        // post, so the list request has already started when it appears.
                        productFrmManualTest1 = CreateManualTestPopup(new ProductFrmManualTest("正在回放TF卡文件，请确认视频画面是否显示正常？", "", null));
                        productFrmManualTest1.setlabdescfont();
                        Point ViewControlScreenLoc = dtGridView1.PointToScreen(Point.Empty);
                        Point pt = this.PointToClient(ViewControlScreenLoc);
                        productFrmManualTest1.Location = new Point(pt.X, pt.Y + productFrmManualTest1.Size.Height + 80);
                        // OK marks the row 成功 with the default pass status, and No marks it 失败;
                        // both then move on through doManualtest1.
                        productFrmManualTest1.SetCallback(result =>
                        {
                            if (productFrmManualTest1.FormResult == DialogResult.OK)
                            {
                                showautotestResult(cameraIp, msgid, "成功");
                                doManualtest1();
                            }
                            else if (productFrmManualTest1.FormResult == DialogResult.No)
                            {
                                showautotestResult(cameraIp, msgid, "失败", "失败");
                                doManualtest1();
                            }
                        });
                        productFrmManualTest1.Show(this);
                    }));
            }
            else if (msgid == "1")
            {
                // 1.1获取固件版本信息

                string itemvalue = AutoTestCMD(httpip, "/app/setting?param=enter", "result", "");
                // On a rerun from the grid this runs on the UI thread, which stays blocked while
                // the device calls and their retries complete.
                string result1 = AutoTestCMD(httpip, "/app/getdeviceattr", "info", "softver");
                Log.Error("1:" + result1);
                fwversion = result1;
                if (result1 != null)
                {
                    showautotestResult(cameraIp, msgid, result1);
                }
                else
                {
                    showautotestResult(cameraIp, msgid, "失败", "失败");
                }
            }
            else if (msgid == "2")
            {
                // 2.1设置时间
                string command2 = "/app/setsystime?date=" + DateTime.Now.ToString("yyyyMMddHHmmss");
                // As in the automatic run, a pass needs "success" somewhere in info.
                string result2 = AutoTestCMD(httpip, command2, "info", "");
                Log.Error("2:" + result2);
                if (result2.Contains("success"))
                {
                    showautotestResult(cameraIp, msgid, "成功");
                }
                else
                {
                    showautotestResult(cameraIp, msgid, "失败", "失败");
                }
            }
            else if (msgid == "3")
            {
                // 3.1获取SD卡状态
                string result4 = AutoTestCMD(httpip, "/app/getsdinfo", "info", "status");
                Log.Error("3:" + result4);
                // The card counts as good only when info.status is exactly "0".
                if (result4 == "0")
                {
                    showautotestResult(cameraIp, msgid, "成功");
                }
                else
                {
                    showautotestResult(cameraIp, msgid, "失败", "失败");
                }
            }
            else if (msgid == "4")
            {
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        btnSD.Enabled = false;
                    }));
                // The row shows 正在格式化 while the single 30 s format request runs.
                showautotestResult(cameraIp, msgid, "正在格式化", "正在测试");

                // 4.1 格式化SD卡
                string itemvalue = AutoTestCMD(httpip, "/app/setting?param=enter", "result", "");
                await System.Threading.Tasks.Task.Delay(500);
                string result4 = AutoTestCMD(httpip, "/app/sdformat", "info", "");
                if (result4.Contains("success"))
                {
                    await System.Threading.Tasks.Task.Delay(500);
                    result4 = "成功";
                    // After the await the handler continues on the UI thread, so the panel can be
                    // cleared directly here.
                    flowLayoutPanel1.Controls.Clear();
                    showautotestResult(cameraIp, msgid, result4, "通过");
                }
                else
                {
                    await System.Threading.Tasks.Task.Delay(500);
                    showautotestResult(cameraIp, msgid, "失败", "失败");
                }
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        btnSD.Enabled = true;
                    }));
                
            }
        }
        #endregion

        // ==================== 文件播放与TF卡操作 ====================

        /// <summary>
        /// 缩略图加载完成后隐藏等待光标
        /// </summary>
        private void pictureBox1_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            (sender as PictureBox).UseWaitCursor = false;
        }

        /// <summary>
        /// 点击缩略图播放TF卡中的视频文件（mp2）
        /// </summary>
        private void FileButton_Click(object sender, EventArgs e)
        {
            // Tag holds the device file path set when the thumbnail was built.
            string fileUrl = (sender as PictureBox).Tag.ToString();
            // Backslashes in the device path become URL slashes, and the path is joined to the
            // camera address.
            fileUrl = fileUrl.Replace("\\", "/");
            PlayFile(mp2, videoView2, $"http://{cameraIp}/" + fileUrl);
        }

        /// <summary>
        /// 获取TF卡文件列表
        /// </summary>
        private async void btnSD_Click(object sender, EventArgs e)
        {
            // The request is posted so that GetFilelistProccess and its busy flag run on the UI
            // thread.
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(() => {
                        GetFilelistProccess();
            }));
        }

        /// <summary>
        /// 汇总测试结果
        /// 遍历每行测试结果，提交到上传队列
        /// </summary>
        private async void sumtestResult()
        {

            try
            {
                // The quota is checked again before each device's summary. A zero balance closes
                // the form before the result is queued.
                if (GlobalVars.IsSelfCreate)
                {
                    var httpClientFactory = _serviceProvider.GetService<System.Net.Http.IHttpClientFactory>();
                    var rechargeList = await _accountService.GetRechargeRecordsAsync(httpClientFactory, GlobalVars.AccessToken);
                    long purchased = (rechargeList ?? new List<RechargeRecordItem>())
                        .Where(r => r.status == 1).Sum(r => r.quantity);
                    long tested = await _accountService.GetTestedMachineCountAsync(httpClientFactory, GlobalVars.AccessToken);
                    long available = purchased - tested;
                    if (available <= 0)
                    {
                        AutoClosingMessageBox.Show("可用测试数量为0，无法继续测试，请联系管理员充值。", "提示", 5000);
                        Close();
                        return;
                    }
                    if (available < 10)
                    {
                        AutoClosingMessageBox.Show($"可用测试数量剩余{available}个了，请及时充值。", "提示", 5000);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("检查可用测试数量失败: " + ex.Message);
            }

            // Example: 7 rows with one 失败 make ispass false, and that row is stored with Value
            // "0".
            bool ispass = true;
            int itemidoredersort = 0;
            List<ResultModel> resultmodel = new List<ResultModel>();
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                // OrderSort counts rows from 1 in grid order, so it follows the row order built by
                // initDataGrid.
                itemidoredersort++;
                string value = row.Cells["testOK"]?.FormattedValue?.ToString() ?? "";
                // Any row not exactly 通过 fails the whole device. Each row is stored as Value "1"
                // or "0", with OrderSort set to the 1-based row position.
                if (!value.Equals("通过", StringComparison.OrdinalIgnoreCase))
                {
                    ispass = false;
                    value = "0";
                }
                else
                {
                    value = "1";
                }
                // CmdName and testvalue are taken as displayed; empty cells give "".
                string item = row.Cells["CmdName"]?.FormattedValue?.ToString() ?? "";
                string cmdvalue = row.Cells["testvalue"]?.FormattedValue?.ToString() ?? "";

                resultmodel.Add(new ResultModel()
                {
                    Cmd = item.ToString(),
                    OrderSort = itemidoredersort,
                    Value = value.ToString(),
                    Cmdvalue = cmdvalue.ToString()
                });
            }
            // The whole row list is serialized with Json.NET into one JSON array, which is both
            // the submitted Result and the retry copy.
            string testresult = JsonConvert.SerializeObject(resultmodel);
            if (ispass)// 测试通过，需进行后续处理
            {
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(()=> {
                    labelresult.Text = "通过";
                    labelresult.ForeColor = Color.Green;
                }));
                lastIsPass = true;
                // The result is kept so that buttonNext_Click can submit it again if enqueueing
                // failed.
                lastTestResult = testresult;
                // On a pass, the flow moves to the next device only if enqueueing worked.
                // Otherwise it stays put so that 下一台 can retry.
                if (await SubmittoService(true, testresult))
                {
                    // 入队成功，直接跳到下一台（无需弹窗）
                    await AdvanceToNextDevice();
                }
                else
                {
                    // 入队失败，停在界面等重试
                    if (IsHandleCreated)
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                AutoClosingMessageBox.Show("测试结果本地保存失败，请点击[下一台]重试", "提示", 8000);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("本地保存失败提示异常: " + ex.Message);
                            }
                        }));
                }

            }
            else
            {
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(()=> {
                    try
                    {
                        labelresult.Text = "不通过";
                        labelresult.ForeColor = Color.Red;
                    }
                    catch (Exception ex)
                    {
                        Log.Error("更新不通过结果异常: " + ex.Message);
                    }
                }));
                lastIsPass = false;
                lastTestResult = testresult;
                // On a fail, the result is queued but the station stays on this device and
                // restarts the preview for a retest.
                await SubmittoService(false, testresult);
                // After a fail the preview is restarted on a pool thread without waiting, ready
                // for the operator to retest.
                System.Threading.Tasks.Task.Run(() => showRTSPvideo());

            }

        }

        /// <summary>将测试结果加入本地待上传队列</summary>
        /// <param name="ispass">是否合格</param>
        /// <param name="testresult">序列化后的测试结果JSON</param>
        /// <returns>是否入队成功</returns>
        private async Task<bool> SubmittoService(bool ispass, string testresult)
        {
            // upload becomes true only when Enqueue reports success. buttonNext_Click reads it to
            // decide whether to resubmit.
            this.upload = false;
            // upload is cleared first, so any exit path that does not reach a successful enqueue
            // returns false.
            try
            {
                    // Without user information nothing is enqueued and false is returned.
                    UserInfo user = await _userInfoService.GetUserInfo();
                    if (user != null)
                    {
                        ProductTestResultRequestModel modelreult = new ProductTestResultRequestModel();
                        modelreult.UserId = user.UserName;
                        modelreult.ProductModel = "凌阳";
                        modelreult.ProductId = this.testSSID1;
                        modelreult.BarCode = "";
                        modelreult.Mac = this.deviceModel1?.macid;
                        modelreult.Remark = fwversion;
                        modelreult.IsPass = ispass;
                        modelreult.Result = testresult;
                        // The request carries the SSID as ProductId, the BSSID as Mac, the
                        // firmware version as Remark and the JSON grid as Result.
                        this.upload = _uploadQueue.Enqueue(modelreult);
                        if (this.upload)
                            Log.Information("测试结果已加入后台上传队列: " + this.testSSID1);
                        else
                            Log.Error("测试结果加入本地待上传队列失败: " + this.testSSID1);
                    }
                    else
                    {
                        Log.Error("提交出错:未获取到用户信息");
                    }
            }
            catch (Exception)
            {
                this.upload = false;
                Log.Error("提交出错");
            }
           return this.upload;
        }

        /// <summary>
        /// 进入下一台（由"测试下一台"按钮或自动流程触发）
        /// 断开当前设备Wi-Fi并允许下一轮测试
        /// </summary>
        private async Task AdvanceToNextDevice()
        {
            // btnSerach is disabled until the UI reset at the end re-enables it, so the search
            // cannot restart in between.
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(() => { btnSerach.Enabled = false; }));
            // Example: with 300 SSIDs already stored, the oldest is removed before the new one is
            // added, so the list stays at 300 and the dropped SSID can be scanned and tested
            // again.
            if (this.testSSID1 != "")
            {
                // 已经测试过，加入已测队列
                if (testedList.Count() >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(this.testSSID1);
                lock (lockerCheck) // 获取独占式控制
                {
                    // The device is removed from the candidates. testedList keeps it from being
                    // added back.
                    DevWifiList.Remove(this.testSSID1);
                }
            }

            // The reset runs on a pool thread, and StopStreamsBeforeNetworkChange marshals its
            // screen clear back to the UI thread.
            await System.Threading.Tasks.Task.Run(() =>
            {
                this.testip1 = "";
                this.testSSID1 = "";
                this.dotesting1 = false;
                // 自动断开设备连接
                if (LocalnetworkInterfacelist != null && LocalnetworkInterfacelist.Count() >= 2)
                {
                    // Video is stopped and the device released before the adapter disconnects,
                    // then the adapter's SSID is forgotten.
                    LocalnetworkInterfacelist[1].SSID = "";
                    // 在断开前停止所有播放，确保设备释放资源
                    StopStreamsBeforeNetworkChange();
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                }
                if (deviceModel1 != null)
                {
                    // state 0 lets the connect loop pick the next candidate on its next pass.
                    deviceModel1.wifiname = "";
                    deviceModel1.macid = "";
                    deviceModel1.state = 0;
                }
            });

            // ClearVideoScreen, grid and panel clears run in one UI post, which ends with
            // btnSerach enabled again.
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        // 停预览并清黑画面，避免旧预览残留
                        ClearVideoScreen();
                        dtGridView1.Rows.Clear();
                        labeldeviceNo1.Text = "";
                        labelresult.Text = "连接下一台";
                        labelresult.ForeColor = Color.Black;
                        flowLayoutPanel1.Controls.Clear();
                        btnSerach.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        Log.Error("进入下一台更新UI异常: " + ex.Message);
                    }
                }));
        }

        /// <summary>
        /// 关闭人工测试弹窗并释放其引用，防止句柄泄漏
        /// </summary>
        private void CloseManualTestPopup()
        {
            try
            {
                // Only a popup that still exists is closed; Close is skipped for a hidden one, and
                // Dispose always follows.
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
            catch (Exception ex)
            {
                Log.Error("关闭人工测试弹窗失败: " + ex.Message);
            }
        }

        /// <summary>
        /// 关闭旧人工测试弹窗后赋值新引用，避免资源泄漏
        /// </summary>
        private ProductFrmManualTest CreateManualTestPopup(ProductFrmManualTest newForm)
        {
            // Any earlier popup is closed and disposed before the new one is stored.
            CloseManualTestPopup();
            // The new popup becomes the one that later callbacks and CloseManualTestPopup refer
            // to.
            productFrmManualTest1 = newForm;
            return newForm;
        }

        /// <summary>
        /// 停掉播放器并释放其媒体（Stop 不会释放 Media，必须显式释放）
        /// </summary>
        private void StopAndDisposePlayer(MediaPlayer player)
        {
            // A null player is tolerated, and any LibVLC exception is logged rather than thrown to
            // the caller.
            try
            {
                if (player != null)
                {
                    if (player.IsPlaying)
                    {
                        player.Stop();
                    }
                    // Stop does not free the Media, so it is disposed explicitly.
                    if (player.Media != null)
                    {
                        player.Media.Dispose();
                        player.Media = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("停止播放器异常: " + ex.Message);
            }
        }

        /// <summary>
        /// 让设备退出 setting / playback 会话，释放视频流
        /// </summary>
        private void SafeReleaseDeviceStream()
        {
            // Each exit call can take up to three 3 s attempts when the device no longer answers,
            // so this may block for well over 200 ms.
            try
            {
                AutoTestCMD($"http://{cameraIp}", "/app/setting?param=exit", "result", "");
                AutoTestCMD($"http://{cameraIp}", "/app/playback?param=exit", "result", "");
                System.Threading.Thread.Sleep(200);
            }
            catch (Exception ex)
            {
                Log.Error("释放设备流会话异常: " + ex.Message);
            }
        }

        /// <summary>
        /// 停止两路播放器并清空画面，供断网前和切下一台时调用。
        /// </summary>
        private void ClearVideoScreen()
        {
            // Touches view controls, so it must be called on the UI thread; it does nothing once
            // the handle is gone.
            if (!IsHandleCreated || IsDisposed) { return; }
            try
            {
                // 先作废在途起播，避免异步回调再把视频绑回
                _playGen++;
                _realtimeRetrySuppressed = true;
                // Both players are stopped and their media released before the views are detached
                // and painted black.
                StopAndDisposePlayer(mp);
                StopAndDisposePlayer(mp2);
                videoView1.MediaPlayer = null;
                videoView1.BackColor = Color.Black;
                videoView1.Refresh();
                if (videoView2 != null)
                {
                    videoView2.MediaPlayer = null;
                    videoView2.BackColor = Color.Black;
                    videoView2.Refresh();
                }
            }
            catch (Exception ex)
            {
                Log.Error("清空播放画面异常: " + ex.Message);
            }
        }

        /// <summary>
        /// 断网/换设备前：通知设备结束视频会话并清空两路 View
        /// 设备会话释放放到后台线程，最多等待2.5秒
        /// </summary>
        private void StopStreamsBeforeNetworkChange(int settleMs = 250)
        {
            try
            {
                // A stream counts as active when either player is playing or still holds media.
                bool pushingStream = (mp != null && (mp.IsPlaying || mp.Media != null)) ||
                                     (mp2 != null && (mp2.IsPlaying || mp2.Media != null));

                if (pushingStream)
                {
                    try
                    {
                        // The wait is at most 2.5 s. A timeout leaves the release running in the
                        // background.
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            SafeReleaseDeviceStream();
                        }).Wait(2500);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("断网前释放设备流会话异常: " + ex.Message);
                    }
                }

                // ClearVideoScreen is run synchronously, via Invoke when called from a worker, so
                // the views are clear before the adapter disconnects.
                if (IsHandleCreated && !IsDisposed)
                {
                    // ClearVideoScreen touches controls, so it is marshalled onto the UI thread.
                    if (InvokeRequired) { Invoke(new MethodInvoker(ClearVideoScreen)); }
                    else { ClearVideoScreen(); }
                }
                else
                {
                    // Without a usable handle the players are still stopped and their media
                    // released, without touching the views.
                    StopAndDisposePlayer(mp);
                    StopAndDisposePlayer(mp2);
                }

                // The settle delay applies only when a stream was active.
                if (pushingStream && settleMs > 0)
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
        /// “测试下一台”按钮
        /// 未成功入队时先重试提交，成功后跳到下一台
        /// </summary>
        private async void buttonNext_Click(object sender, EventArgs e)
        {
            // 正在播放时在后台让设备释放视频会话
            if ((mp != null && (mp.IsPlaying || mp.Media != null)) ||
                (mp2 != null && (mp2.IsPlaying || mp2.Media != null)))
            {
                // The device release is started in the background and not awaited, so the screen
                // clears at once.
                Task.Run(() => SafeReleaseDeviceStream());
            }
            // 先作废在途起播并清空画面，防止下一台画面仍是上一台
            ClearVideoScreen();
            // Any open confirmation popup is closed so that its callback cannot write to the next
            // device's rows.
            CloseManualTestPopup();
            // Nothing has been queued for this device yet, so the last summary is submitted again.
            // If that fails, the station stays on this device.
            if (!upload && lastTestResult != "")
            {
                // 重试提交
                if (!await SubmittoService(lastIsPass, lastTestResult))
                {
                    if (IsHandleCreated)
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                AutoClosingMessageBox.Show("测试结果本地保存失败，请点击[下一台]重试", "提示", 8000);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("本地保存失败提示异常: " + ex.Message);
                            }
                        }));
                    return;
                }
            }
            // Reached when the result was already queued, when there is no result, or when the
            // retry succeeded.
            await AdvanceToNextDevice();
        }

        #region 实时预览重试控制
        /// <summary>
        /// 实时预览自动重试计数
        /// </summary>
        private int _realtimeRetryCount = 0;
        /// <summary>
        /// 实时预览重试最大次数
        /// </summary>
        private const int MaxRealtimeRetry = 3;
        /// <summary>
        /// 实时预览自动重试抑制标记（清屏/切下一台时设置）
        /// </summary>
        private bool _realtimeRetrySuppressed = false;
        /// <summary>
        /// 播放代数：清屏时自增，回调回 UI 前比对，不一致则该次播放作废
        /// </summary>
        private int _playGen = 0;
        /// <summary>
        /// The single form instance; CreateSingleInstrance fills it and FormClosed disposes and
        /// clears it.
        /// </summary>
        private static ProductICatchSigleWifiAPTestForm frm = null;
        #endregion

    }
}
