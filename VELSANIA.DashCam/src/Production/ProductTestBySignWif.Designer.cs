namespace VELSANIA.DashCam.Production
{
    partial class ProductTestBySignWif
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tlpAccount = new System.Windows.Forms.TableLayoutPanel();
            this.tlpBottom = new System.Windows.Forms.TableLayoutPanel();
            this.txtIP = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblFetchType = new System.Windows.Forms.Label();
            this.lblDeviceNo = new System.Windows.Forms.Label();
            this.lblDeviceIP = new System.Windows.Forms.Label();
            this.lblProductId = new System.Windows.Forms.Label();
            this.lblDeviceMode = new System.Windows.Forms.Label();
            this.lblOrderNo = new System.Windows.Forms.Label();
            this.lblOrderId = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblSolutionId = new System.Windows.Forms.Label();
            this.lblOder = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.ipGridView = new System.Windows.Forms.DataGridView();
            this.DeviceID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceIP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.autoTested = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.manualTested = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tested = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceConect = new System.Windows.Forms.DataGridViewButtonColumn();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.dtGridView = new System.Windows.Forms.DataGridView();
            this.no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.autoCmdName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testvalue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnInput = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SendCmd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmdAttr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.autoReturnKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.autoReturnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Param3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.autoSendCmd1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.autoListenValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.autoListenKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel6 = new System.Windows.Forms.Panel();
            this.dtManual = new System.Windows.Forms.DataGridView();
            this.序号 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CmdName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btncInput = new System.Windows.Forms.DataGridViewButtonColumn();
            this.TestMode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReturnKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReturnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.manualcmdAttr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListenKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListenValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ImgSrc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Param1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Param2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SendCmd1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.button1 = new System.Windows.Forms.Button();
            this.panelvideo = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.btnclose = new System.Windows.Forms.Button();
            this.btnrtspNo = new System.Windows.Forms.Button();
            this.btnrtspOK = new System.Windows.Forms.Button();
            this.videoView1 = new LibVLCSharp.WinForms.VideoView();
            this.WifiTimer = new System.Windows.Forms.Timer(this.components);
            this.tlpAccount.SuspendLayout();
            this.tlpBottom.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ipGridView)).BeginInit();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView)).BeginInit();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtManual)).BeginInit();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panelvideo.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpAccount
            // 
            this.tlpAccount.BackColor = System.Drawing.SystemColors.Window;
            this.tlpAccount.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tlpAccount.ColumnCount = 1;
            this.tlpAccount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAccount.Controls.Add(this.tlpBottom, 0, 2);
            this.tlpAccount.Controls.Add(this.panel1, 0, 0);
            this.tlpAccount.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tlpAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAccount.Location = new System.Drawing.Point(0, 0);
            this.tlpAccount.Name = "tlpAccount";
            this.tlpAccount.RowCount = 3;
            this.tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8.510638F));
            this.tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 85.106384F));
            this.tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.382979F));
            this.tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpAccount.Size = new System.Drawing.Size(1318, 635);
            this.tlpAccount.TabIndex = 0;
            // 
            // tlpBottom
            // 
            this.tlpBottom.ColumnCount = 2;
            this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpBottom.Controls.Add(this.txtIP, 0, 0);
            this.tlpBottom.Controls.Add(this.panel5, 1, 0);
            this.tlpBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpBottom.Location = new System.Drawing.Point(4, 596);
            this.tlpBottom.Name = "tlpBottom";
            this.tlpBottom.RowCount = 1;
            this.tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tlpBottom.Size = new System.Drawing.Size(1310, 35);
            this.tlpBottom.TabIndex = 0;
            this.tlpBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.tlpBottom_Paint);
            // 
            // txtIP
            // 
            this.txtIP.AutoSize = true;
            this.txtIP.Location = new System.Drawing.Point(3, 0);
            this.txtIP.Name = "txtIP";
            this.txtIP.Size = new System.Drawing.Size(0, 17);
            this.txtIP.TabIndex = 20;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btnSubmit);
            this.panel5.Controls.Add(this.btnAdd);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(658, 3);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(649, 29);
            this.panel5.TabIndex = 21;
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(379, 1);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(138, 23);
            this.btnSubmit.TabIndex = 1;
            this.btnSubmit.Text = "提交测试结果到服务器";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(285, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 26);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "停止扫描";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Visible = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button3);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lblFetchType);
            this.panel1.Controls.Add(this.lblDeviceNo);
            this.panel1.Controls.Add(this.lblDeviceIP);
            this.panel1.Controls.Add(this.lblProductId);
            this.panel1.Controls.Add(this.lblDeviceMode);
            this.panel1.Controls.Add(this.lblOrderNo);
            this.panel1.Controls.Add(this.lblOrderId);
            this.panel1.Controls.Add(this.btnClear);
            this.panel1.Controls.Add(this.btnSearch);
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.lblSolutionId);
            this.panel1.Controls.Add(this.lblOder);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1310, 47);
            this.panel1.TabIndex = 1;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(699, 5);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(126, 23);
            this.button3.TabIndex = 18;
            this.button3.Text = "连接互联网服务器";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1141, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 17);
            this.label1.TabIndex = 17;
            this.label1.Text = "label1";
            // 
            // lblFetchType
            // 
            this.lblFetchType.AutoSize = true;
            this.lblFetchType.Location = new System.Drawing.Point(806, 19);
            this.lblFetchType.Name = "lblFetchType";
            this.lblFetchType.Size = new System.Drawing.Size(0, 17);
            this.lblFetchType.TabIndex = 16;
            this.lblFetchType.Visible = false;
            // 
            // lblDeviceNo
            // 
            this.lblDeviceNo.AutoSize = true;
            this.lblDeviceNo.Location = new System.Drawing.Point(846, 16);
            this.lblDeviceNo.Name = "lblDeviceNo";
            this.lblDeviceNo.Size = new System.Drawing.Size(0, 17);
            this.lblDeviceNo.TabIndex = 15;
            this.lblDeviceNo.Visible = false;
            // 
            // lblDeviceIP
            // 
            this.lblDeviceIP.AutoSize = true;
            this.lblDeviceIP.Location = new System.Drawing.Point(803, 16);
            this.lblDeviceIP.Name = "lblDeviceIP";
            this.lblDeviceIP.Size = new System.Drawing.Size(0, 17);
            this.lblDeviceIP.TabIndex = 14;
            this.lblDeviceIP.Visible = false;
            // 
            // lblProductId
            // 
            this.lblProductId.AutoSize = true;
            this.lblProductId.Location = new System.Drawing.Point(852, 13);
            this.lblProductId.Name = "lblProductId";
            this.lblProductId.Size = new System.Drawing.Size(0, 17);
            this.lblProductId.TabIndex = 13;
            this.lblProductId.Visible = false;
            // 
            // lblDeviceMode
            // 
            this.lblDeviceMode.AutoSize = true;
            this.lblDeviceMode.Location = new System.Drawing.Point(750, 10);
            this.lblDeviceMode.Name = "lblDeviceMode";
            this.lblDeviceMode.Size = new System.Drawing.Size(0, 17);
            this.lblDeviceMode.TabIndex = 12;
            this.lblDeviceMode.Visible = false;
            // 
            // lblOrderNo
            // 
            this.lblOrderNo.AutoSize = true;
            this.lblOrderNo.Location = new System.Drawing.Point(732, 6);
            this.lblOrderNo.Name = "lblOrderNo";
            this.lblOrderNo.Size = new System.Drawing.Size(0, 17);
            this.lblOrderNo.TabIndex = 11;
            this.lblOrderNo.Visible = false;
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
            this.btnClear.Location = new System.Drawing.Point(555, 7);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 9;
            this.btnClear.Text = "重置";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(475, 8);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 8;
            this.btnSearch.Text = "查询";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(285, 10);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(179, 23);
            this.txtName.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(227, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 17);
            this.label2.TabIndex = 6;
            this.label2.Text = "机器wifi：";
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
            this.lblOder.Location = new System.Drawing.Point(42, 13);
            this.lblOder.Name = "lblOder";
            this.lblOder.Size = new System.Drawing.Size(55, 17);
            this.lblOder.TabIndex = 0;
            this.lblOder.Text = "Order：";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 53.147995F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 46.852005F));
            this.tableLayoutPanel3.Controls.Add(this.ipGridView, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel4, 1, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(4, 58);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 549F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(1310, 531);
            this.tableLayoutPanel3.TabIndex = 4;
            // 
            // ipGridView
            // 
            this.ipGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ipGridView.ColumnHeadersHeight = 50;
            this.ipGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DeviceID,
            this.deviceIP,
            this.autoTested,
            this.manualTested,
            this.tested,
            this.deviceConect});
            this.ipGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipGridView.Location = new System.Drawing.Point(3, 3);
            this.ipGridView.MultiSelect = false;
            this.ipGridView.Name = "ipGridView";
            this.ipGridView.ReadOnly = true;
            this.ipGridView.RowHeadersWidth = 20;
            this.ipGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.ipGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ipGridView.Size = new System.Drawing.Size(690, 525);
            this.ipGridView.TabIndex = 3;
            this.ipGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ipGridView_CellContentClick);
            this.ipGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.ipGridView_CellFormatting);
            this.ipGridView.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.ipGridView_CellMouseClick);
            // 
            // DeviceID
            // 
            this.DeviceID.DataPropertyName = "DeviceID";
            this.DeviceID.FillWeight = 30F;
            this.DeviceID.HeaderText = "机器wifi";
            this.DeviceID.MinimumWidth = 10;
            this.DeviceID.Name = "DeviceID";
            this.DeviceID.ReadOnly = true;
            // 
            // deviceIP
            // 
            this.deviceIP.DataPropertyName = "DeviceIP";
            this.deviceIP.FillWeight = 10F;
            this.deviceIP.HeaderText = "wifi信号量";
            this.deviceIP.MinimumWidth = 10;
            this.deviceIP.Name = "deviceIP";
            this.deviceIP.ReadOnly = true;
            // 
            // autoTested
            // 
            this.autoTested.DataPropertyName = "AutoTested";
            this.autoTested.FillWeight = 10F;
            this.autoTested.HeaderText = "自动测试";
            this.autoTested.MinimumWidth = 10;
            this.autoTested.Name = "autoTested";
            this.autoTested.ReadOnly = true;
            // 
            // manualTested
            // 
            this.manualTested.DataPropertyName = "ManualTested";
            this.manualTested.FillWeight = 10F;
            this.manualTested.HeaderText = "人工测试";
            this.manualTested.MinimumWidth = 10;
            this.manualTested.Name = "manualTested";
            this.manualTested.ReadOnly = true;
            // 
            // tested
            // 
            this.tested.DataPropertyName = "Tested";
            this.tested.FillWeight = 10F;
            this.tested.HeaderText = "测试结果";
            this.tested.MinimumWidth = 10;
            this.tested.Name = "tested";
            this.tested.ReadOnly = true;
            // 
            // deviceConect
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = "连接测试";
            this.deviceConect.DefaultCellStyle = dataGridViewCellStyle1;
            this.deviceConect.FillWeight = 30F;
            this.deviceConect.HeaderText = " 连接测试";
            this.deviceConect.Name = "deviceConect";
            this.deviceConect.ReadOnly = true;
            this.deviceConect.Text = " 连接测试";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 85F));
            this.tableLayoutPanel4.Controls.Add(this.dtGridView, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.panel6, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.panel7, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.panel8, 0, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(699, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(608, 525);
            this.tableLayoutPanel4.TabIndex = 4;
            // 
            // dtGridView
            // 
            this.dtGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtGridView.ColumnHeadersHeight = 50;
            this.dtGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.no,
            this.autoCmdName,
            this.testvalue,
            this.testOK,
            this.btnInput,
            this.Id,
            this.SendCmd,
            this.cmdAttr,
            this.autoReturnKey,
            this.autoReturnValue,
            this.Param3,
            this.autoSendCmd1,
            this.autoListenValue,
            this.autoListenKey});
            this.dtGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGridView.Location = new System.Drawing.Point(95, 4);
            this.dtGridView.Name = "dtGridView";
            this.dtGridView.ReadOnly = true;
            this.dtGridView.RowHeadersWidth = 20;
            this.dtGridView.Size = new System.Drawing.Size(509, 255);
            this.dtGridView.TabIndex = 4;
            this.dtGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGridView_CellContentClick);
            this.dtGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtGridView_CellFormatting);
            // 
            // no
            // 
            this.no.DataPropertyName = "OrderSort";
            this.no.HeaderText = "序号";
            this.no.MinimumWidth = 70;
            this.no.Name = "no";
            this.no.ReadOnly = true;
            this.no.Visible = false;
            // 
            // autoCmdName
            // 
            this.autoCmdName.DataPropertyName = "CmdName";
            this.autoCmdName.HeaderText = "测试项";
            this.autoCmdName.MinimumWidth = 105;
            this.autoCmdName.Name = "autoCmdName";
            this.autoCmdName.ReadOnly = true;
            // 
            // testvalue
            // 
            this.testvalue.DataPropertyName = "CmdValue";
            this.testvalue.HeaderText = "数据";
            this.testvalue.MinimumWidth = 100;
            this.testvalue.Name = "testvalue";
            this.testvalue.ReadOnly = true;
            // 
            // testOK
            // 
            this.testOK.DataPropertyName = "SendCmd";
            this.testOK.HeaderText = "是否通过";
            this.testOK.MinimumWidth = 50;
            this.testOK.Name = "testOK";
            this.testOK.ReadOnly = true;
            // 
            // btnInput
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = "重新测试";
            this.btnInput.DefaultCellStyle = dataGridViewCellStyle2;
            this.btnInput.HeaderText = "重新测试";
            this.btnInput.MinimumWidth = 10;
            this.btnInput.Name = "btnInput";
            this.btnInput.ReadOnly = true;
            this.btnInput.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.btnInput.Text = "重新测试";
            // 
            // Id
            // 
            this.Id.DataPropertyName = "Id";
            this.Id.HeaderText = "Id";
            this.Id.MinimumWidth = 10;
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            this.Id.Visible = false;
            // 
            // SendCmd
            // 
            this.SendCmd.DataPropertyName = "SendCmd";
            this.SendCmd.HeaderText = "SendCmd";
            this.SendCmd.MinimumWidth = 10;
            this.SendCmd.Name = "SendCmd";
            this.SendCmd.ReadOnly = true;
            this.SendCmd.Visible = false;
            // 
            // cmdAttr
            // 
            this.cmdAttr.DataPropertyName = "cmdAttr";
            this.cmdAttr.HeaderText = "cmdAttr";
            this.cmdAttr.Name = "cmdAttr";
            this.cmdAttr.ReadOnly = true;
            this.cmdAttr.Visible = false;
            // 
            // autoReturnKey
            // 
            this.autoReturnKey.DataPropertyName = "ReturnKey";
            this.autoReturnKey.HeaderText = "ReturnKey";
            this.autoReturnKey.Name = "autoReturnKey";
            this.autoReturnKey.ReadOnly = true;
            this.autoReturnKey.Visible = false;
            // 
            // autoReturnValue
            // 
            this.autoReturnValue.DataPropertyName = "ReturnValue";
            this.autoReturnValue.HeaderText = "ReturnValue";
            this.autoReturnValue.Name = "autoReturnValue";
            this.autoReturnValue.ReadOnly = true;
            this.autoReturnValue.Visible = false;
            // 
            // Param3
            // 
            this.Param3.DataPropertyName = "Param3";
            this.Param3.HeaderText = "Param3";
            this.Param3.Name = "Param3";
            this.Param3.ReadOnly = true;
            this.Param3.Visible = false;
            // 
            // autoSendCmd1
            // 
            this.autoSendCmd1.DataPropertyName = "SendCmd";
            this.autoSendCmd1.HeaderText = "SendCmd1";
            this.autoSendCmd1.Name = "autoSendCmd1";
            this.autoSendCmd1.ReadOnly = true;
            this.autoSendCmd1.Visible = false;
            // 
            // autoListenValue
            // 
            this.autoListenValue.DataPropertyName = "ListenValue";
            this.autoListenValue.HeaderText = "ListenValue";
            this.autoListenValue.Name = "autoListenValue";
            this.autoListenValue.ReadOnly = true;
            this.autoListenValue.Visible = false;
            // 
            // autoListenKey
            // 
            this.autoListenKey.DataPropertyName = "ListenKey";
            this.autoListenKey.HeaderText = "ListenKey";
            this.autoListenKey.Name = "autoListenKey";
            this.autoListenKey.ReadOnly = true;
            this.autoListenKey.Visible = false;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.dtManual);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(95, 266);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(509, 255);
            this.panel6.TabIndex = 8;
            // 
            // dtManual
            // 
            this.dtManual.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtManual.ColumnHeadersHeight = 50;
            this.dtManual.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.序号,
            this.CmdName,
            this.testResult,
            this.btncInput,
            this.TestMode,
            this.cId,
            this.ReturnKey,
            this.ReturnValue,
            this.manualcmdAttr,
            this.ListenKey,
            this.ListenValue,
            this.ImgSrc,
            this.Param1,
            this.Param2,
            this.SendCmd1});
            this.dtManual.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtManual.Location = new System.Drawing.Point(0, 0);
            this.dtManual.Name = "dtManual";
            this.dtManual.ReadOnly = true;
            this.dtManual.RowHeadersWidth = 20;
            this.dtManual.Size = new System.Drawing.Size(509, 255);
            this.dtManual.TabIndex = 7;
            this.dtManual.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtManual_CellContentClick);
            this.dtManual.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtManual_CellFormatting);
            // 
            // 序号
            // 
            this.序号.DataPropertyName = "OrderSort";
            this.序号.FillWeight = 60F;
            this.序号.HeaderText = "序号";
            this.序号.MinimumWidth = 10;
            this.序号.Name = "序号";
            this.序号.ReadOnly = true;
            // 
            // CmdName
            // 
            this.CmdName.DataPropertyName = "CmdName";
            this.CmdName.FillWeight = 192F;
            this.CmdName.HeaderText = "测试项";
            this.CmdName.MinimumWidth = 10;
            this.CmdName.Name = "CmdName";
            this.CmdName.ReadOnly = true;
            // 
            // testResult
            // 
            this.testResult.DataPropertyName = "SendCmd";
            this.testResult.FillWeight = 80F;
            this.testResult.HeaderText = "是否通过";
            this.testResult.MinimumWidth = 10;
            this.testResult.Name = "testResult";
            this.testResult.ReadOnly = true;
            // 
            // btncInput
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.NullValue = "重新测试";
            this.btncInput.DefaultCellStyle = dataGridViewCellStyle3;
            this.btncInput.HeaderText = "重新测试";
            this.btncInput.MinimumWidth = 10;
            this.btncInput.Name = "btncInput";
            this.btncInput.ReadOnly = true;
            this.btncInput.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.btncInput.Text = "重新测试";
            // 
            // TestMode
            // 
            this.TestMode.DataPropertyName = "TestMode";
            this.TestMode.HeaderText = "TestMode";
            this.TestMode.MinimumWidth = 10;
            this.TestMode.Name = "TestMode";
            this.TestMode.ReadOnly = true;
            this.TestMode.Visible = false;
            // 
            // cId
            // 
            this.cId.DataPropertyName = "Id";
            this.cId.HeaderText = "cId";
            this.cId.MinimumWidth = 10;
            this.cId.Name = "cId";
            this.cId.ReadOnly = true;
            this.cId.Visible = false;
            // 
            // ReturnKey
            // 
            this.ReturnKey.HeaderText = "ReturnKey";
            this.ReturnKey.MinimumWidth = 10;
            this.ReturnKey.Name = "ReturnKey";
            this.ReturnKey.ReadOnly = true;
            this.ReturnKey.ToolTipText = "ReturnKey";
            this.ReturnKey.Visible = false;
            // 
            // ReturnValue
            // 
            this.ReturnValue.HeaderText = "ReturnValue";
            this.ReturnValue.MinimumWidth = 10;
            this.ReturnValue.Name = "ReturnValue";
            this.ReturnValue.ReadOnly = true;
            this.ReturnValue.ToolTipText = "ReturnValue";
            this.ReturnValue.Visible = false;
            // 
            // manualcmdAttr
            // 
            this.manualcmdAttr.DataPropertyName = "cmdAttr";
            this.manualcmdAttr.HeaderText = "cmdAttr";
            this.manualcmdAttr.Name = "manualcmdAttr";
            this.manualcmdAttr.ReadOnly = true;
            this.manualcmdAttr.Visible = false;
            // 
            // ListenKey
            // 
            this.ListenKey.DataPropertyName = "ListenKey";
            this.ListenKey.HeaderText = "ListenKey";
            this.ListenKey.MinimumWidth = 10;
            this.ListenKey.Name = "ListenKey";
            this.ListenKey.ReadOnly = true;
            this.ListenKey.Visible = false;
            // 
            // ListenValue
            // 
            this.ListenValue.DataPropertyName = "ListenValue";
            this.ListenValue.HeaderText = "ListenValue";
            this.ListenValue.MinimumWidth = 10;
            this.ListenValue.Name = "ListenValue";
            this.ListenValue.ReadOnly = true;
            this.ListenValue.Visible = false;
            // 
            // ImgSrc
            // 
            this.ImgSrc.DataPropertyName = "ImgSrc";
            this.ImgSrc.HeaderText = "ImgSrc";
            this.ImgSrc.MinimumWidth = 10;
            this.ImgSrc.Name = "ImgSrc";
            this.ImgSrc.ReadOnly = true;
            this.ImgSrc.Visible = false;
            // 
            // Param1
            // 
            this.Param1.DataPropertyName = "Param1";
            this.Param1.HeaderText = "Param1";
            this.Param1.MinimumWidth = 10;
            this.Param1.Name = "Param1";
            this.Param1.ReadOnly = true;
            this.Param1.Visible = false;
            // 
            // Param2
            // 
            this.Param2.DataPropertyName = "Param2";
            this.Param2.HeaderText = "Param2";
            this.Param2.MinimumWidth = 10;
            this.Param2.Name = "Param2";
            this.Param2.ReadOnly = true;
            this.Param2.Visible = false;
            // 
            // SendCmd1
            // 
            this.SendCmd1.DataPropertyName = "SendCmd";
            this.SendCmd1.HeaderText = "SendCmd1";
            this.SendCmd1.MinimumWidth = 10;
            this.SendCmd1.Name = "SendCmd1";
            this.SendCmd1.ReadOnly = true;
            this.SendCmd1.Visible = false;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.label4);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(4, 266);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(84, 255);
            this.panel7.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 90);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 17);
            this.label4.TabIndex = 1;
            this.label4.Text = "手动测试";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.label3);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(4, 4);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(84, 255);
            this.panel8.TabIndex = 10;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 102);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "自动测试";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 100);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Right;
            this.button1.Location = new System.Drawing.Point(122, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 94);
            this.button1.TabIndex = 0;
            this.button1.Text = "新建";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // panelvideo
            // 
            this.panelvideo.BackColor = System.Drawing.Color.Black;
            this.panelvideo.Controls.Add(this.panel2);
            this.panelvideo.Controls.Add(this.videoView1);
            this.panelvideo.Location = new System.Drawing.Point(8, 106);
            this.panelvideo.Name = "panelvideo";
            this.panelvideo.Size = new System.Drawing.Size(690, 519);
            this.panelvideo.TabIndex = 10;
            this.panelvideo.Visible = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.btnclose);
            this.panel2.Controls.Add(this.btnrtspNo);
            this.panel2.Controls.Add(this.btnrtspOK);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 472);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(690, 47);
            this.panel2.TabIndex = 11;
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(563, 12);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(72, 23);
            this.button2.TabIndex = 9;
            this.button2.Text = "全屏幕";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnclose
            // 
            this.btnclose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnclose.Location = new System.Drawing.Point(456, 12);
            this.btnclose.Name = "btnclose";
            this.btnclose.Size = new System.Drawing.Size(79, 23);
            this.btnclose.TabIndex = 8;
            this.btnclose.Text = "关闭预览";
            this.btnclose.UseVisualStyleBackColor = true;
            this.btnclose.Click += new System.EventHandler(this.btnclose_Click);
            // 
            // btnrtspNo
            // 
            this.btnrtspNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnrtspNo.ForeColor = System.Drawing.Color.Red;
            this.btnrtspNo.Location = new System.Drawing.Point(235, 12);
            this.btnrtspNo.Name = "btnrtspNo";
            this.btnrtspNo.Size = new System.Drawing.Size(106, 23);
            this.btnrtspNo.TabIndex = 7;
            this.btnrtspNo.Text = "视频测试不通过";
            this.btnrtspNo.UseVisualStyleBackColor = true;
            this.btnrtspNo.Click += new System.EventHandler(this.btnrtspNo_Click);
            // 
            // btnrtspOK
            // 
            this.btnrtspOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnrtspOK.Location = new System.Drawing.Point(56, 12);
            this.btnrtspOK.Name = "btnrtspOK";
            this.btnrtspOK.Size = new System.Drawing.Size(96, 23);
            this.btnrtspOK.TabIndex = 6;
            this.btnrtspOK.Text = "视频测试通过";
            this.btnrtspOK.UseVisualStyleBackColor = true;
            this.btnrtspOK.Click += new System.EventHandler(this.btnrtspOK_Click);
            // 
            // videoView1
            // 
            this.videoView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.videoView1.BackColor = System.Drawing.Color.Black;
            this.videoView1.Location = new System.Drawing.Point(0, 3);
            this.videoView1.MediaPlayer = null;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new System.Drawing.Size(686, 463);
            this.videoView1.TabIndex = 2;
            this.videoView1.Text = "videoView1";
            this.videoView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.videoView1_MouseDoubleClick);
            // 
            // WifiTimer
            // 
            this.WifiTimer.Enabled = true;
            this.WifiTimer.Interval = 1000;
            this.WifiTimer.Tick += new System.EventHandler(this.WifiTimer_Tick);
            // 
            // ProductTestBySignWif
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1318, 635);
            this.Controls.Add(this.panelvideo);
            this.Controls.Add(this.tlpAccount);
            this.Name = "ProductTestBySignWif";
            this.Text = "订单机器";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProductTestBySignWif_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProductTestBySignWif_FormClosed);
            this.Load += new System.EventHandler(this.ProductTestBySignWif_Load);
            this.Shown += new System.EventHandler(this.ProductTestBySignWif_Shown);
            this.Resize += new System.EventHandler(this.ProductTestBySignWif_Resize);
            this.tlpAccount.ResumeLayout(false);
            this.tlpBottom.ResumeLayout(false);
            this.tlpBottom.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ipGridView)).EndInit();
            this.tableLayoutPanel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView)).EndInit();
            this.panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtManual)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panelvideo.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tlpAccount;
        private System.Windows.Forms.TableLayoutPanel tlpBottom;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblOder;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label lblSolutionId;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Label lblOrderId;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.DataGridView dtGridView;
        private System.Windows.Forms.Label txtIP;
        private System.Windows.Forms.Label lblOrderNo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label lblDeviceMode;
        private System.Windows.Forms.Label lblProductId;
        private System.Windows.Forms.Label lblDeviceIP;
        private System.Windows.Forms.Label lblDeviceNo;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Button btnSubmit;
        private System.Windows.Forms.DataGridView dtManual;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button btnMulTest;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblFetchType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView ipGridView;
        private LibVLCSharp.WinForms.VideoView videoView1;
        private System.Windows.Forms.Panel panelvideo;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnclose;
        private System.Windows.Forms.Button btnrtspNo;
        private System.Windows.Forms.Button btnrtspOK;
        private System.Windows.Forms.Timer WifiTimer;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceID;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceIP;
        private System.Windows.Forms.DataGridViewTextBoxColumn autoTested;
        private System.Windows.Forms.DataGridViewTextBoxColumn manualTested;
        private System.Windows.Forms.DataGridViewTextBoxColumn tested;
        private System.Windows.Forms.DataGridViewButtonColumn deviceConect;
        private System.Windows.Forms.DataGridViewTextBoxColumn 序号;
        private System.Windows.Forms.DataGridViewTextBoxColumn CmdName;
        private System.Windows.Forms.DataGridViewTextBoxColumn testResult;
        private System.Windows.Forms.DataGridViewButtonColumn btncInput;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestMode;
        private System.Windows.Forms.DataGridViewTextBoxColumn cId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ReturnKey;
        private System.Windows.Forms.DataGridViewTextBoxColumn ReturnValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn manualcmdAttr;
        private System.Windows.Forms.DataGridViewTextBoxColumn ListenKey;
        private System.Windows.Forms.DataGridViewTextBoxColumn ListenValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn ImgSrc;
        private System.Windows.Forms.DataGridViewTextBoxColumn Param1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Param2;
        private System.Windows.Forms.DataGridViewTextBoxColumn SendCmd1;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.DataGridViewTextBoxColumn no;
        private System.Windows.Forms.DataGridViewTextBoxColumn autoCmdName;
        private System.Windows.Forms.DataGridViewTextBoxColumn testvalue;
        private System.Windows.Forms.DataGridViewTextBoxColumn testOK;
        private System.Windows.Forms.DataGridViewButtonColumn btnInput;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn SendCmd;
        private System.Windows.Forms.DataGridViewTextBoxColumn cmdAttr;
        private System.Windows.Forms.DataGridViewTextBoxColumn autoReturnKey;
        private System.Windows.Forms.DataGridViewTextBoxColumn autoReturnValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn Param3;
        private System.Windows.Forms.DataGridViewTextBoxColumn autoSendCmd1;
        private System.Windows.Forms.DataGridViewTextBoxColumn autoListenValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn autoListenKey;
    }
}
