/*
 * Creates or edits one production process on a product line, showing only the inputs that belong
 * to the chosen process type. The constructor stores the process id (blank for a new process) and
 * the line id in labels, and later steps read them back from there. On Load the form gets the
 * user's token and id, fills the type and instruction-set combos, and preselects the device mode's
 * instruction set. When editing, it also fills the fields from the stored process and locks the
 * type. ShowTypeFields follows every type change, the name check runs when the name box loses
 * focus, and Save picks a create or edit call by type.
 */
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Extensions;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam;

/// <summary>
/// 新增/编辑生产工序，按工序类型显示对应参数
/// </summary>
public partial class ProductProcessNewForm : Form
{
    public readonly ServiceProvider _serviceProvider;
    private readonly IUserInfoService _userInfoService;
    private readonly ISolutionService _solutionService;
    private readonly IProductProcessService _productProcessService;
    private static ProductProcessNewForm frm;
    /// <summary>
    /// Filled in Load from the current user and passed to every service call after that.
    /// </summary>
    private string token = "";
    /// <summary>
    /// Holds the current user's id as the process leader. It stays 0 when the user info is missing
    /// or UserId is not an integer, because TryParse writes 0 when it fails.
    /// </summary>
    private int leaderId;
    private string leaderName = "";
    /// <summary>
    /// Kept as text and converted in Load to look up the default instruction set.
    /// </summary>
    private readonly string deviceModeId;

    /// <summary>
    /// Services are resolved once here. The ids go into labels because Load, the name check and
    /// Save read lblId and lblLineId, not fields.
    /// </summary>
    public ProductProcessNewForm(ServiceProvider serviceProvider, string lineId, int id, string deviceModeId)
    {
        InitializeComponent();
        _serviceProvider = serviceProvider;
        _userInfoService = serviceProvider.GetService<IUserInfoService>();
        _solutionService = serviceProvider.GetService<ISolutionService>();
        _productProcessService = serviceProvider.GetService<IProductProcessService>();
        // id 为0时为新增工序，否则编辑该工序
        lblId.Text = id == 0 ? "" : id.ToString();
        lblLineId.Text = lineId;
        this.deviceModeId = deviceModeId;
    }

    /// <summary>
    /// Builds a new form on each call and also keeps it in the static frm, which always holds the
    /// most recently created instance.
    /// </summary>
    public static ProductProcessNewForm CreateInstrance(ServiceProvider serviceProvider, string lineId, int id, string deviceModeId)
    {
        frm = new ProductProcessNewForm(serviceProvider, lineId, id, deviceModeId);
        return frm;
    }

