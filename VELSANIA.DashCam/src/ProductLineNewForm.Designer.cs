namespace VELSANIA.DashCam
{
    partial class ProductLineNewForm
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
            txtLineName = new TextBox();
            lblLineMsg = new Label();
            label2 = new Label();
            cmbDeviceMode = new ComboBox();
            lblModeMsg = new Label();
            label3 = new Label();
            chkEnabled = new CheckBox();
            lblId = new Label();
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
            label1.Text = "流程名称";
            // 
            // txtLineName
            // 
            txtLineName.Location = new Point(120, 20);
            txtLineName.Name = "txtLineName";
            txtLineName.Size = new Size(200, 23);
            txtLineName.TabIndex = 1;
            txtLineName.Leave += txtLineName_Leave;
            // 
            // lblLineMsg
            // 
            lblLineMsg.AutoSize = true;
            lblLineMsg.ForeColor = Color.Red;
            lblLineMsg.Location = new Point(120, 44);
            lblLineMsg.Name = "lblLineMsg";
            lblLineMsg.Size = new Size(43, 17);
            lblLineMsg.Text = "label1";
            lblLineMsg.Visible = false;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(30, 68);
            label2.Name = "label2";
            label2.Size = new Size(80, 17);
            label2.Text = "机器型号";
            // 
            // cmbDeviceMode
            // 
            cmbDeviceMode.Location = new Point(120, 65);
            cmbDeviceMode.Name = "cmbDeviceMode";
            cmbDeviceMode.Size = new Size(200, 23);
            cmbDeviceMode.TabIndex = 2;
            cmbDeviceMode.DropDownStyle = ComboBoxStyle.DropDownList;
            // 
            // lblModeMsg
            // 
            lblModeMsg.AutoSize = true;
            lblModeMsg.ForeColor = Color.Red;
            lblModeMsg.Location = new Point(120, 89);
            lblModeMsg.Name = "lblModeMsg";
            lblModeMsg.Size = new Size(43, 17);
            lblModeMsg.Text = "label1";
            lblModeMsg.Visible = false;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(30, 113);
            label3.Name = "label3";
            label3.Size = new Size(80, 17);
            label3.Text = "是否有效";
            // 
            // chkEnabled
            // 
            chkEnabled.Location = new Point(120, 110);
            chkEnabled.Name = "chkEnabled";
            chkEnabled.Size = new Size(200, 23);
            chkEnabled.TabIndex = 3;
            chkEnabled.Checked = true;
            chkEnabled.Text = "是";
            // 
            // lblId
            // 
            lblId.AutoSize = true;
            lblId.Location = new Point(30, 155);
            lblId.Name = "lblId";
            lblId.Size = new Size(0, 17);
            lblId.Visible = false;
            // 
            // btnSave
            // 
            btnSave.Location = new Point(120, 165);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(75, 23);
            btnSave.Text = "确认";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(230, 165);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // ProductLineNewForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            ClientSize = new Size(420, 215);
            Controls.Add(label1);
            Controls.Add(txtLineName);
            Controls.Add(lblLineMsg);
            Controls.Add(label2);
            Controls.Add(cmbDeviceMode);
            Controls.Add(lblModeMsg);
            Controls.Add(label3);
            Controls.Add(chkEnabled);
            Controls.Add(lblId);
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            MaximizeBox = false;
            Name = "ProductLineNewForm";
            Text = "ProductLineNewForm";
            Load += ProductLineNewForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label label1;
        private TextBox txtLineName;
        private Label lblLineMsg;
        private Label label2;
        private ComboBox cmbDeviceMode;
        private Label lblModeMsg;
        private Label label3;
        private CheckBox chkEnabled;
        private Label lblId;
        private Button btnSave;
        private Button btnCancel;
    }
}
