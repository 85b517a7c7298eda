/*
 * Shows test results by order. The constructor starts BindTreeView, which fills the left tree with
 * orders, selects the first one and then loads the tested, purchased and remaining counts.
 * Selecting a node puts the order Id into the hidden lblSolutionId and calls BindData, which
 * fetches one page of per-process results into the grid. The paging buttons, the page box and the
 * search button all change the shared requestModel and call BindData again; BindData then writes
 * the server's paging values back into it. The detail column opens a ProcessTestResult window, and
 * Export writes every product test detail of the current order to an Excel workbook.
 */
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NPOI.XSSF.UserModel;
using VELSANIA.DashCam.Report;
using Serilog;

namespace VELSANIA.DashCam
{
    /// <summary>
    /// 测试结果
    /// </summary>
    public partial class FrmTestResult : Form
    {
        public readonly ServiceProvider _serviceProvider;

        private readonly IUserInfoService _userInfoService;

        private readonly IConfiguration _configuration;

        private readonly ISolutionService _solutionService;
        private readonly IProductLineService _productLineService;
        private readonly IOrderService _orderService;

        private readonly IProductProcessService _productProcessService;

        private readonly IProductMesService _productMesService;

        private readonly ITestResultService _testResultService;

        /// <summary>
        /// Shared by every paging handler and BindData: it holds the name filter, order id and
        /// page, plus the TotalPages and TotalCount the server last returned, which the navigation
        /// buttons compare against.
        /// </summary>
        private readonly TestRequestModel requestModel = new();

        /// <summary>
        /// Holds the last instance made by CreateInstrance; each call replaces it.
        /// </summary>
        static FrmTestResult frm;

        /// <summary>
        /// 当前登录用户Token
        /// </summary>
        private string token;

        /// <summary>
        /// The second argument is stored in the hidden lblSolutionId, which BindData and Export
        /// read as the order id; selecting a tree node overwrites it.
        /// </summary>
        public FrmTestResult(ServiceProvider serviceProvider, string orderId)
        {
            InitializeComponent();

            _serviceProvider = serviceProvider;

            _userInfoService = serviceProvider.GetService<IUserInfoService>();
            _configuration = serviceProvider.GetService<IConfiguration>();
            _solutionService = serviceProvider.GetService<ISolutionService>();
            _productLineService = serviceProvider.GetService<IProductLineService>();
            _orderService = serviceProvider.GetService<IOrderService>();

            _productProcessService = serviceProvider.GetService<IProductProcessService>();
            _productMesService = serviceProvider.GetService<IProductMesService>();
            _testResultService = serviceProvider.GetService<ITestResultService>();



            // BindTreeView is async void, so the constructor does not wait for it; the tree and
            // counts fill in after the service calls complete.
            BindTreeView();
            SetTabPanel();

            lblSolutionId.Text = orderId;
        }

