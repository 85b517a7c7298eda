/*
 * The production window: a tree of unfinished and finished orders, and a grid of the selected
 * order's product-line processes. The constructor starts BindTreeView, which loads the token and
 * both order lists and selects the first unfinished order. That selection fires AfterSelect, which
 * runs BindData; BindData fetches the order's details and processes and drops any reply that
 * arrives after the selection has moved. A row's test button asks StationOf for the station form
 * matching the process type and the order's test settings. Finish and refresh rebuild the tree,
 * and statistics opens a form for the selected order.
 */
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Extensions;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using WifiScan;
using Serilog;

namespace VELSANIA.DashCam.Production;

/// <summary>
/// 生产管理：左边是未完成和已完成的订单，右边是选中订单的产线工序。
/// 每道工序的“测试”按工序类型和订单方案打开对应的测试工位。
/// </summary>
public partial class FrmProductionMain : Form
{
    private readonly ServiceProvider _serviceProvider;
    private readonly IUserInfoService _userInfoService;
    private readonly IOrderService _orderService;
    private readonly IProductProcessService _productProcessService;
    private readonly ISolutionService _solutionService;
    private static FrmProductionMain frm;
    /// <summary>
    /// Filled by BindTreeView from the current user and used by every later request.
    /// </summary>
    private string token;

    public FrmProductionMain(ServiceProvider serviceProvider, string token)
    {
        InitializeComponent();
        _serviceProvider = serviceProvider;
        _userInfoService = _serviceProvider.GetService<IUserInfoService>();
        _orderService = _serviceProvider.GetService<IOrderService>();
        _productProcessService = _serviceProvider.GetService<IProductProcessService>();
        _solutionService = _serviceProvider.GetService<ISolutionService>();
        // Called without await, so the constructor returns at the first await and the tree fills
        // in later.
        BindTreeView();
    }

    public static FrmProductionMain CreateInstrance(ServiceProvider serviceProvider, string token)
    {
        frm = new FrmProductionMain(serviceProvider, token);
        return frm;
    }

    /// <summary>
    /// 订单树：未完成订单和已完成订单两个节点，订单节点的Tag是订单
    /// </summary>
    public async void BindTreeView()
    {
        UserInfo user = await _userInfoService.GetUserInfo();
        if (user != null)
        {
            token = user.AccessToken;
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var unFinishList = await _orderService.GetunFinishOrderListAsync(httpClientFactory, token);
            var finishList = await _orderService.GetFinishOrderListAsync(httpClientFactory, token);
            // Clearing happens only after both lists arrive, so the old tree stays visible while
            // they load.
            treeLeft.Nodes.Clear();
            var unFinishNode = treeLeft.Nodes.Add("未完成订单");
            var finishNode = treeLeft.Nodes.Add("已完成订单");
            foreach (var order in unFinishList)
            {
                unFinishNode.Nodes.Add(new TreeNode(order.OrderNo) { Tag = order });
            }
            foreach (var order in finishList)
            {
                finishNode.Nodes.Add(new TreeNode(order.OrderNo) { Tag = order });
            }
            treeLeft.ExpandAll();
            if (unFinishNode.Nodes.Count > 0)
            {
                // 选中第一个未完成订单，AfterSelect会加载它的工序
                treeLeft.SelectedNode = unFinishNode.Nodes[0];
            }
        }
    }

    /// <summary>
    /// BindData is async void, so this try only catches what it throws before its first await.
    /// </summary>
    private void treeLeft_AfterSelect(object sender, TreeViewEventArgs e)
    {
        try
        {
            BindData();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// 选中订单的信息和它产线的工序
    /// </summary>
    private async void BindData()
    {
        // The two group nodes have no Tag, so selecting one leaves the grid unchanged.
        if (!(treeLeft.SelectedNode?.Tag is OrderModel order))
        {
            return;
        }
        var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
        btnFinish.Text = order.IsFinish == 1 ? "取消完成" : "完成订单";
        var moreInfo = await _orderService.GetorderMoreInfoAsync(httpClientFactory, token, order.Id);
        // An order with no product line shows an empty grid. Otherwise the processes are shown in
        // ascending OrderSort order.
        var processes = order.ProductLineId == null ? new List<ProductProcessModel>()
            : (await _productProcessService.GetProductProcessListAsync(httpClientFactory, token, order.ProductLineId.Value)).OrderBy(t => t.OrderSort).ToList();
        // 等待期间又选了别的订单：这个回复已过时，不能盖掉新订单的工序
        if (treeLeft.SelectedNode?.Tag != order)
        {
            return;
        }
        // The order header. A MultipleTest value above 0 reads as multi-machine testing; without
        // more info only the basic fields appear.
        lblOrder.Text = $"订单：{order.OrderNo}  型号：{order.DeviceMode}  数量：{order.Quantity}  交期：{order.DeliveryDate}"
            + (moreInfo == null ? "" : $"  {(moreInfo.MultipleTest > 0 ? "多机同时测试" : "单机测试")}  WiFi：{moreInfo.Wifi}");
        // Columns come from the designer's DataPropertyName bindings rather than from the model's
        // properties.
        dtGridView.AutoGenerateColumns = false;
        dtGridView.DataSource = processes;
    }

    private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        // Shows the enum description in place of the stored type number. The bound value itself
        // stays an integer.
        if (dtGridView.Columns[e.ColumnIndex].Name == "ProcessTypeName" && e.Value != null)
        {
            e.Value = EnumExtension.GetDescription((ProcessType)Convert.ToInt32(e.Value));
        }
    }

    private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
        // Header clicks arrive with RowIndex -1, and group nodes carry no order, so both are
        // ignored.
        if (e.RowIndex < 0 || !(treeLeft.SelectedNode?.Tag is OrderModel order))
        {
            return;
        }
        if (dtGridView.Columns[e.ColumnIndex].Name == "btnTest")
        {
            // The row's bound item is a ProductProcessModel from the list that BindData set as the
            // grid's DataSource.
            Form station = await StationOf(order, (ProductProcessModel)dtGridView.Rows[e.RowIndex].DataBoundItem);
            // Opened modelessly, so the main window stays usable and several stations can be open
            // at once.
            station.Show();
            station.Activate();
        }
    }

