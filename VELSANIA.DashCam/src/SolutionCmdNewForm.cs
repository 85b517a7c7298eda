/*
 * Creates or edits one command entry of a solution through ISolutionService. The hidden labels
 * lblId and lblSolutionId carry the state the rest of the form reads: an empty lblId means add
 * mode, and any other value means edit mode. On Load the form binds the two enum combo boxes,
 * awaits the user's access token and, in edit mode, fills the inputs through BindData. Save checks
 * three required fields and then hands off to AddCmd or EditCmd. Each of those builds a post model
 * from the controls and, on success, sets DialogResult to OK and clears the inputs.
 */
using VELSANIA.DashCam.Core.Extensions;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using System;
using System.Net.Http;
using System.Windows.Forms;
using static VELSANIA.DashCam.Comm.Public;

namespace VELSANIA.DashCam
{
    public partial class SolutionCmdNewForm : Form
    {
        /// <summary>
        /// A cmdId of 0 means a new entry. For example, cmdId 12 puts "12" into lblId, so Load and
        /// Save take the edit path.
        /// </summary>
        public SolutionCmdNewForm(ServiceProvider serviceProvider, string solutionId, int cmdId)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _configuration = _serviceProvider.GetService<IConfiguration>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();

            // lblId is the only record of add versus edit mode; Load and btnSave_Click both test
            // it for emptiness.
            lblId.Text = cmdId == 0 ? "" : cmdId.ToString();
            lblSolutionId.Text = solutionId;
            // 新增时，默认为有效
            if(cmdId == 0)
                this.checkBoxEnable.Checked = true;

            // In this mode the listed inputs are locked and the ones not listed stay editable,
            // such as txtReturnValue; Save still validates and submits every field.
            if (GlobalVars.onlyEditFireworksVersion)
            {
                this.txtCmdName.Enabled = false;
                this.txtTestMode.Enabled = false;
                this.cmbTestMethod.Enabled = false;
                this.txtListenKey.Enabled = false;
                this.txtListenValue.Enabled = false;
                this.txtSendCmd.Enabled = false;
                this.txtSendCmd.Enabled = false;
                this.cmbCmdSendParam1.Enabled = false;
                this.txtReturnKey.Enabled = false;
                this.txtOrderSort.Enabled = false;
                this.cmbCmdAttr.Enabled = false;
                this.txtImgSrc.Enabled = false;
                this.txtParam1.Enabled = false;
                this.txtParam2.Enabled = false;
                this.checkBoxEnable.Enabled= false;        
            }
        }

        /// <summary>
        /// Stores the newly built form in the static frm, replacing any earlier instance, and
        /// returns it.
        /// </summary>
        public static SolutionCmdNewForm CreateInstrance(ServiceProvider serviceProvider, string solutionId, int cmdId)
        {
            frm = new SolutionCmdNewForm(serviceProvider, solutionId, cmdId);
            return frm;
        }

        /// <summary>
        /// Binds the TestMethod enum dictionary with Key as the value and Value as the display
        /// text, so SelectedValue yields the key that AddCmd and EditCmd convert to int. This must
        /// run before BindData assigns SelectedValue, which Load ensures.
        /// </summary>
        private void BindTestMethod()
        {
            var dic = EnumExtensionStruct<TestMethod>.EnumToDictionary(typeof(TestMethod));
            BindingSource bs = new BindingSource();
            bs.DataSource = dic;
            cmbTestMethod.DataSource = bs;
            cmbTestMethod.ValueMember = "Key";
            cmbTestMethod.DisplayMember = "Value";
        }

        /// <summary>
        /// Same binding pattern as BindTestMethod, applied to CmdAttr and cmbCmdAttr.
        /// </summary>
        private void BindCmdAttr()
        {
            var dic = EnumExtensionStruct<CmdAttr>.EnumToDictionary(typeof(CmdAttr));
            BindingSource bs = new BindingSource();
            bs.DataSource = dic;
            cmbCmdAttr.DataSource = bs;
            cmbCmdAttr.ValueMember = "Key";
            cmbCmdAttr.DisplayMember = "Value";
        }

