/*
 * Runs production tests on up to three devices side by side, each with its own command grid, video
 * view and slot fields. On load the form reads the user's access token and whether the process
 * step allows automatic device adding. BindOrder loads the order, device mode and solution and
 * copies their connection and scan settings into GlobalVars, and BindData loads the test commands
 * into all three grids and picks out the RTSP command and the ok/no listen values.
 * ManualTestGrid1Next drives grid 1: it opens the next manual step or, once every row has a
 * result, uploads to MES for one app id, sends the finishing commands, saves the local result and
 * frees slot 1. The token must be set before BindOrder or BindData run, since every service call
 * passes it.
 */
using System.ComponentModel;
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam.Production;

public partial class ProductThreeTestForm : Form, IMessageReceiver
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

    private readonly ProductRequestModel requestModel;
    private string token;

    private string localIP;

    private string orderNO;

    /// <summary>
    /// Starts as true and is recomputed by BindOrder from the solution's scan type, which also
    /// toggles btnAdd.
    /// </summary>
    private bool IsSocketScam = true;

    /// <summary>
    /// Filled by BindData with every command for the order and process step; ManualTestGrid1Next
    /// reads it again to find the finishing command with TestMethod 3.
    /// </summary>
    private List<SolutionCmdModel> Cmdlist;

    //把设备列表分为：搜索到的设备listdevice和当前正在这个工位上测试的设备列表CurrentTestIPList
    private IList<LocalDevice> listdevice = new BindingList<LocalDevice>(); //搜索到设备结果列表
    private string QueryDeviceIDCMD = "";
    /// <summary>
    /// The key in a device reply under which the device id is expected.
    /// </summary>
    private string QueryDeviceIDKey = "uuid";
    private IList<string> CurrentTestIPList = new BindingList<string>();// 当前工位上测试的设备IP地址列表
    private List<TestResultDetailModel> listDetail = new();
    private List<ResultModel> listResultModel = new();
    private List<ResultModel> listResultModel2 = new();
    private List<ResultModel> listResultModel3 = new();

    private List<ResultModel> listManulResultModel = new();
    private string testAgainCmd = "";
    private string ipAd = "";
    private string selectDeviceID = "";
    private string ScamIP = "";
    private int ScamIPStart = 0;
    private int ScamNum = 10;
    private string rtsp = "";
    private string rtspmodel = "";
    private string rtspCmdName = "";
    private string okkeystr = "";
    private string nokeystr = "";
    private System.Threading.Timer timer;
    private int pingcount = 0;
    private bool stopScam = false;

    private int ifetchType = 1; //0:扫描连接;1:唤醒wifi1模式;2:subrate
    private string ProcessId = "";

    private int CurrentTestOrderSort1 = 0; // 当前需要人工测试的序号
    private int CurrentTestOrderSort2 = 0; // 当前需要人工测试的序号
    private int CurrentTestOrderSort3 = 0; // 当前需要人工测试的序号
    private string ChannelJson_for70Mai = "devchannel";
    private string Channel_for70Mai = "";
    private LibVLC libVLC;
    private MediaPlayer mp;
    private MediaPlayer copymp;
    private MediaPlayer mp2;
    private MediaPlayer copymp2;
    private MediaPlayer mp3;
    private MediaPlayer copymp3;
    private int rtspid;
    /// <summary>
    /// Slot fields come in threes, one per grid; slot 1's IP, device id and testing flag are
    /// cleared together once its result has been submitted.
    /// </summary>
    private string testip1 = "";
    private string testip2 = "";
    private string testip3 = "";
    private string deviceId1 = "";
    private string deviceId2 = "";
    private string deviceId3 = "";
    /// <summary>
    /// Set by checkCanAutoAdd from the process step's Param1.
    /// </summary>
    private bool canAutoAddDevice = false;
    private string barCode1 = "";
    private string barCode2 = "";
    private string barCode3 = "";

    /// <summary>
    /// BindOrder only ever sets this to true, so on a reused form it stays true for later orders.
    /// </summary>
    private bool is70Mail = false;

    private VLCForm extraVLCForm;

    private bool dotesting1 = false;
    private bool dotesting2 = false;
    private bool dotesting3 = false;

    private string resCode = "";

    private Label _placeholderLabel;
    private Label _placeholderLabe2;
    private Label _placeholderLabe3;

    private IContainer components;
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
    private Button btnSubmit;
    private Button btnAdd;
    private TableLayoutPanel tlpAccount;
    private TableLayoutPanel tableLayoutPanel1;
    private DataGridView dtGridView2;
    private DataGridView dtGridView3;
    private DataGridView dtGridView1;
    private VideoView videoView1;
    private VideoView videoView2;
    private VideoView videoView3;
    private DataGridViewTextBoxColumn TestMode;
    private DataGridViewTextBoxColumn GridView2testvalue;
    private DataGridViewTextBoxColumn 序号2;
    private DataGridViewTextBoxColumn CmdName2;
    private DataGridViewTextBoxColumn testvalue2;
    private DataGridViewTextBoxColumn testOK2;
    private DataGridViewButtonColumn dataGridViewButtonColumn2;
    private DataGridViewTextBoxColumn Id2;
    private DataGridViewTextBoxColumn SendCmd2;
    private DataGridViewTextBoxColumn testMethod2;
    private DataGridViewTextBoxColumn ReturnKey2;
    private DataGridViewTextBoxColumn ReturnValue2;
    private DataGridViewTextBoxColumn ListenKey2;
    private DataGridViewTextBoxColumn ListenValue2;
    private DataGridViewTextBoxColumn ImgSrc2;
    private DataGridViewTextBoxColumn Param1_2;
    private DataGridViewTextBoxColumn Param2_2;
    private DataGridViewTextBoxColumn TestCmdAttr2;
    private DataGridViewTextBoxColumn TestMode2;
    private DataGridViewTextBoxColumn 序号3;
    private DataGridViewTextBoxColumn CmdName3;
    private DataGridViewTextBoxColumn testvalue3;
    private DataGridViewTextBoxColumn testOK3;
    private DataGridViewButtonColumn dataGridViewButtonColumn1;
    private DataGridViewTextBoxColumn Id3;
    private DataGridViewTextBoxColumn SendCmd3;
    private DataGridViewTextBoxColumn testMethod3;
    private DataGridViewTextBoxColumn ReturnKey3;
    private DataGridViewTextBoxColumn ReturnValue3;
    private DataGridViewTextBoxColumn ListenKey3;
    private DataGridViewTextBoxColumn ListenValue3;
    private DataGridViewTextBoxColumn ImgSrc3;
    private DataGridViewTextBoxColumn Param1_3;
    private DataGridViewTextBoxColumn Param2_3;
    private DataGridViewTextBoxColumn TestCmdAttr3;
    private DataGridViewTextBoxColumn TestMode3;
    private DataGridViewTextBoxColumn 序号;
    private DataGridViewTextBoxColumn CmdName;
    private DataGridViewTextBoxColumn testvalue;
    private DataGridViewTextBoxColumn testOK;
    private DataGridViewButtonColumn btnInput;
    private DataGridViewTextBoxColumn Id;
    private DataGridViewTextBoxColumn SendCmd;
    private DataGridViewTextBoxColumn testMethod;
    private DataGridViewTextBoxColumn ReturnKey;
    private DataGridViewTextBoxColumn ReturnValue;
    private DataGridViewTextBoxColumn ListenKey;
    private DataGridViewTextBoxColumn ListenValue;
    private DataGridViewTextBoxColumn ImgSrc;
    private DataGridViewTextBoxColumn Param1;
    private DataGridViewTextBoxColumn Param2;
    private DataGridViewTextBoxColumn TestCmdAttr;
    private DataGridViewTextBoxColumn TestMode1;
    private Label label2;
    private TextBox textBox1;
    private TextBox textBoxResCode;
    private Label labResCode;
    private Button buttonSaveCode;

    /// <summary>
    /// GetService returns null for an unregistered type, so a missing registration only shows up
    /// later as a NullReferenceException on first use.
    /// </summary>
    public ProductThreeTestForm(ServiceProvider serviceProvider, string orderId, string processId)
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

        // The order id lives in the label text; BindData, BindOrder and ManualTestGrid1Next parse
        // it back with Convert.ToInt32, so it must be numeric.
        lblOrderId.Text = orderId;
        // Kept as a string and parsed in checkCanAutoAdd and BindData.
        ProcessId = processId;

        ipAd = ipArea();

        txtIP.Text = "本机IP：" + GlobalVars.localIP;

        label1.Text = "";

        // The response-code controls are shown only for the RENVERO app id, the same id that
        // triggers MES uploads.
        if (Public.AppID == Public.AppID_JWS)
        {
            labResCode.Visible = true;
            textBoxResCode.Visible = true;
            buttonSaveCode.Visible = true;
        }
    }

    /// <summary>
    /// Keeps a single form alive: a new one is built only when none exists or the last was
    /// disposed, otherwise the existing form is returned unchanged and the given order and process
    /// ids are not applied to it.
    /// </summary>
    public static ProductThreeTestForm CreateInstrance(ServiceProvider serviceProvider, string orderId, string processId)
    {
        if (frm == null || frm.IsDisposed)
        {
            frm = new ProductThreeTestForm(serviceProvider, orderId, processId);
            var screenWidth = Screen.PrimaryScreen.Bounds.Width;
            int screenHeight = Screen.PrimaryScreen.Bounds.Height;
            // Sized from the primary screen, for example 1920 by 1080 gives a form of 1820 by 880,
            // then centered.
            frm.Width = screenWidth - 100;
            frm.Height = screenHeight - 200;
            frm.StartPosition = FormStartPosition.CenterScreen;
        }

        return frm;
    }

    /// <summary>
    /// Fetches the logged-in user's token first, because every later service call passes it.
    /// </summary>
    private async void ProudctionMesForm_Load(object sender, EventArgs e)
    {
        try
        {
            var userInfo = await _userInfoService.GetUserInfo();
            if (userInfo != null)
            {
                token = userInfo.AccessToken;
                // checkCanAutoAdd is async void and not awaited, so loading finishes before
                // canAutoAddDevice is known and it reads false until the request returns.
                checkCanAutoAdd();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
            throw;
        }
    }

    private async void checkCanAutoAdd()
    {
        var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
        // Throws FormatException if the process id text is not numeric.
        var processId = Convert.ToInt32(ProcessId);
        var processDetail = await _productProcessService.GetProductProcessDetailAsync(httpClientFactory, token, processId);
        // Only the exact string "1" enables automatic adding; any other value, including null,
        // leaves it off.
        if (processDetail.Param1 == "1")
            canAutoAddDevice = true;
        else
            canAutoAddDevice = false;
    }

    /// <summary>
    /// Reloads the token, fetches the commands for this order and process step, binds the grids and
    /// records the special commands that later steps use.
    /// </summary>
    private async Task BindData()
    {
        var userInfo = await _userInfoService.GetUserInfo();
        if (userInfo != null)
        {
            token = userInfo.AccessToken;
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var orderId = lblOrderId.Text;
            // Public.IsDecrypt is passed through so the service decides whether command text is
            // decrypted.
            Cmdlist = await _solutionService.GetSolutionCmdByAndProcessStepAsync(httpClientFactory, token, Convert.ToInt32(orderId), Convert.ToInt32(ProcessId), Public.IsDecrypt);
            dtGridView1.AutoGenerateColumns = false;

            // Each grid gets its own ToList of the TestMethod 1 and 2 commands, so edits to one
            // grid's rows do not touch the others; TestMethod 3 commands stay out of the grids and
            // are sent at the end of a test.
            dtGridView1.DataSource = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList();
            dtGridView2.AutoGenerateColumns = false;
            dtGridView2.DataSource = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList();
            dtGridView3.AutoGenerateColumns = false;
            dtGridView3.DataSource = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList();


            // When several commands share an attribute the last one wins, because each match
            // overwrites the stored values.
            for (int i = 0; i < Cmdlist.Count; i++)
            {
                var item = Cmdlist[i];
                if (item.CmdAttr == 27)
                {
                    // CmdAttr 27 supplies the RTSP address, its display name, id and test mode.
                    rtsp = item.SendCmd;
                    rtspCmdName = item.CmdName;
                    rtspid = item.Id;
                    rtspmodel = item.TestMode;
                }
                else if (item.CmdAttr == 26)
                {
                    // CmdAttr 26 commands are told apart by ImgSrc: "ok" gives okkeystr and "no"
                    // gives nokeystr, both taken from ListenValue; any other ImgSrc is ignored.
                    if (item.ImgSrc == "ok")
                    {
                        okkeystr = item.ListenValue;
                    }
                    else if (item.ImgSrc == "no") nokeystr = item.ListenValue;
                }
            }
        }
    }

    /// <summary>
    /// Loads the order and follows it through device mode to solution, setting the global
    /// connection, fetch and scan settings before the device id command is loaded.
    /// </summary>
    private async Task BindOrder()
    {
        // An empty id or "0" means no order, so nothing is loaded and the scan settings keep their
        // defaults.
        if (!string.IsNullOrEmpty(lblOrderId.Text) && lblOrderId.Text != "0")
        {
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var orderId = Convert.ToInt32(lblOrderId.Text);
            var orderInfo = await _orderService.GetOrderDetailAsync(httpClientFactory, token, orderId);
            if (orderInfo != null)
            {
                orderNO = orderInfo.OrderNo;
                lblOrderNo.Text = orderInfo.OrderNo;
                lblOder.Text = orderInfo.OrderNo  + "订单";

                lblDeviceMode.Text = orderInfo.DeviceModeId.ToString();
                var modelInfo = await _solutionService.GetDeviceModeDetailAsync(httpClientFactory, token, orderInfo.DeviceModeId);
                // A missing device mode or solution ends the method here, leaving the order labels
                // filled but GlobalVars, IsSocketScam and btnAdd untouched and getDeviceIDCMD not
                // called.
                if (modelInfo == null)
                {
                    return;
                }
                var solutionInfo = await _solutionService.GetSolutionDetailAsync(httpClientFactory, token, modelInfo.SolutionId);
                if (solutionInfo == null)
                {
                    return;
                }

                // The solution's settings are copied into GlobalVars; ifetchType keeps its own
                // copy of FetchType for this form.
                GlobalVars.conncettype = solutionInfo.ConnectType;
                GlobalVars.FetchType = solutionInfo.FetchType;
                GlobalVars.scamtype = solutionInfo.ScamType;
                ifetchType = solutionInfo.FetchType;
                // A solution whose WriteSNType is with70Mai sets is70Mail.
                if (solutionInfo.WriteSNType == Convert.ToInt32(WriteSNType.with70Mai))
                {
                    is70Mail = true;
                }

                // In PC scan mode the shared device list is cleared so that devices from an
                // earlier order are not reused.
                if (GlobalVars.scamtype == Convert.ToInt32(ScamType.ByPCScam))
                {
                    //还需要在tabpage3中显示扫描到的设备列表出来，列表数量相同
                    GlobalVars.deviceIPlist.Clear(); //扫描模式需要清空设备列表
                }

                // The socket path sets IsSocketScam to true and hides manual adding. Every
                // other scan type sets it to false and shows btnAdd.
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

                // Runs only after every earlier lookup returned a value.
                await getDeviceIDCMD();
            }
        }
    }

    private async void BindLocal()
    {
    }

    private async void BindAfterUploadLocal()
    {
    }

    /// <summary>
    /// Advances grid 1 after a manual step: first it opens the next manual row that still needs
    /// input; only when no such row exists does it total the results and finish slot 1 for the
    /// given device IP.
    /// </summary>
    private async void ManualTestGrid1Next(string DeviceIP)
    {
        //表格1的工序人工参加表格序号最小的处理
        foreach (DataGridViewRow item in dtGridView1.Rows)
        {
            // Only manual rows, TestMethod 2, are considered for reopening; automatic rows are
            // skipped here.
            if (item.Cells["testMethod"].Value.ToString() == "2")
            {
                var testresult = item.Cells["testOK"].FormattedValue;
                if (testresult != null && !string.IsNullOrEmpty(testresult.ToString()))
                {
                    // A row with a result other than "通过" is reopened only if its step number is
                    // above CurrentTestOrderSort1, for example with CurrentTestOrderSort1 at 2 a
                    // failed step 3 is reopened but a failed step 1 is not.
                    if (testresult.ToString() != "通过" && CurrentTestOrderSort1 < Convert.ToInt32(item.Cells["序号"].Value.ToString()))
                    {
                        item.Selected = true;
                        dtGridView1.CurrentCell = item.Cells[1];
                        dtManual_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                }
                else
                {
                    // A manual row with no result yet is always opened, and the method returns
                    // after the first such row.
                    item.Selected = true;
                    dtGridView1.CurrentCell = item.Cells[1];
                    dtManual_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                     
                    return;
                }
            }
        }

        // testflag ends as 1 when every row is "通过", 0 when a row has another result, and -1 when
        // a row is empty; rows "通过", "失败", "" go 1, 0, -1, and -1 leads to no branch, so nothing
        // is submitted.
        int testflag = 1;
        foreach (DataGridViewRow item in dtGridView1.Rows)
        {
            string testresult = item.Cells["testOK"].FormattedValue?.ToString();
            if (!string.IsNullOrEmpty(testresult))

            {
                if (testresult != "通过")
                {
                    testflag = 0;
                }
            }
            else
            {
                testflag = -1; // 有人工的工序没有测试不做提交结果
                // The break makes an empty row override any failure already seen.
                break;
            }
        }

        if (testflag == 1)
        {
            // Stays false unless the MES app id is active, where it holds the upload outcome that
            // decides the final message.
            bool mesUpload1 = false;
            if (Public.AppID == Public.AppID_JWS)
            {
                mesUpload1 = await uploadTest1ResultTOMES(true);
            }

            // The video is stopped through BeginInvoke so the call runs on the UI thread, and only
            // if the window handle exists, since BeginInvoke needs one.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    stopRTSPVide1();
                });
            }

            // Only the first TestMethod 3 command is used; on a pass its SendCmd is sent to the
            // device.
            var autoItem = Cmdlist.Where(t => t.TestMethod == 3).ToList();
            if (autoItem.Count > 0)
            {
                var cmdItem = autoItem[0];
                if (cmdItem != null)
                {
                    var httpip = "http://" + DeviceIP;
                    // Several commands may be joined by ';', so "a;b" is sent as two requests, one
                    // after the other, each started through Task.Run.
                    if (cmdItem.SendCmd.Contains(";"))
                    {
                        var cmdlists = cmdItem.SendCmd.Split(';');
                        for (int i = 0; i < cmdlists.Count(); i++)
                        {
                            await Task.Run(async () =>
                            {
                                AutoTestCMD(httpip, cmdlists[i], "", "", "");
                            });
                        }
                    }
                    else
                    {
                        AutoTestCMD(httpip, cmdItem.SendCmd, "", "", "");
                    }
                }
            }

            // Order id and device mode are parsed back from the labels set by BindOrder; a
            // non-numeric label makes Convert.ToInt32 throw here.
            var committestresult = Convert.ToInt32(lblOrderId.Text);
            var devicetypeid = Convert.ToInt32(lblDeviceMode.Text);
            // The last argument, 1, marks the result as coming from slot 1.
            await SubmitLocalTestResult(committestresult, devicetypeid, deviceId1, 1);
            // Slot 1 is freed before any message appears, so a new device can take it even when
            // the MES upload failed.
            deviceId1 = "";
            testip1 = "";
            dotesting1 = false;


            // A failed MES upload shows a 60-second warning and replaces the pass message.
            if (Public.AppID == Public.AppID_JWS && !mesUpload1)
            {
                new TipMessage("测试数据无法提交到MES系统", "请停止测试!", 60000, dtGridView1.Width / 2, dtGridView1.Height / 2).Show(this);
                return;
            }

            new TipMessage("表格1机器测试通过!", "成功", 3000, dtGridView1.Width / 2, dtGridView1.Height / 2).Show(this);
        }
        else if (testflag == 0)
        {
            // Failure path: the same steps as a pass, uploaded with false.
            bool mesUpload1 = false;
            if (Public.AppID == Public.AppID_JWS)
            {
                mesUpload1 = await uploadTest1ResultTOMES(false);
            }
             
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    stopRTSPVide1();
                });
            }

            var outItem = Cmdlist.Where(t => t.TestMethod == 3).ToList();
            if (outItem.Count > 0)
            {
                var cmdItem = outItem[0];
                if (cmdItem != null)
                {
                    var httpip = "http://" + DeviceIP;
                    // On failure the finishing commands come from the command's ListenKey instead
                    // of its SendCmd, split on ';' the same way.
                    if (cmdItem.ListenKey.Contains(";"))
                    {
                        var cmdlist = cmdItem.ListenKey.Split(';');
                        for (int i = 0; i < cmdlist.Count(); i++)
                        {
                            await Task.Run(async () =>
                            {
                                AutoTestCMD(httpip, cmdlist[i], "", "", "");
                            });
                        }
                    }
                    else
                    {
                        AutoTestCMD(httpip, cmdItem.ListenKey, "", "", "");
                    }
                }
            }

            // A failed test is saved locally the same way as a pass, for slot 1.
            var committestresult = Convert.ToInt32(lblOrderId.Text);
            var devicetypeid = Convert.ToInt32(lblDeviceMode.Text);
            await SubmitLocalTestResult(committestresult, devicetypeid, deviceId1, 1);
            deviceId1 = "";
            testip1 = "";
            dotesting1 = false;

            if (Public.AppID == Public.AppID_JWS && !mesUpload1)
            {
                new TipMessage("测试数据无法提交到MES系统", "请停止测试!", 60000, dtGridView1.Width / 2, dtGridView1.Height / 2).Show(this);
                return;
            }

            // The failure message shows for 3 seconds, like the pass message.
            new TipMessage("表格1机器测试失败!", "失败", 3000, dtGridView1.Width / 2, dtGridView1.Height / 2).Show(this);
        }
    }
}
