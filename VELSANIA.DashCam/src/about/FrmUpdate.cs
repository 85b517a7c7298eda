using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.about
{
    /// <summary>
    /// 版本更新说明
    /// </summary>
    public class FrmUpdate : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The one window CreateInstrance hands out. It stays set after the window closes, so reuse
        /// checks IsDisposed.
        /// </summary>
        private static FrmUpdate frm;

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
            txtContent = new TextBox();
            SuspendLayout();
            // 
            // txtContent
            // 
            txtContent.Dock = DockStyle.Fill;
            txtContent.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            txtContent.Multiline = true;
            txtContent.Name = "txtContent";
            txtContent.ReadOnly = true;
            txtContent.ScrollBars = ScrollBars.Vertical;
            txtContent.TabIndex = 0;
            // 
            // FrmUpdate
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(520, 360);
            Controls.Add(txtContent);
            Name = "FrmUpdate";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "版本更新说明";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        public FrmUpdate()
        {
            InitializeComponent();
            txtContent.Text = "当前版本：V" + Public.Version;
        }

        /// <summary>
        /// 创建对象（已打开时返回原窗口）
        /// </summary>
        /// <returns></returns>
        public static FrmUpdate CreateInstrance()
        {
            // A closed form is disposed and cannot be shown again, so a new one replaces it. An
            // open one is returned unchanged.
            if (frm == null || frm.IsDisposed)
            {
                frm = new FrmUpdate();
            }
            return frm;
        }

        #region 字段
        private TextBox txtContent;
        #endregion
    }
}
