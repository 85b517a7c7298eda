namespace VELSANIA.DashCam.Report
{
    partial class SigleTestDetail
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
            this.dtGridView = new System.Windows.Forms.DataGridView();
            this.lbldtlId = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dtGridView
            // 
            this.dtGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGridView.Location = new System.Drawing.Point(0, 0);
            this.dtGridView.Name = "dtGridView";
            this.dtGridView.ReadOnly = true;
            this.dtGridView.RowHeadersWidth = 82;
            this.dtGridView.RowTemplate.Height = 40;
            this.dtGridView.Size = new System.Drawing.Size(1190, 626);
            this.dtGridView.TabIndex = 5;
            this.dtGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtGridView_CellFormatting);
            // 
            // lbldtlId
            // 
            this.lbldtlId.AutoSize = true;
            this.lbldtlId.Location = new System.Drawing.Point(320, 411);
            this.lbldtlId.Name = "lbldtlId";
            this.lbldtlId.Size = new System.Drawing.Size(0, 17);
            this.lbldtlId.TabIndex = 6;
            this.lbldtlId.Visible = false;
            // 
            // SigleTestDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1190, 626);
            this.Controls.Add(this.lbldtlId);
            this.Controls.Add(this.dtGridView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SigleTestDetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "测试指令详情";
            this.Load += new System.EventHandler(this.SigleTestDetail_Load);
            this.Shown += new System.EventHandler(this.SigleTestDetail_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView dtGridView;
        private System.Windows.Forms.Label lbldtlId;
    }
}
