namespace VELSANIA.DashCam.Solution;

partial class FrmSolutionMain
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
        panelRight = new Panel();
        panelLeft = new Panel();
        treeLeft = new TreeView();
        panelButtons = new Panel();
        btnNew = new Button();
        btnEdit = new Button();
        btnDelete = new Button();
        btnDisabled = new Button();
        txtCopyName = new TextBox();
        btnCopy = new Button();
        lblCopyMsg = new Label();
        panelLeft.SuspendLayout();
        panelButtons.SuspendLayout();
        SuspendLayout();
        // 
        // panelRight
        // 
        panelRight.Dock = DockStyle.Fill;
        panelRight.Name = "panelRight";
        panelRight.Size = new Size(1130, 582);
        // 
        // panelLeft
        // 
        panelLeft.Controls.Add(treeLeft);
        panelLeft.Controls.Add(panelButtons);
        panelLeft.Dock = DockStyle.Left;
        panelLeft.Name = "panelLeft";
        panelLeft.Size = new Size(220, 582);
        // 
        // treeLeft
        // 
        treeLeft.BackColor = SystemColors.Window;
        treeLeft.Dock = DockStyle.Fill;
        treeLeft.HideSelection = false;
        treeLeft.Name = "treeLeft";
        treeLeft.AfterSelect += treeLeft_AfterSelect;
        treeLeft.DoubleClick += btnEdit_Click;
        // 
        // panelButtons
        // 
        panelButtons.Controls.Add(btnNew);
        panelButtons.Controls.Add(btnEdit);
        panelButtons.Controls.Add(btnDelete);
        panelButtons.Controls.Add(btnDisabled);
        panelButtons.Controls.Add(txtCopyName);
        panelButtons.Controls.Add(btnCopy);
        panelButtons.Controls.Add(lblCopyMsg);
        panelButtons.Dock = DockStyle.Bottom;
        panelButtons.Name = "panelButtons";
        panelButtons.Size = new Size(220, 130);
        // 
        // btnNew
        // 
        btnNew.Location = new Point(5, 5);
        btnNew.Name = "btnNew";
        btnNew.Size = new Size(100, 25);
        btnNew.Text = "新增方案";
        btnNew.UseVisualStyleBackColor = true;
        btnNew.Click += btnNew_Click;
        // 
        // btnEdit
        // 
        btnEdit.Location = new Point(112, 5);
        btnEdit.Name = "btnEdit";
        btnEdit.Size = new Size(100, 25);
        btnEdit.Text = "编辑方案";
        btnEdit.UseVisualStyleBackColor = true;
        btnEdit.Click += btnEdit_Click;
        // 
        // btnDelete
        // 
        btnDelete.Location = new Point(5, 35);
        btnDelete.Name = "btnDelete";
        btnDelete.Size = new Size(100, 25);
        btnDelete.Text = "删除方案";
        btnDelete.UseVisualStyleBackColor = true;
        btnDelete.Click += btnDelete_Click;
        // 
        // btnDisabled
        // 
        btnDisabled.Location = new Point(112, 35);
        btnDisabled.Name = "btnDisabled";
        btnDisabled.Size = new Size(100, 25);
        btnDisabled.Text = "禁用方案";
        btnDisabled.UseVisualStyleBackColor = true;
        btnDisabled.Click += btnDisabled_Click;
        // 
        // txtCopyName
        // 
        txtCopyName.Location = new Point(5, 68);
        txtCopyName.Name = "txtCopyName";
        txtCopyName.Size = new Size(100, 23);
        // 
        // btnCopy
        // 
        btnCopy.Location = new Point(112, 67);
        btnCopy.Name = "btnCopy";
        btnCopy.Size = new Size(100, 25);
        btnCopy.Text = "复制指令集";
        btnCopy.UseVisualStyleBackColor = true;
        btnCopy.Click += btnCopy_Click;
        // 
        // lblCopyMsg
        // 
        lblCopyMsg.AutoSize = true;
        lblCopyMsg.ForeColor = Color.Red;
        lblCopyMsg.Location = new Point(5, 98);
        lblCopyMsg.Name = "lblCopyMsg";
        lblCopyMsg.Size = new Size(43, 17);
        lblCopyMsg.Text = "label1";
        lblCopyMsg.Visible = false;
        // 
        // FrmSolutionMain
        // 
        AutoScaleDimensions = new SizeF(7F, 17F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.Window;
        ClientSize = new Size(1350, 582);
        Controls.Add(panelRight);
        Controls.Add(panelLeft);
        Name = "FrmSolutionMain";
        Text = "指令集管理";
        FormClosing += FrmSolutionMain_FormClosing;
        panelButtons.ResumeLayout(false);
        panelButtons.PerformLayout();
        panelLeft.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    private Panel panelRight;
    private Panel panelLeft;
    private TreeView treeLeft;
    private Panel panelButtons;
    private Button btnNew;
    private Button btnEdit;
    private Button btnDelete;
    private Button btnDisabled;
    private TextBox txtCopyName;
    private Button btnCopy;
    private Label lblCopyMsg;
}
