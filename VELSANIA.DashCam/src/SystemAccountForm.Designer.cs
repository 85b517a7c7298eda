namespace VELSANIA.DashCam
{
    partial class SystemAccountForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            panelTop = new Panel();
            dtGridView = new DataGridView();
            panelPage = new Panel();
            panelBottom = new Panel();
            lablName = new Label();
            txtName = new TextBox();
            btnSearch = new Button();
            btnClear = new Button();
            lblNewUserName = new Label();
            txtNewUserName = new TextBox();
            lblNewName = new Label();
            txtNewName = new TextBox();
            lblNewPwd = new Label();
            txtNewPwd = new TextBox();
            chkNewEnabled = new CheckBox();
            btnNew = new Button();
            lblNewMsg = new Label();
            btnFirst = new Button();
            btnPrev = new Button();
            lblTo = new Label();
            txtCurrentPage = new TextBox();
            lblPage = new Label();
            btnNext = new Button();
            btnLast = new Button();
            lblShow = new Label();
            lblPageSize = new Label();
            lblShow2 = new Label();
            lblTotalPage = new Label();
            lblShow3 = new Label();
            lblTotalCount = new Label();
            label1 = new Label();
            LoginName = new DataGridViewTextBoxColumn();
            DisplayName = new DataGridViewTextBoxColumn();
            PhoneNumber = new DataGridViewTextBoxColumn();
            IsEnabled = new DataGridViewTextBoxColumn();
            CreatedOn = new DataGridViewTextBoxColumn();
            CreatedBy = new DataGridViewTextBoxColumn();
            btnEdit = new DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)dtGridView).BeginInit();
            SuspendLayout();
            // 
            // lablName
            // 
            lablName.AutoSize = true;
            lablName.Location = new Point(9, 9);
            lablName.Name = "lablName";
            lablName.Size = new Size(56, 17);
            lablName.Text = "账号：";
            // 
            // txtName
            // 
            txtName.Location = new Point(93, 6);
            txtName.Name = "txtName";
            txtName.Size = new Size(174, 23);
            // 
            // btnSearch
            // 
            btnSearch.Location = new Point(282, 6);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new Size(75, 23);
            btnSearch.Text = "查询";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += btnSearch_Click;
            // 
            // btnClear
            // 
            btnClear.Location = new Point(384, 6);
            btnClear.Name = "btnClear";
            btnClear.Size = new Size(75, 23);
            btnClear.Text = "重置";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += btnClear_Click;
            // 
            // lblNewUserName
            // 
            lblNewUserName.Name = "lblNewUserName";
            lblNewUserName.AutoSize = true;
            lblNewUserName.Location = new Point(9, 11);
            lblNewUserName.Size = new Size(40, 17);
            lblNewUserName.Text = "账号";
            // 
            // txtNewUserName
            // 
            txtNewUserName.Name = "txtNewUserName";
            txtNewUserName.Location = new Point(50, 8);
            txtNewUserName.Size = new Size(120, 23);
            // 
            // lblNewName
            // 
            lblNewName.Name = "lblNewName";
            lblNewName.AutoSize = true;
            lblNewName.Location = new Point(180, 11);
            lblNewName.Size = new Size(40, 17);
            lblNewName.Text = "姓名";
            // 
            // txtNewName
            // 
            txtNewName.Name = "txtNewName";
            txtNewName.Location = new Point(221, 8);
            txtNewName.Size = new Size(120, 23);
            // 
            // lblNewPwd
            // 
            lblNewPwd.Name = "lblNewPwd";
            lblNewPwd.AutoSize = true;
            lblNewPwd.Location = new Point(351, 11);
            lblNewPwd.Size = new Size(40, 17);
            lblNewPwd.Text = "密码";
            // 
            // txtNewPwd
            // 
            txtNewPwd.Name = "txtNewPwd";
            txtNewPwd.Location = new Point(392, 8);
            txtNewPwd.Size = new Size(120, 23);
            txtNewPwd.PasswordChar = '*';
            // 
            // chkNewEnabled
            // 
            chkNewEnabled.Name = "chkNewEnabled";
            chkNewEnabled.AutoSize = true;
            chkNewEnabled.Checked = true;
            chkNewEnabled.Location = new Point(522, 10);
            chkNewEnabled.Size = new Size(75, 21);
            chkNewEnabled.Text = "是否有效";
            // 
            // btnNew
            // 
            btnNew.Name = "btnNew";
            btnNew.Location = new Point(610, 8);
            btnNew.Size = new Size(90, 23);
            btnNew.Text = "新增账号";
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += btnNew_Click;
            // 
            // lblNewMsg
            // 
            lblNewMsg.Name = "lblNewMsg";
            lblNewMsg.AutoSize = true;
            lblNewMsg.ForeColor = Color.Red;
            lblNewMsg.Location = new Point(710, 11);
            lblNewMsg.Size = new Size(43, 17);
            lblNewMsg.Text = "label1";
            lblNewMsg.Visible = false;
            // 
            // btnFirst
            // 
            btnFirst.Name = "btnFirst";
            btnFirst.Location = new Point(3, 3);
            btnFirst.Size = new Size(28, 23);
            btnFirst.Text = "|<";
            btnFirst.UseVisualStyleBackColor = true;
            btnFirst.Click += btnFirst_Click;
            // 
            // btnPrev
            // 
            btnPrev.Name = "btnPrev";
            btnPrev.Location = new Point(32, 3);
            btnPrev.Size = new Size(28, 23);
            btnPrev.Text = "<";
            btnPrev.UseVisualStyleBackColor = true;
            btnPrev.Click += btnPrev_Click;
            // 
            // lblTo
            // 
            lblTo.Name = "lblTo";
            lblTo.AutoSize = true;
            lblTo.Location = new Point(62, 6);
            lblTo.Size = new Size(20, 17);
            lblTo.Text = "第";
            // 
            // txtCurrentPage
            // 
            txtCurrentPage.Name = "txtCurrentPage";
            txtCurrentPage.Location = new Point(84, 3);
            txtCurrentPage.Size = new Size(36, 23);
            txtCurrentPage.TextChanged += txtCurrentPage_TextChanged;
            txtCurrentPage.KeyPress += txtCurrentPage_KeyPress;
            // 
            // lblPage
            // 
            lblPage.Name = "lblPage";
            lblPage.AutoSize = true;
            lblPage.Location = new Point(122, 6);
            lblPage.Size = new Size(20, 17);
            lblPage.Text = "页";
            // 
            // btnNext
            // 
            btnNext.Name = "btnNext";
            btnNext.Location = new Point(146, 3);
            btnNext.Size = new Size(28, 23);
            btnNext.Text = ">";
            btnNext.UseVisualStyleBackColor = true;
            btnNext.Click += btnNext_Click;
            // 
            // btnLast
            // 
            btnLast.Name = "btnLast";
            btnLast.Location = new Point(175, 3);
            btnLast.Size = new Size(28, 23);
            btnLast.Text = ">|";
            btnLast.UseVisualStyleBackColor = true;
            btnLast.Click += btnLast_Click;
            // 
            // lblShow
            // 
            lblShow.Name = "lblShow";
            lblShow.AutoSize = true;
            lblShow.Location = new Point(230, 6);
            lblShow.Size = new Size(32, 17);
            lblShow.Text = "每页";
            // 
            // lblPageSize
            // 
            lblPageSize.Name = "lblPageSize";
            lblPageSize.AutoSize = true;
            lblPageSize.Location = new Point(264, 6);
            lblPageSize.Size = new Size(43, 17);
            lblPageSize.Text = "label1";
            // 
            // lblShow2
            // 
            lblShow2.Name = "lblShow2";
            lblShow2.AutoSize = true;
            lblShow2.Location = new Point(309, 6);
            lblShow2.Size = new Size(44, 17);
            lblShow2.Text = "条，共";
            // 
            // lblTotalPage
            // 
            lblTotalPage.Name = "lblTotalPage";
            lblTotalPage.AutoSize = true;
            lblTotalPage.Location = new Point(355, 6);
            lblTotalPage.Size = new Size(43, 17);
            lblTotalPage.Text = "label1";
            // 
            // lblShow3
            // 
            lblShow3.Name = "lblShow3";
            lblShow3.AutoSize = true;
            lblShow3.Location = new Point(400, 6);
            lblShow3.Size = new Size(56, 17);
            lblShow3.Text = "页，总计";
            // 
            // lblTotalCount
            // 
            lblTotalCount.Name = "lblTotalCount";
            lblTotalCount.AutoSize = true;
            lblTotalCount.Location = new Point(458, 6);
            lblTotalCount.Size = new Size(43, 17);
            lblTotalCount.Text = "label1";
            // 
            // label1
            // 
            label1.Name = "label1";
            label1.AutoSize = true;
            label1.Location = new Point(503, 6);
            label1.Size = new Size(20, 17);
            label1.Text = "条";
            // 
            // LoginName
            // 
            LoginName.DataPropertyName = "LoginName";
            LoginName.HeaderText = "账号";
            LoginName.Name = "LoginName";
            // 
            // DisplayName
            // 
            DisplayName.DataPropertyName = "DisplayName";
            DisplayName.HeaderText = "姓名";
            DisplayName.Name = "DisplayName";
            // 
            // PhoneNumber
            // 
            PhoneNumber.DataPropertyName = "PhoneNumber";
            PhoneNumber.HeaderText = "手机号";
            PhoneNumber.Name = "PhoneNumber";
            // 
            // IsEnabled
            // 
            IsEnabled.DataPropertyName = "IsEnabled";
            IsEnabled.HeaderText = "是否有效";
            IsEnabled.Name = "IsEnabled";
            // 
            // CreatedOn
            // 
            CreatedOn.DataPropertyName = "CreatedOn";
            CreatedOn.HeaderText = "创建时间";
            CreatedOn.Name = "CreatedOn";
            // 
            // CreatedBy
            // 
            CreatedBy.DataPropertyName = "CreatedBy";
            CreatedBy.HeaderText = "创建人";
            CreatedBy.Name = "CreatedBy";
            // 
            // btnEdit
            // 
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = "编辑";
            btnEdit.DefaultCellStyle = dataGridViewCellStyle1;
            btnEdit.Text = "编辑";
            btnEdit.HeaderText = "编辑";
            btnEdit.Name = "btnEdit";
            // 
            // panelTop
            // 
            panelTop.Controls.Add(lablName);
            panelTop.Controls.Add(txtName);
            panelTop.Controls.Add(btnSearch);
            panelTop.Controls.Add(btnClear);
            panelTop.Dock = DockStyle.Top;
            panelTop.Name = "panelTop";
            panelTop.Size = new Size(1100, 36);
            // 
            // dtGridView
            // 
            dtGridView.AllowUserToAddRows = false;
            dtGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dtGridView.BackgroundColor = SystemColors.Window;
            dtGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView.Columns.AddRange(new DataGridViewColumn[] { LoginName, DisplayName, PhoneNumber, IsEnabled, CreatedOn, CreatedBy, btnEdit });
            dtGridView.Dock = DockStyle.Fill;
            dtGridView.Name = "dtGridView";
            dtGridView.RowTemplate.Height = 32;
            dtGridView.CellContentClick += dtGridView_CellContentClick;
            dtGridView.ReadOnly = true;
            dtGridView.CellFormatting += dtGridView_CellFormatting;
            // 
            // panelPage
            // 
            panelPage.Controls.Add(btnFirst);
            panelPage.Controls.Add(btnPrev);
            panelPage.Controls.Add(lblTo);
            panelPage.Controls.Add(txtCurrentPage);
            panelPage.Controls.Add(lblPage);
            panelPage.Controls.Add(btnNext);
            panelPage.Controls.Add(btnLast);
            panelPage.Controls.Add(lblShow);
            panelPage.Controls.Add(lblPageSize);
            panelPage.Controls.Add(lblShow2);
            panelPage.Controls.Add(lblTotalPage);
            panelPage.Controls.Add(lblShow3);
            panelPage.Controls.Add(lblTotalCount);
            panelPage.Controls.Add(label1);
            panelPage.Dock = DockStyle.Bottom;
            panelPage.Name = "panelPage";
            panelPage.Size = new Size(1100, 30);
            // 
            // panelBottom
            // 
            panelBottom.Controls.Add(lblNewUserName);
            panelBottom.Controls.Add(txtNewUserName);
            panelBottom.Controls.Add(lblNewName);
            panelBottom.Controls.Add(txtNewName);
            panelBottom.Controls.Add(lblNewPwd);
            panelBottom.Controls.Add(txtNewPwd);
            panelBottom.Controls.Add(chkNewEnabled);
            panelBottom.Controls.Add(btnNew);
            panelBottom.Controls.Add(lblNewMsg);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new Size(1100, 40);
            // 
            // SystemAccountForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            ClientSize = new Size(1100, 582);
            Controls.Add(dtGridView);
            Controls.Add(panelTop);
            Controls.Add(panelBottom);
            Controls.Add(panelPage);
            Name = "SystemAccountForm";
            Text = "用户管理";
            Load += SystemAccountForm_Load;
            ((System.ComponentModel.ISupportInitialize)dtGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Panel panelTop;
        private DataGridView dtGridView;
        private Panel panelPage;
        private Panel panelBottom;
        private Label lablName;
        private TextBox txtName;
        private Button btnSearch;
        private Button btnClear;
        private Label lblNewUserName;
        private TextBox txtNewUserName;
        private Label lblNewName;
        private TextBox txtNewName;
        private Label lblNewPwd;
        private TextBox txtNewPwd;
        private CheckBox chkNewEnabled;
        private Button btnNew;
        private Label lblNewMsg;
        private Button btnFirst;
        private Button btnPrev;
        private Label lblTo;
        private TextBox txtCurrentPage;
        private Label lblPage;
        private Button btnNext;
        private Button btnLast;
        private Label lblShow;
        private Label lblPageSize;
        private Label lblShow2;
        private Label lblTotalPage;
        private Label lblShow3;
        private Label lblTotalCount;
        private Label label1;
        private DataGridViewTextBoxColumn LoginName;
        private DataGridViewTextBoxColumn DisplayName;
        private DataGridViewTextBoxColumn PhoneNumber;
        private DataGridViewTextBoxColumn IsEnabled;
        private DataGridViewTextBoxColumn CreatedOn;
        private DataGridViewTextBoxColumn CreatedBy;
        private DataGridViewButtonColumn btnEdit;
    }
}
