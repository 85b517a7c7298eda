using System.Drawing;
using System.Windows.Forms;

namespace VELSANIA.DashCam
{
    partial class FrmBase
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBase));
            panel1 = new Panel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            btnUserMgr = new Button();
            btnPreMgr = new Button();
            btnSolutionMgr = new Button();
            btnModeMgr = new Button();
            btnProcessMgr = new Button();
            btnOrderMgr = new Button();
            btnProductMgr = new Button();
            btnReportMgr = new Button();
            btnNTK = new Button();
            tlpMain = new TableLayoutPanel();
            panel2 = new Panel();
            labelcampany = new Label();
            label1 = new Label();
            lblCurrentUser = new Label();
            menuStrip1 = new MenuStrip();
            SettingToolStripMenuItem = new ToolStripMenuItem();
            AboutToolStripMenuItem = new ToolStripMenuItem();
            UpgradeToolStripMenuItem = new ToolStripMenuItem();
            更新说明ToolStripMenuItem = new ToolStripMenuItem();
            ExitToolStripMenuItem = new ToolStripMenuItem();
            panel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            tlpMain.SuspendLayout();
            panel2.SuspendLayout();
            menuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = SystemColors.Window;
            panel1.Controls.Add(flowLayoutPanel1);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(3, 27);
            panel1.Name = "panel1";
            panel1.Size = new Size(791, 435);
            panel1.TabIndex = 4;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.BackColor = SystemColors.Control;
            flowLayoutPanel1.Controls.Add(btnUserMgr);
            flowLayoutPanel1.Controls.Add(btnPreMgr);
            flowLayoutPanel1.Controls.Add(btnSolutionMgr);
            flowLayoutPanel1.Controls.Add(btnModeMgr);
            flowLayoutPanel1.Controls.Add(btnProcessMgr);
            flowLayoutPanel1.Controls.Add(btnOrderMgr);
            flowLayoutPanel1.Controls.Add(btnProductMgr);
            flowLayoutPanel1.Controls.Add(btnReportMgr);
            flowLayoutPanel1.Controls.Add(btnNTK);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.Location = new Point(0, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(791, 435);
            flowLayoutPanel1.TabIndex = 8;
            // 
            // btnUserMgr
            // 
            btnUserMgr.Location = new Point(3, 3);
            btnUserMgr.Name = "btnUserMgr";
            btnUserMgr.Size = new Size(257, 126);
            btnUserMgr.TabIndex = 0;
            btnUserMgr.Text = "用户管理";
            btnUserMgr.UseVisualStyleBackColor = true;
            btnUserMgr.Click += btnUserMgr_Click;
            // 
            // btnPreMgr
            // 
            btnPreMgr.Location = new Point(266, 3);
            btnPreMgr.Name = "btnPreMgr";
            btnPreMgr.Size = new Size(257, 126);
            btnPreMgr.TabIndex = 1;
            btnPreMgr.Text = "权限管理";
            btnPreMgr.UseVisualStyleBackColor = true;
            btnPreMgr.Click += btnPreMgr_Click;
            // 
            // btnSolutionMgr
            // 
            btnSolutionMgr.Location = new Point(529, 3);
            btnSolutionMgr.Name = "btnSolutionMgr";
            btnSolutionMgr.Size = new Size(257, 126);
            btnSolutionMgr.TabIndex = 2;
            btnSolutionMgr.Text = "指令集管理";
            btnSolutionMgr.UseVisualStyleBackColor = true;
            btnSolutionMgr.Click += btnSolutionMgr_Click;
            // 
            // btnModeMgr
            // 
            btnModeMgr.Location = new Point(3, 135);
            btnModeMgr.Name = "btnModeMgr";
            btnModeMgr.Size = new Size(257, 126);
            btnModeMgr.TabIndex = 6;
            btnModeMgr.Text = "产品型号";
            btnModeMgr.UseVisualStyleBackColor = true;
            btnModeMgr.Click += btnModeMgr_Click;
            // 
            // btnProcessMgr
            // 
            btnProcessMgr.Location = new Point(266, 135);
            btnProcessMgr.Name = "btnProcessMgr";
            btnProcessMgr.Size = new Size(257, 126);
            btnProcessMgr.TabIndex = 4;
            btnProcessMgr.Text = "工序管理";
            btnProcessMgr.UseVisualStyleBackColor = true;
            btnProcessMgr.Click += btnProcessMgr_Click;
            // 
            // btnOrderMgr
            // 
            btnOrderMgr.Location = new Point(529, 135);
            btnOrderMgr.Name = "btnOrderMgr";
            btnOrderMgr.Size = new Size(257, 126);
            btnOrderMgr.TabIndex = 3;
            btnOrderMgr.Text = "订单管理";
            btnOrderMgr.UseVisualStyleBackColor = true;
            btnOrderMgr.Click += btnOrderMgr_Click;
            // 
            // btnProductMgr
            // 
            btnProductMgr.Location = new Point(3, 267);
            btnProductMgr.Name = "btnProductMgr";
            btnProductMgr.Size = new Size(257, 126);
            btnProductMgr.TabIndex = 5;
            btnProductMgr.Text = "生产管理";
            btnProductMgr.UseVisualStyleBackColor = true;
            btnProductMgr.Click += btnProductMgr_Click;
            // 
            // btnReportMgr
            // 
            btnReportMgr.Location = new Point(266, 267);
            btnReportMgr.Name = "btnReportMgr";
            btnReportMgr.Size = new Size(257, 126);
            btnReportMgr.TabIndex = 7;
            btnReportMgr.Text = "生产报表";
            btnReportMgr.UseVisualStyleBackColor = true;
            btnReportMgr.Click += btnReportMgr_Click;
            // 
            // btnNTK
            // 
            btnNTK.Location = new Point(529, 267);
            btnNTK.Name = "btnNTK";
            btnNTK.Size = new Size(257, 126);
            btnNTK.TabIndex = 8;
            btnNTK.Text = "联咏机器测试";
            btnNTK.UseVisualStyleBackColor = true;
            btnNTK.Visible = false;
            btnNTK.Click += btnupdate_Click;
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 85.41936F));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tlpMain.Controls.Add(panel2, 0, 2);
            tlpMain.Controls.Add(panel1, 0, 1);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Location = new Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 5.298013F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 94.70199F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.Size = new Size(797, 495);
            tlpMain.TabIndex = 1;
            // 
            // panel2
            // 
            panel2.BackColor = SystemColors.Window;
            panel2.Controls.Add(labelcampany);
            panel2.Controls.Add(label1);
            panel2.Controls.Add(lblCurrentUser);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(3, 468);
            panel2.Name = "panel2";
            panel2.Size = new Size(791, 24);
            panel2.TabIndex = 5;
            // 
            // labelcampany
            // 
            labelcampany.AutoSize = true;
            labelcampany.Dock = DockStyle.Right;
            labelcampany.Location = new Point(531, 0);
            labelcampany.Margin = new Padding(30, 30, 20, 20);
            labelcampany.Name = "labelcampany";
            labelcampany.Padding = new Padding(0, 3, 0, 0);
            labelcampany.Size = new Size(260, 20);
            labelcampany.TabIndex = 3;
            labelcampany.Text = "示例科技有限公司 @版权所有   V1.19";
            labelcampany.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new Point(571, -73);
            label1.Margin = new Padding(30, 30, 20, 20);
            label1.Name = "label1";
            label1.Size = new Size(216, 17);
            label1.TabIndex = 2;
            label1.Text = "示例科技有限公司 @版权所有";
            // 
            // lblCurrentUser
            // 
            lblCurrentUser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblCurrentUser.AutoSize = true;
            lblCurrentUser.Location = new Point(3, 4);
            lblCurrentUser.Margin = new Padding(30, 30, 20, 20);
            lblCurrentUser.Name = "lblCurrentUser";
            lblCurrentUser.Size = new Size(44, 17);
            lblCurrentUser.TabIndex = 1;
            lblCurrentUser.Text = "账号：";
            // 
            // menuStrip1
            // 
            menuStrip1.BackColor = SystemColors.Control;
            menuStrip1.Items.AddRange(new ToolStripItem[] { SettingToolStripMenuItem, AboutToolStripMenuItem });
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(797, 25);
            menuStrip1.TabIndex = 3;
            menuStrip1.Text = "menuStrip1";
            menuStrip1.ItemClicked += menuStrip1_ItemClicked;
            // 
            // SettingToolStripMenuItem
            // 
            SettingToolStripMenuItem.Name = "SettingToolStripMenuItem";
            SettingToolStripMenuItem.Size = new Size(44, 21);
            SettingToolStripMenuItem.Text = "设置";
            // 
            // AboutToolStripMenuItem
            // 
            AboutToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { UpgradeToolStripMenuItem, 更新说明ToolStripMenuItem, ExitToolStripMenuItem });
            AboutToolStripMenuItem.Name = "AboutToolStripMenuItem";
            AboutToolStripMenuItem.Size = new Size(44, 21);
            AboutToolStripMenuItem.Text = "关于";
            // 
            // UpgradeToolStripMenuItem
            // 
            UpgradeToolStripMenuItem.Name = "UpgradeToolStripMenuItem";
            UpgradeToolStripMenuItem.Size = new Size(124, 22);
            UpgradeToolStripMenuItem.Text = "检查更新";
            UpgradeToolStripMenuItem.Click += UpgradeToolStripMenuItem_Click;
            // 
            // 更新说明ToolStripMenuItem
            // 
            更新说明ToolStripMenuItem.Name = "更新说明ToolStripMenuItem";
            更新说明ToolStripMenuItem.Size = new Size(124, 22);
            更新说明ToolStripMenuItem.Text = "更新说明";
            更新说明ToolStripMenuItem.Click += 更新说明ToolStripMenuItem_Click;
            // 
            // ExitToolStripMenuItem
            // 
            ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            ExitToolStripMenuItem.Size = new Size(124, 22);
            ExitToolStripMenuItem.Text = "退出";
            ExitToolStripMenuItem.Click += ExitToolStripMenuItem_Click;
            // 
            // FrmBase
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(797, 495);
            Controls.Add(menuStrip1);
            Controls.Add(tlpMain);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "FrmBase";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "电子产品生产管理系统          示例科技有限公司研发";
            FormClosing += FrmBase_FormClosing;
            Load += FrmBase_Load;
            Shown += FrmBase_Shown;
            panel1.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            tlpMain.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private Panel panel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnUserMgr;
        private Button btnPreMgr;
        private Button btnSolutionMgr;
        private Button btnModeMgr;
        private Button btnProcessMgr;
        private Button btnOrderMgr;
        private Button btnProductMgr;
        private Button btnReportMgr;
        private TableLayoutPanel tlpMain;
        private Panel panel2;
        private Label label1;
        private Label lblCurrentUser;
        private Label labelcampany;
        private Button btnNTK;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem SettingToolStripMenuItem;
        private ToolStripMenuItem AboutToolStripMenuItem;
        private ToolStripMenuItem UpgradeToolStripMenuItem;
        private ToolStripMenuItem ExitToolStripMenuItem;
        private ToolStripMenuItem 更新说明ToolStripMenuItem;
    }
}
