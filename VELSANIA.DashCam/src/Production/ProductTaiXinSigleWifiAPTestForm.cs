/*
 * Runs a production test station for camera hotspots. It finds hotspots whose SSID contains a
 * prefix and whose signal is strong enough, then joins them one at a time with the second wireless
 * adapter. For each one it runs HTTP checks and operator-confirmed video checks, then queues the
 * result for upload. Shown loads settings and adapters, builds the players and presses start;
 * button1_Click arms WifiTimer (scan into DevWifiList, redraw tvTree) and starts the
 * self-rescheduling CheckDoConnetWifiAndTest loop. A connect calls DoTestGrid1, which fills the
 * grid, starts the preview and runs StartAutoTest1; manual rows chain through
 * dtGridView1_CellContentClick and doManualtest1 into sumtestResult, and AdvanceToNextDevice
 * resets deviceModel1 so the loop can join the next hotspot.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WifiScan;

using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Serilog;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Comm;
using DeviceModel = AutoTest.dev_RunningLog.DeviceModel;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTaiXinSigleWifiAPTestForm : Form
    {
       
      
        /// <summary>
        /// Holds the one live form for CreateSingleInstrance; FormClosed disposes and clears it, so
        /// the next call builds a fresh form.
        /// </summary>
        private static ProductTaiXinSigleWifiAPTestForm? frm = null;
        /// <summary>
        /// SSID substring used to filter scans and saved to config.ini; while it is empty
        /// WifiTimer_Tick does nothing and the start button only validates input.
        /// </summary>
        private string wifipre = "";
        /// <summary>
        /// Signal threshold in dBm, compared by absolute value: with -60, a hotspot at -55
        /// qualifies (55 &lt;= 60) and one at -65 does not. It is replaced from textBoxDB on Shown
        /// and on start; if parsing fails in Shown it keeps its previous value.
        /// </summary>
        float wifidb = -50;
       
        //设备序列号

        Dictionary<string, WifiScan.DevWifi> DevWifiList = new Dictionary<string, DevWifi>();

        /// <summary>
        /// Each entry maps a grid row id to "name;mode;path", split on ';'. Mode 1 rows are sent by
        /// StartAutoTest1 and mode 2 rows wait for the operator; the id, not the path, selects the
        /// branch that runs, and most branches build their own path.
        /// </summary>
        Dictionary<string, string> Testlists = new Dictionary<string, string>() {
            { "1","软件版本号;1;/app/getdeviceattr" }, //1自动 2: 手动
            { "2","同步机器时间;1;/app/setsystime?date=" },
            { "3","检查TF卡状态;1;/app/getsdinfo"},

            { "4","格式化卡;1;/app/sdformat?index=1" },
            { "20","检查视频流;2;/?custom=1&cmd=3028&par=0" },

            { "22","开始录像;2;/?custom=1&cmd=2001&par=1" },
            { "23","回放视频;2;/?custom=1&cmd=3015" } }; //1自动 2: 手动
        /// <summary>
        /// Host that every device command and playback URL is built from; CheckDoConnetWifiAndTest
        /// replaces it after each connect with the adapter's gateway, falling back to the same
        /// literal seen here.
        /// </summary>
        private string cameraIp= Public.DeviceHost("192.168.169.1");
        /// <summary>
        /// SSIDs already finished, which ScanWifiList will not add again; AdvanceToNextDevice
        /// appends to it and caps it at 300, and pressing start clears it so every hotspot becomes
        /// eligible again.
        /// </summary>
        IList<string> testedList = new BindingList<string>();

        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// After LoadConfiguredNetworkInterfaces this holds exactly two entries: index 0 is the
        /// WLANNet adapter, used only for scanning, and index 1 is the WLANDevice adapter, which is
        /// disconnected and joined to each camera hotspot in turn.
        /// </summary>
        IList<WifiConnector.WirelessNetworkInterface> LocalnetworkInterfacelist = new List<WifiConnector.WirelessNetworkInterface>();
        /// <summary>
        /// Static, so it is shared by every instance; writes to DevWifiList from the scan task, the
        /// connect loop and AdvanceToNextDevice take it.
        /// </summary>
        private static readonly object lockerCheck = new object();
        /// <summary>
        /// URL substrings, matched case-insensitively in HttpGetDeviceCmd, that get a single
        /// attempt with SlowCmdTimeoutMs instead of retries with the short timeout.
        /// </summary>
        private static readonly string[] NoRetryCmds = { "sdformat", "/app/getsdinfo" };
        /// <summary>
        /// Also used as the WifiTimer and upload-status timer intervals and as the pause at the
        /// start of DoTestGrid1, so changing it changes the scan cadence too.
        /// </summary>
        private const int DeviceCmdTimeoutMs = 3000;
        private const int SlowCmdTimeoutMs = 30000;
        /// <summary>
        /// Extra attempts after the first: 2 gives three tries per normal command.
        /// </summary>
        private const int DeviceCmdRetry = 2;
        private readonly ServiceProvider _serviceProvider;
        private readonly IUserInfoService _userInfoService;
        private readonly IAccountService _accountService;
        private readonly ITestResultUploadQueue _uploadQueue;
        private readonly IConfiguration? _configuration;
        private readonly ProductRequestModel requestModel;
        private System.Windows.Forms.Timer? uploadStatusTimer;
        /// <summary>
        /// Set when the form is closing so refreshTree clears the tree instead of drawing it;
        /// pressing start sets it back to false.
        /// </summary>
        private bool stopScam = false;
        /// <summary>
        /// Ensures CheckDoConnetWifiAndTest is started once; later presses of the start button only
        /// reset state, because the running loop reschedules itself.
        /// </summary>
        private bool connectLoopStarted;
        /// <summary>
        /// Row index of the item last handled; doManualtest1 skips every row at or before it, so it
        /// has to be set before the next manual row is looked for.
        /// </summary>
        int CurrentTestOrderSort1 = 0;   //正进行测试的项目序号
        List<FileModel> FileList;
        LibVLC? libVLC;
        /// <summary>
        /// Completes when InitializePlayers has run; the closing handler awaits it so players are
        /// not released while still being created.
        /// </summary>
        private Task playersReady = Task.CompletedTask;
        LibVLC? libFileVLC;
        /// <summary>
        /// mp plays the live RTSP preview on libVLC into videoView1; mp2 plays SD-card files on
        /// libFileVLC into videoView2, each pipeline on its own LibVLC instance.
        /// </summary>
        MediaPlayer? mp;
        MediaPlayer? mp2;
        //播放代次；每次切换播放/新起流递增，过期的延迟起播与探测随即作废
        int _playGen = 0;
        //用户已切换到最终播放或停止取流，之后的自动重试一律作废
        bool _realtimeRetrySuppressed = false;
        /// <summary>
        /// Counts follow-up restarts scheduled by PlayStream; reset by showRTSPvideo and whenever a
        /// check finds the stream playing.
        /// </summary>
        int _rtspRetryCount = 0;
        const int MaxRtspRetry = 3;
        int _playFileRetryCount = 0;   //错过预览帧后的自动重播次数（上限2次）
        bool _getFilelistBusy = false; //获取回放文件列表单飞，防止取回放并发冲突
        /// <summary>
        /// True once the current result has been accepted by the upload queue; buttonNext_Click
        /// resubmits lastTestResult only while this is false.
        /// </summary>
        private bool upload = false;
        /// <summary>
        /// Kept with lastTestResult so buttonNext_Click can resubmit the same verdict if the first
        /// enqueue failed.
        /// </summary>
        private bool lastIsPass = false;
        /// <summary>
        /// At most one confirmation popup is kept here; CreateManualTestPopup closes the previous
        /// one before storing a new one.
        /// </summary>
        ProductFrmManualTest? productFrmManualTest1;
        /// <summary>
        /// Tracks the device under test: state 0 or 3 lets the connect loop join a new hotspot, a
        /// connect sets 1, and AdvanceToNextDevice returns it to 0; wifiname and macid hold the
        /// current SSID and BSSID.
        /// </summary>
        DeviceModel deviceModel1;
        /// <summary>
        /// Keeps DoTestGrid1 from starting a second run for the same device; cleared only by
        /// AdvanceToNextDevice and by the start button.
        /// </summary>
        bool dotesting1 = false;
        string testip1 = "";
        string testSSID1 = "";

        /// <summary>
        /// Initial stream address; showRTSPvideo replaces it with the URL the device reports, and
        /// PlayStream's retries read this field rather than their argument.
        /// </summary>
        private string rtspurl = Public.DeviceHost("rtsp://192.168.169.1/h264?0");

        /// <summary>
        /// initDataGrid points this at the same Testlists dictionary, a reference rather than a
        /// copy, so both names see one set of entries.
        /// </summary>
        Dictionary<string, string> Testlists1 = new Dictionary<string, string>();
        Dictionary<string, string> Testlists2 = new Dictionary<string, string>();
        Dictionary<string, string> Testlists3 = new Dictionary<string, string>();




        /// <summary>
        /// Recreated by InitializeCountdown for every recording check and disposed by
        /// CountdownTimer_Tick when the count reaches zero.
        /// </summary>
        private System.Windows.Forms.Label countdownLabel;
        private System.Windows.Forms.Timer countdownTimer;
        private int remainingSeconds = 5; // 倒计时5秒

        /// <summary>
        /// Firmware string from the last version read, sent as Remark in SubmittoService; empty
        /// when the read failed.
        /// </summary>
        string fwversion = "";
        /// <summary>
        /// Serialized result rows of the device under test; empty means there is nothing to
        /// resubmit, and it is cleared on each new connect.
        /// </summary>
        string lastTestResult = "";



        public ProductTaiXinSigleWifiAPTestForm(ServiceProvider serviceProvider)
        {

            // The designer controls must exist before the label and timer setup below touches
            // them.
            InitializeComponent();
            _serviceProvider = serviceProvider;
            // The ! only silences nullability warnings, so a service missing from the provider
            // leaves its field null rather than failing here.
            _userInfoService = _serviceProvider.GetService<IUserInfoService>()!;
            _accountService = _serviceProvider.GetService<IAccountService>()!;
            _uploadQueue = _serviceProvider.GetService<ITestResultUploadQueue>()!;
            _configuration = _serviceProvider.GetService<IConfiguration>()!;
            Text = "示例科技产品测试系统__泰芯Wi-Fi模式 V" + Public.Version;
            lblOder.Visible = false;
            txtIP.Text = "本机IP：" + GlobalVars.localIP;
            label1.Text = "";

            //上传结果队列状态显示（lbInfo）
            uploadStatusTimer = new System.Windows.Forms.Timer() { Interval = DeviceCmdTimeoutMs };
            // The upload-status timer runs on its own 3000 ms cadence from construction,
            // independent of the device scan timer that only starts on the start button.
            uploadStatusTimer.Tick += UploadStatusTimer_Tick;
            uploadStatusTimer.Start();
            // This adds a second FormClosed handler next to the one wired in the designer; both
            // run when the form closes.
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
        /// Builds the queue status text on the UI thread: with 3 pending and LastError "timeout" it
        /// reads "待上传:3 原因:timeout"; with nothing pending it shows the last success time as
        /// HH:mm:ss when there is one. Any exception from the queue is swallowed so the timer keeps
        /// ticking.
        /// </summary>
        void UploadStatusTimer_Tick(object? sender, EventArgs e)
        {
            lbInfo.Visible = false;
            try
            {
                if (_uploadQueue == null) return;
                int pending = _uploadQueue.GetPendingCount();
                if (pending > 0)
                {
                    string err = _uploadQueue.LastError;
                    lbInfo.Text = string.IsNullOrEmpty(err)
                        ? $"待上传:{pending}"
                        : $"待上传:{pending} 原因:{err}";
                }
                else
                {
                    var last = _uploadQueue.LastSuccessTime;
                    lbInfo.Text = last.HasValue ? "上传正常 " + last.Value.ToString("HH:mm:ss") : "上传正常";
                }
            }
            catch { }
        }


        /// <summary>
        /// Walks every address of the host name and keeps the last IPv4 one, so with two IPv4
        /// adapters the later entry in AddressList wins; errors are logged and leave
        /// GlobalVars.localIP unchanged.
        /// </summary>
        void getlocalIP()
        {
            try
            {
                string hostName = Dns.GetHostName();
                IPHostEntry ipEntry = Dns.GetHostEntry(hostName);
                foreach (IPAddress ip in ipEntry.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        GlobalVars.localIP = ip.ToString();
                    }
                }
            }
            catch (Exception ef) { Log.Error(ef.ToString()); }

        }

        /// <summary>
        /// Native declarations of kernel32 SetDllDirectory and of the wlanapi WlanCloseHandle and
        /// WlanDisconnect functions; WlanDisconnect receives the interface Guid marshalled as a
        /// pointer to a struct.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool SetDllDirectory(string lpPathName);

        [System.Runtime.InteropServices.DllImport("wlanapi.dll", SetLastError = true)]
        private static extern int WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        [System.Runtime.InteropServices.DllImport("wlanapi.dll", SetLastError = true)]
        private static extern int WlanDisconnect(IntPtr hClientHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStruct)] Guid pInterfaceGuid, IntPtr pReserved);

        /// <summary>
        /// 静态方法，创建本类的实例
        /// </summary> 
        public static ProductTaiXinSigleWifiAPTestForm CreateSingleInstrance(ServiceProvider serviceProvider)
        {
            // Returns the existing form unless it was never made or has been disposed. A new form
            // is sized to the primary screen minus 100 by 200 pixels, e.g. 1920x1080 gives
            // 1820x880, with 1920x1080 assumed when no primary screen is reported.
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductTaiXinSigleWifiAPTestForm(serviceProvider);
                int ScreenX = System.Windows.Forms.Screen.PrimaryScreen?.Bounds.Width ?? 1920;
                int ScreenY = System.Windows.Forms.Screen.PrimaryScreen?.Bounds.Height ?? 1080;
                frm.Width = ScreenX - 100;
                frm.Height = ScreenY - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            return frm;
        }

        //关闭事件
        private void ProductTaiXinSigleWifiAPTestForm_FormClosing(object? sender, FormClosingEventArgs e)
        {
            // 停止WiFi定时器，避免新WiFi任务启动
            if (WifiTimer != null)
            {
                // Stopping the timer first means no new scan or tree refresh is started while the
                // players are torn down.
                WifiTimer.Stop();
                WifiTimer = null;
            }

            // 异步释放播放资源，不阻塞UI
            Task.Run(async () =>
            {
                // 播放器可能还在后台初始化：等它完成再释放
                await playersReady;
                //先强制停止 mp2
                if (mp2 != null)
                {
                    // mp2 is released before mp, each as stop, dispose Media, dispose player; an
                    // exception only skips the rest of that player's release, and the field is
                    // nulled either way.
                    try
                    {
                        if (mp2.IsPlaying)
                        {
                            mp2.Stop();
                        }
                        if (mp2.Media != null)
                        {
                            mp2.Media.Dispose();
                            mp2.Media = null;
                        }
                        mp2.Dispose();
                    }
                    catch (Exception mx)
                    {
                        Log.Error("释放文件播放器mp2异常: " + mx.Message);
                    }
                    mp2 = null;
                }

                //强制停止mp播放器，防止关闭程序还继续收到流
                if (mp != null)
                {
                    try
                    {
                        if (mp.IsPlaying)
                        {
                            mp.Stop();
                        }
                        if (mp.Media != null)
                        {
                            mp.Media.Dispose();
                            mp.Media = null;
                        }
                        mp.Dispose();
                    }
                    catch (Exception mx)
                    {
                        Log.Error("释放播放器mp异常: " + mx.Message);
                    }
                    mp = null;
                }

                //退出设备回放模式
                try
                {
                    // Sent only after both players are gone, so the device leaves playback after
                    // nothing is reading from it.
                    SendCMD("http://" + cameraIp,"/app/playback?param=exit", "info", "" );
                }
                catch (Exception rx)
                {
                    Log.Error("退出设备回放模式异常: " + rx.Message);
                }

                // The LibVLC instances are disposed last, after every MediaPlayer created from
                // them.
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
            });
            // Set synchronously, before the background release finishes, so a tree refresh already
            // queued on the UI thread clears the tree.
            stopScam = true;
        }

        //停止任何正在播放、并清除视频显示
        private void StopAndDisposePlayer(MediaPlayer? player)
        {
            // Stops the player and releases its Media but keeps the MediaPlayer itself, so the
            // same mp or mp2 can be played again; a null player does nothing and errors are
            // logged, not thrown.
            try
            {
                if (player != null)
                {
                    //先强制停止播放
                    if (player.IsPlaying)
                    {
                        player.Stop();
                    }
                    if (player.Media != null)
                    {
                        // 释放媒体，防止残留文件句柄或套接字
                        player.Media.Dispose();
                        player.Media = null;
                    }
                }
            }
            catch (Exception p)
            {
                Log.Error("停止播放器异常: " + p.Message);
            }
        }

        //需要新取流前先把上一台的画面清理掉
        //清理前递增播放代次，废弃一切旧会话的延迟起播与旧探测，避免切台后的延迟起播串播到新台
        private void ClearVideoScreen()
        {
            // Returns before the handle exists or after disposal, because it touches the video
            // views directly and has to run on the UI thread.
            if (!this.IsHandleCreated || this.IsDisposed) return;
            try
            {
                _playGen++;                 //废弃旧会话的探测/延迟起播
                _realtimeRetrySuppressed = true; //压制旧 PlayStream 的 RTSP 自动重试
                // _realtimeRetrySuppressed stays true until showRTSPvideo runs again, so pending
                // PlayStream follow-ups from the old device return without restarting.
                StopAndDisposePlayer(mp);
                StopAndDisposePlayer(mp2);
                //先解绑再置黑，确保旧画面立即消失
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

        //切断WiFi前先停掉所有实时/回放流，避免WLAN掉线与流收尾竞态
        private void StopStreamsBeforeNetworkChange(int settleMs = 250)
        {
            // Records whether either player had a stream before stopping both, and sleeps settleMs
            // (250 ms by default) on the calling thread only in that case; both callers run it on
            // pool threads just before dropping the WLAN link.
            try
            {
                bool hadStream = (mp != null && (mp.IsPlaying || mp.Media != null))
                              || (mp2 != null && (mp2.IsPlaying || mp2.Media != null));
                StopAndDisposePlayer(mp);
                StopAndDisposePlayer(mp2);
                if (hadStream && settleMs > 0)
                {
                    Thread.Sleep(settleMs);
                }
            }
            catch (Exception z)
            {
                Log.Error("断开网络前停流异常: " + z.Message);
            }
        }


        /// <summary>
        /// Finds the next manual row to run: rows whose testMethod is 2 or 0, after
        /// CurrentTestOrderSort1, still showing "未开始" or "正在测试" or with an empty result. It starts
        /// the first such row and returns; when none is left it calls sumtestResult to finish the
        /// device. It reads the grid, so it runs on the UI thread.
        /// </summary>
        void doManualtest1()
        {
            //自动测试完 继续检查第一个 手动测试项，没有有待测试项 继续检查下一个
            foreach (DataGridViewRow dr in dtGridView1.Rows)
            {
                if (dr.Cells["testMethod"].Value.ToString() == "2" || dr.Cells["testMethod"].Value.ToString() == "0")
                {
                    object val = dr.Cells["testOK"].FormattedValue;
                    if (val != null && !string.IsNullOrEmpty(val.ToString()))
                    {
                        // Example: rows are ids 1,2,3,4,20,22,23 at indexes 0-6; after the preview
                        // check at index 4 is handled CurrentTestOrderSort1 is 4, so index 4 is
                        // skipped and index 5 (recording), still "未开始", is started next.
                        if (!(val.ToString() == "未开始" || val.ToString() == "正在测试") || CurrentTestOrderSort1 >= dr.Index)
                        {
                            continue;
                        }
                        else
                        {
                            // CurrentCell is set before the synthesized click because the click
                            // handler reads the row from CurrentRow, not from the event's row
                            // index.
                            dr.Selected = true;
                            dtGridView1.CurrentCell = dr.Cells[1];
                            // A click on the 重测 column is synthesised so the row runs through the
                            // same handler as an operator click.
                            dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(btnInput.Index, dtGridView1.SelectedCells[1].RowIndex));
                            return;
                        }
                    }

                    // Reached only when the result cell's formatted value is null or empty, which
                    // is handled the same as not started.
                    dr.Selected = true;
                    dtGridView1.CurrentCell = dr.Cells[1];
                    dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(btnInput.Index, dtGridView1.SelectedCells[1].RowIndex));
                    return;
                }
            }
            // No manual row is pending, so the device's tally and upload start here.
            sumtestResult();
        }

        //显示测试项返回的值
        private void showautotestResult(string deviceIP, string msgid, string info, string testok = "")
        {
            // Writes one result into the row whose msgid matches. A null info is ignored; calls
            // from other threads are re-posted to the UI thread and return at once, so the update
            // happens later. An empty testok marks the row "通过", "失败" colours it red and any other
            // testok is shown in green; an empty info overrides all of these with "失败".
            if (info == null) return;
            if (this.InvokeRequired)
            {
                try
                {
                    if (this.IsHandleCreated && !this.IsDisposed)
                    {
                        this.BeginInvoke(new MethodInvoker(() => showautotestResult(deviceIP, msgid, info, testok)));
                    }
                }
                catch (Exception e)
                {
                    Log.Error("测试结果封送UI线程异常: " + e.Message);
                }
                return;
            }

            // New styles are built on every call; the bold fonts are derived from the grid's
            // current font.
            var style = new DataGridViewCellStyle()
            {
                ForeColor = Color.Green,
                Font = new Font(dtGridView1.Font, FontStyle.Bold)
            };
            var stylerror = new DataGridViewCellStyle()
            {
                ForeColor = Color.Red,
                Font = new Font(dtGridView1.Font, FontStyle.Bold)
            };
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                if (row.Cells["msgid"].Value?.ToString() == msgid)
                {

                    string value = info;
                    row.Cells["testvalue"].Value = value;
                    if (testok != "")
                    {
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

                    // Checked after testok, so a failed version read converted to "" arrives with
                    // testok "" and still ends as "失败".
                    if (value == "")
                    {
                        row.Cells["testOK"].Value = "失败";
                        row.Cells["testOK"].Style = stylerror;
                    }

                    else if (msgid == "20" && this.IsHandleCreated)
                    {
                        // For the preview item the refresh button is re-enabled, the preview is
                        // restarted on a pool thread if mp exists but is not playing, and
                        // CurrentTestOrderSort1 moves to this row so doManualtest1 looks past it.
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                button2.Enabled = true;
                                if (mp != null && !mp.IsPlaying)
                                {
                                    //视频流如果没内容 重新显示一次video内容
                                    Task.Run(() => showRTSPvideo());
                                }
                                row.Selected = true;
                                dtGridView1.CurrentCell = row.Cells["testvalue"];
                                CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
                            }
                            catch (Exception ex)
                            {
                                Log.Error("视频流检查更新异常: " + ex.Message);
                            }
                        }));
                        // Any non-empty value for id 20, including the "正在测试" placeholder, opens
                        // the operator popup once the handle exists; OK marks the row passed and
                        // No marks it failed, both then continuing with doManualtest1, while any
                        // other FormResult changes nothing.
                        this.productFrmManualTest1 = CreateManualTestPopup(new ProductFrmManualTest("请检查预览画面是否显示正常？", "", null));
                        this.productFrmManualTest1.setlabdescfont();
                        Point p = dtGridView1.PointToScreen(Point.Empty);
                        Point q = this.PointToClient(p);
                        // Places the popup below the grid's top-left corner by its own height plus
                        // 80 pixels, using the grid origin converted to form client coordinates.
                        productFrmManualTest1.Location = new Point(q.X, q.Y + productFrmManualTest1.Size.Height+80);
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
                        productFrmManualTest1.Show(this);
                    }



                    // Posted after the updates above, so the version check sees the row already
                    // set from testok.
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            //固件版本 检查要与之前一致，否则失败
                            if (msgid == "1")
                            {
                                // The first device tested in this session sets the reference
                                // version in textBoxVersion; later devices pass only if their
                                // version string equals it exactly, e.g. reference "V1.2" and
                                // reading "V1.3" gives "失败". A reference typed in before testing
                                // is used the same way.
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
                    // Only the first row with this msgid is updated.
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from Testlists: each row gets id, name, mode, empty data and "未开始".
        /// The rows are added by a posted delegate, so this returns before they exist; later
        /// showautotestResult calls from pool threads are posted after it and find the rows.
        /// Nothing is added if the handle is not yet created.
        /// </summary>
        private void initDataGrid()
        {
            Testlists1 = Testlists;
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    dtGridView1.Rows.Clear();
                    foreach (var kv in Testlists1)
                    {
                        // The cell order has to match the designer columns: msgid, CmdName,
                        // testMethod, testvalue, testOK; the button column shows its "重测"
                        // null-value text.
                        dtGridView1.Rows.Add(kv.Key, kv.Value.Split(";")[0], kv.Value.Split(";")[1], "", "未开始");
                    }
                    dtGridView1.AllowUserToAddRows = false; // 新加的 这句出现空白行
                }));
            }
        }

        /// <summary>
        /// Sends a GET and returns the body, or "" when every attempt failed or came back empty.
        /// Normal commands try three times with 3 s timeouts and 300 ms pauses, about 9.6 s when
        /// each attempt times out on connect; URLs containing a NoRetryCmds entry, such as SD
        /// format and SD info, get one attempt with 30 s timeouts.
        /// </summary>
        private string HttpGetDeviceCmd(string url)
        {
            int maxRetry = DeviceCmdRetry;
            bool slow = false;
            foreach (var name in NoRetryCmds)
            {
                if (url.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    maxRetry = 0;
                    slow = true;
                    break;
                }
            }

            for (int attempt = 1; attempt <= maxRetry + 1; attempt++)
            {
                try
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                    // HTTP 1.0 without keep-alive or proxy, so each attempt opens its own
                    // connection straight to the device.
                    req.ProtocolVersion = HttpVersion.Version10;
                    req.Timeout = slow ? SlowCmdTimeoutMs : DeviceCmdTimeoutMs;
                    req.ReadWriteTimeout = slow ? SlowCmdTimeoutMs : DeviceCmdTimeoutMs;
                    req.KeepAlive = false;
                    req.Proxy = null;
                    string body;
                    using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                    using (Stream stream = resp.GetResponseStream())
                        body = new StreamReader(stream).ReadToEnd();
                    if (!string.IsNullOrEmpty(body))
                        return body;
                    Log.Error($"设备指令空响应(第{attempt}/{maxRetry + 1}次)：{url}");
                }
                catch (Exception ex)
                {
                    Log.Error($"设备指令通讯异常(第{attempt}/{maxRetry + 1}次)：{url} {ex.Message}");
                }
                // No pause follows the final attempt.
                if (attempt <= maxRetry)
                    Thread.Sleep(300);
            }
            return "";
        }

        /// <summary>
        /// Runs every mode-1 item against the device in the dictionary's enumeration order. Each
        /// branch builds its URL from cameraIp; deviceIP is only passed through to
        /// showautotestResult. An exception in one item is swallowed and the loop moves on.
        /// Afterwards the first mode-2 item is marked in progress; for id 20 that opens the preview
        /// popup, which starts the manual chain.
        /// </summary>
        private async Task StartAutoTest1(string deviceIP)
        {
            string urlpre = "http://" + deviceIP;

            //先发送自动检测项
            foreach (var kv in Testlists1)
            {
                if (kv.Value.Split(";")[1] == "1")
                {
                    string mycmd = kv.Value.Split(";")[2];

                    try
                    {
                        if (kv.Key == "1")
                        {

                            // The value also goes into fwversion for the upload, even when it ends
                            // up empty.
                            string ver = SendCMD("http://" + cameraIp,mycmd, "info", "softver");
                            // SendCMD 失败时返回 "0"，按空值处理（判失败，且不作为版本基准）
                            if (ver == "0") ver = "";
                            Log.Error("1:" + ver);

                            fwversion = ver;
                            if (ver != null)
                            {
                                showautotestResult(deviceIP, kv.Key, ver, "");
                            }
                            else
                            {
                                showautotestResult(deviceIP, kv.Key, "失败", "失败");
                            }
                        }
                        else if (kv.Key == "2")
                        {
                            // The device clock is set to local time as 14 digits yyyyMMddHHmmss;
                            // only the exact reply "success." in info counts as a pass.
                            mycmd = "/app/setsystime?date=" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
                            var setsystime = SendCMD("http://" + cameraIp, mycmd, "info", "");
                            if (setsystime == "success.")
                            {
                                showautotestResult(deviceIP, kv.Key, "成功", "通过");
                            }
                            else
                            {
                                showautotestResult(deviceIP, kv.Key, "失败", "失败");
                            }
                        }
                        else if (kv.Key == "3")
                        {
                            mycmd = "/app/getsdinfo";
                            // info.total is the card size and any value above zero passes;
                            // SendCMD's "0" failure value parses to 0 and fails the row.
                            string sdsize = SendCMD("http://" + cameraIp, mycmd, "info", "total");
                            Log.Error("3:" + sdsize);
                            if (float.Parse(sdsize) > 0)
                            {
                                sdsize = "成功";
                                showautotestResult(deviceIP, kv.Key, sdsize, "");
                            }
                            else
                            {
                                sdsize = "失败";
                                showautotestResult(deviceIP, kv.Key, sdsize, sdsize);
                            }
                        }
                        else if (kv.Key == "4")
                        {
                            // The SD-file button is disabled for the duration of the format and
                            // re-enabled afterwards whatever the outcome.
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(() => btnSD.Enabled = false));
                            }
                            mycmd = "/app/sdformat?index=1";
                            // The row shows "正在格式化" while the single 30 s attempt runs.
                            showautotestResult(deviceIP, kv.Key, "正在格式化", "正在测试");
                            string cmdvalue = SendCMD("http://" + cameraIp, mycmd, "info", "");
                            // Both outcomes wait 500 ms before the row is updated; a failed format
                            // shows the device's raw reply, or "0", as its data.
                            if (cmdvalue == "success.")
                            {
                                await Task.Delay(500);
                                cmdvalue = "成功";
                                // A successful format clears the tiles of the card's old file
                                // list, on the UI thread, as this runs on a pool thread.
                                if (this.IsHandleCreated)
                                {
                                    this.BeginInvoke(new MethodInvoker(() => flowLayoutPanel1.Controls.Clear()));
                                }
                                showautotestResult(deviceIP, kv.Key, cmdvalue, "通过");
                            }
                            else
                            {
                                await Task.Delay(500);
                                showautotestResult(deviceIP, kv.Key, cmdvalue, "失败");
                            }
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(() => btnSD.Enabled = true));
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                    }

                    Log.Error($"[{deviceIP} 发送] {mycmd}{Environment.NewLine}");
                }
                // The 350 ms gap follows every entry, including mode-2 ones that send nothing
                // here.
                await Task.Delay(350);

            }
            //发送视频流
            Log.Error("发送人工指令");
            // Only the first mode-2 entry is considered, because of the break below; its row is
            // set to "正在测试" on the UI thread.
            foreach (var kv in Testlists1)
            {
                if (kv.Value.Split(";")[1] == "2")
                {
                    if (kv.Key == "20")
                    {
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                showautotestResult(deviceIP, kv.Key, "正在测试", "正在测试");
                            }));
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Fire-and-forget stop of the live preview: the view is detached by a posted UI delegate
        /// while mp is stopped and its Media released on a pool thread; nothing happens when mp is
        /// null.
        /// </summary>
        private void StopPlayer1()
        {
            Task.Run(async () =>
            {
                if (mp != null)
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                videoView1.MediaPlayer = null;
                                videoView1.BackColor = Color.Black;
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
        /// Creates each LibVLC/MediaPlayer pair once; a second call finds libVLC and libFileVLC set
        /// and does nothing. It runs on a pool thread from the Shown handler, so the view bindings
        /// are posted to the UI thread.
        /// </summary>
        private void InitializePlayers()
        {
            if (libVLC == null)
            {
                libVLC = new LibVLC();
                mp = new MediaPlayer(libVLC);
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() => videoView1.MediaPlayer = mp));
                }
            }

            if (libFileVLC == null)
            {
                libFileVLC = new LibVLC();
                mp2 = new MediaPlayer(libFileVLC);
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() => videoView2.MediaPlayer = mp2));
                }
            }
        }

        //回放视频播放代码
        private void PlayFile(MediaPlayer player, VideoView view,string fileurl)
        {
            //记下进入时的播放代次；期间若用户切台(ClearVideoScreen)会递增它，
            //本次播放即作废，防止把已清掉的旧回放流重新启动
            int playGen = _playGen;

            //先停止可能残留的上次文件回放
            try
            {
                // The stop and the 300 ms pause run on the caller's thread; everything after the
                // handle check runs on a pool thread.
                if (player != null)
                {
                    if (player.IsPlaying) player.Stop();
                }
                Thread.Sleep(300); //等待防止资源冲突
            }
            catch (Exception mx)
            {
                Log.Error("PlayFile停止旧播放异常: " + mx.Message);
            }

            if (!this.IsHandleCreated || this.IsDisposed) return;
            Task.Run(() =>
            {
                try
                {
                    if (libFileVLC == null || player == null)
                    {
                        Log.Error("播放器未初始化，跳过播放");
                        return;
                    }

                    // Blank or non-absolute URLs are logged and skipped before any Media is
                    // created.
                    if (string.IsNullOrWhiteSpace(fileurl) || !Uri.IsWellFormedUriString(fileurl, UriKind.Absolute))
                    {
                        Log.Error("无效的播放地址，跳过播放: " + fileurl);
                        return;
                    }

                    //重新创建Media对象并设置参数（SD卡文件回放）
                    Media med = new Media(libFileVLC, new Uri(fileurl));
                    // Options for HTTP file playback from the card: 500 ms network and file
                    // caching, any hardware decoder, late frames dropped, the avformat demuxer,
                    // and audio at full volume.
                    med.AddOption(":network-caching=500");
                    med.AddOption(":file-caching=500");
                    med.AddOption(":avcodec-hw=any");
                    med.AddOption(":drop-late-frames");
                    med.AddOption(":skip-frames");
                    med.AddOption(":demux=avformat");
                    med.AddOption(":no-audio=0");
                    med.AddOption(":audio-volume=100");

                    Thread.Sleep(300); //再次确认资源完全释放，避免Media创建冲突

                    // If the form went away during the pause the new Media is released here, since
                    // nothing else would own it.
                    if (this.IsDisposed || !this.IsHandleCreated) { med.Dispose(); return; }

                    //切换显示画面与绑定播放器必须在UI线程上执行
                    this.Invoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            // Invoke blocks this pool thread until the view switch is done; if
                            // ClearVideoScreen bumped _playGen in the meantime the switch is
                            // skipped.
                            if (playGen != _playGen) return;
                            videoView1.Visible = false;  // 隐藏realtime画面组件
                            videoView2.Visible = true;   // 显示video回放画面组件
                            videoView2.BringToFront();   // 确保回放画面在最上层
                            videoView2.Refresh();        // 强制刷新回放画面

                            // The player's previous Media is released before the new one is
                            // played.
                            if (player != null && player.Media != null)
                            {
                                try { player.Media.Dispose(); } catch (Exception ex) { Log.Error("释放旧媒体异常: " + ex.Message); }
                                player.Media = null;
                            }

                            view.MediaPlayer = player;
                            if (player != null)
                            {
                                player.Mute = false; //放开声音
                                player.Volume = 100; //使用全部播放音量
                            }
                        }
                        catch (Exception ui)
                        {
                            Log.Error("PlayFile UI操作异常: " + ui.Message);
                        }
                    }));

                    // A second generation check catches a switch made after the UI step, so the
                    // stale Media is released instead of played.
                    if (playGen != _playGen) //用户已切台，这次的起播作废
                    {
                        try { med.Dispose(); } catch (Exception ex) { Log.Error("释放作废媒体异常: " + ex.Message); }
                        return;
                    }

                    player?.Play(med);

                    //文件缺失/损坏/网络拉取失败时libVLC不会抛出异常，只能探测播放状态兜底
                    bool started = false;
                    int plateauTicks = 0;  //未在播放的周期计数
                    // Polls every 500 ms for up to 20 rounds (10 s). Playback counts as started
                    // once the player is playing with at least 200 ms elapsed; four consecutive
                    // not-playing polls, about 2 s, end the wait early. Example: a file that never
                    // opens is seen stopped on polls 1-4 and falls through to the retry below
                    // after about 2 s.
                    for (int i = 0; i < 20; i++)
                    {
                        Thread.Sleep(500);
                        if (player == null || this.IsDisposed || !this.IsHandleCreated) return;
                        try
                        {
                            if (player.IsPlaying && player.Time >= 200) { started = true; break; }
                            //播放器已停止（文件缺失/建流失败），尽早退出探测循环
                            if (!player.IsPlaying) { if (++plateauTicks >= 4) break; }
                            else plateauTicks = 0;
                        }
                        catch (Exception q) { Log.Error("播放探测异常: " + q.Message); }
                    }
                    if (!started)
                    {
                        if (this.IsDisposed || !this.IsHandleCreated) return;
                        if (playGen != _playGen) return;
                        this.Invoke(new MethodInvoker(() =>
                        {
                            // Up to two automatic replays: the first failure sets the count to 1
                            // and replays, the second sets 2 and replays, the third resets it to 0
                            // and gives up. A replay always targets mp2 and videoView2, whatever
                            // player this call was given, and it is started from the UI thread.
                            if (_playFileRetryCount < 2)
                            {
                                _playFileRetryCount++;
                                Log.Error("播放未启动或长时间停在第一帧，自动重试播放");
                                PlayFile(mp2, videoView2, fileurl);
                            }
                            else
                            {
                                _playFileRetryCount = 0;
                                Log.Error("播放重试超过2次，停止重试");
                            }
                        }));
                    }
                    else _playFileRetryCount = 0;
                }
                catch (Exception ex)
                {
                    Log.Error("PlayFile播放异常: " + ex.Message);
                }
            });
        }

//实时预览播放
        private void PlayStream(MediaPlayer player, VideoView view, string deviceIP)
        {
            // 先停止旧播放并给底层网络资源一个缓冲时间释放
            bool hadPlaying = false;
            // Stops any current stream and waits 300 ms if one was playing, otherwise 100 ms, on
            // the caller's thread; it is reached from showRTSPvideo on a pool thread or from the
            // retry continuation.
            if (player != null && player.IsPlaying)
            {
                player.Stop();
                hadPlaying = true;
            }
            Thread.Sleep(hadPlaying ? 300 : 100);

            if (!this.IsHandleCreated || this.IsDisposed) return;

            //等待播放器就绪（首次进入程序时libVLC/player可能尚未初始化），最多等5秒
            for (int i = 0; i < 50 && (libVLC == null || player == null); i++)
            {
                // Waits up to 50 × 100 ms = 5 s for InitializePlayers to have created libVLC and
                // the player, which matters for the first preview after the form opens.
                Thread.Sleep(100);
            }
            if (libVLC == null || player == null)
            {
                Log.Error("播放器未就绪，跳过本次实时预览起播");
                return;
            }

            //绑定画面并切换显示画面（必须在UI线程）
            try
            {
                // Makes the live view visible over the playback view and binds the player to it,
                // muted for the preview.
                this.Invoke(new MethodInvoker(() =>
                {
                    videoView2.Visible = false;   // 隐藏回放画面
                    videoView1.Visible = true;   // 显示实时画面

                    if (player.Media != null)
                    {
                        player.Media.Dispose();
                    }

                    view.MediaPlayer = player;
                    player.Mute = true;
                    player.Volume = 0;
                }));
            }
            catch (Exception ex)
            {
                Log.Error("实时预览界面绑定异常: " + ex.Message);
                return; //绑定界面失败，后续起播无意义
            }

            //Media创建与Play()是阻塞的libVLC调用，放到UI线程外避免卡住界面
            try
            {
                if (string.IsNullOrWhiteSpace(deviceIP) || !Uri.IsWellFormedUriString(deviceIP, UriKind.Absolute))
                {
                    Log.Error("无效的播放地址，跳过播放: " + deviceIP);
                    return;
                }
                // Live options keep latency low: 150 ms live and network caching, no RTSP frame
                // buffer, reconnect on drop, late frames dropped, no audio.
                var med = new Media(libVLC, new Uri(deviceIP));
                med.AddOption(":live-caching=150");
                med.AddOption(":network-caching=150");
                med.AddOption(":rtsp-frame-buffer-size=0");
                med.AddOption(":mms-timeout=200");
                med.AddOption(":network-reconnect=1");
                med.AddOption(":drop-late-frames");
                med.AddOption(":skip-frames");
                med.AddOption(":no-audio");

                player.Play(med);
            }
            catch (Exception ex)
            {
                Log.Error("实时预览起播异常: " + ex.Message);
                return;
            }

            //若Play失败（流未就绪/端口未完全释放等），短暂延迟后有限次数重试，提高稳定性
            Task.Delay(1500).ContinueWith(t =>
            {
                // Runs 1.5 s after Play and does nothing if the form is gone, if retries are
                // suppressed, or if the stream plays (which also clears the count). Otherwise the
                // count rises and the stream restarts after 300 ms × count: 300, 600, then 900 ms;
                // the fourth failed check takes the count to 4, above MaxRtspRetry, and stops. The
                // restart uses mp, videoView1 and the rtspurl field.
                try
                {
                    if (this.IsDisposed || !this.IsHandleCreated) return;
                    //旧会话整体作废，不探测不重试
                    if (_realtimeRetrySuppressed) return;
                    if (player != null && player.IsPlaying)
                    {
                        _rtspRetryCount = 0; //播放已正常，清零计数
                        return;
                    }
                    if (Interlocked.Increment(ref _rtspRetryCount) > MaxRtspRetry)
                    {
                        Log.Error($"RTSP实时预览自动重试已达上限({MaxRtspRetry})次，停止重试");
                        return;
                    }
                    StopAndDisposePlayer(mp);
                    Thread.Sleep(300 * _rtspRetryCount);
                    // Checked again after the back-off sleep, since a device switch may have
                    // happened during it.
                    if (_realtimeRetrySuppressed) return;
                    PlayStream(mp, videoView1, rtspurl);
                }
                catch (Exception ex)
                {
                    Log.Error("播放重试调度异常: " + ex.Message);
                }
            });
        }

        /// <summary>
        /// Starts a fresh preview session: clears suppression and the retry count, stops mp, tells
        /// the device to leave playback and enter recorder mode, then asks /app/getmediainfo for
        /// info.rtsp up to three times, 300 ms apart, until it gets an absolute URI. Without one it
        /// logs and returns. It blocks on HTTP and sleeps, and every caller runs it through
        /// Task.Run.
        /// </summary>
        private void showRTSPvideo()
        {
            Log.Error("准备开始showRTSPvideo:");
            // 新会话开始，允许实时预览自动重试
            _realtimeRetrySuppressed = false;
            _rtspRetryCount = 0;

            // 始终停掉任何正在播放的流并重置到实时预览模式。
            bool hadPlaying = (mp != null && (mp.IsPlaying || mp.Media != null));
            StopAndDisposePlayer(mp);
            if (hadPlaying)
            {
                Thread.Sleep(150); // 让底层播放器完全释放
            }
            SendCMD("http://" + cameraIp, "/app/playback?param=exit", "info", "");
            Thread.Sleep(100);
            SendCMD("http://" + cameraIp, "/app/enterrecorder", "info", "");

            // 确保拿到可播放的rtsp地址，不足则有限次数重试
            rtspurl = null;
            for (int retry = 0; retry < 3; retry++)
            {
                if (retry > 0) Thread.Sleep(300);
                // SendCMD's "0" failure value is not an absolute URI, so it counts as a miss and
                // leads to another try.
                rtspurl = SendCMD("http://" + cameraIp, "/app/getmediainfo", "info", "rtsp");
                if (!string.IsNullOrEmpty(rtspurl)) rtspurl = rtspurl.Trim();
                if (!string.IsNullOrEmpty(rtspurl) && Uri.IsWellFormedUriString(rtspurl, UriKind.Absolute)) break;
            }

            if (string.IsNullOrEmpty(rtspurl) || !Uri.IsWellFormedUriString(rtspurl, UriKind.Absolute))
            {
                Log.Error("showRTSPvideo 重试后仍未获取到合法的rtsp地址: " + rtspurl);
                return;
            }
            Thread.Sleep(100);
            PlayStream(mp, videoView1, rtspurl);


        }

        /// <summary>
        /// Clears the shared device IP list and the singleton reference so CreateSingleInstrance
        /// builds a new form next time.
        /// </summary>
        private void ProductTaiXinSigleWifiAPTestForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            GlobalVars.deviceIPlist.Clear();
            frm?.Dispose();
            frm = null;
        }

        //执行测试主程序
        private async void DoTestGrid1(string ip, string ssids)
        {
            // Returns at once while a device is being tested; AdvanceToNextDevice and the start
            // button clear the flag.
            if (dotesting1 == true)
                return;
            // Waits DeviceCmdTimeoutMs (3 s) after the connect before the first command, then runs
            // the grid reset, the preview start and the automatic items in that order, each on a
            // pool thread.
            await Task.Delay(DeviceCmdTimeoutMs);
            CurrentTestOrderSort1 = 0;
            dotesting1 = true;
            testip1 = ip;
            testSSID1 = ssids;

            //初始化Grid
            await Task.Run(() => initDataGrid());

            //载入视频
            await Task.Run(() => showRTSPvideo());

            //开始远程检查
            await Task.Run(() => StartAutoTest1(testip1));

        }

        private void refreshTree()
        {
            try
            {
                // Called on the UI thread by WifiTimer_Tick; it returns quietly once the form or
                // tree is disposed.
                if (this.IsDisposed || tvTree == null || tvTree.IsDisposed)
                    return;

                // 停止扫描后清空树
                if (stopScam)
                {
                    tvTree.BeginUpdate();
                    tvTree.Nodes.Clear();
                    tvTree.EndUpdate();
                    tvTree.Refresh();
                    return;
                }

                // Copies DevWifiList into an array before drawing, so the loop below does not
                // enumerate the live dictionary.
                var devAPs = DevWifiList.ToArray();
                tvTree.BeginUpdate();
                tvTree.Nodes.Clear();
                var pnode = new TreeNode("机器Wifi");
                tvTree.Nodes.Add(pnode);
                Log.Information("找到机器SSID 个数 " + devAPs.Length);

                foreach (var ap in devAPs)
                {
                    var aps = ap.Value;
                    if (aps != null)
                    {
                        var node = new TreeNode(ap.Key + " 信号:" + aps.Signal);
                        // Icon by signal: above -60 uses image 1, above -70 image 2, otherwise
                        // image 3; e.g. -55 gives 1, -65 gives 2, -72 gives 3, while index 0 stays
                        // the tree's default icon.
                        int image = aps.Signal > -60 ? 1 : aps.Signal > -70 ? 2 : 3;
                        node.SelectedImageIndex = node.ImageIndex = image;
                        pnode.Nodes.Add(node);
                    }

                }
                tvTree.ExpandAll();
                tvTree.EndUpdate();
                tvTree.Refresh();
            }
            catch (Exception ex)
            {
            //窗体正在关闭被Dispose时EndUpdate可能抛异常，捕获吞掉避免程序退出
            Log.Error("refreshTree异常: " + ex.Message);
                // EndUpdate is attempted again here because BeginUpdate may have run before the
                // exception.
                try { if (tvTree != null && !tvTree.IsDisposed) tvTree.EndUpdate(); } catch { }
            }
        }


        /// <summary>
        /// Runs on a pool thread from WifiTimer_Tick and uses only adapter 0. For each visible
        /// network whose SSID contains the prefix, a known SSID is dropped if its signal is now
        /// weaker than wifidb and otherwise has its signal updated; an unknown SSID is added only
        /// if untested and strong enough. Example with wifidb -60: a known hotspot now at -66 is
        /// removed, a new one at -58 is added.
        /// </summary>
        private void ScanWifiList()
        {
            // Indexes LocalnetworkInterfacelist[0], so the configured adapters have to be loaded
            // first; WifiTimer_Tick checks Count > 1 before calling.
            Log.Information("ScanWifiList " + WifiDevice.List(LocalnetworkInterfacelist[0].Name).Count);
                foreach (var dev in WifiDevice.List(LocalnetworkInterfacelist[0].Name))
                {
                    Log.Information("dev= " + dev.Name + " ss=" + LocalnetworkInterfacelist[0].Name);
                    // Signals are negative, so ordering by descending signal puts the strongest
                    // network first.
                    var networks = dev.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray();
                    foreach (var network in networks)
                    {
                        if (network != null)
                        {
                            if (network.SSID.Contains(wifipre))
                            {
                                if (DevWifiList.ContainsKey(network.SSID))
                                {

                                    if (Math.Abs(network.Signal) > Math.Abs(wifidb))
                                    {
                                        lock (lockerCheck)
                                        {
                                            DevWifiList.Remove(network.SSID);
                                        }
                                    }
                                    else
                                    {
                                        DevWifi? devWifi = DevWifiList.GetValueOrDefault(network.SSID);
                                        if (devWifi != null)
                                        {
                                            devWifi.Signal = network.Signal;
                                        }
                                    }
                                }
                                else
                                {
                                    // New entries start with testcout 1; under the lock the add
                                    // goes ahead only if no other thread has added the SSID
                                    // meanwhile.
                                    if ((!testedList.Contains(network.SSID)) && Math.Abs(network.Signal) <= Math.Abs(wifidb))
                                    {
                                        Log.Information("找到机器SSID " + network.SSID);

                                        DevWifi w = new DevWifi();
                                        w.Signal = network.Signal;
                                        w.SSID = network.SSID;
                                        w.BSSID = network.BSSID;
                                        w.testcout = 1;
                                        lock (lockerCheck)
                                        {
                                            if (DevWifiList.GetValueOrDefault(network.SSID) == null)
                                            {
                                                DevWifiList.Add(network.SSID, w);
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
        /// Prepares the station once shown: restores the saved prefix and password from config.ini,
        /// requires more than one wireless adapter, resolves the configured pair, disconnects the
        /// device adapter, checks the account quota, reads prefix and threshold, records the local
        /// IP and builds the players, then presses start if a prefix is set. Each early Close
        /// returns before the timer or the connect loop is started.
        /// </summary>
        private async void ProductTaiXinSigleWifiAPTestForm_Shown(object sender, EventArgs e)
        {
            dtGridView1.AllowUserToAddRows = false;//新加的 这句出现空白行
            // Sorting is disabled so row order stays the test order that doManualtest1 and
            // sumtestResult walk.
            foreach (DataGridViewColumn column in dtGridView1.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            string iniFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
            var wifilocal = GlobalVars.ReadIniValue(iniFile, "UserSettings", "wifiname");
            string? wifipas = GlobalVars.ReadIniValue(iniFile, "UserSettings", "wifipassword");
            if (wifilocal != null && wifilocal != "")
                this.textBoxwifi.Text = wifilocal;
            if (wifipas != null && wifipas != "")
                this.textBoxpaswd.Text = wifipas;

            deviceModel1 = new DeviceModel();
            deviceModel1.NO = 1;
            deviceModel1.state = 0;
            // This first list only feeds the adapter count check; the configured pair below
            // replaces it.
            LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration!.GetSection("wwwwifi")["ssid"].ToString());

            if (LocalnetworkInterfacelist.Count <= 1)
            {
                AutoClosingMessageBox.Show("至少要有2个无线网卡才能测试", "提示", 5000);
                this.Close();
                return;

            }

            // Gets either the [WLANNet, WLANDevice] pair or null when the operator cancels or
            // three rounds pass without a match.
            IList<WifiConnector.WirelessNetworkInterface>? selectedInterfaces = LoadConfiguredNetworkInterfaces();
            if (selectedInterfaces == null)
            {
                AutoClosingMessageBox.Show("未完成无线网卡设置，无法继续测试", "提示", 5000);
                this.Close();
                return;
            }

            LocalnetworkInterfacelist = selectedInterfaces;

            if (LocalnetworkInterfacelist.Count >= 2)
            {
                // The device adapter is disconnected off the UI thread so it starts free for the
                // first hotspot; the Count check holds because the configured list has exactly two
                // entries.
                await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name));
                labelnetwork1.Text = "无线网卡:"+ LocalnetworkInterfacelist[1].Name;
            }

            // The search button doubles as start and is relabelled here; button1_Click later
            // renames it back to "刷新".
            btnSerach.Enabled = true;
            btnSerach.Text = "开始测试";
            btnSerach.ForeColor = System.Drawing.Color.Green;
            btnSerach.Font = new Font(btnSerach.Font, FontStyle.Bold);
            btnSerach.Enabled = true;
            
//检查账户可用测试数量（仅企业账户生效）
            try
            {
                // Quota check for self-created accounts: available is the sum of quantity over
                // recharge records with status 1, minus tested machines. Example: records of 100
                // (status 1) and 50 (status 0) with 95 tested give 5, which warns; 100 tested
                // gives 0, which closes the form. A failed check is logged and setup continues.
                if (GlobalVars.IsSelfCreate)
                {
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>()!;
                    var records = await _accountService.GetRechargeRecordsAsync(httpClientFactory, GlobalVars.AccessToken);
                    long purchased = (records ?? new List<RechargeRecordItem>()).Where(r => r.status == 1).Sum(r => r.quantity);
                    long tested = await _accountService.GetTestedMachineCountAsync(httpClientFactory, GlobalVars.AccessToken);
                    long available = purchased - tested;
                    if (available <= 0)
                    {
                        AutoClosingMessageBox.Show("可用测试数量为0，无法继续测试，请联系管理员充值。", "提示", 5000);
                        this.Close();
                        return;
                    }
                    if (available < 10)
                    {
                        AutoClosingMessageBox.Show($"可用测试数量剩余{available}个了，请及时充值。", "提示", 5000);
                    }
                }
            }
            catch (Exception cex)
            {
                Log.Error("检查可用测试数量失败: " + cex.Message);
            }

            // wifipre is assigned before parsing, so a bad threshold keeps the new prefix while
            // wifidb keeps its earlier value; the message box does not stop the rest of setup.
            try
            {
                wifipre = this.textBoxwifi.Text;
                wifidb = float.Parse(this.textBoxDB.Text);

            }
            catch (Exception ex)
            {
                this.textBoxwifi.Focus();
                MessageBox.Show("请输入正确的wifi前缀");
            }

            try
            {
                // A failure to switch the process to DPI awareness is only logged.
                WinAPI.SetProcessDPIAware();
            }
            catch (Exception er) { Log.Error(er.Message); }
            getlocalIP();
            txtIP.Text = "本机IP：" + GlobalVars.localIP;
            //初始化video画面
            await (playersReady = Task.Run(() =>
            {
                try
                {
                    // Creation errors are swallowed, leaving libVLC or libFileVLC null; PlayStream
                    // and PlayFile then log and skip playback.
                    InitializePlayers();
                }
                catch (Exception ex)
                {

                }
            }));

            // Auto-start runs only after the players are ready, because the await above completes
            // first.
            if (textBoxwifi.Text != "")
                this.btnSerach.PerformClick();

        }

        /// <summary>
        /// Up to three rounds: reload configuration, look up the adapters named by WLANNet and
        /// WLANDevice among the local wireless interfaces, and return them in that order if both
        /// exist and are different objects. Otherwise WifiAdapterForm is shown with the adapter
        /// list and the appsettings.json path in the current working directory; cancel gives null,
        /// OK starts another round that re-reads the saved choice.
        /// </summary>
        private IList<WifiConnector.WirelessNetworkInterface>? LoadConfiguredNetworkInterfaces()
        {
            string currentDirectory = Directory.GetCurrentDirectory();
            string iniFile = Path.Combine(currentDirectory, "appsettings.json");

            for (int retry = 0; retry < 3; retry++)
            {
                (_configuration as IConfigurationRoot)?.Reload();

                string? selectedWifiAdapterName = _configuration?["WLANNet"];
                string? selectedDeviceAdapterName = _configuration?["WLANDevice"];

                IList<WifiConnector.WirelessNetworkInterface> localNetworkInterfaceList = WifiConnector.GetLocalNetworkInterfaceNames();
                if (!string.IsNullOrWhiteSpace(selectedWifiAdapterName) &&
                    !string.IsNullOrWhiteSpace(selectedDeviceAdapterName))
                {
                    WifiConnector.WirelessNetworkInterface? lanwifi = localNetworkInterfaceList.FirstOrDefault(item => item.Name == selectedWifiAdapterName);
                    WifiConnector.WirelessNetworkInterface? localwifi = localNetworkInterfaceList.FirstOrDefault(item => item.Name == selectedDeviceAdapterName);
                    // Naming the same adapter in both settings makes both lookups return one
                    // object, so the pair is rejected.
                    if (lanwifi != null && localwifi != null && lanwifi != localwifi)
                    {
                        return new List<WifiConnector.WirelessNetworkInterface> { lanwifi, localwifi };
                    }

                    Log.Error("配置的无线网卡在本机找不到 WLANNet=" + selectedWifiAdapterName + " WLANDevice=" + selectedDeviceAdapterName);
                    AutoClosingMessageBox.Show("appsettings.json 里配置的无线网卡在本机不存在，请重新选择", "提示", DeviceCmdTimeoutMs);
                }

                using (WifiAdapterForm wifiAdapterForm = new WifiAdapterForm(localNetworkInterfaceList, iniFile))
                {
                    if (wifiAdapterForm.ShowDialog(this) != DialogResult.OK)
                    {
                        Log.Error("操作员取消了无线网卡设置");
                        return null;
                    }
                }
            }

            // Reached after three rounds in which the operator confirmed the picker but the saved
            // names still did not match.
            return null;
        }

        /// <summary>
        /// Logs the exception carried by a grid data-error event.
        /// </summary>
        private void ipGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Log.Error(e.Exception.ToString());
        }

        //读取指定无线网卡的默认网关（连上设备热点后网关即设备IP）
        private string? GetAdapterDefaultGateway(string adapterName)
        {
            try
            {
                foreach (System.Net.NetworkInformation.NetworkInterface ni in
                    System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (ni.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.Up)
                        continue;
                    if (!string.Equals(ni.Name, adapterName, StringComparison.OrdinalIgnoreCase))
                        continue;

                    var ipProps = ni.GetIPProperties();
                    string? localIp = ipProps.UnicastAddresses
                        .FirstOrDefault(a => a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        ?.Address?.ToString();

                    foreach (var gw in ipProps.GatewayAddresses)
                    {
                        if (gw.Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                            continue;
                        //没有本机IP无法判断同网段时，直接取其默认网关
                        if (string.IsNullOrEmpty(localIp) || IsSameSubnet(gw.Address, System.Net.IPAddress.Parse(localIp)))
                            return gw.Address.ToString();
                    }
                    break;
                }
            }
            catch (Exception ex)
            {
                Log.Error("GetAdapterDefaultGateway: " + ex.Message);
            }

            return null;
        }

        private static bool IsSameSubnet(System.Net.IPAddress a, System.Net.IPAddress b)
        {
            var aBytes = a.GetAddressBytes();
            var bBytes = b.GetAddressBytes();
            return aBytes.Length == 4 && bBytes.Length == 4 &&
                   aBytes[0] == bBytes[0] && aBytes[1] == bBytes[1] && aBytes[2] == bBytes[2];
        }

        //核心连接逻辑:找到空闲且未连接的机器热点，连上后开始测试
        private async void CheckDoConnetWifiAndTest()
        {

            // This method runs as a polling loop until the form is disposed. Each pass reschedules
            // itself 2 s later on the thread pool, whether or not it connected to anything.
            if (DevWifiList.Count > 0)
            {
                // lockerCheck is held for the whole walk, connect attempt included, so the scan
                // task cannot add or remove entries mid-iteration; Monitor locks are re-entrant,
                // which lets the nested lock below succeed on the same thread.
                lock (lockerCheck)
                {
                    foreach (string ssid in DevWifiList.Keys)
                    {
                        DevWifi? wifiitem = DevWifiList[ssid];
                        if (wifiitem != null && wifiitem.isConnected == false)
                        {
                            //监测该wifiitem 是否正测试 如果是跳过
                            if (ssid == deviceModel1.wifiname)
                                continue;

                            // A new hotspot is joined only while no device is under test (state 0
                            // or 3); connected entries and the current SSID are skipped above.
                            if (deviceModel1.state == 0 || deviceModel1.state == 3)
                            {



                                if (LocalnetworkInterfacelist.Count > 1)
                                {

                                    var wlaninteface = LocalnetworkInterfacelist[1];
                                    Log.Error("系统断开 wifi " + LocalnetworkInterfacelist[1].Name);
                                    // Streams are stopped before the link drops, then adapter 1 is
                                    // disconnected and auto-connect is limited to this SSID before
                                    // the connect call; a non-empty password selects the password
                                    // variant.
                                    StopStreamsBeforeNetworkChange();
                                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                                    WifiConnector.EnableAutoConnect(LocalnetworkInterfacelist[1].Name, ssid);  // 这里写ssid 如果遇到别的wifi 就不会连
                                    bool conok = false;

                                    if (textBoxpaswd.Text.Trim() != "")
                                    {
                                        conok = WifiConnector.ConnectToWifiByAPIWithPaswd(LocalnetworkInterfacelist[1].Name, ssid, textBoxpaswd.Text.Trim());
                                    }
                                    else
                                    {
                                        conok = WifiConnector.ConnectToWifiByAPI(LocalnetworkInterfacelist[1].Name, ssid, textBoxpaswd.Text.Trim());
                                    }

                                    if (conok)
                                    {
                                        Log.Error("ConnectToWifiByAPI 完成");
                                        // The adapter's gateway after joining the hotspot is taken
                                        // as the camera address, falling back to the default
                                        // device address.
                                        LocalnetworkInterfacelist[1].SSID = ssid;
                                        //机器IP取网卡的默认网关，取不到时用设备默认地址
                                        string? gatewayIp = GetAdapterDefaultGateway(LocalnetworkInterfacelist[1].Name);
                                        cameraIp = Public.DeviceHost(string.IsNullOrEmpty(gatewayIp) ? "192.168.169.1" : gatewayIp);
                                        string testip = cameraIp;

                                        if (testip != "")
                                        {
                                            // These updates make later passes leave this device
                                            // alone: state 1 blocks new connects, wifiname skips
                                            // this SSID, and isConnected marks the entry.
                                            deviceModel1.wifiname = ssid;
                                            deviceModel1.macid = wifiitem.BSSID;
                                            deviceModel1.state = 1;
                                            wifiitem.isConnected = true;
                                            if (this.IsHandleCreated)
                                            {
                                                this.BeginInvoke(new MethodInvoker(() => {
                                                    labeldeviceNo1.Text = ssid;
                                                    labelresult.Text = "正在测试";
                                                    // upload and lastTestResult are cleared so the
                                                    // previous device's result is not resubmitted by
                                                    // buttonNext_Click.
                                                    upload = false;
                                                    lastTestResult = "";
                                                }));
                                            }

                                            // DoTestGrid1 is started without waiting and the walk
                                            // stops, so at most one hotspot is joined per pass.
                                            Task.Run(() => DoTestGrid1(testip, ssid));
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        //无法连接WIFI 移除后继续下一个
                                        lock (lockerCheck)
                                        {
                                            // The break right after the removal keeps the
                                            // enumerator from being advanced over the changed
                                            // dictionary; the failed SSID can come back on a later
                                            // scan if it is still strong enough and untested.
                                            DevWifiList.Remove(ssid);
                                        }
                                        AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                        break;
                                    }



                                }

                            }//满足条件的设备




                        }
                    }//for ssid



                }//for lock 


            }


            // Because the method is async void, Task.Run finishes as soon as the next pass reaches
            // its first await, so passes follow one another instead of nesting.
            await Task.Delay(2000);
            if (this.IsDisposed) return;
            await Task.Run(CheckDoConnetWifiAndTest);

        }

        /// <summary>
        /// Every 3 s while a prefix is set, a pool task refreshes adapter 0's scan and updates
        /// DevWifiList, and at the same time a redraw of tvTree is posted to the UI thread. The
        /// redraw does not wait for this scan, so the tree shows what earlier scans found. Scan
        /// errors are swallowed.
        /// </summary>
        private void WifiTimer_Tick(object? sender, EventArgs e)
        {

            if (wifipre != "")
            {
                //刷新无线列表
                Task.Run(() =>
                {
                    try
                    {
                        if (LocalnetworkInterfacelist.Count > 1)
                        {
                            // Needs both adapters present; scanning uses adapter 0 so adapter 1
                            // can stay joined to the device.
                            WifiApi.Snapshoot2(wifipre, LocalnetworkInterfacelist[0].Name);
                            ScanWifiList();
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                });
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            if (this.IsDisposed) return;
                            refreshTree();
                        }
                        catch (Exception ex2)
                        {
                            //窗体退出时可能抛异常，吞掉避免崩溃
                            Log.Error("refreshTree调用异常: " + ex2.Message);
                        }
                    }));
                }
            }
        }

        //查找无线wifi
        private async void button1_Click(object sender, EventArgs e)
        {
            // Start/refresh: reads prefix and threshold and calls WifiConnector.DeleteAllwifi with
            // the prefix; a bad threshold shows a message and stops here.
            try
            {
                wifipre = this.textBoxwifi.Text;
                wifidb = float.Parse(this.textBoxDB.Text);

                WifiConnector.DeleteAllwifi(wifipre);


            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("请输入正确的字符");
                return;
            }

            testedList.Clear();

            if (wifipre != "")
            {
                // Prefix and password are saved so the next Shown restores them.
                string iniFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
                GlobalVars.WriteIniValue(iniFile, "UserSettings", "wifiname", wifipre);
                GlobalVars.WriteIniValue(iniFile, "UserSettings", "wifipassword", this.textBoxpaswd.Text.Trim());

                // 停止任何正在运行的预览
                if (mp != null)
                {
                    if (mp.IsPlaying)
                        mp.Stop();
                }

                // Resets the device slot to idle so the connect loop can join a hotspot on its
                // next pass.
                labeldeviceNo1.Text = "";
                deviceModel1.wifiname = "";
                deviceModel1.state = 0;

                dotesting1 = false;
                testip1 = "";
                testSSID1 = "";

                // Enables WifiTimer; stopScam false lets refreshTree draw again.
                WifiTimer.Enabled = true;
                stopScam = false;

                btnSerach.Text = "刷新";
                // 连接循环只启动一次，之后每2秒自己重排
                if (!connectLoopStarted)
                {
                    connectLoopStarted = true;
                    await Task.Run(CheckDoConnetWifiAndTest);
                }

            }

        }

        /// <summary>
        /// Restarts the live preview on a pool thread, since showRTSPvideo blocks.
        /// </summary>
        private async void btnrefresh1_Click(object sender, EventArgs e)
        {
            await Task.Run(() => showRTSPvideo());

        }

        private void textBoxwifi_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves from the prefix box to the password box.
            if (e.KeyCode ==
                Keys.Enter)
            {
                this.textBoxpaswd.Focus();
            }
        }

        private void textBoxpaswd_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the password box presses start, which saves the settings and begins
            // scanning.
            if (e.KeyCode ==
                Keys.Enter)
            {
                this.btnSerach.PerformClick();
            }
        }

        /// <summary>
        /// Overlays a red countdown from 5, centred on the video panel, with a new label and a new
        /// 900 ms timer on each call. Five ticks take about 4.5 s against the 5 s recording, and
        /// the label is removed at zero.
        /// </summary>
        private void InitializeCountdown()
        {
            // Reset so each recording check counts down from 5 again.
            remainingSeconds = 5;

            // 确保倒计时标签是全新的
            countdownLabel = new Label();
            countdownLabel.AutoSize = true;
            countdownLabel.Font = new Font("Arial", 48, FontStyle.Bold);
            countdownLabel.ForeColor = Color.Red;
            countdownLabel.BackColor = Color.Transparent;
            countdownLabel.Text = remainingSeconds.ToString();

            // 放在顶层，遮挡播放器
            panel8.Controls.Add(countdownLabel);
            countdownLabel.BringToFront();
            countdownLabel.Location = new Point(
                (panel8.Width - countdownLabel.Width) / 2,
                (panel8.Height - countdownLabel.Height) / 2
            );

            // 确保倒计时器是全新的
            countdownTimer = new System.Windows.Forms.Timer();
            countdownTimer.Start();
            countdownTimer.Interval = 900;
            countdownTimer.Tick += CountdownTimer_Tick;

            // 立即用"5"覆盖可能的残留文字，确保倒计时初始时显示正确
            countdownLabel.Text = remainingSeconds.ToString();
        }

        /// <summary>
        /// Runs on the UI thread as a WinForms timer and posts the text update. At zero the label
        /// is removed and disposed and the timer disposed, which also stops further ticks.
        /// </summary>
        private void CountdownTimer_Tick(object? sender, EventArgs e)
        {
            remainingSeconds--;
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    //label上显示倒计时数字
                    countdownLabel.Text = remainingSeconds.ToString();
                }));
            }
            if (remainingSeconds <= 0)
            {
                //从控件父集里移除后释放
                if (countdownLabel != null && countdownLabel.Parent != null)
                {
                    countdownLabel.Parent.Controls.Remove(countdownLabel);
                }
                countdownLabel?.Dispose();
                countdownTimer.Dispose();
            }
        }

        //文件列表接口，返回符合 {"info":[{"folder":"LOOP","files":[{"name":"..","size":".."}]}]} 结构
        private List<FileModel>? TXGetFilelist(string httpip, string httpcmd)
        {
            // GET with a 15 s connect timeout (SlowCmdTimeoutMs / 2) and a 10 s read timeout. Only
            // the first folder named "LOOP" is read; each file becomes a FileModel with NAME and
            // FPATH both set to the name and SIZE kept as text. No LOOP folder gives an empty
            // list; a missing "info", bad JSON or a request error gives null.
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                req.Timeout = SlowCmdTimeoutMs / 2;
                req.ReadWriteTimeout = 10000;                
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                StreamReader reader = new StreamReader(resp.GetResponseStream());
                string responseString = reader.ReadToEnd();
                resp.Close();
                if (responseString != null)
                {
                    List<FileModel> filelist = new List<FileModel>();
                    var info = JObject.Parse(responseString)["info"];
                    if (info == null)
                        return null;

                    foreach (var item in info)
                    {
                        var itemObject = (JObject) item;

                        var folder = (string) itemObject["folder"]!;
                        if (folder == "LOOP")
                        {
                            var files = (JArray) itemObject["files"]!;
                            foreach (JObject jo in files)
                            {
                                string name = (string) jo["name"]!;
                                var size = (string) jo["size"]!;
                                Console.WriteLine("name: " + name + ", size: " + size);
                                var filemodel = new FileModel {NAME = name, FPATH = name, SIZE = size};
                                filelist.Add(filemodel);
                            }

                            // Stops after the LOOP folder; other folders are not listed.
                            break;
                        }
                    }

                    return filelist;
                }

                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Single-flight fetch of the card's file list, with the flag checked and set on the UI
        /// thread. A pool task leaves recorder mode, enters playback with 120 ms gaps and requests
        /// the list; a posted UI delegate builds the tiles and plays the newest file. The flag
        /// clears when the pool task ends, which can be before that delegate runs.
        /// </summary>
        private async void GetFilelistProccess()
        {
            //请求回放文件列表；单飞，防止并发触发
            if (_getFilelistBusy) { Log.Error("获取文件列表任务进行中，忽略重复触发"); return; }
            _getFilelistBusy = true;
            try {
            await Task.Run(async () =>
            {
                //回放播放 先退出预览页面 再设置进入文件播放页面 再播放
                SendCMD("http://" + cameraIp, "/app/exitrecorder", "info", "");
                await Task.Delay(120);
    SendCMD("http://" + cameraIp, "/app/playback?param=enter", "info", "");
                await Task.Delay(120);
                FileList = TXGetFilelist("http://" + cameraIp, "/app/getfilelist");
                //显示文件列表
                if (FileList != null)
                {
                    //显示宫格上
                    if (this.IsHandleCreated)
                    {
                            this.BeginInvoke(new MethodInvoker(() => //invoke主线程 控制ui
                        {
                            flowLayoutPanel1.Controls.Clear();
                            string? latestFilePath = null;
                            // Walks from the last entry down, so the newest file is first in the
                            // panel and index Count-1 is taken as newest.
                            for (int i = FileList.Count - 1; i >= 0; i--) //设备回放文件列表返回顺序相反 从后往前插入
                            {
                                Panel pan = new Panel();
                                pan.Width = 384;
                                pan.Height = 276;

                                Button bt = new Button();
                                bt.Dock = DockStyle.Top;//使button布满整个panel
                                bt.Click += new EventHandler(FileButton_Click);
                                bt.Tag = FileList[i].FPATH;
                                bt.Width = 384;
                                bt.Height = 216;
                                bt.Text = Path.GetFileName(FileList[i].FPATH);
                                bt.TextAlign = ContentAlignment.MiddleCenter;

                                pan.Controls.Add(bt);

                                Label label = new Label();
                                label.Dock = DockStyle.Bottom;
                                label.Width = 384;
                                label.Height = 50;
                                label.BackColor = Color.Transparent;
                                label.Location = new Point(0, 236);
                                label.ForeColor = Color.Black;
                                label.TextAlign = ContentAlignment.MiddleCenter;
                                // Size in MiB to one decimal: "7864320" bytes / 1024 / 1024 = 7.5,
                                // shown as "7.5M".
                                label.Text = FileList[i].TIME + "    " +
                                             Math.Round(float.Parse(FileList[i].SIZE) / 1024 / 1024,1) + "M";
                                pan.Controls.Add(label);
                                flowLayoutPanel1.Controls.Add(pan);

                                if (i == FileList.Count - 1) //最新的视频
                                {
                                    var pathNew = FileList[i].FPATH;
                                    pathNew = pathNew.Replace("\\", "/");
                                    latestFilePath = "http://" + cameraIp + "/" + pathNew;
                                }
                            }

                            if (!string.IsNullOrEmpty(latestFilePath))
                            {
                                PlayFile(mp2, videoView2, latestFilePath);
                            }
                        }));
                    }
                }
            });
            } finally { _getFilelistBusy = false; }
            }

        /// <summary>
        /// Runs one grid item when the 重测 column is clicked, by the operator or synthesized by
        /// doManualtest1. The id is read from CurrentRow, so the caller sets CurrentCell to the
        /// target row first, and CurrentTestOrderSort1 moves to that row. After each await the
        /// handler resumes on the UI thread, so the branches touch controls directly.
        /// </summary>
        private async void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != btnInput.Index || e.RowIndex < 0) return;
            string msgid = dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();
            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
            string urlpre = "http://" + cameraIp;
            if (msgid == "20")
            {


                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                            // Id 20 only resets the row; showautotestResult then opens the preview
                            // confirmation popup.
                            showautotestResult(cameraIp, msgid, "正在测试", "正在测试");  
                    }));
                }


            }
            else if (msgid == "22")
            {


                // Recording check: restart the preview, make sure the device is in recorder mode
                // with one retry after 150 ms, start recording, wait 5 s, stop recording. Any
                // failure fails the row, and the chain continues with doManualtest1 except when
                // recorder mode cannot be entered.
                StopPlayer1();


                await Task.Run(() =>showRTSPvideo());

                // showRTSPvideo has already sent enterrecorder; this request supplies the reply
                // that is checked.
                var testresult = await Task.Run(() => SendCMD("http://" + cameraIp, "/app/enterrecorder", "info", ""));

                if (testresult != "success.")
                {
                    await Task.Delay(150);//避免连续发命令机器端串台
                    var ret = await Task.Run(() => SendCMD("http://" + cameraIp, "/app/enterrecorder", "info", ""));
                    testresult = ret;
                }
                if (testresult != "success.")
                {
                    showautotestResult(cameraIp, msgid, "失败", "失败");
                    // doManualtest1 is not called on this path, so the chain waits for the
                    // operator.
                    return;
                }



                // 初始化倒计时
                try
                {
                    InitializeCountdown();
                    // The refresh button stays disabled until the next preview check re-enables it
                    // in showautotestResult.
                    button2.Enabled = false;
                }
                catch (Exception ex)
                {
                    Log.Error("初始化倒计时失败: " + ex.Message);
                }

                //显示已开始录制5秒的视频
                showautotestResult(cameraIp, msgid, "正在录制5秒的视频", "正在测试");
                await Task.Delay(200); //点击太快 睡200毫秒

                await Task.Run(() =>
                {

                    var ret = SendCMD("http://" + cameraIp, "/app/setparamvalue?param=rec&value=1", "info", "");
                    if (ret == "success.")
                    {
                        // The 5 s sleep is on a pool thread; the UI countdown runs alongside it.
                        Thread.Sleep(5000);
                        ret = SendCMD("http://" + cameraIp, "/app/setparamvalue?param=rec&value=0", "info", "");
                        if (ret == "success.")
                        {
                            ret = "成功";

                            // 设置测试结果为成功
                            showautotestResult(cameraIp, msgid, ret,"");
                        }
                        else
                        {
                            ret = "失败";
                            showautotestResult(cameraIp, msgid, ret,"失败");
                        }

                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() => doManualtest1()));
                        }

                    }
                    else
                    {
                        showautotestResult(cameraIp, msgid, "失败", "失败");

                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() => doManualtest1()));
                        }
                    }

                });


            }
            else if (msgid == "23")
            {
                // Playback check: stop the preview, fetch the file list and play the newest file,
                // and ask the operator to confirm. The popup callback first stops mp2 and tells
                // the device to leave playback on a pool thread, then records OK as pass or No as
                // fail and continues with doManualtest1.
                button2.Enabled = false;
                showautotestResult(cameraIp, msgid, "正在测试", "正在测试");
                foreach (var kv in Testlists1)
                {
                    if (kv.Key == msgid)
                    {
                        //回放前先停止实时预览
                        mp?.Stop();
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() => GetFilelistProccess()));
                        }

                        break;
                    }
                }

                //让用户确认回放视频
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                            productFrmManualTest1 = CreateManualTestPopup(new ProductFrmManualTest("正在回放TF卡文件，请确认视频画面是否显示正常？", "", null));

                            this.productFrmManualTest1.setlabdescfont();

                            Point p = dtGridView1.PointToScreen(Point.Empty);
                            Point q = this.PointToClient(p);
                            productFrmManualTest1.Location = new Point(q.X, q.Y + productFrmManualTest1.Size.Height + 80);

                            productFrmManualTest1.SetCallback((result) =>
                            {
                                try
                                {
                                    Task.Run(() =>
                                    {
                                        try
                                        {
                                            if (mp2 != null)
                                            {
                                                if (mp2.IsPlaying)
                                                {
                                                    mp2.Stop();
                                                }
                                                if (mp2.Media != null)
                                                {
                                                    mp2.Media.Dispose();
                                                    mp2.Media = null;
                                                }
                                            }
                                            // 播放器释放后，再通知设备关闭回放模式
                                            SendCMD("http://" + cameraIp, "/app/playback?param=exit", "info", "");
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.Error("恢复设备默认模式异常: " + ex.Message);
                                        }
                                    });
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("退出回放模式异常: " + ex.Message);
                                }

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
                        productFrmManualTest1.Show(this);
                    }));
                }


            }
            else if (msgid == "1")
            {
                // Ids 1 to 4 repeat the automatic checks on demand with the same pass rules as
                // StartAutoTest1.
                string mycmd = "/app/getdeviceattr";
                var value = await Task.Run(() => SendCMD("http://" + cameraIp, mycmd, "info", "softver"));
                if (value == "0") value = "";
                fwversion = value;
                if (value != null)
                {
                    showautotestResult(cameraIp, msgid, value, "");

                }
                else
                {
                    showautotestResult(cameraIp, msgid, "失败", "失败");
                }
            }
            else if (msgid == "2")
            {
                string mycmd = "/app/setsystime?date=" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
                var setsystime = await Task.Run(() => SendCMD("http://" + cameraIp, mycmd, "info", ""));
                if (setsystime == "success.")
                {
                    showautotestResult(cameraIp, msgid, "成功", "通过");
                }
                else
                {
                    showautotestResult(cameraIp, msgid, "失败", "失败");
                }
            }
            else if (msgid == "3")
            {
                string mycmd = "/app/getsdinfo";
                string sdsize = await Task.Run(() => SendCMD("http://" + cameraIp, mycmd, "info", "total"));
                if (float.Parse(sdsize) > 0)
                {
                    sdsize = "成功";
                    showautotestResult(cameraIp, msgid, sdsize,"");
                }
                else
                {
                    sdsize = "失败";
                    showautotestResult(cameraIp, msgid, sdsize, sdsize);
                }
            }
            else if (msgid == "4")
            {
                //格式化期间禁用获取文件按钮
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        btnSD.Enabled = false;
                    }));
                }
                string mycmd = "/app/sdformat?index=1";
                showautotestResult(cameraIp, msgid, "正在格式化", "正在测试");
                string cmdvalue = await Task.Run(() => SendCMD("http://" + cameraIp, mycmd, "info", ""));
                // A manual format waits 500 ms after the reply and another 500 ms on either
                // outcome, so the row updates about 1 s after the device answers.
                await Task.Delay(500);
                if (cmdvalue == "success.")
                {

                    await Task.Delay(500);
                    cmdvalue = "成功";
                    // Clearing directly works here because this continuation resumes on the UI
                    // thread after the await.
                    flowLayoutPanel1.Controls.Clear();
                    showautotestResult(cameraIp, msgid, cmdvalue, "通过");

                }
                else
                {
                    await Task.Delay(500);
                    showautotestResult(cameraIp, msgid, cmdvalue, "失败");
                }
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        btnSD.Enabled = true;
                    }));
                }
            }

        }

        /// <summary>
        /// Returns the text at one or two JSON keys of the device reply. Examples:
        /// {"info":{"softver":"X"}} with ("info","softver") gives "X"; {"info":"success."} with
        /// ("info","") gives "success."; no keys gives "1". An empty reply, bad JSON, a missing
        /// first key or any other exception gives "0", which callers handle as failure.
        /// </summary>
        private string SendCMD(string httpip, string httpcmd, string cmdKey, string cmdKey2)
        {
            try
            {
                //请求设备接口用短超时+自动重试，避免单次丢包/卡顿就把对应项判失败
                string responseString = HttpGetDeviceCmd(httpip + httpcmd);
                if (string.IsNullOrEmpty(responseString))
                    return "0";
                if (responseString != null)
                {
                    var jd = JObject.Parse(responseString);
                    if (!String.IsNullOrEmpty(cmdKey) && !String.IsNullOrEmpty(cmdKey2))
                    {
                        return (string) jd[cmdKey]![cmdKey2]!;
                    }

                    if (!String.IsNullOrEmpty(cmdKey) && string.IsNullOrEmpty(cmdKey2))
                    {
                        return (string) jd[cmdKey]!;
                    }

                    return "1";
                }

                return "0";
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return "0";
            }
        }

        //同步拉取单个缩略图原始字节
        private byte[] DownloadThumbnail(string url)
        {
            // Blocking GET with 8 s connect and read timeouts that returns the whole body as
            // bytes; errors propagate to the caller.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "GET";
            req.KeepAlive = false;
            req.Timeout = 8000;
            req.ReadWriteTimeout = 8000;

            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            using (Stream stream = resp.GetResponseStream())
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        //先下载并解码缩略图到独立位图并显示，再播放视频
        private async Task LoadThumbnailsThenPlayAsync(string? playUrl, List<(PictureBox Target, string Url)> thumbnails)
        {
            // Downloads each thumbnail with at most two in flight, copies the decoded image into a
            // standalone Bitmap so the stream can be closed, and swaps it into the target
            // PictureBox on the UI thread, disposing the old image. It waits at most 20 s for the
            // downloads, then plays playUrl with mp2 if the form is still alive. Per-item errors
            // are logged and skipped.
            try
            {
                using (var semaphore = new SemaphoreSlim(2))
                {
                    var tasks = thumbnails.Select(async item =>
                    {
                        await semaphore.WaitAsync();
                        try
                        {
                            var imageBytes = DownloadThumbnail(item.Url);
                            if (imageBytes == null || imageBytes.Length == 0)
                                return;

                            using (var stream = new MemoryStream(imageBytes))
                            using (var decoded = Image.FromStream(stream))
                            {
                                var copy = new Bitmap(decoded);
                                // The copy is released here if the form or target is gone, since
                                // nothing else would own it.
                                if (this.IsDisposed || item.Target.IsDisposed)
                                {
                                    copy.Dispose();
                                    return;
                                }

                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    if (item.Target.IsDisposed)
                                    {
                                        copy.Dispose();
                                        return;
                                    }

                                    item.Target.Image?.Dispose();
                                    item.Target.Image = copy;
                                }));
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("加载缩略图失败: " + ex.Message);
                        }
                        finally
                        {
                            semaphore.Release();
                        }
                    }).ToArray();

                    Task timeout = Task.Delay(20000);
                    // Whichever finishes first, all downloads or the 20 s delay, lets the method
                    // go on to playback.
                    await Task.WhenAny(Task.WhenAll(tasks), timeout);
                }
            }
            catch (Exception ex)
            {
                Log.Error("加载缩略图异常: " + ex.Message);
            }

            //缩略图上屏之后再启动视频播放
            if (!string.IsNullOrEmpty(playUrl) && this.IsHandleCreated && !this.IsDisposed)
            {
                PlayFile(mp2, videoView2, playUrl);
            }
        }

        /// <summary>
        /// Each tile button's Tag holds the file path; backslashes become slashes and the file is
        /// played from the camera over HTTP with mp2.
        /// </summary>
        private void FileButton_Click(object sender, EventArgs e)
        {
            if (sender is Button clickedButton)
            {
                if (clickedButton.Tag != null)
                {
                    string pathOld = clickedButton.Tag.ToString()!;
                    var path = pathOld.Replace("\\", "/");

                    PlayFile(mp2, videoView2, "http://" + cameraIp + "/" + path);
                }
            }
        }

        private async void btnSD_Click(object sender, EventArgs e)
        {
            // GetFilelistProccess ignores this click while an earlier fetch is still running.
            GetFilelistProccess();
        }

        /// <summary>
        /// Finishes the device: repeats the quota check (closing the form at zero), turns every
        /// grid row into a ResultModel, serializes the list to JSON, shows the verdict, queues the
        /// result and restarts the preview. A passed device moves on to the next one automatically
        /// once queued; a failed one waits for the operator's "测试下一台".
        /// </summary>
        private async void sumtestResult()
        {
            try
            {
                //检查账户下可用测试数量（仅企业账户生效）
                try
                {
                    if (GlobalVars.IsSelfCreate)
                    {
                        var httpClientFactoryChk = _serviceProvider.GetService<IHttpClientFactory>()!;
                        var recordsChk = await _accountService.GetRechargeRecordsAsync(httpClientFactoryChk, GlobalVars.AccessToken);
                        long purchasedChk = (recordsChk ?? new List<RechargeRecordItem>()).Where(r => r.status == 1).Sum(r => r.quantity);
                        long testedChk = await _accountService.GetTestedMachineCountAsync(httpClientFactoryChk, GlobalVars.AccessToken);
                        long availableChk = purchasedChk - testedChk;
                        if (availableChk <= 0)
                        {
                            AutoClosingMessageBox.Show("可用测试数量为0，无法继续测试，请联系管理员充值。", "提示", 5000);
                            this.Close();
                            return;
                        }
                        if (availableChk < 10)
                        {
                            AutoClosingMessageBox.Show($"可用测试数量剩余{availableChk}个了，请及时充值。", "提示", 5000);
                        }
                    }
                }
                catch (Exception chkEx)
                {
                    Log.Error("检查可用测试数量失败: " + chkEx.Message);
                }

                bool allpass = true;

                int i = 0;
                var testlist = new List<ResultModel>(10);
                foreach (DataGridViewRow dataGridViewRow in dtGridView1.Rows)
                {
                    i++;
                    //判断这一条是否通过
                    var passFlag = dataGridViewRow.Cells["testOK"]?.FormattedValue?.ToString() ?? "";
                    // A row passes only if its result text is exactly "通过"; anything else,
                    // including "失败", "未开始" or "正在测试", fails the row and the device. Example:
                    // seven rows with only the third showing "失败" give allpass false and Value "0"
                    // for OrderSort 3.
                    if (!passFlag.Equals("通过", StringComparison.OrdinalIgnoreCase))
                    {
                        allpass = false;
                        passFlag = "0"; //这一条检查失败
                    }
                    else
                    {
                        passFlag = "1";
                    }


                    var cmd = dataGridViewRow.Cells["CmdName"]?.FormattedValue?.ToString()??"";
                  
                    var CmdValue = dataGridViewRow.Cells["testvalue"]?.FormattedValue?.ToString() ?? "";
                    //详细测试结果
                    var testmodel = new ResultModel()
                    {
                        Cmd = cmd.ToString(),
                        OrderSort = (int) i,
                        Value = passFlag.ToString(),
                        Cmdvalue = CmdValue.ToString()
                    };
                    testlist.Add(testmodel);
                }

                string testresult = Newtonsoft.Json.JsonConvert.SerializeObject(testlist);
                if (allpass)
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                labelresult.Text = @"通过";
                                labelresult.ForeColor = System.Drawing.Color.Green;
                            }
                            catch (Exception lx)
                            {
                                Log.Error("更新通过结果异常: " + lx.Message);
                            }
                        }));
                    }
                    lastIsPass = true;
                    lastTestResult = testresult;
                    // The result is stored before submitting so buttonNext_Click can retry the
                    // same payload if the enqueue fails.
                    bool svr_result = await SubmittoService(true, testresult);
                    //继续拉视频流
                    Task.Run(() => showRTSPvideo());
                    if (svr_result)
                    {
                        //结果已进上传队列，自动进入下一台
                        await AdvanceToNextDevice();
                    }
                    else
                    {
                        //结果未保存，不进下一台
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                try
                                {
                                    AutoClosingMessageBox.Show("测试结果本地保存失败，请点击[下一台]重试", "提示", 8000);
                                }
                                catch (Exception px) { Log.Error("本地保存失败提示异常: " + px.Message); }
                            }));
                        }
                    }
                }
                else
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                labelresult.Text = @"不通过";
                                labelresult.ForeColor = System.Drawing.Color.Red;
                            }
                            catch (Exception lx)
                            {
                                Log.Error("更新不通过结果异常: " + lx.Message);
                            }
                        }));
                    }

                    lastIsPass = false;
                    lastTestResult = testresult;
                   // A failed device is queued too; upload records whether that worked, and
                   // buttonNext_Click resubmits only if it did not.
                   await SubmittoService(false, testresult);
                    //不通过也继续拉视频流
                    Task.Run(() => showRTSPvideo());
                }


            }
            catch (Exception er)
            {
                Log.Error("sumtestResult异常: " + er.Message);
            }
        }

        /// <summary>
        /// Builds the upload request from the current user, the device SSID as ProductId, its BSSID
        /// as Mac and the firmware string as Remark, and hands it to the upload queue. It returns,
        /// and stores in upload, whether the queue accepted it; no user or any exception gives
        /// false.
        /// </summary>
        private async Task<bool> SubmittoService(bool ispass, string testresult)
        {
            // Cleared first so a failure on this attempt is never read as an earlier success.
            upload = false;

            try
            {
                UserInfo userinfo = await _userInfoService.GetUserInfo();
                if (userinfo != null)
                {
                    //交给后台队列排队上传
                    var reqMsg = new ProductTestResultRequestModel();
                    reqMsg.UserId = userinfo.UserName;
                    reqMsg.ProductModel = "泰芯";
                    reqMsg.ProductId = testSSID1;
                    reqMsg.BarCode = "";
                    reqMsg.Mac = deviceModel1?.macid;
                    reqMsg.Remark = fwversion; //把固件版本传到Remark
                    reqMsg.IsPass = ispass;
                    reqMsg.Result = testresult;
                    upload = _uploadQueue.Enqueue(reqMsg);
                    if (upload)
                    {
                        Log.Information("测试结果已加入后台上传队列: " + testSSID1);
                    }
                    else
                    {
                        Log.Error("测试结果加入本地待上传队列失败: " + testSSID1);
                    }
                }
                else
                {
                    Log.Error("提交出错:未获取到用户信息");
                }
            }
            catch (System.Exception e)
            {
                upload = false;
                Log.Error("提交出错:" + e.Message);
            }

            return upload;
        }

        //关闭并释放当前的人工确认弹窗，保证始终只有一个人工确认弹窗
        private void CloseManualTestPopup()
        {
            // Closes the popup if it is visible, disposes it and nulls the field; errors are
            // logged.
            try
            {
                if (productFrmManualTest1 != null && !productFrmManualTest1.IsDisposed)
                {
                    if (productFrmManualTest1.Visible) productFrmManualTest1.Close();
                    productFrmManualTest1.Dispose();
                    productFrmManualTest1 = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error("关闭人工测试弹窗失败: " + ex.Message);
            }
        }

        //统一创建人工确认弹窗：先收敛旧实例，再创建并存储引用
        private ProductFrmManualTest CreateManualTestPopup(ProductFrmManualTest newForm)
        {
            // Closes the previous popup first, keeping at most one open.
            CloseManualTestPopup();
            productFrmManualTest1 = newForm;
            return newForm;
        }

        /// <summary>
        /// Clears the video and popup, then resubmits the last result if it was not queued yet; if
        /// that fails the device is kept and a message asks to retry. With no stored result it
        /// moves on directly.
        /// </summary>
        private async void buttonNext_Click(object sender, EventArgs e)
        {
            //切到下一台前强制清掉当前台的播放画面，并关掉人工确认窗体
            ClearVideoScreen();
            CloseManualTestPopup();

            //结果未上传则先提交（成功或已进本地待上传）才继续
            if (!upload && lastTestResult != "")
            {
                bool uploaded = await SubmittoService(lastIsPass, lastTestResult);
                if (!uploaded)
                {
                    //本地保存也失败，不进下一台
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try { AutoClosingMessageBox.Show("测试结果本地保存失败，请点击[下一台]重试", "提示", 8000); }
                            catch (Exception px) { Log.Error("本地保存失败提示异常: " + px.Message); }
                        }));
                    }
                    return;
                }
            }

            await AdvanceToNextDevice();
        }

        //完成当前台统一收尾（断网/记录/清状态/进下一台）；手动点"测试下一台"与
                //自动流程结果上传完成后都执行这同一套逻辑
        private async Task AdvanceToNextDevice()
        {
            // Common close-out for a device: disables start, records the SSID in testedList and
            // removes it from DevWifiList, then on a pool thread clears test state, stops streams,
            // disconnects adapter 1 and resets deviceModel1 to state 0. The UI is then reset and
            // start re-enabled, and the connect loop can pick the next hotspot on its next 2 s
            // pass.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() => btnSerach.Enabled = false));
            }

            if (testSSID1 != "")
            {
                // At 300 entries the oldest is dropped before adding, so the 301st device evicts
                // the first.
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }

                testedList.Add(testSSID1);
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID1);
                }
            }

            await Task.Run(() =>
            {
                testip1 = "";
                testSSID1 = "";
                // Clearing dotesting1 lets DoTestGrid1 run for the next connect.
                dotesting1 = false;

                if (LocalnetworkInterfacelist != null && LocalnetworkInterfacelist.Count() >= 2)
                {
                    LocalnetworkInterfacelist[1].SSID = "";
                    StopStreamsBeforeNetworkChange();
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                }

                if (deviceModel1 != null)
                {
                    deviceModel1.wifiname = "";
                    deviceModel1.macid = "";
                    // State 0 reopens CheckDoConnetWifiAndTest for a new hotspot.
                    deviceModel1.state = 0;
                }
            });

            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        // ClearVideoScreen runs again after the disconnect, bumping _playGen once
                        // more so anything started in the meantime is also dropped.
                        ClearVideoScreen();
                        dtGridView1.Rows.Clear();
                        labeldeviceNo1.Text = "";
                        labelresult.Text = @"连接下一台";
                        labelresult.ForeColor = System.Drawing.Color.Black;
                        flowLayoutPanel1.Controls.Clear();
                        btnSerach.Enabled = true;
                    }
                    catch (Exception py)
                    {
                        Log.Error("进入下一台更新UI异常: " + py.Message);
                    }
                }));
            }
        }
    }
}
