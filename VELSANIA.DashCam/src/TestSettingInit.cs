using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam
{
    /// <summary>
    /// 登录后的测试设置初始化：打开本地设置库（首次使用时建库），完成后自行关闭
    /// </summary>
    public class TestSettingInit : Form
    {
        private System.ComponentModel.IContainer components = null;
        private readonly ServiceProvider _serviceProvider;
        private readonly ISettingService _settingService;
        private readonly bool isExit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            label1 = new Label();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label1.Location = new Point(28, 32);
            label1.Name = "label1";
            label1.TabIndex = 0;
            label1.Text = "正在初始化测试设置...";
            // 
            // TestSettingInit
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(240, 80);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "TestSettingInit";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "提示";
            Shown += TestSettingInit_Shown;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        public TestSettingInit(ServiceProvider serviceProvider, bool isExit)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            // GetService returns null when ISettingService is not registered. The call in the
            // Shown handler then throws inside its try, so it is reported as an initialisation
            // failure.
            _settingService = _serviceProvider.GetService<ISettingService>();
            this.isExit = isExit;
        }

        private async void TestSettingInit_Shown(object sender, EventArgs e)
        {
            try
            {
                // 读一次本地设置，确认本地库可用
                await _settingService.GetSetting(s => s.Name == "");
            }
            catch (Exception ex)
            {
                Log.Error("测试设置初始化失败: " + ex);
                MessageBox.Show("测试设置初始化失败:" + ex.Message, "提示");
            }
            // Close runs after success and failure alike, so the caller cannot tell from this form
            // whether the check passed.
            Close();
        }

        #region 字段
        private Label label1;
        #endregion
    }
}
