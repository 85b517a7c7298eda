namespace VELSANIA.DashCam
{
    partial class FrmTestResult
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            treeLeft = new TreeView();
            panel4 = new Panel();
            labelLf = new Label();
            labelPayed = new Label();
            labelTested = new Label();
            tableLayoutPanel3 = new TableLayoutPanel();
            panel1 = new Panel();
            btnExport = new Button();
            lblProcessId = new Label();
            lblSolutionId = new Label();
            btnClear = new Button();
            btnSearch = new Button();
            txtName = new TextBox();
            lablName = new Label();
            dtGridView = new DataGridView();
            Column1 = new DataGridViewTextBoxColumn();
            Column5 = new DataGridViewTextBoxColumn();
            Column3 = new DataGridViewTextBoxColumn();
            Column2 = new DataGridViewTextBoxColumn();
            Column4 = new DataGridViewTextBoxColumn();
            ProcessType = new DataGridViewTextBoxColumn();
            btnEdit = new DataGridViewButtonColumn();
            OrderId = new DataGridViewTextBoxColumn();
            OrderNo = new DataGridViewTextBoxColumn();
            ProcessId = new DataGridViewTextBoxColumn();
            tableLayoutPanel4 = new TableLayoutPanel();
            panel3 = new Panel();
            label1 = new Label();
            lblTotalCount = new Label();
            lblShow2 = new Label();
            lblShow = new Label();
            lblShow3 = new Label();
            lblPageSize = new Label();
            lblTotalPage = new Label();
            panel2 = new Panel();
            btnLast = new Button();
            btnFirst = new Button();
            btnPrev = new Button();
            btnNext = new Button();
            lblTo = new Label();
            txtCurrentPage = new TextBox();
            lblPage = new Label();
            tableLayoutPanel5 = new TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            panel4.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView).BeginInit();
            tableLayoutPanel4.SuspendLayout();
            panel3.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = SystemColors.Window;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 85F));
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 1, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(1232, 588);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel2.ColumnCount = 1;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Controls.Add(treeLeft, 0, 0);
            tableLayoutPanel2.Controls.Add(panel4, 0, 1);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(3, 3);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 2;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 123F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 581F));
            tableLayoutPanel2.Size = new Size(178, 582);
            tableLayoutPanel2.TabIndex = 2;
            // 
            // treeLeft
            // 
            treeLeft.BorderStyle = BorderStyle.None;
            treeLeft.Dock = DockStyle.Fill;
            treeLeft.HideSelection = false;
            treeLeft.Location = new Point(4, 4);
            treeLeft.Name = "treeLeft";
            treeLeft.Size = new Size(170, 450);
            treeLeft.TabIndex = 1;
            treeLeft.AfterSelect += treeLeft_AfterSelect;
            treeLeft.Enter += treeLeft_Enter;
            treeLeft.Leave += treeLeft_Leave;
            // 
            // panel4
            // 
            panel4.Controls.Add(labelLf);
            panel4.Controls.Add(labelPayed);
            panel4.Controls.Add(labelTested);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(4, 461);
            panel4.Name = "panel4";
            panel4.Size = new Size(170, 117);
            panel4.TabIndex = 2;
            // 
            // labelLf
            // 
            labelLf.AutoSize = true;
            labelLf.Location = new Point(5, 82);
            labelLf.Name = "labelLf";
            labelLf.Size = new Size(59, 17);
            labelLf.TabIndex = 2;
            labelLf.Text = "剩余数量:";
            // 
            // labelPayed
            // 
            labelPayed.AutoSize = true;
            labelPayed.Location = new Point(5, 47);
            labelPayed.Name = "labelPayed";
            labelPayed.Size = new Size(59, 17);
            labelPayed.TabIndex = 1;
            labelPayed.Text = "采购数量:";
            // 
            // labelTested
            // 
            labelTested.AutoSize = true;
            labelTested.Location = new Point(5, 12);
            labelTested.Name = "labelTested";
            labelTested.Size = new Size(59, 17);
            labelTested.TabIndex = 0;
            labelTested.Text = "已测数量:";
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.Controls.Add(panel1, 0, 0);
            tableLayoutPanel3.Controls.Add(dtGridView, 0, 1);
            tableLayoutPanel3.Controls.Add(tableLayoutPanel4, 0, 2);
            tableLayoutPanel3.Controls.Add(tableLayoutPanel5, 0, 3);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(187, 3);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 4;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 8F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 80F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            tableLayoutPanel3.Size = new Size(1042, 582);
            tableLayoutPanel3.TabIndex = 3;
            // 
            // panel1
            // 
            panel1.Controls.Add(btnExport);
            panel1.Controls.Add(lblProcessId);
            panel1.Controls.Add(lblSolutionId);
            panel1.Controls.Add(btnClear);
            panel1.Controls.Add(btnSearch);
            panel1.Controls.Add(txtName);
            panel1.Controls.Add(lablName);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(4, 4);
            panel1.Name = "panel1";
            panel1.Size = new Size(1034, 40);
            panel1.TabIndex = 2;
            // 
            // btnExport
            // 
            btnExport.Location = new Point(495, 7);
            btnExport.Margin = new Padding(2, 3, 2, 3);
            btnExport.Name = "btnExport";
            btnExport.Size = new Size(73, 23);
            btnExport.TabIndex = 6;
            btnExport.Text = "导出";
            btnExport.UseVisualStyleBackColor = true;
            btnExport.Click += btnExport_Click;
            // 
            // lblProcessId
            // 
            lblProcessId.AutoSize = true;
            lblProcessId.Location = new Point(699, 17);
            lblProcessId.Margin = new Padding(2, 0, 2, 0);
            lblProcessId.Name = "lblProcessId";
            lblProcessId.Size = new Size(0, 17);
            lblProcessId.TabIndex = 5;
            lblProcessId.Visible = false;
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
            lablName.Size = new Size(68, 17);
            lablName.TabIndex = 0;
            lablName.Text = "工序名称：";
            // 
            // dtGridView
            // 
            dtGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dtGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView.Columns.AddRange(new DataGridViewColumn[] { Column1, Column5, Column3, Column2, Column4, ProcessType, btnEdit, OrderId, OrderNo, ProcessId });
            dtGridView.Dock = DockStyle.Fill;
            dtGridView.Location = new Point(4, 51);
            dtGridView.Name = "dtGridView";
            dtGridView.ReadOnly = true;
            dtGridView.RowHeadersWidth = 82;
            dtGridView.RowTemplate.Height = 40;
            dtGridView.Size = new Size(1034, 455);
            dtGridView.TabIndex = 3;
            dtGridView.CellContentClick += dtGridView_CellContentClick;
            dtGridView.CellFormatting += dtGridView_CellFormatting;
            // 
            // Column1
            // 
            Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column1.DataPropertyName = "ProcessName";
            Column1.HeaderText = "工序名称";
            Column1.MinimumWidth = 10;
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            // 
            // Column5
            // 
            Column5.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column5.DataPropertyName = "OrderQuantity";
            Column5.HeaderText = "生产数量";
            Column5.MinimumWidth = 10;
            Column5.Name = "Column5";
            Column5.ReadOnly = true;
            // 
            // Column3
            // 
            Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column3.DataPropertyName = "PassQty";
            Column3.HeaderText = "合格数量";
            Column3.MinimumWidth = 10;
            Column3.Name = "Column3";
            Column3.ReadOnly = true;
            // 
            // Column2
            // 
            Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column2.DataPropertyName = "NotPassQty";
            Column2.HeaderText = "不合格数量";
            Column2.MinimumWidth = 10;
            Column2.Name = "Column2";
            Column2.ReadOnly = true;
            // 
            // Column4
            // 
            Column4.DataPropertyName = "PassRate";
            Column4.HeaderText = "合格率";
            Column4.MinimumWidth = 10;
            Column4.Name = "Column4";
            Column4.ReadOnly = true;
            // 
            // ProcessType
            // 
            ProcessType.DataPropertyName = "ProcessType";
            ProcessType.HeaderText = "ProcessType";
            ProcessType.MinimumWidth = 10;
            ProcessType.Name = "ProcessType";
            ProcessType.ReadOnly = true;
            ProcessType.Visible = false;
            // 
            // btnEdit
            // 
            btnEdit.DataPropertyName = "Id";
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = "详情";
            btnEdit.DefaultCellStyle = dataGridViewCellStyle1;
            btnEdit.HeaderText = "详情";
            btnEdit.MinimumWidth = 10;
            btnEdit.Name = "btnEdit";
            btnEdit.ReadOnly = true;
            btnEdit.Text = "详情";
            // 
            // OrderId
            // 
            OrderId.DataPropertyName = "OrderId";
            OrderId.HeaderText = "OrderId";
            OrderId.MinimumWidth = 10;
            OrderId.Name = "OrderId";
            OrderId.ReadOnly = true;
            OrderId.Visible = false;
            // 
            // OrderNo
            // 
            OrderNo.DataPropertyName = "OrderNo";
            OrderNo.HeaderText = "OrderNo";
            OrderNo.Name = "OrderNo";
            OrderNo.ReadOnly = true;
            OrderNo.Visible = false;
            // 
            // ProcessId
            // 
            ProcessId.DataPropertyName = "ProcessId";
            ProcessId.HeaderText = "ProcessId";
            ProcessId.MinimumWidth = 6;
            ProcessId.Name = "ProcessId";
            ProcessId.ReadOnly = true;
            ProcessId.Visible = false;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.Controls.Add(panel3, 0, 0);
            tableLayoutPanel4.Controls.Add(panel2, 0, 0);
            tableLayoutPanel4.Dock = DockStyle.Fill;
            tableLayoutPanel4.Location = new Point(4, 513);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tableLayoutPanel4.Size = new Size(1034, 28);
            tableLayoutPanel4.TabIndex = 4;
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
            panel3.Location = new Point(752, 3);
            panel3.Name = "panel3";
            panel3.Size = new Size(279, 22);
            panel3.TabIndex = 2;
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
            panel2.Size = new Size(511, 22);
            panel2.TabIndex = 1;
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
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 2;
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel5.Dock = DockStyle.Fill;
            tableLayoutPanel5.Location = new Point(4, 548);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 1;
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            tableLayoutPanel5.Size = new Size(1034, 30);
            tableLayoutPanel5.TabIndex = 5;
            // 
            // FrmTestResult
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1232, 588);
            Controls.Add(tableLayoutPanel1);
            Name = "FrmTestResult";
            Text = "测试结果报表";
            FormClosing += FrmTestResult_FormClosing;
            Load += FrmTestResult_Load;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView).EndInit();
            tableLayoutPanel4.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TreeView treeLeft;
        private TableLayoutPanel tableLayoutPanel3;
        private Panel panel1;
        private Label lblSolutionId;
        private Button btnClear;
        private Button btnSearch;
        private TextBox txtName;
        private Label lablName;
        private DataGridView dtGridView;
        private TableLayoutPanel tableLayoutPanel4;
        private TableLayoutPanel tableLayoutPanel5;
        private Panel panel2;
        private Button btnLast;
        private Button btnFirst;
        private Button btnPrev;
        private Button btnNext;
        private Label lblTo;
        private TextBox txtCurrentPage;
        private Label lblPage;
        private Panel panel3;
        private Label label1;
        private Label lblTotalCount;
        private Label lblShow2;
        private Label lblShow;
        private Label lblShow3;
        private Label lblPageSize;
        private Label lblTotalPage;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn ProcessType;
        private DataGridViewButtonColumn btnEdit;
        private DataGridViewTextBoxColumn OrderId;
        private DataGridViewTextBoxColumn ProcessId;
        private Label lblProcessId;
        private Button btnExport;
        private DataGridViewTextBoxColumn OrderNo;
        private Panel panel4;
        private Label labelTested;
        private Label labelPayed;
        private Label labelLf;
    }
}
