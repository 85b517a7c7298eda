/*
 * Dialog for adding or editing a device model record through IDeviceService, with the record id
 * held as text in the hidden lblId label (empty means add). On Load it fetches the access token
 * first, then binds the solution list. In edit mode it also fills the controls from the stored
 * record and locks the model field. Leaving the model field asks the service whether the name is
 * taken, and Save checks the two required inputs before sending a create or edit request built by
 * FillModel.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam
{
    /// <summary>
    /// 新增/编辑产品型号
    /// </summary>
    public partial class DevcieModeNewForm : Form
    {
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Holds the form most recently built by CreateInstrance; each call replaces it.
        /// </summary>
        private static DevcieModeNewForm frm;
        public readonly ServiceProvider _serviceProvider;
        private readonly IUserInfoService _userInfoService;
        private readonly ISolutionService _solutionService;
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Access token read in Load and passed to every service call; it stays empty if
        /// GetUserInfo returns null.
        /// </summary>
        private string token = "";

        public DevcieModeNewForm(ServiceProvider serviceProvider, int id)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _configuration = _serviceProvider.GetService<IConfiguration>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            _deviceService = _serviceProvider.GetService<IDeviceService>();
            // id 为0时为新增，否则为编辑
            lblId.Text = id == 0 ? "" : id.ToString();
        }

        public static DevcieModeNewForm CreateInstrance(ServiceProvider serviceProvider, int id)
        {
            frm = new DevcieModeNewForm(serviceProvider, id);
            return frm;
        }

        /// <summary>
        /// The token must be set before the other requests, since each of them is sent with it;
        /// GetUserInfo runs outside the try, so its exceptions are not caught by the handler below.
        /// </summary>
        private async void DevcieModeNewForm_Load(object sender, EventArgs e)
        {
            var userInfo = await _userInfoService.GetUserInfo();
            if (userInfo != null)
            {
                token = userInfo.AccessToken;
            }
            this.Text = !string.IsNullOrEmpty(lblId.Text) ? "编辑产品型号" : "添加产品型号";
            try
            {
                //绑定指令集
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // Solutions are bound before the edit record is read so that setting SelectedValue
                // below can find the matching item; ValueMember Id makes SelectedValue the
                // solution id.
                var solutions = await _solutionService.GetSolutionsAsync(httpClientFactory, token);
                cmbSolution.DataSource = solutions.ToList();
                cmbSolution.ValueMember = "Id";
                cmbSolution.DisplayMember = "Name";
                // Starting with no selection makes SelectedValue null until the user picks one,
                // which btnSave_Click rejects.
                cmbSolution.SelectedIndex = -1;

                //编辑
                if (!string.IsNullOrEmpty(lblId.Text))
                {
                    var mode = await _deviceService.GetDeviceModeDetailAsync(httpClientFactory, token, Convert.ToInt32(lblId.Text));
                    // If no record comes back the controls stay empty, but the model field is
                    // still locked.
                    if (mode != null)
                    {
                        txtMode.Text = mode.Mode;
                        txtOEMBrand.Text = mode.OEMBrand;
                        txtChip.Text = mode.Chip;
                        txtHardware.Text = mode.Hardware;
                        txtPressKey.Text = mode.PressKey;
                        txtSensor.Text = mode.Sensor;
                        txtWifi.Text = mode.Wifi;
                        txtChannels.Text = mode.Channels;
                        txtMoniter.Text = mode.Moniter;
                        cmbSolution.SelectedValue = mode.SolutionId;
                        chkEnabled.Checked = mode.IsEnabled;
                    }
                    // 型号是已有数据的主键，编辑时不可修改
                    txtMode.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the form stays open with whatever was bound before
                // the exception.
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Runs each time focus leaves the model field, and only in add mode; a true result from
        /// ValidDeviceModeAsync is shown as the model already existing.
        /// </summary>
        private async void txtMode_Leave(object sender, EventArgs e)
        {
            try
            {
                // 只在新增时检查型号是否已存在
                if (txtMode.Text != "" && string.IsNullOrEmpty(lblId.Text))
                {
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    var model = new DeviceModeValidRequestModel { Mode = txtMode.Text };
                    if (await _deviceService.ValidDeviceModeAsync(httpClientFactory, token, model))
                    {
                        lblModeMsg.Text = "型号已存在!";
                        lblModeMsg.Visible = true;
                    }
                    else
                    {
                        lblModeMsg.Text = "";
                        lblModeMsg.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Checks run in order, model name then solution; each failure shows its red label and
        /// returns before any request is sent.
        /// </summary>
        private async void btnSave_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtMode.Text))
            {
                lblModeMsg.Text = "型号不能为空!";
                lblModeMsg.Visible = true;
                return;
            }
            else
            {
                // Clearing here also hides a duplicate-model message left by txtMode_Leave.
                lblModeMsg.Text = "";
                lblModeMsg.Visible = false;
            }

            if (cmbSolution.SelectedValue == null)
            {
                lblSolutionMsg.Text = "请选择指令集!";
                lblSolutionMsg.Visible = true;
                return;
            }
            else
            {
                lblSolutionMsg.Text = "";
                lblSolutionMsg.Visible = false;
            }

            try
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                //编辑
                if (!string.IsNullOrEmpty(lblId.Text))
                {
                    var model = new DeviceModeEditRequestModel { Id = Convert.ToInt32(lblId.Text) };
                    FillModel(model);
                    // A non-null result counts as success; when the form is shown with ShowDialog,
                    // setting DialogResult closes it and reports OK to the caller.
                    if (await _deviceService.EditDeviceModeAsync(httpClientFactory, token, model) != null)
                    {
                        MessageBox.Show("修改成功!", "提示");
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        // On failure the form stays open so the same input can be saved again.
                        MessageBox.Show("修改失败!", "提示");
                    }
                }
                else
                {
                    var model = new DeviceModePostModel();
                    FillModel(model);
                    if (await _deviceService.CreateDeviceModeAsync(httpClientFactory, token, model) != null)
                    {
                        MessageBox.Show("添加成功!", "提示");
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        MessageBox.Show("添加失败!", "提示");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Copies every input control into the request; the edit model is passed here as a
        /// DeviceModePostModel, so both paths send the same fields.
        /// </summary>
        private void FillModel(DeviceModePostModel model)
        {
            model.Mode = txtMode.Text;
            model.OEMBrand = txtOEMBrand.Text;
            model.Chip = txtChip.Text;
            model.Hardware = txtHardware.Text;
            model.PressKey = txtPressKey.Text;
            model.Sensor = txtSensor.Text;
            model.Wifi = txtWifi.Text;
            model.Channels = txtChannels.Text;
            model.Moniter = txtMoniter.Text;
            // Through ValueMember Id this is the chosen solution's Id; for example, a selected
            // item with Id 3 gives SolutionId 3.
            model.SolutionId = Convert.ToInt32(cmbSolution.SelectedValue);
            model.IsEnabled = chkEnabled.Checked;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without setting DialogResult, so a ShowDialog caller sees Cancel.
            this.Close();
        }
    }
}
