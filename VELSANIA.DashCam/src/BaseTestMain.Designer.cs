namespace VELSANIA.DashCam
{
    partial class BaseTestMain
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseTestMain));
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnNTK = new System.Windows.Forms.Button();
            this.btnGK = new System.Windows.Forms.Button();
            this.btnTX = new System.Windows.Forms.Button();
            this.btnMstar = new System.Windows.Forms.Button();
            this.btnYz = new System.Windows.Forms.Button();
            this.btnQZ = new System.Windows.Forms.Button();
            this.btnICatch = new System.Windows.Forms.Button();
            this.btnHX = new System.Windows.Forms.Button();
            this.buttonReport = new System.Windows.Forms.Button();
            this.buttonpay = new System.Windows.Forms.Button();
            this.btnSet = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCheckUpdate = new System.Windows.Forms.Button();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelcampany = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblCurrentUser = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.AboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.检查更新ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.更新说明ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.panel2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 35);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1066, 581);
            this.panel1.TabIndex = 4;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.flowLayoutPanel1.Controls.Add(this.btnNTK);
            this.flowLayoutPanel1.Controls.Add(this.btnGK);
            this.flowLayoutPanel1.Controls.Add(this.btnTX);
            this.flowLayoutPanel1.Controls.Add(this.btnMstar);
            this.flowLayoutPanel1.Controls.Add(this.btnYz);
            this.flowLayoutPanel1.Controls.Add(this.btnQZ);
            this.flowLayoutPanel1.Controls.Add(this.btnICatch);
            this.flowLayoutPanel1.Controls.Add(this.btnHX);
            this.flowLayoutPanel1.Controls.Add(this.buttonReport);
            this.flowLayoutPanel1.Controls.Add(this.buttonpay);
            this.flowLayoutPanel1.Controls.Add(this.btnSet);
            this.flowLayoutPanel1.Controls.Add(this.btnHelp);
            this.flowLayoutPanel1.Controls.Add(this.btnCheckUpdate);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(1066, 581);
            this.flowLayoutPanel1.TabIndex = 8;
            // 
            // btnNTK
            // 
            this.btnNTK.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnNTK.Location = new System.Drawing.Point(3, 3);
            this.btnNTK.Name = "btnNTK";
            this.btnNTK.Size = new System.Drawing.Size(257, 126);
            this.btnNTK.TabIndex = 8;
            this.btnNTK.Text = "联咏机器测试";
            this.btnNTK.UseVisualStyleBackColor = true;
            this.btnNTK.Click += new System.EventHandler(this.btnNTK_Click);
            // 
            // btnGK
            // 
            this.btnGK.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnGK.Location = new System.Drawing.Point(266, 3);
            this.btnGK.Name = "btnGK";
            this.btnGK.Size = new System.Drawing.Size(257, 126);
            this.btnGK.TabIndex = 9;
            this.btnGK.Text = "国科机器测试";
            this.btnGK.UseVisualStyleBackColor = true;
            this.btnGK.Click += new System.EventHandler(this.btnGK_Click);
            // 
            // btnTX
            // 
            this.btnTX.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTX.Location = new System.Drawing.Point(529, 3);
            this.btnTX.Name = "btnTX";
            this.btnTX.Size = new System.Drawing.Size(257, 126);
            this.btnTX.TabIndex = 14;
            this.btnTX.Text = "泰芯机器测试";
            this.btnTX.UseVisualStyleBackColor = true;
            this.btnTX.Click += new System.EventHandler(this.btnTX_Click);
            // 
            // btnMstar
            // 
            this.btnMstar.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnMstar.Location = new System.Drawing.Point(792, 3);
            this.btnMstar.Name = "btnMstar";
            this.btnMstar.Size = new System.Drawing.Size(257, 126);
            this.btnMstar.TabIndex = 18;
            this.btnMstar.Text = "Mstar机器测试";
            this.btnMstar.UseVisualStyleBackColor = true;
            this.btnMstar.Click += new System.EventHandler(this.btnMstar_Click);
            // 
            // btnYz
            // 
            this.btnYz.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnYz.Location = new System.Drawing.Point(3, 135);
            this.btnYz.Name = "btnYz";
            this.btnYz.Size = new System.Drawing.Size(257, 126);
            this.btnYz.TabIndex = 19;
            this.btnYz.Text = "亿智机器测试";
            this.btnYz.UseVisualStyleBackColor = true;
            this.btnYz.Click += new System.EventHandler(this.btnYz_Click);
            // 
            // btnQZ
            // 
            this.btnQZ.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnQZ.Location = new System.Drawing.Point(266, 135);
            this.btnQZ.Name = "btnQZ";
            this.btnQZ.Size = new System.Drawing.Size(257, 126);
            this.btnQZ.TabIndex = 10;
            this.btnQZ.Text = "全志机器测试";
            this.btnQZ.UseVisualStyleBackColor = true;
            this.btnQZ.Click += new System.EventHandler(this.btnQZ_Click);
            // 
            // btnICatch
            // 
            this.btnICatch.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnICatch.Location = new System.Drawing.Point(529, 135);
            this.btnICatch.Name = "btnICatch";
            this.btnICatch.Size = new System.Drawing.Size(257, 126);
            this.btnICatch.TabIndex = 20;
            this.btnICatch.Text = "凌阳机器测试";
            this.btnICatch.UseVisualStyleBackColor = true;
            this.btnICatch.Click += new System.EventHandler(this.btnICatch_Click);
            // 
            // btnHX
            // 
            this.btnHX.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnHX.Location = new System.Drawing.Point(792, 135);
            this.btnHX.Name = "btnHX";
            this.btnHX.Size = new System.Drawing.Size(257, 126);
            this.btnHX.TabIndex = 13;
            this.btnHX.Text = "华芯机器串口测试";
            this.btnHX.UseVisualStyleBackColor = true;
            this.btnHX.Visible = false;
            this.btnHX.Click += new System.EventHandler(this.btnHX_Click);
            // 
            // buttonReport
            // 
            this.buttonReport.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonReport.Location = new System.Drawing.Point(3, 267);
            this.buttonReport.Name = "buttonReport";
            this.buttonReport.Size = new System.Drawing.Size(257, 126);
            this.buttonReport.TabIndex = 12;
            this.buttonReport.Text = "测试报表";
            this.buttonReport.UseVisualStyleBackColor = true;
            this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
            // 
            // buttonpay
            // 
            this.buttonpay.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonpay.Location = new System.Drawing.Point(266, 267);
            this.buttonpay.Name = "buttonpay";
            this.buttonpay.Size = new System.Drawing.Size(257, 126);
            this.buttonpay.TabIndex = 15;
            this.buttonpay.Text = "支付购买";
            this.buttonpay.UseVisualStyleBackColor = true;
            this.buttonpay.Visible = false;
            this.buttonpay.Click += new System.EventHandler(this.buttonpay_Click);
            // 
            // btnSet
            // 
            this.btnSet.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSet.Location = new System.Drawing.Point(529, 267);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(257, 126);
            this.btnSet.TabIndex = 17;
            this.btnSet.Text = "无线网卡设置";
            this.btnSet.UseVisualStyleBackColor = true;
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnHelp.Location = new System.Drawing.Point(792, 267);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(257, 126);
            this.btnHelp.TabIndex = 16;
            this.btnHelp.Text = "使用帮助";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCheckUpdate
            // 
            this.btnCheckUpdate.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCheckUpdate.Location = new System.Drawing.Point(3, 399);
            this.btnCheckUpdate.Name = "btnCheckUpdate";
            this.btnCheckUpdate.Size = new System.Drawing.Size(257, 126);
            this.btnCheckUpdate.TabIndex = 21;
            this.btnCheckUpdate.Text = "检查更新";
            this.btnCheckUpdate.UseVisualStyleBackColor = true;
            this.btnCheckUpdate.Click += new System.EventHandler(this.btnCheckUpdate_Click);
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 85.41936F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Controls.Add(this.panel2, 0, 2);
            this.tlpMain.Controls.Add(this.panel1, 0, 1);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 3;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.298013F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 94.70199F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Size = new System.Drawing.Size(1072, 649);
            this.tlpMain.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.Controls.Add(this.labelcampany);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.lblCurrentUser);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(3, 622);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1066, 24);
            this.panel2.TabIndex = 5;
            // 
            // labelcampany
            // 
            this.labelcampany.AutoSize = true;
            this.labelcampany.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelcampany.Location = new System.Drawing.Point(806, 0);
            this.labelcampany.Margin = new System.Windows.Forms.Padding(30, 30, 20, 20);
            this.labelcampany.Name = "labelcampany";
            this.labelcampany.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.labelcampany.Size = new System.Drawing.Size(260, 20);
            this.labelcampany.TabIndex = 3;
            this.labelcampany.Text = "示例公司 @版权所有   V1.19";
            this.labelcampany.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(846, -73);
            this.label1.Margin = new System.Windows.Forms.Padding(30, 30, 20, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(216, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "示例公司 @版权所有";
            // 
            // lblCurrentUser
            // 
            this.lblCurrentUser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCurrentUser.AutoSize = true;
            this.lblCurrentUser.Location = new System.Drawing.Point(3, 4);
            this.lblCurrentUser.Margin = new System.Windows.Forms.Padding(30, 30, 20, 20);
            this.lblCurrentUser.Name = "lblCurrentUser";
            this.lblCurrentUser.Size = new System.Drawing.Size(44, 17);
            this.lblCurrentUser.TabIndex = 1;
            this.lblCurrentUser.Text = "账号：";
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AboutToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1072, 25);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // AboutToolStripMenuItem
            // 
            this.AboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.检查更新ToolStripMenuItem,
            this.更新说明ToolStripMenuItem,
            this.ExitToolStripMenuItem});
            this.AboutToolStripMenuItem.Name = "AboutToolStripMenuItem";
            this.AboutToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.AboutToolStripMenuItem.Text = "关于";
            // 
            // 检查更新ToolStripMenuItem
            // 
            this.检查更新ToolStripMenuItem.Name = "检查更新ToolStripMenuItem";
            this.检查更新ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.检查更新ToolStripMenuItem.Text = "检查更新";
            this.检查更新ToolStripMenuItem.Click += new System.EventHandler(this.检查更新ToolStripMenuItem_Click);
            // 
            // 更新说明ToolStripMenuItem
            // 
            this.更新说明ToolStripMenuItem.Name = "更新说明ToolStripMenuItem";
            this.更新说明ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.更新说明ToolStripMenuItem.Text = "更新说明";
            this.更新说明ToolStripMenuItem.Click += new System.EventHandler(this.更新说明ToolStripMenuItem_Click);
            // 
            // ExitToolStripMenuItem
            // 
            this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            this.ExitToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.ExitToolStripMenuItem.Text = "退出";
            this.ExitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // BaseTestMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1072, 649);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.tlpMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BaseTestMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Wifi电子产品测试系统 (示例公司 联系电话：000-00000000)";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseTestMain_FormClosing);
            this.Load += new System.EventHandler(this.BaseTestMain_Load);
            this.Shown += new System.EventHandler(this.BaseTestMain_Shown);
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tlpMain.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblCurrentUser;
        private System.Windows.Forms.Label labelcampany;
        private System.Windows.Forms.Button btnNTK;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem AboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 更新说明ToolStripMenuItem;
        private System.Windows.Forms.Button btnGK;
        private System.Windows.Forms.Button btnQZ;
        private System.Windows.Forms.Button buttonReport;
        private System.Windows.Forms.Button btnHX;
        private System.Windows.Forms.Button btnTX;
        private System.Windows.Forms.Button buttonpay;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnSet;
        private System.Windows.Forms.Button btnMstar;
        private System.Windows.Forms.Button btnYz;
        private System.Windows.Forms.Button btnICatch;
        private System.Windows.Forms.ToolStripMenuItem 检查更新ToolStripMenuItem;
        private System.Windows.Forms.Button btnCheckUpdate;
    }
}
