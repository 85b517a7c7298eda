/*
 * A modal notice that closes itself after a timeout in milliseconds or when close is called with
 * its caption. Show adds each box to a static list, shows it modally and disposes it afterwards.
 * FormClosed removes the box again, so the list holds only boxes that are open. close may be
 * called from any thread and marshals Close onto each matching box's own thread.
 */
namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// 提示框，超时后自动关闭；也可按标题关闭
    /// </summary>
    public class AutoClosingMessageBox : Form
    {
        /// <summary>
        /// Shared by every box and by close; each access is under the lock because close may run on
        /// another thread.
        /// </summary>
        private static readonly List<AutoClosingMessageBox> OpenBoxes = new List<AutoClosingMessageBox>();
        private readonly System.Windows.Forms.Timer _timeoutTimer = new System.Windows.Forms.Timer();

        private AutoClosingMessageBox(string text, string caption, int timeout)
        {
            Text = caption;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            TopMost = true;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(20);
            var label = new Label { Text = text, AutoSize = true, MaximumSize = new Size(480, 0) };
            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
            panel.Controls.Add(label);
            panel.Controls.Add(ok);
            Controls.Add(panel);
            AcceptButton = ok;
            // Timer.Interval must be positive, so a timeout of 0 or less becomes 1 ms and the box
            // closes almost at once.
            _timeoutTimer.Interval = Math.Max(1, timeout);
            _timeoutTimer.Tick += (s, e) => Close();
            // Starting the timer on Shown makes the timeout count from display, not from
            // construction.
            Shown += (s, e) => _timeoutTimer.Start();
            FormClosed += (s, e) =>
            {
                _timeoutTimer.Stop();
                lock (OpenBoxes) OpenBoxes.Remove(this);
            };
        }

        public static void Show(string text, string caption, int timeout)
        {
            using (var box = new AutoClosingMessageBox(text, caption, timeout))
            {
                lock (OpenBoxes) OpenBoxes.Add(box);
                box.ShowDialog();
            }
        }

        public static void close(string caption)
        {
            List<AutoClosingMessageBox> boxes;
            // Matches are copied under the lock so the loop works on a snapshot while FormClosed
            // handlers remove boxes from the shared list.
            lock (OpenBoxes) boxes = OpenBoxes.Where(b => b.Text == caption).ToList();
            foreach (var box in boxes)
            {
                // A box without a window handle cannot take BeginInvoke, so it is skipped.
                if (box.IsHandleCreated)
                    box.BeginInvoke(new Action(box.Close));
            }
        }
    }
}
