/*
 * Scans nearby WiFi networks on a timer, shows them per adapter in an owner-drawn tree, and posts
 * a pass/fail result to the production service for each network that keeps a strong enough signal.
 * The station parameters come from the process record at load: the SSID prefix used to filter
 * scans and the dBm threshold that a reading must reach. Each timer tick takes a snapshot through
 * WifiApi and then rebuilds the tree. Readings at or above the threshold add up per SSID in
 * DevWifiList, and the third one triggers SaveData. A second timer pages through the stored
 * results in the grid via BindData, and the pager buttons move requestModel.Page before calling it
 * again.
 */
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using VELSANIA.DashCam.Production;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WifiScan
{
    public partial class scanwifiForm : Form
    {
        /// <summary>
        /// Services are resolved once in the constructor from the passed provider; GetService
        /// returns null for any service that is not registered, so a missing registration only
        /// shows up when that field is first used.
        /// </summary>
        private readonly ServiceProvider _serviceProvider;
        private readonly IOrderService _orderService;
        private readonly ISolutionService _solutionService;
        private readonly IProductProcessService _productProcessService;
        private readonly IUserInfoService _userInfoService;
        private readonly IProductService _productService;
        private readonly IProductMesService _productMesService;
        private readonly ITestResultService _testResultService;
        private readonly ILocalTestResultService _localTestResultService;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// One request object is kept for the life of the form so the page position returned by the
        /// last BindData call is what the pager buttons step from.
        /// </summary>
        private readonly ProductMesRequestModel requestModel;
        private string token;
        private string orderId;
        private string processId;
        /// <summary>
        /// Holds the most recent instance made by CreateInstrance; FormClosing sets it back to
        /// null.
        /// </summary>
        private static scanwifiForm frm;
        /// <summary>
        /// Set from the process record's Param2 on load; any non-zero integer gives true.
        /// </summary>
        private bool iswithOrder = false;
        private int dofindwificount;
        public scanwifiForm(ServiceProvider serviceProvider, string orderIds, string processIds)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _orderService = _serviceProvider.GetService<IOrderService>();
            _solutionService = _serviceProvider.GetService<ISolutionService>();
            _productProcessService = _serviceProvider.GetService<IProductProcessService>();
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _productService = _serviceProvider.GetService<IProductService>();
            _testResultService = _serviceProvider.GetService<ITestResultService>();
            _localTestResultService = _serviceProvider.GetService<ILocalTestResultService>();
            _configuration = _serviceProvider.GetService<IConfiguration>();
            _productMesService = _serviceProvider.GetService<IProductMesService>();
            orderId = orderIds;
            processId = processIds;
            requestModel = new ProductMesRequestModel();
        }
        /// <summary>
        /// Builds a new form every call and overwrites the static reference, so callers always get
        /// the freshly made instance.
        /// </summary>
        public static scanwifiForm CreateInstrance(ServiceProvider serviceProvider, string orderIds, string processIds)
        {
            frm = new scanwifiForm(serviceProvider, orderIds, processIds);
            frm.StartPosition = FormStartPosition.CenterScreen;
            return frm;
        }

        // get (or create) tree node for the specified WiFi device
        private TreeNode GetNodeFor(WifiDevice dev)
        {
            // Device nodes are matched by object reference against the Tag, so a WifiDevice
            // instance that is not the same object gets a new node.
            foreach (TreeNode node in tvTree.Nodes)
            {
                if (dev == node.Tag) return node; // found device node, return
            }

            // plugging in a new device, create it's corresponding node
            TreeNode nnew = tvTree.Nodes.Add(dev.Name);
            nnew.Tag = dev;
            return nnew;
        }

        // get (or create) tree node for the specified WiFi network
        private TreeNode GetNodeFor(Wifi wifi, TreeNodeCollection nodes)
        {
            // Every child node's Tag is cast to Wifi, so this expects only network nodes under a
            // device node.
            foreach (TreeNode node in nodes)
            {
                // Networks are matched by BSSID rather than by reference because each snapshot
                // yields new Wifi objects for the same access point.
                if (wifi.BSSID == ((Wifi)node.Tag).BSSID)
                {
                    // found the wifi node, the actual object may
                    // have been updated so replace it to have
                    // latest signal/channel/security encryption state

                    node.Tag = wifi;
                    return node;
                }
            }

            // didn't find the wifi node, create one with text but no image
            TreeNode newnode = nodes.Add(wifi.DisplayName);
            newnode.Tag = wifi;
            return newnode;
        }

        // get wifi network nodes for all plugged wifi devices
        private TreeNode[] GetNodesFor(Wifi wifi)
        {
            // Walks every device node, so a network seen by two adapters returns two nodes.
            List<TreeNode> lstNodes = new List<TreeNode>();
            foreach (TreeNode dev in tvTree.Nodes)
            {
                foreach (TreeNode net in dev.Nodes)
                {
                    if (wifi.BSSID == ((Wifi)net.Tag).BSSID)
                    {
                        lstNodes.Add(net);
                    }
                }
            }
            return lstNodes.ToArray();
        }

        // windows message processing
        protected override void WndProc(ref Message m)
        {
            // Returning without calling the base skips background erasing for the form.
            if (m.Msg == 0x14) return; // WM_ERASEBKGND
            base.WndProc(ref m);
        }

        /// <summary>
        /// Pass threshold in dBm; replaced by Param3 on load or by the settings box on refresh.
        /// Readings are negative, so with a threshold of -50 a reading of -45 qualifies and -55
        /// does not.
        /// </summary>
        private float wifidb = 70;
        /// <summary>
        /// SSID prefix handed to both WifiApi.Snapshoot and WifiDevice.Networks to filter the scan.
        /// </summary>
        private string wifipre = "";
        /// <summary>
        /// Keyed by SSID, so two access points sharing one SSID feed the same running count and
        /// sum.
        /// </summary>
        private Dictionary<string, DevWifi> DevWifiList = new Dictionary<string, DevWifi>();
        /// <summary>
        /// Posts one result for the SSID and returns true only when a user is logged in and the
        /// service reports success; a failed post shows a short auto-closing message and returns
        /// false so PopulateTree retries on a later qualifying reading.
        /// </summary>
        private async Task<bool> SaveData(DevWifi dev)
        {


            UserInfo user = await _userInfoService.GetUserInfo();
            if (user != null)
            {
                token = user.AccessToken;
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var res = new wifitestResult();
                res.名称 = dev.SSID;
                // Average of the qualifying readings: for -48, -45 and -42 the sum -135 over a
                // count of 3 gives -45.
                res.信号量 = (dev.Signal / dev.testcout);
                var b = false;
                // The same threshold that admitted the readings decides pass, compared against the
                // average.
                if (res.信号量 >= wifidb)
                {
                    b = true;
                }
                // The SSID is sent as ProductId and the order id is converted here, so a
                // non-numeric orderId throws out of this method.
                var model = new ProducMesPostModel()
                {
                    OrderId = Convert.ToInt32(orderId),
                    BarCode = "无",
                    ProductId = dev.SSID,
                    IsPass = b,//测试结果
                    ProcessId = processId,//工序Id
                    Result = JsonConvert.SerializeObject(res)//测试结果
                };
                var res1 = await _productMesService.CreateOrEditMesAsync(httpClientFactory, token, model);

                if (res1)
                {
                    return true;
                }
                else
                {
                    AutoClosingMessageBox.Show("添加失败!", "提示", 1500);
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        // populate tree with discovered wifi networks
        private async void PopulateTree()
        {
            // Nothing is changed when no adapter is listed, so the tree keeps its last contents.
            if (WifiDevice.List().Count > 0)
            {
                // we will add any new nodes at the end,
                // and attempt to delete any non-existing ones
                tvTree.BeginUpdate();
                // Starts with every existing device node; each device still reported is removed
                // from this list, and whatever remains is deleted after the loop.
                ArrayList nodesToDelete = new ArrayList(tvTree.Nodes);

                // update entires for all (unplugged) devices
                foreach (WifiDevice dev in WifiDevice.List())
                {
                    // get device node, create if first seen
                    TreeNode devnode = GetNodeFor(dev);
                    bool wasEmpty = (devnode.Nodes.Count == 0);
                    nodesToDelete.Remove(devnode);

                    // Strongest signals first, so nodes created in this pass appear in that order.
                    var networks = dev.Networks(wifipre).OrderByDescending(o => o.Signal).ToArray();
                    // add/update all network nodes
                    ArrayList disabledNetNodes = new ArrayList(devnode.Nodes);
                    foreach (Wifi net in networks)
                    {
                        // Runs for each network, so the label ends up showing the count for the
                        // last device processed.
                        label3.Text = "dbm信号强度负数绝对值越小越好:" + networks.Count().ToString();
                        // get wifi node, create if first seen
                        TreeNode netnode = GetNodeFor(net, devnode.Nodes);
                        if (netnode.Text != net.DisplayName) netnode.Text = net.DisplayName;

                        // Maps the signal to an icon: above -60 gives image 1, above -70 gives 2,
                        // anything else 3; for example -65 gives 2.
                        var imgIdx = (net.Signal > -60 ? 1 : (net.Signal > -70 ? 2 : 3));
                        netnode.ImageIndex = netnode.SelectedImageIndex = imgIdx;
                        disabledNetNodes.Remove(netnode);
                        // Only readings at or above the threshold are counted; weaker scans leave
                        // an SSID's count unchanged.
                        if (net.Signal >= wifidb)
                        {
                            if (DevWifiList.ContainsKey(net.SSID))
                            {
                                DevWifi d = DevWifiList.GetValueOrDefault(net.SSID);
                                d.testcout = d.testcout + 1;
                                d.Signal = d.Signal + net.Signal;
                                // A new SSID starts at count 1, so the third qualifying tick
                                // reaches 3 and calls SaveData; after a failed save every later
                                // qualifying tick tries again until isadd is set.
                                if (d.testcout >= 3)
                                {
                                    if (!d.isadd)
                                    {
                                        // The await hands control back to the message loop, so the
                                        // rest of this loop, including EndUpdate, resumes only
                                        // after the post completes.
                                        if (await SaveData(d))
                                        {
                                            d.isadd = true;
                                        }
                                    }
                                }

                            }
                            else
                            {
                                DevWifi d = new DevWifi();
                                d.Signal = net.Signal;
                                d.SSID = net.SSID;
                                d.testcout = 1;
                                DevWifiList.Add(net.SSID, d);

                            }
                        }


                    }
                    foreach (TreeNode nodToDel in disabledNetNodes)
                    {
                        tvTree.Nodes.Remove(nodToDel);
                    }

                    // auto-expand devices that becomes active after having no networks
                    if (wasEmpty && devnode.Nodes.Count > 0) devnode.Expand();
                }

                // remove any remaining non-existing device nodes
                foreach (TreeNode node in nodesToDelete)
                {
                    tvTree.Nodes.Remove(node);
                }

                tvTree.EndUpdate();
            }
        }
        // make a panel show details of specified wifi network
        private void ShowWifi(Wifi w)
        {
            // Only stores the network on the panel's Tag; nothing else in this form reads it back.
            pwinfo.Tag = w;
        }

        // update the state of the tree node for given network to match visibility
        private void UpdateNode(Wifi w)
        {
            if (w == null) return;
            foreach (TreeNode node in GetNodesFor(w))
            {
                // State image -1 means none is drawn by tvTree_DrawNode; index 5 is the hidden
                // icon.
                node.StateImageIndex = (w.Conf.Visible ? -1/*none*/ : 5/*hidden*/);
            }
        }
        #region 事件
        private void WifiTimer_Tick(object sender, EventArgs e)
        {
            // The snapshot must come before PopulateTree, which reads the adapters and networks it
            // produced.
            WifiApi.Snapshoot(wifipre);
            PopulateTree();
        }

        private void tvTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tvTree.SelectedNode == null) return; // auto-deselected, ignore
            ShowWifi(tvTree.SelectedNode.Tag as Wifi);
        }

        private void cbVisible_CheckedChanged(object sender, EventArgs e)
        {
        }
        // toggle visibility for double clicked network node
        private void tvTree_DoubleClick(object sender, EventArgs e)
        {
            if (tvTree.SelectedNode == null) return; // double-clicked outside any node, ignore
            Wifi w = tvTree.SelectedNode.Tag as Wifi;
            if (w == null) return; // device node selected, ignore

            w.Conf.Visible = !w.Conf.Visible;
            UpdateNode(w);
        }
        // toggle visibility when spacebar pressed for network node
        private void tvTree_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != ' ') return; // not a spacebar key
            if (tvTree.SelectedNode == null) return; // no node selected, ignore
            Wifi w = tvTree.SelectedNode.Tag as Wifi;
            if (w == null) return; // device node selected, ignore

            w.Conf.Visible = !w.Conf.Visible;
            UpdateNode(w);
        }
        //定义tag字体
        Font tagFont = new Font("Helvetica", 7, FontStyle.Bold);
        // custom tree node drawing
        private void tvTree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // if no images then draw nothing
            if (imageListDevices.Images.Count == 0) { return; }

            // get wifi node instance
            Wifi w = e.Node.Tag as Wifi;
            if (w != null)
            {
                // get node state
                bool selected = ((e.State & TreeNodeStates.Focused) != 0);

                // color for the kind of band it is (2.4ghz/5ghz)
                using (Brush bandBrush = new SolidBrush(w.Conf.Color))
                // setup brushes for non-selected/selected nodes
                using (Brush brushBack = new SolidBrush(selected ? SystemColors.Highlight : tvTree.BackColor))
                using (Brush brushFore = new SolidBrush(selected ? SystemColors.HighlightText : tvTree.ForeColor))
                {
                    // initialize graphics for overdraw text
                    Font txtFont = e.Node.NodeFont ?? tvTree.Font; // default font or modified

                    // do custom draw for this tree node
                    e.Graphics.FillRectangle(brushBack, e.Bounds); // fill in the background

                    // set correct text location
                    int x = e.Bounds.X + 10;
                    // Layout for the tree's 60-pixel rows: the state icon sits at X+10, the signal
                    // icon at X+18, the name at X+54 one pixel down, and the dBm line at X+59
                    // thirty pixels below the name.
                    int y = e.Bounds.Y;
                    if (e.Node.StateImageIndex >= 0) // draw visible/invisible
                    {
                        e.Graphics.DrawImage(
                            imageListDevices.Images[e.Node.StateImageIndex],
                            x, y + 8, 17, 17);
                    }

                    x += 8; // node image

                    imageListDevices.Draw(e.Graphics, x, y, e.Node.ImageIndex);

                    x += 27; // row padding
                    y = y + 1;//名称加上下偏移一像素
                    x += 9; // band icon

                    e.Graphics.DrawString(e.Node.Text, txtFont, brushFore, x, y); // network name
                    x += 5;//dbm文字x坐标偏移
                    y += 30; // location for signal strength/encryption state

                    e.Graphics.DrawString(
                        String.Format("dBm: {0}", w.Signal), // dbm:-XX
                        tagFont, brushFore, x, y);
                    return;
                }
            }
            // Device nodes and any node without a Wifi tag fall back to the control's own drawing.
            e.DrawDefault = true; // not a wifi net node
        }
        #endregion

        /// <summary>
        /// Fetches the current page of stored results and copies paging data back into
        /// requestModel, so the pager buttons compare against the server's page index and total
        /// pages; any exception is logged and the grid keeps its old data.
        /// </summary>
        private async void BindData()
        {
            try
            {
                UserInfo user = await _userInfoService.GetUserInfo();
                if (user != null)
                {
                    token = user.AccessToken;
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    // int.Parse throws when orderId is null or not numeric. Such an exception is
                    // caught and logged at the end of BindData.
                    requestModel.OrderId = int.Parse(orderId);
                    requestModel.ProductId = "$$";
                    requestModel.BarCode = "$$";
                    // An empty process id is sent as 0 instead of failing.
                    requestModel.ProcessId = !string.IsNullOrEmpty(processId) ? Convert.ToInt32(processId) : 0;
                    requestModel.Token = token;
                    // Page size is reread from configuration on every call; a missing key converts
                    // to 0.
                    requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                    var resModel = await _productMesService.GetProductMesPagedAsync(httpClientFactory, requestModel);
                    dataGridView1.AutoGenerateColumns = false;
                    dataGridView1.DataSource = resModel.Data;
                    // The server's answer overrides the requested page, so an out-of-range request
                    // is corrected here.
                    requestModel.Page = resModel.PageIndex;
                    requestModel.PageSize = resModel.PageSize;
                    requestModel.TotalCount = resModel.TotalItems;
                    requestModel.TotalPages = resModel.TotalPages;
                    lblPageSize.Text = resModel.PageSize.ToString();
                    lblTotalPage.Text = resModel.TotalPages.ToString();
                    lblTotalCount.Text = resModel.TotalItems.ToString();
                    txtCurrentPage.Text = resModel.PageIndex.ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private async void scanwifiForm_Load(object sender, EventArgs e)
        {

            // If no user is logged in the token stays as it was, which is null on first load, and
            // is still passed to the process lookup.
            UserInfo user = await _userInfoService.GetUserInfo();
            if (user != null)
            {
                token = user.AccessToken;
            }
            var httpClientFactory1 = _serviceProvider.GetService<IHttpClientFactory>();
            var processModel = await _productProcessService.GetProductProcessDetailAsync(httpClientFactory1, token, Convert.ToInt32(processId));
            if (processModel != null)
            {
                // Assignments run in order and stop at the first failure: if Param3 is not a
                // number, the prefix is already set but the threshold keeps its previous value and
                // the boxes are not updated.
                try
                {
                    wifipre = processModel.Param1;
                    wifidb = float.Parse(processModel.Param3);
                    iswithOrder = Convert.ToBoolean(int.Parse(processModel.Param2));
                    textBoxwifi.Text = wifipre;
                    textBoxWifiDB.Text = processModel.Param3;
                } catch (Exception) { }
               
            }
            try
            {
                WinAPI.SetProcessDPIAware();
            }
            catch
            {
                // probably running Win7 or pre-Vista
            }

            // First scan and grid load run right away instead of waiting for the first timer
            // ticks.
            WifiApi.Snapshoot(wifipre);
            PopulateTree();
            BindData();
        }

        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Applies only to the pass column and to data rows; header cells have a negative row
            // index.
            if (dataGridView1.Columns[e.ColumnIndex].Name == "ispass" && e.RowIndex >= 0)
            {
                string formattedValue2 = "";
                // A value of 1, including a boolean true converted to 1, shows green; 0 shows red;
                // any other value shows an empty cell in red.
                if (Convert.ToInt32(e.Value) == 0)
                {
                    formattedValue2 = "不通过";
                }
                else if (Convert.ToInt32(e.Value) == 1)
                {
                    formattedValue2 = "通过";
                }
                e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                e.Value = formattedValue2;
            }
        }

        private void refreshtimer_Tick(object sender, EventArgs e)
        {
            BindData();
        }

        private void scanwifiForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping and clearing both timers keeps ticks from running scans or requests while
            // the form is being torn down.
            if (refreshtimer != null)
            {
                refreshtimer.Stop();
                refreshtimer = null;
            }
            if (WifiTimer != null)
            {
                WifiTimer.Stop();
                WifiTimer = null;
            }
            // Clears the static reference so a later CreateInstrance call starts from a new form.
            frm = null;
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            try
            {
                // Together these mean the page must be above 1; from page 3 this requests page 2.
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

        private void btnFirst_Click(object sender, EventArgs e)
        {
            try
            {
                // Skipped on page 1 so no request is made when already at the start.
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

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Only moves when below the last page known from the previous BindData; from page
                // 4 of 5 this requests page 5.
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

        /// <summary>
        /// Applies the settings boxes: the interval, then the prefix, then the threshold.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // The timer is disabled before parsing; if the interval text is not a number the
                // exception skips re-enabling it, so scanning stops until a valid value is
                // applied.
                WifiTimer.Enabled = false;
                WifiTimer.Interval = int.Parse(textBox1.Text);
                WifiTimer.Enabled = true;
                wifipre = textBoxwifi.Text;
                // A bad threshold leaves the new interval and prefix in place and keeps the old
                // threshold.
                wifidb = float.Parse(textBoxWifiDB.Text);
            }
            catch (Exception)
            {
                MessageBox.Show("请输入正确的字符");
            }
            // Runs even after a parse error, so the tree refreshes with whatever settings took
            // effect.
            WifiApi.Snapshoot(wifipre);
            PopulateTree();
        }
    }
}
