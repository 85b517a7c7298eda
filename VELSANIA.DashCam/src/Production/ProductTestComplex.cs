using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Comm;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using LibVLCSharp.Shared;
using System.Text.RegularExpressions;
using System.Xml;
using SQL_OperateLib;

namespace VELSANIA.DashCam.Production
{
    public class ProductTestComplex : Form, IMessageReceiver
    {
        #region private  

        /// <summary>
        /// Kept so that a fresh IHttpClientFactory can be resolved on demand. Most methods ask it
        /// for the factory at each call instead of holding one in a field.
        /// </summary>
        private readonly ServiceProvider _serviceProvider;
        private readonly IProductService _productService;
        private readonly IOrderService _orderService;
        private readonly ISolutionService _solutionService;
        private readonly IProductProcessService _productProcessService;
        private readonly IUserInfoService _userInfoService;        
        private readonly ITestResultService _testResultService;        
        private readonly ILocalTestResultService _localTestResultService;
        /// <summary>
        /// Read by init70MaiSQL for the external database address and by ipArea for the AppSettings
        /// scan range.
        /// </summary>
        private readonly IConfiguration _configuration;

        private readonly ProductRequestModel requestModel;

        /// <summary>
        /// The one live instance handed out by CreateInstrance. FormClosed sets it to null. The
        /// scan loops and getDeviceID test it to stop work once the window is gone, and getDeviceID
        /// posts grid updates through it.
        /// </summary>
        private static ProductTestComplex frm;
        /// <summary>
        /// Access token set by BindData and by the Load handler from the same user lookup. Every
        /// server call passes it, so a call made before either lookup completes sends null.
        /// </summary>
        private String token;
        /// <summary>
        /// Each probed address is compared with this value, so an address equal to it is skipped by
        /// both scan loops.
        /// </summary>
        private String localIP;
        /// <summary>
        /// Order number from BindOrder. getDeviceIDCMD uses it to look up the ID query command, and
        /// btnAdd_Click restarts a scan only once it is set.
        /// </summary>
        private String orderNO;
        private List<string> devicelist;

        /// <summary>
        /// Every command of the order's solution for this process step, in the order the server
        /// returns them. The two command grids are bound to the TestMethod 1 and TestMethod 2
        /// subsets, the cell formatters index those same subsets by row, and SubmitLocalTestResult
        /// compares a product's result count with the full count.
        /// </summary>
        private List<SolutionCmdModel> Cmdlist;

        private System.Threading.Timer timer;
        /// <summary>
        /// Probes finished in the current address-range pass. getDeviceID counts both answered and
        /// silent addresses, and EnumComputers resets it to 0 when a pass starts.
        /// </summary>
        private int pingcount;
        /// <summary>
        /// When true, EnumComputers stops at its next address. The stop button, submit and closing
        /// set it, and the start button clears it. EnumListIP does not read it.
        /// </summary>
        private bool stopScam;

        /// <summary>
        /// Last octet of the configured scan start address, parsed by ipArea. EnumComputers counts
        /// up from it.
        /// </summary>
        private int ScamIPStart;
        /// <summary>
        /// 序号 (OrderSort) of the manual row last started. ManualTestNext looks only at rows with a
        /// larger value.
        /// </summary>
        private int CurrentTestOrderSort = 0;

        /// <summary>
        /// Created on demand by initVLC or showRTSPvideo together with mp, and disposed and set
        /// back to null by btnclose_Click and FormClosing.
        /// </summary>
        private LibVLC? libVLC;

        /// <summary>
        /// Player attached to videoView1. It is created and released in the same blocks as libVLC.
        /// </summary>
        private MediaPlayer? mp;
        /// <summary>
        /// Id of the RTSP command found by BindData. The video OK and NG buttons store it as the
        /// result's order number.
        /// </summary>
        private int rtspid;

        private object syncObj;
        /// <summary>
        /// Stays null unless BindOrder finds a solution whose WriteSNType selects it. FormClosing
        /// releases it only when it exists.
        /// </summary>
        private SqlClass SQLfor70Mai;
        /// <summary>
        /// Filled by get70MaiDIDandKey from the two parts of a successful reply. A failed call
        /// leaves both this field and the next one at their earlier values.
        /// </summary>
        private string DID_for70Mai;
        private string DIDKey_for70Mai;
        /// <summary>
        /// Set by checkCanAutoAdd. When true, getDeviceID registers a reported ID that the order
        /// does not know through AddProduct, instead of only showing a warning.
        /// </summary>
        private bool canAutoAddDevice;

        /// <summary>
        /// Opens the database connection named by the lanmeTorIP setting. On failure the error is
        /// shown and SQLfor70Mai stays created but not initialised.
        /// </summary>
        private void init70MaiSQL()
        {
            if (_configuration["lanmeTorIP"] != "")
            {
                int nRet = -1;
                string strErrorMsg = "";
                string strDBtype = "XA";
                // A new SqlClass replaces any earlier one each time this runs, so each order load
                // creates its own instance before SQL_Init is tried.
                SQLfor70Mai = new SqlClass();
                nRet = SQLfor70Mai.SQL_Init(strDBtype, _configuration["lanmeTorIP"], out strErrorMsg);
                // SQL_Init reports success with 1. Any other value is an error whose text is in
                // strErrorMsg.
                if (1 != nRet)
                {
                    MessageBox.Show(strErrorMsg);
                    return;
                }
            }
            else
            {
            MessageBox.Show("70Mai的服务器IP没有配置");
            }
        }

        /// <summary>
        /// The reply is expected as "DID;KEY". A reply without ';' makes the [1] index throw.
        /// </summary>
        private void get70MaiDIDandKey(string sn)
        {
            int nRet = -1;
            string strParameterValue = "";
            string strErrorMsg = "";

            // The third argument names the two fields requested. The reply is split below in that
            // same order.
            nRet = SQLfor70Mai.SQL_AllocateProductInfo("82001001", sn, "DID;DID_KEY", out strParameterValue, out strErrorMsg);
            if (1 == nRet)
            {
                // Example: a reply "D1;K1" sets DID_for70Mai to "D1" and DIDKey_for70Mai to "K1".
                // Text after a second ';' is dropped.
                DID_for70Mai = strParameterValue.Split(';')[0];
                DIDKey_for70Mai = strParameterValue.Split(';')[1];
            }
            else
            {
                // On failure both fields keep their previous values, and only the error text is
                // shown.
                MessageBox.Show(strErrorMsg);
                return;
            }
            
        }

        /// <summary>
        /// Called from FormClosing only when SQLfor70Mai was created.
        /// </summary>
        private void close70MaiSQL()
        {
            int nRet = -1;
            string strErrorMsg = "";

            nRet = SQLfor70Mai.SQL_Release(out strErrorMsg);

        }


        /// <summary>
        /// Chooses how devices are found. True means addresses arrive by socket and EnumListIP
        /// walks GlobalVars.deviceIPlist. False means EnumComputers walks the configured range, and
        /// getDeviceID starts the next pass. BindOrder sets it from the solution's ScamType.
        /// </summary>
        private bool IsSocketScam = true;
        /// <summary>
        /// Devices shown in ipGridView. BindLocal and BindAfterUploadLocal replace the reference
        /// with a new List, so code must read the field each time and must not keep an old
        /// instance.
        /// </summary>
        private IList<LocalDevice> listdevice = new BindingList<LocalDevice>(); //全局设备列表  

        /// <summary>
        /// Defaults used until getDeviceIDCMD loads the order's own ID command. The key also serves
        /// as the marker that GetDeviceIDAsync and AutoTestCMDAsync look for in a reply body.
        /// </summary>
        private string QueryDeviceIDCMD = "/cgi-bin/Config.cgi?action=get&property=Camera.menu.UUID";
        private string QueryDeviceIDKey = "Camera.Menu.DeviceUUID";

        private IList<String> CurrentTestIPList = new BindingList<string>();     //正在测试的IP列表
        /// <summary>
        /// Detail list reused by SubmitLocalTestResult. During an upload it holds only the product
        /// being sent.
        /// </summary>
        List<TestResultDetailModel> listDetail = new List<TestResultDetailModel>();
        /// <summary>
        /// Stored automatic results of the selected product, rebuilt by SetTestResult and read by
        /// dtGridView_CellFormatting. listManulResultModel on the next line is the manual
        /// counterpart for dtManual.
        /// </summary>
        List<ResultModel> listResultModel = new List<ResultModel>();
        List<ResultModel> listManulResultModel = new List<ResultModel>();

        /// <summary>
        /// SendCmd of the item being re-tested. It is matched against the testOK cell to show
        /// "testing" on that row, and is "" when no re-test runs.
        /// </summary>
        private String testAgainCmd = "";

        /// <summary>
        /// First three octets of the scan start address with a trailing dot, from ipArea.
        /// EnumComputers appends the last octet to it.
        /// </summary>
        private string ipAd = "";
        /// <summary>
        /// Device ID that indexLastIPGrid selects again after the grid is rebound. updatedeviceList
        /// sets it only while it is empty, so the first device found stays selected until the
        /// operator clicks another row.
        /// </summary>
        private string selectDeviceID = "";

        private string ScamIP = "";
        /// <summary>
        /// Number of addresses after the start address to probe, replaced by the AppSettings value
        /// in ipArea. getDeviceID also compares pingcount with it to decide when to start the next
        /// pass.
        /// </summary>
        private int ScamNum = 10;

        string rtsp = "";
        string rtspCmdName = "";
        /// <summary>
        /// Reply format of the solution, compared with the FetchType values (XML, text or JSON).
        /// BindOrder sets it, and every check branches on it.
        /// </summary>
        int ifetchType = 1;

        /// <summary>
        /// Process step id as passed to the constructor. Each query converts it with
        /// Convert.ToInt32, so it must hold a number.
        /// </summary>
        string ProcessId = "";

        #endregion  


        /// <summary>
        /// Resolves all services before anything uses them, then runs ipArea and BindData. BindData
        /// returns at its first await, so the constructor finishes before the order, the commands
        /// and the token are loaded.
        /// </summary>
        public ProductTestComplex(ServiceProvider serviceProvider, string orderId, string processId)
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

            // ipArea also sets ScamNum, ScamIP and ScamIPStart, which the scan started later from
            // BindData relies on.
            ipAd = ipArea();
            txtIP.Text = "本机IP：" + GlobalVars.localIP;
            label1.Text = "";

            BindData();
                
        }

        /// <summary>
        /// Single-instance factory. A live form is returned as it is, and the new order and process
        /// arguments are ignored until the old form has been disposed.
        /// </summary>
        public static ProductTestComplex CreateInstrance(ServiceProvider serviceProvider, string orderId, string processId)
        {
            if (frm == null || frm.IsDisposed)
            {
                // The order and process ids take effect only when a new form is created here.
                frm = new ProductTestComplex(serviceProvider, orderId, processId);

                //获取屏幕宽度  
                int width = Screen.PrimaryScreen.Bounds.Width;

                //获取屏幕高度  
                int height = Screen.PrimaryScreen.Bounds.Height;

                // Sized relative to the primary screen, leaving a 100 by 200 pixel margin.
                frm.Width = width - 100;
                frm.Height = height - 200;
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            return frm;
        }

        /// <summary>
        /// Loads the order's stored devices, shows the first row's results and reads the auto-add
        /// flag. It runs alongside BindData, which also fetches the user and sets token. The
        /// rethrow leaves an async void handler, so the exception is raised on the UI thread's
        /// context.
        /// </summary>
        private async void ProudctionMesForm_Load(object sender, EventArgs e)
        {
            try
            {
                UserInfo userInfo = await _userInfoService.GetUserInfo();
                if (userInfo != null)
                {
                    token = userInfo.AccessToken;
                    // BindLocal returns at its first await, so the row count checked below
                    // reflects what was bound before its query finishes.
                    BindLocal();
                    if (ipGridView.RowCount != 0)
                    {
                        // lblProductId must be set before SetTestResult, which queries results by
                        // that label's text.
                        lblProductId.Text = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                        lblDeviceNo.Text = ipGridView.CurrentRow.Cells["DeviceBarNo"].Value.ToString();
                        // Neither SetTestResult call is awaited. The Refresh calls below paint
                        // with the result lists as they are at that moment, and SetTestResult
                        // refreshes again when its query completes.
                        SetTestResult(TestMethod.Automatic);

                        dtGridView.Refresh();

                        SetTestResult(TestMethod.ManualWork);

                        dtManual.Refresh();
                    }

                    checkCanAutoAdd();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Reads the process step once per load. canAutoAddDevice keeps its default of false until
        /// the reply arrives.
        /// </summary>
        private async void checkCanAutoAdd()
        {
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            int procesId= Convert.ToInt32(ProcessId);
            
            ProductProcessModel p = await _productProcessService.GetProductProcessDetailAsync(httpClientFactory, token, procesId);
            // Automatic registration of unknown devices is allowed only when the process step's
            // Param1 is exactly "1".
            if (p.Param1 == "1")
                canAutoAddDevice = true;
            else
                canAutoAddDevice = false;
        }

        /// <summary>
        /// Selects the row of the first cell, row by row and then column by column, whose text
        /// matches the search box. Regex.Match searches anywhere in the text, so "AB1" matches a
        /// cell holding "XAB12". An empty box matches the first cell that is not null.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {

            // The search box text is used as a regular expression. Characters such as '(' or '['
            // in a barcode throw ArgumentException.
            Regex rg = new Regex(txtName.Text);
            // Both counts are taken once before the loop, from the grid's current binding.
            int rowCount = ipGridView.Rows.Count;
            int columnCount = ipGridView.ColumnCount;
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < columnCount; j++)
                {
                    if (ipGridView.Rows[i].Cells[j].Value != null && rg.Match(ipGridView.Rows[i].Cells[j].Value.ToString()).Success == true)
                    {
                        // Setting CurrentCell moves CurrentRow, which the click handler reads to
                        // fill the labels.
                        ipGridView.CurrentCell = ipGridView[j, i];
                        MouseEventArgs e2 = new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0);
                        // Reuses the click handler so that selecting a row by search loads the
                        // same labels and results as a mouse click.
                        ipGridView_CellMouseClick(ipGridView,
                           new DataGridViewCellMouseEventArgs(
                           ipGridView.CurrentCell.ColumnIndex, ipGridView.CurrentCell.RowIndex, 0, 0, e2));
                        return;//结束全部查找  
                    }
                }
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            txtName.Text = "";
        }

        /// <summary>
        /// Sets token, starts BindOrder, then loads this order's commands for the process step into
        /// Cmdlist and binds both command grids.
        /// </summary>
        private async void BindData()
        {
            UserInfo userInfo = await _userInfoService.GetUserInfo();
            if (userInfo != null)
            {
                token = userInfo.AccessToken;
                // BindOrder is not awaited, so it runs alongside the command fetch below. Both use
                // the token set just above.
                BindOrder();
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                string orderId = lblOrderId.Text;
                // Both ids come from the constructor. Public.IsDecrypt is passed on to the service
                // unchanged.
                Cmdlist = await _solutionService.GetSolutionCmdByAndProcessStepAsync(httpClientFactory, token, Convert.ToInt32(orderId), Convert.ToInt32(ProcessId), Public.IsDecrypt);

                dtGridView.AutoGenerateColumns = false;
                // TestMethod 1 is automatic and 2 is manual. The two grids hold fixed lists built
                // from Cmdlist, which the format handlers index by row.
                dtGridView.DataSource = Cmdlist.Where(t => t.TestMethod == 1).ToList();

                dtManual.AutoGenerateColumns = false;
                dtManual.DataSource = Cmdlist.Where(t => t.TestMethod == 2).ToList();

                // Looks through all commands, automatic and manual, in Cmdlist order.
                for (int n = 0; n < Cmdlist.Count; n++)
                {
                    SolutionCmdModel cmd = Cmdlist[n];
                    // Only the first command whose TestMode starts with "rtsp" supplies the video
                    // path. A TestMode shorter than four characters throws here.
                    if (cmd.TestMode.Substring(0, 4).ToLower() == "rtsp")
                    {
                        rtsp = cmd.SendCmd;
                        rtspCmdName= cmd.CmdName;
                        rtspid= cmd.Id;
                        break;
                    }
                }                     
            }
        }

        /// <summary>
        /// Loads the order, then the device mode, then the solution, each step needing the previous
        /// one's id, and stops without a message when one is missing. A complete chain sets the
        /// fetch and scan modes and ends with getDeviceIDCMD, which starts the first scan.
        /// </summary>
        private async void BindOrder()
        {
            // The single & evaluates both sides. That is harmless here, because the second side is
            // only a comparison.
            if (!string.IsNullOrEmpty(lblOrderId.Text) & lblOrderId.Text != "0")
            {
                IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                int orderId = Convert.ToInt32(lblOrderId.Text);
                OrderModel order = await _orderService.GetOrderDetailAsync(httpClientFactory, token, orderId);
                if (order != null)
                {
                    // orderNO must be set before getDeviceIDCMD, which looks up the ID command by
                    // it.
                    orderNO = order.OrderNo;
                    lblOrderNo.Text = order.OrderNo;
                    lblOder.Text = order.OrderNo + "订单";

                    // The device mode id kept in this hidden label is parsed later by every save
                    // and by submit.
                    lblDeviceMode.Text = order.DeviceModeId.ToString();
                    DeviceModel deviceMode =await _solutionService.GetDeviceModeDetailAsync(httpClientFactory, token, order.DeviceModeId);
                    if (deviceMode == null)
                    {
                        return;
                    }
                    SolutionModel solution = await _solutionService.GetSolutionDetailAsync(httpClientFactory, token, deviceMode.SolutionId);
                    if (solution == null)
                    {
                        return;
                    }
                    // Static GlobalVars carry the solution's settings beyond this form. ifetchType
                    // keeps this form's own copy of the fetch type.
                    GlobalVars.conncettype = solution.ConnectType;
                    GlobalVars.FetchType = solution.FetchType;
                    GlobalVars.scamtype = solution.ScamType;

                    ifetchType = solution.FetchType;

                    // The external database is opened only for solutions that take serial data
                    // from it. It is released when the form closes.
                    if (solution.WriteSNType == Convert.ToInt32(WriteSNType.with70Mai))
                    {
                        init70MaiSQL();                       
                    }

                    // In address-range scan mode the shared IP list from socket discovery is
                    // cleared so old entries are not used.
                    if (GlobalVars.scamtype == Convert.ToInt32(ScamType.ByPCScam))
                    {
                        GlobalVars.deviceIPlist.Clear();
                    }

                    // In socket mode devices arrive through ReceiveIPMessage, and the manual scan
                    // button is hidden.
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
                    
                    // Reached only when the whole chain loaded. An order without a device mode or
                    // solution never starts scanning.
                    getDeviceIDCMD();
                }
            }
        }

        /// <summary>
        /// Loads this order and process's stored devices. IPs are blanked because addresses from an
        /// earlier session are not trusted until a scan finds the device again.
        /// </summary>
        private async void BindLocal()
        {
            // Stored rows match on order, process and a device ID that is not null.
            int orderId = Convert.ToInt32(lblOrderId.Text);
            IList<LocalDeviceResult> deviceResults = await _localTestResultService.GetLocalDeviceResultListAsync(t=>t.DeviceId != null && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));

            for (int i = 0; i < deviceResults.Count; i++)
            {
                deviceResults[i].DeviceIp = "";
            }

            // An empty result leaves the grid and listdevice as they were.
            if (deviceResults != null && deviceResults.Count != 0)
            {
                // Sorted by DeviceID, the same order that BindGrid uses.
                listdevice = deviceResults.Select(t => new LocalDevice(t)).OrderBy(t=>t.DeviceID).ToList();
                
                // Binds the list itself. BindGrid instead binds a sorted copy and also resets
                // column order and headers.
                ipGridView.DataSource = listdevice;
            }
        }

