namespace VELSANIA.DashCam.Production
{
    partial class WriteSNFor70Mai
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
            this.label3 = new System.Windows.Forms.Label();
            this.btnok = new System.Windows.Forms.Button();
            this.textBoxCode = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft YaHei UI", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(12, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(108, 31);
            this.label3.TabIndex = 1;
            this.label3.Text = "机器DID";
            // 
            // btnok
            // 
            this.btnok.Font = new System.Drawing.Font("Microsoft YaHei UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnok.Location = new System.Drawing.Point(222, 189);
            this.btnok.Name = "btnok";
            this.btnok.Size = new System.Drawing.Size(185, 52);
            this.btnok.TabIndex = 2;
            this.btnok.Text = "写入";
            this.btnok.UseVisualStyleBackColor = true;
            this.btnok.Visible = false;
            this.btnok.Click += new System.EventHandler(this.btnok_Click);
            // 
            // textBoxCode
            // 
            this.textBoxCode.Location = new System.Drawing.Point(222, 83);
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.ReadOnly = true;
            this.textBoxCode.Size = new System.Drawing.Size(221, 23);
            this.textBoxCode.TabIndex = 3;
            // 
            // WriteSNFor70Mai
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(555, 297);
            this.Controls.Add(this.textBoxCode);
            this.Controls.Add(this.btnok);
            this.Controls.Add(this.label3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WriteSNFor70Mai";
            this.Text = "70Mai机器烧录";
            this.Load += new System.EventHandler(this.WriteSNFor70Mai_Load);
            this.Shown += new System.EventHandler(this.WriteSNFor70Mai_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WriteSNFor70Mai_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnok;
        private System.Windows.Forms.TextBox textBoxCode;
    }
}
