namespace VELSANIA.DashCam
{
    partial class SystemPremissionForm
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
            lablName = new Label();
            txtName = new TextBox();
            btnSearch = new Button();
            btnClear = new Button();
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
            Role1 = new DataGridViewCheckBoxColumn();
            Role2 = new DataGridViewCheckBoxColumn();
            Role3 = new DataGridViewCheckBoxColumn();
            Role4 = new DataGridViewCheckBoxColumn();
            Role5 = new DataGridViewCheckBoxColumn();
            Role6 = new DataGridViewCheckBoxColumn();
            Role7 = new DataGridViewCheckBoxColumn();
            btnSave = new DataGridViewButtonColumn();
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
            LoginName.HeaderText = "账号";
            LoginName.Name = "LoginName";
            LoginName.ReadOnly = true;
            // 
            // DisplayName
            // 
            DisplayName.HeaderText = "姓名";
            DisplayName.Name = "DisplayName";
            DisplayName.ReadOnly = true;
            // 
            // Role1
            // 
            Role1.HeaderText = "用户管理";
            Role1.Name = "Role1";
            // 
            // Role2
            // 
            Role2.HeaderText = "指令集管理";
            Role2.Name = "Role2";
            // 
            // Role3
            // 
            Role3.HeaderText = "工序管理";
            Role3.Name = "Role3";
            // 
            // Role4
            // 
            Role4.HeaderText = "订单管理";
            Role4.Name = "Role4";
            // 
            // Role5
            // 
            Role5.HeaderText = "生产管理";
            Role5.Name = "Role5";
            // 
            // Role6
            // 
            Role6.HeaderText = "产品型号管理";
            Role6.Name = "Role6";
            // 
            // Role7
            // 
            Role7.HeaderText = "生产报表";
            Role7.Name = "Role7";
            // 
            // btnSave
            // 
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = "保存";
            btnSave.DefaultCellStyle = dataGridViewCellStyle1;
            btnSave.Text = "保存";
            btnSave.HeaderText = "保存";
            btnSave.Name = "btnSave";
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
            dtGridView.Columns.AddRange(new DataGridViewColumn[] { LoginName, DisplayName, Role1, Role2, Role3, Role4, Role5, Role6, Role7, btnSave });
            dtGridView.Dock = DockStyle.Fill;
            dtGridView.Name = "dtGridView";
            dtGridView.RowTemplate.Height = 32;
            dtGridView.CellContentClick += dtGridView_CellContentClick;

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
            // SystemPremissionForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            ClientSize = new Size(1100, 582);
            Controls.Add(dtGridView);
            Controls.Add(panelTop);
            Controls.Add(panelPage);
            Name = "SystemPremissionForm";
            Text = "权限管理";
            Load += SystemPremissionForm_Load;
            ((System.ComponentModel.ISupportInitialize)dtGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Panel panelTop;
        private DataGridView dtGridView;
        private Panel panelPage;
        private Label lablName;
        private TextBox txtName;
        private Button btnSearch;
        private Button btnClear;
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
        private DataGridViewCheckBoxColumn Role1;
        private DataGridViewCheckBoxColumn Role2;
        private DataGridViewCheckBoxColumn Role3;
        private DataGridViewCheckBoxColumn Role4;
        private DataGridViewCheckBoxColumn Role5;
        private DataGridViewCheckBoxColumn Role6;
        private DataGridViewCheckBoxColumn Role7;
        private DataGridViewButtonColumn btnSave;
    }
}
