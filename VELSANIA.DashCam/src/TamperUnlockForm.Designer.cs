namespace VELSANIA.DashCam
{
    partial class TamperUnlockForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            txtReason = new TextBox();
            lblPending = new Label();
            label2 = new Label();
            txtMachineCode = new TextBox();
            label3 = new Label();
            txtCode = new TextBox();
            btnUnlock = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = false;
            label1.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold, GraphicsUnit.Point, 134);
            label1.ForeColor = Color.Red;
            label1.Location = new Point(24, 16);
            label1.Name = "label1";
            label1.Size = new Size(460, 24);
            label1.TabIndex = 0;
            label1.Text = "本地测试数据校验未通过，需解锁后才能继续使用:";
            // 
            // txtReason
            // 
            txtReason.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            txtReason.Location = new Point(24, 46);
            txtReason.Multiline = true;
            txtReason.Name = "txtReason";
            txtReason.ReadOnly = true;
            txtReason.ScrollBars = ScrollBars.Vertical;
            txtReason.Size = new Size(460, 96);
            txtReason.TabIndex = 1;
            txtReason.TabStop = false;
            // 
            // lblPending
            // 
            lblPending.AutoSize = false;
            lblPending.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            lblPending.Location = new Point(24, 150);
            lblPending.Name = "lblPending";
            lblPending.Size = new Size(460, 24);
            lblPending.TabIndex = 2;
            // 
            // label2
            // 
            label2.AutoSize = false;
            label2.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label2.Location = new Point(24, 186);
            label2.Name = "label2";
            label2.Size = new Size(92, 24);
            label2.TabIndex = 3;
            label2.Text = "机器码:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtMachineCode
            // 
            txtMachineCode.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            txtMachineCode.Location = new Point(122, 184);
            txtMachineCode.Name = "txtMachineCode";
            txtMachineCode.ReadOnly = true;
            txtMachineCode.Size = new Size(300, 26);
            txtMachineCode.TabIndex = 4;
            // 
            // label3
            // 
            label3.AutoSize = false;
            label3.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label3.Location = new Point(4, 228);
            label3.Name = "label3";
            label3.Size = new Size(112, 24);
            label3.TabIndex = 5;
            label3.Text = "解锁码/密码:";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtCode
            // 
            txtCode.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            txtCode.Location = new Point(122, 226);
            txtCode.Name = "txtCode";
            txtCode.Size = new Size(300, 26);
            txtCode.TabIndex = 6;
            txtCode.UseSystemPasswordChar = true;
            // 
            // btnUnlock
            // 
            btnUnlock.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            btnUnlock.Location = new Point(150, 276);
            btnUnlock.Name = "btnUnlock";
            btnUnlock.Size = new Size(86, 34);
            btnUnlock.TabIndex = 7;
            btnUnlock.Text = "解锁";
            btnUnlock.UseVisualStyleBackColor = true;
            btnUnlock.Click += new System.EventHandler(btnUnlock_Click);
            // 
            // btnCancel
            // 
            btnCancel.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            btnCancel.Location = new Point(270, 276);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(86, 34);
            btnCancel.TabIndex = 8;
            btnCancel.Text = "退出";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // TamperUnlockForm
            // 
            AcceptButton = btnUnlock;
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(508, 330);
            Controls.Add(btnCancel);
            Controls.Add(btnUnlock);
            Controls.Add(txtCode);
            Controls.Add(label3);
            Controls.Add(txtMachineCode);
            Controls.Add(label2);
            Controls.Add(lblPending);
            Controls.Add(txtReason);
            Controls.Add(label1);
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TamperUnlockForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "本地数据校验";
            ResumeLayout(false);
            PerformLayout();
        }

        private Label label1;
        private TextBox txtReason;
        private Label lblPending;
        private Label label2;
        private TextBox txtMachineCode;
        private Label label3;
        private TextBox txtCode;
        private Button btnUnlock;
        private Button btnCancel;
    }
}
