/*
 * Records a voltage and current reading for one scanned product under a fixed order and process.
 * Both verdict buttons funnel into Save with true or false. Save checks the barcode, looks up the
 * product with the user's token and posts one record. Success sets DialogResult to OK and closes
 * the dialog. A blank barcode, an unknown product or a failed post shows a message and keeps the
 * form open. Services are resolved once in the constructor, and the HTTP client factory is
 * resolved on each save.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;

namespace VELSANIA.DashCam.Production;

/// <summary>
/// 录入电压电流工序记录：扫描产品条码，录入电压和电流，点通过或不通过保存，保存成功返回OK。
/// 电压记在结果的 Weight 里(工序记录表的“电压”列读它)，电流记在 Remark 里
/// </summary>
public class ProudctionVoltageForm : Form
{
    private readonly ServiceProvider _serviceProvider;
    private readonly IUserInfoService _userInfoService;
    private readonly IProductService _productService;
    private readonly IProductMesService _productMesService;
    private readonly int orderId;
    private readonly int processId;

    public ProudctionVoltageForm(ServiceProvider serviceProvider, int orderId, int processId, int flag)
    {
        InitializeComponent();
        _serviceProvider = serviceProvider;
        _userInfoService = _serviceProvider.GetService<IUserInfoService>();
        _productService = _serviceProvider.GetService<IProductService>();
        _productMesService = _serviceProvider.GetService<IProductMesService>();
        this.orderId = orderId;
        this.processId = processId;
    }

    public static ProudctionVoltageForm CreateInstrance(ServiceProvider serviceProvider, int orderId, int processId, int flag)
    {
        return new ProudctionVoltageForm(serviceProvider, orderId, processId, flag);
    }

    private void btnPass_Click(object sender, EventArgs e)
    {
        Save(true);
    }

    private void btnNotPass_Click(object sender, EventArgs e)
    {
        Save(false);
    }

    /// <summary>
    /// async void because it runs from click handlers. The verdict comes only from which button was
    /// pressed, never from the measured numbers, so no range check decides pass or fail.
    /// </summary>
    private async void Save(bool isPass)
    {
        if (txtBarCode.Text.Trim() == "")
        {
            MessageBox.Show("请扫描条形码!", "提示");
            return;
        }
        var user = await _userInfoService.GetUserInfo();
        var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
        //根据条码找到机器ID
        var product = await _productService.GetProductBrCodeAsync(httpClientFactory, user.AccessToken, txtBarCode.Text.Trim());
        if (product == null || string.IsNullOrEmpty(product.ProductId))
        {
            MessageBox.Show("条形码没有录入到订单里!", "提示");
            return;
        }
        // Voltage goes into Weight as a decimal, while current is appended to the text 电流: inside
        // Remark. Anything that reads the record must parse the current back out of that string.
        var model = new ProducMesPostModel
        {
            OrderId = orderId,
            BarCode = txtBarCode.Text.Trim(),
            ProductId = product.ProductId,
            ProcessId = processId.ToString(),
            IsPass = isPass,
            Result = JsonConvert.SerializeObject(new ProductMesResultModel { Weight = numVoltage.Value, Remark = "电流:" + numCurrent.Value })
        };
        if (await _productMesService.CreateOrEditMesAsync(httpClientFactory, user.AccessToken, model))
        {
            DialogResult = DialogResult.OK;
        }
        else
        {
            MessageBox.Show("保存失败!", "提示");
        }
    }

    private Label lblBarCode;
    private TextBox txtBarCode;
    private Label lblVoltage;
    private NumericUpDown numVoltage;
    private Label lblCurrent;
    private NumericUpDown numCurrent;
    private Button btnPass;
    private Button btnNotPass;

    /// <summary>
    /// No AcceptButton is set, so Enter in the barcode box does not save; the operator must pick a
    /// verdict button.
    /// </summary>
    private void InitializeComponent()
    {
        lblBarCode = new Label { Location = new Point(20, 20), AutoSize = true, Text = "条形码：" };
        txtBarCode = new TextBox { Location = new Point(100, 17), Width = 210 };
        lblVoltage = new Label { Location = new Point(20, 55), AutoSize = true, Text = "电压(V)：" };
        numVoltage = new NumericUpDown { Location = new Point(100, 52), Width = 120, DecimalPlaces = 2, Maximum = 1000 };
        lblCurrent = new Label { Location = new Point(20, 90), AutoSize = true, Text = "电流(A)：" };
        numCurrent = new NumericUpDown { Location = new Point(100, 87), Width = 120, DecimalPlaces = 3, Maximum = 100 };
        btnPass = new Button { Location = new Point(100, 125), Size = new Size(100, 32), Text = "通过" };
        btnPass.Click += btnPass_Click;
        btnNotPass = new Button { Location = new Point(210, 125), Size = new Size(100, 32), Text = "不通过" };
        btnNotPass.Click += btnNotPass_Click;
        Controls.AddRange(new Control[] { lblBarCode, txtBarCode, lblVoltage, numVoltage, lblCurrent, numCurrent, btnPass, btnNotPass });
        ClientSize = new Size(340, 175);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Text = "录入电压电流";
    }
}
