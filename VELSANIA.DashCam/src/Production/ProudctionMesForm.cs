/*
 * Shows the test records for one order and production process in a paged, read-only grid, and
 * opens a dialog to record passing or failing machines. The constructor stores the order and
 * process ids in hidden labels, which BindData, BindOrder and the pass/fail handlers read back.
 * requestModel holds the query and paging state that every handler shares. BindData gets the
 * user's token, fills requestModel from the barcode box and labels, fetches one page, and copies
 * the returned paging figures into both the labels and requestModel. The paging buttons and the
 * page box only set requestModel.Page and call BindData again.
 */
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Microsoft.Extensions.Configuration;
using Serilog;
using System;
using System.Net.Http;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;

namespace VELSANIA.DashCam.Production
{
    public partial class ProudctionMesForm : Form
    {
        private readonly ServiceProvider _serviceProvider;
        private readonly IOrderService _orderService;
        private readonly ISolutionService _solutionService;
        private readonly IProductProcessService _productProcessService;
        private readonly IUserInfoService _userInfoService;
        private readonly IProductMesService _productMesService;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Shared query and paging state. After each BindData, Page, PageSize, TotalCount and
        /// TotalPages mirror the server's reply, and the paging guards read them.
        /// </summary>
        private readonly ProductMesRequestModel requestModel;
        /// <summary>
        /// Holds the instance most recently built by CreateInstrance; each call replaces it.
        /// </summary>
        private static ProudctionMesForm frm;
        private static ProudctionVoltageForm frmweight;
        /// <summary>
        /// Access token cached by Load, BindData or BindOrder so BindOrder can skip a second user
        /// lookup.
        /// </summary>
        private string token;

        public ProudctionMesForm(ServiceProvider serviceProvider, string orderId, string processName, string processId)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _orderService = _serviceProvider.GetService<IOrderService>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            _productProcessService = _serviceProvider.GetService<IProductProcessService>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _productMesService = _serviceProvider.GetService<IProductMesService>();
            _configuration = _serviceProvider.GetService<IConfiguration>();
            requestModel = new ProductMesRequestModel();
            // Both ids are kept as label text and parsed again on every use. A non-numeric or
            // empty order id makes later int parsing throw.
            lblSolutionId.Text = processId;
            lblOrderId.Text = orderId;
            // With a process id, the first page and the order heading load before the form is
            // shown. Load then calls BindData a second time.
            if (!string.IsNullOrEmpty(processId))
            {

                BindData();
                BindOrder(processName);
            }
        }

        /// <summary>
        /// Builds a new form each call and remembers it in the static field.
        /// </summary>
        public static ProudctionMesForm CreateInstrance(ServiceProvider serviceProvider, string orderId, string processName, string processId)
        {
            frm = new ProudctionMesForm(serviceProvider, orderId, processName, processId);
            return frm;
        }