    /// <summary>
    /// 工序对应的测试工位：自动测试按方案分局域网(一台或三台)和WiFi(单台或三台)，
    /// 机器录入、WiFi信号、电压电流各有工位，其他工序录入测试记录
    /// </summary>
    private async Task<Form> StationOf(OrderModel order, ProductProcessModel process)
    {
        // The station factories take ids as strings.
        string orderId = order.Id.ToString();
        string processId = process.ProcessId.ToString();
        switch ((ProcessType)process.ProcessType)
        {
            case ProcessType.AutoTest:
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // Order details are fetched again on each click rather than reused from BindData.
                var moreInfo = await _orderService.GetorderMoreInfoAsync(httpClientFactory, token, order.Id);
                bool multiple = moreInfo != null && moreInfo.MultipleTest > 0;
                // WiFi scan-and-connect orders go to WiFi stations. Anything else, including
                // missing details, goes to the LAN stations below.
                if (moreInfo != null && moreInfo.ScamType == (int)ScamType.ByScamWifiAndConnect)
                {
                    if (!multiple)
                    {
                        return ProductTestBySignWif.CreateInstrance(_serviceProvider, orderId, processId, moreInfo.Wifi);
                    }
                    // 三台WiFi机器：按芯片选联咏、全志或富瀚的工位
                    var device = await _solutionService.GetDeviceModeDetailAsync(httpClientFactory, token, order.DeviceModeId);
                    // A missing device or chip becomes an empty string, matches neither test, and
                    // falls through to the last WiFi station. Upper-casing lets "ntx" match as
                    // "NTX". The StartsWith test runs first, so a chip starting with NT that also
                    // contains QZ still goes to the NT station.
                    string chip = (device?.Chip ?? "").ToUpper();
                    if (chip.StartsWith("NT"))
                    {
                        return ProductNTKThreeWifiAPTestForm.CreateInstrance(_serviceProvider, orderId, processId, moreInfo.Wifi);
                    }
                    if (chip.Contains("QZ"))
                    {
                        return ProductThreeWifiAP_ByQZForm.CreateInstrance(_serviceProvider, orderId, processId, moreInfo.Wifi);
                    }
                    return ProductThreeWifiAPTestForm.CreateInstrance(_serviceProvider, orderId, processId, moreInfo.Wifi);
                }
                // The LAN path: a multi-machine order gets the three-device station, otherwise the
                // single-device one.
                if (multiple)
                {
                    return ProductThreeTestForm.CreateInstrance(_serviceProvider, orderId, processId);
                }
                return ProductTestForm.CreateInstrance(_serviceProvider, orderId, processId);
            case ProcessType.JoinProduct:
                return ProducScanForm.CreateInstrance(_serviceProvider, orderId, process.ProcessName, processId);
            case ProcessType.Wifi:
                return scanwifiForm.CreateInstrance(_serviceProvider, orderId, processId);
            case ProcessType.Voltage:
                return FrmProductionVoltage.CreateInstrance(_serviceProvider, orderId, process.ProcessName, processId);
            // Every type not listed above records test results through the general production
            // form.
            default:
                return ProudctionMesForm.CreateInstrance(_serviceProvider, orderId, process.ProcessName, processId);
        }
    }

    private async void btnFinish_Click(object sender, EventArgs e)
    {
        if (!(treeLeft.SelectedNode?.Tag is OrderModel order))
        {
            return;
        }
        var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
        var model = new OrderDeletePostModel { Id = order.Id };
        // Toggles the state: an order with IsFinish equal to 1 is reopened, and any other order is
        // finished.
        bool done = order.IsFinish == 1
            ? await _orderService.UnFinishOrderAsync(httpClientFactory, token, model)
            : await _orderService.FinishOrderAsync(httpClientFactory, token, model);
        if (done)
        {
            // A rebuilt tree moves the order into its new group and resets the selection.
            BindTreeView();
        }
        else
        {
            MessageBox.Show("操作失败!", "提示");
        }
    }

    private void btnStatistics_Click(object sender, EventArgs e)
    {
        if (treeLeft.SelectedNode?.Tag is OrderModel order)
        {
            // Opens a modeless statistics form for the selected order. Nothing happens when a
            // group node is selected.
            var productionForm = ProductionForm.CreateInstrance(_serviceProvider, order.Id.ToString());
            productionForm.StartPosition = FormStartPosition.CenterScreen;
            productionForm.Show();
        }
    }

    private void btnRefresh_Click(object sender, EventArgs e)
    {
        BindTreeView();
    }

    private void FrmProductionMain_FormClosing(object sender, FormClosingEventArgs e)
    {
        // As this window closes, brings every open form to the front, this one included. The last
        // form enumerated ends up on top.
        foreach (var item in Application.OpenForms)
        {
            ((Form)item).BringToFront();
        }
    }
}
