/*
 * A small top-most prompt for one product SN that reports through a callback rather than through
 * ShowDialog's return value. Confirming a non-empty SN sets FormResult to OK, closes the form,
 * then passes the trimmed SN. Cancelling sets FormResult to No and passes an empty string.
 */
namespace VELSANIA.DashCam.Production;

/// <summary>
/// 扫描产品SN：扫码枪输入SN后回车或点确定，FormResult为OK并回调SN；取消时FormResult为No
/// </summary>
public class ScanMESSN : Form
{
    public DialogResult FormResult = DialogResult.None;
    private Func<string, Task> callback;

    public ScanMESSN()
    {
        InitializeComponent();
    }

    public void SetCallback(Func<string, Task> callback)
    {
        this.callback = callback;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        if (txtSN.Text.Trim() == "")
        {
            // Blank input keeps the form open, and the callback is not called.
            return;
        }
        FormResult = DialogResult.OK;
        string sn = txtSN.Text.Trim();
        Close();
        // The returned Task is not awaited, so the callback starts after Close, and the click
        // handler returns at the callback's first await.
        callback?.Invoke(sn);
    }

    private void btnNo_Click(object sender, EventArgs e)
    {
        FormResult = DialogResult.No;
        Close();
        callback?.Invoke("");
    }

    private void txtSN_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            btnOK.PerformClick();
        }
    }

    private Label lblSN;
    private TextBox txtSN;
    private Button btnOK;
    private Button btnNo;

    private void InitializeComponent()
    {
        lblSN = new Label { Location = new Point(15, 20), AutoSize = true, Text = "产品SN：" };
        txtSN = new TextBox { Location = new Point(85, 17), Width = 220 };
        txtSN.KeyDown += txtSN_KeyDown;
        btnOK = new Button { Location = new Point(85, 55), Size = new Size(100, 32), Text = "确定" };
        btnOK.Click += btnOK_Click;
        btnNo = new Button { Location = new Point(205, 55), Size = new Size(100, 32), Text = "取消" };
        btnNo.Click += btnNo_Click;
        Controls.AddRange(new Control[] { lblSN, txtSN, btnOK, btnNo });
        ClientSize = new Size(330, 105);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.Manual;
        TopMost = true;
        Text = "扫描产品SN";
    }
}
