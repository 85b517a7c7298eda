/*
 * The same dialog shape as the charging-current test, but it takes two readings: voltage (0 to
 * 1000 V, two decimals) and current (0 to 100 A, three decimals). Both buttons copy both values
 * into diany and dianl before setting DialogResult, so the caller can read them whichever verdict
 * was chosen.
 */
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;

namespace VELSANIA.DashCam.Production;

/// <summary>
/// 电压电流测试：操作员录入量得的电压和电流，判定通过(OK)或不通过(No)
/// </summary>
public class ProudctionAutoTestVoltage : Form
{
    /// <summary>
    /// Both keep 0 if the dialog is closed by its title bar, since only the two button handlers
    /// assign them.
    /// </summary>
    public decimal diany;//电压
    public decimal dianl;//电流

    public ProudctionAutoTestVoltage(ServiceProvider serviceProvider, SolutionCmdModel cmdModel)
    {
        InitializeComponent();
        lblCmdName.Text = cmdModel?.CmdName;
    }

    public static ProudctionAutoTestVoltage CreateInstrance(ServiceProvider serviceProvider, SolutionCmdModel cmdModel)
    {
        return new ProudctionAutoTestVoltage(serviceProvider, cmdModel);
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        diany = numVoltage.Value;
        dianl = numCurrent.Value;
        DialogResult = DialogResult.OK;
    }

    private void btnNo_Click(object sender, EventArgs e)
    {
        diany = numVoltage.Value;
        dianl = numCurrent.Value;
        DialogResult = DialogResult.No;
    }

    private Label lblCmdName;
    private Label lblVoltage;
    private Label lblCurrent;
    private NumericUpDown numVoltage;
    private NumericUpDown numCurrent;
    private Button btnOK;
    private Button btnNo;

    private void InitializeComponent()
    {
        lblCmdName = new Label { Location = new Point(20, 15), AutoSize = true };
        lblVoltage = new Label { Location = new Point(20, 50), AutoSize = true, Text = "电压(V)：" };
        numVoltage = new NumericUpDown { Location = new Point(110, 47), Width = 120, DecimalPlaces = 2, Maximum = 1000 };
        lblCurrent = new Label { Location = new Point(20, 85), AutoSize = true, Text = "电流(A)：" };
        numCurrent = new NumericUpDown { Location = new Point(110, 82), Width = 120, DecimalPlaces = 3, Maximum = 100 };
        btnOK = new Button { Location = new Point(20, 125), Size = new Size(100, 32), Text = "通过" };
        btnOK.Click += btnOK_Click;
        btnNo = new Button { Location = new Point(130, 125), Size = new Size(100, 32), Text = "不通过" };
        btnNo.Click += btnNo_Click;
        Controls.AddRange(new Control[] { lblCmdName, lblVoltage, numVoltage, lblCurrent, numCurrent, btnOK, btnNo });
        ClientSize = new Size(260, 175);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Text = "电压电流测试";
    }
}
