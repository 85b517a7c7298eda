/*
 * Records one product's test result for a fixed order and process. The operator scans a barcode,
 * the form looks up the product by that barcode using the logged-in user's token, and then it
 * posts a record whose pass flag was fixed when the form was built. Services are resolved once in
 * the constructor, and the HTTP client factory is resolved on each save. A successful post sets
 * DialogResult to OK and closes the dialog. A blank barcode, an unknown product or a failed post
 * shows a message and leaves the form open for another try.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;

namespace VELSANIA.DashCam.Production;

/// <summary>
/// 录入工序测试记录：扫描产品条码，按 isPass(1通过/0不通过) 记录到当前订单的工序，保存成功返回OK
/// </summary>
public class ProudctionMesNewForm : Form
{
    private readonly ServiceProvider _serviceProvider;
    private readonly IUserInfoService _userInfoService;
    private readonly IProductService _productService;
    private readonly IProductMesService _productMesService;
    private readonly int orderId;
    private readonly int processId;
    /// <summary>
    /// Only 1 means pass; any other value, such as 0, is recorded as not passed and also selects
    /// the 不通过 title.
    /// </summary>
    private readonly int isPass;

    public ProudctionMesNewForm(ServiceProvider serviceProvider, int orderId, int processId, int isPass)
    {
        InitializeComponent();
        _serviceProvider = serviceProvider;
        _userInfoService = _serviceProvider.GetService<IUserInfoService>();
        _productService = _serviceProvider.GetService<IProductService>();
        _productMesService = _serviceProvider.GetService<IProductMesService>();
        this.orderId = orderId;
        this.processId = processId;
        this.isPass = isPass;
        Text = isPass == 1 ? "录入测试通过机器" : "录入测试不通过机器";
    }

    public static ProudctionMesNewForm CreateInstrance(ServiceProvider serviceProvider, int orderId, int processId, int isPass)
    {
        return new ProudctionMesNewForm(serviceProvider, orderId, processId, isPass);
    }

    private async void btnSave_Click(object sender, EventArgs e)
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
        // A null result and an empty ProductId both mean the barcode isn't bound to an order, so
        // nothing is posted.
        if (product == null || string.IsNullOrEmpty(product.ProductId))
        {
            MessageBox.Show("条形码没有录入到订单里!", "提示");
            return;
        }
        // The process id is sent as a string, and the remark is wrapped in a serialized
        // ProductMesResultModel, so the free-text remark reaches the server as JSON inside Result.
        var model = new ProducMesPostModel
        {
            OrderId = orderId,
            BarCode = txtBarCode.Text.Trim(),
            ProductId = product.ProductId,
            ProcessId = processId.ToString(),
            IsPass = isPass == 1,
            Result = JsonConvert.SerializeObject(new ProductMesResultModel { Remark = txtRemark.Text })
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
    private Label lblRemark;
    private TextBox txtRemark;
    private Button btnSave;

    /// <summary>
    /// AcceptButton is the save button, so pressing Enter in either text box runs the same save
    /// path as clicking it.
    /// </summary>
    private void InitializeComponent()
    {
        lblBarCode = new Label { Location = new Point(20, 20), AutoSize = true, Text = "条形码：" };
        txtBarCode = new TextBox { Location = new Point(90, 17), Width = 220 };
        lblRemark = new Label { Location = new Point(20, 55), AutoSize = true, Text = "备注：" };
        txtRemark = new TextBox { Location = new Point(90, 52), Width = 220 };
        btnSave = new Button { Location = new Point(90, 90), Size = new Size(100, 32), Text = "保存" };
        btnSave.Click += btnSave_Click;
        Controls.AddRange(new Control[] { lblBarCode, txtBarCode, lblRemark, txtRemark, btnSave });
        AcceptButton = btnSave;
        ClientSize = new Size(340, 140);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
    }
}
