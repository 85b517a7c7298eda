/*
 * Shows a paged grid of orders for one month, with the months listed in a tree on the left.
 * Building the form calls BindTreeView, which fills the tree and selects the first month. That
 * selection fires AfterSelect, which stores the month in the hidden lblOrderMonth and calls
 * BindData. BindData builds the query from the order-number box, that month and the page held in
 * requestModel, then writes the paging numbers from each reply back into requestModel. The paging
 * buttons, search, edit, delete and new actions all change requestModel or the data and then call
 * BindData again.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Serilog;

namespace VELSANIA.DashCam.Order
{
    public partial class FrmOrderMain : Form
    {
        public readonly ServiceProvider _serviceProvider;

        private readonly IUserInfoService _userInfoService;

        private readonly IConfiguration _configuration;

        private readonly IOrderService _orderService;

        /// <summary>
        /// Holds the form most recently built by CreateInstrance; each call replaces it.
        /// </summary>
        private static FrmOrderMain frm;

        /// <summary>
        /// The one shared query for this form: every paging handler changes its Page before
        /// BindData sends it, and BindData overwrites its paging fields from each reply.
        /// </summary>
        private readonly OrderRequestModel requestModel;
        // Counts BindData calls; a reply is shown only for the newest one.
        private int bindCount;

        /// <summary>
        /// Access token of the signed-in user, refreshed from IUserInfoService by Load,
        /// BindTreeView and BindData, and read by the delete call.
        /// </summary>
        string token;

        public FrmOrderMain(ServiceProvider serviceProvider, string token)
        {
            // Runs first so that treeLeft and the other controls exist before BindTreeView uses
            // them.
            InitializeComponent();
            this._serviceProvider = serviceProvider;
            this._userInfoService = _serviceProvider.GetService<IUserInfoService>()!;
            this._configuration = _serviceProvider.GetService<IConfiguration>()!;
            this._orderService = _serviceProvider.GetService<IOrderService>()!;

            this.requestModel = new OrderRequestModel();

            // BindTreeView is async void, so the constructor returns before the months arrive.
            BindTreeView();

            SetTabPanel();
        }


        private void SetTabPanel()
        {
            // Double buffering cuts flicker when the grid and tree repaint.
            this.DoubleBuffered = true;
        }

        public static FrmOrderMain CreateInstrance(ServiceProvider serviceProvider, string token)
        {
            frm = new FrmOrderMain(serviceProvider, token);
            return frm;
        }

        /// <summary>
        /// When GetUserInfo returns null, the tree is left as it was and no orders load.
        /// </summary>
        public async void BindTreeView()
        {
            var user = await this._userInfoService.GetUserInfo();
            if (user != null)
            {
                token = user.AccessToken!;
                //绑定树状图
                var factory = _serviceProvider.GetService<IHttpClientFactory>()!;
                var orders = await this._orderService.GetOrderMonthAsync(factory, token);
                // Clearing first lets btnNew_Click call this again without leaving duplicate
                // months in the tree.
                this.treeLeft.Nodes.Clear();
                foreach (var order in orders)
                {
                    TreeNode tn = new TreeNode();
                    tn.Text = order.Month;
                    this.treeLeft.Nodes.Add(tn);
                }
                treeLeft.Refresh();
                treeLeft.ExpandAll();
                if (treeLeft.Nodes.Count != 0)
                {
                    var selectNode = treeLeft.Nodes[0];
                    // Setting SelectedNode raises AfterSelect, which loads the first page of
                    // orders for this month.
                    this.treeLeft.SelectedNode = selectNode;
                    // The highlight is undone by treeLeft_Enter when the tree gets focus.
                    selectNode.BackColor = Color.RoyalBlue;
                    treeLeft.Focus();
                }
            }
        }

        private async void OrderMainForm_Load(object sender, EventArgs e)
        {
            try
            {
                UserInfo? userinfo = await _userInfoService.GetUserInfo();
                if (userinfo != null)
                {
                    this.token = userinfo.AccessToken!;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void treeLeft_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                this.treeLeft.SuspendLayout();
                var selectedNode = this.treeLeft.SelectedNode;
                // The hidden label holds the selected month; BindData reads it as OrderDate.
                this.lblOrderMonth.Text = selectedNode.Text;
                // A new month always starts at page 1, whatever page the last month was on.
                requestModel.Page = 1;
                BindData();
                this.treeLeft.ResumeLayout();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Clears the custom node colours when the tree has focus, so the normal selection
        /// highlight shows.
        /// </summary>
        private void treeLeft_Enter(object sender, EventArgs e)
        {
            if (treeLeft.SelectedNode != null)
            {
                treeLeft.SelectedNode.BackColor = Color.Empty;
                treeLeft.SelectedNode.ForeColor = Color.Empty;
            }
        }

        private void treeLeft_Leave(object sender, EventArgs e)
        {
            if (treeLeft.SelectedNode != null)
            {
                // On leaving, the selected node takes the tree's own colours.
                treeLeft.SelectedNode.BackColor = treeLeft.BackColor;
                treeLeft.SelectedNode.ForeColor = treeLeft.ForeColor;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Searching restarts at page 1, so a new filter with fewer pages does not ask for
                // a page past its end.
                requestModel.Page = 1;
                BindData();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            var frm = OrderNewForm.CreateInstrance(_serviceProvider, 0);
            frm.StartPosition = FormStartPosition.CenterScreen;
            // OrderNewForm gets id 0 here and a row's Id when editing.
            frm.ShowDialog();
            if (frm.DialogResult == DialogResult.OK)
            {
                BindData();
                // Also rebuilds the month tree, which selects the first month again and so runs
                // another load through AfterSelect.
                BindTreeView();
            }

        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Only empties the box; the grid does not reload until Search or a page change.
            this.txtName.Text = "";
        }

        private async void BindData()
        {
            int bind = ++bindCount;
            try
            {
                var user = await this._userInfoService.GetUserInfo();
                if (user != null)
                {
                    token = user.AccessToken!;
                    //绑定表格数据
                    var factory = _serviceProvider.GetService<IHttpClientFactory>()!;

                    // An empty order-number box sends "$$" in its place.
                    this.requestModel.OrderNo = this.txtName.Text == "" ? "$$" : this.txtName.Text;
                    this.requestModel.OrderDate = this.lblOrderMonth.Text;
                    this.requestModel.Token = this.token;
                    // Convert.ToInt32 turns a missing key into 0.
                    this.requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                    var pageOrderData = await this._orderService.GetOrderPagedAsync(factory, token, requestModel);
                    // A reply to an older load is dropped, so it cannot show its page, or write its
                    // page number back, after a newer load was asked for.
                    if (bind != bindCount) return;

                    dtGridView.AutoGenerateColumns = false;
                    if (GlobalVars.onlyShowMyData == true)
                    {
                        // Filters only the rows of the page returned, comparing names without
                        // case; the page and total labels still show the server's counts.
                        dtGridView.DataSource = pageOrderData.Data.Where(t => t.CreatedBy.ToLower() == user.UserName.ToLower()).ToList();
                    }
                    else
                    {
                        dtGridView.DataSource = pageOrderData.Data;
                    }

                    //绑定分页数据
                    lblPageSize.Text = pageOrderData.PageSize.ToString();
                    lblTotalPage.Text = pageOrderData.TotalPages.ToString();
                    lblTotalCount.Text = pageOrderData.TotalItems.ToString();
                    // If the reply's page differs from the box, setting this text raises
                    // TextChanged, which calls BindData once more for the same page. The second
                    // reply leaves the text unchanged, so it stops there. For example, Next on
                    // page 1 loads page 2, sets the box to "2", and page 2 loads a second time.
                    txtCurrentPage.Text = pageOrderData.PageIndex.ToString();
                    // Taking Page, PageSize and the totals from the reply keeps the paging
                    // buttons' checks on the server's numbers.
                    requestModel.Page = pageOrderData.PageIndex;
                    requestModel.PageSize = pageOrderData.PageSize;
                    requestModel.TotalCount = pageOrderData.TotalItems;
                    requestModel.TotalPages = pageOrderData.TotalPages;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing when already on page 1, so no needless reload.
                if (requestModel.Page != 1 && requestModel.Page > 0)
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

        private void btnPrev_Click(object sender, EventArgs e)
        {
            try
            {
                if (requestModel.Page != 1 && requestModel.Page > 0)
                {
                    requestModel.Page = requestModel.Page - 1;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // TotalPages comes from the last reply; on the last page, for example page 5 of 5,
                // Next and Last do nothing.
                if (requestModel.Page < requestModel.TotalPages)
                {
                    requestModel.Page = requestModel.Page + 1;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            try
            {
                if (requestModel.Page < requestModel.TotalPages)
                {
                    requestModel.Page = requestModel.TotalPages;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void txtCurrentPage_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Text that is not a number makes Convert.ToInt32 throw; the catch logs it and no
                // reload happens.
                if (!string.IsNullOrEmpty(txtCurrentPage.Text))
                {
                    // Empty text keeps the current page and still reloads.
                    requestModel.Page = Convert.ToInt32(txtCurrentPage.Text);
                }
                BindData();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        private void txtCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Backspace and the digits 0 to 9 get through. Every other key is dropped.
            if (e.KeyChar != (char)Keys.Back && !(e.KeyChar >= '0' && e.KeyChar <= '9'))
            {
                e.Handled = true;
            }
        }

        private void dtGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex of -1 is the header row, so clicks there are ignored.
            if (dtGridView.Columns[e.ColumnIndex].Name == "btnEdit" && e.RowIndex >= 0)
            {
                // Reads the hidden Id column of the current row, which the click has made current.
                int Id = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);
                var newFrm = OrderNewForm.CreateInstrance(_serviceProvider, Id);
                newFrm.StartPosition = FormStartPosition.CenterScreen;
                newFrm.ShowDialog();
                if (newFrm.DialogResult == DialogResult.OK)
                {
                    // Only the grid reloads after an edit; the month tree is kept.
                    BindData();
                }
            }
            if (dtGridView.Columns[e.ColumnIndex].Name == "btnDelete" && e.RowIndex >= 0)
            {
                var id = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);
                if (MessageBox.Show("确认删除吗？", "订单", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    var factory = _serviceProvider.GetService<IHttpClientFactory>()!;
                    var requestDeleteModel = new OrderDeletePostModel()
                    {
                        Id = id
                    };
                    // On a false result nothing is shown and the grid keeps the row.
                    if (await _orderService.DeleteOrderAsync(factory, token, requestDeleteModel))
                    {
                        MessageBox.Show("删除成功!", "提示");
                        BindData();
                    }
                }
            }
        }

        private void FrmOrderMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Brings each open form forward in OpenForms order, so the last one in the list ends
            // on top.
            foreach (var item in Application.OpenForms)
            {
                ((Form)item).BringToFront();
            }
        }
    }
}
