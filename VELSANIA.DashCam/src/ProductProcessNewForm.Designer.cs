namespace VELSANIA.DashCam
{
    partial class ProductProcessNewForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            label1 = new Label();
            txtProcessName = new TextBox();
            lblNameMsg = new Label();
            label2 = new Label();
            cmbProcessType = new ComboBox();
            label3 = new Label();
            txtOrderSort = new TextBox();
            lblSolution = new Label();
            cmbSolution = new ComboBox();
            lblAutoAdd = new Label();
            chkAutoAdd = new CheckBox();
            lblWeight = new Label();
            txtWeight = new TextBox();
            lblTolerance = new Label();
            txtTolerance = new TextBox();
            lblPackingQty = new Label();
            txtPackingQty = new TextBox();
            lblParam1 = new Label();
            txtParam1 = new TextBox();
            lblParam2 = new Label();
            txtParam2 = new TextBox();
            lblParam3 = new Label();
            txtParam3 = new TextBox();
            lblParam4 = new Label();
            txtParam4 = new TextBox();
            lblId = new Label();
            lblLineId = new Label();
            btnSave = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(30, 23);
            label1.Name = "label1";
            label1.Size = new Size(80, 17);
            label1.Text = "工序名称";
            // 
            // txtProcessName
            // 
            txtProcessName.Location = new Point(120, 20);
            txtProcessName.Name = "txtProcessName";
            txtProcessName.Size = new Size(200, 23);
            txtProcessName.TabIndex = 1;
            txtProcessName.Leave += txtProcessName_Leave;
            // 
            // lblNameMsg
            // 
            lblNameMsg.AutoSize = true;
            lblNameMsg.ForeColor = Color.Red;
            lblNameMsg.Location = new Point(120, 44);
            lblNameMsg.Name = "lblNameMsg";
            lblNameMsg.Size = new Size(43, 17);
            lblNameMsg.Text = "label1";
            lblNameMsg.Visible = false;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(30, 68);
            label2.Name = "label2";
            label2.Size = new Size(80, 17);
            label2.Text = "工序类型";
            // 
            // cmbProcessType
            // 
            cmbProcessType.Location = new Point(120, 65);
            cmbProcessType.Name = "cmbProcessType";
            cmbProcessType.Size = new Size(200, 23);
            cmbProcessType.TabIndex = 2;
            cmbProcessType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbProcessType.SelectedIndexChanged += cmbProcessType_SelectedIndexChanged;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(30, 113);
            label3.Name = "label3";
            label3.Size = new Size(80, 17);
            label3.Text = "排序";
            // 
            // txtOrderSort
            // 
            txtOrderSort.Location = new Point(120, 110);
            txtOrderSort.Name = "txtOrderSort";
            txtOrderSort.Size = new Size(200, 23);
            txtOrderSort.TabIndex = 3;
            txtOrderSort.KeyPress += txtNumber_KeyPress;
            // 
            // lblSolution
            // 
            lblSolution.AutoSize = true;
            lblSolution.Location = new Point(30, 158);
            lblSolution.Name = "lblSolution";
            lblSolution.Size = new Size(80, 17);
            lblSolution.Text = "指令集";
            // 
            // cmbSolution
            // 
            cmbSolution.Location = new Point(120, 155);
            cmbSolution.Name = "cmbSolution";
            cmbSolution.Size = new Size(200, 23);
            cmbSolution.TabIndex = 4;
            cmbSolution.DropDownStyle = ComboBoxStyle.DropDownList;
            // 
            // lblAutoAdd
            // 
            lblAutoAdd.AutoSize = true;
            lblAutoAdd.Location = new Point(30, 203);
            lblAutoAdd.Name = "lblAutoAdd";
            lblAutoAdd.Size = new Size(80, 17);
            lblAutoAdd.Text = "自动添加设备";
            // 
            // chkAutoAdd
            // 
            chkAutoAdd.Location = new Point(120, 200);
            chkAutoAdd.Name = "chkAutoAdd";
            chkAutoAdd.Size = new Size(200, 23);
            chkAutoAdd.TabIndex = 5;
            chkAutoAdd.Text = "是";
            // 
            // lblWeight
            // 
            lblWeight.AutoSize = true;
            lblWeight.Location = new Point(30, 248);
            lblWeight.Name = "lblWeight";
            lblWeight.Size = new Size(80, 17);
            lblWeight.Text = "重量";
            // 
            // txtWeight
            // 
            txtWeight.Location = new Point(120, 245);
            txtWeight.Name = "txtWeight";
            txtWeight.Size = new Size(200, 23);
            txtWeight.TabIndex = 6;
            // 
            // lblTolerance
            // 
            lblTolerance.AutoSize = true;
            lblTolerance.Location = new Point(30, 293);
            lblTolerance.Name = "lblTolerance";
            lblTolerance.Size = new Size(80, 17);
            lblTolerance.Text = "误差";
            // 
            // txtTolerance
            // 
            txtTolerance.Location = new Point(120, 290);
            txtTolerance.Name = "txtTolerance";
            txtTolerance.Size = new Size(200, 23);
            txtTolerance.TabIndex = 7;
            // 
            // lblPackingQty
            // 
            lblPackingQty.AutoSize = true;
            lblPackingQty.Location = new Point(30, 338);
            lblPackingQty.Name = "lblPackingQty";
            lblPackingQty.Size = new Size(80, 17);
            lblPackingQty.Text = "装箱数量";
            // 
            // txtPackingQty
            // 
            txtPackingQty.Location = new Point(120, 335);
            txtPackingQty.Name = "txtPackingQty";
            txtPackingQty.Size = new Size(200, 23);
            txtPackingQty.TabIndex = 8;
            txtPackingQty.KeyPress += txtNumber_KeyPress;
            // 
            // lblParam1
            // 
            lblParam1.AutoSize = true;
            lblParam1.Location = new Point(30, 383);
            lblParam1.Name = "lblParam1";
            lblParam1.Size = new Size(80, 17);
            lblParam1.Text = "参数1";
            // 
            // txtParam1
            // 
            txtParam1.Location = new Point(120, 380);
            txtParam1.Name = "txtParam1";
            txtParam1.Size = new Size(200, 23);
            txtParam1.TabIndex = 9;
            // 
            // lblParam2
            // 
            lblParam2.AutoSize = true;
            lblParam2.Location = new Point(30, 428);
            lblParam2.Name = "lblParam2";
            lblParam2.Size = new Size(80, 17);
            lblParam2.Text = "参数2";
            // 
            // txtParam2
            // 
            txtParam2.Location = new Point(120, 425);
            txtParam2.Name = "txtParam2";
            txtParam2.Size = new Size(200, 23);
            txtParam2.TabIndex = 10;
            // 
            // lblParam3
            // 
            lblParam3.AutoSize = true;
            lblParam3.Location = new Point(30, 473);
            lblParam3.Name = "lblParam3";
            lblParam3.Size = new Size(80, 17);
            lblParam3.Text = "参数3";
            // 
            // txtParam3
            // 
            txtParam3.Location = new Point(120, 470);
            txtParam3.Name = "txtParam3";
            txtParam3.Size = new Size(200, 23);
            txtParam3.TabIndex = 11;
            // 
            // lblParam4
            // 
            lblParam4.AutoSize = true;
            lblParam4.Location = new Point(30, 518);
            lblParam4.Name = "lblParam4";
            lblParam4.Size = new Size(80, 17);
            lblParam4.Text = "参数4";
            // 
            // txtParam4
            // 
            txtParam4.Location = new Point(120, 515);
            txtParam4.Name = "txtParam4";
            txtParam4.Size = new Size(200, 23);
            txtParam4.TabIndex = 12;
            // 
            // lblId
            // 
            lblId.AutoSize = true;
            lblId.Location = new Point(30, 560);
            lblId.Name = "lblId";
            lblId.Size = new Size(0, 17);
            lblId.Visible = false;
            // 
            // lblLineId
            // 
            lblLineId.AutoSize = true;
            lblLineId.Location = new Point(30, 560);
            lblLineId.Name = "lblLineId";
            lblLineId.Size = new Size(0, 17);
            lblLineId.Visible = false;
            // 
            // btnSave
            // 
            btnSave.Location = new Point(120, 570);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(75, 23);
            btnSave.Text = "确认";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(230, 570);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // ProductProcessNewForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            ClientSize = new Size(420, 620);
            Controls.Add(label1);
            Controls.Add(txtProcessName);
            Controls.Add(lblNameMsg);
            Controls.Add(label2);
            Controls.Add(cmbProcessType);
            Controls.Add(label3);
            Controls.Add(txtOrderSort);
            Controls.Add(lblSolution);
            Controls.Add(cmbSolution);
            Controls.Add(lblAutoAdd);
            Controls.Add(chkAutoAdd);
            Controls.Add(lblWeight);
            Controls.Add(txtWeight);
            Controls.Add(lblTolerance);
            Controls.Add(txtTolerance);
            Controls.Add(lblPackingQty);
            Controls.Add(txtPackingQty);
            Controls.Add(lblParam1);
            Controls.Add(txtParam1);
            Controls.Add(lblParam2);
            Controls.Add(txtParam2);
            Controls.Add(lblParam3);
            Controls.Add(txtParam3);
            Controls.Add(lblParam4);
            Controls.Add(txtParam4);
            Controls.Add(lblId);
            Controls.Add(lblLineId);
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            MaximizeBox = false;
            Name = "ProductProcessNewForm";
            Text = "ProductProcessNewForm";
            Load += ProductProcessNewForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label label1;
        private TextBox txtProcessName;
        private Label lblNameMsg;
        private Label label2;
        private ComboBox cmbProcessType;
        private Label label3;
        private TextBox txtOrderSort;
        private Label lblSolution;
        private ComboBox cmbSolution;
        private Label lblAutoAdd;
        private CheckBox chkAutoAdd;
        private Label lblWeight;
        private TextBox txtWeight;
        private Label lblTolerance;
        private TextBox txtTolerance;
        private Label lblPackingQty;
        private TextBox txtPackingQty;
        private Label lblParam1;
        private TextBox txtParam1;
        private Label lblParam2;
        private TextBox txtParam2;
        private Label lblParam3;
        private TextBox txtParam3;
        private Label lblParam4;
        private TextBox txtParam4;
        private Label lblId;
        private Label lblLineId;
        private Button btnSave;
        private Button btnCancel;
    }
}
