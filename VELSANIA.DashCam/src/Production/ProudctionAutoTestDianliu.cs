/*
 * A modal dialog in which the operator types a measured charging current (0 to 100 A, three
 * decimals) and clicks 通过 or 不通过. Either click copies the value into dianl and sets DialogResult
 * to OK or No, which closes the form, so the caller reads dianl after ShowDialog returns.
 */
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;

namespace VELSANIA.DashCam.Production;

/// <summary>
/// 充电电流测试：操作员录入量得的充电电流，判定通过(OK)或不通过(No)
/// </summary>
public class ProudctionAutoTestDianliu : Form
{
    public decimal dianl;//充电电流

    public ProudctionAutoTestDianliu(ServiceProvider serviceProvider, SolutionCmdModel cmdModel)
    {
        InitializeComponent();
        // A null cmdModel gives a null Text, which leaves the label blank.
        lblCmdName.Text = cmdModel?.CmdName;
    }

    public static ProudctionAutoTestDianliu CreateInstrance(ServiceProvider serviceProvider, SolutionCmdModel cmdModel)
    {
        return new ProudctionAutoTestDianliu(serviceProvider, cmdModel);
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        dianl = numCurrent.Value;
        DialogResult = DialogResult.OK;
    }

    private void btnNo_Click(object sender, EventArgs e)
    {
        dianl = numCurrent.Value;
        DialogResult = DialogResult.No;
    }

    private Label lblCmdName;
    private Label lblCurrent;
    private NumericUpDown numCurrent;
    private Button btnOK;
    private Button btnNo;

    private void InitializeComponent()
    {
        lblCmdName = new Label { Location = new Point(20, 15), AutoSize = true };
        lblCurrent = new Label { Location = new Point(20, 50), AutoSize = true, Text = "充电电流(A)：" };
        numCurrent = new NumericUpDown { Location = new Point(120, 47), Width = 110, DecimalPlaces = 3, Maximum = 100 };
        btnOK = new Button { Location = new Point(20, 90), Size = new Size(100, 32), Text = "通过" };
        btnOK.Click += btnOK_Click;
        btnNo = new Button { Location = new Point(130, 90), Size = new Size(100, 32), Text = "不通过" };
        btnNo.Click += btnNo_Click;
        Controls.AddRange(new Control[] { lblCmdName, lblCurrent, numCurrent, btnOK, btnNo });
        ClientSize = new Size(260, 140);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Text = "充电电流测试";
    }
}
