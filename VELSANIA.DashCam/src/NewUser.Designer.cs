using System.Drawing;
using System.Windows.Forms;

namespace VELSANIA.DashCam
{
    partial class NewUser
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
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            txtCompany = new TextBox();
            txtPhone = new TextBox();
            txtUserName = new TextBox();
            txtPassWord = new TextBox();
            txtConfirmPassWord = new TextBox();
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = false;
            label1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label1.Location = new Point(24, 40);
            label1.Name = "label1";
            label1.Size = new Size(92, 24);
            label1.TabIndex = 0;
            label1.Text = "公司名:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            label5.AutoSize = false;
            label5.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label5.Location = new Point(24, 82);
            label5.Name = "label5";
            label5.Size = new Size(92, 24);
            label5.TabIndex = 1;
            label5.Text = "手机号码:";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.AutoSize = false;
            label2.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label2.Location = new Point(24, 126);
            label2.Name = "label2";
            label2.Size = new Size(92, 24);
            label2.TabIndex = 1;
            label2.Text = "登录用户名:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            label3.AutoSize = false;
            label3.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label3.Location = new Point(24, 170);
            label3.Name = "label3";
            label3.Size = new Size(92, 24);
            label3.TabIndex = 2;
            label3.Text = "登录密码:";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.AutoSize = false;
            label4.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label4.Location = new Point(24, 214);
            label4.Name = "label4";
            label4.Size = new Size(92, 24);
            label4.TabIndex = 2;
            label4.Text = "确认密码:";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtCompany
            // 
            txtCompany.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            txtCompany.Location = new Point(122, 36);
            txtCompany.Name = "txtCompany";
            txtCompany.Size = new Size(300, 26);
            txtCompany.TabIndex = 3;
            // 
            // txtPhone
            // 
            txtPhone.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            txtPhone.Location = new Point(122, 80);
            txtPhone.Name = "txtPhone";
            txtPhone.Size = new Size(300, 26);
            txtPhone.TabIndex = 4;
            // 
            // txtUserName
            // 
            txtUserName.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            txtUserName.Location = new Point(122, 124);
            txtUserName.Name = "txtUserName";
            txtUserName.Size = new Size(300, 26);
            txtUserName.TabIndex = 5;
            // 
            // txtPassWord
            // 
            txtPassWord.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            txtPassWord.Location = new Point(122, 168);
            txtPassWord.Name = "txtPassWord";
            txtPassWord.Size = new Size(300, 26);
            txtPassWord.TabIndex = 6;
            txtPassWord.UseSystemPasswordChar = true;
            // 
            // txtConfirmPassWord
            // 
            txtConfirmPassWord.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            txtConfirmPassWord.Location = new Point(122, 212);
            txtConfirmPassWord.Name = "txtConfirmPassWord";
            txtConfirmPassWord.Size = new Size(300, 26);
            txtConfirmPassWord.TabIndex = 7;
            txtConfirmPassWord.UseSystemPasswordChar = true;
            // 
            // btnOk
            // 
            btnOk.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            btnOk.Location = new Point(132, 264);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(86, 34);
            btnOk.TabIndex = 8;
            btnOk.Text = "确定";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new System.EventHandler(btnOk_Click);
            // 
            // btnCancel
            // 
            btnCancel.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            btnCancel.Location = new Point(236, 264);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(86, 34);
            btnCancel.TabIndex = 9;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // NewUser
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(454, 332);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(txtConfirmPassWord);
            Controls.Add(txtPassWord);
            Controls.Add(txtUserName);
            Controls.Add(txtPhone);
            Controls.Add(txtCompany);
            Controls.Add(label5);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "NewUser";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "注册用户";
            ResumeLayout(false);
            PerformLayout();
        }

        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox txtCompany;
        private TextBox txtPhone;
        private TextBox txtUserName;
        private TextBox txtPassWord;
        private TextBox txtConfirmPassWord;
        private Button btnOk;
        private Button btnCancel;
    }
}
