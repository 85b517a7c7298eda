/*
 * Edits one existing account, keyed by the user name passed to the constructor and shown in a
 * disabled box. On load the form first reads the access token from the user-info service, then
 * fetches the account with that token to fill the display name and enabled flag. Save validates
 * the name and, only while password change is ticked, the password and its confirmation, then
 * sends a name update and an optional password update using the same token. The token is shared
 * state set only by Load, so Save depends on Load having finished.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Windows.Forms;

namespace VELSANIA.DashCam
{
    public partial class SystemAccountEditForm : Form
    {
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Holds the instance most recently built by CreateInstrance; each call replaces it.
        /// </summary>
        private static SystemAccountEditForm frm = null;
        public readonly ServiceProvider _serviceProvider;
        /// <summary>
        /// Set only when user info is found in Load; otherwise it stays null and is passed to the
        /// account calls as is.
        /// </summary>
        private string token;
        public readonly IUserInfoService _userInfoService;
        private readonly IAccountService _accountService;
        public SystemAccountEditForm(ServiceProvider serviceProvider,string userName)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            this._configuration = _serviceProvider?.GetService<IConfiguration>();
            _userInfoService = _serviceProvider?.GetService<IUserInfoService>();
            _accountService = _serviceProvider?.GetService<IAccountService>();
            txtUserName.Text = userName;
        }

        /// <summary>
        /// Builds a new form on every call and keeps a reference to it in frm.
        /// </summary>
        public static SystemAccountEditForm CreateInstrance(ServiceProvider serviceProvider, string userName)
        {
            frm = new SystemAccountEditForm(serviceProvider, userName);
            return frm;
        }

        /// <summary>
        /// The token is awaited first because GetAccountAsync needs it; with an empty user name the
        /// lookup is skipped and the fields stay blank.
        /// </summary>
        private async void SystemAccountEditForm_Load(object sender, EventArgs e)
        {
            var user = await _userInfoService.GetUserInfo();
            if (user != null)
            {
                token = user.AccessToken;
            }

            if (!string.IsNullOrEmpty(txtUserName.Text))
            {
                var clientFactory = _serviceProvider?.GetService<IHttpClientFactory>();

                var account = await _accountService.GetAccountAsync(clientFactory, token, txtUserName.Text);

                if (account != null)
                {
                    txtName.Text = account.DisplayName;

                    chkYes.Checked = Convert.ToBoolean(account.IsEnabled);
                }
            }

            this.Text = "编辑账号";
        }

        /// <summary>
        /// The two password labels and boxes are shown and hidden together; hiding them keeps
        /// whatever text they hold.
        /// </summary>
        private void chkPwd_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPwd.Checked)
            {
                lblPassword.Visible = true;
                lblConfirmPwd.Visible = true;
                txtPwd.Visible = true;
                txtConfirmPwd.Visible = true;
            }
            else
            {
                lblPassword.Visible = false;
                lblConfirmPwd.Visible = false;
                txtPwd.Visible = false;
                txtConfirmPwd.Visible = false;
            }

        }

        /// <summary>
        /// Leaves the user name and both check boxes unchanged, so the form still targets the same
        /// account.
        /// </summary>
        private void Clear()
        {
            txtName.Text = "";
            txtPwd.Text = "";
            txtConfirmPwd.Text = "";
        }

        private async void btnSave_Click(object sender, EventArgs e)
        {
            // Only empty text is rejected; a name made only of spaces passes.
            if (string.IsNullOrEmpty(txtName.Text))
            {
                lblNameMsg.Text = "姓名不能为空!";
                lblNameMsg.Visible = true;
                return;
            }
            else
            {
                lblNameMsg.Text = "";
                lblNameMsg.Visible = false;
            }

            // A password is required only while password change is ticked, and it must match the
            // confirmation.
            if (string.IsNullOrEmpty(txtPwd.Text) && chkPwd.Checked)
            {
                lblPwdMsg.Text = "密码不能为空!";
                lblPwdMsg.Visible = true;
                return;
            }
            else if (chkPwd.Checked && txtPwd.Text != txtConfirmPwd.Text)
            {
                lblPwdMsg.Text = "密码和确认密码不一致!";
                lblPwdMsg.Visible = true;
                return;
            }
            else
            {
                lblPwdMsg.Text = "";
                lblPwdMsg.Visible = false;
            }

            try
            {
                var clientFactory = _serviceProvider?.GetService<IHttpClientFactory>();

                // 调用 RESTful API 修改姓名
                bool updateNameSuccess = await _accountService.UpdateAccountNameAsync(clientFactory, token, txtUserName.Text, txtName.Text, chkYes.Checked);
                
                // Starts true so that an unticked password change does not fail the combined check
                // below. The name update has already run by this point, and it stays in effect
                // even if the password update then fails.
                bool updatePwdSuccess = true;
                if(chkPwd.Checked)
                {
                    updatePwdSuccess = await _accountService.UpdateAccountPasswordAsync(clientFactory, token, txtUserName.Text, txtPwd.Text);
                }

                // On failure the dialog result is left unset and the inputs are kept for another
                // try.
                if (updateNameSuccess && updatePwdSuccess)
                {
                    MessageBox.Show("修改成功!","提示");
                    this.DialogResult = DialogResult.OK;
                    Clear();
                }
                else
                {
                    MessageBox.Show("修改失败!","提示");
                }
            }
            catch(Exception ex)
            {
                // Exceptions are only logged: no message is shown and the dialog result stays
                // unset.
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// This button only clears the inputs; it does not close the form.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Clear();
        }

        /// <summary>
        /// Gives early feedback with the same mismatch check Save uses; an empty password is only
        /// caught on Save.
        /// </summary>
        private void txtConfirmPwd_Leave(object sender, EventArgs e)
        {
            if (chkPwd.Checked)
            {
                if (txtPwd.Text != txtConfirmPwd.Text)
                {
                    lblPwdMsg.Text = "密码和确认密码不一致!";
                    lblPwdMsg.Visible = true;
                    return;
                }
                else
                {
                    lblPwdMsg.Text = "";
                    lblPwdMsg.Visible = false;
                }
            }
        }
    }
}
