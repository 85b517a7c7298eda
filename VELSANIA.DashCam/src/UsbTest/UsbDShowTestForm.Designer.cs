using System.Drawing;

using System.Windows.Forms;

namespace VELSANIA.DashCam.UsbTest
{
    public partial class UsbDShowTestForm : Form
    {
        /// <summary>
        /// Builds three matching units, each a results grid over a preview panel, with grid columns
        /// in the same order. Layout stays suspended until every property is set, so panels resize
        /// once. Both 3000 ms timers are created disabled and need starting elsewhere.
        /// </summary>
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            tlpAccount = new System.Windows.Forms.TableLayoutPanel();
            tlpBottom = new System.Windows.Forms.TableLayoutPanel();
            txtIP = new Label();
            panel5 = new Panel();
            label2 = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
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
            splitContainer4 = new System.Windows.Forms.SplitContainer();
            labelusb3 = new System.Windows.Forms.Label();
            dtGridView3 = new System.Windows.Forms.DataGridView();
            msgid3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            CmdName3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testMethod3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testvalue3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testOK3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            btnInput3 = new System.Windows.Forms.DataGridViewButtonColumn();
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
            panel7 = new System.Windows.Forms.Panel();
            panelVideo3 = new System.Windows.Forms.Panel();
            btnfull3 = new System.Windows.Forms.Button();
            btnrefresh3 = new System.Windows.Forms.Button();
            pictureBox3 = new System.Windows.Forms.PictureBox();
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
            ((System.ComponentModel.ISupportInitialize)splitContainer4).BeginInit();
            splitContainer4.Panel1.SuspendLayout();
            splitContainer4.Panel2.SuspendLayout();
            splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView3).BeginInit();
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
            panel7.SuspendLayout();
            panelVideo3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView6).BeginInit();
            SuspendLayout();
            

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
            tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 3.521127F));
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
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333324F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333336F));
            tableLayoutPanel1.Controls.Add(splitContainer4, 2, 0);
            tableLayoutPanel1.Controls.Add(splitContainer3, 1, 0);
            tableLayoutPanel1.Controls.Add(panel3, 0, 0);
            tableLayoutPanel1.Controls.Add(panel4, 0, 1);
            tableLayoutPanel1.Controls.Add(panel6, 1, 1);
            tableLayoutPanel1.Controls.Add(panel7, 2, 1);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(1362, 673);
            tableLayoutPanel1.TabIndex = 3;
            // 
            // splitContainer4
            // 
            splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer4.Location = new System.Drawing.Point(909, 3);
            splitContainer4.Margin = new System.Windows.Forms.Padding(2);
            splitContainer4.Name = "splitContainer4";
            splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            splitContainer4.Panel1.Controls.Add(labelusb3);
            // 
            // splitContainer4.Panel2
            // 
            splitContainer4.Panel2.Controls.Add(dtGridView3);
            splitContainer4.Size = new System.Drawing.Size(450, 331);
            splitContainer4.SplitterDistance = 35;
            splitContainer4.SplitterWidth = 2;
            splitContainer4.TabIndex = 2;
            // 
            // labelusb3
            // 
            labelusb3.AutoSize = true;
            labelusb3.Location = new System.Drawing.Point(225, 13);
            labelusb3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelusb3.Name = "labelusb3";
            labelusb3.Size = new System.Drawing.Size(32, 17);
            labelusb3.TabIndex = 3;
            labelusb3.Text = "USB";
            // 
            // dtGridView3
            // 
            dtGridView3.AllowUserToAddRows = false;
            dtGridView3.AllowUserToDeleteRows = false;
            dtGridView3.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dtGridView3.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dtGridView3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { msgid3, CmdName3, testMethod3, testvalue3, testOK3, btnInput3 });
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dtGridView3.DefaultCellStyle = dataGridViewCellStyle2;
            dtGridView3.Dock = System.Windows.Forms.DockStyle.Fill;
            dtGridView3.Location = new System.Drawing.Point(0, 0);
            dtGridView3.Name = "dtGridView3";
            dtGridView3.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dtGridView3.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dtGridView3.RowHeadersWidth = 50;
            dtGridView3.Size = new System.Drawing.Size(450, 294);

            dtGridView3.TabIndex = 10;
            dtGridView3.CellContentClick += dtGridView3_CellContentClick;
            // 
            // msgid3
            // 
            msgid3.FillWeight = 10F;
            msgid3.HeaderText = "ID";
            msgid3.Name = "msgid3";
            msgid3.ReadOnly = true;
            // 
            // CmdName3
            // 
            CmdName3.DataPropertyName = "CmdName";
            CmdName3.FillWeight = 20F;
            CmdName3.HeaderText = "测试项";
            CmdName3.MinimumWidth = 80;
            CmdName3.Name = "CmdName3";
            CmdName3.ReadOnly = true;
            // 
            // testMethod3
            // 
            testMethod3.HeaderText = "测试类型";
            testMethod3.Name = "testMethod3";
            testMethod3.ReadOnly = true;
            testMethod3.Visible = false;
            // 
            // testvalue3
            // 
            testvalue3.DataPropertyName = "CmdValue";
            testvalue3.FillWeight = 40F;
            testvalue3.HeaderText = "数据";
            testvalue3.MinimumWidth = 100;
            testvalue3.Name = "testvalue3";
            testvalue3.ReadOnly = true;
            // 
            // testOK3
            // 
            testOK3.DataPropertyName = "SendCmd";
            testOK3.FillWeight = 15F;
            testOK3.HeaderText = "结果";
            testOK3.MinimumWidth = 40;
            testOK3.Name = "testOK3";
            testOK3.ReadOnly = true;
            // 
            // btnInput3
            // 
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.NullValue = "重测";
            btnInput3.DefaultCellStyle = dataGridViewCellStyle12;
            btnInput3.FillWeight = 15F;
            btnInput3.HeaderText = "重测";
            btnInput3.MinimumWidth = 40;
            btnInput3.Name = "btnInput3";
            btnInput3.ReadOnly = true;
            btnInput3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            btnInput3.Text = "重测";
            // 
            // splitContainer3
            // 
            splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer3.Location = new System.Drawing.Point(456, 3);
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
            splitContainer3.Size = new System.Drawing.Size(448, 331);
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
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dtGridView2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dtGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { msgid2, CmdName2, testMethod2, testvalue2, testOK2, btnInput2 });
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dtGridView2.DefaultCellStyle = dataGridViewCellStyle5;
            dtGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
            dtGridView2.Location = new System.Drawing.Point(0, 0);
            dtGridView2.Name = "dtGridView2";
            dtGridView2.ReadOnly = true;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dtGridView2.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            dtGridView2.RowHeadersWidth = 50;
            dtGridView2.Size = new System.Drawing.Size(448, 294);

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
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle11.NullValue = "重测";
            btnInput2.DefaultCellStyle = dataGridViewCellStyle11;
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
            panel3.Size = new System.Drawing.Size(446, 329);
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
            splitContainer2.Size = new System.Drawing.Size(446, 329);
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
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dtGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            dtGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { msgid, CmdName, testMethod, testvalue, testOK, btnInput });
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dtGridView1.DefaultCellStyle = dataGridViewCellStyle8;
            dtGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            dtGridView1.Location = new System.Drawing.Point(0, 0);
            dtGridView1.Name = "dtGridView1";
            dtGridView1.ReadOnly = true;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dtGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            dtGridView1.RowHeadersWidth = 50;
            dtGridView1.Size = new System.Drawing.Size(446, 292);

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
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.NullValue = "重测";
            btnInput.DefaultCellStyle = dataGridViewCellStyle10;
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
            panel4.Size = new System.Drawing.Size(446, 329);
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
            panelVideo1.Size = new System.Drawing.Size(446, 329);
            panelVideo1.TabIndex = 14;
            // 
            // btnfull1
            // 
            btnfull1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnfull1.ForeColor = System.Drawing.Color.Black;
            btnfull1.Location = new System.Drawing.Point(311, 11);
            btnfull1.Name = "btnfull1";
            btnfull1.Size = new System.Drawing.Size(106, 23);
            btnfull1.TabIndex = 28;
            btnfull1.Text = "全屏";
            btnfull1.UseVisualStyleBackColor = true;
            btnfull1.Click += btnfull1_Click;
            // 
            // btnrefresh1
            // 
            btnrefresh1.Location = new System.Drawing.Point(23, 11);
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
            pictureBox1.Size = new System.Drawing.Size(446, 329);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 26;
            pictureBox1.TabStop = false;
            // 
            // panel6
            // 
            panel6.Controls.Add(panelVideo2);
            panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            panel6.Location = new System.Drawing.Point(457, 340);
            panel6.Name = "panel6";
            panel6.Size = new System.Drawing.Size(446, 329);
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
            panelVideo2.Size = new System.Drawing.Size(446, 329);
            panelVideo2.TabIndex = 14;
            // 
            // btnfull2
            // 
            btnfull2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnfull2.ForeColor = System.Drawing.Color.Black;
            btnfull2.Location = new System.Drawing.Point(310, 12);
            btnfull2.Name = "btnfull2";
            btnfull2.Size = new System.Drawing.Size(106, 23);
            btnfull2.TabIndex = 33;
            btnfull2.Text = "全屏";
            btnfull2.UseVisualStyleBackColor = true;
            btnfull2.Click += btnfull2_Click;
            // 
            // btnrefresh2
            // 
            btnrefresh2.Location = new System.Drawing.Point(35, 12);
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
            pictureBox2.Size = new System.Drawing.Size(446, 329);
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
            // panel7
            // 
            panel7.Controls.Add(panelVideo3);
            panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            panel7.Location = new System.Drawing.Point(910, 340);
            panel7.Name = "panel7";
            panel7.Size = new System.Drawing.Size(448, 329);
            panel7.TabIndex = 8;
            // 
            // panelVideo3
            // 
            panelVideo3.Controls.Add(btnfull3);
            panelVideo3.Controls.Add(btnrefresh3);
            panelVideo3.Controls.Add(pictureBox3);
            panelVideo3.Dock = System.Windows.Forms.DockStyle.Fill;
            panelVideo3.Location = new System.Drawing.Point(0, 0);
            panelVideo3.Name = "panelVideo3";
            panelVideo3.Size = new System.Drawing.Size(448, 329);
            panelVideo3.TabIndex = 14;
            // 
            // btnfull3
            // 
            btnfull3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnfull3.ForeColor = System.Drawing.Color.Black;
            btnfull3.Location = new System.Drawing.Point(315, 12);
            btnfull3.Name = "btnfull3";
            btnfull3.Size = new System.Drawing.Size(106, 23);
            btnfull3.TabIndex = 36;
            btnfull3.Text = "全屏";
            btnfull3.UseVisualStyleBackColor = true;
            btnfull3.Click += btnfull3_Click;
            // 
            // btnrefresh3
            // 
            btnrefresh3.Location = new System.Drawing.Point(27, 12);
            btnrefresh3.Name = "btnrefresh3";
            btnrefresh3.Size = new System.Drawing.Size(88, 23);
            btnrefresh3.TabIndex = 35;
            btnrefresh3.Text = "刷新";
            btnrefresh3.UseVisualStyleBackColor = true;
            btnrefresh3.Click += btnrefresh3_Click;
            // 
            // pictureBox3
            // 
            pictureBox3.BackColor = System.Drawing.Color.Black;
            pictureBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            pictureBox3.Location = new System.Drawing.Point(0, 0);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new System.Drawing.Size(448, 329);
            pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox3.TabIndex = 34;
            pictureBox3.TabStop = false;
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
            // UsbDShowTestForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1370, 749);
            Controls.Add(tlpAccount);
            Name = "UsbDShowTestForm";
            Text = "UsbTestForm";

            Activated += UsbDShowTestForm_Activated;
            FormClosing += UsbTestForm_FormClosing;
            Load += UsbTestForm_Load;
            Shown += UsbTestForm_Shown;
            tlpAccount.ResumeLayout(false);
            tlpBottom.ResumeLayout(false);
            tlpBottom.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            splitContainer4.Panel1.ResumeLayout(false);
            splitContainer4.Panel1.PerformLayout();
            splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer4).EndInit();
            splitContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dtGridView3).EndInit();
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
            panel7.ResumeLayout(false);
            panelVideo3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox3).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView1).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView2).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView3).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView4).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView5).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView6).EndInit();
            ResumeLayout(false);
        }
    }
}
