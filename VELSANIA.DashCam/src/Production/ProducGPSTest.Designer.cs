namespace VELSANIA.DashCam.Production
{
    partial class ProducGPSTest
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labdesc = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btn2 = new System.Windows.Forms.Button();
            this.btn1 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.labellog = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labdesc
            // 
            this.labdesc.Font = new System.Drawing.Font("Microsoft YaHei UI", 20F);
            this.labdesc.Location = new System.Drawing.Point(12, 9);
            this.labdesc.Name = "labdesc";
            this.labdesc.Size = new System.Drawing.Size(296, 53);
            this.labdesc.TabIndex = 7;
            this.labdesc.Text = "描述";
            this.labdesc.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labdesc.Click += new System.EventHandler(this.labdesc_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(314, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(106, 21);
            this.label2.TabIndex = 8;
            this.label2.Text = "测试倒计时：";
            // 
            // btn2
            // 
            this.btn2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn2.Location = new System.Drawing.Point(69, 396);
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(83, 32);
            this.btn2.TabIndex = 12;
            this.btn2.Text = "测试不通过";
            this.btn2.UseVisualStyleBackColor = true;
            this.btn2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btn1
            // 
            this.btn1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn1.Location = new System.Drawing.Point(278, 396);
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(80, 32);
            this.btn1.TabIndex = 11;
            this.btn1.Text = "测试通过";
            this.btn1.UseVisualStyleBackColor = true;
            this.btn1.Click += new System.EventHandler(this.button1_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // labellog
            // 
            this.labellog.AutoSize = true;
            this.labellog.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labellog.Location = new System.Drawing.Point(12, 355);
            this.labellog.Name = "labellog";
            this.labellog.Size = new System.Drawing.Size(37, 21);
            this.labellog.TabIndex = 13;
            this.labellog.Text = "111";
            // 
            // ProducGPSTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 440);
            this.Controls.Add(this.labellog);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labdesc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProducGPSTest";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "GPS信号测试";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProducGPSTest_FormClosing);
            this.Shown += new System.EventHandler(this.ProducGPSTest_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProducGPSTest_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labdesc;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btn2;
        private System.Windows.Forms.Button btn1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label labellog;
    }
}