        /// <summary>
        /// Any exception from the user lookup is logged, and the grid stays as it was.
        /// </summary>
        private async void ProudctionMesForm_Load(object sender, EventArgs e)
        {
            try
            {
                var userInfo = await _userInfoService.GetUserInfo();
                if (userInfo != null)
                {
                    token = userInfo.AccessToken;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }


        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // A new search always restarts from page 1 so a stale page number cannot point
                // past the new result set.
                requestModel.Page = 1;
                BindData();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            txtName.Text = "";
        }

        /// <summary>
        /// Runs as async void, so it logs its own errors. Callers only start it and cannot await it
        /// or catch its failures after the first await.
        /// </summary>
        private async void BindData()
        {
            try
            {
                var userInfo = await _userInfoService.GetUserInfo();
                if (userInfo != null)
                {
                    token = userInfo.AccessToken;
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    var barCode = txtName.Text;
                    // An empty barcode box sends the fixed value "$$" instead of an empty product
                    // id.
                    requestModel.ProductId = barCode == "" ? "$$" : barCode;
                    var processId = lblSolutionId.Text;
                    // An empty process label is sent as 0. Int32.Parse on the order label throws
                    // on empty text, and that error lands in the catch below.
                    requestModel.ProcessId = !string.IsNullOrEmpty(processId) ? Convert.ToInt32(processId) : 0;
                    requestModel.Token = token;
                    requestModel.OrderId = Int32.Parse(lblOrderId.Text);
                    // The page size comes from the "DefalutPageSize" configuration key on every
                    // call. Convert.ToInt32 turns a missing key (null) into 0.
                    requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                    var list = await _productMesService.GetProductMesPagedAsync(httpClientFactory, requestModel);
                    dtGridView.AutoGenerateColumns = false;
                    dtGridView.DataSource = list.Data;
                    lblPageSize.Text = list.PageSize.ToString();
                    lblTotalPage.Text = list.TotalPages.ToString();
                    lblTotalCount.Text = list.TotalItems.ToString();
                    // If the returned page index differs from the box text, this raises
                    // TextChanged, which calls BindData once more for the same page. That call
                    // writes the same text, so no further event fires.
                    txtCurrentPage.Text = list.PageIndex.ToString();
                    // Copying the server's page figures back keeps the paging guards working from
                    // what the server actually returned, not what was requested.
                    requestModel.Page = list.PageIndex;
                    requestModel.PageSize = list.PageSize;
                    requestModel.TotalCount = list.TotalItems;
                    requestModel.TotalPages = list.TotalPages;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private async void BindOrder(string processName)
        {
            // Runs only for a real order id: text that is non-empty and not "0".
            if (!string.IsNullOrEmpty(lblOrderId.Text) && lblOrderId.Text != "0")
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var orderId = Convert.ToInt32(lblOrderId.Text);
                if (string.IsNullOrEmpty(token))
                {
                    var userInfo = await _userInfoService.GetUserInfo();
                    token = userInfo?.AccessToken;
                }
                var orderModel = await _orderService.GetOrderDetailAsync(httpClientFactory, token, orderId);
                if (orderModel != null)
                {
                    // On success the heading label shows the order number and process name, and
                    // the separate process-name label is hidden.
                    lblOder.Text = orderModel.OrderNo + "订单：" + processName + "工序";
                    lblProcessName.Visible = false;
                }
            }
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            try
            {
                // Equivalent to Page > 1. It avoids a reload when the grid is already on page 1 or
                // when no page has been loaded yet.
                if (requestModel.Page != 1 && requestModel.Page > 0)
                {
                    requestModel.Page = 1;
                    this.BindData();
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {

            try
            {
                if (requestModel.Page != 1 && requestModel.Page > 0)
                {
                    // For example, Page 3 becomes 2 and page 2 is reloaded. The guard above keeps
                    // Page from dropping below 1.
                    requestModel.Page = requestModel.Page - 1;
                    this.BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // TotalPages comes from the last BindData. For example, with 5 pages, Page 4
                // becomes 5, and at 5 nothing happens.
                if (requestModel.Page < requestModel.TotalPages)
                {
                    requestModel.Page = requestModel.Page + 1;
                    this.BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            try
            {
                if (requestModel.Page < requestModel.TotalPages)
                {
                    requestModel.Page = requestModel.TotalPages;
                    this.BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void txtCurrentPage_TextChanged(object sender, EventArgs e)
        {
            try
            {

                // An empty box keeps the current Page but still reloads. Typed numbers too large
                // for an int throw and are logged.
                if (!string.IsNullOrEmpty(txtCurrentPage.Text))
                {
                    requestModel.Page = Convert.ToInt32(txtCurrentPage.Text);
                }
                BindData();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void txtCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets backspace (8) and the digits '0' to '9' (48 to 57) through and swallows every
            // other typed key. As a result, typed page numbers contain only digits.
            if (e.KeyChar != 8)//除这个字符
            {
                if (e.KeyChar < 48 || e.KeyChar > 57)
                {
                    e.Handled = true;//屏蔽此按键消息
                    return;
                }
            }
        }

        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Column2 and Column4 are both bound to IsPass. Each turns the boolean into its own
            // pair of display words, and null cells are left unchanged.
            if (dtGridView.Columns[e.ColumnIndex].Name == "Column4")
            {
                if (e.Value != null)
                {
                    string val = Convert.ToBoolean(e.Value) == true ? "合格" : "不合格";
                    e.Value = val;
                }
            }

            if (dtGridView.Columns[e.ColumnIndex].Name == "Column2")
            {
                if (e.Value != null)
                {
                    string val = Convert.ToBoolean(e.Value) == true ? "是" : "否";
                    e.Value = val;
                }
            }
        }

        private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dtGridView.Columns[e.ColumnIndex].Name == "btnEdit" && e.RowIndex >= 0)
            {
                var row = dtGridView.CurrentRow.Cells;
                var Id = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);

            }
        }

        private void btnPass_Click(object sender, EventArgs e)
        {
            // These handlers have no try block, so a failed parse of either label is not caught
            // here.
            int orderId = Convert.ToInt32(lblOrderId.Text);
            int processId = Convert.ToInt32(lblSolutionId.Text);

            // The final argument 1 marks the dialog for passing machines. The grid reloads only
            // when the dialog closes with OK.
            ProudctionMesNewForm frm = ProudctionMesNewForm.CreateInstrance(this._serviceProvider, orderId, processId, 1);
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.ShowDialog();
            if (frm.DialogResult == DialogResult.OK)
            {
                BindData();
            }
        }

        private void btnNotPass_Click(object sender, EventArgs e)
        {
            int orderId = Convert.ToInt32(lblOrderId.Text);
            int processId = Convert.ToInt32(lblSolutionId.Text);

            // Same as the pass handler, but 0 opens the dialog for machines that failed the test.
            ProudctionMesNewForm frm = ProudctionMesNewForm.CreateInstrance(this._serviceProvider, orderId, processId, 0);
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.ShowDialog();
            if (frm.DialogResult == DialogResult.OK)
            {
                BindData();
            }
        }
    }
}
