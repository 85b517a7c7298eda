/*
 * Handles the result side of a station that tests up to three devices at once, one per grid, each
 * reached through its own wireless adapter. When a grid's items are done, a sumtestResult method
 * totals pass or fail from the grid rows. In order mode it first saves every row as a local test
 * result. SubmittoService then uploads, either per order through SubmitLocalTestResult or as a
 * standalone product result, and on success frees that slot's grid, player, identifiers and
 * adapter connection. Other methods fetch the device-ID query command, check and register products
 * against an order, reload local results into a grid under lockerDB, and release timers, sockets
 * and media players when the form closes.
 */
using System;
using System.Windows.Forms;
using Serilog;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Drawing;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using System.Linq;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.RequestModel;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByQZForm : Form, IMessageReceiver
    {

        /// <summary>
        /// Uploads the locally stored results of one product for the current order, device model
        /// and process, then deletes the local rows once the server accepts them. It returns true
        /// only when at least one upload succeeded and none failed. Products that lack a result for
        /// any test command are never uploaded; they are reported in a message instead. indexgrid
        /// (1, 2 or 3) picks which grid is cleared and gets the success tip; any other value clears
        /// nothing.
        /// </summary>
        private async Task<bool> SubmitLocalTestResult(int orderId, int deviceModelId, string productId, int indexgrid)
        {
            // The finishing step is left out because it produces no stored result, so it must not
            // count as a missing item.
            var testlist = Cmdlist.Where(t => t.TestMethod != (int)TestMethod.TestFinish).ToList();


            IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

            // The query filters on productId, so all rows here should belong to the requested
            // product.
            IList<LocalTestResult> productList = await _localTestResultService.GetLocalTestResultListAsync(t=>t.OrderId==orderId&& t.DeviceModeId==deviceModelId && t.ProductId==productId && t.ProcessId==Convert.ToInt32(ProcessId));
      
            List<string> distinctProductList = productList.Select(t => t.ProductId).Distinct().ToList();
            // errorlist stays null when there are no local rows at all, and becomes "" once there
            // is a product to check. The final branches use this to tell "nothing stored" apart
            // from "stored and all uploaded".
            string errorlist = null;
            // Comma-joined IDs of products that still have unfinished test items.
            string nofinishlist = null;
            bool hasuploadOK = false;
            if (distinctProductList.Count() > 0)
            {
                errorlist = "";
            }
            foreach (string product in distinctProductList)
            {

                // The device result supplies the barcode. Its IP is also removed from the shared
                // device IP list after a successful upload.
                LocalDeviceResult deviceResult = await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == product && t.OrderId == orderId&& t.ProcessId==Convert.ToInt32(ProcessId));

                // listDetail is a shared field, so it is emptied here and ends up holding only
                // this product's single detail entry.
                listDetail.Clear();

                bool isPass = false;

                // This is a deferred query ordered by OrderSort. Cmd comes from CmdName, which
                // SaveGridResult fills from the grid's CmdName column, so those names must match
                // Cmdlist for an item to count as done.
                var resultList = productList.Where(t => t.ProductId == product).OrderBy(t => t.OrderSort).Select(t => new ResultModel
                {
                    Cmd = t.CmdName,
                    OrderSort = t.OrderSort,
                    Value = t.Value,
                    Cmdvalue=t.CmdValue,
                }); ;

                // Starts as true, so an empty test list or a list with only null entries lets the
                // product through as complete.
                var tempflag = true;
                for (int i = 0; i < testlist.Count; i++)
                {
                    var t = testlist[i];
                    if (t != null && t.CmdName != null)
                    {
                        string tempname = t.CmdName;
                    // Checks whether any stored result carries this command name. The first
                    // missing command marks the product unfinished and ends the scan.
                    tempflag=Array.Exists(resultList.Select(a => a.Cmd).ToArray(), element => element == tempname);
                        if (tempflag == false)
                        {
                            if (nofinishlist == null)
                            {
                                nofinishlist = product;
                            }
                            else
                            {
                                // Skips the ID if it is already in the comma list, so one product
                                // is listed only once.
                                if (!nofinishlist.Contains(product))
                                {
                                    nofinishlist = nofinishlist + "," + product;
                                }
                            }


                           
                        
                                break;
                            
                        }



                    }

                }
                // Only complete products go on to build a detail record and upload.
                if(tempflag)
                {
                    // A stored Value of "0" means a failed item (SaveGridResult writes "1" or
                    // "0"). One failed item makes the whole product fail, but the result is still
                    // uploaded.
                    isPass = !resultList.Any(t => t.Value == "0");
                    // The ordered item list is sent as JSON in the detail's Result field.
                    string cmdDetail = JsonConvert.SerializeObject(resultList); ;
                    listDetail.Add(new TestResultDetailModel
                    {
                        ProductId = product,
                        BarCode = deviceResult!=null? deviceResult.DeviceBarNo:"",
                        IsPass = isPass,
                        Result = cmdDetail,
                    });
                    // Always true at this point, because an entry was just added.
                    if (listDetail.Count != 0)
                    {
                        //submit data
                        TestResultModel model = new TestResultModel();
                        model.OrderId = orderId;
                        model.DeviceModeId = deviceModelId;
                        model.ProcessId = Convert.ToInt32(ProcessId);
                        model.ProductId = product;
                        model.BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "";
                        model.IsPass = isPass;
                        model.Details = listDetail;
                        // The detail list passed in here is the shared listDetail field itself.
                        bool flag = await _testResultService.SubmitTestResultAsync(httpClientFactory, token, model);
                        if (flag)
                        {
                            hasuploadOK = true;
                            // Queries the rows again with the same filters and deletes them one by
                            // one, so a product that was uploaded is not sent a second time.
                            IList<LocalTestResult> resultModels = await _localTestResultService.GetLocalTestResultListAsync(t=>t.OrderId==orderId && t.DeviceModeId==deviceModelId && t.ProcessId == Convert.ToInt32(ProcessId) && t.ProductId==product);
                            foreach (var result in resultModels)
                            {
                                await _localTestResultService.DeleteLocalTestResultAsync(result.Id);
                            }
                            //删除产品信息
                            if(deviceResult != null)
                            {
                                // This call is not awaited, so the code goes on before the delete
                                // finishes.
                                _localTestResultService.DeleteLocalDeviceResult(deviceResult.Id);
                                // Removes the device IP from the global list 3000 ms later, not
                                // right away.
                                DelayedFunction.ExecuteAfterDelayAsync(() =>
                                { 
                                GlobalVars.deviceIPlist.Remove(deviceResult.DeviceIp);
                                }, 3000);
                                
                                

                            }

                        }
                        else
                        {
                            // Failed uploads are collected so they can be named in one message at
                            // the end.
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
            // This branch runs when nothing failed and something was uploaded. For example, if one
            // product has every item and the server accepts it, errorlist is "", hasuploadOK is
            // true, and the method returns true.
            if (errorlist != null && errorlist == "" && hasuploadOK)
            {
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    // The message says some products were submitted, but the listed IDs were not
                    // submitted because their test items are unfinished. It closes itself after 10
                    // s.
                    AutoClosingMessageBox.Show("有部分产品测试提交成功，但存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
                }
                else
                {
                    if (IsHandleCreated)
                    {
                        // The grid and tip are controls, so this work is posted to the UI thread.
                        // It is skipped if the window handle does not exist yet.
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (indexgrid == 1)
                            {
                                // Empties the result list for grid 1 and redraws the grid, so the
                                // finished product's results are cleared from view.
                                listResultModel.Clear();
                                // （2）表格1显示框覆盖重绘！
                                dtGridView1.Refresh();

                                // x:表示显示框显示在窗体中心点的横坐标，y表示显示框显示在窗体中心点的纵坐标                                    
                                var tipMsg = new TipMessage("表格1的测试结果提交成功!", "提示", 3000, dtGridView1.Width / 2, this.Height / 2);
                                // Finds the grid's top-left corner on screen, then turns it into
                                // form client coordinates. The tip is placed 30 px left of that
                                // point and one tip height below it.
                                var point = dtGridView1.PointToScreen(System.Drawing.Point.Empty);// 元件的屏幕坐标
                                System.Drawing.Point point2 = PointToClient(point);// 元件相对于窗体的位置坐标

                                tipMsg.Location = new System.Drawing.Point(point2.X - 30, point2.Y + tipMsg.Size.Height);
                                tipMsg.Show(this);
                            }
                            else if (indexgrid == 2)
                            {
                                // Grid 2 works like grid 1, with its own list, grid and message.
                                listResultModel2.Clear();
                                // （2）表格2显示框覆盖重绘！
                                dtGridView2.Refresh();

                                // x:表示显示框显示在窗体中心点的横坐标，y表示显示框显示在窗体中心点的纵坐标                                    
                                var tipMsg = new TipMessage("表格2的测试结果提交成功!", "提示", 3000, dtGridView2.Location.X + dtGridView2.Width / 2, this.Height / 2);
                                var point = dtGridView2.PointToScreen(System.Drawing.Point.Empty);// 元件的屏幕坐标
                                System.Drawing.Point point2 = PointToClient(point);// 元件相对于窗体的位置坐标

                                tipMsg.Location = new System.Drawing.Point(point2.X - 30, point2.Y + tipMsg.Size.Height);
                                tipMsg.Show(this);
                            }
                            else if (indexgrid == 3)
                            {
                                // Grid 3 works like grid 1, with its own list, grid and message.
                                listResultModel3.Clear();
                                // （2）表格3显示框覆盖重绘！
                                dtGridView3.Refresh();

                                // x:表示显示框显示在窗体中心点的横坐标，y表示显示框显示在窗体中心点的纵坐标                                    
                                var tipMsg = new TipMessage("表格3的测试结果提交成功!", "提示", 3000, dtGridView3.Location.X + dtGridView3.Width / 2, this.Height / 2);
                                var point = dtGridView3.PointToScreen(System.Drawing.Point.Empty);// 元件的屏幕坐标
                                System.Drawing.Point point2 = PointToClient(point);// 元件相对于窗体的位置坐标

                                tipMsg.Location = new System.Drawing.Point(point2.X - 30, point2.Y + tipMsg.Size.Height);
                                tipMsg.Show(this);
                            }


                        }));
                    }
                }
            }
            else if (errorlist != null && errorlist.Length > 0)
            {
                // At least one upload failed. The failed IDs are listed, along with any unfinished
                // ones.
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    AutoClosingMessageBox.Show("产品ID：" + errorlist + "提交失败!,同时存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
                }
                else
                {
                    AutoClosingMessageBox.Show("产品ID：" + errorlist + "提交失败!", "提示", 10000);
                }
            }
            else
            {
                // Reached when there were no local rows, or when every product was unfinished so
                // nothing was uploaded. For example, one product missing an item gives
                // nofinishlist "P", errorlist "" and hasuploadOK false, so this branch runs and
                // the method returns false.
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    AutoClosingMessageBox.Show("存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
                }
            }



            // The same condition as the success branch above.
            return errorlist == "" && hasuploadOK;
        }
        /// <summary>
        /// Clears the device list and loads the device-ID query command and reply key for the
        /// current order number. Each value is replaced only when the server sends a non-empty one;
        /// otherwise the previous value is kept. It is async void, so callers cannot await it, and
        /// BindLocal runs only after the request comes back.
        /// </summary>
        async void getDeviceIDCMD()
        {
            listdevice.Clear();
            IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            //获取产品ID的命令
            SolutionCmdModel solutionCmd = await _solutionService.GetSolutionCmdByOrderAsync(httpClientFactory, token, orderNO, Public.IsDecrypt);
            if (solutionCmd != null)
            {
                if (!string.IsNullOrEmpty(solutionCmd.SendCmd))
                {
                    QueryDeviceIDCMD = solutionCmd.SendCmd;
                }
                if (!string.IsNullOrEmpty(solutionCmd.ReturnKey))
                {
                    QueryDeviceIDKey = solutionCmd.ReturnKey;
                }
            }
            BindLocal();
        }
        /// <summary>
        /// Looks up the product's barcode by product ID and the order ID taken from lblOrderId. It
        /// returns "" when the product or its barcode is null, or when anything throws, such as a
        /// non-numeric order label or a failed request; the exception message is logged.
        /// </summary>
        private async Task<string> GetProductBarByIdAsync(string prdID)
        {
            try
            {
                IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                ProductModel productModel = await _productService.GetProductByIDAndOrderID(httpClientFactory, token, prdID, int.Parse(lblOrderId.Text));

                if (productModel != null)
                {

                    if (productModel.BarCode != null)
                    {
                        return productModel.BarCode;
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
            catch (Exception e)
            {
                Log.Error(e.Message);
                return "";
            }

        }
        /// <summary>
        /// Blanks the IP of the first device entry that holds DeviceIP and leaves its other fields
        /// as they are. Then it rebinds the grid and awaits indexLastIPGrid. If no entry holds that
        /// IP, it does nothing.
        /// </summary>
        async void cleardeviceIP(string DeviceIP)
        {
            var ischeck = listdevice.Any(t => t.DeviceIP == DeviceIP);
            if (listdevice != null && listdevice.Count > 0 && ischeck)
            {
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
        async void updatedeviceList(string DeviceIP, string deviceId, string devicebarno)
        {
        }

        private async Task indexLastIPGrid()
        {
        }
        /// <summary>
        /// Registers a product ID under an order, but only if the server reports that it is not
        /// already registered. It returns true only when creation succeeds, and shows a message box
        /// on every false return.
        /// </summary>
        private async Task<bool> AddProduct(string sorderID, string sproductID)
        {

            IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            ProductPostModel productPostModel = new ProductPostModel
            {
                OrderId = Convert.ToInt32(sorderID),
                BarCode = "",
                ProductId = sproductID
            };
            // "0" means the product is not registered yet. Otherwise the reply is split on ';':
            // field 0 is compared with sorderID, and field 1 is shown as the other order.
            string isExit = await _productService.isInOrderValidProductAsync(httpClientFactory, token, productPostModel);
            if (isExit != "0")
            {
                // Same order: the message says the device was already entered in this order.
                if (isExit.Split(";")[0] == sorderID)
                {
                    MessageBox.Show("设备已经在该订单里录入过!", "提示");
                    return false;
                }
                else if (isExit.Split(";")[0] != sorderID)
                {
                    // Different order: the message names that order and tells the operator to set
                    // the device aside.
                    MessageBox.Show("设备" + sproductID + "已经在另一个订单: " + isExit.Split(";")[1] + " 里录入过，请丢到一边!", "提示");
                    return false;
                }
            }




            // The barcode is sent empty; only the order and product ID are given.
            if (await _productService.CreateProductAsync(httpClientFactory, token, productPostModel))
            {
                return true;
            }
            else
            {
                // The message says adding failed.
                MessageBox.Show("添加失败!", "提示");
                return false;
            }

        }
        private void BindGrid(IList<LocalDevice> list)
        {

        }
        /// <summary>
        /// Reloads every stored result of DeviceID for the current process into listResultModel,
        /// then redraws grid 1 on the UI thread. The list is replaced with a new one, not changed
        /// in place. Cmd is filled from SendCmd here, while SubmitLocalTestResult uses CmdName.
        /// </summary>
        private async void SetTestResult1(TestMethod testMethod, string DeviceID)
        {
 
            // lockerDB keeps this read from running at the same time as other sections that lock
            // it. A lock block cannot contain await, so the query's Task is blocked on through
            // .Result below.
            lock (lockerDB)
            {
                // Only product and process are filtered here, not the order, and the rows are not
                // sorted.
                var result = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == DeviceID&& t.ProcessId == Convert.ToInt32(ProcessId));




                // The query and the list update are skipped while the window has no handle.
                // BeginInvoke needs a handle.
                if (IsHandleCreated)
                {
                 
                    listResultModel = result.Result.Select(t => new ResultModel
                    {
                        Cmd = t.SendCmd,
                        OrderSort = t.OrderSort,
                        Value = t.Value,
                      Cmdvalue = t.CmdValue,
                      Cmdname= t.CmdName
                    }).ToList();

                    this.BeginInvoke(new MethodInvoker(() =>
                {
                    dtGridView1.Refresh();
                }));

                }

            }
        }
        /// <summary>
        /// Same as SetTestResult1, for listResultModel2 and grid 2.
        /// </summary>
        private async void SetTestResult2(TestMethod testMethod, string DeviceID)
        {
            lock (lockerDB)
            {
                var result = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == DeviceID && t.ProcessId == Convert.ToInt32(ProcessId));
                if (IsHandleCreated)
                {

                    listResultModel2 = result.Result.Select(t => new ResultModel
                    {
                        Cmd = t.SendCmd,
                        OrderSort = t.OrderSort,
                        Value = t.Value,
                        Cmdvalue = t.CmdValue,
                        Cmdname = t.CmdName
                    }).ToList();


                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        dtGridView2.Refresh();
                    }));
                }
            }
        }
        /// <summary>
        /// Same as SetTestResult1, for listResultModel3 and grid 3.
        /// </summary>
        private async void SetTestResult3(TestMethod testMethod, string DeviceID)
        {
            lock (lockerDB)
            {
                var result = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == DeviceID && t.ProcessId == Convert.ToInt32(ProcessId));

                if (IsHandleCreated)
                {
                    listResultModel3 = result.Result.Select(t => new ResultModel
                    {
                        Cmd = t.SendCmd,
                        OrderSort = t.OrderSort,
                        Value = t.Value,
                        Cmdvalue = t.CmdValue,
                        Cmdname = t.CmdName
                    }).ToList();


                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        dtGridView3.Refresh();
                    }));
                }
            }
        }
        /// <summary>
        /// Releases the form's resources. Timers are stopped and set to null, and the three sockets
        /// are disposed. The media players are stopped and disposed on a background task, so the
        /// form can finish closing without waiting for them.
        /// </summary>
        private void ProductThreeWifiAP_ByQZForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (wlanConnctWiftimer != null)
            {
                wlanConnctWiftimer.Stop();
                wlanConnctWiftimer = null;
            }
            if (WifiTimer != null)
            {
                WifiTimer.Stop();
                WifiTimer = null;
            }
            if (socket1 != null)
            {
                socket1.Dispose();

            }
            if (socket2 != null)
            {
                socket2.Dispose();

            }
            if (socket3 != null)
            {
                socket3.Dispose();

            }
            // Each player is stopped, disposed and set to null before libVLC is disposed, so no
            // player outlives the library object it runs on.
            Task.Run(async () =>
            {
                // 播放器可能还在后台初始化：等它完成再释放
                await playersReady;

                if (mp != null)
                {
                    if (mp.IsPlaying)
                    {
                        mp.Stop();
                    }
                    mp.Dispose();
                    mp = null;
                }
                if (mp2 != null)
                {
                    if (mp2.IsPlaying)
                    {
                        mp2.Stop();
                    }
                    mp2.Dispose();
                    mp2 = null;
                }

                if (mp3 != null)
                {
                    if (mp3.IsPlaying)
                    {
                        mp3.Stop();
                    }
                    mp3.Dispose();
                    mp3 = null;
                }

                if (libVLC != null)
                {
                    libVLC.Dispose();
                    libVLC = null;
                }



            });
            // This is set right away, before the background disposal has finished.
            stopScam = true;
        }





        private async void btnSubmit_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Stops player 1 on a pool thread, so a slow Stop call does not hold up the caller.
        /// </summary>
        private void stopRTSPVide1()
        {
            Task.Run(async () =>
            {

                if (mp != null && mp.IsPlaying)
                {

                    mp.Stop();

                }

            });

        }
        /// <summary>
        /// Same as stopRTSPVide1, for player 2.
        /// </summary>
        private void stopRTSPVide2()
        {
            Task.Run(async () =>
            {
                if (mp2 != null && mp2.IsPlaying)
                {

                    mp2.Stop();
                }
            });

        }
        /// <summary>
        /// Same as stopRTSPVide1, for player 3.
        /// </summary>
        private void stopRTSPVide3()
        {
            Task.Run(async () =>
            {
                if (mp3 != null && mp3.IsPlaying)
                {

                    mp3.Stop();
                }
            });

        }





        /// <summary>
        /// Uploads one device's result and, if that succeeds, frees the slot whose SSID matches
        /// testSSID. Slot n uses adapter n, and adapter 0 is the one expected to reach the
        /// internet. If no user info is returned, nothing is submitted and no slot state changes.
        /// </summary>
        private async void SubmittoService(bool ispass, string testSSID)
        {
            try
            {
                UserInfo userInfo = await _userInfoService.GetUserInfo();
                if (userInfo != null)
                {
                    IHttpClientFactory httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                    // This request is sent only in standalone mode; order mode uploads the stored
                    // rows instead.
                    ProductTestResultRequestModel product = new ProductTestResultRequestModel();

                    product.UserId = userInfo.UserName;
                    product.ProductModel = "全志-样例科技";
                    product.ProductId = testSSID;

                    product.BarCode = "";
                    product.Remark = fwversion;
                    product.IsPass = ispass;
                    // 订单模式把本地保存的测试结果提交到订单，单机模式提交单机测试结果
                    bool flag = ProcessId != ""
                        ? await SubmitLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), testSSID, testSSID == testSSID1 ? 1 : testSSID == testSSID2 ? 2 : 3)
                        : await _testResultService.SubmitProductTestResultAsync(httpClientFactory, userInfo.AccessToken, product);
                    // A false result can also mean the product's items were unfinished. The same
                    // internet warning below is shown in that case too.
                    if (flag)
                    {
                        if (testSSID != "")
                        {
                            // Keeps the tested list at no more than 300 entries. At 300, the
                            // oldest entry is dropped before the new one is added, so the size
                            // stays 300.
                            if (testedList.Count>=300)
                            {
                                testedList.RemoveAt(0);
                            }
                            testedList.Add(testSSID);
                            // DevWifiList is changed under lockerCheck, so the SSID is not removed
                            // while another section holding that lock is using it.
                            lock (lockerCheck)
                            {
                                DevWifiList.Remove(testSSID);
                            }

                        }




                        // The slot is matched before its SSID is cleared below, so the right slot
                        // is reset.
                        if (testSSID1 == testSSID)
                        {
                            if (IsHandleCreated)
                            {
                                // The grid and label are cleared on the UI thread, and a "test
                                // passed" box closes itself after 3 s.
                                this.BeginInvoke(new MethodInvoker(async () =>
                                {

                                    dtGridView1.Rows.Clear();

                                    labeldeviceNo1.Text = "";

                                    AutoClosingMessageBox.Show( "测试通过", "提示", 3000);
                                }));
                            }
                            StopPlayer1();
                            // Resets slot 1's upload flag, identifiers, testing flag, adapter SSID
                            // and device model, so the slot is free for the next device.
                            upload1 = true;
                            deviceId1 = "";
                            testip1 = "";
                            testSSID1 = "";
                            dotesting1 = false;
                            LocalnetworkInterfacelist[1].SSID = "";
                            deviceModel1.wifiname = "";
                            deviceModel1.macid = "";
                            deviceModel1.state = 0;

                           
                            if (LocalnetworkInterfacelist.Count() >= 2)
                            {
                                // Disconnects adapter 1 from the device's network, using the
                                // adapter's name.
                                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                            }


                        }
                        else if (testSSID2 == testSSID)
                        {
                            // Slot 2 is reset the same way, using adapter 2.
                            if (IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(async () =>
                                {

                                    dtGridView2.Rows.Clear();

                                    labeldeviceNo2.Text = "";
                                    AutoClosingMessageBox.Show( "测试通过", "提示", 3000);
                                }));
                            }

                            StopPlayer2();
                            upload2 = true;
                            deviceId2 = "";
                            testip2 = "";
                            testSSID2 = "";
                            dotesting2 = false;
                            LocalnetworkInterfacelist[2].SSID = "";
                            deviceModel2.wifiname = "";
                            deviceModel2.macid = "";
                            deviceModel2.state = 0;


                          
                          
                            if (LocalnetworkInterfacelist.Count() >= 3)
                            {
                                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                            }




                        }
                        else if (testSSID3 == testSSID)
                        {
                            // Slot 3 is reset the same way, using adapter 3.
                            if (IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(async () =>
                                {
                                    dtGridView3.Rows.Clear();

                                    labeldeviceNo3.Text = "";
                                    AutoClosingMessageBox.Show( "测试通过", "提示", 3000);
                                }));
                            }
                            StopPlayer3();


                            upload3 = true;

                            deviceId3 = "";
                            testip3 = "";
                            testSSID3 = "";
                            dotesting3 = false;
                            LocalnetworkInterfacelist[3].SSID = "";
                            deviceModel3.wifiname = "";
                            deviceModel3.macid = "";
                            deviceModel3.state = 0;

                            if (LocalnetworkInterfacelist.Count() >= 4)
                            {
                                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                            }

                        }
                        Log.Error("测试完成");
                    }
                    else
                    {
                        // On failure only the matching slot's upload flag is cleared. The slot
                        // keeps its device, so it can be submitted again.
                        if (testSSID1 == testSSID)
                        {
                            upload1 = false;
                        }
                        else if (testSSID2 == testSSID)
                        {
                            upload2 = false;
                        }
                        else if (testSSID3 == testSSID)
                        {
                            upload3 = false;
                        }
                        // Names adapter 0 and asks the operator to make sure it is connected to
                        // the internet; the box closes after 8 s.
                        AutoClosingMessageBox.Show("请确保另一个无线网卡" + LocalnetworkInterfacelist[0].Name + "连接了互联网", "提示", 8000);
                        Log.Error("测试完成2");

                    }


                }

            }
            catch (Exception)
            {
                // Any exception is handled like a failed upload: the matching slot's flag is
                // cleared and the same warning is shown.
                if (testSSID1 == testSSID)
                {
                    upload1 = false;
                }
                else if (testSSID2 == testSSID)
                {
                    upload2 = false;
                }
                else if (testSSID3 == testSSID)
                {
                    upload3 = false;
                }
                AutoClosingMessageBox.Show("请确保另一个无线网卡" + LocalnetworkInterfacelist[0].Name + "连接了互联网", "提示", 8000);
                Log.Error("提交出错");


            }

        }


        /// <summary>
        /// Sets grid 1 to pass only if every row's testOK cell shows the "passed" text; an empty
        /// grid counts as a pass. Then it saves the rows in order mode and starts the upload.
        /// </summary>
        private async void sumtestResult1()
        {

                bool testok1 = true;
                foreach (DataGridViewRow row in dtGridView1.Rows)
                {
                    if (row.Cells["testOK"].FormattedValue.ToString() != "通过")
                    {
                        testok1 = false;
                        break;
                    }

                }

                // SubmittoService is async void, so this await covers only its start, not the
                // upload or its result handling.
                // 订单模式：每一项的测试结果先保存到本地
                if (ProcessId != "")
                {
                    // The rows are saved before submitting, because SubmitLocalTestResult reads
                    // the local table and needs these rows to be there.
                    SaveGridResult(dtGridView1, "", testSSID1);
                }
                // Starts SubmittoService on a pool thread, so its synchronous start does not run
                // on the UI thread.
                await Task.Run(() =>
                {
                    SubmittoService(testok1, testSSID1);
                });




        }

        /// <summary>
        /// Same as sumtestResult1, for grid 2, using columns with the suffix 2.
        /// </summary>
        private async void sumtestResult2()
        {

                bool testok1 = true;
                foreach (DataGridViewRow row in dtGridView2.Rows)
                {
                    if (row.Cells["testOK2"].FormattedValue.ToString() != "通过")
                    {
                        testok1 = false;

                        break;
                    }

                }


                // 订单模式：每一项的测试结果先保存到本地
                if (ProcessId != "")
                {
                    SaveGridResult(dtGridView2, "2", testSSID2);
                }
                await Task.Run(() =>
                {
                    SubmittoService(testok1, testSSID2);
                });



        }


        /// <summary>
        /// Same as sumtestResult1, for grid 3, using columns with the suffix 3.
        /// </summary>
        private async void sumtestResult3()
        {

                bool testok1 = true;
                foreach (DataGridViewRow row in dtGridView3.Rows)
                {
                    if (row.Cells["testOK3"].FormattedValue.ToString() != "通过")
                    {
                        testok1 = false;

                        break;
                    }

                }
                // 订单模式：每一项的测试结果先保存到本地
                if (ProcessId != "")
                {
                    SaveGridResult(dtGridView3, "3", testSSID3);
                }
                await Task.Run(() =>
                {
                    SubmittoService(testok1, testSSID3);
                });

        }



        /// <summary>
        /// 订单模式：把表格里每一项的测试结果（通过为1，否则为0）保存到本地测试结果表
        /// </summary>
        private void SaveGridResult(DataGridView grid, string no, string productId)
        {
            // Both labels must hold numbers, or Convert.ToInt32 throws before any row is saved.
            int orderId = Convert.ToInt32(lblOrderId.Text);
            int deviceModeId = Convert.ToInt32(lblDeviceMode.Text);
            // Column names are a base name plus the suffix no ("" for grid 1, "2" or "3"). Each
            // row gets a 1-based sort number; the third row gets 3.
            foreach (DataGridViewRow row in grid.Rows)
            {
                // "1" means the cell shows the "passed" text. Anything else, including an empty
                // cell, is saved as "0", and SubmitLocalTestResult turns that "0" into a failed
                // product.
                string value = row.Cells["testOK" + no].FormattedValue?.ToString() == "通过" ? "1" : "0";
                SaveLocalTestResult(orderId, deviceModeId, productId, row.Cells["CmdName" + no].Value?.ToString(), row.Cells["msgid" + no].Value?.ToString(),
                    value, row.Cells["testvalue" + no].Value?.ToString(), row.Index + 1, Convert.ToInt32(row.Cells["testMethod" + no].Value), "");
            }
        }

        /// <summary>
        /// Starts the next manual item in grid 1, then returns. Only rows whose testMethod cell is
        /// "2" or "0" are checked. When no such row is left waiting, it calls sumtestResult1 to
        /// total and submit the grid, so each call starts at most one item.
        /// </summary>
        private void doManualtest1()
        {
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {

                 if (row.Cells["testMethod"].Value.ToString() == "2"||row.Cells["testMethod"].Value.ToString()=="0")
                 {
                     object val1 = row.Cells["testOK"].FormattedValue;
                     if (val1 != null && !string.IsNullOrEmpty(val1.ToString()))
                     {

                         // A row that shows "not started" is run only if it comes after the
                         // current position CurrentTestOrderSort1, so earlier rows are not run
                         // again.
                         if (val1.ToString() == "未开始" && CurrentTestOrderSort1 < row.Index)
                         {
                             dtGridView1.CurrentCell = row.Cells[1];
                             row.Selected = true;

                             // Selects the row and calls the grid's cell-content-click handler
                             // directly, for column 3 of that row, as if the user had clicked it.
                             dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));

                             return;
                         }
                     }
                     else
                     {

                         // A row whose result cell is empty is started no matter where it sits.
                         dtGridView1.CurrentCell = row.Cells[1];
                         row.Selected = true;

                         dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                         return;
                     }
                 }

            }
            sumtestResult1();

        }



    }
}
