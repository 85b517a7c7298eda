namespace VELSANIA.DashCam
{
    partial class SolutionCmdNewForm
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            panel14 = new System.Windows.Forms.Panel();
            txtParam2 = new System.Windows.Forms.TextBox();
            label13 = new System.Windows.Forms.Label();
            panel13 = new System.Windows.Forms.Panel();
            txtParam1 = new System.Windows.Forms.TextBox();
            panel12 = new System.Windows.Forms.Panel();
            txtImgSrc = new System.Windows.Forms.TextBox();
            panel11 = new System.Windows.Forms.Panel();
            cmbCmdAttr = new System.Windows.Forms.ComboBox();
            label12 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            lblId = new System.Windows.Forms.Label();
            panel10 = new System.Windows.Forms.Panel();
            lblSolutionId = new System.Windows.Forms.Label();
            btnCancel = new System.Windows.Forms.Button();
            btnSave = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            panel9 = new System.Windows.Forms.Panel();
            lblOrderSort = new System.Windows.Forms.Label();
            txtOrderSort = new System.Windows.Forms.TextBox();
            panel8 = new System.Windows.Forms.Panel();
            lblReturnValue = new System.Windows.Forms.Label();
            txtReturnValue = new System.Windows.Forms.TextBox();
            panel7 = new System.Windows.Forms.Panel();
            lblReturnKey = new System.Windows.Forms.Label();
            txtReturnKey = new System.Windows.Forms.TextBox();
            panel6 = new System.Windows.Forms.Panel();
            lblSendCmd = new System.Windows.Forms.Label();
            txtSendCmd = new System.Windows.Forms.TextBox();
            panel5 = new System.Windows.Forms.Panel();
            lblListenValue = new System.Windows.Forms.Label();
            txtListenValue = new System.Windows.Forms.TextBox();
            panel4 = new System.Windows.Forms.Panel();
            lblListenKey = new System.Windows.Forms.Label();
            txtListenKey = new System.Windows.Forms.TextBox();
            panel3 = new System.Windows.Forms.Panel();
            cmbTestMethod = new System.Windows.Forms.ComboBox();
            panel2 = new System.Windows.Forms.Panel();
            txtTestMode = new System.Windows.Forms.ComboBox();
            lblTestMode = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            lblCmdMsg = new System.Windows.Forms.Label();
            txtCmdName = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            label14 = new System.Windows.Forms.Label();
            panel16 = new System.Windows.Forms.Panel();
            cmbCmdSendParam1 = new System.Windows.Forms.ComboBox();
            labelSendParam1 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            checkBoxEnable = new System.Windows.Forms.CheckBox();
            panel14.SuspendLayout();
            panel13.SuspendLayout();
            panel12.SuspendLayout();
            panel11.SuspendLayout();
            panel10.SuspendLayout();
            panel9.SuspendLayout();
            panel8.SuspendLayout();
            panel7.SuspendLayout();
            panel6.SuspendLayout();
            panel5.SuspendLayout();
            panel4.SuspendLayout();
            panel3.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panel16.SuspendLayout();
            SuspendLayout();
            // 
            // panel14
            // 
            panel14.Controls.Add(txtParam2);
            panel14.Dock = System.Windows.Forms.DockStyle.Fill;
            panel14.Location = new System.Drawing.Point(323, 393);
            panel14.Name = "panel14";
            panel14.Size = new System.Drawing.Size(474, 24);
            panel14.TabIndex = 28;
            // 
            // txtParam2
            // 
            txtParam2.Location = new System.Drawing.Point(4, 2);
            txtParam2.Name = "txtParam2";
            txtParam2.Size = new System.Drawing.Size(219, 23);
            txtParam2.TabIndex = 0;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Dock = System.Windows.Forms.DockStyle.Right;
            label13.Location = new System.Drawing.Point(249, 390);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(68, 30);
            label13.TabIndex = 27;
            label13.Text = "结束提示语";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel13
            // 
            panel13.Controls.Add(txtParam1);
            panel13.Dock = System.Windows.Forms.DockStyle.Fill;
            panel13.Location = new System.Drawing.Point(323, 363);
            panel13.Name = "panel13";
            panel13.Size = new System.Drawing.Size(474, 24);
            panel13.TabIndex = 26;
            // 
            // txtParam1
            // 
            txtParam1.Location = new System.Drawing.Point(4, 2);
            txtParam1.Name = "txtParam1";
            txtParam1.Size = new System.Drawing.Size(219, 23);
            txtParam1.TabIndex = 0;
            // 
            // panel12
            // 
            panel12.Controls.Add(txtImgSrc);
            panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            panel12.Location = new System.Drawing.Point(323, 333);
            panel12.Name = "panel12";
            panel12.Size = new System.Drawing.Size(474, 24);
            panel12.TabIndex = 25;
            // 
            // txtImgSrc
            // 
            txtImgSrc.Location = new System.Drawing.Point(4, 2);
            txtImgSrc.Name = "txtImgSrc";
            txtImgSrc.Size = new System.Drawing.Size(219, 23);
            txtImgSrc.TabIndex = 0;
            // 
            // panel11
            // 
            panel11.Controls.Add(cmbCmdAttr);
            panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            panel11.Location = new System.Drawing.Point(323, 303);
            panel11.Name = "panel11";
            panel11.Size = new System.Drawing.Size(474, 24);
            panel11.TabIndex = 24;
            // 
            // cmbCmdAttr
            // 
            cmbCmdAttr.FormattingEnabled = true;
            cmbCmdAttr.Location = new System.Drawing.Point(4, 2);
            cmbCmdAttr.Name = "cmbCmdAttr";
            cmbCmdAttr.Size = new System.Drawing.Size(219, 25);
            cmbCmdAttr.TabIndex = 0;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Dock = System.Windows.Forms.DockStyle.Right;
            label12.Location = new System.Drawing.Point(249, 360);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(68, 30);
            label12.TabIndex = 23;
            label12.Text = "过程提示语";
            label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Dock = System.Windows.Forms.DockStyle.Right;
            label11.Location = new System.Drawing.Point(261, 330);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(56, 30);
            label11.TabIndex = 22;
            label11.Text = "插图地址";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Dock = System.Windows.Forms.DockStyle.Right;
            label10.Location = new System.Drawing.Point(261, 300);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(56, 30);
            label10.TabIndex = 21;
            label10.Text = "指令属性";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblId
            // 
            lblId.AutoSize = true;
            lblId.Location = new System.Drawing.Point(3, 454);
            lblId.Name = "lblId";
            lblId.Size = new System.Drawing.Size(0, 17);
            lblId.TabIndex = 20;
            lblId.Visible = false;
            // 
            // panel10
            // 
            panel10.Controls.Add(lblSolutionId);
            panel10.Controls.Add(btnCancel);
            panel10.Controls.Add(btnSave);
            panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            panel10.Location = new System.Drawing.Point(323, 457);
            panel10.Name = "panel10";
            panel10.Size = new System.Drawing.Size(474, 38);
            panel10.TabIndex = 19;
            // 
            // lblSolutionId
            // 
            lblSolutionId.AutoSize = true;
            lblSolutionId.Location = new System.Drawing.Point(239, 10);
            lblSolutionId.Name = "lblSolutionId";
            lblSolutionId.Size = new System.Drawing.Size(0, 17);
            lblSolutionId.TabIndex = 2;
            lblSolutionId.Visible = false;
            // 
            // btnCancel
            // 
            btnCancel.Location = new System.Drawing.Point(132, 8);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnSave
            // 
            btnSave.Location = new System.Drawing.Point(29, 8);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(75, 23);
            btnSave.TabIndex = 0;
            btnSave.Text = "确认";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Dock = System.Windows.Forms.DockStyle.Right;
            label1.Location = new System.Drawing.Point(273, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(44, 30);
            label1.TabIndex = 9;
            label1.Text = "测试项";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel9
            // 
            panel9.Controls.Add(lblOrderSort);
            panel9.Controls.Add(txtOrderSort);
            panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            panel9.Location = new System.Drawing.Point(323, 273);
            panel9.Name = "panel9";
            panel9.Size = new System.Drawing.Size(474, 24);
            panel9.TabIndex = 8;
            // 
            // lblOrderSort
            // 
            lblOrderSort.AutoSize = true;
            lblOrderSort.ForeColor = System.Drawing.Color.Red;
            lblOrderSort.Location = new System.Drawing.Point(236, 8);
            lblOrderSort.Name = "lblOrderSort";
            lblOrderSort.Size = new System.Drawing.Size(50, 17);
            lblOrderSort.TabIndex = 15;
            lblOrderSort.Text = "label10";
            lblOrderSort.Visible = false;
            // 
            // txtOrderSort
            // 
            txtOrderSort.Location = new System.Drawing.Point(4, 2);
            txtOrderSort.Name = "txtOrderSort";
            txtOrderSort.Size = new System.Drawing.Size(219, 23);
            txtOrderSort.TabIndex = 14;
            txtOrderSort.KeyPress += txtOrderSort_KeyPress;
            // 
            // panel8
            // 
            panel8.Controls.Add(lblReturnValue);
            panel8.Controls.Add(txtReturnValue);
            panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            panel8.Location = new System.Drawing.Point(323, 243);
            panel8.Name = "panel8";
            panel8.Size = new System.Drawing.Size(474, 24);
            panel8.TabIndex = 7;
            // 
            // lblReturnValue
            // 
            lblReturnValue.AutoSize = true;
            lblReturnValue.ForeColor = System.Drawing.Color.Red;
            lblReturnValue.Location = new System.Drawing.Point(236, 8);
            lblReturnValue.Name = "lblReturnValue";
            lblReturnValue.Size = new System.Drawing.Size(50, 17);
            lblReturnValue.TabIndex = 13;
            lblReturnValue.Text = "label10";
            lblReturnValue.Visible = false;
            // 
            // txtReturnValue
            // 
            txtReturnValue.Location = new System.Drawing.Point(4, 2);
            txtReturnValue.Name = "txtReturnValue";
            txtReturnValue.Size = new System.Drawing.Size(219, 23);
            txtReturnValue.TabIndex = 12;
            // 
            // panel7
            // 
            panel7.Controls.Add(lblReturnKey);
            panel7.Controls.Add(txtReturnKey);
            panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            panel7.Location = new System.Drawing.Point(323, 213);
            panel7.Name = "panel7";
            panel7.Size = new System.Drawing.Size(474, 24);
            panel7.TabIndex = 6;
            // 
            // lblReturnKey
            // 
            lblReturnKey.AutoSize = true;
            lblReturnKey.ForeColor = System.Drawing.Color.Red;
            lblReturnKey.Location = new System.Drawing.Point(237, 8);
            lblReturnKey.Name = "lblReturnKey";
            lblReturnKey.Size = new System.Drawing.Size(50, 17);
            lblReturnKey.TabIndex = 11;
            lblReturnKey.Text = "label10";
            lblReturnKey.Visible = false;
            // 
            // txtReturnKey
            // 
            txtReturnKey.Location = new System.Drawing.Point(4, 2);
            txtReturnKey.Name = "txtReturnKey";
            txtReturnKey.Size = new System.Drawing.Size(219, 23);
            txtReturnKey.TabIndex = 10;
            // 
            // panel6
            // 
            panel6.Controls.Add(lblSendCmd);
            panel6.Controls.Add(txtSendCmd);
            panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            panel6.Location = new System.Drawing.Point(323, 153);
            panel6.Name = "panel6";
            panel6.Size = new System.Drawing.Size(474, 24);
            panel6.TabIndex = 5;
            // 
            // lblSendCmd
            // 
            lblSendCmd.AutoSize = true;
            lblSendCmd.ForeColor = System.Drawing.Color.Red;
            lblSendCmd.Location = new System.Drawing.Point(237, 5);
            lblSendCmd.Name = "lblSendCmd";
            lblSendCmd.Size = new System.Drawing.Size(50, 17);
            lblSendCmd.TabIndex = 9;
            lblSendCmd.Text = "label10";
            lblSendCmd.Visible = false;
            // 
            // txtSendCmd
            // 
            txtSendCmd.Location = new System.Drawing.Point(4, 2);
            txtSendCmd.Name = "txtSendCmd";
            txtSendCmd.Size = new System.Drawing.Size(219, 23);
            txtSendCmd.TabIndex = 8;
            // 
            // panel5
            // 
            panel5.Controls.Add(lblListenValue);
            panel5.Controls.Add(txtListenValue);
            panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            panel5.Location = new System.Drawing.Point(323, 123);
            panel5.Name = "panel5";
            panel5.Size = new System.Drawing.Size(474, 24);
            panel5.TabIndex = 4;
            // 
            // lblListenValue
            // 
            lblListenValue.AutoSize = true;
            lblListenValue.ForeColor = System.Drawing.Color.Red;
            lblListenValue.Location = new System.Drawing.Point(237, 8);
            lblListenValue.Name = "lblListenValue";
            lblListenValue.Size = new System.Drawing.Size(50, 17);
            lblListenValue.TabIndex = 7;
            lblListenValue.Text = "label10";
            lblListenValue.Visible = false;
            // 
            // txtListenValue
            // 
            txtListenValue.Location = new System.Drawing.Point(4, 2);
            txtListenValue.Name = "txtListenValue";
            txtListenValue.Size = new System.Drawing.Size(219, 23);
            txtListenValue.TabIndex = 6;
            // 
            // panel4
            // 
            panel4.Controls.Add(lblListenKey);
            panel4.Controls.Add(txtListenKey);
            panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            panel4.Location = new System.Drawing.Point(323, 93);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(474, 24);
            panel4.TabIndex = 3;
            // 
            // lblListenKey
            // 
            lblListenKey.AutoSize = true;
            lblListenKey.ForeColor = System.Drawing.Color.Red;
            lblListenKey.Location = new System.Drawing.Point(237, 8);
            lblListenKey.Name = "lblListenKey";
            lblListenKey.Size = new System.Drawing.Size(50, 17);
            lblListenKey.TabIndex = 5;
            lblListenKey.Text = "label10";
            lblListenKey.Visible = false;
            // 
            // txtListenKey
            // 
            txtListenKey.Location = new System.Drawing.Point(4, 2);
            txtListenKey.Name = "txtListenKey";
            txtListenKey.Size = new System.Drawing.Size(219, 23);
            txtListenKey.TabIndex = 4;
            // 
            // panel3
            // 
            panel3.Controls.Add(cmbTestMethod);
            panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            panel3.Location = new System.Drawing.Point(323, 63);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(474, 24);
            panel3.TabIndex = 2;
            // 
            // cmbTestMethod
            // 
            cmbTestMethod.FormattingEnabled = true;
            cmbTestMethod.Location = new System.Drawing.Point(4, 2);
            cmbTestMethod.Name = "cmbTestMethod";
            cmbTestMethod.Size = new System.Drawing.Size(219, 25);
            cmbTestMethod.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.Controls.Add(txtTestMode);
            panel2.Controls.Add(lblTestMode);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(323, 33);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(474, 24);
            panel2.TabIndex = 1;
            // 
            // txtTestMode
            // 
            txtTestMode.FormattingEnabled = true;
            txtTestMode.Items.AddRange(new object[] { "http://", "rtsp://" });
            txtTestMode.Location = new System.Drawing.Point(4, 2);
            txtTestMode.Name = "txtTestMode";
            txtTestMode.Size = new System.Drawing.Size(219, 25);
            txtTestMode.TabIndex = 11;
            // 
            // lblTestMode
            // 
            lblTestMode.AutoSize = true;
            lblTestMode.ForeColor = System.Drawing.Color.Red;
            lblTestMode.Location = new System.Drawing.Point(237, 8);
            lblTestMode.Name = "lblTestMode";
            lblTestMode.Size = new System.Drawing.Size(50, 17);
            lblTestMode.TabIndex = 3;
            lblTestMode.Text = "label10";
            lblTestMode.Visible = false;
            // 
            // panel1
            // 
            panel1.Controls.Add(lblCmdMsg);
            panel1.Controls.Add(txtCmdName);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(323, 3);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(474, 24);
            panel1.TabIndex = 0;
            // 
            // lblCmdMsg
            // 
            lblCmdMsg.AutoSize = true;
            lblCmdMsg.ForeColor = System.Drawing.Color.Red;
            lblCmdMsg.Location = new System.Drawing.Point(237, 8);
            lblCmdMsg.Name = "lblCmdMsg";
            lblCmdMsg.Size = new System.Drawing.Size(50, 17);
            lblCmdMsg.TabIndex = 1;
            lblCmdMsg.Text = "label10";
            lblCmdMsg.Visible = false;
            // 
            // txtCmdName
            // 
            txtCmdName.Location = new System.Drawing.Point(4, 2);
            txtCmdName.Name = "txtCmdName";
            txtCmdName.Size = new System.Drawing.Size(219, 23);
            txtCmdName.TabIndex = 0;
            txtCmdName.Leave += txtCmdName_Leave;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Dock = System.Windows.Forms.DockStyle.Right;
            label2.Location = new System.Drawing.Point(261, 30);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(56, 30);
            label2.TabIndex = 10;
            label2.Text = "测试协议";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Dock = System.Windows.Forms.DockStyle.Right;
            label3.Location = new System.Drawing.Point(261, 60);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(56, 30);
            label3.TabIndex = 12;
            label3.Text = "测试方式";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Dock = System.Windows.Forms.DockStyle.Right;
            label4.Location = new System.Drawing.Point(261, 90);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(56, 30);
            label4.TabIndex = 13;
            label4.Text = "监听指令";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Dock = System.Windows.Forms.DockStyle.Right;
            label5.Location = new System.Drawing.Point(225, 120);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(92, 30);
            label5.TabIndex = 14;
            label5.Text = "监听指令合格值";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Dock = System.Windows.Forms.DockStyle.Right;
            label6.Location = new System.Drawing.Point(261, 150);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(56, 30);
            label6.TabIndex = 15;
            label6.Text = "发送指令";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Dock = System.Windows.Forms.DockStyle.Right;
            label7.Location = new System.Drawing.Point(237, 210);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(80, 30);
            label7.TabIndex = 16;
            label7.Text = "返回数据对象";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Dock = System.Windows.Forms.DockStyle.Right;
            label8.Location = new System.Drawing.Point(225, 240);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(92, 30);
            label8.TabIndex = 17;
            label8.Text = "返回数据合格值";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Dock = System.Windows.Forms.DockStyle.Right;
            label9.Location = new System.Drawing.Point(249, 270);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(68, 30);
            label9.TabIndex = 18;
            label9.Text = "指令集排序";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            tableLayoutPanel1.Controls.Add(label14, 0, 6);
            tableLayoutPanel1.Controls.Add(panel16, 1, 6);
            tableLayoutPanel1.Controls.Add(label9, 0, 9);
            tableLayoutPanel1.Controls.Add(label8, 0, 8);
            tableLayoutPanel1.Controls.Add(label7, 0, 7);
            tableLayoutPanel1.Controls.Add(label6, 0, 5);
            tableLayoutPanel1.Controls.Add(label5, 0, 4);
            tableLayoutPanel1.Controls.Add(label4, 0, 3);
            tableLayoutPanel1.Controls.Add(label3, 0, 2);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Controls.Add(panel1, 1, 0);
            tableLayoutPanel1.Controls.Add(panel2, 1, 1);
            tableLayoutPanel1.Controls.Add(panel3, 1, 2);
            tableLayoutPanel1.Controls.Add(panel4, 1, 3);
            tableLayoutPanel1.Controls.Add(panel5, 1, 4);
            tableLayoutPanel1.Controls.Add(panel6, 1, 5);
            tableLayoutPanel1.Controls.Add(panel7, 1, 7);
            tableLayoutPanel1.Controls.Add(panel8, 1, 8);
            tableLayoutPanel1.Controls.Add(panel9, 1, 9);
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(panel10, 1, 15);
            tableLayoutPanel1.Controls.Add(lblId, 0, 15);
            tableLayoutPanel1.Controls.Add(label10, 0, 10);
            tableLayoutPanel1.Controls.Add(label11, 0, 11);
            tableLayoutPanel1.Controls.Add(label12, 0, 12);
            tableLayoutPanel1.Controls.Add(panel11, 1, 10);
            tableLayoutPanel1.Controls.Add(panel12, 1, 11);
            tableLayoutPanel1.Controls.Add(panel13, 1, 12);
            tableLayoutPanel1.Controls.Add(label13, 0, 13);
            tableLayoutPanel1.Controls.Add(panel14, 1, 13);
            tableLayoutPanel1.Controls.Add(label15, 0, 14);
            tableLayoutPanel1.Controls.Add(checkBoxEnable, 1, 14);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 16;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.476835F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4768353F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4768353F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4768353F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4768353F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4768353F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.542056F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4768353F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4768353F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4768353F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4768353F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4768353F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4768353F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.4740496F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.261874F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 11F));
            tableLayoutPanel1.Size = new System.Drawing.Size(800, 498);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Dock = System.Windows.Forms.DockStyle.Right;
            label14.Location = new System.Drawing.Point(254, 180);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(63, 30);
            label14.TabIndex = 31;
            label14.Text = "发送参数1";
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel16
            // 
            panel16.Controls.Add(cmbCmdSendParam1);
            panel16.Controls.Add(labelSendParam1);
            panel16.Dock = System.Windows.Forms.DockStyle.Fill;
            panel16.Location = new System.Drawing.Point(323, 183);
            panel16.Name = "panel16";
            panel16.Size = new System.Drawing.Size(474, 24);
            panel16.TabIndex = 30;
            // 
            // cmbCmdSendParam1
            // 
            cmbCmdSendParam1.FormattingEnabled = true;
            cmbCmdSendParam1.Items.AddRange(new object[] { "date()", "time()", "datetime()", "sn()", "did()", "datetime$()" });
            cmbCmdSendParam1.Location = new System.Drawing.Point(4, 2);
            cmbCmdSendParam1.Name = "cmbCmdSendParam1";
            cmbCmdSendParam1.Size = new System.Drawing.Size(219, 25);
            cmbCmdSendParam1.TabIndex = 10;
            // 
            // labelSendParam1
            // 
            labelSendParam1.AutoSize = true;
            labelSendParam1.ForeColor = System.Drawing.Color.Red;
            labelSendParam1.Location = new System.Drawing.Point(237, 5);
            labelSendParam1.Name = "labelSendParam1";
            labelSendParam1.Size = new System.Drawing.Size(50, 17);
            labelSendParam1.TabIndex = 9;
            labelSendParam1.Text = "label10";
            labelSendParam1.Visible = false;
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Dock = System.Windows.Forms.DockStyle.Right;
            label15.Location = new System.Drawing.Point(261, 420);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(56, 34);
            label15.TabIndex = 32;
            label15.Text = "是否有效";
            label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBoxEnable
            // 
            checkBoxEnable.AutoSize = true;
            checkBoxEnable.Location = new System.Drawing.Point(323, 423);
            checkBoxEnable.Name = "checkBoxEnable";
            checkBoxEnable.Size = new System.Drawing.Size(51, 21);
            checkBoxEnable.TabIndex = 33;
            checkBoxEnable.Text = "有效";
            checkBoxEnable.UseVisualStyleBackColor = true;
            // 
            // SolutionCmdNewForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 498);
            Controls.Add(tableLayoutPanel1);
            MaximizeBox = false;
            Name = "SolutionCmdNewForm";
            Text = "SolutionCmdNewForm";
            Load += SolutionCmdNewForm_Load;
            panel14.ResumeLayout(false);
            panel14.PerformLayout();
            panel13.ResumeLayout(false);
            panel13.PerformLayout();
            panel12.ResumeLayout(false);
            panel12.PerformLayout();
            panel11.ResumeLayout(false);
            panel10.ResumeLayout(false);
            panel10.PerformLayout();
            panel9.ResumeLayout(false);
            panel9.PerformLayout();
            panel8.ResumeLayout(false);
            panel8.PerformLayout();
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            panel3.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panel16.ResumeLayout(false);
            panel16.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private readonly Microsoft.Extensions.Configuration.IConfiguration _configuration;
        public readonly Microsoft.Extensions.DependencyInjection.ServiceProvider _serviceProvider;
        private readonly Core.Services.IUserInfoService _userInfoService;
        private readonly Core.Services.ISolutionService _solutionService;
        private static SolutionCmdNewForm frm;
        private string token;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.TextBox txtParam2;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.TextBox txtParam1;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.TextBox txtImgSrc;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.ComboBox cmbCmdAttr;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Label lblSolutionId;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label lblOrderSort;
        private System.Windows.Forms.TextBox txtOrderSort;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label lblReturnValue;
        private System.Windows.Forms.TextBox txtReturnValue;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label lblReturnKey;
        private System.Windows.Forms.TextBox txtReturnKey;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label lblSendCmd;
        private System.Windows.Forms.TextBox txtSendCmd;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label lblListenValue;
        private System.Windows.Forms.TextBox txtListenValue;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label lblListenKey;
        private System.Windows.Forms.TextBox txtListenKey;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ComboBox cmbTestMethod;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblTestMode;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblCmdMsg;
        private System.Windows.Forms.TextBox txtCmdName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.ComboBox cmbCmdSendParam1;
        private System.Windows.Forms.Label labelSendParam1;
        private System.Windows.Forms.ComboBox txtTestMode;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox checkBoxEnable;
    }
}
