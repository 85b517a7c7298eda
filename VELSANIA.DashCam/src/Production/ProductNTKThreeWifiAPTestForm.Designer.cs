using LibVLCSharp.WinForms;

namespace VELSANIA.DashCam.Production
{
    partial class ProductNTKThreeWifiAPTestForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductNTKThreeWifiAPTestForm));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            panel1 = new Panel();
            textBoxVersion = new TextBox();
            label2 = new Label();
            label1 = new Label();
            lblFetchType = new Label();
            lblDeviceNo = new Label();
            lblDeviceIP = new Label();
            lblProductId = new Label();
            lblDeviceMode = new Label();
            lblOrderNo = new Label();
            lblOrderId = new Label();
            lblSolutionId = new Label();
            lblOder = new Label();
            tlpBottom = new TableLayoutPanel();
            txtIP = new Label();
            panel5 = new Panel();
            label3 = new Label();
            tlpAccount = new TableLayoutPanel();
            panel2 = new Panel();
            scMain = new SplitContainer();
            tvTree = new TreeView();
            imageListDevices = new ImageList(components);
            pwinfo = new Panel();
            textBoxWifiDB = new TextBox();
            label4 = new Label();
            textBoxpaswd = new TextBox();
            label5 = new Label();
            textBoxwifi = new TextBox();
            label10 = new Label();
            label33 = new Label();
            btnSerach = new Button();
            lbInfo2 = new Label();
            lbInfo = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            splitContainer4 = new SplitContainer();
            labelnetwork3 = new Label();
            labeldeviceNo3 = new Label();
            dtGridView3 = new DataGridView();
            msgid3 = new DataGridViewTextBoxColumn();
            CmdName3 = new DataGridViewTextBoxColumn();
            testMethod3 = new DataGridViewTextBoxColumn();
            testvalue3 = new DataGridViewTextBoxColumn();
            testOK3 = new DataGridViewTextBoxColumn();
            btnInput3 = new DataGridViewButtonColumn();
            splitContainer3 = new SplitContainer();
            labelnetwork2 = new Label();
            labeldeviceNo2 = new Label();
            dtGridView2 = new DataGridView();
            msgid2 = new DataGridViewTextBoxColumn();
            CmdName2 = new DataGridViewTextBoxColumn();
            testMethod2 = new DataGridViewTextBoxColumn();
            testvalue2 = new DataGridViewTextBoxColumn();
            testOK2 = new DataGridViewTextBoxColumn();
            btnInput2 = new DataGridViewButtonColumn();
            panel3 = new Panel();
            splitContainer2 = new SplitContainer();
            labelnetwork1 = new Label();
            labeldeviceNo1 = new Label();
            dtGridView1 = new DataGridView();
            msgid = new DataGridViewTextBoxColumn();
            CmdName = new DataGridViewTextBoxColumn();
            testMethod = new DataGridViewTextBoxColumn();
            testvalue = new DataGridViewTextBoxColumn();
            testOK = new DataGridViewTextBoxColumn();
            btnInput = new DataGridViewButtonColumn();
            panel4 = new Panel();
            panel8 = new Panel();
            btnfullscren1 = new Button();
            btnrefresh1 = new Button();
            btnrtspNo1 = new Button();
            btnrtspOK1 = new Button();
            videoView1 = new LibVLCSharp.WinForms.VideoView();
            panel6 = new Panel();
            panel9 = new Panel();
            btnfullscren2 = new Button();
            btnrefresh2 = new Button();
            btnrtspNo2 = new Button();
            btnrtspOK2 = new Button();
            videoView2 = new LibVLCSharp.WinForms.VideoView();
            panel7 = new Panel();
            panel10 = new Panel();
            btnfullscren3 = new Button();
            btnrefresh3 = new Button();
            btnrtspNo3 = new Button();
            btnrtspOK3 = new Button();
            videoView3 = new LibVLCSharp.WinForms.VideoView();
            WifiTimer = new System.Windows.Forms.Timer(components);
            wlanConnctWiftimer = new System.Windows.Forms.Timer(components);
            panel1.SuspendLayout();
            tlpBottom.SuspendLayout();
            panel5.SuspendLayout();
            tlpAccount.SuspendLayout();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)scMain).BeginInit();
            scMain.Panel1.SuspendLayout();
            scMain.Panel2.SuspendLayout();
            scMain.SuspendLayout();
            pwinfo.SuspendLayout();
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
            panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)videoView1).BeginInit();
            panel6.SuspendLayout();
            panel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)videoView2).BeginInit();
            panel7.SuspendLayout();
            panel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)videoView3).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(textBoxVersion);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(lblFetchType);
            panel1.Controls.Add(lblDeviceNo);
            panel1.Controls.Add(lblDeviceIP);
            panel1.Controls.Add(lblProductId);
            panel1.Controls.Add(lblDeviceMode);
            panel1.Controls.Add(lblOrderNo);
            panel1.Controls.Add(lblOrderId);
            panel1.Controls.Add(lblSolutionId);
            panel1.Controls.Add(lblOder);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new System.Drawing.Point(4, 4);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(1436, 41);
            panel1.TabIndex = 1;
            // 
            // textBoxVersion
            // 
            textBoxVersion.Location = new System.Drawing.Point(313, 10);
            textBoxVersion.Name = "textBoxVersion";
            textBoxVersion.Size = new System.Drawing.Size(176, 23);
            textBoxVersion.TabIndex = 25;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(236, 13);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(71, 17);
            label2.TabIndex = 24;
            label2.Text = "固件版本号:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(951, 13);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(43, 17);
            label1.TabIndex = 17;
            label1.Text = "label1";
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
            // lblOder
            // 
            lblOder.AutoSize = true;
            lblOder.Location = new System.Drawing.Point(42, 13);
            lblOder.Name = "lblOder";
            lblOder.Size = new System.Drawing.Size(55, 17);
            lblOder.TabIndex = 0;
            lblOder.Text = "Order：";
            // 
            // tlpBottom
            // 
            tlpBottom.ColumnCount = 2;
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBottom.Controls.Add(txtIP, 0, 0);
            tlpBottom.Controls.Add(panel5, 1, 0);
            tlpBottom.Dock = DockStyle.Bottom;
            tlpBottom.Location = new System.Drawing.Point(4, 902);
            tlpBottom.Name = "tlpBottom";
            tlpBottom.RowCount = 1;
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpBottom.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            tlpBottom.Size = new System.Drawing.Size(1436, 35);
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
            panel5.Controls.Add(label3);
            panel5.Dock = DockStyle.Fill;
            panel5.Location = new System.Drawing.Point(721, 3);
            panel5.Name = "panel5";
            panel5.Size = new System.Drawing.Size(712, 29);
            panel5.TabIndex = 21;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(560, 6);
            label3.Margin = new Padding(2, 0, 2, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(128, 17);
            label3.TabIndex = 7;
            label3.Text = "至少需要两块无线网卡";
            // 
            // tlpAccount
            // 
            tlpAccount.BackColor = System.Drawing.SystemColors.Window;
            tlpAccount.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tlpAccount.ColumnCount = 1;
            tlpAccount.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpAccount.Controls.Add(tlpBottom, 0, 2);
            tlpAccount.Controls.Add(panel1, 0, 0);
            tlpAccount.Controls.Add(panel2, 0, 1);
            tlpAccount.Dock = DockStyle.Fill;
            tlpAccount.Location = new System.Drawing.Point(0, 0);
            tlpAccount.Name = "tlpAccount";
            tlpAccount.RowCount = 3;
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 5.1458993F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 89.7082F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Percent, 5.1458993F));
            tlpAccount.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpAccount.Size = new System.Drawing.Size(1444, 941);
            tlpAccount.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.Controls.Add(scMain);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(4, 53);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(1436, 834);
            panel2.TabIndex = 2;
            // 
            // scMain
            // 
            scMain.Dock = DockStyle.Fill;
            scMain.Location = new System.Drawing.Point(0, 0);
            scMain.Margin = new Padding(2, 3, 2, 3);
            scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            scMain.Panel1.Controls.Add(tvTree);
            scMain.Panel1.Controls.Add(pwinfo);
            // 
            // scMain.Panel2
            // 
            scMain.Panel2.Controls.Add(tableLayoutPanel1);
            scMain.Size = new System.Drawing.Size(1436, 834);
            scMain.SplitterDistance = 197;
            scMain.SplitterWidth = 12;
            scMain.TabIndex = 2;
            // 
            // tvTree
            // 
            tvTree.Dock = DockStyle.Fill;
            tvTree.ImageIndex = 0;
            tvTree.ImageList = imageListDevices;
            tvTree.Location = new System.Drawing.Point(0, 0);
            tvTree.Name = "tvTree";
            tvTree.SelectedImageIndex = 0;
            tvTree.Size = new System.Drawing.Size(197, 522);
            tvTree.TabIndex = 3;
            // 
            // imageListDevices
            // 
            imageListDevices.ColorDepth = ColorDepth.Depth32Bit;
            imageListDevices.ImageStream = (ImageListStreamer)resources.GetObject("imageListDevices.ImageStream");
            imageListDevices.TransparentColor = System.Drawing.Color.Transparent;
            imageListDevices.Images.SetKeyName(0, "Net-card.png");
            imageListDevices.Images.SetKeyName(1, "Wifi-ok.png");
            imageListDevices.Images.SetKeyName(2, "Wifi-2-3.png");
            imageListDevices.Images.SetKeyName(3, "Wifi-1-3.png");
            imageListDevices.Images.SetKeyName(4, "Wifi-ko.png");
            imageListDevices.Images.SetKeyName(5, "hide.png");
            // 
            // pwinfo
            // 
            pwinfo.Controls.Add(textBoxWifiDB);
            pwinfo.Controls.Add(label4);
            pwinfo.Controls.Add(textBoxpaswd);
            pwinfo.Controls.Add(label5);
            pwinfo.Controls.Add(textBoxwifi);
            pwinfo.Controls.Add(label10);
            pwinfo.Controls.Add(label33);
            pwinfo.Controls.Add(btnSerach);
            pwinfo.Controls.Add(lbInfo2);
            pwinfo.Controls.Add(lbInfo);
            pwinfo.Dock = DockStyle.Bottom;
            pwinfo.Location = new System.Drawing.Point(0, 522);
            pwinfo.Margin = new Padding(2, 3, 2, 3);
            pwinfo.Name = "pwinfo";
            pwinfo.Size = new System.Drawing.Size(197, 312);
            pwinfo.TabIndex = 2;
            // 
            // textBoxWifiDB
            // 
            textBoxWifiDB.BorderStyle = BorderStyle.FixedSingle;
            textBoxWifiDB.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            textBoxWifiDB.Location = new System.Drawing.Point(26, 214);
            textBoxWifiDB.Margin = new Padding(2);
            textBoxWifiDB.Name = "textBoxWifiDB";
            textBoxWifiDB.Size = new System.Drawing.Size(140, 28);
            textBoxWifiDB.TabIndex = 24;
            textBoxWifiDB.Text = "-55";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label4.Location = new System.Drawing.Point(14, 180);
            label4.Margin = new Padding(2, 0, 2, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(124, 30);
            label4.TabIndex = 23;
            label4.Text = "合格DB值 :";
            // 
            // textBoxpaswd
            // 
            textBoxpaswd.BorderStyle = BorderStyle.FixedSingle;
            textBoxpaswd.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            textBoxpaswd.Location = new System.Drawing.Point(26, 143);
            textBoxpaswd.Margin = new Padding(2);
            textBoxpaswd.Name = "textBoxpaswd";
            textBoxpaswd.Size = new System.Drawing.Size(140, 28);
            textBoxpaswd.TabIndex = 22;
            textBoxpaswd.Text = "12345678";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label5.Location = new System.Drawing.Point(14, 109);
            label5.Margin = new Padding(2, 0, 2, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(112, 30);
            label5.TabIndex = 21;
            label5.Text = "wifi密码 :";
            // 
            // textBoxwifi
            // 
            textBoxwifi.BorderStyle = BorderStyle.FixedSingle;
            textBoxwifi.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            textBoxwifi.Location = new System.Drawing.Point(26, 71);
            textBoxwifi.Margin = new Padding(2);
            textBoxwifi.Name = "textBoxwifi";
            textBoxwifi.Size = new System.Drawing.Size(140, 28);
            textBoxwifi.TabIndex = 14;
            textBoxwifi.Text = "FHTEST";
            textBoxwifi.TextChanged += textBoxwifi_TextChanged;
            textBoxwifi.KeyDown += textBoxwifi_KeyDown;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label10.Location = new System.Drawing.Point(10, 37);
            label10.Margin = new Padding(2, 0, 2, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(112, 30);
            label10.TabIndex = 13;
            label10.Text = "wifi前缀 :";
            // 
            // label33
            // 
            label33.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label33.AutoSize = true;
            label33.Location = new System.Drawing.Point(2, 7);
            label33.Margin = new Padding(2, 0, 2, 0);
            label33.Name = "label33";
            label33.Size = new System.Drawing.Size(164, 17);
            label33.TabIndex = 6;
            label33.Text = "信号强度负数绝对值越小越好";
            // 
            // btnSerach
            // 
            btnSerach.Enabled = false;
            btnSerach.FlatStyle = FlatStyle.Flat;
            btnSerach.Location = new System.Drawing.Point(26, 272);
            btnSerach.Margin = new Padding(2);
            btnSerach.Name = "btnSerach";
            btnSerach.Size = new System.Drawing.Size(140, 25);
            btnSerach.TabIndex = 5;
            btnSerach.Text = "刷新";
            btnSerach.UseVisualStyleBackColor = true;
            btnSerach.Click += btnSerach_Click;
            // 
            // lbInfo2
            // 
            lbInfo2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbInfo2.AutoSize = true;
            lbInfo2.Location = new System.Drawing.Point(10, 20);
            lbInfo2.Margin = new Padding(2, 0, 2, 0);
            lbInfo2.Name = "lbInfo2";
            lbInfo2.Size = new System.Drawing.Size(20, 17);
            lbInfo2.TabIndex = 4;
            lbInfo2.Text = "   ";
            // 
            // lbInfo
            // 
            lbInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbInfo.AutoSize = true;
            lbInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lbInfo.Location = new System.Drawing.Point(10, 3);
            lbInfo.Margin = new Padding(2, 0, 2, 0);
            lbInfo.Name = "lbInfo";
            lbInfo.Size = new System.Drawing.Size(19, 13);
            lbInfo.TabIndex = 2;
            lbInfo.Text = "   ";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.333324F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33334F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.333336F));
            tableLayoutPanel1.Controls.Add(splitContainer4, 2, 0);
            tableLayoutPanel1.Controls.Add(splitContainer3, 1, 0);
            tableLayoutPanel1.Controls.Add(panel3, 0, 0);
            tableLayoutPanel1.Controls.Add(panel4, 0, 1);
            tableLayoutPanel1.Controls.Add(panel6, 1, 1);
            tableLayoutPanel1.Controls.Add(panel7, 2, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(1227, 834);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // splitContainer4
            // 
            splitContainer4.Dock = DockStyle.Fill;
            splitContainer4.Location = new System.Drawing.Point(819, 3);
            splitContainer4.Margin = new Padding(2);
            splitContainer4.Name = "splitContainer4";
            splitContainer4.Orientation = Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            splitContainer4.Panel1.Controls.Add(labelnetwork3);
            splitContainer4.Panel1.Controls.Add(labeldeviceNo3);
            // 
            // splitContainer4.Panel2
            // 
            splitContainer4.Panel2.Controls.Add(dtGridView3);
            splitContainer4.Size = new System.Drawing.Size(405, 411);
            splitContainer4.SplitterDistance = 48;
            splitContainer4.SplitterWidth = 2;
            splitContainer4.TabIndex = 2;
            // 
            // labelnetwork3
            // 
            labelnetwork3.AutoSize = true;
            labelnetwork3.Location = new System.Drawing.Point(2, 6);
            labelnetwork3.Margin = new Padding(2, 0, 2, 0);
            labelnetwork3.Name = "labelnetwork3";
            labelnetwork3.Size = new System.Drawing.Size(68, 17);
            labelnetwork3.TabIndex = 3;
            labelnetwork3.Text = "无线网卡名";
            // 
            // labeldeviceNo3
            // 
            labeldeviceNo3.AutoSize = true;
            labeldeviceNo3.Location = new System.Drawing.Point(138, 12);
            labeldeviceNo3.Margin = new Padding(2, 0, 2, 0);
            labeldeviceNo3.Name = "labeldeviceNo3";
            labeldeviceNo3.Size = new System.Drawing.Size(43, 17);
            labeldeviceNo3.TabIndex = 0;
            labeldeviceNo3.Text = "  机器:";
            // 
            // dtGridView3
            // 
            dtGridView3.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dtGridView3.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dtGridView3.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView3.Columns.AddRange(new DataGridViewColumn[] { msgid3, CmdName3, testMethod3, testvalue3, testOK3, btnInput3 });
            dtGridView3.Dock = DockStyle.Fill;
            dtGridView3.Location = new System.Drawing.Point(0, 0);
            dtGridView3.Name = "dtGridView3";
            dtGridView3.ReadOnly = true;
            dtGridView3.RowHeadersWidth = 50;
            dtGridView3.Size = new System.Drawing.Size(405, 361);
            dtGridView3.TabIndex = 11;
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
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = "重测";
            btnInput3.DefaultCellStyle = dataGridViewCellStyle2;
            btnInput3.FillWeight = 15F;
            btnInput3.HeaderText = "重测";
            btnInput3.MinimumWidth = 40;
            btnInput3.Name = "btnInput3";
            btnInput3.ReadOnly = true;
            btnInput3.Resizable = DataGridViewTriState.True;
            btnInput3.Text = "重测";
            // 
            // splitContainer3
            // 
            splitContainer3.Dock = DockStyle.Fill;
            splitContainer3.Location = new System.Drawing.Point(411, 3);
            splitContainer3.Margin = new Padding(2);
            splitContainer3.Name = "splitContainer3";
            splitContainer3.Orientation = Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            splitContainer3.Panel1.Controls.Add(labelnetwork2);
            splitContainer3.Panel1.Controls.Add(labeldeviceNo2);
            // 
            // splitContainer3.Panel2
            // 
            splitContainer3.Panel2.Controls.Add(dtGridView2);
            splitContainer3.Size = new System.Drawing.Size(403, 411);
            splitContainer3.SplitterDistance = 48;
            splitContainer3.SplitterWidth = 2;
            splitContainer3.TabIndex = 1;
            // 
            // labelnetwork2
            // 
            labelnetwork2.AutoSize = true;
            labelnetwork2.Location = new System.Drawing.Point(2, 6);
            labelnetwork2.Margin = new Padding(2, 0, 2, 0);
            labelnetwork2.Name = "labelnetwork2";
            labelnetwork2.Size = new System.Drawing.Size(68, 17);
            labelnetwork2.TabIndex = 2;
            labelnetwork2.Text = "无线网卡名";
            // 
            // labeldeviceNo2
            // 
            labeldeviceNo2.AutoSize = true;
            labeldeviceNo2.Location = new System.Drawing.Point(138, 12);
            labeldeviceNo2.Margin = new Padding(2, 0, 2, 0);
            labeldeviceNo2.Name = "labeldeviceNo2";
            labeldeviceNo2.Size = new System.Drawing.Size(43, 17);
            labeldeviceNo2.TabIndex = 0;
            labeldeviceNo2.Text = "  机器:";
            // 
            // dtGridView2
            // 
            dtGridView2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dtGridView2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dtGridView2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView2.Columns.AddRange(new DataGridViewColumn[] { msgid2, CmdName2, testMethod2, testvalue2, testOK2, btnInput2 });
            dtGridView2.Dock = DockStyle.Fill;
            dtGridView2.Location = new System.Drawing.Point(0, 0);
            dtGridView2.Name = "dtGridView2";
            dtGridView2.ReadOnly = true;
            dtGridView2.RowHeadersWidth = 50;
            dtGridView2.Size = new System.Drawing.Size(403, 361);
            dtGridView2.TabIndex = 10;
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
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.NullValue = "重测";
            btnInput2.DefaultCellStyle = dataGridViewCellStyle4;
            btnInput2.FillWeight = 15F;
            btnInput2.HeaderText = "重测";
            btnInput2.MinimumWidth = 40;
            btnInput2.Name = "btnInput2";
            btnInput2.ReadOnly = true;
            btnInput2.Resizable = DataGridViewTriState.True;
            btnInput2.Text = "重测";
            // 
            // panel3
            // 
            panel3.Controls.Add(splitContainer2);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new System.Drawing.Point(4, 4);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(401, 409);
            panel3.TabIndex = 0;
            // 
            // splitContainer2
            // 
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.Location = new System.Drawing.Point(0, 0);
            splitContainer2.Margin = new Padding(2);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            splitContainer2.Panel1.Controls.Add(labelnetwork1);
            splitContainer2.Panel1.Controls.Add(labeldeviceNo1);
            // 
            // splitContainer2.Panel2
            // 
            splitContainer2.Panel2.Controls.Add(dtGridView1);
            splitContainer2.Size = new System.Drawing.Size(401, 409);
            splitContainer2.SplitterDistance = 49;
            splitContainer2.SplitterWidth = 2;
            splitContainer2.TabIndex = 0;
            // 
            // labelnetwork1
            // 
            labelnetwork1.AutoSize = true;
            labelnetwork1.Location = new System.Drawing.Point(2, 5);
            labelnetwork1.Margin = new Padding(2, 0, 2, 0);
            labelnetwork1.Name = "labelnetwork1";
            labelnetwork1.Size = new System.Drawing.Size(68, 17);
            labelnetwork1.TabIndex = 1;
            labelnetwork1.Text = "无线网卡名";
            // 
            // labeldeviceNo1
            // 
            labeldeviceNo1.AutoSize = true;
            labeldeviceNo1.Location = new System.Drawing.Point(155, 11);
            labeldeviceNo1.Margin = new Padding(2, 0, 2, 0);
            labeldeviceNo1.Name = "labeldeviceNo1";
            labeldeviceNo1.Size = new System.Drawing.Size(43, 17);
            labeldeviceNo1.TabIndex = 0;
            labeldeviceNo1.Text = "  机器:";
            // 
            // dtGridView1
            // 
            dtGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
            dtGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            dtGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView1.Columns.AddRange(new DataGridViewColumn[] { msgid, CmdName, testMethod, testvalue, testOK, btnInput });
            dtGridView1.Dock = DockStyle.Fill;
            dtGridView1.Location = new System.Drawing.Point(0, 0);
            dtGridView1.Name = "dtGridView1";
            dtGridView1.ReadOnly = true;
            dtGridView1.RowHeadersWidth = 50;
            dtGridView1.Size = new System.Drawing.Size(401, 358);
            dtGridView1.TabIndex = 9;
            dtGridView1.CellContentClick += dtGridView1_CellContentClick;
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
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.NullValue = "重测";
            btnInput.DefaultCellStyle = dataGridViewCellStyle6;
            btnInput.FillWeight = 15F;
            btnInput.HeaderText = "重测";
            btnInput.MinimumWidth = 40;
            btnInput.Name = "btnInput";
            btnInput.ReadOnly = true;
            btnInput.Resizable = DataGridViewTriState.True;
            btnInput.Text = "重测";
            // 
            // panel4
            // 
            panel4.Controls.Add(panel8);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new System.Drawing.Point(4, 420);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(401, 410);
            panel4.TabIndex = 6;
            // 
            // panel8
            // 
            panel8.Controls.Add(btnfullscren1);
            panel8.Controls.Add(btnrefresh1);
            panel8.Controls.Add(btnrtspNo1);
            panel8.Controls.Add(btnrtspOK1);
            panel8.Controls.Add(videoView1);
            panel8.Dock = DockStyle.Fill;
            panel8.Location = new System.Drawing.Point(0, 0);
            panel8.Name = "panel8";
            panel8.Size = new System.Drawing.Size(401, 410);
            panel8.TabIndex = 14;
            // 
            // btnfullscren1
            // 
            btnfullscren1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnfullscren1.Location = new System.Drawing.Point(273, 376);
            btnfullscren1.Name = "btnfullscren1";
            btnfullscren1.Size = new System.Drawing.Size(106, 23);
            btnfullscren1.TabIndex = 25;
            btnfullscren1.Text = "全屏";
            btnfullscren1.UseVisualStyleBackColor = true;
            btnfullscren1.Click += btnfullscren1_Click;
            // 
            // btnrefresh1
            // 
            btnrefresh1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnrefresh1.Location = new System.Drawing.Point(23, 378);
            btnrefresh1.Name = "btnrefresh1";
            btnrefresh1.Size = new System.Drawing.Size(88, 23);
            btnrefresh1.TabIndex = 24;
            btnrefresh1.Text = "刷新";
            btnrefresh1.UseVisualStyleBackColor = true;
            btnrefresh1.Click += btnrefresh1_Click_1;
            // 
            // btnrtspNo1
            // 
            btnrtspNo1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnrtspNo1.ForeColor = System.Drawing.Color.Red;
            btnrtspNo1.Location = new System.Drawing.Point(273, 9);
            btnrtspNo1.Name = "btnrtspNo1";
            btnrtspNo1.Size = new System.Drawing.Size(106, 23);
            btnrtspNo1.TabIndex = 23;
            btnrtspNo1.Text = "视频测试不通过";
            btnrtspNo1.UseVisualStyleBackColor = true;
            btnrtspNo1.Click += btnrtspNo1_Click;
            // 
            // btnrtspOK1
            // 
            btnrtspOK1.Location = new System.Drawing.Point(23, 11);
            btnrtspOK1.Name = "btnrtspOK1";
            btnrtspOK1.Size = new System.Drawing.Size(88, 23);
            btnrtspOK1.TabIndex = 22;
            btnrtspOK1.Text = "视频测试通过";
            btnrtspOK1.UseVisualStyleBackColor = true;
            btnrtspOK1.Click += btnrtspOK1_Click;
            // 
            // videoView1
            // 
            videoView1.BackColor = System.Drawing.Color.Black;
            videoView1.Dock = DockStyle.Fill;
            videoView1.Location = new System.Drawing.Point(0, 0);
            videoView1.MediaPlayer = null;
            videoView1.Name = "videoView1";
            videoView1.Size = new System.Drawing.Size(401, 410);
            videoView1.TabIndex = 14;
            videoView1.Text = "videoView3";
            videoView1.DoubleClick += btnfullscren1_Click;
            // 
            // panel6
            // 
            panel6.Controls.Add(panel9);
            panel6.Dock = DockStyle.Fill;
            panel6.Location = new System.Drawing.Point(412, 420);
            panel6.Name = "panel6";
            panel6.Size = new System.Drawing.Size(401, 410);
            panel6.TabIndex = 7;
            // 
            // panel9
            // 
            panel9.Controls.Add(btnfullscren2);
            panel9.Controls.Add(btnrefresh2);
            panel9.Controls.Add(btnrtspNo2);
            panel9.Controls.Add(btnrtspOK2);
            panel9.Controls.Add(videoView2);
            panel9.Dock = DockStyle.Fill;
            panel9.Location = new System.Drawing.Point(0, 0);
            panel9.Name = "panel9";
            panel9.Size = new System.Drawing.Size(401, 410);
            panel9.TabIndex = 14;
            // 
            // btnfullscren2
            // 
            btnfullscren2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnfullscren2.Location = new System.Drawing.Point(273, 376);
            btnfullscren2.Name = "btnfullscren2";
            btnfullscren2.Size = new System.Drawing.Size(106, 23);
            btnfullscren2.TabIndex = 29;
            btnfullscren2.Text = "全屏";
            btnfullscren2.UseVisualStyleBackColor = true;
            btnfullscren2.Click += btnfullscren2_Click;
            // 
            // btnrefresh2
            // 
            btnrefresh2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnrefresh2.Location = new System.Drawing.Point(23, 378);
            btnrefresh2.Name = "btnrefresh2";
            btnrefresh2.Size = new System.Drawing.Size(88, 23);
            btnrefresh2.TabIndex = 28;
            btnrefresh2.Text = "刷新";
            btnrefresh2.UseVisualStyleBackColor = true;
            btnrefresh2.Click += btnrefresh2_Click_1;
            // 
            // btnrtspNo2
            // 
            btnrtspNo2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnrtspNo2.ForeColor = System.Drawing.Color.Red;
            btnrtspNo2.Location = new System.Drawing.Point(273, 9);
            btnrtspNo2.Name = "btnrtspNo2";
            btnrtspNo2.Size = new System.Drawing.Size(106, 23);
            btnrtspNo2.TabIndex = 27;
            btnrtspNo2.Text = "视频测试不通过";
            btnrtspNo2.UseVisualStyleBackColor = true;
            btnrtspNo2.Click += btnrtspNo2_Click;
            // 
            // btnrtspOK2
            // 
            btnrtspOK2.Location = new System.Drawing.Point(23, 11);
            btnrtspOK2.Name = "btnrtspOK2";
            btnrtspOK2.Size = new System.Drawing.Size(88, 23);
            btnrtspOK2.TabIndex = 26;
            btnrtspOK2.Text = "视频测试通过";
            btnrtspOK2.UseVisualStyleBackColor = true;
            btnrtspOK2.Click += btnrtspOK2_Click;
            // 
            // videoView2
            // 
            videoView2.BackColor = System.Drawing.Color.Black;
            videoView2.Dock = DockStyle.Fill;
            videoView2.Location = new System.Drawing.Point(0, 0);
            videoView2.MediaPlayer = null;
            videoView2.Name = "videoView2";
            videoView2.Size = new System.Drawing.Size(401, 410);
            videoView2.TabIndex = 14;
            videoView2.Text = "videoView3";
            videoView2.DoubleClick += btnfullscren2_Click;
            // 
            // panel7
            // 
            panel7.Controls.Add(panel10);
            panel7.Dock = DockStyle.Fill;
            panel7.Location = new System.Drawing.Point(820, 420);
            panel7.Name = "panel7";
            panel7.Size = new System.Drawing.Size(403, 410);
            panel7.TabIndex = 8;
            // 
            // panel10
            // 
            panel10.Controls.Add(btnfullscren3);
            panel10.Controls.Add(btnrefresh3);
            panel10.Controls.Add(btnrtspNo3);
            panel10.Controls.Add(btnrtspOK3);
            panel10.Controls.Add(videoView3);
            panel10.Dock = DockStyle.Fill;
            panel10.Location = new System.Drawing.Point(0, 0);
            panel10.Name = "panel10";
            panel10.Size = new System.Drawing.Size(403, 410);
            panel10.TabIndex = 14;
            // 
            // btnfullscren3
            // 
            btnfullscren3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnfullscren3.Location = new System.Drawing.Point(274, 376);
            btnfullscren3.Name = "btnfullscren3";
            btnfullscren3.Size = new System.Drawing.Size(106, 23);
            btnfullscren3.TabIndex = 33;
            btnfullscren3.Text = "全屏";
            btnfullscren3.UseVisualStyleBackColor = true;
            btnfullscren3.Click += btnfullscren3_Click;
            // 
            // btnrefresh3
            // 
            btnrefresh3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnrefresh3.Location = new System.Drawing.Point(24, 378);
            btnrefresh3.Name = "btnrefresh3";
            btnrefresh3.Size = new System.Drawing.Size(88, 23);
            btnrefresh3.TabIndex = 32;
            btnrefresh3.Text = "刷新";
            btnrefresh3.UseVisualStyleBackColor = true;
            btnrefresh3.Click += btnrefresh3_Click_1;
            // 
            // btnrtspNo3
            // 
            btnrtspNo3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnrtspNo3.ForeColor = System.Drawing.Color.Red;
            btnrtspNo3.Location = new System.Drawing.Point(274, 9);
            btnrtspNo3.Name = "btnrtspNo3";
            btnrtspNo3.Size = new System.Drawing.Size(106, 23);
            btnrtspNo3.TabIndex = 31;
            btnrtspNo3.Text = "视频测试不通过";
            btnrtspNo3.UseVisualStyleBackColor = true;
            btnrtspNo3.Click += btnrtspNo3_Click;
            // 
            // btnrtspOK3
            // 
            btnrtspOK3.Location = new System.Drawing.Point(24, 11);
            btnrtspOK3.Name = "btnrtspOK3";
            btnrtspOK3.Size = new System.Drawing.Size(88, 23);
            btnrtspOK3.TabIndex = 30;
            btnrtspOK3.Text = "视频测试通过";
            btnrtspOK3.UseVisualStyleBackColor = true;
            btnrtspOK3.Click += btnrtspOK3_Click;
            // 
            // videoView3
            // 
            videoView3.BackColor = System.Drawing.Color.Black;
            videoView3.Dock = DockStyle.Fill;
            videoView3.Location = new System.Drawing.Point(0, 0);
            videoView3.MediaPlayer = null;
            videoView3.Name = "videoView3";
            videoView3.Size = new System.Drawing.Size(403, 410);
            videoView3.TabIndex = 14;
            videoView3.Text = "videoView3";
            videoView3.DoubleClick += btnfullscren3_Click;
            // 
            // WifiTimer
            // 
            WifiTimer.Interval = 3000;
            WifiTimer.Tick += WifiTimer_Tick;
            // 
            // wlanConnctWiftimer
            // 
            wlanConnctWiftimer.Interval = 3000;
            // 
            // 
            // ProductNTKThreeWifiAPTestForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1444, 941);
            Controls.Add(tlpAccount);
            KeyPreview = true;
            Name = "ProductNTKThreeWifiAPTestForm";
            Text = "生产测试  示例科技有限公司研发 (技术支持电话：000-0000-0000)";
            WindowState = FormWindowState.Maximized;
            FormClosing += ProductThreeWifiAPTestForm_FormClosing;
            Load += ProductNTKThreeWifiAPTestForm_Load;
            Shown += ProductThreeWifiAPTestForm_Shown;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            tlpBottom.ResumeLayout(false);
            tlpBottom.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            tlpAccount.ResumeLayout(false);
            panel2.ResumeLayout(false);
            scMain.Panel1.ResumeLayout(false);
            scMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)scMain).EndInit();
            scMain.ResumeLayout(false);
            pwinfo.ResumeLayout(false);
            pwinfo.PerformLayout();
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
            panel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)videoView1).EndInit();
            panel6.ResumeLayout(false);
            panel9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)videoView2).EndInit();
            panel7.ResumeLayout(false);
            panel10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)videoView3).EndInit();
            ResumeLayout(false);
        }
    }
}
