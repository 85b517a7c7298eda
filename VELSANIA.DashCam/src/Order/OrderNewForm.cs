/*
 * Provides one form for both creating and editing an order; the hidden lblId holds the order id as
 * text, and every method reads it to choose between add mode (empty) and edit mode. On Load the
 * form gets the user's access token, fills the production line list and then the device model
 * list, and waits for the model list before filling the fields in edit mode. Leaving the order
 * number box in add mode asks the order service whether that number already exists. Save checks
 * the required fields, then builds the post model and sends it to the create or edit call.
 */
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;
using Serilog;

namespace VELSANIA.DashCam.Order
{
    public partial class OrderNewForm : Form
    {
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Holds the instance most recently built by CreateInstrance; each call replaces it.
        /// </summary>
        private static OrderNewForm frm;
        public readonly ServiceProvider _serviceProvider;
        private readonly IUserInfoService _userInfoService;
        private readonly ISolutionService _solutionService;
        private readonly IOrderService _orderService;
        private readonly IProductLineService _productLineService;
        /// <summary>
        /// Filled with the user's access token during Load; every service call in this form passes
        /// it along.
        /// </summary>
        private string token = "";
        /// <summary>
        /// Set by BindMode once the device model request has finished, with or without success;
        /// Load polls it before filling edit data.
        /// </summary>
        private bool doBindMode = false;
        /// <summary>
        /// An orderId of 0 means a new order; any other value is kept as text in the hidden lblId.
        /// </summary>
        public OrderNewForm(ServiceProvider serviceProvider, int orderId)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;

            _configuration = _serviceProvider.GetService<IConfiguration>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            _orderService = _serviceProvider.GetService<IOrderService>();
            _productLineService = _serviceProvider.GetService<IProductLineService>();
            lblId.Text = orderId == 0 ? "" : orderId.ToString();
        }

