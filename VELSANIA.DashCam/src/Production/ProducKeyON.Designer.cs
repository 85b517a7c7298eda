namespace VELSANIA.DashCam.Production
{
    partial class ProducKeyON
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
            labdesc = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            btn2 = new System.Windows.Forms.Button();
            btn1 = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // labdesc
            // 
            labdesc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labdesc.Font = new System.Drawing.Font("Microsoft YaHei UI", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            labdesc.Location = new System.Drawing.Point(-3, 24);
            labdesc.Name = "labdesc";
            labdesc.Size = new System.Drawing.Size(448, 53);
            labdesc.TabIndex = 7;
            labdesc.Text = "描述";
            labdesc.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            label2.Location = new System.Drawing.Point(325, 1);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(106, 21);
            label2.TabIndex = 8;
            label2.Text = "测试倒计时：";
            // 
            // btn2
            // 
            btn2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btn2.Location = new System.Drawing.Point(255, 115);
            btn2.Name = "btn2";
            btn2.Size = new System.Drawing.Size(83, 32);
            btn2.TabIndex = 12;
            btn2.Text = "测试不通过";
            btn2.UseVisualStyleBackColor = true;
            btn2.Click += button2_Click;
            // 
            // btn1
            // 
            btn1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btn1.Location = new System.Drawing.Point(89, 119);
            btn1.Name = "btn1";
            btn1.Size = new System.Drawing.Size(80, 32);
            btn1.TabIndex = 11;
            btn1.Text = "测试通过";
            btn1.UseVisualStyleBackColor = true;
            btn1.Click += button1_Click;
            // 
            // ProducKeyON
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(443, 154);
            Controls.Add(btn2);
            Controls.Add(btn1);
            Controls.Add(label2);
            Controls.Add(labdesc);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ProducKeyON";
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "按键测试";
            FormClosing += ProducKeyON_FormClosing;
            Shown += ProducKeyON_Shown;
            KeyDown += ProducKeyON_KeyDown;
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label labdesc;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btn2;
        private System.Windows.Forms.Button btn1;
    }
}
