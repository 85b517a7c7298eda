/*
 * Shows a paged list of accounts in a grid, filtered by the account name typed in txtName, and
 * lets the user open an edit dialog for a row or create a new account from the input fields. Load
 * and BindData each fetch the current user, keep its access token and ask IAccountService for one
 * page. The reply's page index, size and totals are copied back into requestModel, which each
 * paging handler reads and changes before calling BindData again. The token field is shared with
 * btnNew_Click, which sends the last token stored by Load or BindData. Nothing loads unless
 * GetUserInfo returns a user.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam
{
    /// <summary>
    /// 用户管理（账号列表、查询、新增、编辑）
    /// </summary>
    public partial class SystemAccountForm : Form
    {
        public readonly ServiceProvider _serviceProvider;
        private readonly IUserInfoService _userInfoService;
        private readonly IConfiguration _configuration;
        private readonly IAccountService _accountService;
        private readonly SystemAccountRequestModel requestModel;
        /// <summary>
        /// Holds the instance made by the latest CreateInstrance call; each call replaces it.
        /// </summary>
        private static SystemAccountForm frm;
        /// <summary>
        /// Access token of the current user, refreshed by Load and by every BindData run; it stays
        /// null until one of them finds a user, and btnNew_Click sends whatever it holds at that
        /// moment.
        /// </summary>
        private string token;

        /// <summary>
        /// isDialog 为调用方保留的参数，FrmBase 和 SystemControl 均传 false
        /// </summary>
        public SystemAccountForm(ServiceProvider serviceProvider, bool isDialog)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _configuration = _serviceProvider.GetService<IConfiguration>();
            _accountService = _serviceProvider.GetService<IAccountService>();
            requestModel = new SystemAccountRequestModel();
        }

        /// <summary>
        /// Builds a new form on every call instead of reusing the stored one; the previous instance
        /// is only dropped from frm, not closed.
        /// </summary>
        public static SystemAccountForm CreateInstrance(ServiceProvider serviceProvider, bool isDialog)
        {
            frm = new SystemAccountForm(serviceProvider, isDialog);
            return frm;
        }

        /// <summary>
        /// With no user found, the grid stays empty and token stays null; errors from the lookup
        /// are only logged.
        /// </summary>
        private async void SystemAccountForm_Load(object sender, EventArgs e)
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
                // Resets to page 1 so a changed filter starts from its first page instead of the
                // page reached under the old filter.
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
        /// Loads the page held in requestModel.Page; filter text, token and page size are rewritten
        /// on each call, so callers only set Page before calling.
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
                    // 查询条件为空时传"$$"
                    requestModel.UserName = txtName.Text == "" ? "$$" : txtName.Text;
                    requestModel.Token = token;
                    // When the DefalutPageSize key is absent, Convert.ToInt32 of a null string
                    // gives 0.
                    requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                    var model = await _accountService.GetAccountPagedAsync(httpClientFactory, requestModel);
                    // Only the columns defined on the grid itself are shown; fields of the
                    // returned rows get no columns of their own.
                    dtGridView.AutoGenerateColumns = false;
                    dtGridView.DataSource = model.Data.ToList();
                    lblPageSize.Text = model.PageSize.ToString();
                    lblTotalPage.Text = model.TotalPages.ToString();
                    lblTotalCount.Text = model.TotalItems.ToString();
                    // The server's page index replaces the requested one before txtCurrentPage is
                    // set, so the TextChanged event raised by that assignment finds the page
                    // unchanged and does not start another load.
                    requestModel.Page = model.PageIndex;
                    requestModel.PageSize = model.PageSize;
                    requestModel.TotalCount = model.TotalItems;
                    requestModel.TotalPages = model.TotalPages;
                    txtCurrentPage.Text = model.PageIndex.ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            // Acts only from page 2 onward; on page 1 or a page of 0 or less the click does
            // nothing.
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
            // With TotalPages 5, Page 4 moves to 5 and reloads, while Page 5 does nothing.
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
        /// Typing 3 while on page 1 sets Page to 3 and reloads; text that cannot be converted to an
        /// Int32 throws inside the try and is only logged.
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

        /// <summary>
        /// Lets through only digits and backspace (character 8); any other key is marked handled so
        /// it is not entered into the box.
        /// </summary>
        private void txtCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != (char)8)
            {
                if (e.KeyChar < '0' || e.KeyChar > '9')
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Shows 是 when the value's string form is True or true and 否 for anything else; null cells
        /// keep their value.
        /// </summary>
        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (dtGridView.Columns[e.ColumnIndex].Name == "IsEnabled" && e.Value != null)
            {
                e.Value = Convert.ToString(e.Value) == "True" || Convert.ToString(e.Value) == "true" ? "是" : "否";
            }
        }

        /// <summary>
        /// RowIndex must be 0 or more so that clicks on the column header are ignored.
        /// </summary>
        private void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            //编辑
            if (dtGridView.Columns[e.ColumnIndex].Name == "btnEdit" && e.RowIndex >= 0)
            {
                var userName = Convert.ToString(dtGridView.Rows[e.RowIndex].Cells["LoginName"].Value);
                // The edit form receives the account by the LoginName cell of the clicked row.
                var editForm = SystemAccountEditForm.CreateInstrance(_serviceProvider, userName);
                editForm.StartPosition = FormStartPosition.CenterScreen;
                editForm.ShowDialog();
                // ShowDialog blocks until the edit form closes; the list reloads at the current
                // page only when it closed with OK.
                if (editForm.DialogResult == DialogResult.OK)
                {
                    BindData();
                }
            }
        }

        //新增账号
        private async void btnNew_Click(object sender, EventArgs e)
        {
            // Checks run in the order account, name, password; the first empty field sets the
            // message and stops, so only one message shows at a time.
            if (string.IsNullOrEmpty(txtNewUserName.Text))
            {
                lblNewMsg.Text = "账号不能为空!";
                lblNewMsg.Visible = true;
                return;
            }
            if (string.IsNullOrEmpty(txtNewName.Text))
            {
                lblNewMsg.Text = "姓名不能为空!";
                lblNewMsg.Visible = true;
                return;
            }
            if (string.IsNullOrEmpty(txtNewPwd.Text))
            {
                lblNewMsg.Text = "密码不能为空!";
                lblNewMsg.Visible = true;
                return;
            }
            // Hides the earlier validation message once all three fields are filled.
            lblNewMsg.Text = "";
            lblNewMsg.Visible = false;

            try
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // Uses the token cached by Load or BindData rather than fetching the user again.
                if (await _accountService.CreateAccountAsync(httpClientFactory, token, txtNewUserName.Text, txtNewName.Text, txtNewPwd.Text, chkNewEnabled.Checked))
                {
                    MessageBox.Show("添加成功!", "提示");
                    // On success the three text fields are cleared while chkNewEnabled keeps its
                    // state, and the list reloads at the current page.
                    txtNewUserName.Text = "";
                    txtNewName.Text = "";
                    txtNewPwd.Text = "";
                    BindData();
                }
                else
                {
                    MessageBox.Show("添加失败!", "提示");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
    }
}
