/*
 * Provides a WinForms dialog that either adds a new solution record or edits an existing one
 * through ISolutionService. The chkTag passed at construction picks the mode: -1 means add, and
 * any other value is the id of the record to edit. On load the four combo boxes are filled from
 * enum dictionaries, and then the access token is fetched from IUserInfoService. In edit mode the
 * stored record is then requested and copied into the controls. The token field is shared by every
 * service call, and Load sets it before BindSolution runs. Save checks the name, builds a create
 * or edit model from the controls and sets DialogResult to OK when the service reports success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net.Http;
using System.Windows.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Extensions;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam
{
    public class SoluitonNewForm : Form
    {
        private readonly IConfiguration _configuration;
        public readonly ServiceProvider _serviceProvider;

        private readonly IUserInfoService _userInfoService;
        private readonly ISolutionService _solutionService;
        /// <summary>
        /// Holds the instance most recently made by CreateInstrance; each call replaces it.
        /// </summary>
        private static SoluitonNewForm frm;
        /// <summary>
        /// Stays null when GetUserInfo returns no user, and is passed as is to every solution
        /// request.
        /// </summary>
        private string token;
        private IContainer components;
        private Label lblSolutionMsg;
        private Button btnCancel;
        private Button btnSave;
        private CheckBox chkEnabled;
        private TextBox txtSolutionName;
        private Label label4;
        private Label lblSolutionName;
        private Label label1;
        private RichTextBox txtRemark;
        private ComboBox cmbFetchType;
        private Label label2;
        private Label label3;
        private ComboBox cmbScamType;
        private Label label5;
        private ComboBox comboBox1;
        private ComboBox comboBoxConnectType;
        private Label label6;
        private ComboBox cmbwriteSNType;
        private Label label7;
        private CheckBox checkBoxMultipleTest;
        /// <summary>
        /// -1 selects add mode; any other value is used as the record id for the detail request and
        /// as Id in the edit model.
        /// </summary>
        private int ichkTag = -1;
        /// <summary>
        /// InitializeComponent runs first so the controls exist before Load fires; the services
        /// come from the provider and are null if not registered there.
        /// </summary>
        public SoluitonNewForm(ServiceProvider serviceProvider, int chkTag)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _configuration = _serviceProvider.GetService<IConfiguration>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            ichkTag = chkTag;
        }
        /// <summary>
        /// Each Bind method wraps an enum dictionary in a BindingSource; Key becomes SelectedValue
        /// and Value is the shown text. Save converts SelectedValue with Convert.ToInt32, so the
        /// keys need to be numeric text.
        /// </summary>
        private void BindFetchType()
        {
            Dictionary<string, string> enums =
                           EnumExtensionStruct<FetchType>.EnumToDictionary(typeof(FetchType));

            var bs = new BindingSource();
            bs.DataSource = enums;
            this.cmbFetchType.DataSource = bs;
            //1.注意绑定项的次序 and the order    
            this.cmbFetchType.ValueMember = "Key";    //value值
            this.cmbFetchType.DisplayMember = "Value";    //显示给用户看的值
        }
        private void BindConnectType()
        {
            Dictionary<string, string> enums =
                           EnumExtensionStruct<ConnectType>.EnumToDictionary(typeof(ConnectType));

            var bs = new BindingSource();
            bs.DataSource = enums;
            this.comboBoxConnectType.DataSource = bs;
            //1.注意绑定项的次序 and the order    
            this.comboBoxConnectType.ValueMember = "Key";    //value值
            this.comboBoxConnectType.DisplayMember = "Value";    //显示给用户看的值
        }
        private void BindWriteSNType()
        {
            Dictionary<string, string> enums =
                           EnumExtensionStruct<WriteSNType>.EnumToDictionary(typeof(WriteSNType));

            var bs = new BindingSource();
            bs.DataSource = enums;
            this.cmbwriteSNType.DataSource = bs;
            //1.注意绑定项的次序 and the order    
            this.cmbwriteSNType.ValueMember = "Key";    //value值
            this.cmbwriteSNType.DisplayMember = "Value";    //显示给用户看的值
        }

        private void BindScamType()
        {
            Dictionary<string, string> enums =
                           EnumExtensionStruct<ScamType>.EnumToDictionary(typeof(ScamType));

            var bs = new BindingSource();
            bs.DataSource = enums;
            this.cmbScamType.DataSource = bs;
            //1.注意绑定项的次序 and the order    
            this.cmbScamType.ValueMember = "Key";    //value值
            this.cmbScamType.DisplayMember = "Value";    //显示给用户看的值
        }

        /// <summary>
        /// Creates a new form on every call rather than reusing the stored one.
        /// </summary>
        public static SoluitonNewForm CreateInstrance(ServiceProvider serviceProvider, int chkTag)
        {
            frm = new SoluitonNewForm(serviceProvider,chkTag);
            return frm;
        }

        /// <summary>
        /// This is async void, so the load handler does not wait for it; an exception from the
        /// detail request is logged and shown to the user. The fields are filled only after the detail
        /// request returns, and they stay as designed if the service returns null.
        /// </summary>
        private async void BindSolution()
        {
            try
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var solutionId = ichkTag.ToString();

                // solutionId round-trips ichkTag through a string, so the id sent equals ichkTag.
                var solutionModel = await _solutionService.GetSolutionDetailAsync(httpClientFactory, token, Convert.ToInt32(solutionId));
                if (solutionModel != null)
                {
                    txtSolutionName.Text = solutionModel.Name;
                    txtRemark.Text = solutionModel.Remark;
                    chkEnabled.Checked = solutionModel.IsEnabled;
                    // The stored integers are used as list positions, so each enum's values have
                    // to match the order of its entries, e.g. FetchType 2 selects the third entry.
                    // A value beyond the list throws ArgumentOutOfRangeException, which the catch
                    // below turns into a message box.
                    cmbFetchType.SelectedIndex = solutionModel.FetchType;
                    cmbScamType.SelectedIndex = solutionModel.ScamType;
                    // Changing this index raises SelectedIndexChanged, which already toggles the
                    // scan type controls when the index actually changes. The check below also
                    // hides them when the index stays the same.
                    comboBoxConnectType.SelectedIndex = solutionModel.ConnectType;
                    cmbwriteSNType.SelectedIndex = solutionModel.WriteSNType;
                    checkBoxMultipleTest.Checked = solutionModel.MultipleTest == 1;

                    if (solutionModel.ConnectType == Convert.ToInt32(ConnectType.ByUsb))
                    {
                        cmbScamType.Visible = false;
                        label3.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                MessageBox.Show("加载方案失败!", "提示");
            }
        }
        /// <summary>
        /// The four bindings run synchronously before the first await, so the lists exist before
        /// BindSolution sets their indexes. Awaiting GetUserInfo first makes sure the token is set
        /// before the detail request.
        /// </summary>
        private async void SoluitonNewForm_Load(object sender, EventArgs e)
        {
            BindFetchType();
            BindScamType();
            BindConnectType();
            BindWriteSNType();
            var user = await _userInfoService.GetUserInfo();
            if (user != null)
            {
                token = user.AccessToken;
            }

            if (ichkTag != -1)
            {
                Text = "编辑方案";
                BindSolution();
            }
            else
            {
                Text = "添加方案";
            }
        }

        private async void btnSave_Click(object sender, EventArgs e)
        {
            // IsNullOrEmpty lets a name of only spaces through; an empty name shows the red label
            // and stops before any request.
            if (string.IsNullOrEmpty(txtSolutionName.Text))
            {
                lblSolutionMsg.Text = "方案名称不能为空!";
                lblSolutionMsg.Visible = true;
                return;
            }
            else
            {
                lblSolutionMsg.Text = "";
                lblSolutionMsg.Visible = false;
            }
            if (ichkTag == -1)
            {
                try
                {
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    // ScamType is read from its combo box even when that box is hidden for USB
                    // mode.
                    var solutionPostModel = new SolutionPostModel()
                    {
                        Name = txtSolutionName.Text,
                        IsEnabled = chkEnabled.Checked,
                        Remark = txtRemark.Text,
                        FetchType = Convert.ToInt32(cmbFetchType.SelectedValue),
                        ScamType = Convert.ToInt32(cmbScamType.SelectedValue),
                        ConnectType = Convert.ToInt32(comboBoxConnectType.SelectedValue),
                        WriteSNType = Convert.ToInt32(cmbwriteSNType.SelectedValue),
                        MultipleTest = checkBoxMultipleTest.Checked ? 1 : 0,
                    };
                    // On success DialogResult is set to OK, which closes a dialog shown with
                    // ShowDialog, and Clear empties the name and remark. On a false result the
                    // message is shown and the dialog stays open.
                    if (await _solutionService.CreateSolutionAsync(httpClientFactory, token, solutionPostModel))
                    {
                        MessageBox.Show("添加成功!", "提示");
                        this.DialogResult = DialogResult.OK;
                        this.Clear();
                        return;
                    }
                    else
                    {
                        MessageBox.Show("添加失败!", "提示");
                    }
                }
                catch (Exception ex)
                {
                    // In add mode an exception is only logged, and no message box is shown.
                    Log.Error(ex.Message);
                }
            }
            else
            {
                try
                {
                    if (string.IsNullOrEmpty(txtSolutionName.Text))
                    {
                        lblSolutionMsg.Text = "方案名称不能为空!";
                        lblSolutionMsg.Visible = true;
                        return;
                    }
                    else
                    {
                        lblSolutionMsg.Text = "";
                        lblSolutionMsg.Visible = false;
                    }
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    // Unlike the add branch, this sends Id = ichkTag so the service knows which
                    // record to change.
                    var solutionEditPostModel = new SolutionEditPostModel()
                    {
                        Id = ichkTag,
                        Name = txtSolutionName.Text,
                        IsEnabled = chkEnabled.Checked,
                        FetchType = Convert.ToInt32(cmbFetchType.SelectedValue),
                        ScamType = Convert.ToInt32(cmbScamType.SelectedValue),
                        ConnectType = Convert.ToInt32(comboBoxConnectType.SelectedValue),
                        WriteSNType = Convert.ToInt32(cmbwriteSNType.SelectedValue),
                        MultipleTest = checkBoxMultipleTest.Checked ? 1 : 0,
                        Remark = txtRemark.Text,
                    };
                    if (await _solutionService.EditSolutionAsync(httpClientFactory, token, solutionEditPostModel))
                    {
                        MessageBox.Show("修改成功!", "提示");
                        this.DialogResult = DialogResult.OK;
                        return;
                    }
                    else
                    {
                        MessageBox.Show("修改失败!", "提示");
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    // An edit error is logged and reported to the user, and the dialog stays open.
                    Log.Error(ex.Message);
                    MessageBox.Show("修改失败!", "提示");
                }
            }
        }
        /// <summary>
        /// Only the name and remark are reset; the check boxes and combo boxes keep their values
        /// and the form stays open.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Clear();
        }

        private void Clear()
        {
            txtSolutionName.Text = "";
            txtRemark.Text = "";
        }

        /// <summary>
        /// Runs only in add mode and only for a non-empty name. A true result from
        /// ValidSolutionAsync shows the red label and a false result hides it. The result drives
        /// only the label: btnSave_Click clears the label and sends the request whatever the check
        /// returned.
        /// </summary>
        private async void txtSolutionName_Leave(object sender, EventArgs e)
        {
            if (ichkTag == -1)
            {
                try
                {
                    if (txtSolutionName.Text != "")
                    {
                        var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                        var solutionPostModel = new SolutionPostModel()
                        {
                            Name = txtSolutionName.Text,
                            IsEnabled = chkEnabled.Checked,
                            Remark = txtRemark.Text,
                        };
                        // Only Name, IsEnabled and Remark are filled; the other model fields keep
                        // their defaults for this check.
                        if (await _solutionService.ValidSolutionAsync(httpClientFactory, token, solutionPostModel))
                        {
                            lblSolutionMsg.Text = "方案名称已存在!";
                            lblSolutionMsg.Visible = true;
                            return;
                        }
                        else
                        {
                            lblSolutionMsg.Text = "";
                            lblSolutionMsg.Visible = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
            }
        }

        private void comboBoxConnectType_SelectedIndexChanged(object sender, EventArgs e)
        {
            //判断是否是USB模式
            if (this.comboBoxConnectType.SelectedIndex == Convert.ToInt32(ConnectType.ByUsb))
            {
                cmbScamType.Visible = false;
                label3.Visible = false;
            }
            else
            {
                cmbScamType.Visible = true;
                label3.Visible = true;
            }
        }

        /// <summary>
        /// Disposes the components container only when it was created and this is a managed
        /// dispose, then lets the base form release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and wires the Click, Leave, SelectedIndexChanged and
        /// Load handlers. chkEnabled and checkBoxMultipleTest start checked, so a new solution
        /// defaults to enabled with MultipleTest 1. The label lblSolutionMsg starts hidden and in
        /// red. Layout is suspended while controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSolutionMsg = new Label();
            this.btnCancel = new Button();
            this.btnSave = new Button();
            this.chkEnabled = new CheckBox();
            this.txtSolutionName = new TextBox();
            this.label4 = new Label();
            this.lblSolutionName = new Label();
            this.label1 = new Label();
            this.txtRemark = new RichTextBox();
            this.cmbFetchType = new ComboBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.cmbScamType = new ComboBox();
            this.label5 = new Label();
            this.comboBoxConnectType = new ComboBox();
            this.label6 = new Label();
            this.cmbwriteSNType = new ComboBox();
            this.label7 = new Label();
            this.checkBoxMultipleTest = new CheckBox();
            this.SuspendLayout();
            // 
            // lblSolutionMsg
            // 
            this.lblSolutionMsg.AutoSize = true;
            this.lblSolutionMsg.ForeColor = Color.Red;
            this.lblSolutionMsg.Location = new Point(142, 46);
            this.lblSolutionMsg.Name = "lblSolutionMsg";
            this.lblSolutionMsg.Size = new Size(43, 17);
            this.lblSolutionMsg.TabIndex = 17;
            this.lblSolutionMsg.Text = "label1";
            this.lblSolutionMsg.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(229, 419);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "重置";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(124, 419);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 15;
            this.btnSave.Text = "确认";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Checked = true;
            this.chkEnabled.CheckState = CheckState.Checked;
            this.chkEnabled.Location = new Point(142, 290);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new Size(39, 21);
            this.chkEnabled.TabIndex = 14;
            this.chkEnabled.Text = "是";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // txtSolutionName
            // 
            this.txtSolutionName.Location = new Point(144, 20);
            this.txtSolutionName.Name = "txtSolutionName";
            this.txtSolutionName.Size = new Size(162, 23);
            this.txtSolutionName.TabIndex = 11;
            this.txtSolutionName.Leave += new EventHandler(this.txtSolutionName_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(75, 291);
            this.label4.Name = "label4";
            this.label4.Size = new Size(56, 17);
            this.label4.TabIndex = 13;
            this.label4.Text = "是否有效";
            // 
            // lblSolutionName
            // 
            this.lblSolutionName.AutoSize = true;
            this.lblSolutionName.Location = new Point(75, 23);
            this.lblSolutionName.Name = "lblSolutionName";
            this.lblSolutionName.Size = new Size(56, 17);
            this.lblSolutionName.TabIndex = 12;
            this.lblSolutionName.Text = "方案名称";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(99, 330);
            this.label1.Name = "label1";
            this.label1.Size = new Size(32, 17);
            this.label1.TabIndex = 18;
            this.label1.Text = "备注";
            // 
            // txtRemark
            // 
            this.txtRemark.Location = new Point(142, 330);
            this.txtRemark.Name = "txtRemark";
            this.txtRemark.Size = new Size(162, 64);
            this.txtRemark.TabIndex = 19;
            this.txtRemark.Text = "";
            // 
            // cmbFetchType
            // 
            this.cmbFetchType.FormattingEnabled = true;
            this.cmbFetchType.Location = new Point(142, 126);
            this.cmbFetchType.Name = "cmbFetchType";
            this.cmbFetchType.Size = new Size(162, 25);
            this.cmbFetchType.TabIndex = 20;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(75, 130);
            this.label2.Name = "label2";
            this.label2.Size = new Size(56, 17);
            this.label2.TabIndex = 21;
            this.label2.Text = "解析方式";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(75, 173);
            this.label3.Name = "label3";
            this.label3.Size = new Size(56, 17);
            this.label3.TabIndex = 22;
            this.label3.Text = "扫描方式";
            // 
            // cmbScamType
            // 
            this.cmbScamType.FormattingEnabled = true;
            this.cmbScamType.Location = new Point(142, 170);
            this.cmbScamType.Name = "cmbScamType";
            this.cmbScamType.Size = new Size(162, 25);
            this.cmbScamType.TabIndex = 23;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(75, 87);
            this.label5.Name = "label5";
            this.label5.Size = new Size(56, 17);
            this.label5.TabIndex = 25;
            this.label5.Text = "连接方式";
            // 
            // comboBoxConnectType
            // 
            this.comboBoxConnectType.FormattingEnabled = true;
            this.comboBoxConnectType.Location = new Point(142, 83);
            this.comboBoxConnectType.Name = "comboBoxConnectType";
            this.comboBoxConnectType.Size = new Size(162, 25);
            this.comboBoxConnectType.TabIndex = 24;
            this.comboBoxConnectType.SelectedIndexChanged += new EventHandler(this.comboBoxConnectType_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(75, 212);
            this.label6.Name = "label6";
            this.label6.Size = new Size(56, 17);
            this.label6.TabIndex = 26;
            this.label6.Text = "写号方式";
            // 
            // cmbwriteSNType
            // 
            this.cmbwriteSNType.FormattingEnabled = true;
            this.cmbwriteSNType.Location = new Point(142, 211);
            this.cmbwriteSNType.Name = "cmbwriteSNType";
            this.cmbwriteSNType.Size = new Size(162, 25);
            this.cmbwriteSNType.TabIndex = 27;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(75, 253);
            this.label7.Name = "label7";
            this.label7.Size = new Size(61, 17);
            this.label7.TabIndex = 28;
            this.label7.Text = "单测/多测";
            // 
            // checkBoxMultipleTest
            // 
            this.checkBoxMultipleTest.AutoSize = true;
            this.checkBoxMultipleTest.Checked = true;
            this.checkBoxMultipleTest.CheckState = CheckState.Checked;
            this.checkBoxMultipleTest.Location = new Point(146, 252);
            this.checkBoxMultipleTest.Name = "checkBoxMultipleTest";
            this.checkBoxMultipleTest.Size = new Size(94, 21);
            this.checkBoxMultipleTest.TabIndex = 29;
            this.checkBoxMultipleTest.Text = "3台同时测试";
            this.checkBoxMultipleTest.UseVisualStyleBackColor = true;
            // 
            // SoluitonNewForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(402, 463);
            this.Controls.Add(this.checkBoxMultipleTest);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cmbwriteSNType);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.comboBoxConnectType);
            this.Controls.Add(this.cmbScamType);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbFetchType);
            this.Controls.Add(this.txtRemark);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblSolutionMsg);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.txtSolutionName);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblSolutionName);
            this.MaximizeBox = false;
            this.Name = "SoluitonNewForm";
            this.Text = "SoluitonNewForm";
            this.Load += new EventHandler(this.SoluitonNewForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
