namespace VELSANIA.DashCam.Production
{
    partial class ProductManualTest
    {
        private System.ComponentModel.IContainer? components = null;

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
            btn2 = new Button();
            btn1 = new Button();
            labdesc = new Label();
            label2 = new Label();
            SuspendLayout();
            // 
            // btn2
            // 
            btn2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn2.Location = new Point(310, 136);
            btn2.Name = "btn2";
            btn2.Size = new Size(86, 43);
            btn2.TabIndex = 6;
            btn2.Text = "测试不通过";
            btn2.UseVisualStyleBackColor = true;
            btn2.Click += button2_Click;
            // 
            // btn1
            // 
            btn1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn1.Location = new Point(157, 136);
            btn1.Name = "btn1";
            btn1.Size = new Size(88, 43);
            btn1.TabIndex = 5;
            btn1.Text = "测试通过";
            btn1.UseVisualStyleBackColor = true;
            btn1.Click += button1_Click;
            // 
            // labdesc
            // 
            labdesc.Font = new Font("Microsoft YaHei UI", 20F);
            labdesc.Location = new Point(-2, 47);
            labdesc.Name = "labdesc";
            labdesc.Size = new Size(570, 53);
            labdesc.TabIndex = 7;
            labdesc.Text = "描述";
            labdesc.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft YaHei UI", 15F);
            label2.Location = new Point(403, 20);
            label2.Name = "label2";
            label2.Size = new Size(132, 27);
            label2.TabIndex = 8;
            label2.Text = "测试倒计时：";
            // 
            // ProductManualTest
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(565, 191);
            Controls.Add(label2);
            Controls.Add(labdesc);
            Controls.Add(btn2);
            Controls.Add(btn1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ProductManualTest";
            StartPosition = FormStartPosition.Manual;
            Text = "ProductManualTest";
            FormClosing += ProductManualTest_FormClosing;
            Shown += ProductManualTest_Shown;
            KeyDown += ProductManualTest_KeyDown;
            ResumeLayout(false);
            PerformLayout();
        }

        private Button btn2;
        private Button btn1;
        private Label labdesc;
        private Label label2;
    }
}
