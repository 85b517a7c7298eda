namespace VELSANIA.DashCam.Production
{
    partial class ProductRecodingSoundCheckMicByPC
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
            this.btn2 = new System.Windows.Forms.Button();
            this.btn1 = new System.Windows.Forms.Button();
            this.labdesc = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn2
            // 
            this.btn2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn2.Location = new System.Drawing.Point(293, 93);
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(83, 32);
            this.btn2.TabIndex = 6;
            this.btn2.Text = "测试不通过";
            this.btn2.UseVisualStyleBackColor = true;
            this.btn2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btn1
            // 
            this.btn1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn1.Location = new System.Drawing.Point(161, 93);
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(80, 32);
            this.btn1.TabIndex = 5;
            this.btn1.Text = "测试通过";
            this.btn1.UseVisualStyleBackColor = true;
            this.btn1.Click += new System.EventHandler(this.button1_Click);
            // 
            // labdesc
            // 
            this.labdesc.Font = new System.Drawing.Font("Microsoft YaHei UI", 20F);
            this.labdesc.Location = new System.Drawing.Point(6, 36);
            this.labdesc.Name = "labdesc";
            this.labdesc.Size = new System.Drawing.Size(537, 53);
            this.labdesc.TabIndex = 7;
            this.labdesc.Text = "描述";
            this.labdesc.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft YaHei UI", 15F);
            this.label2.Location = new System.Drawing.Point(394, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(132, 27);
            this.label2.TabIndex = 8;
            this.label2.Text = "测试倒计时：";
            // 
            // ProductRecodingSoundCheckMicByPC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(547, 145);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labdesc);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProductRecodingSoundCheckMic";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ProductManualTest";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProductRecodingSoundCheckMic_FormClosing);
            this.Shown += new System.EventHandler(this.ProductRecodingSoundCheckMic_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProductRecodingSoundCheckMic_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btn2;
        private System.Windows.Forms.Button btn1;
        private System.Windows.Forms.Label labdesc;
        private System.Windows.Forms.Label label2;
    }
}
