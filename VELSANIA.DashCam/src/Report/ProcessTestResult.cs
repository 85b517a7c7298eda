/*
 * Shows a paged grid of products for one order and process, read through ITestResultService. The
 * constructor parses the order id, process id and process type from strings into one
 * TestProductRequestModel. The load, search and paging handlers change that model's Page and then
 * call BindData, which sends the model to one of two service calls, picked by process type.
 * BindData writes the returned paging figures back into both the labels and the model. The paging
 * buttons compare against those stored figures, so they only act after a load has filled
 * TotalPages.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam.Report
{
    /// <summary>
    /// 工序测试结果报表：某订单某工序下每台机器的测试结果
    /// </summary>
    public partial class ProcessTestResult : Form
    {
        /// <summary>
        /// BindData reads IHttpClientFactory from this provider again on every load.
        /// </summary>
        public readonly ServiceProvider _serviceProvider;
        private readonly IConfiguration _configuration;
        private readonly ITestResultService _testResultService;
        /// <summary>
        /// Kept for the form's whole life and holds the filter and paging state between loads;
        /// every handler reads or changes this same instance.
        /// </summary>
        private readonly TestProductRequestModel requestModel = new TestProductRequestModel();
        /// <summary>
        /// Holds the last instance built by CreateInstrance; each call replaces it.
        /// </summary>
        private static ProcessTestResult frm;
        private readonly string token;
        /// <summary>
        /// Parsed once here; BindData compares it with ProcessType.AutoTest to choose the service
        /// call.
        /// </summary>
        private readonly int processType;

        public ProcessTestResult(ServiceProvider serviceProvider, string orderId, string token, string processType, string processId, string orderNo)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _configuration = serviceProvider.GetService<IConfiguration>();
            _testResultService = serviceProvider.GetService<ITestResultService>();
            this.token = token;
            // Convert.ToInt32 throws FormatException for non-numeric text, which this constructor
            // does not catch; a null string gives 0.
            this.processType = Convert.ToInt32(processType);
            requestModel.OrderId = Convert.ToInt32(orderId);
            requestModel.ProcessId = Convert.ToInt32(processId);
            lblOrderNo.Text = "订单号：" + orderNo;
        }

        /// <summary>
        /// Builds a new form on every call and stores it in the static field before returning it.
        /// </summary>
        public static ProcessTestResult CreateInstrance(ServiceProvider serviceProvider, string orderId, string token, string processType, string processId, string orderNo)
        {
            frm = new ProcessTestResult(serviceProvider, orderId, token, processType, processId, orderNo);
            return frm;
        }

        private void ProcessTestResult_Load(object sender, EventArgs e)
        {
            BindData();
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // A new search always starts from page 1, so a filter that yields fewer pages cannot
            // leave Page beyond the end.
            requestModel.Page = 1;
            BindData();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            txtName.Text = "";
        }

        /// <summary>
        /// As async void it returns to the caller at the first await, so handlers do not wait for
        /// the grid; failures end in the catch block below.
        /// </summary>
        private async void BindData()
        {
            try
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // 查询条件为空时传"$$"
                requestModel.Product = txtName.Text == "" ? "$$" : txtName.Text;
                requestModel.Token = token;
                // The configured size is only the request value; if the key is missing,
                // Convert.ToInt32 of null sends 0. The server's page size replaces it below.
                requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                // 自动测试工序的结果在测试结果中，其余工序的结果在MES记录中
                var model = processType == (int)ProcessType.AutoTest
                    ? await _testResultService.GetOrderProductListAsync(httpClientFactory, token, requestModel)
                    : await _testResultService.GetOrderProductMesListAsync(httpClientFactory, token, requestModel);
                dtGridView.AutoGenerateColumns = false;
                dtGridView.DataSource = model.Data.ToList();
                lblPageSize.Text = model.PageSize.ToString();
                lblTotalPage.Text = model.TotalPages.ToString();
                lblTotalCount.Text = model.TotalItems.ToString();
                // Storing the page the server reports, rather than the one requested, keeps the
                // paging buttons' checks in line with the data shown.
                requestModel.Page = model.PageIndex;
                requestModel.PageSize = model.PageSize;
                requestModel.TotalCount = model.TotalItems;
                requestModel.TotalPages = model.TotalPages;
                // This raises TextChanged, but Page already equals PageIndex, so that handler's
                // comparison prevents a second load.
                txtCurrentPage.Text = model.PageIndex.ToString();
            }
            catch (Exception ex)
            {
                // Only the message is logged; the grid and labels keep their previous contents.
                Log.Error(ex.Message);
            }
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            // Does nothing when already on page 1 or before any page is set.
            if (requestModel.Page != 1 && requestModel.Page > 0)
            {
                requestModel.Page = 1;
                BindData();
            }
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            if (requestModel.Page != 1 && requestModel.Page > 0)
            {
                requestModel.Page -= 1;
                BindData();
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // TotalPages is 0 until the first load returns, so Next does nothing before then; from
            // page 3 of 5 it loads page 4.
            if (requestModel.Page < requestModel.TotalPages)
            {
                requestModel.Page += 1;
                BindData();
            }
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            if (requestModel.Page < requestModel.TotalPages)
            {
                requestModel.Page = requestModel.TotalPages;
                BindData();
            }
        }

        /// <summary>
        /// Typing jumps straight to a page: entering "12" fires twice, loading page 1 on "1" and
        /// then page 12. The number is sent as typed, without a range check.
        /// </summary>
        private void txtCurrentPage_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // 与当前页相同时不重新加载
                if (!string.IsNullOrEmpty(txtCurrentPage.Text) && requestModel.Page != Convert.ToInt32(txtCurrentPage.Text))
                {
                    requestModel.Page = Convert.ToInt32(txtCurrentPage.Text);
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void txtCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through only digits and backspace (character code 8); every other key is
            // swallowed.
            if (e.KeyChar != 8 && (e.KeyChar < '0' || e.KeyChar > '9'))
            {
                e.Handled = true;
            }
        }

        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Turns the IsPass boolean into text, green for true and red for false; null cells
            // keep their value.
            if (dtGridView.Columns[e.ColumnIndex].Name == "IsPass" && e.Value != null)
            {
                if (Convert.ToBoolean(e.Value))
                {
                    e.Value = "通过";
                    e.CellStyle.ForeColor = Color.Green;
                }
                else
                {
                    e.Value = "失败";
                    e.CellStyle.ForeColor = Color.Red;
                }
            }
        }

        private void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }
    }
}
