namespace VELSANIA.DashCam
{
    /// <summary>
    /// 开工前本地测试数据校验未通过时的防呆解锁窗口：显示原因与机器码，
    /// 输入当日解锁码或管理员密码后解除限制
    /// </summary>
    public partial class TamperUnlockForm : Form
    {
        private readonly LocalDataGuard _guard;
        private readonly int _pendingCount;

        /// <summary>解锁成功</summary>
        public bool Unlocked { get; private set; }

        public TamperUnlockForm(LocalDataGuard guard, int pendingCount, string failReason)
        {
            InitializeComponent();
            _guard = guard;
            _pendingCount = pendingCount;
            txtReason.Text = failReason;
            txtMachineCode.Text = guard.MachineCode;
            // pendingCount is captured here and passed unchanged to Unlock, so records added while
            // the dialog is open are not counted.
            lblPending.Text = "当前待上传记录：" + pendingCount + " 条";
        }

        private void btnUnlock_Click(object sender, EventArgs e)
        {
            // Trim is used only for this empty check. Unlock receives the untrimmed text, so
            // surrounding spaces reach the guard.
            if (string.IsNullOrEmpty(txtCode.Text.Trim()))
            {
                MessageBox.Show("请输入解锁码或管理员密码!", "提示");
                return;
            }

            string message;
            if (_guard.Unlock(txtCode.Text, _pendingCount, out message))
            {
                MessageBox.Show(message, "提示");
                Unlocked = true;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(message, "提示");
                txtCode.SelectAll();
                txtCode.Focus();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
