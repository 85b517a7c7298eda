namespace VELSANIA.DashCam.Order
{
    partial class FrmOrderMain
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

        #region Windows Form Drawing code

        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            tableLayoutPanel1 = new TableLayoutPanel();
            panelRight = new Panel();
            tableLayoutPanel3 = new TableLayoutPanel();
            panel1 = new Panel();
            lblOrderMonth = new Label();
            btnClear = new Button();
            btnSearch = new Button();
            txtName = new TextBox();
            lablName = new Label();
            panel2 = new Panel();
            dtGridView = new DataGridView();
            Column8 = new DataGridViewTextBoxColumn();
            Column1 = new DataGridViewTextBoxColumn();
            Column2 = new DataGridViewTextBoxColumn();
            Column3 = new DataGridViewTextBoxColumn();
            Column7 = new DataGridViewTextBoxColumn();
            Column4 = new DataGridViewTextBoxColumn();
            Column5 = new DataGridViewTextBoxColumn();
            Column6 = new DataGridViewTextBoxColumn();
            btnEdit = new DataGridViewButtonColumn();
            btnDelete = new DataGridViewButtonColumn();
            Id = new DataGridViewTextBoxColumn();
            panel3 = new Panel();
            tableLayoutPanel4 = new TableLayoutPanel();
            panel5 = new Panel();
            btnLast = new Button();
            btnFirst = new Button();
            btnPrev = new Button();
            btnNext = new Button();
            txtCurrentPage = new TextBox();
            lblPage = new Label();
            panel6 = new Panel();
            label1 = new Label();
            lblTotalCount = new Label();
            lblShow2 = new Label();
            lblShow = new Label();
            lblShow3 = new Label();
            lblPageSize = new Label();
            lblTotalPage = new Label();
            panel4 = new Panel();
            btnNew = new Button();
            tableLayoutPanel2 = new TableLayoutPanel();
            treeLeft = new TreeView();
            tableLayoutPanel1.SuspendLayout();
            panelRight.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView).BeginInit();
            panel3.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            panel5.SuspendLayout();
            panel6.SuspendLayout();
            panel4.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = SystemColors.Window;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 85F));
            tableLayoutPanel1.Controls.Add(panelRight, 1, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(1370, 582);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // panelRight
            // 
            panelRight.Controls.Add(tableLayoutPanel3);
            panelRight.Dock = DockStyle.Fill;
            panelRight.Location = new Point(208, 3);
            panelRight.Name = "panelRight";
            panelRight.Size = new Size(1159, 576);
            panelRight.TabIndex = 1;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.Controls.Add(panel1, 0, 0);
            tableLayoutPanel3.Controls.Add(panel2, 0, 1);
            tableLayoutPanel3.Controls.Add(panel3, 0, 2);
            tableLayoutPanel3.Controls.Add(panel4, 0, 3);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(0, 0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 4;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 82F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            tableLayoutPanel3.Size = new Size(1159, 576);
            tableLayoutPanel3.TabIndex = 0;
            // 
            // panel1
            // 
            panel1.Controls.Add(lblOrderMonth);
            panel1.Controls.Add(btnClear);
            panel1.Controls.Add(btnSearch);
            panel1.Controls.Add(txtName);
            panel1.Controls.Add(lablName);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(4, 4);
            panel1.Name = "panel1";
            panel1.Size = new Size(1151, 28);
            panel1.TabIndex = 0;
            // 
            // lblOrderMonth
            // 
            lblOrderMonth.AutoSize = true;
            lblOrderMonth.Location = new Point(493, 2);
            lblOrderMonth.Name = "lblOrderMonth";
            lblOrderMonth.Size = new Size(0, 17);
            lblOrderMonth.TabIndex = 8;
            lblOrderMonth.Visible = false;
            // 
            // btnClear
            // 
            btnClear.Location = new Point(384, 6);
            btnClear.Name = "btnClear";
            btnClear.Size = new Size(75, 23);
            btnClear.TabIndex = 7;
            btnClear.Text = "重置";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += btnClear_Click;
            // 
            // btnSearch
            // 
            btnSearch.Location = new Point(282, 6);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new Size(75, 23);
            btnSearch.TabIndex = 6;
            btnSearch.Text = "查询";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += btnSearch_Click;
            // 
            // txtName
            // 
            txtName.Location = new Point(93, 6);
            txtName.Name = "txtName";
            txtName.Size = new Size(174, 23);
            txtName.TabIndex = 5;
            // 
            // lablName
            // 
            lablName.AutoSize = true;
            lablName.Location = new Point(9, 9);
            lablName.Name = "lablName";
            lablName.Size = new Size(56, 17);
            lablName.TabIndex = 4;
            lablName.Text = "订单号：";
            // 
            // panel2
            // 
            panel2.Controls.Add(dtGridView);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(4, 39);
            panel2.Name = "panel2";
            panel2.Size = new Size(1151, 462);
            panel2.TabIndex = 1;
            // 
            // dtGridView
            // 
            dtGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dtGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView.Columns.AddRange(new DataGridViewColumn[] { Column8, Column1, Column2, Column3, Column7, Column4, Column5, Column6, btnEdit, btnDelete, Id });
            dtGridView.Dock = DockStyle.Fill;
            dtGridView.Location = new Point(0, 0);
            dtGridView.Name = "dtGridView";
            dtGridView.ReadOnly = true;
            dtGridView.RowHeadersWidth = 82;
            dtGridView.RowTemplate.Height = 40;
            dtGridView.Size = new Size(1151, 462);
            dtGridView.TabIndex = 3;
            dtGridView.CellContentClick += dtGridView_CellContentClick;
            // 
            // Column8
            // 
            Column8.DataPropertyName = "OrderNo";
            Column8.HeaderText = "订单号";
            Column8.MinimumWidth = 10;
            Column8.Name = "Column8";
            Column8.ReadOnly = true;
            // 
            // Column1
            // 
            Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column1.DataPropertyName = "CustomerName";
            Column1.HeaderText = "客户名称";
            Column1.MinimumWidth = 10;
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            // 
            // Column2
            // 
            Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column2.DataPropertyName = "Quantity";
            Column2.HeaderText = "订单数量";
            Column2.MinimumWidth = 10;
            Column2.Name = "Column2";
            Column2.ReadOnly = true;
            // 
            // Column3
            // 
            Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column3.DataPropertyName = "DeliveryDate";
            Column3.HeaderText = "交货日期";
            Column3.MinimumWidth = 10;
            Column3.Name = "Column3";
            Column3.ReadOnly = true;
            // 
            // Column7
            // 
            Column7.DataPropertyName = "deviceMode";
            Column7.HeaderText = "机器型号";
            Column7.Name = "Column7";
            Column7.ReadOnly = true;
            // 
            // Column4
            // 
            Column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column4.DataPropertyName = "Remark";
            Column4.HeaderText = "备注";
            Column4.MinimumWidth = 10;
            Column4.Name = "Column4";
            Column4.ReadOnly = true;
            // 
            // Column5
            // 
            Column5.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column5.DataPropertyName = "CreatedOn";
            Column5.HeaderText = "创建时间";
            Column5.MinimumWidth = 10;
            Column5.Name = "Column5";
            Column5.ReadOnly = true;
            // 
            // Column6
            // 
            Column6.DataPropertyName = "CreatedBy";
            Column6.HeaderText = "创建人";
            Column6.MinimumWidth = 10;
            Column6.Name = "Column6";
            Column6.ReadOnly = true;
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
            // panel3
            // 
            panel3.Controls.Add(tableLayoutPanel4);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(4, 508);
            panel3.Name = "panel3";
            panel3.Size = new Size(1151, 28);
            panel3.TabIndex = 2;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.Controls.Add(panel5, 0, 0);
            tableLayoutPanel4.Controls.Add(panel6, 1, 0);
            tableLayoutPanel4.Dock = DockStyle.Fill;
            tableLayoutPanel4.Location = new Point(0, 0);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tableLayoutPanel4.Size = new Size(1151, 28);
            tableLayoutPanel4.TabIndex = 0;
            // 
            // panel5
            // 
            panel5.Controls.Add(btnLast);
            panel5.Controls.Add(btnFirst);
            panel5.Controls.Add(btnPrev);
            panel5.Controls.Add(btnNext);
            panel5.Controls.Add(txtCurrentPage);
            panel5.Controls.Add(lblPage);
            panel5.Dock = DockStyle.Top;
            panel5.Location = new Point(3, 3);
            panel5.Name = "panel5";
            panel5.Size = new Size(327, 22);
            panel5.TabIndex = 0;
            // 
            // btnLast
            // 
            btnLast.Location = new Point(149, -1);
            btnLast.Name = "btnLast";
            btnLast.Size = new Size(28, 20);
            btnLast.TabIndex = 12;
            btnLast.Text = ">|";
            btnLast.UseVisualStyleBackColor = true;
            btnLast.Click += btnLast_Click;
            // 
            // btnFirst
            // 
            btnFirst.Location = new Point(3, 0);
            btnFirst.Name = "btnFirst";
            btnFirst.Size = new Size(28, 20);
            btnFirst.TabIndex = 7;
            btnFirst.Text = "|<";
            btnFirst.UseVisualStyleBackColor = true;
            btnFirst.Click += btnFirst_Click;
            // 
            // btnPrev
            // 
            btnPrev.Location = new Point(32, 0);
            btnPrev.Name = "btnPrev";
            btnPrev.Size = new Size(28, 20);
            btnPrev.TabIndex = 8;
            btnPrev.Text = "<";
            btnPrev.UseVisualStyleBackColor = true;
            btnPrev.Click += btnPrev_Click;
            // 
            // btnNext
            // 
            btnNext.Location = new Point(119, -1);
            btnNext.Name = "btnNext";
            btnNext.Size = new Size(28, 20);
            btnNext.TabIndex = 11;
            btnNext.Text = ">";
            btnNext.UseVisualStyleBackColor = true;
            btnNext.Click += btnNext_Click;
            // 
            // txtCurrentPage
            // 
            txtCurrentPage.Location = new Point(64, 0);
            txtCurrentPage.Margin = new Padding(3, 4, 3, 3);
            txtCurrentPage.Name = "txtCurrentPage";
            txtCurrentPage.Size = new Size(28, 23);
            txtCurrentPage.TabIndex = 9;
            txtCurrentPage.TextChanged += txtCurrentPage_TextChanged;
            // 
            // lblPage
            // 
            lblPage.AutoSize = true;
            lblPage.Location = new Point(95, 0);
            lblPage.Name = "lblPage";
            lblPage.Size = new Size(20, 17);
            lblPage.TabIndex = 10;
            lblPage.Text = "页";
            // 
            // panel6
            // 
            panel6.Controls.Add(label1);
            panel6.Controls.Add(lblTotalCount);
            panel6.Controls.Add(lblShow2);
            panel6.Controls.Add(lblShow);
            panel6.Controls.Add(lblShow3);
            panel6.Controls.Add(lblPageSize);
            panel6.Controls.Add(lblTotalPage);
            panel6.Dock = DockStyle.Right;
            panel6.Location = new Point(824, 3);
            panel6.Name = "panel6";
            panel6.Size = new Size(324, 22);
            panel6.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(300, -1);
            label1.Name = "label1";
            label1.Size = new Size(20, 17);
            label1.TabIndex = 20;
            label1.Text = "条";
            // 
            // lblTotalCount
            // 
            lblTotalCount.AutoSize = true;
            lblTotalCount.Location = new Point(260, -1);
            lblTotalCount.Name = "lblTotalCount";
            lblTotalCount.Size = new Size(43, 17);
            lblTotalCount.TabIndex = 19;
            lblTotalCount.Text = "label1";
            // 
            // lblShow2
            // 
            lblShow2.AutoSize = true;
            lblShow2.Location = new Point(109, -1);
            lblShow2.Name = "lblShow2";
            lblShow2.Size = new Size(44, 17);
            lblShow2.TabIndex = 16;
            lblShow2.Text = "条，共";
            // 
            // lblShow
            // 
            lblShow.AutoSize = true;
            lblShow.Location = new Point(30, -1);
            lblShow.Name = "lblShow";
            lblShow.Size = new Size(32, 17);
            lblShow.TabIndex = 14;
            lblShow.Text = "每页";
            // 
            // lblShow3
            // 
            lblShow3.AutoSize = true;
            lblShow3.Location = new Point(202, -1);
            lblShow3.Name = "lblShow3";
            lblShow3.Size = new Size(56, 17);
            lblShow3.TabIndex = 18;
            lblShow3.Text = "页，总计";
            // 
            // lblPageSize
            // 
            lblPageSize.AutoSize = true;
            lblPageSize.Location = new Point(64, -1);
            lblPageSize.Name = "lblPageSize";
            lblPageSize.Size = new Size(43, 17);
            lblPageSize.TabIndex = 15;
            lblPageSize.Text = "label1";
            // 
            // lblTotalPage
            // 
            lblTotalPage.AutoSize = true;
            lblTotalPage.Location = new Point(152, -1);
            lblTotalPage.Name = "lblTotalPage";
            lblTotalPage.Size = new Size(43, 17);
            lblTotalPage.TabIndex = 17;
            lblTotalPage.Text = "label1";
            // 
            // panel4
            // 
            panel4.Controls.Add(btnNew);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(4, 543);
            panel4.Name = "panel4";
            panel4.Size = new Size(1151, 29);
            panel4.TabIndex = 3;
            // 
            // btnNew
            // 
            btnNew.Dock = DockStyle.Right;
            btnNew.Location = new Point(1076, 0);
            btnNew.Name = "btnNew";
            btnNew.Size = new Size(75, 29);
            btnNew.TabIndex = 1;
            btnNew.Text = "新建";
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += btnNew_Click;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel2.ColumnCount = 1;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Controls.Add(treeLeft, 0, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(3, 3);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.Size = new Size(199, 576);
            tableLayoutPanel2.TabIndex = 2;
            // 
            // treeLeft
            // 
            treeLeft.BackColor = SystemColors.Window;
            treeLeft.BorderStyle = BorderStyle.None;
            treeLeft.Dock = DockStyle.Fill;
            treeLeft.HideSelection = false;
            treeLeft.Location = new Point(4, 4);
            treeLeft.Name = "treeLeft";
            treeLeft.Size = new Size(191, 568);
            treeLeft.TabIndex = 1;
            treeLeft.AfterSelect += treeLeft_AfterSelect;
            treeLeft.Enter += treeLeft_Enter;
            treeLeft.Leave += treeLeft_Leave;
            // 
            // FrmOrderMain
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1370, 582);
            Controls.Add(tableLayoutPanel1);
            Name = "FrmOrderMain";
            Text = "FrmOrderMain";
            FormClosing += FrmOrderMain_FormClosing;
            Load += OrderMainForm_Load;
            tableLayoutPanel1.ResumeLayout(false);
            panelRight.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dtGridView).EndInit();
            panel3.ResumeLayout(false);
            tableLayoutPanel4.ResumeLayout(false);
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            panel4.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel tableLayoutPanel1;
        private Panel panelRight;
        private TreeView treeLeft;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private Panel panel1;
        private Button btnClear;
        private Button btnSearch;
        private TextBox txtName;
        private Label lablName;
        private Panel panel2;
        private DataGridView dtGridView;
        private Panel panel3;
        private Panel panel4;
        private Button btnNew;
        private TableLayoutPanel tableLayoutPanel4;
        private Panel panel5;
        private Panel panel6;
        private Label label1;
        private Label lblTotalCount;
        private Label lblShow2;
        private Label lblShow;
        private Label lblShow3;
        private Label lblPageSize;
        private Label lblTotalPage;
        private Button btnLast;
        private Button btnFirst;
        private Button btnPrev;
        private Button btnNext;
        private TextBox txtCurrentPage;
        private Label lblPage;
        private Label lblOrderMonth;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewButtonColumn btnEdit;
        private DataGridViewButtonColumn btnDelete;
        private DataGridViewTextBoxColumn Id;
    }
}
