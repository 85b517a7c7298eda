namespace VELSANIA.DashCam.Production
{
    partial class ProductionSDCard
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
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            btnrtspNo = new System.Windows.Forms.Button();
            btnrtspOK = new System.Windows.Forms.Button();
            labeltime = new System.Windows.Forms.Label();
            progressBarvideo = new System.Windows.Forms.ProgressBar();
            labelfilename = new System.Windows.Forms.Label();
            videoView1 = new LibVLCSharp.WinForms.VideoView();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)videoView1).BeginInit();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(flowLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.BackColor = System.Drawing.Color.Black;
            splitContainer1.Panel2.Controls.Add(btnrtspNo);
            splitContainer1.Panel2.Controls.Add(btnrtspOK);
            splitContainer1.Panel2.Controls.Add(labeltime);
            splitContainer1.Panel2.Controls.Add(progressBarvideo);
            splitContainer1.Panel2.Controls.Add(labelfilename);
            splitContainer1.Panel2.Controls.Add(videoView1);
            splitContainer1.Size = new System.Drawing.Size(1065, 671);
            splitContainer1.SplitterDistance = 575;
            splitContainer1.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoScroll = true;
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(575, 671);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // btnrtspNo
            // 
            btnrtspNo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnrtspNo.ForeColor = System.Drawing.Color.Red;
            btnrtspNo.Location = new System.Drawing.Point(223, 628);
            btnrtspNo.Name = "btnrtspNo";
            btnrtspNo.Size = new System.Drawing.Size(105, 31);
            btnrtspNo.TabIndex = 11;
            btnrtspNo.Text = "视频测试不通过";
            btnrtspNo.UseVisualStyleBackColor = true;
            btnrtspNo.Click += btnrtspNo_Click;
            // 
            // btnrtspOK
            // 
            btnrtspOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnrtspOK.Location = new System.Drawing.Point(41, 628);
            btnrtspOK.Name = "btnrtspOK";
            btnrtspOK.Size = new System.Drawing.Size(96, 31);
            btnrtspOK.TabIndex = 10;
            btnrtspOK.Text = "视频测试通过";
            btnrtspOK.UseVisualStyleBackColor = true;
            btnrtspOK.Click += btnrtspOK_Click;
            // 
            // labeltime
            // 
            labeltime.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labeltime.AutoSize = true;
            labeltime.ForeColor = System.Drawing.Color.White;
            labeltime.Location = new System.Drawing.Point(234, 583);
            labeltime.Name = "labeltime";
            labeltime.Size = new System.Drawing.Size(43, 17);
            labeltime.TabIndex = 6;
            labeltime.Text = "label1";
            // 
            // progressBarvideo
            // 
            progressBarvideo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            progressBarvideo.Location = new System.Drawing.Point(41, 558);
            progressBarvideo.Maximum = 0;
            progressBarvideo.Name = "progressBarvideo";
            progressBarvideo.Size = new System.Drawing.Size(419, 12);
            progressBarvideo.Step = 1;
            progressBarvideo.TabIndex = 5;
            // 
            // labelfilename
            // 
            labelfilename.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelfilename.AutoSize = true;
            labelfilename.BackColor = System.Drawing.Color.Black;
            labelfilename.Font = new System.Drawing.Font("Microsoft YaHei UI", 13.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            labelfilename.ForeColor = System.Drawing.Color.White;
            labelfilename.Location = new System.Drawing.Point(0, 0);
            labelfilename.Name = "labelfilename";
            labelfilename.Size = new System.Drawing.Size(36, 26);
            labelfilename.TabIndex = 4;
            labelfilename.Text = "11";
            labelfilename.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // videoView1
            // 
            videoView1.BackColor = System.Drawing.Color.Black;
            videoView1.Dock = System.Windows.Forms.DockStyle.Fill;
            videoView1.Location = new System.Drawing.Point(0, 0);
            videoView1.MediaPlayer = null;
            videoView1.Name = "videoView1";
            videoView1.Size = new System.Drawing.Size(486, 671);
            videoView1.TabIndex = 3;
            videoView1.Text = "videoView1";
            // 
            // ProductionSDCard
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1065, 671);
            Controls.Add(splitContainer1);
            Name = "ProductionSDCard";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "存储卡文件列表";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            FormClosing += ProductionSDCard_FormClosing;
            FormClosed += ProductionSDCard_FormClosed;
            Load += ProductionSDCard_Load;
            Shown += ProductionSDCard_Shown;
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel1.PerformLayout();
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)videoView1).EndInit();
            ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private LibVLCSharp.WinForms.VideoView videoView1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelfilename;
        private System.Windows.Forms.ProgressBar progressBarvideo;
        private System.Windows.Forms.Label labeltime;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnrtspNo;
        private System.Windows.Forms.Button btnrtspOK;
    }
}
