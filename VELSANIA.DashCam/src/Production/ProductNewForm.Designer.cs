namespace VELSANIA.DashCam.Production
{
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using VELSANIA.DashCam.Core.Entities;
    using VELSANIA.DashCam.Core.RequestModel;
    using VELSANIA.DashCam.Core.Services;
    using Serilog;
    using System;
    using System.Linq;
    using System.Net.Http;
    using System.Windows.Forms;
    using VELSANIA.DashCam.Core.Models;
    using System.Xml;

    public class ProductNewForm : Form
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

        public string BarCode = "";

        private readonly IConfiguration _configuration;
        public readonly ServiceProvider _serviceProvider;
        private readonly IUserInfoService _userInfoService;
        private readonly ISolutionService _solutionService;
        private readonly IOrderService _orderService;
        private readonly IProductLineService _productLineService;
        private readonly IProductService _productService;
        private static ProductNewForm frm;
        private string token;

        private string DeviceIP;
        private string SendtoDeviceCMD;
        private string SendtoDeviceCMDIsOK;

        public ProductNewForm(ServiceProvider serviceProvider, int orderId,string deviceID, string deviceIP, string sendtoDeviceCMD, string retrunOKStr)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _configuration = _serviceProvider.GetService<IConfiguration>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            _orderService = _serviceProvider.GetService<IOrderService>();
            _productLineService = _serviceProvider.GetService<IProductLineService>();
            _productService = _serviceProvider.GetService<IProductService>();
            lblId.Text = orderId == 0?"":orderId.ToString();
            txtProductId.Text = deviceID;
            txtBarCode.Focus();
            DeviceIP = deviceIP;
            SendtoDeviceCMD = sendtoDeviceCMD;
            SendtoDeviceCMDIsOK = retrunOKStr;
        }

        public static ProductNewForm CreateInstrance(ServiceProvider serviceProvider,int orderId, string deviceID, string deviceIP, string sendtoDeviceCMD, string retrunOKStr)
        {
            frm = new ProductNewForm(serviceProvider, orderId,deviceID, deviceIP, sendtoDeviceCMD, retrunOKStr);
            return frm;
        }
        private void Clear()
        {
            txtProductId.Text = "";
            txtBarCode.Text = "";
        }

        private async void txtOrderNo_Leave(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (txtProductId.Text != "" && string.IsNullOrEmpty(lblId.Text)) //编辑情况下，不验证
                {
                    var _httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    var model = new OrderPostModel { OrderNo = txtProductId.Text };
                    if (await _orderService.ValidOrderAsync(_httpClientFactory, token, model))
                    {
                        lblProductMsg.Text = "产品已存在!";
                        lblProductMsg.Visible = true;
                        return;
                    }
                    lblProductMsg.Text = "";
                    lblProductMsg.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }
        }
        private void btnSave_Click(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(txtProductId.Text))
            {
                lblProductMsg.Text = "机器ID不能为空!";
                lblProductMsg.Visible = true;
                return;
            }
            lblProductMsg.Text = "";
            lblProductMsg.Visible = false;
            if (string.IsNullOrEmpty(txtBarCode.Text))
            {
                lblBarCodeMsg.Text = "条码号不能为空!";
                lblBarCodeMsg.Visible = true;
                return;
            }
            lblBarCodeMsg.Text = "";
            lblBarCodeMsg.Visible = false;
            
            try
            {
                if (txtBarCode.Text.Length > 0 )
                {
                    var _httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    AddProduct(_httpClientFactory);
                }
  
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }

        }

        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
            this.Close();
        }

        private async void ProductNewForm_Load(object sender, EventArgs e)
        {
            var user = await _userInfoService.GetUserInfo();
            if (user != null)
            {
                token = user.AccessToken;
            }

            this.Text = "添加产品";
        }

        private void txtOrderSort_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != 8)
            {
                if ((e.KeyChar <= 48) || (e.KeyChar >= 58))
                {
                    e.Handled = true;
                }
            }
        }

        private async void AddProduct(IHttpClientFactory httpClientFactory)
        {
            var product = new ProductPostModel
            {
                OrderId = string.IsNullOrEmpty(lblId.Text) ? 0 : Convert.ToInt32(lblId.Text),
                BarCode = txtBarCode.Text,
                ProductId = txtProductId.Text
            };
            //—— 先检查设备是否已在 Product 表里 ——
            //    注意：res 要么是 "0"，要么就是 "OrderId;OrderNo"
           
            var res = await _productService.isInOrderValidProductAsync(httpClientFactory, token, product);
            if (res != "0") 
            {
                // res 这里一定是 "<OrderId>;<OrderNo>"
                // 如果 OrderId 恰好等于当前 lblId.Text，就是“已经在这个订单里”
                if (res.Split(";")[0] == lblId.Text)
                {
                    MessageBox.Show("设备已经在该订单里录入过!", "提示");
                    return;
                }
                // 否则，它被录入到别的订单了
                if (res.Split(";")[0] != lblId.Text)
                {
                    MessageBox.Show(
                        "设备:" + txtProductId.Text +
                        "已经在另一个订单: " + res.Split(";")[1] + " 里录入过，请丢到一边!",
                        "提示");
                    return;
                }
            }

            //—— 再检查条码是否已录入 ——
            //    这里如果返回 true，就提示“该条码已经录入过！”
            if (await _productService.ValidProductByBarcodeAsync(httpClientFactory, token, product))
            {
                MessageBox.Show("该条码已经录入过!", "失败");
                return;
            }

            //— 发送到设备去烧录SN
            if (await _productService.CreateProductAsync(httpClientFactory, token, product))
            {
                // 如果调用方传进来的命令是空，就直接用 DialogResult 返回（不用等设备返回）
                if (string.IsNullOrEmpty(SendtoDeviceCMD))
                {
                    BarCode = txtBarCode.Text;
                    this.DialogResult = DialogResult.OK;
                }
                else if (SendCMDToDevice(DeviceIP, SendtoDeviceCMD, txtBarCode.Text, SendtoDeviceCMDIsOK,"").StartsWith("1"))
                {
                    BarCode = txtBarCode.Text;
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("设备已经录入到系统里，但给机器烧录SN失败，请重新烧录SN!", "提示");
                }
            }
            else
            {
                MessageBox.Show("添加失败!", "提示");
            }
        }
        private string SendCMDToDevice(string httpip,string httpcmd,string cmdparam1,string okValue,string cmdKey)
        {
            try
            {
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(string.Format("http://" + httpip + httpcmd, Uri.EscapeDataString(cmdparam1 ?? "")));
                request.ProtocolVersion = System.Net.HttpVersion.Version10;
                request.KeepAlive = false;
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                System.IO.Stream stream = response.GetResponseStream();
                var mmm = new System.IO.StreamReader(stream).ReadToEnd();
                response.Close();
                if (mmm != null)
                {
                    if (GlobalVars.FetchType == Convert.ToInt32(FetchType.ByXml))
                    {
                        string EndTags = "</Function>";
                        string TopTags = "Function/";
                        int KeyPosition = mmm.IndexOf(EndTags);
                        if (KeyPosition >= 0)
                        {
                            KeyPosition = mmm.IndexOf(EndTags) + EndTags.Length;
                        }
                        else
                        {
                            EndTags = "</LIST>";
                            TopTags = "LIST/";
                            KeyPosition = mmm.IndexOf(EndTags) + EndTags.Length;
                        }

                        mmm = mmm.Substring(0, KeyPosition);
                        var xmlnode = new XmlDocument();
                        xmlnode.LoadXml(mmm);
                        if (cmdKey != "")
                        {
                            if (cmdKey.Contains(";"))
                            {
                                var cmdKeys = cmdKey.Split(";");
                                var mmmValue = "";
                                for (int j = 0; j < cmdKeys.Count(); j++)
                                {
                                    var _currCMDKey = TopTags + cmdKeys[j];
                                    System.Xml.XmlNode xmlnode1 = xmlnode.SelectSingleNode(_currCMDKey);
                                    if (xmlnode1 != null)
                                    {
                                        if (string.IsNullOrEmpty(okValue))
                                        {
                                            if (mmmValue=="")
                                            {
                                                mmmValue = "1;" + xmlnode1.InnerText.ToString();
                                            }
                                            else
                                            {
                                                mmmValue = mmmValue+ " " + xmlnode1.InnerText.ToString();
                                            }
                                        }
                                    }                                        
                                }
                                return mmmValue;
                            }
                            else
                            {
                                var _currCMDKey = TopTags + cmdKey;
                                System.Xml.XmlNode xmlnode1 = xmlnode.SelectSingleNode(_currCMDKey);
                                if (xmlnode1 != null)
                                {
                                    if (string.IsNullOrEmpty(okValue))
                                    {
                                        return "1;" + xmlnode1.InnerText.ToString();
                                    }
                                    else
                                    {
                                        if (xmlnode1.InnerText.ToString() == okValue)
                                        {                                            
                                            return "1;" + xmlnode1.InnerText.ToString();
                                        }
                                        else
                                        {
                                            return "0;" + xmlnode1.InnerText.ToString();
                                        }
                                    }                                    
                                }
                                else
                                {
                                    return "0";
                                }
                            }
                        }
                    }
                    else if (GlobalVars.FetchType == Convert.ToInt32(FetchType.ByText))
                    {
                        if (string.IsNullOrEmpty(okValue))
                        {
                            if (mmm.Contains("error"))
                            {
                                return "0;";
                            }
                            else
                            {
                                return "1;" + mmm.Split("=")[1].Trim();
                            }
                        }
                        else
                        {
                            if (mmm == okValue)
                            {
                                return "1";
                            }
                            return "0";
                        }
                    }
                    else if (GlobalVars.FetchType == Convert.ToInt32(FetchType.ByJson))
                    {
                        //基本上不会执行到这个参数。
                    }

                }
                return "0";
            }
            catch (Exception ex) {
                Serilog.Log.Error(ex.Message);
                return "0";
            }
        }

        private async void AddProductAndQuit(IHttpClientFactory httpClientFactory)
        {
            var product = new ProductPostModel
            {
                OrderId = string.IsNullOrEmpty(lblId.Text) ? 0 : Convert.ToInt32(lblId.Text),
                BarCode = txtBarCode.Text,
                ProductId = txtProductId.Text
            };

            //—— 先检查设备是否已在 Product 表里 ——
            //    注意：res 要么是 "0"，要么就是 "OrderId;OrderNo"
            var res = await _productService.isInOrderValidProductAsync(httpClientFactory, token, product);
            if (res != "0") 
            {
                // res 这里一定是 "<OrderId>;<OrderNo>"
                // 如果 OrderId 恰好等于当前 lblId.Text，就是“已经在这个订单里”
                if (res.Split(";")[0] == lblId.Text)
                {
                    MessageBox.Show("设备已经在该订单里录入过!", "提示");
                    return;
                }
                // 否则，它被录入到别的订单了
                if (res.Split(";")[0] != lblId.Text)
                {
                    MessageBox.Show(
                        "设备:" + txtProductId.Text +
                        "已经在另一个订单: " + res.Split(";")[1] + " 里录入过，请丢到一边!",
                        "提示");
                    return;
                }
            }

            //—— 再检查条码是否已录入 ——
            //    这里如果返回 true，就提示“该条码已经录入过！”
            if (await _productService.ValidProductByBarcodeAsync(httpClientFactory, token, product))
            {
                MessageBox.Show("该条码已经录入过!", "失败");
                return;
            }

            //— 发送到设备去烧录SN
            if (await _productService.CreateProductAsync(httpClientFactory, token, product))
            {
                // 如果调用方传进来的命令是空，就直接用 DialogResult 返回（不用等设备返回）
                if (string.IsNullOrEmpty(SendtoDeviceCMD))
                {
                    BarCode = txtBarCode.Text;
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                 else if(SendCMDToDevice(DeviceIP, SendtoDeviceCMD, txtBarCode.Text, SendtoDeviceCMDIsOK, "").StartsWith("1")) 
                 {
                    BarCode = txtBarCode.Text;
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                else
                {
                    MessageBox.Show("设备已经录入到系统里，但给机器烧录SN失败，请重新烧录SN!", "提示");
                }
            }
            else
            {
                MessageBox.Show("添加失败!", "提示");
            }     
        }

        private void btnSaveExit_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtBarCode.Text.Length > 0)
                {
                    var _httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    AddProductAndQuit(_httpClientFactory);
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }
        }

        private void txtBarCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                btnSave.PerformClick();
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblProductMsg = new System.Windows.Forms.Label();
            this.txtProductId = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblBarCodeMsg = new System.Windows.Forms.Label();
            this.txtBarCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this.lblIdList = new System.Windows.Forms.Label();
            this.btnSaveExit = new System.Windows.Forms.Button();
            this.lblSolutionId = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblId = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel10.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75F));
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel10, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblId, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(384, 261);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Right;
            this.label2.Location = new System.Drawing.Point(61, 87);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 87);
            this.label2.TabIndex = 10;
            this.label2.Text = "条码";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblProductMsg);
            this.panel1.Controls.Add(this.txtProductId);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(99, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(282, 81);
            this.panel1.TabIndex = 0;
            // 
            // lblProductMsg
            // 
            this.lblProductMsg.AutoSize = true;
            this.lblProductMsg.ForeColor = System.Drawing.Color.Red;
            this.lblProductMsg.Location = new System.Drawing.Point(207, 17);
            this.lblProductMsg.Name = "lblProductMsg";
            this.lblProductMsg.Size = new System.Drawing.Size(50, 17);
            this.lblProductMsg.TabIndex = 1;
            this.lblProductMsg.Text = "label10";
            this.lblProductMsg.Visible = false;
            // 
            // txtProductId
            // 
            this.txtProductId.Enabled = false;
            this.txtProductId.Location = new System.Drawing.Point(4, 14);
            this.txtProductId.Name = "txtProductId";
            this.txtProductId.ReadOnly = true;
            this.txtProductId.Size = new System.Drawing.Size(200, 23);
            this.txtProductId.TabIndex = 0;
            this.txtProductId.Leave += new System.EventHandler(this.txtOrderNo_Leave);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblBarCodeMsg);
            this.panel2.Controls.Add(this.txtBarCode);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(99, 90);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(282, 81);
            this.panel2.TabIndex = 1;
            // 
            // lblBarCodeMsg
            // 
            this.lblBarCodeMsg.AutoSize = true;
            this.lblBarCodeMsg.ForeColor = System.Drawing.Color.Red;
            this.lblBarCodeMsg.Location = new System.Drawing.Point(207, 17);
            this.lblBarCodeMsg.Name = "lblBarCodeMsg";
            this.lblBarCodeMsg.Size = new System.Drawing.Size(50, 17);
            this.lblBarCodeMsg.TabIndex = 3;
            this.lblBarCodeMsg.Text = "label10";
            this.lblBarCodeMsg.Visible = false;
            // 
            // txtBarCode
            // 
            this.txtBarCode.Location = new System.Drawing.Point(4, 14);
            this.txtBarCode.Name = "txtBarCode";
            this.txtBarCode.Size = new System.Drawing.Size(200, 23);
            this.txtBarCode.TabIndex = 1;
            this.txtBarCode.Tag = "0";
            this.txtBarCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBarCode_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Right;
            this.label1.Location = new System.Drawing.Point(48, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 87);
            this.label1.TabIndex = 9;
            this.label1.Text = "机器ID";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.lblIdList);
            this.panel10.Controls.Add(this.btnSaveExit);
            this.panel10.Controls.Add(this.lblSolutionId);
            this.panel10.Controls.Add(this.btnSave);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Location = new System.Drawing.Point(99, 177);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(282, 81);
            this.panel10.TabIndex = 19;
            // 
            // lblIdList
            // 
            this.lblIdList.AutoSize = true;
            this.lblIdList.Location = new System.Drawing.Point(208, 47);
            this.lblIdList.Name = "lblIdList";
            this.lblIdList.Size = new System.Drawing.Size(0, 17);
            this.lblIdList.TabIndex = 4;
            this.lblIdList.Visible = false;
            // 
            // btnSaveExit
            // 
            this.btnSaveExit.Location = new System.Drawing.Point(140, 24);
            this.btnSaveExit.Name = "btnSaveExit";
            this.btnSaveExit.Size = new System.Drawing.Size(99, 23);
            this.btnSaveExit.TabIndex = 3;
            this.btnSaveExit.Text = "保存并关闭";
            this.btnSaveExit.UseVisualStyleBackColor = true;
            this.btnSaveExit.Click += new System.EventHandler(this.btnSaveExit_Click);
            // 
            // lblSolutionId
            // 
            this.lblSolutionId.AutoSize = true;
            this.lblSolutionId.Location = new System.Drawing.Point(239, 10);
            this.lblSolutionId.Name = "lblSolutionId";
            this.lblSolutionId.Size = new System.Drawing.Size(0, 17);
            this.lblSolutionId.TabIndex = 2;
            this.lblSolutionId.Visible = false;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(20, 24);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(99, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "保存并下一个";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.Location = new System.Drawing.Point(3, 174);
            this.lblId.Name = "lblId";
            this.lblId.Size = new System.Drawing.Size(0, 17);
            this.lblId.TabIndex = 20;
            this.lblId.Visible = false;
            // 
            // ProductNewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 261);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.Name = "ProductNewForm";
            this.Text = "ProductNewForm";
            this.Load += new System.EventHandler(this.ProductNewForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblProductMsg;
        private System.Windows.Forms.TextBox txtProductId;
        private System.Windows.Forms.Label lblBarCodeMsg;
        private System.Windows.Forms.TextBox txtBarCode;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Label lblSolutionId;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.Button btnSaveExit;
        private System.Windows.Forms.Label lblIdList;
    }
}
