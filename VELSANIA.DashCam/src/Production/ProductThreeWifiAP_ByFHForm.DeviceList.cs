/*
 * Runs three device test stations side by side, each with its own grid, result list, socket and
 * video player, and moves test results from the local store to the server. A device is checked
 * over HTTP by checkFHDevInfo, which sets the device clock, reads its info, stores its stream
 * address, validates it through Tools and then builds its grid. SetTestResult1 to SetTestResult3
 * reload one device's stored results into listResultModel, listResultModel2 or listResultModel3
 * under lockerDB and refresh the matching grid. SubmitLocalTestResult uploads only fully tested
 * products, deletes their local rows and frees their IP in GlobalVars.deviceIPlist. On close, the
 * players are released before the shared libVLC instance.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.UsbTest;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AutoTest;
using Encoding = System.Text.Encoding;
using LibVLCSharp.Shared;
using System.Security.Cryptography;
using Serilog;
using Timer = System.Windows.Forms.Timer;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByFHForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Uploads one result per product that has a stored result for every required command, then
        /// reports the outcome. Three variables carry the outcome: errorlist stays null when there
        /// are no products and holds failed IDs otherwise; nofinishlist holds incomplete IDs;
        /// hasuploadOK is set by any successful upload. Example: A is complete and accepted while B
        /// lacks a command, so nofinishlist is "B", errorlist stays empty and hasuploadOK is true,
        /// which shows the partial-success box.
        /// </summary>
        private async Task SubmitLocalTestResult(int orderId, int deviceModelId, string productId, int indexgrid)
        {
            // Commands with TestMethod 3 are not required before upload; a null TestMethod counts
            // as 1, so it is required.
            var testlist = Cmdlist.Where(t => (t.TestMethod ?? 1) != 3).ToList();
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

            var productList = await _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProductId == productId && t.ProcessId == Convert.ToInt32(ProcessId));
            var d = productList.Select(t => t.ProductId).Distinct().ToList();//有几个产品ID

            string errorlist = null;
            string nofinishlist = null;
            bool hasuploadOK = false;
            // The empty string, not null, is what the final check reads as "products existed and
            // none failed".
            if (d.Count() > 0)
            {
                errorlist = "";
            }
            foreach (string product in d)
            {
                LocalDeviceResult deviceResult = await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == product && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));
                // listDetail is a form field reused for each product, so it must be cleared here
                // or earlier products' details would be sent again.
                listDetail.Clear();

                bool IsPass = false;
                // This is a deferred query, so the completeness check and the serialization below
                // each enumerate productList again rather than reading a stored copy.
                var submitList = productList.Where(t => t.ProductId == product).OrderBy(t => t.OrderSort).Select(t => new ResultModel()
                {
                    Cmd = t.CmdName,
                    OrderSort = t.OrderSort,
                    Value = t.Value,
                    Cmdvalue = t.CmdValue
                });//获取这个产品ID的测试结果

                // Stays true when testlist is empty, so in that case every product is treated as
                // complete.
                bool needuplad = true;
                for (int i = 0; i < testlist.Count; i++)
                {
                    var cmd = testlist[i];
                    if (cmd != null && cmd.CmdName != null)
                    {
                        string tempname = cmd.CmdName;
                        // A command counts as done when any stored row for this product has the
                        // same CmdName; the value of that row is not checked here.
                        needuplad = Array.Exists(submitList.Select(a => a.Cmd).ToArray(), element => element == tempname);//这个产品是否完全测试项目
                        if (!needuplad)
                        {
                            if (nofinishlist == null)
                            {
                                nofinishlist = product;
                            }
                            else
                            {
                                if (!nofinishlist.Contains(product))
                                {
                                    nofinishlist = nofinishlist + "," + product;
                                }
                            }
                            // One missing command is enough to skip the product, so the scan stops
                            // at the first gap.
                            break;
                        }
                    }
                }
                if (needuplad)
                {
                    // A product passes only when none of its rows has the value "0"; any other
                    // value, including null, counts as a pass.
                    IsPass = !submitList.Any(t => t.Value == "0");
                    string json = JsonConvert.SerializeObject(submitList);
                    listDetail.Add(new TestResultDetailModel()
                    {
                        IsPass = IsPass,
                        ProductId = product,
                        BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "",
                        Result = json
                    });

                    if (listDetail.Count != 0)
                    {
                        var product1 = new TestResultModel();
                        product1.OrderId = orderId;
                        product1.DeviceModeId = deviceModelId;
                        product1.ProcessId = Convert.ToInt32(ProcessId);
                        product1.ProductId = product;
                        product1.BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "";
                        product1.IsPass = IsPass;
                        product1.Details = listDetail;

                        // Local rows are removed only after the server accepts the result, so a
                        // failed upload leaves them in place for a later attempt.
                        if (await _testResultService.SubmitTestResultAsync(httpClientFactory, token, product1))
                        {
                            hasuploadOK = true;
                            //成功则需要删除表LocalTestResult的数据，并且设置该设备IP可用
                            var testresults = await _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProcessId == Convert.ToInt32(ProcessId) && t.ProductId == product);
                            foreach (var testresult in testresults)
                            {
                                await _localTestResultService.DeleteLocalTestResultAsync(testresult.Id);
                            }
                            if (deviceResult != null)
                            {
                                _localTestResultService.DeleteLocalDeviceResult(deviceResult.Id);
                                // The IP is released from the shared list three seconds later, not
                                // at once; the call is not awaited, so this method continues
                                // without waiting for it.
                                DelayedFunction.ExecuteAfterDelayAsync(() =>
                                {
                                    GlobalVars.deviceIPlist.Remove(deviceResult.DeviceIp);
                                }, 3000); //延时3秒
                            }
                        }
                        else
                        {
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
            // Success needs both: no failed product and at least one upload. If every product was
            // incomplete, errorlist is still empty but hasuploadOK is false, so control falls to
            // the last branch and only the incomplete IDs are shown.
            if (((errorlist != null && errorlist == "") && hasuploadOK))
            {

                //全部提交服务器成功弹窗提示提交成功，并清除列
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    AutoClosingMessageBox.Show("有部分产品测试提交成功，但存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
                }
                else
                {
                    if (this.IsHandleCreated)
                    {
                        // The clear and the tip touch controls, so they are posted to the UI
                        // thread; indexgrid chooses which result list and grid are cleared.
                        this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                        {
                            if (indexgrid == 1)
                            {
                                listResultModel.Clear();
                                dtGridView1.Refresh();

                                TipMessage tipMessage = new TipMessage("表格1的测试结果提交成功!", "提示", 3000, dtGridView1.Width / 2, this.Height / 2);
                                // The grid's top-left corner is converted from screen coordinates
                                // to this form's client coordinates. The tip then goes 30 pixels
                                // left of that corner and one tip height below it.
                                Point parentClientCoord = dtGridView1.PointToScreen(new Point(0, 0));
                                Point childClientCoord = this.PointToClient(parentClientCoord);
                                tipMessage.Location = new Point(childClientCoord.X - 30, childClientCoord.Y + tipMessage.Size.Height);
                                tipMessage.Show(this);
                            }
                            else if (indexgrid == 2)
                            {
                                listResultModel2.Clear();
                                dtGridView2.Refresh();

                                TipMessage tipMessage = new TipMessage("表格2的测试结果提交成功!", "提示", 3000, dtGridView2.Location.X + dtGridView2.Width / 2, this.Height / 2);
                                Point parentClientCoord = dtGridView2.PointToScreen(new Point(0, 0));
                                Point childClientCoord = this.PointToClient(parentClientCoord);
                                tipMessage.Location = new Point(childClientCoord.X - 30, childClientCoord.Y + tipMessage.Size.Height);
                                tipMessage.Show(this);
                            }
                            else if (indexgrid == 3)
                            {
                                listResultModel3.Clear();
                                dtGridView3.Refresh();

                                TipMessage tipMessage = new TipMessage("表格3的测试结果提交成功!", "提示", 3000, dtGridView3.Location.X + dtGridView3.Width / 2, this.Height / 2);
                                Point parentClientCoord = dtGridView3.PointToScreen(new Point(0, 0));
                                Point childClientCoord = this.PointToClient(parentClientCoord);
                                tipMessage.Location = new Point(childClientCoord.X - 30, childClientCoord.Y + tipMessage.Size.Height);
                                tipMessage.Show(this);

                            }
                        }));
                    }
                }

            }
            else if (errorlist != null && errorlist.Length > 0)
            {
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
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    AutoClosingMessageBox.Show("存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
                }
            }
        }

        /// <summary>
        /// async void, so callers cannot await it. listdevice is cleared before the network call,
        /// and BindLocal runs only after the solution command has been fetched.
        /// </summary>
        private async void getDeviceIDCMD()
        {
            listdevice.Clear();
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
            var bCmd = await _solutionService.GetSolutionCmdByOrderAsync(httpClientFactory, token, orderNO, Public.IsDecrypt);
            if (bCmd != null)
            {
                // The fetched command and key replace the current values only when they are
                // non-empty; otherwise the previous QueryDeviceIDCMD and QueryDeviceIDKey stay in
                // effect.
                if (!string.IsNullOrEmpty(bCmd.SendCmd))
                {
                    QueryDeviceIDCMD = bCmd.SendCmd;
                }
                if (!string.IsNullOrEmpty(bCmd.ReturnKey))
                {
                    QueryDeviceIDKey = bCmd.ReturnKey;
                }
            }
            BindLocal();
        }
        /// <summary>
        /// 根据设备ID和订单ID获设备条码
        /// </summary>
        /// <param name="prdID"></param>
        /// <returns></returns>
        private async Task<string> GetProductBarByIdAsync(string prdID)
        {
            // Every failure path returns "", including a missing product, a null barcode and a
            // lblOrderId text that int.Parse cannot read, so callers cannot tell these cases
            // apart.
            try
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var result = await _productService.GetProductByIDAndOrderID(httpClientFactory, token, prdID, int.Parse(lblOrderId.Text));

                if (result != null)
                {
                    if (result.BarCode != null)
                    {
                        return result.BarCode;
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
            catch (Exception ex)
            {
                // 处理异常
                Log.Error(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Blanks the IP of the first device entry that has it rather than removing the entry, then
        /// rebinds the grid and awaits indexLastIPGrid.
        /// </summary>
        private async void cleardeviceIP(string DeviceIP)
        {
            var isExit = listdevice.Any(t => t.DeviceIP == DeviceIP);
            if (listdevice != null && listdevice.Count > 0 && isExit)
            {

                LocalDevice localDevice = new LocalDevice();
                foreach (var item in listdevice)
                {
                    if (item.DeviceIP == DeviceIP)
                    {
                        item.DeviceIP = "";
                        // Only the first match is cleared; a later entry with the same IP keeps
                        // it.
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

        private async Task indexLastIPGrid()
        {

        }

        /// <summary>
        /// Registers a product under an order with an empty barcode, after asking the server
        /// whether the product is already registered. Convert.ToInt32 throws on a non-numeric
        /// sorderID before any request is sent.
        /// </summary>
        private async Task<bool> AddProduct(string sorderID, string sproductID)
        {
            bool result = false;
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

            ProductPostModel product = new ProductPostModel()
            {
                OrderId = Convert.ToInt32(sorderID),
                BarCode = "",
                ProductId = sproductID
            };
            var orderid = await _productService.isInOrderValidProductAsync(httpClientFactory, token, product);//如果结果不是0则查看翻译数据表ValidPrdMsg
            // Any reply other than "0" is read as a ';'-separated pair: the first field is
            // compared with this order ID, and the second field is shown as the other order.
            if (orderid != "0")
            {
                if (orderid.Split(";")[0] == sorderID)
                {
                    MessageBox.Show("设备已经在该订单里录入过!", "提示");
                    return false;
                }
                else if (orderid.Split(";")[0] != sorderID)
                {
                    MessageBox.Show("设备" + sproductID + "已经在另一个订单: " + orderid.Split(";")[1] + " 里录入过，请丢到一边!", "提示");
                    return false;
                }
            }
            // Reached only when the product is not yet registered; a false result from the create
            // call shows a message and returns false.
            var flag = await _productService.CreateProductAsync(httpClientFactory, token, product);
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

        private void BindGrid(IList<LocalDevice> list)
        {

        }

        private async void btnSubmit_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reloads one device's stored results for this process into listResultModel and refreshes
        /// grid 1. await is not allowed inside a lock, so the query is blocked on with .Result
        /// while lockerDB is held. The rows are not filtered by order, and Cmd is filled from
        /// SendCmd with the command name in Cmdname, unlike the upload model.
        /// </summary>
        private async void SetTestResult1(TestMethod testMethod, string DeviceID)
        {
            lock (lockerDB)
            {
                var t1 = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == DeviceID && t.ProcessId == Convert.ToInt32(ProcessId));

                // Without a window handle, BeginInvoke cannot be used, so the list is left
                // unchanged when the form has no handle yet or has lost it.
                if (this.IsHandleCreated)
                {
                    listResultModel = t1.Result.Select(t => new ResultModel()
                    {
                        Cmd = t.SendCmd,
                        OrderSort = t.OrderSort,
                        Value = t.Value,
                        Cmdvalue = t.CmdValue,
                        Cmdname = t.CmdName
                    }).ToList();

                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {

                        dtGridView1.Refresh();
                    }));
                }
            }
        }
        /// <summary>
        /// Same as SetTestResult1, but fills listResultModel2 and refreshes dtGridView2.
        /// </summary>
        private async void SetTestResult2(TestMethod testMethod, string DeviceID)
        {
            lock (lockerDB)
            {
                var t1 = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == DeviceID && t.ProcessId == Convert.ToInt32(ProcessId));

                if (this.IsHandleCreated)
                {
                    listResultModel2 = t1.Result.Select(t => new ResultModel()
                    {
                        Cmd = t.SendCmd,
                        OrderSort = t.OrderSort,
                        Value = t.Value,
                        Cmdvalue = t.CmdValue,
                        Cmdname = t.CmdName
                    }).ToList();
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {

                        dtGridView2.Refresh();
                    }));
                }
            }

        }
        /// <summary>
        /// Same as SetTestResult1, but fills listResultModel3 and refreshes dtGridView3.
        /// </summary>
        private async void SetTestResult3(TestMethod testMethod, string DeviceID)
        {
            lock (lockerDB)
            {
                var t1 = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == DeviceID && t.ProcessId == Convert.ToInt32(ProcessId));

                if (this.IsHandleCreated)
                {
                    listResultModel3 = t1.Result.Select(t => new ResultModel()
                    {
                        Cmd = t.SendCmd,
                        OrderSort = t.OrderSort,
                        Value = t.Value,
                        Cmdvalue = t.CmdValue,
                        Cmdname = t.CmdName
                    }).ToList();
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {

                        dtGridView3.Refresh();

                    }));
                }
            }
        }

        /// <summary>
        /// Stops and drops both timers and disposes the three sockets on the UI thread. The video
        /// players and LibVLC are released on a background task, so closing does not wait for
        /// playback to stop; stopScam is set without waiting for that task.
        /// </summary>
        private void ProductThreeWifiAPTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Each timer is stopped before its reference is dropped, so it no longer raises ticks
            // against a closing form.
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
            // 启动一个后台任务
            Task.Run(async () =>
            {

                if (mp != null)
                {
                    // Each player is stopped before Dispose, and all three are released before
                    // libVLC, the shared instance disposed last.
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
            }
            );
            stopScam = true;

        }
        /// <summary>
        /// Stops playback on player 1 from the thread pool but keeps the player, so it can be
        /// started again; the three stop methods differ only in which player they touch.
        /// </summary>
        private void stopRTSPVide1()
        {
            Task.Run(async () =>
            {

                if (mp != null)
                {
                    if (mp.IsPlaying)
                    {
                        mp.Stop();
                    }
                }
            }
            );
        }
        private void stopRTSPVide2()
        {
            Task.Run(async () =>
            {

                if (mp2 != null)
                {
                    if (mp2.IsPlaying)
                    {
                        mp2.Stop();
                    }
                }
            }
            );
        }
        private void stopRTSPVide3()
        {
            Task.Run(async () =>
            {

                if (mp3 != null)
                {
                    if (mp3.IsPlaying)
                    {
                        mp3.Stop();
                    }
                }
            }
            );
        }

        /// <summary>
        /// Returns the validation result from Tools.checkFHDevInfo, or false on an empty reply or
        /// any exception. A missing key in the info map throws KeyNotFoundException, which is
        /// caught here. rtsp is assigned before validation, so it is updated even when the device
        /// fails the check.
        /// </summary>
        private async Task<bool> checkFHDevInfo(string deviceIP, bool firstshowgrid = true)
        {
            //先设置时间
            bool isOK = setFHDevtime(deviceIP);
            // The clock is set up to three times. A final failure is only logged, and the info
            // request still goes ahead.
            if (!isOK)
            {
                isOK = setFHDevtime(deviceIP);
                if (!isOK)
                {
                    isOK = setFHDevtime(deviceIP);
                }
            }
            if (!isOK)
            {
                Log.Error(deviceIP + " 设置时间出错");
            }
            // Blocks the calling thread for 250 ms after setting the clock and before asking for
            // device info.
            Thread.Sleep(250);
            string HostFH = "http://" + deviceIP;
            string cmd = "/app/factorytest?msg_id=1";
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(HostFH + cmd);
                // HTTP/1.0 with keep-alive off opens a new connection for this request; the
                // 15-second timeout bounds how long the caller waits for the device.
                request.ProtocolVersion = HttpVersion.Version10;
                request.Timeout = 15000;
                request.KeepAlive = false;
                string responseText;
                using var httpWebResponse = (HttpWebResponse)request.GetResponse();
                StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream());
                responseText = reader.ReadToEnd();
                if (responseText != null)
                {
                    if (!string.IsNullOrEmpty(responseText))
                    {
                        // The JSON reply carries an "info" string that Tools.ParseKeyValueString
                        // splits into named fields such as "rtsp address", "ciphertext",
                        // "cipherlen" and "iv".
                        string info = ((JObject)JsonConvert.DeserializeObject(responseText))["info"].ToString();
                        Dictionary<string, string> map = Tools.ParseKeyValueString(info);
                        Log.Error("fhDevInfo=" + info);
                        rtsp = map["rtsp address"];
                        var AESresult = Tools.checkFHDevInfo(map["ciphertext"], int.Parse(map["cipherlen"]), map["iv"]);
                        // The grid is built only for a device that passes the check, when
                        // firstshowgrid is set and the reply has a "msgid"; a missing "key num" is
                        // passed as 0.
                        if (AESresult && firstshowgrid)
                        {
                            if (map.Keys.Contains("msgid"))
                            {
                                if (map.Keys.Contains("key num"))
                                {
                                    await initDataGrid(deviceIP, map["msgid"], int.Parse(map["key num"]));
                                }
                                else
                                {
                                    await initDataGrid(deviceIP, map["msgid"], 0);
                                }
                            }
                        }
                        return AESresult;

                    }
                    else { return false; }
                }
                else { return false; }
            }
            catch (Exception ec)
            {
                Log.Error("错误：" + ec.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends the PC's local time as fourteen digits, year first down to the second. Returns
        /// true only when the reply text contains "success"; any exception is swallowed and gives
        /// false.
        /// </summary>
        private bool setFHDevtime(string deviceIP)
        {
            string HostFH = "http://" + deviceIP;
            string systime = DateTime.Now.ToString("yyyyMMddHHmmss");
            string cmd = "/app/setsystime?date=" + systime;
            try
            {
                var re1 = AutoTestCMD(HostFH, cmd, "", "info", "set success");
                if ((re1 != null) && !string.IsNullOrEmpty(re1) && re1.Contains("success")) { return true; }
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Starts the next manual step on grid 1 by raising the cell click for column 3 on the
        /// chosen row. A row qualifies when its testMethod is "2" or "0" and either its status is
        /// empty, or it reads "未开始" with an index above CurrentTestOrderSort1. Only the first
        /// qualifying row is started.
        /// </summary>
        private void doManualtest1()
        {
            foreach (DataGridViewRow r in dtGridView1.Rows)
            {
                if (r.Cells["testMethod"].Value.ToString() == "2" || r.Cells["testMethod"].Value.ToString() == "0")
                {
                    var v = r.Cells["testOK"].FormattedValue;
                    if (v != null && !string.IsNullOrEmpty(v.ToString()))
                    {
                        if ((v.ToString() == "未开始") && CurrentTestOrderSort1 < r.Index)
                        {

                            dtGridView1.CurrentCell = r.Cells[1];
                            r.Selected = true;                      //将此行设置为选中状态  

                            dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                            break;
                        }
                    }
                    else
                    {

                        dtGridView1.CurrentCell = r.Cells[1];
                        r.Selected = true;                      //将此行设置为选中状态  

                        dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dtGridView1.SelectedCells[1].RowIndex));
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same as doManualtest1 for grid 2, reading testMethod2 and testOK2 and comparing with
        /// CurrentTestOrderSort2; here the row is selected before it becomes the current cell.
        /// </summary>
        private void doManualtest2()
        {
            foreach (DataGridViewRow r in dtGridView2.Rows)
            {
                if (r.Cells["testMethod2"].Value.ToString() == "2" || r.Cells["testMethod2"].Value.ToString() == "0")
                {
                    var v = r.Cells["testOK2"].FormattedValue;
                    if (v != null && !string.IsNullOrEmpty(v.ToString()))
                    {
                        if ((v.ToString() == "未开始") && CurrentTestOrderSort2 < r.Index)
                        {
                            r.Selected = true;                      //将此行设置为选中状态  
                            dtGridView2.CurrentCell = r.Cells[1];
                            dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                            break;
                        }
                    }
                    else
                    {
                        r.Selected = true;                      //将此行设置为选中状态  
                        dtGridView2.CurrentCell = r.Cells[1];
                        dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same as doManualtest2 for grid 3, reading testMethod3 and testOK3 and comparing with
        /// CurrentTestOrderSort3.
        /// </summary>
        private void doManualtest3()
        {
            foreach (DataGridViewRow r in dtGridView3.Rows)
            {
                if (r.Cells["testMethod3"].Value.ToString() == "2" || r.Cells["testMethod3"].Value.ToString() == "0")
                {
                    var v = r.Cells["testOK3"].FormattedValue;
                    if (v != null && !string.IsNullOrEmpty(v.ToString()))
                    {
                        if ((v.ToString() == "未开始") && CurrentTestOrderSort3 < r.Index)
                        {
                            r.Selected = true;                      //将此行设置为选中状态  
                            dtGridView3.CurrentCell = r.Cells[1];
                            dtGridView3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                            break;
                        }
                    }
                    else
                    {
                        r.Selected = true;                      //将此行设置为选中状态  
                        dtGridView3.CurrentCell = r.Cells[1];
                        dtGridView3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Sends factory test message 34 to the device at ip and logs what was sent; its reply is
        /// ignored and exceptions are swallowed, so the caller cannot tell whether it succeeded.
        /// </summary>
        private void closelight(string ip)
        {
            var msgid = 34;

            var cmd = "msg_id=" + msgid.ToString();
            string HostFH = "http://" + ip;
            string CMD = "/app/factorytest?" + cmd;
            try
            {
                AutoTestCMD(HostFH, CMD, "info");
                Log.Error($"[{ip} 发送] {cmd}{Environment.NewLine}");
            }
            catch (Exception e1)
            {
            }

        }
        #region 工具

        /// <summary>
        /// A minimized window is maximized rather than restored to its last normal size. A window
        /// that is not minimized keeps its state and is only brought to the front.
        /// </summary>
        private void RestoreParentForm()
        {
            // 最小化时将窗口最大化
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Maximized;
            }

            // 将窗口带到前台
            this.BringToFront();
            this.Activate();
        }

        #endregion
    }
}
