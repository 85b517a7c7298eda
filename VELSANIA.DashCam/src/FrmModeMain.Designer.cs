namespace VELSANIA.DashCam
{
    partial class FrmModeMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            tlpAccount = new TableLayoutPanel();
            tlpBottom = new TableLayoutPanel();
            btnNew = new Button();
            panel1 = new Panel();
            btnClear = new Button();
            btnSearch = new Button();
            txtMode = new TextBox();
            lblMode = new Label();
            dtGridView = new DataGridView();
            tableLayoutPanel2 = new TableLayoutPanel();
            panel2 = new Panel();
            btnLast = new Button();
            btnFirst = new Button();
            btnPrev = new Button();
            btnNext = new Button();
            lblTo = new Label();
            txtCurrentPage = new TextBox();
            lblPage = new Label();
            panel3 = new Panel();
            label1 = new Label();
            lblTotalCount = new Label();
            lblShow2 = new Label();
            lblShow = new Label();
            lblShow3 = new Label();
            lblPageSize = new Label();
            lblTotalPage = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            button1 = new Button();
            Column1 = new DataGridViewTextBoxColumn();
            SolutionName = new DataGridViewTextBoxColumn();
            OEMBrand = new DataGridViewTextBoxColumn();
            Chip = new DataGridViewTextBoxColumn();
            Hardware = new DataGridViewTextBoxColumn();
            PressKey = new DataGridViewTextBoxColumn();
            Sensor = new DataGridViewTextBoxColumn();
            Wifi = new DataGridViewTextBoxColumn();
            Channels = new DataGridViewTextBoxColumn();
            Moniter = new DataGridViewTextBoxColumn();
            IsEnabled = new DataGridViewTextBoxColumn();
            CreatedBy = new DataGridViewTextBoxColumn();
            CreatedOn = new DataGridViewTextBoxColumn();
            btnEdit = new DataGridViewButtonColumn();
            btnDelete = new DataGridViewButtonColumn();
            Id = new DataGridViewTextBoxColumn();
            tlpAccount.SuspendLayout();
            tlpBottom.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView).BeginInit();
            tableLayoutPanel2.SuspendLayout();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            // 
            // tlpAccount
            // 
            tlpAccount.BackColor = SystemColors.Window;
            tlpAccount.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tlpAccount.ColumnCount = 1;
            tlpAccount.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpAccount.Controls.Add(tlpBottom, 0, 3);
            tlpAccount.Controls.Add(panel1, 0, 0);
            tlpAccount.Controls.Add(dtGridView, 0, 1);
            tlpAccount.Controls.Add(tableLayoutPanel2, 0, 2);
            tlpAccount.Dock = DockStyle.Fill;
            tlpAccount.Location = new Point(0, 0);
            tlpAccount.Margin = new Padding(6, 5, 6, 5);
            tlpAccount.Name = "tlpAccount";
            tlpAccount.RowCount = 4;
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 8F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 80F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            tlpAccount.Size = new Size(3072, 1061);
            tlpAccount.TabIndex = 0;
            // 
            // tlpBottom
            // 
            tlpBottom.ColumnCount = 2;
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.Controls.Add(btnNew, 1, 0);
            tlpBottom.Dock = DockStyle.Fill;
            tlpBottom.Location = new Point(7, 1000);
            tlpBottom.Margin = new Padding(6, 5, 6, 5);
            tlpBottom.Name = "tlpBottom";
            tlpBottom.RowCount = 1;
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Absolute, 55F));
            tlpBottom.Size = new Size(3058, 55);
            tlpBottom.TabIndex = 0;
            // 
            // btnNew
            // 
            btnNew.Dock = DockStyle.Right;
            btnNew.Location = new Point(2902, 5);
            btnNew.Margin = new Padding(6, 5, 6, 5);
            btnNew.Name = "btnNew";
            btnNew.Size = new Size(150, 45);
            btnNew.TabIndex = 0;
            btnNew.Text = "新建";
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += btnNew_Click;
            // 
            // panel1
            // 
            panel1.Controls.Add(btnClear);
            panel1.Controls.Add(btnSearch);
            panel1.Controls.Add(txtMode);
            panel1.Controls.Add(lblMode);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(7, 6);
            panel1.Margin = new Padding(6, 5, 6, 5);
            panel1.Name = "panel1";
            panel1.Size = new Size(3058, 74);
            panel1.TabIndex = 1;
            // 
            // btnClear
            // 
            btnClear.Location = new Point(732, 13);
            btnClear.Margin = new Padding(6, 5, 6, 5);
            btnClear.Name = "btnClear";
            btnClear.Size = new Size(150, 42);
            btnClear.TabIndex = 3;
            btnClear.Text = "重置";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += btnClear_Click;
            // 
            // btnSearch
            // 
            btnSearch.Location = new Point(528, 13);
            btnSearch.Margin = new Padding(6, 5, 6, 5);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new Size(150, 42);
            btnSearch.TabIndex = 2;
            btnSearch.Text = "查询";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += btnSearch_Click;
            // 
            // txtMode
            // 
            txtMode.Location = new Point(150, 13);
            txtMode.Margin = new Padding(6, 5, 6, 5);
            txtMode.Name = "txtMode";
            txtMode.Size = new Size(344, 38);
            txtMode.TabIndex = 1;
            // 
            // lblMode
            // 
            lblMode.AutoSize = true;
            lblMode.Location = new Point(38, 18);
            lblMode.Margin = new Padding(6, 0, 6, 0);
            lblMode.Name = "lblMode";
            lblMode.Size = new Size(134, 31);
            lblMode.TabIndex = 0;
            lblMode.Text = "设备型号：";
            // 
            // dtGridView
            // 
            dtGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dtGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView.Columns.AddRange(new DataGridViewColumn[] { Column1, SolutionName, OEMBrand, Chip, Hardware, PressKey, Sensor, Wifi, Channels, Moniter, IsEnabled, CreatedBy, CreatedOn, btnEdit, btnDelete, Id });
            dtGridView.Dock = DockStyle.Fill;
            dtGridView.Location = new Point(7, 91);
            dtGridView.Margin = new Padding(6, 5, 6, 5);
            dtGridView.Name = "dtGridView";
            dtGridView.ReadOnly = true;
            dtGridView.RowHeadersWidth = 82;
            dtGridView.Size = new Size(3058, 834);
            dtGridView.TabIndex = 2;
            dtGridView.CellContentClick += dtGridView_CellContentClick;
            dtGridView.CellFormatting += dtGridView_CellFormatting;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Controls.Add(panel2, 0, 0);
            tableLayoutPanel2.Controls.Add(panel3, 1, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(7, 936);
            tableLayoutPanel2.Margin = new Padding(6, 5, 6, 5);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Size = new Size(3058, 53);
            tableLayoutPanel2.TabIndex = 3;
            // 
            // panel2
            // 
            panel2.Controls.Add(btnLast);
            panel2.Controls.Add(btnFirst);
            panel2.Controls.Add(btnPrev);
            panel2.Controls.Add(btnNext);
            panel2.Controls.Add(lblTo);
            panel2.Controls.Add(txtCurrentPage);
            panel2.Controls.Add(lblPage);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(6, 5);
            panel2.Margin = new Padding(6, 5, 6, 5);
            panel2.Name = "panel2";
            panel2.Size = new Size(1517, 43);
            panel2.TabIndex = 0;
            // 
            // btnLast
            // 
            btnLast.Location = new Point(370, 0);
            btnLast.Margin = new Padding(6, 5, 6, 5);
            btnLast.Name = "btnLast";
            btnLast.Size = new Size(56, 36);
            btnLast.TabIndex = 6;
            btnLast.Text = ">|";
            btnLast.UseVisualStyleBackColor = true;
            btnLast.Click += btnLast_Click;
            // 
            // btnFirst
            // 
            btnFirst.Location = new Point(10, 0);
            btnFirst.Margin = new Padding(6, 5, 6, 5);
            btnFirst.Name = "btnFirst";
            btnFirst.Size = new Size(56, 36);
            btnFirst.TabIndex = 0;
            btnFirst.Text = "|<";
            btnFirst.UseVisualStyleBackColor = true;
            btnFirst.Click += btnFirst_Click;
            // 
            // btnPrev
            // 
            btnPrev.Location = new Point(78, 0);
            btnPrev.Margin = new Padding(6, 5, 6, 5);
            btnPrev.Name = "btnPrev";
            btnPrev.Size = new Size(56, 36);
            btnPrev.TabIndex = 1;
            btnPrev.Text = "<";
            btnPrev.UseVisualStyleBackColor = true;
            btnPrev.Click += btnPrev_Click;
            // 
            // btnNext
            // 
            btnNext.Location = new Point(304, 0);
            btnNext.Margin = new Padding(6, 5, 6, 5);
            btnNext.Name = "btnNext";
            btnNext.Size = new Size(56, 36);
            btnNext.TabIndex = 5;
            btnNext.Text = ">";
            btnNext.UseVisualStyleBackColor = true;
            btnNext.Click += btnNext_Click;
            // 
            // lblTo
            // 
            lblTo.AutoSize = true;
            lblTo.Location = new Point(138, 5);
            lblTo.Margin = new Padding(6, 0, 6, 0);
            lblTo.Name = "lblTo";
            lblTo.Size = new Size(38, 31);
            lblTo.TabIndex = 2;
            lblTo.Text = "第";
            // 
            // txtCurrentPage
            // 
            txtCurrentPage.Location = new Point(184, 2);
            txtCurrentPage.Margin = new Padding(6, 7, 6, 5);
            txtCurrentPage.Name = "txtCurrentPage";
            txtCurrentPage.Size = new Size(52, 38);
            txtCurrentPage.TabIndex = 3;
            txtCurrentPage.TextChanged += txtCurrentPage_TextChanged;
            txtCurrentPage.KeyPress += txtCurrentPage_KeyPress;
            // 
            // lblPage
            // 
            lblPage.AutoSize = true;
            lblPage.Location = new Point(252, 5);
            lblPage.Margin = new Padding(6, 0, 6, 0);
            lblPage.Name = "lblPage";
            lblPage.Size = new Size(38, 31);
            lblPage.TabIndex = 4;
            lblPage.Text = "页";
            // 
            // panel3
            // 
            panel3.Controls.Add(label1);
            panel3.Controls.Add(lblTotalCount);
            panel3.Controls.Add(lblShow2);
            panel3.Controls.Add(lblShow);
            panel3.Controls.Add(lblShow3);
            panel3.Controls.Add(lblPageSize);
            panel3.Controls.Add(lblTotalPage);
            panel3.Dock = DockStyle.Right;
            panel3.Location = new Point(2272, 5);
            panel3.Margin = new Padding(6, 5, 6, 5);
            panel3.Name = "panel3";
            panel3.Size = new Size(780, 43);
            panel3.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(744, -4);
            label1.Margin = new Padding(6, 0, 6, 0);
            label1.Name = "label1";
            label1.Size = new Size(38, 31);
            label1.TabIndex = 13;
            label1.Text = "条";
            // 
            // lblTotalCount
            // 
            lblTotalCount.AutoSize = true;
            lblTotalCount.Location = new Point(664, -4);
            lblTotalCount.Margin = new Padding(6, 0, 6, 0);
            lblTotalCount.Name = "lblTotalCount";
            lblTotalCount.Size = new Size(82, 31);
            lblTotalCount.TabIndex = 12;
            lblTotalCount.Text = "label1";
            // 
            // lblShow2
            // 
            lblShow2.AutoSize = true;
            lblShow2.Location = new Point(362, -4);
            lblShow2.Margin = new Padding(6, 0, 6, 0);
            lblShow2.Name = "lblShow2";
            lblShow2.Size = new Size(86, 31);
            lblShow2.TabIndex = 9;
            lblShow2.Text = "条，共";
            // 
            // lblShow
            // 
            lblShow.AutoSize = true;
            lblShow.Location = new Point(204, -4);
            lblShow.Margin = new Padding(6, 0, 6, 0);
            lblShow.Name = "lblShow";
            lblShow.Size = new Size(62, 31);
            lblShow.TabIndex = 7;
            lblShow.Text = "每页";
            // 
            // lblShow3
            // 
            lblShow3.AutoSize = true;
            lblShow3.Location = new Point(548, -4);
            lblShow3.Margin = new Padding(6, 0, 6, 0);
            lblShow3.Name = "lblShow3";
            lblShow3.Size = new Size(110, 31);
            lblShow3.TabIndex = 11;
            lblShow3.Text = "页，总计";
            // 
            // lblPageSize
            // 
            lblPageSize.AutoSize = true;
            lblPageSize.Location = new Point(272, -4);
            lblPageSize.Margin = new Padding(6, 0, 6, 0);
            lblPageSize.Name = "lblPageSize";
            lblPageSize.Size = new Size(82, 31);
            lblPageSize.TabIndex = 8;
            lblPageSize.Text = "label1";
            // 
            // lblTotalPage
            // 
            lblTotalPage.AutoSize = true;
            lblTotalPage.Location = new Point(448, -4);
            lblTotalPage.Margin = new Padding(6, 0, 6, 0);
            lblTotalPage.Name = "lblTotalPage";
            lblTotalPage.Size = new Size(82, 31);
            lblTotalPage.TabIndex = 10;
            lblTotalPage.Text = "label1";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(200, 100);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // button1
            // 
            button1.Dock = DockStyle.Right;
            button1.Location = new Point(122, 3);
            button1.Name = "button1";
            button1.Size = new Size(75, 94);
            button1.TabIndex = 0;
            button1.Text = "新建";
            button1.UseVisualStyleBackColor = true;
            // 
            // Column1
            // 
            Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column1.DataPropertyName = "Mode";
            Column1.HeaderText = "设备型号";
            Column1.MinimumWidth = 10;
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            // 
            // SolutionName
            // 
            SolutionName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            SolutionName.DataPropertyName = "SolutionName";
            SolutionName.HeaderText = "指令集";
            SolutionName.MinimumWidth = 10;
            SolutionName.Name = "SolutionName";
            SolutionName.ReadOnly = true;
            // 
            // OEMBrand
            // 
            OEMBrand.DataPropertyName = "OEMBrand";
            OEMBrand.HeaderText = "OEM品牌";
            OEMBrand.MinimumWidth = 10;
            OEMBrand.Name = "OEMBrand";
            OEMBrand.ReadOnly = true;
            // 
            // Chip
            // 
            Chip.DataPropertyName = "Chip";
            Chip.HeaderText = "主芯片";
            Chip.MinimumWidth = 10;
            Chip.Name = "Chip";
            Chip.ReadOnly = true;
            // 
            // Hardware
            // 
            Hardware.DataPropertyName = "Hardware";
            Hardware.HeaderText = "硬件";
            Hardware.MinimumWidth = 10;
            Hardware.Name = "Hardware";
            Hardware.ReadOnly = true;
            // 
            // PressKey
            // 
            PressKey.DataPropertyName = "PressKey";
            PressKey.HeaderText = "按键";
            PressKey.MinimumWidth = 10;
            PressKey.Name = "PressKey";
            PressKey.ReadOnly = true;
            // 
            // Sensor
            // 
            Sensor.DataPropertyName = "Sensor";
            Sensor.HeaderText = "Sensor";
            Sensor.MinimumWidth = 10;
            Sensor.Name = "Sensor";
            Sensor.ReadOnly = true;
            // 
            // Wifi
            // 
            Wifi.DataPropertyName = "Wifi";
            Wifi.HeaderText = "Wifi";
            Wifi.MinimumWidth = 10;
            Wifi.Name = "Wifi";
            Wifi.ReadOnly = true;
            // 
            // Channels
            // 
            Channels.DataPropertyName = "Channels";
            Channels.HeaderText = "设备路数";
            Channels.MinimumWidth = 10;
            Channels.Name = "Channels";
            Channels.ReadOnly = true;
            // 
            // Moniter
            // 
            Moniter.DataPropertyName = "Moniter";
            Moniter.HeaderText = "屏";
            Moniter.MinimumWidth = 10;
            Moniter.Name = "Moniter";
            Moniter.ReadOnly = true;
            // 
            // IsEnabled
            // 
            IsEnabled.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            IsEnabled.DataPropertyName = "IsEnabled";
            IsEnabled.HeaderText = "是否有效";
            IsEnabled.MinimumWidth = 10;
            IsEnabled.Name = "IsEnabled";
            IsEnabled.ReadOnly = true;
            // 
            // CreatedBy
            // 
            CreatedBy.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            CreatedBy.DataPropertyName = "CreatedBy";
            CreatedBy.HeaderText = "创建人";
            CreatedBy.MinimumWidth = 10;
            CreatedBy.Name = "CreatedBy";
            CreatedBy.ReadOnly = true;
            // 
            // CreatedOn
            // 
            CreatedOn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            CreatedOn.DataPropertyName = "CreatedOn";
            CreatedOn.HeaderText = "创建时间";
            CreatedOn.MinimumWidth = 10;
            CreatedOn.Name = "CreatedOn";
            CreatedOn.ReadOnly = true;
            // 
            // btnEdit
            // 
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = "编辑";
            btnEdit.DefaultCellStyle = dataGridViewCellStyle1;
            btnEdit.HeaderText = "编辑";
            btnEdit.MinimumWidth = 10;
            btnEdit.Name = "btnEdit";
            btnEdit.ReadOnly = true;
            btnEdit.Text = "编辑";
            // 
            // btnDelete
            // 
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = "删除";
            btnDelete.DefaultCellStyle = dataGridViewCellStyle2;
            btnDelete.HeaderText = "删除";
            btnDelete.MinimumWidth = 10;
            btnDelete.Name = "btnDelete";
            btnDelete.ReadOnly = true;
            // 
            // Id
            // 
            Id.DataPropertyName = "Id";
            Id.HeaderText = "Id";
            Id.MinimumWidth = 10;
            Id.Name = "Id";
            Id.ReadOnly = true;
            Id.Visible = false;
            // 
            // FrmModeMain
            // 
            AutoScaleDimensions = new SizeF(14F, 31F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(3072, 1061);
            Controls.Add(tlpAccount);
            Margin = new Padding(6, 5, 6, 5);
            Name = "FrmModeMain";
            Text = "设备型号管理";
            FormClosing += FrmModeMain_FormClosing;
            Load += FrmModeMain_Load;
            tlpAccount.ResumeLayout(false);
            tlpBottom.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView).EndInit();
            tableLayoutPanel2.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel tlpAccount;
        private TableLayoutPanel tlpBottom;
        private Button btnNew;
        private Panel panel1;
        private Label lblMode;
        private TextBox txtMode;
        private Button btnSearch;
        private Button btnClear;
        private DataGridView dtGridView;
        private Button btnPrev;
        private Button btnFirst;
        private Label lblPage;
        private TextBox txtCurrentPage;
        private Label lblTo;
        private Button btnLast;
        private Button btnNext;
        private Label lblShow;
        private Label lblPageSize;
        private Label lblShow2;
        private Label lblTotalPage;
        private Label lblShow3;
        private Label lblTotalCount;
        private TableLayoutPanel tableLayoutPanel1;
        private Button button1;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel2;
        private Panel panel3;
        private Label label1;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn SolutionName;
        private DataGridViewTextBoxColumn OEMBrand;
        private DataGridViewTextBoxColumn Chip;
        private DataGridViewTextBoxColumn Hardware;
        private DataGridViewTextBoxColumn PressKey;
        private DataGridViewTextBoxColumn Sensor;
        private DataGridViewTextBoxColumn Wifi;
        private DataGridViewTextBoxColumn Channels;
        private DataGridViewTextBoxColumn Moniter;
        private DataGridViewTextBoxColumn IsEnabled;
        private DataGridViewTextBoxColumn CreatedBy;
        private DataGridViewTextBoxColumn CreatedOn;
        private DataGridViewButtonColumn btnEdit;
        private DataGridViewButtonColumn btnDelete;
        private DataGridViewTextBoxColumn Id;
    }
}
