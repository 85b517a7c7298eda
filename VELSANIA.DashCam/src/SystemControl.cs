/*
 * Builds a settings page where the left tree picks which form fills the right panel, embedded as a
 * borderless child. Load shows the account form by default, and each later selection replaces it
 * with a fresh form built from the shared service provider.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Windows.Forms;

namespace VELSANIA.DashCam
{
    /// <summary>
    /// 系统设置（账号与权限管理）
    /// </summary>
    public partial class SystemControl : UserControl
    {
        /// <summary>
        /// 依赖注入容器
        /// </summary>
        public readonly ServiceProvider _serviceProvider;

        public SystemControl(ServiceProvider serviceProvider)
        {
            InitializeComponent();

            _serviceProvider = serviceProvider;

            SetTabPanel();
        }

        /// <summary>
        /// 设置panel容器
        /// </summary>
        private void SetTabPanel()
        {
            // Double buffering cuts flicker while embedded forms are swapped.
            DoubleBuffered = true;
        }


        private void treeSetting_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = this.treeSetting.SelectedNode;
            // Clearing first keeps a single embedded form in the panel.
            this.scSetting.Panel2.Controls.Clear();

            // Any node other than treeNodeAccount falls through to the permission form.
            if (node.Name == "treeNodeAccount")
            {
                SystemAccountForm con = new SystemAccountForm(_serviceProvider, false);
                con.Dock = DockStyle.Fill;
                // TopLevel must be false before the Add below, since WinForms rejects a top-level
                // form as a child control.
                con.TopLevel = false;
                con.FormBorderStyle = FormBorderStyle.None;
                this.scSetting.Panel2.Controls.Add(con);
                con.Show();
            }
            else
            {
                SystemPremissionForm con = new SystemPremissionForm(_serviceProvider, false);
                con.Dock = DockStyle.Fill;
                con.TopLevel = false;
                con.FormBorderStyle = FormBorderStyle.None;
                this.scSetting.Panel2.Controls.Add(con);
                con.Show();
            }
        }

        private void SettingControl_Load(object sender, EventArgs e)
        {
            treeSetting.ExpandAll();

            // No node is selected at load, so the account form is added directly rather than
            // through AfterSelect.
            SystemAccountForm con = new SystemAccountForm(_serviceProvider, false);
            con.Dock = DockStyle.Fill;
            con.TopLevel = false;
            con.FormBorderStyle = FormBorderStyle.None;
            this.scSetting.Panel2.Controls.Add(con);
            con.Show();
        }
    }
}
