/*
 * Runs the operator-driven part of a three-grid device test and the network scan that finds
 * devices. ManualTestGrid2Next and ManualTestGrid3Next walk their grid, reopen the next manual
 * item still needing an operator, and once every row has a result they report to MES under one
 * AppID, stop that grid's video, send a closing command to the device, store the local result and
 * clear the grid's device fields. SumTestOK folds a grid's rows into automatic and manual pass
 * flags on a LocalDevice and saves them. btnAdd_Click toggles scanning, EnumListIP probes listed
 * addresses one at a time, and the two request helpers read a device ID or a command's pass value
 * out of XML, key=value text or JSON replies.
 */
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using Serilog;
using System.IO;
using System.Net;
using System.Xml;
using static VELSANIA.DashCam.Comm.Public;

//ProductThreeTestForm
namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeTestForm : Form, IMessageReceiver
    {
        //手动执行任务
        private async void ManualTestGrid2Next(string DeviceIP)
        {
            //是否存在未测试项目
            foreach (DataGridViewRow r in dtGridView2.Rows)
            {
                // Only rows whose testMethod2 value is "2" are walked in this first pass, so the
                // operator is steered to one manual item at a time; other rows are looked at only
                // in the tally further down.
                if (r.Cells["testMethod2"].Value.ToString() == "2")
                {
                    var result = r.Cells["testOK2"].FormattedValue;
                    // An empty formatted result means the item was never run: the row is selected
                    // and handed to the click handler, and the method returns to wait for that
                    // item to finish.
                    if (result == null || string.IsNullOrEmpty(result.ToString()))
                    {
                        r.Selected = true;
                        dtGridView2.CurrentCell = r.Cells[1];
                        // The event built here names column 3 and the row index read back from the
                        // selection just made, so the handler acts as if that row's column 3 cell
                        // had been clicked.
                        dtManual2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                        return;
                    }
                    else if (result != null && result.ToString() == "通过")
                        continue;
                    else if (result.ToString() != "通过" && CurrentTestOrderSort2 < Convert.ToInt32(r.Cells["序号2"].Value.ToString()))
                    {
                        r.Selected = true;
                        dtGridView2.CurrentCell = r.Cells[1];
                        dtManual2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                        return;
                    }

                }
            }
            // result2 stays 1 while every row has the pass text, drops to 0 on any other non-empty
            // text, and becomes -1 at the first empty result, which ends the loop. E.g. "通过",
            // "失败", "" gives 0 after the second row and -1 after the third; with -1 neither branch
            // below runs and the grid keeps waiting.
            int result2 = 1;
            foreach (DataGridViewRow r in dtGridView2.Rows)
            {
                // This pass covers every row, automatic ones included, so an automatic item still
                // without a result also holds back the final verdict.
                var result = r.Cells["testOK2"].FormattedValue;
                if (result != null && !string.IsNullOrEmpty(result.ToString()))
                {
                    if (result.ToString() != "通过")
                        result2 = 0;
                }
                else
                {
                    result2 = -1;
                    break;
                }
            }
            if (result2 == 1)
            {
                bool mesUpload2 = false;
                // Only the RENVERO build reports to MES; in every other build mesUpload2 stays
                // false but is never read, since the warning below also checks AppID.
                if (Public.AppID == Public.AppID_JWS)
                    mesUpload2 = await uploadTest2ResultTOMES(true);

                // The video stop is posted to the UI thread and skipped when the form has no
                // window handle; the method carries on without waiting for it.
                if (this.IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        stopRTSPVide2();
                    }));

                // The first entry with TestMethod 3 supplies the closing command: on a pass its
                // SendCmd is sent, on a failure its ListenKey. With no such entry nothing is sent
                // to the device.
                var lstCmds = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (lstCmds.Count > 0)
                {
                    var testModel = lstCmds[0];
                    if (testModel is not null)
                    {
                        var httpip = "http://" + DeviceIP;
                        var sendCmd = testModel.SendCmd;
                        if (sendCmd.Contains(";"))
                        {
                            // Semicolon-separated parts are sent in order, each awaited on the
                            // thread pool before the next; e.g. "a;b;" yields "a", "b" and an
                            // empty third part, which is passed to AutoTestCMD as well.
                            var cmdlists = sendCmd.Split(';');
                            for (int i = 0; i < cmdlists.Count(); i++)
                            {
                                await Task.Run(() => AutoTestCMD(httpip, cmdlists[i], "", "", ""));
                            }
                        }
                        else
                            AutoTestCMD(httpip, sendCmd, "", "", "");
                    }
                }
                // Order ID and device mode are parsed from the label texts and must be integers
                // for the result to be stored.
                int currentOrderId = Convert.ToInt32(lblOrderId.Text);
                int devicemode = Convert.ToInt32(lblDeviceMode.Text);
                // The trailing 2 selects grid 2; the device fields below are cleared only after
                // this await completes.
                await SubmitLocalTestResult(currentOrderId, devicemode, deviceId2, 2);
                deviceId2 = "";
                testip2 = "";
                // Clearing deviceId2, testip2 and dotesting2 releases grid 2 for the next device.
                dotesting2 = false;
                // The MES warning stays up for 60 seconds against 3 for the result notice; either
                // appears only after the grid 2 fields are cleared, centred horizontally on the
                // grid.
                if (Public.AppID == Public.AppID_JWS && !mesUpload2)
                    new TipMessage("测试数据无法提交到MES系统", "请停止测试!",
                60000, dtGridView2.Location.X + dtGridView2.Width / 2, dtGridView2.Height / 2).Show(this);
                else
                    new TipMessage("表格2机器测试通过!", "成功",
                3000, dtGridView2.Location.X + dtGridView2.Width / 2, dtGridView2.Height / 2).Show(this);

            }
            else if (result2 == 0)
            {
                // The failure branch mirrors the pass branch step for step, sending false to MES
                // and the ListenKey instead of SendCmd.
                bool mesUpload2 = false;
                if (Public.AppID == Public.AppID_JWS)
                    mesUpload2 = await uploadTest2ResultTOMES(false);
                if (this.IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        stopRTSPVide2();
                    }));

                var lstCmds = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (lstCmds.Count > 0)
                {
                    var testModel = lstCmds[0];
                    if (testModel is not null)
                    {
                        var httpip = "http://" + DeviceIP;
                        var listencmd = testModel.ListenKey;
                        if (listencmd.Contains(";"))
                        {

                            var cmdlist = listencmd.Split(';');
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(() => AutoTestCMD(httpip, cmdlist[i], "", "", ""));
                            }
                        }
                        else
                            AutoTestCMD(httpip, listencmd, "", "", "");
                    }
                }
                int currentOrderId = Convert.ToInt32(lblOrderId.Text);
                int devicemode = Convert.ToInt32(lblDeviceMode.Text);
                await SubmitLocalTestResult(currentOrderId, devicemode, deviceId2, 2);
                deviceId2 = "";
                testip2 = "";
                dotesting2 = false;
                if (Public.AppID == Public.AppID_JWS && !mesUpload2)
                    new TipMessage("测试数据无法提交到MES系统", "请停止测试!",
                60000, dtGridView2.Location.X + dtGridView2.Width / 2, dtGridView2.Height / 2).Show(this);
                else
                    new TipMessage("表格2机器测试失败!", "失败",
                3000, dtGridView2.Location.X + dtGridView2.Width / 2, dtGridView2.Height / 2).Show(this);

            }
        }

        /// <summary>
        /// Runs the same sequence as ManualTestGrid2Next against dtGridView3, using its
        /// testMethod3, testOK3 and 序号3 columns, CurrentTestOrderSort3 and the deviceId3, testip3
        /// and dotesting3 fields, and stores its result under grid index 3.
        /// </summary>
        private async void ManualTestGrid3Next(string DeviceIP)
        {
            //是否存在未测试项目
            foreach (DataGridViewRow r in dtGridView3.Rows)
            {
                if (r.Cells["testMethod3"].Value.ToString() == "2")
                {
                    var result = r.Cells["testOK3"].FormattedValue;
                    if (result == null || string.IsNullOrEmpty(result.ToString()))
                    {
                        r.Selected = true;
                        dtGridView3.CurrentCell = r.Cells[1];
                        dtManual3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                        return;
                    }
                    else if (result != null && result.ToString() == "通过")
                        continue;
                    else if (result.ToString() != "通过" && CurrentTestOrderSort3 < Convert.ToInt32(r.Cells["序号3"].Value.ToString()))
                    {
                        r.Selected = true;
                        dtGridView3.CurrentCell = r.Cells[1];
                        dtManual3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                        return;
                    }

                }
            }
            // Same tally as grid 2: any empty result gives -1 and leaves the grid waiting.
            int result2 = 1;
            foreach (DataGridViewRow r in dtGridView3.Rows)
            {
                var result = r.Cells["testOK3"].FormattedValue;
                if (result != null && !string.IsNullOrEmpty(result.ToString()))
                {
                    if (result.ToString() != "通过")
                        result2 = 0;
                }
                else
                {
                    result2 = -1;
                    break;
                }
            }
            if (result2 == 1)
            {
                bool mesUpload3 = false;
                if (Public.AppID == Public.AppID_JWS)
                    mesUpload3 = await uploadTest3ResultTOMES(true);
                if (this.IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        stopRTSPVide3();

                    }));

                var lstCmds = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (lstCmds.Count > 0)
                {
                    var testModel = lstCmds[0];
                    if (testModel is not null)
                    {
                        var httpip = "http://" + DeviceIP;
                        var sendCmd = testModel.SendCmd;
                        if (sendCmd.Contains(";"))
                        {
                            var cmdlists = sendCmd.Split(';');
                            for (int i = 0; i < cmdlists.Count(); i++)
                            {
                                await Task.Run(() => AutoTestCMD(httpip, cmdlists[i], "", "", ""));
                            }
                        }
                        else
                            AutoTestCMD(httpip, sendCmd, "", "", "");
                    }
                }
                int currentOrderId = Convert.ToInt32(lblOrderId.Text);
                int devicemode = Convert.ToInt32(lblDeviceMode.Text);
                await SubmitLocalTestResult(currentOrderId, devicemode, deviceId3, 3);
                deviceId3 = "";
                testip3 = "";
                // Clearing these fields releases grid 3 for the next device.
                dotesting3 = false;
                if (Public.AppID == Public.AppID_JWS && !mesUpload3)
                    new TipMessage("测试数据无法提交到MES系统", "请停止测试!",
                60000, dtGridView3.Location.X + dtGridView3.Width / 2, dtGridView3.Height / 2).Show(this);
                else
                    new TipMessage("表格3机器测试通过!", "成功",
                3000, dtGridView3.Location.X + dtGridView3.Width / 2, dtGridView3.Height / 2).Show(this);

            }
            else if (result2 == 0)
            {
                bool mesUpload3 = false;
                if (Public.AppID == Public.AppID_JWS)
                    mesUpload3 = await uploadTest3ResultTOMES(false);
                if (this.IsHandleCreated)
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        stopRTSPVide3();
                    }));

                var lstCmds = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (lstCmds.Count > 0)
                {
                    var testModel = lstCmds[0];
                    if (testModel is not null)
                    {
                        var httpip = "http://" + DeviceIP;
                        var listencmd = testModel.ListenKey;
                        if (listencmd.Contains(";"))
                        {
                            var cmdlist = listencmd.Split(';');
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(() => AutoTestCMD(httpip, cmdlist[i], "", "", ""));
                            }
                        }
                        else
                            AutoTestCMD(httpip, listencmd, "", "", "");
                    }
                }
                int currentOrderId = Convert.ToInt32(lblOrderId.Text);
                int devicemode = Convert.ToInt32(lblDeviceMode.Text);
                await SubmitLocalTestResult(currentOrderId, devicemode, deviceId3, 3);
                deviceId3 = "";
                testip3 = "";
                dotesting3 = false;
                if (Public.AppID == Public.AppID_JWS && !mesUpload3)
                    new TipMessage("测试数据无法提交到MES系统", "请停止测试!",
                60000, dtGridView3.Location.X + dtGridView3.Width / 2, dtGridView3.Height / 2).Show(this);
                else
                    new TipMessage("表格3机器测试失败!", "失败",
                3000, dtGridView3.Location.X + dtGridView3.Width / 2, dtGridView3.Height / 2).Show(this);

            }
        }
        /// <summary>
        /// 设置设备检测结果并保存设备信息
        /// </summary>
        /// <param name="device"></param>
        private void SumTestOK(LocalDevice device, int gridindex)
        {
            // Both flags start at 1 and only ever drop to 0, so a grid with no rows, or a
            // gridindex outside 1 to 3, leaves both at 1 and the device is saved as fully tested.
            int AutoTest = 1, ManualTest = 1;
            try
            {
                if (gridindex == 1)//表格1
                {
                    foreach (DataGridViewRow r in dtGridView1.Rows)
                    {
                        var result = r.Cells["testOK"].FormattedValue;
                        // A row whose testMethod column formats as "1" counts toward the automatic
                        // result; every other row counts toward the manual result.
                        if (r.Cells["testMethod"].FormattedValue.ToString() == "1")
                        {
                            // An empty result counts as a failure here, so an untested item makes
                            // its group fail instead of holding back the save as the manual tally
                            // does.
                            if (result != null && !string.IsNullOrEmpty(result.ToString()))
                            {
                                if (result.ToString() != "通过")
                                    AutoTest = 0;
                            }
                            else
                                AutoTest = 0;
                        }
                        else
                        {
                            if (result != null && !string.IsNullOrEmpty(result.ToString()))
                            {
                                if (result.ToString() != "通过")
                                    ManualTest = 0;
                            }
                            else
                                ManualTest = 0;
                        }
                    }
                }
                else if (gridindex == 2)//表格2
                {
                    foreach (DataGridViewRow r in dtGridView2.Rows)
                    {
                        var result = r.Cells["testOK2"].FormattedValue;
                        // Grid 2 applies the same split and rules using its own column names.
                        if (r.Cells["testMethod2"].FormattedValue.ToString() == "1")
                        {
                            if (result != null && !string.IsNullOrEmpty(result.ToString()))
                            {
                                if (result.ToString() != "通过")
                                    AutoTest = 0;
                            }
                            else
                                AutoTest = 0;
                        }
                        else
                        {
                            if (result != null && !string.IsNullOrEmpty(result.ToString()))
                            {
                                if (result.ToString() != "通过")
                                    ManualTest = 0;
                            }
                            else
                                ManualTest = 0;
                        }
                    }
                }
                else if (gridindex == 3)//表格3
                {
                    foreach (DataGridViewRow r in dtGridView3.Rows)
                    {
                        var result = r.Cells["testOK3"].FormattedValue;
                        if (r.Cells["testMethod3"].FormattedValue.ToString() == "1")
                        {
                            if (result != null && !string.IsNullOrEmpty(result.ToString()))
                            {
                                if (result.ToString() != "通过")
                                    AutoTest = 0;
                            }
                            else
                                AutoTest = 0;
                        }
                        else
                        {
                            if (result != null && !string.IsNullOrEmpty(result.ToString()))
                            {
                                if (result.ToString() != "通过")
                                    ManualTest = 0;
                            }
                            else
                                ManualTest = 0;
                        }
                    }
                }

            }
            catch (Exception ex1)
            {
                // If reading a row throws, the flags keep the values reached so far, the error is
                // shown, and the second block still saves them.
                Log.Error(ex1.Message);
                MessageBox.Show("SumTestOK1:" + ex1.Message.ToString());
            }
            try
            {
                device.AutoTested = AutoTest;
                device.ManualTested = ManualTest;
                // Tested is 1 only when both groups passed; e.g. AutoTest 1 with ManualTest 0
                // stores Tested 0 alongside the two group flags.
                if (AutoTest == 1 && ManualTest == 1)
                    device.Tested = 1;
                else
                    device.Tested = 0;
                // The device object is updated in place before the save, so holders of the same
                // LocalDevice see the new flags even if saving throws.
                SaveLocalDeviceResult(Convert.ToInt32(lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo, device.Tested, device.AutoTested, device.ManualTested);
            }
            catch (Exception ex1)
            {
                MessageBox.Show("SumTestOK2:" + ex1.Message.ToString());
                Log.Error(ex1.Message);
            }

        }

        //开始扫描的事件方法
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The button caption doubles as the scan state: while it reads 停止扫描 a click only sets
            // stopScam and restores the caption.
            if (btnAdd.Text == "停止扫描")
            {
                btnAdd.Text = "开始扫描";
                stopScam = true;
                return;
            }
            else
            {
                btnAdd.Text = "停止扫描";
                stopScam = false;
            }
            if (orderNO != null || orderNO != "")
            {
                // A new scan empties listdevice and rebinds the grid before getDeviceIDCMD starts,
                // so devices from an earlier scan do not linger.
                listdevice.Clear();
                BindGrid(listdevice);
                getDeviceIDCMD();
            }
        }

        private async void EnumListIP()
        {
            try
            {
                // Addresses are probed one at a time, each request awaited and followed by a 500
                // ms pause, so 20 addresses take at least 10 seconds plus request time.
                for (int i = 0; i < GlobalVars.deviceIPlist.Count; i++)
                {
                    if (frm == null)
                        break;//窗口已经关闭!

                    // The machine's own address and addresses already under test are skipped.
                    string pingIP = GlobalVars.deviceIPlist[i];
                    if (pingIP == localIP)
                        continue;
                    else if (CurrentTestIPList.IndexOf(pingIP) != -1)
                        continue;
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            label1.Text = "正在扫描IP:" + pingIP;
                        }));

                    // getDeviceID runs on the thread pool so the UI thread stays responsive; the
                    // lambda returns a completed task, so the await ends when getDeviceID returns.
                    await Task.Run(() =>
                    {
                        getDeviceID(pingIP);
                        return Task.CompletedTask;
                    });

                    await Task.Delay(500);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole scan after logging; later addresses are not probed.
                Log.Error(ex.Message);
            }
        }

        //通过HttpWebRequest发送Get请求
        private async Task<string> GetDeviceIDAsync(IHttpClientFactory httpClientFactory, string httpcmd)
        {
            // A null command or key gives "", the same value returned for every failure, so
            // callers cannot tell an unreachable device from one without an ID.
            if (httpcmd == null || QueryDeviceIDKey == null)
                return "";

            try
            {
                // The request is sent synchronously over HTTP/1.0 with no keep-alive and a
                // 30-second timeout; the method has no await, so the calling thread blocks for the
                // whole exchange.
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(httpcmd);
                httpWebRequest.Method = "GET";
                httpWebRequest.KeepAlive = false;
                httpWebRequest.Timeout = 30000;
                httpWebRequest.ProtocolVersion = HttpVersion.Version10;
                HttpWebResponse webRes = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream myRes = webRes.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myRes);
                string str = myStreamReader.ReadToEnd();
                webRes.Close();
                // The reply must contain the key in any letter case before parsing; otherwise ""
                // is returned.
                if (str != null && str.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                {
                    try
                    {
                        if (ifetchType == Convert.ToInt32(FetchType.ByXml))//=="0"  //XML
                        {
                            XmlDocument xmlResult = new XmlDocument();
                            xmlResult.LoadXml(str);
                            // XPath names are case sensitive, so Function/<key> is tried as
                            // configured and then upper-cased; a reply with neither node returns
                            // "".
                            var cmdNode = "Function/" + QueryDeviceIDKey;
                            XmlNode valueNode = xmlResult.SelectSingleNode(cmdNode);
                            if (valueNode != null)
                                return valueNode.InnerText.ToString();
                            cmdNode = "Function/" + QueryDeviceIDKey.ToUpper();
                            valueNode = xmlResult.SelectSingleNode(cmdNode);
                            if (valueNode != null)
                                return valueNode.InnerText.ToString();
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByText))//=="1" //TEXT
                        {
                            // The first line containing the key wins and the text between its
                            // first "=" and any next one is returned; e.g. "DeviceID = AB12\r"
                            // splits into "DeviceID " and " AB12\r", and Trim gives "AB12". A
                            // matching line without "=" throws and the inner catch returns "".
                            var lines = str.Split("\n");
                            foreach (var item in lines)
                            {
                                if (item.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                                {
                                    return item.Split("=")[1].Trim();
                                }
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByJson))//=="2" //JSON
                        {
                            // JSON lookup ignores the key name: the top-level "Result" value is
                            // turned back into text, parsed as its own object, and its "uuid"
                            // returned; e.g. {"Result":{"uuid":"X1"}} gives "X1". A non-object
                            // reply makes the cast throw, ending in "".
                            var resjb = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(str);
                            if (resjb.ContainsKey("Result"))
                            {
                                resjb = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(resjb["Result"].ToString());
                                if (resjb.ContainsKey("uuid"))
                                {
                                    return resjb["uuid"].ToString();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message);
                    }
                    return "";
                }
                else
                    return "";
            }
            catch (Exception ex)
            {
                // Network errors and timeouts are logged with the command URL and yield "".
                Log.Error(httpcmd + ":" + ex.Message);
                return "";
            }


        }

        //通过httpclient发送Get请求
        private async Task<string> AutoTestCMDAsync(IHttpClientFactory httpClientFactory, string httpip, string httpcmd,
              string cmdKey, string okValue)
        {
            try
            {
                //通过httpclient发送Get请求
                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(httpip + httpcmd),
                };
                // A client is created from the factory for each call and disposed once the body
                // has been read.
                var httpClient = httpClientFactory.CreateClient();
                var response = await httpClient.SendAsync(request);
                var responseBody = await response.Content.ReadAsStringAsync();
                httpClient.Dispose();
                // The reply is screened for QueryDeviceIDKey, not cmdKey, so a reply lacking the
                // device-ID key scores "0" whatever it says; a null QueryDeviceIDKey throws here
                // and the catch also gives "0".
                if (responseBody != null && responseBody.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                {
                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))//=="0"  //XML
                    {
                        XmlDocument xmlResult = new XmlDocument();
                        xmlResult.LoadXml(responseBody);
                        var cmdNode = "Function/" + cmdKey;
                        XmlNode valueNode = xmlResult.SelectSingleNode(cmdNode);
                        if (valueNode != null)
                        {
                            // A pass needs the Function/<cmdKey> text to equal okValue exactly,
                            // letter case included; a missing node scores "0".
                            if (valueNode.InnerText.ToString() == okValue)
                                return ("1");
                            else
                                return ("0");

                        }
                        else
                            return ("0");

                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByText))//=="1" //TEXT
                    {
                        var lines = responseBody.Split("\n");
                        foreach (var item in lines)
                        {
                            // Lines without the command key are skipped; the first line that
                            // contains it decides the result.
                            if (item.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                                // E.g. with cmdKey "REC" and okValue "1", the line "REC=1\r" gives
                                // "1" after Trim, while "REC=0" gives "0".
                                if (item.Split("=")[1].Trim() == okValue)
                                    return ("1");
                                else
                                    return ("0");
                            }
                            else
                                continue;
                        }
                        return ("0");
                    }
                    // JSON and any other fetch type have no pass rule here and score "0".
                    return ("0");
                }
                else
                    return ("0");
            }
            catch (Exception ex)
            {
                // Any exception, from a malformed URI to a failed request or bad XML, scores "0",
                // the same as a failed check.
                Log.Error(ex.Message);
                return "0";
            }


        }
    }
}
