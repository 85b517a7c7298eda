namespace VELSANIA.DashCam
{
    partial class DevcieModeNewForm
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
            txtMode = new TextBox();
            lblModeMsg = new Label();
            label2 = new Label();
            txtOEMBrand = new TextBox();
            label3 = new Label();
            txtChip = new TextBox();
            label4 = new Label();
            txtHardware = new TextBox();
            label5 = new Label();
            txtPressKey = new TextBox();
            label6 = new Label();
            txtSensor = new TextBox();
            label7 = new Label();
            txtWifi = new TextBox();
            label8 = new Label();
            txtChannels = new TextBox();
            label9 = new Label();
            txtMoniter = new TextBox();
            label10 = new Label();
            cmbSolution = new ComboBox();
            lblSolutionMsg = new Label();
            label11 = new Label();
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
            label1.Text = "型号";
            // 
            // txtMode
            // 
            txtMode.Location = new Point(120, 20);
            txtMode.Name = "txtMode";
            txtMode.Size = new Size(200, 23);
            txtMode.TabIndex = 1;
            txtMode.Leave += txtMode_Leave;
            // 
            // lblModeMsg
            // 
            lblModeMsg.AutoSize = true;
            lblModeMsg.ForeColor = Color.Red;
            lblModeMsg.Location = new Point(120, 44);
            lblModeMsg.Name = "lblModeMsg";
            lblModeMsg.Size = new Size(43, 17);
            lblModeMsg.Text = "label1";
            lblModeMsg.Visible = false;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(30, 68);
            label2.Name = "label2";
            label2.Size = new Size(80, 17);
            label2.Text = "OEM品牌";
            // 
            // txtOEMBrand
            // 
            txtOEMBrand.Location = new Point(120, 65);
            txtOEMBrand.Name = "txtOEMBrand";
            txtOEMBrand.Size = new Size(200, 23);
            txtOEMBrand.TabIndex = 2;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(30, 113);
            label3.Name = "label3";
            label3.Size = new Size(80, 17);
            label3.Text = "主芯片";
            // 
            // txtChip
            // 
            txtChip.Location = new Point(120, 110);
            txtChip.Name = "txtChip";
            txtChip.Size = new Size(200, 23);
            txtChip.TabIndex = 3;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(30, 158);
            label4.Name = "label4";
            label4.Size = new Size(80, 17);
            label4.Text = "硬件";
            // 
            // txtHardware
            // 
            txtHardware.Location = new Point(120, 155);
            txtHardware.Name = "txtHardware";
            txtHardware.Size = new Size(200, 23);
            txtHardware.TabIndex = 4;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(30, 203);
            label5.Name = "label5";
            label5.Size = new Size(80, 17);
            label5.Text = "按键";
            // 
            // txtPressKey
            // 
            txtPressKey.Location = new Point(120, 200);
            txtPressKey.Name = "txtPressKey";
            txtPressKey.Size = new Size(200, 23);
            txtPressKey.TabIndex = 5;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(30, 248);
            label6.Name = "label6";
            label6.Size = new Size(80, 17);
            label6.Text = "Sensor";
            // 
            // txtSensor
            // 
            txtSensor.Location = new Point(120, 245);
            txtSensor.Name = "txtSensor";
            txtSensor.Size = new Size(200, 23);
            txtSensor.TabIndex = 6;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(30, 293);
            label7.Name = "label7";
            label7.Size = new Size(80, 17);
            label7.Text = "Wifi";
            // 
            // txtWifi
            // 
            txtWifi.Location = new Point(120, 290);
            txtWifi.Name = "txtWifi";
            txtWifi.Size = new Size(200, 23);
            txtWifi.TabIndex = 7;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(30, 338);
            label8.Name = "label8";
            label8.Size = new Size(80, 17);
            label8.Text = "设备路数";
            // 
            // txtChannels
            // 
            txtChannels.Location = new Point(120, 335);
            txtChannels.Name = "txtChannels";
            txtChannels.Size = new Size(200, 23);
            txtChannels.TabIndex = 8;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(30, 383);
            label9.Name = "label9";
            label9.Size = new Size(80, 17);
            label9.Text = "屏";
            // 
            // txtMoniter
            // 
            txtMoniter.Location = new Point(120, 380);
            txtMoniter.Name = "txtMoniter";
            txtMoniter.Size = new Size(200, 23);
            txtMoniter.TabIndex = 9;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(30, 428);
            label10.Name = "label10";
            label10.Size = new Size(80, 17);
            label10.Text = "指令集";
            // 
            // cmbSolution
            // 
            cmbSolution.Location = new Point(120, 425);
            cmbSolution.Name = "cmbSolution";
            cmbSolution.Size = new Size(200, 23);
            cmbSolution.TabIndex = 10;
            cmbSolution.DropDownStyle = ComboBoxStyle.DropDownList;
            // 
            // lblSolutionMsg
            // 
            lblSolutionMsg.AutoSize = true;
            lblSolutionMsg.ForeColor = Color.Red;
            lblSolutionMsg.Location = new Point(120, 449);
            lblSolutionMsg.Name = "lblSolutionMsg";
            lblSolutionMsg.Size = new Size(43, 17);
            lblSolutionMsg.Text = "label1";
            lblSolutionMsg.Visible = false;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(30, 473);
            label11.Name = "label11";
            label11.Size = new Size(80, 17);
            label11.Text = "是否有效";
            // 
            // chkEnabled
            // 
            chkEnabled.Location = new Point(120, 470);
            chkEnabled.Name = "chkEnabled";
            chkEnabled.Size = new Size(200, 23);
            chkEnabled.TabIndex = 11;
            chkEnabled.Checked = true;
            chkEnabled.Text = "是";
            // 
            // lblId
            // 
            lblId.AutoSize = true;
            lblId.Location = new Point(30, 515);
            lblId.Name = "lblId";
            lblId.Size = new Size(0, 17);
            lblId.Visible = false;
            // 
            // btnSave
            // 
            btnSave.Location = new Point(120, 525);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(75, 23);
            btnSave.Text = "确认";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(230, 525);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // DevcieModeNewForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            ClientSize = new Size(420, 575);
            Controls.Add(label1);
            Controls.Add(txtMode);
            Controls.Add(lblModeMsg);
            Controls.Add(label2);
            Controls.Add(txtOEMBrand);
            Controls.Add(label3);
            Controls.Add(txtChip);
            Controls.Add(label4);
            Controls.Add(txtHardware);
            Controls.Add(label5);
            Controls.Add(txtPressKey);
            Controls.Add(label6);
            Controls.Add(txtSensor);
            Controls.Add(label7);
            Controls.Add(txtWifi);
            Controls.Add(label8);
            Controls.Add(txtChannels);
            Controls.Add(label9);
            Controls.Add(txtMoniter);
            Controls.Add(label10);
            Controls.Add(cmbSolution);
            Controls.Add(lblSolutionMsg);
            Controls.Add(label11);
            Controls.Add(chkEnabled);
            Controls.Add(lblId);
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            MaximizeBox = false;
            Name = "DevcieModeNewForm";
            Text = "DevcieModeNewForm";
            Load += DevcieModeNewForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label label1;
        private TextBox txtMode;
        private Label lblModeMsg;
        private Label label2;
        private TextBox txtOEMBrand;
        private Label label3;
        private TextBox txtChip;
        private Label label4;
        private TextBox txtHardware;
        private Label label5;
        private TextBox txtPressKey;
        private Label label6;
        private TextBox txtSensor;
        private Label label7;
        private TextBox txtWifi;
        private Label label8;
        private TextBox txtChannels;
        private Label label9;
        private TextBox txtMoniter;
        private Label label10;
        private ComboBox cmbSolution;
        private Label lblSolutionMsg;
        private Label label11;
        private CheckBox chkEnabled;
        private Label lblId;
        private Button btnSave;
        private Button btnCancel;
    }
}
