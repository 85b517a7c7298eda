namespace WifiScan
{
    partial class scanwifiForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tvTree = new TreeView();
            imageListDevices = new ImageList(components);
            scMain = new SplitContainer();
            pwinfo = new Panel();
            label6 = new Label();
            textBox1 = new TextBox();
            label5 = new Label();
            textBoxwifi = new TextBox();
            label4 = new Label();
            textBoxWifiDB = new TextBox();
            label13 = new Label();
            label3 = new Label();
            button1 = new Button();
            lbInfo2 = new Label();
            lbInfo = new Label();
            tableLayoutPanel2 = new TableLayoutPanel();
            panel2 = new Panel();
            btnLast = new Button();
            btnFirst = new Button();
            btnPrev = new Button();
            btnNext = new Button();
            lblTo = new Label();
            txtCurrentPage = new TextBox();
            lblPage = new Label();
            panel3 = new Panel();
            label2 = new Label();
            lblTotalCount = new Label();
            lblShow2 = new Label();
            lblShow = new Label();
            lblShow3 = new Label();
            lblPageSize = new Label();
            lblTotalPage = new Label();
            dataGridView1 = new DataGridView();
            wifiname = new DataGridViewTextBoxColumn();
            testtime = new DataGridViewTextBoxColumn();
            ProductId = new DataGridViewTextBoxColumn();
            barno = new DataGridViewTextBoxColumn();
            ispass = new DataGridViewTextBoxColumn();
            panel1 = new Panel();
            label1 = new Label();
            WifiTimer = new System.Windows.Forms.Timer(components);
            refreshtimer = new System.Windows.Forms.Timer(components);
            ((System.ComponentModel.ISupportInitialize)scMain).BeginInit();
            scMain.Panel1.SuspendLayout();
            scMain.Panel2.SuspendLayout();
            scMain.SuspendLayout();
            pwinfo.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // tvTree
            // 
            tvTree.Dock = DockStyle.Fill;
            tvTree.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            tvTree.FullRowSelect = true;
            tvTree.HideSelection = false;
            tvTree.ImageIndex = 0;
            tvTree.ImageList = imageListDevices;
            tvTree.ItemHeight = 60;
            tvTree.Location = new Point(0, 0);
            tvTree.Margin = new Padding(2, 3, 2, 3);
            tvTree.Name = "tvTree";
            tvTree.SelectedImageIndex = 0;
            tvTree.ShowLines = false;
            tvTree.ShowPlusMinus = false;
            tvTree.ShowRootLines = false;
            tvTree.Size = new Size(383, 559);
            tvTree.StateImageList = imageListDevices;
            tvTree.TabIndex = 0;
            tvTree.DrawNode += tvTree_DrawNode;
            tvTree.AfterSelect += tvTree_AfterSelect;
            tvTree.DoubleClick += tvTree_DoubleClick;
            tvTree.KeyPress += tvTree_KeyPress;
            // 
            // imageListDevices
            // 
            imageListDevices.ColorDepth = ColorDepth.Depth32Bit;
            // 图标文件不在仓库里，用空白图占位（序号与下面的名称一一对应）
            imageListDevices.Images.AddRange(Enumerable.Range(0, 6).Select(i => new Bitmap(16, 16)).ToArray());
            imageListDevices.TransparentColor = Color.Transparent;
            imageListDevices.Images.SetKeyName(0, "Net-card.png");
            imageListDevices.Images.SetKeyName(1, "Wifi-ok.png");
            imageListDevices.Images.SetKeyName(2, "Wifi-2-3.png");
            imageListDevices.Images.SetKeyName(3, "Wifi-1-3.png");
            imageListDevices.Images.SetKeyName(4, "Wifi-ko.png");
            imageListDevices.Images.SetKeyName(5, "hide.png");
            // 
            // scMain
            // 
            scMain.Dock = DockStyle.Fill;
            scMain.Location = new Point(0, 0);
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
            scMain.Panel2.Controls.Add(tableLayoutPanel2);
            scMain.Panel2.Controls.Add(dataGridView1);
            scMain.Panel2.Controls.Add(panel1);
            scMain.Size = new Size(1444, 682);
            scMain.SplitterDistance = 383;
            scMain.SplitterWidth = 12;
            scMain.TabIndex = 1;
            // 
            // pwinfo
            // 
            pwinfo.Controls.Add(label6);
            pwinfo.Controls.Add(textBox1);
            pwinfo.Controls.Add(label5);
            pwinfo.Controls.Add(textBoxwifi);
            pwinfo.Controls.Add(label4);
            pwinfo.Controls.Add(textBoxWifiDB);
            pwinfo.Controls.Add(label13);
            pwinfo.Controls.Add(label3);
            pwinfo.Controls.Add(button1);
            pwinfo.Controls.Add(lbInfo2);
            pwinfo.Controls.Add(lbInfo);
            pwinfo.Dock = DockStyle.Bottom;
            pwinfo.Location = new Point(0, 559);
            pwinfo.Margin = new Padding(2, 3, 2, 3);
            pwinfo.Name = "pwinfo";
            pwinfo.Size = new Size(383, 123);
            pwinfo.TabIndex = 2;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(152, 101);
            label6.Margin = new Padding(2, 0, 2, 0);
            label6.Name = "label6";
            label6.Size = new Size(32, 17);
            label6.TabIndex = 15;
            label6.Text = "毫秒";
            // 
            // textBox1
            // 
            textBox1.BorderStyle = BorderStyle.FixedSingle;
            textBox1.Location = new Point(86, 97);
            textBox1.Margin = new Padding(2);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(62, 23);
            textBox1.TabIndex = 14;
            textBox1.Text = "1";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(21, 100);
            label5.Margin = new Padding(2, 0, 2, 0);
            label5.Name = "label5";
            label5.Size = new Size(72, 17);
            label5.TabIndex = 13;
            label5.Text = "刷新频率 ：";
            // 
            // textBoxwifi
            // 
            textBoxwifi.BorderStyle = BorderStyle.FixedSingle;
            textBoxwifi.Location = new Point(86, 64);
            textBoxwifi.Margin = new Padding(2);
            textBoxwifi.Name = "textBoxwifi";
            textBoxwifi.Size = new Size(62, 23);
            textBoxwifi.TabIndex = 12;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(26, 65);
            label4.Margin = new Padding(2, 0, 2, 0);
            label4.Name = "label4";
            label4.Size = new Size(67, 17);
            label4.TabIndex = 11;
            label4.Text = "wifi前缀 ：";
            // 
            // textBoxWifiDB
            // 
            textBoxWifiDB.BorderStyle = BorderStyle.FixedSingle;
            textBoxWifiDB.Location = new Point(86, 32);
            textBoxWifiDB.Margin = new Padding(2);
            textBoxWifiDB.Name = "textBoxWifiDB";
            textBoxWifiDB.Size = new Size(62, 23);
            textBoxWifiDB.TabIndex = 10;
            textBoxWifiDB.Text = "-50";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new Point(10, 37);
            label13.Margin = new Padding(2, 0, 2, 0);
            label13.Name = "label13";
            label13.Size = new Size(84, 17);
            label13.TabIndex = 9;
            label13.Text = "默认合格值 ：";
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new Point(2, 7);
            label3.Margin = new Padding(2, 0, 2, 0);
            label3.Name = "label3";
            label3.Size = new Size(191, 17);
            label3.TabIndex = 6;
            label3.Text = "dbm信号强度负数绝对值越小越好";
            // 
            // button1
            // 
            button1.Location = new Point(264, 51);
            button1.Margin = new Padding(2);
            button1.Name = "button1";
            button1.Size = new Size(75, 39);
            button1.TabIndex = 5;
            button1.Text = "刷新";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // lbInfo2
            // 
            lbInfo2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbInfo2.AutoSize = true;
            lbInfo2.Location = new Point(10, 20);
            lbInfo2.Margin = new Padding(2, 0, 2, 0);
            lbInfo2.Name = "lbInfo2";
            lbInfo2.Size = new Size(20, 17);
            lbInfo2.TabIndex = 4;
            lbInfo2.Text = "   ";
            // 
            // lbInfo
            // 
            lbInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbInfo.AutoSize = true;
            lbInfo.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbInfo.Location = new Point(10, 3);
            lbInfo.Margin = new Padding(2, 0, 2, 0);
            lbInfo.Name = "lbInfo";
            lbInfo.Size = new Size(19, 13);
            lbInfo.TabIndex = 2;
            lbInfo.Text = "   ";
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 38.054474F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 61.945526F));
            tableLayoutPanel2.Controls.Add(panel2, 0, 0);
            tableLayoutPanel2.Controls.Add(panel3, 1, 0);
            tableLayoutPanel2.Dock = DockStyle.Bottom;
            tableLayoutPanel2.Location = new Point(0, 657);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Size = new Size(1049, 25);
            tableLayoutPanel2.TabIndex = 4;
            // 
            // panel2
            // 
            panel2.Controls.Add(btnLast);
            panel2.Controls.Add(btnFirst);
            panel2.Controls.Add(btnPrev);
            panel2.Controls.Add(btnNext);
            panel2.Controls.Add(lblTo);
            panel2.Controls.Add(txtCurrentPage);
            panel2.Controls.Add(lblPage);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(3, 3);
            panel2.Name = "panel2";
            panel2.Size = new Size(393, 19);
            panel2.TabIndex = 0;
            // 
            // btnLast
            // 
            btnLast.Location = new Point(185, 0);
            btnLast.Name = "btnLast";
            btnLast.Size = new Size(28, 20);
            btnLast.TabIndex = 6;
            btnLast.Text = ">|";
            btnLast.UseVisualStyleBackColor = true;
            btnLast.Click += btnLast_Click;
            // 
            // btnFirst
            // 
            btnFirst.Location = new Point(4, 0);
            btnFirst.Name = "btnFirst";
            btnFirst.Size = new Size(28, 20);
            btnFirst.TabIndex = 0;
            btnFirst.Text = "|<";
            btnFirst.UseVisualStyleBackColor = true;
            btnFirst.Click += btnFirst_Click;
            // 
            // btnPrev
            // 
            btnPrev.Location = new Point(39, 0);
            btnPrev.Name = "btnPrev";
            btnPrev.Size = new Size(28, 20);
            btnPrev.TabIndex = 1;
            btnPrev.Text = "<";
            btnPrev.UseVisualStyleBackColor = true;
            btnPrev.Click += btnPrev_Click;
            // 
            // btnNext
            // 
            btnNext.Location = new Point(152, 0);
            btnNext.Name = "btnNext";
            btnNext.Size = new Size(28, 20);
            btnNext.TabIndex = 5;
            btnNext.Text = ">";
            btnNext.UseVisualStyleBackColor = true;
            btnNext.Click += btnNext_Click;
            // 
            // lblTo
            // 
            lblTo.AutoSize = true;
            lblTo.Location = new Point(69, 3);
            lblTo.Name = "lblTo";
            lblTo.Size = new Size(20, 17);
            lblTo.TabIndex = 2;
            lblTo.Text = "第";
            // 
            // txtCurrentPage
            // 
            txtCurrentPage.Location = new Point(92, 1);
            txtCurrentPage.Margin = new Padding(3, 4, 3, 3);
            txtCurrentPage.Name = "txtCurrentPage";
            txtCurrentPage.Size = new Size(28, 23);
            txtCurrentPage.TabIndex = 3;
            // 
            // lblPage
            // 
            lblPage.AutoSize = true;
            lblPage.Location = new Point(126, 3);
            lblPage.Name = "lblPage";
            lblPage.Size = new Size(20, 17);
            lblPage.TabIndex = 4;
            lblPage.Text = "页";
            // 
            // panel3
            // 
            panel3.Controls.Add(label2);
            panel3.Controls.Add(lblTotalCount);
            panel3.Controls.Add(lblShow2);
            panel3.Controls.Add(lblShow);
            panel3.Controls.Add(lblShow3);
            panel3.Controls.Add(lblPageSize);
            panel3.Controls.Add(lblTotalPage);
            panel3.Dock = DockStyle.Right;
            panel3.Location = new Point(654, 3);
            panel3.Name = "panel3";
            panel3.Size = new Size(392, 19);
            panel3.TabIndex = 1;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(372, -2);
            label2.Name = "label2";
            label2.Size = new Size(20, 17);
            label2.TabIndex = 13;
            label2.Text = "条";
            // 
            // lblTotalCount
            // 
            lblTotalCount.AutoSize = true;
            lblTotalCount.Location = new Point(332, -2);
            lblTotalCount.Name = "lblTotalCount";
            lblTotalCount.Size = new Size(43, 17);
            lblTotalCount.TabIndex = 12;
            lblTotalCount.Text = "label1";
            // 
            // lblShow2
            // 
            lblShow2.AutoSize = true;
            lblShow2.Location = new Point(181, -2);
            lblShow2.Name = "lblShow2";
            lblShow2.Size = new Size(44, 17);
            lblShow2.TabIndex = 9;
            lblShow2.Text = "条，共";
            // 
            // lblShow
            // 
            lblShow.AutoSize = true;
            lblShow.Location = new Point(102, -2);
            lblShow.Name = "lblShow";
            lblShow.Size = new Size(32, 17);
            lblShow.TabIndex = 7;
            lblShow.Text = "每页";
            // 
            // lblShow3
            // 
            lblShow3.AutoSize = true;
            lblShow3.Location = new Point(274, -2);
            lblShow3.Name = "lblShow3";
            lblShow3.Size = new Size(56, 17);
            lblShow3.TabIndex = 11;
            lblShow3.Text = "页，总计";
            // 
            // lblPageSize
            // 
            lblPageSize.AutoSize = true;
            lblPageSize.Location = new Point(136, -2);
            lblPageSize.Name = "lblPageSize";
            lblPageSize.Size = new Size(43, 17);
            lblPageSize.TabIndex = 8;
            lblPageSize.Text = "label1";
            // 
            // lblTotalPage
            // 
            lblTotalPage.AutoSize = true;
            lblTotalPage.Location = new Point(224, -2);
            lblTotalPage.Name = "lblTotalPage";
            lblTotalPage.Size = new Size(43, 17);
            lblTotalPage.TabIndex = 10;
            lblTotalPage.Text = "label1";
            // 
            // dataGridView1
            // 
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { wifiname, testtime, ProductId, barno, ispass });
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.Location = new Point(0, 47);
            dataGridView1.Margin = new Padding(2);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.ReadOnly = true;
            dataGridView1.RowHeadersWidth = 20;
            dataGridView1.Size = new Size(1049, 635);
            dataGridView1.TabIndex = 1;
            dataGridView1.CellFormatting += dataGridView1_CellFormatting;
            // 
            // wifiname
            // 
            wifiname.DataPropertyName = "Result";
            wifiname.FillWeight = 50F;
            wifiname.HeaderText = "WiFi数据";
            wifiname.MinimumWidth = 200;
            wifiname.Name = "wifiname";
            wifiname.ReadOnly = true;
            // 
            // testtime
            // 
            testtime.DataPropertyName = "ModifyOn";
            testtime.FillWeight = 15F;
            testtime.HeaderText = "测试时间";
            testtime.MinimumWidth = 100;
            testtime.Name = "testtime";
            testtime.ReadOnly = true;
            // 
            // ProductId
            // 
            ProductId.DataPropertyName = "ProductId";
            ProductId.FillWeight = 15F;
            ProductId.HeaderText = "机器ID";
            ProductId.MinimumWidth = 50;
            ProductId.Name = "ProductId";
            ProductId.ReadOnly = true;
            // 
            // barno
            // 
            barno.DataPropertyName = "BarCode";
            barno.FillWeight = 10F;
            barno.HeaderText = "机器条码";
            barno.MinimumWidth = 10;
            barno.Name = "barno";
            barno.ReadOnly = true;
            // 
            // ispass
            // 
            ispass.DataPropertyName = "IsPass";
            ispass.FillWeight = 10F;
            ispass.HeaderText = " 是否通过";
            ispass.MinimumWidth = 10;
            ispass.Name = "ispass";
            ispass.ReadOnly = true;
            // 
            // panel1
            // 
            panel1.Controls.Add(label1);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Margin = new Padding(2);
            panel1.Name = "panel1";
            panel1.Size = new Size(1049, 47);
            panel1.TabIndex = 0;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Margin = new Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new Size(111, 17);
            label1.TabIndex = 0;
            label1.Text = "测试通过的wifi机器";
            // 
            // WifiTimer
            // 
            WifiTimer.Enabled = true;
            WifiTimer.Interval = 1000;
            WifiTimer.Tick += WifiTimer_Tick;
            // 
            // refreshtimer
            // 
            refreshtimer.Enabled = true;
            refreshtimer.Interval = 3000;
            refreshtimer.Tick += refreshtimer_Tick;
            // 
            // scanwifiForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1444, 682);
            Controls.Add(scMain);
            Margin = new Padding(2, 3, 2, 3);
            Name = "scanwifiForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Wifi 信号测试";
            WindowState = FormWindowState.Maximized;
            FormClosing += scanwifiForm_FormClosing;
            Load += scanwifiForm_Load;
            scMain.Panel1.ResumeLayout(false);
            scMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)scMain).EndInit();
            scMain.ResumeLayout(false);
            pwinfo.ResumeLayout(false);
            pwinfo.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private TreeView tvTree;
        private SplitContainer scMain;
        private ImageList imageListDevices;
        private System.Windows.Forms.Timer WifiTimer;
        private Panel pwinfo;
        private Label lbInfo;
        private Label lbInfo2;
        private Panel panel1;
        private Label label1;
        private DataGridView dataGridView1;
        private System.Windows.Forms.Timer refreshtimer;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel2;
        private Button btnLast;
        private Button btnFirst;
        private Button btnPrev;
        private Button btnNext;
        private Label lblTo;
        private TextBox txtCurrentPage;
        private Label lblPage;
        private Panel panel3;
        private Label label2;
        private Label lblTotalCount;
        private Label lblShow2;
        private Label lblShow;
        private Label lblShow3;
        private Label lblPageSize;
        private Label lblTotalPage;
        private DataGridViewTextBoxColumn wifiname;
        private DataGridViewTextBoxColumn testtime;
        private DataGridViewTextBoxColumn ProductId;
        private DataGridViewTextBoxColumn barno;
        private DataGridViewTextBoxColumn ispass;
        private Button button1;
        private Label label3;
        private TextBox textBoxwifi;
        private Label label4;
        private TextBox textBoxWifiDB;
        private Label label13;
        private Label label6;
        private TextBox textBox1;
        private Label label5;
    }
}
