/*
 * Dialog for creating a production line tied to one device model. Load fetches the access token
 * and fills the device-model list, leaving nothing selected. Leaving the name field asks the
 * service whether that name is taken. Save checks that a name and a model are present, then posts
 * a ProductLinePostModel. lblId holds the constructor's lineId as text, or is empty when lineId is
 * 0.
 */
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam;

/// <summary>
/// 新增生产流程
/// </summary>
public partial class ProductLineNewForm : Form
{
    public readonly ServiceProvider _serviceProvider;
    private readonly IUserInfoService _userInfoService;
    private readonly ISolutionService _solutionService;
    private readonly IProductLineService _productLineService;
    private static ProductLineNewForm frm;
    /// <summary>
    /// Set from the user info in Load and sent with every request; it stays empty if no user info
    /// is returned.
    /// </summary>
    private string token = "";

    public ProductLineNewForm(ServiceProvider serviceProvider, int lineId)
    {
        InitializeComponent();
        _serviceProvider = serviceProvider;
        _userInfoService = serviceProvider.GetService<IUserInfoService>();
        _solutionService = serviceProvider.GetService<ISolutionService>();
        _productLineService = serviceProvider.GetService<IProductLineService>();
        lblId.Text = lineId == 0 ? "" : lineId.ToString();
    }

    /// <summary>
    /// Builds a new form and keeps it in the static frm field, replacing any earlier one.
    /// </summary>
    public static ProductLineNewForm CreateInstrance(ServiceProvider serviceProvider, int lineId)
    {
        frm = new ProductLineNewForm(serviceProvider, lineId);
        return frm;
    }

    private async void ProductLineNewForm_Load(object sender, EventArgs e)
    {
        try
        {
            // The token is read first because the model list request below is sent with it; here
            // the lookup is inside the try, so its exceptions are logged.
            var userinfo = await _userInfoService.GetUserInfo();
            if (userinfo != null)
            {
                token = userinfo.AccessToken;
            }
            this.Text = "添加生产流程";
            //绑定机器型号
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            // The list comes from ISolutionService; Id becomes SelectedValue and Mode is the text
            // shown.
            var modes = await _solutionService.GetDeviceModeListAsync(httpClientFactory, token);
            cmbDeviceMode.DataSource = modes.ToList();
            cmbDeviceMode.ValueMember = "Id";
            cmbDeviceMode.DisplayMember = "Mode";
            // No initial selection keeps SelectedValue null, so btnSave_Click requires an explicit
            // pick.
            cmbDeviceMode.SelectedIndex = -1;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    private async void txtLineName_Leave(object sender, EventArgs e)
    {
        try
        {
            // The check runs whenever focus leaves a non-empty name, and the request carries only
            // LineName.
            if (txtLineName.Text != "")
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var model = new ProductLinePostModel { LineName = txtLineName.Text };
                // 返回true表示流程名称已存在
                if (await _productLineService.ValidProductLineAsync(httpClientFactory, token, model))
                {
                    lblLineMsg.Text = "流程名称已存在!";
                    lblLineMsg.Visible = true;
                }
                else
                {
                    lblLineMsg.Text = "";
                    lblLineMsg.Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    private async void btnSave_Click(object sender, EventArgs e)
    {
        // The name is checked before the model, and either failure returns before any request is
        // sent.
        if (string.IsNullOrEmpty(txtLineName.Text))
        {
            lblLineMsg.Text = "流程名称不能为空!";
            lblLineMsg.Visible = true;
            return;
        }
        else
        {
            lblLineMsg.Text = "";
            lblLineMsg.Visible = false;
        }

        if (cmbDeviceMode.SelectedValue == null)
        {
            lblModeMsg.Text = "请选择机器型号!";
            lblModeMsg.Visible = true;
            return;
        }
        else
        {
            lblModeMsg.Text = "";
            lblModeMsg.Visible = false;
        }

        try
        {
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var model = new ProductLinePostModel
            {
                LineName = txtLineName.Text,
                DeviceModeId = Convert.ToInt32(cmbDeviceMode.SelectedValue),
                IsEnabled = chkEnabled.Checked
            };
            // The service returns a bool: true shows success and, under ShowDialog, closes the
            // form with OK, while false leaves it open.
            if (await _productLineService.CreateProductLineAsync(httpClientFactory, token, model))
            {
                MessageBox.Show("添加成功!", "提示");
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("添加失败!", "提示");
            }
        }
        catch (Exception ex)
        {
            // Only the exception message is logged; the user sees no dialog in this case.
            Log.Error(ex.Message);
        }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        // Closing without a DialogResult makes a ShowDialog caller see Cancel.
        this.Close();
    }
}
