/*
 * Uploads stored local test results to the server and starts a device test on each of the form's
 * three grids. SubmitLocalTestResult reads one product's stored results under lockerDB and checks
 * that every test command outside TestMethod 3 has a result. It uploads complete products, deletes
 * the local copies of successful uploads, and reports failed or unfinished product IDs.
 * doTestGrid1, doTestGrid2 and doTestGrid3 each ask a device for its ID over HTTP, check the
 * scanned barcode against the server, find or create the product in the order, and pass a
 * LocalDevice to the matching AutotestDevice method. Each slot keeps its own testipN, dotestingN,
 * deviceIdN and barCodeN fields, and its failure paths remove the slot's IP from the shared
 * GlobalVars.deviceIPlist under a lock on that list.
 */
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.RequestModel;
using Serilog;
namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeTestForm : Form, IMessageReceiver
    {

        /// <summary>
        /// Uploads the locally stored results for one product in one order, device model and
        /// ProcessId, then reports the outcome for grid indexgrid (1, 2 or 3). Results are sent
        /// only when every required command has a result; otherwise the product is listed as
        /// unfinished and its local rows stay.
        /// </summary>
        private async Task SubmitLocalTestResult(int orderId, int deviceModelId,string productId,int indexgrid)
        {
            // Commands with TestMethod 3 are not needed for completion; each of the other commands
            // must have a stored result before upload.
            var testlist = Cmdlist.Where(t => t.TestMethod != 3).ToList();
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            IList<LocalTestResult> productList;
            // The query task is blocked on with .Result inside the lock, so the read finishes
            // while lockerDB is held; await is not allowed inside a lock statement.
            lock (lockerDB)
            {
                //获取本地所有待提交的测试结果列表
                productList = _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId && 
                        t.DeviceModeId == deviceModelId && 
                        t.ProductId == productId &&
                        t.ProcessId == Convert.ToInt32(ProcessId)
                ).Result;
            }
                    
            // The query already filters on productId, so this list holds at most one ID, or none
            // when nothing is stored.
            var productIdList = productList.Select(t => t.ProductId).Distinct().ToList();
            string errorlist = null;
            string nofinishlist = null;
            var hasuploadOK = false;
            if (productIdList.Count() > 0)
            {
                // errorlist becomes "" rather than null once there is something to submit. The
                // final report treats "" together with hasuploadOK as full success, and null
                // (nothing stored) produces no message at all.
                errorlist = "";
            }
            foreach (var product in productIdList)
            {

                //取设备的条码
                LocalDeviceResult deviceResult = null;
                lock (lockerDB)
                {
                    deviceResult = _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == product && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId)).Result;
                }

                // listDetail is a form field reused per product; clearing it here means each
                // submission carries only this product's detail entry.
                listDetail.Clear();
                bool flag = false;
                // This is a deferred LINQ query, so it runs again each time it is enumerated
                // below: in the completeness check, the pass check and serialization. Each run
                // reads the already materialized productList, ordered by OrderSort.
                var tempresultList= productList.Where(t => t.ProductId == product).OrderBy(t => t.OrderSort).Select(t => new ResultModel()
                {
                    Cmd = t.CmdName,
                    OrderSort = t.OrderSort,
                    Value = t.Value,
                    Cmdvalue=t.CmdValue,
                });
                // Stays true if testlist is empty or every command name is found. The first
                // missing command sets it to false, and the loop then breaks.
                bool flag1 = true;
                for (int j = 0; j < testlist.Count; j++)
                {
                    var item = testlist[j];
                    if (item != null && item.CmdName != null)
                    {
                        var tempname = item.CmdName;
                        // Exact, case-sensitive match of the required CmdName against the stored
                        // result names. For example, required A, B, C with stored A, C gives false
                        // at B.
                        flag1 = Array.Exists(tempresultList.Select(a => a.Cmd).ToArray(), element => element == tempname);
                        if (!flag1)
                        {
                            // Records the product as unfinished once; the Contains check keeps
                            // repeated IDs out of the comma-separated list, e.g. "P1" then
                            // "P1,P2".
                            if (nofinishlist == null)
                            {
                                nofinishlist = product;
                                break;
                            }
                            else
                            {
                                if (nofinishlist.Contains(product))
                                {
                                    break;
                                }
                                else
                                {
                                    nofinishlist = nofinishlist + "," + product;
                                    break;
                                }
                            }

                        }
                    }
                }

                // Incomplete products skip the upload entirely, so their local rows remain for a
                // later submission.
                if (flag1)
                {
                    // A product passes only when no stored result has the value "0"; any other
                    // value, including null, counts as a pass. For example, values "1" and "0"
                    // give IsPass false.
                    flag = !tempresultList.Any(t => t.Value == "0");
                    var result = JsonConvert.SerializeObject(tempresultList);
                    listDetail.Add(new TestResultDetailModel()
                    {
                        IsPass = flag,
                        ProductId = product,
                        BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "",
                        Result = result
                    });

                    if (listDetail.Count != 0)
                    {
                        TestResultModel model = new TestResultModel();
                        model.OrderId = orderId;
                        model.DeviceModeId = deviceModelId;
                        model.ProcessId = Convert.ToInt32(ProcessId);
                        model.ProductId = product;
                        model.BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "";
                        model.IsPass = flag;
                        model.Details = listDetail;

                        // The upload is awaited outside any lock, so lockerDB is not held across
                        // the network call.
                        var res = await _testResultService.SubmitTestResultAsync(httpClientFactory, token, model);

                        if (res == true)
                        {
                            hasuploadOK = true;
                            // The rows are queried again rather than reusing productList, so
                            // deletion removes whatever is stored for this product at this point.
                            lock (lockerDB)
                            {
                                //删除提交成功的记录
                                var removeList = _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId &&
                                    t.DeviceModeId == deviceModelId &&
                                    t.ProcessId == Convert.ToInt32(ProcessId)&&
                                    t.ProductId == product).Result;

                                foreach (var item in removeList){
                                    // The returned task is waited on synchronously inside the lock,
                                    // so each delete finishes before the next one starts.
                                    _localTestResultService.DeleteLocalTestResultAsync(item.Id).Wait();

                                }
                                // deviceResult is null when no device record matched; then only
                                // the result rows are removed and the IP list is left alone.
                                if (deviceResult != null)
                                {
                                    _localTestResultService.DeleteLocalDeviceResult(deviceResult.Id);
                                    // Not awaited: removing the device's IP from
                                    // GlobalVars.deviceIPlist is scheduled with a 3000 argument,
                                    // and this method carries on straight away.
                                    DelayedFunction.ExecuteAfterDelayAsync(() =>
                                    {
                                        //当设备断电时，IP会为空，此时会导致移除空IP失败
                                        GlobalVars.deviceIPlist.Remove(deviceResult.DeviceIp);//移除设备的IP列表中已经提交的设备
                                    }, 3000);
                                }
                            }

                        }
                        else
                        {
                            // Because errorlist is set to "" whenever products exist, failed
                            // product IDs are appended to that string, and the Contains check
                            // avoids adding the same product twice.
                            if (errorlist == null)
                            {
                                errorlist = product;
                            }
                            else
                            {
                                if (!errorlist.Contains(product))
                                {
                                    errorlist = errorlist + "," + product;
                                }
                            }
                        }
                    }
                }
            }

            // The success message needs no failed upload (errorlist still "") and at least one
            // successful upload. If every product was incomplete, hasuploadOK stays false and
            // control reaches the unfinished-only message instead.
            if (errorlist != null && errorlist == "" && hasuploadOK)
            {
                //this.IsHandleCreated 确保窗体已经加载过
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    AutoClosingMessageBox.Show("有部分产品测试提交成功，但存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示",10000);
                }
                else if (this.IsHandleCreated)
                {
                    // BeginInvoke moves the tip display onto the UI thread, because this method
                    // may resume on another thread after the awaited upload. The IsHandleCreated
                    // check is needed because BeginInvoke requires a window handle.
                    this.BeginInvoke((System.Windows.Forms.MethodInvoker)(() =>
                    {
                        // indexgrid picks which grid's tip to show and which bound list to clear;
                        // any value other than 1, 2 or 3 shows nothing. Each tip is centred
                        // horizontally over its grid and placed at half the form height.
                        if (indexgrid == 1)
                        {
                            var tip = new TipMessage("表格1的测试结果提交成功!", "提示", 3000, dtGridView1.Width / 2, this.Height / 2);
                            tip.Show(this);
                            // The grid's result list is cleared only after the 3000 delay,
                            // matching the tip's 3000 display time, and the grid is then refreshed
                            // so the emptied list shows.
                            DelayedFunction.ExecuteAfterDelayAsync(() =>
                            {
                                listResultModel.Clear();
                                dtGridView1.Refresh();
                            }, 3000);
                        }
                        else if (indexgrid == 2)
                        {
                            var tip = new TipMessage("表格2的测试结果提交成功!", "提示", 3000, dtGridView2.Location.X + dtGridView2.Width / 2, this.Height / 2);
                            tip.Show(this);
                            DelayedFunction.ExecuteAfterDelayAsync(() =>
                            {
                                listResultModel2.Clear();
                                dtGridView2.Refresh();
                            }, 3000);
                        }
                        else if (indexgrid == 3)
                        {
                            var tip = new TipMessage("表格3的测试结果提交成功!", "提示", 3000, dtGridView3.Location.X + dtGridView3.Width / 2, this.Height / 2);
                            tip.Show(this);
                            DelayedFunction.ExecuteAfterDelayAsync(() =>
                            {
                                listResultModel3.Clear();
                                dtGridView3.Refresh();
                            }, 3000);
                        }
                    }));
                }
            }
            else if (errorlist != null && errorlist.Length > 0)
            {
                // When both exist, failed uploads are reported in the same message as unfinished
                // products; these messages close by themselves after 10000.
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                 AutoClosingMessageBox.Show("产品ID：" + errorlist + "提交失败!,同时存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示",10000);
                }
                else {
                    AutoClosingMessageBox.Show("产品ID：" + errorlist + "提交失败!", "提示", 10000);
                }
            }
            else if (nofinishlist != null && nofinishlist.Length > 0)
            {
                // Reached when no upload failed but none succeeded either, because every stored
                // product was incomplete.
                AutoClosingMessageBox.Show("存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示",10000);
            }
            return;
        }


        /// <summary>
        /// Loads the order's production solution and takes the device ID query command and the
        /// reply key from it; an empty value keeps the previous setting. BindLocal runs whether or
        /// not a solution came back.
        /// </summary>
        private async Task getDeviceIDCMD( )
        {
            // listdevice is emptied before the fetch, and BindLocal at the end binds it again.
            listdevice.Clear();
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            //获取订单的生产方案
            var list = await _solutionService.GetSolutionCmdByOrderAsync(httpClientFactory, token, orderNO, Public.IsDecrypt);
            if (list != null)
            {
                if (!string.IsNullOrEmpty(list.SendCmd))
                {
                    QueryDeviceIDCMD = list.SendCmd;
                }
                if (!string.IsNullOrEmpty(list.ReturnKey))
                {
                    QueryDeviceIDKey = list.ReturnKey;
                }
                // GlobalVars.EntertestUI is set only when a solution was returned.
                GlobalVars.EntertestUI = true;
            }
            BindLocal();
    }
        /// <summary>
        /// 根据产品ID从后台获取条码
        /// </summary>
        /// <param name="prdID"></param>
        /// <returns></returns>
        private async Task<string> GetProductBarByIdAsync(string prdID)
        {
            // 根据产品ID查询条码
            try
            {
                // Looks up the product by ID within the order shown in lblOrderId. Any exception,
                // including a non-numeric lblOrderId text in Int32.Parse, is logged and returns
                // "", so callers cannot tell "no barcode" apart from "lookup failed".
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var product = await _productService.GetProductByIDAndOrderID(httpClientFactory, token, prdID, Int32.Parse(this.lblOrderId.Text));
                if (product != null)
                {
                    if (product.BarCode != null)
                    {
                        return product.BarCode;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message); 
                return "";
            }
        }

        /// <summary>
        /// 清理设备IP列表
        /// </summary>
        /// <param name="DeviceIP"></param>
        private async void cleardeviceIP(string DeviceIP)
        {
            // Blanks the DeviceIP of the first listdevice entry with that IP and binds the grid
            // again; the entry itself stays in the list, and nothing happens if no entry matches.
            // As async void, callers cannot await it or observe its exceptions.
            bool flag = listdevice.Any(t => t.DeviceIP == DeviceIP);
            if (listdevice != null && listdevice.Count > 0 && flag)
            {
                LocalDevice updatedevice = new LocalDevice();
                foreach (var item in listdevice)
                {
                    if (item.DeviceIP == DeviceIP)
                    {
                        item.DeviceIP = "";
                        break;
                    }
                }
                BindGrid(listdevice);
                await indexLastIPGrid();

            }
        }

        private async void updatedeviceList(string DeviceIP, string deviceId, string devicebarno)
        {
        }

        async Task indexLastIPGrid()
        {
        }

        /// <summary>
        /// Creates the product on the server for the order, using the device ID as ProductId and
        /// the scanned barcode. Convert.ToInt32 throws on non-numeric order text. On a false result
        /// it shows a blocking message box before returning false, so callers only have to release
        /// their slot.
        /// </summary>
        private async Task<bool> AddProduct(string sorderID, string sproductID,string barcode="")
        {
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            ProductPostModel productpost = new ProductPostModel()
            {
                OrderId = Convert.ToInt32(sorderID),
                BarCode = barcode,
                ProductId = sproductID
            };

            var flag = await _productService.CreateProductAsync(httpClientFactory, token, productpost);
            if (flag)
            {
                return true;
            }
            else
            {
                MessageBox.Show("添加失败!", "提示");
                return false;
            }
        }
       
        /// <summary>
        /// 开始测试
        /// </summary>
        private async void doTestGrid1(string IP)
        {
            // The query command is fetched on first use. After getDeviceIDCMD it is still "" if
            // the solution had no SendCmd, and the URL is then just the host.
            if (QueryDeviceIDCMD == "")
            {
                await getDeviceIDCMD();
            }
            var cmd = "http://" + IP + QueryDeviceIDCMD;
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            //指令发出后面不愿延时
            if (!QueryDeviceIDCMD.Contains("Camera.menu.UUID"))
            {
                // The 1000 pause is skipped only when the command contains "Camera.menu.UUID";
                // every other command waits before the first query.
                await Task.Delay(1000);
            }


            // Up to three attempts are made, but a retry happens only while the reply is "". A
            // null reply ends the retries at once and falls through to the failure branch below.
            var te = await GetDeviceIDAsync(httpClientFactory, cmd);
            if (te == "")
            {
                te = await GetDeviceIDAsync(httpClientFactory, cmd);
            }
            if (te == "")
            {
                te = await GetDeviceIDAsync(httpClientFactory, cmd);
            }
            Log.Information("doTestGrid1");
            //找到条码

            if (te != null && !string.IsNullOrEmpty(te))
            {
                deviceId1 = te;
                // Checks whether the scanned barCode1 is already bound on the server to a product
                // ID other than the one the device reported; if so, the slot is released and the
                // test stops. A null reply or an empty ProductId means the barcode is free and the
                // flow continues.
                var tempp = await _productService.GetProductBrCodeAsync(httpClientFactory, token, barCode1);
                if (tempp != null)
                {
                    if (!string.IsNullOrEmpty(tempp.ProductId))
                    {
                        if (tempp.ProductId != deviceId1)
                        {
                            AutoClosingMessageBox.Show(barCode1 + "这个条码已经被其他机器绑定（" + tempp.ProductId + "）了", "提示",5000);

                            // To release the slot, testip1 is removed from the shared list while
                            // that list is locked. dotesting1 and testip1 are reset only if the IP
                            // was still listed, so a slot already released elsewhere is left as it
                            // is.
                            lock (GlobalVars.deviceIPlist)
                            {
                                if (GlobalVars.deviceIPlist.IndexOf(testip1) != -1)
                                {
                                    GlobalVars.deviceIPlist.Remove(testip1);

                                    dotesting1 = false;
                                    testip1 = "";
                                }
                            }
                            return;
                        }
                    }
                }

                //根据产品ID 找到这个产品并且在指定订单内
                var p = await _productService.GetProductByProductIdAndBarcode(httpClientFactory, token, deviceId1, Int32.Parse(lblOrderId.Text), barCode1);
                // A product counts as found when it is non-null with a nonzero Id and a ProductId;
                // the device is then tested directly without AddProduct.
                if (p != null && p.Id != 0 && p.ProductId != null)
                {
                    //产品ID等于扫描的条码时，直接取数据，不用重新绑定，因为重复绑定会走创建设备流程，在创建设备流程时，会重置设备的数据和测试次数。
                    LocalDevice device = new LocalDevice
                    {
                        DeviceID = deviceId1,
                        DeviceIP = IP,
                        DeviceBarNo = barCode1,
                        AutoTested = -1,
                        ManualTested = -1
                    };
                    //主动放一个延时，避免没有正常接受IP而报错
                    await Task.Delay(300);
                    // AutoTested and ManualTested start at -1 for both an existing and a newly
                    // added product, and the device is passed to slot 1's AutotestDevice1 with
                    // true.
                    await AutotestDevice1(device,true);
                }
                else
                {
                    // canAutoAddDevice decides whether an unknown device is created in the order
                    // or rejected with a message; both a rejection and a failed add release the
                    // slot.
                    if (canAutoAddDevice)
                    {
                        if (await AddProduct(lblOrderId.Text, deviceId1, barCode1))
                        {
                            LocalDevice device = new LocalDevice
                            {
                                DeviceID = deviceId1,
                                DeviceIP = IP,
                                DeviceBarNo = barCode1,
                                AutoTested = -1,
                                ManualTested = -1
                            };
                            //主动放一个延时，避免没有正常接受IP而报错
                            await Task.Delay(300);
                            await AutotestDevice1(device, true);
                        }
                        else
                        {
                            lock (GlobalVars.deviceIPlist)
                            {
                                if (GlobalVars.deviceIPlist.IndexOf(testip1) != -1)
                                {
                                    GlobalVars.deviceIPlist.Remove(testip1);

                                    dotesting1 = false;
                                    testip1 = "";
                                }
                            }
                        }
                    }
                    else {
                        AutoClosingMessageBox.Show(deviceId1 + "这个机器没有录入到这个订单里", "提示", 3000);//测试前提示
                        lock (GlobalVars.deviceIPlist)
                        {
                            if (GlobalVars.deviceIPlist.IndexOf(testip1) != -1)
                            {
                                GlobalVars.deviceIPlist.Remove(testip1);

                                dotesting1 = false;
                                testip1 = "";
                            }
                        }

                    }

                }
            }
            else
            {
                // No device ID came back after the retries, so deviceId1 is cleared. The slot is
                // released and the error shown only when the form has a handle and frm is not
                // null; otherwise testip1 stays in the shared list.
                deviceId1 = "";
                if (this.IsHandleCreated && frm!=null)
                {
                    //测试失败的ID要移除掉

                    lock (GlobalVars.deviceIPlist)
                    {
                        if (GlobalVars.deviceIPlist.IndexOf(testip1) != -1)
                        {
                            GlobalVars.deviceIPlist.Remove(testip1);

                            dotesting1 = false;
                            testip1 = "";
                        }
                    }
                    // The message shows the full command URL and the reply key so the device can
                    // be diagnosed; MessageBox.Show blocks until it is dismissed.
                    MessageBox.Show("设备指令异常了!" + cmd + ":" + QueryDeviceIDKey + "\r\n  请重新给机器上电", "提示");
                }
            }
        }

        /// <summary>
        /// 开始测试
        /// </summary>
        private async void doTestGrid2(string IP)
        {
            // Follows the same flow as doTestGrid1 for slot 2, using testip2, dotesting2,
            // deviceId2, barCode2 and AutotestDevice2. Keeping these fields per slot means a run
            // on one grid does not overwrite another grid's state.
            if (QueryDeviceIDCMD == "")
            {
                await getDeviceIDCMD();
            }
            var cmd = "http://" + IP + QueryDeviceIDCMD;
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            //指令发出后面不愿延时
            if (!QueryDeviceIDCMD.Contains("Camera.menu.UUID"))
            {
                await Task.Delay(1000);
            }


            // A retry happens only on a "" reply; a null reply goes straight to the failure
            // branch.
            var te = await GetDeviceIDAsync(httpClientFactory, cmd);
            if (te == "")
            {
                te = await GetDeviceIDAsync(httpClientFactory, cmd);
            }
            if (te == "")
            {
                te = await GetDeviceIDAsync(httpClientFactory, cmd);
            }
            Log.Information("doTestGrid2");
            //找到条码

            if (te != null && !string.IsNullOrEmpty(te))
            {
                deviceId2 = te;
                // If barCode2 is already bound to a different product ID, the test on slot 2 is
                // abandoned.
                var tempp = await _productService.GetProductBrCodeAsync(httpClientFactory, token, barCode2);
                if (tempp != null)
                {
                    if (!string.IsNullOrEmpty(tempp.ProductId))
                    {
                        if (tempp.ProductId != deviceId2)
                        {
                            AutoClosingMessageBox.Show(barCode2 + "这个条码已经被其他机器绑定（" + tempp.ProductId + "）了", "提示",5000);

                            // Releases slot 2 only if testip2 is still in the shared list,
                            // resetting dotesting2 and testip2 together with the removal.
                            lock (GlobalVars.deviceIPlist)
                            {
                                if (GlobalVars.deviceIPlist.IndexOf(testip2) != -1)
                                {
                                    GlobalVars.deviceIPlist.Remove(testip2);

                                    dotesting2 = false;
                                    testip2 = "";
                                }
                            }
                            return;
                        }
                    }
                }

                //根据产品ID 找到这个产品并且在指定订单内
                var p = await _productService.GetProductByProductIdAndBarcode(httpClientFactory, token, deviceId2, Int32.Parse(lblOrderId.Text), barCode2);
                // An existing product in the order is tested directly; AddProduct is not called
                // for it.
                if (p != null && p.Id != 0 && p.ProductId != null)
                {
                    //产品ID等于扫描的条码时，直接取数据，不用重新绑定，因为重复绑定会走创建设备流程，在创建设备流程时，会重置设备的数据和测试次数。
                    LocalDevice device = new LocalDevice
                    {
                        DeviceID = deviceId2,
                        DeviceIP = IP,
                        DeviceBarNo = barCode2,
                        AutoTested = -1,
                        ManualTested = -1
                    };
                    //主动放一个延时，避免没有正常接受IP而报错
                    await Task.Delay(300);
                    await AutotestDevice2(device,true);
                }
                else
                {
                    // An unknown device is added only when canAutoAddDevice is set; otherwise it
                    // is rejected with a message and the slot is released.
                    if (canAutoAddDevice)
                    {
                        if (await AddProduct(lblOrderId.Text, deviceId2, barCode2))
                        {
                            LocalDevice device = new LocalDevice
                            {
                                DeviceID = deviceId2,
                                DeviceIP = IP,
                                DeviceBarNo = barCode2,
                                AutoTested = -1,
                                ManualTested = -1
                            };
                            //主动放一个延时，避免没有正常接受IP而报错
                            await Task.Delay(300);
                            await AutotestDevice2(device, true);
                        }
                        else
                        {
                            lock (GlobalVars.deviceIPlist)
                            {
                                if (GlobalVars.deviceIPlist.IndexOf(testip2) != -1)
                                {
                                    GlobalVars.deviceIPlist.Remove(testip2);

                                    dotesting2 = false;
                                    testip2 = "";
                                }
                            }
                        }
                    }
                    else
                    {
                        AutoClosingMessageBox.Show(deviceId2 + "这个机器没有录入到这个订单里", "提示", 3000);//测试前提示
                        lock (GlobalVars.deviceIPlist)
                        {
                            if (GlobalVars.deviceIPlist.IndexOf(testip2) != -1)
                            {
                                GlobalVars.deviceIPlist.Remove(testip2);

                                dotesting2 = false;
                                testip2 = "";
                            }
                        }

                    }

                }
            }
            else
            {
                // With no device ID, slot 2 is released only when the form has a handle and frm is
                // not null.
                deviceId2 = "";
                if (this.IsHandleCreated && frm != null)
                {
                    //测试失败的ID要移除掉

                    lock (GlobalVars.deviceIPlist)
                    {
                        if (GlobalVars.deviceIPlist.IndexOf(testip2) != -1)
                        {
                            GlobalVars.deviceIPlist.Remove(testip2);

                            dotesting2 = false;
                            testip2 = "";
                        }
                    }
                    MessageBox.Show("设备指令异常了!" + cmd + ":" + QueryDeviceIDKey + "\r\n  请重新给机器上电", "提示");

                }
            }
        }

        /// <summary>
        /// 开始测试
        /// </summary>
        /// <param name="IP">IP地址</param>
        private async void doTestGrid3(string IP)
        {
            // Follows the same flow as doTestGrid1 for slot 3, with testip3, dotesting3,
            // deviceId3, barCode3 and AutotestDevice3.
            if (QueryDeviceIDCMD == "")
            {
                await getDeviceIDCMD();
            }
            var cmd = "http://" + IP + QueryDeviceIDCMD;
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            //指令发出后面不愿延时
            if (!QueryDeviceIDCMD.Contains("Camera.menu.UUID"))
            {
                await Task.Delay(1000);
            }


            // The query is repeated at most twice more, and only while the reply is "".
            var te = await GetDeviceIDAsync(httpClientFactory, cmd);
            if (te == "")
            {
                te = await GetDeviceIDAsync(httpClientFactory, cmd);
            }
            if (te == "")
            {
                te = await GetDeviceIDAsync(httpClientFactory, cmd);
            }
            Log.Information("doTestGrid3");
            //找到条码

            if (te != null && !string.IsNullOrEmpty(te))
            {
                deviceId3 = te;
                // A barCode3 already bound to another product ID stops the test before any product
                // lookup.
                var tempp = await _productService.GetProductBrCodeAsync(httpClientFactory, token, barCode3);
                if (tempp != null)
                {
                    if (!string.IsNullOrEmpty(tempp.ProductId))
                    {
                        if (tempp.ProductId != deviceId3)
                        {
                            AutoClosingMessageBox.Show(barCode3 + "这个条码已经被其他机器绑定（" + tempp.ProductId + "）了", "提示",5000);

                            // Releases slot 3 under the shared list's lock only if testip3 is
                            // still listed.
                            lock (GlobalVars.deviceIPlist)
                            {
                                if (GlobalVars.deviceIPlist.IndexOf(testip3) != -1)
                                {
                                    GlobalVars.deviceIPlist.Remove(testip3);

                                    dotesting3 = false;
                                    testip3 = "";
                                }
                            }
                            return;
                        }
                    }
                }

                //根据产品ID 找到这个产品并且在指定订单内
                var p = await _productService.GetProductByProductIdAndBarcode(httpClientFactory, token, deviceId3, Int32.Parse(lblOrderId.Text), barCode3);
                // An existing product with a nonzero Id and a ProductId goes straight to
                // AutotestDevice3.
                if (p != null && p.Id != 0 && p.ProductId != null)
                {
                    //产品ID等于扫描的条码时，直接取数据，不用重新绑定，因为重复绑定会走创建设备流程，在创建设备流程时，会重置设备的数据和测试次数。
                    LocalDevice device = new LocalDevice
                    {
                        DeviceID = deviceId3,
                        DeviceIP = IP,
                        DeviceBarNo = barCode3,
                        AutoTested = -1,
                        ManualTested = -1
                    };
                    //主动放一个延时，避免没有正常接受IP而报错
                    await Task.Delay(300);
                    await AutotestDevice3(device,true);
                }
                else
                {
                    // If canAutoAddDevice is false, the device is rejected; if AddProduct fails,
                    // the slot is released without a second message, because AddProduct has
                    // already shown one.
                    if (canAutoAddDevice)
                    {
                        if (await AddProduct(lblOrderId.Text, deviceId3, barCode3))
                        {
                            LocalDevice device = new LocalDevice
                            {
                                DeviceID = deviceId3,
                                DeviceIP = IP,
                                DeviceBarNo = barCode3,
                                AutoTested = -1,
                                ManualTested = -1
                            };
                            //主动放一个延时，避免没有正常接受IP而报错
                            await Task.Delay(300);
                            await AutotestDevice3(device, true);
                        }
                        else
                        {
                            lock (GlobalVars.deviceIPlist)
                            {
                                if (GlobalVars.deviceIPlist.IndexOf(testip3) != -1)
                                {
                                    GlobalVars.deviceIPlist.Remove(testip3);

                                    dotesting3 = false;
                                    testip3 = "";
                                }
                            }
                        }
                    }
                    else
                    {
                        AutoClosingMessageBox.Show(deviceId3 + "这个机器没有录入到这个订单里", "提示", 3000);//测试前提示
                        lock (GlobalVars.deviceIPlist)
                        {
                            if (GlobalVars.deviceIPlist.IndexOf(testip3) != -1)
                            {
                                GlobalVars.deviceIPlist.Remove(testip3);

                                dotesting3 = false;
                                testip3 = "";
                            }
                        }

                    }

                }
            }
            else
            {
                // Slot 3 keeps testip3 in the shared list unless the form has a handle and frm is
                // not null.
                deviceId3 = "";
                if (this.IsHandleCreated && frm != null)
                {
                    //测试失败的ID要移除掉

                    lock (GlobalVars.deviceIPlist)
                    {
                        if (GlobalVars.deviceIPlist.IndexOf(testip3) != -1)
                        {
                            GlobalVars.deviceIPlist.Remove(testip3);

                            dotesting3 = false;
                            testip3 = "";
                        }
                    }
                    // The operator sees the command URL and the reply key, along with the prompt
                    // to power the device on again.
                    MessageBox.Show("设备指令异常了!" + cmd + ":" + QueryDeviceIDKey + "\r\n  请重新给机器上电", "提示");

                }
            }
        }
    }
}
