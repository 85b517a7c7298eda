/*
 * Shows the paged process results for one order in a grid, with a name filter and
 * first/previous/next/last paging. The requestModel field holds the filter and paging state shared
 * by every handler. Each handler changes that state and then calls BindData. BindData reads the
 * name filter from txtName and the order id from the hidden lblSolutionId label, then calls
 * IProductMesService. It writes the returned page into the grid, the count labels and
 * requestModel. The button column opens ProudctionMesForm as a modal dialog for the clicked
 * process.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using VELSANIA.DashCam.Core.Entities;

namespace VELSANIA.DashCam.Production;

public partial class ProductionForm : Form
{
    private readonly ServiceProvider _serviceProvider;
    private readonly ISolutionService _solutionService;
    private readonly IProductProcessService _productProcessService;
    private readonly IUserInfoService _userInfoService;
    private readonly IProductMesService _productMesService;
    private readonly IConfiguration _configuration;
    /// <summary>
    /// BindData overwrites Page, PageSize, TotalCount and TotalPages from each response, so the
    /// paging buttons always compare against the last loaded result.
    /// </summary>
    private readonly ProductMesViewRequestModel requestModel;
    /// <summary>
    /// Holds the form most recently created by CreateInstrance.
    /// </summary>
    private static ProductionForm frm = null!;

    private string token = null!;
    public ProductionForm(ServiceProvider serviceProvider, string orderId)
    {
        InitializeComponent();
        _serviceProvider = serviceProvider;
        _solutionService = _serviceProvider.GetService<ISolutionService>()!;
        _productProcessService = _serviceProvider.GetService<IProductProcessService>()!;
        _userInfoService = _serviceProvider.GetService<IUserInfoService>()!;
        _productMesService = _serviceProvider.GetService<IProductMesService>()!;
        _configuration = _serviceProvider.GetService<IConfiguration>()!;
        requestModel = new ProductMesViewRequestModel();
        // The order id lives only as this hidden label's text, and BindData reads it back from
        // there, so it must be set before the BindData call below.
        lblSolutionId.Text = orderId;
        if (!string.IsNullOrEmpty(orderId))
        {
            BindData();
        }
    }

    public static ProductionForm CreateInstrance(ServiceProvider serviceProvider, string orderId)
    {
        frm = new ProductionForm(serviceProvider, orderId);
        return frm;
    }

    /// <summary>
    /// Fetches the user info again on Load; when it is present, stores the access token and reloads
    /// the grid.
    /// </summary>
    private async void ProductionForm_Load(object sender, EventArgs e)
    {
        try
        {
            UserInfo? userinfo = await _userInfoService.GetUserInfo();
            if (userinfo != null)
            {
                token = userinfo.AccessToken;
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
            // Goes back to page 1 so that a new name filter starts from its first page.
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
        // Only empties the filter box; the grid keeps its rows until the next search or paging
        // action reloads it.
        txtName.Text = "";
    }

    /// <summary>
    /// Async void: exceptions are logged here, as the callers' try/catch blocks do not see those after the first await.
    /// Does nothing when no user info is returned.
    /// </summary>
    private async void BindData()
    {
        try
        {
            UserInfo? userinfo = await _userInfoService.GetUserInfo();
            if (userinfo != null)
            {
                token = userinfo.AccessToken;
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var processName = txtName.Text;
                // An empty filter is sent as "$$" rather than as an empty string.
                requestModel.ProcessName = processName == "" ? "$$" : processName;
                var orderId = lblSolutionId.Text;
                // Empty text becomes order id 0. Non-numeric text makes Convert.ToInt32 throw,
                // which the catch below logs, leaving the grid as it was.
                requestModel.OrderId = !string.IsNullOrEmpty(orderId) ? Convert.ToInt32(orderId) : 0;
                requestModel.Token = token;
                // Read from configuration on every call; a missing "DefalutPageSize" key gives
                // Convert.ToInt32(null), which is 0.
                requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                var pagedItems = await _productMesService.GetProductMesViewPagedAsync(httpClientFactory, requestModel);
                dtGridView.AutoGenerateColumns = false;
                dtGridView.DataSource = pagedItems.Data;
                lblPageSize.Text = pagedItems.PageSize.ToString();
                lblTotalPage.Text = pagedItems.TotalPages.ToString();
                lblTotalCount.Text = pagedItems.TotalItems.ToString();
                txtCurrentPage.Text = pagedItems.PageIndex.ToString();
                // The page index, size and totals returned by the service replace the requested
                // values.
                requestModel.Page = pagedItems.PageIndex;
                requestModel.PageSize = pagedItems.PageSize;
                requestModel.TotalCount = pagedItems.TotalItems;
                requestModel.TotalPages = pagedItems.TotalPages;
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
            // Does nothing when already on page 1, or when Page is 0 or below, such as before any
            // data has loaded.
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
    /// 上一页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnPrev_Click(object sender, EventArgs e)
    {
        try
        {
            if (requestModel.Page != 1 && requestModel.Page > 0)
            {
                // For example, page 3 becomes page 2; on page 1 the guard above skips the request.
                requestModel.Page = requestModel.Page - 1;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// 下一页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnNext_Click(object sender, EventArgs e)
    {
        try
        {
            // With TotalPages = 5, clicks on pages 1 to 4 advance the page, and a click on page 5
            // sends nothing.
            if (requestModel.Page < requestModel.TotalPages)
            {
                requestModel.Page = requestModel.Page + 1;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// 最后一页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnLast_Click(object sender, EventArgs e)
    {
        try
        {
            if (requestModel.Page < requestModel.TotalPages)
            {
                // Jumps straight to the last page reported by the previous response.
                requestModel.Page = requestModel.TotalPages;
                BindData();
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
            // An empty box leaves Page unchanged but still reloads. A number beyond int range
            // throws OverflowException, which is logged.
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
        // Character 8 is backspace and is always allowed. Any other key outside '0'..'9' is
        // swallowed by setting Handled.
        if (e.KeyChar != (char)8)
        {
            if (e.KeyChar > '9' || e.KeyChar < '0')
            {
                e.Handled = true;
            }
        }
    }

    private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        // Changes only the displayed value of the pass-rate column; for example, 95.5 is shown as
        // "95.5%". Null cells are left to the grid's default.
        if (dtGridView.Columns[e.ColumnIndex].Name == "Column4")
        {
            if (e.Value != null)
            {
                string? addValue = e.Value?.ToString() + "%";
                e.Value = addValue;
            }
        }
    }

    private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
        if (dtGridView.Columns[e.ColumnIndex].Name == "btnEdit")
        {
            // A click on the header row has RowIndex -1 and is ignored.
            if (e.RowIndex >= 0)
            {
                // The id comes from the hidden Id column, which is bound to ProductProcessId, and
                // the name from the process-name column of the current row.
                var productProcessId = dtGridView.CurrentRow.Cells["Id"].Value.ToString();
                var productProcessName = dtGridView.CurrentRow.Cells["Column1"].Value.ToString();

                // Passes the order id, the process name and the process id. ShowDialog blocks
                // until the dialog closes, and this grid is not reloaded afterwards.
                var frm = ProudctionMesForm.CreateInstrance(_serviceProvider, lblSolutionId.Text, productProcessName, productProcessId);
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
            }
        }
    }

    private void btnAddProduct_Click(object sender, EventArgs e)
    {
    }

    private void ProductionForm_FormClosed(object sender, FormClosedEventArgs e)
    {
    }
}
