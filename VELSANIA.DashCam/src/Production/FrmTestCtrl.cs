/*
 * Builds a small fixed tool window with three top-docked controls. Callers set the device IP
 * through a write-only property, toggle the testing button, and wire up the public stream button
 * themselves.
 */
namespace VELSANIA.DashCam.Production;

/// <summary>
/// 测试控制小窗：显示正在测试的设备IP、实时流测试项和测试中状态
/// </summary>
public class FrmTestCtrl : Form
{
    public Button btnHead_RTSP;
    private Button btnTesting;
    private Label lblDeviceIP;

    public FrmTestCtrl()
    {
        btnHead_RTSP = new Button { Dock = DockStyle.Top, Height = 32, Text = "实时流" };
        btnTesting = new Button { Dock = DockStyle.Top, Height = 32, Text = "测试中", Enabled = false };
        lblDeviceIP = new Label { Dock = DockStyle.Top, Height = 24 };
        // Docked-top controls stack in reverse add order, so lblDeviceIP sits on top, then
        // btnHead_RTSP, then btnTesting. 24 + 32 + 32 gives the 88-pixel client height.
        Controls.AddRange(new Control[] { btnTesting, btnHead_RTSP, lblDeviceIP });
        ClientSize = new Size(200, 88);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        Text = "测试控制";
    }

    /// <summary>
    /// 正在测试的设备IP
    /// </summary>
    public string DeviceTestingIP
    {
        set { lblDeviceIP.Text = value; }
    }

    public void SetbtnTesting(bool testing)
    {
        btnTesting.Enabled = testing;
    }
}
