namespace VELSANIA.DashCam.UsbTest
{
    partial class TwoUsbDShowTestForm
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
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            tlpAccount = new System.Windows.Forms.TableLayoutPanel();
            tlpBottom = new System.Windows.Forms.TableLayoutPanel();
            txtIP = new System.Windows.Forms.Label();
            panel5 = new System.Windows.Forms.Panel();
            label2 = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            buttonCreate = new System.Windows.Forms.Button();
            button1 = new System.Windows.Forms.Button();
            textBoxVersion = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            lblStatus = new System.Windows.Forms.Label();
            btnstart = new System.Windows.Forms.Button();
            comboBoxBaudRate = new System.Windows.Forms.ComboBox();
            lblFetchType = new System.Windows.Forms.Label();
            lblDeviceNo = new System.Windows.Forms.Label();
            lblDeviceIP = new System.Windows.Forms.Label();
            lblProductId = new System.Windows.Forms.Label();
            lblDeviceMode = new System.Windows.Forms.Label();
            lblOrderNo = new System.Windows.Forms.Label();
            lblOrderId = new System.Windows.Forms.Label();
            lblSolutionId = new System.Windows.Forms.Label();
            lblBaudrate = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            splitContainer3 = new System.Windows.Forms.SplitContainer();
            labelusb2 = new System.Windows.Forms.Label();
            dtGridView2 = new System.Windows.Forms.DataGridView();
            msgid2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            CmdName2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testMethod2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testvalue2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testOK2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            btnInput2 = new System.Windows.Forms.DataGridViewButtonColumn();
            panel3 = new System.Windows.Forms.Panel();
            splitContainer2 = new System.Windows.Forms.SplitContainer();
            labelusb1 = new System.Windows.Forms.Label();
            dtGridView1 = new System.Windows.Forms.DataGridView();
            msgid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            CmdName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testMethod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testvalue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            btnInput = new System.Windows.Forms.DataGridViewButtonColumn();
            panel4 = new System.Windows.Forms.Panel();
            panelVideo1 = new System.Windows.Forms.Panel();
            btnfull1 = new System.Windows.Forms.Button();
            btnrefresh1 = new System.Windows.Forms.Button();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            panel6 = new System.Windows.Forms.Panel();
            panelVideo2 = new System.Windows.Forms.Panel();
            btnfull2 = new System.Windows.Forms.Button();
            btnrefresh2 = new System.Windows.Forms.Button();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            videoView1 = new LibVLCSharp.WinForms.VideoView();
            videoView2 = new LibVLCSharp.WinForms.VideoView();
            videoView3 = new LibVLCSharp.WinForms.VideoView();
            videoView4 = new LibVLCSharp.WinForms.VideoView();
            videoView5 = new LibVLCSharp.WinForms.VideoView();
            videoView6 = new LibVLCSharp.WinForms.VideoView();
            timer1 = new System.Windows.Forms.Timer(components);
            WifiTimer = new System.Windows.Forms.Timer(components);
            tlpAccount.SuspendLayout();
            tlpBottom.SuspendLayout();
            panel5.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer3).BeginInit();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView2).BeginInit();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView1).BeginInit();
            panel4.SuspendLayout();
            panelVideo1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            panel6.SuspendLayout();
            panelVideo2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView6).BeginInit();
            SuspendLayout();
            // 
            // tlpAccount
            // 
            tlpAccount.BackColor = System.Drawing.SystemColors.Window;
            tlpAccount.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            tlpAccount.ColumnCount = 1;
            tlpAccount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpAccount.Controls.Add(tlpBottom, 0, 2);
            tlpAccount.Controls.Add(panel1, 0, 0);
            tlpAccount.Controls.Add(panel2, 0, 1);
            tlpAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpAccount.Location = new System.Drawing.Point(0, 0);
            tlpAccount.Name = "tlpAccount";
            tlpAccount.RowCount = 3;
            tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.28169F));
            tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 90.96244F));
            tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 3.5211267F));
            tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpAccount.Size = new System.Drawing.Size(1370, 749);
            tlpAccount.TabIndex = 1;
            // 
            // tlpBottom
            // 
            tlpBottom.ColumnCount = 2;
            tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpBottom.Controls.Add(txtIP, 0, 0);
            tlpBottom.Controls.Add(panel5, 1, 0);
            tlpBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            tlpBottom.Location = new System.Drawing.Point(4, 724);
            tlpBottom.Name = "tlpBottom";
            tlpBottom.RowCount = 1;
            tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            tlpBottom.Size = new System.Drawing.Size(1362, 21);
            tlpBottom.TabIndex = 0;
            // 
            // txtIP
            // 
            txtIP.AutoSize = true;
            txtIP.Location = new System.Drawing.Point(3, 0);
            txtIP.Name = "txtIP";
            txtIP.Size = new System.Drawing.Size(0, 17);
            txtIP.TabIndex = 20;
            // 
            // panel5
            // 
            panel5.Controls.Add(label2);
            panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            panel5.Location = new System.Drawing.Point(684, 3);
            panel5.Name = "panel5";
            panel5.Size = new System.Drawing.Size(675, 15);
            panel5.TabIndex = 21;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Dock = System.Windows.Forms.DockStyle.Right;
            label2.Location = new System.Drawing.Point(126, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(549, 17);
            label2.TabIndex = 0;
            label2.Text = "使用说明{首选：将串口设备直接连接到电脑的USB端口  次选：使用带外接电源的优质USB 3.0集线器\t}";
            // 
            // panel1
            // 
            panel1.Controls.Add(buttonCreate);
            panel1.Controls.Add(button1);
            panel1.Controls.Add(textBoxVersion);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(lblStatus);
            panel1.Controls.Add(btnstart);
            panel1.Controls.Add(comboBoxBaudRate);
            panel1.Controls.Add(lblFetchType);
            panel1.Controls.Add(lblDeviceNo);
            panel1.Controls.Add(lblDeviceIP);
            panel1.Controls.Add(lblProductId);
            panel1.Controls.Add(lblDeviceMode);
            panel1.Controls.Add(lblOrderNo);
            panel1.Controls.Add(lblOrderId);
            panel1.Controls.Add(lblSolutionId);
            panel1.Controls.Add(lblBaudrate);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(4, 4);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(1362, 33);
            panel1.TabIndex = 1;
            // 
            // buttonCreate
            // 
            buttonCreate.Location = new System.Drawing.Point(792, 4);
            buttonCreate.Name = "buttonCreate";
            buttonCreate.Size = new System.Drawing.Size(117, 26);
            buttonCreate.TabIndex = 26;
            buttonCreate.Text = "生成二维码";
            buttonCreate.UseVisualStyleBackColor = true;
            buttonCreate.Click += buttonCreate_Click;
            // 
            // button1
            // 
            button1.Location = new System.Drawing.Point(337, 2);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(75, 26);
            button1.TabIndex = 25;
            button1.Text = "设置";
            button1.UseVisualStyleBackColor = true;
            button1.Visible = false;
            button1.Click += button1_Click;
            // 
            // textBoxVersion
            // 
            textBoxVersion.Location = new System.Drawing.Point(538, 6);
            textBoxVersion.Name = "textBoxVersion";
            textBoxVersion.Size = new System.Drawing.Size(194, 23);
            textBoxVersion.TabIndex = 23;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(461, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(71, 17);
            label1.TabIndex = 22;
            label1.Text = "固件版本号:";
            // 
            // lblStatus
            // 
            lblStatus.AutoSize = true;
            lblStatus.Location = new System.Drawing.Point(1237, 7);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new System.Drawing.Size(43, 17);
            lblStatus.TabIndex = 21;
            lblStatus.Text = "label1";
            // 
            // btnstart
            // 
            btnstart.Location = new System.Drawing.Point(228, 2);
            btnstart.Name = "btnstart";
            btnstart.Size = new System.Drawing.Size(75, 26);
            btnstart.TabIndex = 19;
            btnstart.Text = "开始";
            btnstart.UseVisualStyleBackColor = true;
            btnstart.Click += btnstart_Click;
            // 
            // comboBoxBaudRate
            // 
            comboBoxBaudRate.AutoCompleteCustomSource.AddRange(new string[] { "9600" });
            comboBoxBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxBaudRate.FormattingEnabled = true;
            comboBoxBaudRate.ItemHeight = 17;
            comboBoxBaudRate.Items.AddRange(new object[] { "9600", "19200", "115200" });
            comboBoxBaudRate.Location = new System.Drawing.Point(80, 2);
            comboBoxBaudRate.Name = "comboBoxBaudRate";
            comboBoxBaudRate.Size = new System.Drawing.Size(121, 25);
            comboBoxBaudRate.TabIndex = 18;
            // 
            // lblFetchType
            // 
            lblFetchType.AutoSize = true;
            lblFetchType.Location = new System.Drawing.Point(806, 19);
            lblFetchType.Name = "lblFetchType";
            lblFetchType.Size = new System.Drawing.Size(0, 17);
            lblFetchType.TabIndex = 16;
            lblFetchType.Visible = false;
            // 
            // lblDeviceNo
            // 
            lblDeviceNo.AutoSize = true;
            lblDeviceNo.Location = new System.Drawing.Point(846, 16);
            lblDeviceNo.Name = "lblDeviceNo";
            lblDeviceNo.Size = new System.Drawing.Size(0, 17);
            lblDeviceNo.TabIndex = 15;
            lblDeviceNo.Visible = false;
            // 
            // lblDeviceIP
            // 
            lblDeviceIP.AutoSize = true;
            lblDeviceIP.Location = new System.Drawing.Point(803, 16);
            lblDeviceIP.Name = "lblDeviceIP";
            lblDeviceIP.Size = new System.Drawing.Size(0, 17);
            lblDeviceIP.TabIndex = 14;
            lblDeviceIP.Visible = false;
            // 
            // lblProductId
            // 
            lblProductId.AutoSize = true;
            lblProductId.Location = new System.Drawing.Point(852, 13);
            lblProductId.Name = "lblProductId";
            lblProductId.Size = new System.Drawing.Size(0, 17);
            lblProductId.TabIndex = 13;
            lblProductId.Visible = false;
            // 
            // lblDeviceMode
            // 
            lblDeviceMode.AutoSize = true;
            lblDeviceMode.Location = new System.Drawing.Point(750, 10);
            lblDeviceMode.Name = "lblDeviceMode";
            lblDeviceMode.Size = new System.Drawing.Size(0, 17);
            lblDeviceMode.TabIndex = 12;
            lblDeviceMode.Visible = false;
            // 
            // lblOrderNo
            // 
            lblOrderNo.AutoSize = true;
            lblOrderNo.Location = new System.Drawing.Point(732, 6);
            lblOrderNo.Name = "lblOrderNo";
            lblOrderNo.Size = new System.Drawing.Size(0, 17);
            lblOrderNo.TabIndex = 11;
            lblOrderNo.Visible = false;
            // 
            // lblOrderId
            // 
            lblOrderId.AutoSize = true;
            lblOrderId.Location = new System.Drawing.Point(707, 8);
            lblOrderId.Name = "lblOrderId";
            lblOrderId.Size = new System.Drawing.Size(0, 17);
            lblOrderId.TabIndex = 10;
            lblOrderId.Visible = false;
            // 
            // lblSolutionId
            // 
            lblSolutionId.AutoSize = true;
            lblSolutionId.Location = new System.Drawing.Point(486, 8);
            lblSolutionId.Name = "lblSolutionId";
            lblSolutionId.Size = new System.Drawing.Size(0, 17);
            lblSolutionId.TabIndex = 4;
            lblSolutionId.Visible = false;
            // 
            // lblBaudrate
            // 
            lblBaudrate.AutoSize = true;
            lblBaudrate.Location = new System.Drawing.Point(27, 6);
            lblBaudrate.Name = "lblBaudrate";
            lblBaudrate.Size = new System.Drawing.Size(47, 17);
            lblBaudrate.TabIndex = 0;
            lblBaudrate.Text = "波特率:";
            // 
            // panel2
            // 
            panel2.Controls.Add(tableLayoutPanel1);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(4, 44);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(1362, 673);
            panel2.TabIndex = 2;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Controls.Add(splitContainer3, 1, 0);
            tableLayoutPanel1.Controls.Add(panel3, 0, 0);
            tableLayoutPanel1.Controls.Add(panel4, 0, 1);
            tableLayoutPanel1.Controls.Add(panel6, 1, 1);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.Size = new System.Drawing.Size(1362, 673);
            tableLayoutPanel1.TabIndex = 3;
            // 
            // splitContainer3
            // 
            splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer3.Location = new System.Drawing.Point(683, 3);
            splitContainer3.Margin = new System.Windows.Forms.Padding(2);
            splitContainer3.Name = "splitContainer3";
            splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            splitContainer3.Panel1.Controls.Add(labelusb2);
            // 
            // splitContainer3.Panel2
            // 
            splitContainer3.Panel2.Controls.Add(dtGridView2);
            splitContainer3.Size = new System.Drawing.Size(676, 331);
            splitContainer3.SplitterDistance = 35;
            splitContainer3.SplitterWidth = 2;
            splitContainer3.TabIndex = 1;
            // 
            // labelusb2
            // 
            labelusb2.AutoSize = true;
            labelusb2.Location = new System.Drawing.Point(194, 10);
            labelusb2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelusb2.Name = "labelusb2";
            labelusb2.Size = new System.Drawing.Size(32, 17);
            labelusb2.TabIndex = 2;
            labelusb2.Text = "USB";
            // 
            // dtGridView2
            // 
            dtGridView2.AllowUserToAddRows = false;
            dtGridView2.AllowUserToDeleteRows = false;
            dtGridView2.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dtGridView2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dtGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { msgid2, CmdName2, testMethod2, testvalue2, testOK2, btnInput2 });
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dtGridView2.DefaultCellStyle = dataGridViewCellStyle2;
            dtGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
            dtGridView2.Location = new System.Drawing.Point(0, 0);
            dtGridView2.Name = "dtGridView2";
            dtGridView2.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dtGridView2.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dtGridView2.RowHeadersWidth = 50;
            dtGridView2.Size = new System.Drawing.Size(676, 294);
            dtGridView2.TabIndex = 9;
            dtGridView2.CellContentClick += dtGridView2_CellContentClick;
            // 
            // msgid2
            // 
            msgid2.FillWeight = 10F;
            msgid2.HeaderText = "ID";
            msgid2.Name = "msgid2";
            msgid2.ReadOnly = true;
            // 
            // CmdName2
            // 
            CmdName2.DataPropertyName = "CmdName";
            CmdName2.FillWeight = 20F;
            CmdName2.HeaderText = "测试项";
            CmdName2.MinimumWidth = 80;
            CmdName2.Name = "CmdName2";
            CmdName2.ReadOnly = true;
            // 
            // testMethod2
            // 
            testMethod2.HeaderText = "测试类型";
            testMethod2.Name = "testMethod2";
            testMethod2.ReadOnly = true;
            testMethod2.Visible = false;
            // 
            // testvalue2
            // 
            testvalue2.DataPropertyName = "CmdValue";
            testvalue2.FillWeight = 40F;
            testvalue2.HeaderText = "数据";
            testvalue2.MinimumWidth = 100;
            testvalue2.Name = "testvalue2";
            testvalue2.ReadOnly = true;
            // 
            // testOK2
            // 
            testOK2.DataPropertyName = "SendCmd";
            testOK2.FillWeight = 15F;
            testOK2.HeaderText = "结果";
            testOK2.MinimumWidth = 40;
            testOK2.Name = "testOK2";
            testOK2.ReadOnly = true;
            // 
            // btnInput2
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.NullValue = "重测";
            btnInput2.DefaultCellStyle = dataGridViewCellStyle4;
            btnInput2.FillWeight = 15F;
            btnInput2.HeaderText = "重测";
            btnInput2.MinimumWidth = 40;
            btnInput2.Name = "btnInput2";
            btnInput2.ReadOnly = true;
            btnInput2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            btnInput2.Text = "重测";
            // 
            // panel3
            // 
            panel3.Controls.Add(splitContainer2);
            panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            panel3.Location = new System.Drawing.Point(4, 4);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(673, 329);
            panel3.TabIndex = 0;
            // 
            // splitContainer2
            // 
            splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer2.Location = new System.Drawing.Point(0, 0);
            splitContainer2.Margin = new System.Windows.Forms.Padding(2);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            splitContainer2.Panel1.Controls.Add(labelusb1);
            // 
            // splitContainer2.Panel2
            // 
            splitContainer2.Panel2.Controls.Add(dtGridView1);
            splitContainer2.Size = new System.Drawing.Size(673, 329);
            splitContainer2.SplitterDistance = 35;
            splitContainer2.SplitterWidth = 2;
            splitContainer2.TabIndex = 0;
            // 
            // labelusb1
            // 
            labelusb1.AutoSize = true;
            labelusb1.Location = new System.Drawing.Point(202, 12);
            labelusb1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelusb1.Name = "labelusb1";
            labelusb1.Size = new System.Drawing.Size(32, 17);
            labelusb1.TabIndex = 1;
            labelusb1.Text = "USB";
            // 
            // dtGridView1
            // 
            dtGridView1.AllowUserToAddRows = false;
            dtGridView1.AllowUserToDeleteRows = false;
            dtGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dtGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            dtGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { msgid, CmdName, testMethod, testvalue, testOK, btnInput });
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dtGridView1.DefaultCellStyle = dataGridViewCellStyle6;
            dtGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            dtGridView1.Location = new System.Drawing.Point(0, 0);
            dtGridView1.Name = "dtGridView1";
            dtGridView1.ReadOnly = true;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dtGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            dtGridView1.RowHeadersWidth = 50;
            dtGridView1.Size = new System.Drawing.Size(673, 292);
            dtGridView1.TabIndex = 8;
            dtGridView1.CellContentClick += dtGridView1_CellContentClick;
            dtGridView1.ColumnHeaderMouseClick += dtGridView1_ColumnHeaderMouseClick;
            // 
            // msgid
            // 
            msgid.FillWeight = 10F;
            msgid.HeaderText = "ID";
            msgid.Name = "msgid";
            msgid.ReadOnly = true;
            // 
            // CmdName
            // 
            CmdName.DataPropertyName = "CmdName";
            CmdName.FillWeight = 20F;
            CmdName.HeaderText = "测试项";
            CmdName.MinimumWidth = 80;
            CmdName.Name = "CmdName";
            CmdName.ReadOnly = true;
            // 
            // testMethod
            // 
            testMethod.HeaderText = "测试类型";
            testMethod.Name = "testMethod";
            testMethod.ReadOnly = true;
            testMethod.Visible = false;
            // 
            // testvalue
            // 
            testvalue.DataPropertyName = "CmdValue";
            testvalue.FillWeight = 40F;
            testvalue.HeaderText = "数据";
            testvalue.MinimumWidth = 100;
            testvalue.Name = "testvalue";
            testvalue.ReadOnly = true;
            // 
            // testOK
            // 
            testOK.DataPropertyName = "SendCmd";
            testOK.FillWeight = 15F;
            testOK.HeaderText = "结果";
            testOK.MinimumWidth = 40;
            testOK.Name = "testOK";
            testOK.ReadOnly = true;
            // 
            // btnInput
            // 
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.NullValue = "重测";
            btnInput.DefaultCellStyle = dataGridViewCellStyle8;
            btnInput.FillWeight = 15F;
            btnInput.HeaderText = "重测";
            btnInput.MinimumWidth = 40;
            btnInput.Name = "btnInput";
            btnInput.ReadOnly = true;
            btnInput.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            btnInput.Text = "重测";
            // 
            // panel4
            // 
            panel4.Controls.Add(panelVideo1);
            panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            panel4.Location = new System.Drawing.Point(4, 340);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(673, 329);
            panel4.TabIndex = 6;
            // 
            // panelVideo1
            // 
            panelVideo1.Controls.Add(btnfull1);
            panelVideo1.Controls.Add(btnrefresh1);
            panelVideo1.Controls.Add(pictureBox1);
            panelVideo1.Dock = System.Windows.Forms.DockStyle.Fill;
            panelVideo1.Location = new System.Drawing.Point(0, 0);
            panelVideo1.Name = "panelVideo1";
            panelVideo1.Size = new System.Drawing.Size(673, 329);
            panelVideo1.TabIndex = 14;
            // 
            // btnfull1
            // 
            btnfull1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnfull1.ForeColor = System.Drawing.Color.Black;
            btnfull1.Location = new System.Drawing.Point(543, 286);
            btnfull1.Name = "btnfull1";
            btnfull1.Size = new System.Drawing.Size(106, 23);
            btnfull1.TabIndex = 28;
            btnfull1.Text = "全屏";
            btnfull1.UseVisualStyleBackColor = true;
            btnfull1.Click += btnfull1_Click;
            // 
            // btnrefresh1
            // 
            btnrefresh1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnrefresh1.Location = new System.Drawing.Point(23, 286);
            btnrefresh1.Name = "btnrefresh1";
            btnrefresh1.Size = new System.Drawing.Size(88, 23);
            btnrefresh1.TabIndex = 27;
            btnrefresh1.Text = "刷新";
            btnrefresh1.UseVisualStyleBackColor = true;
            btnrefresh1.Click += btnrefresh1_Click;
            // 
            // pictureBox1
            // 
            pictureBox1.BackColor = System.Drawing.Color.Black;
            pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            pictureBox1.Location = new System.Drawing.Point(0, 0);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(673, 329);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 26;
            pictureBox1.TabStop = false;
            // 
            // panel6
            // 
            panel6.Controls.Add(panelVideo2);
            panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            panel6.Location = new System.Drawing.Point(684, 340);
            panel6.Name = "panel6";
            panel6.Size = new System.Drawing.Size(674, 329);
            panel6.TabIndex = 7;
            // 
            // panelVideo2
            // 
            panelVideo2.Controls.Add(btnfull2);
            panelVideo2.Controls.Add(btnrefresh2);
            panelVideo2.Controls.Add(pictureBox2);
            panelVideo2.Controls.Add(numericUpDown1);
            panelVideo2.Dock = System.Windows.Forms.DockStyle.Fill;
            panelVideo2.Location = new System.Drawing.Point(0, 0);
            panelVideo2.Name = "panelVideo2";
            panelVideo2.Size = new System.Drawing.Size(674, 329);
            panelVideo2.TabIndex = 14;
            // 
            // btnfull2
            // 
            btnfull2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnfull2.ForeColor = System.Drawing.Color.Black;
            btnfull2.Location = new System.Drawing.Point(543, 286);
            btnfull2.Name = "btnfull2";
            btnfull2.Size = new System.Drawing.Size(106, 23);
            btnfull2.TabIndex = 33;
            btnfull2.Text = "全屏";
            btnfull2.UseVisualStyleBackColor = true;
            btnfull2.Click += btnfull2_Click;
            // 
            // btnrefresh2
            // 
            btnrefresh2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnrefresh2.Location = new System.Drawing.Point(31, 286);
            btnrefresh2.Name = "btnrefresh2";
            btnrefresh2.Size = new System.Drawing.Size(88, 23);
            btnrefresh2.TabIndex = 32;
            btnrefresh2.Text = "刷新";
            btnrefresh2.UseVisualStyleBackColor = true;
            btnrefresh2.Click += btnrefresh2_Click;
            // 
            // pictureBox2
            // 
            pictureBox2.BackColor = System.Drawing.Color.Black;
            pictureBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            pictureBox2.Location = new System.Drawing.Point(0, 0);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(674, 329);
            pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox2.TabIndex = 31;
            pictureBox2.TabStop = false;
            // 
            // numericUpDown1
            // 
            numericUpDown1.Location = new System.Drawing.Point(87, 59);
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Size = new System.Drawing.Size(8, 23);
            numericUpDown1.TabIndex = 30;
            // 
            // videoView1
            // 
            videoView1.BackColor = System.Drawing.Color.Black;
            videoView1.Dock = System.Windows.Forms.DockStyle.Fill;
            videoView1.Location = new System.Drawing.Point(0, 0);
            videoView1.MediaPlayer = null;
            videoView1.Name = "videoView1";
            videoView1.Size = new System.Drawing.Size(293, 232);
            videoView1.TabIndex = 14;
            // 
            // videoView2
            // 
            videoView2.BackColor = System.Drawing.Color.Black;
            videoView2.Dock = System.Windows.Forms.DockStyle.Fill;
            videoView2.Location = new System.Drawing.Point(0, 0);
            videoView2.MediaPlayer = null;
            videoView2.Name = "videoView2";
            videoView2.Size = new System.Drawing.Size(293, 232);
            videoView2.TabIndex = 14;
            // 
            // videoView3
            // 
            videoView3.BackColor = System.Drawing.Color.Black;
            videoView3.Dock = System.Windows.Forms.DockStyle.Fill;
            videoView3.Location = new System.Drawing.Point(0, 0);
            videoView3.MediaPlayer = null;
            videoView3.Name = "videoView3";
            videoView3.Size = new System.Drawing.Size(295, 232);
            videoView3.TabIndex = 14;
            // 
            // videoView4
            // 
            videoView4.BackColor = System.Drawing.Color.Black;
            videoView4.Dock = System.Windows.Forms.DockStyle.Fill;
            videoView4.Location = new System.Drawing.Point(0, 0);
            videoView4.MediaPlayer = null;
            videoView4.Name = "videoView4";
            videoView4.Size = new System.Drawing.Size(293, 232);
            videoView4.TabIndex = 14;
            // 
            // videoView5
            // 
            videoView5.BackColor = System.Drawing.Color.Black;
            videoView5.Dock = System.Windows.Forms.DockStyle.Fill;
            videoView5.Location = new System.Drawing.Point(0, 0);
            videoView5.MediaPlayer = null;
            videoView5.Name = "videoView5";
            videoView5.Size = new System.Drawing.Size(293, 232);
            videoView5.TabIndex = 14;
            // 
            // videoView6
            // 
            videoView6.BackColor = System.Drawing.Color.Black;
            videoView6.Dock = System.Windows.Forms.DockStyle.Fill;
            videoView6.Location = new System.Drawing.Point(0, 0);
            videoView6.MediaPlayer = null;
            videoView6.Name = "videoView6";
            videoView6.Size = new System.Drawing.Size(295, 232);
            videoView6.TabIndex = 14;
            // 
            // timer1
            // 
            timer1.Interval = 3000;
            timer1.Tick += timer1_Tick;
            // 
            // WifiTimer
            // 
            WifiTimer.Interval = 3000;
            WifiTimer.Tick += WifiTimer_Tick;
            // 
            // TwoUsbDShowTestForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1370, 749);
            Controls.Add(tlpAccount);
            Name = "TwoUsbDShowTestForm";
            Text = "UsbTestForm";
            FormClosing += TwoUsbDShowTestForm_FormClosing;
            Load += TwoUsbDShowTestForm_Load;
            Shown += TwoUsbDShowTestForm_Shown;
            tlpAccount.ResumeLayout(false);
            tlpBottom.ResumeLayout(false);
            tlpBottom.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel1.PerformLayout();
            splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer3).EndInit();
            splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dtGridView2).EndInit();
            panel3.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel1.PerformLayout();
            splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dtGridView1).EndInit();
            panel4.ResumeLayout(false);
            panelVideo1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            panel6.ResumeLayout(false);
            panelVideo2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown1).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView1).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView2).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView3).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView4).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView5).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView6).EndInit();
            ResumeLayout(false);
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
        private System.Windows.Forms.DataGridViewTextBoxColumn msgid2;
        private System.Windows.Forms.DataGridViewTextBoxColumn CmdName2;
        private System.Windows.Forms.DataGridViewTextBoxColumn testMethod2;
        private System.Windows.Forms.DataGridViewTextBoxColumn testvalue2;
        private System.Windows.Forms.DataGridViewTextBoxColumn testOK2;
        private System.Windows.Forms.DataGridViewButtonColumn btnInput2;
        private System.Windows.Forms.Timer WifiTimer;
        private System.Windows.Forms.Button buttonCreate;
    }
}
