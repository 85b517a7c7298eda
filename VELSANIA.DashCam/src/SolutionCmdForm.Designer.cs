namespace VELSANIA.DashCam;

partial class SolutionCmdForm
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
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        tlpAccount = new TableLayoutPanel();
        tlpBottom = new TableLayoutPanel();
        btnNew = new Button();
        panel1 = new Panel();
        lblSolutionId = new Label();
        btnClear = new Button();
        btnSearch = new Button();
        txtName = new TextBox();
        lablName = new Label();
        dtGridView = new DataGridView();
        Column8 = new DataGridViewTextBoxColumn();
        Column1 = new DataGridViewTextBoxColumn();
        Column2 = new DataGridViewTextBoxColumn();
        Column3 = new DataGridViewTextBoxColumn();
        Column4 = new DataGridViewTextBoxColumn();
        Column5 = new DataGridViewTextBoxColumn();
        Column6 = new DataGridViewTextBoxColumn();
        Column7 = new DataGridViewTextBoxColumn();
        btnEdit = new DataGridViewButtonColumn();
        btnDelete = new DataGridViewButtonColumn();
        Id = new DataGridViewTextBoxColumn();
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
        tlpAccount.Name = "tlpAccount";
        tlpAccount.RowCount = 4;
        tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 8F));
        tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 80F));
        tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
        tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
        tlpAccount.Size = new Size(1645, 582);
        tlpAccount.TabIndex = 0;
        // 
        // tlpBottom
        // 
        tlpBottom.ColumnCount = 2;
        tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tlpBottom.Controls.Add(btnNew, 1, 0);
        tlpBottom.Dock = DockStyle.Fill;
        tlpBottom.Location = new Point(4, 548);
        tlpBottom.Name = "tlpBottom";
        tlpBottom.RowCount = 1;
        tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tlpBottom.RowStyles.Add(new RowStyle(SizeType.Absolute, 49F));
        tlpBottom.Size = new Size(1637, 30);
        tlpBottom.TabIndex = 0;
        // 
        // btnNew
        // 
        btnNew.Dock = DockStyle.Right;
        btnNew.Location = new Point(1559, 3);
        btnNew.Name = "btnNew";
        btnNew.Size = new Size(75, 24);
        btnNew.TabIndex = 0;
        btnNew.Text = "新增指令集";
        btnNew.UseVisualStyleBackColor = true;
        btnNew.Click += btnNew_Click;
        // 
        // panel1
        // 
        panel1.Controls.Add(lblSolutionId);
        panel1.Controls.Add(btnClear);
        panel1.Controls.Add(btnSearch);
        panel1.Controls.Add(txtName);
        panel1.Controls.Add(lablName);
        panel1.Dock = DockStyle.Fill;
        panel1.Location = new Point(4, 4);
        panel1.Name = "panel1";
        panel1.Size = new Size(1637, 40);
        panel1.TabIndex = 1;
        // 
        // lblSolutionId
        // 
        lblSolutionId.AutoSize = true;
        lblSolutionId.Location = new Point(486, 8);
        lblSolutionId.Name = "lblSolutionId";
        lblSolutionId.Size = new Size(0, 17);
        lblSolutionId.TabIndex = 4;
        lblSolutionId.Visible = false;
        // 
        // btnClear
        // 
        btnClear.Location = new Point(394, 7);
        btnClear.Name = "btnClear";
        btnClear.Size = new Size(75, 23);
        btnClear.TabIndex = 3;
        btnClear.Text = "重置";
        btnClear.UseVisualStyleBackColor = true;
        btnClear.Click += btnClear_Click;
        // 
        // btnSearch
        // 
        btnSearch.Location = new Point(292, 7);
        btnSearch.Name = "btnSearch";
        btnSearch.Size = new Size(75, 23);
        btnSearch.TabIndex = 2;
        btnSearch.Text = "查询";
        btnSearch.UseVisualStyleBackColor = true;
        btnSearch.Click += btnSearch_Click;
        // 
        // txtName
        // 
        txtName.Location = new Point(103, 7);
        txtName.Name = "txtName";
        txtName.Size = new Size(174, 23);
        txtName.TabIndex = 1;
        // 
        // lablName
        // 
        lablName.AutoSize = true;
        lablName.Location = new Point(19, 10);
        lablName.Name = "lablName";
        lablName.Size = new Size(80, 17);
        lablName.TabIndex = 0;
        lablName.Text = "指令集名称：";
        // 
        // dtGridView
        // 
        dtGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dtGridView.Columns.AddRange(new DataGridViewColumn[] { Column8, Column1, Column2, Column3, Column4, Column5, Column6, Column7, btnEdit, btnDelete, Id });
        dtGridView.Dock = DockStyle.Fill;
        dtGridView.Location = new Point(4, 51);
        dtGridView.Name = "dtGridView";
        dtGridView.ReadOnly = true;
        dtGridView.RowHeadersWidth = 82;
        dtGridView.RowTemplate.Height = 40;
        dtGridView.Size = new Size(1637, 455);
        dtGridView.TabIndex = 2;
        dtGridView.CellContentClick += dtGridView_CellContentClick;
        dtGridView.CellFormatting += dtGridView_CellFormatting;
        // 
        // Column8
        // 
        Column8.DataPropertyName = "OrderSort";
        Column8.FillWeight = 5F;
        Column8.HeaderText = "排序";
        Column8.MinimumWidth = 10;
        Column8.Name = "Column8";
        Column8.ReadOnly = true;
        Column8.Width = 70;
        // 
        // Column1
        // 
        Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        Column1.DataPropertyName = "CmdName";
        Column1.FillWeight = 5F;
        Column1.HeaderText = "测试项";
        Column1.MinimumWidth = 30;
        Column1.Name = "Column1";
        Column1.ReadOnly = true;
        // 
        // Column2
        // 
        Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        Column2.DataPropertyName = "TestMode";
        Column2.FillWeight = 10F;
        Column2.HeaderText = "测试协议";
        Column2.MinimumWidth = 30;
        Column2.Name = "Column2";
        Column2.ReadOnly = true;
        // 
        // Column3
        // 
        Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        Column3.DataPropertyName = "TestMethod";
        Column3.FillWeight = 10F;
        Column3.HeaderText = "测试方式";
        Column3.MinimumWidth = 10;
        Column3.Name = "Column3";
        Column3.ReadOnly = true;
        // 
        // Column4
        // 
        Column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        Column4.DataPropertyName = "ListenValue";
        Column4.FillWeight = 10F;
        Column4.HeaderText = "监听数据合格值";
        Column4.MinimumWidth = 10;
        Column4.Name = "Column4";
        Column4.ReadOnly = true;
        // 
        // Column5
        // 
        Column5.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        Column5.DataPropertyName = "SendCmd";
        Column5.FillWeight = 15F;
        Column5.HeaderText = "发送指令";
        Column5.MinimumWidth = 10;
        Column5.Name = "Column5";
        Column5.ReadOnly = true;
        // 
        // Column6
        // 
        Column6.DataPropertyName = "ReturnKey";
        Column6.FillWeight = 10F;
        Column6.HeaderText = "返回数据对象";
        Column6.MinimumWidth = 10;
        Column6.Name = "Column6";
        Column6.ReadOnly = true;
        Column6.Width = 120;
        // 
        // Column7
        // 
        Column7.DataPropertyName = "ReturnValue";
        Column7.FillWeight = 10F;
        Column7.HeaderText = "返回数据合格值";
        Column7.MinimumWidth = 10;
        Column7.Name = "Column7";
        Column7.ReadOnly = true;
        Column7.Width = 120;
        // 
        // btnEdit
        // 
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.NullValue = "编辑";
        btnEdit.DefaultCellStyle = dataGridViewCellStyle1;
        btnEdit.FillWeight = 10F;
        btnEdit.HeaderText = "编辑";
        btnEdit.MinimumWidth = 10;
        btnEdit.Name = "btnEdit";
        btnEdit.ReadOnly = true;
        btnEdit.Text = "删除";
        btnEdit.Width = 50;
        // 
        // btnDelete
        // 
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle2.NullValue = "删除";
        btnDelete.DefaultCellStyle = dataGridViewCellStyle2;
        btnDelete.FillWeight = 10F;
        btnDelete.HeaderText = "删除";
        btnDelete.MinimumWidth = 10;
        btnDelete.Name = "btnDelete";
        btnDelete.ReadOnly = true;
        btnDelete.Width = 50;
        // 
        // Id
        // 
        Id.DataPropertyName = "Id";
        Id.FillWeight = 1F;
        Id.HeaderText = "Id";
        Id.MinimumWidth = 10;
        Id.Name = "Id";
        Id.ReadOnly = true;
        Id.Visible = false;
        Id.Width = 10;
        // 
        // tableLayoutPanel2
        // 
        tableLayoutPanel2.ColumnCount = 2;
        tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tableLayoutPanel2.Controls.Add(panel2, 0, 0);
        tableLayoutPanel2.Controls.Add(panel3, 1, 0);
        tableLayoutPanel2.Dock = DockStyle.Fill;
        tableLayoutPanel2.Location = new Point(4, 513);
        tableLayoutPanel2.Name = "tableLayoutPanel2";
        tableLayoutPanel2.RowCount = 1;
        tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        tableLayoutPanel2.Size = new Size(1637, 28);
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
        panel2.Location = new Point(3, 3);
        panel2.Name = "panel2";
        panel2.Size = new Size(812, 22);
        panel2.TabIndex = 0;
        // 
        // btnLast
        // 
        btnLast.Location = new Point(185, 0);
        btnLast.Name = "btnLast";
        btnLast.Size = new Size(28, 20);
        btnLast.TabIndex = 6;
        btnLast.Text = ">|";
        btnLast.UseVisualStyleBackColor = true;
        btnLast.Click += btnLast_Click;
        // 
        // btnFirst
        // 
        btnFirst.Location = new Point(5, 0);
        btnFirst.Name = "btnFirst";
        btnFirst.Size = new Size(28, 20);
        btnFirst.TabIndex = 0;
        btnFirst.Text = "|<";
        btnFirst.UseVisualStyleBackColor = true;
        btnFirst.Click += btnFirst_Click;
        // 
        // btnPrev
        // 
        btnPrev.Location = new Point(39, 0);
        btnPrev.Name = "btnPrev";
        btnPrev.Size = new Size(28, 20);
        btnPrev.TabIndex = 1;
        btnPrev.Text = "<";
        btnPrev.UseVisualStyleBackColor = true;
        btnPrev.Click += btnPrev_Click;
        // 
        // btnNext
        // 
        btnNext.Location = new Point(152, 0);
        btnNext.Name = "btnNext";
        btnNext.Size = new Size(28, 20);
        btnNext.TabIndex = 5;
        btnNext.Text = ">";
        btnNext.UseVisualStyleBackColor = true;
        btnNext.Click += btnNext_Click;
        // 
        // lblTo
        // 
        lblTo.AutoSize = true;
        lblTo.Location = new Point(69, 3);
        lblTo.Name = "lblTo";
        lblTo.Size = new Size(20, 17);
        lblTo.TabIndex = 2;
        lblTo.Text = "第";
        // 
        // txtCurrentPage
        // 
        txtCurrentPage.Location = new Point(92, 1);
        txtCurrentPage.Margin = new Padding(3, 4, 3, 3);
        txtCurrentPage.Name = "txtCurrentPage";
        txtCurrentPage.Size = new Size(28, 23);
        txtCurrentPage.TabIndex = 3;
        txtCurrentPage.TextChanged += txtCurrentPage_TextChanged;
        txtCurrentPage.KeyPress += txtCurrentPage_KeyPress;
        // 
        // lblPage
        // 
        lblPage.AutoSize = true;
        lblPage.Location = new Point(126, 3);
        lblPage.Name = "lblPage";
        lblPage.Size = new Size(20, 17);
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
        panel3.Location = new Point(1244, 3);
        panel3.Name = "panel3";
        panel3.Size = new Size(390, 22);
        panel3.TabIndex = 1;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new Point(372, -2);
        label1.Name = "label1";
        label1.Size = new Size(20, 17);
        label1.TabIndex = 13;
        label1.Text = "条";
        // 
        // lblTotalCount
        // 
        lblTotalCount.AutoSize = true;
        lblTotalCount.Location = new Point(332, -2);
        lblTotalCount.Name = "lblTotalCount";
        lblTotalCount.Size = new Size(43, 17);
        lblTotalCount.TabIndex = 12;
        lblTotalCount.Text = "label1";
        // 
        // lblShow2
        // 
        lblShow2.AutoSize = true;
        lblShow2.Location = new Point(181, -2);
        lblShow2.Name = "lblShow2";
        lblShow2.Size = new Size(44, 17);
        lblShow2.TabIndex = 9;
        lblShow2.Text = "条，共";
        // 
        // lblShow
        // 
        lblShow.AutoSize = true;
        lblShow.Location = new Point(102, -2);
        lblShow.Name = "lblShow";
        lblShow.Size = new Size(32, 17);
        lblShow.TabIndex = 7;
        lblShow.Text = "每页";
        // 
        // lblShow3
        // 
        lblShow3.AutoSize = true;
        lblShow3.Location = new Point(274, -2);
        lblShow3.Name = "lblShow3";
        lblShow3.Size = new Size(56, 17);
        lblShow3.TabIndex = 11;
        lblShow3.Text = "页，总计";
        // 
        // lblPageSize
        // 
        lblPageSize.AutoSize = true;
        lblPageSize.Location = new Point(136, -2);
        lblPageSize.Name = "lblPageSize";
        lblPageSize.Size = new Size(43, 17);
        lblPageSize.TabIndex = 8;
        lblPageSize.Text = "label1";
        // 
        // lblTotalPage
        // 
        lblTotalPage.AutoSize = true;
        lblTotalPage.Location = new Point(224, -2);
        lblTotalPage.Name = "lblTotalPage";
        lblTotalPage.Size = new Size(43, 17);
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
        // SolutionCmdForm
        // 
        AutoScaleDimensions = new SizeF(7F, 17F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1645, 582);
        Controls.Add(tlpAccount);
        Name = "SolutionCmdForm";
        Text = "方案指令集";
        Load += SolutionCmdForm_Load;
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
    private Label lablName;
    private TextBox txtName;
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
    private Label lblSolutionId;
    private DataGridViewTextBoxColumn Column8;
    private DataGridViewTextBoxColumn Column1;
    private DataGridViewTextBoxColumn Column2;
    private DataGridViewTextBoxColumn Column3;
    private DataGridViewTextBoxColumn Column4;
    private DataGridViewTextBoxColumn Column5;
    private DataGridViewTextBoxColumn Column6;
    private DataGridViewTextBoxColumn Column7;
    private DataGridViewButtonColumn btnEdit;
    private DataGridViewButtonColumn btnDelete;
    private DataGridViewTextBoxColumn Id;
}
