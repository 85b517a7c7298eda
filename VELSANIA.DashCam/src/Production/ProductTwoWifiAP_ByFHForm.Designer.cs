namespace VELSANIA.DashCam.Production
{
    partial class ProductTwoWifiAP_ByFHForm
    {
        private System.Windows.Forms.TextBox tbTip1;
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderSort;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderSort2;
        private System.Windows.Forms.DataGridViewTextBoxColumn TestItemName2;

        #region Windows Form Designer generated code

        /// <summary>
        /// 左边：wifi前缀、搜索、机器wifi列表；右边：两台机器各一个测试区（按钮、视频、测试项表格）
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.pwinfo = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxwifi = new System.Windows.Forms.TextBox();
            this.btnSerach = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxVersion = new System.Windows.Forms.TextBox();
            this.txtIP = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblOder = new System.Windows.Forms.Label();
            this.lblOrderId = new System.Windows.Forms.Label();
            this.tbTip1 = new System.Windows.Forms.TextBox();
            this.tvTree = new System.Windows.Forms.TreeView();
            this.imageListDevices = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.labeldeviceNo1 = new System.Windows.Forms.Label();
            this.labelnetwork1 = new System.Windows.Forms.Label();
            this.btnrtspOK1 = new System.Windows.Forms.Button();
            this.btnrtspNo1 = new System.Windows.Forms.Button();
            this.btnrefresh1 = new System.Windows.Forms.Button();
            this.btnfullscren1 = new System.Windows.Forms.Button();
            this.videoView1 = new LibVLCSharp.WinForms.VideoView();
            this.dtGridView1 = new System.Windows.Forms.DataGridView();
            this.msgid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderSort = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testvalue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testMethod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.labeldeviceNo2 = new System.Windows.Forms.Label();
            this.labelnetwork2 = new System.Windows.Forms.Label();
            this.btnrtspOK2 = new System.Windows.Forms.Button();
            this.btnrtspNo2 = new System.Windows.Forms.Button();
            this.btnrefresh2 = new System.Windows.Forms.Button();
            this.btnfullscren2 = new System.Windows.Forms.Button();
            this.videoView2 = new LibVLCSharp.WinForms.VideoView();
            this.dtGridView2 = new System.Windows.Forms.DataGridView();
            this.msgid2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderSort2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestItemName2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testvalue2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testOK2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testMethod2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WifiTimer = new System.Windows.Forms.Timer(this.components);
            this.wlanConnctWiftimer = new System.Windows.Forms.Timer(this.components);
            this.checktimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.pwinfo.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView1)).BeginInit();
            this.panel6.SuspendLayout();
            this.panel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.videoView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView2)).BeginInit();
            this.SuspendLayout();
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scMain.Location = new System.Drawing.Point(0, 0);
            this.scMain.Name = "scMain";
            this.scMain.Panel1.Controls.Add(this.pwinfo);
            this.scMain.Panel2.Controls.Add(this.tableLayoutPanel1);
            this.scMain.Size = new System.Drawing.Size(1200, 700);
            this.scMain.SplitterDistance = 260;
            this.scMain.TabIndex = 0;
            // 
            // pwinfo
            // 
            this.pwinfo.Controls.Add(this.tvTree);
            this.pwinfo.Controls.Add(this.tbTip1);
            this.pwinfo.Controls.Add(this.lblOrderId);
            this.pwinfo.Controls.Add(this.lblOder);
            this.pwinfo.Controls.Add(this.label1);
            this.pwinfo.Controls.Add(this.txtIP);
            this.pwinfo.Controls.Add(this.textBoxVersion);
            this.pwinfo.Controls.Add(this.label2);
            this.pwinfo.Controls.Add(this.btnSerach);
            this.pwinfo.Controls.Add(this.textBoxwifi);
            this.pwinfo.Controls.Add(this.label10);
            this.pwinfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pwinfo.Name = "pwinfo";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 12);
            this.label10.Name = "label10";
            this.label10.Text = "wifi前缀：";
            // 
            // textBoxwifi
            // 
            this.textBoxwifi.Location = new System.Drawing.Point(80, 8);
            this.textBoxwifi.Name = "textBoxwifi";
            this.textBoxwifi.Size = new System.Drawing.Size(100, 23);
            this.textBoxwifi.TextChanged += new System.EventHandler(this.textBoxwifi_TextChanged);
            this.textBoxwifi.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxwifi_KeyDown);
            // 
            // btnSerach
            // 
            this.btnSerach.Enabled = false;
            this.btnSerach.Location = new System.Drawing.Point(186, 6);
            this.btnSerach.Name = "btnSerach";
            this.btnSerach.Size = new System.Drawing.Size(64, 27);
            this.btnSerach.Text = "搜索";
            this.btnSerach.Click += new System.EventHandler(this.button1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 44);
            this.label2.Name = "label2";
            this.label2.Text = "软件版本：";
            // 
            // textBoxVersion
            // 
            this.textBoxVersion.Location = new System.Drawing.Point(80, 40);
            this.textBoxVersion.Name = "textBoxVersion";
            this.textBoxVersion.Size = new System.Drawing.Size(170, 23);
            // 
            // txtIP
            // 
            this.txtIP.AutoSize = true;
            this.txtIP.Location = new System.Drawing.Point(8, 72);
            this.txtIP.Name = "txtIP";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 92);
            this.label1.Name = "label1";
            // 
            // lblOder
            // 
            this.lblOder.AutoSize = true;
            this.lblOder.Location = new System.Drawing.Point(8, 112);
            this.lblOder.Name = "lblOder";
            // 
            // lblOrderId
            // 
            this.lblOrderId.AutoSize = true;
            this.lblOrderId.Location = new System.Drawing.Point(160, 112);
            this.lblOrderId.Name = "lblOrderId";
            this.lblOrderId.Visible = false;
            // 
            // tbTip1
            // 
            this.tbTip1.Location = new System.Drawing.Point(8, 134);
            this.tbTip1.Multiline = true;
            this.tbTip1.Name = "tbTip1";
            this.tbTip1.ReadOnly = true;
            this.tbTip1.Size = new System.Drawing.Size(242, 60);
            // 
            // tvTree
            // 
            this.tvTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvTree.ImageList = this.imageListDevices;
            this.tvTree.Location = new System.Drawing.Point(8, 200);
            this.tvTree.Name = "tvTree";
            this.tvTree.Size = new System.Drawing.Size(242, 490);
            // 
            // imageListDevices
            // 
            this.imageListDevices.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListDevices.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel6, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panel8);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Name = "panel4";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.splitContainer2);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Name = "panel8";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.btnfullscren1);
            this.splitContainer2.Panel1.Controls.Add(this.btnrefresh1);
            this.splitContainer2.Panel1.Controls.Add(this.btnrtspNo1);
            this.splitContainer2.Panel1.Controls.Add(this.btnrtspOK1);
            this.splitContainer2.Panel1.Controls.Add(this.labelnetwork1);
            this.splitContainer2.Panel1.Controls.Add(this.labeldeviceNo1);
            this.splitContainer2.Panel2.Controls.Add(this.dtGridView1);
            this.splitContainer2.Panel2.Controls.Add(this.videoView1);
            this.splitContainer2.Size = new System.Drawing.Size(460, 690);
            // 
            // labeldeviceNo1
            // 
            this.labeldeviceNo1.AutoSize = true;
            this.labeldeviceNo1.Location = new System.Drawing.Point(4, 6);
            this.labeldeviceNo1.Name = "labeldeviceNo1";
            // 
            // labelnetwork1
            // 
            this.labelnetwork1.AutoSize = true;
            this.labelnetwork1.Location = new System.Drawing.Point(4, 30);
            this.labelnetwork1.Name = "labelnetwork1";
            // 
            // btnrtspOK1
            // 
            this.btnrtspOK1.Location = new System.Drawing.Point(180, 4);
            this.btnrtspOK1.Name = "btnrtspOK1";
            this.btnrtspOK1.Size = new System.Drawing.Size(60, 25);
            this.btnrtspOK1.Text = "通过";
            this.btnrtspOK1.Click += new System.EventHandler(this.btnrtspOK1_Click);
            // 
            // btnrtspNo1
            // 
            this.btnrtspNo1.Location = new System.Drawing.Point(244, 4);
            this.btnrtspNo1.Name = "btnrtspNo1";
            this.btnrtspNo1.Size = new System.Drawing.Size(60, 25);
            this.btnrtspNo1.Text = "不通过";
            this.btnrtspNo1.Click += new System.EventHandler(this.btnrtspNo1_Click);
            // 
            // btnrefresh1
            // 
            this.btnrefresh1.Location = new System.Drawing.Point(308, 4);
            this.btnrefresh1.Name = "btnrefresh1";
            this.btnrefresh1.Size = new System.Drawing.Size(60, 25);
            this.btnrefresh1.Text = "刷新";
            this.btnrefresh1.Click += new System.EventHandler(this.btnrefresh1_Click_1);
            // 
            // btnfullscren1
            // 
            this.btnfullscren1.Location = new System.Drawing.Point(372, 4);
            this.btnfullscren1.Name = "btnfullscren1";
            this.btnfullscren1.Size = new System.Drawing.Size(70, 25);
            this.btnfullscren1.Text = "全屏";
            this.btnfullscren1.Click += new System.EventHandler(this.btnfullscren1_Click);
            // 
            // videoView1
            // 
            this.videoView1.BackColor = System.Drawing.Color.Black;
            this.videoView1.Dock = System.Windows.Forms.DockStyle.Top;
            this.videoView1.MediaPlayer = null;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new System.Drawing.Size(460, 260);
            // 
            // dtGridView1
            // 
            this.dtGridView1.AllowUserToAddRows = false;
            this.dtGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.msgid,
            this.OrderSort,
            this.TestItemName,
            this.testvalue,
            this.testOK,
            this.testMethod});
            this.dtGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGridView1.MultiSelect = false;
            this.dtGridView1.Name = "dtGridView1";
            this.dtGridView1.RowHeadersVisible = false;
            this.dtGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGridView1_CellContentClick);
            this.dtGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.ipGridView_DataError);
            // 
            // msgid
            // 
            this.msgid.DataPropertyName = "msgid";
            this.msgid.Name = "msgid";
            this.msgid.Visible = false;
            // 
            // OrderSort
            // 
            this.OrderSort.DataPropertyName = "OrderSort";
            this.OrderSort.HeaderText = "步骤序号";
            this.OrderSort.Name = "OrderSort";
            // 
            // TestItemName
            // 
            this.TestItemName.DataPropertyName = "TestItemName";
            this.TestItemName.HeaderText = "测试项名称";
            this.TestItemName.Name = "TestItemName";
            // 
            // testvalue
            // 
            this.testvalue.DataPropertyName = "testvalue";
            this.testvalue.HeaderText = "测试值";
            this.testvalue.Name = "testvalue";
            // 
            // testOK
            // 
            this.testOK.DataPropertyName = "testOK";
            this.testOK.HeaderText = "测试结果";
            this.testOK.Name = "testOK";
            // 
            // testMethod
            // 
            this.testMethod.DataPropertyName = "testMethod";
            this.testMethod.Name = "testMethod";
            this.testMethod.Visible = false;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.panel9);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Name = "panel6";
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.splitContainer3);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Name = "panel9";
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer3.Panel1.Controls.Add(this.btnfullscren2);
            this.splitContainer3.Panel1.Controls.Add(this.btnrefresh2);
            this.splitContainer3.Panel1.Controls.Add(this.btnrtspNo2);
            this.splitContainer3.Panel1.Controls.Add(this.btnrtspOK2);
            this.splitContainer3.Panel1.Controls.Add(this.labelnetwork2);
            this.splitContainer3.Panel1.Controls.Add(this.labeldeviceNo2);
            this.splitContainer3.Panel2.Controls.Add(this.dtGridView2);
            this.splitContainer3.Panel2.Controls.Add(this.videoView2);
            this.splitContainer3.Size = new System.Drawing.Size(460, 690);
            // 
            // labeldeviceNo2
            // 
            this.labeldeviceNo2.AutoSize = true;
            this.labeldeviceNo2.Location = new System.Drawing.Point(4, 6);
            this.labeldeviceNo2.Name = "labeldeviceNo2";
            // 
            // labelnetwork2
            // 
            this.labelnetwork2.AutoSize = true;
            this.labelnetwork2.Location = new System.Drawing.Point(4, 30);
            this.labelnetwork2.Name = "labelnetwork2";
            // 
            // btnrtspOK2
            // 
            this.btnrtspOK2.Location = new System.Drawing.Point(180, 4);
            this.btnrtspOK2.Name = "btnrtspOK2";
            this.btnrtspOK2.Size = new System.Drawing.Size(60, 25);
            this.btnrtspOK2.Text = "通过";
            this.btnrtspOK2.Click += new System.EventHandler(this.btnrtspOK2_Click);
            // 
            // btnrtspNo2
            // 
            this.btnrtspNo2.Location = new System.Drawing.Point(244, 4);
            this.btnrtspNo2.Name = "btnrtspNo2";
            this.btnrtspNo2.Size = new System.Drawing.Size(60, 25);
            this.btnrtspNo2.Text = "不通过";
            this.btnrtspNo2.Click += new System.EventHandler(this.btnrtspNo2_Click);
            // 
            // btnrefresh2
            // 
            this.btnrefresh2.Location = new System.Drawing.Point(308, 4);
            this.btnrefresh2.Name = "btnrefresh2";
            this.btnrefresh2.Size = new System.Drawing.Size(60, 25);
            this.btnrefresh2.Text = "刷新";
            this.btnrefresh2.Click += new System.EventHandler(this.btnrefresh2_Click_1);
            // 
            // btnfullscren2
            // 
            this.btnfullscren2.Location = new System.Drawing.Point(372, 4);
            this.btnfullscren2.Name = "btnfullscren2";
            this.btnfullscren2.Size = new System.Drawing.Size(70, 25);
            this.btnfullscren2.Text = "全屏";
            this.btnfullscren2.Click += new System.EventHandler(this.btnfullscren2_Click);
            // 
            // videoView2
            // 
            this.videoView2.BackColor = System.Drawing.Color.Black;
            this.videoView2.Dock = System.Windows.Forms.DockStyle.Top;
            this.videoView2.MediaPlayer = null;
            this.videoView2.Name = "videoView2";
            this.videoView2.Size = new System.Drawing.Size(460, 260);
            // 
            // dtGridView2
            // 
            this.dtGridView2.AllowUserToAddRows = false;
            this.dtGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.msgid2,
            this.OrderSort2,
            this.TestItemName2,
            this.testvalue2,
            this.testOK2,
            this.testMethod2});
            this.dtGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGridView2.MultiSelect = false;
            this.dtGridView2.Name = "dtGridView2";
            this.dtGridView2.RowHeadersVisible = false;
            this.dtGridView2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtGridView2.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGridView2_CellContentClick);
            this.dtGridView2.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.ipGridView_DataError);
            // 
            // msgid2
            // 
            this.msgid2.DataPropertyName = "msgid2";
            this.msgid2.Name = "msgid2";
            this.msgid2.Visible = false;
            // 
            // OrderSort2
            // 
            this.OrderSort2.DataPropertyName = "OrderSort2";
            this.OrderSort2.HeaderText = "步骤序号";
            this.OrderSort2.Name = "OrderSort2";
            // 
            // TestItemName2
            // 
            this.TestItemName2.DataPropertyName = "TestItemName2";
            this.TestItemName2.HeaderText = "测试项名称";
            this.TestItemName2.Name = "TestItemName2";
            // 
            // testvalue2
            // 
            this.testvalue2.DataPropertyName = "testvalue2";
            this.testvalue2.HeaderText = "测试值";
            this.testvalue2.Name = "testvalue2";
            // 
            // testOK2
            // 
            this.testOK2.DataPropertyName = "testOK2";
            this.testOK2.HeaderText = "测试结果";
            this.testOK2.Name = "testOK2";
            // 
            // testMethod2
            // 
            this.testMethod2.DataPropertyName = "testMethod2";
            this.testMethod2.Name = "testMethod2";
            this.testMethod2.Visible = false;
            // 
            // WifiTimer
            // 
            this.WifiTimer.Interval = 3000;
            this.WifiTimer.Tick += new System.EventHandler(this.WifiTimer_Tick);
            // 
            // wlanConnctWiftimer
            // 
            this.wlanConnctWiftimer.Interval = 3000;
            this.wlanConnctWiftimer.Tick += new System.EventHandler(this.wlanConnctWiftimer_Tick);
            // 
            // checktimer
            // 
            this.checktimer.Interval = 4000;
            this.checktimer.Tick += new System.EventHandler(this.checktimer_Tick);
            // 
            // ProductTwoWifiAP_ByFHForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 700);
            this.Controls.Add(this.scMain);
            this.Name = "ProductTwoWifiAP_ByFHForm";
            this.Text = "Wi-Fi模式";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProductTwoWifiAP_ByFHForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProductTwoWifiAP_ByFHForm_FormClosed);
            this.Load += new System.EventHandler(this.ProductTwoWifiAP_ByFHForm_Load);
            this.Shown += new System.EventHandler(this.ProductTwoWifiAP_ByFHForm_Shown);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.pwinfo.ResumeLayout(false);
            this.pwinfo.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView1)).EndInit();
            this.panel6.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.videoView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView2)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
