/*
 * Runs production tests on camera units that each broadcast their own Wi-Fi network. A one-second
 * timer scans for networks whose names match a prefix and lists each name as a device row once it
 * has been seen five times at or above a signal threshold. Pressing a row's connect cell joins
 * that network with the shared password. The automatic HTTP checks then run, followed by the
 * manual checks one row after another. Each result is stored locally, keyed by product and command
 * name. Submit switches to the configured upload network and posts every product whose stored
 * results cover the whole command list. lblProductId and selectDeviceID decide whose results the
 * two command grids show, and ConnectWifiSSID decides whether their retest buttons do anything.
 */
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;

using LibVLCSharp.Shared;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;

using Serilog;

using SimpleWifi;

using WifiScan;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTestBySignWif : Form
    {
        /// <summary>
        /// Each service is resolved once in the constructor; every server call below also passes
        /// token and an IHttpClientFactory resolved at call time.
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
        /// Created in the constructor and not read again in the shown code.
        /// </summary>
        private readonly ProductRequestModel requestModel;
        /// <summary>
        /// The single open instance, returned by CreateInstrance and set back to null in FormClosed
        /// so the next call builds a fresh form.
        /// </summary>
        static ProductTestBySignWif frm = null;
        /// <summary>
        /// Access token of the logged-in user, refreshed by Load and BindData, and sent with the
        /// order, solution and submit requests.
        /// </summary>
        private string token = "";
        private string localIP = "";
        private string orderNO = "";
        private List<string> devicelist;
        /// <summary>
        /// Commands of the solution for this order and process step, loaded by BindData. Both
        /// command grids bind filtered copies of it, and the CellFormatting and click handlers
        /// index the same filtered list by grid row. Grid row order must therefore match list
        /// order.
        /// </summary>
        private List<SolutionCmdModel> Cmdlist;
        private System.Threading.Timer timer;
        private int pingcount = 0;
        /// <summary>
        /// Set to true when scanning stops, on submit and on closing; cleared when scanning
        /// restarts.
        /// </summary>
        private bool stopScam = true;
        private int ScamIPStart = 1;
        /// <summary>
        /// OrderSort (the 序号 cell) of the manual row most recently started. ManualTestNext moves on
        /// to the first unfinished row with a larger number.
        /// </summary>
        private int CurrentTestOrderSort = 1;
        /// <summary>
        /// True while a manual item is running or some items are still blank; false once
        /// ManualTestNext finds everything passed or something failed.
        /// </summary>
        private bool dotesting = false;
        /// <summary>
        /// Player objects shared by initVLC, showRTSPvideo, btnclose_Click and the SD card
        /// branches. A null libVLC means the next preview builds a new pair.
        /// </summary>
        private LibVLC libVLC;
        private MediaPlayer mp;
        /// <summary>
        /// Id of the first command whose TestMode starts with rtsp. The video pass and fail buttons
        /// store it as that result's OrderSort.
        /// </summary>
        private int rtspid = 0;
        private bool iswithOrder = false;
        private delegate void UpdateIPDelegate(string DeviceIP);
        object syncObj;
        private delegate void MyDelegate(string deviceId, string devicedb);
        /// <summary>
        /// Backing list of device rows. BindGrid binds a sorted copy, so changes here appear in
        /// ipGridView only after the next BindGrid call.
        /// </summary>
        private IList<LocalDevice> listdevice = new System.ComponentModel.BindingList<LocalDevice>();
        private IList<string> CurrentTestIPList = new System.ComponentModel.BindingList<string>();
        private List<TestResultDetailModel> listDetail = new List<TestResultDetailModel>();
        /// <summary>
        /// Stored automatic results of the product in lblProductId, rebuilt by SetTestResult and
        /// read by dtGridView_CellFormatting.
        /// </summary>
        private List<ResultModel> listResultModel = new List<ResultModel>();
        /// <summary>
        /// Stored manual results of that product, read by dtManual_CellFormatting.
        /// </summary>
        private List<ResultModel> listManulResultModel = new List<ResultModel>();
        /// <summary>
        /// Per-SSID running signal sum and sighting count built up by PopulateTree across timer
        /// ticks.
        /// </summary>
        private Dictionary<string, DevWifi> DevWifiList = new Dictionary<string, DevWifi>();
        /// <summary>
        /// SendCmd of the automatic row being retested. Because the testOK column is bound to
        /// SendCmd, a row whose cell text equals this value is drawn as in progress until the
        /// retest clears it.
        /// </summary>
        private string testAgainCmd = "";
        private string ipAd = "";
        private bool IsSocketScam = true;
        /// <summary>
        /// SSID whose row should stay selected after each rebind. It is set by the first discovered
        /// network, by row clicks and by manual tests.
        /// </summary>
        private string selectDeviceID = "";
        /// <summary>
        /// Name of the currently connected access point. The timer, ConnectToWiFi and the connect
        /// cell set it, and a disconnect event clears it. Retest buttons act only when the selected
        /// row's DeviceID equals it.
        /// </summary>
        private string ConnectWifiSSID = "";
        private string ScamIP = "";
        /// <summary>
        /// Read from AppSettings in ipArea, which also fills ScamIP and ScamIPStart.
        /// </summary>
        private int ScamNum = 10;
        private string rtsp = "";
        private string rtspCmdName = "";
        private string beforertspCMD = "";
        /// <summary>
        /// Starts at 1 and is replaced by the solution's FetchType in BindOrder. It selects XML,
        /// plain-text or JSON parsing in both HTTP test methods.
        /// </summary>
        private int ifetchType = 1;
        private string ProcessId = "";
        /// <summary>
        /// Minimum signal a scanned network needs before PopulateTree counts it. CreateInstrance
        /// can replace it, together with the name prefix and password below.
        /// </summary>
        private float wifidb = -50;
        private string wifipre= "";
        private string wifipaswd = "12345678";
        /// <summary>
        /// SimpleWifi client used to join device and upload networks, to read which access point is
        /// connected, and to raise the disconnect event.
        /// </summary>
        private SimpleWifi.Wifi wifi = new SimpleWifi.Wifi();
        /// <summary>
        /// 方案指令属性里 CmdAttr 没有对应项的几种（固件、SD卡视频、SD卡等级/格式化、充电视频），取值接在 CmdAttr 之后
        /// </summary>
        private enum TestCmdAttr
        {
            /// <summary>
            /// Later members take 43, 44, 45 and 46 in declaration order. They are compared with a
            /// command's CmdAttr number in dtManual_CellContentClick, so reordering them changes
            /// which branch a command takes.
            /// </summary>
            RTSPFrimwareVersion = 42,
            TestVideo,
            VerityISDClass,
            VerityISDFormat,
            ChargingVideo
        }
      
        /// <summary>
        /// InitializeComponent must run first, because the lines after it write to designer labels.
        /// GetService returns null for an unregistered service, which would surface later at the
        /// first call on it.
        /// </summary>
        public ProductTestBySignWif(ServiceProvider serviceProvider, string orderId, string processId)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _orderService =  _serviceProvider.GetService<IOrderService>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            _productProcessService = _serviceProvider.GetService <IProductProcessService > ();
            _userInfoService = _serviceProvider.GetService <IUserInfoService > ();
            _productService = _serviceProvider.GetService <IProductService > ();
            _testResultService =  _serviceProvider.GetService <ITestResultService > ();
            _localTestResultService = _serviceProvider.GetService <ILocalTestResultService > ();
            _configuration = _serviceProvider.GetService<IConfiguration>();
            requestModel = new ProductRequestModel();
            // The order and process ids live as text; later code reads them back with
            // Convert.ToInt32, so both must be numeric.
            this.lblOrderId.Text = orderId;
            this.ProcessId = processId;
             // ipArea also sets ScamNum, ScamIP and ScamIPStart from configuration as side
             // effects.
             ipAd = this.ipArea();
            this.txtIP.Text = "本机IP：" + GlobalVars.localIP;
            this.label1.Text = "";
        }
        /// <summary>
        /// Returns the existing form while it is open; arguments of later calls are then ignored.
        /// wifiPre is split on ';'. For example, "X;p;-60" gives prefix "X", password "p" and
        /// minimum signal -60; "X;p" keeps -50; "X" keeps both defaults. Four or more parts leave
        /// all three defaults, and a non-numeric third part makes float.Parse throw.
        /// </summary>
        public static ProductTestBySignWif CreateInstrance(ServiceProvider serviceProvider, string orderId, string processId,string wifiPre)
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductTestBySignWif(serviceProvider, orderId,processId);
                int width = Screen.PrimaryScreen.Bounds.Width;
                int height = Screen.PrimaryScreen.Bounds.Height;
                string[] templist = wifiPre.Split(";");
                if(templist.Length==1)
                {
                    frm.wifipre = wifiPre;
                }else if (templist.Length == 2)
                {
                    frm.wifipre = templist[0];
                    frm.wifipaswd = templist[1];
                }
                else if (templist.Length == 3)
                {
                    frm.wifipre = templist[0];
                    frm.wifipaswd = templist[1];
                    frm.wifidb = float.Parse(templist[2]);
                }
                // Sized from the primary screen minus a margin, though the designer also sets
                // WindowState to Maximized.
                frm.Width = width-100;
                frm.Height = height-200;
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            return frm;
        }

        /// <summary>
        /// The status handler is attached first, so a disconnect during loading still clears
        /// ConnectWifiSSID.
        /// </summary>
        private async void ProductTestBySignWif_Load(object sender, EventArgs e)
        {
            wifi.ConnectionStatusChanged += Wifi_ConnectionStatusChanged;
            try
            {
                var user = await _userInfoService.GetUserInfo();
                if (user != null)
                {
                    token = user.AccessToken;
                    // BindOrder and BindData are async void, so each returns at its first await.
                    // The RowCount check below runs against whatever is bound at that moment.
                    BindOrder();
                    BindData();
                    if (ipGridView.RowCount != 0)
                    {
                        SetTestResult(TestMethod.Automatic);
                        this.dtGridView.Refresh();
                        SetTestResult(TestMethod.ManualWork);
                        this.dtManual.Refresh();
                    }
                }

            }
            catch (Exception ero)
            {
                Log.Error(ero.Message);
                Console.WriteLine(ero);
                // Errors from the user lookup are logged and rethrown, which skips the DPI call
                // and the first Wi-Fi scan below.
                throw;
            }
            try
            {
                // A failure here is only logged and does not stop loading.
                WifiScan.WinAPI.SetProcessDPIAware();
            }
            catch (Exception ex )
            {
                Serilog.Log.Error(ex.Message);
            }
            // First scan at load time; afterwards WifiTimer, enabled by the designer at 1000 ms,
            // repeats the snapshot and PopulateTree on every tick.
            WifiScan.WifiApi.Snapshoot(wifipre);
            PopulateTree();
     
        }

 

        /// <summary>
        /// Treats the search text as a regular expression; an invalid pattern throws
        /// ArgumentException. Cells are scanned row by row, left to right, and the first cell whose
        /// text contains a match is selected. An empty pattern therefore picks the first non-null
        /// cell, and "CAM1" also matches "CAM12".
        /// </summary>
        private void btnSearch_Click(object sender, System.EventArgs e)
        {
            Regex r = new System.Text.RegularExpressions.Regex(txtName.Text);
            int n = this.ipGridView.Rows.Count;
            if (n > 0)
            {
                int m = this.ipGridView.Rows[0].Cells.Count;
                for (int i = 0; i < n; i++)
                {
                    for (int j = 0; j < m; ++j)
                    {
                        if (ipGridView.Rows[i].Cells[j].Value != null)
                        {
                            if (r.Match(this.ipGridView.Rows[i].Cells[j].Value.ToString()).Success)
                            {
                                this.ipGridView.CurrentCell = ipGridView[j, i];
                                // A dummy mouse argument lets the click handler run as if the user
                                // had clicked the found cell, loading that device's results.
                                MouseEventArgs arg = new MouseEventArgs(new MouseButtons(), 0, 0, 0, 0);
                                ipGridView_CellMouseClick(ipGridView, new DataGridViewCellMouseEventArgs(ipGridView.CurrentCell.ColumnIndex, ipGridView.CurrentCell.RowIndex, 0, 0, arg));

                                return;
                            }
                        }
                    }
                }
            }
        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            this.txtName.Text = "";
        }

        /// <summary>
        /// Loads the command list, binds the automatic and manual subsets, and remembers the first
        /// rtsp command for the video preview.
        /// </summary>
        private async void BindData()
        {
            var user = await _userInfoService.GetUserInfo();
            if (user != null)
            {
                token = user.AccessToken;
                // The server call needs the order and process ids as integers; Public.IsDecrypt is
                // passed through unchanged.
                Cmdlist = await _solutionService.GetSolutionCmdByAndProcessStepAsync(_serviceProvider.GetService<IHttpClientFactory>(), token, Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(ProcessId), Public.IsDecrypt);
                // With column generation off, only designer columns appear, and they pick their
                // values through DataPropertyName.
                dtGridView.AutoGenerateColumns = false;
                dtGridView.DataSource = Cmdlist.Where(t => t.TestMethod == (int)TestMethod.Automatic).ToList();
                dtManual.AutoGenerateColumns = false;
                dtManual.DataSource = Cmdlist.Where(t => t.TestMethod == (int)TestMethod.ManualWork).ToList();
                for (int i = 0; i < Cmdlist.Count; i++)
                {
                    SolutionCmdModel cmd = Cmdlist[i];
                    // TestMode must be at least four characters long, or Substring throws. The
                    // match ignores case, and the break keeps only the first rtsp command.
                    if (cmd.TestMode.Substring(0, 4).ToLower() == "rtsp")
                    {
                        rtsp = cmd.SendCmd;
                        rtspCmdName = cmd.CmdName;
                        rtspid = cmd.Id;
                        // ListenKey of the rtsp command: ';'-separated requests that showRTSPvideo
                        // sends before opening the stream.
                        beforertspCMD = cmd.ListenKey;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the order to its device mode and then to its solution. A missing link returns
        /// early, leaving the fetch type at its default and btnAdd hidden.
        /// </summary>
        private async void BindOrder()
        {

            // An empty id or "0" means no order, so nothing is fetched.
            if (!string.IsNullOrEmpty(this.lblOrderId.Text) && this.lblOrderId.Text != "0")
            {
                IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var orderId = Convert.ToInt32(this.lblOrderId.Text);
                OrderModel order = await _orderService.GetOrderDetailAsync(httpClientFactory, token, orderId);
                if (order != null)
                {
                    orderNO = order.OrderNo;
                    this.lblOrderNo.Text = order.OrderNo;
                    // The header label switches from its designer text to the order number plus a
                    // suffix.
                    this.lblOder.Text = order.OrderNo + "订单";
                    this.lblDeviceMode.Text = order.DeviceModeId.ToString();
                    var device_mode = await _solutionService.GetDeviceModeDetailAsync(httpClientFactory, token,order.DeviceModeId);
                    if (device_mode == null)
                    {
                        return;
                    }
                    var solution = await _solutionService.GetSolutionDetailAsync(httpClientFactory, token, device_mode.SolutionId);
                    if (solution == null)
                    {
                        return;
                    }
                    // The solution's connect, fetch and scan types are published to GlobalVars.
                    // The fetch type is also kept locally for the parsers.
                    GlobalVars.conncettype  = solution.ConnectType;
                    GlobalVars.FetchType = solution.FetchType;
                    GlobalVars.scamtype = solution.ScamType;
                    ifetchType = solution.FetchType;
                    IsSocketScam = false;
                    this.btnAdd.Visible = true;
                }
            }
        }

        /// <summary>
        /// Reloads stored device rows for this order and process into the device grid, sorted by
        /// SSID.
        /// </summary>
        private async void BindLocal()
        {
            int oId = Convert.ToInt32(this.lblOrderId.Text);
            IList<LocalDeviceResult> deviceResult = await _localTestResultService
              .GetLocalDeviceResultListAsync(t => t.DeviceId != null && t.OrderId == oId && t.ProcessId == Convert.ToInt32(ProcessId));
            // Runs before the null check below, so it relies on the service returning a list.
            for (int i = 0; i < deviceResult.Count; i++)
            {
                deviceResult[i].DeviceIp = "";//不需要读localIP
            }
            if (deviceResult != null && deviceResult.Count != 0)
            {
                listdevice = deviceResult.Select(t => new LocalDevice(t)).OrderBy(t => t.DeviceID).ToList();
                this.ipGridView.DataSource = listdevice;
                this.BindGrid(listdevice);
            }
        }

        /// <summary>
        /// After an upload, rebinds whatever device rows remain stored (failed or unfinished
        /// products). It then reselects the first row returned by the service, not the first row
        /// after sorting.
        /// </summary>
        private async void BindAfterUploadLocal()
        {
            int oId = Convert.ToInt32(this.lblOrderId.Text);
            IList<LocalDeviceResult> deviceResult = await _localTestResultService
              .GetLocalDeviceResultListAsync(t => t.DeviceId != null && t.OrderId == oId && t.ProcessId == Convert.ToInt32(ProcessId));
            // When nothing remains stored, the grid keeps its current binding.
            if (deviceResult != null && deviceResult.Count != 0)
            {
                listdevice = deviceResult.Select(t => new LocalDevice(t)).OrderBy(t => t.DeviceID).ToList();
                this.ipGridView.DataSource = listdevice;

                selectDeviceID = deviceResult[0].DeviceId;
                await indexLastIPGrid();
            }
        }


     

        /// <summary>
        /// Retests one automatic command on the connected device. It acts only when the selected
        /// device row shows a signal text longer than two characters (for example "-45" qualifies,
        /// "" does not) and its SSID equals ConnectWifiSSID.
        /// </summary>
        private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ipGridView.CurrentRow != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString() != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString().Length > 2 && ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString()==ConnectWifiSSID)
            {
                if (dtGridView.Columns[e.ColumnIndex].Name == "btnInput" && e.RowIndex >= 0)
                {
                    // All three grids stay disabled until the result is saved and counted, so no
                    // other test can start meanwhile.
                    this.dtGridView.Enabled = false;
                    this.ipGridView.Enabled = false;
                    this.dtManual.Enabled = false;
                    DataGridViewCellCollection cells = dtGridView.CurrentRow.Cells;
                    int Id = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);                 
                    // Setting this before the request makes dtGridView_CellFormatting draw the row
                    // as in progress.
                    testAgainCmd = dtGridView.CurrentRow.Cells["SendCmd"].Value.ToString();
                    this.lblDeviceIP.Text = ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();
                    // The unit is identified by lblProductId, which holds the SSID; the same text
                    // serves as bar code.
                    LocalDevice device = new LocalDevice
                    {
                        DeviceIP = "",
                        DeviceID = this.lblProductId.Text.ToString(),
                        DeviceBarNo = this.lblProductId.Text.ToString(),
                        Tested = -1
                    };
                    // The hidden cmdAttr cell must hold an integer; Average commands take the
                    // ten-read path.
                    int AttrType = Convert.ToInt32(dtGridView.CurrentRow.Cells["cmdAttr"].Value.ToString());

                    string ReturnKey = dtGridView.CurrentRow.Cells["autoReturnKey"].Value.ToString();
                    string ReturnValue = dtGridView.CurrentRow.Cells["autoReturnValue"].Value.ToString();
                    string Param3 = dtGridView.CurrentRow.Cells["Param3"].Value.ToString();
                    string CmdName = dtGridView.CurrentRow.Cells["autoCmdName"].Value.ToString();
                    string sendCmd = dtGridView.CurrentRow.Cells["autoSendCmd1"].Value.ToString();
                    string ListenValue = dtGridView.CurrentRow.Cells["autoListenValue"].Value.ToString();
                    // httpip stays empty, so the request text is just the command plus its
                    // parameter, handed to Public.DeviceHost.
                    string httpip = "";

                    string testResult = "";
                    if (AttrType == (int)CmdAttr.Average)
                    {
                        testResult = AutoTestAverageCMD(httpip, testAgainCmd, ReturnKey, ReturnValue);
                    }
                    else
                    {
                        // Each ';'-separated ListenValue part (for example "a=1;b=2" gives two
                        // requests) is sent first, with 150 ms between parts. Their results are
                        // discarded.
                        if (!string.IsNullOrEmpty(ListenValue))
                        {
                            string[] templist = ListenValue.Split(";");
                            if (templist.Count() > 1)
                            {
                                for (int j = 0; j < templist.Count(); j++)
                                {
                                    /// listenValue 格式status=1;id=12;DeviceId=2;DeviceType=2;DeviceModel=2  多个用;区分
                                    AutoTestCMD(httpip, templist[j], "", "", "");
                                    await Task.Delay(150);
                                }
                            }
                            else
                            {
                                AutoTestCMD(httpip, ListenValue, "", "", "");
                                await Task.Delay(150);
                            }
                        }
                        // The main request carries Param3 as its parameter. Its reply is judged
                        // against ReturnKey and ReturnValue.
                        testResult = AutoTestCMD(httpip, testAgainCmd, Param3, ReturnKey, ReturnValue);
                    }
                    // 返回给服务器 testResult="1"--测试结果通过以; 返回数据以";"分割 返回1；"2.1.3.1";
                    string value = "";
                    if (testResult.Contains(";"))
                    {
                        value = testResult.Split(";")[1].Trim();
                        testResult = testResult.Split(";")[0].Trim();
                    }
                    // Cleared before saving, so the next repaint shows the stored result instead
                    // of the in-progress text.
                    testAgainCmd = "";
                    // OrderSort comes from the hidden "no" column, which is bound to the command's
                    // OrderSort.
                    SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text),
                        device.DeviceID, CmdName, sendCmd, testResult, value, Convert.ToInt32(dtGridView.CurrentRow.Cells["no"].Value), Convert.ToInt32(TestMethod.Automatic), device.DeviceBarNo);

                    // The result list is reloaded before SumTestOK, because SumTestOK reads
                    // formatted cell text that depends on it.
                    await SetTestResult(TestMethod.Automatic);
                    SumTestOK(device);
                    this.dtGridView.Enabled = true;
                    this.ipGridView.Enabled = true;
                    this.dtManual.Enabled = true;

                }
            }
        }

        /// <summary>
        /// Moves to the next manual item or, when none is left, judges the whole unit. Rows are
        /// checked through their formatted text, so the result lists must already be current.
        /// </summary>
        private async void ManualTestNext()
        {
            int autoOK, manualOK;
            foreach (DataGridViewRow row in this.dtManual.Rows)
            {
                // Picks the first manual row not shown as passed whose 序号 exceeds the row just
                // run. For example, after row 3, a failed row 2 is skipped and row 4 is started.
                if (row.Cells["testResult"].FormattedValue.ToString() != "通过" && CurrentTestOrderSort < Convert.ToInt32(row.Cells["序号"].Value.ToString()))
                {
                    row.Selected = true;
                    this.dtManual.CurrentCell = row.Cells[0];
                    // Column index 3 is btncInput, so the forwarded click passes the handler's
                    // column-name check.
                    this.dtManual_CellContentClick(this.dtManual, new DataGridViewCellEventArgs(3, this.dtManual.SelectedCells[0].RowIndex));
                    return;
                }
            }

            // 执行逻辑：判断所有项目是不是测试通过，如果通过就自动提交测试结果到服务器中，
            autoOK = 1;
            // Tri-state summary: 1 means every row passed, 0 means some row failed, and -1 means a
            // row is still blank. A blank row ends the scan, so -1 wins over an earlier 0.
            foreach (DataGridViewRow row in this.dtGridView.Rows)
            {
                var value = row.Cells["testOK"].FormattedValue;
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                {
                    if (value.ToString() != "通过")
                    {
                        autoOK = 0;
                    }
                }
                else
                {
                    autoOK = -1;
                    break;
                }
            }

            manualOK = 1;
            foreach (DataGridViewRow row in this.dtManual.Rows)
            {
                var value = row.Cells["testResult"].FormattedValue;
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                {
                    if (value.ToString() != "通过")
                    {
                        manualOK = 0;
                    }
                }
                else
                {
                    manualOK = -1;
                    break;
                }
            }

            // When everything has passed, submit is clicked through the message queue, which also
            // switches to the upload Wi‑Fi and sends all finished units, not only this one. It is queued
            // after the message: a click run while the message is open finds the form disabled (Mono).
            if (autoOK == 1 && manualOK == 1)
            {
                // All automatic and manual rows passed, so testing is marked finished before the
                // submit described above.
                dotesting = false;
                AutoClosingMessageBox.Show("正在提交测试结果到服务器!", "提示", 3000);
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() => {
                        this.btnSubmit.PerformClick();
                    }));
                }
            }
            else if ((autoOK == -1 || manualOK == -1) )
            {
                // Some item has no result yet; testing stays marked active.
                dotesting = true;
                AutoClosingMessageBox.Show("机器还有测试项目没有完成!", "失败", 3000);
            }
            else if ((autoOK == 0 || manualOK == 0))
            {
                if (autoOK != -1 && manualOK != -1)
                {
                    // Every item has a result and at least one failed. The open preview is closed
                    // through a queued click before the failure message.
                    dotesting = false;
                    if (this.panelvideo.Visible)
                    {
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() => {
                                this.btnclose.PerformClick();
                            }));
                        }
                    }
                    AutoClosingMessageBox.Show("机器测试失败!", "失败", 3000);
                }
            }
        }
        //计算机是否测试通过，并刷新列表测试结果
        private void SumTestOK(LocalDevice device)
        {
            // Recomputes the unit's pass flags from the grids' formatted text. An empty grid
            // counts as passed, since the flag starts at 1.
            var atested = 1;
            foreach (DataGridViewRow row in this.dtGridView.Rows)
            {
                if (row.Cells["testOK"].FormattedValue.ToString() != "通过")
                {
                    atested = 0;
                    break;
                }
            }
            var mtested = 1;
            foreach (DataGridViewRow row in this.dtManual.Rows)
            {
                if (row.Cells["testResult"].FormattedValue.ToString() != "通过")
                {
                    mtested = 0;
                    break;
                }
            }
            // These overwrite the flags passed in by the caller. The device row that gets updated
            // is ipGridView's current row, which must exist.
            device.AutoTested = atested;
            device.ManualTested = mtested;
            if (atested == 1 && mtested == 1)
            {
                // The tested, autotested and manualtested cells hold 1 or 0 (int, as bound). The
                // CellFormatting handlers turn them into the pass or fail wording.
                this.ipGridView.CurrentRow.Cells["tested"].Value = 1;
                device.Tested = 1;
            }
            else
            {
                this.ipGridView.CurrentRow.Cells["tested"].Value = 0;
                device.Tested = 0;
            }
            this.ipGridView.CurrentRow.Cells["autotested"].Value = atested;
            this.ipGridView.CurrentRow.Cells["manualtested"].Value = mtested;
      
        
            // Callers pass an empty DeviceIP, which replaces the stored one.
            SaveLocalDeviceResult(Convert.ToInt32(this.lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo,
                device.Tested, device.AutoTested, device.ManualTested);
 
          
        }

        /// <summary>
        /// The button caption doubles as the scan state: the stop caption means scanning is
        /// running.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (btnAdd.Text == "停止扫描")
            {
                btnAdd.Text = "开始扫描";
                stopScam = true;
                this.WifiTimer.Stop();
            }
            else
            {
                btnAdd.Text = "停止扫描";
                this.stopScam = false;
                if (this.orderNO != null || this.orderNO != "")
                {
                    // Clears the backing list only; ipGridView still shows its bound copy until
                    // the next BindGrid.
                    this.listdevice.Clear();
                }

                this.WifiTimer.Start();
            }
           
        }

        /// <summary>
        /// Sends one HTTP GET to the device and judges the reply. It returns "1;data" or "0;data"
        /// for a judged value, "0;" for an error reply, and "0" when nothing matched or any
        /// exception (timeout, bad status, parse error) was logged.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey,  string okValue)
        {
            try
            {
                // Placeholders stand in for the current local date or time, for example "date()"
                // becomes "yyyy-MM-dd" of today.
                if (cmdparam1 == "date()")
                {
                    cmdparam1 = DateTime.Now.ToString("yyyy-MM-dd");
                }
                else if (cmdparam1 == "time()")
                {
                    cmdparam1 = DateTime.Now.ToString("HH:mm:ss");
                }
                HttpWebRequest slectService = (HttpWebRequest)WebRequest.Create(Public.DeviceHost(httpip + httpcmd + cmdparam1));
                // Five seconds per request; a timeout throws and ends in the catch, returning "0".
                slectService.Timeout = 5000;
                HttpWebResponse resp = (HttpWebResponse)slectService.GetResponse();
                string res = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                resp.Close();

                if (res != null)
                {
                    if (ifetchType == (int)FetchType.ByXml)
                    {
                        // The XML reply is cut just after the first </Function>, or failing that
                        // after </LIST>. Text after the closing tag is dropped before parsing.
                        string StartStr = "</Function>";
                        string FuncStr = "Function/";
                        int idx = res.IndexOf(StartStr);
                        if (idx >= 0)
                        {
                            idx = res.IndexOf(StartStr) + StartStr.Length;
                        }
                        else
                        {
                            StartStr = "</LIST>";
                            FuncStr = "LIST/";
                            // With neither tag present, IndexOf gives -1, so idx becomes 6 and
                            // LoadXml receives only six characters, which fails into the catch.
                            idx = res.IndexOf(StartStr) + StartStr.Length;
                        }
                        res = res.Substring(0, idx);
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.LoadXml(res);
                        // With an empty key, the XML branch falls through to the final "0".
                        if (cmdKey != "")
                        {
                            string cmdName = FuncStr + cmdKey;
                            XmlNode root = doc.SelectSingleNode(cmdName);
                            if (root != null)
                            {
                                // With no expected value, any value found passes and is returned
                                // as data.
                                if (string.IsNullOrEmpty(okValue))
                                {
                                    return "1;" + root.InnerText.ToString();
                                }
                                if (root.InnerText.ToString() == okValue)
                                {
                                    return "1;" + root.InnerText.ToString();
                                }
                                return "0;" + root.InnerText.ToString();
                            }
                            return "0";
                        }
                    }
                    else if (ifetchType == (int)FetchType.ByText)
                    {
                        // Plain-text replies take the form key=value lines. With no expected
                        // value, a reply containing "error" fails; otherwise the text between the
                        // first and second '=' is the data. For example, "ver=1.2" gives "1;1.2".
                        if (string.IsNullOrEmpty(okValue))
                        {
                            if (res.Contains("error"))
                            {
                                return "0;";
                            }
                            return "1;" + res.Split("=")[1].Trim();
                        }
                        // A reply equal to the expected value as a whole passes, with no data.
                        if (res == okValue)
                        {
                            return "1";
                        }
                        string[] newReslut = res.Split("\n");
                        for (int i = 0; i < newReslut.Length; i++)
                        {
                            var items = newReslut[i];
                            // The first line containing the key, compared without regard to case,
                            // decides the result.
                            if (items.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                                // A leading '>' is an inclusive lower bound. For example, ">3.5"
                                // against "BAT=3.8" gives "1;3.8", while "BAT=3.2" gives "0;3.2".
                                // A leading '<' is the inclusive upper bound.
                                if (okValue.Substring(0, 1) == ">")
                                {
                                    if (Convert.ToDecimal(items.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {
                                        return "1;" + Convert.ToDecimal(items.Split("=")[1].Trim()).ToString();
                                    }
                                    return "0;" + Convert.ToDecimal(items.Split("=")[1].Trim()).ToString();
                                }
                                if (okValue.Substring(0, 1) == "<")
                                {
                                    if (Convert.ToDecimal(items.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {
                                        return "1;" + Convert.ToDecimal(items.Split("=")[1].Trim()).ToString();
                                    }
                                    return "0;" + Convert.ToDecimal(items.Split("=")[1].Trim()).ToString();
                                }
                                // A braced list such as "{a,b}" passes only if the line contains
                                // every listed piece. The data is everything after the line's
                                // first '='.
                                if (okValue.Substring(0, 1) == "{")
                                {
                                    string[] templist = okValue.Substring(1, okValue.Length - 2).Split(',');
                                    bool hasok = true;
                                    for (int j = 0; j < templist.Count(); j++)
                                    {
                                        hasok = hasok && items.Contains(templist[j]);
                                    }
                                    if (hasok)
                                    {
                                        return "1;" + items.Substring(items.IndexOf("=") + 1);
                                    }
                                    return "0;" + items.Substring(items.IndexOf("=") + 1);
                                }
                                // Otherwise the value part must equal the expected text exactly.
                                if (items.Split("=")[1].Trim() == okValue)
                                {
                                    return "1;" + okValue;
                                }
                                return "0;" + items.Split("=")[1].Trim();
                            }
                        }
                        return "0";
                    }
                    else if (ifetchType == (int)FetchType.ByJson)
                    {
                        // JSON replies must carry a "result" key, or the test fails with empty
                        // data.
                        JObject jsoninfo = (JObject)JsonConvert.DeserializeObject(res);
                        if (!jsoninfo.ContainsKey("result"))
                        {
                            return "0;";
                        }
                        // Here '>' separates a nested path, unlike its threshold meaning in text
                        // mode. For example, "data>status" reads data, parses it again as an
                        // object, and reads status from it; the final text is compared with
                        // okValue.
                        string[] keylist = cmdKey.Split(">");
                        if (keylist.Count() > 1)
                        {
                            string item = jsoninfo[keylist[0]].ToString();
                            for (int k = 1; k < keylist.Count(); k++)
                            {
                                jsoninfo = (JObject)JsonConvert.DeserializeObject(item);
                                item = jsoninfo[keylist[k]].ToString();
                            }
                            if (item == okValue)
                            {
                                return "1;" + okValue;
                            }
                            return "0;" + item;
                        }
                        if (jsoninfo.ContainsKey(cmdKey))
                        {
                            string item = jsoninfo[cmdKey].ToString();
                            if (item == okValue)
                            {
                                return "1;" + okValue;
                            }
                            return "0;" + item;
                        }
                        return "0";
                    }
                    return "0";
                }
                return "0";
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return "0";
            }

        }

        /// <summary>
        /// Reads the device ten times and averages. Failed reads add nothing but still count in the
        /// divisor. For example, eight reads of 3.0 and two timeouts give 24 / 10 = 2.4.
        /// </summary>
        private string AutoTestAverageCMD(string httpip, string httpcmd, string cmdKey, string okValue)
        {
            decimal value = 0;
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    HttpWebRequest slectService = (HttpWebRequest)HttpWebRequest.Create(Public.DeviceHost(httpip + httpcmd));
                    slectService.Timeout = 5000;
                    string res;
                    HttpWebResponse resp = (HttpWebResponse)slectService.GetResponse();
                    res = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                    resp.Close();

                    if (res != null)
                    {
                        // In XML mode each read adds 1 when the node text equals okValue, so the
                        // average is the share of matching reads, for example 0.7 for seven of
                        // ten.
                        if (ifetchType == (int)FetchType.ByXml)
                        {

                            XmlDocument doc = new XmlDocument();
                            doc.XmlResolver = null;
                            doc.LoadXml(res);
                            string cmdName = "Function/" + cmdKey;
                            XmlNode root = doc.SelectSingleNode(cmdName);
                            if (root != null)
                            {
                                if (root.InnerText.ToString() == okValue)
                                {
                                    value += 1;
                                }
                                else
                                {
                                    value += 0;
                                }
                            }
                            else
                            {
                                value += 0;
                            }

                        }
                        else if (ifetchType == (int)FetchType.ByText)
                        {
                            // In text mode with an expected value, every line containing the key
                            // adds its value. Two matching lines in one reply both count.
                            if (string.IsNullOrEmpty(okValue))
                            {
                                // With no expected value, the first "=" value of the whole body is
                                // summed, and the average passes as read.
                                value += Convert.ToDecimal(res.Split("=")[1].Trim());
                            }
                            else
                            {
                                string[] templist = res.Split("\n");
                                for (int j = 0; j < templist.Length; j++)
                                {
                                    var items = templist[j];
                                    if (items.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        value += Convert.ToDecimal(items.Split("=")[1].Trim());
                                    }
                                }
                            }
                        }else if (ifetchType == (int)FetchType.ByJson)
                        {
                            // JSON replies contribute nothing, so the average is 0.
                            value += 0;
                        }
                    }
                    else
                    {
                        value += 0;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    value += 0;
                }
            }
            decimal averageValue = value / 10;
            // With no expected value the average always passes and is returned as data.
            if (string.IsNullOrEmpty(okValue))
            {
                return "1;" + averageValue.ToString();
            }
            // '>' and '<' are inclusive bounds on the average, as in AutoTestCMD. Any other
            // okValue must parse as a decimal and match exactly; a non-numeric one throws here,
            // outside the per-read try.
            if (okValue.Substring(0, 1) == ">")
            {
                if (averageValue >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1;" + averageValue.ToString();
                }
                else
                {
                    return "0;" + averageValue.ToString();
                }
            }
            else if (okValue.Substring(0, 1) == "<")
            {
                if (averageValue <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1;" + averageValue.ToString();
                }
                else
                {
                    return "0;" + averageValue.ToString();
                }
            }
            else
            {
                if (averageValue == Convert.ToDecimal(okValue))
                {
                    return "1;" + averageValue.ToString();
                }
                else
                {
                    return "0;" + averageValue.ToString();
                }
            }
        }


        /// <summary>
        /// Runs the whole command list on the connected device, or only the automatic commands when
        /// filter is true. Everything runs synchronously on the calling thread, and each result is
        /// saved as it comes.
        /// </summary>
        private Task<bool> AutotestDevice(LocalDevice device, bool filter)
        {
            bool testOK = false;
            if (string.IsNullOrEmpty(device.DeviceID))
            {
                return Task.FromResult(testOK);
            }
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var testCmdList = filter ? Cmdlist.Where(t => t.TestMethod == (int)TestMethod.Automatic).ToList() : Cmdlist;
            string httpip = "";
            // -1 marks the unit as under test until the loop decides its flag.
            device.AutoTested = -1;
            bool testAllOK = true;
            List<ResultModel> resultModels = new List<ResultModel>();
            Object obj = new object();
            for (int i = 0; i < testCmdList.Count; i++)
            {
                //lock 为了让一条条数据推送更新，如果不加手机会发生当上一个机器还没有更新测试结果，下一个机器又起动了，会有一部分数据会丢失
                lock (obj)
                {
                    SolutionCmdModel cmd = testCmdList[i];
                    string testResult = "";
                    if (cmd.CmdAttr == (int)CmdAttr.Average)
                    {
                        testResult = AutoTestAverageCMD(httpip, cmd.SendCmd, cmd.ReturnKey, cmd.ReturnValue);
                    }
                    else
                    {
                        // ListenValue must not be null. Only lists containing ';' are sent first
                        // on this path; a single value without one is not sent.
                        if (cmd.ListenValue.Contains(";"))
                        {
                            string[] templist = cmd.ListenValue.Split(";");
                            for (int j = 0; j < templist.Count(); j++)
                            {
                                /// listenValue 格式status=1;id=12;DeviceId=2;DeviceType=2;DeviceModel=2  多个用;区分
                                AutoTestCMD(httpip, templist[j], "", "", "");
                                // Sleep blocks the calling thread for 100 ms between listen
                                // requests.
                                Thread.Sleep(100);
                            }
                        }
                        testResult = AutoTestCMD(httpip, cmd.SendCmd, cmd.Param3, cmd.ReturnKey, cmd.ReturnValue);
                    }
                    // 返回给服务器 testResult="1"--测试结果通过以; 返回数据以";"分割 返回1；"2.1.3.1";
                    string value = "";
                    if (testResult.Contains(";"))
                    {
                        value = testResult.Split(";")[1].Trim();
                        testResult = testResult.Split(";")[0].Trim();
                    }

                    // testAllOK latches false at the first "0" and stays false for the rest of the
                    // loop.
                    if (testResult == "0" || testResult == "1")
                    {
                        if (testAllOK)
                        {
                            testAllOK = (testResult == "1" ? true : false);
                        }
                        if (testResult == "0")
                        {
                            device.AutoTested = Convert.ToInt32(testResult);
                        }
                    }
                    // With filter off, results are stored as manual-method rows, so the automatic
                    // grid does not show them.
                    var fil = 2;
                    if (!filter)
                    {
                        fil = (int)TestMethod.ManualWork;
                    }
                    else fil = (int)TestMethod.Automatic;
                    // OrderSort is saved as the 1-based position in testCmdList, not the command's
                    // own OrderSort.
                    SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text),
                         device.DeviceID, cmd.CmdName, cmd.SendCmd, testResult, value, i + 1, fil, device.DeviceBarNo);

                    // Started without awaiting, so the grid refreshes whenever its query
                    // completes.
                    SetTestResult(TestMethod.Automatic);
                    Task.Delay(200);
                }
            }
            if (testAllOK)
            {
                device.AutoTested = 1;
            }
            else
            {
                device.AutoTested = 0;
            }
            // Tested becomes 1 only with both flags at 1; otherwise it keeps the caller's value
            // until SumTestOK recomputes it.
            if (device.AutoTested == 1 && device.ManualTested == 1)
            {
                device.Tested = 1;
            }

            SaveLocalDeviceResult(Convert.ToInt32(this.lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo, device.Tested, device.AutoTested
                ,device.ManualTested);

            SumTestOK(device);
            // Queues the manual sequence to start after this call returns to the message loop.
            this.BeginInvoke(new MethodInvoker(StartManualTest));
            return Task.FromResult(testOK);
        }
        /// <summary>
        /// Selects the first manual row and forwards a click on its btncInput column (index 3).
        /// Nothing happens when the manual grid is empty.
        /// </summary>
        private async void StartManualTest()
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() => {
                    if (this.dtManual.RowCount > 0)
                    {
                        this.dtManual.Rows[0].Selected = true;
                        this.dtManual.CurrentCell = this.dtManual.SelectedRows[0].Cells[0];
                        this.dtManual_CellContentClick(this.dtManual, new DataGridViewCellEventArgs(3, this.dtManual.SelectedCells[0].RowIndex));
                    }
                }));
            }
           
        }

        /// <summary>
        /// Upserts the device summary keyed by SSID, order and process. Every matching row gets the
        /// new flags and IP; CreatedOn and DeviceBarNo are written only when a row is inserted.
        /// </summary>
        private void SaveLocalDeviceResult(int orderId, string deviceIp, string deviceId, string deviceBarNo, int tested, int autoTested
            , int manualTested)
        {
            LocalDeviceResult localResult = new LocalDeviceResult
            {
                OrderId = orderId,
                ProcessId = Convert.ToInt32(ProcessId),
                DeviceIp = deviceIp,
                DeviceId = deviceId,
                DeviceBarNo = deviceBarNo,
                Tested = tested,
                AutoTested = autoTested,
                ManualTested = manualTested,
                CreatedOn = DateTime.Now
            };

            var localTestResultQuery = _localTestResultService.GetLocalDeviceResultList(t => t.DeviceId == deviceId && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));
            //没有重复再新建，如果因为网络和其他原因提交不成功，这样避免推送出现问题
            if (localTestResultQuery != null && localTestResultQuery.Count != 0)
            {
                foreach (var test in localTestResultQuery)
                {
                    test.ManualTested = localResult.ManualTested;
                    test.AutoTested = localResult.AutoTested;
                    test.Tested = localResult.Tested;
                    test.DeviceIp = localResult.DeviceIp;
                    _localTestResultService.UpdateLocalDeviceResult(test);
                }
            }
            else
            {
                _localTestResultService.AddLocalDeviceResult(localResult);
            }
          
        }
        /// <summary>
        /// Stores one command result: value holds the pass flag, and cmdvalue holds the read data
        /// or measurement.
        /// </summary>
        private void SaveLocalTestResult(int orderId, int deviceModeId, string productId, string cmdName, string sendCmd, string value
            , string cmdvalue, int orderSort, int testMethod, string barCode)
        {
            LocalTestResult localTestResult = new LocalTestResult
            {
                OrderId = orderId,
                DeviceModeId = Convert.ToInt32(deviceModeId),
                ProcessId = Convert.ToInt32(ProcessId),
                ProductId = productId,
                OrderSort = orderSort,
                CmdName = cmdName,
                SendCmd = sendCmd,
                BarCode = barCode,
                Value = value,
                CmdValue = cmdvalue,
                TestMethod = testMethod,
                CreatedOn = DateTime.Now
            };

            // Existing rows with the same product, command name and process are deleted first, so
            // a retest replaces the old result. Two commands sharing a CmdName keep only the last
            // one saved.
            var localTestResultQuery = _localTestResultService.GetLocalTestResultList(t => t.ProductId == productId && t.CmdName == cmdName && t.ProcessId == Convert.ToInt32(ProcessId));
            //没有重复再新建，如果因为网络和其他原因提交不成功，这样避免推送出现问题
            if (localTestResultQuery.Count != 0)
            {
                foreach (var test in localTestResultQuery)
                {
                    _localTestResultService.DeleteLocalTestResult(test.Id);
                }
                
            }
            _localTestResultService.AddLocalTestResult(localTestResult);
            
        }

        /// <summary>
        /// Uploads every locally stored product of this order, model and process. Each product is
        /// sent with its own request, and the local rows of each accepted product are deleted.
        /// </summary>
        private async void SubmitLocalTestResult(int orderId, int deviceModelId)
        {
            IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var productList = await _localTestResultService.
                GetLocalTestResultListAsync(t => t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProcessId== Convert.ToInt32(ProcessId));
            var list = productList.Select(t => t.ProductId).Distinct().ToList();
            // errorlist stays null when nothing is stored, so no message is shown at all.
            // Otherwise it starts as "" and collects the SSIDs rejected by the server.
            string errorlist = null, nofinishlist = null;
            bool hasuploadOK = false;
            if (list.Count > 0)
            {
                errorlist = "";
            }
            foreach (var product in list)
            {
                listDetail.Clear();
                bool isPass = false;

                //获取对应产品Id的测试信息
                var localProductTestResult = productList.Where(t => t.ProductId == product).OrderBy(t => t.OrderSort);
                var localProductTestResultModel = localProductTestResult.FirstOrDefault();
                // The projection is lazy, so Count and SerializeObject each enumerate the ordered
                // results again.
                var updateList= localProductTestResult.Select(t => new ResultModel() { Cmd = t.CmdName, OrderSort = t.OrderSort, Value = t.Value, Cmdvalue = t.CmdValue }); ;
                // A product is sent only when it has a result for every command in Cmdlist,
                // automatic and manual together. For example, 11 stored results against 12
                // commands put it on the unfinished list.
                if (Cmdlist.Count != updateList.Count())
                {
                    if (nofinishlist == null)
                    {
                        nofinishlist = product;
                    }
                    else
                    {
                        nofinishlist = nofinishlist + "," + product;
                    }
                    continue;
                }
                // The product passes unless some stored pass flag is "0".
                isPass = !updateList.Any(t => t.Value == "0");
                var jsonResult = JsonConvert.SerializeObject(updateList);
                listDetail.Add(new TestResultDetailModel()
                {
                    IsPass = isPass,
                    ProductId = product,
                    BarCode = product,
                    Result = jsonResult
                });

                if (listDetail.Count == 0)
                {
                    continue;
                }
                var model = new TestResultModel();
                model.OrderId = orderId;
                model.DeviceModeId = deviceModelId;
                model.ProcessId = Convert.ToInt32(ProcessId);
                model.ProductId = product;
                model.BarCode = product;
                model.IsPass = isPass;
                model.Details = listDetail;

                // On success the product's stored command results and its device row are both
                // removed, so it drops out of the grid after the rebind.
                if (await _testResultService.SubmitTestResultAsync(httpClientFactory, token, model))
                {
                    //如果提交成功则删除该机器的临时结果和该产品的临时结果
                    hasuploadOK = true;
                    var localTestResult = await _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProcessId == Convert.ToInt32(ProcessId) && t.ProductId == product);
                    foreach (var test in localTestResult)
                    {
                        await _localTestResultService.DeleteLocalTestResultAsync(test.Id);
                    }
                    var localDevice = await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == product && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));
                    if (localDevice != null)
                    {
                        _localTestResultService.DeleteLocalDeviceResult(localDevice.Id);
                    }
                }
                else
                {
                    if (errorlist == null || errorlist == "")
                    {
                        errorlist = product;
                    }
                    else
                    {
                        errorlist = errorlist + "," + product;
                    }
                }
            }
            // The rebind is queued before the message boxes below. It runs once the UI thread
            // pumps messages, possibly while a box is open.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() => {
                    this.BindAfterUploadLocal();
                }));
            }
            // 刷新界面
            if (errorlist != null && errorlist == "" && hasuploadOK)
            {
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    MessageBox.Show("有部分产品测试提交成功，但存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示");
                }
                else
                {
                    listdevice.Clear();
                    BindGrid(listdevice);
                    this.listResultModel.Clear();
                    this.listManulResultModel.Clear();
                    dtGridView.Refresh();
                    dtManual.Refresh();
                    MessageBox.Show("所有提交成功!", "提示");
                }
            }
            else if (errorlist != null && errorlist.Length > 0)
            {
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    MessageBox.Show("产品ID：" + errorlist + "提交失败!,同时存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示");
                }
                else
                {
                    MessageBox.Show("产品ID：" + errorlist + "提交失败!", "提示");
                }
            }
            else if (nofinishlist != null && nofinishlist.Length > 0)
            {
                MessageBox.Show("存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示");
            }
        }
       // 获取点击改变的ipGrid的产品ID,产品Ip
        // check是否存在，不然加入
        private async void updatedeviceList(string deviceId, string devicedb)
        {
            // Briefly points lblProductId at the reported SSID; indexLastIPGrid then sets it back
            // to selectDeviceID.
            this.lblProductId.Text = deviceId;
            if (!listdevice.Any(t => t.DeviceID == deviceId))
            {
                // The first network found becomes the selection when nothing was chosen yet.
                if (selectDeviceID == "")
                {
                    selectDeviceID = deviceId;
                }
                //如果是用于串口和机器通讯，应该是一对一的，后期可能更改
                LocalDevice devi = new LocalDevice
                {
                    DeviceID = deviceId,
                    DeviceIP = devicedb,
                    DeviceBarNo = "",
                    AutoTested = -1,
                    ManualTested = -1
                };
                listdevice.Add(devi);
                BindGrid(listdevice);
                await this.indexLastIPGrid();
            }
            else
            {
                if (listdevice != null && listdevice.Count > 0)
                {
                    LocalDevice devi = new LocalDevice();
                    for (int i = 0; i <listdevice.Count; i++)
                    {
                        if(listdevice[i].DeviceID == deviceId)
                        {
                            listdevice[i].DeviceIP = devicedb;
                            BindGrid(listdevice);
                            await this.indexLastIPGrid();
                            break;
                        }
                        
                    }
                }
            }
        }
        // 找到ipGrid最后更新后的ProductId 和ProductIP

        private async Task indexLastIPGrid()
        {
            foreach (var row in ipGridView.Rows)
            {
                if (((DataGridViewRow)row).Cells["DeviceID"].Value.ToString() == this.selectDeviceID)
                {
                    ((DataGridViewRow)row).Selected = true;
                    ipGridView.CurrentCell = ((DataGridViewRow)row).Cells[0];
                    this.lblProductId.Text = selectDeviceID;
                    var ipstr = ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();
                    this.lblDeviceIP.Text = ipstr;
                    if (this.dtGridView.Tag.ToString() != selectDeviceID)
                    {
                        this.SetTestResult(TestMethod.Automatic);
                    }
                    if (this.dtManual.Tag.ToString() != selectDeviceID)
                    {
                        this.SetTestResult(TestMethod.ManualWork);
                    }
                    break;
                }
            }
        }

        // 重装IpGrid
        private void BindGrid(IList<LocalDevice> list) 
        {
            this.ipGridView.ClearSelection();
            this.ipGridView.DataSource = null;
            //重新绑定OK
            this.ipGridView.DataSource = list.OrderBy(t => t.DeviceID).ToList(); ;
            this.ipGridView.Columns["DeviceID"].DisplayIndex = 0;
            this.ipGridView.Columns["DeviceID"].FillWeight = 30;
            this.ipGridView.Columns["DeviceID"].HeaderCell.Value = "机器wifi";
            this.ipGridView.Columns["deviceIP"].DisplayIndex = 1;
            this.ipGridView.Columns["deviceIP"].HeaderCell.Value = "wifi信号量";
            this.ipGridView.Columns["deviceIP"].FillWeight = 14;
            this.ipGridView.Columns["autoTested"].DisplayIndex = 2;
            this.ipGridView.Columns["autoTested"].HeaderCell.Value = "自动测试";
            this.ipGridView.Columns["autoTested"].FillWeight = 12;
            this.ipGridView.Columns["manualTested"].DisplayIndex = 3;
            this.ipGridView.Columns["manualTested"].HeaderCell.Value = "手动测试";
            this.ipGridView.Columns["manualTested"].FillWeight = 12;
            this.ipGridView.Columns["tested"].DisplayIndex = 4; 
            this.ipGridView.Columns["tested"].HeaderCell.Value = "测试结果";
            this.ipGridView.Columns["tested"].FillWeight = 12;

            this.ipGridView.Columns["deviceConect"].DisplayIndex = 5;  
            this.ipGridView.Columns["deviceConect"].HeaderCell.Value = "连接测试";
            this.ipGridView.Columns["deviceConect"].FillWeight = 20;

            // ipGridView keeps its default column generation, so LocalDevice properties without a
            // designer column get generated columns; DeviceBarNo is hidden after every bind.
            this.ipGridView.Columns["DeviceBarNo"].Visible = false;


        }

        private string ipArea()
        {
            string IP = "";
            try
            {

                string HostName = Dns.GetHostName(); //得到主机名
                IPHostEntry IpEntry = Dns.GetHostEntry(HostName);
                // A missing or non-numeric ScamNum throws before ScamIP is read; the catch logs it
                // and returns "".
                ScamNum = int.Parse(_configuration.GetSection("AppSettings")["ScamNum"]);
                ScamIP = _configuration.GetSection("AppSettings")["ScamIp"];
                string[] IPlist = ScamIP.ToString().Split('.');
                IP = IPlist[0] + "." + IPlist[1] + "." + IPlist[2] + ".";
                this.ScamIPStart = int.Parse(IPlist[3]);

                return IP;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return IP;
            }
        }

        // 配置TestResult界面的列表
        private async Task SetTestResult(TestMethod testMethod)
        {
            var results = await _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == this.lblProductId.Text && t.ProcessId == Convert.ToInt32(ProcessId));
            if (testMethod == TestMethod.Automatic)
            {
                this.listResultModel = results.Where(t => t.TestMethod == (int)TestMethod.Automatic)
                    .Select(t => new ResultModel() { Cmd = t.SendCmd, OrderSort = t.OrderSort, Value = t.Value, Cmdvalue = t.CmdValue, Cmdname = t.CmdName })
                    .ToList();
                this.dtGridView.Refresh();
                dtGridView.Tag = lblProductId.Text;
            }
            else
            {
                this.listManulResultModel = results.Where(t => t.TestMethod == (int)TestMethod.ManualWork)
                    .Select(t => new ResultModel() { Cmd = t.SendCmd, OrderSort = t.OrderSort, Value = t.Value, Cmdvalue = t.CmdValue, Cmdname = t.CmdName })
                    .ToList();
                dtManual.Refresh();
                dtManual.Tag = lblProductId.Text;
            }
        }

        //ipGrid自动测试设置颜色
        private void ipGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (ipGridView.Rows[e.RowIndex].Cells["DeviceID"].Value != null)
            {
                if (ipGridView.Columns[e.ColumnIndex].Name.ToLower() == "tested" && e.RowIndex >= 0)
                {
                    var value = e.Value;
                    string testResult = "";
                    if (ipGridView.Rows[e.RowIndex].Cells["autotested"].Value.ToString() == "1" && ipGridView.Rows[e.RowIndex].Cells["manualtested"].Value.ToString() == "1")
                    {
                        testResult = "通过";
                    }
                    else if (ipGridView.Rows[e.RowIndex].Cells["autotested"].Value == null && ipGridView.Rows[e.RowIndex].Cells["manualtested"].Value == null)
                    {
                        testResult = "";
                    }
                    else if (ipGridView.Rows[e.RowIndex].Cells["autotested"].Value.ToString() == "-1" && ipGridView.Rows[e.RowIndex].Cells["manualtested"].Value.ToString() == "-1")
                    {
                        testResult = "";
                    }
                    else
                    {
                        testResult = "不通过";
                    }

                    // The colour follows the tested value itself: 1 draws green, while 0 or null
                    // draws red.
                    e.CellStyle.ForeColor = Convert.ToBoolean(value) ? Color.Green : Color.Red;
                    e.Value = testResult;
                }
                if (ipGridView.Columns[e.ColumnIndex].Name.ToLower() == "autotested" && e.RowIndex >= 0)
                {
                    var value = e.Value;
                    string testResult = "";
                    // -1 gives blank text but still draws red, because Convert.ToBoolean(-1) is
                    // true only for non-zero; here -1 is non-zero, so it draws green.
                    if (value != null && value.ToString() == "0")
                    {
                        testResult = "不通过";
                    }
                    else if (Convert.ToInt32(value) == 1)
                    {
                        testResult = "通过";
                    }
                    e.CellStyle.ForeColor = Convert.ToBoolean(value) ? Color.Green : Color.Red;
                    e.Value = testResult;
                }
                if (ipGridView.Columns[e.ColumnIndex].Name.ToLower() == "manualtested" && e.RowIndex >= 0)
                {
                    var value = e.Value;
                    string testResult = "";
                    if (value != null && value.ToString() == "0")
                    {
                        testResult = "不通过";
                    }
                    else if (Convert.ToInt32(value) == 1)
                    {
                        testResult = "通过";
                    }

                    e.CellStyle.ForeColor = Convert.ToBoolean(value) ? Color.Green : Color.Red;
                    e.Value = testResult;
                }
                // The connect cell reads as connected for the joined SSID. For other rows with a
                // signal text it reads as go-connect; otherwise the designer NullValue text stays.
                if (ipGridView.Columns[e.ColumnIndex].Name == "deviceConect" && e.RowIndex >= 0)
                {
                    var conect = "去连接";
                    if (listdevice.Count > 0 && ipGridView.Rows[e.RowIndex].Cells["DeviceID"].Value.ToString() == ConnectWifiSSID)
                    {
                        e.Value = "连接成功";
                        e.CellStyle.SelectionForeColor = Color.Green;
                        e.CellStyle.Font = new Font(ipGridView.DefaultCellStyle.Font.FontFamily, 8, FontStyle.Bold);
                    }
                    else
                    {
                        if (ipGridView.Rows[e.RowIndex].Cells["deviceIP"].Value.ToString() != "")
                        { 
                        e.Value = conect;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Leaves the device network and rejoins the upload network from the wwwwifi section. Its
        /// ssid and pwsd keys must exist, or ToString throws.
        /// </summary>
        private async void ProductTestBySignWif_FormClosing(object sender, FormClosingEventArgs e)
        {
            DisconnectWifi();
            if (_configuration.GetSection("wwwwifi")["ssid"].ToString().Length > 0)
            {
                ConnectToWiFi(_configuration.GetSection("wwwwifi")["ssid"].ToString(), _configuration.GetSection("wwwwifi")["pwsd"].ToString(), _configuration.GetSection("wwwwifi")["ssid"].ToString());

            }
            AutoClosingMessageBox.Show("正在关闭!", "提示", 3000);
            // The player is released on a pool thread so closing does not wait on it.
            Task.Run(async () =>
            {
                if (mp != null)
                {
                    if (mp.IsPlaying)
                    {
                        mp.Stop();
                    }
                    mp.Dispose();
                    mp = null;
                    libVLC.Dispose();
                    libVLC = null;
                }
            });
            stopScam = true;
        }
        //testvalue testOK
        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (dtGridView.Columns[e.ColumnIndex].Name == "testvalue" && e.RowIndex >= 0)
            {
                if (listResultModel.Count != 0 && listResultModel.Count >= e.RowIndex + 1 && Cmdlist != null && Cmdlist.Count > 0)
                {
                    var cmd = Cmdlist.Where(t => t.TestMethod == (int)TestMethod.Automatic).ToList()[e.RowIndex];
                    var updatecmd = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = updatecmd == null ? "" : updatecmd.Cmdvalue;

                }
            }
            else if (dtGridView.Columns[e.ColumnIndex].Name == "testOK" && e.RowIndex >= 0)
            {
                string testResult = ""; var oldvalue = e.Value;

                if (listResultModel.Count != 0 && oldvalue != null)
                {
                    // testOK is bound to SendCmd, so e.Value here is the command text. Any row
                    // whose text equals testAgainCmd shows the in-progress text, including other
                    // rows sharing that command.
                    if (e.Value != null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor =  Color.Red;
                        e.Value = "正在测试";
                    }
                    else
                    {

                        var cmd = Cmdlist.Where(t => t.TestMethod == (int)TestMethod.Automatic).ToList()[e.RowIndex];
                        var updatecmd = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                        e.Value = updatecmd == null ? "" : updatecmd.Value;
                        if (updatecmd != null && e.Value != null)
                        {
                            // Stored flags map to wording: "0" gives fail, "1" gives pass (green),
                            // and "-1" gives in progress. A flag that is not an integer throws in
                            // Convert.ToInt32.
                            if (Convert.ToInt32(e.Value) == 0)
                            {
                                testResult = "不通过";
                            }
                            else if (Convert.ToInt32(e.Value) == 1)
                            {
                                testResult = "通过";
                            }
                            else if (Convert.ToInt32(e.Value) == -1)
                            {
                                testResult = "正在测试";
                            }
                            e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                            e.Value = testResult;
                        }
                    }
                }
                else
                {
                    e.Value = testResult;
                }

            }
        }
     
        /// <summary>
        /// Stops scanning, leaves the device network and joins the upload network. The upload is
        /// queued with 3000 only if that join reports success; otherwise nothing else happens.
        /// </summary>
        private async void btnSubmit_Click(object sender, EventArgs e)
        {
            if (this.panelvideo.Visible)
            {
                this.btnclose.PerformClick();
            }
            this.btnAdd.Text = "开始扫描";
            stopScam = true;
            this.WifiTimer.Stop();
            DisconnectWifi();
            if (_configuration.GetSection("wwwwifi")["ssid"].ToString().Length > 0)
            {
                if(ConnectToWiFi(_configuration.GetSection("wwwwifi")["ssid"].ToString(), _configuration.GetSection("wwwwifi")["pwsd"].ToString(), _configuration.GetSection("wwwwifi")["ssid"].ToString()))
                {
                    // Ids are parsed on the UI thread before the delayed call runs.
                    var onId = Convert.ToInt32(this.lblOrderId.Text);
                    var denviceId = Convert.ToInt32(this.lblDeviceMode.Text);
                    DelayedFunction.ExecuteAfterDelayAsync(() => {
                        try
                        { 
                        // SubmitLocalTestResult is async void, so this catch sees only exceptions
                        // raised before its first await.
                        SubmitLocalTestResult(onId, denviceId);
                        }
                        catch (Exception)
                        {
                        }
                    }, 3000);

                }
            }

        }

        private void btnMulTest_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the stream preview. It sends the pre-stream requests with 150 ms between them,
        /// builds a muted player if none exists, and plays the rtsp command's address.
        /// </summary>
        private async void showRTSPvideo()
        {
            this.panelvideo.Visible = true;
            if(beforertspCMD.Length>0)
            {
                string[] templist = beforertspCMD.Split(';');
                for (int j = 0; j < templist.Count(); j++)
                {
                    /// listenValue 格式status=1;id=12;DeviceId=2;DeviceType=2;DeviceModel=2  多个用;区分
                    AutoTestCMD("", templist[j], "", "", "");
                    await Task.Delay(150);
                }
            }
            if (this.libVLC == null)
            {
                this.libVLC = new LibVLC();
                this.mp = new MediaPlayer(libVLC);
                this.mp.Volume = 0;
                videoView1.MediaPlayer = this.mp;
            }
            string path = this.rtsp;
            // Public.DeviceHost must produce an absolute address, or new Uri throws
            // UriFormatException.
            var media = new Media(libVLC, new Uri(Public.DeviceHost(path)));
            media.AddOption(":live-caching=300");  //these are the standard values. play with them to get a low latency response
            media.AddOption(":network-caching=300");  //use these settings when streaming over the LAN
            media.AddOption(":mms-timeout=300");
            media.AddOption(":http-reconnect");  //on live streams, reconnect if http connection drops
            media.AddOption(":rtsp-tcp");  //use TCP if UDP packets can't come through
            mp.Play(media);

        }
        /// <summary>
        /// Records the rtsp item as passed with rtspid as its OrderSort, then moves on to the next
        /// manual item.
        /// </summary>
        private void btnrtspOK_Click(object sender, EventArgs e)
        {
            if (this.panelvideo.Visible)
            {
                this.btnclose.PerformClick();
            }
            string productId = this.lblProductId.Text;
            string barCode = productId;
            SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text),
                productId, this.rtspCmdName, rtsp, "1", "", this.rtspid, Convert.ToInt32(TestMethod.ManualWork), barCode);
            SetTestResult(TestMethod.ManualWork);
            ManualTestNext();
        }
        /// <summary>
        /// Records the rtsp item as failed and recounts the unit. Unlike the pass button, it does
        /// not advance to the next item.
        /// </summary>
        private void btnrtspNo_Click(object sender, EventArgs e)
        {
            if (this.panelvideo.Visible)
            {
                this.btnclose.PerformClick();
            }
            string productId = this.lblProductId.Text;
            string barCode = productId;
            SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text),
                productId, this.rtspCmdName, rtsp, "0", "", this.rtspid, Convert.ToInt32(TestMethod.ManualWork), barCode);
            SetTestResult(TestMethod.ManualWork);

            LocalDevice device = new LocalDevice
            {
                DeviceID = productId,
                DeviceIP = "",
                DeviceBarNo = barCode
            };
            SumTestOK(device);

            // 关掉视频
            btnclose.PerformClick();

        }

        //手动测试执行逻辑（用户交互）
        private async void dtManual_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ipGridView.CurrentRow != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString() != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString().Length > 2 && ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString() == ConnectWifiSSID)
            {
                if (this.dtManual.Columns[e.ColumnIndex].Name == "btncInput" && e.RowIndex >= 0)
                {
                    // Marks testing as active and locks all three grids until the item is
                    // recorded.
                    this.dotesting = true;
                    this.dtGridView.Enabled = false;
                    this.ipGridView.Enabled = false;
                    this.dtManual.Enabled = false;
                    if (ipGridView.CurrentRow.Cells["DeviceID"].Value!=null)
                    {
                        this.selectDeviceID = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                        this.lblProductId.Text = selectDeviceID;
                    }
                    DataGridViewCellCollection cells = dtManual.CurrentRow.Cells;
                    // Remembered so ManualTestNext continues after this row.
                    this.CurrentTestOrderSort = Convert.ToInt32(dtManual.CurrentRow.Cells["序号"].Value.ToString());
                    int orderId = Convert.ToInt32(this.lblOrderId.Text);
                    int devicemodeId = Convert.ToInt32(this.lblDeviceMode.Text);
                    string testMode = dtManual.CurrentRow.Cells["TestMode"].Value.ToString();
                    string sendCmd = dtManual.CurrentRow.Cells["SendCmd1"].Value.ToString();
                    string cmdName = dtManual.CurrentRow.Cells["CmdName"].Value.ToString();

                    string listenKey = dtManual.CurrentRow.Cells["ListenKey"].Value.ToString();
                    string listenValue = dtManual.CurrentRow.Cells["ListenValue"].Value.ToString();
                    string ImgSrc = dtManual.CurrentRow.Cells["ImgSrc"].Value.ToString();
                    var param1 = dtManual.CurrentRow.Cells["Param1"].Value.ToString();
                    var param2 = dtManual.CurrentRow.Cells["Param2"].Value.ToString();
                    int Id = Convert.ToInt32(dtManual.CurrentRow.Cells["cId"].Value.ToString());
                    int AttrType = Convert.ToInt32(dtManual.CurrentRow.Cells["manualcmdAttr"].Value.ToString());
                    // Row index into the filtered list, so the manual grid must list commands in
                    // Cmdlist order.
                    SolutionCmdModel manualCmd = this.Cmdlist.Where(t => t.TestMethod == (int)TestMethod.ManualWork).ToList()[e.RowIndex];
                    string barc = "";
                    // 测试项目若有RTSP就先关视频

                    if (this.panelvideo.Visible == false && rtsp != ""&& manualCmd.CmdAttr != (int)TestCmdAttr.VerityISDClass && manualCmd.CmdAttr != (int)TestCmdAttr.VerityISDFormat
                        && manualCmd.CmdAttr != (int)TestCmdAttr.ChargingVideo)
                    {
                        // The preview opens for every manual item except the SD class, SD format
                        // and charging video ones, when an rtsp command exists and the preview is
                        // not already showing.
                        showRTSPvideo();
                    }
                    string productBarCode = this.lblProductId.Text; ;
                    string deviceProductId = productBarCode;
                    string manualResult = "";
                    // TestMode must be at least four characters for the Substring checks further
                    // down, unless it is voltage or chargingcurrent.
                    if (testMode.ToLower() == "voltage")
                    {
                        ProudctionAutoTestVoltage diany = ProudctionAutoTestVoltage.CreateInstrance(_serviceProvider, manualCmd);
                        diany.StartPosition = FormStartPosition.CenterScreen;
                        diany.ShowDialog();
                        if (diany.DialogResult == DialogResult.OK)
                        {
                            manualResult = "1";
                        }
                        else if (diany.DialogResult == DialogResult.No)
                        {
                            manualResult = "0";
                        }
                        if (!string.IsNullOrEmpty(manualResult))
                        {
                            // The measured values are saved as the item's data (CmdValue), only
                            // when a result was given.
                            barc = "电压:" + diany.diany.ToString() + ";电流:" + diany.dianl.ToString();
                        }
                    }
                    else if (testMode.ToLower() == "chargingcurrent")
                    {
                        ProudctionAutoTestDianliu check = ProudctionAutoTestDianliu.CreateInstrance(_serviceProvider, manualCmd);
                        check.StartPosition = FormStartPosition.CenterScreen;
                        check.ShowDialog();
                        if (check.DialogResult == DialogResult.OK)
                        {
                            manualResult = "1";
                        }
                        else if (check.DialogResult == DialogResult.No)
                        {
                            manualResult = "0";
                        }
                        if (!string.IsNullOrEmpty(manualResult))
                        {
                            barc = "充电电流:" + check.dianl.ToString();
                        }
                    }
                    // 项目测试步骤 rtspwifi / localwifi / http / supper /rtsp
                    else if (testMode.Substring(0, 4).ToLower() == "rtsp")
                    {
                        // The rtsp item gets no result here; the video pass and fail buttons
                        // record it. The grids are unlocked so the operator can use them.
                        this.dtGridView.Enabled = true;
                        this.ipGridView.Enabled = true;
                        this.dtManual.Enabled = true;

                    }
                    else if (testMode.Substring(0, 4).ToLower() == "http")
                    {
                        // The firmware item may run only when every automatic row and every other
                        // manual row already shows pass.
                        if (manualCmd.CmdAttr == (int)TestCmdAttr.RTSPFrimwareVersion)
                        {
                            int autoOK = 1;
                            foreach (DataGridViewRow row in this.dtGridView.Rows)
                            {
                                if (row.Cells["testOK"].FormattedValue.ToString() != "通过")
                                {
                                    autoOK = 0;
                                }
                            }
                            int manualOK = 1;
                            foreach (DataGridViewRow row in this.dtManual.Rows)
                            {
                                if (row.Index != e.RowIndex && row.Cells["testResult"].FormattedValue.ToString() != "通过")
                                {
                                    manualOK = 0;
                                }
                            }
                            if (autoOK == 1 && manualOK == 1)
                            {
                                string httpip = "";
                                ProductManualTest check = new ProductManualTest(this.ifetchType.ToString(), httpip, manualCmd);
                                check.StartPosition = FormStartPosition.CenterScreen;
                                check.ShowDialog();
                                if (check.DialogResult == DialogResult.OK)
                                {
                                    manualResult = "1";
                                    if (this.IsHandleCreated)
                                    {
                                        // Queued preview close; it runs once the UI thread next
                                        // pumps messages.
                                        this.BeginInvoke(new MethodInvoker(() => {
                                            if (this.panelvideo.Visible)
                                            {
                                                this.btnclose.PerformClick();
                                            }
                                        }));
                                    }
                                    LocalDevice autoDevice = new LocalDevice
                                    {
                                        DeviceID = productBarCode,
                                        DeviceIP = "",
                                        DeviceBarNo = deviceProductId,
                                        ManualTested = 1
                                    };
                                    // Reruns the automatic tests with the manual flag preset to 1.
                                    // AutotestDevice also queues StartManualTest, which restarts
                                    // from the first manual row.
                                    await AutotestDevice(autoDevice, true);
                                    AutoClosingMessageBox.Show("正在重新刷新自动测试数据，请检查!", "提示", 3000);
                                }
                                else if (check.DialogResult == DialogResult.No)
                                {
                                    manualResult = "0";
                                }
                            }
                            else
                            {
                                this.dtGridView.Enabled = true;
                                this.ipGridView.Enabled = true;
                                this.dtManual.Enabled = true;
                                MessageBox.Show("测试项还未全部通过，不能进行:\"" + cmdName + "\"");
                                return;
                            }
                        }
                        else if (manualCmd.CmdAttr == (int)CmdAttr.TakePhotoAndCheckCamera)
                        {
                            string testip = "";
                            ProductTakePhotoAndCheckCamera takephoCam = new ProductTakePhotoAndCheckCamera(this.ifetchType.ToString(), testip, manualCmd);
                            takephoCam.StartPosition = FormStartPosition.CenterScreen;
                            takephoCam.ShowDialog();
                            if (takephoCam.DialogResult == DialogResult.OK)
                            {
                                manualResult = "1";
                            }
                            else if (takephoCam.DialogResult == DialogResult.No)
                            {
                                manualResult = "0";
                            }

                        }
                        else if (manualCmd.CmdAttr == (int)TestCmdAttr.TestVideo)
                        {
                            string SDip = "";
                            ProductionTakeVideoSDCard testsdcardgrade = ProductionTakeVideoSDCard.CreateInstrance(2, SDip,manualCmd);
                            testsdcardgrade.StartPosition = FormStartPosition.CenterScreen;
                            testsdcardgrade.ShowDialog();
                            if (testsdcardgrade.DialogResult == DialogResult.OK)
                            {
                                manualResult = "1";
                                // The preview reopens after the SD video dialog whatever the
                                // outcome.
                                this.showRTSPvideo();
                            }
                            else if (testsdcardgrade.DialogResult == DialogResult.No)
                            {
                                manualResult = "0";
                                this.showRTSPvideo();
                            }
                            else
                            {
                                this.showRTSPvideo();
                            }
                            
                        }
                        else if (manualCmd.CmdAttr == (int)TestCmdAttr.VerityISDClass)
                        {
                            if (this.IsHandleCreated)
                            {
                                // BeginInvoke queues the preview stop, and ShowDialog's modal loop
                                // pumps messages. The player is therefore stopped, after a
                                // one-second blocking sleep, while the SD dialog is open.
                                this.BeginInvoke(new MethodInvoker(() => {
                                    if (this.panelvideo.Visible)
                                    {

                                        if (mp != null && mp.IsPlaying)
                                        {
                                            mp.Stop();
                                            System.Threading.Thread.Sleep(1000);
                                            mp.Dispose();
                                            mp = null;
                                            libVLC.Dispose();
                                            libVLC = null;
                                        }
                                        this.panelvideo.Visible = false;
                                    }
                                }));
                            }
                            // Argument 1 selects the class check; the format branch below passes
                            // 2.
                            ProductionSDCard check = ProductionSDCard.CreateInstrance(1);
                            check.StartPosition = FormStartPosition.CenterScreen;
                            check.ShowDialog();
                            if (check.DialogResult == DialogResult.OK)
                            {
                                manualResult = "1";
                            }
                            else if (check.DialogResult == DialogResult.No)
                            {
                                manualResult = "0";
                            }
                        }
                        else if (manualCmd.CmdAttr == (int)TestCmdAttr.VerityISDFormat)
                        {
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(() => {
                                    if (this.panelvideo.Visible)
                                    {

                                        if (mp != null && mp.IsPlaying)
                                        {
                                            mp.Stop();
                                            System.Threading.Thread.Sleep(1000);
                                            mp.Dispose();
                                            mp = null;
                                            libVLC.Dispose();
                                            libVLC = null;
                                        }
                                        this.panelvideo.Visible = false;
                                    }
                                }));
                            }
                            ProductionSDCard check = ProductionSDCard.CreateInstrance(2);
                            check.StartPosition = FormStartPosition.CenterScreen;
                            check.ShowDialog();
                            if (check.DialogResult == DialogResult.OK)
                            {
                                manualResult = "1";
                            }
                            else if (check.DialogResult == DialogResult.No)
                            {
                                manualResult = "0";
                            }
                        }
                        else
                        {
                            string localip = "";
                            ProductManualTest check = new ProductManualTest(this.ifetchType.ToString(), localip, manualCmd);
                            check.StartPosition = FormStartPosition.CenterScreen;
                            check.ShowDialog();
                            if (check.DialogResult == DialogResult.OK)
                            {
                                manualResult = "1";
                            }
                            else if (check.DialogResult == DialogResult.No)
                            {
                                manualResult = "0";
                            }
                        }
                    }

                    // Only a given result is stored; closing a dialog any other way leaves the
                    // item blank.
                    if (!string.IsNullOrEmpty(manualResult))
                    {
                        SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text),
                                  productBarCode, cmdName, sendCmd, manualResult, barc, Id, Convert.ToInt32(TestMethod.ManualWork), deviceProductId);
                        await SetTestResult(TestMethod.ManualWork);
                    }
                    LocalDevice device = new LocalDevice
                    {
                        DeviceID = productBarCode,
                        DeviceIP = "",
                        DeviceBarNo = deviceProductId
                    };
                    // Recounts the unit from the grids; the result list was reloaded just above
                    // when a result was stored.
                    SumTestOK(device);

                    this.dtGridView.Enabled = true;
                    this.ipGridView.Enabled = true;
                    this.dtManual.Enabled = true;

                    //最后一项重测完成，必须再跳和是否完成所有测试
                    if (manualResult != "")
                    {
                        ManualTestNext();
                    }

                }
            }
        }


        // 手动测试结果内容改变颜色
        private void dtManual_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (dtManual.Columns[e.ColumnIndex].Name == "testResult" && e.RowIndex >= 0)
            {
                string testResult = ""; var oldvalue = e.Value;

                if (listManulResultModel.Count != 0 && oldvalue != null)
                {

                    // Row index into the filtered manual commands; the result is matched by
                    // CmdName.
                    var cmd = Cmdlist.Where(t => t.TestMethod == (int)TestMethod.ManualWork).ToList()[e.RowIndex];
                    var updatecmd = listManulResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = updatecmd == null ? "" : updatecmd.Value;
                    if (updatecmd != null && e.Value != null)
                    {
                        if (Convert.ToInt32(e.Value) == 0)
                        {
                            testResult = "不通过";
                        }
                        else if (Convert.ToInt32(e.Value) == 1)
                        {
                            testResult = "通过";
                        }
                        else if (Convert.ToInt32(e.Value) == -1)
                        {
                            testResult = "正在测试";
                        }
                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                        e.Value = testResult;
                    }
                }
                else
                {
                    e.Value = testResult;
                }

            }
        }

        /// <summary>
        /// Clears the static instance so CreateInstrance builds a new form next time.
        /// </summary>
        private void ProductTestBySignWif_FormClosed(object sender, FormClosedEventArgs e)
        {

            frm.Dispose();
            frm = null;
        }

        private void tlpBottom_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Makes the clicked row's SSID the selected product and loads both result lists for it.
        /// btnSearch_Click also calls it directly.
        /// </summary>
        private async void ipGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && ipGridView.CurrentRow.Cells["DeviceID"].Value != null)
            {
                DataGridViewCellCollection cells = ipGridView.CurrentRow.Cells;
                this.selectDeviceID = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                this.lblProductId.Text = selectDeviceID;
                //改界面返回的数据
                SetTestResult(TestMethod.Automatic);
                SetTestResult(TestMethod.ManualWork);
            }
        }

        private void btnclose_Click(object sender, EventArgs e)
        {
            // The player is stopped and released off the UI thread so closing the preview does not
            // freeze the form; it is taken off the form first, so the next preview makes a new one.
            var player = mp;
            var vlc = libVLC;
            mp = null;
            libVLC = null;
            videoView1.MediaPlayer = null;
            Task.Run(async () =>
            {
                if (player != null)
                {
                    if (player.IsPlaying)
                    {
                        player.Stop();
                    }
                    player.Dispose();
                    vlc.Dispose();
                }
            });
            // The panel is only hidden; Resize and button2 decide its size and position.
            this.panelvideo.Visible = false;

        }

        /// <summary>
        /// Lays the preview over the device grid, below its 50-pixel header, leaving 40 pixels for
        /// the button bar. For example, a 690×525 grid gives a 690×475 panel and a 690×435 video.
        /// The fullscreen toggle text is reset to match.
        /// </summary>
        private void ProductTestBySignWif_Resize(object sender, EventArgs e)
        {
            
            this.panelvideo.Width = ipGridView.Width;
            this.panelvideo.Height = ipGridView.Height - ipGridView.ColumnHeadersHeight;
            this.panelvideo.Location = new Point(tableLayoutPanel3.Location.X + 5, tableLayoutPanel3.Location.Y + ipGridView.ColumnHeadersHeight + 1);
            this.videoView1.Width = panelvideo.Width;
            this.videoView1.Height = panelvideo.Height - 40;
            this.videoView1.Update();
            this.button2.Text = "全屏幕";
        }

        /// <summary>
        /// Double-clicking the video toggles fullscreen the same way as the button.
        /// </summary>
        private void videoView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.button2.PerformClick();
        }

        /// <summary>
        /// The caption holds the state. Fullscreen fills the form from its top-left corner, minus
        /// 80 pixels of height; otherwise the grid-overlay layout from Resize is restored.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (this.button2.Text == "全屏幕")
            {
                this.panelvideo.Width = this.Width ;
                this.panelvideo.Height = this.Height - 80;
                this.videoView1.Width = panelvideo.Width;
                this.videoView1.Height = panelvideo.Height - 40;
                this.panelvideo.Location = new Point(0, 0);
                this.videoView1.Update();
                this.button2.Text = "退出屏幕";
            }
            else
            {
                this.panelvideo.Width = ipGridView.Width;
                this.panelvideo.Height = ipGridView.Height - ipGridView.ColumnHeadersHeight;
                this.panelvideo.Location = new Point(tableLayoutPanel3.Location.X + 5, tableLayoutPanel3.Location.Y + ipGridView.ColumnHeadersHeight + 1);
                this.videoView1.Width = panelvideo.Width;
                this.videoView1.Height = panelvideo.Height - 40;
                this.videoView1.Update();
                this.button2.Text = "全屏幕";
            }
        }
        /// <summary>
        /// Runs on a pool thread from the timer made in Shown and queues the VLC setup onto the UI
        /// thread. The timer is then disposed, so the setup is attempted only once. If the handle
        /// is not ready, setup is skipped and showRTSPvideo builds the player later.
        /// </summary>
        void initVLC(object o)
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() => {
                    if (!this.DesignMode)
                    {
                        LibVLCSharp.Shared.Core.Initialize();
                    }
                    if (this.libVLC == null)
                    {
                        this.libVLC = new LibVLC();
                        this.mp = new MediaPlayer(libVLC);
                        this.mp.Volume = 0;
                        videoView1.MediaPlayer = this.mp;
                    }
                }));
            }
            //不需要在定时的初始化了
            (o as System.Threading.Timer).Dispose();
            o = null;

        }

        /// <summary>
        /// The first callback comes after one second; the 300000 ms period never fires, because
        /// initVLC disposes the timer.
        /// </summary>
        private void ProductTestBySignWif_Shown(object sender, EventArgs e)
        {
            System.Threading.Timer ttt = new System.Threading.Timer(initVLC);
            ttt.Change(1000, 300000);
        }

        /// <summary>
        /// Counts sightings of networks whose names match the prefix, strongest first, ignoring any
        /// below wifidb. From the fifth sighting on, each pass sends the network's current reading
        /// to updatedeviceList.
        /// </summary>
        private async void PopulateTree()
        {

            foreach (var dev in WifiDevice.List())
            {
                foreach (var net in dev.Networks(wifipre).OrderByDescending(o => o.Signal).ToArray())
                {
                    if(net.Signal >= wifidb)
                    {
                        if (DevWifiList.ContainsKey(net.SSID))
                        {
                            DevWifi devWifi = DevWifiList.GetValueOrDefault(net.SSID);
                            devWifi.testcout++;
                            devWifi.Signal += net.Signal;
                            // At the fifth sighting the running sum is divided by the count. For
                            // example, -40, -42, -44, -46 and -48 give -220 / 5 = -44. The row
                            // itself receives net.Signal, the current reading.
                            if (devWifi.testcout >= 5)
                            {
                                devWifi.Signal = devWifi.Signal / devWifi.testcout;
                                if (this.IsHandleCreated)
                                {//执行委托
                                    MyDelegate myDelegate = new MyDelegate(updatedeviceList);
                                    // Posted through the static form instance, so the grid update
                                    // runs on the UI thread after this scan.
                                    frm.BeginInvoke(myDelegate, new object[] { net.SSID, net.Signal.ToString() });
                                }
                            }
                            if (devWifi.isConnected)
                            {
                             
                            }
                        }
                        else
                        {
                            DevWifi devWifi = new DevWifi();
                            devWifi.Signal = net.Signal;
                            devWifi.SSID = net.SSID;
                            devWifi.testcout = 1;
                            DevWifiList.Add(net.SSID, devWifi);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Every tick rescans and then records the first access point SimpleWifi reports as
        /// connected. If none is connected, ConnectWifiSSID keeps its value until the disconnect
        /// event clears it. Errors are only logged.
        /// </summary>
        private void WifiTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                WifiScan.WifiApi.Snapshoot(wifipre);
                PopulateTree();
                for (int i = 0; i < wifi.GetAccessPoints().Count;i++ )  
                {
                    var accessPoint = wifi.GetAccessPoints()[i];
                    if (accessPoint.IsConnected)
                    {
                        this.ConnectWifiSSID = accessPoint.Name;
                        break;
                    }
                }
               

            }catch(Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }
        }
        /// <summary>
        /// Only a Disconnected status clears the joined name; other statuses leave it.
        /// </summary>
        private void Wifi_ConnectionStatusChanged(object sender, WifiStatusEventArgs e)
        {
            if(e.NewStatus == WifiStatus.Disconnected)
            {
                this.ConnectWifiSSID = "";
            }
        }
        /// <summary>
        /// Joins the first access point named ssid. An already connected one is recorded and counts
        /// as success; otherwise the result of Connect with the password is returned. Without a
        /// match it returns false.
        /// </summary>
        private bool ConnectToWiFi(string ssid, string password, string connectionName)
        {

            bool haveConnect = false;
            for (int i = 0; i < wifi.GetAccessPoints().Count; i++)
            {
                var accessPoint = wifi.GetAccessPoints()[i];
                if(accessPoint.Name == ssid)
                {
                    if (accessPoint.IsConnected)
                    {
                        this.ConnectWifiSSID = accessPoint.Name;
                        haveConnect = true;
                        break;
                    }
                    else
                    {
                        AuthRequest authRequest = new AuthRequest(accessPoint);
                        authRequest.Password = password;
                        haveConnect = accessPoint.Connect(authRequest, false);
                    }
                    break;
                }
            }
         
            return haveConnect;

        }

        /// <summary>
        /// Disconnects only when SimpleWifi reports a connection.
        /// </summary>
        private void DisconnectWifi()
        {
            if (wifi.ConnectionStatus == WifiStatus.Connected)
            {
                wifi.Disconnect();
            }
        }

        /// <summary>
        /// The connect cell joins the row's network with the shared password. On success it reads
        /// the stored flags for that SSID and, unless the automatic tests already passed, waits one
        /// second and runs them. The grids are unlocked afterwards whether or not the join
        /// succeeded.
        /// </summary>
        private async void ipGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
    
            if(ipGridView.CurrentRow != null&& ipGridView.CurrentRow.Cells["DeviceID"].Value != null && ipGridView.CurrentRow.Cells["deviceIP"].Value != null)
            {
                if (ipGridView.Columns[e.ColumnIndex].Name == "deviceConect" && e.RowIndex >= 0)
                {
                    this.dtGridView.Enabled = false;
                    this.ipGridView.Enabled = false;
                    this.dtManual.Enabled = false;
                    DataGridViewCellCollection cells = dtGridView.CurrentRow.Cells;
                    
                    if (ConnectToWiFi(ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString(), wifipaswd, ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString()))
                    {
                        ConnectWifiSSID = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                        var productId = this.lblOrderId.Text;
                        int oId = Convert.ToInt32(productId);
                        LocalDevice device = new LocalDevice
                        {
                            DeviceID = ConnectWifiSSID,
                            DeviceIP = "",
                            DeviceBarNo =  ConnectWifiSSID,
                            AutoTested = -1,
                            ManualTested = -1
                        };
                        // A stored row restores both flags; without one, both stay at -1.
                        var result = await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == ConnectWifiSSID && t.OrderId == oId && t.ProcessId == Convert.ToInt32(ProcessId));
                        if (result == null)
                        {
                            device.ManualTested = -1;
                            device.AutoTested = -1;
                        }
                        else
                        {
                            device.ManualTested = result.ManualTested;
                            device.AutoTested = result.AutoTested;
                        }
                        if (device.AutoTested != 1)
                        {
                            await Task.Delay(1000);
                            await AutotestDevice(device, true);
                        }
                    }
                    this.dtGridView.Enabled = true;
                    this.ipGridView.Enabled = true;
                    this.dtManual.Enabled = true;

                }
                   
            }
        }

  

        /// <summary>
        /// Leaves the device network and rejoins the upload network from the wwwwifi section, when
        /// its ssid is set.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            DisconnectWifi();
            if (_configuration.GetSection("wwwwifi")["ssid"].ToString().Length > 0)
            {
                ConnectToWiFi(_configuration.GetSection("wwwwifi")["ssid"].ToString(), _configuration.GetSection("wwwwifi")["pwsd"].ToString(), _configuration.GetSection("wwwwifi")["ssid"].ToString());
            }
        }

    }
}
