using System.Drawing;
using System.Windows.Forms;

namespace VELSANIA.DashCam
{
    partial class SystemControl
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            TreeNode treeNode1 = new TreeNode("账号管理");
            TreeNode treeNode2 = new TreeNode("权限管理");
            scSetting = new SplitContainer();
            treeSetting = new TreeView();
            ((System.ComponentModel.ISupportInitialize)scSetting).BeginInit();
            scSetting.Panel1.SuspendLayout();
            scSetting.SuspendLayout();
            SuspendLayout();
            // 
            // scSetting
            // 
            scSetting.Dock = DockStyle.Fill;
            scSetting.Location = new Point(0, 0);
            scSetting.Name = "scSetting";
            // 
            // scSetting.Panel1
            // 
            scSetting.Panel1.Controls.Add(treeSetting);
            // 
            // scSetting.Panel2
            // 
            scSetting.Panel2.BackColor = SystemColors.Window;
            scSetting.Size = new Size(786, 371);
            scSetting.SplitterDistance = 120;
            scSetting.TabIndex = 1;
            // 
            // treeSetting
            // 
            treeSetting.BackColor = SystemColors.Window;
            treeSetting.Dock = DockStyle.Fill;
            treeSetting.Location = new Point(0, 0);
            treeSetting.Name = "treeSetting";
            treeNode1.Name = "treeNodeAccount";
            treeNode1.Text = "账号管理";
            treeNode2.Name = "treeNodePremission";
            treeNode2.Text = "权限管理";
            treeSetting.Nodes.AddRange(new TreeNode[] { treeNode1, treeNode2 });
            treeSetting.Size = new Size(120, 371);
            treeSetting.TabIndex = 0;
            treeSetting.AfterSelect += treeSetting_AfterSelect;
            // 
            // SystemControl
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(scSetting);
            Name = "SystemControl";
            Size = new Size(786, 371);
            Load += SettingControl_Load;
            scSetting.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)scSetting).EndInit();
            scSetting.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private SplitContainer scSetting;
        private TreeView treeSetting;
    }
}