        /// <summary>
        /// Resets the text inputs and cmbCmdSendParam1 after a successful save. The checkbox, the
        /// two enum combo boxes and the hidden id labels keep their values, so a later Save follows
        /// the same add or edit branch.
        /// </summary>
        private void Clear()
        {
            txtCmdName.Text = "";
            txtListenKey.Text = "";
            txtListenValue.Text = "";
            txtReturnKey.Text = "";
            txtReturnValue.Text = "";
            txtOrderSort.Text = "";
            txtSendCmd.Text = "";
            txtTestMode.Text = "";
            txtImgSrc.Text = "";
            txtParam1.Text = "";
            txtParam2.Text = "";
            cmbCmdSendParam1.Text = "";
        }

        private async void txtCmdName_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Checks the name, then the protocol, then the send command, stopping at the first empty
        /// one and showing its red message. For example, with a name filled in but no protocol,
        /// lblCmdMsg is hidden, lblTestMode shows its message and nothing is sent.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtCmdName.Text))
            {
                lblCmdMsg.Text = "指令集名称不能为空!";
                lblCmdMsg.Visible = true;
                return;
            }
            else
            {
                lblCmdMsg.Text = "";
                lblCmdMsg.Visible = false;
            }

            if(string.IsNullOrEmpty(txtTestMode.Text))
            {
                lblTestMode.Text = "测试协议不能为空!";
                lblTestMode.Visible = true;
                return;
            }
            else
            {
                lblTestMode.Text = "";
                lblTestMode.Visible = false;
            }

