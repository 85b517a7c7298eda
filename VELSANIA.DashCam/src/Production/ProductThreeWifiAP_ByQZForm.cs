/*
 * Runs a Wi-Fi production-test screen that checks up to three camera devices side by side, with
 * each device's state held in parallel fields and controls suffixed 1, 2 and 3. The constructor
 * resolves services from the supplied ServiceProvider, and the static factory methods hand back
 * one shared form instance. BindData loads the user's access token and the solution's command
 * list, binds the same filtered commands to all three grids, and pulls out the preview stream and
 * key-listen settings. BindOrder then uses that token to fetch the order, device mode and solution
 * in sequence, stores the connection, fetch and scan types in GlobalVars, and finishes with
 * getDeviceIDCMD.
 */
using static VELSANIA.DashCam.Production.WifiConnector;
using LibVLCSharp.Shared;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByQZForm : Form, Comm.IMessageReceiver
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
        /// The shared instance returned by both factory methods; it is rebuilt only when it is null
        /// or already disposed.
        /// </summary>
        private static ProductThreeWifiAP_ByQZForm? frm;

        /// <summary>
        /// Starts as true; BindOrder overwrites it from the solution's scan type once the order
        /// lookups succeed.
        /// </summary>
        private bool IsSocketScam = true;

        IList<LocalDevice> listdevice = new BindingList<LocalDevice>();

        private string QueryDeviceIDCMD = "/app/producttest?msg_id=02";
        private string QueryDeviceIDKey = "info";



        /// <summary>
        /// Only created when the constructor receives an order id; otherwise it stays null.
        /// </summary>
        private ProductRequestModel requestModel;

        /// <summary>
        /// Filled by BindData from the user info and then passed to every service call in
        /// BindOrder; it stays null until BindData finds a user.
        /// </summary>
        private string? token;

        private string? localIP;

        private string? orderNO;

        /// <summary>
        /// Holds the full command list for the order and process; it stays null when BindData skips
        /// the lookup.
        /// </summary>
        private List<SolutionCmdModel> Cmdlist;

        IList<string> CurrentTestIPList = new BindingList<string>();



        private System.Threading.Timer timer;

        int pingcount = 0;

        private bool stopScam;
        private bool connectLoopStarted;

        private int ScamIPStart = 0;

        private int CurrentTestOrderSort1;

        private int CurrentTestOrderSort2;

        private int CurrentTestOrderSort3;



        private string testAgainCmd = "";

        string ipAd = "";

        private string selectDeviceID = "";

        string ScamIP = "";
        private int ScamNum = 10;

        string fwversion = "";

        /// <summary>
        /// Default relative URL; BindData replaces it with the ListenKey of the preview command
        /// when the list has one.
        /// </summary>
        private string beforertspCMD = ":8082/api/setdeviceinfo/?custom=1&cmd=3033&par=0";

        Label countdownLabel;

        System.Windows.Forms.Timer countdownTimer;

        /// <summary>
        /// Starting value of the countdown, in seconds.
        /// </summary>
        int remainingSeconds = 5;

        private bool upload1 = true;
        private bool upload2 = true;
        private bool upload3 = true;

        string wifipre = "";

        float wifidb = -50;

        /// <summary>
        /// Default port suffix (554 is the standard RTSP port); BindData replaces it with the
        /// SendCmd of the preview command.
        /// </summary>
        private string rtsp = ":554";



        /// <summary>
        /// Default URL scheme prefix; BindData replaces it with the TestMode of the preview
        /// command.
        /// </summary>
        private string rtspmodel = "rtsp://";

        List<TestResultDetailModel> listDetail = new List<TestResultDetailModel>();

        List<ResultModel> listResultModel = new List<ResultModel>();
        List<ResultModel> listResultModel2 = new List<ResultModel>();
        List<ResultModel> listResultModel3 = new List<ResultModel>();


        List<ResultModel> listManulResultModel = new List<ResultModel>();
        string rtspCmdName = "";

        /// <summary>
        /// Both key strings stay empty unless BindData finds socket key-down commands whose ImgSrc
        /// is "ok" or "no".
        /// </summary>
        string okkeystr = "";
        string nokeystr = "";

        /// <summary>
        /// Default fetch type; BindOrder overwrites it with the solution's FetchType.
        /// </summary>
        int ifetchType = 2;

        /// <summary>
        /// Set from the processId argument only in order mode; BindData does nothing while this is
        /// still empty.
        /// </summary>
        private string ProcessId = "";

        Dictionary<string, WifiScan.DevWifi> DevWifiList = new Dictionary<string, WifiScan.DevWifi>();

        IList<string> testedList = new BindingList<string>();

        private string ChannelJson_for70Mai = "devchannel";
        private string Channel_for70Mai = "";

        /// <summary>
        /// Initial and maximum count are both 1, so at most one caller can hold it at a time.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _semaphore = new System.Threading.SemaphoreSlim(1, 1);

        IList<WirelessNetworkInterface> LocalnetworkInterfacelist = new List<WirelessNetworkInterface>();
        IList<WifiNetworkInfo> wifiDevicelist = new List<WifiNetworkInfo>();

        /// <summary>
        /// The test IP, device id, barcode and SSID fields each come in three copies, one per test
        /// slot, matching the three grids and video views.
        /// </summary>
        private string testip1 = "";
        private string testip2 = "";
        private string testip3 = "";

        private string deviceId1 = "";
        private string deviceId2 = "";
        private string deviceId3 = "";

        private string barCode1 = "";
        private string barCode2 = "";
        private string barCode3 = "";

        private string testSSID1 = "";
        private string testSSID2 = "";
        private string testSSID3 = "";

        private string msgidlist = "";

        /// <summary>
        /// Each value packs three semicolon-separated fields: a display name, the number 1 or 2,
        /// and a path that starts with a port (":8082") and is appended after a device address.
        /// Entry "20" has an empty third field.
        /// </summary>
        private Dictionary<string, string> Testlists = new Dictionary<string, string>()
        {
            { "1", "软件版本号;1;:8082/api/getdeviceinfo/?custom=1&cmd=2001" },
            { "2", "同步机器时间;1;:8082/api/setdeviceinfo/?custom=1&cmd=3005&str=getdatetime()" },
            { "3", "检查TF卡状态;1;:8082/api/getdeviceinfo/?custom=1&cmd=2004" },
            { "4", "格式化卡;1;:8082/api/setdeviceinfo/?custom=1&cmd=1013&par=0" },
            { "20", "检查实时视频画面;2;" }
        };


        private LibVLC libVLC;
        /// <summary>
        /// Begins as an already completed task, so awaiting it before any player setup has run
        /// returns at once.
        /// </summary>
        private Task playersReady = Task.CompletedTask;
        private MediaPlayer mp;
        private MediaPlayer mp2;
        private MediaPlayer mp3;
        int rtspid;

        private ProductFrmManualTest productFrmManualTest1;
        private ProductFrmManualTest productFrmManualTest2;
        private ProductFrmManualTest productFrmManualTest3;

        private ProducKeyON ProducKeyform1;
        private ProducKeyON ProducKeyform2;
        private ProducKeyON ProducKeyform3;

        private ProducAccTest ProducAccTestform1;
        private ProducAccTest ProducAccTestform2;
        private ProducAccTest ProducAccTestform3;

        private ProductRecodingSoundCheckMic productRecodingSoundCheckMicform1;
        private ProductRecodingSoundCheckMic productRecodingSoundCheckMicform2;
        private ProductRecodingSoundCheckMic productRecodingSoundCheckMicform3;

        private AutoTest.dev_RunningLog.DeviceModel deviceModel1;
        private AutoTest.dev_RunningLog.DeviceModel deviceModel2;
        private AutoTest.dev_RunningLog.DeviceModel deviceModel3;

        private int presskeycount1;
        private int presskeycount2;
        private int presskeycount3;

        private SocketClient socket1;
        private SocketClient socket2;
        private SocketClient socket3;

        private bool dotesting1;
        private bool dotesting2;
        private bool dotesting3;

        private int dotry1;
        private int dotry2;
        private int dotry3;

        private UsbTest.TestItemListForm testItemListform;
        private bool showtestlisting;

        private Dictionary<string, string> Testlists1;
        private Dictionary<string, string> Testlists2;
        private Dictionary<string, string> Testlists3;

        private System.Windows.Forms.DataGridViewTextBoxColumn TestMode;
        private System.Windows.Forms.DataGridViewTextBoxColumn GridView2testvalue;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblFetchType;
        private System.Windows.Forms.Label lblDeviceNo;
        private System.Windows.Forms.Label lblDeviceIP;
        private System.Windows.Forms.Label lblProductId;
        private System.Windows.Forms.Label lblDeviceMode;
        private System.Windows.Forms.Label lblOrderNo;
        private System.Windows.Forms.Label lblOrderId;
        private System.Windows.Forms.Label lblSolutionId;
        private System.Windows.Forms.Label lblOder;
        private System.Windows.Forms.TableLayoutPanel tlpBottom;
        private System.Windows.Forms.Label txtIP;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.TableLayoutPanel tlpAccount;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.Panel pwinfo;
        private System.Windows.Forms.TextBox textBoxwifi;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Button btnSerach;
        private System.Windows.Forms.Label lbInfo2;
        private System.Windows.Forms.Label lbInfo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ImageList imageListDevices;
        private System.Windows.Forms.Timer WifiTimer;
        private System.Windows.Forms.Timer wlanConnctWiftimer;
        private System.Windows.Forms.Button btnrtspOK;
        private System.Windows.Forms.Button btnrtspNo;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button button10;
        private System.Windows.Forms.Button btnfullscren;
        private System.Windows.Forms.Label labelnetwork3;
        private System.Windows.Forms.Label labeldeviceNo3;
        private System.Windows.Forms.Label labelnetwork2;
        private System.Windows.Forms.Label labeldeviceNo2;
        private System.Windows.Forms.Label labelnetwork1;
        private System.Windows.Forms.Label labeldeviceNo1;
        private LibVLCSharp.WinForms.VideoView videoView3;
        private LibVLCSharp.WinForms.VideoView videoView1;
        private LibVLCSharp.WinForms.VideoView videoView2;
        private System.Windows.Forms.Timer checktimer;
        private System.Windows.Forms.TreeView tvTree;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Button btnfullscren1;
        private System.Windows.Forms.Button btnrefresh1;
        private System.Windows.Forms.Button btnrtspNo1;
        private System.Windows.Forms.Button btnrtspOK1;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Button btnfullscren2;
        private System.Windows.Forms.Button btnrefresh2;
        private System.Windows.Forms.Button btnrtspNo2;
        private System.Windows.Forms.Button btnrtspOK2;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Button btnfullscren3;
        private System.Windows.Forms.Button btnrefresh3;
        private System.Windows.Forms.Button btnrtspNo3;
        private System.Windows.Forms.Button btnrtspOK3;
        private System.Windows.Forms.DataGridView dtGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn msgid;
        private System.Windows.Forms.DataGridViewTextBoxColumn CmdName;
        private System.Windows.Forms.DataGridViewTextBoxColumn testMethod;
        private System.Windows.Forms.DataGridViewTextBoxColumn testvalue;
        private System.Windows.Forms.DataGridViewTextBoxColumn testOK;
        private System.Windows.Forms.DataGridViewButtonColumn btnInput;
        private System.Windows.Forms.TextBox textBoxVersion;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridView dtGridView2;
        private System.Windows.Forms.DataGridViewTextBoxColumn msgid2;
        private System.Windows.Forms.DataGridViewTextBoxColumn CmdName2;
        private System.Windows.Forms.DataGridViewTextBoxColumn testMethod2;
        private System.Windows.Forms.DataGridViewTextBoxColumn testvalue2;
        private System.Windows.Forms.DataGridViewTextBoxColumn testOK2;
        private System.Windows.Forms.DataGridViewButtonColumn btnInput2;
        private System.Windows.Forms.DataGridView dtGridView3;
        private System.Windows.Forms.DataGridViewTextBoxColumn msgid3;
        private System.Windows.Forms.DataGridViewTextBoxColumn CmdName3;
        private System.Windows.Forms.DataGridViewTextBoxColumn testMethod3;
        private System.Windows.Forms.DataGridViewTextBoxColumn testvalue3;
        private System.Windows.Forms.DataGridViewTextBoxColumn testOK3;
        private System.Windows.Forms.DataGridViewButtonColumn btnInput3;
        private System.Windows.Forms.Button btnstart3;
        private System.Windows.Forms.Button btnstart2;
        private System.Windows.Forms.Button btnstart;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxDB;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxpaswd;
        private System.Windows.Forms.Label label5;

        /// <summary>
        /// Builds the form in one of two modes: order mode when orderId is given, and standalone
        /// mode when it is null.
        /// </summary>
        public ProductThreeWifiAP_ByQZForm(ServiceProvider serviceProvider, string? orderId, string? processId)
        {
            // Must run first, because the lines below write to controls such as lblOrderId and
            // txtIP that it creates.
            InitializeComponent();

            _serviceProvider = serviceProvider;
            // GetService returns null for a service that is not registered, so a missing
            // registration shows up later as a null field, not here.
            _orderService = _serviceProvider.GetService<IOrderService>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            _productProcessService = _serviceProvider.GetService<IProductProcessService>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _productService = _serviceProvider.GetService<IProductService>();
            _testResultService = _serviceProvider.GetService<ITestResultService>();
            _localTestResultService = _serviceProvider.GetService<ILocalTestResultService>();
            _configuration = _serviceProvider.GetService<IConfiguration>();

            // In order mode the order id is kept in the lblOrderId label, which BindData and
            // BindOrder later parse as an integer.
            if (orderId != null)
            {
                requestModel = new ProductRequestModel();

                lblOrderId.Text = orderId;
                ProcessId = processId;
            }

            else
            {
                // In standalone mode ProcessId stays empty, so BindData later skips all of its
                // lookups.
                this.Text = "全志相机产品测试系统__Wi-Fi模式 V" + Comm.Public.Version;
                lblOder.Visible = false;
            }

            // Shows whatever GlobalVars.localIP holds right now; getlocalIP is what fills that
            // value.
            txtIP.Text = "本机IP：" + GlobalVars.localIP;
            label1.Text = "";
        }

        /// <summary>
        /// Runs ipconfig with /flushdns in a hidden window and blocks the calling thread until the
        /// process exits.
        /// </summary>
        public static void FlushDns()
        {
            Process flushproc = new Process();
            ProcessStartInfo flushargs = new ProcessStartInfo
            {
                FileName = "ipconfig.exe",
                Arguments = "/flushdns",
                WindowStyle = ProcessWindowStyle.Hidden,
                Verb = "runas"
            };
            flushproc.StartInfo = flushargs;
            flushproc.Start();
            flushproc.WaitForExit();
        }


        /// <summary>
        /// Stores the host's IPv4 address in GlobalVars.localIP.
        /// </summary>
        private void getlocalIP()
        {

            try
            {
                foreach (IPAddress _IPAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {
                    if (_IPAddress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        // 这里只获取本地ip，此方法获取可能有多个ip地址
                        GlobalVars.localIP = _IPAddress.ToString().ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // On a lookup failure the exception is logged and GlobalVars.localIP keeps its
                // previous value.
                Serilog.Log.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Native Wi-Fi API import that releases a client handle; it returns a Win32 error code,
        /// with 0 meaning success.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        static extern int WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        /// <summary>
        /// The LPStruct marshaling passes the interface Guid to the native function as a pointer to
        /// a GUID.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        static extern int WlanDisconnect(IntPtr hClientHandle,
            [MarshalAs(UnmanagedType.LPStruct)] Guid pInterfaceGuid, IntPtr pReserved);

        /// <summary>
        /// Adds a directory to the search path the process uses to load DLLs; it returns false on
        /// failure.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        /// <summary>
        /// Returns the shared form. The form is built only when no live instance exists, so if one
        /// is already open, every argument here is ignored, wifiPre included.
        /// </summary>
        public static ProductThreeWifiAP_ByQZForm CreateInstrance(ServiceProvider serviceProvider, string orderId, string processId, string wifiPre)
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductThreeWifiAP_ByQZForm(serviceProvider, orderId, processId);
                int screenWidth = Screen.PrimaryScreen.Bounds.Width;
                int screenHeight = Screen.PrimaryScreen.Bounds.Height;
                // The form is sized from the primary screen minus fixed margins; on a 1920x1080
                // screen it comes out 1820x880.
                frm.Width = screenWidth - 100;
                frm.Height = screenHeight - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
                // The Wi-Fi prefix is stored in the field and also shown in the text box.
                frm.wifipre = wifiPre;
                frm.textBoxwifi.Text = wifiPre;
            }

            return frm;
        }

        /// <summary>
        /// Same as CreateInstrance but in standalone mode with no order or process. If an
        /// order-mode form is already open, that instance is returned unchanged.
        /// </summary>
        public static ProductThreeWifiAP_ByQZForm CreateSingleInstrance(ServiceProvider serviceProvider)
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductThreeWifiAP_ByQZForm(serviceProvider, null, null);
                int screenWidth = Screen.PrimaryScreen.Bounds.Width;
                int screenHeight = Screen.PrimaryScreen.Bounds.Height;
                frm.Width = screenWidth - 100;
                frm.Height = screenHeight - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
            }

            return frm;
        }

        /// <summary>
        /// Sets the three per-slot split containers to a 55-pixel splitter distance; nothing is
        /// awaited.
        /// </summary>
        private async void ProductThreeWifiAP_ByQZForm_Load(object sender, EventArgs e)
        {
            splitContainer2.SplitterDistance = 55;
            splitContainer3.SplitterDistance = 55;
            splitContainer4.SplitterDistance = 55;


        }

        /// <summary>
        /// Only writes a line to the console.
        /// </summary>
        private void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            Console.WriteLine("Network address changed!");
        }

        /// <summary>
        /// Only writes the new availability flag to the console.
        /// </summary>
        private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            Console.WriteLine($"Network availability changed: {e.IsAvailable}");
        }




        /// <summary>
        /// Needs a non-empty ProcessId and a user from the user-info service; if either is missing,
        /// token and Cmdlist stay unset.
        /// </summary>
        private async Task BindData()
        {
            if (ProcessId != "")
            {
                var userInfo = await _userInfoService.GetUserInfo();

                if (userInfo != null)
                {
                    token = userInfo.AccessToken;


                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    var strorderid = lblOrderId.Text;
                    // The order id label and ProcessId are parsed with Convert.ToInt32, so
                    // non-numeric text throws a FormatException here.
                    Cmdlist = await _solutionService.GetSolutionCmdByAndProcessStepAsync(httpClientFactory, token,
                        Convert.ToInt32(strorderid), Convert.ToInt32(ProcessId),Comm.Public.IsDecrypt);

                    dtGridView1.AutoGenerateColumns = false;
                    // Each grid gets its own list from a separate ToList call, holding only
                    // commands whose TestMethod is 1 or 2. The command objects themselves are
                    // shared across all three grids.
                    dtGridView1.DataSource = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList();

                    dtGridView2.AutoGenerateColumns = false;
                    dtGridView2.DataSource = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList();

                    dtGridView3.AutoGenerateColumns = false;
                    dtGridView3.DataSource = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList();

                    //测试指令里如果存在rtsp播放指令，要取出对应rtsp播放指令和rtsp播放指令的关键字（先不考虑有多个rtsp指令）
                    for (int i = 0; i < Cmdlist.Count; i++)
                    {
                        var item = Cmdlist[i];
                        // If several commands are marked as preview commands, each one overwrites
                        // these fields, so the last one in the list sets the rtsp values.
                        if (item.CmdAttr == (int)CmdAttr.RtspOrHttpPreview)
                        {
                            rtsp = item.SendCmd;
                            rtspCmdName = item.CmdName;

                            rtspid = item.Id;
                            rtspmodel = item.TestMode;
                            beforertspCMD = item.ListenKey;
                        }
                        else if (item.CmdAttr == (int)CmdAttr.SocketlistenKeyDown)
                        {
                            // Key-down commands with an ImgSrc other than "ok" or "no" are
                            // ignored.
                            if (item.ImgSrc == "ok")
                            {
                                okkeystr = item.ListenValue;
                            }
                            else if (item.ImgSrc == "no")
                            {
                                nokeystr = item.ListenValue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the order, then its device mode, then that mode's solution, and stops quietly at
        /// the first null result.
        /// </summary>
        private async void BindOrder()
        {
            // Skips everything when no order id is shown, or when it is "0".
            if (!string.IsNullOrEmpty(lblOrderId.Text) && lblOrderId.Text != "0")
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // Because the method is async void, exceptions from parsing or from the service
                // calls do not reach the caller.
                var orderId = Convert.ToInt32(lblOrderId.Text);
                // token is set by BindData, which Shown awaits before calling this.
                var orderDetail = await _orderService.GetOrderDetailAsync(httpClientFactory, token, orderId);
                if (orderDetail != null)
                {
                    // The order labels are set before the later lookups, so they stay filled even
                    // if the device mode or solution lookup returns null.
                    orderNO = orderDetail.OrderNo;
                    lblOrderNo.Text = orderDetail.OrderNo;
                    lblOder.Text = orderDetail.OrderNo + "订单";
                    this.lblDeviceMode.Text = orderDetail.DeviceModeId.ToString();

                    var deviceModel =
                        await _solutionService.GetDeviceModeDetailAsync(httpClientFactory, token,
                            orderDetail.DeviceModeId);
                    if (deviceModel == null)
                    {
                        return;
                    }

                    var solutionModel =
                        await _solutionService.GetSolutionDetailAsync(httpClientFactory, token,
                            deviceModel.SolutionId);
                    if (solutionModel == null)
                    {
                        return;
                    }

                    // These GlobalVars values change only after all three lookups succeed.
                    GlobalVars.conncettype = solutionModel.ConnectType;

                    GlobalVars.FetchType = solutionModel.FetchType;
                    GlobalVars.scamtype = solutionModel.ScamType;
                    ifetchType = solutionModel.FetchType;

                    // In socket scan mode, the global device IP list is emptied before the flag
                    // below is set.
                    if (GlobalVars.scamtype == Convert.ToInt32(Core.Models.ScamType.BySocket))
                    {
                        GlobalVars.deviceIPlist.Clear();
                    }

                    // For example, when ScamType equals ScamType.BySocket, IsSocketScam becomes
                    // true; any other scan type makes it false.
                    if (GlobalVars.scamtype == Convert.ToInt32(Core.Models.ScamType.BySocket))
                    {

                        IsSocketScam = true;

                    }
                    else
                    {
                        IsSocketScam = false;
                    }
                    // Called only when the order, device mode and solution were all found.
                    getDeviceIDCMD();
                }
            }
        }



        /// <summary>
        /// The body is empty, so calling it has no effect.
        /// </summary>
        async void BindLocal()
        {
        }
    }
}
