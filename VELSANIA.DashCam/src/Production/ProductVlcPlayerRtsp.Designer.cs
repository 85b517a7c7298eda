namespace VELSANIA.DashCam.Production
{
    partial class ProductVlcPlayerRtsp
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
            videoView1 = new LibVLCSharp.WinForms.VideoView();
            button2 = new System.Windows.Forms.Button();
            button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)videoView1).BeginInit();
            SuspendLayout();
            // 
            // videoView1
            // 
            videoView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            videoView1.BackColor = System.Drawing.Color.Black;
            videoView1.Location = new System.Drawing.Point(0, -1);
            videoView1.MediaPlayer = null;
            videoView1.Name = "videoView1";
            videoView1.Size = new System.Drawing.Size(1073, 508);
            videoView1.TabIndex = 0;
            videoView1.Text = "videoView1";
            // 
            // button2
            // 
            button2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            button2.Location = new System.Drawing.Point(701, 535);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(83, 32);
            button2.TabIndex = 4;
            button2.Text = "测试不通过";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // button1
            // 
            button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            button1.Location = new System.Drawing.Point(358, 535);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(80, 32);
            button1.TabIndex = 3;
            button1.Text = "测试通过";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // ProductVlcPlayerRtsp
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1075, 600);
            ControlBox = false;
            Controls.Add(button2);
            Controls.Add(button1);
            Controls.Add(videoView1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MinimizeBox = false;
            Name = "ProductVlcPlayerRtsp";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "测试实时预览画面";
            TopMost = true;
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            FormClosing += ProductVlcPlayerRtsp_FormClosing;
            ((System.ComponentModel.ISupportInitialize)videoView1).EndInit();
            ResumeLayout(false);
        }

        private LibVLCSharp.WinForms.VideoView videoView1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
    }
}
