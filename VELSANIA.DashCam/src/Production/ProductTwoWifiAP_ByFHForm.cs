/*
 * Runs a production-line Wi-Fi test station for dash-cam devices as a Windows form with two test
 * slots. The constructor resolves its services from a dependency-injection container and switches
 * between an order mode and a standalone mode depending on whether an order id is supplied. Two
 * static factories keep one shared form instance alive until it is disposed. AutoTestCMD sends an
 * HTTP GET to a device and turns the reply into a status string, parsing it as XML, plain text or
 * JSON according to ifetchType. Most fields are paired per slot (sockets, device models, grids,
 * video views) and are shared state for the whole form.
 */
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.UsbTest;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using static VELSANIA.DashCam.Production.WifiConnector;
using WifiScan;
using DeviceModel = AutoTest.dev_RunningLog.DeviceModel;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTwoWifiAP_ByFHForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Native import that changes the directory Windows searches when it loads DLLs; it returns
        /// false on failure, and SetLastError lets the Win32 error code be read afterwards.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool SetDllDirectory(string lpPathName);


        /// <summary>
        /// Native WLAN API import that releases a client handle opened through the same API; it
        /// returns a Win32 error code, where 0 means success.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        static extern int WlanCloseHandle(nint hClientHandle, nint pReserved);

        /// <summary>
        /// Native WLAN API import that disconnects the wireless interface identified by the GUID;
        /// LPStruct marshals the Guid as a pointer to the structure, which the native signature
        /// needs.
        /// </summary>
        [DllImport("wlanapi.dll", SetLastError = true)]
        static extern int WlanDisconnect(nint hClientHandle, [MarshalAs(UnmanagedType.LPStruct)] Guid pInterfaceGuid, nint pReserved);

        /// <summary>
        /// The container is kept in a field, and the services below are resolved from it once in
        /// the constructor; GetService returns null for any service that is not registered, so
        /// those fields may be null.
        /// </summary>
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
        /// Created only when the constructor receives a non-null order id, so it stays null in
        /// standalone mode.
        /// </summary>
        private readonly ProductRequestModel requestModel;
        private string token;
        private string localIP;
        private string orderNO;
        private bool IsSocketScam = true;
        /// <summary>
        /// A BindingList exposed as IList, so controls bound to it receive add and remove
        /// notifications.
        /// </summary>
        private IList<LocalDevice> listdevice = new BindingList<LocalDevice>();
        //连接设备查询设备标识指令
        private string QueryDeviceIDCMD = "/app/producttest?msg_id=02";
        //连接设备查询设备标识key
        private string QueryDeviceIDKey = "info";
        private List<SolutionCmdModel> Cmdlist;
        /// <summary>
        /// A System.Threading.Timer runs its callback on a thread-pool thread, so any control
        /// access from that callback must be marshalled back to the UI thread.
        /// </summary>
        private System.Threading.Timer timer;
        private int pingcount;
        bool stopScam = false;
        bool connectLoopStarted;
        int ScamIPStart = 0;
        private string ScamIP = "";
        private int ScamNum = 10;

        /// <summary>
        /// Also a BindingList, so data-bound views refresh when addresses are added or removed.
        /// </summary>
        IList<string> CurrentTestIPList = new BindingList<string>();
        private int CurrentTestOrderSort1;
        private int CurrentTestOrderSort2;
        private int CurrentTestOrderSort3;
        List<TestResultDetailModel> listDetail = new List<TestResultDetailModel>();
        List<ResultModel> listResultModel = new List<ResultModel>();
        List<ResultModel> listResultModel2 = new List<ResultModel>();
        List<ResultModel> listResultModel3 = new List<ResultModel>();
        List<ResultModel> listManulResultModel = new List<ResultModel>();
        /// <summary>
        /// One LibVLC engine instance, with three separate player fields that can each drive their
        /// own video output.
        /// </summary>
        private LibVLC libVLC;
        private MediaPlayer mp;
        private MediaPlayer mp2;
        private MediaPlayer mp3;
        int rtspid = 0;
        private string testAgainCmd = "";
        private ProductFrmManualTest productFrmManualTest1;
        private ProductFrmManualTest productFrmManualTest2;
        private ProducKeyON ProducKeyform1;
        private ProducKeyON ProducKeyform2;
        private ProducAccTest ProducAccTestform1;
        private ProducAccTest ProducAccTestform2;
        private ProductRecodingSoundCheckMic productRecodingSoundCheckMicform1;
        private ProductRecodingSoundCheckMic productRecodingSoundCheckMicform2;

        private string ipAd = "";

        private string selectDeviceID = "";

        private DeviceModel deviceModel1;

        private DeviceModel deviceModel2;
        private int presskeycount1 = 0;
        private int presskeycount2 = 0;
        private SocketClient socket1;
        private SocketClient socket2;
        bool dotesting1;
        bool dotesting2;
        int dotry1 = 0;
        int dotry2 = 0;

        private TestItemListForm testItemListform;
        private bool showtestlisting = false;
        private Dictionary<string, string> Testlists1;
        private Dictionary<string, string> Testlists2;
        private Dictionary<string, string> Testlists3;
        int lostheart1 = 0;
        int lostheart2 = 0;
        int lostheart3 = 0;
        private IList<string> testedList = new BindingList<string>();
        /// <summary>
        /// Maps a message id string to a value of the form label;digit. Splitting a value on ';'
        /// gives the label at index 0 and the digit at index 1. Ids 2 to 18 carry 1, the 3x, 5x and
        /// 98 ids carry 2, and 99 carries 0.
        /// </summary>
        private Dictionary<string, string> Testlists = new Dictionary<string, string> {
            //应用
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
            { "13", "4G模块imei号;1" },
            { "14", "4G模块iccid;1" },
            { "15", "4G模块厂商;1" },
            { "16", "4G模块型号;1" },
            { "17", "4G模块版本号;1" },
            { "18", "4G模块信号强度;1" },
            { "9", "拍照测试;1" },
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
            {"99","恢复出厂设置;0" }
        };
        private string wifipre = "";
        private float wifidb = -50;
        /// <summary>
        /// Three device paths joined by ';', so splitting on ';' yields three separate commands.
        /// </summary>
        private string beforertspCMD = "/app/enterrecorder;/app/playback?param=exit;/app/setting?param=exit";
        /// <summary>
        /// Port suffix; 554 is the standard RTSP port, and the field below holds the matching
        /// scheme prefix.
        /// </summary>
        string rtsp = ":554";
        string rtspmodel = "rtsp://";
        string rtspCmdName = "";
        private string okkeystr = "";
        private string nokeystr = "";

        private IList<WirelessNetworkInterface> LocalnetworkInterfacelist = new List<WirelessNetworkInterface>();
        private IList<WifiNetworkInfo> wifiDevicelist = new List<WifiNetworkInfo>();
        private string testip1 = "";
        private string testip2 = "";
        private string deviceId1 = "";
        private string deviceId2 = "";
        private string barCode1 = "";
        private string barCode2 = "";
        private string testSSID1 = "";
        private string testSSID2 = "";
        /// <summary>
        /// Selects which parser branch AutoTestCMD uses for device replies; the default is JSON.
        /// </summary>
        private int ifetchType = (int)FetchType.ByJson;
        private string msgidlist = "";
        private string ChannelJson_for70Mai = "devchannel";
        private string Channel_for70Mai = "";

        private string ProcessId = "";
        Dictionary<string, DevWifi> DevWifiList = new Dictionary<string, DevWifi>(); 
        /// <summary>
        /// Initial and maximum count are both 1, so at most one caller holds it at a time, and
        /// WaitAsync lets async code wait without blocking a thread.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _semaphore = new System.Threading.SemaphoreSlim(1, 1);

        /// <summary>
        /// Designer-created controls; components owns any non-control disposables that the designer
        /// registers.
        /// </summary>
        private IContainer components;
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
        private System.Windows.Forms.Timer wlanConnctWiftimer;
        private Button btnrtspOK;
        private Button btnrtspNo;
        private Button button6;
        private Button button7;
        private Button button8;
        private Button button9;
        private Button button10;
        private Button btnfullscren;
        private Label labelnetwork2;
        private Label labeldeviceNo2;
        private Label labelnetwork1;
        private Label labeldeviceNo1;
        private VideoView videoView1;
        private VideoView videoView2;
        private System.Windows.Forms.Timer checktimer;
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
        private Button btnstart3;
        private Button btnstart2;
        private Button btnstart;
        private Label label3;

        public ProductTwoWifiAP_ByFHForm(ServiceProvider serviceProvider, string orderId, string processId)
        {
            // Must run first, because the lines below write to labels that InitializeComponent
            // creates.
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
            // A non-null order id selects order mode, which creates the request model, shows the
            // id and keeps the process id. A null id selects standalone mode, which retitles the
            // window with the application version and hides the order label instead.
            if (orderId != null)
            {
                requestModel = new ProductRequestModel();
                lblOrderId.Text = orderId;
                ProcessId = processId;
            }
            else
            {
                Text = "云帆产品测试系统__Wi-Fi模式 V" + Public.Version;
                lblOder.Visible = false;
            }
            // Shows whatever GlobalVars.localIP holds at this moment; getlocalIP is what fills
            // that value, so if it has not run yet the label shows the previous or default value.
            txtIP.Text = "本机IP：" + GlobalVars.localIP;
            label1.Text = "";
        }

        /// <summary>
        /// 执行命令行命令刷新网卡链接
        /// </summary>
        public static void FlushDns()
        {
            // Starts ipconfig /flushdns in a hidden window, and WaitForExit blocks the calling
            // thread until the command finishes.
            Process p = new Process();
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "ipconfig.exe",
                Arguments = "/flushdns",
                WindowStyle = ProcessWindowStyle.Hidden,
                Verb = "runas"
            };
            p.StartInfo = psi;
            p.Start();
            p.WaitForExit();
        }

        private void getlocalIP()
        {
            // Lookup failures such as a DNS error are logged through Serilog, and
            // GlobalVars.localIP is then left unchanged.
            try
            {
                // 获取本机主机名   
                string hostName = Dns.GetHostName();
                // 根据主机名获取 对应的DNS信息   
                IPHostEntry ipEntry = Dns.GetHostEntry(hostName);
                foreach (IPAddress item in ipEntry.AddressList)
                {
                    // 如果IP地址类型 为内网类型

                    if (item.AddressFamily == AddressFamily.InterNetwork)
                    {
                        // 获取IP地址            
                        GlobalVars.localIP = item.ToString();
                    }


                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 创建唯一实例
        /// </summary>
        public static ProductTwoWifiAP_ByFHForm CreateInstrance(ServiceProvider serviceProvider, string orderId, string processId, string wifiPre)
        {
            // A new form is built only when none exists or the previous one was disposed.
            // Otherwise the existing instance is returned and every argument, including wifiPre,
            // is ignored.
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductTwoWifiAP_ByFHForm(serviceProvider, orderId, processId);

                // Sizes the form relative to the primary screen; for example, a 1920x1080 screen
                // gives a 1820x880 form.
                int w = Screen.PrimaryScreen.Bounds.Width;
                int h = Screen.PrimaryScreen.Bounds.Height;
                frm.Width = w - 100;
                frm.Height = h - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
                // Stores the Wi-Fi prefix and also shows it in the text box, so the operator sees
                // the value passed in.
                frm.wifipre = wifiPre;
                frm.textBoxwifi.Text = wifiPre;
            }
            return frm;
        }
        public static ProductTwoWifiAP_ByFHForm CreateSingleInstrance(ServiceProvider serviceProvider)
        {
            // Uses the same shared instance as CreateInstrance, so whichever factory runs first
            // decides the mode. Here a null order id builds the standalone variant, and no Wi-Fi
            // prefix is set.
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductTwoWifiAP_ByFHForm(serviceProvider, null, null);

                int w = Screen.PrimaryScreen.Bounds.Width;
                int h = Screen.PrimaryScreen.Bounds.Height;
                frm.Width = w - 100;
                frm.Height = h - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            return frm;
        }

        /// <summary>
        /// Declared async but awaits nothing, so it runs synchronously; it only sets both splitter
        /// panes to 55 pixels.
        /// </summary>
        private async void ProductTwoWifiAP_ByFHForm_Load(object sender, EventArgs e)
        {
            splitContainer2.SplitterDistance = 55;
            splitContainer3.SplitterDistance = 55;
        }
        ///监听网络地址变化
        private void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            // Only writes to the console; no test state is touched.
            Console.WriteLine("Network address changed!");
        }
        ///监听网卡可用变化
        private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            // Also console-only; e.IsAvailable reports whether any network interface is usable.
            Console.WriteLine($"Network availability changed: {e.IsAvailable}");
        }

        /// <summary>
        /// 自动去执行命令并返回结果
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            // The result starts with "1" for pass or "0" for fail, optionally followed by
            // ";value". "-1" means an exception occurred, such as a timeout, an HTTP error status
            // or unparsable content. In the XML multi-key case an empty string can also come back.
            string returnvalue;
            try
            {
                // When the parameter is exactly one of four placeholder tokens, the same token
                // inside the command is replaced with the current local time. The formats are
                // yyyy-MM-dd, HH:mm:ss, yyyyMMddHHmmss, and yyyy$MM$dd$HH$mm$ss with '$' between
                // the fields. Any other parameter value leaves the command untouched.
                if (cmdparam1 == "date()")
                {
                    var today = DateTime.Now;
                    cmdparam1 = today.ToString("yyyy-MM-dd");
                    httpcmd = httpcmd.Replace("date()", cmdparam1);
                }
                else if (cmdparam1 == "time()")
                {
                    var today = DateTime.Now;
                    cmdparam1 = today.ToString("HH:mm:ss");
                    httpcmd = httpcmd.Replace("time()", cmdparam1);
                }
                else if (cmdparam1 == "datetime()")
                {
                    var today = DateTime.Now;
                    cmdparam1 = today.ToString("yyyyMMddHHmmss");
                    httpcmd = httpcmd.Replace("datetime()", cmdparam1);
                }
                else if (cmdparam1 == "datetime$()")
                {
                    var today = DateTime.Now;
                    cmdparam1 = today.ToString("yyyy$MM$dd$HH$mm$ss");
                    httpcmd = httpcmd.Replace("datetime$()", cmdparam1);
                }

                // The URL is plain concatenation, so httpip must carry the scheme and host, and
                // httpcmd must begin with the path, such as "/app/producttest?msg_id=02". The
                // request uses HTTP/1.0 with no keep-alive and a 15 second timeout. A timeout or a
                // non-success status makes GetResponse throw, which ends in "-1".
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                request.ProtocolVersion = HttpVersion.Version10;
                request.Timeout = 15000; //15秒钟没有返回就停止
                request.KeepAlive = false;//不使用持久链接

                StreamReader streamReader = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream());
                string result = streamReader.ReadToEnd();
                streamReader.Close();

                if (result != null)
                {
                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                    {
                        //处理XML部分
                        string xmlstr = "</Function>";
                        string strpath = "Function/";
                        // Cuts the reply just after the closing Function tag, or failing that the
                        // closing LIST tag, so trailing bytes after the root element do not break
                        // LoadXml. If neither tag exists, IndexOf gives -1, the cut keeps only the
                        // first 6 characters, and parsing throws, which yields "-1".
                        int endxml = result.IndexOf(xmlstr);
                        if (endxml >= 0)
                        {
                            endxml = result.IndexOf(xmlstr) + xmlstr.Length;
                        }
                        else
                        {
                            xmlstr = "</LIST>";
                            strpath = "LIST/";
                            endxml = result.IndexOf(xmlstr) + xmlstr.Length;
                        }
                        result = result.Substring(0, endxml);

                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.LoadXml(result);
                        // An empty key cannot select a node, so the result is "0".
                        if (cmdKey != "")
                        {
                            // Several keys separated by ';' are each looked up under the same root
                            // path. Found node texts are joined with spaces after "1;", so keys
                            // "A;B" with texts "x" and "y" give "1;x y". Texts are collected only
                            // when okValue is empty; otherwise, or when no node is found, the
                            // result is an empty string.
                            if (cmdKey.Contains(";"))
                            {
                                string[] cmdKeyArray = cmdKey.Split(";");

                                string retrunvalue = "";
                                for (int j = 0; j < cmdKeyArray.Count(); j++)
                                {
                                    string returnkey1 = strpath + cmdKeyArray[j];
                                    XmlNode node = xmlDocument.SelectSingleNode(returnkey1);
                                    if (node != null && string.IsNullOrEmpty(okValue))
                                    {
                                        if (retrunvalue == "")
                                        { retrunvalue = "1;" + node.InnerText.ToString(); }
                                        else
                                        { retrunvalue = retrunvalue + " " + node.InnerText.ToString(); }
                                    }
                                }
                                returnvalue = retrunvalue;
                            }
                            else
                            {
                                // A single key passes when okValue is empty or equals the node
                                // text exactly. A mismatch gives "0;text", and a missing node
                                // gives "0".
                                string returnkey1 = strpath + cmdKey;
                                XmlNode node = xmlDocument.SelectSingleNode(returnkey1);
                                if (node != null)
                                {
                                    if (string.IsNullOrEmpty(okValue))
                                    {
                                        returnvalue = "1;" + node.InnerText.ToString();
                                    }
                                    else
                                    {
                                        if (node.InnerText.ToString() == okValue)
                                        {
                                            returnvalue = "1;" + node.InnerText.ToString();
                                        }
                                        else
                                        {
                                            returnvalue = "0;" + node.InnerText.ToString();
                                        }
                                    }

                                }
                                else
                                {
                                    returnvalue = "0";
                                }
                            }
                        }
                        else
                        {
                            returnvalue = "0";
                        }
                    }
                    else if (ifetchType == Convert.ToInt32(VELSANIA.DashCam.Core.Models.FetchType.ByText))
                    {
                        // With no expected value, any reply containing "error" fails with "0;".
                        // Otherwise a value is pulled out of the reply.
                        if (string.IsNullOrEmpty(okValue))
                        {
                            if (result.Contains("error"))
                            {
                                returnvalue = "0;";
                            }
                            else
                            {
                                // With several ';'-separated keys, the first line that contains
                                // any key and has exactly two '=' signs wins. It returns the first
                                // word of the middle part plus the last part, so "a=12 MB=ok"
                                // gives "1;12 ok".
                                if (cmdKey != "" && cmdKey.Contains(";"))
                                {
                                    var list = result.Split("\n");

                                    string[] cmdKeyArray = cmdKey.Split(";");
                                    foreach (var item in list)
                                    {
                                        foreach (var ite in cmdKeyArray)
                                        {
                                            if (item.Contains(ite))
                                            {
                                                if (item.Split("=").Length == 3)
                                                {
                                                    if (item.Split("=")[1].Trim().Split(" ").Length > 0)
                                                    {
                                                        returnvalue = "1;" + item.Split("=")[1].Trim().Split(" ")[0] + " " + item.Split("=")[2].Trim();
                                                        return returnvalue;

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // The fallback takes the text between the first and second '=';
                                // "ver=1.2.3" gives "1;1.2.3". A reply without '=' throws on index
                                // 1 and yields "-1".
                                returnvalue = "1;" + result.Split("=")[1].Trim();
                            }
                        }
                        else
                        {
                            // An exact match of the whole reply passes with a bare "1", carrying
                            // no value.
                            if (result == okValue)
                            {
                                returnvalue = "1";
                            }
                            else
                            {
                                var list = result.Split("\n");
                                foreach (var item in list)
                                {
                                    // The first line containing the key, compared
                                    // case-insensitively, decides the outcome and returns at once.
                                    // The first character of okValue picks the rule: '>' is an
                                    // inclusive minimum, '<' an inclusive maximum, '{' a set of
                                    // required substrings, and anything else an exact match.
                                    if (cmdKey.Length > 0 && item.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        if (okValue.Substring(0, 1) == ">")
                                        {
                                            // Both sides go through Convert.ToDecimal using the
                                            // current culture. For example, okValue ">3.5" with
                                            // line "volt=3.8" passes as "1;3.8", while a
                                            // non-numeric value throws and yields "-1".
                                            if (Convert.ToDecimal(item.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                returnvalue = "1;" + Convert.ToDecimal(item.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {

                                                returnvalue = "0;" + Convert.ToDecimal(item.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "<")
                                        {
                                            if (Convert.ToDecimal(item.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            {
                                                returnvalue = "1;" + Convert.ToDecimal(item.Split("=")[1].Trim()).ToString();
                                            }
                                            else
                                            {

                                                returnvalue = "0;" + Convert.ToDecimal(item.Split("=")[1].Trim()).ToString();
                                            }
                                        }
                                        else if (okValue.Substring(0, 1) == "{")//{5*2880x2160x30fps-hevc,3840x2160x50fps-hevc,2688x1512x30fps-hevc,5*2880x2160x25fps-hevc}
                                        {
                                            // Strips the outer braces and splits on commas, so
                                            // "{a,b}" requires both "a" and "b" to appear in the
                                            // line. The reported value is everything after the
                                            // first '='.
                                            var vedioform = okValue.Substring(1, okValue.Length - 2).Split(',');
                                            bool result1 = true;
                                            for (int j = 0; j < vedioform.Count(); j++)
                                            {
                                                result1 = result1 && item.Contains(vedioform[j]);
                                            }
                                            if (result1)
                                            {
                                                returnvalue = "1;" + item.Substring(item.IndexOf("=") + 1);
                                            }
                                            else
                                            {
                                                returnvalue = "0;" + item.Substring(item.IndexOf("=") + 1);
                                            }

                                        }
                                        else
                                        {
                                            // Compares the trimmed text between the first and
                                            // second '=' with okValue exactly.
                                            if (item.Split("=")[1].Trim() == okValue)
                                            {
                                                returnvalue = "1;" + okValue;
                                            }
                                            else
                                            {

                                                returnvalue = "0;" + item.Split("=")[1].Trim();
                                            }
                                        }
                                        return returnvalue;
                                    }
                                }
                                // When no line carries the key, a reply containing okValue
                                // anywhere passes. It reports the command parameter, after any
                                // placeholder substitution, rather than text from the reply.
                                if (okValue.Length > 0 && result.Contains(okValue))
                                {
                                    returnvalue = "1;" + cmdparam1;
                                }
                                else
                                {
                                    returnvalue = "0";
                                }
                            }
                        }

                    }
                    else if (ifetchType == Convert.ToInt32(VELSANIA.DashCam.Core.Models.FetchType.ByJson))
                    {
                        // An empty body fails with "0" before deserialising.
                        if (string.IsNullOrEmpty(result))
                        {
                            returnvalue = "0";
                        }
                        else
                        {
                            // The cast assumes a top-level JSON object; an array or other token
                            // makes the cast throw, which yields "-1".
                            JObject json = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);

                            // The key's string form must equal okValue exactly. A number such as 1
                            // compares as "1", and either outcome reports the value.
                            if (json.ContainsKey(cmdKey))
                            {
                                if (json[cmdKey].ToString() == okValue)
                                {
                                    returnvalue = "1;" + json[cmdKey].ToString();
                                }
                                else
                                {
                                    returnvalue = "0;" + json[cmdKey].ToString();
                                }
                            }
                            else if (json.ContainsKey("result") && json.ContainsKey("info"))
                            {
                                string[] value = json["info"].ToString().Split(",");
                                if (value.Count() == 2)
                                {
                                    returnvalue = "1;" + value[1];
                                }
                                else
                                {
                                    returnvalue = "0;";
                                }
                            }
                            else
                            {
                                returnvalue = "0";
                            }
                        }

                    }
                    else
                    {
                        // A fetch type outside the three handled kinds fails with "0".
                        returnvalue = "0";
                    }
                }
                else
                {
                    returnvalue = "0";
                }




                return returnvalue;
            }
            catch (Exception ex)
            {
                // Logs the full URL and the exception message, then returns "-1" so callers can
                // tell a communication or parse failure apart from a test that ran and failed.
                Serilog.Log.Error(httpip + httpcmd + " 指令出错： " + ex.Message);
                return "-1";
            }
        }
    }
}
