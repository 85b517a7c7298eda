namespace VELSANIA.DashCam;

partial class FrmProcessMain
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
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        treeLeft = new System.Windows.Forms.TreeView();
        tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
        panel1 = new System.Windows.Forms.Panel();
        btnNew = new System.Windows.Forms.Button();
        tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
        panel2 = new System.Windows.Forms.Panel();
        lblSolutionId = new System.Windows.Forms.Label();
        btnClear = new System.Windows.Forms.Button();
        btnSearch = new System.Windows.Forms.Button();
        txtName = new System.Windows.Forms.TextBox();
        lablName = new System.Windows.Forms.Label();
        dtGridView = new System.Windows.Forms.DataGridView();
        Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        btnEdit = new System.Windows.Forms.DataGridViewButtonColumn();
        btnDelete = new System.Windows.Forms.DataGridViewButtonColumn();
        Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
        tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
        panel4 = new System.Windows.Forms.Panel();
        label1 = new System.Windows.Forms.Label();
        lblTotalCount = new System.Windows.Forms.Label();
        lblShow2 = new System.Windows.Forms.Label();
        lblShow = new System.Windows.Forms.Label();
        lblShow3 = new System.Windows.Forms.Label();
        lblPageSize = new System.Windows.Forms.Label();
        lblTotalPage = new System.Windows.Forms.Label();
        panel3 = new System.Windows.Forms.Panel();
        btnLast = new System.Windows.Forms.Button();
        btnFirst = new System.Windows.Forms.Button();
        btnPrev = new System.Windows.Forms.Button();
        btnNext = new System.Windows.Forms.Button();
        lblTo = new System.Windows.Forms.Label();
        txtCurrentPage = new System.Windows.Forms.TextBox();
        lblPage = new System.Windows.Forms.Label();
        tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
        btnAdd = new System.Windows.Forms.Button();
        tableLayoutPanel1.SuspendLayout();
        tableLayoutPanel2.SuspendLayout();
        panel1.SuspendLayout();
        tableLayoutPanel3.SuspendLayout();
        panel2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dtGridView).BeginInit();
        tableLayoutPanel4.SuspendLayout();
        panel4.SuspendLayout();
        panel3.SuspendLayout();
        tableLayoutPanel5.SuspendLayout();
        SuspendLayout();
        // 
        // treeLeft
        // 
        treeLeft.BackColor = System.Drawing.SystemColors.Window;
        treeLeft.BorderStyle = System.Windows.Forms.BorderStyle.None;
        treeLeft.Dock = System.Windows.Forms.DockStyle.Fill;
        treeLeft.HideSelection = false;
        treeLeft.Location = new System.Drawing.Point(7, 6);
        treeLeft.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        treeLeft.Name = "treeLeft";
        treeLeft.Size = new System.Drawing.Size(227, 897);
        treeLeft.TabIndex = 1;
        treeLeft.AfterSelect += treeLeft_AfterSelect;
        treeLeft.DoubleClick += treeLeft_DoubleClick;
        treeLeft.Enter += treeLeft_Enter;
        treeLeft.Leave += treeLeft_Leave;
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
        tableLayoutPanel1.ColumnCount = 2;
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 85F));
        tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
        tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 1, 0);
        tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 1;
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel1.Size = new System.Drawing.Size(1693, 978);
        tableLayoutPanel1.TabIndex = 1;
        // 
        // tableLayoutPanel2
        // 
        tableLayoutPanel2.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
        tableLayoutPanel2.ColumnCount = 1;
        tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel2.Controls.Add(treeLeft, 0, 0);
        tableLayoutPanel2.Controls.Add(panel1, 0, 1);
        tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel2.Location = new System.Drawing.Point(6, 5);
        tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        tableLayoutPanel2.Name = "tableLayoutPanel2";
        tableLayoutPanel2.RowCount = 2;
        tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 94F));
        tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6F));
        tableLayoutPanel2.Size = new System.Drawing.Size(241, 968);
        tableLayoutPanel2.TabIndex = 2;
        // 
        // panel1
        // 
        panel1.Controls.Add(btnNew);
        panel1.Dock = System.Windows.Forms.DockStyle.Fill;
        panel1.Location = new System.Drawing.Point(7, 914);
        panel1.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        panel1.Name = "panel1";
        panel1.Size = new System.Drawing.Size(227, 48);
        panel1.TabIndex = 2;
        // 
        // btnNew
        // 
        btnNew.Dock = System.Windows.Forms.DockStyle.Fill;
        btnNew.Location = new System.Drawing.Point(0, 0);
        btnNew.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnNew.Name = "btnNew";
        btnNew.Size = new System.Drawing.Size(227, 48);
        btnNew.TabIndex = 0;
        btnNew.Text = "新增生产流程";
        btnNew.UseVisualStyleBackColor = true;
        btnNew.Visible = false;
        btnNew.Click += btnNew_Click;
        // 
        // tableLayoutPanel3
        // 
        tableLayoutPanel3.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
        tableLayoutPanel3.ColumnCount = 1;
        tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
        tableLayoutPanel3.Controls.Add(panel2, 0, 0);
        tableLayoutPanel3.Controls.Add(dtGridView, 0, 1);
        tableLayoutPanel3.Controls.Add(tableLayoutPanel4, 0, 2);
        tableLayoutPanel3.Controls.Add(tableLayoutPanel5, 0, 3);
        tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel3.Location = new System.Drawing.Point(259, 5);
        tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        tableLayoutPanel3.Name = "tableLayoutPanel3";
        tableLayoutPanel3.RowCount = 4;
        tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
        tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 80F));
        tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6F));
        tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6F));
        tableLayoutPanel3.Size = new System.Drawing.Size(1428, 968);
        tableLayoutPanel3.TabIndex = 3;
        // 
        // panel2
        // 
        panel2.Controls.Add(lblSolutionId);
        panel2.Controls.Add(btnClear);
        panel2.Controls.Add(btnSearch);
        panel2.Controls.Add(txtName);
        panel2.Controls.Add(lablName);
        panel2.Dock = System.Windows.Forms.DockStyle.Fill;
        panel2.Location = new System.Drawing.Point(7, 6);
        panel2.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        panel2.Name = "panel2";
        panel2.Size = new System.Drawing.Size(1414, 67);
        panel2.TabIndex = 2;
        // 
        // lblSolutionId
        // 
        lblSolutionId.AutoSize = true;
        lblSolutionId.Location = new System.Drawing.Point(972, 15);
        lblSolutionId.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblSolutionId.Name = "lblSolutionId";
        lblSolutionId.Size = new System.Drawing.Size(0, 31);
        lblSolutionId.TabIndex = 4;
        lblSolutionId.Visible = false;
        // 
        // btnClear
        // 
        btnClear.Location = new System.Drawing.Point(788, 13);
        btnClear.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnClear.Name = "btnClear";
        btnClear.Size = new System.Drawing.Size(150, 42);
        btnClear.TabIndex = 3;
        btnClear.Text = "重置";
        btnClear.UseVisualStyleBackColor = true;
        btnClear.Click += btnClear_Click;
        // 
        // btnSearch
        // 
        btnSearch.Location = new System.Drawing.Point(584, 13);
        btnSearch.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnSearch.Name = "btnSearch";
        btnSearch.Size = new System.Drawing.Size(150, 42);
        btnSearch.TabIndex = 2;
        btnSearch.Text = "查询";
        btnSearch.UseVisualStyleBackColor = true;
        btnSearch.Click += btnSearch_Click;
        // 
        // txtName
        // 
        txtName.Location = new System.Drawing.Point(206, 13);
        txtName.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        txtName.Name = "txtName";
        txtName.Size = new System.Drawing.Size(344, 38);
        txtName.TabIndex = 1;
        // 
        // lablName
        // 
        lablName.AutoSize = true;
        lablName.Location = new System.Drawing.Point(38, 18);
        lablName.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lablName.Name = "lablName";
        lablName.Size = new System.Drawing.Size(134, 31);
        lablName.TabIndex = 0;
        lablName.Text = "工序名称：";
        // 
        // dtGridView
        // 
        dtGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        dtGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dtGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { Column8, Column1, Column3, Column2, btnEdit, btnDelete, Id });
        dtGridView.Dock = System.Windows.Forms.DockStyle.Fill;
        dtGridView.Location = new System.Drawing.Point(7, 84);
        dtGridView.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        dtGridView.Name = "dtGridView";
        dtGridView.ReadOnly = true;
        dtGridView.RowHeadersWidth = 82;
        dtGridView.Size = new System.Drawing.Size(1414, 760);
        dtGridView.TabIndex = 3;
        dtGridView.CellContentClick += dtGridView_CellContentClick;
        dtGridView.CellFormatting += dtGridView_CellFormatting;
        // 
        // Column8
        // 
        Column8.DataPropertyName = "OrderSort";
        Column8.HeaderText = "排序";
        Column8.MinimumWidth = 10;
        Column8.Name = "Column8";
        Column8.ReadOnly = true;
        // 
        // Column1
        // 
        Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        Column1.DataPropertyName = "ProcessName";
        Column1.HeaderText = "工序名称";
        Column1.MinimumWidth = 10;
        Column1.Name = "Column1";
        Column1.ReadOnly = true;
        // 
        // Column3
        // 
        Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        Column3.DataPropertyName = "ProcessType";
        Column3.HeaderText = "工序类型";
        Column3.MinimumWidth = 10;
        Column3.Name = "Column3";
        Column3.ReadOnly = true;
        // 
        // Column2
        // 
        Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        Column2.DataPropertyName = "LeaderName";
        Column2.HeaderText = "责任人";
        Column2.MinimumWidth = 10;
        Column2.Name = "Column2";
        Column2.ReadOnly = true;
        // 
        // btnEdit
        // 
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.NullValue = "编辑";
        btnEdit.DefaultCellStyle = dataGridViewCellStyle1;
        btnEdit.HeaderText = "编辑";
        btnEdit.MinimumWidth = 10;
        btnEdit.Name = "btnEdit";
        btnEdit.ReadOnly = true;
        btnEdit.Text = "删除";
        // 
        // btnDelete
        // 
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle2.NullValue = "删除";
        btnDelete.DefaultCellStyle = dataGridViewCellStyle2;
        btnDelete.HeaderText = "删除";
        btnDelete.MinimumWidth = 10;
        btnDelete.Name = "btnDelete";
        btnDelete.ReadOnly = true;
        // 
        // Id
        // 
        Id.DataPropertyName = "ProcessId";
        Id.HeaderText = "Id";
        Id.MinimumWidth = 10;
        Id.Name = "Id";
        Id.ReadOnly = true;
        Id.Visible = false;
        // 
        // tableLayoutPanel4
        // 
        tableLayoutPanel4.ColumnCount = 2;
        tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel4.Controls.Add(panel4, 0, 0);
        tableLayoutPanel4.Controls.Add(panel3, 0, 0);
        tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel4.Location = new System.Drawing.Point(7, 855);
        tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        tableLayoutPanel4.Name = "tableLayoutPanel4";
        tableLayoutPanel4.RowCount = 1;
        tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
        tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
        tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
        tableLayoutPanel4.Size = new System.Drawing.Size(1414, 47);
        tableLayoutPanel4.TabIndex = 4;
        // 
        // panel4
        // 
        panel4.Controls.Add(label1);
        panel4.Controls.Add(lblTotalCount);
        panel4.Controls.Add(lblShow2);
        panel4.Controls.Add(lblShow);
        panel4.Controls.Add(lblShow3);
        panel4.Controls.Add(lblPageSize);
        panel4.Controls.Add(lblTotalPage);
        panel4.Dock = System.Windows.Forms.DockStyle.Right;
        panel4.Location = new System.Drawing.Point(754, 5);
        panel4.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        panel4.Name = "panel4";
        panel4.Size = new System.Drawing.Size(654, 37);
        panel4.TabIndex = 2;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(744, -4);
        label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(38, 31);
        label1.TabIndex = 13;
        label1.Text = "条";
        // 
        // lblTotalCount
        // 
        lblTotalCount.AutoSize = true;
        lblTotalCount.Location = new System.Drawing.Point(664, -4);
        lblTotalCount.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblTotalCount.Name = "lblTotalCount";
        lblTotalCount.Size = new System.Drawing.Size(82, 31);
        lblTotalCount.TabIndex = 12;
        lblTotalCount.Text = "label1";
        // 
        // lblShow2
        // 
        lblShow2.AutoSize = true;
        lblShow2.Location = new System.Drawing.Point(362, -4);
        lblShow2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblShow2.Name = "lblShow2";
        lblShow2.Size = new System.Drawing.Size(86, 31);
        lblShow2.TabIndex = 9;
        lblShow2.Text = "条，共";
        // 
        // lblShow
        // 
        lblShow.AutoSize = true;
        lblShow.Location = new System.Drawing.Point(204, -4);
        lblShow.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblShow.Name = "lblShow";
        lblShow.Size = new System.Drawing.Size(62, 31);
        lblShow.TabIndex = 7;
        lblShow.Text = "每页";
        // 
        // lblShow3
        // 
        lblShow3.AutoSize = true;
        lblShow3.Location = new System.Drawing.Point(548, -4);
        lblShow3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblShow3.Name = "lblShow3";
        lblShow3.Size = new System.Drawing.Size(110, 31);
        lblShow3.TabIndex = 11;
        lblShow3.Text = "页，总计";
        // 
        // lblPageSize
        // 
        lblPageSize.AutoSize = true;
        lblPageSize.Location = new System.Drawing.Point(272, -4);
        lblPageSize.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblPageSize.Name = "lblPageSize";
        lblPageSize.Size = new System.Drawing.Size(82, 31);
        lblPageSize.TabIndex = 8;
        lblPageSize.Text = "label1";
        // 
        // lblTotalPage
        // 
        lblTotalPage.AutoSize = true;
        lblTotalPage.Location = new System.Drawing.Point(448, -4);
        lblTotalPage.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblTotalPage.Name = "lblTotalPage";
        lblTotalPage.Size = new System.Drawing.Size(82, 31);
        lblTotalPage.TabIndex = 10;
        lblTotalPage.Text = "label1";
        // 
        // panel3
        // 
        panel3.Controls.Add(btnLast);
        panel3.Controls.Add(btnFirst);
        panel3.Controls.Add(btnPrev);
        panel3.Controls.Add(btnNext);
        panel3.Controls.Add(lblTo);
        panel3.Controls.Add(txtCurrentPage);
        panel3.Controls.Add(lblPage);
        panel3.Dock = System.Windows.Forms.DockStyle.Fill;
        panel3.Location = new System.Drawing.Point(6, 5);
        panel3.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        panel3.Name = "panel3";
        panel3.Size = new System.Drawing.Size(695, 37);
        panel3.TabIndex = 1;
        // 
        // btnLast
        // 
        btnLast.Location = new System.Drawing.Point(370, 0);
        btnLast.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnLast.Name = "btnLast";
        btnLast.Size = new System.Drawing.Size(56, 36);
        btnLast.TabIndex = 6;
        btnLast.Text = ">|";
        btnLast.UseVisualStyleBackColor = true;
        btnLast.Click += btnLast_Click;
        // 
        // btnFirst
        // 
        btnFirst.Location = new System.Drawing.Point(10, 0);
        btnFirst.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnFirst.Name = "btnFirst";
        btnFirst.Size = new System.Drawing.Size(56, 36);
        btnFirst.TabIndex = 0;
        btnFirst.Text = "|<";
        btnFirst.UseVisualStyleBackColor = true;
        btnFirst.Click += btnFirst_Click;
        // 
        // btnPrev
        // 
        btnPrev.Location = new System.Drawing.Point(78, 0);
        btnPrev.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnPrev.Name = "btnPrev";
        btnPrev.Size = new System.Drawing.Size(56, 36);
        btnPrev.TabIndex = 1;
        btnPrev.Text = "<";
        btnPrev.UseVisualStyleBackColor = true;
        btnPrev.Click += btnPrev_Click;
        // 
        // btnNext
        // 
        btnNext.Location = new System.Drawing.Point(304, 0);
        btnNext.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnNext.Name = "btnNext";
        btnNext.Size = new System.Drawing.Size(56, 36);
        btnNext.TabIndex = 5;
        btnNext.Text = ">";
        btnNext.UseVisualStyleBackColor = true;
        btnNext.Click += btnNext_Click;
        // 
        // lblTo
        // 
        lblTo.AutoSize = true;
        lblTo.Location = new System.Drawing.Point(138, 5);
        lblTo.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblTo.Name = "lblTo";
        lblTo.Size = new System.Drawing.Size(38, 31);
        lblTo.TabIndex = 2;
        lblTo.Text = "第";
        // 
        // txtCurrentPage
        // 
        txtCurrentPage.Location = new System.Drawing.Point(184, 2);
        txtCurrentPage.Margin = new System.Windows.Forms.Padding(6, 7, 6, 5);
        txtCurrentPage.Name = "txtCurrentPage";
        txtCurrentPage.Size = new System.Drawing.Size(52, 38);
        txtCurrentPage.TabIndex = 3;
        txtCurrentPage.TextChanged += txtCurrentPage_TextChanged;
        txtCurrentPage.KeyPress += txtCurrentPage_KeyPress;
        // 
        // lblPage
        // 
        lblPage.AutoSize = true;
        lblPage.Location = new System.Drawing.Point(252, 5);
        lblPage.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
        lblPage.Name = "lblPage";
        lblPage.Size = new System.Drawing.Size(38, 31);
        lblPage.TabIndex = 4;
        lblPage.Text = "页";
        // 
        // tableLayoutPanel5
        // 
        tableLayoutPanel5.ColumnCount = 2;
        tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        tableLayoutPanel5.Controls.Add(btnAdd, 1, 0);
        tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel5.Location = new System.Drawing.Point(7, 913);
        tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        tableLayoutPanel5.Name = "tableLayoutPanel5";
        tableLayoutPanel5.RowCount = 1;
        tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
        tableLayoutPanel5.Size = new System.Drawing.Size(1414, 49);
        tableLayoutPanel5.TabIndex = 5;
        // 
        // btnAdd
        // 
        btnAdd.Dock = System.Windows.Forms.DockStyle.Right;
        btnAdd.Location = new System.Drawing.Point(1258, 5);
        btnAdd.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        btnAdd.Name = "btnAdd";
        btnAdd.Size = new System.Drawing.Size(150, 39);
        btnAdd.TabIndex = 0;
        btnAdd.Text = "新建";
        btnAdd.UseVisualStyleBackColor = true;
        btnAdd.Click += btnAdd_Click;
        // 
        // FrmProcessMain
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(14F, 31F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(1693, 978);
        Controls.Add(tableLayoutPanel1);
        Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
        Name = "FrmProcessMain";
        Text = "FrmProcessMain";
        FormClosing += FrmProcessMain_FormClosing;
        Load += FrmSolutionMain_Load;
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel2.ResumeLayout(false);
        panel1.ResumeLayout(false);
        tableLayoutPanel3.ResumeLayout(false);
        panel2.ResumeLayout(false);
        panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)dtGridView).EndInit();
        tableLayoutPanel4.ResumeLayout(false);
        panel4.ResumeLayout(false);
        panel4.PerformLayout();
        panel3.ResumeLayout(false);
        panel3.PerformLayout();
        tableLayoutPanel5.ResumeLayout(false);
        ResumeLayout(false);
    }

    private System.Windows.Forms.TreeView treeLeft;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button btnNew;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Label lblSolutionId;
    private System.Windows.Forms.Button btnClear;
    private System.Windows.Forms.Button btnSearch;
    private System.Windows.Forms.TextBox txtName;
    private System.Windows.Forms.Label lablName;
    private System.Windows.Forms.DataGridView dtGridView;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column8;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
    private System.Windows.Forms.DataGridViewButtonColumn btnEdit;
    private System.Windows.Forms.DataGridViewButtonColumn btnDelete;
    private System.Windows.Forms.DataGridViewTextBoxColumn Id;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Button btnLast;
    private System.Windows.Forms.Button btnFirst;
    private System.Windows.Forms.Button btnPrev;
    private System.Windows.Forms.Button btnNext;
    private System.Windows.Forms.Label lblTo;
    private System.Windows.Forms.TextBox txtCurrentPage;
    private System.Windows.Forms.Label lblPage;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lblTotalCount;
    private System.Windows.Forms.Label lblShow2;
    private System.Windows.Forms.Label lblShow;
    private System.Windows.Forms.Label lblShow3;
    private System.Windows.Forms.Label lblPageSize;
    private System.Windows.Forms.Label lblTotalPage;
    private System.Windows.Forms.Button btnAdd;
}
