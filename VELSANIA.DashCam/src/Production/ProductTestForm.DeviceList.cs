/*
 * Keeps a grid of test devices found on the network and uploads their locally stored test results
 * to the server. getDeviceID asks a device at an IP for its ID, using the query command that
 * getDeviceIDCMD fetches for the order. updatedeviceList then adds or updates the entry in
 * listdevice, which lockerlistdevice guards, and redraws ipGridView through BindGrid.
 * indexLastIPGrid selects the row matching selectDeviceID, fills the labels and loads that
 * product's automatic and manual results through SetTestResult. SubmitLocalTestResult sends one
 * result per product, deletes what was accepted and reports failed and incomplete products in
 * auto-closing message boxes.
 */
using LibVLCSharp.Shared;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using System.Net;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Uploads local results for one order, device model and process, one product at a time,
        /// and then shows a single summary message.
        /// </summary>
        private async Task SubmitLocalTestResult(int orderId, int deviceModelId)
        {
            // Commands with TestMethod 3 are not needed for a product to count as complete, so
            // they are left out of the coverage check below.
            List<SolutionCmdModel> testlist = Cmdlist.Where(t => t.TestMethod != 3).ToList();
            var clientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            // All local rows for the order, model and process are read once and then split by
            // product in memory.
            var productList = await _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProcessId == Convert.ToInt32(ProcessId));
            // Each distinct product ID becomes its own upload request.
            var plist = productList.Select(t => t.ProductId).Distinct().ToList();
            string errorlist = null;
            string nofinishlist = null;
            bool hasuploadOK = false;

            // errorlist stays null when there are no products and starts as "" otherwise. The
            // summary reads errorlist == "" together with hasuploadOK as "at least one upload and
            // no failures". With two products that both upload, errorlist stays "" and the success
            // message shows. With no products, nothing is shown unless nofinishlist holds IDs.
            if (plist.Count > 0) errorlist = "";
            foreach (var product in plist)
            {
                // This record supplies the barcode and device IP, and it is deleted once the
                // upload succeeds. Unlike the row query above, it is not filtered by device model.
                var deviceResult = await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == product && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));
              
                // listDetail is shared and reused, so clearing it here means each upload carries
                // only this product's detail.
                this.listDetail.Clear();
                bool ISPASS = false;

                // The query is deferred and runs again on each use (coverage check, pass check,
                // serialization). Sorting by OrderSort keeps the serialized JSON in test order.
                var list = productList.Where(t => t.ProductId == product).OrderBy(t => t.OrderSort).Select(t => new ResultModel() { Cmd = t.CmdName, OrderSort = t.OrderSort, Value = t.Value, Cmdvalue = t.CmdValue });
                bool flag = true;

                // The loop stops at the first required command that has no result. flag then stays
                // false and the product is skipped. With an empty testlist, flag stays true and
                // the product is treated as complete.
                for (int n = 0; n < testlist.Count; n++)
                {
                    var tempcmd = testlist[n];
                    if (tempcmd != null && tempcmd.CmdName != null)
                    {
                        string tempname = tempcmd.CmdName;

                        // A command counts as done only if a result row has exactly the same
                        // command name.
                        flag = Array.Exists(list.Select(a => a.Cmd).ToArray(), element => element == tempname);
                        if (!flag)
                        {
                            // nofinishlist collects incomplete product IDs separated by commas.
                            // The Contains check keeps an ID from being added twice.
                            if (nofinishlist == null)
                            {
                                nofinishlist = product;
                                break;
                            }
                            else
                            {
                                if (nofinishlist.Contains(product))
                                    break;
                                else
                                    nofinishlist = nofinishlist + "," + product;
                                break;
                            }

                        }

                    }

                }

                // Only products that cover every required command are submitted. Incomplete ones
                // keep their local rows.
                if (flag)
                {
                    // A product passes unless any result value is the string "0".
                    ISPASS = !list.Any(t => t.Value == "0");

                    // The ordered results are serialized as a JSON array and sent as the detail's
                    // Result text.
                    var Result = JsonConvert.SerializeObject(list);
                    this.listDetail.Add(new TestResultDetailModel()
                    {
                        IsPass = ISPASS,
                        ProductId = product,
                        BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "",
                        Result = Result
                    });



                    // The detail list holds exactly the one entry added just above, so this block
                    // runs for every complete product.
                    if (this.listDetail.Count != 0)
                    {
                        TestResultModel model = new TestResultModel();
                        model.OrderId = orderId;
                        model.DeviceModeId = deviceModelId;
                        model.ProcessId = Convert.ToInt32(ProcessId);
                        model.ProductId = product;
                        model.BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "";
                        model.IsPass = ISPASS;
                        model.Details = listDetail;
                        // Local data is deleted only after the server accepts the result. On
                        // failure the rows stay so the product can be submitted again.
                        if (await _testResultService.SubmitTestResultAsync( clientFactory,token, model))
                        {
                            hasuploadOK = true;
                            // The rows are queried again, filtered to this product, to get the Ids
                            // needed for deletion.
                            var templist = await _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProcessId == Convert.ToInt32(ProcessId)&&t.ProductId==product);
                            //清除本地数据
                            foreach (var testresult in templist)
                            {
                                await _localTestResultService.DeleteLocalTestResultAsync(testresult.Id);
                            }

                            if (deviceResult != null)
                            {
                                _localTestResultService.DeleteLocalDeviceResult(deviceResult.Id);

                                // The device IP is taken out of GlobalVars.deviceIPlist through a
                                // callback scheduled with a 3000 ms delay. The returned task is
                                // discarded, so the loop goes on without waiting.
                                void WrappedAction()
                                {
                                    GlobalVars.deviceIPlist.Remove(deviceResult.DeviceIp);
                                }
                                _ = DelayedFunction.ExecuteAfterDelayAsync(WrappedAction, 3000);
                            }

                        }
                        else
                        {
                            // Failed product IDs are collected, comma-separated and without
                            // duplicates, for the failure message.
                            if (errorlist == null)
                                errorlist = product;
                            else
                            {
                                if (!errorlist.Contains(product))
                                    errorlist = errorlist + "," + product;
                            }


                        }

                    }
                }
            }
            // Success branch: at least one upload went through and none failed.
            if (errorlist != null && errorlist == "" && hasuploadOK)
            {
                // Some products were still incomplete, so a partial-success message listing them
                // stays up for 10 seconds.
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    AutoClosingMessageBox.Show(("有部分产品测试提交成功，但存在没有完成所有测试项目的产品ID：" + nofinishlist) + "没有提交到服务器", "提示", 10000);
                }
                else
                {
                    // BindAfterUploadLocal is posted to the UI thread. The lock covers only the
                    // posting, not the rebinding itself.
                    lock (lockerlistdevice)
                    {
                        if (IsHandleCreated)
                        {

                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                BindAfterUploadLocal();
                            }));
                        }
                    }
                    // The result lists are emptied and both result grids redrawn, because the
                    // uploaded rows no longer exist locally.
                    this.listResultModel.Clear();
                    this.listManulResultModel.Clear();
                    this.dtGridView.Refresh();
                    this.dtManual.Refresh();
                    AutoClosingMessageBox.Show("所有提交成功!", "提示", 2000);
                }
            }
            else
            {
                // Failure branch: it lists failed IDs and/or incomplete IDs. When neither list has
                // entries, nothing is shown.
                if (errorlist != null && errorlist.Length > 0)
                {
                    if (nofinishlist != null && nofinishlist.Length > 0)
                    {
                        AutoClosingMessageBox.Show(("产品ID：" + errorlist + "提交失败!,同时存在没有完成所有测试项目的产品ID：" + nofinishlist) + "没有提交到服务器", "提示", 10000);
                    }
                    else
                    {
                        AutoClosingMessageBox.Show("产品ID：" + errorlist + "提交失败!", "提示", 10000);
                    }

                }
                else
                {
                    if (nofinishlist != null && nofinishlist.Length > 0)
                    {
                        AutoClosingMessageBox.Show(("存在没有完成所有测试项目的产品ID：" + nofinishlist) + "没有提交到服务器", "提示", 10000);
                    }

                }

            }



        }
      
        /// <summary>
        /// async void, so callers cannot await it. It empties the device list, refreshes the ID
        /// query command and return key for orderNO, optionally rescans the network and then
        /// rebinds from local data.
        /// </summary>
        private async void getDeviceIDCMD()
        {

            lock (lockerlistdevice)
            {
                // The list is cleared under the same lock that updatedeviceList uses when adding
                // devices.
                listdevice.Clear();
            }
            var clientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var model = await _solutionService.GetSolutionCmdByOrderAsync(clientFactory,token, orderNO, Comm.Public.IsDecrypt);
            if (model != null)
            {
                // Values from the server replace the current ones only when they are non-empty, so
                // an empty reply keeps the previous command and key.
                if (!string.IsNullOrEmpty(model.SendCmd))
                {
                    this.QueryDeviceIDCMD = model.SendCmd;
                }
                if (!string.IsNullOrEmpty(model.ReturnKey))
                {
                    this.QueryDeviceIDKey = model.ReturnKey;
                }
            }

            // When socket scanning is off, EnumComputers runs on a thread pool thread to find
            // devices.
            if (!IsSocketScam)
            { 
                 await Task.Run(async () =>
                {
                    EnumComputers();
                });
            
            }

            BindLocal();
        }

        /// <summary>
        /// Returns the product's barcode in the current order. It returns "" when the product is
        /// missing, when its barcode is null, or on any exception, which is logged. This includes a
        /// label text that does not parse as an int.
        /// </summary>
        private async   Task<string> GetProductBarByIdAsync(string prdID)
        {
            try
            {
                var httpClient = _serviceProvider.GetService<IHttpClientFactory>();

                ProductModel barr = await _productService.GetProductByIDAndOrderID(httpClient, token, prdID, int.Parse(lblOrderId.Text));
                if (barr != null)
                {
                    if (barr.BarCode != null)
                    {
                        return barr.BarCode;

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
            };
        }
        /// <summary>
        /// async void. It blanks the IP of the first device holding DeviceIP, rebinds the grid and
        /// reselects selectDeviceID. If no device has that IP, nothing changes.
        /// </summary>
        private  async void cleardeviceIP(string DeviceIP)
        {


            if ((listdevice != null && listdevice.Count > 0) && listdevice.Any(t => t.DeviceIP == DeviceIP))
            {
                var device = new LocalDevice();
                foreach (var p in listdevice)
                {
                    if (p.DeviceIP == DeviceIP)
                    {

                        p.DeviceIP = "";
                        break;
                    }
                }
                BindGrid(listdevice);

                await indexLastIPGrid() ;
            }
        }
        /// <summary>
        /// Called on the UI thread once a device at DeviceIP reports deviceId. It adds the device
        /// or moves it to the new IP, keeps the selection and starts the automatic test for it.
        /// </summary>
        private async void updatedeviceList(string DeviceIP, string deviceId, string devicebarno)
        {

            //查看是否存在
            if (!listdevice.Any(t => t.DeviceID == deviceId))
            {


                // A new device starts with AutoTested and ManualTested at -1, which the cell
                // formatter shows as the in-progress text.
                var device = new LocalDevice() { DeviceID = deviceId, DeviceIP = DeviceIP, DeviceBarNo = devicebarno, AutoTested = -1, ManualTested = -1 };
                lock (lockerlistdevice)
                {

                    listdevice.Add(device);
                    BindGrid(listdevice);
                }
                // While a test is running, the current selection is kept. Otherwise the new device
                // becomes the selected row.
                if (dotesting)
                {
                    await  indexLastIPGrid();
                }
                else
                {
                    selectDeviceID = deviceId;
                    await indexLastIPGrid();
                }
                string orderId =  lblOrderId.Text;

                int oId = Convert.ToInt32(orderId);


              // ManualTested comes from a local record for this order and process when one exists,
              // so earlier manual results are kept. Without one it stays -1.
              var  deviceResult = await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == deviceId && t.OrderId == oId && t.ProcessId == Convert.ToInt32(ProcessId));
                if (deviceResult == null)
                {
                    device.ManualTested = -1;
                }
                else
                {
                    device.ManualTested = deviceResult.ManualTested;
                }

                // The short delay gives the rebound grid and selection time before the automatic
                // test starts.
                await Task.Delay(100);
                await AutotestDevice(device, true);
                


            }
            else
            {
                // Known device: the list is walked in order until the matching ID is found, and
                // then the loop stops.
                if (listdevice != null && listdevice.Count > 0)
                {
                    var device = new LocalDevice();
                    foreach (var p in listdevice)
                    {
                        if (p.DeviceID == deviceId)
                        {


                            // The device has moved to a new IP. The IP is updated and redrawn, and
                            // the device is tested again only when the new IP is non-empty.
                            if (p.DeviceIP != DeviceIP)
                            {
                                p.DeviceIP = DeviceIP;
                                device = p;
                                BindGrid(listdevice);
                                if (dotesting)
                                {
                                    await indexLastIPGrid();
                                }
                                else
                                {
                                    selectDeviceID = deviceId;
                                    await indexLastIPGrid();
                                }

                                if (!string.IsNullOrEmpty(DeviceIP))
                                {
                                    string s = lblOrderId.Text;

                                    int oId = Convert.ToInt32(s);
                                   var deviceResult =await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == deviceId && t.OrderId == oId && t.ProcessId == Convert.ToInt32(ProcessId));
                                    if (deviceResult == null)
                                    {
                                        device.ManualTested = -1;
                                    }
                                    else
                                    {
                                        device.ManualTested = deviceResult.ManualTested;
                                    }
                                    await Task.Delay(10);
                                    await AutotestDevice(device, true);
                                   
                                }
                            }
                            else
                            {
                                // Same device at the same IP: it is reselected and tested again.
                                if (p.DeviceIP == DeviceIP)
                                {
                                    device = p;
                                    selectDeviceID = deviceId;
                                    await indexLastIPGrid();
                                    if (!string.IsNullOrEmpty(DeviceIP))
                                    {
                                        string s = lblOrderId.Text;

                                        int oId = Convert.ToInt32(s);
                                        var deviceResult =await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == deviceId && t.OrderId == oId && t.ProcessId == Convert.ToInt32(ProcessId));
                                        if (deviceResult == null)
                                        {
                                            device.ManualTested = -1;

                                        }
                                        else
                                        {
                                            device.ManualTested = deviceResult.ManualTested;
                                        }
                                        await Task.Delay(10);
                                        await AutotestDevice(device, true);
                                       
                                    }
                                }
                            }
                            break;
                        }
                        else
                        {
                            // Another device that was seen earlier in the walk still holds this
                            // IP, so its IP is blanked. Devices after the matching one are not
                            // checked, because the loop breaks there.
                            if (p.DeviceID != deviceId && p.DeviceIP == DeviceIP)
                            {
                                p.DeviceIP = "";
                                BindGrid(listdevice);
                                if (dotesting)
                                {
                                    await indexLastIPGrid();
                                }
                                else
                                {
                                    selectDeviceID = deviceId;
                                    await indexLastIPGrid();
                                }
                            }

                        }
                    }


                }
            }

        }
        /// <summary>
        /// Selects the grid row whose DeviceID equals selectDeviceID, shows its ID, IP and barcode
        /// in the labels and loads both result grids. If no row matches, nothing changes.
        /// </summary>
        private async Task indexLastIPGrid()
        {


            foreach (DataGridViewRow tempGridView in ipGridView.Rows)
            {
                if (tempGridView.Cells["DeviceID"].Value.ToString() == selectDeviceID)
                {

                    tempGridView.Selected = true;
                    // Setting CurrentCell makes CurrentRow the matching row, which the IP and
                    // barcode reads below depend on.
                    ipGridView.CurrentCell = tempGridView.Cells[0];

                    string s = lblOrderId.Text;
                    lblProductId.Text = selectDeviceID;
                    string ip = ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();
                    {
                        lblDeviceIP.Text = ip;
                    }
                    if (ipGridView.CurrentRow.Cells["DeviceBarNo"].Value != null)
                    {
                        string b = ipGridView.CurrentRow.Cells["DeviceBarNo"].Value.ToString();
                        lblDeviceNo.Text = b;

                    }
                    // lblProductId must be set before these calls, because SetTestResult filters
                    // on it. The returned tasks are not awaited.
                    SetTestResult(TestMethod.Automatic);
                    SetTestResult(TestMethod.ManualWork);
                    break;
                }
            }

        }

        /// <summary>
        /// Registers a device ID in an order. It returns true when the create call succeeds.
        /// Otherwise it shows a failure message and returns false.
        /// </summary>
        private async Task<bool> AddProduct(string sorderID, string sproductID)
        {
           
            var clientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            ProductPostModel product = new ProductPostModel() { OrderId = Convert.ToInt32(sorderID), BarCode = "", ProductId = sproductID };
            var exitOdr = await _productService.isInOrderValidProductAsync(clientFactory, token, product);
            // "0" means the product is in no order. Any other reply is split on ';', where part 0
            // is compared with the order ID and part 1 is shown in the message. For example,
            // "12;X" with order "7" reports order X.
            if (exitOdr != "0")
            {
                if (exitOdr.Split(";")[0] == sorderID)
                    System.Windows.Forms.MessageBox.Show("设备已经在该订单里录入过!", "提示");
                else if (exitOdr.Split(";")[0] != sorderID)
                    System.Windows.Forms.MessageBox.Show("设备" + sproductID + "已经在另一个订单: "+ exitOdr.Split(";")[1] + " 里录入过，请检查!", "提示");
            }
            if (await _productService.CreateProductAsync(clientFactory, token,product))
            {
                return true;
            }
            System.Windows.Forms.MessageBox.Show("添加失败!", "提示");
            return false;


        }
        /// <summary>
        /// async void. It queries the device at IP for its ID, then adds it to or updates it in the
        /// grid, or adds it to the order when auto-adding is allowed. If the query fails, it
        /// retries and clears that IP from the grid.
        /// </summary>
        private async void getDeviceID(string IP)
        {
            // CurrentTestIPList holds the IPs being queried at the moment. It is locked because
            // several queries can run at once.
            lock (CurrentTestIPList)
            {
                if (CurrentTestIPList.IndexOf(IP) == -1)
                {
                    CurrentTestIPList.Add(IP);
                }
            }

            // getDeviceIDCMD is not awaited, so this query may still use the current, empty
            // command.
            if (QueryDeviceIDCMD == "")
            {
                getDeviceIDCMD();
            }

            string cmd = "http://" + IP + this.QueryDeviceIDCMD;
            var clientFactory = _serviceProvider.GetService<IHttpClientFactory>();

           // Waits one second before sending the query.
           await Task.Delay(1000);


            Serilog.Log.Information("start GetDeviceIDAsync：" + cmd);
            string deviceId = await GetDeviceIDAsync(clientFactory, cmd);
            Serilog.Log.Information("end GetDeviceIDAsync=" + deviceId);


            lock (CurrentTestIPList)
            {
                if (CurrentTestIPList.IndexOf(IP) != -1)
                {
                    CurrentTestIPList.Remove(IP);
                }
            }

            string barcode = "";


            if (!string.IsNullOrEmpty(deviceId))
            {
                // A successful read resets the retry counter. That counter is shared by all IPs.
                this.dogetDeviceID = 0;
                ProductModel pro = await _productService.GetProductByIDAndOrderID(clientFactory, token,deviceId, int.Parse( lblOrderId.Text));

                // Id and ProductId must both be set for the product to count as present in the
                // order.
                if (pro != null && pro.Id!=0 && pro.ProductId != null)
                {
                    if (IsHandleCreated)
                    {

                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            // The row carries the barcode the product has in the order.
                            updatedeviceList(IP, deviceId, pro.BarCode);
                        }));
                    }
                }
                else
                {
                    // The update is sent through frm with the barcode from pro, which can be null
                    // because the product was just created.
                    if (canAutoAddDevice)
                    {
                        if (await AddProduct(lblOrderId.Text, deviceId))
                        {
                            if (IsHandleCreated)
                            {
                                MyDelegate deler = new MyDelegate(updatedeviceList);
                                barcode = pro?.BarCode;
                                frm.BeginInvoke(deler, new object[] { IP, deviceId, barcode });
                            }
                        }
                    }
                    else
                    {
                        AutoClosingMessageBox.Show(deviceId + "这个机器没有录入到这个订单里", "提示", 3000);
                        

                    }
                }

                pingcount = pingcount + 1;

            }
            else
            {
                if (IsHandleCreated)
                {
                    if (frm != null)
                    {
                        // Retries are allowed while dogetDeviceID is at most 3, so from 0 there
                        // are up to four recursive attempts. They are not awaited, and the IP is
                        // cleared from the grid right after each retry starts.
                        if (dogetDeviceID <= 3)
                        {
                            dogetDeviceID = dogetDeviceID + 1;
                            Serilog.Log.Information("getDeviceID dogetDeviceID 三次");
                            getDeviceID(IP);
                        }
                        UpdateIPDelegate deler = new UpdateIPDelegate(cleardeviceIP);
                        frm.BeginInvoke(deler, new object[] { IP });
                    }
                }
                pingcount = pingcount + 1;
            }
            // Once pingcount reaches ScamNum from the configuration, the network scan runs again
            // on the thread pool unless socket scanning is on.
            if (!IsSocketScam)
            {
                if (pingcount >= ScamNum)
                {
                    await Task.Run(async () =>
                    {

                       
                        EnumComputers();

                    });
                }
            }
        }

        /// <summary>
        /// Rebinds ipGridView to a copy of the list sorted by DeviceID. Clearing the DataSource
        /// first forces the columns to be rebuilt. The copy holds the same device objects, but
        /// added devices only appear after another call.
        /// </summary>
        private void BindGrid(IList<LocalDevice> list)
        {
            ipGridView.ClearSelection();
            this.ipGridView.DataSource = null;
            this.ipGridView.Refresh();
            this.ipGridView.DataSource = list.OrderBy(t => t.DeviceID).ToList();

            // The column names must match the LocalDevice property names the grid generates
            // columns from, or these lookups fail.
            this.ipGridView.Columns["DeviceID"].DisplayIndex = 0;
            this.ipGridView.Columns["DeviceID"].MinimumWidth = 130;
            this.ipGridView.Columns["DeviceBarNo"].DisplayIndex = 1;
            this.ipGridView.Columns["DeviceIP"].DisplayIndex = 2;
            this.ipGridView.Columns["autotested"].DisplayIndex = 3;
            this.ipGridView.Columns["manualTested"].DisplayIndex = 4;
            this.ipGridView.Columns["tested"].DisplayIndex = 5;

            this.ipGridView.Columns["DeviceID"].HeaderCell.Value = "机器ID";
            this.ipGridView.Columns["DeviceBarNo"].HeaderCell.Value = "条形码";
            this.ipGridView.Columns["DeviceIP"].HeaderCell.Value = "设备IP";
            this.ipGridView.Columns["autotested"].HeaderCell.Value = "自动测试";
            this.ipGridView.Columns["manualTested"].HeaderCell.Value = "手动测试";
            this.ipGridView.Columns["tested"].HeaderCell.Value = "测试结果";

        }
        private string ipArea()
        {
            string n = "";

            try
            {
                string hostName = Dns.GetHostName();
                IPHostEntry y = Dns.GetHostEntry(hostName);
                foreach (IPAddress tempAddress in y.AddressList)
                {
                    if (tempAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                       
                    }
                }

               
                this.ScamNum = int.Parse(_configuration.GetSection("AppSettings")["ScamNum"]);
                this.ScamIP = _configuration.GetSection("AppSettings")["ScamIp"];



                string re1 =  ScamIP.ToString();


                string[] list1 = re1.Split('.');


                // The prefix is assigned before the fourth octet is parsed. If that parse fails,
                // the prefix is still returned and ScamIPStart keeps its old value.
                n = list1[0] + "." + list1[1] + "." + list1[2] + ".";
                this.ScamIPStart = int.Parse(list1[3]);



                return n;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return n;
            };

        }
        /// <summary>
        /// Loads the local rows for the product in lblProductId and the current process, across all
        /// orders. TestMethod 1 rows go to the automatic list and 2 to the manual list, then the
        /// matching grid is redrawn on the UI thread.
        /// </summary>
        private async Task SetTestResult(VELSANIA.DashCam.Core.Models.TestMethod testMethod)
        {
            var Locallist = await _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == lblProductId.Text &&  t.ProcessId == Convert.ToInt32(ProcessId));
           



            if (testMethod == TestMethod.Automatic)
            {

                // The list is replaced with a new instance rather than filled in place.
                listResultModel = Locallist.Where(t => t.TestMethod == 1).Select(t => new ResultModel() { Cmd = t.SendCmd, OrderSort = t.OrderSort, Value = t.Value, Cmdvalue = t.CmdValue, Cmdname = t.CmdName }).ToList();


               
                if (IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        dtGridView.Refresh();
                    }));
                }
            }
            else
            {
               

                listManulResultModel = Locallist.Where(t => t.TestMethod == 2).Select(t => new ResultModel() { Cmd = t.SendCmd, OrderSort = t.OrderSort, Value = t.Value, Cmdvalue = t.CmdValue, Cmdname = t.CmdName }).ToList();

                if (IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        dtManual.Refresh();
                    }));
                }
            }

        }
        /// <summary>
        /// Turns the numeric status in the tested, autotested and manualtested columns into text: 0
        /// is fail, 1 is pass, -1 is in progress, and anything else keeps the not-started text.
        /// Column names are compared in lower case.
        /// </summary>
        private void ipGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (ipGridView.Columns[e.ColumnIndex].Name.ToLower() == "tested" && e.RowIndex >= 0)
            {
                object IP = e.Value;
                string testResult = "未开始...";

                if (Convert.ToInt32(IP) == 0)
                {
                    testResult = "不通过";
                }
                else if (Convert.ToInt32(IP) == 1)
                {
                    testResult = "通过";
                }
                else if (Convert.ToInt32(IP) == -1)
                {
                    testResult = "正在测试";
                }
                // Any non-zero value, including -1, is coloured green, and 0 is red. A null value
                // converts to 0 and shows as fail.
                e.CellStyle.ForeColor = Convert.ToBoolean(IP) ? Color.Green : Color.Red;
                e.Value = testResult;
            }
            if (ipGridView.Columns[e.ColumnIndex].Name.ToLower() == "autotested" && e.RowIndex >= 0)
            {
                object IP = e.Value;
                string testResult = "未开始...";

                if (Convert.ToInt32(IP) == 0)
                {
                    testResult = "不通过";
                }
                else if (Convert.ToInt32(IP) == 1)
                {
                    testResult = "通过";
                }
                else if (Convert.ToInt32(IP) == -1)
                {
                    testResult = "正在测试";
                }
                e.CellStyle.ForeColor = Convert.ToBoolean(IP) ? Color.Green : Color.Red;
                e.Value = testResult;
            }
            if (ipGridView.Columns[e.ColumnIndex].Name.ToLower() == "manualtested" && e.RowIndex >= 0)
            {
                object IP = e.Value;
                string testResult = "未开始...";

                if (Convert.ToInt32(IP) == 0)
                {
                    testResult = "不通过";
                }
                else if (Convert.ToInt32(IP) == 1)
                {
                    testResult = "通过";
                }
                else if (Convert.ToInt32(IP) == -1)
                {
                    testResult = "正在测试";
                }
                e.CellStyle.ForeColor = Convert.ToBoolean(IP) ? Color.Green : Color.Red;
                e.Value = testResult;
            }

        }
        /// <summary>
        /// The video player is stopped and released on a thread pool task that is not awaited, so
        /// closing goes on at once. The player is disposed before the LibVLC instance.
        /// </summary>
        private void ProductTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Task.Run(async () =>
            {
              
                if (mp != null)
                {
                    if (mp.IsPlaying)
                    {
                        mp.Stop();
                    }
                    mp.Dispose();
                    mp = null;
                    libVLC.Dispose();
                    libVLC = null;

                }
            });



            // stopScam is set right away, whether or not the player teardown has finished.
            this.stopScam = true;

        }
    }
}
