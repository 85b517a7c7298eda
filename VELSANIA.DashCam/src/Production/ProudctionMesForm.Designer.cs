using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    partial class ProudctionMesForm : Form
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
            this.tlpAccount = new TableLayoutPanel();
            this.tlpBottom = new TableLayoutPanel();
            this.panel4 = new Panel();
            this.btnNotPass = new Button();
            this.btnPass = new Button();
            this.panel1 = new Panel();
            this.lblOrderId = new Label();
            this.btnClear = new Button();
            this.btnSearch = new Button();
            this.txtName = new TextBox();
            this.label2 = new Label();
            this.lblProcessName = new Label();
            this.lblSolutionId = new Label();
            this.lblOder = new Label();
            this.dtGridView = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column4 = new DataGridViewTextBoxColumn();
            this.Id = new DataGridViewTextBoxColumn();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.panel2 = new Panel();
            this.btnLast = new Button();
            this.btnFirst = new Button();
            this.btnPrev = new Button();
            this.btnNext = new Button();
            this.lblTo = new Label();
            this.txtCurrentPage = new TextBox();
            this.lblPage = new Label();
            this.panel3 = new Panel();
            this.label1 = new Label();
            this.lblTotalCount = new Label();
            this.lblShow2 = new Label();
            this.lblShow = new Label();
            this.lblShow3 = new Label();
            this.lblPageSize = new Label();
            this.lblTotalPage = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.button1 = new Button();
            this.tlpAccount.SuspendLayout();
            this.tlpBottom.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpAccount
            // 
            this.tlpAccount.BackColor = System.Drawing.SystemColors.Window;
            this.tlpAccount.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.tlpAccount.ColumnCount = 1;
            this.tlpAccount.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpAccount.Controls.Add(this.tlpBottom, 0, 3);
            this.tlpAccount.Controls.Add(this.panel1, 0, 0);
            this.tlpAccount.Controls.Add(this.dtGridView, 0, 1);
            this.tlpAccount.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tlpAccount.Dock = DockStyle.Fill;
            this.tlpAccount.Location = new System.Drawing.Point(0, 0);
            this.tlpAccount.Name = "tlpAccount";
            this.tlpAccount.RowCount = 4;
            this.tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 8F));
            this.tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 80F));
            this.tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            this.tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            this.tlpAccount.Size = new System.Drawing.Size(984, 611);
            this.tlpAccount.TabIndex = 0;
            // 
            // tlpBottom
            // 
            this.tlpBottom.ColumnCount = 2;
            this.tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlpBottom.Controls.Add(this.panel4, 1, 0);
            this.tlpBottom.Dock = DockStyle.Fill;
            this.tlpBottom.Location = new System.Drawing.Point(4, 575);
            this.tlpBottom.Name = "tlpBottom";
            this.tlpBottom.RowCount = 1;
            this.tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpBottom.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpBottom.Size = new System.Drawing.Size(976, 32);
            this.tlpBottom.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnNotPass);
            this.panel4.Controls.Add(this.btnPass);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(491, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(482, 26);
            this.panel4.TabIndex = 0;
            // 
            // btnNotPass
            // 
            this.btnNotPass.Location = new System.Drawing.Point(316, 2);
            this.btnNotPass.Name = "btnNotPass";
            this.btnNotPass.Size = new System.Drawing.Size(151, 23);
            this.btnNotPass.TabIndex = 1;
            this.btnNotPass.Text = "录入测试不通过机器";
            this.btnNotPass.UseVisualStyleBackColor = true;
            this.btnNotPass.Click += new System.EventHandler(this.btnNotPass_Click);
            // 
            // btnPass
            // 
            this.btnPass.Location = new System.Drawing.Point(151, 2);
            this.btnPass.Name = "btnPass";
            this.btnPass.Size = new System.Drawing.Size(141, 23);
            this.btnPass.TabIndex = 0;
            this.btnPass.Text = "录入通过测试通过机器";
            this.btnPass.UseVisualStyleBackColor = true;
            this.btnPass.Click += new System.EventHandler(this.btnPass_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblOrderId);
            this.panel1.Controls.Add(this.btnClear);
            this.panel1.Controls.Add(this.btnSearch);
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.lblProcessName);
            this.panel1.Controls.Add(this.lblSolutionId);
            this.panel1.Controls.Add(this.lblOder);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(976, 42);
            this.panel1.TabIndex = 1;
            // 
            // lblOrderId
            // 
            this.lblOrderId.AutoSize = true;
            this.lblOrderId.Location = new System.Drawing.Point(707, 8);
            this.lblOrderId.Name = "lblOrderId";
            this.lblOrderId.Size = new System.Drawing.Size(0, 17);
            this.lblOrderId.TabIndex = 10;
            this.lblOrderId.Visible = false;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(556, 2);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 9;
            this.btnClear.Text = "重置";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(470, 2);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 8;
            this.btnSearch.Text = "查询";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(279, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(179, 23);
            this.txtName.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(229, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 17);
            this.label2.TabIndex = 6;
            this.label2.Text = "条形码：";
            // 
            // lblProcessName
            // 
            this.lblProcessName.AutoSize = true;
            this.lblProcessName.Location = new System.Drawing.Point(118, 5);
            this.lblProcessName.Name = "lblProcessName";
            this.lblProcessName.Size = new System.Drawing.Size(43, 17);
            this.lblProcessName.TabIndex = 5;
            this.lblProcessName.Text = "label2";
            // 
            // lblSolutionId
            // 
            this.lblSolutionId.AutoSize = true;
            this.lblSolutionId.Location = new System.Drawing.Point(486, 8);
            this.lblSolutionId.Name = "lblSolutionId";
            this.lblSolutionId.Size = new System.Drawing.Size(0, 17);
            this.lblSolutionId.TabIndex = 4;
            this.lblSolutionId.Visible = false;
            // 
            // lblOder
            // 
            this.lblOder.AutoSize = true;
            this.lblOder.Location = new System.Drawing.Point(42, 5);
            this.lblOder.Name = "lblOder";
            this.lblOder.Size = new System.Drawing.Size(55, 17);
            this.lblOder.TabIndex = 0;
            this.lblOder.Text = "Order：";
            // 
            // dtGridView
            // 
            this.dtGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.Column3,
            this.Column2,
            this.Column4,
            this.Id});
            this.dtGridView.Dock = DockStyle.Fill;
            this.dtGridView.Location = new System.Drawing.Point(4, 53);
            this.dtGridView.Name = "dtGridView";
            this.dtGridView.ReadOnly = true;
            this.dtGridView.RowTemplate.Height = 40;
            this.dtGridView.Size = new System.Drawing.Size(976, 478);
            this.dtGridView.TabIndex = 2;
            this.dtGridView.CellContentClick += new DataGridViewCellEventHandler(this.dtGridView_CellContentClick);
            this.dtGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dtGridView_CellFormatting);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.DataPropertyName = "BarCode";
            this.Column1.HeaderText = "条形码";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column3.DataPropertyName = "ProductId";
            this.Column3.HeaderText = "机器ID";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.DataPropertyName = "IsPass";
            this.Column2.HeaderText = "是否通过";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column4
            // 
            this.Column4.DataPropertyName = "IsPass";
            this.Column4.HeaderText = "测试结果";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // Id
            // 
            this.Id.DataPropertyName = "ProductProcessId";
            this.Id.HeaderText = "Id";
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            this.Id.Visible = false;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(4, 538);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(976, 30);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnLast);
            this.panel2.Controls.Add(this.btnFirst);
            this.panel2.Controls.Add(this.btnPrev);
            this.panel2.Controls.Add(this.btnNext);
            this.panel2.Controls.Add(this.lblTo);
            this.panel2.Controls.Add(this.txtCurrentPage);
            this.panel2.Controls.Add(this.lblPage);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(482, 24);
            this.panel2.TabIndex = 0;
            // 
            // btnLast
            // 
            this.btnLast.Location = new System.Drawing.Point(185, 0);
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(28, 20);
            this.btnLast.TabIndex = 6;
            this.btnLast.Text = ">|";
            this.btnLast.UseVisualStyleBackColor = true;
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // btnFirst
            // 
            this.btnFirst.Location = new System.Drawing.Point(5, 0);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new System.Drawing.Size(28, 20);
            this.btnFirst.TabIndex = 0;
            this.btnFirst.Text = "|<";
            this.btnFirst.UseVisualStyleBackColor = true;
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.Location = new System.Drawing.Point(39, 0);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(28, 20);
            this.btnPrev.TabIndex = 1;
            this.btnPrev.Text = "<";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(152, 0);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(28, 20);
            this.btnNext.TabIndex = 5;
            this.btnNext.Text = ">";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(69, 3);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(20, 17);
            this.lblTo.TabIndex = 2;
            this.lblTo.Text = "第";
            // 
            // txtCurrentPage
            // 
            this.txtCurrentPage.Location = new System.Drawing.Point(92, 1);
            this.txtCurrentPage.Margin = new Padding(3, 4, 3, 3);
            this.txtCurrentPage.Name = "txtCurrentPage";
            this.txtCurrentPage.Size = new System.Drawing.Size(28, 23);
            this.txtCurrentPage.TabIndex = 3;
            this.txtCurrentPage.TextChanged += new System.EventHandler(this.txtCurrentPage_TextChanged);
            this.txtCurrentPage.KeyPress += new KeyPressEventHandler(this.txtCurrentPage_KeyPress);
            // 
            // lblPage
            // 
            this.lblPage.AutoSize = true;
            this.lblPage.Location = new System.Drawing.Point(126, 3);
            this.lblPage.Name = "lblPage";
            this.lblPage.Size = new System.Drawing.Size(20, 17);
            this.lblPage.TabIndex = 4;
            this.lblPage.Text = "页";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.lblTotalCount);
            this.panel3.Controls.Add(this.lblShow2);
            this.panel3.Controls.Add(this.lblShow);
            this.panel3.Controls.Add(this.lblShow3);
            this.panel3.Controls.Add(this.lblPageSize);
            this.panel3.Controls.Add(this.lblTotalPage);
            this.panel3.Dock = DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(583, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(390, 24);
            this.panel3.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(372, -2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 17);
            this.label1.TabIndex = 13;
            this.label1.Text = "条";
            // 
            // lblTotalCount
            // 
            this.lblTotalCount.AutoSize = true;
            this.lblTotalCount.Location = new System.Drawing.Point(332, -2);
            this.lblTotalCount.Name = "lblTotalCount";
            this.lblTotalCount.Size = new System.Drawing.Size(43, 17);
            this.lblTotalCount.TabIndex = 12;
            this.lblTotalCount.Text = "label1";
            // 
            // lblShow2
            // 
            this.lblShow2.AutoSize = true;
            this.lblShow2.Location = new System.Drawing.Point(181, -2);
            this.lblShow2.Name = "lblShow2";
            this.lblShow2.Size = new System.Drawing.Size(44, 17);
            this.lblShow2.TabIndex = 9;
            this.lblShow2.Text = "条，共";
            // 
            // lblShow
            // 
            this.lblShow.AutoSize = true;
            this.lblShow.Location = new System.Drawing.Point(102, -2);
            this.lblShow.Name = "lblShow";
            this.lblShow.Size = new System.Drawing.Size(32, 17);
            this.lblShow.TabIndex = 7;
            this.lblShow.Text = "每页";
            // 
            // lblShow3
            // 
            this.lblShow3.AutoSize = true;
            this.lblShow3.Location = new System.Drawing.Point(274, -2);
            this.lblShow3.Name = "lblShow3";
            this.lblShow3.Size = new System.Drawing.Size(56, 17);
            this.lblShow3.TabIndex = 11;
            this.lblShow3.Text = "页，总计";
            // 
            // lblPageSize
            // 
            this.lblPageSize.AutoSize = true;
            this.lblPageSize.Location = new System.Drawing.Point(136, -2);
            this.lblPageSize.Name = "lblPageSize";
            this.lblPageSize.Size = new System.Drawing.Size(43, 17);
            this.lblPageSize.TabIndex = 8;
            this.lblPageSize.Text = "label1";
            // 
            // lblTotalPage
            // 
            this.lblTotalPage.AutoSize = true;
            this.lblTotalPage.Location = new System.Drawing.Point(224, -2);
            this.lblTotalPage.Name = "lblTotalPage";
            this.lblTotalPage.Size = new System.Drawing.Size(43, 17);
            this.lblTotalPage.TabIndex = 10;
            this.lblTotalPage.Text = "label1";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 100);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Dock = DockStyle.Right;
            this.button1.Location = new System.Drawing.Point(122, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 94);
            this.button1.TabIndex = 0;
            this.button1.Text = "新建";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // ProudctionMesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 611);
            this.Controls.Add(this.tlpAccount);
            this.Name = "ProudctionMesForm";
            this.Text = "生产工序测试";
            this.Load += new System.EventHandler(this.ProudctionMesForm_Load);
            this.tlpAccount.ResumeLayout(false);
            this.tlpBottom.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
        }

        private TableLayoutPanel tlpAccount;
        private TableLayoutPanel tlpBottom;
        private Panel panel1;
        private Label lblOder;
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
        private Label lblProcessName;
        private Button btnSearch;
        private TextBox txtName;
        private Label label2;
        private Button btnClear;
        private Label lblOrderId;
        private Panel panel4;
        private Button btnNotPass;
        private Button btnPass;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Id;
    }
}
