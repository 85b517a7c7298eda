namespace VELSANIA.DashCam.Production
{
    partial class ProductTaiXinSigleWifiAPTestForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductTaiXinSigleWifiAPTestForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            panel1 = new System.Windows.Forms.Panel();
            textBoxVersion = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            lblFetchType = new System.Windows.Forms.Label();
            lblDeviceNo = new System.Windows.Forms.Label();
            lblDeviceIP = new System.Windows.Forms.Label();
            lblProductId = new System.Windows.Forms.Label();
            lblDeviceMode = new System.Windows.Forms.Label();
            lblOrderNo = new System.Windows.Forms.Label();
            lblOrderId = new System.Windows.Forms.Label();
            lblSolutionId = new System.Windows.Forms.Label();
            lblOder = new System.Windows.Forms.Label();
            tlpBottom = new System.Windows.Forms.TableLayoutPanel();
            txtIP = new System.Windows.Forms.Label();
            panel5 = new System.Windows.Forms.Panel();
            label3 = new System.Windows.Forms.Label();
            tlpAccount = new System.Windows.Forms.TableLayoutPanel();
            panel2 = new System.Windows.Forms.Panel();
            scMain = new System.Windows.Forms.SplitContainer();
            tvTree = new System.Windows.Forms.TreeView();
            imageListDevices = new System.Windows.Forms.ImageList(components);
            pwinfo = new System.Windows.Forms.Panel();
            textBoxDB = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            textBoxpaswd = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            textBoxwifi = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            label33 = new System.Windows.Forms.Label();
            btnSerach = new System.Windows.Forms.Button();
            lbInfo2 = new System.Windows.Forms.Label();
            lbInfo = new System.Windows.Forms.Label();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            panel6 = new System.Windows.Forms.Panel();
            buttonNext = new System.Windows.Forms.Button();
            labelresult = new System.Windows.Forms.Label();
            splitContainer3 = new System.Windows.Forms.SplitContainer();
            panel7 = new System.Windows.Forms.Panel();
            labelTestList = new System.Windows.Forms.Label();
            dtGridView1 = new System.Windows.Forms.DataGridView();
            msgid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            CmdName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testMethod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testvalue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            testOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            btnInput = new System.Windows.Forms.DataGridViewButtonColumn();
            panel3 = new System.Windows.Forms.Panel();
            splitContainer2 = new System.Windows.Forms.SplitContainer();
            button2 = new System.Windows.Forms.Button();
            labelnetwork1 = new System.Windows.Forms.Label();
            labeldeviceNo1 = new System.Windows.Forms.Label();
            panel8 = new System.Windows.Forms.Panel();
            videoView2 = new LibVLCSharp.WinForms.VideoView();
            progressBarvideo = new System.Windows.Forms.ProgressBar();
            videoView1 = new LibVLCSharp.WinForms.VideoView();
            panel4 = new System.Windows.Forms.Panel();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            panel9 = new System.Windows.Forms.Panel();
            btnSD = new System.Windows.Forms.Button();
            WifiTimer = new System.Windows.Forms.Timer(components);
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
            panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer3).BeginInit();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView1).BeginInit();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)videoView2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)videoView1).BeginInit();
            panel4.SuspendLayout();
            panel9.SuspendLayout();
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
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(4, 4);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(1436, 41);
            panel1.TabIndex = 1;
            // 
            // textBoxVersion
            // 
            textBoxVersion.Location = new System.Drawing.Point(128, 10);
            textBoxVersion.Name = "textBoxVersion";
            textBoxVersion.Size = new System.Drawing.Size(315, 23);
            textBoxVersion.TabIndex = 25;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(42, 13);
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
            lblOder.Visible = false;
            // 
            // tlpBottom
            // 
            tlpBottom.ColumnCount = 2;
            tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpBottom.Controls.Add(txtIP, 0, 0);
            tlpBottom.Controls.Add(panel5, 1, 0);
            tlpBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            tlpBottom.Location = new System.Drawing.Point(4, 902);
            tlpBottom.Name = "tlpBottom";
            tlpBottom.RowCount = 1;
            tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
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
            panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            panel5.Location = new System.Drawing.Point(721, 3);
            panel5.Name = "panel5";
            panel5.Size = new System.Drawing.Size(712, 29);
            panel5.TabIndex = 21;
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(560, 6);
            label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(128, 17);
            label3.TabIndex = 7;
            label3.Text = "至少需要两块无线网卡";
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
            tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.1458993F));
            tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 89.7082F));
            tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.1458993F));
            tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpAccount.Size = new System.Drawing.Size(1444, 941);
            tlpAccount.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.Controls.Add(scMain);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(4, 53);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(1436, 834);
            panel2.TabIndex = 2;
            // 
            // scMain
            // 
            scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            scMain.Location = new System.Drawing.Point(0, 0);
            scMain.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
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
            scMain.SplitterDistance = 217;
            scMain.SplitterWidth = 12;
            scMain.TabIndex = 2;
            // 
            // tvTree
            // 
            tvTree.Dock = System.Windows.Forms.DockStyle.Fill;
            tvTree.ImageIndex = 0;
            tvTree.ImageList = imageListDevices;
            tvTree.Location = new System.Drawing.Point(0, 0);
            tvTree.Name = "tvTree";
            tvTree.SelectedImageIndex = 0;
            tvTree.Size = new System.Drawing.Size(217, 531);
            tvTree.TabIndex = 3;
            // 
            // imageListDevices
            // 
            imageListDevices.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            imageListDevices.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageListDevices.ImageStream");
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
            pwinfo.Controls.Add(textBoxDB);
            pwinfo.Controls.Add(label4);
            pwinfo.Controls.Add(textBoxpaswd);
            pwinfo.Controls.Add(label5);
            pwinfo.Controls.Add(textBoxwifi);
            pwinfo.Controls.Add(label10);
            pwinfo.Controls.Add(label33);
            pwinfo.Controls.Add(btnSerach);
            pwinfo.Controls.Add(lbInfo2);
            pwinfo.Controls.Add(lbInfo);
            pwinfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            pwinfo.Location = new System.Drawing.Point(0, 531);
            pwinfo.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            pwinfo.Name = "pwinfo";
            pwinfo.Size = new System.Drawing.Size(217, 303);
            pwinfo.TabIndex = 2;
            // 
            // textBoxDB
            // 
            textBoxDB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBoxDB.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            textBoxDB.Location = new System.Drawing.Point(25, 215);
            textBoxDB.Margin = new System.Windows.Forms.Padding(2);
            textBoxDB.Name = "textBoxDB";
            textBoxDB.Size = new System.Drawing.Size(140, 28);
            textBoxDB.TabIndex = 24;
            textBoxDB.Text = "-60";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label4.Location = new System.Drawing.Point(13, 181);
            label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(124, 30);
            label4.TabIndex = 23;
            label4.Text = "合格DB值 :";
            // 
            // textBoxpaswd
            // 
            textBoxpaswd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBoxpaswd.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            textBoxpaswd.Location = new System.Drawing.Point(25, 144);
            textBoxpaswd.Margin = new System.Windows.Forms.Padding(2);
            textBoxpaswd.Name = "textBoxpaswd";
            textBoxpaswd.KeyDown += textBoxpaswd_KeyDown;
            textBoxpaswd.Size = new System.Drawing.Size(140, 28);
            textBoxpaswd.TabIndex = 22;
            textBoxpaswd.Text = "12345678";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label5.Location = new System.Drawing.Point(13, 110);
            label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(112, 30);
            label5.TabIndex = 21;
            label5.Text = "wifi密码 :";
            // 
            // textBoxwifi
            // 
            textBoxwifi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBoxwifi.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            textBoxwifi.Location = new System.Drawing.Point(26, 71);
            textBoxwifi.Margin = new System.Windows.Forms.Padding(2);
            textBoxwifi.Name = "textBoxwifi";
            textBoxwifi.Size = new System.Drawing.Size(140, 28);
            textBoxwifi.TabIndex = 14;
            textBoxwifi.KeyDown += textBoxwifi_KeyDown;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            label10.Location = new System.Drawing.Point(10, 37);
            label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(112, 30);
            label10.TabIndex = 13;
            label10.Text = "wifi前缀 :";
            // 
            // label33
            // 
            label33.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label33.AutoSize = true;
            label33.Location = new System.Drawing.Point(2, 7);
            label33.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label33.Name = "label33";
            label33.Size = new System.Drawing.Size(164, 17);
            label33.TabIndex = 6;
            label33.Text = "信号强度负数绝对值越小越好";
            // 
            // btnSerach
            // 
            btnSerach.Enabled = false;
            btnSerach.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSerach.Location = new System.Drawing.Point(26, 262);
            btnSerach.Margin = new System.Windows.Forms.Padding(2);
            btnSerach.Name = "btnSerach";
            btnSerach.Size = new System.Drawing.Size(140, 25);
            btnSerach.TabIndex = 5;
            btnSerach.Text = "刷新";
            btnSerach.UseVisualStyleBackColor = true;
            btnSerach.Click += button1_Click;
            // 
            // lbInfo2
            // 
            lbInfo2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lbInfo2.AutoSize = true;
            lbInfo2.Location = new System.Drawing.Point(10, 20);
            lbInfo2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lbInfo2.Name = "lbInfo2";
            lbInfo2.Size = new System.Drawing.Size(20, 17);
            lbInfo2.TabIndex = 4;
            lbInfo2.Text = "   ";
            lbInfo2.Visible = false;
            // 
            // lbInfo
            // 
            lbInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lbInfo.AutoSize = true;
            lbInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lbInfo.Location = new System.Drawing.Point(10, 3);
            lbInfo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lbInfo.Name = "lbInfo";
            lbInfo.Size = new System.Drawing.Size(19, 13);
            lbInfo.TabIndex = 2;
            lbInfo.Text = "   ";
            lbInfo.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 57.911907F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 42.088093F));
            tableLayoutPanel1.Controls.Add(panel6, 1, 1);
            tableLayoutPanel1.Controls.Add(splitContainer3, 1, 0);
            tableLayoutPanel1.Controls.Add(panel3, 0, 0);
            tableLayoutPanel1.Controls.Add(panel4, 0, 1);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 57.743095F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 42.256905F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(1207, 834);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // panel6
            // 
            panel6.Controls.Add(buttonNext);
            panel6.Controls.Add(labelresult);
            panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            panel6.Location = new System.Drawing.Point(702, 484);
            panel6.Name = "panel6";
            panel6.Size = new System.Drawing.Size(501, 346);
            panel6.TabIndex = 7;
            // 
            // buttonNext
            // 
            buttonNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            buttonNext.Font = new System.Drawing.Font("Microsoft YaHei UI", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            buttonNext.Location = new System.Drawing.Point(170, 192);
            buttonNext.Name = "buttonNext";
            buttonNext.Size = new System.Drawing.Size(169, 61);
            buttonNext.TabIndex = 3;
            buttonNext.Text = "测试下一台";
            buttonNext.UseVisualStyleBackColor = true;
            buttonNext.Click += buttonNext_Click;
            // 
            // labelresult
            // 
            labelresult.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelresult.Font = new System.Drawing.Font("Microsoft YaHei UI", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            labelresult.Location = new System.Drawing.Point(35, 94);
            labelresult.Name = "labelresult";
            labelresult.Size = new System.Drawing.Size(431, 42);
            labelresult.TabIndex = 2;
            labelresult.Text = "正在测试 ";
            labelresult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // splitContainer3
            // 
            splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer3.Location = new System.Drawing.Point(701, 3);
            splitContainer3.Margin = new System.Windows.Forms.Padding(2);
            splitContainer3.Name = "splitContainer3";
            splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            splitContainer3.Panel1.Controls.Add(panel7);
            // 
            // splitContainer3.Panel2
            // 
            splitContainer3.Panel2.Controls.Add(dtGridView1);
            splitContainer3.Size = new System.Drawing.Size(503, 475);
            splitContainer3.SplitterDistance = 48;
            splitContainer3.SplitterWidth = 2;
            splitContainer3.TabIndex = 1;
            // 
            // panel7
            // 
            panel7.Controls.Add(labelTestList);
            panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            panel7.Location = new System.Drawing.Point(0, 0);
            panel7.Name = "panel7";
            panel7.Size = new System.Drawing.Size(503, 48);
            panel7.TabIndex = 0;
            // 
            // labelTestList
            // 
            labelTestList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelTestList.AutoSize = true;
            labelTestList.Location = new System.Drawing.Point(239, 16);
            labelTestList.Name = "labelTestList";
            labelTestList.Size = new System.Drawing.Size(56, 17);
            labelTestList.TabIndex = 0;
            labelTestList.Text = "测试列表";
            // 
            // dtGridView1
            // 
            dtGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dtGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dtGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dtGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { msgid, CmdName, testMethod, testvalue, testOK, btnInput });
            dtGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            dtGridView1.Location = new System.Drawing.Point(0, 0);
            dtGridView1.Name = "dtGridView1";
            dtGridView1.ReadOnly = true;
            dtGridView1.RowHeadersWidth = 50;
            dtGridView1.Size = new System.Drawing.Size(503, 425);
            dtGridView1.TabIndex = 10;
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
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = "重测";
            btnInput.DefaultCellStyle = dataGridViewCellStyle2;
            btnInput.FillWeight = 15F;
            btnInput.HeaderText = "重测";
            btnInput.MinimumWidth = 40;
            btnInput.Name = "btnInput";
            btnInput.ReadOnly = true;
            btnInput.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            btnInput.Text = "重测";
            // 
            // panel3
            // 
            panel3.Controls.Add(splitContainer2);
            panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            panel3.Location = new System.Drawing.Point(4, 4);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(691, 473);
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
            splitContainer2.Panel1.Controls.Add(button2);
            splitContainer2.Panel1.Controls.Add(labelnetwork1);
            splitContainer2.Panel1.Controls.Add(labeldeviceNo1);
            // 
            // splitContainer2.Panel2
            // 
            splitContainer2.Panel2.BackColor = System.Drawing.SystemColors.Window;
            splitContainer2.Panel2.Controls.Add(panel8);
            splitContainer2.Size = new System.Drawing.Size(691, 473);
            splitContainer2.SplitterDistance = 46;
            splitContainer2.SplitterWidth = 2;
            splitContainer2.TabIndex = 0;
            // 
            // button2
            // 
            button2.Location = new System.Drawing.Point(571, 4);
            button2.Margin = new System.Windows.Forms.Padding(2);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(117, 38);
            button2.TabIndex = 7;
            button2.Text = "刷新";
            button2.UseVisualStyleBackColor = true;
            button2.Click += btnrefresh1_Click;
            // 
            // labelnetwork1
            // 
            labelnetwork1.AutoSize = true;
            labelnetwork1.Location = new System.Drawing.Point(2, 15);
            labelnetwork1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelnetwork1.Name = "labelnetwork1";
            labelnetwork1.Size = new System.Drawing.Size(68, 17);
            labelnetwork1.TabIndex = 1;
            labelnetwork1.Text = "无线网卡名";
            // 
            // labeldeviceNo1
            // 
            labeldeviceNo1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labeldeviceNo1.AutoSize = true;
            labeldeviceNo1.Location = new System.Drawing.Point(314, 15);
            labeldeviceNo1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labeldeviceNo1.Name = "labeldeviceNo1";
            labeldeviceNo1.Size = new System.Drawing.Size(43, 17);
            labeldeviceNo1.TabIndex = 0;
            labeldeviceNo1.Text = "  机器:";
            // 
            // panel8
            // 
            panel8.Controls.Add(videoView2);
            panel8.Controls.Add(progressBarvideo);
            panel8.Controls.Add(videoView1);
            panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            panel8.Location = new System.Drawing.Point(0, 0);
            panel8.Name = "panel8";
            panel8.Size = new System.Drawing.Size(691, 425);
            panel8.TabIndex = 15;
            // 
            // videoView2
            // 
            videoView2.BackColor = System.Drawing.Color.Black;
            videoView2.Dock = System.Windows.Forms.DockStyle.Fill;
            videoView2.Location = new System.Drawing.Point(0, 0);
            videoView2.MediaPlayer = null;
            videoView2.Name = "videoView2";
            videoView2.Size = new System.Drawing.Size(691, 413);
            videoView2.TabIndex = 18;
            videoView2.Text = "videoView3";
            videoView2.Visible = false;
            // 
            // progressBarvideo
            // 
            progressBarvideo.Dock = System.Windows.Forms.DockStyle.Bottom;
            progressBarvideo.Location = new System.Drawing.Point(0, 413);
            progressBarvideo.Maximum = 0;
            progressBarvideo.Name = "progressBarvideo";
            progressBarvideo.Size = new System.Drawing.Size(691, 12);
            progressBarvideo.Step = 1;
            progressBarvideo.TabIndex = 17;
            // 
            // videoView1
            // 
            videoView1.BackColor = System.Drawing.Color.Black;
            videoView1.Dock = System.Windows.Forms.DockStyle.Fill;
            videoView1.Location = new System.Drawing.Point(0, 0);
            videoView1.MediaPlayer = null;
            videoView1.Name = "videoView1";
            videoView1.Size = new System.Drawing.Size(691, 425);
            videoView1.TabIndex = 14;
            videoView1.Text = "videoView3";
            // 
            // panel4
            // 
            panel4.Controls.Add(flowLayoutPanel1);
            panel4.Controls.Add(panel9);
            panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            panel4.Location = new System.Drawing.Point(4, 484);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(691, 346);
            panel4.TabIndex = 6;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoScroll = true;
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 47);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(691, 299);
            flowLayoutPanel1.TabIndex = 3;
            // 
            // panel9
            // 
            panel9.Controls.Add(btnSD);
            panel9.Dock = System.Windows.Forms.DockStyle.Top;
            panel9.Location = new System.Drawing.Point(0, 0);
            panel9.Name = "panel9";
            panel9.Size = new System.Drawing.Size(691, 47);
            panel9.TabIndex = 2;
            // 
            // btnSD
            // 
            btnSD.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnSD.Location = new System.Drawing.Point(269, 2);
            btnSD.Name = "btnSD";
            btnSD.Size = new System.Drawing.Size(122, 39);
            btnSD.TabIndex = 0;
            btnSD.Text = "获取SD卡文件";
            btnSD.UseVisualStyleBackColor = true;
            btnSD.Click += btnSD_Click;
            // 
            // WifiTimer
            // 
            WifiTimer.Interval = DeviceCmdTimeoutMs;
            WifiTimer.Tick += WifiTimer_Tick;
            // 
            // ProductTaiXinSigleWifiAPTestForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1444, 941);
            Controls.Add(tlpAccount);
            KeyPreview = true;
            Name = "ProductTaiXinSigleWifiAPTestForm";
            Text = "生产测试  示例科技有限公司研发 (技术支持电话：000-0000-0000)";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            FormClosing += ProductTaiXinSigleWifiAPTestForm_FormClosing;
            FormClosed += ProductTaiXinSigleWifiAPTestForm_FormClosed;
            Shown += ProductTaiXinSigleWifiAPTestForm_Shown;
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
            panel6.ResumeLayout(false);
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer3).EndInit();
            splitContainer3.ResumeLayout(false);
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView1).EndInit();
            panel3.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel1.PerformLayout();
            splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            panel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)videoView2).EndInit();
            ((System.ComponentModel.ISupportInitialize)videoView1).EndInit();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            panel9.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridViewTextBoxColumn TestMode;
        private System.Windows.Forms.DataGridViewTextBoxColumn GridView2testvalue;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblFetchType;
        private System.Windows.Forms.Label lblDeviceNo;
        private System.Windows.Forms.Label lblDeviceIP;
        private System.Windows.Forms.Label lblProductId;
        private System.Windows.Forms.Label lblDeviceMode;
        private System.Windows.Forms.Label lblOrderNo;
        private System.Windows.Forms.Label lblOrderId;
        private System.Windows.Forms.Label lblSolutionId;
        private System.Windows.Forms.Label lblOder;
        private System.Windows.Forms.TableLayoutPanel tlpBottom;
        private System.Windows.Forms.Label txtIP;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.TableLayoutPanel tlpAccount;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.Panel pwinfo;
        private System.Windows.Forms.TextBox textBoxwifi;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Button btnSerach;
        private System.Windows.Forms.Label lbInfo2;
        private System.Windows.Forms.Label lbInfo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ImageList imageListDevices;
        private System.Windows.Forms.Timer WifiTimer;
        private System.Windows.Forms.Label labelnetwork1;
        private System.Windows.Forms.Label labeldeviceNo1;
        private System.Windows.Forms.TreeView tvTree;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox textBoxVersion;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridView dtGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn msgid;
        private System.Windows.Forms.DataGridViewTextBoxColumn CmdName;
        private System.Windows.Forms.DataGridViewTextBoxColumn testMethod;
        private System.Windows.Forms.DataGridViewTextBoxColumn testvalue;
        private System.Windows.Forms.DataGridViewTextBoxColumn testOK;
        private System.Windows.Forms.DataGridViewButtonColumn btnInput;
        private System.Windows.Forms.Panel panel8;
        private LibVLCSharp.WinForms.VideoView videoView1;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label labelTestList;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Button btnSD;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ProgressBar progressBarvideo;
        private System.Windows.Forms.TextBox textBoxDB;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxpaswd;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Label labelresult;
        private LibVLCSharp.WinForms.VideoView videoView2;
    }
}
