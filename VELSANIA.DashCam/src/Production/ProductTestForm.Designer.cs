using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LibVLCSharp.WinForms;
using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTestForm : Form, IMessageReceiver
    {
        private TableLayoutPanel tlpAccount;
        private TableLayoutPanel tlpBottom;
        private Label txtIP;
        private Panel panel5;
        private Button btnSubmit;
        private Button btnAdd;
        private Panel panel1;
        private TextBox textBox1;
        private Button button4;
        private Button button3;
        private Label label1;
        private Label lblFetchType;
        private Label lblDeviceNo;
        private Label lblDeviceIP;
        private Label lblProductId;
        private Label lblDeviceMode;
        private Label lblOrderNo;
        private Label lblOrderId;
        private Button btnClear;
        private Button btnSearch;
        private TextBox txtName;
        private Label label2;
        private Label lblSolutionId;
        private Label lblOder;
        private TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// Read-only, with single full-row selection and no blank new-row line, so the selection is
        /// always one existing device row.
        /// </summary>
        private DataGridView ipGridView;
        private DataGridViewTextBoxColumn DeviceID;
        private DataGridViewTextBoxColumn DeviceBarNo;
        private DataGridViewTextBoxColumn deviceIP;
        private DataGridViewTextBoxColumn autoTested;
        private DataGridViewTextBoxColumn manualTested;
        private DataGridViewTextBoxColumn tested;
        private TableLayoutPanel tableLayoutPanel4;
        private DataGridView dtGridView;
        private DataGridViewTextBoxColumn no;
        private DataGridViewTextBoxColumn 测试内容;
        /// <summary>
        /// The pass column binds to SendCmd, the same property as the hidden SendCmd column.
        /// </summary>
        private DataGridViewTextBoxColumn testvalue;
        private DataGridViewTextBoxColumn testOK;
        /// <summary>
        /// This button column has no bound property, so its cell style's NullValue supplies the
        /// caption on every row.
        /// </summary>
        private DataGridViewButtonColumn btnInput;
        private DataGridViewTextBoxColumn Id;
        private DataGridViewTextBoxColumn SendCmd;
        private Panel panel6;
        private DataGridView dtManual;
        private DataGridViewTextBoxColumn 序号;
        private DataGridViewTextBoxColumn CmdName;
        /// <summary>
        /// Binds to SendCmd, like the hidden SendCmd1 column.
        /// </summary>
        private DataGridViewTextBoxColumn testResult;
        private DataGridViewButtonColumn btncInput;
        private DataGridViewTextBoxColumn TestMode;
        private DataGridViewTextBoxColumn cId;
        /// <summary>
        /// ReturnKey and ReturnValue have no DataPropertyName, so data binding never fills them.
        /// </summary>
        private DataGridViewTextBoxColumn ReturnKey;
        private DataGridViewTextBoxColumn ReturnValue;
        private DataGridViewTextBoxColumn ListenKey;
        private DataGridViewTextBoxColumn ListenValue;
        private DataGridViewTextBoxColumn ImgSrc;
        private DataGridViewTextBoxColumn Param1;
        private DataGridViewTextBoxColumn Param2;
        private DataGridViewTextBoxColumn SendCmd1;
        private DataGridViewTextBoxColumn TestCmdAttr;
        private Panel panel7;
        private Label label4;
        private Panel panel8;
        private Label label3;
        private TableLayoutPanel tableLayoutPanel1;
        private Button button1;
        private Panel panelvideo;
        private Panel panel2;
        private Button button2;
        private Button btnclose;
        private Button btnrtspNo;
        private Button btnrtspOK;
        /// <summary>
        /// The video view starts with no MediaPlayer, so it shows nothing until one is assigned.
        /// </summary>
        private VideoView videoView1;

        /// <summary>
        /// Builds the layout with layout and grid initialisation suspended until the end. The
        /// preview panel is added to the form before tlpAccount, so it stacks in front of the grids
        /// and covers them once made visible; it starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle btnInputCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle btncInputCellStyle = new DataGridViewCellStyle();
            tlpAccount = new TableLayoutPanel();
            tlpBottom = new TableLayoutPanel();
            txtIP = new Label();
            panel5 = new Panel();
            btnSubmit = new Button();
            btnAdd = new Button();
            panel1 = new Panel();
            textBox1 = new TextBox();
            button4 = new Button();
            button3 = new Button();
            label1 = new Label();
            lblFetchType = new Label();
            lblDeviceNo = new Label();
            lblDeviceIP = new Label();
            lblProductId = new Label();
            lblDeviceMode = new Label();
            lblOrderNo = new Label();
            lblOrderId = new Label();
            btnClear = new Button();
            btnSearch = new Button();
            txtName = new TextBox();
            label2 = new Label();
            lblSolutionId = new Label();
            lblOder = new Label();
            tableLayoutPanel3 = new TableLayoutPanel();
            ipGridView = new DataGridView();
            DeviceID = new DataGridViewTextBoxColumn();
            DeviceBarNo = new DataGridViewTextBoxColumn();
            deviceIP = new DataGridViewTextBoxColumn();
            autoTested = new DataGridViewTextBoxColumn();
            manualTested = new DataGridViewTextBoxColumn();
            tested = new DataGridViewTextBoxColumn();
            tableLayoutPanel4 = new TableLayoutPanel();
            dtGridView = new DataGridView();
            no = new DataGridViewTextBoxColumn();
            测试内容 = new DataGridViewTextBoxColumn();
            testvalue = new DataGridViewTextBoxColumn();
            testOK = new DataGridViewTextBoxColumn();
            btnInput = new DataGridViewButtonColumn();
            Id = new DataGridViewTextBoxColumn();
            SendCmd = new DataGridViewTextBoxColumn();
            panel6 = new Panel();
            dtManual = new DataGridView();
            序号 = new DataGridViewTextBoxColumn();
            CmdName = new DataGridViewTextBoxColumn();
            testResult = new DataGridViewTextBoxColumn();
            btncInput = new DataGridViewButtonColumn();
            TestMode = new DataGridViewTextBoxColumn();
            cId = new DataGridViewTextBoxColumn();
            ReturnKey = new DataGridViewTextBoxColumn();
            ReturnValue = new DataGridViewTextBoxColumn();
            ListenKey = new DataGridViewTextBoxColumn();
            ListenValue = new DataGridViewTextBoxColumn();
            ImgSrc = new DataGridViewTextBoxColumn();
            Param1 = new DataGridViewTextBoxColumn();
            Param2 = new DataGridViewTextBoxColumn();
            SendCmd1 = new DataGridViewTextBoxColumn();
            TestCmdAttr = new DataGridViewTextBoxColumn();
            panel7 = new Panel();
            label4 = new Label();
            panel8 = new Panel();
            label3 = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            button1 = new Button();
            panelvideo = new Panel();
            panel2 = new Panel();
            button2 = new Button();
            btnclose = new Button();
            btnrtspNo = new Button();
            btnrtspOK = new Button();
            videoView1 = new VideoView();
            tlpAccount.SuspendLayout();
            tlpBottom.SuspendLayout();
            panel5.SuspendLayout();
            panel1.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            ((ISupportInitialize)ipGridView).BeginInit();
            tableLayoutPanel4.SuspendLayout();
            ((ISupportInitialize)dtGridView).BeginInit();
            panel6.SuspendLayout();
            ((ISupportInitialize)dtManual).BeginInit();
            panel7.SuspendLayout();
            panel8.SuspendLayout();
            panelvideo.SuspendLayout();
            panel2.SuspendLayout();
            ((ISupportInitialize)videoView1).BeginInit();
            SuspendLayout();
            // 
            // tlpAccount
            // 
            tlpAccount.BackColor = SystemColors.Window;
            tlpAccount.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tlpAccount.ColumnCount = 1;
            tlpAccount.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpAccount.Controls.Add(tlpBottom, 0, 2);
            tlpAccount.Controls.Add(panel1, 0, 0);
            tlpAccount.Controls.Add(tableLayoutPanel3, 0, 1);
            tlpAccount.Dock = DockStyle.Fill;
            tlpAccount.Location = new Point(0, 0);
            tlpAccount.Name = "tlpAccount";
            tlpAccount.RowCount = 3;
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 8.510638F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 85.106384F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 6.382979F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpAccount.Size = new Size(1318, 635);
            tlpAccount.TabIndex = 0;
            // 
            // tlpBottom
            // 
            tlpBottom.ColumnCount = 2;
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.Controls.Add(txtIP, 0, 0);
            tlpBottom.Controls.Add(panel5, 1, 0);
            tlpBottom.Dock = DockStyle.Fill;
            tlpBottom.Location = new Point(4, 596);
            tlpBottom.Name = "tlpBottom";
            tlpBottom.RowCount = 1;
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            tlpBottom.Size = new Size(1310, 35);
            tlpBottom.TabIndex = 0;
            tlpBottom.Paint += new PaintEventHandler(tlpBottom_Paint);
            // 
            // txtIP
            // 
            txtIP.AutoSize = true;
            txtIP.Location = new Point(3, 0);
            txtIP.Name = "txtIP";
            txtIP.Size = new Size(0, 17);
            txtIP.TabIndex = 20;
            // 
            // panel5
            // 
            panel5.Controls.Add(btnSubmit);
            panel5.Controls.Add(btnAdd);
            panel5.Dock = DockStyle.Fill;
            panel5.Location = new Point(658, 3);
            panel5.Name = "panel5";
            panel5.Size = new Size(649, 29);
            panel5.TabIndex = 21;
            // 
            // btnSubmit
            // 
            btnSubmit.Location = new Point(379, 1);
            btnSubmit.Name = "btnSubmit";
            btnSubmit.Size = new Size(138, 23);
            btnSubmit.TabIndex = 1;
            btnSubmit.Text = "提交测试结果到服务器";
            btnSubmit.UseVisualStyleBackColor = true;
            btnSubmit.Click += new EventHandler(btnSubmit_Click);
            // 
            // btnAdd
            // 
            btnAdd.Location = new Point(285, 0);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(75, 26);
            btnAdd.TabIndex = 0;
            btnAdd.Text = "停止扫描";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Visible = false;
            btnAdd.Click += new EventHandler(btnAdd_Click);
            // 
            // panel1
            // 
            panel1.Controls.Add(textBox1);
            panel1.Controls.Add(button4);
            panel1.Controls.Add(button3);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(lblFetchType);
            panel1.Controls.Add(lblDeviceNo);
            panel1.Controls.Add(lblDeviceIP);
            panel1.Controls.Add(lblProductId);
            panel1.Controls.Add(lblDeviceMode);
            panel1.Controls.Add(lblOrderNo);
            panel1.Controls.Add(lblOrderId);
            panel1.Controls.Add(btnClear);
            panel1.Controls.Add(btnSearch);
            panel1.Controls.Add(txtName);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(lblSolutionId);
            panel1.Controls.Add(lblOder);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(4, 4);
            panel1.Name = "panel1";
            panel1.Size = new Size(1310, 47);
            panel1.TabIndex = 1;
            // 
            // textBox1
            // 
            textBox1.Location = new Point(1000, 10);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(179, 23);
            textBox1.TabIndex = 20;
            textBox1.Visible = false;
            // 
            // button4
            // 
            button4.Location = new Point(1185, 13);
            button4.Name = "button4";
            button4.Size = new Size(105, 23);
            button4.TabIndex = 19;
            button4.Text = "测试获取DID";
            button4.UseVisualStyleBackColor = true;
            button4.Visible = false;
            button4.Click += new EventHandler(button4_Click);
            // 
            // button3
            // 
            button3.Location = new Point(699, 10);
            button3.Name = "button3";
            button3.Size = new Size(141, 23);
            button3.TabIndex = 18;
            button3.Text = "清空左边表格";
            button3.UseVisualStyleBackColor = true;
            button3.Click += new EventHandler(button3_Click);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(951, 13);
            label1.Name = "label1";
            label1.Size = new Size(43, 17);
            label1.TabIndex = 17;
            label1.Text = "label1";
            // 
            // lblFetchType
            // 
            lblFetchType.AutoSize = true;
            lblFetchType.Location = new Point(806, 19);
            lblFetchType.Name = "lblFetchType";
            lblFetchType.Size = new Size(0, 17);
            lblFetchType.TabIndex = 16;
            lblFetchType.Visible = false;
            // 
            // lblDeviceNo
            // 
            lblDeviceNo.AutoSize = true;
            lblDeviceNo.Location = new Point(846, 16);
            lblDeviceNo.Name = "lblDeviceNo";
            lblDeviceNo.Size = new Size(0, 17);
            lblDeviceNo.TabIndex = 15;
            lblDeviceNo.Visible = false;
            // 
            // lblDeviceIP
            // 
            lblDeviceIP.AutoSize = true;
            lblDeviceIP.Location = new Point(803, 16);
            lblDeviceIP.Name = "lblDeviceIP";
            lblDeviceIP.Size = new Size(0, 17);
            lblDeviceIP.TabIndex = 14;
            lblDeviceIP.Visible = false;
            // 
            // lblProductId
            // 
            lblProductId.AutoSize = true;
            lblProductId.Location = new Point(852, 13);
            lblProductId.Name = "lblProductId";
            lblProductId.Size = new Size(0, 17);
            lblProductId.TabIndex = 13;
            lblProductId.Visible = false;
            // 
            // lblDeviceMode
            // 
            lblDeviceMode.AutoSize = true;
            lblDeviceMode.Location = new Point(750, 10);
            lblDeviceMode.Name = "lblDeviceMode";
            lblDeviceMode.Size = new Size(0, 17);
            lblDeviceMode.TabIndex = 12;
            lblDeviceMode.Visible = false;
            // 
            // lblOrderNo
            // 
            lblOrderNo.AutoSize = true;
            lblOrderNo.Location = new Point(732, 6);
            lblOrderNo.Name = "lblOrderNo";
            lblOrderNo.Size = new Size(0, 17);
            lblOrderNo.TabIndex = 11;
            lblOrderNo.Visible = false;
            // 
            // lblOrderId
            // 
            lblOrderId.AutoSize = true;
            lblOrderId.Location = new Point(707, 8);
            lblOrderId.Name = "lblOrderId";
            lblOrderId.Size = new Size(0, 17);
            lblOrderId.TabIndex = 10;
            lblOrderId.Visible = false;
            // 
            // btnClear
            // 
            btnClear.Location = new Point(555, 7);
            btnClear.Name = "btnClear";
            btnClear.Size = new Size(75, 23);
            btnClear.TabIndex = 9;
            btnClear.Text = "重置";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += new EventHandler(btnClear_Click);
            // 
            // btnSearch
            // 
            btnSearch.Location = new Point(475, 8);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new Size(75, 23);
            btnSearch.TabIndex = 8;
            btnSearch.Text = "查询";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += new EventHandler(btnSearch_Click);
            // 
            // txtName
            // 
            txtName.Location = new Point(285, 10);
            txtName.Name = "txtName";
            txtName.Size = new Size(179, 23);
            txtName.TabIndex = 7;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(227, 13);
            label2.Name = "label2";
            label2.Size = new Size(56, 17);
            label2.TabIndex = 6;
            label2.Text = "条形码：";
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
            // lblOder
            // 
            lblOder.AutoSize = true;
            lblOder.Location = new Point(42, 13);
            lblOder.Name = "lblOder";
            lblOder.Size = new Size(55, 17);
            lblOder.TabIndex = 0;
            lblOder.Text = "Order：";
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 53.147995F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 46.852005F));
            tableLayoutPanel3.Controls.Add(ipGridView, 0, 0);
            tableLayoutPanel3.Controls.Add(tableLayoutPanel4, 1, 0);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(4, 58);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 549F));
            tableLayoutPanel3.Size = new Size(1310, 531);
            tableLayoutPanel3.TabIndex = 4;
            // 
            // ipGridView
            // 
            ipGridView.AllowUserToAddRows = false;
            ipGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            ipGridView.ColumnHeadersHeight = 46;
            ipGridView.Columns.AddRange(new DataGridViewColumn[] { DeviceID, DeviceBarNo, deviceIP, autoTested, manualTested, tested });
            ipGridView.Dock = DockStyle.Fill;
            ipGridView.Location = new Point(3, 3);
            ipGridView.MultiSelect = false;
            ipGridView.Name = "ipGridView";
            ipGridView.ReadOnly = true;
            ipGridView.RowHeadersWidth = 82;
            ipGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            ipGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            ipGridView.Size = new Size(690, 525);
            ipGridView.TabIndex = 3;
            ipGridView.CellContentClick += new DataGridViewCellEventHandler(ipGridView_CellContentClick);
            ipGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(ipGridView_CellFormatting);
            ipGridView.CellMouseClick += new DataGridViewCellMouseEventHandler(ipGridView_CellMouseClick);
            ipGridView.DataError += new DataGridViewDataErrorEventHandler(ipGridView_DataError);
            ipGridView.SelectionChanged += new EventHandler(ipGridView_SelectionChanged);
            // 
            // DeviceID
            // 
            DeviceID.DataPropertyName = "DeviceID";
            DeviceID.FillWeight = 150F;
            DeviceID.HeaderText = "机器ID";
            DeviceID.MinimumWidth = 10;
            DeviceID.Name = "DeviceID";
            DeviceID.ReadOnly = true;
            // 
            // DeviceBarNo
            // 
            DeviceBarNo.DataPropertyName = "DeviceBarNo";
            DeviceBarNo.HeaderText = "条形码";
            DeviceBarNo.MinimumWidth = 10;
            DeviceBarNo.Name = "DeviceBarNo";
            DeviceBarNo.ReadOnly = true;
            // 
            // deviceIP
            // 
            deviceIP.DataPropertyName = "DeviceIP";
            deviceIP.FillWeight = 90F;
            deviceIP.HeaderText = "设备IP";
            deviceIP.MinimumWidth = 10;
            deviceIP.Name = "DeviceIP";
            deviceIP.ReadOnly = true;
            // 
            // autoTested
            // 
            autoTested.DataPropertyName = "AutoTested";
            autoTested.FillWeight = 80F;
            autoTested.HeaderText = "自动测试";
            autoTested.MinimumWidth = 10;
            autoTested.Name = "autotested";
            autoTested.ReadOnly = true;
            // 
            // manualTested
            // 
            manualTested.DataPropertyName = "ManualTested";
            manualTested.FillWeight = 80F;
            manualTested.HeaderText = "人工测试";
            manualTested.MinimumWidth = 10;
            manualTested.Name = "manualTested";
            manualTested.ReadOnly = true;
            // 
            // tested
            // 
            tested.DataPropertyName = "Tested";
            tested.FillWeight = 90F;
            tested.HeaderText = "测试结果";
            tested.MinimumWidth = 10;
            tested.Name = "tested";
            tested.ReadOnly = true;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 85F));
            tableLayoutPanel4.Controls.Add(dtGridView, 1, 0);
            tableLayoutPanel4.Controls.Add(panel6, 1, 1);
            tableLayoutPanel4.Controls.Add(panel7, 0, 1);
            tableLayoutPanel4.Controls.Add(panel8, 0, 0);
            tableLayoutPanel4.Dock = DockStyle.Fill;
            tableLayoutPanel4.Location = new Point(699, 3);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 2;
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.Size = new Size(608, 525);
            tableLayoutPanel4.TabIndex = 4;
            // 
            // dtGridView
            // 
            dtGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dtGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView.Columns.AddRange(new DataGridViewColumn[] { no, 测试内容, testvalue, testOK, btnInput, Id, SendCmd });
            dtGridView.Dock = DockStyle.Fill;
            dtGridView.Location = new Point(95, 4);
            dtGridView.Name = "dtGridView";
            dtGridView.ReadOnly = true;
            dtGridView.RowHeadersWidth = 50;
            dtGridView.Size = new Size(509, 255);
            dtGridView.TabIndex = 4;
            dtGridView.CellContentClick += new DataGridViewCellEventHandler(dtGridView_CellContentClick);
            dtGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(dtGridView_CellFormatting);
            // 
            // no
            // 
            no.DataPropertyName = "OrderSort";
            no.HeaderText = "序号";
            no.MinimumWidth = 70;
            no.Name = "no";
            no.ReadOnly = true;
            no.Visible = false;
            // 
            // 测试内容
            // 
            测试内容.DataPropertyName = "CmdName";
            测试内容.HeaderText = "测试项";
            测试内容.MinimumWidth = 105;
            测试内容.Name = "测试内容";
            测试内容.ReadOnly = true;
            // 
            // testvalue
            // 
            testvalue.DataPropertyName = "CmdValue";
            testvalue.HeaderText = "数据";
            testvalue.MinimumWidth = 100;
            testvalue.Name = "testvalue";
            testvalue.ReadOnly = true;
            // 
            // testOK
            // 
            testOK.DataPropertyName = "SendCmd";
            testOK.HeaderText = "是否通过";
            testOK.MinimumWidth = 50;
            testOK.Name = "testOK";
            testOK.ReadOnly = true;
            // 
            // btnInput
            // 
            btnInputCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            btnInputCellStyle.NullValue = "重新测试";
            btnInput.DefaultCellStyle = btnInputCellStyle;
            btnInput.HeaderText = "重新测试";
            btnInput.MinimumWidth = 10;
            btnInput.Name = "btnInput";
            btnInput.ReadOnly = true;
            btnInput.Resizable = DataGridViewTriState.True;
            btnInput.Text = "重新测试";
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
            // SendCmd
            // 
            SendCmd.DataPropertyName = "SendCmd";
            SendCmd.HeaderText = "SendCmd";
            SendCmd.MinimumWidth = 10;
            SendCmd.Name = "SendCmd";
            SendCmd.ReadOnly = true;
            SendCmd.Visible = false;
            // 
            // panel6
            // 
            panel6.Controls.Add(dtManual);
            panel6.Dock = DockStyle.Fill;
            panel6.Location = new Point(95, 266);
            panel6.Name = "panel6";
            panel6.Size = new Size(509, 255);
            panel6.TabIndex = 8;
            // 
            // dtManual
            // 
            dtManual.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dtManual.ColumnHeadersHeight = 46;
            dtManual.Columns.AddRange(new DataGridViewColumn[] { 序号, CmdName, testResult, btncInput, TestMode, cId, ReturnKey, ReturnValue, ListenKey, ListenValue, ImgSrc, Param1, Param2, SendCmd1, TestCmdAttr });
            dtManual.Dock = DockStyle.Fill;
            dtManual.Location = new Point(0, 0);
            dtManual.Name = "dtManual";
            dtManual.ReadOnly = true;
            dtManual.RowHeadersWidth = 50;
            dtManual.Size = new Size(509, 255);
            dtManual.TabIndex = 7;
            dtManual.CellContentClick += new DataGridViewCellEventHandler(dtManual_CellContentClick);
            dtManual.CellFormatting += new DataGridViewCellFormattingEventHandler(dtManual_CellFormatting);
            // 
            // 序号
            // 
            序号.DataPropertyName = "OrderSort";
            序号.FillWeight = 60F;
            序号.HeaderText = "序号";
            序号.MinimumWidth = 10;
            序号.Name = "序号";
            序号.ReadOnly = true;
            // 
            // CmdName
            // 
            CmdName.DataPropertyName = "CmdName";
            CmdName.FillWeight = 192F;
            CmdName.HeaderText = "测试项";
            CmdName.MinimumWidth = 10;
            CmdName.Name = "CmdName";
            CmdName.ReadOnly = true;
            // 
            // testResult
            // 
            testResult.DataPropertyName = "SendCmd";
            testResult.FillWeight = 80F;
            testResult.HeaderText = "是否通过";
            testResult.MinimumWidth = 10;
            testResult.Name = "testResult";
            testResult.ReadOnly = true;
            // 
            // btncInput
            // 
            btncInputCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            btncInputCellStyle.NullValue = "重新测试";
            btncInput.DefaultCellStyle = btncInputCellStyle;
            btncInput.HeaderText = "重新测试";
            btncInput.MinimumWidth = 10;
            btncInput.Name = "btncInput";
            btncInput.ReadOnly = true;
            btncInput.Resizable = DataGridViewTriState.True;
            btncInput.Text = "重新测试";
            // 
            // TestMode
            // 
            TestMode.DataPropertyName = "TestMode";
            TestMode.HeaderText = "TestMode";
            TestMode.MinimumWidth = 10;
            TestMode.Name = "TestMode";
            TestMode.ReadOnly = true;
            TestMode.Visible = false;
            // 
            // cId
            // 
            cId.DataPropertyName = "Id";
            cId.HeaderText = "cId";
            cId.MinimumWidth = 10;
            cId.Name = "cId";
            cId.ReadOnly = true;
            cId.Visible = false;
            // 
            // ReturnKey
            // 
            ReturnKey.HeaderText = "ReturnKey";
            ReturnKey.MinimumWidth = 10;
            ReturnKey.Name = "ReturnKey";
            ReturnKey.ReadOnly = true;
            ReturnKey.ToolTipText = "ReturnKey";
            ReturnKey.Visible = false;
            // 
            // ReturnValue
            // 
            ReturnValue.HeaderText = "ReturnValue";
            ReturnValue.MinimumWidth = 10;
            ReturnValue.Name = "ReturnValue";
            ReturnValue.ReadOnly = true;
            ReturnValue.ToolTipText = "ReturnValue";
            ReturnValue.Visible = false;
            // 
            // ListenKey
            // 
            ListenKey.DataPropertyName = "ListenKey";
            ListenKey.HeaderText = "ListenKey";
            ListenKey.MinimumWidth = 10;
            ListenKey.Name = "ListenKey";
            ListenKey.ReadOnly = true;
            ListenKey.Visible = false;
            // 
            // ListenValue
            // 
            ListenValue.DataPropertyName = "ListenValue";
            ListenValue.HeaderText = "ListenValue";
            ListenValue.MinimumWidth = 10;
            ListenValue.Name = "ListenValue";
            ListenValue.ReadOnly = true;
            ListenValue.Visible = false;
            // 
            // ImgSrc
            // 
            ImgSrc.DataPropertyName = "ImgSrc";
            ImgSrc.HeaderText = "ImgSrc";
            ImgSrc.MinimumWidth = 10;
            ImgSrc.Name = "ImgSrc";
            ImgSrc.ReadOnly = true;
            ImgSrc.Visible = false;
            // 
            // Param1
            // 
            Param1.DataPropertyName = "Param1";
            Param1.HeaderText = "Param1";
            Param1.MinimumWidth = 10;
            Param1.Name = "Param1";
            Param1.ReadOnly = true;
            Param1.Visible = false;
            // 
            // Param2
            // 
            Param2.DataPropertyName = "Param2";
            Param2.HeaderText = "Param2";
            Param2.MinimumWidth = 10;
            Param2.Name = "Param2";
            Param2.ReadOnly = true;
            Param2.Visible = false;
            // 
            // SendCmd1
            // 
            SendCmd1.DataPropertyName = "SendCmd";
            SendCmd1.HeaderText = "SendCmd1";
            SendCmd1.MinimumWidth = 10;
            SendCmd1.Name = "SendCmd1";
            SendCmd1.ReadOnly = true;
            SendCmd1.Visible = false;
            // 
            // TestCmdAttr
            // 
            TestCmdAttr.DataPropertyName = "CmdAttr";
            TestCmdAttr.HeaderText = "TestCmdAttr";
            TestCmdAttr.Name = "TestCmdAttr";
            TestCmdAttr.ReadOnly = true;
            TestCmdAttr.Visible = false;
            // 
            // panel7
            // 
            panel7.Controls.Add(label4);
            panel7.Dock = DockStyle.Fill;
            panel7.Location = new Point(4, 266);
            panel7.Name = "panel7";
            panel7.Size = new Size(84, 255);
            panel7.TabIndex = 9;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(3, 90);
            label4.Name = "label4";
            label4.Size = new Size(56, 17);
            label4.TabIndex = 1;
            label4.Text = "手动测试";
            label4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panel8
            // 
            panel8.Controls.Add(label3);
            panel8.Dock = DockStyle.Fill;
            panel8.Location = new Point(4, 4);
            panel8.Name = "panel8";
            panel8.Size = new Size(84, 255);
            panel8.TabIndex = 10;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(3, 102);
            label3.Name = "label3";
            label3.Size = new Size(56, 17);
            label3.TabIndex = 0;
            label3.Text = "自动测试";
            label3.TextAlign = ContentAlignment.MiddleCenter;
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
            // panelvideo
            // 
            panelvideo.BackColor = Color.Black;
            panelvideo.Controls.Add(panel2);
            panelvideo.Controls.Add(videoView1);
            panelvideo.Location = new Point(8, 106);
            panelvideo.Name = "panelvideo";
            panelvideo.Size = new Size(690, 519);
            panelvideo.TabIndex = 10;
            panelvideo.Visible = false;
            // 
            // panel2
            // 
            panel2.Controls.Add(button2);
            panel2.Controls.Add(btnclose);
            panel2.Controls.Add(btnrtspNo);
            panel2.Controls.Add(btnrtspOK);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(0, 472);
            panel2.Name = "panel2";
            panel2.Size = new Size(690, 47);
            panel2.TabIndex = 11;
            // 
            // button2
            // 
            button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button2.Location = new Point(563, 12);
            button2.Name = "button2";
            button2.Size = new Size(72, 23);
            button2.TabIndex = 9;
            button2.Text = "全屏幕";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(button2_Click);
            // 
            // btnclose
            // 
            btnclose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnclose.Location = new Point(456, 12);
            btnclose.Name = "btnclose";
            btnclose.Size = new Size(79, 23);
            btnclose.TabIndex = 8;
            btnclose.Text = "关闭预览";
            btnclose.UseVisualStyleBackColor = true;
            btnclose.Click += new EventHandler(btnclose_Click);
            // 
            // btnrtspNo
            // 
            btnrtspNo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnrtspNo.ForeColor = Color.Red;
            btnrtspNo.Location = new Point(235, 12);
            btnrtspNo.Name = "btnrtspNo";
            btnrtspNo.Size = new Size(106, 23);
            btnrtspNo.TabIndex = 7;
            btnrtspNo.Text = "视频测试不通过";
            btnrtspNo.UseVisualStyleBackColor = true;
            btnrtspNo.Click += new EventHandler(btnrtspNo_Click);
            // 
            // btnrtspOK
            // 
            btnrtspOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnrtspOK.Location = new Point(56, 12);
            btnrtspOK.Name = "btnrtspOK";
            btnrtspOK.Size = new Size(96, 23);
            btnrtspOK.TabIndex = 6;
            btnrtspOK.Text = "视频测试通过";
            btnrtspOK.UseVisualStyleBackColor = true;
            btnrtspOK.Click += new EventHandler(btnrtspOK_Click);
            // 
            // videoView1
            // 
            videoView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            videoView1.BackColor = Color.Black;
            videoView1.Location = new Point(0, 3);
            videoView1.MediaPlayer = null;
            videoView1.Name = "videoView1";
            videoView1.Size = new Size(686, 463);
            videoView1.TabIndex = 2;
            videoView1.Text = "videoView1";
            videoView1.MouseDoubleClick += new MouseEventHandler(videoView1_MouseDoubleClick);
            // 
            // ProductTestForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1318, 635);
            Controls.Add(panelvideo);
            Controls.Add(tlpAccount);
            KeyPreview = true;
            Name = "ProductTestForm";
            Text = "生产测试  Example Labs (技术支持电话：000-0000-0000)";
            WindowState = FormWindowState.Maximized;
            FormClosing += new FormClosingEventHandler(ProductTestForm_FormClosing);
            FormClosed += new FormClosedEventHandler(ProductTestForm_FormClosed);
            Load += new EventHandler(ProudctionMesForm_Load);
            Shown += new EventHandler(ProductTestForm_Shown);
            KeyDown += new KeyEventHandler(ProductTestForm_KeyDown);
            Resize += new EventHandler(ProductTestForm_Resize);
            tlpAccount.ResumeLayout(false);
            tlpBottom.ResumeLayout(false);
            tlpBottom.PerformLayout();
            panel5.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            ((ISupportInitialize)ipGridView).EndInit();
            tableLayoutPanel4.ResumeLayout(false);
            ((ISupportInitialize)dtGridView).EndInit();
            panel6.ResumeLayout(false);
            ((ISupportInitialize)dtManual).EndInit();
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            panel8.ResumeLayout(false);
            panel8.PerformLayout();
            panelvideo.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ((ISupportInitialize)videoView1).EndInit();
            ResumeLayout(false);
        }
    }
}
