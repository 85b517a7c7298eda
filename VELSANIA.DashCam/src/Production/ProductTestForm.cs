/*
 * A production-test window that loads an order's test commands, lists the devices under test and
 * runs commands against a selected device, recording each result locally. BindData resolves the
 * user's token and the command list, then splits it into an automatic grid (TestMethod 1) and a
 * manual grid (TestMethod 2) and captures the preview and key-listen settings. BindOrder loads the
 * order, device mode and solution and copies connection, fetch and scan settings into GlobalVars.
 * BindLocal and BindAfterUploadLocal rebuild the device grid from stored local results, and the
 * latter chains into StartManualTest. The token is assigned only in BindData, so BindOrder and
 * checkCanAutoAdd depend on it having run first.
 */
using LibVLCSharp.Shared;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Services are resolved once in the constructor; the provider itself is kept so each
        /// remote call can fetch an IHttpClientFactory.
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
        private readonly ProductRequestModel requestModel;
        /// <summary>
        /// Access token of the current user, set in BindData and passed to every remote service
        /// call in this class.
        /// </summary>
        private string token;
        private string localIP;
        private string orderNO;
        /// <summary>
        /// Every command for the order and process step, loaded by BindData and split by TestMethod
        /// between dtGridView and dtManual.
        /// </summary>
        List<SolutionCmdModel> Cmdlist;
        /// <summary>
        /// Backing list for ipGridView; BindLocal and BindAfterUploadLocal replace it with a new
        /// list sorted by DeviceID.
        /// </summary>
        private IList<LocalDevice> listdevice = new BindingList<LocalDevice>();
        /// <summary>
        /// Set by BindOrder from the solution's scan type: true for socket scanning, which also
        /// hides btnAdd.
        /// </summary>
        bool IsSocketScam = true;
        System.Threading.Timer timer;
        int pingcount = 0;
        bool stopScam = false;
        int ScamIPStart = 1;
        int CurrentTestOrderSort = 0;
        private string QueryDeviceIDCMD = "";
        private string QueryDeviceIDKey = "uuid";
        /// <summary>
        /// IPs that have an automatic command in flight; the list itself is the lock object, and an
        /// IP is added before a command is sent and removed after it returns.
        /// </summary>
        private IList<string> CurrentTestIPList = new BindingList<string>();
        private List<TestResultDetailModel> listDetail = new List<TestResultDetailModel>();
        private List<ResultModel> listResultModel = new List<ResultModel>();
        private List<ResultModel> listManulResultModel = new List<ResultModel>();
        /// <summary>
        /// Holds the SendCmd of the clicked automatic row while it runs and is cleared to empty
        /// once the result is in.
        /// </summary>
        private string testAgainCmd = "";
        private string ipAd = "";
        private string selectDeviceID = "";
        LibVLC libVLC;
        MediaPlayer mp;
        private string ScamIP = "";
        private int ScamNum = 10;
        /// <summary>
        /// Preview command details filled by BindData; when several commands have the preview
        /// attribute, the last one in Cmdlist wins.
        /// </summary>
        private string rtsp = "";
        private int rtspid = 0;
        private string rtspmodel = "";
        private string rtspCmdName = "";
        /// <summary>
        /// ListenValue of key-listen commands whose ImgSrc is "ok" or "no" respectively; other
        /// ImgSrc values are ignored.
        /// </summary>
        private string okkeystr = "";
        private string nokeystr = "";
        /// <summary>
        /// Set by checkCanAutoAdd: true only when the process detail's Param1 is exactly "1".
        /// </summary>
        private bool canAutoAddDevice = false;
        /// <summary>
        /// Starts as ByText and is overwritten by the solution's FetchType in BindOrder.
        /// </summary>
        private int ifetchType = (int)FetchType.ByText;
        /// <summary>
        /// BindOrder sets this to true for one WriteSNType value and does not clear it for other
        /// solutions.
        /// </summary>
        bool is70Mail = false;
        /// <summary>
        /// While true, BindAfterUploadLocal reloads the grid but does not start the manual test
        /// sequence.
        /// </summary>
        bool dotesting = false;
        int dogetDeviceID = 0;

        private string ProcessId = "";

        bool vlcInited = false;
        private string ChannelJson_for70Mai = "devchannel";
        private string Channel_for70Mai = "";
        _lanmeTor dbfor70Mai;
        private ScanORCodeAndWriteSN scanform;
        private FrmTestCtrl frmTestCtrl = new FrmTestCtrl();

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Stores the order id as text in lblOrderId; later methods parse that label back with
        /// Convert.ToInt32, so it must hold a number.
        /// </summary>
        public ProductTestForm(ServiceProvider serviceProvider, string orderId, string processId)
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
            requestModel = new ProductRequestModel();
            lblOrderId.Text = orderId;
            ProcessId = processId;
            ipAd = ipArea();
            txtIP.Text = "本机IP：" + GlobalVars.localIP;
            label1.Text = "";
        }
        /// <summary>
        /// Keeps a single window: a new form is built only when the stored frm is null or disposed,
        /// otherwise the existing one is returned with its original order and process ids, ignoring
        /// the new arguments. A new form is sized to the primary screen minus 100 in width and 200
        /// in height, so 1920x1080 gives 1820x880.
        /// </summary>
        public static ProductTestForm CreateInstrance(ServiceProvider serviceProvider, string orderId, string processId)
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductTestForm(serviceProvider, orderId, processId);
                int width = Screen.PrimaryScreen.Bounds.Width;
                int height = Screen.PrimaryScreen.Bounds.Height;

                frm.Width = width - 100;
                frm.Height = height - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            return frm;

        }
        private async void ProudctionMesForm_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Reads the process detail for ProcessId and turns its Param1 into canAutoAddDevice; a
        /// null or any other Param1 value leaves the flag false.
        /// </summary>
        private async void checkCanAutoAdd()
        {
            IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            int processId = Convert.ToInt32(ProcessId);
            var result = await _productProcessService.GetProductProcessDetailAsync(httpClientFactory, token, processId);
            if (result.Param1 == "1")
            {
                canAutoAddDevice = true;
            }
            else
            {
                canAutoAddDevice = false;
            }
        }

        #region 查询
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // The search text is used as a regular expression, so characters such as '.' or '*'
            // match as pattern syntax rather than literally; an empty pattern matches the first
            // non-null cell.
            Regex r = new Regex(txtName.Text);
            int rowsN = ipGridView.Rows.Count;
            int colsN = ipGridView.Columns.Count;
            // Cells are scanned row by row, left to right; only the first match is selected, and
            // it is then handed to ipGridView_CellMouseClick as a synthetic click with no mouse
            // button.
            for (int i = 0; i < rowsN; i++)
            {
                for (int j = 0; j < colsN; j++)
                {
                    if (ipGridView.Rows[i].Cells[j].Value != null && r.Match(ipGridView.Rows[i].Cells[j].Value.ToString()).Success)
                    {
                        ipGridView.CurrentCell = ipGridView[j, i];
                        MouseEventArgs mea = new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0);
                        ipGridView_CellMouseClick(ipGridView, new DataGridViewCellMouseEventArgs(ipGridView.CurrentCell.ColumnIndex, ipGridView.CurrentCell.RowIndex, 0, 0, mea));
                        return;
                    }
                }
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            txtName.Text = "";
        }
        #endregion
        /// <summary>
        /// Does nothing when no user info is returned, leaving token and Cmdlist unset.
        /// </summary>
        private async void BindData()
        {
            VELSANIA.DashCam.Core.Entities.UserInfo user = await _userInfoService.GetUserInfo();
            if (user != null)
            {
                token = user.AccessToken;
                IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                string orderId = lblOrderId.Text;
                // Public.IsDecrypt is passed through so the service returns commands in the form
                // it selects; both ids come from text and must parse as integers.
                Cmdlist = await _solutionService.GetSolutionCmdByAndProcessStepAsync(httpClientFactory, token, Convert.ToInt32(orderId), Convert.ToInt32(ProcessId), Public.IsDecrypt);

                #region
                dtGridView.AutoGenerateColumns = false;
                dtGridView.DataSource = Cmdlist.Where(t => t.TestMethod == 1).ToList();

                dtManual.AutoGenerateColumns = false;

                dtManual.DataSource = Cmdlist.Where(t => t.TestMethod == 2).ToList();
                #endregion
                // One pass over all commands picks up the preview command and the ok/no key-listen
                // values; commands with any other attribute are skipped here.
                for (int i = 0; i < Cmdlist.Count; i++)
                {
                    var item = Cmdlist[i];
                    if (item.CmdAttr == (int)CmdAttr.RtspOrHttpPreview)
                    {
                        rtsp = item.SendCmd;
                        rtspCmdName = item.CmdName;
                        rtspid = item.Id;
                        rtspmodel = item.TestMode;
                    }
                    else if (item.CmdAttr == (int)CmdAttr.SocketlistenKeyDown)
                    {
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
        /// <summary>
        /// Skipped when no order id is shown or it is "0"; the token must already be set by
        /// BindData.
        /// </summary>
        private async void BindOrder()
        {
            if (!string.IsNullOrEmpty(lblOrderId.Text) && lblOrderId.Text != "0")
            {
                IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                int orderId = Convert.ToInt32(lblOrderId.Text);
                OrderModel order = await _orderService.GetOrderDetailAsync(httpClientFactory, token, orderId);
                if (order != null)
                {
                    orderNO = order.OrderNo;
                    lblOrderNo.Text = order.OrderNo;
                    lblOder.Text = $"{order.OrderNo}订单";
                    lblDeviceMode.Text = $"{order.DeviceModeId}";
                    DeviceModel device = await _solutionService.GetDeviceModeDetailAsync(httpClientFactory, token, order.DeviceModeId);
                    // A missing device mode or solution ends the method silently, leaving
                    // GlobalVars, the scan flags and btnAdd as they were.
                    if (device == null)
                    {
                        return;
                    }
                    SolutionModel solution = await _solutionService.GetSolutionDetailAsync(httpClientFactory, token, device.SolutionId);
                    if (solution == null)
                    {
                        return;
                    }
                    // These GlobalVars values are shared with other forms and classes, so loading
                    // an order here changes their behaviour too.
                    GlobalVars.conncettype = solution.ConnectType;
                    GlobalVars.FetchType = solution.FetchType;
                    GlobalVars.scamtype = solution.ScamType;
                    ifetchType = solution.FetchType;
                    if (solution.WriteSNType == Convert.ToInt32(WriteSNType.with70Mai))
                    {
                        is70Mail = true;
                    }
                    // PC-side scanning starts from an empty device IP list.
                    if (GlobalVars.scamtype == Convert.ToInt32(ScamType.ByPCScam))
                    {
                        GlobalVars.deviceIPlist.Clear();
                    }
                    if (GlobalVars.scamtype == Convert.ToInt32(ScamType.BySocket))
                    {
                        IsSocketScam = true;
                        btnAdd.Visible = false;
                    }
                    else
                    {
                        IsSocketScam = false;
                        btnAdd.Visible = true;
                    }
                    // Runs only after a solution was found, so the device-id query is prepared
                    // with the solution's settings in place.
                    getDeviceIDCMD();
                }
            }
        }
        /// <summary>
        /// Loads stored results for this order and process that have a DeviceId and blanks each
        /// DeviceIp, so the grid shows devices without their stored IPs.
        /// </summary>
        private async void BindLocal()
        {
            int oId = Convert.ToInt32(lblOrderId.Text);
            IList<LocalDeviceResult> list = await _localTestResultService.GetLocalDeviceResultListAsync(t => t.DeviceId != null && t.OrderId == oId && t.ProcessId == Convert.ToInt32(ProcessId));
            for (int i = 0; i < list.Count; i++)
            {
                list[i].DeviceIp = "";
            }
            // With no stored results, listdevice and the grid are left as they were.
            if (list != null && list.Count > 0)
            {
                listdevice = list.Select(t => new LocalDevice(t)).OrderBy(t => t.DeviceID).ToList();
                // The grid is set through BeginInvoke because this continuation may not be on the
                // UI thread; before the handle exists only listdevice is updated.
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        ipGridView.DataSource = listdevice;
                    }));
                }
            }
        }
        /// <summary>
        /// Empties the grid and the selected device first, then reloads the stored results for this
        /// order and process.
        /// </summary>
        private async void BindAfterUploadLocal()
        {
            listdevice.Clear();
            BindGrid(listdevice);
            selectDeviceID = "";
            int oId = Convert.ToInt32(lblOrderId.Text);
            IList<LocalDeviceResult> list = await _localTestResultService.GetLocalDeviceResultListAsync(t => t.DeviceId != null && t.OrderId == oId && t.ProcessId == Convert.ToInt32(ProcessId));
            if (list != null && list.Count > 0)
            {
                listdevice = list.Select(t => new LocalDevice(t)).OrderBy(t => t.DeviceID).ToList();
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        BindGrid(listdevice);
                    }));
                }

                // The first device is taken from the query order, not from the DeviceID-sorted
                // listdevice, so it can differ from the grid's top row.
                selectDeviceID = list[0].DeviceId;
                // The grid position is updated before manual testing starts, and the manual test
                // is started only when no test is running.
                await indexLastIPGrid();
                if (!dotesting)
                {
                    StartManualTest();
                }
            }
        }
        #region 自动化检测


        /// <summary>
        /// Runs one automatic command against the device selected in ipGridView; it acts only when
        /// that row's DeviceIP text is longer than two characters and the btnInput column of a data
        /// row (not the header, RowIndex -1) was clicked.
        /// </summary>
        private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            if (ipGridView.CurrentRow != null)
            {
                if (ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString() != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString().Length > 2)
                {
                    if (dtGridView.Columns[e.ColumnIndex].Name == "btnInput")
                    {
                        if (e.RowIndex >= 0)
                        {
                            // All three grids are disabled so neither the device nor the command
                            // can change while the awaited calls run; both exit paths below
                            // re-enable them.
                            dtGridView.Enabled = false;
                            ipGridView.Enabled = false;
                            dtManual.Enabled = false;
                            DataGridViewCellCollection dr = dtGridView.CurrentRow.Cells;
                            int cmdId = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);

                            testAgainCmd = dtGridView.CurrentRow.Cells["SendCmd"].Value.ToString();
                            lblDeviceIP.Text = ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();
                            // The device record is built from the detail labels; Tested -1 marks
                            // it as not yet judged.
                            LocalDevice device = new LocalDevice { DeviceIP = lblDeviceIP.Text, DeviceID = lblProductId.Text, DeviceBarNo = lblDeviceNo.Text, Tested = -1 };

                            IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                            // Full command details are fetched by id, because the grid row holds
                            // only the columns it displays.
                            SolutionCmdModel cmd = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, cmdId, Public.IsDecrypt);
                            string host = "http://" + ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();
                            lock (CurrentTestIPList)
                            {
                                if (CurrentTestIPList.IndexOf(ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString()) == -1)
                                {
                                    CurrentTestIPList.Add(ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString());
                                }
                            }
                            string retrunResult = "";
                            try
                            {
                                // The command's attribute picks the runner: Average is awaited
                                // asynchronously, DeviceMode uses the firmware-version runner, and
                                // every other attribute uses the general runner.
                                if (cmd.CmdAttr == (int)CmdAttr.Average)
                                {
                                    retrunResult = await this.AutoTestAverageCMD(host, testAgainCmd, cmd.ReturnKey, cmd.ReturnValue);
                                }
                                else if ((cmd.CmdAttr == (int)CmdAttr.DeviceMode))
                                {
                                    retrunResult = AutoTestGetFWVersionCMD(host, testAgainCmd, cmd.Param3, cmd.ReturnKey, cmd.ReturnValue);
                                    // For DeviceMode commands whose ListenValue is not "1", a
                                    // "code;value" result is forced to pass: "0;abc" becomes
                                    // "1;abc".
                                    if (cmd.ListenValue != "1" && retrunResult.Contains(";"))
                                    {
                                        retrunResult = "1;" + retrunResult.Split(";")[1].Trim();
                                    }
                                }
                                else
                                {
                                    retrunResult = AutoTestCMD(host, testAgainCmd, cmd.Param3, cmd.ReturnKey, cmd.ReturnValue);
                                }
                            }
                            catch
                            {
                                // Any exception from a runner shows a message for 3000 ms,
                                // re-enables the grids and stores nothing.
                                AutoClosingMessageBox.Show("这个机器自动测试指令出错:" + testAgainCmd, "提示", 3000);
                                dtGridView.Enabled = true;
                                ipGridView.Enabled = true;
                                dtManual.Enabled = true;
                                return;
                            }
                            string returnValue = "";
                            // Results use "code;value": "1;42" gives result "1" and value "42",
                            // any further segments are dropped, and a result without ';' is kept
                            // whole with an empty value.
                            if (retrunResult.Contains(";"))
                            {
                                returnValue = retrunResult.Split(";")[1].Trim();
                                retrunResult = retrunResult.Split(";")[0].Trim();
                            }
                            lock (CurrentTestIPList)
                            {
                                if (CurrentTestIPList.IndexOf(ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString()) != -1)
                                {
                                    CurrentTestIPList.Remove(ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString());
                                }
                            }
                            testAgainCmd = "";
                            // The result is saved first, then SetTestResult and SumTestOK run in
                            // that order on the saved state; the row's "no" column supplies the
                            // step number.
                            await SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), device.DeviceID, cmd.CmdName, cmd.SendCmd, retrunResult, returnValue, Convert.ToInt32(dtGridView.CurrentRow.Cells["no"].Value), (int)TestMethod.Automatic, device.DeviceBarNo);

                            await SetTestResult(TestMethod.Automatic);
                            SumTestOK(device);
                            dtGridView.Enabled = true;
                            ipGridView.Enabled = true;
                            dtManual.Enabled = true;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Posts to the UI thread, selects the first manual command and runs
        /// dtManual_CellContentClick as a click on column 3 of that row; with no manual commands or
        /// no window handle nothing happens.
        /// </summary>
        private async void StartManualTest()
        {

            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (dtManual.RowCount > 0)
                    {
                        dtManual.Rows[0].Selected = true;
                        dtManual.CurrentCell = dtManual.SelectedRows[0].Cells[0];
                        dtManual_CellContentClick(dtManual, new DataGridViewCellEventArgs(3, dtManual.SelectedCells[0].RowIndex));

                    }
                }));
            }
        }
    }
}
