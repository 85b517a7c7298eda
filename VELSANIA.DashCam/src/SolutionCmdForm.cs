/*
 * Lists a solution's command entries in a paged grid, and opens the add/edit dialog or deletes
 * entries through the solution service. One SolutionCmdRequestModel holds the filter and paging
 * state. Handlers set its Page and call BindData, which fills in the name, solution id, token and
 * page size, fetches a page and copies the server's page index and totals back into it. The
 * solution id lives in the hidden lblSolutionId label; it is read back on each load and passed to
 * the add/edit dialog. The grid is reloaded after a successful add, edit or delete.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Extensions;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;

namespace VELSANIA.DashCam;

public partial class SolutionCmdForm : Form
{
    private readonly ServiceProvider _serviceProvider;
    private readonly ISolutionService _solutionService;
    private readonly IUserInfoService _userInfoService;
    private readonly IConfiguration _configuration;
    /// <summary>
    /// Shared paging state; the navigation buttons compare Page against TotalPages as last returned
    /// by the server, not as typed.
    /// </summary>
    private readonly SolutionCmdRequestModel requestModel;
    private static SolutionCmdForm frm;
    /// <summary>
    /// Access token from the most recent user-info fetch; the delete call uses it.
    /// </summary>
    private string token;
    //创建该窗体的唯一对象实例
    public static SolutionCmdForm CreateInstrance(ServiceProvider serviceProvider, string solutionId)
    {
        // Each call builds a new form and overwrites frm with it.
        frm = new SolutionCmdForm(serviceProvider, solutionId);
        return frm;
    }
    public SolutionCmdForm(ServiceProvider serviceProvider, string solutionId)
    {
        InitializeComponent();
        _serviceProvider = serviceProvider;
        _solutionService = _serviceProvider.GetService<ISolutionService>();
        _userInfoService = _serviceProvider.GetService<IUserInfoService>();
        _configuration = _serviceProvider.GetService<IConfiguration>();
        requestModel = new SolutionCmdRequestModel();
        lblSolutionId.Text = solutionId;
        // With a solution id present, the grid load starts here, before Load fires; Load then
        // reloads once the user info is fetched.
        if (!string.IsNullOrEmpty(solutionId))
        {
            BindData();
        }
    }

    private async void SolutionCmdForm_Load(object sender, EventArgs e)
    {
        try
        {
            // The load runs only when user info comes back; a null result leaves the token unset
            // and the grid untouched.
            var userInfo = await _userInfoService.GetUserInfo();
            if (userInfo != null)
            {
                token = userInfo.AccessToken;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex.Message);
        }
    }

    //查询
    private void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            requestModel.Page = 1;
            BindData();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex.Message);
        }
    }

    //新增
    private void btnNew_Click(object sender, EventArgs e)
    {
        var frmSolutionCmdNew = SolutionCmdNewForm.CreateInstrance(_serviceProvider, lblSolutionId.Text, 0);
        frmSolutionCmdNew.StartPosition = FormStartPosition.CenterScreen;
        frmSolutionCmdNew.ShowDialog();
        // The grid is reloaded only when the dialog closes with OK; cancelling leaves the current
        // page as it was.
        if (frmSolutionCmdNew.DialogResult == DialogResult.OK)
        {
            BindData();
        }
    }

    //重置
    private void btnClear_Click(object sender, EventArgs e)
    {
        txtName.Text = "";
    }

    /// <summary>
    /// Reloads the grid from the current request state; every page button, search, add, edit and
    /// delete ends here. As async void, it catches and logs its own exceptions, since the try
    /// blocks of the callers return once the first await is reached.
    /// </summary>
    private async void BindData()
    {
        try
        {
            var userInfo = await _userInfoService.GetUserInfo();
            if (userInfo != null)
            {
                token = userInfo.AccessToken;
                var _httpclient = _serviceProvider.GetService<IHttpClientFactory>();
                string cmdName = txtName.Text;
                // An empty name is sent as "$$" rather than as an empty string.
                requestModel.CmdName = cmdName == "" ? "$$" : cmdName;
                string solutionId = lblSolutionId.Text;
                // An empty label sends 0; non-numeric text makes Convert.ToInt32 throw, and the
                // catch below logs it.
                requestModel.SolutionId = !string.IsNullOrEmpty(solutionId) ? Convert.ToInt32(solutionId) : 0;
                requestModel.Token = token;
                // A missing DefalutPageSize key gives Convert.ToInt32(null), which is 0.
                requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                var model = await _solutionService.GetSolutionCmdPagedAsync(_httpclient, token, requestModel);
                dtGridView.AutoGenerateColumns = false;
                dtGridView.DataSource = model.Data;
                lblPageSize.Text = model.PageSize.ToString();
                lblTotalPage.Text = model.TotalPages.ToString();
                lblTotalCount.Text = model.TotalItems.ToString();
                txtCurrentPage.Text = model.PageIndex.ToString();
                // Writing the server's values back lets the buttons work from the server's view:
                // after a load of page 3 of 5, Next asks for page 4 and Last for page 5.
                requestModel.Page = model.PageIndex;
                requestModel.PageSize = model.PageSize;
                requestModel.TotalCount = model.TotalItems;
                requestModel.TotalPages = model.TotalPages;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex.Message);
        }
    }

    #region 点击按钮

    //首页
    private void btnFirst_Click(object sender, EventArgs e)
    {
        try
        {
            // On page 1, or the unset 0, there is nothing earlier to show, so no request is made;
            // from page 2, First and Prev both go to page 1.
            if (requestModel.Page != 1 && requestModel.Page > 0)
            {
                requestModel.Page = 1;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex.Message);
        }
    }
    //上一页
    private void btnPrev_Click(object sender, EventArgs e)
    {
        try
        {
            if (requestModel.Page != 1 && requestModel.Page > 0)
            {
                requestModel.Page = requestModel.Page - 1;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex.Message);
        }
    }
    //下一页
    private void btnNext_Click(object sender, EventArgs e)
    {
        try
        {
            // On the last page (for example 5 of 5) no request is made; TotalPages is 0 before the
            // first load, so the button does nothing then.
            if (requestModel.Page < requestModel.TotalPages)
            {
                requestModel.Page = requestModel.Page + 1;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex.Message);
        }
    }
    //尾页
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
            Serilog.Log.Error(ex.Message);
        }
    }
    //跳转页数
    private void txtCurrentPage_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // Empty text (all digits deleted) keeps the previous Page but still reloads. BindData
            // later writes the server's page index back into this box, which raises this handler
            // again if the text differs.
            if (!string.IsNullOrEmpty(txtCurrentPage.Text))
            {
                requestModel.Page = Convert.ToInt32(txtCurrentPage.Text);
            }
            BindData();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex.Message);
        }
    }
    //限制输入数字和删除操作
    private void txtCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
    {
        // Char 8 is Backspace; it and the digits pass, and any other key is swallowed by setting
        // Handled.
        if (e.KeyChar != (char)8)
        {
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                e.Handled = true;
            }
        }
    }
    #endregion

    private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        // Column3 is bound to TestMethod; the stored integer is shown as the text that
        // EnumExtensionStruct gives for that TestMethod value.
        if (dtGridView.Columns[e.ColumnIndex].Name == "Column3" && e.Value != null)
        {
            string TestMethodValue = EnumExtensionStruct<TestMethod>.GetFieldText(Convert.ToInt32(e.Value));
            e.Value = TestMethodValue;
        }
    }
    //编辑
    private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
        //编辑
        if (dtGridView.Columns[e.ColumnIndex].Name == "btnEdit" && e.RowIndex >= 0)
        {
            // The RowIndex >= 0 check skips header clicks. The id comes from the hidden Id column
            // of the current row and is passed to the dialog, where the add button passes 0
            // instead.
            int id = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);
            var frmSolutionCmdNewForm = SolutionCmdNewForm.CreateInstrance(_serviceProvider, lblSolutionId.Text,id);
            frmSolutionCmdNewForm.StartPosition = FormStartPosition.CenterScreen;
            frmSolutionCmdNewForm.ShowDialog();
            if (frmSolutionCmdNewForm.DialogResult == DialogResult.OK)
            {
                BindData();
            }
        }

        //删除
        if (dtGridView.Columns[e.ColumnIndex].Name == "btnDelete" && e.RowIndex >= 0)
        {
            int id = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);
            // Only OK on the confirmation goes ahead; a false result from the service shows
            // nothing and leaves the grid as it is.
            if (MessageBox.Show("确认删除吗？", "设备指令集", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                var _httpclient = _serviceProvider.GetService<IHttpClientFactory>();
                SolutionCmdDeletePostModel model = new SolutionCmdDeletePostModel() { Id= id };
                bool result = await _solutionService.DeleteSolutionCmdAsync(_httpclient, token, model);
                if (result)
                {
                    MessageBox.Show("删除成功!", "提示");
                    BindData();
                }
            }
        }
    }

}
