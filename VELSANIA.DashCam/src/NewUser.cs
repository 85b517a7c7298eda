/*
 * Registration dialog that checks its input fields in a fixed order, then sends the trimmed user
 * name, company and phone plus the untrimmed password to the account service. Only the exact reply
 * "Success" closes the dialog with an OK result; any other reply or exception is shown in a
 * message box and the form stays open for another try.
 */
using VELSANIA.DashCam.Core.Services;
using System.Windows.Forms;

namespace VELSANIA.DashCam
{
    public partial class NewUser : Form
    {
        private readonly IAccountService _accountService;
        private readonly System.Net.Http.IHttpClientFactory _httpClientFactory;

        public NewUser(IAccountService accountService, System.Net.Http.IHttpClientFactory httpClientFactory)
        {
            InitializeComponent();
            _accountService = accountService;
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// Text fields are trimmed here as in the click handler, but the password is kept exactly
        /// as typed so leading or trailing spaces stay part of it.
        /// </summary>
        public string CompanyName => txtCompany.Text.Trim();
        public string Phone => txtPhone.Text.Trim();
        public string UserName => txtUserName.Text.Trim();
        public string PassWord => txtPassWord.Text;

        private async void btnOk_Click(object sender, System.EventArgs e)
        {
            // Each check shows one message and returns, so at most one problem is reported per
            // click and nothing is sent until all pass.
            if (string.IsNullOrEmpty(txtCompany.Text.Trim()))
            {
                MessageBox.Show("公司名不能为空!", "提示");
                return;
            }

            if (string.IsNullOrEmpty(txtPhone.Text.Trim()))
            {
                MessageBox.Show("联系手机号码不能为空!", "提示");
                return;
            }

            if (string.IsNullOrEmpty(txtUserName.Text.Trim()))
            {
                MessageBox.Show("登录用户名不能为空!", "提示");
                return;
            }

            // Both password checks test only for empty text, so a password of spaces passes.
            if (string.IsNullOrEmpty(txtPassWord.Text))
            {
                MessageBox.Show("登录密码不能为空!", "提示");
                return;
            }

            if (string.IsNullOrEmpty(txtConfirmPassWord.Text))
            {
                MessageBox.Show("确认密码不能为空!", "提示");
                return;
            }

            if (txtPassWord.Text != txtConfirmPassWord.Text)
            {
                MessageBox.Show("两次输入的密码不一致!", "提示");
                return;
            }

            // Keeps a second click from starting another registration while the call is awaited;
            // the finally block turns it back on on every path.
            btnOk.Enabled = false;
            try
            {
                var result = await _accountService.RegisterClientAsync(
                    _httpClientFactory,
                    txtUserName.Text.Trim(),
                    txtCompany.Text.Trim(),
                    txtPhone.Text.Trim(),
                    txtPassWord.Text);

                if (result == "Success")
                {
                    MessageBox.Show("注册成功，请使用新账号登录!", "提示");
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    MessageBox.Show(result, "提示");
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("注册失败:" + ex.Message, "提示");
            }
            finally
            {
                btnOk.Enabled = true;
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