    /// <summary>
    /// This is async void, so the try block logs any failure after an await and leaves the form
    /// open with whatever was bound up to that point.
    /// </summary>
    private async void ProductProcessNewForm_Load(object sender, EventArgs e)
    {
        try
        {
            var userinfo = await _userInfoService.GetUserInfo();
            if (userinfo != null)
            {
                token = userinfo.AccessToken;
                // 责任人为当前登录用户
                int.TryParse(userinfo.UserId, out leaderId);
                leaderName = userinfo.DisplayName;
            }
            // The title depends only on whether the constructor put an id into lblId.
            this.Text = !string.IsNullOrEmpty(lblId.Text) ? "编辑工序" : "添加工序";

            //绑定工序类型
            var bs = new BindingSource();
            // SelectedType reads the chosen Key back through Convert.ToInt32. Edit mode selects an
            // entry by passing the stored type number as text.
            bs.DataSource = EnumExtensionStruct<ProcessType>.EnumToDictionary(typeof(ProcessType));
            cmbProcessType.DataSource = bs;
            cmbProcessType.ValueMember = "Key";
            cmbProcessType.DisplayMember = "Value";

            //绑定指令集，默认选中该流程机器型号的指令集
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            // The list of instruction sets is loaded before any selection is made, so the
            // SelectedValue assignments below can find their items.
            var solutions = await _solutionService.GetSolutionsAsync(httpClientFactory, token);
            cmbSolution.DataSource = solutions.ToList();
            cmbSolution.ValueMember = "Id";
            cmbSolution.DisplayMember = "Name";
            // The device mode's instruction set is the default. A non-numeric deviceModeId throws
            // here, and the catch skips the rest of Load.
            var mode = await _solutionService.GetDeviceModeDetailAsync(httpClientFactory, token, Convert.ToInt32(deviceModeId));
            if (mode != null)
            {
                cmbSolution.SelectedValue = mode.SolutionId;
            }

            //编辑
            if (!string.IsNullOrEmpty(lblId.Text))
            {
                // The stored process is fetched only in edit mode, using the id held in lblId.
                var model = await _productProcessService.GetProductProcessDetailAsync(httpClientFactory, token, Convert.ToInt32(lblId.Text));
                if (model != null)
                {
                    txtProcessName.Text = model.ProcessName;
                    cmbProcessType.SelectedValue = model.ProcessType.ToString();
                    txtOrderSort.Text = model.OrderSort.ToString();
                    // Only AutoTest processes store an instruction set, so other types keep the
                    // device mode's default.
                    if (model.ProcessType == (int)ProcessType.AutoTest)
                    {
                        cmbSolution.SelectedValue = model.SolutionCmdId;
                    }
                    // For AutoTest, Param1 doubles as the auto-add flag, where "1" means checked.
                    // The same value is also copied into txtParam1 for the generic types.
                    chkAutoAdd.Checked = model.Param1 == "1";
                    txtWeight.Text = model.Weight.ToString();
                    txtTolerance.Text = model.Tolerance.ToString();
                    txtPackingQty.Text = model.PackingQty.ToString();
                    txtParam1.Text = model.Param1;
                    txtParam2.Text = model.Param2;
                    txtParam3.Text = model.Param3;
                    txtParam4.Text = model.Param4;
                }
                // 编辑时工序类型不可修改
                cmbProcessType.Enabled = false;
            }
            // Runs after all bindings so visibility matches the selected type, including a type
            // restored in edit mode.
            ShowTypeFields();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// Returns the selected Key as an int. Convert.ToInt32 gives 0 when the selection is null.
    /// </summary>
    private int SelectedType()
    {
        return Convert.ToInt32(cmbProcessType.SelectedValue);
    }

    /// <summary>
    /// 按工序类型显示参数：称重-重量/误差，自动测试-指令集/自动添加设备，装箱-装箱数量，其他-参数1~4
    /// </summary>
    private void ShowTypeFields()
    {
        var type = SelectedType();
        bool weigh = type == (int)ProcessType.Weigh;
        bool auto = type == (int)ProcessType.AutoTest;
        bool packing = type == (int)ProcessType.Packing;
        // Covers every type other than these three, including Voltage, which therefore shows the
        // four generic parameters that its save sends.
        bool other = !weigh && !auto && !packing;
        // Each chained assignment shows or hides a label together with its input.
        lblSolution.Visible = cmbSolution.Visible = auto;
        lblAutoAdd.Visible = chkAutoAdd.Visible = auto;
        lblWeight.Visible = txtWeight.Visible = weigh;
        lblTolerance.Visible = txtTolerance.Visible = weigh;
        lblPackingQty.Visible = txtPackingQty.Visible = packing;
        lblParam1.Visible = txtParam1.Visible = other;
        lblParam2.Visible = txtParam2.Visible = other;
        lblParam3.Visible = txtParam3.Visible = other;
        lblParam4.Visible = txtParam4.Visible = other;
    }

    /// <summary>
    /// Re-evaluates which fields are visible whenever the type changes. In edit mode the type combo
    /// is disabled, so only the value set during Load triggers this.
    /// </summary>
    private void cmbProcessType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowTypeFields();
    }

    /// <summary>
    /// For a new process, asks the service whether this name is already used on the line. The
    /// answer only sets or clears the warning label; Save itself checks only that the name is not
    /// empty.
    /// </summary>
    private async void txtProcessName_Leave(object sender, EventArgs e)
    {
        try
        {
            // 只在新增时检查工序名称是否已存在
            if (txtProcessName.Text != "" && string.IsNullOrEmpty(lblId.Text))
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // The line id comes from the label filled by the constructor. A non-numeric value
                // throws, and the catch only logs it.
                var model = new ProductProcessValidModel { ProductLineId = Convert.ToInt32(lblLineId.Text), ProcessName = txtProcessName.Text };
                if (await _productProcessService.ValidProductProcessAsync(httpClientFactory, token, model))
                {
                    lblNameMsg.Text = "工序名称已存在!";
                    lblNameMsg.Visible = true;
                }
                else
                {
                    lblNameMsg.Text = "";
                    lblNameMsg.Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// Lets backspace (character code 8) and the digits 0 to 9 through. Any other typed key is
    /// swallowed by setting Handled.
    /// </summary>
    private void txtNumber_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar != 8) //允许输入退格键
        {
            if ((e.KeyChar < '0') || (e.KeyChar > '9')) //只允许输入数字
            {
                e.Handled = true;
            }
        }
    }

    private async void btnSave_Click(object sender, EventArgs e)
    {
        // An empty name stops Save before any conversion or network call.
        if (string.IsNullOrEmpty(txtProcessName.Text))
        {
            lblNameMsg.Text = "工序名称不能为空!";
            lblNameMsg.Visible = true;
            return;
        }
        else
        {
            lblNameMsg.Text = "";
            lblNameMsg.Visible = false;
        }

        try
        {
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var type = SelectedType();
            int lineId = Convert.ToInt32(lblLineId.Text);
            // An empty numeric box becomes 0. Text that is not a number makes Convert throw, and
            // the catch logs it without showing a message.
            int orderSort = !string.IsNullOrEmpty(txtOrderSort.Text) ? Convert.ToInt32(txtOrderSort.Text) : 0;
            decimal weight = !string.IsNullOrEmpty(txtWeight.Text) ? Convert.ToDecimal(txtWeight.Text) : 0;
            decimal tolerance = !string.IsNullOrEmpty(txtTolerance.Text) ? Convert.ToDecimal(txtTolerance.Text) : 0;
            int packingQty = !string.IsNullOrEmpty(txtPackingQty.Text) ? Convert.ToInt32(txtPackingQty.Text) : 0;
            // Read for every type but sent only by the AutoTest branch. It is 0 when no
            // instruction set is selected.
            int solutionId = Convert.ToInt32(cmbSolution.SelectedValue);
            // Encoded as "1" or "0", the same form Load compares against.
            string autoAdd = chkAutoAdd.Checked ? "1" : "0";
            bool isEdit = !string.IsNullOrEmpty(lblId.Text);
            int id = isEdit ? Convert.ToInt32(lblId.Text) : 0;
            bool result;

            // One create/edit pair per type. The edit models carry ProcessId; the create models
            // carry ProductLineId instead.
            if (type == (int)ProcessType.Weigh)
            {
                result = isEdit
                    ? await _productProcessService.EditProductWeightProcessAsync(httpClientFactory, token, new ProductWeightProcessUpdatePostModel { ProcessId = id, ProcessName = txtProcessName.Text, LeaderId = leaderId, LeaderName = leaderName, Weight = weight, Tolerance = tolerance, OrderSort = orderSort })
                    : await _productProcessService.CreateProductWeightProcessAsync(httpClientFactory, token, new ProductWeightProcessPostModel { ProductLineId = lineId, ProcessName = txtProcessName.Text, LeaderId = leaderId, LeaderName = leaderName, Weight = weight, Tolerance = tolerance, OrderSort = orderSort });
            }
            else if (type == (int)ProcessType.AutoTest)
            {
                result = isEdit
                    ? await _productProcessService.EditProductAutoProcessAsync(httpClientFactory, token, new ProductAutoProcessUpdatePostModel { ProcessId = id, ProcessName = txtProcessName.Text, LeaderId = leaderId, LeaderName = leaderName, SolutionCmdId = solutionId, OrderSort = orderSort, Param1 = autoAdd })
                    : await _productProcessService.CreateProductAutoProcessAsync(httpClientFactory, token, new ProductAutoProcessPostModel { ProductLineId = lineId, ProcessName = txtProcessName.Text, LeaderId = leaderId, LeaderName = leaderName, SolutionCmdId = solutionId, OrderSort = orderSort, Param1 = autoAdd });
            }
            else if (type == (int)ProcessType.Packing)
            {
                result = isEdit
                    ? await _productProcessService.EditProductPackingProcessAsync(httpClientFactory, token, new ProductPackingProcessUpdatePostModel { ProcessId = id, ProcessName = txtProcessName.Text, LeaderId = leaderId, LeaderName = leaderName, PackingQty = packingQty, OrderSort = orderSort })
                    : await _productProcessService.CreateProductPackingProcessAsync(httpClientFactory, token, new ProductPackingProcessPostModel { ProductLineId = lineId, ProcessName = txtProcessName.Text, LeaderId = leaderId, LeaderName = leaderName, PackingQty = packingQty, OrderSort = orderSort });
            }
            else if (type == (int)ProcessType.Voltage)
            {
                // Voltage requests carry the four generic parameters and no leader fields.
                result = isEdit
                    ? await _productProcessService.EditProductVoltageProcessAsync(httpClientFactory, token, new ProductVoltageProcessUpdatePostModel { ProcessId = id, ProcessName = txtProcessName.Text, Param1 = txtParam1.Text, Param2 = txtParam2.Text, Param3 = txtParam3.Text, Param4 = txtParam4.Text, OrderSort = orderSort })
                    : await _productProcessService.CreateProductVoltageProcessAsync(httpClientFactory, token, new ProductVoltageProcessPostModel { ProductLineId = lineId, ProcessName = txtProcessName.Text, Param1 = txtParam1.Text, Param2 = txtParam2.Text, Param3 = txtParam3.Text, Param4 = txtParam4.Text, OrderSort = orderSort });
            }
            else
            {
                // All remaining types share one endpoint. Only the create model sends ProcessType,
                // since the type combo is locked when editing.
                result = isEdit
                    ? await _productProcessService.EditProductOtherProcessAsync(httpClientFactory, token, new ProductOtherProcessUpdatePostModel { ProcessId = id, ProcessName = txtProcessName.Text, LeaderId = leaderId, LeaderName = leaderName, OrderSort = orderSort, Param1 = txtParam1.Text, Param2 = txtParam2.Text, Param3 = txtParam3.Text, Param4 = txtParam4.Text })
                    : await _productProcessService.CreateProductOtherProcessAsync(httpClientFactory, token, new ProductOtherProcessPostModel { ProductLineId = lineId, ProcessName = txtProcessName.Text, LeaderId = leaderId, LeaderName = leaderName, OrderSort = orderSort, ProcessType = type, Param1 = txtParam1.Text, Param2 = txtParam2.Text, Param3 = txtParam3.Text, Param4 = txtParam4.Text });
            }

            if (result)
            {
                MessageBox.Show(isEdit ? "修改成功!" : "添加成功!", "提示");
                // When the form was shown with ShowDialog, setting DialogResult closes it and
                // reports OK to the caller. After a failure the form stays open so the user can
                // try again.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(isEdit ? "修改失败!" : "添加失败!", "提示");
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        // Closes the dialog without saving.
        this.Close();
    }
}
