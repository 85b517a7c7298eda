namespace VELSANIA.DashCam.Report
{
    partial class SigleTestReport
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
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            panel1 = new System.Windows.Forms.Panel();
            dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
            label3 = new System.Windows.Forms.Label();
            dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            labelDay1 = new System.Windows.Forms.Label();
            comboBoxModel = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            btnexport = new System.Windows.Forms.Button();
            btnSearch = new System.Windows.Forms.Button();
            dtGridView = new System.Windows.Forms.DataGridView();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            panel3 = new System.Windows.Forms.Panel();
            label1 = new System.Windows.Forms.Label();
            lblTotalCount = new System.Windows.Forms.Label();
            lblShow2 = new System.Windows.Forms.Label();
            lblShow = new System.Windows.Forms.Label();
            lblShow3 = new System.Windows.Forms.Label();
            lblPageSize = new System.Windows.Forms.Label();
            lblTotalPage = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            btnLast = new System.Windows.Forms.Button();
            btnFirst = new System.Windows.Forms.Button();
            btnPrev = new System.Windows.Forms.Button();
            btnNext = new System.Windows.Forms.Button();
            lblTo = new System.Windows.Forms.Label();
            txtCurrentPage = new System.Windows.Forms.TextBox();
            lblPage = new System.Windows.Forms.Label();
            tableLayoutPanel3.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView).BeginInit();
            tableLayoutPanel4.SuspendLayout();
            panel3.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel3.Controls.Add(panel1, 0, 0);
            tableLayoutPanel3.Controls.Add(dtGridView, 0, 1);
            tableLayoutPanel3.Controls.Add(tableLayoutPanel4, 0, 2);
            tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 3;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel3.Size = new System.Drawing.Size(1140, 551);
            tableLayoutPanel3.TabIndex = 4;
            // 
            // panel1
            // 
            panel1.Controls.Add(dateTimePicker2);
            panel1.Controls.Add(label3);
            panel1.Controls.Add(dateTimePicker1);
            panel1.Controls.Add(labelDay1);
            panel1.Controls.Add(comboBoxModel);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(btnexport);
            panel1.Controls.Add(btnSearch);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(4, 4);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(1132, 84);
            panel1.TabIndex = 2;
            // 
            // dateTimePicker2
            // 
            dateTimePicker2.Location = new System.Drawing.Point(305, 44);
            dateTimePicker2.Name = "dateTimePicker2";
            dateTimePicker2.Size = new System.Drawing.Size(141, 23);
            dateTimePicker2.TabIndex = 13;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(242, 46);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(68, 17);
            label3.TabIndex = 12;
            label3.Text = "结束日期：";
            // 
            // dateTimePicker1
            // 
            dateTimePicker1.Location = new System.Drawing.Point(95, 44);
            dateTimePicker1.Name = "dateTimePicker1";
            dateTimePicker1.Size = new System.Drawing.Size(141, 23);
            dateTimePicker1.TabIndex = 11;
            // 
            // labelDay1
            // 
            labelDay1.AutoSize = true;
            labelDay1.Location = new System.Drawing.Point(23, 46);
            labelDay1.Name = "labelDay1";
            labelDay1.Size = new System.Drawing.Size(68, 17);
            labelDay1.TabIndex = 10;
            labelDay1.Text = "开始日期：";
            // 
            // comboBoxModel
            // 
            comboBoxModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxModel.FormattingEnabled = true;
            comboBoxModel.Items.AddRange(new object[] { "联咏", "国科", "泰芯", "Sigmstar", "亿智", "凌阳", "全志", "所有" });
            comboBoxModel.Location = new System.Drawing.Point(95, 12);
            comboBoxModel.Name = "comboBoxModel";
            comboBoxModel.Size = new System.Drawing.Size(141, 25);
            comboBoxModel.TabIndex = 9;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(23, 15);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(68, 17);
            label2.TabIndex = 8;
            label2.Text = "机器方案：";
            // 
            // btnexport
            // 
            btnexport.Location = new System.Drawing.Point(835, 34);
            btnexport.Name = "btnexport";
            btnexport.Size = new System.Drawing.Size(111, 40);
            btnexport.TabIndex = 7;
            btnexport.Text = "导出excel报表";
            btnexport.UseVisualStyleBackColor = true;
            btnexport.Click += btnexport_Click;
            // 
            // btnSearch
            // 
            btnSearch.Location = new System.Drawing.Point(651, 34);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new System.Drawing.Size(111, 40);
            btnSearch.TabIndex = 2;
            btnSearch.Text = "查询";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += btnSearch_Click;
            // 
            // dtGridView
            // 
            dtGridView.AllowUserToAddRows = false;
            dtGridView.AllowUserToDeleteRows = false;
            dtGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dtGridView.ColumnHeadersHeight = 39;
            dtGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            dtGridView.Location = new System.Drawing.Point(4, 95);
            dtGridView.Name = "dtGridView";
            dtGridView.ReadOnly = true;
            dtGridView.RowHeadersWidth = 82;
            dtGridView.Size = new System.Drawing.Size(1132, 411);
            dtGridView.TabIndex = 3;
            dtGridView.CellContentClick += dtGridView_CellContentClick;
            dtGridView.CellFormatting += dtGridView_CellFormatting;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel4.Controls.Add(panel3, 0, 0);
            tableLayoutPanel4.Controls.Add(panel2, 0, 0);
            tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel4.Location = new System.Drawing.Point(4, 513);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            tableLayoutPanel4.Size = new System.Drawing.Size(1132, 34);
            tableLayoutPanel4.TabIndex = 4;
            // 
            // panel3
            // 
            panel3.Controls.Add(label1);
            panel3.Controls.Add(lblTotalCount);
            panel3.Controls.Add(lblShow2);
            panel3.Controls.Add(lblShow);
            panel3.Controls.Add(lblShow3);
            panel3.Controls.Add(lblPageSize);
            panel3.Controls.Add(lblTotalPage);
            panel3.Dock = System.Windows.Forms.DockStyle.Right;
            panel3.Location = new System.Drawing.Point(803, 3);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(326, 28);
            panel3.TabIndex = 2;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(372, -2);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(20, 17);
            label1.TabIndex = 13;
            label1.Text = "条";
            // 
            // lblTotalCount
            // 
            lblTotalCount.AutoSize = true;
            lblTotalCount.Location = new System.Drawing.Point(237, 0);
            lblTotalCount.Name = "lblTotalCount";
            lblTotalCount.Size = new System.Drawing.Size(43, 17);
            lblTotalCount.TabIndex = 12;
            lblTotalCount.Text = "label1";
            // 
            // lblShow2
            // 
            lblShow2.AutoSize = true;
            lblShow2.Location = new System.Drawing.Point(99, 0);
            lblShow2.Name = "lblShow2";
            lblShow2.Size = new System.Drawing.Size(44, 17);
            lblShow2.TabIndex = 9;
            lblShow2.Text = "条，共";
            // 
            // lblShow
            // 
            lblShow.AutoSize = true;
            lblShow.Location = new System.Drawing.Point(23, 0);
            lblShow.Name = "lblShow";
            lblShow.Size = new System.Drawing.Size(32, 17);
            lblShow.TabIndex = 7;
            lblShow.Text = "每页";
            // 
            // lblShow3
            // 
            lblShow3.AutoSize = true;
            lblShow3.Location = new System.Drawing.Point(184, 0);
            lblShow3.Name = "lblShow3";
            lblShow3.Size = new System.Drawing.Size(56, 17);
            lblShow3.TabIndex = 11;
            lblShow3.Text = "页，总计";
            // 
            // lblPageSize
            // 
            lblPageSize.AutoSize = true;
            lblPageSize.Location = new System.Drawing.Point(57, 0);
            lblPageSize.Name = "lblPageSize";
            lblPageSize.Size = new System.Drawing.Size(43, 17);
            lblPageSize.TabIndex = 8;
            lblPageSize.Text = "label1";
            // 
            // lblTotalPage
            // 
            lblTotalPage.AutoSize = true;
            lblTotalPage.Location = new System.Drawing.Point(147, 0);
            lblTotalPage.Name = "lblTotalPage";
            lblTotalPage.Size = new System.Drawing.Size(43, 17);
            lblTotalPage.TabIndex = 10;
            lblTotalPage.Text = "label1";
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
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(3, 3);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(560, 28);
            panel2.TabIndex = 1;
            // 
            // btnLast
            // 
            btnLast.Location = new System.Drawing.Point(185, 0);
            btnLast.Name = "btnLast";
            btnLast.Size = new System.Drawing.Size(28, 20);
            btnLast.TabIndex = 6;
            btnLast.Text = ">|";
            btnLast.UseVisualStyleBackColor = true;
            btnLast.Click += btnLast_Click;
            // 
            // btnFirst
            // 
            btnFirst.Location = new System.Drawing.Point(4, 0);
            btnFirst.Name = "btnFirst";
            btnFirst.Size = new System.Drawing.Size(28, 20);
            btnFirst.TabIndex = 0;
            btnFirst.Text = "|<";
            btnFirst.UseVisualStyleBackColor = true;
            btnFirst.Click += btnFirst_Click;
            // 
            // btnPrev
            // 
            btnPrev.Location = new System.Drawing.Point(39, 0);
            btnPrev.Name = "btnPrev";
            btnPrev.Size = new System.Drawing.Size(28, 20);
            btnPrev.TabIndex = 1;
            btnPrev.Text = "<";
            btnPrev.UseVisualStyleBackColor = true;
            btnPrev.Click += btnPrev_Click;
            // 
            // btnNext
            // 
            btnNext.Location = new System.Drawing.Point(152, 0);
            btnNext.Name = "btnNext";
            btnNext.Size = new System.Drawing.Size(28, 20);
            btnNext.TabIndex = 5;
            btnNext.Text = ">";
            btnNext.UseVisualStyleBackColor = true;
            btnNext.Click += btnNext_Click;
            // 
            // lblTo
            // 
            lblTo.AutoSize = true;
            lblTo.Location = new System.Drawing.Point(69, 3);
            lblTo.Name = "lblTo";
            lblTo.Size = new System.Drawing.Size(20, 17);
            lblTo.TabIndex = 2;
            lblTo.Text = "第";
            // 
            // txtCurrentPage
            // 
            txtCurrentPage.Location = new System.Drawing.Point(92, 1);
            txtCurrentPage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            txtCurrentPage.Name = "txtCurrentPage";
            txtCurrentPage.Size = new System.Drawing.Size(28, 23);
            txtCurrentPage.TabIndex = 3;
            txtCurrentPage.TextChanged += txtCurrentPage_TextChanged;
            // 
            // lblPage
            // 
            lblPage.AutoSize = true;
            lblPage.Location = new System.Drawing.Point(126, 3);
            lblPage.Name = "lblPage";
            lblPage.Size = new System.Drawing.Size(20, 17);
            lblPage.TabIndex = 4;
            lblPage.Text = "页";
            // 
            // SigleTestReport
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1140, 551);
            Controls.Add(tableLayoutPanel3);
            Name = "SigleTestReport";
            Text = "测试报表";
            Load += SigleTestReport_Load;
            Shown += SigleTestReport_Shown;
            tableLayoutPanel3.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dtGridView).EndInit();
            tableLayoutPanel4.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Label labelDay1;
        private System.Windows.Forms.ComboBox comboBoxModel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnexport;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.DataGridView dtGridView;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblTotalCount;
        private System.Windows.Forms.Label lblShow2;
        private System.Windows.Forms.Label lblShow;
        private System.Windows.Forms.Label lblShow3;
        private System.Windows.Forms.Label lblPageSize;
        private System.Windows.Forms.Label lblTotalPage;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnLast;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.TextBox txtCurrentPage;
        private System.Windows.Forms.Label lblPage;
        private System.Windows.Forms.DateTimePicker dateTimePicker2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProcessId;
    }
}