            if (string.IsNullOrEmpty(txtSendCmd.Text))
            {
                lblSendCmd.Text = "发送指令不能为空!";
                lblSendCmd.Visible = true;
                return;
            }
            else
            {
                lblSendCmd.Text = "";
                lblSendCmd.Visible = false;
            }
            try
            {
                var client = _serviceProvider.GetService<IHttpClientFactory>();
                // A non-empty lblId, set by the constructor from a nonzero cmdId, selects the edit
                // request.
                if (!string.IsNullOrEmpty(lblId.Text))
                {
                    EditCmd(client);
                }
                else
                {
                    AddCmd(client);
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

        /// <summary>
        /// The combo boxes are bound first and the token is awaited before BindData runs, so the
        /// detail request carries the token and the enum selections have bound lists to match
        /// against.
        /// </summary>
        private async void SolutionCmdNewForm_Load(object sender, EventArgs e)
        {
            BindTestMethod();
            BindCmdAttr();
            var user = await _userInfoService.GetUserInfo();
            if(user != null)
            {
                // When GetUserInfo returns null, token stays null and the later service calls
                // receive null.
                token = user.AccessToken;
            }
            // The window title follows the same lblId test used to choose add or edit mode.
            this.Text = !string.IsNullOrEmpty(lblId.Text) ? "编辑指令集" : "添加指令集";
            try
            {
                if (!string.IsNullOrEmpty(lblId.Text))
                {
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Setting Handled drops the keystroke. Backspace (code 8) and the digits 0 to 9 pass
        /// through; for example '5' is kept and 'a' is discarded.
        /// </summary>
        private void txtOrderSort_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != 8)
            {
                if ((e.KeyChar < '0') || (e.KeyChar > '9'))
                {
                    e.Handled = true;
                }
            }
        }


        /// <summary>
        /// Fetches the entry for the id in lblId, passing the IsDecrypt flag imported from
        /// Comm.Public, and copies each model field into its control. Param3 goes to
        /// cmbCmdSendParam1 and Param5 to the checkbox.
        /// </summary>
        private async void BindData()
        {
            var client = _serviceProvider.GetService<IHttpClientFactory>();
            int cmdId = Convert.ToInt32(lblId.Text);
            var model = await _solutionService.GetSolutionCmdDetailAsync(client, token, cmdId, IsDecrypt);
            txtCmdName.Text = model.CmdName;
            txtListenKey.Text = model.ListenKey;
            txtListenValue.Text = model.ListenValue;
            txtOrderSort.Text = model.OrderSort.ToString();
            txtReturnKey.Text = model.ReturnKey;
            txtReturnValue.Text = model.ReturnValue;
            txtSendCmd.Text = model.SendCmd;
            // SelectedValue picks the bound item by enum key, and Text is then set to the display
            // text from GetFieldText.
            cmbTestMethod.SelectedValue = model.TestMethod;
            cmbTestMethod.Text = EnumExtensionStruct<TestMethod>.GetFieldText(model.TestMethod);
            txtTestMode.Text = model.TestMode;
            cmbCmdAttr.SelectedValue = model.CmdAttr;
            cmbCmdAttr.Text = EnumExtensionStruct<CmdAttr>.GetFieldText(model.CmdAttr);
            txtImgSrc.Text = model.ImgSrc;
            txtParam1.Text = model.Param1;
            txtParam2.Text = model.Param2;
            cmbCmdSendParam1.Text = model.Param3;
            // Only the string "1" checks the box; any other value, including null, leaves it
            // unchecked.
            checkBoxEnable.Checked = model.Param5 == "1" ? true: false;          
        }

        /// <summary>
        /// Builds the new entry from the controls and sends it. An empty OrderSort becomes 0, while
        /// "7" becomes 7. SolutionId is parsed from lblSolutionId. A false result or an exception
        /// both end with the same failure message, and the exception is also logged.
        /// </summary>
        private async void AddCmd(IHttpClientFactory httpClientFactory)
        {
            try
            {
                var postmodel = new SolutionCmdPostModel
                {
                    CmdName = txtCmdName.Text,
                    ListenKey = txtListenKey.Text,
                    ListenValue = txtListenValue.Text,
                    OrderSort = !string.IsNullOrEmpty(txtOrderSort.Text) ? Convert.ToInt32(txtOrderSort.Text) : 0,
                    ReturnKey = txtReturnKey.Text,
                    ReturnValue = txtReturnValue.Text,
                    SendCmd = txtSendCmd.Text,
                    SolutionId = Convert.ToInt32(lblSolutionId.Text),
                    TestMethod = Convert.ToInt32(cmbTestMethod.SelectedValue),
                    TestMode = txtTestMode.Text,
                    CmdAttr = Convert.ToInt32(cmbCmdAttr.SelectedValue),
                    ImgSrc = txtImgSrc.Text,
                    Param1 = txtParam1.Text,
                    Param2 = txtParam2.Text,
                    Param3=cmbCmdSendParam1.Text,
                    Param5=checkBoxEnable.Checked?"1":"0",
                };
                var result = await _solutionService.CreateSolutionCmdAsync(httpClientFactory, token, postmodel);
                if (result)
                {
                    MessageBox.Show("添加成功!","提示");
                    // OK tells the caller the save succeeded; if the form was opened with
                    // ShowDialog, setting it also closes the form.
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
                MessageBox.Show("添加失败!", "提示");
            }
        }


        /// <summary>
        /// Works like AddCmd but also sends the Id from lblId. When IsDecrypt is true, non-empty
        /// ReturnKey, ReturnValue and SendCmd text is passed through the Decrypt extension first,
        /// while empty values go out unchanged.
        /// </summary>
        private async void EditCmd(IHttpClientFactory httpClientFactory)
        {
            try
            {
                // This local copy shadows the statically imported IsDecrypt and fixes its value
                // for the whole model build.
                bool IsDecrypt = Comm.Public.IsDecrypt;
                var postModel = new SolutionCmdEditPostModel
                {
                    Id = Convert.ToInt32(lblId.Text),
                    CmdName = txtCmdName.Text,
                    ListenKey = txtListenKey.Text,
                    ListenValue = txtListenValue.Text,
                    OrderSort = !string.IsNullOrEmpty(txtOrderSort.Text) ? Convert.ToInt32(txtOrderSort.Text) : 0,
                    ReturnKey = !string.IsNullOrEmpty(txtReturnKey.Text) && IsDecrypt ? txtReturnKey.Text.Decrypt() : txtReturnKey.Text,
                    ReturnValue = !string.IsNullOrEmpty(txtReturnValue.Text) && IsDecrypt ? txtReturnValue.Text.Decrypt() : txtReturnValue.Text,
                    SendCmd = !string.IsNullOrEmpty(txtSendCmd.Text) && IsDecrypt ? txtSendCmd.Text.Decrypt() : txtSendCmd.Text,
                    SolutionId = Convert.ToInt32(lblSolutionId.Text),
                    TestMode = txtTestMode.Text,
                    TestMethod = Convert.ToInt32(cmbTestMethod.SelectedValue),
                    CmdAttr = Convert.ToInt32(cmbCmdAttr.SelectedValue),
                    ImgSrc = txtImgSrc.Text,
                    Param1 = txtParam1.Text,
                    Param2 = txtParam2.Text,
                    Param3 = cmbCmdSendParam1.Text,
                    Param5 = checkBoxEnable.Checked ? "1" : "0",
                };
                var result = await _solutionService.EditSolutionCmdAsync(httpClientFactory, token, postModel);
                if (result)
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
                MessageBox.Show("修改失败!", "提示");
            }
        }

    }
}
