/*
 * Runs the end of a production test and the device scan for this form. ManualTestNext walks the
 * manual grid to open the next unfinished or failed item. Only when none is left does it tally the
 * automatic and manual grids, send the pass or fail command to the device, look up the device's
 * bar number and submit the result. SumTestOK makes a stricter tally of the same two grids, writes
 * it onto a LocalDevice and saves it. btnAdd_Click toggles the stopScam flag that EnumComputers
 * polls as it probes addresses one at a time; EnumListIP probes a fixed list the same way.
 * GetDeviceIDAsync, AutoTestCMDAsync and AutoTestCMD send HTTP GETs to a device and read the reply
 * as XML, key=value text or JSON, as ifetchType selects.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core.Models;
using Serilog;
using System;
using System.Linq;
using System.Net;
using System.Xml;
using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Advances the manual test run. The first loop finds the first manual row that has no
        /// result, or a non-pass result whose 序号 is past CurrentTestOrderSort, and opens it. Only
        /// when no such row exists does the method tally and report. Because it is async void, its
        /// exceptions are not returned to the caller.
        /// </summary>
        private async void ManualTestNext()
        {
            foreach (DataGridViewRow dr in dtManual.Rows)
            {
                // FormattedValue is the text the grid shows, so the check is made against the
                // displayed result; null and empty both mean the item has not been run.
                object obj1 = ((DataGridViewRow)dr).Cells["testResult"].FormattedValue;
                if (obj1 != null && !string.IsNullOrEmpty(obj1.ToString()))
                {
                    if (obj1.ToString() != "通过")//第一个拿到结果的 但不是通过的项目
                    {
                        // A failed row is reopened only if its 序号 is past CurrentTestOrderSort.
                        // Failed rows at or before that point are passed over, so the run moves
                        // forward instead of returning to the same item. Convert.ToInt32 throws if
                        // the 序号 cell has no numeric value.
                        if (CurrentTestOrderSort < Convert.ToInt32(((DataGridViewRow)dr).Cells["序号"].Value.ToString()))
                        {
                            ((DataGridViewRow)dr).Selected = true;
                            dtManual.CurrentCell = ((DataGridViewRow)dr).Cells[0];
                            // Calls dtManual_CellContentClick directly, with event arguments made
                            // up for column 3 of this row, and takes the row index from the first
                            // selected cell.
                            dtManual_CellContentClick(dtManual, new DataGridViewCellEventArgs(3, dtManual.SelectedCells[0].RowIndex));
                            return;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                else//要选中这个项目
                {
                    ((DataGridViewRow)dr).Selected = true;
                    dtManual.CurrentCell = ((DataGridViewRow)dr).Cells[0];
                    // Same jump as above for a row with no result yet; the return leaves the tally
                    // below for a later call.
                    dtManual_CellContentClick(dtManual, new DataGridViewCellEventArgs(3, dtManual.SelectedCells[0].RowIndex));
                    return;
                }
            }
            // Tri-state results: 1 means every row passed, 0 means at least one row has a non-pass
            // result, -1 means some row has no result yet. An empty grid leaves its flag at 1.
            Int32 flag1 = 1;
            Int32 flag2 = 1;


            // 遍历AutomicTest 表的testOK
            foreach (DataGridViewRow dr in dtGridView.Rows)
            {
                object obj1 = dr.Cells["testOK"].FormattedValue;
                if (obj1 != null && !string.IsNullOrEmpty(obj1.ToString()))
                {
                    if (obj1.ToString() != "通过")
                    {
                        // A failure does not stop the loop, so an empty row further down can still
                        // turn flag1 into -1.
                        flag1 = 0;
                    }
                }
                else
                {
                    flag1 = -1;//还有项目没有完成      
                    // Stopping at the first empty row keeps the -1 from being overwritten by a
                    // later failed row.
                    break;
                }
            }

            //遍历Manual测试表
            foreach (DataGridViewRow dr in dtManual.Rows)
            {
                // The first loop has already returned on any manual row without a result, so by
                // this point flag2 can only end as 1 or 0.
                object obj1 = dr.Cells["testResult"].FormattedValue;
                if (obj1 != null && !string.IsNullOrEmpty(obj1.ToString()))
                {
                    if (obj1.ToString() != "通过" )
                    {
                        flag2 = 0;
                    }
                }
                else
                {
                    flag2 = -1;//还有项目没有完成；
                    break;
                }
            }
            //如果两个表都遍历完成
            if (flag1 == 1 && flag2 == 1)
            {
                // Clearing dotesting marks the run finished; the fail branch does the same, while
                // the incomplete branch sets it back to true.
                dotesting = false;
                if (panelvideo.Visible && this.IsHandleCreated)
                {
                    // BeginInvoke queues the close-button click to the form's thread and needs a
                    // window handle, hence the IsHandleCreated check before it.
                    BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        btnclose.PerformClick();
                    }));
                }
                //全部通过,发送通过的cmd，这里只有tcp的可以发，http的要发会卡住
                List<SolutionCmdModel> listtcpcmd = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                // Only the first command with TestMethod 3 is used. On a pass its SendCmd is sent,
                // while the fail branch sends the same entry's ListenKey.
                if (listtcpcmd.Count > 0)
                {
                    SolutionCmdModel? cmdsolution = listtcpcmd[0];
                    if (cmdsolution != null)
                    {
                        // The device address comes from the current row of ipGridView. AutoTestCMD
                        // appends each command to it with nothing in between.
                        string httpip = "http://" + ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();

                        //分解cmd 里的;号 进行执行
                        if (cmdsolution.SendCmd.Contains(";"))
                        {
                            // Example: SendCmd "a;b" sends a and then b, each awaited on a worker
                            // thread before the next, so the device gets them in order. An empty
                            // piece left by a trailing ";" is still sent as a bare request to the
                            // device address.
                            string[] cmdlists = cmdsolution.SendCmd.Split(";");

                            for (int i = 0; i < cmdlists.Count(); i++)
                            {
                                await Task.Run(() =>
                                {
                                    // Errors are swallowed, including the network failures that
                                    // AutoTestCMD rethrows, so one failed command does not stop
                                    // the rest. The reply is not checked.
                                    try { AutoTestCMD(httpip, cmdlists[i], "", "", ""); } catch { }
                                    return Task.CompletedTask;
                                });
                            }
                        }
                        else
                        {
                            try
                            {
                                // Unlike the split case, a single command runs synchronously on
                                // the calling thread until the device answers or the request
                                // fails.
                                AutoTestCMD(httpip, cmdsolution.SendCmd, "", "", "");
                            }
                            catch (Exception ex)
                            {


                            }



                        }
                    }
                }


                // Here modelid holds the lblOrderId number and OrderId the lblDeviceMode number;
                // the fail branch names them the other way round. Both branches therefore pass the
                // lblOrderId number first and the lblDeviceMode number second. Either conversion
                // throws FormatException if its label is not a whole number.
                Int32 modelid = Convert.ToInt32(lblOrderId.Text);
                Int32 OrderId = Convert.ToInt32(lblDeviceMode.Text);

                // The result is submitted only when the current row has a DeviceID value. If that
                // value's text is empty, the bar number lookup is skipped but the submit still
                // runs.
                if (ipGridView.CurrentRow != null && ipGridView.CurrentRow.Cells["DeviceID"].Value != null)
                {

                    // selectDeviceID is not a local, so the last submitted device ID stays set
                    // after this method returns.
                    selectDeviceID = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                    if (!string.IsNullOrEmpty(selectDeviceID))
                    {
                        // The bar number returned is shown both in the grid row and in lblDeviceNo
                        // before the result is submitted.
                        string name = await GetProductBarByIdAsync(selectDeviceID);
                        ipGridView.CurrentRow.Cells["DeviceBarNo"].Value = name;
                        lblDeviceNo.Text = name;
                    }
                    await SubmitLocalTestResult(modelid, OrderId, selectDeviceID);
                    AutoClosingMessageBox.Show("机器测试通过!", "成功", 3000);
                }
            }
            else if (flag2 == -1 || flag1 == -1)
            {
                // An incomplete tally leaves dotesting true and skips the device command and the
                // submit, so testing can go on.
                dotesting = true;
                AutoClosingMessageBox.Show("机器还有测试项目没有完成!", "失败", 3000);
            }
            else if (flag1 == 0 || flag2 == 0)//不通过
            {
                if (flag1 != -1 && flag2 != -1)
                {
                    dotesting = false;
                    if (panelvideo.Visible && this.IsHandleCreated)
                    {
                        BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                        {
                            btnclose.PerformClick();
                        }));
                    }
                    //发送不通过的cmd，这里只有tcp的可以发
                    List<SolutionCmdModel> listtcpcmd = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                    if (listtcpcmd.Count > 0)
                    {
                        SolutionCmdModel? cmdsolution = listtcpcmd[0];
                        if (cmdsolution != null)
                        {
                            string httpip = "http://" + ipGridView.CurrentRow.Cells["DeviceIP"].Value.ToString();

                            //分解cmd 里的;号 进行执行
                            if (cmdsolution.ListenKey.Contains(";"))
                            {
                                string[] cmdlist = cmdsolution.ListenKey.Split(";");

                                for (int i = 0; i < cmdlist.Count(); i++)
                                {
                                    await Task.Run(() =>
                                    {
                                        try { AutoTestCMD(httpip, cmdlist[i], "", "", ""); } catch { }
                                        return Task.CompletedTask;
                                    });
                                }
                            }
                            else
                            {
                                try
                                {
                                    AutoTestCMD(httpip, cmdsolution.ListenKey, "", "", "");
                                }
                                catch
                                {

                                }
                            }
                        }
                    }


                    Int32 OrderId = Convert.ToInt32(lblOrderId.Text);
                    Int32 modelid = Convert.ToInt32(lblDeviceMode.Text);

                    //测试失败获取PDM里的deviceid,但不一定拿到
                    if (ipGridView.CurrentRow != null && ipGridView.CurrentRow.Cells["DeviceID"].Value != null)
                    {

                        selectDeviceID = ipGridView.CurrentRow.Cells["DeviceID"].Value.ToString();
                        if (!string.IsNullOrEmpty(selectDeviceID))
                        {
                            string name = await GetProductBarByIdAsync(selectDeviceID);
                            ipGridView.CurrentRow.Cells["DeviceBarNo"].Value = name;
                            lblDeviceNo.Text = name;
                        }

                        // Same argument order as the pass branch: the lblOrderId number, then the
                        // lblDeviceMode number.
                        await SubmitLocalTestResult(OrderId, modelid, selectDeviceID);
                        AutoClosingMessageBox.Show("机器测试失败!", "失败", 3000);
                    }
                }
            }
        }

        /// <summary>
        /// Records the test state of the current device. Both grids are rescanned, and any row
        /// without a result counts as a failure, so unlike ManualTestNext there is no incomplete
        /// state and each flag is only 1 or 0. An empty grid counts as passed. The flags are
        /// written to device, mirrored into the current ipGridView row and saved through
        /// SaveLocalDeviceResult.
        /// </summary>
        private void SumTestOK(LocalDevice device)
        {
            int flag1 = 1;
            int flag2 = 1;
            try
            {
                foreach (DataGridViewRow dr in dtGridView.Rows)
                {
                    object obj1 = dr.Cells["testOK"].FormattedValue;
                    if (obj1 != null && !string.IsNullOrEmpty(obj1.ToString()))
                    {
                        if (obj1.ToString() != "通过")
                        {
                            flag1 = 0;
                            // The first non-pass row settles the flag, so the loop stops there.
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // A row with no result counts as a failure here, not as unfinished.
                        flag1 = 0;
                        break;
                    }

                }
                foreach (DataGridViewRow dr in dtManual.Rows)
                {
                    object obj1 = dr.Cells["testResult"].FormattedValue;
                    if (obj1 != null && !string.IsNullOrEmpty(obj1.ToString()))
                    {
                        if (obj1.ToString() != "通过")
                        {
                            flag2 = 0;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        flag2 = 0;
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception during the scan is logged and shown, and the block below still
                // saves whatever flags were reached; a flag that was not yet cleared stays 1.
                Log.Error(ex.Message);
                MessageBox.Show("SumTestOK1:" + ex.Message.ToString());
            }
            try
            {
                // Tested is 1 only when both flags are 1. For example, AutoTested 1 with
                // ManualTested 0 saves Tested 0.
                device.AutoTested = flag1;
                device.ManualTested = flag2;
                if (flag1 == 1 && flag2 == 1)
                {
                    // The cells written are those of ipGridView.CurrentRow, not a row looked up
                    // from device. If there is no current row, this throws after device has been
                    // updated, the error is shown as SumTestOK2 and nothing is saved.
                    ipGridView.CurrentRow.Cells["tested"].Value = 1;
                    device.Tested = 1;
                }
                else
                {
                    ipGridView.CurrentRow.Cells["tested"].Value = 0;
                    device.Tested = 0;
                }
                ipGridView.CurrentRow.Cells["autotested"].Value = flag1;
                ipGridView.CurrentRow.Cells["manualTested"].Value = flag2;
                // The save uses the order number in lblOrderId together with the device's own IP,
                // ID and bar number.
                SaveLocalDeviceResult(Convert.ToInt32(lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo, device.Tested, device.AutoTested, device.ManualTested);
            }
            catch (Exception ex)
            {
                MessageBox.Show("SumTestOK2:" + ex.Message.ToString());
                Log.Error(ex.Message);
            }
        }
        /// <summary>
        /// Toggles scanning, using the button's own text as the state. While it shows 停止扫描, a click
        /// sets stopScam and restores 开始扫描. Otherwise the click clears stopScam, switches the text,
        /// empties the device list and calls getDeviceIDCMD.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (btnAdd.Text == "停止扫描")
            {
                btnAdd.Text = "开始扫描";
                // Setting stopScam only asks a running scan to stop. EnumComputers checks it
                // before each address, so the address in progress finishes first; EnumListIP does
                // not read it.
                stopScam = true;
                return;
            }
            btnAdd.Text = "停止扫描";
            stopScam = false;
            
            //每次重新进入，需要重新排队
            if (orderNO != null || orderNO != "")
            {
                // Clearing and rebinding under lockerlistdevice stops other threads that share
                // listdevice from seeing it half cleared while the grid rebinds.
                lock (lockerlistdevice)
                {
                    listdevice.Clear();
                    BindGrid(listdevice);//这里的listdevice 在其他的线程里面也有使用 导致需要加锁
                }

                getDeviceIDCMD();
            }
        }
        //批量获取DeviceID
        private async void EnumListIP()
        {
            // Probes each address in GlobalVars.deviceIPlist in order, one at a time. Each
            // getDeviceID call is awaited on a worker thread and followed by a 500 ms pause, so a
            // list of 20 addresses takes at least 10 seconds. Any exception ends the whole scan
            // and is only logged.
            try
            {
                for (int i = 0; i < GlobalVars.deviceIPlist.Count; i++)
                {
                    // frm is checked before each address, so the scan ends once it is null.
                    if (frm == null) break;
                    string pingIP = GlobalVars.deviceIPlist[i];


                    // CurrentTestIPList is only read here; this method does not add to it. The
                    // local address is skipped so the machine does not probe itself.
                    if (pingIP != localIP && CurrentTestIPList.IndexOf(pingIP) == -1)//自己的IP和已经扫描的IP跳过
                    {
                        // BeginInvoke queues the label update to the form's thread and needs a
                        // window handle, hence the check.
                        if (this.IsHandleCreated)
                            BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                            {
                                label1.Text = "正在扫描IP:" + pingIP;
                            }));

                        Log.Information("EnumListIP getDeviceID start");
                        await Task.Run(() =>
                        {
                            getDeviceID(pingIP);
                            return Task.CompletedTask;
                        });

                        await Task.Delay(500);//游览500毫秒
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// 批量扫描IP
        /// </summary>
        private async void EnumComputers()
        {

            // pingcount is reset and CurrentTestIPList is cleared under its own lock before a new
            // pass, so addresses probed in an earlier pass are probed again.
            pingcount = 0;
            lock (CurrentTestIPList)
            {
                CurrentTestIPList.Clear();
            }
            try
            {
                // The range is inclusive at both ends and covers ScamNum + 1 addresses.
                // ScamIPStart 100 with ScamNum 50 probes the numbers 100 to 150: 51 addresses at
                // 500 ms or more each, so at least 25.5 seconds.
                for (int i = ScamIPStart; i <= ScamIPStart + ScamNum; i++)
                {
                    // stopScam and frm are checked again before each address, so a stop request
                    // takes effect after the current probe and its pause.
                    if (frm == null || stopScam) break;
                    // ipAd is joined to the number with nothing between them, so it has to end
                    // with the separator that comes before the last part of the address.
                    string pingIP = ipAd + i.ToString();

                    if (pingIP != localIP && CurrentTestIPList.IndexOf(pingIP) == -1)//自己的IP和已经扫描的IP跳过
                    {
                        if (this.IsHandleCreated)
                            BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                            {
                                label1.Text = "正在扫描IP:" + pingIP;
                            }));

                        Log.Information("EnumComputers getDeviceID start");
                        await Task.Run(() =>
                        {
                            getDeviceID(pingIP);
                            return Task.CompletedTask;
                        });

                        await Task.Delay(500);//游览500毫秒
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }


        /// <summary>
        /// Reads a device ID. It sends a blocking GET over HTTP/1.0 with no keep-alive and a
        /// 15-second timeout, then reads the whole body. The body is parsed only if it contains
        /// QueryDeviceIDKey, compared without regard to case, and is then read as ifetchType
        /// selects. Any failure, a missing value or a null argument gives an empty string rather
        /// than an exception. There is no await, so the work is finished before the Task is
        /// returned.
        /// </summary>
        async Task<string> GetDeviceIDAsync(IHttpClientFactory httpClientFactory, string httpcmd)
        {
            if (httpcmd == null || QueryDeviceIDKey == null) return "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpcmd);
                request.Method = "GET";
                request.KeepAlive = false;
                request.Timeout = 15000;
                request.ProtocolVersion = HttpVersion.Version10;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = response.GetResponseStream();
                StreamReader myStreamReader = new(myResponseStream);
                string gr = myStreamReader.ReadToEnd();
                response.Close();
                if (gr != null && gr.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                {
                    #region 设备返回数据取得值:ifetchType
                    try
                    {
                        if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                        {
                            // The XPath Function/<key> is relative to the document, so it matches
                            // only a root element named Function with a child named exactly as the
                            // key. If that fails, the upper-case key is tried. A node that is
                            // found returns its inner text.
                            XmlDocument m = new XmlDocument();
                            m.LoadXml(gr);
                            var s = "Function/" + QueryDeviceIDKey;
                            var r = m.SelectSingleNode(s);
                            if (r != null)
                            {
                                return r.InnerText.ToString();
                            }
                            else
                            {
                                s = "Function/" + QueryDeviceIDKey.ToUpper();

                                r = m.SelectSingleNode(s);
                                if (r != null)
                                {
                                    return r.InnerText.ToString();
                                }
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                        {
                            // Text replies are split on line feeds. The first line that contains
                            // the key, in any case, returns what lies between its first and second
                            // "=", trimmed, so "key = value\r" gives "value". A matching line with
                            // no "=" throws; the error is logged and an empty string is returned.
                            string[] array = gr.Split("\n");
                            foreach (string x in array)
                            {
                                if (x.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                                {
                                    return x.Split("=")[1].Trim();
                                }
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                        {
                            // A JSON reply must be an object with a Result entry whose text is
                            // itself a JSON object, and that object's uuid is returned.
                            // QueryDeviceIDKey only gates this branch; it is not used for the
                            // lookup.
                            JObject j = (JObject)JsonConvert.DeserializeObject(gr);
                            if (j.ContainsKey("Result"))
                            {
                                string rrt = j["Result"].ToString();
                                j = (JObject)JsonConvert.DeserializeObject(rrt);
                                if (j.ContainsKey("uuid"))
                                {
                                    return ((JObject)j)["uuid"].ToString();
                                }
                            }
                        }
                    }
                    catch (Exception exx)
                    {
                        Log.Error(exx.Message);
                    }
                    #endregion

                    // A reply that contains the key but gives no value in its format, or an
                    // ifetchType that matches none of the three formats, returns an empty string.
                    return "";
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
        /// Sends a GET to httpip + httpcmd through a client from httpClientFactory and reports only
        /// "1" or "0", with no value attached. The reply is examined only if it contains
        /// QueryDeviceIDKey (not cmdKey); a null QueryDeviceIDKey throws inside the try and gives
        /// "0". XML passes when Function/cmdKey has text equal to okValue. Text passes when the
        /// first line containing cmdKey has a value equal to okValue. JSON, any other format and
        /// any logged exception give "0".
        /// </summary>
        async Task<string> AutoTestCMDAsync(IHttpClientFactory httpClientFactory, string httpip, string httpcmd, string cmdKey, string okValue)
        {
            try
            {
                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(httpip + httpcmd)
                };
                 HttpClient httpClient = httpClientFactory.CreateClient();
                var response = await httpClient.SendAsync(request);
                var gr = await response.Content.ReadAsStringAsync();
                httpClient.Dispose();

                if (gr != null && gr.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                {

                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                    {
                        XmlDocument m = new XmlDocument();
                        m.LoadXml(gr);
                        var s = "Function/" + cmdKey;
                        var r = m.SelectSingleNode(s);
                        if (r != null)
                        {
                            if (r.InnerText.ToString() == okValue)
                            {
                                return "1";
                            }
                            else
                            {
                                return "0";
                            }
                        }
                        return "0";
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                    {
                        string[] array = gr.Split("\n");
                        for (int i = 0; i < array.Length; i++)
                        {
                            string x = array[i];
                            if (x.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                                if (x.Split("=")[1].Trim() == okValue)
                                {
                                    return "1";
                                }
                                else
                                {
                                    return "0";
                                }
                            }
                            continue;
                        }
                        return "0";
                    }
                }
                return "0";
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return "0";
            }
        }
        /// <summary>
        /// Sends one command to the device and judges the reply. Most paths return "1" or "0",
        /// often followed by ";" and the value read, as in "1;35" or "0;". A few paths return a
        /// bare "1" or "0;", and the XML path with several keys can return an empty string. Errors
        /// from the request itself are rethrown to the caller.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdparam1, string cmdKey, string okValue)
        {
            // When cmdparam1 names one of four placeholders, that token in httpcmd is replaced
            // with the local time. date() becomes yyyy-MM-dd, time() becomes HH:mm:ss, datetime()
            // becomes the 14 digits yyyyMMddHHmmss, and datetime$() puts $ between those fields.
            // cmdparam1 keeps the formatted text, which the end of the text branch can return.
            if (cmdparam1 == "date()")//用来加date参数，用来测试夜视摄像头
            {
                DateTime mytime = DateTime.Now;
                cmdparam1 = mytime.ToString("yyyy-MM-dd");
                httpcmd = httpcmd.Replace("date()", cmdparam1);
            }
            else if (cmdparam1 == "time()")//用来加date参数，用来测试夜视摄像头
            {
                DateTime mytime = DateTime.Now;
                cmdparam1 = mytime.ToString("HH:mm:ss");
                httpcmd = httpcmd.Replace("time()", cmdparam1);
            }
            else if (cmdparam1 == "datetime()")//用来加date参数，用来测试夜视摄像头
            {
                DateTime mytime = DateTime.Now;
                cmdparam1 = mytime.ToString("yyyyMMddHHmmss");
                httpcmd = httpcmd.Replace("datetime()", cmdparam1);
            }
            else if (cmdparam1 == "datetime$()")//用来加date参数，用来测试夜视摄像头
            {
                DateTime mytime = DateTime.Now;
                cmdparam1 = mytime.ToString("yyyy$MM$dd$HH$mm$ss");
                httpcmd = httpcmd.Replace("datetime$()", cmdparam1);
            }
            string result = null;
            try
            {

                // Unlike GetDeviceIDAsync, no Timeout is set here, so the request's default
                // timeout applies while the calling thread waits.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                request.ProtocolVersion = HttpVersion.Version10;
                request.KeepAlive = false;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = response.GetResponseStream();
                StreamReader myStreamReader = new(myResponseStream);
                result = myStreamReader.ReadToEnd();
                response.Close();
            }
            catch (Exception ex) { throw ex; }

            // Errors from here on are logged and become "0" instead of reaching the caller.
            try
            {
                if (result != null)
                {
                    #region 要取得设备返回数据的部门Key


                    if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                    {
                        string endtag = "</Function>";
                        string startkey = "Function/";
                        // The reply is cut just after the first </Function>, or failing that after
                        // </LIST>, with XPath roots Function/ or LIST/ to match. Dropping anything
                        // after the root element keeps trailing data from breaking LoadXml. If
                        // neither tag occurs, IndexOf gives -1 and pos becomes -1 + 7 = 6, so only
                        // the first six characters are kept.
                        int pos = result.IndexOf(endtag);
                        if (pos >= 0)
                        {
                            pos = result.IndexOf(endtag) + endtag.Length;
                        }
                        else
                        {
                            endtag = "</LIST>";
                            startkey = "LIST/";
                            pos = result.IndexOf(endtag) + endtag.Length;
                        }

                        result = result.Substring(0, pos);
                        XmlDocument m = new XmlDocument();
                        m.LoadXml(result);
                        // An empty cmdKey skips every lookup and falls through to the final "0".
                        if (cmdKey != "")
                        {

                            //调用wifitest获取WiFi列表，这里为了取WiFi列表的ssid 写法比较特殊，判断是否包含Slid
                            if (cmdKey.Contains(";"))
                            {
                                // Several ";"-separated keys collect their texts only when okValue
                                // is empty. Keys a;b with texts X and Y give "1;X Y", and missing
                                // keys are skipped. If no key is found, or okValue is set, an
                                // empty string is returned rather than "0".
                                string[] cc = cmdKey.Split(";");
                                string value1 = "";
                                for (int i = 0; i < cc.Count(); i++)
                                {
                                    var s = startkey + cc[i];
                                    var r = m.SelectSingleNode(s);
                                    if (r != null)
                                    {
                                        //异常判断
                                        if (String.IsNullOrEmpty(okValue))
                                        {
                                            if (value1 == "")
                                            {
                                                value1 = "1;" + r.InnerText.ToString() ;
                                            }
                                            else
                                            {
                                                value1=value1+" "+r.InnerText.ToString();
                                            }
                                        }
                                    }
                                }
                                
                                return value1;

                            }
                            else
                            {
                                //异常判断
                                var s = startkey + cmdKey;
                                // A single key passes when okValue is empty or equals the node's
                                // text. The text follows the ";" either way, and a missing node
                                // gives a plain "0".
                                var r = m.SelectSingleNode(s);
                                if (r != null)
                                {
                                    if (String.IsNullOrEmpty(okValue))
                                    {
                                        return "1;" +r.InnerText.ToString();
                                    }
                                else
                                    if (r.InnerText.ToString() == okValue)
                                    {
                                        return "1;" + r.InnerText.ToString();
                                    }
                                    else
                                    {
                                        return "0;" + r.InnerText.ToString();
                                    }
                                }
                                return "0";
                            }

                        }
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                    {
                        //异常判断
                        if (String.IsNullOrEmpty(okValue))
                        {
                            // With no expected value, a reply that contains lower-case "error"
                            // anywhere fails as "0;"; the check is case-sensitive.
                            if (result.Contains("error"))
                            {
                                return "0;";
                            }

                            if (cmdKey != "" )
                            {
                                if (cmdKey.Contains(";")) {
                                    // With ";"-separated keys, each line is tested against each
                                    // key. The first line that contains one and holds exactly two
                                    // "=" returns the first word of the middle part, a space and
                                    // the trimmed last part, so "k=A B=5" gives "1;A 5". If no
                                    // line qualifies, the general rule below is used.
                                    string[] cmdkey_array = cmdKey.Split(";");
                                   foreach (string x in result.Split("\n"))
                                    {

                                        
                                        foreach (string item in cmdkey_array) {
                                            if (x.Contains(item))
                                            {

                                                if (x.Split("=").Length == 3)
                                                {
                                                    if (x.Split("=")[1].Trim().Split(" ").Length > 0)
                                                    {
                                                        return "1;" + x.Split("=")[1].Trim().Split(" ")[0] + " " + x.Split("=")[2].Trim();
                                                    }
                                                }



                                            }

                                        }

                                    }

                                }
                            }
                            // The general rule returns what lies between the first and second "="
                            // of the whole reply, trimmed: "ver=1.2\n" gives "1;1.2". With more
                            // lines, the value runs on up to the next "=", including the next
                            // key's name. A reply with no "=" throws and gives "0".
                            return "1;" + result.Split("=")[1].Trim();

                        }
                        else
                        if (result == okValue)
                        {
                            // An exact match of the whole reply with okValue passes with no value
                            // attached.
                            return "1";
                        }
                        else
                        {
                            foreach (string x in result.Split("\n"))
                            {

                                // Otherwise the first line that contains cmdKey, in any case,
                                // decides the result alone; later matching lines are never looked
                                // at.
                                if (cmdKey.Length > 0 && x.ToUpper().Contains(cmdKey.ToUpper()))
                                {
                                    // A leading ">" means at least, not strictly greater: okValue
                                    // ">30" passes a line "t=35" as "1;35" and fails "t=29" as
                                    // "0;29". Values are parsed as decimals in the current
                                    // culture, and a value that is not numeric throws and gives
                                    // "0".
                                    if (okValue.Substring(0, 1) == ">")//判断数值是否大于某个数值
                                    {
                                        if (Convert.ToDecimal(x.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                        {
                                            return "1;" + Convert.ToDecimal(x.Split("=")[1].Trim());
                                        }
                                        else
                                        {
                                            return "0;" + Convert.ToDecimal(x.Split("=")[1].Trim());
                                        }
                                    }
                                    else if (okValue.Substring(0, 1) == "<")//判断数值是否小于某个数值
                                    {
                                        // A leading "<" means at most, so "<5" passes a value of
                                        // 5.
                                        if (Convert.ToDecimal(x.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                        {
                                            return "1;" + Convert.ToDecimal(x.Split("=")[1].Trim());
                                        }
                                        else
                                        {
                                            return "0;" + Convert.ToDecimal(x.Split("=")[1].Trim());
                                        }
                                    }
                                    else if (okValue.Substring(0, 1) == "{")//判断数值是否在某个范围 双数组判断
                                    {
                                      // Between the braces, okValue lists comma-separated pieces
                                      // that must all appear somewhere in the line, so "{a,b}"
                                      // passes a line that contains both a and b. The text after
                                      // the first "=" is returned untrimmed.
                                      string[] os=okValue.Substring(1, okValue.Length - 2).Split(',');
                                        bool ff=true;
                                        for (int i=0;i<os.Count();i++)
                                        {
                                            ff = ff && ( x.Contains(os[i]));
                                        }
                                        if (ff)
                                        {
                                            return "1;"+ (x.Substring(x.IndexOf("=") + 1)).ToString();
                                        }
                                        else
                                        {
                                            return "0;" + (x.Substring(x.IndexOf("=") + 1)).ToString();
                                        }
                                    }
                                    else
                                    {
                                        // Any other okValue is an exact match on the trimmed
                                        // value. A pass reports okValue; a fail reports the value
                                        // found.
                                        if (x.Split("=")[1].Trim() == okValue)
                                        {
                                            return "1;"+okValue;
                                        }
                                        else
                                        {
                                            return "0;" + x.Split("=")[1].Trim();
                                        }

                                    }
                                }
                            }

                            // If no line names cmdKey, the reply passes when it contains okValue
                            // anywhere. The value attached is cmdparam1, which after placeholder
                            // substitution is the time text that was sent.
                            if (okValue.Length > 0 && result.Contains(okValue))
                            {
                                return "1;" + cmdparam1;
                            }
                            else
                            {
                                return "0";
                            }
                        }
                    }
                    else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                    {
                        // An empty reply fails before parsing. A reply that is not a JSON object
                        // fails at the cast and is logged as "0".
                        if (String.IsNullOrEmpty(result))
                        {
                            return "0";
                        }

                        JObject jo = (JObject)JsonConvert.DeserializeObject(result);
                        //如果SubItem 可以根据JsonKey匹配的到，则认为返回OK
                        if (jo.ContainsKey(cmdKey))
                        {
                            // A top-level cmdKey is compared with okValue as text; the Result
                            // entry is consulted only when cmdKey is absent at the top level.
                            if (((JObject)jo)[cmdKey].ToString() == okValue)
                            {
                                return "1;" + ((JObject)jo)[cmdKey].ToString();
                            }
                            else
                            {
                                return "0;" + ((JObject)jo)[cmdKey].ToString();
                            }

                        }
                        else if (jo.ContainsKey("Result"))
                        {
                            // Result is parsed again as a JSON object of its own, and datastring
                            // keeps its text for the comma-key replies below.
                            string datastring = ((JObject)jo)["Result"].ToString();
                            jo = (JObject)JsonConvert.DeserializeObject(datastring);
                            if (cmdKey != "")
                            {
                                //调用wifitest获取WiFi列表，这里为了取WiFi列表的ssid 写法比较特殊，判断是否包含Slid
                                if (cmdKey.Contains(","))
                                {
                                    // Comma-separated keys are checked against the inner object,
                                    // and keys it lacks are skipped. ">n" requires each present
                                    // value to be an integer of at least n, "!n" fails on a value
                                    // equal to n, and any other prefix checks nothing. Example:
                                    // keys a,b with ">3" and inner {"a":5,"b":2} give "0;" plus
                                    // the whole Result text; if all pass, the result is "1;" plus
                                    // that text. An empty okValue throws at Substring once a key
                                    // is present, giving "0".
                                    string[] cc = cmdKey.Split(",");
                                    for (int i = 0; i < cc.Count(); i++)
                                    {
                                        if (jo.ContainsKey(cc[i]))
                                        {
                                            if (okValue.Substring(0, 1) == ">")
                                            {
                                                if (Convert.ToInt32(((JObject)jo)[cc[i]].ToString()) >= Convert.ToInt32(okValue.Substring(1, okValue.Length - 1)))
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    return "0;" + datastring;
                                                }
                                            }
                                            if (okValue.Substring(0, 1) == "!")
                                            {
                                                if (Convert.ToInt32(((JObject)jo)[cc[i]].ToString()) == Convert.ToInt32(okValue.Substring(1, okValue.Length - 1)))
                                                {
                                                    return "0;" + datastring;
                                                }
                                            }
                                        }
                                    }
                                    return "1;" + datastring;
                                }
                                //判断70mai的hw_check，并且取具体的针脚值
                                else
                                {
                                    // When is70Mail is set and the inner object has the key named
                                    // by ChannelJson_for70Mai, its text is stored in
                                    // Channel_for70Mai as shared state, even if cmdKey then turns
                                    // out to be missing and the result is "0".
                                    if (jo.ContainsKey(ChannelJson_for70Mai) && is70Mail)
                                    {
                                        Channel_for70Mai = ((JObject)jo)[ChannelJson_for70Mai].ToString();
                                    }
                                    // A single key passes when okValue is empty or equals its
                                    // text, returning that text after ";". A missing key falls
                                    // through to "0".
                                    if (jo.ContainsKey(cmdKey))
                                    {
                                        //对符合范围值的进行处理
                                        if (string.IsNullOrEmpty(okValue))
                                        {
                                            return "1;" + ((JObject)jo)[cmdKey].ToString();
                                        }
                                        else
                                        if (((JObject)jo)[cmdKey].ToString() == okValue)
                                        {
                                            return "1;" + ((JObject)jo)[cmdKey].ToString();
                                        }
                                        else
                                        {
                                            return "0;" + ((JObject)jo)[cmdKey].ToString();
                                        }

                                    }

                                }
                            }
                        }
                    }
                    #endregion

                    // Reached when the chosen format found nothing to judge, when cmdKey is empty
                    // in the XML or JSON branch, or when ifetchType matches none of the formats.
                    return "0";
                }
                return "0";
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return "0";
            }
        }


    }
}
