/*
 * Shows the production test records for one order and process in a paged, read-only grid, and
 * opens an entry dialog for new records. The constructor resolves the services from the provider
 * and stores the order and process ids as text in hidden labels. Every load goes through BindData,
 * which reads those labels and the barcode box into the shared requestModel. It then fetches one
 * page from the MES service and copies the returned page, size and totals back into requestModel.
 * The paging buttons and the page box change requestModel.Page before calling BindData. Cell
 * formatting turns the IsPass flag and the Result JSON into display text.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using System.Net.Http;

namespace VELSANIA.DashCam.Production;

/// <summary>
/// All query and paging state lives in requestModel and the hidden labels, so any new way of
/// loading data should go through BindData rather than set the grid directly.
/// </summary>
public class FrmProductionVoltage : Form
{
    /// <summary>
    /// The provider is kept so that BindData and BindOrder can resolve IHttpClientFactory on each
    /// call, and so that btnPass_Click can hand the same provider to the entry dialog.
    /// </summary>
    private readonly ServiceProvider _serviceProvider = null;
    private readonly IOrderService _orderService;
    private readonly ISolutionService _solutionService;
    private readonly IProductProcessService _productProcessService;
    private readonly IUserInfoService _userInfoService;
    private readonly IProductMesService _productMesService;
    private readonly IConfiguration _configuration;
    /// <summary>
    /// This one request object is reused for every page load. Its Page, PageSize, TotalCount and
    /// TotalPages fields carry state from one reply to the next click.
    /// </summary>
    private readonly ProductMesRequestModel requestModel;
    private static FrmProductionVoltage? frm;
    private static ProudctionVoltageForm? frmVoltage;
    /// <summary>
    /// Holds the access token from the user info service. It is overwritten by the Load handler, by
    /// every BindData call and by BindOrder.
    /// </summary>
    private string token;
    /// <summary>
    /// orderId and processId arrive as strings and are kept only as label text. BindData, BindOrder
    /// and btnPass_Click parse them back to integers.
    /// </summary>
    public FrmProductionVoltage(ServiceProvider serviceProvider, string orderId, string processName,string processId)
    {
        // This must run before the label assignments below, because it creates those labels.
        InitializeComponent();
        _serviceProvider = serviceProvider;
        _orderService = _serviceProvider.GetService<IOrderService>();
        _solutionService = _serviceProvider.GetService<ISolutionService>();
        _productProcessService = _serviceProvider.GetService<IProductProcessService>();
        _userInfoService = _serviceProvider.GetService<IUserInfoService>();
        _productMesService = _serviceProvider.GetService<IProductMesService>();
        _configuration = _serviceProvider.GetService<IConfiguration>();
        requestModel = new ProductMesRequestModel();
        lblSolutionId.Text = processId;
        lblOrderId.Text = orderId;
        // Data is loaded only when a process id is given. The Load handler binds again once the
        // user's token is known.
        if (!string.IsNullOrEmpty(processId))
        {
            // Neither async void call is awaited. Each returns at its first await, so the
            // constructor finishes before any data arrives and both requests run side by side.
            BindData();
            BindOrder(processName);
        }
    }

    public static FrmProductionVoltage CreateInstrance(ServiceProvider serviceProvider, string orderId, string processName, string processId)
    {
        // The static field keeps only the most recently created instance and is replaced on each
        // call.
        frm = new FrmProductionVoltage(serviceProvider, orderId, processName,processId);
        return frm;
    }

    /// <summary>
    /// This handler is wired to this form's Load event in InitializeComponent. It binds only when
    /// GetUserInfo returns a user; if that user is null, nothing is loaded here.
    /// </summary>
    private async void FrmProductionWeight_Load(object sender, EventArgs e)
    {
        try
        {
            var user = await _userInfoService.GetUserInfo();
            if (user != null)
            {
                token = user.AccessToken;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// The search restarts at page 1 so the new barcode filter is shown from its first page. The
    /// barcode itself is read from txtName inside BindData.
    /// </summary>
    private void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            requestModel.Page = 1;
            BindData();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// Only the text box is cleared. The grid keeps its rows until the next search or page change
    /// sends the empty filter.
    /// </summary>
    private void btnClear_Click(object sender, EventArgs e)
    {
        txtName.Text = "";
    }

    /// <summary>
    /// This is async void, so the callers' try blocks catch only exceptions thrown before the first
    /// await. Later failures are caught and logged here.
    /// </summary>
    private async void BindData()
    {
        try
        {
            // The token is refreshed on every bind, so each page request uses the current user's
            // token.
            var user = await _userInfoService.GetUserInfo();
            if (user != null)
            {
                token = user.AccessToken;
                // The factory is resolved on each call and passed through to the service, which
                // builds its own client from it.
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var name = txtName.Text;
                // An empty barcode box is sent as "$$" rather than an empty string, so the request
                // never carries an empty ProductId.
                requestModel.ProductId = name == "" ? "$$" : name;
                var processId = lblSolutionId.Text;
                // An empty process id is sent as 0.
                requestModel.ProcessId = !string.IsNullOrEmpty(processId) ? Convert.ToInt32(processId) : 0;
                requestModel.Token = token;
                // lblOrderId must hold an integer here; it is set from the constructor's orderId.
                requestModel.OrderId = int.Parse(lblOrderId.Text);
                // Only the first request of a form instance uses the configured size; see the
                // copy-back after the reply.
                requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                var result = await _productMesService.GetProductMesPagedAsync(httpClientFactory, requestModel);
                // Automatic columns are turned off, so only the designer columns show, each bound
                // by its DataPropertyName.
                dtGridView.AutoGenerateColumns = false;
                // If the service returns null, reading result.Data throws. The exception is logged
                // by the catch below and the labels keep their old values.
                dtGridView.DataSource = result.Data;

                // These three labels fill the numbers between the fixed caption labels in panel3.
                lblPageSize.Text = result.PageSize.ToString();
                lblTotalPage.Text = result.TotalPages.ToString();
                lblTotalCount.Text = result.TotalItems.ToString();
                // Setting this text raises txtCurrentPage_TextChanged, which calls BindData again. The
                // second pass writes the same page number, and WinForms raises no TextChanged for
                // unchanged text, so the cycle stops there.
                txtCurrentPage.Text = result.PageIndex.ToString();
                // The page state is copied back from the server's reply, so the paging buttons work
                // from the page, size and totals the server actually returned, not the values that
                // were requested.
                requestModel.Page = result.PageIndex;
                // The next request reuses the server's page size in place of the configured
                // DefalutPageSize.
                requestModel.PageSize = result.PageSize;
                requestModel.TotalCount = result.TotalItems;
                requestModel.TotalPages = result.TotalPages;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// This is called only from the constructor. It puts the order number and process name into the
    /// title label lblOder.
    /// </summary>
    private async void BindOrder(string processName)
    {
        // An empty order id or "0" means no order, and the title label keeps its designer text.
        if (!string.IsNullOrEmpty(lblOrderId.Text)&&lblOrderId.Text!="0")
        {
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var orderid = Convert.ToInt32(lblOrderId.Text);
            var user = await _userInfoService.GetUserInfo();
            if (user != null)
            {
                token = user.AccessToken;
            }
            // If GetUserInfo returned null above, the token sent here is whatever value the field
            // already held.
            var order = await _orderService.GetOrderDetailAsync(httpClientFactory,token, orderid);
            if (order != null)
            {
                // Example: order number A1 and process "X" give "A1订单：X工序".
                lblOder.Text = order.OrderNo + "订单：" + processName + "工序";              
                // The designer's placeholder label is hidden once the title text is set.
                lblProcessName.Visible = false;
            }
        }       
    }

    private void btnFirst_Click(object sender, EventArgs e)
    {
        try
        {
            // Page is 0 until the first reply arrives, so First and Prev do nothing before data
            // has loaded.
            if (requestModel.Page != 1 && requestModel.Page > 0)
            {
                requestModel.Page = 1;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// Example: on page 3, Prev requests page 2. On page 1 the guard stops the click.
    /// </summary>
    private void btnPrev_Click(object sender, EventArgs e)
    {
        try
        {
            if (requestModel.Page != 1 && requestModel.Page > 0)
            {
                requestModel.Page -= 1;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// Example: on page 2 of 5, Next requests page 3. On page 5, Page equals TotalPages and the
    /// click does nothing.
    /// </summary>
    private void btnNext_Click(object sender, EventArgs e)
    {
        try
        {
            // TotalPages is 0 before the first reply, so Next and Last do nothing until data has
            // loaded.
            if (requestModel.Page < requestModel.TotalPages)
            {
                requestModel.Page += 1;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// Last jumps straight to the TotalPages value from the last reply. Example: on page 2 of 5, it
    /// requests page 5.
    /// </summary>
    private void btnLast_Click(object sender, EventArgs e)
    {
        try
        {
            if (requestModel.Page < requestModel.TotalPages)
            {
                requestModel.Page = requestModel.TotalPages;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// This fires both for typing and for BindData writing the returned page. A typed number above
    /// TotalPages is sent unchanged, and the box then shows whatever PageIndex the server returns.
    /// </summary>
    private void txtCurrentPage_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (!string.IsNullOrEmpty(txtCurrentPage.Text))
            {
                // An empty box keeps the previous page number but still rebinds.
                requestModel.Page = Convert.ToInt32(txtCurrentPage.Text);
            }
            BindData();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    //检验输入的只能是数字还有退格键。  
    private void txtCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar != (char)8)        //只能输入数字跟退格  
        {
            // Digits pass through unchanged. A key such as '-' or 'a' is swallowed, so typing
            // cannot produce a negative or non-numeric page.
            if ((e.KeyChar < '0') || (e.KeyChar > '9'))
            {
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// This runs for each displayed cell on every repaint, so the Column4 and Column5 cells of each
    /// visible row parse their JSON again each time.
    /// </summary>
    private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        try
        {
            // Column2 is bound to IsPass and shows 是 or 否 instead of True or False.
            if (dtGridView.Columns[e.ColumnIndex].Name == "Column2")
            {
                if (e.Value!=null)
                {
                    // Example: a bound value of true becomes 是, and false becomes 否.
                    var isPass= Convert.ToBoolean(e.Value);
                    var value= isPass?"是":"否";
                    e.Value = value;
                }
            }
            // Column4 and Column5 are both bound to the same Result JSON string. Each one
            // deserializes it and shows a single field: Remark here, Weight below.
            if (dtGridView.Columns[e.ColumnIndex].Name == "Column4")
            {
                if (e.Value != null)
                {
                    // Result must be JSON for ProductMesResultModel. Malformed text throws, and
                    // the catch below rethrows it.
                    var resultModel = JsonConvert.DeserializeObject<ProductMesResultModel>(e.Value.ToString());
                    e.Value = resultModel.Remark ;
                }
            }
            if (dtGridView.Columns[e.ColumnIndex].Name == "Column5")
            {
                if (e.Value != null)
                {
                    var resultModel = JsonConvert.DeserializeObject<ProductMesResultModel>(e.Value.ToString());
                    // Weight is converted to text so that the cell shows the number instead of the
                    // JSON string.
                    e.Value = resultModel.Weight.ToString();
                }
            }          
        }
        catch (Exception ex)
        {
            // The exception is written out and then rethrown, so a formatting error still reaches
            // the grid.
            Console.WriteLine(ex);
            throw;
        }
    }

    private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
        if (dtGridView.Columns[e.ColumnIndex].Name == "btnEdit" && e.RowIndex >= 0)
        {
            var cells = dtGridView.CurrentRow.Cells;
            var productMesId = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);
        }
    }

    /// <summary>
    /// The dialog is shown modally, so the grid is refreshed only after the user closes it.
    /// </summary>
    private void btnPass_Click(object sender, EventArgs e)
    {
        var orderId = Convert.ToInt32(lblOrderId.Text);
        var processId = Convert.ToInt32(lblSolutionId.Text);
        // The dialog gets the order and process parsed from the hidden labels, so both must be
        // numeric here.
        var voltageForm = ProudctionVoltageForm.CreateInstrance(_serviceProvider, orderId, processId, 0);
        // The dialog is centered on the screen, not on this form.
        voltageForm.StartPosition= FormStartPosition.CenterScreen;
        voltageForm.ShowDialog();
        // The list is reloaded only when the dialog closes with OK. Cancel leaves the grid as it
        // was.
        if (voltageForm.DialogResult == DialogResult.OK)
        {
            BindData();
        }
    }

    private void FrmProductionWeight_FormClosing(object sender, FormClosingEventArgs e)
    {
        // On close, every other open form is brought forward so none is left hidden behind this
        // one.
        foreach (Form childForm in Application.OpenForms)
        {
            childForm.BringToFront();
        }
    }

    /// <summary>
    /// This is the designer's component container. Dispose frees it along with the form.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.TableLayoutPanel tlpAccount;
    private System.Windows.Forms.TableLayoutPanel tlpBottom;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label lblOder;
    private System.Windows.Forms.DataGridView dtGridView;
    private System.Windows.Forms.Button btnPrev;
    private System.Windows.Forms.Button btnFirst;
    private System.Windows.Forms.Label lblPage;
    /// <summary>
    /// Both the user and BindData write this box, and each write triggers a bind through
    /// TextChanged.
    /// </summary>
    private System.Windows.Forms.TextBox txtCurrentPage;
    private System.Windows.Forms.Label lblTo;
    private System.Windows.Forms.Button btnLast;
    private System.Windows.Forms.Button btnNext;
    private System.Windows.Forms.Label lblShow;
    private System.Windows.Forms.Label lblPageSize;
    private System.Windows.Forms.Label lblShow2;
    private System.Windows.Forms.Label lblTotalPage;
    private System.Windows.Forms.Label lblShow3;
    private System.Windows.Forms.Label lblTotalCount;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Label label1;
    /// <summary>
    /// This hidden label holds the process id text that BindData and btnPass_Click parse.
    /// </summary>
    private System.Windows.Forms.Label lblSolutionId;
    private System.Windows.Forms.Label lblProcessName;
    private System.Windows.Forms.Button btnSearch;
    private System.Windows.Forms.TextBox txtName;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button btnClear;
    /// <summary>
    /// This hidden label holds the order id text. BindOrder treats empty text or "0" as no order.
    /// </summary>
    private System.Windows.Forms.Label lblOrderId;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Button btnPass;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
    /// <summary>
    /// CellFormatting finds Column2, Column4 and Column5 by Name. Renaming them here would stop the
    /// pass flag and the Result JSON from being turned into display text.
    /// </summary>
    private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
    /// <summary>
    /// This hidden column is bound to ProductProcessId, and CellContentClick reads it by the name
    /// Id.
    /// </summary>
    private System.Windows.Forms.DataGridViewTextBoxColumn Id;
    /// <summary>
    /// This hidden column carries the raw Result JSON alongside the two formatted columns that
    /// share the same property.
    /// </summary>
    private System.Windows.Forms.DataGridViewTextBoxColumn Result;

    /// <summary>
    /// Designer components are released only for an explicit Dispose, not when disposing is false.
    /// Form's own Dispose then releases the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a four-row table for the search bar, grid, paging bar and entry button, at 8, 80, 6
    /// and 6 percent of the height. It also subscribes every event handler above, so a renamed
    /// handler must be renamed in its subscription here.
    /// </summary>
    private void InitializeComponent()
    {
        tlpAccount = new System.Windows.Forms.TableLayoutPanel();
        tlpBottom = new System.Windows.Forms.TableLayoutPanel();
        panel4 = new System.Windows.Forms.Panel();
        btnPass = new System.Windows.Forms.Button();
        panel1 = new System.Windows.Forms.Panel();
        lblOrderId = new System.Windows.Forms.Label();
        btnClear = new System.Windows.Forms.Button();
        btnSearch = new System.Windows.Forms.Button();
        txtName = new System.Windows.Forms.TextBox();
        label2 = new System.Windows.Forms.Label();
        lblProcessName = new System.Windows.Forms.Label();
        lblSolutionId = new System.Windows.Forms.Label();
        lblOder = new System.Windows.Forms.Label();
        dtGridView = new System.Windows.Forms.DataGridView();
        tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
        panel2 = new System.Windows.Forms.Panel();
        btnLast = new System.Windows.Forms.Button();
        btnFirst = new System.Windows.Forms.Button();
        btnPrev = new System.Windows.Forms.Button();
        btnNext = new System.Windows.Forms.Button();
        lblTo = new System.Windows.Forms.Label();
        txtCurrentPage = new System.Windows.Forms.TextBox();
        lblPage = new System.Windows.Forms.Label();
        panel3 = new System.Windows.Forms.Panel();
        label1 = new System.Windows.Forms.Label();
        lblTotalCount = new System.Windows.Forms.Label();
        lblShow2 = new System.Windows.Forms.Label();
        lblShow = new System.Windows.Forms.Label();
        lblShow3 = new System.Windows.Forms.Label();
        lblPageSize = new System.Windows.Forms.Label();
        lblTotalPage = new System.Windows.Forms.Label();
        tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        button1 = new System.Windows.Forms.Button();
        Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Result = new System.Windows.Forms.DataGridViewTextBoxColumn();
        tlpAccount.SuspendLayout();
        tlpBottom.SuspendLayout();
        panel4.SuspendLayout();
        panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dtGridView).BeginInit();
        tableLayoutPanel2.SuspendLayout();
        panel2.SuspendLayout();
        panel3.SuspendLayout();
        SuspendLayout();
        // 
        // tlpAccount
        // 
        tlpAccount.BackColor = System.Drawing.SystemColors.Window;
        tlpAccount.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
        tlpAccount.ColumnCount = 1;
        tlpAccount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tlpAccount.Controls.Add(tlpBottom, 0, 3);
        tlpAccount.Controls.Add(panel1, 0, 0);
        tlpAccount.Controls.Add(dtGridView, 0, 1);
        tlpAccount.Controls.Add(tableLayoutPanel2, 0, 2);
        tlpAccount.Dock = System.Windows.Forms.DockStyle.Fill;
        tlpAccount.Location = new System.Drawing.Point(0, 0);
        tlpAccount.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        tlpAccount.Name = "tlpAccount";
        tlpAccount.RowCount = 4;
        tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
        tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 80F));
        tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6F));
        tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6F));
        tlpAccount.Size = new System.Drawing.Size(1968, 1061);
        tlpAccount.TabIndex = 0;
        // 
        // tlpBottom
        // 
        tlpBottom.ColumnCount = 2;
        tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tlpBottom.Controls.Add(panel4, 1, 0);
        tlpBottom.Dock = System.Windows.Forms.DockStyle.Fill;
        tlpBottom.Location = new System.Drawing.Point(7, 1000);
        tlpBottom.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        tlpBottom.Name = "tlpBottom";
        tlpBottom.RowCount = 1;
        tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
        tlpBottom.Size = new System.Drawing.Size(1954, 55);
        tlpBottom.TabIndex = 0;
        // 
        // panel4
        // 
        panel4.Controls.Add(btnPass);
        panel4.Dock = System.Windows.Forms.DockStyle.Fill;
        panel4.Location = new System.Drawing.Point(983, 5);
        panel4.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        panel4.Name = "panel4";
        panel4.Size = new System.Drawing.Size(965, 45);
        panel4.TabIndex = 0;
        // 
        // btnPass
        // 
        btnPass.Location = new System.Drawing.Point(800, 2);
        btnPass.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnPass.Name = "btnPass";
        btnPass.Size = new System.Drawing.Size(154, 42);
        btnPass.TabIndex = 0;
        btnPass.Text = "录入";
        btnPass.UseVisualStyleBackColor = true;
        btnPass.Click += btnPass_Click;
        // 
        // panel1
        // 
        panel1.Controls.Add(lblOrderId);
        panel1.Controls.Add(btnClear);
        panel1.Controls.Add(btnSearch);
        panel1.Controls.Add(txtName);
        panel1.Controls.Add(label2);
        panel1.Controls.Add(lblProcessName);
        panel1.Controls.Add(lblSolutionId);
        panel1.Controls.Add(lblOder);
        panel1.Dock = System.Windows.Forms.DockStyle.Fill;
        panel1.Location = new System.Drawing.Point(7, 6);
        panel1.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        panel1.Name = "panel1";
        panel1.Size = new System.Drawing.Size(1954, 74);
        panel1.TabIndex = 1;
        // 
        // lblOrderId
        // 
        lblOrderId.AutoSize = true;
        lblOrderId.Location = new System.Drawing.Point(1414, 15);
        lblOrderId.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblOrderId.Name = "lblOrderId";
        lblOrderId.Size = new System.Drawing.Size(0, 31);
        lblOrderId.TabIndex = 10;
        lblOrderId.Visible = false;
        // 
        // btnClear
        // 
        btnClear.Location = new System.Drawing.Point(1112, 4);
        btnClear.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnClear.Name = "btnClear";
        btnClear.Size = new System.Drawing.Size(150, 42);
        btnClear.TabIndex = 9;
        btnClear.Text = "重置";
        btnClear.UseVisualStyleBackColor = true;
        btnClear.Click += btnClear_Click;
        // 
        // btnSearch
        // 
        btnSearch.Location = new System.Drawing.Point(940, 4);
        btnSearch.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnSearch.Name = "btnSearch";
        btnSearch.Size = new System.Drawing.Size(150, 42);
        btnSearch.TabIndex = 8;
        btnSearch.Text = "查询";
        btnSearch.UseVisualStyleBackColor = true;
        btnSearch.Click += btnSearch_Click;
        // 
        // txtName
        // 
        txtName.Location = new System.Drawing.Point(558, 5);
        txtName.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        txtName.Name = "txtName";
        txtName.Size = new System.Drawing.Size(354, 38);
        txtName.TabIndex = 7;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(458, 9);
        label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(110, 31);
        label2.TabIndex = 6;
        label2.Text = "条形码：";
        // 
        // lblProcessName
        // 
        lblProcessName.AutoSize = true;
        lblProcessName.Location = new System.Drawing.Point(236, 9);
        lblProcessName.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblProcessName.Name = "lblProcessName";
        lblProcessName.Size = new System.Drawing.Size(82, 31);
        lblProcessName.TabIndex = 5;
        lblProcessName.Text = "label2";
        // 
        // lblSolutionId
        // 
        lblSolutionId.AutoSize = true;
        lblSolutionId.Location = new System.Drawing.Point(972, 15);
        lblSolutionId.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblSolutionId.Name = "lblSolutionId";
        lblSolutionId.Size = new System.Drawing.Size(0, 31);
        lblSolutionId.TabIndex = 4;
        lblSolutionId.Visible = false;
        // 
        // lblOder
        // 
        lblOder.AutoSize = true;
        lblOder.Location = new System.Drawing.Point(84, 9);
        lblOder.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblOder.Name = "lblOder";
        lblOder.Size = new System.Drawing.Size(105, 31);
        lblOder.TabIndex = 0;
        lblOder.Text = "Order：";
        // 
        // dtGridView
        // 
        dtGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        dtGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dtGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { Column1, Column3, Column5, Column6, Column2, Column4, Id, Result });
        dtGridView.Dock = System.Windows.Forms.DockStyle.Fill;
        dtGridView.Location = new System.Drawing.Point(7, 91);
        dtGridView.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        dtGridView.MultiSelect = false;
        dtGridView.Name = "dtGridView";
        dtGridView.ReadOnly = true;
        dtGridView.RowHeadersWidth = 82;
        dtGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        dtGridView.Size = new System.Drawing.Size(1954, 834);
        dtGridView.TabIndex = 2;
        dtGridView.CellContentClick += dtGridView_CellContentClick;
        dtGridView.CellFormatting += dtGridView_CellFormatting;
        // 
        // tableLayoutPanel2
        // 
        tableLayoutPanel2.ColumnCount = 2;
        tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel2.Controls.Add(panel2, 0, 0);
        tableLayoutPanel2.Controls.Add(panel3, 1, 0);
        tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel2.Location = new System.Drawing.Point(7, 936);
        tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        tableLayoutPanel2.Name = "tableLayoutPanel2";
        tableLayoutPanel2.RowCount = 1;
        tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel2.Size = new System.Drawing.Size(1954, 53);
        tableLayoutPanel2.TabIndex = 3;
        // 
        // panel2
        // 
        panel2.Controls.Add(btnLast);
        panel2.Controls.Add(btnFirst);
        panel2.Controls.Add(btnPrev);
        panel2.Controls.Add(btnNext);
        panel2.Controls.Add(lblTo);
        panel2.Controls.Add(txtCurrentPage);
        panel2.Controls.Add(lblPage);
        panel2.Dock = System.Windows.Forms.DockStyle.Fill;
        panel2.Location = new System.Drawing.Point(6, 5);
        panel2.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        panel2.Name = "panel2";
        panel2.Size = new System.Drawing.Size(965, 43);
        panel2.TabIndex = 0;
        // 
        // btnLast
        // 
        btnLast.Location = new System.Drawing.Point(370, 0);
        btnLast.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnLast.Name = "btnLast";
        btnLast.Size = new System.Drawing.Size(56, 36);
        btnLast.TabIndex = 6;
        btnLast.Text = ">|";
        btnLast.UseVisualStyleBackColor = true;
        btnLast.Click += btnLast_Click;
        // 
        // btnFirst
        // 
        btnFirst.Location = new System.Drawing.Point(10, 0);
        btnFirst.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnFirst.Name = "btnFirst";
        btnFirst.Size = new System.Drawing.Size(56, 36);
        btnFirst.TabIndex = 0;
        btnFirst.Text = "|<";
        btnFirst.UseVisualStyleBackColor = true;
        btnFirst.Click += btnFirst_Click;
        // 
        // btnPrev
        // 
        btnPrev.Location = new System.Drawing.Point(78, 0);
        btnPrev.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnPrev.Name = "btnPrev";
        btnPrev.Size = new System.Drawing.Size(56, 36);
        btnPrev.TabIndex = 1;
        btnPrev.Text = "<";
        btnPrev.UseVisualStyleBackColor = true;
        btnPrev.Click += btnPrev_Click;
        // 
        // btnNext
        // 
        btnNext.Location = new System.Drawing.Point(304, 0);
        btnNext.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnNext.Name = "btnNext";
        btnNext.Size = new System.Drawing.Size(56, 36);
        btnNext.TabIndex = 5;
        btnNext.Text = ">";
        btnNext.UseVisualStyleBackColor = true;
        btnNext.Click += btnNext_Click;
        // 
        // lblTo
        // 
        lblTo.AutoSize = true;
        lblTo.Location = new System.Drawing.Point(138, 5);
        lblTo.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblTo.Name = "lblTo";
        lblTo.Size = new System.Drawing.Size(38, 31);
        lblTo.TabIndex = 2;
        lblTo.Text = "第";
        // 
        // txtCurrentPage
        // 
        txtCurrentPage.Location = new System.Drawing.Point(184, 2);
        txtCurrentPage.Margin = new System.Windows.Forms.Padding(6, 7, 6, 5);
        txtCurrentPage.Name = "txtCurrentPage";
        txtCurrentPage.Size = new System.Drawing.Size(52, 38);
        txtCurrentPage.TabIndex = 3;
        txtCurrentPage.TextChanged += txtCurrentPage_TextChanged;
        txtCurrentPage.KeyPress += txtCurrentPage_KeyPress;
        // 
        // lblPage
        // 
        lblPage.AutoSize = true;
        lblPage.Location = new System.Drawing.Point(252, 5);
        lblPage.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblPage.Name = "lblPage";
        lblPage.Size = new System.Drawing.Size(38, 31);
        lblPage.TabIndex = 4;
        lblPage.Text = "页";
        // 
        // panel3
        // 
        panel3.Controls.Add(label1);
        panel3.Controls.Add(lblTotalCount);
        panel3.Controls.Add(lblShow2);
        panel3.Controls.Add(lblShow);
        panel3.Controls.Add(lblShow3);
        panel3.Controls.Add(lblPageSize);
        panel3.Controls.Add(lblTotalPage);
        panel3.Dock = System.Windows.Forms.DockStyle.Right;
        panel3.Location = new System.Drawing.Point(1168, 5);
        panel3.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        panel3.Name = "panel3";
        panel3.Size = new System.Drawing.Size(780, 43);
        panel3.TabIndex = 1;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(744, -4);
        label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(38, 31);
        label1.TabIndex = 13;
        label1.Text = "条";
        // 
        // lblTotalCount
        // 
        lblTotalCount.AutoSize = true;
        lblTotalCount.Location = new System.Drawing.Point(664, -4);
        lblTotalCount.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblTotalCount.Name = "lblTotalCount";
        lblTotalCount.Size = new System.Drawing.Size(82, 31);
        lblTotalCount.TabIndex = 12;
        lblTotalCount.Text = "label1";
        // 
        // lblShow2
        // 
        lblShow2.AutoSize = true;
        lblShow2.Location = new System.Drawing.Point(362, -4);
        lblShow2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblShow2.Name = "lblShow2";
        lblShow2.Size = new System.Drawing.Size(86, 31);
        lblShow2.TabIndex = 9;
        lblShow2.Text = "条，共";
        // 
        // lblShow
        // 
        lblShow.AutoSize = true;
        lblShow.Location = new System.Drawing.Point(204, -4);
        lblShow.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblShow.Name = "lblShow";
        lblShow.Size = new System.Drawing.Size(62, 31);
        lblShow.TabIndex = 7;
        lblShow.Text = "每页";
        // 
        // lblShow3
        // 
        lblShow3.AutoSize = true;
        lblShow3.Location = new System.Drawing.Point(548, -4);
        lblShow3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblShow3.Name = "lblShow3";
        lblShow3.Size = new System.Drawing.Size(110, 31);
        lblShow3.TabIndex = 11;
        lblShow3.Text = "页，总计";
        // 
        // lblPageSize
        // 
        lblPageSize.AutoSize = true;
        lblPageSize.Location = new System.Drawing.Point(272, -4);
        lblPageSize.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblPageSize.Name = "lblPageSize";
        lblPageSize.Size = new System.Drawing.Size(82, 31);
        lblPageSize.TabIndex = 8;
        lblPageSize.Text = "label1";
        // 
        // lblTotalPage
        // 
        lblTotalPage.AutoSize = true;
        lblTotalPage.Location = new System.Drawing.Point(448, -4);
        lblTotalPage.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblTotalPage.Name = "lblTotalPage";
        lblTotalPage.Size = new System.Drawing.Size(82, 31);
        lblTotalPage.TabIndex = 10;
        lblTotalPage.Text = "label1";
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 2;
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 1;
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        tableLayoutPanel1.Size = new System.Drawing.Size(200, 100);
        tableLayoutPanel1.TabIndex = 0;
        // 
        // button1
        // 
        button1.Dock = System.Windows.Forms.DockStyle.Right;
        button1.Location = new System.Drawing.Point(122, 3);
        button1.Name = "button1";
        button1.Size = new System.Drawing.Size(75, 94);
        button1.TabIndex = 0;
        button1.Text = "新建";
        button1.UseVisualStyleBackColor = true;
        // 
        // Column1
        // 
        Column1.DataPropertyName = "BarCode";
        Column1.HeaderText = "条形码";
        Column1.MinimumWidth = 10;
        Column1.Name = "Column1";
        Column1.ReadOnly = true;
        // 
        // Column3
        // 
        Column3.DataPropertyName = "ProductId";
        Column3.HeaderText = "机器ID";
        Column3.MinimumWidth = 10;
        Column3.Name = "Column3";
        Column3.ReadOnly = true;
        // 
        // Column5
        // 
        Column5.DataPropertyName = "Result";
        Column5.HeaderText = "电压";
        Column5.MinimumWidth = 10;
        Column5.Name = "Column5";
        Column5.ReadOnly = true;
        // 
        // Column6
        // 
        Column6.HeaderText = "电流";
        Column6.MinimumWidth = 10;
        Column6.Name = "Column6";
        Column6.ReadOnly = true;
        // 
        // Column2
        // 
        Column2.DataPropertyName = "IsPass";
        Column2.HeaderText = "是否通过";
        Column2.MinimumWidth = 10;
        Column2.Name = "Column2";
        Column2.ReadOnly = true;
        // 
        // Column4
        // 
        Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        Column4.DataPropertyName = "Result";
        Column4.HeaderText = "测试结果";
        Column4.MinimumWidth = 10;
        Column4.Name = "Column4";
        Column4.ReadOnly = true;
        // 
        // Id
        // 
        Id.DataPropertyName = "ProductProcessId";
        Id.HeaderText = "Id";
        Id.MinimumWidth = 10;
        Id.Name = "Id";
        Id.ReadOnly = true;
        Id.Visible = false;
        // 
        // Result
        // 
        Result.DataPropertyName = "Result";
        Result.HeaderText = "Result";
        Result.MinimumWidth = 10;
        Result.Name = "Result";
        Result.ReadOnly = true;
        Result.Visible = false;
        // 
        // FrmProductionVoltage
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(14F, 31F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(1968, 1061);
        Controls.Add(tlpAccount);
        Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        Name = "FrmProductionVoltage";
        Text = "称重生产工序测试";
        FormClosing += FrmProductionWeight_FormClosing;
        Load += FrmProductionWeight_Load;
        tlpAccount.ResumeLayout(false);
        tlpBottom.ResumeLayout(false);
        panel4.ResumeLayout(false);
        panel1.ResumeLayout(false);
        panel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)dtGridView).EndInit();
        tableLayoutPanel2.ResumeLayout(false);
        panel2.ResumeLayout(false);
        panel2.PerformLayout();
        panel3.ResumeLayout(false);
        panel3.PerformLayout();
        ResumeLayout(false);
    }
}
