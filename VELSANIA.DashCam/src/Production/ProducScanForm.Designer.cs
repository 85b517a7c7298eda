using System.Drawing;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    partial class ProducScanForm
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
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            tlpAccount = new TableLayoutPanel();
            tlpBottom = new TableLayoutPanel();
            btnAdd = new Button();
            txtIP = new Label();
            tableLayoutPanel2 = new TableLayoutPanel();
            panel3 = new Panel();
            label1 = new Label();
            lblTotalCount = new Label();
            lblShow2 = new Label();
            lblShow = new Label();
            lblShow3 = new Label();
            lblPageSize = new Label();
            lblTotalPage = new Label();
            btnLast = new Button();
            btnFirst = new Button();
            btnPrev = new Button();
            btnNext = new Button();
            lblTo = new Label();
            txtCurrentPage = new TextBox();
            lblPage = new Label();
            panel2 = new Panel();
            panel4 = new Panel();
            lblSolutionId = new Label();
            lblOrderId = new Label();
            lblOrderNo = new Label();
            tableLayoutPanel3 = new TableLayoutPanel();
            ipGridView = new DataGridView();
            deviceIP = new DataGridViewTextBoxColumn();
            deviceID = new DataGridViewTextBoxColumn();
            DeviceBarNo = new DataGridViewTextBoxColumn();
            btnInput = new DataGridViewButtonColumn();
            autotested = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            Column2 = new DataGridViewTextBoxColumn();
            dtGridView = new DataGridView();
            tableLayoutPanel4 = new TableLayoutPanel();
            panel1 = new Panel();
            label4 = new Label();
            label2 = new Label();
            panel5 = new Panel();
            label3 = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            button1 = new Button();
            Column1 = new DataGridViewTextBoxColumn();
            ProductId = new DataGridViewTextBoxColumn();
            btnDelete = new DataGridViewButtonColumn();
            Id = new DataGridViewTextBoxColumn();
            tlpAccount.SuspendLayout();
            tlpBottom.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            panel3.SuspendLayout();
            panel2.SuspendLayout();
            panel4.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ipGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dtGridView).BeginInit();
            tableLayoutPanel4.SuspendLayout();
            panel1.SuspendLayout();
            panel5.SuspendLayout();
            SuspendLayout();
            // 
            // tlpAccount
            // 
            tlpAccount.BackColor = SystemColors.Window;
            tlpAccount.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tlpAccount.ColumnCount = 1;
            tlpAccount.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpAccount.Controls.Add(tlpBottom, 0, 3);
            tlpAccount.Controls.Add(tableLayoutPanel2, 0, 2);
            tlpAccount.Controls.Add(tableLayoutPanel3, 0, 1);
            tlpAccount.Controls.Add(tableLayoutPanel4, 0, 0);
            tlpAccount.Dock = DockStyle.Fill;
            tlpAccount.Location = new Point(0, 0);
            tlpAccount.Name = "tlpAccount";
            tlpAccount.RowCount = 4;
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 8F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 80F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            tlpAccount.Size = new Size(984, 582);
            tlpAccount.TabIndex = 0;
            // 
            // tlpBottom
            // 
            tlpBottom.ColumnCount = 2;
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.Controls.Add(btnAdd, 1, 0);
            tlpBottom.Controls.Add(txtIP, 0, 0);
            tlpBottom.Dock = DockStyle.Fill;
            tlpBottom.Location = new Point(4, 548);
            tlpBottom.Name = "tlpBottom";
            tlpBottom.RowCount = 1;
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            tlpBottom.Size = new Size(976, 30);
            tlpBottom.TabIndex = 0;
            // 
            // btnAdd
            // 
            btnAdd.Dock = DockStyle.Right;
            btnAdd.Location = new Point(898, 3);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(75, 24);
            btnAdd.TabIndex = 0;
            btnAdd.Text = "刷新";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += btnAdd_Click;
            // 
            // txtIP
            // 
            txtIP.AutoSize = true;
            txtIP.Location = new Point(3, 0);
            txtIP.Name = "txtIP";
            txtIP.Size = new Size(43, 17);
            txtIP.TabIndex = 20;
            txtIP.Text = "label1";
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Controls.Add(panel3, 1, 0);
            tableLayoutPanel2.Controls.Add(panel2, 0, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(4, 513);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Size = new Size(976, 28);
            tableLayoutPanel2.TabIndex = 3;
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
            panel3.Controls.Add(btnLast);
            panel3.Controls.Add(btnFirst);
            panel3.Controls.Add(btnPrev);
            panel3.Controls.Add(btnNext);
            panel3.Controls.Add(lblTo);
            panel3.Controls.Add(txtCurrentPage);
            panel3.Controls.Add(lblPage);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(491, 3);
            panel3.Name = "panel3";
            panel3.Size = new Size(482, 22);
            panel3.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(461, 3);
            label1.Name = "label1";
            label1.Size = new Size(20, 17);
            label1.TabIndex = 34;
            label1.Text = "条";
            // 
            // lblTotalCount
            // 
            lblTotalCount.AutoSize = true;
            lblTotalCount.Location = new Point(421, 3);
            lblTotalCount.Name = "lblTotalCount";
            lblTotalCount.Size = new Size(43, 17);
            lblTotalCount.TabIndex = 33;
            lblTotalCount.Text = "label1";
            // 
            // lblShow2
            // 
            lblShow2.AutoSize = true;
            lblShow2.Location = new Point(270, 3);
            lblShow2.Name = "lblShow2";
            lblShow2.Size = new Size(44, 17);
            lblShow2.TabIndex = 30;
            lblShow2.Text = "条，共";
            // 
            // lblShow
            // 
            lblShow.AutoSize = true;
            lblShow.Location = new Point(197, 3);
            lblShow.Name = "lblShow";
            lblShow.Size = new Size(32, 17);
            lblShow.TabIndex = 28;
            lblShow.Text = "每页";
            // 
            // lblShow3
            // 
            lblShow3.AutoSize = true;
            lblShow3.Location = new Point(363, 3);
            lblShow3.Name = "lblShow3";
            lblShow3.Size = new Size(56, 17);
            lblShow3.TabIndex = 32;
            lblShow3.Text = "页，总计";
            // 
            // lblPageSize
            // 
            lblPageSize.AutoSize = true;
            lblPageSize.Location = new Point(225, 3);
            lblPageSize.Name = "lblPageSize";
            lblPageSize.Size = new Size(43, 17);
            lblPageSize.TabIndex = 29;
            lblPageSize.Text = "label1";
            // 
            // lblTotalPage
            // 
            lblTotalPage.AutoSize = true;
            lblTotalPage.Location = new Point(313, 3);
            lblTotalPage.Name = "lblTotalPage";
            lblTotalPage.Size = new Size(43, 17);
            lblTotalPage.TabIndex = 31;
            lblTotalPage.Text = "label1";
            // 
            // btnLast
            // 
            btnLast.Location = new Point(162, 2);
            btnLast.Name = "btnLast";
            btnLast.Size = new Size(29, 20);
            btnLast.TabIndex = 27;
            btnLast.Text = ">|";
            btnLast.UseVisualStyleBackColor = true;
            // 
            // btnFirst
            // 
            btnFirst.Location = new Point(1, 1);
            btnFirst.Name = "btnFirst";
            btnFirst.Size = new Size(30, 20);
            btnFirst.TabIndex = 21;
            btnFirst.Text = "|<";
            btnFirst.UseVisualStyleBackColor = true;
            // 
            // btnPrev
            // 
            btnPrev.Location = new Point(30, 1);
            btnPrev.Name = "btnPrev";
            btnPrev.Size = new Size(27, 20);
            btnPrev.TabIndex = 22;
            btnPrev.Text = "<";
            btnPrev.UseVisualStyleBackColor = true;
            // 
            // btnNext
            // 
            btnNext.Location = new Point(125, 2);
            btnNext.Name = "btnNext";
            btnNext.Size = new Size(31, 20);
            btnNext.TabIndex = 26;
            btnNext.Text = ">";
            btnNext.UseVisualStyleBackColor = true;
            // 
            // lblTo
            // 
            lblTo.AutoSize = true;
            lblTo.Location = new Point(55, 2);
            lblTo.Name = "lblTo";
            lblTo.Size = new Size(20, 17);
            lblTo.TabIndex = 23;
            lblTo.Text = "第";
            // 
            // txtCurrentPage
            // 
            txtCurrentPage.Location = new Point(75, 1);
            txtCurrentPage.Margin = new Padding(3, 4, 3, 3);
            txtCurrentPage.Name = "txtCurrentPage";
            txtCurrentPage.Size = new Size(32, 23);
            txtCurrentPage.TabIndex = 24;
            // 
            // lblPage
            // 
            lblPage.AutoSize = true;
            lblPage.Location = new Point(108, 2);
            lblPage.Name = "lblPage";
            lblPage.Size = new Size(20, 17);
            lblPage.TabIndex = 25;
            lblPage.Text = "页";
            // 
            // panel2
            // 
            panel2.Controls.Add(panel4);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(3, 3);
            panel2.Name = "panel2";
            panel2.Size = new Size(482, 22);
            panel2.TabIndex = 2;
            // 
            // panel4
            // 
            panel4.Controls.Add(lblSolutionId);
            panel4.Controls.Add(lblOrderId);
            panel4.Controls.Add(lblOrderNo);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(0, 0);
            panel4.Name = "panel4";
            panel4.Size = new Size(482, 22);
            panel4.TabIndex = 1;
            // 
            // lblSolutionId
            // 
            lblSolutionId.AutoSize = true;
            lblSolutionId.Location = new Point(228, 4);
            lblSolutionId.Name = "lblSolutionId";
            lblSolutionId.Size = new Size(0, 17);
            lblSolutionId.TabIndex = 14;
            lblSolutionId.Visible = false;
            // 
            // lblOrderId
            // 
            lblOrderId.AutoSize = true;
            lblOrderId.Location = new Point(221, 4);
            lblOrderId.Name = "lblOrderId";
            lblOrderId.Size = new Size(0, 17);
            lblOrderId.TabIndex = 13;
            lblOrderId.Visible = false;
            // 
            // lblOrderNo
            // 
            lblOrderNo.AutoSize = true;
            lblOrderNo.Location = new Point(220, 4);
            lblOrderNo.Name = "lblOrderNo";
            lblOrderNo.Size = new Size(0, 17);
            lblOrderNo.TabIndex = 12;
            lblOrderNo.Visible = false;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.Controls.Add(ipGridView, 0, 0);
            tableLayoutPanel3.Controls.Add(dtGridView, 1, 0);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(4, 51);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 481F));
            tableLayoutPanel3.Size = new Size(976, 455);
            tableLayoutPanel3.TabIndex = 4;
            // 
            // ipGridView
            // 
            ipGridView.AllowUserToAddRows = false;
            ipGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            ipGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            ipGridView.Columns.AddRange(new DataGridViewColumn[] { deviceIP, deviceID, DeviceBarNo, btnInput, autotested, dataGridViewTextBoxColumn1, Column2 });
            ipGridView.Dock = DockStyle.Fill;
            ipGridView.Location = new Point(3, 3);
            ipGridView.Name = "ipGridView";
            ipGridView.ReadOnly = true;
            ipGridView.RowHeadersWidth = 82;
            ipGridView.RowTemplate.Height = 40;
            ipGridView.Size = new Size(482, 449);
            ipGridView.TabIndex = 4;
            ipGridView.CellContentClick += ipGridView_CellContentClick;
            // 
            // deviceIP
            // 
            deviceIP.DataPropertyName = "DeviceIP";
            deviceIP.HeaderText = "设备IP";
            deviceIP.MinimumWidth = 10;
            deviceIP.Name = "DeviceIP";
            deviceIP.ReadOnly = true;
            // 
            // deviceID
            // 
            deviceID.DataPropertyName = "DeviceID";
            deviceID.HeaderText = "设备ID";
            deviceID.MinimumWidth = 10;
            deviceID.Name = "DeviceID";
            deviceID.ReadOnly = true;
            // 
            // DeviceBarNo
            // 
            DeviceBarNo.DataPropertyName = "DeviceBarNo";
            DeviceBarNo.HeaderText = "条形码";
            DeviceBarNo.MinimumWidth = 10;
            DeviceBarNo.Name = "DeviceBarNo";
            DeviceBarNo.ReadOnly = true;
            // 
            // btnInput
            // 
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = "录入条码";
            btnInput.DefaultCellStyle = dataGridViewCellStyle1;
            btnInput.HeaderText = "录入条码";
            btnInput.MinimumWidth = 10;
            btnInput.Name = "btnInput";
            btnInput.ReadOnly = true;
            btnInput.Resizable = DataGridViewTriState.True;
            btnInput.Text = "录入条码";
            // 
            // autotested
            // 
            autotested.DataPropertyName = "autotested";
            autotested.HeaderText = "autotested";
            autotested.MinimumWidth = 10;
            autotested.Name = "autotested";
            autotested.ReadOnly = true;
            autotested.Visible = false;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.DataPropertyName = "tested";
            dataGridViewTextBoxColumn1.HeaderText = "Column2";
            dataGridViewTextBoxColumn1.MinimumWidth = 10;
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            dataGridViewTextBoxColumn1.Visible = false;
            // 
            // Column2
            // 
            Column2.DataPropertyName = "manuatested";
            Column2.HeaderText = "Column2";
            Column2.MinimumWidth = 10;
            Column2.Name = "Column2";
            Column2.ReadOnly = true;
            Column2.Visible = false;
            // 
            // dtGridView
            // 
            dtGridView.AllowUserToAddRows = false;
            dtGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dtGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView.Columns.AddRange(new DataGridViewColumn[] { Column1, ProductId, btnDelete, Id });
            dtGridView.Dock = DockStyle.Fill;
            dtGridView.Location = new Point(491, 3);
            dtGridView.Name = "dtGridView";
            dtGridView.ReadOnly = true;
            dtGridView.RowHeadersWidth = 82;
            dtGridView.RowTemplate.Height = 40;
            dtGridView.Size = new Size(482, 449);
            dtGridView.TabIndex = 3;
            dtGridView.CellContentClick += dtGridView_CellContentClick;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.Controls.Add(panel1, 0, 0);
            tableLayoutPanel4.Controls.Add(panel5, 1, 0);
            tableLayoutPanel4.Dock = DockStyle.Fill;
            tableLayoutPanel4.Location = new Point(4, 4);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 43F));
            tableLayoutPanel4.Size = new Size(976, 40);
            tableLayoutPanel4.TabIndex = 5;
            // 
            // panel1
            // 
            panel1.Controls.Add(label4);
            panel1.Controls.Add(label2);
            panel1.Location = new Point(3, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(482, 34);
            panel1.TabIndex = 0;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(125, 10);
            label4.Name = "label4";
            label4.Size = new Size(67, 17);
            label4.TabIndex = 1;
            label4.Text = "正在扫描IP";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(5, 10);
            label2.Name = "label2";
            label2.Size = new Size(68, 17);
            label2.TabIndex = 0;
            label2.Text = "局域网设备";
            // 
            // panel5
            // 
            panel5.Controls.Add(label3);
            panel5.Location = new Point(491, 3);
            panel5.Name = "panel5";
            panel5.Size = new Size(200, 34);
            panel5.TabIndex = 1;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(7, 10);
            label3.Name = "label3";
            label3.Size = new Size(68, 17);
            label3.TabIndex = 0;
            label3.Text = "已录入设备";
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
            Column1.DataPropertyName = "BarCode";
            Column1.HeaderText = "条形码";
            Column1.MinimumWidth = 10;
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            // 
            // ProductId
            // 
            ProductId.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ProductId.DataPropertyName = "ProductId";
            ProductId.HeaderText = "机器ID";
            ProductId.MinimumWidth = 10;
            ProductId.Name = "ProductId";
            ProductId.ReadOnly = true;
            // 
            // btnDelete
            // 
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = "删除";
            btnDelete.DefaultCellStyle = dataGridViewCellStyle2;
            btnDelete.HeaderText = "编辑";
            btnDelete.MinimumWidth = 10;
            btnDelete.Name = "btnDelete";
            btnDelete.ReadOnly = true;
            btnDelete.Text = "删除";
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
            // ProducScanForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(984, 582);
            Controls.Add(tlpAccount);
            Name = "ProducScanForm";
            Text = "订单机器";
            FormClosing += ProductForm_FormClosing;
            FormClosed += ProductForm_FormClosed;
            Load += ProudctionMesForm_Load;
            tlpAccount.ResumeLayout(false);
            tlpBottom.ResumeLayout(false);
            tlpBottom.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            panel2.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ipGridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)dtGridView).EndInit();
            tableLayoutPanel4.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            ResumeLayout(false);
        }

        private TableLayoutPanel tlpAccount;
        private TableLayoutPanel tlpBottom;
        private TableLayoutPanel tableLayoutPanel1;
        private Button button1;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel3;
        private Button btnAdd;
        private TableLayoutPanel tableLayoutPanel3;
        private DataGridView dtGridView;
        private DataGridView ipGridView;
        private Panel panel2;
        private Panel panel4;
        private Label txtIP;
        private DataGridViewTextBoxColumn deviceIP;
        private DataGridViewTextBoxColumn deviceID;
        private DataGridViewTextBoxColumn DeviceBarNo;
        private DataGridViewButtonColumn btnInput;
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
        private Label lblTo;
        private TextBox txtCurrentPage;
        private Label lblPage;
        private Label lblSolutionId;
        private Label lblOrderId;
        private Label lblOrderNo;
        private TableLayoutPanel tableLayoutPanel4;
        private Panel panel1;
        private Label label2;
        private Panel panel5;
        private Label label3;
        private DataGridViewTextBoxColumn autotested;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn Column2;
        private Label label4;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn ProductId;
        private DataGridViewButtonColumn btnDelete;
        private DataGridViewTextBoxColumn Id;
    }
}
