/*
 * Runs a dashcam production test station that talks to devices over Wi-Fi and keeps three sets of
 * video players, result grids, sockets and status fields, one per device slot. Grid 1 is filled
 * from a fixed table of test items. Device commands go out as HTTP requests, and one element is
 * read from each XML reply. showautotestResult writes each result into its row, asks the operator
 * to confirm the video check, and forwards the text to every open IMessageReceiver form. Manual
 * rows are walked one at a time through the grid's click handler; when none is left, the statuses
 * are serialised to JSON and submitted for the logged-in user, and the grid is reset on success.
 * Closing the form stops its timers and releases the VLC players in the background once their
 * initialisation task finishes, and the two static factories hand out one cached instance.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductNTKThreeWifiAPTestForm : Form, IMessageReceiver
    {
        private readonly ServiceProvider _serviceProvider;
        private readonly IOrderService _orderService;
        private readonly ISolutionService _solutionService;
        private readonly IProductProcessService _productProcessService;
        private readonly IUserInfoService _userInfoService;
        private readonly IProductService _productService;
        private readonly ITestResultService _testResultService;
        private readonly ILocalTestResultService _localTestResultService;

        private readonly IConfiguration _configuration;
        /// <summary>
        /// Only created when the form is opened for an order; in standalone mode it stays null, and
        /// being readonly it cannot be set later.
        /// </summary>
        private readonly ProductRequestModel requestModel;
        private string token;
        private bool IsSocketScam = true;
        private string localIP;
        private string orderNO;
        private List<SolutionCmdModel> Cmdlist;
        /// <summary>
        /// listdevice and CurrentTestIPList are BindingLists, so controls bound to them are told
        /// about adds and removals.
        /// </summary>
        private IList<LocalDevice> listdevice = new BindingList<LocalDevice>();
        private String QueryDeviceIDCMD = "/app/producttest?msg_id=02";
        private String QueryDeviceIDKey = "info";
        private System.Threading.Timer timer;
        private int pingcount = 0;
        private IList<string> CurrentTestIPList = new BindingList<string>();
        private List<TestResultDetailModel> listDetail = new List<TestResultDetailModel>();
        private List<ResultModel> listResultModel = new List<ResultModel>();
        private List<ResultModel> listResultModel2 = new List<ResultModel>();
        private List<ResultModel> listResultModel3 = new List<ResultModel>();
        private List<ResultModel> listManulResultModel = new List<ResultModel>();
        private string testAgainCmd = "";
        private string ipAd = "";
        private string selectDeviceID = "";
        private string ScamIP = "";
        private bool stopScam = false;
        private bool connectLoopStarted;
        private int ScamNum = 10;
        /// <summary>
        /// Several request paths held in one string, separated by ';'.
        /// </summary>
        private String beforertspCMD = "/app/enterrecorder;/app/playback?param=exit;/app/setting?param=exit";
        private int ScamIPStart = 0;
        /// <summary>
        /// Row index of the last manual step started on each grid; the manual walkers only pick
        /// rows whose index is greater than this, and initDataGrid1 resets the first one to 0.
        /// </summary>
        private int CurrentTestOrderSort1 = 0;
        private int CurrentTestOrderSort2 = 0;
        private int CurrentTestOrderSort3 = 0;
        private LibVLCSharp.Shared.LibVLC libVLC;
        /// <summary>
        /// Starts as an already completed task, so closing the form before any player is
        /// initialised awaits nothing.
        /// </summary>
        private Task playersReady = Task.CompletedTask;
        private LibVLCSharp.Shared.MediaPlayer mp;
        private LibVLCSharp.Shared.MediaPlayer mp2;
        private LibVLCSharp.Shared.MediaPlayer mp3;
        private int rtspid = 0;
        /// <summary>
        /// Port suffix and scheme prefix used to form an RTSP address.
        /// </summary>
        private string rtsp = ":554";
        private string rtspmodel = "rtsp://";
        private bool canAutoAddDevice = false;
        private string rtspCmdName = "";
        private Boolean doConnectwifi = false;
        private string wifipre = "";
        private float wifidb = -50;

        private ProductFrmManualTest productFrmManualTest1;
        private ProductFrmManualTest productFrmManualTest2;
        private ProductFrmManualTest productFrmManualTest3;
        private ProducKeyON ProducKeyform1;
        private ProducKeyON ProducKeyform2;
        private ProducKeyON ProducKeyform3;
        private ProductRecodingSoundCheckMic productRecodingSoundCheckMicform1;
        private ProductRecodingSoundCheckMic productRecodingSoundCheckMicform2;
        private ProductRecodingSoundCheckMic productRecodingSoundCheckMicform3;
        private string okkeystr = "";
        private string nokeystr = "";
        private AutoTest.dev_RunningLog.DeviceModel deviceModel1;
        private AutoTest.dev_RunningLog.DeviceModel deviceModel2;
        private AutoTest.dev_RunningLog.DeviceModel deviceModel3;
        private int presskeycount1 = 0;
        private int presskeycount2 = 0;
        private int presskeycount3 = 0;
        private String fwversion = "";
        private SocketClient socket1;
        private SocketClient socket2;
        private SocketClient socket3;
        private int ifetchType = 2;
        private Boolean dotesting1 = false;
        private Boolean dotesting2 = false;
        private Boolean dotesting3 = false;
        private int dotry1 = 0;
        private int dotry2 = 0;
        private int dotry3 = 0;
        /// <summary>
        /// _placeholderLabel is created on first use by stopRTSPVide1 and then reused.
        /// </summary>
        private Label _placeholderLabel;
        private Label _placeholderLabe2;
        private Label _placeholderLabe3;
        private Dictionary<string, string> Testlists1;
        private Dictionary<string, string> Testlists2;
        private Dictionary<string, string> Testlists3;
        private string ProcessId = "";
        private readonly object _vlcLock = new object();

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
        private TableLayoutPanel tableLayoutPanel1;
        private SplitContainer splitContainer4;
        private SplitContainer splitContainer3;
        private Panel panel3;
        private SplitContainer splitContainer2;
        private ImageList imageListDevices;
        private System.Windows.Forms.Timer WifiTimer;
        private System.Windows.Forms.Timer wlanConnctWiftimer;
        private Button btnrtspOK;
        private Button btnrtspNo;
        private Button button6;
        private Button button7;
        private Button button8;
        private Button button9;
        private Button button10;
        private Button btnfullscren;
        private Label labelnetwork3;
        private Label labeldeviceNo3;
        private Label labelnetwork2;
        private Label labeldeviceNo2;
        private Label labelnetwork1;
        private Label labeldeviceNo1;
        private LibVLCSharp.WinForms.VideoView videoView3;
        private LibVLCSharp.WinForms.VideoView videoView1;
        private LibVLCSharp.WinForms.VideoView videoView2;
        private TreeView tvTree;
        private Panel panel4;
        private Panel panel8;
        private Button btnfullscren1;
        private Button btnrefresh1;
        private Button btnrtspNo1;
        private Button btnrtspOK1;
        private Panel panel6;
        private Panel panel9;
        private Button btnfullscren2;
        private Button btnrefresh2;
        private Button btnrtspNo2;
        private Button btnrtspOK2;
        private Panel panel7;
        private Panel panel10;
        private Button btnfullscren3;
        private Button btnrefresh3;
        private Button btnrtspNo3;
        private Button btnrtspOK3;
        private DataGridView dtGridView1;
        private DataGridViewTextBoxColumn msgid;
        private DataGridViewTextBoxColumn CmdName;
        private DataGridViewTextBoxColumn testMethod;
        private DataGridViewTextBoxColumn testvalue;
        private DataGridViewTextBoxColumn testOK;
        private DataGridViewButtonColumn btnInput;
        private TextBox textBoxVersion;
        private Label label2;
        private DataGridView dtGridView2;
        private DataGridViewTextBoxColumn msgid2;
        private DataGridViewTextBoxColumn CmdName2;
        private DataGridViewTextBoxColumn testMethod2;
        private DataGridViewTextBoxColumn testvalue2;
        private DataGridViewTextBoxColumn testOK2;
        private DataGridViewButtonColumn btnInput2;
        private DataGridView dtGridView3;
        private DataGridViewTextBoxColumn msgid3;
        private DataGridViewTextBoxColumn CmdName3;
        private DataGridViewTextBoxColumn testMethod3;
        private DataGridViewTextBoxColumn testvalue3;
        private DataGridViewTextBoxColumn testOK3;
        private DataGridViewButtonColumn btnInput3;
        private Button btnstart3;
        private Button btnstart2;
        private Button btnstart;
        private Label label3;
        private Panel pwinfo;
        private TextBox textBoxwifi;
        private Label label10;
        private Label label33;
        private Button btnSerach;
        private Label lbInfo2;
        private Label lbInfo;
        private TextBox textBoxWifiDB;
        private Label label4;
        private TextBox textBoxpaswd;
        private Label label5;

        private async void ProductNTKThreeWifiAPTestForm_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Callers can tell three outcomes apart: null when the request returns null or anything
        /// throws (the error is logged with IP and path), "" when the reply is empty, otherwise the
        /// text of the reply's child element named cmdKey, which is null if no such element exists.
        /// A reply that is not well-formed XML makes XElement.Parse throw and so also yields null.
        /// </summary>
        private async Task<string> AutoTestCMD(string httpip, string httpcmd, string cmdKey)
        {
            try
            {
                string res = await SendHttpRequestAsync(httpip, httpcmd);
                if (res != null)
                {
                    // Empty is handled before parsing because XElement.Parse would throw on an
                    // empty string, which would turn an empty reply into null.
                    if (string.IsNullOrEmpty(res))
                    {
                        return "";
                    }
                    return (string)XElement.Parse(res.ToString()).Element(cmdKey);
                }
                else { return null; }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(httpip + httpcmd + " 指令出错： " + e.Message);
                return null;
            }
        }
        /// <summary>
        /// Timers are stopped and dropped on the UI thread first so no further tick runs; the VLC
        /// teardown is queued on a background task, so the handler returns before the players are
        /// released.
        /// </summary>
        private void ProductThreeWifiAPTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (wlanConnctWiftimer != null) 
            {
                wlanConnctWiftimer.Stop();
                wlanConnctWiftimer = null;
            }       
            if (WifiTimer != null)
            {
                WifiTimer.Stop();
                WifiTimer = null;
            }
            _ = Task.Run(async () =>
            {
                // 播放器可能还在后台初始化：等它完成再释放
                await playersReady;
                // Each player is stopped only if it is playing, then disposed and nulled; all
                // three go before the LibVLC instance, which is disposed last.
                if (mp != null)
                {
                    if (mp.IsPlaying) 
                        mp.Stop();
                    mp.Dispose();
                    mp = null;
                }
                if (mp2 != null)
                {
                    if (mp2.IsPlaying)
                        mp2.Stop();
                    mp2.Dispose();
                    mp2 = null;
                }
                if (mp3 != null)
                {
                    if (mp3.IsPlaying)
                        mp3.Stop();
                    mp3.Dispose();
                    mp3 = null;
                }
                if (libVLC != null)
                {
                    libVLC.Dispose();
                    libVLC = null;
                }
            });
            // Raised right after the teardown task is queued, so it is set no matter how long
            // disposal takes.
            stopScam = true;

        }
        /// <summary>
        /// Stops player 1 on the thread pool so the caller does not wait on Stop, then on the UI
        /// thread covers videoView1 with a grey "waiting for the next device" label. Invoke runs
        /// synchronously and is skipped when the window handle does not exist yet.
        /// </summary>
        private void stopRTSPVide1()
        {
            _ = Task.Run(async () =>
            {
                if (mp != null && mp.IsPlaying)
                {
                    mp.Stop();
                }
            });
            if (this.IsHandleCreated)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    // The label is built once; later calls re-add, raise and show the same
                    // instance.
                    if (_placeholderLabel == null)
                    {
                        _placeholderLabel = new Label
                        {
                            Text = "等待下一个机器",
                            Dock = DockStyle.Fill,
                            TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                            Font = new System.Drawing.Font("Microsoft YaHei", 14F, System.Drawing.FontStyle.Regular),
                            ForeColor = System.Drawing.Color.White,
                            BackColor = System.Drawing.Color.FromArgb(40, 40, 40)
                        };
                    }
                    videoView1.Controls.Add(_placeholderLabel);
                    _placeholderLabel.BringToFront();
                    _placeholderLabel.Visible = true;
                    _placeholderLabel.Invalidate();
                    // Invalidate followed by Update forces an immediate repaint instead of waiting
                    // for the next paint cycle.
                    videoView1.Invalidate();
                    videoView1.Update();
                }));
            }
               
        }
        /// <summary>
        /// Only stops player 2 in the background; unlike slot 1, no placeholder is shown.
        /// </summary>
        private void stopRTSPVide2()
        {
            _ = Task.Run(async () =>
            {
                if (mp2 != null && mp2.IsPlaying)
                {
                    mp2.Stop();
                   
                }
            });
        }
        /// <summary>
        /// Same as stopRTSPVide2, for player 3.
        /// </summary>
        private void stopRTSPVide3()
        {
            _ = Task.Run(async () =>
            {
                if (mp3 != null && mp3.IsPlaying)
                {
                    mp3.Stop();
                }
            });
        }

        /// <summary>
        /// Moves the manual chain on grid 1 forward. Only rows whose testMethod is "2" or "0" are
        /// considered. The first such row that has an empty status, or a "not started"/"testing"
        /// status with an index above CurrentTestOrderSort1, is selected and passed to the
        /// cell-click handler as a column-3 click, and the method returns. With the built-in table
        /// these are msgids 20 and 22. Only when no such row remains are the results totalled by
        /// sumtestResult1.
        /// </summary>
        private async Task doManualtest1()
        {
           
            
            foreach (DataGridViewRow dvr in dtGridView1.Rows)
            {
                if (dvr.Cells["testMethod"].Value.ToString() == "2" || dvr.Cells["testMethod"].Value.ToString() == "0")
                {
                    object obj = dvr.Cells["testOK"].FormattedValue;
                    if (obj != null && (!string.IsNullOrEmpty(obj.ToString())))
                    {
                        if ((obj.ToString() == "未开始" || obj.ToString() == "正在测试") && CurrentTestOrderSort1 < dvr.Index)
                        {
                            dvr.Selected = true;
                            dtGridView1.CurrentCell = dvr.Cells[1];
                            dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                            return;
                        }
                    }
                    else
                    {
                        dvr.Selected = true;
                        dtGridView1.CurrentCell = dvr.Cells[1];
                        dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            await sumtestResult1();
        }
        /// <summary>
        /// Every row becomes a ResultModel numbered from 1 in grid order, carrying the command name
        /// and measured value. Value is "1" only when the status reads "pass" (case-insensitive)
        /// and "0" otherwise. One non-pass row fails the whole run: six rows with row 3 failed give
        /// isPass false and the entry OrderSort 3, Value "0". The grid is reset only if submission
        /// succeeded, so after a failed upload the results stay on screen.
        /// </summary>
        private async Task sumtestResult1()
        {
            bool isPass = true;
            int orderno = 0;
            List<ResultModel> resultModelList = new List<ResultModel>();
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                orderno++;
                // The null-conditional chain turns a missing cell or value into "", which counts
                // as not passed.
                var cellValue = row.Cells["testOK"]?.FormattedValue?.ToString() ?? "";
                if (!cellValue.Equals("通过", StringComparison.OrdinalIgnoreCase))
                {
                    isPass = false;
                    cellValue = "0";
                }
                else
                {
                    cellValue = "1";
                }
                var strCmd = row.Cells["CmdName"]?.FormattedValue?.ToString() ?? "";
                var strCmdValue = row.Cells["testvalue"]?.FormattedValue?.ToString() ?? "";
                resultModelList.Add(new ResultModel { Cmd = strCmd.ToString(), OrderSort = orderno, Value = cellValue.ToString(), Cmdvalue = strCmdValue.ToString() });
            }

            var testresult = JsonConvert.SerializeObject(resultModelList);
            if (isPass)
            {
                if (await SubmittoService(true, testresult))
                {
                    initDataGrid1();
                }               
            }
            else
            {
                if (await SubmittoService(false, testresult))
                {
                    initDataGrid1();
                }
            }
        }
        /// <summary>
        /// With no logged-in user it returns false without sending. The request carries the user
        /// name, testSSID1 as product id, fwversion as remark, a fixed product model, an empty
        /// barcode and the JSON detail, and is sent with the user's access token. The service's
        /// answer is returned as is, and any exception becomes false.
        /// </summary>
        private async Task<bool> SubmittoService(Boolean ispass, string testresult)
        {
            try
            {
                UserInfo user = await _userInfoService.GetUserInfo();
                if (user != null)
                {
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    //提交测试结果
                    ProductTestResultRequestModel productTestResultRequestModel = new ProductTestResultRequestModel();
                    productTestResultRequestModel.UserId = user.UserName;
                    productTestResultRequestModel.ProductModel = "联咏";
                    productTestResultRequestModel.ProductId = testSSID1;
                    productTestResultRequestModel.BarCode = "";
                    productTestResultRequestModel.Remark = fwversion;
                    productTestResultRequestModel.IsPass = ispass;
                    productTestResultRequestModel.Result = testresult;
                    if (await _testResultService.SubmitProductTestResultAsync(httpClientFactory, user.AccessToken, productTestResultRequestModel))
                    {
                        Serilog.Log.Error("测试完成");
                        return true;
                    }
                    else
                    {
                        Serilog.Log.Error("测试完成2");
                        return false;
                    }
                }
                else { return false; }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Same row walk as doManualtest1 but on grid 2: only "not started" rows qualify, and
        /// nothing is totalled when the walk ends.
        /// </summary>
        private void doManualtest2()
        {
            foreach (DataGridViewRow dvr in dtGridView2.Rows)
            {
                if (dvr.Cells["testMethod2"].Value.ToString() == "2" || dvr.Cells["testMethod2"].Value.ToString() == "0")
                {
                    object obj = dvr.Cells["testOK2"].FormattedValue;
                    if (obj != null && (!string.IsNullOrEmpty(obj.ToString())))
                    {
                        if (obj.ToString() == "未开始" && CurrentTestOrderSort2 < dvr.Index)
                        {
                            dvr.Selected = true;
                            dtGridView2.CurrentCell = dvr.Cells[1];
                            dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                            return;
                        }
                    }
                    else
                    {
                        dvr.Selected = true;
                        dtGridView2.CurrentCell = dvr.Cells[1];
                        dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Same walk as doManualtest2 on grid 3, using CurrentTestOrderSort3.
        /// </summary>
        private void doManualtest3()
        {
            foreach (DataGridViewRow dvr in dtGridView3.Rows)
            {
                if (dvr.Cells["testMethod3"].Value.ToString() == "2" || dvr.Cells["testMethod3"].Value.ToString() == "0")
                {
                    object obj = dvr.Cells["testOK3"].FormattedValue;
                    if (obj != null && (!string.IsNullOrEmpty(obj.ToString())))
                    {
                        if (obj.ToString() == "未开始" && CurrentTestOrderSort3 < dvr.Index)
                        {
                            dvr.Selected = true;
                            dtGridView3.CurrentCell = dvr.Cells[1];
                            dtGridView3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                            return;
                        }
                    }
                    else
                    {
                        dvr.Selected = true;
                        dtGridView3.CurrentCell = dvr.Cells[1];
                        dtGridView3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// SetLastError makes the Win32 error code of a failed call readable through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetDllDirectory(string lpPathName);
        private Dictionary<string, WifiScan.DevWifi> DevWifiList = new Dictionary<string, WifiScan.DevWifi>();
        private IList<string> testedList = new BindingList<string>();
        /// <summary>
        /// Initial and maximum count of 1, so at most one caller holds it at a time.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private IList<WifiConnector.WirelessNetworkInterface> LocalnetworkInterfacelist = new List<WifiConnector.WirelessNetworkInterface>();
        private IList<WifiConnector.WifiNetworkInfo> wifiDevicelist = new List<WifiConnector.WifiNetworkInfo>();
        private string testip1 = "";
        private string testip2 = "";
        private string testip3 = "";
        private string deviceId1 = "";
        private string deviceId2 = "";
        private string deviceId3 = "";
        private string testSSID1 = "";
        private string testSSID2 = "";
        private string testSSID3 = "";
        private string cameraIp = Public.DeviceHost("192.168.1.254");
        /// <summary>
        /// Both WLAN functions report failure through a returned Win32 error code, 0 meaning
        /// success, rather than by throwing.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        private static extern int WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);
        [DllImport("wlanapi.dll", SetLastError = true)]
        private static extern int WlanDisconnect(IntPtr hClientHandle, [MarshalAs(UnmanagedType.LPStruct)] Guid pInterfaceGuid, IntPtr pReserved);
        /// <summary>
        /// Built-in test table keyed by msgid; each value is "name;testMethod;request path".
        /// initDataGrid1 shows only the first two fields, and only msgids "20" and "22" carry
        /// method "2", which the manual walkers visit.
        /// </summary>
        private Dictionary<string, string> Testlists = new Dictionary<string, string> {
                    { "1", "软件版本号;1;/?custom=1&cmd=3012" },
                    { "2", "同步机器时间;1;/?custom=1&cmd=3005" },
                    { "3", "检查TF卡状态;1;/?custom=1&cmd=3017" },
                    { "4", "格式化卡;1;/?custom=1&cmd=3010&par=0" },
                    { "20", "检查视频流;2;/?custom=1&cmd=3028&par=0" },
                    { "22", "录像并回放;2;/?custom=1&cmd=2001&par=1" }
                };
        /// <summary>
        /// Every service is resolved from the provider once here. A non-null orderId selects order
        /// mode: the request model is created, the order id is shown and processId is kept. A null
        /// orderId selects standalone mode, with the version in the title and the order label
        /// hidden. The IP shown is whatever GlobalVars.localIP holds at this moment.
        /// </summary>
        public ProductNTKThreeWifiAPTestForm(ServiceProvider serviceProvider, string orderId, string processId)
        {
            InitializeComponent();

            _serviceProvider = serviceProvider;
            _orderService = _serviceProvider.GetService<IOrderService>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            _productProcessService = _serviceProvider.GetService<IProductProcessService>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _productService = _serviceProvider.GetService<IProductService>();
            _testResultService = _serviceProvider.GetService<ITestResultService>();
            _localTestResultService = _serviceProvider.GetService<ILocalTestResultService>();
            _configuration = _serviceProvider.GetService<IConfiguration>();

            if (orderId != null)
            {
                requestModel = new ProductRequestModel();
                lblOrderId.Text = orderId;
                ProcessId = processId;
            }
            else
            {
                this.Text = "恒远产品测试系统__联咏芯片Wi-Fi模式 V" + Public.Version;
                lblOder.Visible = false;
            }
            txtIP.Text = "本机IP：" + GlobalVars.localIP;
            label1.Text = "";
        }
        /// <summary>
        /// Runs ipconfig /flushdns in a hidden window with the runas verb and blocks the caller
        /// until the process exits.
        /// </summary>
        public static void FlushDns()
        {
            Process process = new Process();
            var sse = new ProcessStartInfo
            {
                FileName = "ipconfig.exe",
                Arguments = "/flushdns",
                WindowStyle = ProcessWindowStyle.Hidden,
                Verb = "runas"
            };
            process.StartInfo = sse;
            process.Start();
            process.WaitForExit();
        }
        private void getlocalIP()
        {

            try
            {
                foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        GlobalVars.localIP = ip.ToString();
                    }
                }
            }
            catch (Exception e)
            {

                Serilog.Log.Error(e.ToString());
            }
        }
        /// <summary>
        /// Returns the cached form and builds it only when none exists or the cached one was
        /// disposed. On a 1920x1080 primary screen it is sized 1820x880 and centred. The arguments,
        /// including the Wi-Fi prefix copied to wifipre and textBoxwifi, only take effect on
        /// creation; a live instance is returned unchanged.
        /// </summary>
        public static ProductNTKThreeWifiAPTestForm CreateInstrance(ServiceProvider serviceProvider, string orderId, string processId, string wifiPre)
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductNTKThreeWifiAPTestForm(serviceProvider, orderId, processId);
                int width = Screen.PrimaryScreen.Bounds.Width;
                int height = Screen.PrimaryScreen.Bounds.Height;
                frm.Width = width - 100;
                frm.Height = height - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.wifipre = wifiPre;
                frm.textBoxwifi.Text = wifiPre;
            }
            return frm;
        }
        /// <summary>
        /// Shares the cache with CreateInstrance. It creates the form in standalone mode with no
        /// order and leaves the Wi-Fi prefix unset. A live form from either factory is returned as
        /// is.
        /// </summary>
        public static ProductNTKThreeWifiAPTestForm CreateSingleInstrance(ServiceProvider serviceProvider)
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductNTKThreeWifiAPTestForm(serviceProvider, null, null);
                int width = Screen.PrimaryScreen.Bounds.Width;
                int height = Screen.PrimaryScreen.Bounds.Height;
                frm.Width = width - 100;
                frm.Height = height - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            return frm;
        }

        /// <summary>
        /// 按测试表1重新填表（全部未开始）
        /// </summary>
        private void initDataGrid1()
        {
            // Testlists1 refers to the same dictionary as Testlists; no copy is made.
            Testlists1 = Testlists;
            CurrentTestOrderSort1 = 0;
            dtGridView1.Rows.Clear();
            foreach (KeyValuePair<string, string> item in Testlists1)
            {
                // Entry "20" becomes the row "20", its name, "2", an empty value and "not
                // started".
                dtGridView1.Rows.Add(new object[] { item.Key, item.Value.Split(";")[0], item.Value.Split(";")[1], "", "未开始" });
            }
            // Turns off the blank new-entry row so row loops see only test items.
            dtGridView1.AllowUserToAddRows = false;
        }

        /// <summary>
        /// 把测试项的结果写到表格1（联咏机器地址固定，测试项都在表格1），并转发给实现了接收接口的窗体
        /// </summary>
        private void showautotestResult(string deviceIP, string msgid, string info, string testok = "")
        {
            string[] parts = deviceIP.Split('.');
            string wifi = "";
            if (parts.Count() == 4)
            {
                wifi = int.Parse(parts[2]).ToString() + "_" + int.Parse(parts[3]).ToString();
            }
            // A null info returns before the grid or any receiver is touched.
            if (info == null) return;
            DataGridViewCellStyle style = new DataGridViewCellStyle()
            {
                ForeColor = System.Drawing.Color.Green
            };
            style.Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold);
            DataGridViewCellStyle stylerror = new DataGridViewCellStyle()
            {
                ForeColor = System.Drawing.Color.Red
            };
            stylerror.Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold);
            foreach (DataGridViewRow dvrItem in dtGridView1.Rows)
            {
                // Only the first row whose msgid matches is updated; the break ends the search.
                if (dvrItem.Cells["msgid"].Value?.ToString() == msgid)
                {
                    var str = info;
                    dvrItem.Cells["testvalue"].Value = str;
                    // An explicit testok takes precedence and is shown red only when it means
                    // fail; with none, the row is marked pass in green.
                    if (testok != "")
                    {
                        dvrItem.Cells["testOK"].Value = testok;
                        dvrItem.Cells["testOK"].Style = testok == "失败" ? stylerror : style;
                    }
                    else
                    {
                        dvrItem.Cells["testOK"].Value = "通过";
                        dvrItem.Cells["testOK"].Style = style;
                    }
                    // Checked after the status is set, so an empty value always ends as fail and
                    // overrides any testok.
                    if (str == "")
                    {
                        dvrItem.Cells["testOK"].Value = "失败";
                        dvrItem.Cells["testOK"].Style = stylerror;
                    }
                    else if (msgid == "20" && this.IsHandleCreated)
                    {
                        // 远方视频验证：画面已由表格1的点击打开，由人工确认
                        dvrItem.Selected = true;
                        dtGridView1.CurrentCell = dvrItem.Cells["testvalue"];
                        // A new confirmation dialog is created on each call and replaces
                        // productFrmManualTest1. It is placed below grid 1's top-left corner by
                        // its own height plus 80 pixels, in form coordinates.
                        productFrmManualTest1 = new ProductFrmManualTest("请检查预览画面是否显示正常？", "", null);
                        productFrmManualTest1.setlabdescfont();
                        var dgvPos = dtGridView1.PointToScreen(System.Drawing.Point.Empty);
                        var locationRelativeToForm = this.PointToClient(dgvPos);
                        productFrmManualTest1.Location = new System.Drawing.Point(
                            locationRelativeToForm.X,
                            locationRelativeToForm.Y + productFrmManualTest1.Size.Height + 80);
                        // OK marks the row pass and No marks it fail, and each then moves the
                        // manual chain on; any other result leaves the row as it was. The Task
                        // returned by doManualtest1 is not awaited here.
                        productFrmManualTest1.SetCallback((result) =>
                        {
                            if (productFrmManualTest1.FormResult == DialogResult.OK)
                            {
                                dvrItem.Cells["testOK"].Value = "通过";
                                dvrItem.Cells["testOK"].Style = style;
                                dvrItem.Cells["testvalue"].Value = "成功";
                                doManualtest1();
                            }
                            if (productFrmManualTest1.FormResult == DialogResult.No)
                            {
                                dvrItem.Cells["testOK"].Value = "失败";
                                dvrItem.Cells["testOK"].Style = stylerror;
                                dvrItem.Cells["testvalue"].Value = "失败";
                                doManualtest1();
                            }
                        });
                        // Shown modeless with this form as owner, so the method carries on and the
                        // answer arrives only through the callback.
                        productFrmManualTest1.Show(this);
                    }
                    // The first version read fills textBoxVersion; a later device reporting a
                    // different value fails this row, e.g. "V1.2" followed by "V1.3".
                    if (msgid == "1")//固件版本
                    {
                        if (textBoxVersion.Text == "")
                        {
                            textBoxVersion.Text = str;
                        }
                        else if (textBoxVersion.Text != str)
                        {
                            dvrItem.Cells["testOK"].Value = "失败";
                            dvrItem.Cells["testOK"].Style = stylerror;
                        }
                    }
                    break;
                }
            }

            // 转发消息到实现了接收接口的窗体
            foreach (Form form in Application.OpenForms)
            {
                // Every open form implementing IMessageReceiver gets the raw info and the tag,
                // this form included, where the call has no effect.
                if (form is IMessageReceiver receiver)
                {
                    receiver.ReceiveMessage(info, wifi);
                }
            }
        }

        /// <summary>
        /// IMessageReceiver member with an empty body, so messages forwarded here are ignored;
        /// ReceiveIPMessage below is the same.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {

        }

        public async void ReceiveIPMessage(string ip)
        {

        }

        /// <summary>
        /// Un-minimises first, since raising a minimised window would leave it minimised, then
        /// brings it to the front and activates it.
        /// </summary>
        private void RestoreParentForm()
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            this.BringToFront();
            this.Activate();
        }
    }

}
