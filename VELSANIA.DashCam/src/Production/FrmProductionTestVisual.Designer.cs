namespace VELSANIA.DashCam.Production
{
    partial class FrmProductionTestVisual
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
            buttonOK = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            richTextBox1 = new System.Windows.Forms.RichTextBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            dataGridView1 = new System.Windows.Forms.DataGridView();
            ColumnCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColumnCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            radioButtonError = new System.Windows.Forms.RadioButton();
            radioButton1 = new System.Windows.Forms.RadioButton();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // buttonOK
            // 
            buttonOK.Location = new System.Drawing.Point(158, 590);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(98, 49);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "提交";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += buttonOK_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 532);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(68, 17);
            label1.TabIndex = 3;
            label1.Text = "不良备注：";
            label1.Visible = false;
            // 
            // richTextBox1
            // 
            richTextBox1.Location = new System.Drawing.Point(78, 512);
            richTextBox1.Name = "richTextBox1";
            richTextBox1.Size = new System.Drawing.Size(349, 60);
            richTextBox1.TabIndex = 4;
            richTextBox1.Text = "";
            richTextBox1.Visible = false;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(dataGridView1);
            groupBox1.Location = new System.Drawing.Point(8, 44);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(420, 528);
            groupBox1.TabIndex = 7;
            groupBox1.TabStop = false;
            groupBox1.Text = "外观不良原因";
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { ColumnCheck, ColumnName, ColumnCode });
            dataGridView1.Location = new System.Drawing.Point(0, 22);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersWidth = 25;
            dataGridView1.Size = new System.Drawing.Size(419, 506);
            dataGridView1.TabIndex = 0;
            dataGridView1.CellClick += dataGridView1_CellClick;
            // 
            // ColumnCheck
            // 
            ColumnCheck.Frozen = true;
            ColumnCheck.HeaderText = "选择";
            ColumnCheck.Name = "ColumnCheck";
            ColumnCheck.Width = 70;
            // 
            // ColumnName
            // 
            ColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            ColumnName.HeaderText = "不良名称";
            ColumnName.Name = "ColumnName";
            // 
            // ColumnCode
            // 
            ColumnCode.HeaderText = "不良代码";
            ColumnCode.Name = "ColumnCode";
            ColumnCode.Width = 160;
            // 
            // radioButtonError
            // 
            radioButtonError.AutoSize = true;
            radioButtonError.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            radioButtonError.ForeColor = System.Drawing.Color.Red;
            radioButtonError.Location = new System.Drawing.Point(12, 4);
            radioButtonError.Name = "radioButtonError";
            radioButtonError.Size = new System.Drawing.Size(119, 34);
            radioButtonError.TabIndex = 8;
            radioButtonError.Text = "外观不良";
            radioButtonError.UseVisualStyleBackColor = true;
            radioButtonError.CheckedChanged += radioButtonError_CheckedChanged;
            // 
            // radioButton1
            // 
            radioButton1.AutoSize = true;
            radioButton1.Checked = true;
            radioButton1.Font = new System.Drawing.Font("Microsoft YaHei UI", 16.125F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            radioButton1.Location = new System.Drawing.Point(191, 4);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new System.Drawing.Size(119, 34);
            radioButton1.TabIndex = 9;
            radioButton1.TabStop = true;
            radioButton1.Text = "外观合格";
            radioButton1.UseVisualStyleBackColor = true;
            // 
            // FrmProductionTestVisual
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(435, 651);
            Controls.Add(radioButton1);
            Controls.Add(radioButtonError);
            Controls.Add(groupBox1);
            Controls.Add(richTextBox1);
            Controls.Add(label1);
            Controls.Add(buttonOK);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmProductionTestVisual";
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "机器外观检测";
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.RadioButton radioButtonError;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCode;
    }
}
