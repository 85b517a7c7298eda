/*
 * A topmost, centered dialog that counts down from five seconds and then closes itself. The timer
 * starts when the form is first shown and ticks once per second, lowering the counter and
 * rewriting the label. It stops either at zero, where it closes the form, or when the form is
 * closed in some other way, so a user-closed dialog doesn't keep ticking.
 */
namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// 重新搜索前的提示框：提醒先关掉上一批机器的电源，几秒后自动关闭
    /// </summary>
    public class AutoCloseMessageForm : Form
    {
        private readonly System.Windows.Forms.Timer _closeTimer = new System.Windows.Forms.Timer();
        private readonly Label _label = new Label { AutoSize = true, Padding = new Padding(20) };
        private int _leavetime = 5;

        public AutoCloseMessageForm()
        {
            Text = "提示";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            TopMost = true;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(_label);
            ShowLeaveTime();
            _closeTimer.Interval = 1000;
            _closeTimer.Tick += (s, e) =>
            {
                _leavetime--;
                ShowLeaveTime();
                if (_leavetime <= 0)
                {
                    _closeTimer.Stop();
                    Close();
                }
            };
            Shown += (s, e) => _closeTimer.Start();
            FormClosed += (s, e) => _closeTimer.Stop();
        }

        private void ShowLeaveTime()
        {
            _label.Text = "请先关闭已测试机器的电源，" + _leavetime + "秒后自动关闭";
        }
    }
}
