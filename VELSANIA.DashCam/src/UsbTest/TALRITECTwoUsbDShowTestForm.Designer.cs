namespace VELSANIA.DashCam.UsbTest
{
	partial class TALRITECTwoUsbDShowTestForm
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
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			this.tlpAccount = new System.Windows.Forms.TableLayoutPanel();
			this.tlpBottom = new System.Windows.Forms.TableLayoutPanel();
			this.txtIP = new System.Windows.Forms.Label();
			this.panel5 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.textBoxVersion = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnstart = new System.Windows.Forms.Button();
			this.comboBoxBaudRate = new System.Windows.Forms.ComboBox();
			this.lblFetchType = new System.Windows.Forms.Label();
			this.lblDeviceNo = new System.Windows.Forms.Label();
			this.lblDeviceIP = new System.Windows.Forms.Label();
			this.lblProductId = new System.Windows.Forms.Label();
			this.lblDeviceMode = new System.Windows.Forms.Label();
			this.lblOrderNo = new System.Windows.Forms.Label();
			this.lblOrderId = new System.Windows.Forms.Label();
			this.lblSolutionId = new System.Windows.Forms.Label();
			this.lblBaudrate = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.labelusb2 = new System.Windows.Forms.Label();
			this.dtGridView2 = new System.Windows.Forms.DataGridView();
			this.msgid2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.CmdName2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.testMethod2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.testvalue2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.testOK2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnInput2 = new System.Windows.Forms.DataGridViewButtonColumn();
			this.panel3 = new System.Windows.Forms.Panel();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.labelusb1 = new System.Windows.Forms.Label();
			this.dtGridView1 = new System.Windows.Forms.DataGridView();
			this.msgid = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.CmdName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.testMethod = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.testvalue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.testOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnInput = new System.Windows.Forms.DataGridViewButtonColumn();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panelVideo1 = new System.Windows.Forms.Panel();
			this.btnfull1 = new System.Windows.Forms.Button();
			this.btnrefresh1 = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel6 = new System.Windows.Forms.Panel();
			this.panelVideo2 = new System.Windows.Forms.Panel();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.btnfull2 = new System.Windows.Forms.Button();
			this.btnrefresh2 = new System.Windows.Forms.Button();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.videoView1 = new LibVLCSharp.WinForms.VideoView();
			this.videoView2 = new LibVLCSharp.WinForms.VideoView();
			this.videoView3 = new LibVLCSharp.WinForms.VideoView();
			this.videoView4 = new LibVLCSharp.WinForms.VideoView();
			this.videoView5 = new LibVLCSharp.WinForms.VideoView();
			this.videoView6 = new LibVLCSharp.WinForms.VideoView();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.WifiTimer = new System.Windows.Forms.Timer(this.components);
			this.tlpAccount.SuspendLayout();
			this.tlpBottom.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dtGridView2)).BeginInit();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dtGridView1)).BeginInit();
			this.panel4.SuspendLayout();
			this.panelVideo1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panel6.SuspendLayout();
			this.panelVideo2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView6)).BeginInit();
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
			this.tlpAccount.Controls.Add(this.panel2, 0, 1);
			this.tlpAccount.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpAccount.Location = new System.Drawing.Point(0, 0);
			this.tlpAccount.Name = "tlpAccount";
			this.tlpAccount.RowCount = 3;
			this.tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.28169F));
			this.tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 90.96244F));
			this.tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 3.5211267F));
			this.tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tlpAccount.Size = new System.Drawing.Size(1370, 749);
			this.tlpAccount.TabIndex = 1;
			// 
			// tlpBottom
			// 
			this.tlpBottom.ColumnCount = 2;
			this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlpBottom.Controls.Add(this.txtIP, 0, 0);
			this.tlpBottom.Controls.Add(this.panel5, 1, 0);
			this.tlpBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tlpBottom.Location = new System.Drawing.Point(4, 724);
			this.tlpBottom.Name = "tlpBottom";
			this.tlpBottom.RowCount = 1;
			this.tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
			this.tlpBottom.Size = new System.Drawing.Size(1362, 21);
			this.tlpBottom.TabIndex = 0;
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
			this.panel5.Controls.Add(this.label2);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel5.Location = new System.Drawing.Point(684, 3);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(675, 15);
			this.panel5.TabIndex = 21;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Dock = System.Windows.Forms.DockStyle.Right;
			this.label2.Location = new System.Drawing.Point(126, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(549, 17);
			this.label2.TabIndex = 0;
			this.label2.Text = "使用说明{首选：将串口设备直接连接到电脑的USB端口  次选：使用带外接电源的优质USB 3.0集线器\t}";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.button1);
			this.panel1.Controls.Add(this.textBoxVersion);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.lblStatus);
			this.panel1.Controls.Add(this.btnstart);
			this.panel1.Controls.Add(this.comboBoxBaudRate);
			this.panel1.Controls.Add(this.lblFetchType);
			this.panel1.Controls.Add(this.lblDeviceNo);
			this.panel1.Controls.Add(this.lblDeviceIP);
			this.panel1.Controls.Add(this.lblProductId);
			this.panel1.Controls.Add(this.lblDeviceMode);
			this.panel1.Controls.Add(this.lblOrderNo);
			this.panel1.Controls.Add(this.lblOrderId);
			this.panel1.Controls.Add(this.lblSolutionId);
			this.panel1.Controls.Add(this.lblBaudrate);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(4, 4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1362, 33);
			this.panel1.TabIndex = 1;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(337, 2);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 26);
			this.button1.TabIndex = 25;
			this.button1.Text = "设置";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// textBoxVersion
			// 
			this.textBoxVersion.Location = new System.Drawing.Point(538, 6);
			this.textBoxVersion.Name = "textBoxVersion";
			this.textBoxVersion.Size = new System.Drawing.Size(338, 23);
			this.textBoxVersion.TabIndex = 23;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(461, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 17);
			this.label1.TabIndex = 22;
			this.label1.Text = "固件版本号:";
			// 
			// lblStatus
			// 
			this.lblStatus.AutoSize = true;
			this.lblStatus.Location = new System.Drawing.Point(1237, 7);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(43, 17);
			this.lblStatus.TabIndex = 21;
			this.lblStatus.Text = "label1";
			// 
			// btnstart
			// 
			this.btnstart.Location = new System.Drawing.Point(228, 2);
			this.btnstart.Name = "btnstart";
			this.btnstart.Size = new System.Drawing.Size(75, 26);
			this.btnstart.TabIndex = 19;
			this.btnstart.Text = "开始";
			this.btnstart.UseVisualStyleBackColor = true;
			this.btnstart.Click += new System.EventHandler(this.btnstart_Click);
			// 
			// comboBoxBaudRate
			// 
			this.comboBoxBaudRate.AutoCompleteCustomSource.AddRange(new string[] {
            "9600"});
			this.comboBoxBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBaudRate.FormattingEnabled = true;
			this.comboBoxBaudRate.ItemHeight = 17;
			this.comboBoxBaudRate.Items.AddRange(new object[] {
            "9600",
            "19200",
            "115200"});
			this.comboBoxBaudRate.Location = new System.Drawing.Point(80, 2);
			this.comboBoxBaudRate.Name = "comboBoxBaudRate";
			this.comboBoxBaudRate.Size = new System.Drawing.Size(121, 25);
			this.comboBoxBaudRate.TabIndex = 18;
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
			// lblSolutionId
			// 
			this.lblSolutionId.AutoSize = true;
			this.lblSolutionId.Location = new System.Drawing.Point(486, 8);
			this.lblSolutionId.Name = "lblSolutionId";
			this.lblSolutionId.Size = new System.Drawing.Size(0, 17);
			this.lblSolutionId.TabIndex = 4;
			this.lblSolutionId.Visible = false;
			// 
			// lblBaudrate
			// 
			this.lblBaudrate.AutoSize = true;
			this.lblBaudrate.Location = new System.Drawing.Point(27, 6);
			this.lblBaudrate.Name = "lblBaudrate";
			this.lblBaudrate.Size = new System.Drawing.Size(47, 17);
			this.lblBaudrate.TabIndex = 0;
			this.lblBaudrate.Text = "波特率:";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.tableLayoutPanel1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(4, 44);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(1362, 673);
			this.panel2.TabIndex = 2;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Controls.Add(this.splitContainer3, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.panel6, 1, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(1362, 673);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// splitContainer3
			// 
			this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer3.Location = new System.Drawing.Point(683, 3);
			this.splitContainer3.Margin = new System.Windows.Forms.Padding(2);
			this.splitContainer3.Name = "splitContainer3";
			this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer3.Panel1
			// 
			this.splitContainer3.Panel1.Controls.Add(this.labelusb2);
			// 
			// splitContainer3.Panel2
			// 
			this.splitContainer3.Panel2.Controls.Add(this.dtGridView2);
			this.splitContainer3.Size = new System.Drawing.Size(676, 331);
			this.splitContainer3.SplitterDistance = 35;
			this.splitContainer3.SplitterWidth = 2;
			this.splitContainer3.TabIndex = 1;
			// 
			// labelusb2
			// 
			this.labelusb2.AutoSize = true;
			this.labelusb2.Location = new System.Drawing.Point(194, 10);
			this.labelusb2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelusb2.Name = "labelusb2";
			this.labelusb2.Size = new System.Drawing.Size(32, 17);
			this.labelusb2.TabIndex = 2;
			this.labelusb2.Text = "USB";
			// 
			// dtGridView2
			// 
			this.dtGridView2.AllowUserToAddRows = false;
			this.dtGridView2.AllowUserToDeleteRows = false;
			this.dtGridView2.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dtGridView2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dtGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dtGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.msgid2,
            this.CmdName2,
            this.testMethod2,
            this.testvalue2,
            this.testOK2,
            this.btnInput2});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dtGridView2.DefaultCellStyle = dataGridViewCellStyle2;
			this.dtGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dtGridView2.Location = new System.Drawing.Point(0, 0);
			this.dtGridView2.Name = "dtGridView2";
			this.dtGridView2.ReadOnly = true;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dtGridView2.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dtGridView2.RowHeadersWidth = 50;
			this.dtGridView2.Size = new System.Drawing.Size(676, 294);
			this.dtGridView2.TabIndex = 9;
			this.dtGridView2.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGridView2_CellContentClick);
			// 
			// msgid2
			// 
			this.msgid2.FillWeight = 10F;
			this.msgid2.HeaderText = "ID";
			this.msgid2.Name = "msgid2";
			this.msgid2.ReadOnly = true;
			this.msgid2.Visible = false;
			// 
			// CmdName2
			// 
			this.CmdName2.DataPropertyName = "CmdName";
			this.CmdName2.FillWeight = 20F;
			this.CmdName2.HeaderText = "测试项";
			this.CmdName2.MinimumWidth = 80;
			this.CmdName2.Name = "CmdName2";
			this.CmdName2.ReadOnly = true;
			// 
			// testMethod2
			// 
			this.testMethod2.HeaderText = "测试类型";
			this.testMethod2.Name = "testMethod2";
			this.testMethod2.ReadOnly = true;
			this.testMethod2.Visible = false;
			// 
			// testvalue2
			// 
			this.testvalue2.DataPropertyName = "CmdValue";
			this.testvalue2.FillWeight = 40F;
			this.testvalue2.HeaderText = "数据";
			this.testvalue2.MinimumWidth = 100;
			this.testvalue2.Name = "testvalue2";
			this.testvalue2.ReadOnly = true;
			// 
			// testOK2
			// 
			this.testOK2.DataPropertyName = "SendCmd";
			this.testOK2.FillWeight = 15F;
			this.testOK2.HeaderText = "结果";
			this.testOK2.MinimumWidth = 40;
			this.testOK2.Name = "testOK2";
			this.testOK2.ReadOnly = true;
			// 
			// btnInput2
			// 
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle4.NullValue = "重测";
			this.btnInput2.DefaultCellStyle = dataGridViewCellStyle4;
			this.btnInput2.FillWeight = 15F;
			this.btnInput2.HeaderText = "重测";
			this.btnInput2.MinimumWidth = 40;
			this.btnInput2.Name = "btnInput2";
			this.btnInput2.ReadOnly = true;
			this.btnInput2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.btnInput2.Text = "重测";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.splitContainer2);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(4, 4);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(673, 329);
			this.panel3.TabIndex = 0;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Margin = new System.Windows.Forms.Padding(2);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.labelusb1);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.dtGridView1);
			this.splitContainer2.Size = new System.Drawing.Size(673, 329);
			this.splitContainer2.SplitterDistance = 35;
			this.splitContainer2.SplitterWidth = 2;
			this.splitContainer2.TabIndex = 0;
			// 
			// labelusb1
			// 
			this.labelusb1.AutoSize = true;
			this.labelusb1.Location = new System.Drawing.Point(202, 12);
			this.labelusb1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelusb1.Name = "labelusb1";
			this.labelusb1.Size = new System.Drawing.Size(32, 17);
			this.labelusb1.TabIndex = 10000;
			this.labelusb1.Tag = "";
			this.labelusb1.Text = "USB";
			// 
			// dtGridView1
			// 
			this.dtGridView1.AllowUserToAddRows = false;
			this.dtGridView1.AllowUserToDeleteRows = false;
			this.dtGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dtGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
			this.dtGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dtGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.msgid,
            this.CmdName,
            this.testMethod,
            this.testvalue,
            this.testOK,
            this.btnInput});
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
			dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dtGridView1.DefaultCellStyle = dataGridViewCellStyle6;
			this.dtGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dtGridView1.Location = new System.Drawing.Point(0, 0);
			this.dtGridView1.Name = "dtGridView1";
			this.dtGridView1.ReadOnly = true;
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
			dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dtGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
			this.dtGridView1.RowHeadersWidth = 50;
			this.dtGridView1.Size = new System.Drawing.Size(673, 292);
			this.dtGridView1.TabIndex = 8;
			this.dtGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGridView1_CellContentClick);
			this.dtGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dtGridView1_ColumnHeaderMouseClick);
			// 
			// msgid
			// 
			this.msgid.FillWeight = 10F;
			this.msgid.HeaderText = "ID";
			this.msgid.Name = "msgid";
			this.msgid.ReadOnly = true;
			this.msgid.Visible = false;
			// 
			// CmdName
			// 
			this.CmdName.DataPropertyName = "CmdName";
			this.CmdName.FillWeight = 20F;
			this.CmdName.HeaderText = "测试项";
			this.CmdName.MinimumWidth = 80;
			this.CmdName.Name = "CmdName";
			this.CmdName.ReadOnly = true;
			// 
			// testMethod
			// 
			this.testMethod.HeaderText = "测试类型";
			this.testMethod.Name = "testMethod";
			this.testMethod.ReadOnly = true;
			this.testMethod.Visible = false;
			// 
			// testvalue
			// 
			this.testvalue.DataPropertyName = "CmdValue";
			this.testvalue.FillWeight = 40F;
			this.testvalue.HeaderText = "数据";
			this.testvalue.MinimumWidth = 100;
			this.testvalue.Name = "testvalue";
			this.testvalue.ReadOnly = true;
			// 
			// testOK
			// 
			this.testOK.DataPropertyName = "SendCmd";
			this.testOK.FillWeight = 15F;
			this.testOK.HeaderText = "结果";
			this.testOK.MinimumWidth = 40;
			this.testOK.Name = "testOK";
			this.testOK.ReadOnly = true;
			// 
			// btnInput
			// 
			dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle8.NullValue = "重测";
			this.btnInput.DefaultCellStyle = dataGridViewCellStyle8;
			this.btnInput.FillWeight = 15F;
			this.btnInput.HeaderText = "重测";
			this.btnInput.MinimumWidth = 40;
			this.btnInput.Name = "btnInput";
			this.btnInput.ReadOnly = true;
			this.btnInput.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.btnInput.Text = "重测";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.panelVideo1);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel4.Location = new System.Drawing.Point(4, 340);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(673, 329);
			this.panel4.TabIndex = 6;
			// 
			// panelVideo1
			// 
			this.panelVideo1.Controls.Add(this.btnfull1);
			this.panelVideo1.Controls.Add(this.btnrefresh1);
			this.panelVideo1.Controls.Add(this.pictureBox1);
			this.panelVideo1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelVideo1.Location = new System.Drawing.Point(0, 0);
			this.panelVideo1.Name = "panelVideo1";
			this.panelVideo1.Size = new System.Drawing.Size(673, 329);
			this.panelVideo1.TabIndex = 14;
			// 
			// btnfull1
			// 
			this.btnfull1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnfull1.ForeColor = System.Drawing.Color.Black;
			this.btnfull1.Location = new System.Drawing.Point(543, 286);
			this.btnfull1.Name = "btnfull1";
			this.btnfull1.Size = new System.Drawing.Size(106, 23);
			this.btnfull1.TabIndex = 28;
			this.btnfull1.Text = "全屏";
			this.btnfull1.UseVisualStyleBackColor = true;
			this.btnfull1.Click += new System.EventHandler(this.btnfull1_Click);
			// 
			// btnrefresh1
			// 
			this.btnrefresh1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnrefresh1.Location = new System.Drawing.Point(23, 286);
			this.btnrefresh1.Name = "btnrefresh1";
			this.btnrefresh1.Size = new System.Drawing.Size(88, 23);
			this.btnrefresh1.TabIndex = 27;
			this.btnrefresh1.Text = "刷新";
			this.btnrefresh1.UseVisualStyleBackColor = true;
			this.btnrefresh1.Click += new System.EventHandler(this.btnrefresh1_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Black;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(673, 329);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 26;
			this.pictureBox1.TabStop = false;
			// 
			// panel6
			// 
			this.panel6.Controls.Add(this.panelVideo2);
			this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel6.Location = new System.Drawing.Point(684, 340);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(674, 329);
			this.panel6.TabIndex = 7;
			// 
			// panelVideo2
			// 
			this.panelVideo2.Controls.Add(this.richTextBox1);
			this.panelVideo2.Controls.Add(this.btnfull2);
			this.panelVideo2.Controls.Add(this.btnrefresh2);
			this.panelVideo2.Controls.Add(this.pictureBox2);
			this.panelVideo2.Controls.Add(this.numericUpDown1);
			this.panelVideo2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelVideo2.Location = new System.Drawing.Point(0, 0);
			this.panelVideo2.Name = "panelVideo2";
			this.panelVideo2.Size = new System.Drawing.Size(674, 329);
			this.panelVideo2.TabIndex = 14;
			// 
			// richTextBox1
			// 
			this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTextBox1.Location = new System.Drawing.Point(0, 0);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new System.Drawing.Size(674, 329);
			this.richTextBox1.TabIndex = 34;
			this.richTextBox1.Text = "";
			// 
			// btnfull2
			// 
			this.btnfull2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnfull2.ForeColor = System.Drawing.Color.Black;
			this.btnfull2.Location = new System.Drawing.Point(543, 286);
			this.btnfull2.Name = "btnfull2";
			this.btnfull2.Size = new System.Drawing.Size(106, 23);
			this.btnfull2.TabIndex = 33;
			this.btnfull2.Text = "全屏";
			this.btnfull2.UseVisualStyleBackColor = true;
			this.btnfull2.Click += new System.EventHandler(this.btnfull2_Click);
			// 
			// btnrefresh2
			// 
			this.btnrefresh2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnrefresh2.Location = new System.Drawing.Point(31, 286);
			this.btnrefresh2.Name = "btnrefresh2";
			this.btnrefresh2.Size = new System.Drawing.Size(88, 23);
			this.btnrefresh2.TabIndex = 32;
			this.btnrefresh2.Text = "刷新";
			this.btnrefresh2.UseVisualStyleBackColor = true;
			this.btnrefresh2.Click += new System.EventHandler(this.btnrefresh2_Click);
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.Black;
			this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox2.Location = new System.Drawing.Point(0, 0);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(674, 329);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox2.TabIndex = 31;
			this.pictureBox2.TabStop = false;
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(87, 59);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(8, 23);
			this.numericUpDown1.TabIndex = 30;
			// 
			// videoView1
			// 
			this.videoView1.BackColor = System.Drawing.Color.Black;
			this.videoView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.videoView1.Location = new System.Drawing.Point(0, 0);
			this.videoView1.MediaPlayer = null;
			this.videoView1.Name = "videoView1";
			this.videoView1.Size = new System.Drawing.Size(293, 232);
			this.videoView1.TabIndex = 14;
			// 
			// videoView2
			// 
			this.videoView2.BackColor = System.Drawing.Color.Black;
			this.videoView2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.videoView2.Location = new System.Drawing.Point(0, 0);
			this.videoView2.MediaPlayer = null;
			this.videoView2.Name = "videoView2";
			this.videoView2.Size = new System.Drawing.Size(293, 232);
			this.videoView2.TabIndex = 14;
			// 
			// videoView3
			// 
			this.videoView3.BackColor = System.Drawing.Color.Black;
			this.videoView3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.videoView3.Location = new System.Drawing.Point(0, 0);
			this.videoView3.MediaPlayer = null;
			this.videoView3.Name = "videoView3";
			this.videoView3.Size = new System.Drawing.Size(295, 232);
			this.videoView3.TabIndex = 14;
			// 
			// videoView4
			// 
			this.videoView4.BackColor = System.Drawing.Color.Black;
			this.videoView4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.videoView4.Location = new System.Drawing.Point(0, 0);
			this.videoView4.MediaPlayer = null;
			this.videoView4.Name = "videoView4";
			this.videoView4.Size = new System.Drawing.Size(293, 232);
			this.videoView4.TabIndex = 14;
			// 
			// videoView5
			// 
			this.videoView5.BackColor = System.Drawing.Color.Black;
			this.videoView5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.videoView5.Location = new System.Drawing.Point(0, 0);
			this.videoView5.MediaPlayer = null;
			this.videoView5.Name = "videoView5";
			this.videoView5.Size = new System.Drawing.Size(293, 232);
			this.videoView5.TabIndex = 14;
			// 
			// videoView6
			// 
			this.videoView6.BackColor = System.Drawing.Color.Black;
			this.videoView6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.videoView6.Location = new System.Drawing.Point(0, 0);
			this.videoView6.MediaPlayer = null;
			this.videoView6.Name = "videoView6";
			this.videoView6.Size = new System.Drawing.Size(295, 232);
			this.videoView6.TabIndex = 14;
			// 
			// timer1
			// 
			this.timer1.Interval = 3000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// WifiTimer
			// 
			this.WifiTimer.Interval = 3000;
			this.WifiTimer.Tick += new System.EventHandler(this.WifiTimer_Tick);
			// 
			// TALRITECTwoUsbDShowTestForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1370, 749);
			this.Controls.Add(this.tlpAccount);
			this.Name = "TALRITECTwoUsbDShowTestForm";
			this.Text = "UsbTestForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TwoUsbDShowTestForm_FormClosing);
			this.Load += new System.EventHandler(this.TwoUsbDShowTestForm_Load);
			this.Shown += new System.EventHandler(this.TwoUsbDShowTestForm_Shown);
			this.tlpAccount.ResumeLayout(false);
			this.tlpBottom.ResumeLayout(false);
			this.tlpBottom.PerformLayout();
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel1.PerformLayout();
			this.splitContainer3.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
			this.splitContainer3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dtGridView2)).EndInit();
			this.panel3.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel1.PerformLayout();
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dtGridView1)).EndInit();
			this.panel4.ResumeLayout(false);
			this.panelVideo1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panel6.ResumeLayout(false);
			this.panelVideo2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.videoView6)).EndInit();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.TableLayoutPanel tlpAccount;
		private System.Windows.Forms.TableLayoutPanel tlpBottom;
		private System.Windows.Forms.Label txtIP;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblFetchType;
		private System.Windows.Forms.Label lblDeviceNo;
		private System.Windows.Forms.Label lblDeviceIP;
		private System.Windows.Forms.Label lblProductId;
		private System.Windows.Forms.Label lblDeviceMode;
		private System.Windows.Forms.Label lblOrderNo;
		private System.Windows.Forms.Label lblOrderId;
		private System.Windows.Forms.Label lblSolutionId;
		private System.Windows.Forms.Label lblBaudrate;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private System.Windows.Forms.Label labelusb2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.Label labelusb1;
		private System.Windows.Forms.DataGridView dtGridView1;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Panel panelVideo2;
		private LibVLCSharp.WinForms.VideoView videoView1;
		private LibVLCSharp.WinForms.VideoView videoView2;
		private LibVLCSharp.WinForms.VideoView videoView3;
		private LibVLCSharp.WinForms.VideoView videoView4;
		private LibVLCSharp.WinForms.VideoView videoView5;
		private LibVLCSharp.WinForms.VideoView videoView6;
		private System.Windows.Forms.ComboBox comboBoxBaudRate;
		private System.Windows.Forms.Button btnstart;
		private System.Windows.Forms.Panel panelVideo1;
		private System.Windows.Forms.Button btnfull1;
		private System.Windows.Forms.Button btnrefresh1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.DataGridView dtGridView2;
		private System.Windows.Forms.Button btnfull2;
		private System.Windows.Forms.Button btnrefresh2;
		private System.Windows.Forms.TextBox textBoxVersion;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.DataGridViewTextBoxColumn msgid;
		private System.Windows.Forms.DataGridViewTextBoxColumn CmdName;
		private System.Windows.Forms.DataGridViewTextBoxColumn testMethod;
		private System.Windows.Forms.DataGridViewTextBoxColumn testvalue;
		private System.Windows.Forms.DataGridViewTextBoxColumn testOK;
		private System.Windows.Forms.DataGridViewButtonColumn btnInput;
		private System.Windows.Forms.Timer WifiTimer;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.DataGridViewTextBoxColumn CmdName2;
		private System.Windows.Forms.DataGridViewTextBoxColumn testMethod2;
		private System.Windows.Forms.DataGridViewTextBoxColumn testvalue2;
		private System.Windows.Forms.DataGridViewTextBoxColumn testOK2;
		private System.Windows.Forms.DataGridViewButtonColumn btnInput2;
		private System.Windows.Forms.DataGridViewTextBoxColumn msgid2;
	}
}