        /// <summary>
        /// 实例化窗口对象
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public static FrmTestResult CreateInstrance(ServiceProvider serviceProvider, string token)
        {
            // The token argument is passed on as the constructor's orderId parameter, so it lands
            // in lblSolutionId.
            frm = new FrmTestResult(serviceProvider, token);
            return frm;
        }
        private void SetTabPanel()
        {
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// 绑定树
        /// </summary>
        private async void BindTreeView()
        {
            // If GetUserInfo returns null the tree is left unchanged, but getTestedAndPayNumber is
            // still called below, and it does nothing for a null user.
            var userInfo = await _userInfoService.GetUserInfo();

            if (userInfo != null)
            {
                token = userInfo.AccessToken;

                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

                var items = await _orderService.GetOrderListAsync(httpClientFactory, token);


                treeLeft.Nodes.Clear();

                foreach (OrderModel item in items)
                {
                    TreeNode node = new TreeNode();
                    // Tag carries the order Id and Text the order number; treeLeft_AfterSelect
                    // copies Tag.ToString() into lblSolutionId.
                    node.Tag = item.Id;
                    node.Text = item.OrderNo;
                    treeLeft.Nodes.Add(node);
                }


                treeLeft.Refresh();
                treeLeft.ExpandAll();

                //在默认情况下选择第一项
                if (treeLeft.Nodes.Count > 0)
                {
                    var selectedNode = treeLeft.Nodes[0];

                    // Making the first node current is meant to raise AfterSelect, so the first
                    // order's results load without a click.
                    treeLeft.SelectedNode = selectedNode;
                }
            }
            getTestedAndPayNumber();
        }

        private async void getTestedAndPayNumber()
        {
            var userInfo = await _userInfoService.GetUserInfo();

            if (userInfo != null)
            {
                token = userInfo.AccessToken;

                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                
                // Counts are requested for Public.AppID; when it equals Public.AppID_OL only the
                // tested count is shown and the purchased and remaining labels are hidden.
                var statisticsResult =await _testResultService.GetCumstomerPayAndTestNumberAsync(httpClientFactory, token, Public.AppID);
                labelTested.Text = "已测数量:"+statisticsResult.testednumber.ToString();
                if (Public.AppID == Public.AppID_OL)
                {
                    labelPayed.Visible = false;
                    labelLf.Visible = false;
                }
                else
                {
                    labelPayed.Text = "采购数量:" + statisticsResult.paynumber.ToString();
                    // Remaining is purchased minus tested, e.g. 100 purchased and 37 tested gives
                    // "剩余数量:63"; the subtraction is not clamped, so it can be negative.
                    labelLf.Text = "剩余数量:" + (statisticsResult.paynumber - statisticsResult.testednumber).ToString();

                }

            }
        }

        /// <summary>
        /// Only refreshes the cached token; any failure of GetUserInfo is logged and swallowed.
        /// </summary>
        private async void FrmTestResult_Load(object sender, EventArgs e)
        {


            try
            {
                var userInfo = await _userInfoService.GetUserInfo();

                if (userInfo != null)
                {
                    token = userInfo.AccessToken;


                }
            }
            catch (Exception ex)
            {

                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// 点击左侧树节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeLeft_AfterSelect(object sender, TreeViewEventArgs e)
        {
            treeLeft.SuspendLayout();

            var item = treeLeft.SelectedNode;

            lblSolutionId.Text = item.Tag.ToString();

            // Each newly selected order starts at page 1, so a page number from the previous order
            // is not carried over.
            requestModel.Page = 1;
            BindData();

            treeLeft.ResumeLayout();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearch_Click(object sender, EventArgs e)
        {

            try
            {
                // A search keeps the current order and name filter and goes back to page 1.
                requestModel.Page = 1;
                BindData();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Only empties the name box; the grid keeps its rows until the next search or page
            // change.
            txtName.Text = "";
        }

        /// <summary>
        /// 绑定列表数据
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
                    var name = txtName.Text;

                    // An empty name filter is sent as the literal "$$", not as an empty string.
                    requestModel.ProcessName = name == "" ? "$$" : name;
                    var orderId = lblSolutionId.Text;

                    // An empty hidden id becomes 0; a non-numeric value throws here and is caught and
                    // logged at the end of BindData.
                    requestModel.OrderId = !string.IsNullOrEmpty(orderId) ? Convert.ToInt32(orderId) : 0;
                    requestModel.Token = token;
                    // Read from configuration on each call; if the key is absent,
                    // Convert.ToInt32(null) gives 0. The value is then replaced by the PageSize
                    // the server returns.
                    requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);

                    var items = await _testResultService.GetTestResultPagedAsync(httpClientFactory, requestModel);
                    // Column generation is off, so only the designer's columns show, each bound
                    // through its DataPropertyName.
                    dtGridView.AutoGenerateColumns = false;
                    dtGridView.DataSource = items.Data;

                    lblPageSize.Text = items.PageSize.ToString();
                    lblTotalPage.Text = items.TotalPages.ToString();
                    lblTotalCount.Text = items.TotalItems.ToString();
                    // When the page number differs from the box's text, this raises
                    // txtCurrentPage_TextChanged, which calls BindData again for the same page.
                    // Example: moving from page 1 to 2 sets "2", fetches page 2 a second time,
                    // then sets "2" again with no change, so no further event is raised.
                    txtCurrentPage.Text = items.PageIndex.ToString();

                    // Storing the server's values here keeps btnNext and btnLast bounded by the
                    // real TotalPages, and keeps Page aligned with the page that was actually
                    // returned.
                    requestModel.Page = items.PageIndex;
                    requestModel.PageSize = items.PageSize;
                    requestModel.TotalCount = items.TotalItems;
                    requestModel.TotalPages = items.TotalPages;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// 第一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFirst_Click(object sender, EventArgs e)
        {
            try
            {
                // Skips the request when already on page 1, or when Page is 0 or negative.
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
        /// 前页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrev_Click(object sender, EventArgs e)
        {
            try
            {
                // The same guard keeps Page from ever going below 1 through this button, e.g. 2 →
                // 1 reloads, while 1 does nothing.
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
        /// 下页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // TotalPages is 0 until the first successful load, so Next and Last do nothing
                // before then.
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
        /// 尾页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLast_Click(object sender, EventArgs e)
        {
            try
            {
                if (requestModel.Page < requestModel.TotalPages)
                {
                    // Jumps straight to the last page the server reported, e.g. Page 2 of 7
                    // becomes 7.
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
        /// 跳转页数改表后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCurrentPage_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Empty text keeps the current Page but still reloads. Pasted text that is not a
                // number throws in Convert.ToInt32, and the error is logged, because KeyPress only
                // filters typed keys.
                if (!string.IsNullOrEmpty(txtCurrentPage.Text))
                    requestModel.Page = Convert.ToInt32(txtCurrentPage.Text);

                BindData();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

        }

        private void txtCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allows only backspace (character code 8) and the digits 0 to 9; every other typed
            // key is swallowed.
            if (e.KeyChar != 8 && (e.KeyChar < '0' || e.KeyChar > '9'))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 设置列表按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The detail column is bound to Id, so any non-null Id is replaced by the button
            // caption; null cells get the same caption from the column's NullValue style.
            if (dtGridView.Columns[e.ColumnIndex].Name == "btnEdit")
            {
                if (e.Value != null)
                {
                    e.Value = $"详情";
                }
            }
        }
        /// <summary>
        /// 列表按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {


            // RowIndex -1 is the header row and is ignored. The clicked row is read through
            // CurrentRow, and the hidden OrderId, ProcessType, ProcessId and OrderNo columns
            // supply the arguments for the detail window.
            if (dtGridView.Columns[e.ColumnIndex].Name == "btnEdit" && e.RowIndex >= 0)
            {
                var cells = dtGridView.CurrentRow.Cells;

                var OrderId = dtGridView.CurrentRow.Cells["OrderId"].Value.ToString();
                var ProcessType = dtGridView.CurrentRow.Cells["ProcessType"].Value.ToString();
                var ProcessId = dtGridView.CurrentRow.Cells["ProcessId"].Value.ToString();
                var OrderNo = dtGridView.CurrentRow.Cells["OrderNo"].Value.ToString();

                var dialog = ProcessTestResult.CreateInstrance(_serviceProvider, OrderId, token, ProcessType, ProcessId, OrderNo);
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dialog.WindowState = FormWindowState.Maximized;
                dialog.Text = $"工序测试结果报表";
                // Opened modeless and maximized, so several detail windows can be open at once
                // alongside this form.
                dialog.Show();
            }
        }

        private void btnAddProduct_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 获得焦点，treeview颜色恢复
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeLeft_Enter(object sender, EventArgs e)
        {
            // Resets the selected node to Color.Empty so the tree's normal selection highlight
            // returns when it gets focus.
            if (treeLeft.SelectedNode != null)
            {
                treeLeft.SelectedNode.BackColor = System.Drawing.Color.Empty;
                treeLeft.SelectedNode.ForeColor = System.Drawing.Color.Empty;
            }

        }
        /// <summary>
        /// 失去焦点，treeview颜色反色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeLeft_Leave(object sender, EventArgs e)
        {
            if (treeLeft.SelectedNode != null)
            {
                // Gives the selected node the tree's own background and text colors while focus is
                // elsewhere.
                treeLeft.SelectedNode.BackColor = treeLeft.BackColor;
                treeLeft.SelectedNode.ForeColor = treeLeft.ForeColor;
            }
        }

        private void FrmTestResult_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Walks Application.OpenForms in its order and brings each one forward, including this
            // form while it closes.
            foreach (Form frm in Application.OpenForms)
            {
                frm.BringToFront();
            }
        }

        private async void btnExport_Click(object sender, EventArgs e)
        {
            // Export is async void and is not awaited, so the click returns at once and any
            // exception it throws is not caught here.
            Export();

        }

        private async void Export()
        {
            var userInfo = await _userInfoService.GetUserInfo();

            if (userInfo != null)
            {
                token = userInfo.AccessToken;
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var orderId = lblSolutionId.Text;

                // With no order id there is nothing to export, and no dialog is shown.
                if (string.IsNullOrEmpty(orderId))
                    return;

                // Fetches all product test details of the order in one list; the name filter and
                // paging of the grid are not applied.
                var items = await _testResultService.GetOrderProductTestDetailListAsync(httpClientFactory, token, Convert.ToInt32(orderId));
                if (items != null)
                {
                    XSSFWorkbook wb = new XSSFWorkbook();
                    var sheet = wb.CreateSheet("测试结果");


                    // Row 0 holds the eight headers; i starts at 1, so each detail row goes on the
                    // next sheet row in list order.
                    var headrow = sheet.CreateRow(0);
                    headrow.CreateCell(0).SetCellValue("订单号");
                    headrow.CreateCell(1).SetCellValue("设备型号");
                    headrow.CreateCell(2).SetCellValue("产品Id");
                    headrow.CreateCell(3).SetCellValue("条码");
                    headrow.CreateCell(4).SetCellValue("工序名称");

                    headrow.CreateCell(5).SetCellValue("方案名称");
                    headrow.CreateCell(6).SetCellValue("是否通过");

                    headrow.CreateCell(7).SetCellValue("测试时间");

                    int i = 1;
                    foreach (var item in items)
                    {
                        var row = sheet.CreateRow(i);
                        row.CreateCell(0).SetCellValue(item.OrderNo);
                        row.CreateCell(1).SetCellValue(item.Mode);
                        row.CreateCell(2).SetCellValue(item.ProductId);
                        row.CreateCell(3).SetCellValue(item.BarCode);
                        row.CreateCell(4).SetCellValue(item.ProcessName);
                        row.CreateCell(5).SetCellValue(item.SolutionName);
                        // The pass flag is written as text ("是"/"否") rather than as a boolean
                        // cell.
                        row.CreateCell(6).SetCellValue(item.IsPass ? "是" : "否");
                        row.CreateCell(7).SetCellValue($"{item.CreatedOn:yyyy-MM-dd HH:mm:ss}");
                        i++;
                    }

                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Title = "保存文件";
                    // XSSFWorkbook always produces the .xlsx format, whatever filter or extension
                    // is chosen; the suggested name carries today's date and .xlsx.
                    saveFileDialog.Filter = "Excel 文件(*.xls)|*.xls|Excel 文件(*.xlsx)|*.xlsx|所有文件(*.*)|*.*";
                    saveFileDialog.FileName = $"测试结果{DateTime.Now:yyyyMMdd}.xlsx";


                    // If the dialog is cancelled, the built workbook is discarded and no file is
                    // written.
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // File.Create overwrites any file of that name, and the using block closes
                        // the stream after writing.
                        using (var fs = File.Create(saveFileDialog.FileName))
                        {
                            wb.Write(fs, false);
                        }
                    }
                }
            }
        }
    }
}
