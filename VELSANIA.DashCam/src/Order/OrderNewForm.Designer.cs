namespace VELSANIA.DashCam.Order
{
    partial class OrderNewForm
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
            tableLayoutPanel1 = new TableLayoutPanel();
            label7 = new Label();
            label6 = new Label();
            label5 = new Label();
            label4 = new Label();
            label3 = new Label();
            label2 = new Label();
            panel1 = new Panel();
            lblOrderMsg = new Label();
            txtOrderNo = new TextBox();
            panel2 = new Panel();
            lblCusMsg = new Label();
            txtCustomerName = new TextBox();
            panel3 = new Panel();
            lblModeMsg = new Label();
            cmbDeviceMode = new ComboBox();
            panel4 = new Panel();
            lblQtyMsg = new Label();
            txtQuantity = new TextBox();
            panel5 = new Panel();
            dtDeliveryDate = new DateTimePicker();
            lblDeliveryMsg = new Label();
            panel6 = new Panel();
            lblRemarkMsg = new Label();
            txtRemark = new TextBox();
            panel7 = new Panel();
            cmbStatus = new ComboBox();
            label8 = new Label();
            panel8 = new Panel();
            lblProcessMsg = new Label();
            cmbProcess = new ComboBox();
            label1 = new Label();
            panel10 = new Panel();
            lblSolutionId = new Label();
            btnCancel = new Button();
            btnSave = new Button();
            lblId = new Label();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            panel4.SuspendLayout();
            panel5.SuspendLayout();
            panel6.SuspendLayout();
            panel7.SuspendLayout();
            panel8.SuspendLayout();
            panel10.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = SystemColors.Window;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            tableLayoutPanel1.Controls.Add(label7, 0, 6);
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
            tableLayoutPanel1.Controls.Add(panel7, 1, 6);
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(label8, 0, 7);
            tableLayoutPanel1.Controls.Add(panel8, 1, 7);
            tableLayoutPanel1.Controls.Add(panel10, 1, 8);
            tableLayoutPanel1.Controls.Add(lblId, 0, 8);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 9;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.1F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.1F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.1F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.1F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.1F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.1F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.1F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.1F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.1F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(800, 450);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Dock = DockStyle.Right;
            label7.Location = new Point(261, 336);
            label7.Name = "label7";
            label7.Size = new Size(56, 56);
            label7.TabIndex = 16;
            label7.Text = "订单状态";
            label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Dock = DockStyle.Right;
            label6.Location = new Point(285, 280);
            label6.Name = "label6";
            label6.Size = new Size(32, 56);
            label6.TabIndex = 15;
            label6.Text = "备注";
            label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Dock = DockStyle.Right;
            label5.Location = new Point(261, 224);
            label5.Name = "label5";
            label5.Size = new Size(56, 56);
            label5.TabIndex = 14;
            label5.Text = "交货日期";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Dock = DockStyle.Right;
            label4.Location = new Point(261, 168);
            label4.Name = "label4";
            label4.Size = new Size(56, 56);
            label4.TabIndex = 13;
            label4.Text = "订单数量";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Dock = DockStyle.Right;
            label3.Location = new Point(261, 112);
            label3.Name = "label3";
            label3.Size = new Size(56, 56);
            label3.TabIndex = 12;
            label3.Text = "机器型号";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Dock = DockStyle.Right;
            label2.Location = new Point(261, 56);
            label2.Name = "label2";
            label2.Size = new Size(56, 56);
            label2.TabIndex = 10;
            label2.Text = "客户名称";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            panel1.Controls.Add(lblOrderMsg);
            panel1.Controls.Add(txtOrderNo);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(323, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(474, 50);
            panel1.TabIndex = 0;
            // 
            // lblOrderMsg
            // 
            lblOrderMsg.AutoSize = true;
            lblOrderMsg.ForeColor = Color.Red;
            lblOrderMsg.Location = new Point(237, 17);
            lblOrderMsg.Name = "lblOrderMsg";
            lblOrderMsg.Size = new Size(50, 17);
            lblOrderMsg.TabIndex = 1;
            lblOrderMsg.Text = "label10";
            lblOrderMsg.Visible = false;
            // 
            // txtOrderNo
            // 
            txtOrderNo.Location = new Point(4, 14);
            txtOrderNo.Name = "txtOrderNo";
            txtOrderNo.Size = new Size(219, 23);
            txtOrderNo.TabIndex = 0;
            txtOrderNo.Leave += txtOrderNo_Leave;
            // 
            // panel2
            // 
            panel2.Controls.Add(lblCusMsg);
            panel2.Controls.Add(txtCustomerName);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(323, 59);
            panel2.Name = "panel2";
            panel2.Size = new Size(474, 50);
            panel2.TabIndex = 1;
            // 
            // lblCusMsg
            // 
            lblCusMsg.AutoSize = true;
            lblCusMsg.ForeColor = Color.Red;
            lblCusMsg.Location = new Point(237, 17);
            lblCusMsg.Name = "lblCusMsg";
            lblCusMsg.Size = new Size(50, 17);
            lblCusMsg.TabIndex = 3;
            lblCusMsg.Text = "label10";
            lblCusMsg.Visible = false;
            // 
            // txtCustomerName
            // 
            txtCustomerName.Location = new Point(4, 14);
            txtCustomerName.Name = "txtCustomerName";
            txtCustomerName.Size = new Size(219, 23);
            txtCustomerName.TabIndex = 2;
            // 
            // panel3
            // 
            panel3.Controls.Add(lblModeMsg);
            panel3.Controls.Add(cmbDeviceMode);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(323, 115);
            panel3.Name = "panel3";
            panel3.Size = new Size(474, 50);
            panel3.TabIndex = 2;
            // 
            // lblModeMsg
            // 
            lblModeMsg.AutoSize = true;
            lblModeMsg.ForeColor = Color.Red;
            lblModeMsg.Location = new Point(239, 15);
            lblModeMsg.Name = "lblModeMsg";
            lblModeMsg.Size = new Size(43, 17);
            lblModeMsg.TabIndex = 1;
            lblModeMsg.Text = "label8";
            lblModeMsg.Visible = false;
            // 
            // cmbDeviceMode
            // 
            cmbDeviceMode.FormattingEnabled = true;
            cmbDeviceMode.Location = new Point(4, 12);
            cmbDeviceMode.Name = "cmbDeviceMode";
            cmbDeviceMode.Size = new Size(219, 25);
            cmbDeviceMode.TabIndex = 0;
            // 
            // panel4
            // 
            panel4.Controls.Add(lblQtyMsg);
            panel4.Controls.Add(txtQuantity);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(323, 171);
            panel4.Name = "panel4";
            panel4.Size = new Size(474, 50);
            panel4.TabIndex = 3;
            // 
            // lblQtyMsg
            // 
            lblQtyMsg.AutoSize = true;
            lblQtyMsg.ForeColor = Color.Red;
            lblQtyMsg.Location = new Point(237, 19);
            lblQtyMsg.Name = "lblQtyMsg";
            lblQtyMsg.Size = new Size(50, 17);
            lblQtyMsg.TabIndex = 5;
            lblQtyMsg.Text = "label10";
            lblQtyMsg.Visible = false;
            // 
            // txtQuantity
            // 
            txtQuantity.Location = new Point(4, 14);
            txtQuantity.Name = "txtQuantity";
            txtQuantity.Size = new Size(219, 23);
            txtQuantity.TabIndex = 4;
            txtQuantity.KeyPress += txtQuantity_KeyPress;
            // 
            // panel5
            // 
            panel5.Controls.Add(dtDeliveryDate);
            panel5.Controls.Add(lblDeliveryMsg);
            panel5.Dock = DockStyle.Fill;
            panel5.Location = new Point(323, 227);
            panel5.Name = "panel5";
            panel5.Size = new Size(474, 50);
            panel5.TabIndex = 4;
            // 
            // dtDeliveryDate
            // 
            dtDeliveryDate.CustomFormat = "yyyy-MM-dd";
            dtDeliveryDate.Format = DateTimePickerFormat.Custom;
            dtDeliveryDate.Location = new Point(6, 15);
            dtDeliveryDate.Name = "dtDeliveryDate";
            dtDeliveryDate.Size = new Size(217, 23);
            dtDeliveryDate.TabIndex = 8;
            // 
            // lblDeliveryMsg
            // 
            lblDeliveryMsg.AutoSize = true;
            lblDeliveryMsg.ForeColor = Color.Red;
            lblDeliveryMsg.Location = new Point(237, 18);
            lblDeliveryMsg.Name = "lblDeliveryMsg";
            lblDeliveryMsg.Size = new Size(50, 17);
            lblDeliveryMsg.TabIndex = 7;
            lblDeliveryMsg.Text = "label10";
            lblDeliveryMsg.Visible = false;
            // 
            // panel6
            // 
            panel6.Controls.Add(lblRemarkMsg);
            panel6.Controls.Add(txtRemark);
            panel6.Dock = DockStyle.Fill;
            panel6.Location = new Point(323, 283);
            panel6.Name = "panel6";
            panel6.Size = new Size(474, 50);
            panel6.TabIndex = 5;
            // 
            // lblRemarkMsg
            // 
            lblRemarkMsg.AutoSize = true;
            lblRemarkMsg.ForeColor = Color.Red;
            lblRemarkMsg.Location = new Point(237, 17);
            lblRemarkMsg.Name = "lblRemarkMsg";
            lblRemarkMsg.Size = new Size(50, 17);
            lblRemarkMsg.TabIndex = 9;
            lblRemarkMsg.Text = "label10";
            lblRemarkMsg.Visible = false;
            // 
            // txtRemark
            // 
            txtRemark.Location = new Point(4, 14);
            txtRemark.Name = "txtRemark";
            txtRemark.Size = new Size(219, 23);
            txtRemark.TabIndex = 8;
            // 
            // panel7
            // 
            panel7.Controls.Add(cmbStatus);
            panel7.Dock = DockStyle.Fill;
            panel7.Location = new Point(323, 339);
            panel7.Name = "panel7";
            panel7.Size = new Size(474, 50);
            panel7.TabIndex = 6;
            // 
            // cmbStatus
            // 
            cmbStatus.FormattingEnabled = true;
            cmbStatus.Items.AddRange(new object[] { "正在生产", "已经完成", "客户取消", "生产返工" });
            cmbStatus.Location = new Point(5, 13);
            cmbStatus.Name = "cmbStatus";
            cmbStatus.Size = new Size(218, 25);
            cmbStatus.TabIndex = 12;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Dock = DockStyle.Right;
            label8.Name = "label8";
            label8.Size = new Size(56, 56);
            label8.Text = "生产流程";
            label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panel8
            // 
            panel8.Controls.Add(lblProcessMsg);
            panel8.Controls.Add(cmbProcess);
            panel8.Dock = DockStyle.Fill;
            panel8.Name = "panel8";
            panel8.Size = new Size(474, 50);
            // 
            // lblProcessMsg
            // 
            lblProcessMsg.AutoSize = true;
            lblProcessMsg.ForeColor = Color.Red;
            lblProcessMsg.Location = new Point(239, 15);
            lblProcessMsg.Name = "lblProcessMsg";
            lblProcessMsg.Size = new Size(43, 17);
            lblProcessMsg.Visible = false;
            // 
            // cmbProcess
            // 
            cmbProcess.FormattingEnabled = true;
            cmbProcess.Location = new Point(5, 13);
            cmbProcess.Name = "cmbProcess";
            cmbProcess.Size = new Size(218, 25);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Dock = DockStyle.Right;
            label1.Location = new Point(261, 0);
            label1.Name = "label1";
            label1.Size = new Size(56, 56);
            label1.TabIndex = 9;
            label1.Text = "订单编号";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panel10
            // 
            panel10.Controls.Add(lblSolutionId);
            panel10.Controls.Add(btnCancel);
            panel10.Controls.Add(btnSave);
            panel10.Dock = DockStyle.Fill;
            panel10.Location = new Point(323, 395);
            panel10.Name = "panel10";
            panel10.Size = new Size(474, 52);
            panel10.TabIndex = 19;
            // 
            // lblSolutionId
            // 
            lblSolutionId.AutoSize = true;
            lblSolutionId.Location = new Point(239, 10);
            lblSolutionId.Name = "lblSolutionId";
            lblSolutionId.Size = new Size(0, 17);
            lblSolutionId.TabIndex = 2;
            lblSolutionId.Visible = false;
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(132, 8);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnSave
            // 
            btnSave.Location = new Point(29, 8);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(75, 23);
            btnSave.TabIndex = 0;
            btnSave.Text = "确认";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // lblId
            // 
            lblId.AutoSize = true;
            lblId.Location = new Point(3, 392);
            lblId.Name = "lblId";
            lblId.Size = new Size(0, 17);
            lblId.TabIndex = 20;
            lblId.Visible = false;
            // 
            // OrderNewForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(tableLayoutPanel1);
            MaximizeBox = false;
            Name = "OrderNewForm";
            Text = "OrderNewForm";
            Load += OrderNewForm_Load;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            panel7.ResumeLayout(false);
            panel8.ResumeLayout(false);
            panel8.PerformLayout();
            panel10.ResumeLayout(false);
            panel10.PerformLayout();
            ResumeLayout(false);
        }

        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Panel panel5;
        private Panel panel6;
        private Panel panel7;
        private Panel panel8;
        private Label label8;
        private Label label2;
        private Label label1;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label4;
        private Label label3;
        private Label lblOrderMsg;
        private TextBox txtOrderNo;
        private Label lblCusMsg;
        private TextBox txtCustomerName;
        private Label lblQtyMsg;
        private TextBox txtQuantity;
        private Label lblDeliveryMsg;
        private Label lblRemarkMsg;
        private TextBox txtRemark;
        private Label lblProcessMsg;
        private ComboBox cmbDeviceMode;
        private Panel panel10;
        private Label lblSolutionId;
        private Button btnCancel;
        private Button btnSave;
        private Label lblId;
        private DateTimePicker dtDeliveryDate;
        private ComboBox cmbProcess;
        private Label lblModeMsg;
        private ComboBox cmbStatus;
    }
}