        public static OrderNewForm CreateInstrance(ServiceProvider serviceProvider, int orderId)
        {
            frm = new OrderNewForm(serviceProvider, orderId);
            return frm;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it; completion is reported only through
        /// doBindMode.
        /// </summary>
        private async void BindMode()
        {
            try
            {
                var _httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var deviceModelList = (await _solutionService.GetDeviceModeListAsync(_httpClientFactory, token)).Select(t => new DeviceMode
                {
                    Id = t.Id,
                    Mode = t.Mode
                }).ToList();

                cmbDeviceMode.DataSource = deviceModelList;
                cmbDeviceMode.ValueMember = "Id";
                cmbDeviceMode.DisplayMember = "Mode";
                // Binding a DataSource selects the first item, so the index is reset to -1 and a
                // new order starts with no model chosen.
                cmbDeviceMode.SelectedIndex = -1;
                cmbDeviceMode.Refresh();
                doBindMode = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
            finally
            {
                // Set again in finally so that the wait loop in Load also ends when the request
                // throws and the list stays unbound.
                doBindMode = true;
            }

        }

        /// <summary>
        /// Awaited by Load, so it finishes before BindMode starts; it has no try block, so a failed
        /// request surfaces at that await.
        /// </summary>
        private async Task BindLine()
        {
            var _httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var processList = (await _productLineService.GetProductLineListAsync(_httpClientFactory, token)).Select(t => new ProductLineModel
            {
                LineId = t.LineId,
                LineName = t.LineName
            }).ToList();

            // The selection is not reset here, so the first line stays selected when the list is
            // not empty.
            cmbProcess.DataSource = processList;
            cmbProcess.ValueMember = "LineId";
            cmbProcess.DisplayMember = "LineName";

        }

        /// <summary>
        /// Resets only the four text boxes; the combo boxes, the date and the hidden id keep their
        /// values.
        /// </summary>
        private void Clear()
        {
            txtOrderNo.Text = "";
            txtQuantity.Text = "";
            txtRemark.Text = "";
            txtCustomerName.Text = "";
        }

        private async void txtOrderNo_Leave(object sender, EventArgs e)
        {
            try
            {
                // Runs the duplicate check only for a non-empty number in add mode; in edit mode
                // Load disables this box.
                if (txtOrderNo.Text != "" && string.IsNullOrEmpty(lblId.Text))
                {
                    var _httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

                    var model = new OrderPostModel
                    {
                        OrderNo = txtOrderNo.Text
                    };
                    // A true result means the number is already taken, and the red message is
                    // shown next to the box.
                    bool validProcessName = await _orderService.ValidOrderAsync(_httpClientFactory, token, model);
                    if (validProcessName)
                    {
                        lblOrderMsg.Text = "订单号已存在!";
                        lblOrderMsg.Visible = true;
                    }
                    else
                    {
                        lblOrderMsg.Text = "";
                        lblOrderMsg.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

        }

        /// <summary>
        /// Checks order number, then customer, then quantity, and stops at the first empty one;
        /// with the number filled and the customer empty, lblOrderMsg is hidden, lblCusMsg is shown
        /// and quantity is not checked.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtOrderNo.Text))
            {
                lblOrderMsg.Text = "订单号不能为空!";
                lblOrderMsg.Visible = true;
                return;
            }
            else
            {
                lblOrderMsg.Text = "";
                lblOrderMsg.Visible = false;
            }

            if (string.IsNullOrEmpty(txtCustomerName.Text))
            {
                lblCusMsg.Text = "客户不能为空!";
                lblCusMsg.Visible = true;
                return;
            }
            else
            {
                lblCusMsg.Text = "";
                lblCusMsg.Visible = false;
            }

            if (string.IsNullOrEmpty(txtQuantity.Text))
            {
                lblQtyMsg.Text = "订单数不能为空!";
                lblQtyMsg.Visible = true;
                return;
            }
            else
            {
                lblQtyMsg.Text = "";
                lblQtyMsg.Visible = false;
            }

            try
            {
                var _httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                //编辑
                if (!string.IsNullOrEmpty(lblId.Text))
                {
                    // EditOrder and AddOrder are async void, so this catch sees only exceptions
                    // thrown before their first await; both catch and log their own failures.
                    EditOrder(_httpClientFactory);
                }
                else
                {
                    AddOrder(_httpClientFactory);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private async void OrderNewForm_Load(object sender, EventArgs e)
        {
            var userInfo = await _userInfoService.GetUserInfo();
            if (userInfo != null)
            {
                token = userInfo.AccessToken;
                // The line list is bound first; BindMode is started without awaiting, and the loop
                // below waits for it instead.
                await BindLine();
                BindMode();
            }
            // Defaults the date to today; in edit mode BindData overwrites it with the stored
            // date.
            dtDeliveryDate.Value = DateTime.Now;
            this.Text = !string.IsNullOrEmpty(lblId.Text) ? "编辑订单" : "添加订单";

            // Polls once a second until the model list is bound, so the device model SelectedValue
            // set in BindData can match a bound item.
            while (!doBindMode)
            {
                await Task.Delay(1000);
            }

            try
            {
                //编辑
                if (!string.IsNullOrEmpty(lblId.Text))
                {
                    if (doBindMode)
                    {
                        BindData();
                    }

                    // The number is locked when editing, which matches the Leave check applying
                    // only to new orders.
                    txtOrderNo.Enabled = false;


                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);

            }
        }

        /// <summary>
        /// Lets backspace (character code 8) and the ASCII digits through; any other key is marked
        /// handled so it never reaches the box.
        /// </summary>
        private void txtOrderSort_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != 8) //允许输入退格键  
            {
                if ((e.KeyChar < '0') || (e.KeyChar > '9')) //只允许输入数字  
                {
                    e.Handled = true;
                }
            }
        }

        private async void BindData()
        {
            var _httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            // The id comes back from lblId, which the constructor set from a non-zero orderId.
            int orderId = Convert.ToInt32(lblId.Text);
            var order = await _orderService.GetOrderDetailAsync(_httpClientFactory, token, orderId);
            txtOrderNo.Text = order.OrderNo;
            txtQuantity.Text = order.Quantity.ToString();
            txtCustomerName.Text = order.CustomerName;
            dtDeliveryDate.Text = order.DeliveryDate;
            cmbDeviceMode.SelectedValue = order.DeviceModeId;
            // A null product line id becomes 0 before it is matched against the bound LineId
            // values.
            cmbProcess.SelectedValue = order.ProductLineId ?? 0;
            txtRemark.Text = order.Remark;
            // The finish value is used directly as an index into the four status items, in the
            // order the designer adds them.
            cmbStatus.SelectedIndex = (int)order.IsFinish;
            cmbDeviceMode.Refresh();

        }

        /// <summary>
        /// Quantity holds only digits from the KeyPress filter and is non-empty because btnSave
        /// checks it first.
        /// </summary>
        private async void AddOrder(IHttpClientFactory httpClientFactory)
        {
            try
            {
                var model = new OrderPostModel
                {
                    OrderNo = txtOrderNo.Text,
                    Quantity = Convert.ToInt32(txtQuantity.Text),
                    CustomerName = txtCustomerName.Text,
                    DeliveryDate = dtDeliveryDate.Text,
                    DeviceModeId = Convert.ToInt32(cmbDeviceMode.SelectedValue),
                    ProductLineId = (int?)cmbProcess.SelectedValue,
                    Remark = txtRemark.Text,
                };
                var isSuccess = await _orderService.CreateOrderAsync(httpClientFactory, token, model);
                if (isSuccess)
                {
                    // When the form is shown with ShowDialog, setting DialogResult closes it and
                    // reports OK to the caller.
                    MessageBox.Show("添加成功!", "提示");
                    this.DialogResult = DialogResult.OK;
                    Clear();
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

        /// <summary>
        /// Sends the same fields as AddOrder, plus the id from lblId and the status as the selected
        /// index of cmbStatus.
        /// </summary>
        private async void EditOrder(IHttpClientFactory httpClientFactory)
        {
            try
            {
                var model = new OrderEditPostModel
                {
                    Id = Convert.ToInt32(lblId.Text),
                    OrderNo = txtOrderNo.Text,
                    Quantity = Convert.ToInt32(txtQuantity.Text),
                    CustomerName = txtCustomerName.Text,
                    DeliveryDate = dtDeliveryDate.Text,
                    DeviceModeId = Convert.ToInt32(cmbDeviceMode.SelectedValue),
                    ProductLineId = (int?)cmbProcess.SelectedValue,
                    Remark = txtRemark.Text,
                    status = (byte)cmbStatus.SelectedIndex
                };
                var isSuccess = await _orderService.EditOrderAsync(httpClientFactory, token, model);
                if (isSuccess)
                {
                    MessageBox.Show("修改成功!", "提示");
                    this.DialogResult = DialogResult.OK;
                    Clear();
                }
                else
                {
                    MessageBox.Show("修改失败!", "提示");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Applies the same backspace-and-digits rule to the quantity box, which keeps its text
        /// convertible by Convert.ToInt32 on save.
        /// </summary>
        private void txtQuantity_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != 8) //允许输入退格键  
            {
                if ((e.KeyChar < '0') || (e.KeyChar > '9')) //只允许输入数字  
                {
                    e.Handled = true;
                }
            }
        }
    }
}
