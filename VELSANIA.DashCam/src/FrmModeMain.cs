/*
 * Lists device modes page by page in a grid, filtered by the mode text box, using the access token
 * that the load handler gets from the user info service. The single requestModel holds the shared
 * paging state: the search, paging and page-box handlers set its Page and then call
 * BindDeviceMode, which sends the request and writes the server's page index, size and totals back
 * into both the labels and requestModel. The grid's edit and delete cells take the hidden Id of
 * the current row, then either open DevcieModeNewForm or confirm and delete through the device
 * service, and reload the grid when that succeeds. The New button opens the same dialog with Id 0.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam
{
    public partial class FrmModeMain : Form
    {
        /// <summary>
        /// Public so that the same provider can be passed to DevcieModeNewForm for new and edit
        /// dialogs.
        /// </summary>
        public readonly ServiceProvider _serviceProvider;
        private readonly VELSANIA.DashCam.Core.Services.IUserInfoService _userInfoService;
        private readonly IConfiguration _configuration;
        private readonly ISolutionService _solutionService;
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Paging state kept across handlers. Until the first response arrives, TotalPages holds
        /// whatever a new DeviceModeRequestModel starts with, and the Next and Last buttons compare
        /// against that value.
        /// </summary>
        private readonly DeviceModeRequestModel requestModel;
        public FrmModeMain(ServiceProvider serviceProvider,string lineId)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _configuration = _serviceProvider.GetService<IConfiguration>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            _deviceService = _serviceProvider.GetService<IDeviceService>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            requestModel= new DeviceModeRequestModel();
        }
        /// <summary>
        /// Holds the most recently created form. Each call to CreateInstrance replaces it.
        /// </summary>
        private static FrmModeMain frm;
        public static FrmModeMain CreateInstrance(ServiceProvider serviceProvider,string token)
        {
            frm = new FrmModeMain(serviceProvider, token);
            return frm;
        }
        /// <summary>
        /// Set only when the load handler gets user info. Every list and delete request sends it.
        /// </summary>
        private string token;
        /// <summary>
        /// If GetUserInfo returns null, the token stays unset and the grid is never loaded.
        /// </summary>
        private async void FrmModeMain_Load(object sender, EventArgs e)
        {
            try
            {
                var userInfo = await _userInfoService.GetUserInfo();
                if (userInfo != null)
                {
                    token = userInfo.AccessToken;
                    BindDeviceMode();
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
                // Going back to page 1 keeps a new filter from asking for a page number that the
                // smaller result set may not have.
                requestModel.Page = 1;
                BindDeviceMode();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
           
        }
        private void btnNew_Click(object sender, EventArgs e)
        {
            DevcieModeNewForm frm = DevcieModeNewForm.CreateInstrance(_serviceProvider, 0);
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.ShowDialog();
            if (frm.DialogResult == DialogResult.OK)
            {
                BindDeviceMode();
            }

        }
        /// <summary>
        /// Clears only the filter text. The grid keeps its rows until the next search or page
        /// change.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            txtMode.Text = "";
        }

        /// <summary>
        /// async void: a failed request is caught and logged here, as the callers' try blocks
        /// cannot see exceptions thrown after the first await.
        /// </summary>
        private async void BindDeviceMode()
        {
            try
            {
                var _httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                string mode = txtMode.Text;
                // An empty filter is sent as the fixed marker "$$". Any other text is URL-escaped,
                // so "A 1" is sent as "A%201".
                requestModel.Mode = mode == ""? "$$": Uri.EscapeDataString(mode);
                requestModel.Token = token;
                // If the key is missing, the indexer returns null and Convert.ToInt32 turns that
                // into 0, so 0 is sent as the page size.
                requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                var deviceModeModel = await _deviceService.GetDeviceModePagedAsync(_httpClientFactory, token, requestModel);
                dtGridView.AutoGenerateColumns = false;
                dtGridView.DataSource = deviceModeModel.Data;
                lblPageSize.Text = deviceModeModel.PageSize.ToString();
                lblTotalPage.Text = deviceModeModel.TotalPages.ToString();
                lblTotalCount.Text = deviceModeModel.TotalItems.ToString();
                // Changing this text raises TextChanged, which calls BindDeviceMode again for the
                // same page. Going from page 1 to page 2 therefore sends two requests, while
                // reloading the page already shown sends one.
                txtCurrentPage.Text = deviceModeModel.PageIndex.ToString();
                // The server's values replace the requested ones, so the paging buttons compare
                // against the page and totals that are actually shown.
                requestModel.Page = deviceModeModel.PageIndex;
                requestModel.PageSize = deviceModeModel.PageSize;
                requestModel.TotalCount = deviceModeModel.TotalItems;
                requestModel.TotalPages = deviceModeModel.TotalPages;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

        }
        private void btnFirst_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing when the current page is already 1, or when Page is 0 or negative.
                if (requestModel.Page != 1 && requestModel.Page > 0)
                {
                    requestModel.Page = 1;
                    BindDeviceMode();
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
                    requestModel.Page -= 1;
                    BindDeviceMode();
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
                // With TotalPages 5 and Page 5, Next does nothing. If Page is 3, it asks for page
                // 4.
                if (requestModel.Page < requestModel.TotalPages)
                {
                    requestModel.Page += 1;
                    BindDeviceMode();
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
                    BindDeviceMode();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Every edit reloads the grid, so typing "12" loads page 1 and then page 12. An emptied
        /// box keeps the old Page but still reloads. A number too large for int throws, and the
        /// catch logs it.
        /// </summary>
        private void txtCurrentPage_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtCurrentPage.Text))
                {

                    requestModel.Page = Convert.ToInt32(txtCurrentPage.Text);

                }
                BindDeviceMode();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void txtCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Char 8 is backspace, which is let through. Any other non-digit is marked handled, so
            // it never reaches the box.
            if (e.KeyChar != (char)8)
            {
                if (e.KeyChar < '0' || e.KeyChar > '9')
                {
                    e.Handled = true;
                }
            }
        }

        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {

            // Only the IsEnabled column is rewritten to 是 or 否. Null values keep the grid's own
            // null display.
            if (this.dtGridView.Columns[e.ColumnIndex].Name == "IsEnabled")
            {
                if (e.Value != null)
                {
                    // Compares the value's string form, so a bool true, whose ToString is "True",
                    // shows 是, and any other non-null value shows 否.
                    if (Convert.ToString(e.Value) == "True" || Convert.ToString(e.Value) == "true")
                    {
                        e.Value = "是";
                    }
                    else
                    {
                        e.Value = "否";
                    }
                }
            }
        }

        private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 means the header was clicked, so header clicks are ignored. The Id
            // is read from CurrentRow, not from e.RowIndex.
            if (this.dtGridView.Columns[e.ColumnIndex].Name == "btnEdit" && e.RowIndex >= 0)
            {
                int currentId = Convert.ToInt32(this.dtGridView.CurrentRow.Cells["Id"].Value);
                DevcieModeNewForm frm = DevcieModeNewForm.CreateInstrance(_serviceProvider, currentId);
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    BindDeviceMode();
                }
            }
            // The delete path uses the same Id lookup as edit and asks for confirmation before
            // sending anything.
            if (this.dtGridView.Columns[e.ColumnIndex].Name == "btnDelete" && e.RowIndex >= 0)
            {
                int currentId = Convert.ToInt32(this.dtGridView.CurrentRow.Cells["Id"].Value);
                var result = MessageBox.Show("确认删除吗？", "设备型号", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    var _httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    DeviceModeDeleteRequestModel requestModel = new DeviceModeDeleteRequestModel()
                    {
                        Id = currentId
                    };
                    bool result2;
                    // If the request throws, the error is logged and the handler returns without
                    // telling the user.
                    try
                    {
                        result2 = await _deviceService.DeleteDeviceModeAsync(_httpClientFactory, token, requestModel);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message);
                        return;
                    }
                    // A false result is reported as the mode still being referenced by an order
                    // binding, and the grid is left unchanged.
                    if (result2)
                    {
                        MessageBox.Show("删除成功!", "提示");
                        BindDeviceMode();
                    }
                    else
                    {
                        MessageBox.Show("设备型号已引用,请先移除订单绑定!", "提示");
                    }
                }
            }
        }

        private void FrmModeMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Brings each form in Application.OpenForms to the front, one after another in
            // collection order, as this form closes.
            foreach (Form form in Application.OpenForms)
            {
                form.BringToFront();
            }
        }
    }
}
