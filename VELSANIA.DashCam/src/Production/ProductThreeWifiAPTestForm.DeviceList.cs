/*
 * Runs the upload, device-query and manual-test side of a form that tests up to three camera
 * devices at once, each paired with a grid (dtGridView1 to dtGridView3), a result list
 * (listResultModel to listResultModel3) and a VLC player (mp, mp2, mp3). Finished results stored
 * locally are checked for completeness against Cmdlist and posted to the server one product at a
 * time. After a successful post, the local rows for that product are deleted. A device's info is
 * read over HTTP and its cipher fields are checked before its grid is filled. Result loading takes
 * lockerDB, and closing the form waits on playersReady before it disposes the players and then
 * libVLC.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.UsbTest;
using Microsoft.Extensions.DependencyInjection;
using SimpleWifi;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using static System.Net.WebRequestMethods;
using File = System.IO.File;
using LibVLCSharp.Shared;
using System.IO.Ports;
using ToolTip = System.Windows.Forms.ToolTip;
using System.Threading;
using System.Text.Json;
using VELSANIA.DashCam.Core.Entities;
using System.Runtime.CompilerServices;
using Serilog;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAPTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Loads this product's local results and requires every command in testlist to have a
        /// result. Only then does it post them with a pass flag and delete the local copies on
        /// success. The outcome is reported through errorlist (post failed), nofinishlist (commands
        /// missing, not posted) and hasuploadOK.
        /// </summary>
        private async Task SubmitLocalTestResult(int orderId, int deviceModelId, string productId, int indexgrid)
        {
            // 过滤指令结果表
            var testlist = Cmdlist.Where(t => t.TestMethod != 3).ToList();

            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

            var productList =
                        await _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProductId == productId && t.ProcessId == Convert.ToInt32(ProcessId));
            // The query already filters on productId, so this list holds at most that one ID. If
            // it is empty, nothing is posted and no message is shown, because errorlist and
            // nofinishlist both stay null.
            var list = productList.Select(t => t.ProductId).Distinct().ToList();

            string errorlist = null;
            string nofinishlist = null;
            var hasuploadOK = false;

            // Setting errorlist to "" marks that there was something to submit. The success branch
            // below requires errorlist to be exactly "", meaning no failures were added.
            if (list.Count() > 0)
            {
                errorlist = "";
            }


            foreach (var product in list)
            {
                var deviceResult = await _localTestResultService.GetLocalDeviceResult(t => t.DeviceId == product && t.OrderId == orderId && t.ProcessId == Convert.ToInt32(ProcessId));

                // listDetail is a shared field, so it is cleared here so that the submission
                // carries only this product's detail.
                listDetail.Clear();

                var IsPass = false;

                // This query is deferred, so it runs again each time it is enumerated: in the
                // completeness check, in Any and in SerializeObject. Cmd is filled from CmdName,
                // which is what the check below compares against.
                var resultlist = productList.Where(t => t.ProductId == product)
                                    .OrderBy(t => t.OrderSort)
                                    .Select(t => new ResultModel
                                    {
                                        Cmd = t.CmdName,
                                        OrderSort = t.OrderSort,
                                        Value = t.Value,
                                        Cmdvalue = t.CmdValue,
                                    });
                // Starts true, so an empty testlist counts as complete.
                bool checktest = true;
                for (int i = 0; i < testlist.Count; i++)
                {
                    var item = testlist[i];
                    if (item != null && item.CmdName != null)
                    {
                        var tempname = item.CmdName;
                        // The first command name with no matching result ends the loop and sends
                        // the product to nofinishlist. For example, if testlist has commands A, B
                        // and C and the results only have A and C, the loop stops at B.
                        checktest = Array.Exists(resultlist.Select(a => a.Cmd).ToArray(), element => element == tempname);
                        if (!checktest)
                        {
                            if (nofinishlist == null)
                            {
                                nofinishlist = product;
                                break;
                            }
                            // Contains on the joined string keeps the same ID from being appended
                            // twice.
                            if (nofinishlist.Contains(product))
                            {
                                break;
                            }
                            nofinishlist = nofinishlist + "," + product;
                            break;
                        }
                    }
                }
                // A product with a missing command is not posted, and its local rows are kept.
                if (checktest)
                {
                    // The product fails if any result value is exactly "0". For example, values
                    // "1","0","1" give IsPass false, while "1","1" give true.
                    IsPass = !resultlist.Any(t => t.Value == "0");
                    var resultJson = JsonConvert.SerializeObject(resultlist);//将当前结果都转成json保存起来
                    // The barcode comes from the locally entered device record, or is "" when none
                    // exists.
                    listDetail.Add(
                                new TestResultDetailModel { IsPass = IsPass, ProductId = (product), BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "", Result = resultJson });

                    // At this point listDetail holds the single detail just added, which becomes
                    // model.Details.
                    if (listDetail.Count != 0)
                    {
                        var model = new TestResultModel();
                        model.OrderId = orderId;
                        model.DeviceModeId = deviceModelId;
                        model.ProcessId = Convert.ToInt32(ProcessId);
                        model.ProductId = product;
                        model.BarCode = deviceResult != null ? deviceResult.DeviceBarNo : "";
                        model.IsPass = IsPass;
                        model.Details = listDetail;
                        if (await _testResultService.SubmitTestResultAsync(httpClientFactory, token, model))
                        {
                            hasuploadOK = true;
                            // Re-queries with the same filter and deletes each row by Id, so the
                            // product's local results are gone only after the server has accepted
                            // them.
                            var listLocalTestResult = await _localTestResultService.GetLocalTestResultListAsync(t => t.OrderId == orderId && t.DeviceModeId == deviceModelId && t.ProcessId == Convert.ToInt32(ProcessId) && t.ProductId == product);
                            //将这个设备的sqllite里相关基础测试记录数据提交后删除
                            foreach (var mode in listLocalTestResult)
                            {
                                await _localTestResultService.DeleteLocalTestResultAsync(mode.Id);
                            }
                            //将这个设备的sqllite里录入的设备信息数据提交后删除
                            if (deviceResult != null)
                            {
                                _localTestResultService.DeleteLocalDeviceResult(deviceResult.Id);
                                //延迟从全局变量里删除录入的设备，提高保存数据效率
                                DelayedFunction.ExecuteAfterDelayAsync(() =>
                                {
                                    GlobalVars.deviceIPlist.Remove(deviceResult.DeviceIp);
                                }, 3000);
                            }

                        }
                        else
                        {
                            // The product is added to the comma-joined failure list, and its local
                            // rows stay so that it can be submitted again.
                            if (errorlist == null)
                            {
                                errorlist = product;
                            }
                            else if (!errorlist.Contains(product))
                            {
                                errorlist = errorlist + "," + product;
                            }

                        }
                    }
                }


            }
            // Shown as success only when at least one post worked and no post failed. Unfinished
            // products in this case still get a warning instead of the success tip.
            if (errorlist != null && errorlist == "" && hasuploadOK)
            {
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    AutoClosingMessageBox.Show("有部分产品测试提交成功，但存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
                }
                else
                {
                    // The UI work is posted with BeginInvoke because this method can resume off
                    // the UI thread. The handle check avoids invoking before the window exists.
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            // indexgrid picks which grid's result list is cleared (1, 2 or 3). Any
                            // other value clears nothing and shows no tip.
                            if (indexgrid == 1)
                            {
                                listResultModel.Clear();
                                dtGridView1.Refresh();
                                var tipMessage = new TipMessage("表格1的测试结果提交成功!", "提示", 3000, dtGridView1.Width / 2, this.Height / 2);
                                var screenPosition = dtGridView1.PointToScreen(Point.Empty);
                                var formPosition = this.PointToClient(screenPosition);
                                // Places the tip 30 px left of the grid's top-left corner and one
                                // tip-height below it. For example, a grid at client point (100,
                                // 50) with an 80 px tip gives the location (70, 130).
                                tipMessage.Location = new Point(formPosition.X - 30, formPosition.Y + tipMessage.Size.Height);
                                tipMessage.Show(this);
                            }
                            else if (indexgrid == 2)
                            {
                                listResultModel2.Clear();
                                dtGridView2.Refresh();
                                var tipMessage = new TipMessage("表格2的测试结果提交成功!", "提示", 3000, dtGridView2.Location.X + dtGridView2.Width / 2, this.Height / 2);
                                var screenPosition = dtGridView2.PointToScreen(Point.Empty);
                                var formPosition = this.PointToClient(screenPosition);
                                tipMessage.Location = new Point(formPosition.X - 30, formPosition.Y + tipMessage.Size.Height);
                                tipMessage.Show(this);
                            }
                            else if (indexgrid == 3)
                            {
                                listResultModel3.Clear();
                                dtGridView3.Refresh();
                                var tipMessage = new TipMessage("表格3的测试结果提交成功!", "提示", 3000, dtGridView3.Location.X + dtGridView3.Width / 2, this.Height / 2);
                                var screenPosition = dtGridView3.PointToScreen(Point.Empty);
                                var formPosition = this.PointToClient(screenPosition);
                                tipMessage.Location = new Point(formPosition.X - 30, formPosition.Y + tipMessage.Size.Height);
                                tipMessage.Show(this);
                            }

                        }));
                    }
                    return;
                }
            }
            else if (errorlist != null && errorlist.Length > 0)
            {
                if (nofinishlist != null && nofinishlist.Length > 0)
                {
                    AutoClosingMessageBox.Show("产品ID：" + errorlist + "提交失败!" + ",同时存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
                }
                else
                {
                    AutoClosingMessageBox.Show("产品ID：" + errorlist + "提交失败!", "提示", 10000);
                }
            }
            else if (nofinishlist != null && nofinishlist.Length > 0)
            {
                AutoClosingMessageBox.Show("存在没有完成所有测试项目的产品ID：" + nofinishlist + "没有提交到服务器", "提示", 10000);
            }
        }

        /// <summary>
        /// Fetches the solution command for orderNO and replaces QueryDeviceIDCMD and
        /// QueryDeviceIDKey only with non-empty values, otherwise keeping their current values.
        /// BindLocal runs only after the fetch completes. Because the method is async void, callers
        /// cannot await it.
        /// </summary>
        private async void getDeviceIDCMD()
        {
            listdevice.Clear();
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

            SolutionCmdModel model = await _solutionService.GetSolutionCmdByOrderAsync(httpClientFactory, token, orderNO, Public.IsDecrypt);
            if (model != null)
            {
                if (!string.IsNullOrEmpty(model.SendCmd))
                {
                    QueryDeviceIDCMD = model.SendCmd;
                }
                if (!string.IsNullOrEmpty(model.ReturnKey))
                {
                    QueryDeviceIDKey = model.ReturnKey;
                }
            }

            BindLocal();
        }

        /// <summary>
        /// Returns the product's barcode, or "" when the product is not found or has no barcode. It
        /// also returns "" on any exception, which is logged; this includes lblOrderId.Text not
        /// being an integer.
        /// </summary>
        private async Task<string> GetProductBarByIdAsync(string prdID)
        {
            try
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

                var res = await _productService.GetProductByIDAndOrderID(httpClientFactory, token, prdID, int.Parse(lblOrderId.Text));
                if (res != null)
                {
                    if (res.BarCode != null)
                    {
                        return res.BarCode;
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
                Log.Error(ex.Message);
                return "";
            }

        }

        /// <summary>
        /// Blanks the DeviceIP of the first entry in listdevice with that IP, then rebinds the grid
        /// and awaits indexLastIPGrid. Later entries with the same IP are left as they are.
        /// </summary>
        private async void cleardeviceIP(string DeviceIP)
        {
            var isin = listdevice.Any(t => t.DeviceIP == DeviceIP);
            if (listdevice != null && listdevice.Count > 0 && isin)
            {

                var localdevice = new LocalDevice();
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

        private async Task indexLastIPGrid()
        {
            return;
        }



        /// <summary>
        ///     关联单个产品
        /// </summary>
        private async Task<bool> AddProduct(string sorderID, string sproductID)
        {
            // Registers a product ID under an order. A reply other than "0" means the ID already
            // exists somewhere: the part before ';' is that order's ID, and the part after it is
            // shown to the operator. For example, with a reply of "12;X", order "12" reports a
            // duplicate in this order, while order "15" names X as the other order. Every reply
            // other than "0" returns false.
            var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();

            var product = new ProductPostModel
            {
                OrderId = Convert.ToInt32(sorderID),
                BarCode = "",
                ProductId = sproductID
            };

            var val = await _productService.isInOrderValidProductAsync(httpClientFactory, token, product);

            if (val != "0")
            {
                var orderid = val.Split(";")[0];
                if (orderid == sorderID)
                {
                    MessageBox.Show("设备已经在该订单里录入过!", "提示");
                    return false;
                }
                else if (orderid != sorderID)
                {
                    MessageBox.Show("设备" + sproductID + "已经在另一个订单: " + val.Split(";")[1] + " 里录入过，请丢到一边!", "提示");
                    return false;
                }
            }


            // Reached only for a reply of "0". A failed create shows a message and returns false.
            if (await _productService.CreateProductAsync(httpClientFactory, token, product))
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
        /// Starts the grid 1 preview on the UI thread only when its player is not already playing,
        /// using testip1 and the shared rtspmodel. No test runs.
        /// </summary>
        private async void dotestPre1() //仅预览界面，不用做任何的测试也行
        {
            if (mp.State != VLCState.Playing && this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    showRTSPvideo(testip1, rtspmodel);
                }));
            }
        }
        /// <summary>
        /// Same as the grid 1 preview, using mp2 and testip2.
        /// </summary>
        private async void dotestPre2() //仅预览界面，不用做任何的测试也行
        {
            if (mp2.State != VLCState.Playing && this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    showRTSPvideo2(testip2, rtspmodel);
                }));
            }
        }
        /// <summary>
        /// Same as the grid 1 preview, using mp3 and testip3.
        /// </summary>
        private async void dotestPre3() //仅预览界面，不用做任何的测试也行
        {
            if (mp3.State != VLCState.Playing && this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    showRTSPvideo3(testip3, rtspmodel);
                }));
            }
        }


        private void BindGrid(IList<LocalDevice> list)
        {

        }



        /// <summary>
        ///     获取测试结果
        /// </summary>
        private async void SetTestResult1(TestMethod testMethod, string DeviceID)
        {
            //把之前的测试结果列表清除
            lock (lockerDB)
            {
                // await is not allowed inside a lock, so the query result is taken with .Result
                // while lockerDB is held. The query filters only on device ID and ProcessId, not
                // on the order. Cmd is filled from SendCmd here, whereas the submit path fills it
                // from CmdName.
                var listtask = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == (DeviceID) && t.ProcessId == Convert.ToInt32(ProcessId));
                if (this.IsHandleCreated)
                {
                    // The list is replaced only when the window handle exists, and the grid is
                    // then refreshed on the UI thread.
                    listResultModel = listtask.Result
                           .Select(t => new ResultModel
                           {
                               Cmd = t.SendCmd,
                               OrderSort = t.OrderSort,
                               Value = t.Value,
                               Cmdvalue = t.CmdValue,
                               Cmdname = t.CmdName
                           }).ToList();

                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        dtGridView1.Refresh();
                    }));
                }


            }
        }

        private async void SetTestResult2(TestMethod testMethod, string DeviceID)
        {
            //把之前的测试结果列表清除
            lock (lockerDB)
            {
                // Same as SetTestResult1, filling listResultModel2 and refreshing dtGridView2.
                var listtask = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == (DeviceID) && t.ProcessId == Convert.ToInt32(ProcessId));
                if (this.IsHandleCreated)
                {
                    listResultModel2 = listtask.Result
                           .Select(t => new ResultModel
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

        private async void SetTestResult3(TestMethod testMethod, string DeviceID)
        {
            //把之前的测试结果列表清除
            lock (lockerDB)
            {
                // Same as SetTestResult1, filling listResultModel3 and refreshing dtGridView3.
                var listtask = _localTestResultService.GetLocalTestResultListAsync(t => t.ProductId == (DeviceID) && t.ProcessId == Convert.ToInt32(ProcessId));
                if (this.IsHandleCreated)
                {
                    listResultModel3 = listtask.Result
                           .Select(t => new ResultModel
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
        /// 窗体关闭时执行清理工作
        /// </summary>

        private void ProductThreeWifiAPTestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Both timers are stopped and nulled first so that no tick starts new Wi-Fi work while
            // the form closes.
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
            // Disposal runs on a background task that is not awaited, so closing does not wait for
            // it. Each player is stopped if playing and disposed before libVLC, the instance they
            // play through, is disposed.
            Task.Run(async () =>
            {
                // 播放器可能还在后台初始化：等它完成再释放
                await playersReady;
                // 关闭VLC资源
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
            // This is set right away, before the background disposal finishes.
            stopScam = true;
        }

        private async void btnSubmit_Click(object sender, EventArgs e)
        {
        }

        private void stopRTSPVide1()//停止视频播放
        {

            // Stop runs on a thread-pool task and is not awaited. The player is not disposed, so
            // it can be started again.
            Task.Run(async () =>
            {
                if (mp != null)
                {
                    if (mp.IsPlaying)
                    {
                        mp.Stop();
                    }
                }
            });

        }
        private void stopRTSPVide2()//停止视频播放
        {

            // Same as stopRTSPVide1, for mp2.
            Task.Run(async () =>
            {
                if (mp2 != null)
                {
                    if (mp2.IsPlaying)
                    {
                        mp2.Stop();
                    }
                }
            });

        }
        private void stopRTSPVide3()//停止视频播放
        {

            // Same as stopRTSPVide1, for mp3.
            Task.Run(async () =>
            {
                if (mp3 != null)
                {
                    if (mp3.IsPlaying)
                    {
                        mp3.Stop();
                    }
                }
            });

        }

        /// <summary>
        /// Sends the PC's current local time as a 14-digit year-to-second value to the device's
        /// setsystime endpoint. Returns true only if the reply contains "success"; any exception
        /// yields false.
        /// </summary>
        private bool setFHDevtime(string deviceIP)
        {
            var site = "http://" + deviceIP;
            var Url = "/app/setsystime?date=" + DateTime.Now.ToString("yyyyMMddHHmmss");

            try
            {
                var DevInfo = AutoTestCMD(site, Url, "", "info", "set success");
                if (DevInfo != null && !string.IsNullOrEmpty(DevInfo) && DevInfo.Contains("success"))
                {
                    return true;
                }

            }
            catch (Exception)
            {

            }

            return false;
        }


        private async Task<bool> checkFHDevInfo(string deviceIP, bool firstshowgrid = true)
        {
            //手动设置时间
            setFHDevtime(deviceIP);

            // Runs before any await, so it blocks the calling thread for 250 ms before the info
            // request.
            Thread.Sleep(250);

            var site = "http://" + deviceIP;
            var Url = "/app/factorytest?msg_id=1";
            try
            {
                // A one-shot HTTP/1.0 GET with no keep-alive and a 10 s timeout.
                var httphost = (HttpWebRequest)WebRequest.Create(site + Url);
                httphost.ProtocolVersion = HttpVersion.Version10;
                httphost.Timeout = 10000; //超时...可以自己设置参数
                httphost.KeepAlive = false;


                string retString;
                using (var response = httphost.GetResponse()) retString = new StreamReader(response.GetResponseStream()).ReadToEnd();

                if (retString != null)
                {
                    // An empty reply counts as a failed check.
                    if (string.IsNullOrEmpty(retString))
                    {
                        return false;
                    }
                    var DevInfo = (JObject)JsonConvert.DeserializeObject(retString);
                    // The JSON "info" field holds a key-value text that Tools.ParseKeyValueString
                    // turns into a dictionary.
                    var info = DevInfo["info"].ToString();

                    var dicinfo = Tools.ParseKeyValueString(info);

                    Log.Error("fhDevInfo=" + info);

                    // Stores the device's stream address in the shared rtsp field even if the
                    // cipher check below fails.
                    rtsp = dicinfo["rtsp address"];

                    // The device passes only if Tools.checkFHDevInfo accepts its ciphertext,
                    // cipherlen and iv fields.
                    bool checkinfo = Tools.checkFHDevInfo(dicinfo["ciphertext"], int.Parse(dicinfo["cipherlen"]), dicinfo["iv"]);
                    // The grid is filled only for a device that passes, when firstshowgrid is set
                    // and a msgid is present. A missing "key num" is passed as 0.
                    if (checkinfo && firstshowgrid && dicinfo.Keys.Contains("msgid"))
                    {
                        //校验成功直接初始化grid
                        if (dicinfo.Keys.Contains("key num"))
                        {
                            await initDataGrid(deviceIP, dicinfo["msgid"], int.Parse(dicinfo["key num"]));
                        }
                        else
                        {
                            await initDataGrid(deviceIP, dicinfo["msgid"], 0);
                        }

                    }

                    return checkinfo;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any failure, such as a network error, bad JSON, a missing key or a non-numeric
                // length, is logged and returns false.
                Log.Error("错误：" + ex.Message.ToString());
                return false;
            }
        }



        /// <summary>
        /// 1排里第一个手动测试
        /// </summary>
        private void doManualtest1()
        {
            // Picks the first row with testMethod "2" or "0" that either has an empty status or
            // shows the not-started status with an index above CurrentTestOrderSort1. It then
            // simulates a click on that row's Test cell. For example, with CurrentTestOrderSort1 =
            // 2 and not-started manual rows at indexes 1 and 3, row 3 is chosen. Rows with any
            // other status are skipped.
            foreach (DataGridViewRow item in dtGridView1.Rows)
            {
                if (item.Cells["testMethod"].Value.ToString() == "2" || item.Cells["testMethod"].Value.ToString() == "0")
                {
                    var testok = item.Cells["testOK"].FormattedValue;
                    if (testok != null && !string.IsNullOrEmpty(testok.ToString()))
                    {
                        if ((testok.ToString() == "未开始") && CurrentTestOrderSort1 < item.Index)
                        {

                            dtGridView1.CurrentCell = item.Cells[1];
                            item.Selected = true; //设置行被选定
                            dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView1.SelectedCells[1].RowIndex));
                            return;
                        }
                    }
                    else
                    {
                        // A row with no status text is chosen regardless of CurrentTestOrderSort1.
                        dtGridView1.CurrentCell = item.Cells[1];
                        item.Selected = true; //设置行被选定
                        dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
        }

        private void doManualtest2()
        {
            // Same as doManualtest1 for grid 2, using the testMethod2 and testOK2 columns and
            // CurrentTestOrderSort2. Here the row is selected before CurrentCell is set.
            foreach (DataGridViewRow item in dtGridView2.Rows)
            {
                if (item.Cells["testMethod2"].Value.ToString() == "2" || item.Cells["testMethod2"].Value.ToString() == "0")
                {
                    var testok = item.Cells["testOK2"].FormattedValue;
                    if (testok != null && !string.IsNullOrEmpty(testok.ToString()))
                    {
                        if ((testok.ToString() == "未开始") && CurrentTestOrderSort2 < item.Index)
                        {

                            item.Selected = true; //设置行被选定
                            dtGridView2.CurrentCell = item.Cells[1];
                            dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView2.SelectedCells[1].RowIndex));
                            return;
                        }
                    }
                    else
                    {
                        item.Selected = true; //设置行被选定
                        dtGridView2.CurrentCell = item.Cells[1];
                        dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView2.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
        }
        private void doManualtest3()
        {
            // Same as doManualtest2 for grid 3, using the testMethod3 and testOK3 columns and
            // CurrentTestOrderSort3.
            foreach (DataGridViewRow item in dtGridView3.Rows)
            {
                if (item.Cells["testMethod3"].Value.ToString() == "2" || item.Cells["testMethod3"].Value.ToString() == "0")
                {
                    var testok = item.Cells["testOK3"].FormattedValue;
                    if (testok != null && !string.IsNullOrEmpty(testok.ToString()))
                    {
                        if ((testok.ToString() == "未开始") && CurrentTestOrderSort3 < item.Index)
                        {

                            item.Selected = true; //设置行被选定
                            dtGridView3.CurrentCell = item.Cells[1];
                            dtGridView3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView3.SelectedCells[1].RowIndex));
                            return;
                        }
                    }
                    else
                    {
                        item.Selected = true; //设置行被选定
                        dtGridView3.CurrentCell = item.Cells[1];
                        dtGridView3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView3.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
        }

        private void RestoreParentForm()
        {
            // A minimized form is restored to maximized rather than to its previous size, then
            // brought to the front and activated.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Maximized; // 恢复窗口
            }
            this.BringToFront(); // 将窗口置于前端
            this.Activate(); // 激活窗口
        }

    }
}
