/*
 * Shows the process steps of one production line in a paged grid, with the production lines listed
 * in a tree on the left. The constructor fills the tree. Selecting a node writes that line's id
 * into the hidden label lblSolutionId and calls BindData, which fetches one page of steps through
 * the shared requestModel and stores the returned page figures back in it. The paging buttons and
 * the page box change requestModel.Page and then call BindData, so requestModel carries the page
 * state from one load to the next. Each node's Tag holds "lineId;deviceModeId", and the code
 * splits it on ';' wherever it needs either half.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Extensions;
using System;
using System.Net.Http;
using System.Windows.Forms;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using System.Drawing;
using VELSANIA.DashCam.Core.Entities;

namespace VELSANIA.DashCam;

public partial class FrmProcessMain : Form
{
    /// <summary>
    /// The provider is kept so each request can resolve IHttpClientFactory and so the child dialogs
    /// can be built from it.
    /// </summary>
    public readonly ServiceProvider _serviceProvider;
    private readonly IUserInfoService _userInfoService;
    private readonly IConfiguration _configuration;
    private readonly ISolutionService _solutionService;
    private readonly IProductLineService _productLineService;
    private readonly IProductProcessService _productProcessService;
    /// <summary>
    /// A single instance is reused for every load. It holds the filter, the current page and the
    /// totals that the paging handlers compare against.
    /// </summary>
    private readonly ProductProcessRequestModel requestModel;


    /// <summary>
    /// Holds the form built by the most recent CreateInstrance call; each call replaces it.
    /// </summary>
    private  static FrmProcessMain frm;

    /// <summary>
    /// Refreshed from the user info on load and before each grid load; the delete call sends
    /// whatever value it holds at that moment.
    /// </summary>
    private string token;

    /// <summary>
    /// BindTreeView is async void, so the constructor returns before the tree is filled. Once the
    /// first node is selected, AfterSelect overwrites the lineId written into the label here.
    /// </summary>
    public FrmProcessMain(ServiceProvider serviceProvider,string lineId)
    {
        InitializeComponent();
        _serviceProvider = serviceProvider;
        _userInfoService = serviceProvider.GetService<IUserInfoService>();
        _configuration = serviceProvider.GetService<IConfiguration>();
        _solutionService = serviceProvider.GetService<ISolutionService>();
        _productLineService = serviceProvider.GetService<IProductLineService>();
        _productProcessService= serviceProvider.GetService<IProductProcessService>();
        _userInfoService = serviceProvider.GetService<IUserInfoService>();
        _configuration = serviceProvider.GetService<IConfiguration>();
        requestModel = new ProductProcessRequestModel();
        lblSolutionId.Text = lineId;
        BindTreeView();

        SetTabPanel();
    }

    private void SetTabPanel()
    {
        this.DoubleBuffered = true;

    }

    /// <summary>
    /// Always builds a new form; the second argument is passed on as the constructor's lineId.
    /// </summary>
    public static FrmProcessMain CreateInstrance(ServiceProvider serviceProvider, string token)
    {
        frm = new FrmProcessMain(serviceProvider,token);
        return frm;
    }

    /// <summary>
    /// Does nothing if no user info is returned. For a line with LineId 12 and DeviceModeId 3 the
    /// Tag is "12;3". Selecting node 0 raises AfterSelect, which loads page 1 of that line; an
    /// empty list leaves the grid as it was.
    /// </summary>
    public async void BindTreeView()
    {
        var userinfo = await _userInfoService.GetUserInfo();
        if (userinfo != null)
        {
            token = userinfo.AccessToken;
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var list = await _productLineService.GetProductLineListAsync(httpClientFactory, token);
            treeLeft.Nodes.Clear();
            foreach (var item in list)
            {
                var treenode = new TreeNode();
                treenode.Tag = item.LineId + ";"+ item.DeviceModeId;
                treenode.Text = item.LineName;
                treeLeft.Nodes.Add(treenode);
            }
            treeLeft.Refresh();
            treeLeft.ExpandAll();
            if (treeLeft.Nodes.Count > 0)
            {
                var treenode = treeLeft.Nodes[0];
                treeLeft.SelectedNode = treenode;
            }

        }
    }

    /// <summary>
    /// Only refreshes the token; any failure goes to the log and the user sees nothing.
    /// </summary>
    private async void FrmSolutionMain_Load(object sender, EventArgs e)
    {
        try
        {
            var userinfo = await _userInfoService.GetUserInfo();
            if (userinfo != null)
            {
                token = userinfo.AccessToken;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// Index 0 of the Tag is the line id. The page is reset to 1 so a page number from the previous
    /// line is not sent for this one.
    /// </summary>
    private void treeLeft_AfterSelect(object sender, TreeViewEventArgs e)
    {
        treeLeft.SuspendLayout();
        var treenode = treeLeft.SelectedNode;        
        lblSolutionId.Text = treenode.Tag.ToString().Split(";")[0];
        requestModel.Page = 1;
        BindData();
        treeLeft.ResumeLayout();
    }

    private void treeLeft_DoubleClick(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// The button is hidden in the designer. On OK the tree is rebuilt, which selects the first
    /// node again and reloads its steps.
    /// </summary>
    private void btnNew_Click(object sender, EventArgs e)
    {
        ProductLineNewForm form = ProductLineNewForm.CreateInstrance(_serviceProvider, 0);
        form.StartPosition = FormStartPosition.CenterScreen;
        form.ShowDialog();
        if (form.DialogResult == DialogResult.OK)
        {
          BindTreeView();
        }
    }

    /// <summary>
    /// A search restarts at page 1. BindData reads the name filter itself from txtName.
    /// </summary>
    private void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            requestModel.Page = 1;
            BindData();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }

    }

    /// <summary>
    /// Does nothing without a selected node. Passes 0 as the process id and index 1 of the Tag as
    /// the device mode.
    /// </summary>
    private void btnAdd_Click(object sender, EventArgs e)
    {
        if (treeLeft.SelectedNode != null)
        {
            var lineId = lblSolutionId.Text;
            var treenode = treeLeft.SelectedNode; 

            ProductProcessNewForm form = ProductProcessNewForm.CreateInstrance(_serviceProvider, lineId, 0, treenode.Tag.ToString().Split(";")[1]);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                BindData();
            }
        }
    }

    /// <summary>
    /// Only empties the name box. The grid keeps its rows until the next search or page change.
    /// </summary>
    private void btnClear_Click(object sender, EventArgs e)
    {
        txtName.Text = "";
    }

    /// <summary>
    /// This is async void, so the try blocks in its callers cannot catch its errors; it logs them
    /// itself. An empty name is sent as "$$" and an empty label as LineId 0. A missing
    /// "DefalutPageSize" key converts to a page size of 0.
    /// </summary>
    private async void BindData()
    { 
        try
        {
            var userinfo = await _userInfoService.GetUserInfo();
            if (userinfo != null)
            {
                token = userinfo.AccessToken;
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var processName = txtName.Text;
                requestModel.ProcessName = processName == "" ? "$$" : processName;
                var lineId = lblSolutionId.Text;
                requestModel.LineId = !string.IsNullOrEmpty(lineId) ? Convert.ToInt32(lineId) : 0;
                requestModel.Token = token;
                requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                var listpaged = await _productProcessService.GetProductProcessPagedAsync(httpClientFactory, token, requestModel);
                // A reply for a line no longer selected is dropped, so a slow one cannot show its
                // steps under the line picked after it.
                if (lblSolutionId.Text != lineId) return;

                // The server's figures are copied back into requestModel, so the page the server
                // reports becomes the current page for the paging buttons.
                dtGridView.AutoGenerateColumns = false;
                dtGridView.DataSource = listpaged.Data;
                lblPageSize.Text = listpaged.PageSize.ToString();
                lblTotalPage.Text = listpaged.TotalPages.ToString();
                lblTotalCount.Text = listpaged.TotalItems.ToString();
                txtCurrentPage.Text = listpaged.PageIndex.ToString();
                requestModel.Page = listpaged.PageIndex;
                requestModel.PageSize = listpaged.PageSize;
                requestModel.TotalCount = listpaged.TotalItems;
                requestModel.TotalPages = listpaged.TotalPages;

            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// Reloads only when the current page is above 1.
    /// </summary>
    private void btnFirst_Click(object sender, EventArgs e)
    {
        try
        {
            int current = requestModel.Page;
            if (current != 1 && current > 0)
            {
                requestModel.Page = 1;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// Uses the same guard as First, so the page never goes below 1. For example, page 3 becomes
    /// page 2.
    /// </summary>
    private void btnPrev_Click(object sender, EventArgs e)
    {
        try
        {
            int current = requestModel.Page;
            if (current != 1 && current > 0)
            {
                requestModel.Page -= 1;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
    }

    /// <summary>
    /// Compares against TotalPages from the last load. For example, page 3 of 5 becomes page 4, and
    /// page 5 of 5 does nothing.
    /// </summary>
    private void btnNext_Click(object sender, EventArgs e)
    {
        try
        {
            int current = requestModel.Page;
            int totalpage = requestModel.TotalPages;
            if (current < totalpage)
            {
                requestModel.Page += 1;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }

    }

    /// <summary>
    /// Jumps to TotalPages; for example, page 2 of 7 becomes page 7. It does nothing when already
    /// on the last page.
    /// </summary>
    private void btnLast_Click(object sender, EventArgs e)
    {
        try
        {
            int current = requestModel.Page;
            int totalpage = requestModel.TotalPages;
            if (current < totalpage)
            {
                requestModel.Page = totalpage;
                BindData();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }

    }

    /// <summary>
    /// Empty text keeps the previous page but still reloads. BindData also writes this box, so a
    /// change made from code passes through here too.
    /// </summary>
    private void txtCurrentPage_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (!string.IsNullOrEmpty(txtCurrentPage.Text))
            {
                requestModel.Page = Convert.ToInt32(txtCurrentPage.Text);
            }
            BindData();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }

    }

    /// <summary>
    /// Only the digits 0–9 and backspace (char 8) reach the box; every other key is swallowed.
    /// </summary>
    private void txtCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
    {
        //屏蔽非法字符
        if (e.KeyChar != (char)8)
        {
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// The ProcessType column holds a number. It is shown as the display text of the matching
    /// ProcessType member.
    /// </summary>
    private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        if (dtGridView.Columns[e.ColumnIndex].Name == "Column3")
        {
            if (e.Value != null)
            {
                var typeName = EnumExtensionStruct<ProcessType>.GetFieldText(Convert.ToInt32(e.Value));
                e.Value = typeName;
            }
        }
    }

    /// <summary>
    /// Both buttons read the id from the hidden Id column, which is bound to ProcessId. Delete asks
    /// for confirmation first, reloads the same page on success, and shows nothing when the service
    /// returns false.
    /// </summary>
    private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
        if (dtGridView.Columns[e.ColumnIndex].Name == "btnEdit" && e.RowIndex >= 0)
        {
            var row = dtGridView.CurrentRow.Cells;
            int id = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);
            var lineId = lblSolutionId.Text;
            var treenode = treeLeft.SelectedNode;

            ProductProcessNewForm form = ProductProcessNewForm.CreateInstrance(_serviceProvider, lineId, id, treenode.Tag.ToString().Split(";")[1]);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                BindData();
            }
        }
        else if (dtGridView.Columns[e.ColumnIndex].Name == "btnDelete" && e.RowIndex >= 0)
        {
            int id = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);
            DialogResult dr = MessageBox.Show("确认删除吗？", "生产工序", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (dr == DialogResult.OK)
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var model = new ProductProcessDeletePostModel();
                model.ProcessId = id;
                var rst = await _productProcessService.DeleteProductProcessAsync(httpClientFactory, token, model);
                if (rst)
                {
                    MessageBox.Show("删除成功!", "提示");
                    BindData();
                }
            }
        }

    }

    /// <summary>
    /// Clearing the colours back to Empty lets the default highlight show while the tree has focus.
    /// </summary>
    private void treeLeft_Enter(Object sender, EventArgs e)
    {
        if (treeLeft.SelectedNode != null)
        {
            treeLeft.SelectedNode.BackColor = Color.Empty;
            treeLeft.SelectedNode.ForeColor = Color.Empty;
        }
    }

    /// <summary>
    /// With HideSelection off, the selected node would stay highlighted after focus leaves.
    /// Painting it in the tree's own colours makes it look unselected.
    /// </summary>
    private void treeLeft_Leave(Object sender, EventArgs e)
    {
        if (treeLeft.SelectedNode != null)
        {
            treeLeft.SelectedNode.BackColor = treeLeft.BackColor;
            treeLeft.SelectedNode.ForeColor = treeLeft.ForeColor;
        }
    }
    /// <summary>
    /// Brings each open form to the front in the order of Application.OpenForms, so the last one in
    /// that list ends up on top.
    /// </summary>
    private void FrmProcessMain_FormClosing(object sender, FormClosingEventArgs e)
    {
        var FormsCol = Application.OpenForms;
        foreach (Form formitem in FormsCol)
        {
            formitem.BringToFront();
        }
    }
}
