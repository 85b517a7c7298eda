/*
 * Shows accounts page by page with one checkbox column per role and saves a row's checked roles
 * back through IAccountService. On load it first fetches the role list to retitle the Role1 to
 * Role7 columns, then fills the grid. BindData clears and rebuilds the rows by hand from each page
 * and copies the reply's page index, size and totals into requestModel, which the paging handlers
 * change before reloading. The token field, set by Load and by each BindData run, is reused when a
 * row is saved. Nothing loads unless GetUserInfo returns a user.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam
{
    /// <summary>
    /// 权限管理（账号的1~7号角色）
    /// </summary>
    public partial class SystemPremissionForm : Form
    {
        public readonly ServiceProvider _serviceProvider;
        private readonly IUserInfoService _userInfoService;
        private readonly IConfiguration _configuration;
        private readonly IAccountService _accountService;
        private readonly SystemAccountRoleRequestModel requestModel;
        /// <summary>
        /// Holds the instance made by the latest CreateInstrance call; each call replaces it.
        /// </summary>
        private static SystemPremissionForm frm;
        /// <summary>
        /// Access token shared by loading and saving; it stays null until Load or BindData finds a
        /// user.
        /// </summary>
        private string token;

        /// <summary>
        /// isDialog 为调用方保留的参数，FrmBase 和 SystemControl 均传 false
        /// </summary>
        public SystemPremissionForm(ServiceProvider serviceProvider, bool isDialog)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _configuration = _serviceProvider.GetService<IConfiguration>();
            _accountService = _serviceProvider.GetService<IAccountService>();
            requestModel = new SystemAccountRoleRequestModel();
        }

        /// <summary>
        /// Builds a new form on every call; the previous instance is only dropped from frm, not
        /// closed.
        /// </summary>
        public static SystemPremissionForm CreateInstrance(ServiceProvider serviceProvider, bool isDialog)
        {
            frm = new SystemPremissionForm(serviceProvider, isDialog);
            return frm;
        }

        private async void SystemPremissionForm_Load(object sender, EventArgs e)
        {
            try
            {
                var userInfo = await _userInfoService.GetUserInfo();
                if (userInfo != null)
                {
                    token = userInfo.AccessToken;
                    //角色名称作为列标题，角色Id对应 Role1~Role7
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    var roles = await _accountService.GetRoleListAsync(httpClientFactory, token);
                    if (roles != null)
                    {
                        foreach (var role in roles)
                        {
                            // For a role with Id 3, column Role3 takes the role's name as its
                            // header; an Id with no matching column, such as 8, is skipped, and
                            // columns with no matching role keep their designer titles.
                            if (dtGridView.Columns.Contains("Role" + role.Id))
                            {
                                dtGridView.Columns["Role" + role.Id].HeaderText = role.Name;
                            }
                        }
                    }
                    // Rows load only after the headers are set, and only when a user was found.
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
        /// Loads the page in requestModel.Page; rows are added unbound, so the grid holds copies of
        /// the values rather than the returned objects.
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
                    requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                    var model = await _accountService.GetAccountRolePagedAsync(httpClientFactory, requestModel);
                    // Rows.Add appends, so clearing first keeps rows of the previous page from
                    // staying in the grid.
                    dtGridView.Rows.Clear();
                    // Each row gets nine values in column order; the tenth cell, btnSave, stays
                    // empty and shows 保存 through the column's NullValue style.
                    foreach (var item in model.Data)
                    {
                        // 角色值为"true"表示拥有该权限
                        dtGridView.Rows.Add(item.LoginName, item.DisplayName,
                            Convert.ToBoolean(item.Role1), Convert.ToBoolean(item.Role2), Convert.ToBoolean(item.Role3), Convert.ToBoolean(item.Role4),
                            Convert.ToBoolean(item.Role5), Convert.ToBoolean(item.Role6), Convert.ToBoolean(item.Role7));
                    }
                    lblPageSize.Text = model.PageSize.ToString();
                    lblTotalPage.Text = model.TotalPages.ToString();
                    lblTotalCount.Text = model.TotalItems.ToString();
                    // Page is set from the reply before txtCurrentPage, so the TextChanged event
                    // that assignment raises sees no change and does not reload.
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
            // Lets through only digits and backspace (character 8); any other key is marked
            // handled.
            if (e.KeyChar != (char)8)
            {
                if (e.KeyChar < '0' || e.KeyChar > '9')
                {
                    e.Handled = true;
                }
            }
        }

        private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            //保存该账号的权限
            if (dtGridView.Columns[e.ColumnIndex].Name == "btnSave" && e.RowIndex >= 0)
            {
                // Commits a pending checkbox edit so the cell values read below match what the
                // user just clicked, not the state before the click.
                dtGridView.EndEdit();
                var row = dtGridView.Rows[e.RowIndex];
                var roles = new List<string>();
                // Collects the numbers of checked Role columns: Role2 and Role5 checked give 2 and
                // 5, sent as 2,5, and with none checked an empty string is sent.
                for (int i = 1; i <= 7; i++)
                {
                    if (Convert.ToBoolean(row.Cells["Role" + i].Value))
                    {
                        roles.Add(i.ToString());
                    }
                }
                try
                {
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    // 权限以逗号分隔，如"1,3,7"
                    if (await _accountService.UpdateAccountRoleAsync(httpClientFactory, token, Convert.ToString(row.Cells["LoginName"].Value), string.Join(",", roles)))
                    {
                        MessageBox.Show("保存成功!", "提示");
                        // Reloads the current page so the grid shows the roles as stored after the
                        // save.
                        BindData();
                    }
                    else
                    {
                        MessageBox.Show("保存失败!", "提示");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
            }
        }
    }
}
