/*
 * Runs a Wi-Fi production test screen for up to three devices side by side: fields, grids, video
 * views and dialogs ending in 1, 2 or 3 each belong to one slot. The constructor resolves services
 * from the provider and picks order mode or standalone mode by whether an order id is given. The
 * static factories keep one live form. BindData fetches the user token and the solution's command
 * list, fills the three grids and reads RTSP and key settings from the commands. BindOrder then
 * uses that token to load the order, device mode and solution, and sets the shared connect, fetch
 * and scan types before querying the device ID.
 */
using NAudio.CoreAudioApi;
using OpenCvSharp;
using OpenCvSharp.Aruco;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.UsbTest;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using WifiScan;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SQL_OperateLib;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using System.ComponentModel;
using static VELSANIA.DashCam.Production.WifiConnector;
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAPTestForm : Form, IMessageReceiver
    {
        // 使用SetDllDirectory函数设置DLL文件的目录
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        /// <summary>
        /// Native Wifi API call that releases a client handle; it returns a Win32 error code, where
        /// 0 means success.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        static extern int WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        /// <summary>
        /// Native Wifi API call that disconnects the interface named by the GUID; LPStruct
        /// marshalling passes the Guid as a pointer, as the native signature expects.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        static extern int WlanDisconnect(IntPtr hClientHandle, [MarshalAs(UnmanagedType.LPStruct)] Guid pInterfaceGuid, IntPtr pReserved);

        /// <summary>
        /// Kept so that further services, such as IHttpClientFactory in BindData and BindOrder, can
        /// be resolved after construction.
        /// </summary>
        private readonly ServiceProvider _serviceProvider;
        private readonly IOrderService _orderService; // 依赖注入订单服务
        private readonly ISolutionService _solutionService; // 依赖注入方案服务
        private readonly IProductProcessService _productProcessService;
        private readonly IUserInfoService _userInfoService; // 依赖注入用户信息
        private readonly IProductService _productService;
        private readonly ITestResultService _testResultService;
        private readonly ILocalTestResultService _localTestResultService;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Assigned only when the constructor gets an order id, so it stays null in standalone
        /// mode.
        /// </summary>
        private readonly ProductRequestModel requestModel;
        /// <summary>
        /// Set from the user info in BindData and sent by BindOrder to the order and solution
        /// services; it is null until BindData has found a user.
        /// </summary>
        string token;//token值
        string localIP;
        string orderNO;

        /// <summary>
        /// Full command list for the order and process, loaded by BindData; it stays null if
        /// BindData loads nothing. The grids get filtered copies, not this list.
        /// </summary>
        List<SolutionCmdModel> Cmdlist; //Cmd集合
        /// <summary>
        /// Starts true and is overwritten by BindOrder once the solution's scan type is known.
        /// </summary>
        bool IsSocketScam = true; //是否是socket
        private System.Threading.Timer timer;

        private IList<LocalDevice> listdevice = new BindingList<LocalDevice>();

        // 添加一个静态变量来保存单个实例
        private static ProductThreeWifiAPTestForm frm;
        private string QueryDeviceIDCMD = "/app/producttest?msg_id=02";
        private string QueryDeviceIDKey = "info";

        /// <summary>
        /// 正在测试中的IP集合
        /// </summary>
        private IList<string> CurrentTestIPList = new BindingList<string>();


        List<TestResultDetailModel> listDetail = new List<TestResultDetailModel>();
        /// <summary>
        /// These result lists follow the same 1/2/3 slot suffix as the other per-slot fields.
        /// </summary>
        List<ResultModel> listResultModel = new List<ResultModel>();
        List<ResultModel> listResultModel2 = new List<ResultModel>();
        List<ResultModel> listResultModel3 = new List<ResultModel>();
        List<ResultModel> listManulResultModel = new List<ResultModel>();
        string testAgainCmd = "";
        string ipAd = "";
        private string selectDeviceID = "";

        int pingcount = 0;
        private bool stopScam = false;
        private bool connectLoopStarted;
        string ScamIP = "";
        int ScamNum = 10;
        /// <summary>
        /// A ';'-separated list of three command paths, used until BindData replaces it with the
        /// ListenKey of the CmdAttr 27 command.
        /// </summary>
        string beforertspCMD = "/app/enterrecorder;/app/playback?param=exit;/app/setting?param=exit";
        int ScamIPStart = 0;//扫描的起始IP
        string wifipre = "";
        float wifidb = -50;
        string rtsp = ":554";
        string rtspmodel = "rtsp://";
        string rtspCmdName = "";
        /// <summary>
        /// Filled by BindData from CmdAttr 26 commands whose ImgSrc is "ok" or "no"; both stay
        /// empty if no such command exists.
        /// </summary>
        string okkeystr = "";
        string nokeystr = "";
        /// <summary>
        /// Default of 2, replaced by the solution's FetchType in BindOrder.
        /// </summary>
        int ifetchType = 2;//1=StartRecord,2=Locking
        /// <summary>
        /// Stays "" when the form is built without an order, which makes BindData skip all loading.
        /// </summary>
        string ProcessId = "";

        Dictionary<string, DevWifi> DevWifiList = new Dictionary<string, DevWifi>();

        IList<string> testedList = new BindingList<string>();

        int CurrentTestOrderSort1 = 0;
        int CurrentTestOrderSort2 = 0;
        int CurrentTestOrderSort3 = 0;
        private string ChannelJson_for70Mai = "devchannel";
        private string Channel_for70Mai = "";

        LibVLCSharp.Shared.LibVLC libVLC;
        /// <summary>
        /// Starts as an already completed task, so awaiting it before the players are set up
        /// returns at once.
        /// </summary>
        private Task playersReady = Task.CompletedTask;
        LibVLCSharp.Shared.MediaPlayer mp;
        LibVLCSharp.Shared.MediaPlayer mp2;
        LibVLCSharp.Shared.MediaPlayer mp3;
        /// <summary>
        /// Initial and maximum count of 1, so only one caller can hold it at a time.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);


        /// <summary>
        /// Maps a msg id to "name;N": a reader must split on ';' to get the label and the number.
        /// The number is 1 for the readouts (version, machine ID, Wi-Fi, sensors, SD speed, 4G
        /// data), 2 for the checks (photo is the one exception with 1; LED, keys, mic and speaker,
        /// camera previews 0 to 7, infrared, ACC), and 0 only for factory reset.
        /// </summary>
        private Dictionary<string, string> Testlists = new Dictionary<string, string>
        { 
                      { "2","软件版本号;1"},
            {"3","获取机器ID;1" },
            {"4","机器wifi名和wifi密码;1" },
                {"5","机器wifi信号值;1" },
                     { "6","获取机器时间;1"},
                {"7","获取重力感应;1" },
                {"8","GPS测试;1" },
                {"10","SD卡的读写速度;1" },
                {"11","电流电压;1" },
                     {"12","语音是否激活;1"},
                {"13","4G模块imei号;1" },
                {"14","4G模块iccid;1" },
                {"15","4G模块厂商;1" },
                {"16","4G模块型号;1" },
                {"17","4G模块版本号;1" },
                {"18","4G模块信号强度;1" },
            
            {"9","拍照测试;1" },
            {"35","Led灯测试;2" },
            {"32","按键检测;2" },
            {"31","麦克风和喇叭检测;2" },
                {"51","0号摄像头视频预览;2" },
                {"52","1号摄像头视频预览;2" },
                {"53","2号摄像头视频预览;2" },
                {"54","3号摄像头视频预览;2" },
                {"55","4号摄像头视频预览;2" },
                {"56","5号摄像头视频预览;2" },
                {"57","6号摄像头视频预览;2" },
                {"58","7号摄像头视频预览;2" },
            {"33","开启红外效果测试;2" },
                {"98","ACC测试;2" },
                      { "99","恢复出厂设置;0"},
        };

        /// <summary>
        /// Per-slot flags that mark a slot as busy testing.
        /// </summary>
        bool dotesting1;
        bool dotesting2;
        bool dotesting3;

        /// <summary>
        /// Per-slot retry counters, starting at 0.
        /// </summary>
        int dotry1 = 0;
        int dotry2 = 0;
        int dotry3 = 0;


        /// <summary>
        /// IP, device ID, barcode and SSID of the device tested in each slot; all start empty.
        /// </summary>
        string testip1 = "";
        string testip2 = "";
        string testip3 = "";

        string deviceId1 = "";
        string deviceId2 = "";
        string deviceId3 = "";

        string barCode1 = "";
        string barCode2 = "";
        string barCode3 = "";

        string testSSID1 = "";
        string testSSID2 = "";
        string testSSID3 = "";
        string msgidlist = "";

        /// <summary>
        /// Per-slot key press counters.
        /// </summary>
        int presskeycount1 = 0;
        int presskeycount2 = 0;
        int presskeycount3 = 0;


        /// <summary>
        /// One socket client per slot; null until a slot connects.
        /// </summary>
        SocketClient socket1;
        SocketClient socket2;
        SocketClient socket3;
        /// <summary>
        /// Id of the CmdAttr 27 command, set by BindData; it stays 0 if there is none.
        /// </summary>
        private int rtspid = 0;

        /// <summary>
        /// Per-slot dialogs for manual, key, ACC and mic checks; each is null until it is created.
        /// </summary>
        ProductFrmManualTest productFrmManualTest1;
        ProductFrmManualTest productFrmManualTest2;
        ProductFrmManualTest productFrmManualTest3;
        ProducKeyON ProducKeyform1;
        ProducKeyON ProducKeyform2;
        ProducKeyON ProducKeyform3;
        ProducAccTest ProducAccTestform1;
        ProducAccTest ProducAccTestform2;
        ProducAccTest ProducAccTestform3;
        ProductRecodingSoundCheckMic productRecodingSoundCheckMicform1;
        ProductRecodingSoundCheckMic productRecodingSoundCheckMicform2;
        ProductRecodingSoundCheckMic productRecodingSoundCheckMicform3;


        private TestItemListForm testItemListform;
        bool showtestlisting = false;
        /// <summary>
        /// Per-slot test item maps; null until assigned.
        /// </summary>
        Dictionary<string, string> Testlists1;
        Dictionary<string, string> Testlists2;
        Dictionary<string, string> Testlists3;
        AutoTest.dev_RunningLog.DeviceModel deviceModel1;
        AutoTest.dev_RunningLog.DeviceModel deviceModel2;
        AutoTest.dev_RunningLog.DeviceModel deviceModel3;
        /// <summary>
        /// Local wireless adapters and the Wi-Fi networks found by scanning; both start empty.
        /// </summary>
        IList<WifiConnector.WirelessNetworkInterface> LocalnetworkInterfacelist = new List<WifiConnector.WirelessNetworkInterface>();
        IList<WifiNetworkInfo> wifiDevicelist = new List<WifiNetworkInfo>();

        /// <summary>
        /// Designer-created controls; names ending in 1, 2 or 3, or with no suffix for the first
        /// grid and start button, belong to the three slots.
        /// </summary>
        private System.ComponentModel.IContainer components;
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


        public ProductThreeWifiAPTestForm(ServiceProvider serviceProvider, string orderId, string processId)
        {
            // Must run first, because the lines below write to labels that exist only after
            // InitializeComponent.
            InitializeComponent();
            _serviceProvider = serviceProvider;
            // GetService<T> returns null for a service that is not registered, so each of these
            // fields can be null.
            _orderService = _serviceProvider.GetService<IOrderService>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            _productProcessService = _serviceProvider.GetService<IProductProcessService>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _productService = _serviceProvider.GetService<IProductService>();
            _testResultService = _serviceProvider.GetService<ITestResultService>();
            _localTestResultService = _serviceProvider.GetService<ILocalTestResultService>();
            _configuration = _serviceProvider.GetService<IConfiguration>();
            // Order mode stores the id in lblOrderId, which BindData and BindOrder later parse as
            // an int. In standalone mode the title shows the version, the order label is hidden,
            // and requestModel and ProcessId keep their defaults.
            if (orderId != null)
            {
                requestModel = new ProductRequestModel();
                lblOrderId.Text = orderId;
                ProcessId = processId;
            }
            else
            {
                this.Text = "烽航产品测试系统__Wi-Fi模式 V" + Public.Version;
                lblOder.Visible = false;
            }

            // Shows whatever GlobalVars.localIP holds at construction; getlocalIP writes that
            // value.
            txtIP.Text = "本机IP：" + GlobalVars.localIP;
            label1.Text = "";
        }

        #region 公有方法



        /// <summary>
        /// Runs "ipconfig /flushdns" with a hidden window and blocks the calling thread until it
        /// exits, so calling it on the UI thread freezes the form in the meantime.
        /// </summary>
        public static void FlushDns()
        {
            Process p = new Process();
            ProcessStartInfo si = new ProcessStartInfo
            {
                FileName = "ipconfig.exe",
                Arguments = "/flushdns",
                WindowStyle = ProcessWindowStyle.Hidden,
                Verb = "runas"
            };
            p.StartInfo = si;
            p.Start();
            p.WaitForExit();
        }

        private void getlocalIP()
        {
            try
            {
                // Resolves this host's own addresses and keeps only IPv4 ones. The loop overwrites
                // the global each time, so the last IPv4 address in the list wins; with none, the
                // old value stays. Errors are logged, not thrown.
                IPAddress[] addressList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                foreach (IPAddress ipAddress in addressList)
                {
                    if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        GlobalVars.localIP = ipAddress.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.ToString());
            }
        }
        #endregion
        #region 事件方法
        /// <summary>
        /// Returns the single live form. If one exists and is not disposed, it comes back unchanged
        /// and the new order, process and wifiPre arguments are ignored. A new form is sized from
        /// the primary screen, for example 1920x1080 gives 1820x880, and centred.
        /// </summary>
        public static ProductThreeWifiAPTestForm CreateInstrance(ServiceProvider serviceProvider, string orderId, string processId, string wifiPre)
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductThreeWifiAPTestForm(serviceProvider, orderId, processId);
                int width = Screen.PrimaryScreen.Bounds.Width;//获取屏幕的宽
                int Height = Screen.PrimaryScreen.Bounds.Height;//获取屏幕的高
                frm.Width = width - 100;
                frm.Height = Height - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.wifipre = wifiPre;
                frm.textBoxwifi.Text = wifiPre;
            }
            return frm;
        }

        /// <summary>
        /// Standalone variant with null ids. It shares the same static instance, so whichever
        /// factory creates the form first fixes its mode until that form is disposed.
        /// </summary>
        public static ProductThreeWifiAPTestForm CreateSingleInstrance(ServiceProvider serviceProvider)
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductThreeWifiAPTestForm(serviceProvider, null, null);
                int width = Screen.PrimaryScreen.Bounds.Width;//获取屏幕的宽
                int Height = Screen.PrimaryScreen.Bounds.Height;//获取屏幕的高
                frm.Width = width - 100;
                frm.Height = Height - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            return frm;
        }

        /// <summary>
        /// Gives the top pane of each slot's split container 55 pixels. It awaits nothing, so it
        /// runs synchronously.
        /// </summary>
        private async void ProductThreeWifiAPTestForm_Load(object sender, EventArgs e)
        {
            splitContainer2.SplitterDistance = 55;
            splitContainer3.SplitterDistance = 55;
            splitContainer4.SplitterDistance = 55;
        }
        #endregion
        #region 自定义方法
        /// <summary>
        /// Network event handlers that only write to the console and change no form state.
        /// </summary>
        private void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            // 处理网络地址更改事件的相关逻辑
            Console.WriteLine("Network address changed!");
        }

        private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            // 处理网络可用性更改事件的相关逻辑
            Console.WriteLine($"Network availability changed: {e.IsAvailable}");
        }



        /// <summary>
        /// 绑定
        /// </summary>
        private async Task BindData()
        {
            //有流程才加载指令列表
            if (ProcessId != "")
            {
                // A null user leaves token and Cmdlist unset, and the grids stay empty.
                UserInfo userInfo = await _userInfoService.GetUserInfo();
                if (userInfo != null)
                {
                    // BindOrder sends this token as well; Shown awaits this method before BindOrder.
                    token = userInfo.AccessToken;
                    IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    string orderId = lblOrderId.Text;
                    // Order and process ids are parsed with Convert.ToInt32, so non-numeric text
                    // throws FormatException, while a null ProcessId becomes 0.
                    Cmdlist = await _solutionService.GetSolutionCmdByAndProcessStepAsync(httpClientFactory, token, Convert.ToInt32(orderId), Convert.ToInt32(ProcessId), Public.IsDecrypt);



                    // With automatic columns off, only the designer columns appear, each bound by
                    // its DataPropertyName to a SolutionCmdModel property.
                    dtGridView1.AutoGenerateColumns = false;
                    // Each grid gets its own list from ToList, so the slots do not share a source.
                    // Only TestMethod 1 and 2 are shown; commands with other values are still read
                    // by the loop below.
                    this.dtGridView1.DataSource = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList();

                    dtGridView2.AutoGenerateColumns = false;
                    this.dtGridView2.DataSource = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList();

                    dtGridView3.AutoGenerateColumns = false;
                    this.dtGridView3.DataSource = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList();

                    // 订单模式：表格是方案指令，点击测试项走方案指令的测试
                    dtGridView1.CellContentClick -= dtGridView1_CellContentClick;
                    // Removing a handler that is not attached does nothing, but the += is
                    // unguarded, so each call to BindData adds one more manual handler per grid.
                    dtGridView1.CellContentClick += dtManual_CellContentClick;
                    dtGridView2.CellContentClick -= dtGridView2_CellContentClick;
                    dtGridView2.CellContentClick += dtManual2_CellContentClick;
                    dtGridView3.CellContentClick -= dtGridView3_CellContentClick;
                    dtGridView3.CellContentClick += dtManual3_CellContentClick;

                    // CmdAttr 27 sets the RTSP fields and CmdAttr 26 sets a key string; other
                    // values are ignored. With two CmdAttr 27 commands, the later one's values
                    // win.
                    for (int i = 0; i < Cmdlist.Count; i++)
                    {
                        SolutionCmdModel scmdmodel = Cmdlist[i];

                        if (scmdmodel.CmdAttr == 27) //rtsp
                        {
                            this.rtsp = scmdmodel.SendCmd;
                            this.rtspCmdName = scmdmodel.CmdName;
                            this.rtspid = scmdmodel.Id;
                            this.rtspmodel = scmdmodel.TestMode;
                            this.beforertspCMD = scmdmodel.ListenKey;
                        }
                        else if (scmdmodel.CmdAttr == 26) //按键
                        {
                            // An ImgSrc other than "ok" or "no" leaves both key strings unchanged.
                            if (scmdmodel.ImgSrc == "ok")
                            {
                                this.okkeystr = scmdmodel.ListenValue;
                            }
                            else if (scmdmodel.ImgSrc == "no")
                            {
                                this.nokeystr = scmdmodel.ListenValue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 绑定订单信息
        /// </summary>
        private async void BindOrder()
        {
            // Skipped when the label is empty or "0", which is the case in standalone mode.
            // BindOrder is async void, so callers cannot await it and carry on before the order
            // data arrives.
            if (!string.IsNullOrEmpty(lblOrderId.Text) && lblOrderId.Text != "0")
            {
                IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                int id = Convert.ToInt32(lblOrderId.Text);
                // Sends the token set by BindData; it is still null if BindData has not yet found
                // a user.
                OrderModel orderInfo = await _orderService.GetOrderDetailAsync(httpClientFactory, token, id);
                if (orderInfo != null)
                {
                    orderNO = orderInfo.OrderNo;
                    lblOrderNo.Text = orderInfo.OrderNo;
                    lblOder.Text = orderInfo.OrderNo + "订单"; // 设置标签的文本为订单号加上"订单"
                    lblDeviceMode.Text = orderInfo.DeviceModeId.ToString(); // 设置标签的文本为产品型号 id
                    DeviceModel dmodel= await _solutionService.GetDeviceModeDetailAsync(httpClientFactory, token, orderInfo.DeviceModeId);
                    // These early returns leave the global connect, fetch and scan types as they
                    // were, and getDeviceIDCMD is not called.
                    if (dmodel == null)
                    {
                        return;
                    }
                    SolutionModel smodel= await _solutionService.GetSolutionDetailAsync(httpClientFactory, token, dmodel.SolutionId);
                    if (smodel == null)
                    {
                        return;
                    }
                    // These globals are shared with the rest of the program, so they hold this
                    // solution's settings from here on.
                    GlobalVars.conncettype = smodel.ConnectType;
                    GlobalVars.FetchType = smodel.FetchType;
                    GlobalVars.scamtype = smodel.ScamType;
                    this.ifetchType = smodel.FetchType;
                    // A socket scan starts from an empty global device IP list.
                    if (GlobalVars.scamtype == Convert.ToInt32(ScamType.BySocket))
                    {
                        //清空IP
                        GlobalVars.deviceIPlist.Clear();

                    }
                    // IsSocketScam ends up true only for ScamType.BySocket and false for every
                    // other scan type.
                    if (GlobalVars.scamtype == Convert.ToInt32(ScamType.BySocket))
                    {
                        IsSocketScam = true;
                    }
                    else
                    {
                        IsSocketScam = false;
                    }
                    // Reached only after the order, device mode and solution lookups have all
                    // returned non-null results.
                    getDeviceIDCMD();
                }
            }
        }

        private async void BindLocal()
        {
        }
        #endregion

    }
}
