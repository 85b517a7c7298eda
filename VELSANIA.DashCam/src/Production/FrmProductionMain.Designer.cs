namespace VELSANIA.DashCam.Production
{
    partial class FrmProductionMain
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
            treeLeft = new TreeView();
            panelTop = new Panel();
            lblOrder = new Label();
            btnFinish = new Button();
            btnStatistics = new Button();
            btnRefresh = new Button();
            dtGridView = new DataGridView();
            OrderSort = new DataGridViewTextBoxColumn();
            ProcessName = new DataGridViewTextBoxColumn();
            ProcessTypeName = new DataGridViewTextBoxColumn();
            LeaderName = new DataGridViewTextBoxColumn();
            btnTest = new DataGridViewButtonColumn();
            ProcessId = new DataGridViewTextBoxColumn();
            panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView).BeginInit();
            SuspendLayout();
            // 
            // treeLeft
            // 
            treeLeft.Dock = DockStyle.Left;
            treeLeft.HideSelection = false;
            treeLeft.Name = "treeLeft";
            treeLeft.Width = 220;
            treeLeft.AfterSelect += treeLeft_AfterSelect;
            // 
            // panelTop
            // 
            panelTop.Controls.Add(lblOrder);
            panelTop.Controls.Add(btnFinish);
            panelTop.Controls.Add(btnStatistics);
            panelTop.Controls.Add(btnRefresh);
            panelTop.Dock = DockStyle.Top;
            panelTop.Size = new Size(880, 50);
            panelTop.Name = "panelTop";
            // 
            // lblOrder
            // 
            lblOrder.AutoSize = true;
            lblOrder.Location = new Point(10, 17);
            lblOrder.Name = "lblOrder";
            lblOrder.Text = "订单：";
            // 
            // btnFinish
            // 
            btnFinish.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnFinish.Location = new Point(560, 10);
            btnFinish.Name = "btnFinish";
            btnFinish.Size = new Size(100, 30);
            btnFinish.Text = "完成订单";
            btnFinish.Click += btnFinish_Click;
            // 
            // btnStatistics
            // 
            btnStatistics.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnStatistics.Location = new Point(670, 10);
            btnStatistics.Name = "btnStatistics";
            btnStatistics.Size = new Size(100, 30);
            btnStatistics.Text = "工序统计";
            btnStatistics.Click += btnStatistics_Click;
            // 
            // btnRefresh
            // 
            btnRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRefresh.Location = new Point(780, 10);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new Size(100, 30);
            btnRefresh.Text = "刷新";
            btnRefresh.Click += btnRefresh_Click;
            // 
            // dtGridView
            // 
            dtGridView.AllowUserToAddRows = false;
            dtGridView.AllowUserToDeleteRows = false;
            dtGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dtGridView.Columns.AddRange(new DataGridViewColumn[] { OrderSort, ProcessName, ProcessTypeName, LeaderName, btnTest, ProcessId });
            dtGridView.Dock = DockStyle.Fill;
            dtGridView.Name = "dtGridView";
            dtGridView.ReadOnly = true;
            dtGridView.RowHeadersVisible = false;
            dtGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dtGridView.CellContentClick += dtGridView_CellContentClick;
            dtGridView.CellFormatting += dtGridView_CellFormatting;
            // 
            // OrderSort
            // 
            OrderSort.DataPropertyName = "OrderSort";
            OrderSort.HeaderText = "排序";
            OrderSort.Name = "OrderSort";
            // 
            // ProcessName
            // 
            ProcessName.DataPropertyName = "ProcessName";
            ProcessName.HeaderText = "工序名称";
            ProcessName.Name = "ProcessName";
            // 
            // ProcessTypeName
            // 
            ProcessTypeName.DataPropertyName = "ProcessType";
            ProcessTypeName.HeaderText = "工序类型";
            ProcessTypeName.Name = "ProcessTypeName";
            // 
            // LeaderName
            // 
            LeaderName.DataPropertyName = "LeaderName";
            LeaderName.HeaderText = "负责人";
            LeaderName.Name = "LeaderName";
            // 
            // btnTest
            // 
            btnTest.HeaderText = "测试";
            btnTest.Name = "btnTest";
            btnTest.Text = "测试";
            btnTest.UseColumnTextForButtonValue = true;
            // 
            // ProcessId
            // 
            ProcessId.DataPropertyName = "ProcessId";
            ProcessId.HeaderText = "Id";
            ProcessId.Name = "ProcessId";
            ProcessId.Visible = false;
            // 
            // FrmProductionMain
            // 
            ClientSize = new Size(1100, 650);
            Controls.Add(dtGridView);
            Controls.Add(panelTop);
            Controls.Add(treeLeft);
            Name = "FrmProductionMain";
            Text = "生产管理";
            FormClosing += FrmProductionMain_FormClosing;
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private TreeView treeLeft;
        private Panel panelTop;
        private Label lblOrder;
        private Button btnFinish;
        private Button btnStatistics;
        private Button btnRefresh;
        private DataGridView dtGridView;
        private DataGridViewTextBoxColumn OrderSort;
        private DataGridViewTextBoxColumn ProcessName;
        private DataGridViewTextBoxColumn ProcessTypeName;
        private DataGridViewTextBoxColumn LeaderName;
        private DataGridViewButtonColumn btnTest;
        private DataGridViewTextBoxColumn ProcessId;
    }
}
