using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VELSANIA.DashCam.Production;

namespace VELSANIA.DashCam.Production
{
    partial class ProductThreeTestForm
    {
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonSaveCode = new System.Windows.Forms.Button();
            this.textBoxResCode = new System.Windows.Forms.TextBox();
            this.labResCode = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblFetchType = new System.Windows.Forms.Label();
            this.lblDeviceNo = new System.Windows.Forms.Label();
            this.lblDeviceIP = new System.Windows.Forms.Label();
            this.lblProductId = new System.Windows.Forms.Label();
            this.lblDeviceMode = new System.Windows.Forms.Label();
            this.lblOrderNo = new System.Windows.Forms.Label();
            this.lblOrderId = new System.Windows.Forms.Label();
            this.lblSolutionId = new System.Windows.Forms.Label();
            this.lblOder = new System.Windows.Forms.Label();
            this.tlpBottom = new System.Windows.Forms.TableLayoutPanel();
            this.txtIP = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.tlpAccount = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.videoView1 = new LibVLCSharp.WinForms.VideoView();
            this.videoView2 = new LibVLCSharp.WinForms.VideoView();
            this.videoView3 = new LibVLCSharp.WinForms.VideoView();
            this.dtGridView2 = new System.Windows.Forms.DataGridView();
            this.序号2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CmdName2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testvalue2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testOK2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Id2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SendCmd2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testMethod2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReturnKey2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReturnValue2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListenKey2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListenValue2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ImgSrc2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Param1_2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Param2_2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestCmdAttr2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestMode2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtGridView3 = new System.Windows.Forms.DataGridView();
            this.序号3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CmdName3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testvalue3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testOK3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Id3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SendCmd3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testMethod3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReturnKey3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReturnValue3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListenKey3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListenValue3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ImgSrc3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Param1_3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Param2_3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestCmdAttr3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestMode3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtGridView1 = new System.Windows.Forms.DataGridView();
            this.序号 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CmdName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testvalue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnInput = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SendCmd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.testMethod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReturnKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReturnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListenKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListenValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ImgSrc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Param1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Param2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestCmdAttr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestMode1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            this.tlpBottom.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tlpAccount.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.videoView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.videoView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonSaveCode);
            this.panel1.Controls.Add(this.textBoxResCode);
            this.panel1.Controls.Add(this.labResCode);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lblFetchType);
            this.panel1.Controls.Add(this.lblDeviceNo);
            this.panel1.Controls.Add(this.lblDeviceIP);
            this.panel1.Controls.Add(this.lblProductId);
            this.panel1.Controls.Add(this.lblDeviceMode);
            this.panel1.Controls.Add(this.lblOrderNo);
            this.panel1.Controls.Add(this.lblOrderId);
            this.panel1.Controls.Add(this.lblSolutionId);
            this.panel1.Controls.Add(this.lblOder);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1408, 41);
            this.panel1.TabIndex = 1;
            // 
            // buttonSaveCode
            // 
            this.buttonSaveCode.Location = new System.Drawing.Point(860, 8);
            this.buttonSaveCode.Name = "buttonSaveCode";
            this.buttonSaveCode.Size = new System.Drawing.Size(75, 23);
            this.buttonSaveCode.TabIndex = 20;
            this.buttonSaveCode.Text = "保存编号";
            this.buttonSaveCode.UseVisualStyleBackColor = true;
            this.buttonSaveCode.Visible = false;
            this.buttonSaveCode.Click += new System.EventHandler(this.buttonSaveCode_Click);
            // 
            // textBoxResCode
            // 
            this.textBoxResCode.Location = new System.Drawing.Point(626, 10);
            this.textBoxResCode.Name = "textBoxResCode";
            this.textBoxResCode.Size = new System.Drawing.Size(226, 23);
            this.textBoxResCode.TabIndex = 19;
            this.textBoxResCode.Visible = false;
            // 
            // labResCode
            // 
            this.labResCode.AutoSize = true;
            this.labResCode.Location = new System.Drawing.Point(535, 15);
            this.labResCode.Name = "labResCode";
            this.labResCode.Size = new System.Drawing.Size(92, 17);
            this.labResCode.TabIndex = 18;
            this.labResCode.Text = "岗位资源编号：";
            this.labResCode.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(282, 16);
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
            // tlpBottom
            // 
            this.tlpBottom.ColumnCount = 2;
            this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpBottom.Controls.Add(this.txtIP, 0, 0);
            this.tlpBottom.Controls.Add(this.panel5, 1, 0);
            this.tlpBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlpBottom.Location = new System.Drawing.Point(4, 902);
            this.tlpBottom.Name = "tlpBottom";
            this.tlpBottom.RowCount = 1;
            this.tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tlpBottom.Size = new System.Drawing.Size(1408, 35);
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
            this.panel5.Location = new System.Drawing.Point(707, 3);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(698, 29);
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
            this.btnSubmit.Visible = false;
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
            // tlpAccount
            // 
            this.tlpAccount.BackColor = System.Drawing.SystemColors.Window;
            this.tlpAccount.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tlpAccount.ColumnCount = 1;
            this.tlpAccount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAccount.Controls.Add(this.tlpBottom, 0, 2);
            this.tlpAccount.Controls.Add(this.panel1, 0, 0);
            this.tlpAccount.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tlpAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAccount.Location = new System.Drawing.Point(0, 0);
            this.tlpAccount.Name = "tlpAccount";
            this.tlpAccount.RowCount = 3;
            this.tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.145899F));
            this.tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 89.7082F));
            this.tlpAccount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.145899F));
            this.tlpAccount.Size = new System.Drawing.Size(1416, 941);
            this.tlpAccount.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.videoView1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.videoView2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.videoView3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.dtGridView2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.dtGridView3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.dtGridView1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 53);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1408, 834);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // videoView1
            // 
            this.videoView1.BackColor = System.Drawing.Color.Black;
            this.videoView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoView1.ForeColor = System.Drawing.Color.Black;
            this.videoView1.Location = new System.Drawing.Point(4, 420);
            this.videoView1.MediaPlayer = null;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new System.Drawing.Size(462, 410);
            this.videoView1.TabIndex = 12;
            this.videoView1.Text = "videoView1";
            // 
            // videoView2
            // 
            this.videoView2.BackColor = System.Drawing.Color.Black;
            this.videoView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoView2.Location = new System.Drawing.Point(473, 420);
            this.videoView2.MediaPlayer = null;
            this.videoView2.Name = "videoView2";
            this.videoView2.Size = new System.Drawing.Size(462, 410);
            this.videoView2.TabIndex = 11;
            this.videoView2.Text = "videoView2";
            // 
            // videoView3
            // 
            this.videoView3.BackColor = System.Drawing.Color.Black;
            this.videoView3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoView3.Location = new System.Drawing.Point(942, 420);
            this.videoView3.MediaPlayer = null;
            this.videoView3.Name = "videoView3";
            this.videoView3.Size = new System.Drawing.Size(462, 410);
            this.videoView3.TabIndex = 10;
            this.videoView3.Text = "videoView3";
            // 
            // dtGridView2
            // 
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
            this.序号2,
            this.CmdName2,
            this.testvalue2,
            this.testOK2,
            this.dataGridViewButtonColumn2,
            this.Id2,
            this.SendCmd2,
            this.testMethod2,
            this.ReturnKey2,
            this.ReturnValue2,
            this.ListenKey2,
            this.ListenValue2,
            this.ImgSrc2,
            this.Param1_2,
            this.Param2_2,
            this.TestCmdAttr2,
            this.TestMode2});
            this.dtGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGridView2.Location = new System.Drawing.Point(473, 4);
            this.dtGridView2.Name = "dtGridView2";
            this.dtGridView2.ReadOnly = true;
            this.dtGridView2.RowHeadersWidth = 50;
            this.dtGridView2.Size = new System.Drawing.Size(462, 409);
            this.dtGridView2.TabIndex = 9;
            this.dtGridView2.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtManual2_CellContentClick);
            this.dtGridView2.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtGridView2_CellFormatting);
            // 
            // 序号2
            // 
            this.序号2.DataPropertyName = "OrderSort";
            this.序号2.HeaderText = "序号";
            this.序号2.MinimumWidth = 70;
            this.序号2.Name = "序号2";
            this.序号2.ReadOnly = true;
            this.序号2.Visible = false;
            // 
            // CmdName2
            // 
            this.CmdName2.DataPropertyName = "CmdName";
            this.CmdName2.FillWeight = 70F;
            this.CmdName2.HeaderText = "测试项";
            this.CmdName2.MinimumWidth = 105;
            this.CmdName2.Name = "CmdName2";
            this.CmdName2.ReadOnly = true;
            // 
            // testvalue2
            // 
            this.testvalue2.DataPropertyName = "CmdValue";
            this.testvalue2.HeaderText = "数据";
            this.testvalue2.MinimumWidth = 100;
            this.testvalue2.Name = "testvalue2";
            this.testvalue2.ReadOnly = true;
            // 
            // testOK2
            // 
            this.testOK2.DataPropertyName = "SendCmd";
            this.testOK2.FillWeight = 50F;
            this.testOK2.HeaderText = "是否通过";
            this.testOK2.MinimumWidth = 50;
            this.testOK2.Name = "testOK2";
            this.testOK2.ReadOnly = true;
            // 
            // dataGridViewButtonColumn2
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = "重新测试";
            this.dataGridViewButtonColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewButtonColumn2.FillWeight = 40F;
            this.dataGridViewButtonColumn2.HeaderText = "重新测试";
            this.dataGridViewButtonColumn2.MinimumWidth = 10;
            this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            this.dataGridViewButtonColumn2.ReadOnly = true;
            this.dataGridViewButtonColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewButtonColumn2.Text = "重新测试";
            // 
            // Id2
            // 
            this.Id2.DataPropertyName = "Id";
            this.Id2.HeaderText = "Id";
            this.Id2.MinimumWidth = 10;
            this.Id2.Name = "Id2";
            this.Id2.ReadOnly = true;
            this.Id2.Visible = false;
            // 
            // SendCmd2
            // 
            this.SendCmd2.DataPropertyName = "SendCmd";
            this.SendCmd2.HeaderText = "SendCmd";
            this.SendCmd2.MinimumWidth = 10;
            this.SendCmd2.Name = "SendCmd2";
            this.SendCmd2.ReadOnly = true;
            this.SendCmd2.Visible = false;
            // 
            // testMethod2
            // 
            this.testMethod2.DataPropertyName = "testMethod";
            this.testMethod2.HeaderText = "是否人工测试";
            this.testMethod2.Name = "testMethod2";
            this.testMethod2.ReadOnly = true;
            this.testMethod2.Visible = false;
            // 
            // ReturnKey2
            // 
            this.ReturnKey2.DataPropertyName = "ReturnKey";
            this.ReturnKey2.HeaderText = "ReturnKey";
            this.ReturnKey2.Name = "ReturnKey2";
            this.ReturnKey2.ReadOnly = true;
            this.ReturnKey2.Visible = false;
            // 
            // ReturnValue2
            // 
            this.ReturnValue2.DataPropertyName = "ReturnValue";
            this.ReturnValue2.HeaderText = "ReturnValue";
            this.ReturnValue2.Name = "ReturnValue2";
            this.ReturnValue2.ReadOnly = true;
            this.ReturnValue2.Visible = false;
            // 
            // ListenKey2
            // 
            this.ListenKey2.DataPropertyName = "ListenKey";
            this.ListenKey2.HeaderText = "ListenKey";
            this.ListenKey2.Name = "ListenKey2";
            this.ListenKey2.ReadOnly = true;
            this.ListenKey2.Visible = false;
            // 
            // ListenValue2
            // 
            this.ListenValue2.DataPropertyName = "ListenValue";
            this.ListenValue2.HeaderText = "ListenValue";
            this.ListenValue2.Name = "ListenValue2";
            this.ListenValue2.ReadOnly = true;
            this.ListenValue2.Visible = false;
            // 
            // ImgSrc2
            // 
            this.ImgSrc2.DataPropertyName = "ImgSrc";
            this.ImgSrc2.HeaderText = "lmgSrc";
            this.ImgSrc2.Name = "ImgSrc2";
            this.ImgSrc2.ReadOnly = true;
            this.ImgSrc2.Visible = false;
            // 
            // Param1_2
            // 
            this.Param1_2.DataPropertyName = "Param1";
            this.Param1_2.HeaderText = "Param1";
            this.Param1_2.Name = "Param1_2";
            this.Param1_2.ReadOnly = true;
            this.Param1_2.Visible = false;
            // 
            // Param2_2
            // 
            this.Param2_2.DataPropertyName = "Param2";
            this.Param2_2.HeaderText = "Param2";
            this.Param2_2.Name = "Param2_2";
            this.Param2_2.ReadOnly = true;
            this.Param2_2.Visible = false;
            // 
            // TestCmdAttr2
            // 
            this.TestCmdAttr2.DataPropertyName = "CmdAttr";
            this.TestCmdAttr2.HeaderText = "TestCmdAttr";
            this.TestCmdAttr2.Name = "TestCmdAttr2";
            this.TestCmdAttr2.ReadOnly = true;
            this.TestCmdAttr2.Visible = false;
            // 
            // TestMode2
            // 
            this.TestMode2.DataPropertyName = "TestMode";
            this.TestMode2.HeaderText = "TestMode";
            this.TestMode2.Name = "TestMode2";
            this.TestMode2.ReadOnly = true;
            this.TestMode2.Visible = false;
            // 
            // dtGridView3
            // 
            this.dtGridView3.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtGridView3.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dtGridView3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGridView3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.序号3,
            this.CmdName3,
            this.testvalue3,
            this.testOK3,
            this.dataGridViewButtonColumn1,
            this.Id3,
            this.SendCmd3,
            this.testMethod3,
            this.ReturnKey3,
            this.ReturnValue3,
            this.ListenKey3,
            this.ListenValue3,
            this.ImgSrc3,
            this.Param1_3,
            this.Param2_3,
            this.TestCmdAttr3,
            this.TestMode3});
            this.dtGridView3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGridView3.Location = new System.Drawing.Point(942, 4);
            this.dtGridView3.Name = "dtGridView3";
            this.dtGridView3.ReadOnly = true;
            this.dtGridView3.RowHeadersWidth = 50;
            this.dtGridView3.Size = new System.Drawing.Size(462, 409);
            this.dtGridView3.TabIndex = 8;
            this.dtGridView3.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtManual3_CellContentClick);
            this.dtGridView3.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtGridView3_CellFormatting);
            // 
            // 序号3
            // 
            this.序号3.DataPropertyName = "OrderSort";
            this.序号3.HeaderText = "序号";
            this.序号3.MinimumWidth = 70;
            this.序号3.Name = "序号3";
            this.序号3.ReadOnly = true;
            this.序号3.Visible = false;
            // 
            // CmdName3
            // 
            this.CmdName3.DataPropertyName = "CmdName";
            this.CmdName3.FillWeight = 70F;
            this.CmdName3.HeaderText = "测试项";
            this.CmdName3.MinimumWidth = 105;
            this.CmdName3.Name = "CmdName3";
            this.CmdName3.ReadOnly = true;
            // 
            // testvalue3
            // 
            this.testvalue3.DataPropertyName = "CmdValue";
            this.testvalue3.HeaderText = "数据";
            this.testvalue3.MinimumWidth = 100;
            this.testvalue3.Name = "testvalue3";
            this.testvalue3.ReadOnly = true;
            // 
            // testOK3
            // 
            this.testOK3.DataPropertyName = "SendCmd";
            this.testOK3.FillWeight = 50F;
            this.testOK3.HeaderText = "是否通过";
            this.testOK3.MinimumWidth = 50;
            this.testOK3.Name = "testOK3";
            this.testOK3.ReadOnly = true;
            // 
            // dataGridViewButtonColumn1
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.NullValue = "重新测试";
            this.dataGridViewButtonColumn1.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewButtonColumn1.FillWeight = 40F;
            this.dataGridViewButtonColumn1.HeaderText = "重新测试";
            this.dataGridViewButtonColumn1.MinimumWidth = 10;
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.ReadOnly = true;
            this.dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewButtonColumn1.Text = "重新测试";
            // 
            // Id3
            // 
            this.Id3.DataPropertyName = "Id";
            this.Id3.HeaderText = "Id";
            this.Id3.MinimumWidth = 10;
            this.Id3.Name = "Id3";
            this.Id3.ReadOnly = true;
            this.Id3.Visible = false;
            // 
            // SendCmd3
            // 
            this.SendCmd3.DataPropertyName = "SendCmd";
            this.SendCmd3.HeaderText = "SendCmd";
            this.SendCmd3.MinimumWidth = 10;
            this.SendCmd3.Name = "SendCmd3";
            this.SendCmd3.ReadOnly = true;
            this.SendCmd3.Visible = false;
            // 
            // testMethod3
            // 
            this.testMethod3.DataPropertyName = "testMethod";
            this.testMethod3.HeaderText = "是否人工测试";
            this.testMethod3.Name = "testMethod3";
            this.testMethod3.ReadOnly = true;
            this.testMethod3.Visible = false;
            // 
            // ReturnKey3
            // 
            this.ReturnKey3.DataPropertyName = "ReturnKey";
            this.ReturnKey3.HeaderText = "ReturnKey";
            this.ReturnKey3.Name = "ReturnKey3";
            this.ReturnKey3.ReadOnly = true;
            this.ReturnKey3.Visible = false;
            // 
            // ReturnValue3
            // 
            this.ReturnValue3.DataPropertyName = "ReturnValue";
            this.ReturnValue3.HeaderText = "ReturnValue";
            this.ReturnValue3.Name = "ReturnValue3";
            this.ReturnValue3.ReadOnly = true;
            this.ReturnValue3.Visible = false;
            // 
            // ListenKey3
            // 
            this.ListenKey3.DataPropertyName = "ListenKey";
            this.ListenKey3.HeaderText = "ListenKey";
            this.ListenKey3.Name = "ListenKey3";
            this.ListenKey3.ReadOnly = true;
            this.ListenKey3.Visible = false;
            // 
            // ListenValue3
            // 
            this.ListenValue3.DataPropertyName = "ListenValue";
            this.ListenValue3.HeaderText = "ListenValue";
            this.ListenValue3.Name = "ListenValue3";
            this.ListenValue3.ReadOnly = true;
            this.ListenValue3.Visible = false;
            // 
            // ImgSrc3
            // 
            this.ImgSrc3.DataPropertyName = "ImgSrc";
            this.ImgSrc3.HeaderText = "ImgSrc";
            this.ImgSrc3.Name = "ImgSrc3";
            this.ImgSrc3.ReadOnly = true;
            this.ImgSrc3.Visible = false;
            // 
            // Param1_3
            // 
            this.Param1_3.DataPropertyName = "Param1";
            this.Param1_3.HeaderText = "Param1";
            this.Param1_3.Name = "Param1_3";
            this.Param1_3.ReadOnly = true;
            this.Param1_3.Visible = false;
            // 
            // Param2_3
            // 
            this.Param2_3.DataPropertyName = "Param2";
            this.Param2_3.HeaderText = "Param2";
            this.Param2_3.Name = "Param2_3";
            this.Param2_3.ReadOnly = true;
            this.Param2_3.Visible = false;
            // 
            // TestCmdAttr3
            // 
            this.TestCmdAttr3.DataPropertyName = "CmdAttr";
            this.TestCmdAttr3.HeaderText = "TestCmdAttr";
            this.TestCmdAttr3.Name = "TestCmdAttr3";
            this.TestCmdAttr3.ReadOnly = true;
            this.TestCmdAttr3.Visible = false;
            // 
            // TestMode3
            // 
            this.TestMode3.DataPropertyName = "TestMode";
            this.TestMode3.HeaderText = "TestMode";
            this.TestMode3.Name = "TestMode3";
            this.TestMode3.ReadOnly = true;
            this.TestMode3.Visible = false;
            // 
            // dtGridView1
            // 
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
            this.序号,
            this.CmdName,
            this.testvalue,
            this.testOK,
            this.btnInput,
            this.Id,
            this.SendCmd,
            this.testMethod,
            this.ReturnKey,
            this.ReturnValue,
            this.ListenKey,
            this.ListenValue,
            this.ImgSrc,
            this.Param1,
            this.Param2,
            this.TestCmdAttr,
            this.TestMode1});
            this.dtGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtGridView1.Location = new System.Drawing.Point(4, 4);
            this.dtGridView1.Name = "dtGridView1";
            this.dtGridView1.ReadOnly = true;
            this.dtGridView1.RowHeadersWidth = 50;
            this.dtGridView1.Size = new System.Drawing.Size(462, 409);
            this.dtGridView1.TabIndex = 7;
            this.dtGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtManual_CellContentClick);
            this.dtGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtGridView1_CellFormatting);
            // 
            // 序号
            // 
            this.序号.DataPropertyName = "OrderSort";
            this.序号.HeaderText = "序号";
            this.序号.MinimumWidth = 70;
            this.序号.Name = "序号";
            this.序号.ReadOnly = true;
            this.序号.Visible = false;
            // 
            // CmdName
            // 
            this.CmdName.DataPropertyName = "CmdName";
            this.CmdName.FillWeight = 70F;
            this.CmdName.HeaderText = "测试项";
            this.CmdName.MinimumWidth = 105;
            this.CmdName.Name = "CmdName";
            this.CmdName.ReadOnly = true;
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
            this.testOK.FillWeight = 50F;
            this.testOK.HeaderText = "是否通过";
            this.testOK.MinimumWidth = 50;
            this.testOK.Name = "testOK";
            this.testOK.ReadOnly = true;
            // 
            // btnInput
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.NullValue = "重新测试";
            this.btnInput.DefaultCellStyle = dataGridViewCellStyle6;
            this.btnInput.FillWeight = 40F;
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
            // testMethod
            // 
            this.testMethod.DataPropertyName = "testMethod";
            this.testMethod.HeaderText = "是否是人工测试";
            this.testMethod.Name = "testMethod";
            this.testMethod.ReadOnly = true;
            this.testMethod.Visible = false;
            // 
            // ReturnKey
            // 
            this.ReturnKey.DataPropertyName = "ReturnKey";
            this.ReturnKey.HeaderText = "ReturnKey";
            this.ReturnKey.Name = "ReturnKey";
            this.ReturnKey.ReadOnly = true;
            this.ReturnKey.Visible = false;
            // 
            // ReturnValue
            // 
            this.ReturnValue.DataPropertyName = "ReturnValue";
            this.ReturnValue.HeaderText = "ReturnValue";
            this.ReturnValue.Name = "ReturnValue";
            this.ReturnValue.ReadOnly = true;
            this.ReturnValue.Visible = false;
            // 
            // ListenKey
            // 
            this.ListenKey.DataPropertyName = "ListenKey";
            this.ListenKey.HeaderText = "ListenKey";
            this.ListenKey.Name = "ListenKey";
            this.ListenKey.ReadOnly = true;
            this.ListenKey.Visible = false;
            // 
            // ListenValue
            // 
            this.ListenValue.DataPropertyName = "ListenValue";
            this.ListenValue.HeaderText = "ListenValue";
            this.ListenValue.Name = "ListenValue";
            this.ListenValue.ReadOnly = true;
            this.ListenValue.Visible = false;
            // 
            // ImgSrc
            // 
            this.ImgSrc.DataPropertyName = "ImgSrc";
            this.ImgSrc.HeaderText = "ImgSrc";
            this.ImgSrc.Name = "ImgSrc";
            this.ImgSrc.ReadOnly = true;
            this.ImgSrc.Visible = false;
            // 
            // Param1
            // 
            this.Param1.DataPropertyName = "Param1";
            this.Param1.HeaderText = "Param1";
            this.Param1.Name = "Param1";
            this.Param1.ReadOnly = true;
            this.Param1.Visible = false;
            // 
            // Param2
            // 
            this.Param2.DataPropertyName = "Param2";
            this.Param2.HeaderText = "Param2";
            this.Param2.Name = "Param2";
            this.Param2.ReadOnly = true;
            this.Param2.Visible = false;
            // 
            // TestCmdAttr
            // 
            this.TestCmdAttr.DataPropertyName = "CmdAttr";
            this.TestCmdAttr.HeaderText = "TestCmdAttr";
            this.TestCmdAttr.Name = "TestCmdAttr";
            this.TestCmdAttr.ReadOnly = true;
            this.TestCmdAttr.Visible = false;
            // 
            // TestMode1
            // 
            this.TestMode1.DataPropertyName = "TestMode";
            this.TestMode1.HeaderText = "TestMode";
            this.TestMode1.Name = "TestMode1";
            this.TestMode1.ReadOnly = true;
            this.TestMode1.Visible = false;
            // 
            // ProductThreeTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1416, 941);
            this.Controls.Add(this.tlpAccount);
            this.KeyPreview = true;
            this.Name = "ProductThreeTestForm";
            this.Text = "生产测试  示例科技有限公司研发 (技术支持电话：555-0100)";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProductTestForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProductTestForm_FormClosed);
            this.Load += new System.EventHandler(this.ProudctionMesForm_Load);
            this.Shown += new System.EventHandler(this.ProductTestForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProductTestForm_KeyDown);
            this.Resize += new System.EventHandler(this.ProductTestForm_Resize);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tlpBottom.ResumeLayout(false);
            this.tlpBottom.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.tlpAccount.ResumeLayout(false);
            this.tlpAccount.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.videoView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.videoView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridView1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