        /// <summary>
        /// Rebinds after an upload and selects the first stored device. If nothing is left, the
        /// grid keeps its previous source.
        /// </summary>
        private async void BindAfterUploadLocal()
        {
            // Same query as BindLocal, but the stored IPs are kept.
            int orderId= Convert.ToInt32(lblOrderId.Text);
            IList<LocalDeviceResult> deviceResults = await _localTestResultService.GetLocalDeviceResultListAsync(t => t.DeviceId != null && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));

            if (deviceResults != null && deviceResults.Count != 0)
            {
                listdevice = deviceResults.Select(t => new LocalDevice(t)).OrderBy(t => t.DeviceID).ToList();
                
                ipGridView.DataSource = listdevice;
                // The first record in query order, which may differ from the first row after
                // sorting.
                selectDeviceID = deviceResults[0].DeviceId;
                await indexLastIPGrid();

            }
        }
        
        /// <summary>
        /// Re-test button for one automatic item on the selected device. All three grids are
        /// disabled while it runs, so no second test starts. The IP is marked busy so the scanner
        /// skips it.
        /// </summary>
        private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // An IP must be longer than two characters. Devices whose IP was cleared because they
            // were not found cannot be re-tested.
            if (ipGridView.CurrentRow != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString() != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString().Length > 2 && dtGridView.Columns[e.ColumnIndex].Name == "btnInput" && e.RowIndex >= 0)
            {
                // Disabling all three grids blocks a second click until the grids are enabled
                // again at the end of this handler.
                dtGridView.Enabled = false;
                ipGridView.Enabled = false;
                dtManual.Enabled = false;


                DataGridViewCellCollection cells = dtGridView.CurrentRow.Cells;

                // The hidden Id column gives the command's Id. Its full definition, including
                // CmdAttr, Param3 and the expected value, is fetched again from the server.
                int Id = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);
                // testAgainCmd is matched by the format handler to show "testing" on this row
                // until it is reset below.
                testAgainCmd = dtGridView.CurrentRow.Cells["SendCmd"].Value.ToString();

                lblDeviceIP.Text = ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();


                // Tested -1 marks the device as in progress. SumTestOK overwrites all three flags
                // before saving.
                LocalDevice device = new LocalDevice
                {
                    DeviceIP = lblDeviceIP.Text,
                    DeviceID = lblProductId.Text,
                    DeviceBarNo = lblDeviceNo.Text,
                    Tested = -1
                };
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                SolutionCmdModel cmd = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, Id, Public.IsDecrypt);

                // Base URL of the device. The command path is appended by the check itself.
                string httpip = "http://" + ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();

                // Marks the address busy so that a running scan does not probe it during the
                // check.
                lock (CurrentTestIPList)
                {
                    if (CurrentTestIPList.IndexOf(ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString()) == -1)
                    {
                        CurrentTestIPList.Add(ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString());
                    }
                }

                String result = "";
                // CmdAttr 4 selects the ten-sample average check. Any other value uses the single
                // check with Param3 as the URL parameter.
                if (cmd.CmdAttr == 4)
                {
                    // Both checks run synchronously here, on the UI thread.
                    result = AutoTestAverageCMD(httpip, testAgainCmd, cmd.ReturnKey, cmd.ReturnValue);
                }
                else
                {
                    result = AutoTestCMD(httpip, testAgainCmd, cmd.Param3, cmd.ReturnKey, cmd.ReturnValue);
                }

                String value = "";
                // Example: "0;11.2" gives value "11.2" and result "0". A bare "1" leaves value
                // empty.
                if (result.Contains(";"))
                {
                    value = result.Split(";")[1].Trim();
                    result = result.Split(";")[0].Trim();
                }
 
                // Released before the save, so a scan may probe this address again from here on.
                lock (CurrentTestIPList)
                {
                    if (CurrentTestIPList.IndexOf(ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString()) != -1)
                    {
                        CurrentTestIPList.Remove(ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString());
                    }
                }



                testAgainCmd = "";
                // The stored order number comes from the hidden "no" column, which is OrderSort,
                // and differs from AutotestDevice's index-based numbering.
                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), device.DeviceID, cmd.CmdName, cmd.SendCmd, result, value, Convert.ToInt32(dtGridView.CurrentRow.Cells["no"].Value), 1, device.DeviceBarNo);

                // Awaited so that listResultModel holds the new result before SumTestOK reads the
                // formatted grid text.
                await SetTestResult(TestMethod.Automatic);

                // Recomputes and saves the device verdict from both grids.
                SumTestOK(device);
             
                dtGridView.Enabled = true;
                ipGridView.Enabled = true;
                dtManual.Enabled = true;

            }
        }

        /// <summary>
        /// Opens the next manual item after the current one whose result is not "pass". The rows
        /// are scanned in grid order and compared by their 序号 value. Only the first match is
        /// started.
        /// </summary>
        private void ManualTestNext()
        {
            // Reads FormattedValue, which runs dtManual_CellFormatting, so the check sees the same
            // "通过" text the operator sees.
            foreach (DataGridViewRow row in dtManual.Rows)
            {
                // Example: after item 3, with rows 1 to 5 where only row 4 has not passed, rows 1
                // and 2 fail the order test and row 3 is passed, so row 4 is started. If every
                // later row has passed, nothing is started.
                if (row.Cells["testResult"].FormattedValue.ToString() != "通过" && CurrentTestOrderSort<Convert.ToInt32(row.Cells["序号"].Value.ToString()))
                {
                    // Selecting the row and setting CurrentCell make dtManual.CurrentRow the row
                    // that the click handler reads.
                    row.Selected = true;
                    dtManual.CurrentCell = row.Cells[0];
                    // Column index 3 is the re-test button column, which dtManual_CellContentClick
                    // requires by name.
                    dtManual_CellContentClick(dtManual, new DataGridViewCellEventArgs(3,dtManual.SelectedCells[0].RowIndex));
                    
                    break;
                }
            }
        }

        /// <summary>
        /// Recomputes the device verdict from the formatted grid text. Any row not shown as "通过"
        /// makes that half 0. An empty grid counts as passed.
        /// </summary>
        private void SumTestOK(LocalDevice device)
        {
            // Both start as passed and drop to 0 at the first row not shown as passed.
            int autoTested = 1;
            int manualTested = 1;

            // The formatted text comes from listResultModel, so SetTestResult must have finished
            // first.
            foreach (DataGridViewRow row in dtGridView.Rows)
            {
                if (row.Cells["testOK"].FormattedValue.ToString() != "通过")
                {
                    autoTested = 0;
                    break;
                }
            }

            foreach (DataGridViewRow row in dtManual.Rows)
            {
                if (row.Cells["testResult"].FormattedValue.ToString() != "通过")
                {
                    manualTested = 0;
                    break;
                }
            }

            device.AutoTested = autoTested;
            device.ManualTested = manualTested;

            // Example: all automatic rows passed and one manual row not started gives autotested
            // 1, manualtested 0 and tested 0.
            if (autoTested == 1 && manualTested == 1)
            {
                // Written straight into the selected row's cells. The selected row is therefore
                // taken to be the device passed in.
                ipGridView.CurrentRow.Cells["tested"].Value = "1";
                device.Tested = 1;
            }
            else
            {
                ipGridView.CurrentRow.Cells["tested"].Value = "0";
                device.Tested = 0;
            }


            // These names differ in case from the designer's autoTested and manualTested.
            // DataGridView column name lookup ignores case.
            ipGridView.CurrentRow.Cells["autotested"].Value = Convert.ToString(autoTested);

            ipGridView.CurrentRow.Cells["manualtested"].Value = Convert.ToString(manualTested);

            // Goes through the upsert, so the device's stored record gets the new flags and IP.
            SaveLocalDeviceResult(Convert.ToInt32(lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo, device.Tested, device.AutoTested, device.ManualTested);
        }

        /// <summary>
        /// The button text holds the scan state: "停止扫描" while scanning and "开始扫描" when stopped.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (btnAdd.Text == "停止扫描")
            {
                btnAdd.Text = "开始扫描";
                // Stops only the address-range loop. EnumListIP does not check this flag.
                stopScam = true;
            }
            else
            {
                btnAdd.Text = "停止扫描";
                stopScam = false;
                if (!string.IsNullOrEmpty(orderNO))
                {
                        // Empties the grid before the new scan. getDeviceIDCMD then reloads the ID
                        // command, starts the loop and binds the stored devices again.
                        listdevice.Clear();
                        BindGrid(listdevice);
                        getDeviceIDCMD();                      
                }

            }
        }

        //综合测试的扫描方式
        private async void EnumListIP()
        {
            // Makes one pass over GlobalVars.deviceIPlist in its current order and probes each
            // address that is not busy. Unlike EnumComputers, it does not start another pass by
            // itself.
            try
            {
                // The count is read on each iteration, so addresses appended during the pass are
                // probed too.
                for (int i = 0; i < GlobalVars.deviceIPlist.Count; i++)
                {
                    if (frm == null) { break; }
                    string pingIP = GlobalVars.deviceIPlist[i];
                    if (pingIP != localIP && CurrentTestIPList.IndexOf(pingIP) == -1)
                    {
                        if (this.IsHandleCreated)
                        {
                            // BeginInvoke posts the label update to the UI thread, because after
                            // its first await this loop continues on pool threads.
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                label1.Text = "正在扫描IP:" + pingIP;
                            }));
                        }

                        // Same pacing as in EnumComputers: each probe is started, then the loop
                        // waits 500 ms before the next address.
                        await Task.Run(() => { getDeviceID(pingIP); return Task.CompletedTask; });
                        await Task.Delay(500);
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception ends the pass, and only its message is logged.
                Serilog.Log.Error(ex.Message);
            }
        }

        //EMC测试的扫描方式
        private async void EnumComputers()
        {
            // Clearing the busy list also drops IPs that a running test added. The next probe may
            // then hit a device that is still being tested.
            pingcount = 0;
            lock (CurrentTestIPList)
            {
                CurrentTestIPList.Clear();
            }
            try
            {
                // The range includes both ends. Example: start .100 with ScamNum 10 probes .100 to
                // .110, which is 11 addresses.
                for (int i = ScamIPStart; i <= ScamIPStart+ScamNum; i++)
                {
                    // frm is the static single instance and becomes null after FormClosed.
                    // Checking it here ends the pass when the window closes.
                    if (frm == null || stopScam) { break; }
                    // Example: ipAd "a.b.c." and i = 105 give "a.b.c.105".
                    string pingIP= ipAd + i.ToString();
                    // An address that is in the middle of a test is skipped, so the scan never
                    // queries a device while its checks run.
                    if(pingIP != localIP && CurrentTestIPList.IndexOf(pingIP) == -1)
                    {
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                label1.Text = "正在扫描IP:" + pingIP;
                            }));
                        }
                        
                        // getDeviceID is async void, so this await only waits until its first
                        // await point, not until it finishes. The 500 ms delay is what actually
                        // spaces out the probes.
                        await Task.Run(() => { getDeviceID(pingIP); return Task.CompletedTask; });
                        await Task.Delay(500);
                    }
                   
                }
            }
            catch (Exception ex)
            {
                // Only logged. No new pass is started from here.
                Serilog.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Asks one address for its device ID. Returns "" for every failure: no answer, wrong body,
        /// parse error, or the Dynamic fetch type. Callers treat "" as "no device at this IP".
        /// </summary>
        private async Task<string> GetDeviceIDAsync(IHttpClientFactory httpClientFactory, string httpcmd)
        {
            // The body check below calls ToUpper on the key, so a null key or command returns ""
            // at once.
            if (httpcmd == null || QueryDeviceIDKey == null)
            {
                return "";
            }
            try
            {
                var httpRequestMessage = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(httpcmd)
                };

                var client = httpClientFactory.CreateClient();
                // The timeout is set per client because CreateClient returns a client whose
                // timeout has not been set here. Thirty seconds per address makes a full scan slow
                // when many addresses are silent.
                client.Timeout = TimeSpan.FromSeconds(30);
                // The status code is not checked. An error page is read like any other body and
                // then fails the key test.
                var response = await client.SendAsync(httpRequestMessage);
                var result = await response.Content.ReadAsStringAsync();
                // A body that lacks the ID key (compared ignoring case) is treated as "not a
                // device", and an empty ID is returned. The scan loop then clears this IP from the
                // list.
                if (result != null && result.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                {
                    try
                    {
                        // XML and text replies are parsed. JSON gives "".
                        if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                        {
                            XmlDocument xml = new XmlDocument();
                            xml.LoadXml(result);

                            // The XPath uses the upper-cased key under the Function root. The
                            // device's XML element names must therefore be upper case for a match.
                            string strPath = "Function/" + QueryDeviceIDKey.ToUpper();
                            // Returns the element's text on a match. No match falls through to the
                            // "" below.
                            XmlNode node = xml.SelectSingleNode(strPath);                            
                            if (node != null)
                            {
                                return node.InnerText.ToString();
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                        {
                            // Lines are split on "\n" only. The Trim on the returned value removes
                            // a trailing "\r".
                            String[] strList = result.Split("\n");
                            foreach (String str in strList)
                            {
                                if (str.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                                {
                                    // Returns the text after the first '=' on the first line that
                                    // holds the key. Example: "Camera.Menu.DeviceUUID=AB12" gives
                                    // "AB12".
                                    return str.Split("=")[1].Trim();
                                }
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                        {
                            return "";

                        }

                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex.Message);
                    }

                    // Reached when the XML node or the text line is missing, or when a parse step
                    // threw.
                    return "";
                }    
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return "";
            }

        }

        /// <summary>
        /// Asynchronous variant of the single-command check. It returns only "1" or "0" and never
        /// carries a value.
        /// </summary>
        private async Task<string> AutoTestCMDAsync(IHttpClientFactory httpClientFactory, string httpip, string httpcmd, string cmdKey,string okValue)
        {
            try
            {

                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(httpip + httpcmd)
                };

                // No timeout is set on this client, so HttpClient's default applies.
                var client = httpClientFactory.CreateClient();
                var response = await client.SendAsync(request);
                var result = await response.Content.ReadAsStringAsync();
                // The response is accepted only if it contains the device-ID key. So a command
                // answer that lacks that key is always judged "0", whatever cmdKey says.
                if (result != null && result.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                {
                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                    {
                        XmlDocument xml = new XmlDocument();
                        xml.LoadXml(result);

                        // Unlike GetDeviceIDAsync, cmdKey is used as given, without upper-casing.
                        string strPath = "Function/" + cmdKey;
                        XmlNode node = xml.SelectSingleNode(strPath);
                        if(node != null)
                        {
                            if (node.InnerText.ToString() == okValue)
                            {
                                return "1";
                            }
                            else
                            {
                                return "0";
                            }
                        }
                        else
                        {
                            return "0";
                        }
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                    {
                        String[] strList = result.Split("\n");
                        foreach (String str in strList)
                        {
                            // Lines without the command key are skipped; the first line that
                            // contains it decides the result.
                            if (str.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                                // The text after the first '=' is trimmed and compared exactly
                                // with okValue. A line with no '=' throws into the catch, which
                                // returns "0".
                                if (str.Split("=")[1].Trim() == okValue)
                                {
                                    return "1";
                                }
                                else
                                {
                                    return "0";
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }

                        return "0";
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                    {
                        return "0";

                    }
                }
                return "0";
                
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return "0";
            }
        }

        /// <summary>
        /// Runs one automatic check synchronously and returns "1" or "0". When a reading exists it
        /// is followed by ";value", for example "0;11.2". Callers split on ';'. Any exception,
        /// including a timeout or a parse error, becomes "0".
        /// </summary>
        private String AutoTestCMD(string httpip, String httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            try
            {

                // The placeholders "date()" and "time()" are replaced by the station clock. The
                // result is appended directly to the URL, for example "...=2024-01-31" with
                // "yyyy-MM-dd", or "HH:mm:ss".
                if (cmdparam1 == "date()")
                {
                    cmdparam1 = DateTime.Now.ToString("yyyy-MM-dd");
                }
                else if (cmdparam1 == "time()")
                {
                    cmdparam1 = DateTime.Now.ToString("HH:mm:ss");
                }

                // The URL is formed by plain concatenation: device base, command path, then
                // parameter. The command must therefore end where the parameter should begin.
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(httpip + httpcmd + cmdparam1);
                // Five-second timeout. A device that does not answer blocks the caller for that
                // long, and the UI thread too when this is called from a click handler.
                httpWebRequest.Timeout = 5000;
                // GetResponse throws a WebException for an error status or a timeout, and the
                // catch turns it into "0".
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream());

                string result = reader.ReadToEnd();
                // The response is closed once the whole body has been read. All later work is on
                // the string.
                httpWebResponse.Close();
                if (result != null)
                {
                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                    {
                        // Any text after the closing root tag is cut off before parsing, so
                        // LoadXml does not fail on trailing data. The root is expected to be
                        // either Function or LIST, and the XPath prefix follows that choice.
                        string str2 = @"</Function>";

                        string strPath = @"Function/";
                        int nIndex = result.IndexOf(str2);
                        if (nIndex >= 0)
                        {
                            // Example: a body "<Function><a>1</a></Function>" followed by a line
                            // break keeps everything up to and including the 11-character closing
                            // tag, so the line break is cut.
                            nIndex = result.IndexOf(str2) + str2.Length;
                        }
                        else
                        {
                            // If neither closing tag is present, IndexOf returns -1 and nIndex
                            // becomes -1 + 7 = 6. The body is then cut to six characters and the
                            // parse fails into the catch, which returns "0".
                            str2 = @"</LIST>";

                            strPath = @"LIST/";
                            nIndex = result.IndexOf(str2) + str2.Length;
                        }

                        // With a found tag, nIndex is just past it, so the kept text ends with the
                        // closing root tag.
                        result = result.Substring(0, nIndex);


                        XmlDocument xml = new XmlDocument();

                        // LoadXml throws on malformed text, and the catch returns "0".
                        xml.LoadXml(result);

                        // With an empty cmdKey, the XML branch falls through to the final "0".
                        if (cmdKey != "")
                        {
                            // Example: cmdKey "Battery" selects Function/Battery, or LIST/Battery
                            // when the body closed with </LIST>.
                            strPath = strPath + cmdKey;
                            XmlNode node = xml.SelectSingleNode(strPath);
                            if (node != null)
                            {
                                // With no expected value, any found node passes, and its text is
                                // carried as the value.
                                if (string.IsNullOrEmpty(okValue))
                                {
                                    return "1" + ";" + node.InnerText.ToString();
                                }

                                if (node.InnerText.ToString() == okValue)
                                {
                                    return "1" + ";" + node.InnerText.ToString();
                                }
                                else
                                {
                                    // A mismatch still reports the node text, so the data column
                                    // shows what was read.
                                    return "0" + ";" + node.InnerText.ToString();
                                }
                            }
                            else
                            {
                                // No node: fail with no value, so the data column stays empty.
                                return "0";
                            }
                        }
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                    {
                        // With no expected value, any body that does not contain "error" passes.
                        // The recorded value is the text after the first '='. Without an '=' in
                        // the body, the index [1] throws and the catch returns "0".
                        if (string.IsNullOrEmpty(okValue))
                        {
                            if (result.Contains("error"))
                            {
                                // "0;" splits into result "0" and an empty value.
                                return "0" + ";";
                            }
                            else
                            {
                                return "1" + ";" + result.Split("=")[1].Trim();
                            }
                        }

                        // An exact match of the whole body passes without a value part, so the
                        // caller's value field stays empty.
                        if (result == okValue)
                        {
                            return "1";
                        }

                        // A multi-line body is checked line by line against cmdKey.
                        String[] strList = result.Split("\n");
                        foreach (String str in strList)
                        {
                            // Only the first line that contains cmdKey (ignoring case) is judged,
                            // because every branch below returns. If no line matches, the result
                            // is "0" with no value.
                            if (str.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                       
                                // okValue ">n" passes when the reading is at least n. The reading
                                // is passed through Convert.ToDecimal so the stored text is
                                // normalised. Example: okValue ">3.5" with line "bat= 3.80"
                                // returns "1;3.80".
                                if( okValue.Substring(0,1) == ">")
                                {
                                    if (Convert.ToDecimal(str.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {
                                        return "1" + ";" + Convert.ToDecimal (str.Split("=")[1].Trim()).ToString();
                                    }
                                    else
                                    {
                                        return "0" + ";" + Convert.ToDecimal(str.Split("=")[1].Trim()).ToString();
                                    }

                                }

                                // okValue "<n" passes when the reading is at or below n.
                                if (okValue.Substring(0, 1) == "<")
                                {
                                    // Example: okValue "<0.5" with line "cur=0.42" returns
                                    // "1;0.42". With "cur=0.61" it returns "0;0.61".
                                    if (Convert.ToDecimal(str.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {
                                        return "1" + ";" + Convert.ToDecimal(str.Split("=")[1].Trim()).ToString();
                                    }
                                    else
                                    {
                                        return "0" + ";" + Convert.ToDecimal(str.Split("=")[1].Trim()).ToString();
                                    }

                                }

                                // okValue "{a,b,c}" passes when the matching line contains every
                                // comma-separated token. The outer braces are removed with
                                // Substring(1, Length - 2). Example: "{OK,ON}" passes for
                                // "state=OK ON".
                                if (okValue.Substring(0, 1) == "{")
                                {
                                    string[] valueList = okValue.Substring(1, okValue.Length - 2).Split(',');
                                    bool strOK = true;
                                    for (int i = 0; i < valueList.Count(); i++)
                                    {
                                        // Each token must appear somewhere in the whole line, key
                                        // part included, in any order.
                                        strOK = strOK && str.Contains(valueList[i]);
                                    }

                                    if(strOK)
                                    {
                                        // The recorded value is the raw text after the first '=',
                                        // without trimming. Example: "state=OK ON" gives "OK ON".
                                        return "1" + ";" + str.Substring(str.IndexOf("=")+1);
                                    }
                                    else
                                    {
                                        return "0" + ";" + str.Substring(str.IndexOf("=")+1);
                                    }

                                }


                                // Plain okValue: the trimmed text after '=' must equal it exactly.
                                // This comparison is case-sensitive.
                                if (str.Split("=")[1].Trim() == okValue)
                                {
                                    // On a pass the recorded value is okValue itself, which equals
                                    // the trimmed reading.
                                    return "1"+";"+okValue;
                                }
                                else
                                {
                                    return "0" + ";" + str.Split("=")[1].Trim();
                                }                     
                            }
                        }
                        // No line holds the key: fail without a value.
                        return "0";
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                    {
                        // JSON replies always fail in this check.
                        return "0";

                    }
                }
                // Reached by the XML branch when cmdKey is empty, and by a fetch type that matches
                // none of the three.
                return "0";
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return "0";
            }
        }

        /// <summary>
        /// Sends the same command 10 times, five seconds allowed per try, and judges the average
        /// reading against okValue. okValue can be "&gt;n" (average must be at least n), "&lt;n"
        /// (at most n), or any other one-character prefix followed by n (exactly n). Returns
        /// "pass;average", for example "1;8.4".
        /// </summary>
        private String AutoTestAverageCMD(string httpip, String httpcmd, string cmdKey,string okValue)
        {
            // Running sum of the ten samples. A failed sample adds nothing to it.
            decimal all = 0;
            // The requests run one after another on the calling thread. Ten timeouts can block for
            // about 50 seconds.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    // The URL is the base plus the command only. Unlike AutoTestCMD, no parameter
                    // is appended and date() or time() are not replaced.
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                    httpWebRequest.Timeout = 5000;
                    HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream());

                    string result = reader.ReadToEnd();
                    httpWebResponse.Close();
                    if (result != null)
                    {
                        if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                        {
                            XmlDocument xml = new XmlDocument();
                            // The body is parsed as it is, without cutting after the closing tag.
                            // Trailing text therefore makes LoadXml throw, and that sample counts
                            // 0.
                            xml.LoadXml(result);
                            
                            string strPath = "Function/" + cmdKey;

                            XmlNode node = xml.SelectSingleNode(strPath);
                            if (node != null)
                            {

                                // In XML mode a sample scores 1 when the node text equals okValue
                                // and 0 otherwise. The average is therefore the pass ratio across
                                // the 10 tries.
                                if (node.InnerText.ToString() == okValue)
                                {
                                    all = all + 1;
                                }
                                else
                                {
                                    all = all + 0;
                                }
                            }
                            else
                            {
                                all = all + 0;
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                        {
                            // With no expected value, the whole body is treated as a single
                            // "key=value" line and the text after the first '=' is added. Example:
                            // "vol=12.5" adds 12.5.
                            if (string.IsNullOrEmpty(okValue))
                            {
                                all = all + Convert.ToDecimal(result.Split("=")[1].Trim());
                            }
                            else
                            {
                                String[] strList = result.Split("\n");
                                foreach (String str in strList)
                                {
                                    // Every line that contains the key adds its reading, so a
                                    // reply with two such lines adds both in one sample. Example:
                                    // lines "vol=12" and "vol2=11" with key "vol" add 23.
                                    if (str.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        all = all + Convert.ToDecimal(str.Split("=")[1].Trim());
                                    }
                                }
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByJson) )
                        {
                            all = all + 0;
                        }
                    }
                    else
                    {
                        all = all + 0;
                    }
                }
                catch (Exception ex)
                {
                    // Logged and counted as zero. The loop goes on with the next sample.
                    Serilog.Log.Error(ex.Message);
                    all = all + 0;
                }
            }

            // The sum is always divided by 10, so a request that fails or a reading that is not
            // found still counts as a sample worth zero. Example: 7 answers of 12 and 3 timeouts
            // give 84 / 10 = 8.4, not 12.
            decimal avg = all / 10;

            if (string.IsNullOrEmpty(okValue))
            {
                // With no expected value the check always passes and only reports the average.
                return "1;" + avg.ToString();
            }
            if (okValue.Substring(0, 1) == ">")
            {
                // Example: okValue ">8" with an average of 8.4 passes and returns "1;8.4".
                if (avg >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1" + ";" + avg.ToString();
                }
                else
                {
                    return "0" + ";" + avg.ToString();
                }
            }

            if (okValue.Substring(0, 1) == "<")
            {
                if (avg <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                {
                    return "1" + ";" + avg.ToString();
                }
                else
                {
                    return "0" + ";" + avg.ToString();
                }
            }

            // With no '>' or '<' prefix, a leading '=' is optional: "=5" and "5" both compare
            // the average with 5.
            if (avg == Convert.ToDecimal(okValue.TrimStart('=')))
            {
                return "1" + ";" + avg.ToString();
            }
            else
            {
                return "0" + ";" + avg.ToString();
            }
        }


        //单台测试某一个机器
        private Task<bool> AutotestDevice(LocalDevice device, Boolean filter)
        {

            // The returned task carries false on both paths. Callers rely on the saved results and
            // on the device flags set below.
            Boolean returnValue = false;
            // A device with no ID or no IP is skipped without running anything.
            if(string.IsNullOrEmpty(device.DeviceID)||string.IsNullOrEmpty(device.DeviceIP))
            {
                return Task.FromResult(returnValue);
            }

            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

            List<SolutionCmdModel> cmdlist;
            // With filter true, only the automatic commands (TestMethod 1) run, and their results
            // are stored as method 1. With filter false, every command runs and all results are
            // stored as method 2. Every call shown here passes true.
            if (filter)
            {
                cmdlist = Cmdlist.Where(t => t.TestMethod == 1).ToList();
            }
            else
            {
                cmdlist = Cmdlist;
                
            }

            string httpip = "http://" + device.DeviceIP;

            // -1 is shown as "testing" until the verdict is set at the end.
            device.AutoTested = -1;
            bool allpass = true;


            List<ResultModel> result1 = new List<ResultModel>();
            object obj = new object();

            // The address stays busy while all commands run, so a scan does not probe the device
            // during the test.
            lock (CurrentTestIPList)
            {
                if (CurrentTestIPList.IndexOf(device.DeviceIP) == -1)
                {
                    CurrentTestIPList.Add(device.DeviceIP);
                }
            }

            // Nothing in this loop awaits. All checks run synchronously on the calling thread,
            // which is the UI thread when called from updatedeviceList, and the returned task is
            // already complete.
            for (int i = 0; i < cmdlist.Count; i++)
            {
                // obj is a fresh local, so this lock excludes nothing outside this call.
                lock (obj)
                {
                    SolutionCmdModel cmd = cmdlist[i];
                    string result = "";
                    if (cmd.CmdAttr == 4)
                    {
                        result = AutoTestAverageCMD(httpip, cmd.SendCmd, cmd.ReturnKey, cmd.ReturnValue);
                    }
                    else
                    {
                        result = AutoTestCMD(httpip, cmd.SendCmd, cmd.Param3, cmd.ReturnKey, cmd.ReturnValue);
                    }

                    String value = "";
                    if (result.Contains(";"))
                    {
                        value = result.Split(";")[1].Trim();
                        result = result.Split(";")[0].Trim();
                    }


                    // Only exact "0" or "1" results change the verdict. After the first "0",
                    // allpass stays false.
                    if (result == "0" || result == "1")
                    {
                        if (allpass)
                        {
                            allpass = result == "1" ? true : false;
                        }

                        if (result == "0")
                        {
                            // AutoTested is set to 0 as soon as one item fails. It stays -1
                            // ("testing") until the end when everything passes so far.
                            device.AutoTested = Convert.ToInt32(result);
                        }
                    }

                    int test = 2;
                    if (filter)
                    {
                        test = 1;
                    }


                    // The stored order number is the position in the chosen list (i + 1), not the
                    // command's own sort value.
                    SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), device.DeviceID, cmd.CmdName, cmd.SendCmd, result, value, (i + 1), test, device.DeviceBarNo);

                    // Not awaited. It reloads results for the product named in lblProductId, which
                    // may be a different device from the one being tested.
                    SetTestResult(TestMethod.Automatic);
                    // This Task.Delay is not awaited, so there is no pause between commands.
                    Task.Delay(200);

                }
            }

            lock (CurrentTestIPList)
            {
                if (CurrentTestIPList.IndexOf(device.DeviceIP) != -1)
                {
                    CurrentTestIPList.Remove(device.DeviceIP);
                }
            }

            // The overall automatic flag replaces the interim value set during the loop.
            if (allpass)
            {
                device.AutoTested = 1;
            }
            else
            {
                device.AutoTested = 0;
            }

            // Tested is 1 only when both halves pass, so a failing re-run of a device that passed
            // earlier is stored as failed.
            if (device.AutoTested == 1 && device.ManualTested == 1)
            {
                device.Tested = 1;
            }
            else
            {
                device.Tested = 0;
            }

            // Saved with the device's current IP, so the stored summary follows the address where
            // the test ran.
            SaveLocalDeviceResult(Convert.ToInt32(lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo, device.Tested, device.AutoTested, device.ManualTested);

            return Task.FromResult(returnValue);

        }

        /// <summary>
        /// Upserts the per-device summary keyed by device ID, order and process. Every existing
        /// match gets the new flags and IP. Barcode and creation time are written only when a new
        /// record is created.
        /// </summary>
        private void SaveLocalDeviceResult(int orderId, string deviceIp, string deviceId, string deviceBarNo, int tested, int autoTested, int manualTested)
        {
            // CreatedOn is used only when no record exists yet and a new one is added.
            var currentresult = new LocalDeviceResult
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

            // Synchronous service calls, unlike most queries in this form.
            IList<LocalDeviceResult>localResultList= _localTestResultService.GetLocalDeviceResultList(t=>t.DeviceId == deviceId && t.OrderId==orderId && t.ProcessId == Convert.ToInt32(ProcessId));
            if (localResultList != null && localResultList.Count!=0)
            {
                foreach (LocalDeviceResult localResult in localResultList)
                {
                    localResult.ManualTested = currentresult.ManualTested ;
                    localResult.AutoTested = currentresult.AutoTested;
                    localResult.Tested = currentresult.Tested;
                    localResult.DeviceIp = currentresult.DeviceIp;
                    // Each matching record is updated on its own, so duplicate records all carry
                    // the same flags afterwards.
                    _localTestResultService.UpdateLocalDeviceResult(localResult);
                }
            }
            else
            {
                _localTestResultService.AddLocalDeviceResult(currentresult);
            }
        }

        /// <summary>
        /// Keeps one local result per device, command name and process. Older rows are deleted
        /// before the new one is added, so re-running an item replaces its result. The delete
        /// filter does not include the order, so a device ID reused in another order also loses
        /// that row.
        /// </summary>
        private void SaveLocalTestResult(int orderId, int deviceModeId, string productId, string cmdName, string sendCmd, string value, string cmdvalue, int orderSort, int testMethod, string barCode)
        {
            // Value holds the pass flag ("1" or "0"), and CmdValue holds the reading shown in the
            // data column.
            var result = new LocalTestResult
            {
                OrderId = orderId,
                DeviceModeId = deviceModeId,
                ProcessId = Convert.ToInt32(ProcessId),
                ProductId = productId,
                OrderSort = orderSort,
                CmdName = cmdName,
                SendCmd = sendCmd,
                BarCode = barCode,
                Value = value,
                CmdValue = cmdvalue,
                TestMethod=testMethod,
                CreatedOn = DateTime.Now
            };

            // Matches on product, command name and process.
            foreach (var localTestResult in _localTestResultService.GetLocalTestResultList(t=>t.ProductId == productId && t.CmdName== cmdName && t.ProcessId == Convert.ToInt32(ProcessId)))
            {
                _localTestResultService.DeleteLocalTestResult(localTestResult.Id);
            }
            
            // Example: re-running "battery" for product P deletes P's earlier "battery" record for
            // this process and adds the new one, so P still has exactly one record for that name.
            _localTestResultService.AddLocalTestResult(result);
        }

        /// <summary>
        /// Uploads finished local results per product, then clears them locally. A product is
        /// uploaded only when its stored result count equals the number of commands in the whole
        /// list, automatic and manual together. Partial products are listed as not finished and
        /// stay local.
        /// </summary>
        private async void SubmitLocalTestResult(int orderId,int deviceModelId)
        {
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

            // All local results of this order, device mode and process, for every product.
            IList<LocalTestResult> productList = await _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProcessId == Convert.ToInt32(ProcessId));
            // errorlist is null when there is no product, "" when there are products but no failed
            // upload, and otherwise the failed IDs joined by ','. nofinishlist is null or holds
            // the unfinished IDs in the same way.
            string errorlist=null;
            string nofinishlist = null;
            Boolean hasuploadOK = false;

            // One upload per distinct product ID.
            List<string> products = productList.Select(t => t.ProductId).Distinct().ToList();
            if (products.Count > 0)
            {
                errorlist = "";
            }
     
            foreach (string product in products)
            {
                // listDetail is a field shared across products. It is cleared for each product, so
                // each upload carries only that product's detail.
                listDetail.Clear();
                Boolean IsPass = false;

                // Ordered by OrderSort. resultModel is the first record and supplies the barcode.
                var ltr = productList.Where(t => t.ProductId == product).OrderBy(t => t.OrderSort);
                var resultModel = ltr.FirstOrDefault();

                // Each stored record becomes one entry of the JSON sent as the detail's Result.
                var result = ltr.Select(t => new ResultModel
                       {
                           Cmd = t.CmdName,
                           OrderSort = t.OrderSort,
                           Value = t.Value,
                           Cmdvalue = t.CmdValue
                }).ToList();


                // check need to submit products finish all test items
                if (Cmdlist.Count() != result.Count())
                {
                    // Example: a Cmdlist with 8 automatic and 4 manual commands needs 12 stored
                    // results. A product with 11 goes to nofinishlist, is skipped and stays local.
                    // Since SaveLocalTestResult keeps one record per command name, the count grows
                    // only with distinct names.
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
                else
                {

                    // A product passes when no stored value is exactly "0". An empty value counts
                    // as a pass.
                    IsPass = !result.Any(t => t.Value == "0");
                    // The product's results are serialised as one JSON text for the detail's
                    // Result field.
                    string resultjson = JsonConvert.SerializeObject(result);
                    listDetail.Add(new TestResultDetailModel
                    {
                        IsPass = IsPass,
                        ProductId = product,
                        BarCode = resultModel != null ? resultModel.BarCode : "",
                        Result = resultjson
                    });
                    
                    // Always true here, since one detail was just added.
                    if (listDetail.Count != 0)
                    {
                        TestResultModel model = new TestResultModel();
                        model.OrderId = orderId;
                        model.DeviceModeId = deviceModelId;
                        model.ProcessId = Convert.ToInt32(ProcessId);
                        model.ProductId = product;
                        model.BarCode = resultModel != null ? resultModel.BarCode : "";
                        model.IsPass = IsPass;
                        model.Details = listDetail;

                        // On success the local copies are removed. On failure the ID goes to
                        // errorlist and the records stay for a later submit.
                        if (await _testResultService.SubmitTestResultAsync(httpClientFactory, token, model))
                        {
                            hasuploadOK = true;
                            //after submit delete result
                            IList<LocalTestResult> resultList = await _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProcessId == Convert.ToInt32(ProcessId) && t.ProductId == product);
                            // The records are queried again for this product only and deleted one
                            // by one.
                            foreach (LocalTestResult ltestresult in resultList)
                            {
                                await _localTestResultService.DeleteLocalTestResultAsync(ltestresult.Id);
                            }

                            LocalDeviceResult? localDeviceResult =await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == product && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));
                            // The device summary is removed only when both halves are marked
                            // passed. Otherwise it stays and the device reappears after the
                            // rebind.
                            if (localDeviceResult!=null && localDeviceResult.ManualTested == 1 && localDeviceResult.AutoTested == 1)
                            {
                                _localTestResultService.DeleteLocalDeviceResult(localDeviceResult.Id);
                            }
                        }
                        else
                        {
                            if (errorlist == null)
                            {
                                errorlist = product;
                            }
                            else
                            {
                                errorlist = errorlist + "," + product;
                            }
                        }

                    }
                }

            }           

            // The rebind is queued on the UI thread, so it runs after the message boxes below have
            // been shown and closed.
            if (this.IsHandleCreated)
            {
                // BindAfterUploadLocal reloads whatever is still stored, including unfinished and
                // failed products.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    BindAfterUploadLocal();
                }));
            }
 

            // errorlist is "" only if there was at least one product and no upload failed.
            // Combined with hasuploadOK, this means every finished product was uploaded.
            if ((errorlist != null && errorlist == "") & hasuploadOK)
            {
                // At least one upload succeeded and none failed. The grids are kept when some
                // products were unfinished.
                if(nofinishlist!=null&&nofinishlist.Length > 0)
                {
                    MessageBox.Show("有部分产品测试提交成功，但存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示");
                }
                else
                {
                    // The grids are cleared only when everything was uploaded and nothing was left
                    // unfinished.
                    listdevice.Clear();
                    BindGrid(listdevice);
                    listResultModel.Clear();
                    listManulResultModel.Clear();

                    dtGridView.Refresh();
                    dtManual.Refresh();

                    MessageBox.Show("所有提交成功!", "提示");
                }
            }

            else if (errorlist != null && errorlist.Length > 0)
            {
                // Reached when at least one upload failed, whether or not others succeeded.
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    MessageBox.Show("产品ID：" + errorlist + "提交失败!,同时存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示");
                }
                else
                {
                    MessageBox.Show("产品ID：" + errorlist + "提交失败!", "提示");
                }
            }
            else
            {
                // Reached when there was no product at all, or when every product was unfinished.
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    MessageBox.Show("存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示");
                }
            }

        }

        /// <summary>
        /// Loads the ID query command for the order, replacing the defaults only when the server
        /// gives non-empty values, then starts a scan. After the scan has been started, the locally
        /// stored devices are bound.
        /// </summary>
        private async void getDeviceIDCMD()
        {
            // Cleared first. BindLocal at the end fills it again from the store.
            listdevice.Clear();

            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            // Looked up by order number, so BindOrder must have set orderNO first.
            SolutionCmdModel cmd = await _solutionService.GetSolutionCmdByOrderAsync(httpClientFactory, token, orderNO, Public.IsDecrypt);
            if (!string.IsNullOrEmpty(cmd.SendCmd))
            {
                QueryDeviceIDCMD = cmd.SendCmd;
            }

            if (!string.IsNullOrEmpty(cmd.ReturnKey))
            {
                QueryDeviceIDKey = cmd.ReturnKey;
            }


            if (IsSocketScam)
            {
                // EnumListIP and EnumComputers are async void. Task.Run finishes once they yield,
                // so BindLocal below runs while the scan is still going.
                await Task.Run(async () => { EnumListIP(); });            
                
            }
            else
            {
                await Task.Run(async () => { EnumComputers(); });
            }

            // Replaces listdevice with the stored devices, whose IPs are blanked until the scan
            // finds them again.
            BindLocal();
        }

        /// <summary>
        /// Returns the barcode of the product with this ID in the current order, or "" when there
        /// is no product, it has no barcode, or the call throws.
        /// </summary>
        private async Task<string> GetProductBarByIdAsync(string prdID)
        {
            try
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                ProductModel model = await _productService.GetProductByIDAndOrderID(httpClientFactory, token, prdID, int.Parse(lblOrderId.Text));
                if (model != null)
                {
                    if (model.BarCode != null)
                    {
                        return model.BarCode;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// A device whose address stops answering keeps its row, with the IP blanked. Only the
        /// first row with that IP is cleared.
        /// </summary>
        private async void cleardeviceIP(String DeviceIP)
        {
            // Tested before the null check on the next line, and read on the UI thread, where this
            // runs through BeginInvoke.
            bool ipFound = listdevice.Any(t => t.DeviceIP == DeviceIP);
            if (listdevice != null && listdevice.Count > 0 & ipFound)
            {
                LocalDevice device = new LocalDevice();
                foreach (LocalDevice d in listdevice)
                {
                    if (d.DeviceIP == DeviceIP)
                    {
                        d.DeviceIP = "";
                        break;
                    }
                }

                // Rebinding shows the blank IP, and indexLastIPGrid restores the selected row.
                BindGrid(listdevice);
                await indexLastIPGrid();
            }
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke. A new device ID is added, selected if nothing
        /// is selected, given its stored manual result and auto-tested once. For a known ID only a
        /// changed IP triggers a new auto test, and an empty IP never does.
        /// </summary>
        private async void updatedeviceList(String DeviceIP,String deviceId,String devicebarno)
        {
            // Set before any check, so later SetTestResult calls read results for this ID.
            lblProductId.Text = deviceId;

            // do not already exist and deviceid is not zero
            bool isExit = listdevice.Any(m => m.DeviceID == deviceId);

            if (!isExit)
            {
                // Only the first device found becomes the selection. Later finds leave it alone.
                if (selectDeviceID == "")
                {
                    selectDeviceID = deviceId;
                }

                // Rows are added only with a barcode of more than one character.
                if (devicebarno != null && devicebarno.Length > 1)
                {
                    LocalDevice device = new LocalDevice
                    { 
                        DeviceID = deviceId,
                        DeviceIP = DeviceIP,
                        DeviceBarNo = devicebarno,
                        AutoTested = -1,
                        ManualTested = -1 
                    };
                    // listdevice keeps the device object. The grid shows it once BindGrid has
                    // rebound.
                    listdevice.Add(device);
                    
                    BindGrid(listdevice);
                    // Selects the row of selectDeviceID, which is this device only if it was the
                    // first one found.
                    await indexLastIPGrid();

                    string orderId = lblOrderId.Text;
                    LocalDeviceResult? result = await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == deviceId && t.OrderId == Convert.ToInt32(orderId) && t.ProcessId == Convert.ToInt32(ProcessId));
                    // Manual results survive a rescan: the stored ManualTested is carried over so
                    // the overall verdict can still become pass after the auto run.
                    if (result == null)
                    {
                        device.ManualTested = -1;
                    }
                    else
                    {
                        device.ManualTested = result.ManualTested;
                    }
                    // Short pause before the synchronous auto run starts on the UI thread.
                    await Task.Delay(100);
                    await AutotestDevice(device, true);
                }
            }
            else
            {
                // get the device information
                if (listdevice != null && listdevice.Count > 0)
                {
                    LocalDevice device = new LocalDevice();
                    foreach (LocalDevice d in listdevice)
                    {
                        if (d.DeviceID == deviceId)
                        {
                            // if exit ,update the IP
                            if (d.DeviceIP != DeviceIP)
                            {
                                // Example: a known device last seen at .105 and now reported at
                                // .107 gets the new IP and a full auto run. A report with the same
                                // IP only rebinds the grid.
                                d.DeviceIP = DeviceIP;
                                device = d;

                                string orderId = lblOrderId.Text;
                                if (!string.IsNullOrEmpty(DeviceIP))
                                {
                                    LocalDeviceResult? result = await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == deviceId && t.OrderId == Convert.ToInt32(orderId) && t.ProcessId == Convert.ToInt32(ProcessId));
                                    if (result == null)
                                    {
                                        device.ManualTested = -1;
                                    }
                                    else
                                    {
                                        device.ManualTested = result.ManualTested;
                                    }

                                    await AutotestDevice(device, true);
                                }
                            }

                            BindGrid(listdevice);
                            await indexLastIPGrid();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Declared async but has no await, so it runs to the end before the caller goes on.
        /// </summary>
        private async Task indexLastIPGrid()
        {
            foreach (DataGridViewRow row in ipGridView.Rows)
            {
                // Compares the DeviceID cell text. If no row matches, the selection and labels
                // stay as they were.
                if (row.Cells["DeviceID"].Value.ToString() == selectDeviceID)
                {
                    row.Selected = true;
                    ipGridView.CurrentCell = row.Cells[0];
                    lblProductId.Text = selectDeviceID;

                    //EMC 取IP
                    string strIP = ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();
                    lblDeviceIP.Text = strIP;

                    string strDeviceBarNo = ipGridView.CurrentRow.Cells["DeviceBarNo"].Value.ToString();
                    lblDeviceNo.Text = strDeviceBarNo;

                    // Not awaited. Both result lists reload in the background and repaint when
                    // done.
                    SetTestResult(TestMethod.Automatic);

                    SetTestResult(TestMethod.ManualWork);
                    break;
                }
            }
        }
        /// <summary>
        /// The server reply "0" means the ID is in no order. Otherwise it is "orderId;orderNo", and
        /// a match with this order or another one is refused.
        /// </summary>
        private async Task<bool> AddProduct(string sorderID, string sproductID)
        {
            // Registers sproductID in the order with an empty barcode after checking that no order
            // holds it yet. Returns true only when the product was created.
            IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

            ProductPostModel product = new ProductPostModel
            {
                OrderId = Convert.ToInt32(sorderID),
                BarCode = "",
                ProductId = sproductID
            };
            string validInOrder = await _productService.isInOrderValidProductAsync(httpClientFactory, token, product);
            if (validInOrder != "0")
            {
                // Example: reply "57;X" with sorderID "57" means the device is already in this
                // order. Reply "58;X" means it belongs to another order, whose number X is shown.
                if (validInOrder.Split(";")[0]== sorderID)
                {
                    MessageBox.Show("设备已经在该订单里录入过!", "提示");
                    return false;
                }

                if (validInOrder.Split(";")[0] != sorderID)
                {
                    MessageBox.Show("设备:"+sproductID+ "已经在另一个订单: "+ validInOrder.Split(";")[1] + " 里录入过，请丢到一边!" , "提示");
                    return false;
                }
            }

            // A failed creation shows a message and returns false, so getDeviceID does not add the
            // row.
            bool returnresult = await _productService.CreateProductAsync(httpClientFactory, token, product);
            if (returnresult)
            {
                return true;
            }
            else
            {
                MessageBox.Show("添加失败!", "提示");
                return false;
            }
        }

        /// <summary>
        /// The grid is rebound to a sorted copy, so later edits to listdevice show up only after
        /// another BindGrid.
        /// </summary>
        private void BindGrid(IList<LocalDevice> list)
        {
            // DataSource is cleared first, so the grid drops the rows of the previous list before
            // the new one is bound.
            ipGridView.ClearSelection();
            ipGridView.DataSource = null;

            // Bound to a new sorted list. Adding to or removing from listdevice afterwards does
            // not change the grid's rows.
            ipGridView.DataSource = list.OrderBy(t => t.DeviceID).ToList();

            // Fixes the display order to ID, barcode, IP, automatic, manual and overall, whatever
            // the designer order is.
            ipGridView.Columns["DeviceID"].DisplayIndex = 0;
            ipGridView.Columns["DeviceID"].MinimumWidth = 130;
            ipGridView.Columns["DeviceBarNo"].DisplayIndex = 1;
            ipGridView.Columns["DeviceIP"].DisplayIndex = 2;
            ipGridView.Columns["autotested"].DisplayIndex = 3;
            ipGridView.Columns["manualTested"].DisplayIndex = 4;
            ipGridView.Columns["tested"].DisplayIndex = 5;

            // These headers replace the designer's. The manual column header becomes "手动测试".
            ipGridView.Columns["DeviceID"].HeaderCell.Value = "机器ID";

            ipGridView.Columns["DeviceBarNo"].HeaderCell.Value = "条形码";
            ipGridView.Columns["DeviceIP"].HeaderCell.Value = "设备IP";
            ipGridView.Columns["autotested"].HeaderCell.Value = "自动测试";
            ipGridView.Columns["manualTested"].HeaderCell.Value = "手动测试";
            ipGridView.Columns["tested"].HeaderCell.Value = "测试结果";
        }
       
        /// <summary>
        /// Probe for one IP during a scan. It marks the IP as busy while the request runs, then
        /// either adds or updates the device on the UI thread or clears the IP from the list. All
        /// grid work is marshalled through BeginInvoke because this runs on a pool thread.
        /// </summary>
        private async void getDeviceID(string IP)
        {            
            // The address stays busy only while the ID query runs.
            lock (CurrentTestIPList)
            {
                if (CurrentTestIPList.IndexOf(IP) == -1)
                {
                    CurrentTestIPList.Add(IP);
                }
            }

            string httpip = "http://" + IP;
            // Snapshot of the query path, so a later change by getDeviceIDCMD does not affect this
            // probe.
            string httpcmd = QueryDeviceIDCMD;


            IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

            // May wait up to the 30-second client timeout for an answer.
            string deviceId = await GetDeviceIDAsync(httpClientFactory, httpip + httpcmd);

            // The IP is released right after the ID query, before any product lookup, so a second
            // scan pass may probe it again.
            lock (CurrentTestIPList)
            {
                if (CurrentTestIPList.IndexOf(IP) != -1)
                {
                    CurrentTestIPList.Remove(IP);
                }
            }


            string deviceBarNo = "";
            // An empty ID is treated as no device, and the address is cleared from the grid below.
            if (deviceId != null && !string.IsNullOrEmpty(deviceId))
            {
                // Looks the ID up in this order. A product that is not null means the device
                // belongs to the order.
                ProductModel  p = await _productService.GetProductByIDAndOrderID(httpClientFactory, token, deviceId, int.Parse(lblOrderId.Text));
                if (p != null )
                {                 
                    // Only products known to the order for this ID are added with their barcode.
                    // updatedeviceList ignores a barcode of one character or less, so a product
                    // with no barcode is never added to the grid.
                    deviceBarNo = p?.BarCode;
                    if (frm != null)
                    {
                        if (this.IsHandleCreated)
                        {
                            // The delegate lets BeginInvoke pass the three strings.
                            // updatedeviceList then runs on the UI thread.
                            MyDelegate method = new MyDelegate(this.updatedeviceList);
                            frm.BeginInvoke(method, new object[] { IP, deviceId, deviceBarNo });                            
                        }
                    }
                }
                else if(canAutoAddDevice)
                {
                    bool isAdd =await AddProduct(lblOrderId.Text, deviceId);
                    if (isAdd && this.IsHandleCreated)
                    {
                        // p is null on this path, so the barcode passed on is null.
                        // updatedeviceList then skips adding the row.
                        deviceBarNo = p?.BarCode;
                        MyDelegate method2 = new MyDelegate(this.updatedeviceList);
                        frm.BeginInvoke(method2, new object[] { IP, deviceId, deviceBarNo });
                    }
                }
                else
                {
                    // Shown for 3000 ms, called from the pool thread this probe runs on.
                    AutoClosingMessageBox.Show(deviceId + "这个机器没有录入到这个订单里", "提示",3000);
                }                

                // Counted for every answered probe, whichever branch ran.
                pingcount++;
            }
            else
            {
                if (frm != null)
                {
                    if (this.IsHandleCreated)
                    {
                        UpdateIPDelegate method = new UpdateIPDelegate(cleardeviceIP);                     
                        frm.BeginInvoke(method, new object[] { IP });
                    }
                }

                pingcount++;
            }

            // In address-range mode, once as many probes have answered as the range length, a new
            // pass over the range starts. This keeps scanning until stopScam is set or the form
            // goes away. pingcount is reset at the start of each pass.
            if (!IsSocketScam && pingcount >= ScamNum)
            {
                await Task.Run(async () => { EnumComputers(); });
            }
        }
        /// <summary>
        /// Signature matches updatedeviceList, and UpdateIPDelegate below matches cleardeviceIP,
        /// because BeginInvoke takes a delegate and an argument array.
        /// </summary>
        private delegate void MyDelegate(String DeviceIP, String deviceId, string devicebarno);

        private delegate void UpdateIPDelegate(String DeviceIP);

        private string ipArea()
        {
            // Example: ScamIp "a.b.c.100" returns "a.b.c." and sets ScamIPStart to 100. A missing
            // or malformed setting throws into the catch. ScamNum then keeps its default of 10 if
            // its own parse threw, and the method returns "" when the address could not be split.
            string ipa = "";
            try
            {
                // ipList is not used further. The host entry lookup only adds a DNS call.
                IPAddress[] ipList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;

                ScamNum = int.Parse(_configuration.GetSection("AppSettings")["ScamNum"]);
                ScamIP = _configuration.GetSection("AppSettings")["ScamIp"];

                string[] ss = ScamIP.ToString().Split('.');
                ipa = ss[0] + "." + ss[1] + "." + ss[2] + ".";
                ScamIPStart = int.Parse(ss[3]);

                return ipa;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return ipa;
            }

        }

        /// <summary>
        /// Loads the selected product's stored results for this process into the two result lists,
        /// then repaints. The product is identified by lblProductId, so that label must be set
        /// before this is called.
        /// </summary>
        private async Task SetTestResult(TestMethod testMethod)
        {
            // One query serves both methods. Only the part for testMethod is kept, and the other
            // list is left as it was.
            IList<LocalTestResult> result = await _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == lblProductId.Text && t.ProcessId == Convert.ToInt32(ProcessId));
            if (testMethod == TestMethod.Automatic)
            {
                listResultModel = result.Where(t => t.TestMethod == 1).Select(t => new ResultModel
                {
                    Cmd = t.SendCmd,
                    OrderSort = t.OrderSort,
                    Value = t.Value,
                    Cmdvalue = t.CmdValue,
                    Cmdname = t.CmdName
                }).ToList();

                // Refresh repaints the grid, and the CellFormatting handler reads the new list.
                dtGridView.Refresh();                

            }
            else
            {
                listManulResultModel = result.Where(t => t.TestMethod == 2).Select(t => new ResultModel
                {
                    Cmd = t.SendCmd,
                    OrderSort = t.OrderSort,
                    Value = t.Value,
                    Cmdvalue = t.CmdValue,
                    Cmdname = t.CmdName
                }).ToList();

                dtManual.Refresh();
            }


        }

        /// <summary>
        /// The values 0, 1 and -1 map to fail, pass and testing. Anything else shows "not started".
        /// The colour is green for any non-zero value, so -1 is also shown in green.
        /// </summary>
        private void ipGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The three blocks below are the same except for the column they format.
            if (ipGridView.Columns[e.ColumnIndex].Name.ToLower() == "tested" && e.RowIndex >= 0)
            {
                object value = e.Value;

                string result = "未开始...";
                if (Convert.ToInt32(value) == 0)
                {
                    result = "不通过";
                }
                else if (Convert.ToInt32(value) == 1)
                {
                    result = "通过";
                }
                else if (Convert.ToInt32(value) == -1)
                {
                    result = "正在测试";
                }

                // Convert.ToBoolean is true for any non-zero number.
                e.CellStyle.ForeColor = Convert.ToBoolean(value) ? Color.Green : Color.Red;

                e.Value = result;
            }

            if (ipGridView.Columns[e.ColumnIndex].Name.ToLower() == "autotested" && e.RowIndex >= 0)
            {
                object value = e.Value;

                string result = "未开始...";
                if (Convert.ToInt32(value) == 0)
                {
                    result = "不通过";
                }
                else if (Convert.ToInt32(value) == 1)
                {
                    result = "通过";
                }
                else if (Convert.ToInt32(value) == -1)
                {
                    result = "正在测试";
                }

                e.CellStyle.ForeColor = Convert.ToBoolean(value) ? Color.Green : Color.Red;

                e.Value = result;
            }

            if (ipGridView.Columns[e.ColumnIndex].Name.ToLower() == "manualtested" && e.RowIndex >= 0)
            {
                object value = e.Value;

                string result = "未开始...";
                if (Convert.ToInt32(value) == 0)
                {
                    result = "不通过";
                }
                else if (Convert.ToInt32(value) == 1)
                {
                    result = "通过";
                }
                else if (Convert.ToInt32(value) == -1)
                {
                    result = "正在测试";
                }

                e.CellStyle.ForeColor = Convert.ToBoolean(value) ? Color.Green : Color.Red;

                e.Value = result;
            }
        }

        /// <summary>
        /// VLC is released on a pool thread so that Stop does not block the closing UI. Setting
        /// stopScam ends the address-range scan loop.
        /// </summary>
        private void ProductTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The closure reads mp and libVLC when it runs, so it releases whatever they hold at
            // that moment.
            Task.Run(async () =>
            {
                if (mp != null)
                {
                    // Stop playing 
                    if (mp.IsPlaying)
                    {
                        mp.Stop();
                    }

                    // Free the media
                    mp.Dispose();
                    mp = null;
                    libVLC.Dispose();
                    libVLC = null;
                }
            });

            // Ends an address-range loop at its next address.
            stopScam = true;

            // The external database is released only if init70MaiSQL created it.
            if (SQLfor70Mai != null)
            {
                close70MaiSQL();
            }

        }

        /// <summary>
        /// The value and pass columns look up results by command name through the row index into
        /// the automatic subset of Cmdlist. This assumes the grid rows are in the same order as
        /// Cmdlist filtered by TestMethod 1, which is how BindData binds them.
        /// </summary>
        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Data column: shows the stored reading for the command in this row.
            if (dtGridView.Columns[e.ColumnIndex].Name == "testvalue" && e.RowIndex >= 0)
            {
                // Example: with 3 stored results, rows 0 to 2 are looked up, and from row 3 on the
                // bound CmdValue is shown.
                if (listResultModel.Count != 0 && listResultModel.Count >= e.RowIndex + 1)
                {
                    if (Cmdlist.Count > 0)
                    {
                        // The automatic subset is rebuilt for every formatted cell.
                        SolutionCmdModel cmd = Cmdlist.Where(t => t.TestMethod == 1).ToList()[e.RowIndex];

                        ResultModel? result =
                                listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);                     
                        e.Value = result != null ? result.Cmdvalue : "";
                    }
                }
            }
            else if (dtGridView.Columns[e.ColumnIndex].Name == "testOK" && e.RowIndex >= 0)
            {
                string result = "未开始...";
                object value = e.Value;
                // Without stored results every row shows "未开始..." (not started).
                if (listResultModel.Count != 0 && value!=null)
                {
                    // The testOK column is bound to SendCmd, so a match with testAgainCmd marks
                    // the row being re-tested.
                    if(e.Value!=null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = System.Drawing.Color.Red;
                        e.Value = "正在测试";              
                    }
                    else
                    {
                        SolutionCmdModel cmd = Cmdlist.Where(t => t.TestMethod == 1).ToList()[e.RowIndex];

                        ResultModel? model =
                                     listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                        // The stored Value is the pass flag, which the branches below turn into
                        // text.
                        e.Value = model != null ? model.Value : "";

                        if (model != null && e.Value!=null)
                        {
                            if (Convert.ToInt32(e.Value) == 0)
                            {
                                result = "不通过";
                            }
                            else if (Convert.ToInt32(e.Value) == 1)
                            {
                                result = "通过";
                            }
                            else if (Convert.ToInt32(e.Value) == -1)
                            {
                                result = "正在测试";
                            }

                            // Only 1 is green. 0 and -1 are red.
                            e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;

                            e.Value = result;
                        }
                    }
                }
                else
                {
                    e.Value = result;
                }
            }
        }

        /// <summary>
        /// Closes the video first and stops scanning, so no new results are written while the
        /// upload runs. SubmitLocalTestResult is async void, so this handler returns before the
        /// upload ends.
        /// </summary>
        private async void btnSubmit_Click(object sender, EventArgs e)
        {

            if(panelvideo.Visible)
                btnclose.PerformClick();

            // Shows the stopped state and ends the address-range loop before the upload starts.
            btnAdd.Text = "开始扫描";
            stopScam = true;
            int orderId = Convert.ToInt32(lblOrderId.Text);
            int deviceModeId = Convert.ToInt32(lblDeviceMode.Text);

            SubmitLocalTestResult(orderId, deviceModeId);
        }

        private void btnMulTest_Click(object sender, EventArgs e)
        {
        }

        private void showRTSPvideo(string deviceIP)
        {
            if (!DesignMode)
            {
                // Core.Initialize runs on every call unless the form is in the designer.
                LibVLCSharp.Shared.Core.Initialize();
            }

            // A player already made by initVLC is reused.
            if (libVLC == null)
            {
                libVLC = new LibVLC();
                mp = new MediaPlayer(libVLC);
                this.videoView1.MediaPlayer = mp;                
            }

            string strURL = "rtsp://"+ deviceIP + rtsp;


            // A new Media is made on each call, and the player switches to it.
            Media media = new Media(libVLC, new Uri(strURL)); 
            // Sound is muted for the preview.
            mp.Volume = 0;
            mp.Play(media);

            panelvideo.Visible = true;

        }

        /// <summary>
        /// Stores the video result under the RTSP command's Id as its order number and then moves
        /// to the next manual item. The NG button stores "0" and does not move on.
        /// </summary>
        private void btnrtspOK_Click(object sender, EventArgs e)
        {
            string ProductId = lblProductId.Text;
            string barCode = lblDeviceNo.Text;

            // Saved as a manual result (method 2) for the product in lblProductId, with no
            // reading.
            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), ProductId, rtspCmdName, rtsp, "1", "", rtspid, 2, barCode);
            SetTestResult(TestMethod.ManualWork);
            // Continues after CurrentTestOrderSort, the manual item that opened the preview.
            ManualTestNext();
        }

        private void btnrtspNo_Click(object sender, EventArgs e)
        {
            string ProductId = lblProductId.Text;
            string barCode = lblDeviceNo.Text;

            // The preview stays open, so the operator can still switch to OK.
            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), ProductId, rtspCmdName, rtsp, "0", "", rtspid, 2, barCode);
            SetTestResult(TestMethod.ManualWork);
        }

        //手动测试 按钮事件
        private async void dtManual_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Same guards as the automatic re-test, but for the manual grid's button column
            // btncInput.
            if (ipGridView.CurrentRow != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString() != null && ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString().Length > 2 && dtManual.Columns[e.ColumnIndex].Name == "btncInput" && e.RowIndex >= 0)
            {
                dtGridView.Enabled = false;
                ipGridView.Enabled = false;
                dtManual.Enabled = false;

                // The device labels are refreshed from the selected row, so the result is stored
                // for that device.
                if (this.ipGridView.CurrentRow.Cells["DeviceID"].Value != null)
                {
                    selectDeviceID = this.ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                    lblProductId.Text = selectDeviceID;
                }

                string deviceIP = ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();
                lblDeviceIP.Text = deviceIP;

                if (ipGridView.CurrentRow.Cells["DeviceBarNo"].Value != null)
                {
                    string devicebarno = ipGridView.CurrentRow.Cells["DeviceBarNo"].Value.ToString();
                    lblDeviceNo.Text = devicebarno;
                }

                


                DataGridViewCellCollection cells = dtManual.CurrentRow.Cells;

                // Kept so that ManualTestNext starts after this item.
                CurrentTestOrderSort = Convert.ToInt32(dtManual.CurrentRow.Cells["序号"].Value.ToString());
                testAgainCmd = dtManual.CurrentRow.Cells["SendCmd1"].Value.ToString();
                int orderId= Convert.ToInt32(lblOrderId.Text);
                int deviceModeId= Convert.ToInt32(lblDeviceMode.Text);
                string TestMode = dtManual.CurrentRow.Cells["TestMode"].Value.ToString();
                string sendCmd1 = dtManual.CurrentRow.Cells["SendCmd1"].Value.ToString();
                string cmdName = dtManual.CurrentRow.Cells["CmdName"].Value.ToString();
                // The hidden cId column holds the command Id, which is also stored as the result's
                // order number.
                int sendCmdid = Convert.ToInt32(dtManual.CurrentRow.Cells["cId"].Value.ToString());

                // Reading text saved as CmdValue. It stays "" for HTTP items.
                string errcmdvalue = "";
                // The stream opens for every manual item while the panel is hidden and an RTSP
                // command exists, not only for the RTSP item.
                if (!this.panelvideo.Visible &&  rtsp!= "" )
                {
                    showRTSPvideo(deviceIP);
                }
                
                string productId = lblProductId.Text;
                string deviceBarNo = lblDeviceNo.Text;

                #region  
                string result = "";

                // TestMode is compared ignoring case.
                if (TestMode.ToLower() == "voltage")
                {

                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    SolutionCmdModel cmd = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sendCmdid, Public.IsDecrypt);
                    // This local frm hides the static frm field inside this block.
                    ProudctionAutoTestVoltage frm = ProudctionAutoTestVoltage.CreateInstrance(_serviceProvider, cmd);
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    // ShowDialog blocks until the operator closes the dialog.
                    frm.ShowDialog();
                    if (frm.DialogResult == DialogResult.OK)
                    {
                        result = "1";
                    }
                    else if (frm.DialogResult == DialogResult.No)
                    {
                        result = "0";
                    }
                    else
                    {
                        // Any close other than OK or No means "not decided", and no result is
                        // saved.
                        result = "";
                    }


                    if (result != "")
                    {
                        // Both dialog readings are stored as one text, in the form "电压:x;电流:y".
                        errcmdvalue = "电压:"+frm.diany.ToString()+";电流:"+frm.dianl.ToString();
                    }
                }
                else if(TestMode.ToLower() == "chargingcurrent")
                {
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    SolutionCmdModel cmd = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sendCmdid, Public.IsDecrypt);

                    ProudctionAutoTestDianliu frm = ProudctionAutoTestDianliu.CreateInstrance(_serviceProvider, cmd);
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.ShowDialog();
                    if (frm.DialogResult == DialogResult.OK)
                    {
                        result = "1";
                        
                    }
                    else if (frm.DialogResult == DialogResult.No)
                    {
                        result = "0";
                    }
                    else
                    {
                        result = "";
                    }

                    if (result != "")
                    {
                        errcmdvalue = "充电电流:" + frm.dianl.ToString();
                    }
                }
                else if (TestMode.Substring(0, 4).ToLower() == "rtsp")
                {
                    // RTSP items only open the preview. The result is saved later by the OK or NG
                    // button under the video.
                    dtGridView.Enabled = true;
                    ipGridView.Enabled = true;
                    dtManual.Enabled = true;

                    return;

                }
                else if (TestMode.Substring(0, 4).ToLower() == "http")
                {
                    // The command is fetched again by Id, so the dialog gets the server's current
                    // definition.
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    SolutionCmdModel cmd = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sendCmdid, Public.IsDecrypt);
                    ProductManualTest frm;
                    // CmdAttr 3 items may start only when every automatic row and every other
                    // manual row shows a pass. After an OK, the automatic checks are run again
                    // with ManualTested = 1 so that the device's overall verdict is refreshed.
                    if (cmd.CmdAttr == 3)
                    {
                        //自动刷新
                        int dtAllOK = 1;
                        // Reads the formatted text of every automatic row, so all of them must
                        // show "通过".
                        foreach (DataGridViewRow _row in dtGridView.Rows)
                        {
                            if (_row.Cells["testOK"].FormattedValue.ToString() != "通过")
                            {
                                dtAllOK = 0;
                            }
                        }

                        int dtManualAllOK = 1;
                        foreach (DataGridViewRow _rowManual in dtManual.Rows)
                        {
                            // The clicked row itself is excluded, so a failed earlier try of this
                            // item does not block a re-run.
                            if (_rowManual.Index != e.RowIndex && _rowManual.Cells["testResult"].FormattedValue.ToString() != "通过")
                            {
                                dtManualAllOK = 0;
                            }
                        }

                        if (dtAllOK == 1 && dtManualAllOK == 1)
                        {
                            
                            string httpip = "http://" + deviceIP;

                            lock (CurrentTestIPList)
                            {
                                if (CurrentTestIPList.IndexOf(deviceIP) == -1)
                                {
                                    CurrentTestIPList.Add(deviceIP);
                                }
                            }

                            // The dialog gets the fetch type as text, the device base URL and the
                            // full command.
                            frm = new ProductManualTest(
                                ifetchType.ToString(),
                                httpip,
                                cmd);
                            frm.StartPosition = FormStartPosition.CenterScreen;
                            frm.ShowDialog();

                            if (frm.DialogResult == DialogResult.OK)
                            {
                                result = "1";

                                lock (CurrentTestIPList)
                                {
                                    if (CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    {
                                        CurrentTestIPList.Remove(deviceIP);
                                    }
                                }

                                // The preview is closed on the UI thread once the dialog has
                                // returned OK.
                                if (this.IsHandleCreated)
                                {
                                    this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        if (this.panelvideo.Visible)
                                        {
                                            btnclose.PerformClick();
                                        }
                                    }));

                                }

                                LocalDevice testDevice = new LocalDevice
                                {
                                    DeviceID = productId,
                                    DeviceIP = deviceIP,
                                    DeviceBarNo = deviceBarNo,
                                    ManualTested = 1
                                };

                                // Runs every automatic check again with ManualTested 1, which also
                                // saves a new device verdict.
                                await AutotestDevice(testDevice, true);
                                AutoClosingMessageBox.Show("正在重新刷新自动测试数据，请检查!", "提示", 3000);

                            }
                            else if (frm.DialogResult == DialogResult.No)
                            {
                                result = "0";
                                lock (CurrentTestIPList)
                                {
                                    if (CurrentTestIPList.IndexOf(deviceIP) != -1)
                                    {
                                        CurrentTestIPList.Remove(deviceIP);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The grids are enabled again here because the method returns right
                            // after the message.
                            dtGridView.Enabled = true;
                            ipGridView.Enabled = true;
                            dtManual.Enabled = true;


                            MessageBox.Show("测试项还未全部通过，不能进行:"+"\""+cmdName+"\"");
                            return;
                        }


                    }
                    else
                    {
                        string httpip = "http://" + deviceIP;

                        lock (CurrentTestIPList)
                        {
                            if (CurrentTestIPList.IndexOf(deviceIP) == -1)
                            {
                                CurrentTestIPList.Add(deviceIP);
                            }
                        }

                        frm = new ProductManualTest(
                            ifetchType.ToString(),
                            httpip,
                            cmd);
                        frm.StartPosition = FormStartPosition.CenterScreen;
                        frm.ShowDialog();

                        if (frm.DialogResult == DialogResult.OK)
                        {
                            result = "1";
                            lock (CurrentTestIPList)
                            {
                                if (CurrentTestIPList.IndexOf(deviceIP) !=-1)
                                {
                                    CurrentTestIPList.Remove(deviceIP);
                                }
                            }
                        }
                        else if (frm.DialogResult == DialogResult.No)
                        {
                            result = "0";
                            lock (CurrentTestIPList)
                            {
                                if (CurrentTestIPList.IndexOf(deviceIP) !=-1)
                                {
                                    CurrentTestIPList.Remove(deviceIP);
                                }
                            }
                        }

                    }
                }
                #endregion

                // Nothing is saved for an undecided dialog.
                if (result != null && result != "")
                {
                    SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), productId, cmdName, sendCmd1, result, errcmdvalue, sendCmdid, 2, deviceBarNo);
                    // Awaited so that the manual grid shows the new result before SumTestOK reads
                    // it.
                    await SetTestResult(TestMethod.ManualWork);

                }

                // Only the labels are copied. The flags are recomputed in SumTestOK from the
                // grids.
                LocalDevice device = new LocalDevice
                {
                    DeviceIP = lblDeviceIP.Text,
                    DeviceID = lblProductId.Text,
                    DeviceBarNo = lblDeviceNo.Text,
                };

                // Runs even when no result was saved, so the device verdict is rewritten from the
                // grids as they are.
                SumTestOK(device);

                dtGridView.Enabled = true;
                ipGridView.Enabled = true;
                dtManual.Enabled = true;

                // Moving on automatically happens only after a decided result. A cancelled dialog
                // leaves the operator on the same item.
                if(result != "")
                    ManualTestNext();
            }
        }

 

        /// <summary>
        /// Same lookup as for the automatic grid, but over the manual subset (TestMethod 2).
        /// </summary>
        private void dtManual_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (dtManual.Columns[e.ColumnIndex].Name == "testResult" && e.RowIndex >= 0)
            {
                string result = "未开始...";
                object value = e.Value;

                if (this.listManulResultModel.Count != 0 && value != null)
                {
                    // Row index into the manual subset, the list dtManual is bound to.
                    SolutionCmdModel cmd = Cmdlist.Where(t => t.TestMethod == 2).ToList()[e.RowIndex];

                    ResultModel? model =
                                 listManulResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = model != null ? model.Value : "";
                     
                    if (model != null && e.Value!=null)
                    {
                        if (Convert.ToInt32(e.Value) == 0)
                        {
                            result = "不通过";
                        }
                        else if (Convert.ToInt32(e.Value) == 1)
                        {
                            result = "通过";
                        }
                        else if (Convert.ToInt32(e.Value) == -1)
                        {
                            result = "正在测试";
                        }

                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;

                        e.Value = result;
                    }
                }
                else
                {
                    e.Value = result;
                }
            }
        }

        /// <summary>
        /// Clears the static instance so that CreateInstrance builds a new form next time.
        /// </summary>
        private void ProductTestForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the instance from inside its own FormClosed handler.
            frm.Dispose();
            frm = null;

        }

        private void tlpBottom_Paint(object sender, PaintEventArgs e)
        {

        }

        private async void ipGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            // Header clicks have RowIndex -1 and are ignored.
            if (e.RowIndex >= 0 )
            {
                string orderId = lblOrderId.Text;
                DataGridViewCellCollection cell = ipGridView.CurrentRow.Cells;
                // Updates selectDeviceID, so later rebinds come back to this row.
                selectDeviceID = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                lblProductId.Text = selectDeviceID;

                //EMC 取IP
                string strIP = ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();
                lblDeviceIP.Text = strIP;

                string devicebarno= ipGridView.CurrentRow.Cells["DeviceBarNo"].Value.ToString();
                lblDeviceNo.Text = devicebarno;

                SetTestResult(TestMethod.Automatic);
                SetTestResult(TestMethod.ManualWork);
            }
        }

        /// <summary>
        /// Entry point for socket discovery. Each reported IP is probed exactly as in a scan pass.
        /// </summary>
        public async void ReceiveIPMessage(string ip)
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    label1.Text = "正在扫描IP:" + ip;
                }));
            }

            // Runs the probe on a pool thread. getDeviceID is async void, so this returns as soon
            // as the probe yields.
            await Task.Run(() => { getDeviceID(ip);  return Task.CompletedTask; });

        }

        /// <summary>
        /// Incoming text messages are ignored. Only IP reports through ReceiveIPMessage are acted
        /// on.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
        }

        /// <summary>
        /// Stopping and disposing VLC run off the UI thread. The panel is hidden on the UI thread.
        /// </summary>
        private void btnclose_Click(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                if (mp != null)
                {
                    // Stop playing 
                    if (mp.IsPlaying)
                    {
                        mp.Stop();
                    }
                    // The panel is hidden only when a player existed. Without one nothing changes.
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() => panelvideo.Visible = false));
                    }
                    // Free the media
                    mp.Dispose();
                    mp = null;
                    libVLC.Dispose();
                    libVLC = null;
                }
            });
        }

        
        private void ipGridView_SelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps the video panel over the device grid, below its header, with 40 pixels left for
        /// the button bar.
        /// </summary>
        private void ProductTestForm_Resize(object sender, EventArgs e)
        {
            panelvideo.Width = ipGridView.Width;
            // Example with the designer sizes: a grid 539 high with a 46-pixel header gives a
            // 493-pixel panel and a 453-pixel video.
            panelvideo.Height = ipGridView.Height - ipGridView.ColumnHeadersHeight;
            panelvideo.Location = new Point(tableLayoutPanel3.Location.X + 5, tableLayoutPanel3.Location.Y + ipGridView.ColumnHeadersHeight + 1);
            videoView1.Width = panelvideo.Width;
            videoView1.Height = panelvideo.Height-40;
            videoView1.Update();
            button2.Text = "全屏幕";

        }

        private void videoView1_DoubleClick(object sender, EventArgs e)
        {
            
        }

        private void videoView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Switches the video between full form size and the grid area. The button text is what
        /// tracks the current mode.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if(button2.Text == "全屏幕")
            {
                panelvideo.Width = this.Width;
                // Full mode leaves 80 pixels of the form height unused and keeps 40 pixels of the
                // panel for the buttons.
                panelvideo.Height = this.Height - 80;
                videoView1.Width = panelvideo.Width;
                videoView1.Height = panelvideo.Height - 40;
                panelvideo.Location = new Point(0,0);
                videoView1.Update();
                button2.Text = "退出屏幕";

            }
            else
            {
                panelvideo.Width = ipGridView.Width;
                panelvideo.Height = ipGridView.Height - ipGridView.ColumnHeadersHeight;
                panelvideo.Location = new Point(tableLayoutPanel3.Location.X + 5, tableLayoutPanel3.Location.Y + ipGridView.ColumnHeadersHeight + 1);
                videoView1.Width = panelvideo.Width;
                videoView1.Height = panelvideo.Height - 40;
                videoView1.Update();
                button2.Text = "全屏幕";
            }

        }

        /// <summary>
        /// One-shot timer callback. It creates the VLC player on the UI thread about a second after
        /// the form is shown, then disposes the timer, so the 300000 ms period never fires.
        /// </summary>
        private void initVLC(object o )
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    if (!DesignMode)
                    {
                        LibVLCSharp.Shared.Core.Initialize();
                    }

                    if (libVLC == null)
                    {
                        libVLC = new LibVLC();
                        mp = new MediaPlayer(libVLC);
                        this.videoView1.MediaPlayer = mp;
                    }
                }));


            }
            (o as System.Threading.Timer).Dispose();

            // Clears only the parameter. The timer object was disposed on the line above.
            o = null;
        }

        private void ProductTestForm_Shown(object sender, EventArgs e)
        {
            // The constructor that takes only a callback passes the timer itself as the state,
            // which initVLC uses to dispose it.
            System.Threading.Timer time = new System.Threading.Timer(new System.Threading.TimerCallback(initVLC));
            // Due after 1000 ms. The 300000 ms period never comes round, because initVLC disposes
            // the timer on its first call.
            time.Change(1000, 300000);

        }

        private void ProductTestForm_Activated(object sender, EventArgs e)
        {
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer components, then lets the base form release the window and its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. A header panel holds the search box and the hidden labels that carry
        /// order, device mode and selected device. Below it a 53/47 split holds the device grid on
        /// the left and the automatic and manual command grids on the right. A bottom bar holds
        /// scan and submit, and a video panel sits over the device grid, hidden until a preview
        /// opens.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.tlpAccount = new TableLayoutPanel();
            this.tlpBottom = new TableLayoutPanel();
            this.txtIP = new Label();
            this.panel5 = new Panel();
            this.btnSubmit = new Button();
            this.btnAdd = new Button();
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.lblFetchType = new Label();
            this.lblDeviceNo = new Label();
            this.lblDeviceIP = new Label();
            this.lblProductId = new Label();
            this.lblDeviceMode = new Label();
            this.lblOrderNo = new Label();
            this.lblOrderId = new Label();
            this.btnClear = new Button();
            this.btnSearch = new Button();
            this.txtName = new TextBox();
            this.label2 = new Label();
            this.lblSolutionId = new Label();
            this.lblOder = new Label();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.ipGridView = new DataGridView();
            this.DeviceID = new DataGridViewTextBoxColumn();
            this.DeviceBarNo = new DataGridViewTextBoxColumn();
            this.deviceIP = new DataGridViewTextBoxColumn();
            this.autoTested = new DataGridViewTextBoxColumn();
            this.manualTested = new DataGridViewTextBoxColumn();
            this.tested = new DataGridViewTextBoxColumn();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.dtGridView = new DataGridView();
            this.no = new DataGridViewTextBoxColumn();
            this.测试内容 = new DataGridViewTextBoxColumn();
            this.testvalue = new DataGridViewTextBoxColumn();
            this.testOK = new DataGridViewTextBoxColumn();
            this.btnInput = new DataGridViewButtonColumn();
            this.Id = new DataGridViewTextBoxColumn();
            this.SendCmd = new DataGridViewTextBoxColumn();
            this.panel6 = new Panel();
            this.dtManual = new DataGridView();
            this.序号 = new DataGridViewTextBoxColumn();
            this.CmdName = new DataGridViewTextBoxColumn();
            this.testResult = new DataGridViewTextBoxColumn();
            this.btncInput = new DataGridViewButtonColumn();
            this.TestMode = new DataGridViewTextBoxColumn();
            this.cId = new DataGridViewTextBoxColumn();
            this.ReturnKey = new DataGridViewTextBoxColumn();
            this.ReturnValue = new DataGridViewTextBoxColumn();
            this.ListenKey = new DataGridViewTextBoxColumn();
            this.ListenValue = new DataGridViewTextBoxColumn();
            this.ImgSrc = new DataGridViewTextBoxColumn();
            this.Param1 = new DataGridViewTextBoxColumn();
            this.Param2 = new DataGridViewTextBoxColumn();
            this.SendCmd1 = new DataGridViewTextBoxColumn();
            this.panel7 = new Panel();
            this.label4 = new Label();
            this.btnMulTest = new Button();
            this.panel8 = new Panel();
            this.label3 = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.button1 = new Button();
            this.panelvideo = new Panel();
            this.panel2 = new Panel();
            this.button2 = new Button();
            this.btnclose = new Button();
            this.btnrtspNo = new Button();
            this.btnrtspOK = new Button();
            this.videoView1 = new LibVLCSharp.WinForms.VideoView();
            this.tlpAccount.SuspendLayout();
            this.tlpBottom.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipGridView)).BeginInit();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView)).BeginInit();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtManual)).BeginInit();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panelvideo.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpAccount
            // 
            this.tlpAccount.BackColor = SystemColors.Window;
            this.tlpAccount.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.tlpAccount.ColumnCount = 1;
            this.tlpAccount.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpAccount.Controls.Add(this.tlpBottom, 0, 2);
            this.tlpAccount.Controls.Add(this.panel1, 0, 0);
            this.tlpAccount.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tlpAccount.Dock = DockStyle.Fill;
            this.tlpAccount.Location = new Point(0, 0);
            this.tlpAccount.Name = "tlpAccount";
            this.tlpAccount.RowCount = 3;
            this.tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 8.510638F));
            this.tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 85.106384F));
            this.tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 6.382979F));
            this.tlpAccount.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpAccount.Size = new Size(1328, 652);
            this.tlpAccount.TabIndex = 0;
            // 
            // tlpBottom
            // 
            this.tlpBottom.ColumnCount = 2;
            this.tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpBottom.Controls.Add(this.txtIP, 0, 0);
            this.tlpBottom.Controls.Add(this.panel5, 1, 0);
            this.tlpBottom.Dock = DockStyle.Fill;
            this.tlpBottom.Location = new Point(4, 612);
            this.tlpBottom.Name = "tlpBottom";
            this.tlpBottom.RowCount = 1;
            this.tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpBottom.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tlpBottom.Size = new Size(1320, 36);
            this.tlpBottom.TabIndex = 0;
            this.tlpBottom.Paint += new PaintEventHandler(this.tlpBottom_Paint);
            // 
            // txtIP
            // 
            this.txtIP.AutoSize = true;
            this.txtIP.Location = new Point(3, 0);
            this.txtIP.Name = "txtIP";
            this.txtIP.Size = new Size(0, 17);
            this.txtIP.TabIndex = 20;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btnSubmit);
            this.panel5.Controls.Add(this.btnAdd);
            this.panel5.Dock = DockStyle.Fill;
            this.panel5.Location = new Point(663, 3);
            this.panel5.Name = "panel5";
            this.panel5.Size = new Size(654, 30);
            this.panel5.TabIndex = 21;
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new Point(379, 1);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new Size(138, 23);
            this.btnSubmit.TabIndex = 1;
            this.btnSubmit.Text = "提交测试结果到服务器";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new EventHandler(this.btnSubmit_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(285, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 26);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "停止扫描";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Visible = false;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lblFetchType);
            this.panel1.Controls.Add(this.lblDeviceNo);
            this.panel1.Controls.Add(this.lblDeviceIP);
            this.panel1.Controls.Add(this.lblProductId);
            this.panel1.Controls.Add(this.lblDeviceMode);
            this.panel1.Controls.Add(this.lblOrderNo);
            this.panel1.Controls.Add(this.lblOrderId);
            this.panel1.Controls.Add(this.btnClear);
            this.panel1.Controls.Add(this.btnSearch);
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.lblSolutionId);
            this.panel1.Controls.Add(this.lblOder);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1320, 49);
            this.panel1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(951, 13);
            this.label1.Name = "label1";
            this.label1.Size = new Size(43, 17);
            this.label1.TabIndex = 17;
            this.label1.Text = "label1";
            // 
            // lblFetchType
            // 
            this.lblFetchType.AutoSize = true;
            this.lblFetchType.Location = new Point(806, 19);
            this.lblFetchType.Name = "lblFetchType";
            this.lblFetchType.Size = new Size(0, 17);
            this.lblFetchType.TabIndex = 16;
            this.lblFetchType.Visible = false;
            // 
            // lblDeviceNo
            // 
            this.lblDeviceNo.AutoSize = true;
            this.lblDeviceNo.Location = new Point(846, 16);
            this.lblDeviceNo.Name = "lblDeviceNo";
            this.lblDeviceNo.Size = new Size(0, 17);
            this.lblDeviceNo.TabIndex = 15;
            this.lblDeviceNo.Visible = false;
            // 
            // lblDeviceIP
            // 
            this.lblDeviceIP.AutoSize = true;
            this.lblDeviceIP.Location = new Point(803, 16);
            this.lblDeviceIP.Name = "lblDeviceIP";
            this.lblDeviceIP.Size = new Size(0, 17);
            this.lblDeviceIP.TabIndex = 14;
            this.lblDeviceIP.Visible = false;
            // 
            // lblProductId
            // 
            this.lblProductId.AutoSize = true;
            this.lblProductId.Location = new Point(852, 13);
            this.lblProductId.Name = "lblProductId";
            this.lblProductId.Size = new Size(0, 17);
            this.lblProductId.TabIndex = 13;
            this.lblProductId.Visible = false;
            // 
            // lblDeviceMode
            // 
            this.lblDeviceMode.AutoSize = true;
            this.lblDeviceMode.Location = new Point(750, 10);
            this.lblDeviceMode.Name = "lblDeviceMode";
            this.lblDeviceMode.Size = new Size(0, 17);
            this.lblDeviceMode.TabIndex = 12;
            this.lblDeviceMode.Visible = false;
            // 
            // lblOrderNo
            // 
            this.lblOrderNo.AutoSize = true;
            this.lblOrderNo.Location = new Point(732, 6);
            this.lblOrderNo.Name = "lblOrderNo";
            this.lblOrderNo.Size = new Size(0, 17);
            this.lblOrderNo.TabIndex = 11;
            this.lblOrderNo.Visible = false;
            // 
            // lblOrderId
            // 
            this.lblOrderId.AutoSize = true;
            this.lblOrderId.Location = new Point(707, 8);
            this.lblOrderId.Name = "lblOrderId";
            this.lblOrderId.Size = new Size(0, 17);
            this.lblOrderId.TabIndex = 10;
            this.lblOrderId.Visible = false;
            // 
            // btnClear
            // 
            this.btnClear.Location = new Point(555, 7);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(75, 23);
            this.btnClear.TabIndex = 9;
            this.btnClear.Text = "重置";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new Point(475, 8);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(75, 23);
            this.btnSearch.TabIndex = 8;
            this.btnSearch.Text = "查询";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // txtName
            // 
            this.txtName.Location = new Point(285, 10);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(179, 23);
            this.txtName.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(227, 13);
            this.label2.Name = "label2";
            this.label2.Size = new Size(56, 17);
            this.label2.TabIndex = 6;
            this.label2.Text = "条形码：";
            // 
            // lblSolutionId
            // 
            this.lblSolutionId.AutoSize = true;
            this.lblSolutionId.Location = new Point(486, 8);
            this.lblSolutionId.Name = "lblSolutionId";
            this.lblSolutionId.Size = new Size(0, 17);
            this.lblSolutionId.TabIndex = 4;
            this.lblSolutionId.Visible = false;
            // 
            // lblOder
            // 
            this.lblOder.AutoSize = true;
            this.lblOder.Location = new Point(42, 13);
            this.lblOder.Name = "lblOder";
            this.lblOder.Size = new Size(55, 17);
            this.lblOder.TabIndex = 0;
            this.lblOder.Text = "Order：";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 53.147995F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 46.852005F));
            this.tableLayoutPanel3.Controls.Add(this.ipGridView, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel4, 1, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(4, 60);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 533F));
            this.tableLayoutPanel3.Size = new Size(1320, 545);
            this.tableLayoutPanel3.TabIndex = 4;
            // 
            // ipGridView
            // 
            this.ipGridView.AllowUserToAddRows = false;
            this.ipGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.ipGridView.ColumnHeadersHeight = 46;
            this.ipGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.DeviceID,
            this.DeviceBarNo,
            this.deviceIP,
            this.autoTested,
            this.manualTested,
            this.tested});
            this.ipGridView.Dock = DockStyle.Fill;
            this.ipGridView.Location = new Point(3, 3);
            this.ipGridView.MultiSelect = false;
            this.ipGridView.Name = "ipGridView";
            this.ipGridView.ReadOnly = true;
            this.ipGridView.RowHeadersWidth = 82;
            this.ipGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.ipGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.ipGridView.Size = new Size(695, 539);
            this.ipGridView.TabIndex = 3;
            this.ipGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.ipGridView_CellFormatting);
            this.ipGridView.CellMouseClick += new DataGridViewCellMouseEventHandler(this.ipGridView_CellMouseClick);
            this.ipGridView.SelectionChanged += new EventHandler(this.ipGridView_SelectionChanged);
            // 
            // DeviceID
            // 
            this.DeviceID.DataPropertyName = "DeviceID";
            this.DeviceID.FillWeight = 150F;
            this.DeviceID.HeaderText = "机器ID";
            this.DeviceID.MinimumWidth = 10;
            this.DeviceID.Name = "DeviceID";
            this.DeviceID.ReadOnly = true;
            // 
            // DeviceBarNo
            // 
            this.DeviceBarNo.DataPropertyName = "DeviceBarNo";
            this.DeviceBarNo.HeaderText = "条形码";
            this.DeviceBarNo.MinimumWidth = 10;
            this.DeviceBarNo.Name = "DeviceBarNo";
            this.DeviceBarNo.ReadOnly = true;
            // 
            // deviceIP
            // 
            this.deviceIP.DataPropertyName = "DeviceIP";
            this.deviceIP.FillWeight = 90F;
            this.deviceIP.HeaderText = "设备IP";
            this.deviceIP.MinimumWidth = 10;
            this.deviceIP.Name = "deviceIP";
            this.deviceIP.ReadOnly = true;
            // 
            // autoTested
            // 
            this.autoTested.DataPropertyName = "AutoTested";
            this.autoTested.FillWeight = 80F;
            this.autoTested.HeaderText = "自动测试";
            this.autoTested.MinimumWidth = 10;
            this.autoTested.Name = "autoTested";
            this.autoTested.ReadOnly = true;
            // 
            // manualTested
            // 
            this.manualTested.DataPropertyName = "ManualTested";
            this.manualTested.FillWeight = 80F;
            this.manualTested.HeaderText = "人工测试";
            this.manualTested.MinimumWidth = 10;
            this.manualTested.Name = "manualTested";
            this.manualTested.ReadOnly = true;
            // 
            // tested
            // 
            this.tested.DataPropertyName = "Tested";
            this.tested.FillWeight = 90F;
            this.tested.HeaderText = "测试结果";
            this.tested.MinimumWidth = 10;
            this.tested.Name = "tested";
            this.tested.ReadOnly = true;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 85F));
            this.tableLayoutPanel4.Controls.Add(this.dtGridView, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.panel6, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.panel7, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.panel8, 0, 0);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(704, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel4.Size = new Size(613, 539);
            this.tableLayoutPanel4.TabIndex = 4;
            // 
            // dtGridView
            // 
            this.dtGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dtGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.no,
            this.测试内容,
            this.testvalue,
            this.testOK,
            this.btnInput,
            this.Id,
            this.SendCmd});
            this.dtGridView.Dock = DockStyle.Fill;
            this.dtGridView.Location = new Point(96, 4);
            this.dtGridView.Name = "dtGridView";
            this.dtGridView.ReadOnly = true;
            this.dtGridView.RowHeadersWidth = 50;
            this.dtGridView.Size = new Size(513, 262);
            this.dtGridView.TabIndex = 4;
            this.dtGridView.CellContentClick += new DataGridViewCellEventHandler(this.dtGridView_CellContentClick);
            this.dtGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dtGridView_CellFormatting);
            // 
            // no
            // 
            this.no.DataPropertyName = "OrderSort";
            this.no.HeaderText = "序号";
            this.no.MinimumWidth = 70;
            this.no.Name = "no";
            this.no.ReadOnly = true;
            this.no.Visible = false;
            // 
            // 测试内容
            // 
            this.测试内容.DataPropertyName = "CmdName";
            this.测试内容.HeaderText = "测试项";
            this.测试内容.MinimumWidth = 105;
            this.测试内容.Name = "测试内容";
            this.测试内容.ReadOnly = true;
            // 
            // testvalue
            // 
            this.testvalue.DataPropertyName = "CmdValue";
            this.testvalue.HeaderText = "数据";
            this.testvalue.MinimumWidth = 100;
            this.testvalue.Name = "testvalue";
            this.testvalue.ReadOnly = true;
            // 
            // testOK
            // 
            this.testOK.DataPropertyName = "SendCmd";
            this.testOK.HeaderText = "是否通过";
            this.testOK.MinimumWidth = 50;
            this.testOK.Name = "testOK";
            this.testOK.ReadOnly = true;
            // 
            // btnInput
            // 
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = "重新测试";
            this.btnInput.DefaultCellStyle = dataGridViewCellStyle1;
            this.btnInput.HeaderText = "重新测试";
            this.btnInput.MinimumWidth = 10;
            this.btnInput.Name = "btnInput";
            this.btnInput.ReadOnly = true;
            this.btnInput.Resizable = DataGridViewTriState.True;
            this.btnInput.Text = "重新测试";
            // 
            // Id
            // 
            this.Id.DataPropertyName = "Id";
            this.Id.HeaderText = "Id";
            this.Id.MinimumWidth = 10;
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            this.Id.Visible = false;
            // 
            // SendCmd
            // 
            this.SendCmd.DataPropertyName = "SendCmd";
            this.SendCmd.HeaderText = "SendCmd";
            this.SendCmd.MinimumWidth = 10;
            this.SendCmd.Name = "SendCmd";
            this.SendCmd.ReadOnly = true;
            this.SendCmd.Visible = false;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.dtManual);
            this.panel6.Dock = DockStyle.Fill;
            this.panel6.Location = new Point(96, 273);
            this.panel6.Name = "panel6";
            this.panel6.Size = new Size(513, 262);
            this.panel6.TabIndex = 8;
            // 
            // dtManual
            // 
            this.dtManual.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dtManual.ColumnHeadersHeight = 46;
            this.dtManual.Columns.AddRange(new DataGridViewColumn[] {
            this.序号,
            this.CmdName,
            this.testResult,
            this.btncInput,
            this.TestMode,
            this.cId,
            this.ReturnKey,
            this.ReturnValue,
            this.ListenKey,
            this.ListenValue,
            this.ImgSrc,
            this.Param1,
            this.Param2,
            this.SendCmd1});
            this.dtManual.Dock = DockStyle.Fill;
            this.dtManual.Location = new Point(0, 0);
            this.dtManual.Name = "dtManual";
            this.dtManual.ReadOnly = true;
            this.dtManual.RowHeadersWidth = 50;
            this.dtManual.Size = new Size(513, 262);
            this.dtManual.TabIndex = 7;
            this.dtManual.CellContentClick += new DataGridViewCellEventHandler(this.dtManual_CellContentClick);
            this.dtManual.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dtManual_CellFormatting);
            // 
            // 序号
            // 
            this.序号.DataPropertyName = "OrderSort";
            this.序号.FillWeight = 60F;
            this.序号.HeaderText = "序号";
            this.序号.MinimumWidth = 10;
            this.序号.Name = "序号";
            this.序号.ReadOnly = true;
            // 
            // CmdName
            // 
            this.CmdName.DataPropertyName = "CmdName";
            this.CmdName.FillWeight = 192F;
            this.CmdName.HeaderText = "测试项";
            this.CmdName.MinimumWidth = 10;
            this.CmdName.Name = "CmdName";
            this.CmdName.ReadOnly = true;
            // 
            // testResult
            // 
            this.testResult.DataPropertyName = "SendCmd";
            this.testResult.FillWeight = 80F;
            this.testResult.HeaderText = "是否通过";
            this.testResult.MinimumWidth = 10;
            this.testResult.Name = "testResult";
            this.testResult.ReadOnly = true;
            // 
            // btncInput
            // 
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = "重新测试";
            this.btncInput.DefaultCellStyle = dataGridViewCellStyle2;
            this.btncInput.HeaderText = "重新测试";
            this.btncInput.MinimumWidth = 10;
            this.btncInput.Name = "btncInput";
            this.btncInput.ReadOnly = true;
            this.btncInput.Resizable = DataGridViewTriState.True;
            this.btncInput.Text = "重新测试";
            // 
            // TestMode
            // 
            this.TestMode.DataPropertyName = "TestMode";
            this.TestMode.HeaderText = "TestMode";
            this.TestMode.MinimumWidth = 10;
            this.TestMode.Name = "TestMode";
            this.TestMode.ReadOnly = true;
            this.TestMode.Visible = false;
            // 
            // cId
            // 
            this.cId.DataPropertyName = "Id";
            this.cId.HeaderText = "cId";
            this.cId.MinimumWidth = 10;
            this.cId.Name = "cId";
            this.cId.ReadOnly = true;
            this.cId.Visible = false;
            // 
            // ReturnKey
            // 
            this.ReturnKey.HeaderText = "ReturnKey";
            this.ReturnKey.MinimumWidth = 10;
            this.ReturnKey.Name = "ReturnKey";
            this.ReturnKey.ReadOnly = true;
            this.ReturnKey.ToolTipText = "ReturnKey";
            this.ReturnKey.Visible = false;
            // 
            // ReturnValue
            // 
            this.ReturnValue.HeaderText = "ReturnValue";
            this.ReturnValue.MinimumWidth = 10;
            this.ReturnValue.Name = "ReturnValue";
            this.ReturnValue.ReadOnly = true;
            this.ReturnValue.ToolTipText = "ReturnValue";
            this.ReturnValue.Visible = false;
            // 
            // ListenKey
            // 
            this.ListenKey.DataPropertyName = "ListenKey";
            this.ListenKey.HeaderText = "ListenKey";
            this.ListenKey.MinimumWidth = 10;
            this.ListenKey.Name = "ListenKey";
            this.ListenKey.ReadOnly = true;
            this.ListenKey.Visible = false;
            // 
            // ListenValue
            // 
            this.ListenValue.DataPropertyName = "ListenValue";
            this.ListenValue.HeaderText = "ListenValue";
            this.ListenValue.MinimumWidth = 10;
            this.ListenValue.Name = "ListenValue";
            this.ListenValue.ReadOnly = true;
            this.ListenValue.Visible = false;
            // 
            // ImgSrc
            // 
            this.ImgSrc.DataPropertyName = "ImgSrc";
            this.ImgSrc.HeaderText = "ImgSrc";
            this.ImgSrc.MinimumWidth = 10;
            this.ImgSrc.Name = "ImgSrc";
            this.ImgSrc.ReadOnly = true;
            this.ImgSrc.Visible = false;
            // 
            // Param1
            // 
            this.Param1.DataPropertyName = "Param1";
            this.Param1.HeaderText = "Param1";
            this.Param1.MinimumWidth = 10;
            this.Param1.Name = "Param1";
            this.Param1.ReadOnly = true;
            this.Param1.Visible = false;
            // 
            // Param2
            // 
            this.Param2.DataPropertyName = "Param2";
            this.Param2.HeaderText = "Param2";
            this.Param2.MinimumWidth = 10;
            this.Param2.Name = "Param2";
            this.Param2.ReadOnly = true;
            this.Param2.Visible = false;
            // 
            // SendCmd1
            // 
            this.SendCmd1.DataPropertyName = "SendCmd";
            this.SendCmd1.HeaderText = "SendCmd1";
            this.SendCmd1.MinimumWidth = 10;
            this.SendCmd1.Name = "SendCmd1";
            this.SendCmd1.ReadOnly = true;
            this.SendCmd1.Visible = false;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.label4);
            this.panel7.Controls.Add(this.btnMulTest);
            this.panel7.Dock = DockStyle.Fill;
            this.panel7.Location = new Point(4, 273);
            this.panel7.Name = "panel7";
            this.panel7.Size = new Size(85, 262);
            this.panel7.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(3, 90);
            this.label4.Name = "label4";
            this.label4.Size = new Size(56, 17);
            this.label4.TabIndex = 1;
            this.label4.Text = "手动测试";
            this.label4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnMulTest
            // 
            this.btnMulTest.Location = new Point(1, 152);
            this.btnMulTest.Name = "btnMulTest";
            this.btnMulTest.Size = new Size(66, 23);
            this.btnMulTest.TabIndex = 0;
            this.btnMulTest.Text = "执行测试";
            this.btnMulTest.UseVisualStyleBackColor = true;
            this.btnMulTest.Visible = false;
            this.btnMulTest.Click += new EventHandler(this.btnMulTest_Click);
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.label3);
            this.panel8.Dock = DockStyle.Fill;
            this.panel8.Location = new Point(4, 4);
            this.panel8.Name = "panel8";
            this.panel8.Size = new Size(85, 262);
            this.panel8.TabIndex = 10;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(3, 102);
            this.label3.Name = "label3";
            this.label3.Size = new Size(56, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "自动测试";
            this.label3.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(200, 100);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Dock = DockStyle.Right;
            this.button1.Location = new Point(122, 3);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 94);
            this.button1.TabIndex = 0;
            this.button1.Text = "新建";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // panelvideo
            // 
            this.panelvideo.BackColor = Color.Black;
            this.panelvideo.Controls.Add(this.panel2);
            this.panelvideo.Controls.Add(this.videoView1);
            this.panelvideo.Location = new Point(8, 106);
            this.panelvideo.Name = "panelvideo";
            this.panelvideo.Size = new Size(690, 519);
            this.panelvideo.TabIndex = 10;
            this.panelvideo.Visible = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.btnclose);
            this.panel2.Controls.Add(this.btnrtspNo);
            this.panel2.Controls.Add(this.btnrtspOK);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(0, 472);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(690, 47);
            this.panel2.TabIndex = 11;
            // 
            // button2
            // 
            this.button2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.button2.Location = new Point(563, 12);
            this.button2.Name = "button2";
            this.button2.Size = new Size(72, 23);
            this.button2.TabIndex = 9;
            this.button2.Text = "全屏幕";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // btnclose
            // 
            this.btnclose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnclose.Location = new Point(456, 12);
            this.btnclose.Name = "btnclose";
            this.btnclose.Size = new Size(79, 23);
            this.btnclose.TabIndex = 8;
            this.btnclose.Text = "关闭预览";
            this.btnclose.UseVisualStyleBackColor = true;
            this.btnclose.Click += new EventHandler(this.btnclose_Click);
            // 
            // btnrtspNo
            // 
            this.btnrtspNo.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnrtspNo.ForeColor = Color.Red;
            this.btnrtspNo.Location = new Point(235, 12);
            this.btnrtspNo.Name = "btnrtspNo";
            this.btnrtspNo.Size = new Size(106, 23);
            this.btnrtspNo.TabIndex = 7;
            this.btnrtspNo.Text = "视频测试不通过";
            this.btnrtspNo.UseVisualStyleBackColor = true;
            this.btnrtspNo.Click += new EventHandler(this.btnrtspNo_Click);
            // 
            // btnrtspOK
            // 
            this.btnrtspOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnrtspOK.Location = new Point(56, 12);
            this.btnrtspOK.Name = "btnrtspOK";
            this.btnrtspOK.Size = new Size(96, 23);
            this.btnrtspOK.TabIndex = 6;
            this.btnrtspOK.Text = "视频测试通过";
            this.btnrtspOK.UseVisualStyleBackColor = true;
            this.btnrtspOK.Click += new EventHandler(this.btnrtspOK_Click);
            // 
            // videoView1
            // 
            this.videoView1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.videoView1.BackColor = Color.Black;
            this.videoView1.Location = new Point(0, 3);
            this.videoView1.MediaPlayer = null;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new Size(686, 463);
            this.videoView1.TabIndex = 2;
            this.videoView1.Text = "videoView1";
            this.videoView1.MouseDoubleClick += new MouseEventHandler(this.videoView1_MouseDoubleClick);
            // 
            // ProductTestComplex
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1328, 652);
            this.Controls.Add(this.panelvideo);
            this.Controls.Add(this.tlpAccount);
            this.Name = "ProductTestComplex";
            this.Text = "订单机器";
            this.Activated += new EventHandler(this.ProductTestForm_Activated);
            this.FormClosing += new FormClosingEventHandler(this.ProductTestForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.ProductTestForm_FormClosed);
            this.Load += new EventHandler(this.ProudctionMesForm_Load);
            this.Shown += new EventHandler(this.ProductTestForm_Shown);
            this.Resize += new EventHandler(this.ProductTestForm_Resize);
            this.tlpAccount.ResumeLayout(false);
            this.tlpBottom.ResumeLayout(false);
            this.tlpBottom.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipGridView)).EndInit();
            this.tableLayoutPanel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView)).EndInit();
            this.panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtManual)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panelvideo.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private TableLayoutPanel tlpAccount;
        private TableLayoutPanel tlpBottom;
        private Panel panel1;
        private Label lblOder;
        private TableLayoutPanel tableLayoutPanel1;
        private Button button1;
        private Label lblSolutionId;
        private Button btnSearch;
        private TextBox txtName;
        private Label label2;
        private Button btnClear;
        /// <summary>
        /// Holds the order id that many methods read back with Convert.ToInt32.
        /// </summary>
        private Label lblOrderId;
        private Button btnAdd;
        private TableLayoutPanel tableLayoutPanel3;
        private DataGridView dtGridView;
        private Label txtIP;
        private Label lblOrderNo;
        private TableLayoutPanel tableLayoutPanel4;
        /// <summary>
        /// Hidden label holding the device mode id used by saves and submit.
        /// </summary>
        private Label lblDeviceMode;
        /// <summary>
        /// Hidden label naming the selected product. SetTestResult and the result saves key on its
        /// text.
        /// </summary>
        private Label lblProductId;
        /// <summary>
        /// Hidden label with the selected device's IP.
        /// </summary>
        private Label lblDeviceIP;
        /// <summary>
        /// Hidden label with the selected device's barcode, saved with each result.
        /// </summary>
        private Label lblDeviceNo;
        private Panel panel5;
        private Button btnSubmit;
        private DataGridView dtManual;
        private Panel panel6;
        private Panel panel7;
        private Button btnMulTest;
        private Panel panel8;
        private Label label3;
        private Label label4;
        private Label lblFetchType;
        /// <summary>
        /// Shows the address currently being probed.
        /// </summary>
        private Label label1;
        private DataGridView ipGridView;
        private LibVLCSharp.WinForms.VideoView videoView1;
        /// <summary>
        /// Black panel holding the video and its buttons, placed over the device grid by the resize
        /// and full-screen handlers.
        /// </summary>
        private Panel panelvideo;
        /// <summary>
        /// Hidden column bound to OrderSort. The automatic re-test saves its value as the result's
        /// order number.
        /// </summary>
        private DataGridViewTextBoxColumn no;
        private DataGridViewTextBoxColumn 测试内容;
        private DataGridViewTextBoxColumn testvalue;
        /// <summary>
        /// Bound to SendCmd. dtGridView_CellFormatting replaces the shown text with the pass state.
        /// </summary>
        private DataGridViewTextBoxColumn testOK;
        private DataGridViewButtonColumn btnInput;
        private DataGridViewTextBoxColumn Id;
        private DataGridViewTextBoxColumn SendCmd;
        private DataGridViewTextBoxColumn DeviceID;
        private DataGridViewTextBoxColumn DeviceBarNo;
        private DataGridViewTextBoxColumn deviceIP;
        private DataGridViewTextBoxColumn autoTested;
        private DataGridViewTextBoxColumn manualTested;
        private DataGridViewTextBoxColumn tested;
        /// <summary>
        /// Visible column bound to OrderSort, read by ManualTestNext and the manual click handler.
        /// </summary>
        private DataGridViewTextBoxColumn 序号;
        private DataGridViewTextBoxColumn CmdName;
        /// <summary>
        /// Bound to SendCmd. dtManual_CellFormatting replaces the shown text with the pass state.
        /// </summary>
        private DataGridViewTextBoxColumn testResult;
        private DataGridViewButtonColumn btncInput;
        private DataGridViewTextBoxColumn TestMode;
        private DataGridViewTextBoxColumn cId;
        /// <summary>
        /// This column and ReturnValue below have no DataPropertyName, so their cells stay empty.
        /// </summary>
        private DataGridViewTextBoxColumn ReturnKey;
        private DataGridViewTextBoxColumn ReturnValue;
        private DataGridViewTextBoxColumn ListenKey;
        private DataGridViewTextBoxColumn ListenValue;
        private DataGridViewTextBoxColumn ImgSrc;
        private DataGridViewTextBoxColumn Param1;
        private DataGridViewTextBoxColumn Param2;
        /// <summary>
        /// Hidden SendCmd column that the manual click handler reads for testAgainCmd and the saved
        /// command.
        /// </summary>
        private DataGridViewTextBoxColumn SendCmd1;
        private Panel panel2;
        /// <summary>
        /// Its text is the full-screen state, reset to "全屏幕" by every resize.
        /// </summary>
        private Button button2;
        private Button btnclose;
        private Button btnrtspNo;
        private Button btnrtspOK;
    }
}
