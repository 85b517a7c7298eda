namespace VELSANIA.DashCam.Production
{
    partial class ProductRecodingSoundCheckMic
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
            btn2 = new System.Windows.Forms.Button();
            btn1 = new System.Windows.Forms.Button();
            labdesc = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // btn2
            // 
            btn2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btn2.Enabled = false;
            btn2.Location = new System.Drawing.Point(269, 90);
            btn2.Name = "btn2";
            btn2.Size = new System.Drawing.Size(83, 32);
            btn2.TabIndex = 6;
            btn2.Text = "测试不通过";
            btn2.UseVisualStyleBackColor = true;
            btn2.Click += button2_Click;
            // 
            // btn1
            // 
            btn1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btn1.Enabled = false;
            btn1.Location = new System.Drawing.Point(86, 95);
            btn1.Name = "btn1";
            btn1.Size = new System.Drawing.Size(80, 32);
            btn1.TabIndex = 5;
            btn1.Text = "测试通过";
            btn1.UseVisualStyleBackColor = true;
            btn1.Click += button1_Click;
            // 
            // labdesc
            // 
            labdesc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labdesc.Font = new System.Drawing.Font("Microsoft YaHei UI", 13.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            labdesc.Location = new System.Drawing.Point(6, 36);
            labdesc.Name = "labdesc";
            labdesc.Size = new System.Drawing.Size(413, 53);
            labdesc.TabIndex = 7;
            labdesc.Text = "描述";
            labdesc.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft YaHei UI", 15F);
            label2.Location = new System.Drawing.Point(269, 5);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(132, 27);
            label2.TabIndex = 8;
            label2.Text = "测试倒计时：";
            // 
            // ProductRecodingSoundCheckMic
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(426, 139);
            Controls.Add(label2);
            Controls.Add(labdesc);
            Controls.Add(btn2);
            Controls.Add(btn1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ProductRecodingSoundCheckMic";
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "ProductManualTest";
            FormClosing += ProductRecodingSoundCheckMic_FormClosing;
            Load += ProductRecodingSoundCheckMic_Load;
            Shown += ProductRecodingSoundCheckMic_Shown;
            KeyDown += ProductRecodingSoundCheckMic_KeyDown;
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Button btn2;
        private System.Windows.Forms.Button btn1;
        private System.Windows.Forms.Label labdesc;
        private System.Windows.Forms.Label label2;
    }
}
