/*
 * Finds dash-cam devices on the local network and records barcodes for the products of one order.
 * A device is found by sending an HTTP request to an IP address and reading a device ID out of the
 * reply. The constructor starts three asynchronous loads. These fetch the process parameters, the
 * order's first page of barcoded products, and the order itself. Loading the order sets the shared
 * GlobalVars scan settings and then starts getDeviceIDCMD. That method picks one of two scans: the
 * list scan (EnumListIP) probes GlobalVars.deviceIPlist, and the range scan (EnumComputers) probes
 * an address range read from configuration. Each probe runs getDeviceID, which passes any device
 * it finds back to the form's thread with BeginInvoke. The static frm is set by CreateInstrance
 * and cleared on close, and the scan loops stop when it is null.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Xml;

namespace VELSANIA.DashCam.Production
{
    public partial class ProducScanForm : Form,IMessageReceiver
    {
        private readonly ServiceProvider _serviceProvider;


        private readonly IOrderService _orderService;
        private readonly ISolutionService _solutionService;
        private readonly IProductProcessService _productProcessService;
        private readonly IUserInfoService _userInfoService;
        private readonly IProductService _productService;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Holds paging state between calls. BindData sends it and writes back the page index, size
        /// and totals from the reply, and the paging handlers change Page before they rebind.
        /// </summary>
        private readonly ProductRequestModel requestModel;
        private string token;
        /// <summary>
        /// Scan loops and getDeviceID go on only while this is non-null. An instance built without
        /// CreateInstrance leaves it null, so no scan runs for that instance.
        /// </summary>
        private static ProducScanForm frm;
        /// <summary>
        /// Counts probes started by getDeviceID since EnumComputers last reset it to 0. In range
        /// mode, reaching ScamNum makes a finished probe start another pass.
        /// </summary>
        private int pingcount;
        private string localIP;
        private string orderNO;
        /// <summary>
        /// A BindingList bound to ipGridView. Entries are added and edited by updatelist and
        /// updateBarNo, which are posted to the form's thread with BeginInvoke.
        /// </summary>
        IList<LocalDevice> listdevice = new BindingList<LocalDevice>();
        /// <summary>
        /// Filled by ipArea. ipAd is the first three octets with a trailing dot, ScamIPStart is the
        /// fourth octet, and ScamNum is how far past the start the range scan goes.
        /// </summary>
        private string ipAd = "";
        private string ScamIP = "";
        private int ScamNum = 10;
        private bool stopScam = false;
        private int ScamIPStart = 0;
        /// <summary>
        /// Picks the reply parser in GetDeviceIDAsync. It stays ByText until BindOrder copies the
        /// solution's FetchType into it.
        /// </summary>
        private int ifetchType = Convert.ToInt32(FetchType.ByText);


        /// <summary>
        /// True means probe the shared GlobalVars.deviceIPlist; false means probe the configured
        /// range and keep rescanning. BindOrder sets it from the solution's scan type.
        /// </summary>
        private Boolean IsSocketScam = true;

        /// <summary>
        /// processId must be numeric text, because QueryProcessModel converts it with
        /// Convert.ToInt32. The two parameters stay empty unless that lookup returns a model, and
        /// they are passed as-is to every ProductNewForm.
        /// </summary>
        private string processId = "";
        private string processParam1 = "";
        private string processParam2 = "";
        /// <summary>
        /// lblOrderId.Text must be set before BindData and BindOrder run, since both read the order
        /// id from it. The three async calls are not awaited, so each one continues on its own
        /// after its own awaits.
        /// </summary>
        public ProducScanForm(ServiceProvider serviceProvider, string orderId, string processName, string vprocessId)
        {
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _orderService = serviceProvider.GetService<IOrderService>();
            _solutionService = serviceProvider.GetService<ISolutionService>();
            _productProcessService = serviceProvider.GetService<IProductProcessService>();
            _userInfoService = serviceProvider.GetService<IUserInfoService>();
            _productService = serviceProvider.GetService<IProductService>();
            _configuration = serviceProvider.GetService<IConfiguration>();
            requestModel = new ProductRequestModel();
            lblOrderId.Text = orderId;
            ipAd = ipArea();
            processId = vprocessId;
            QueryProcessModel();
            BindData();
            BindOrder();

        }
        /// <summary>
        /// Gets the session token first, then loads the process detail for processId. If there is
        /// no session, or the lookup returns null, the parameters keep their previous values.
        /// </summary>
        private async void QueryProcessModel()
        {
            var sesison = await _userInfoService.GetUserInfo();
            if (sesison != null)
            {
                token = sesison.AccessToken;
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var model=await _productProcessService.GetProductProcessDetailAsync(httpClientFactory, token, Convert.ToInt32(processId));
                if(model!=null)
                {
                    processParam1=model.Param1;
                    processParam2=model.Param2;
                }
            }
        }
        /// <summary>
        /// Stores the new form in the static frm, which the scanning code checks before probing or
        /// posting results.
        /// </summary>
        public static ProducScanForm CreateInstrance(ServiceProvider serviceProvider,string orderId, string processName, string processId)
        {
            frm = new ProducScanForm(serviceProvider, orderId, processName, processId);
            return frm;
        }

        /// <summary>
        /// Gets a fresh token and rebinds the product page when the form is shown. A failure is
        /// logged with its message only.
        /// </summary>
        private async void ProudctionMesForm_Load(object sender, EventArgs e)
        {

            try
            {
                var sesison = await _userInfoService.GetUserInfo();
                if (sesison != null)
                {
                    token = sesison.AccessToken;
                    BindData();
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }

        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                BindData();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }

        }
        private void btnClear_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Loads one page of the order's products that already have barcodes. The page comes from
        /// requestModel.Page, so navigation is kept across rebinds. The reply's page index, size
        /// and totals are copied into both the labels and requestModel, and later paging checks
        /// rely on those values.
        /// </summary>
        private async void BindData()
        {
            var sesison = await _userInfoService.GetUserInfo();
            if (sesison != null)
            {
                token = sesison.AccessToken;
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                string orderNo = lblOrderId.Text;
                requestModel.OrderId = !string.IsNullOrEmpty(orderNo)? orderNo : "";
                requestModel.Token = token;
                // A missing DefalutPageSize key makes Convert.ToInt32 of null return 0. The size
                // in the reply then replaces this value a few lines later.
                requestModel.PageSize = Convert.ToInt32(_configuration["DefalutPageSize"]);
                var data = await _productService.GetProductHasBarcodePagedAsync(httpClientFactory, token, requestModel);

                dtGridView.AutoGenerateColumns = false;
                dtGridView.DataSource = data.Data;

                lblPageSize.Text = data.PageSize.ToString();
                lblTotalPage.Text = data.TotalPages.ToString();
                lblTotalCount.Text = data.TotalItems.ToString();
                txtCurrentPage.Text = data.PageIndex.ToString();
                requestModel.Page = data.PageIndex;
                requestModel.PageSize = data.PageSize;
                requestModel.TotalCount = data.TotalItems;
                requestModel.TotalPages = data.TotalPages;
            }


        }
        /// <summary>
        /// Does nothing when the order id is empty or "0". Otherwise it loads the order, then the
        /// order's device mode, then that mode's solution, each lookup using the result of the one
        /// before. It sets the shared scan settings from the solution and starts device discovery.
        /// </summary>
        private async void BindOrder()
        {
            if (!string.IsNullOrEmpty(lblOrderId.Text) && lblOrderId.Text != "0")
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var id = Convert.ToInt32(lblOrderId.Text);
                var detail = await _orderService.GetOrderDetailAsync(httpClientFactory, token, id);
                if (detail != null)
                {
                    orderNO = detail.OrderNo;
                    lblOrderNo.Text = detail.OrderNo;
                    this.Text = lblOrderNo.Text + "订单设备录入";
                    var device =await _solutionService.GetDeviceModeDetailAsync(httpClientFactory, token, detail.DeviceModeId);
                    var sol= await _solutionService.GetSolutionDetailAsync(httpClientFactory, token, device.SolutionId);
                    GlobalVars.conncettype = sol.ConnectType;
                    GlobalVars.FetchType = sol.FetchType;
                    GlobalVars.scamtype= sol.ScamType;
                    // This private copy is the value GetDeviceIDAsync reads, not
                    // GlobalVars.FetchType.
                    ifetchType=sol.FetchType;
                    // For the PC scan type the shared IP list is cleared so stale entries
                    // from an earlier order are not probed.
                    if (GlobalVars.scamtype == Convert.ToInt32(ScamType.ByPCScam))
                    {
                        GlobalVars.deviceIPlist.Clear();
                    }
                    if (GlobalVars.scamtype == Convert.ToInt32(ScamType.BySocket))
                    {
                        IsSocketScam = true;
                    }
                    else
                    {
                        IsSocketScam = false;
                    }
                    getDeviceIDCMD();

                }
            }
        }
        /// <summary>
        /// Skips the reload when already on page 1, or when Page is still 0 because no page has
        /// loaded yet.
        /// </summary>
        private void btnFirst_Click(object sender, EventArgs e)
        {
            try
            {
                if (requestModel.Page != 1 && requestModel.Page > 0)
                {
                    requestModel.Page = 1;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Same guard as btnFirst_Click, so Page never drops below 1.
        /// </summary>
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
                Serilog.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// TotalPages comes from the last BindData reply. For example, on page 3 of 3 nothing
        /// happens.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                if (requestModel.Page < requestModel.TotalPages)
                {
                    requestModel.Page = requestModel.Page + 1;
                    BindData();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Jumps straight to the last page reported by the last reply.
        /// </summary>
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
                Serilog.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Empty text keeps the current Page but still rebinds. Non-numeric text, such as pasted
        /// letters, makes Convert.ToInt32 throw, and the exception is logged.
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
                Serilog.Log.Error(ex.Message);
            }
        }
        /// <summary>
        /// Lets only backspace and the ASCII digits 0 to 9 (codes 48 to 57) through. Every other
        /// key is swallowed by setting Handled.
        /// </summary>
        private void txtCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Back)
            {

            }
            else
            {
                if (e.KeyChar >= 48 && e.KeyChar <= 57)
                {

                }
                else
                {
                    e.Handled = true;
                }
            }
        }


        /// <summary>
        /// Reacts only to the delete button column on data rows, because RowIndex is -1 for the
        /// header. The product id comes from the hidden Id column of the current row. The grid is
        /// reloaded only when the service reports success, and a failed delete shows no message.
        /// </summary>
        private async void dtGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dtGridView.Columns[e.ColumnIndex].Name == "btnDelete" && e.RowIndex >= 0)
            {
                var rows = dtGridView.CurrentRow.Cells;
                var id = Convert.ToInt32(dtGridView.CurrentRow.Cells["Id"].Value);
                if (MessageBox.Show("确认删除吗？", "订单产品", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    var m = new ProductDeletePostModel
                    {
                        Id = id
                    };
                    var b = await _productService.DeleteProductAsync(httpClientFactory, token, m);
                    if (b)
                    {
                        MessageBox.Show("删除成功!", "提示");
                        BindData();
                    }
                }
            }

        }

        /// <summary>
        /// orderNO is set only once BindOrder has loaded the order, so refresh does nothing before
        /// that.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if(!string.IsNullOrEmpty(orderNO))
            {
                getDeviceIDCMD();
            }


        }
        /// <summary>
        /// Indexes into GlobalVars.deviceIPlist directly, so Count is read again on every pass and
        /// addresses added during the scan are still reached. Because getDeviceID is async void,
        /// the Task.Run finishes when getDeviceID reaches its first await, not when the reply
        /// arrives. The 500 ms delay therefore only spaces out when probes start.
        /// </summary>
        private async void EnumListIP()
        {

            try
            {
                for (int i = 0; i < GlobalVars.deviceIPlist.Count; i++)
                {
                    if(frm==null)
                    {
                        break;
                    }
                    var pingIP = GlobalVars.deviceIPlist[i];
                    if (pingIP != localIP && !TestIPList.ContainsKey(pingIP))
                    {
                        // This loop runs on a pool thread, so the label is updated through
                        // BeginInvoke.
                        label1.BeginInvoke(new MethodInvoker(() => label1.Text = "正在扫描IP:" + pingIP));
                        await Task.Run(() =>
                        {
                            getDeviceID(pingIP);
                            return Task.CompletedTask;
                        });

                        await Task.Delay(500);
                    }
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                Console.WriteLine("Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Resets the probe counter and the in-flight set, then probes ipAd plus each number from
        /// ScamIPStart to ScamIPStart + ScamNum, both ends included. For example, a start of 100
        /// with ScamNum 10 probes .100 through .110, which is 11 addresses. The local address and
        /// any address already in flight are skipped.
        /// </summary>
        private async void EnumComputers()
        {
            pingcount = 0;
            TestIPList.Clear();
            try
            {


                for (int i = ScamIPStart; i <= ScamIPStart + ScamNum; i++)
                {
                    // frm is set to null when the form closes, and stopScam is set while barcodes
                    // are being entered; either stops this loop early.
                    if (frm == null || stopScam)
                    {
                        break;
                    }
                    var pingIP = ipAd + i.ToString();
                    if (pingIP != localIP && !TestIPList.ContainsKey(pingIP))
                    {
                        label4.BeginInvoke(new MethodInvoker(() => label4.Text = "正在扫描IP:" + pingIP));
                        await Task.Run(async () =>
                        {
                            getDeviceID(pingIP);

                        });
                        await Task.Delay(500);  
                    }
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                Console.WriteLine("Error: " + ex.Message);
            }
        }
        //获取设备ID
        private async Task<string> GetDeviceIDAsync(IHttpClientFactory httpClientFactory, string httpcmd)
        {
            if (httpcmd == null || QueryDeviceIDKey == null)
            {
                return "";
            }
            try
            {
                HttpRequestMessage request = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(httpcmd)
                };
                var _httpClient = httpClientFactory.CreateClient();
                // Each probe waits up to 30 seconds, so a silent address ties up its probe for
                // that long.
                _httpClient.Timeout = TimeSpan.FromSeconds(30);  // 设置30秒超时
                var _reponse = await _httpClient.SendAsync(request);
                var ret = await _reponse.Content.ReadAsStringAsync();
                if (ret != null && ret.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                {
                    try
                    {

                        if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.LoadXml(ret);
                            string v1 = "Function/" + QueryDeviceIDKey.ToUpper();
                            XmlNode node = doc.SelectSingleNode(v1);
                            if (node != null)
                            {
                                return node.InnerText.ToString();
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                        {
                            foreach (var i in ret.Split("\n"))
                            {
                                if (i.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                                {
                                    return i.Split("=")[1].Trim();
                                }
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                        {
                            return "";
                        }

                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex.Message);
                    }
                    return "";

                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return "";
            }
        }
        /// <summary>
        /// Clears the device list, then loads the order's solution command. A non-empty SendCmd or
        /// ReturnKey replaces the current command or key, and an empty one leaves the earlier value
        /// in place. It then binds the grid and starts the scan chosen by IsSocketScam on a pool
        /// thread.
        /// </summary>
        private async void getDeviceIDCMD()
        {
            listdevice.Clear();
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            SolutionCmdModel model =await _solutionService.GetSolutionCmdByOrderAsync(httpClientFactory, token, orderNO, VELSANIA.DashCam.Comm.Public.IsDecrypt);
            if(!string.IsNullOrEmpty(model.SendCmd))
            {
                QueryDeviceIDCMD=model.SendCmd;
            }
            if(!string.IsNullOrEmpty(model.ReturnKey))
            {
                QueryDeviceIDKey=model.ReturnKey;
            }
            
            ipGridView.DataSource = listdevice;
            ipGridView.Columns["ManualTested"].Visible = false;
            await Task.Run(async () =>
            {
                if (IsSocketScam)
                {
                    EnumListIP();
                }
                else
                {
                    EnumComputers();
                }

            });
        }
        /// <summary>
        /// Signature used to post a found device to updatelist or updateBarNo on the form's thread.
        /// </summary>
        private delegate void MyDelegate(LocalDevice dd);
        /// <summary>
        /// Keeps one row per DeviceID. When a known ID replies from a new IP, that row's IP and
        /// barcode are overwritten. For example, a device first seen at .101 and later at .105
        /// shows .105, and its barcode is reset to the "" that getDeviceID sends.
        /// </summary>
        private void updatelist(LocalDevice d)
        {
            if (!listdevice.Any(t => t.DeviceID == d.DeviceID ))
            {
                listdevice.Add(d);
                ipGridView.Refresh();

            }
            else
            {
                if (listdevice != null && listdevice.Count > 0)
                {
                    foreach (var p in listdevice)
                    {
                        if (p.DeviceID == d.DeviceID)
                        {
                            if (p.DeviceIP != d.DeviceIP)
                            {
                                p.DeviceIP = d.DeviceIP;
                                p.DeviceBarNo = d.DeviceBarNo;
                                ipGridView.Refresh();
                                break;
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets the barcode on the first row with a matching DeviceID. Nothing changes when the ID
        /// is not listed.
        /// </summary>
        private void updateBarNo(LocalDevice d)
        {
            if (listdevice.Any(t => t.DeviceID == d.DeviceID ) && listdevice != null && listdevice.Count > 0)
            {
                foreach (var p in listdevice)
                {
                    if (p.DeviceID == d.DeviceID)
                    {
                        p.DeviceBarNo = d.DeviceBarNo;
                        ipGridView.Refresh();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Probes one IP and, if an ID comes back, posts it to updatelist with an empty barcode.
        /// </summary>
        private async void getDeviceID(string IP)
        {
            // TestIPList marks IPs with a request in flight so the scan loops skip them; an IP
            // already present is not probed again until it has been removed.
            lock (TestIPList)
            {
                if (TestIPList.ContainsKey(IP))
                {
                    return;
                }
                TestIPList.Add(IP, IP);
            }
            pingcount++;
            var cmd = "http://" + IP + QueryDeviceIDCMD;
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var deviceID = await GetDeviceIDAsync(httpClientFactory, cmd);
            lock (TestIPList)
            {
                // Removing the IP after the reply lets later passes probe it again.
                TestIPList.Remove(IP);
            }
            string deviceBarno = "";

            if (deviceID != null && !string.IsNullOrEmpty(deviceID) )
            {
                if (frm != null)
                {
                    MyDelegate a = new(updatelist);
                    this.BeginInvoke(a, new LocalDevice { DeviceIP = IP,DeviceID=deviceID,DeviceBarNo= deviceBarno });
    
                }
            }    
            // In range mode, once ScamNum probes have started since the last reset, a finished
            // probe starts another range pass. Range scanning therefore keeps going while frm is
            // set and stopScam is false.
            if (!IsSocketScam && pingcount >= ScamNum)
            {
                await Task.Run(async () =>
                {
                    EnumComputers();


                });
            }
        }

        /// <summary>
        /// Used as a set of IPs with probes in flight, keyed and valued by the IP. It is locked in
        /// getDeviceID.
        /// </summary>
        Dictionary<string, string> TestIPList = new Dictionary<string, string>();

        /// <summary>
        /// Defaults that getDeviceIDCMD replaces when the order's solution supplies non-empty
        /// values.
        /// </summary>
        private string QueryDeviceIDCMD ="/cgi-bin/Config.cgi?action=get&property=Camera.menu.UUID";
        private string QueryDeviceIDKey ="Camera.Menu.DeviceUUID";
        /// <summary>
        /// localIP ends up as the last IPv4 address of the host, because the loop overwrites it
        /// each time. Reads AppSettings ScamNum and ScamIp. For example, an ScamIp of a.b.c.20
        /// returns "a.b.c." and sets ScamIPStart to 20. A missing key or fewer than four parts is
        /// logged, and "" is returned.
        /// </summary>
        private string ipArea()
        {
            string ipArea = "";
            try
            {
                string hostName = Dns.GetHostName();
                IPAddress[] addresses = Dns.GetHostEntry(hostName).AddressList;
                foreach (IPAddress address in addresses)
                {
                    if (address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        localIP = address.ToString();
                        txtIP.Text = "本机IP：" + address.ToString();
                    }
                }
                ScamNum = int.Parse(_configuration.GetSection("AppSettings")["ScamNum"]);
                ScamIP = _configuration.GetSection("AppSettings")["ScamIp"];
                string[] ipStr = ScamIP.ToString().Split('.');
                ipArea = ipStr[0] + "." + ipStr[1] + "." + ipStr[2] + ".";
                ScamIPStart = int.Parse(ipStr[3]);
                return ipArea;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return ipArea;
            }
        }



        /// <summary>
        /// Handles the barcode-entry button. The other devices' IDs and IPs are joined into strings
        /// before any dialog opens, so devices found while dialogs are open are not included. After
        /// the clicked device's dialog returns OK, one dialog opens for each other device in list
        /// order. Index j pairs each ID with its IP because both lists come from the same filtered
        /// walk of listdevice. On Cancel, the dialog's BarCode is still written to the row. In
        /// range mode, scanning is paused first and restarted at the end.
        /// </summary>
        private async void ipGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            if (ipGridView.Columns[e.ColumnIndex].Name == "btnInput" && e.RowIndex >= 0)
            {
                if (!IsSocketScam)
                {
                    // EnumComputers checks this at the top of each iteration and breaks out.
                    stopScam = true;
                    Task.Delay(500);
                }
                var orderId = lblOrderId.Text;
                var rows = ipGridView.CurrentRow.Cells;
                var deviceId = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                var deviceIP = ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();
                string nDevice = "";
                string nDeviceIP = "";
                var deviceList = listdevice.Where(t => t.DeviceID != deviceId).Select(t => t.DeviceID);
                var ipList = listdevice.Where(t => t.DeviceID != deviceId).Select(t => t.DeviceIP);
                if (deviceList != null && deviceList.Count() != 0)
                {
                    nDevice = string.Join(",", deviceList);
                }
                if (ipList != null && ipList.Count() != 0)
                {
                    nDeviceIP = string.Join(",", ipList);
                }
                ProductNewForm p = ProductNewForm.CreateInstrance(_serviceProvider,Convert.ToInt32(orderId), deviceId, deviceIP, processParam1, processParam2);
                p.StartPosition = FormStartPosition.CenterScreen;
                p.ShowDialog();
                if (p.DialogResult == DialogResult.OK)
                {
                    MyDelegate aa = new(updateBarNo);
                    this.BeginInvoke(aa, new LocalDevice { DeviceIP = deviceIP, DeviceID = deviceId, DeviceBarNo = p.BarCode });

                    BindData();
                    //根据局域网隔开的ID逗号，再显示
                    if (!string.IsNullOrEmpty(nDevice))
                    {
                        string[] codeArry = nDevice.Split(new char[] { ',' }, StringSplitOptions.None | StringSplitOptions.RemoveEmptyEntries);
                        string[] deviceIPArry = nDeviceIP.Split(new char[] { ',' }, StringSplitOptions.None | StringSplitOptions.RemoveEmptyEntries);
                        var j = 0;
                        foreach (var i in codeArry)
                        {
                            ProductNewForm f = ProductNewForm.CreateInstrance(_serviceProvider, Convert.ToInt32(orderId), i, deviceIPArry[j], processParam1, processParam2);
                            f.StartPosition = FormStartPosition.CenterScreen;
                            f.ShowDialog();
                            if (f.DialogResult == DialogResult.OK)
                            {
                                MyDelegate a = new(updateBarNo);
                                this.BeginInvoke(a, new LocalDevice { DeviceIP = deviceIPArry[j], DeviceID = i, DeviceBarNo = f.BarCode });

                                BindData();
                            }
                            j++;
                        }

                    }
                }
                else if (p.DialogResult == DialogResult.Cancel)
                {
                    //未赋值的设备
                    MyDelegate aa = new(updateBarNo);
                    this.BeginInvoke(aa, new LocalDevice { DeviceIP = deviceIP, DeviceID = deviceId, DeviceBarNo = p.BarCode });
                    BindData();
                }
                if (!IsSocketScam)
                {
                    stopScam = false;
                    await Task.Run(async () =>
                    {
                        EnumComputers();
                    });
                }
            }
        }

        /// <summary>
        /// Clearing frm makes running scan loops break and stops getDeviceID from posting results
        /// to this form.
        /// </summary>
        private void ProductForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            frm = null;
        }
        /// <summary>
        /// Entry point from IMessageReceiver for an IP sent from elsewhere. It is probed through
        /// the same getDeviceID path as scanned addresses.
        /// </summary>
        public async void ReceiveIPMessage(string ip)
        {
            label4.BeginInvoke(new MethodInvoker(() => label4.Text = "正在扫描IP:" + ip));
            await Task.Run(() =>
            {
                getDeviceID(ip);
                return Task.CompletedTask;
            });
        }
        /// <summary>
        /// Messages passed in here are ignored.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
        }

        private void ProductForm_FormClosing(object sender, FormClosingEventArgs e)
        {

        }
    }
}
