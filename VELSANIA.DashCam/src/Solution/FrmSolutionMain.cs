/*
 * Manages solutions, with a tree of solutions on the left and the selected solution's command form
 * embedded on the right. BindTreeView reads the access token from IUserInfoService, fetches the
 * solutions and rebuilds the tree, storing each solution id in a node's Tag. The new, edit,
 * delete, disable and copy handlers read that Tag as the id and call BindTreeView again after a
 * successful result. The delete, disable and copy calls use the token stored by the latest
 * BindTreeView.
 */
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;

namespace VELSANIA.DashCam.Solution;

/// <summary>
/// 指令集管理：左侧方案树，右侧为所选方案的指令集
/// </summary>
public partial class FrmSolutionMain : Form
{
    public readonly ServiceProvider _serviceProvider;
    private readonly IUserInfoService _userInfoService;
    private readonly ISolutionService _solutionService;
    private static FrmSolutionMain frm;
    /// <summary>
    /// Filled from the user info in BindTreeView and used by the delete, disable and copy calls.
    /// </summary>
    private string token;

    public FrmSolutionMain(ServiceProvider serviceProvider, string token)
    {
        InitializeComponent();
        _serviceProvider = serviceProvider;
        _userInfoService = serviceProvider.GetService<IUserInfoService>();
        _solutionService = serviceProvider.GetService<ISolutionService>();
        // Starts the async load without waiting, so the tree fills after the constructor has
        // returned.
        BindTreeView();
    }

    public static FrmSolutionMain CreateInstrance(ServiceProvider serviceProvider, string token)
    {
        frm = new FrmSolutionMain(serviceProvider, token);
        return frm;
    }

    /// <summary>
    /// 绑定方案树，Tag 为方案Id
    /// </summary>
    public async void BindTreeView()
    {
        // When no user info comes back, the tree, the token and the right panel stay as they were.
        var userinfo = await _userInfoService.GetUserInfo();
        if (userinfo != null)
        {
            token = userinfo.AccessToken;
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var list = await _solutionService.GetSolutionsAsync(httpClientFactory, token);
            // Clearing first stops repeated rebinds from adding duplicate nodes.
            treeLeft.Nodes.Clear();
            foreach (var item in list)
            {
                var treenode = new TreeNode();
                treenode.Tag = item.Id;
                // 禁用的方案显示为灰色
                treenode.Text = item.Name;
                treenode.ForeColor = item.IsEnabled ? treeLeft.ForeColor : Color.Gray;
                treeLeft.Nodes.Add(treenode);
            }
            treeLeft.ExpandAll();
            if (treeLeft.Nodes.Count > 0)
            {
                // Selecting a node raises AfterSelect, which loads that solution's command form;
                // after each rebind the selection goes back to the first node.
                treeLeft.SelectedNode = treeLeft.Nodes[0];
            }
            else
            {
                // With no solutions there is nothing to select, so the right panel is emptied here
                // instead.
                panelRight.Controls.Clear();
            }
        }
    }

    private void treeLeft_AfterSelect(object sender, TreeViewEventArgs e)
    {
        // 右侧嵌入所选方案的指令集窗体
        panelRight.Controls.Clear();
        // A new command form is created on every selection, and the Clear above removes the
        // previous one from the panel.
        var cmdForm = SolutionCmdForm.CreateInstrance(_serviceProvider, treeLeft.SelectedNode.Tag.ToString());
        // A form must stop being top-level before it can be added to another control's Controls
        // collection.
        cmdForm.TopLevel = false;
        cmdForm.FormBorderStyle = FormBorderStyle.None;
        cmdForm.Dock = DockStyle.Fill;
        panelRight.Controls.Add(cmdForm);
        cmdForm.Show();
    }

    //新增方案
    private void btnNew_Click(object sender, EventArgs e)
    {
        // Passes -1 in place of a solution id, whereas the edit handler passes the selected node's
        // id.
        var form = SoluitonNewForm.CreateInstrance(_serviceProvider, -1);
        form.StartPosition = FormStartPosition.CenterScreen;
        // ShowDialog blocks until the dialog closes; the tree is rebuilt only when the result is
        // OK.
        form.ShowDialog();
        if (form.DialogResult == DialogResult.OK)
        {
            BindTreeView();
        }
    }

    //编辑方案
    private void btnEdit_Click(object sender, EventArgs e)
    {
        // This handler is also wired to a double-click on the tree, so it checks for a selected
        // node first.
        if (treeLeft.SelectedNode != null)
        {
            var form = SoluitonNewForm.CreateInstrance(_serviceProvider, Convert.ToInt32(treeLeft.SelectedNode.Tag));
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                BindTreeView();
            }
        }
    }

    //删除方案
    private async void btnDelete_Click(object sender, EventArgs e)
    {
        if (treeLeft.SelectedNode != null)
        {
            if (MessageBox.Show("确认删除吗？", "方案", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var model = new SolutionDeletePostModel { Id = Convert.ToInt32(treeLeft.SelectedNode.Tag) };
                if (await _solutionService.DeleteSolutionAsync(httpClientFactory, token, model))
                {
                    MessageBox.Show("删除成功!", "提示");
                    BindTreeView();
                }
                else
                {
                    MessageBox.Show("删除失败!", "提示");
                }
            }
        }
    }

    //禁用方案
    private async void btnDisabled_Click(object sender, EventArgs e)
    {
        if (treeLeft.SelectedNode != null)
        {
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            // Disabling reuses the delete post model and fills only its Id.
            var model = new SolutionDeletePostModel { Id = Convert.ToInt32(treeLeft.SelectedNode.Tag) };
            if (await _solutionService.DisabledSolutionAsync(httpClientFactory, token, model))
            {
                MessageBox.Show("禁用成功!", "提示");
                BindTreeView();
            }
            else
            {
                MessageBox.Show("禁用失败!", "提示");
            }
        }
    }

    //复制所选方案的指令集到新方案
    private async void btnCopy_Click(object sender, EventArgs e)
    {
        if (treeLeft.SelectedNode != null)
        {
            // Only an empty name is rejected; a name made of spaces passes to the service.
            if (string.IsNullOrEmpty(txtCopyName.Text))
            {
                lblCopyMsg.Text = "新方案名称不能为空!";
                lblCopyMsg.Visible = true;
                return;
            }
            lblCopyMsg.Text = "";
            lblCopyMsg.Visible = false;
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            if (await _solutionService.CopySolutionCmdAsync(httpClientFactory, token, Convert.ToInt32(treeLeft.SelectedNode.Tag), txtCopyName.Text))
            {
                MessageBox.Show("复制成功!", "提示");
                // The name box is cleared after a copy succeeds, so the next copy needs a new
                // name.
                txtCopyName.Text = "";
                BindTreeView();
            }
            else
            {
                MessageBox.Show("复制失败!", "提示");
            }
        }
    }

    private void FrmSolutionMain_FormClosing(object sender, FormClosingEventArgs e)
    {
        // When this form closes, it brings every form in Application.OpenForms to the front in
        // turn.
        foreach (Form form in Application.OpenForms)
        {
            form.BringToFront();
        }
    }
}
