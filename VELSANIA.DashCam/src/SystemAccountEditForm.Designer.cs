namespace VELSANIA.DashCam
{
    partial class SystemAccountEditForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            lblNameMsg = new System.Windows.Forms.Label();
            lblPwdMsg = new System.Windows.Forms.Label();
            txtConfirmPwd = new System.Windows.Forms.TextBox();
            lblConfirmPwd = new System.Windows.Forms.Label();
            lblUserMsg = new System.Windows.Forms.Label();
            btnCancel = new System.Windows.Forms.Button();
            btnSave = new System.Windows.Forms.Button();
            chkYes = new System.Windows.Forms.CheckBox();
            txtPwd = new System.Windows.Forms.TextBox();
            txtUserName = new System.Windows.Forms.TextBox();
            txtName = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            lblPassword = new System.Windows.Forms.Label();
            lblUserName = new System.Windows.Forms.Label();
            lblName = new System.Windows.Forms.Label();
            chkPwd = new System.Windows.Forms.CheckBox();
            label2 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // lblNameMsg
            // 
            lblNameMsg.AutoSize = true;
            lblNameMsg.ForeColor = System.Drawing.Color.Red;
            lblNameMsg.Location = new System.Drawing.Point(153, 99);
            lblNameMsg.Name = "lblNameMsg";
            lblNameMsg.Size = new System.Drawing.Size(43, 17);
            lblNameMsg.TabIndex = 29;
            lblNameMsg.Text = "label1";
            lblNameMsg.Visible = false;
            // 
            // lblPwdMsg
            // 
            lblPwdMsg.AutoSize = true;
            lblPwdMsg.ForeColor = System.Drawing.Color.Red;
            lblPwdMsg.Location = new System.Drawing.Point(153, 218);
            lblPwdMsg.Name = "lblPwdMsg";
            lblPwdMsg.Size = new System.Drawing.Size(43, 17);
            lblPwdMsg.TabIndex = 28;
            lblPwdMsg.Text = "label1";
            lblPwdMsg.Visible = false;
            // 
            // txtConfirmPwd
            // 
            txtConfirmPwd.Location = new System.Drawing.Point(153, 192);
            txtConfirmPwd.Name = "txtConfirmPwd";
            txtConfirmPwd.PasswordChar = '*';
            txtConfirmPwd.Size = new System.Drawing.Size(150, 23);
            txtConfirmPwd.TabIndex = 27;
            txtConfirmPwd.UseSystemPasswordChar = true;
            txtConfirmPwd.Visible = false;
            txtConfirmPwd.Leave += txtConfirmPwd_Leave;
            // 
            // lblConfirmPwd
            // 
            lblConfirmPwd.AutoSize = true;
            lblConfirmPwd.Location = new System.Drawing.Point(86, 195);
            lblConfirmPwd.Name = "lblConfirmPwd";
            lblConfirmPwd.Size = new System.Drawing.Size(56, 17);
            lblConfirmPwd.TabIndex = 26;
            lblConfirmPwd.Text = "确认密码";
            lblConfirmPwd.Visible = false;
            // 
            // lblUserMsg
            // 
            lblUserMsg.AutoSize = true;
            lblUserMsg.ForeColor = System.Drawing.Color.Red;
            lblUserMsg.Location = new System.Drawing.Point(153, 46);
            lblUserMsg.Name = "lblUserMsg";
            lblUserMsg.Size = new System.Drawing.Size(43, 17);
            lblUserMsg.TabIndex = 25;
            lblUserMsg.Text = "label1";
            lblUserMsg.Visible = false;
            // 
            // btnCancel
            // 
            btnCancel.Location = new System.Drawing.Point(239, 281);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 24;
            btnCancel.Text = "重置";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnSave
            // 
            btnSave.Location = new System.Drawing.Point(134, 281);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(75, 23);
            btnSave.TabIndex = 23;
            btnSave.Text = "确认";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // chkYes
            // 
            chkYes.AutoSize = true;
            chkYes.Checked = true;
            chkYes.CheckState = System.Windows.Forms.CheckState.Checked;
            chkYes.Location = new System.Drawing.Point(184, 247);
            chkYes.Name = "chkYes";
            chkYes.Size = new System.Drawing.Size(39, 21);
            chkYes.TabIndex = 22;
            chkYes.Text = "是";
            chkYes.UseVisualStyleBackColor = true;
            // 
            // txtPwd
            // 
            txtPwd.Location = new System.Drawing.Point(153, 149);
            txtPwd.Name = "txtPwd";
            txtPwd.PasswordChar = '*';
            txtPwd.Size = new System.Drawing.Size(150, 23);
            txtPwd.TabIndex = 21;
            txtPwd.UseSystemPasswordChar = true;
            txtPwd.Visible = false;
            // 
            // txtUserName
            // 
            txtUserName.Enabled = false;
            txtUserName.Location = new System.Drawing.Point(153, 20);
            txtUserName.Name = "txtUserName";
            txtUserName.Size = new System.Drawing.Size(150, 23);
            txtUserName.TabIndex = 15;
            // 
            // txtName
            // 
            txtName.Location = new System.Drawing.Point(153, 73);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(150, 23);
            txtName.TabIndex = 20;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(109, 249);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(56, 17);
            label4.TabIndex = 19;
            label4.Text = "是否有效";
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.Location = new System.Drawing.Point(110, 152);
            lblPassword.Name = "lblPassword";
            lblPassword.Size = new System.Drawing.Size(32, 17);
            lblPassword.TabIndex = 18;
            lblPassword.Text = "密码";
            lblPassword.Visible = false;
            // 
            // lblUserName
            // 
            lblUserName.AutoSize = true;
            lblUserName.Location = new System.Drawing.Point(110, 23);
            lblUserName.Name = "lblUserName";
            lblUserName.Size = new System.Drawing.Size(32, 17);
            lblUserName.TabIndex = 17;
            lblUserName.Text = "账号";
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.Location = new System.Drawing.Point(110, 76);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(32, 17);
            lblName.TabIndex = 16;
            lblName.Text = "姓名";
            // 
            // chkPwd
            // 
            chkPwd.AutoSize = true;
            chkPwd.Location = new System.Drawing.Point(153, 124);
            chkPwd.Name = "chkPwd";
            chkPwd.Size = new System.Drawing.Size(15, 14);
            chkPwd.TabIndex = 30;
            chkPwd.UseVisualStyleBackColor = true;
            chkPwd.CheckedChanged += chkPwd_CheckedChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(85, 122);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(56, 17);
            label2.TabIndex = 31;
            label2.Text = "修改密码";
            // 
            // SystemAccountEditForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(400, 318);
            Controls.Add(label2);
            Controls.Add(chkPwd);
            Controls.Add(lblNameMsg);
            Controls.Add(lblPwdMsg);
            Controls.Add(txtConfirmPwd);
            Controls.Add(lblConfirmPwd);
            Controls.Add(lblUserMsg);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(chkYes);
            Controls.Add(txtPwd);
            Controls.Add(txtUserName);
            Controls.Add(txtName);
            Controls.Add(label4);
            Controls.Add(lblPassword);
            Controls.Add(lblUserName);
            Controls.Add(lblName);
            Name = "SystemAccountEditForm";
            Text = "SystemAccountEditForm";
            Load += SystemAccountEditForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label lblNameMsg;
        private System.Windows.Forms.Label lblPwdMsg;
        private System.Windows.Forms.TextBox txtConfirmPwd;
        private System.Windows.Forms.Label lblConfirmPwd;
        private System.Windows.Forms.Label lblUserMsg;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.CheckBox chkYes;
        private System.Windows.Forms.TextBox txtPwd;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.CheckBox chkPwd;
        private System.Windows.Forms.Label label2;
    }
}
