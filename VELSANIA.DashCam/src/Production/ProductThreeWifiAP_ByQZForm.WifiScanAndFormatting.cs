/*
 * Runs a multi-adapter Wi-Fi test station form. On Shown it prepares three result grids, reads the
 * SSID prefix from config.ini, enables and lists the wireless adapters, and disconnects and resets
 * adapters 1 to 3. Interface 0 is used by ScanWifiList to scan for devices whose SSID contains the
 * prefix and whose signal is within the threshold. Each accepted signal goes to showWifiDBResult,
 * which marks the row with msgid "5" in whichever grid's device label equals that SSID. The
 * CellFormatting handlers turn the listResultModel lists into display text, and checkWifiNotConnet
 * frees a slot when its adapter stops reporting the test SSID. LocalnetworkInterfacelist must be
 * filled by Shown before the scan or the check runs, because both index into it.
 */
using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    using System;
    using System.Net.Http;
    using System.Collections.Generic;


    using System.Drawing;

    using System.IO;

    using System.Linq;




    using System.Threading.Tasks;

    using System.Windows.Forms;


    using System.Windows.Forms;

    using WifiScan;

    using Serilog;


    public partial class ProductThreeWifiAP_ByQZForm : Form, IMessageReceiver
    {

        /// <summary>
        /// Picks the grid by comparing the SSID with device labels 1, 2 and 3 in that order, and
        /// does nothing if no label matches. Only the first row whose msgid cell equals msgid is
        /// changed. A non-empty info is parsed as an integer and passes when its absolute value is
        /// at most 55. For example, "-48" gives 48 and passes, while "-60" gives 60 and fails.
        /// Non-integer text such as "-48.5" makes int.Parse throw.
        /// </summary>
        private void showWifiDBResult(string wifissid, string msgid, string info)
        {

            if (wifissid == this.labeldeviceNo1.Text)
            {
                foreach (DataGridViewRow row in dtGridView1.Rows)
                {
                    if (row.Cells["msgid"].Value?.ToString() == msgid)
                    {


                        // Both styles are built again for every matched row, using the grid's own
                        // font made bold, so a change to the grid font carries into the result
                        // cells.
                        var okConditionalStyle = new DataGridViewCellStyle()
                        {
                            ForeColor = Color.Green,
                            Font = new Font(this.dtGridView1.Font, FontStyle.Bold)
                        };

                        var failConditionalStyle = new DataGridViewCellStyle()
                        {
                            ForeColor = Color.Red,
                            Font = new Font(this.dtGridView1.Font, FontStyle.Bold)
                        };

                        // An empty reading means no signal value arrived. Only a row still showing
                        // "测试中" (testing) is turned to fail; a row that already has a result keeps
                        // it.
                        if (info == "")
                        {
                            if (row.Cells["testOK"].Value.ToString() == "测试中")
                            {
                                row.Cells["testOK"].Value = " 不通过";
                                row.Cells["testOK"].Style = failConditionalStyle;
                            }
                            // Stops at the first matching row, so any later rows with the same
                            // msgid are left unchanged.
                            break;
                        }
                        // The pass bound of 55 is fixed here and does not follow wifidb, so the
                        // two thresholds must be changed together to stay in step.
                        if (Math.Abs(int.Parse(info)) <= 55)
                        {
                            // The raw reading is written as it arrived, sign included, before the
                            // pass or fail status is set.
                            row.Cells["testvalue"].Value = info;
                            row.Cells["testOK"].Value = "通过";
                            row.Cells["testOK"].Style = okConditionalStyle;

                        }
                        else
                        {
                            row.Cells["testvalue"].Value = info;
                            row.Cells["testOK"].Value = "不通过";
                            row.Cells["testOK"].Style = failConditionalStyle;

                        }
                        break;
                    }
                }
            }
            else if (wifissid == this.labeldeviceNo2.Text)
            {

                // Same rules as grid 1, applied to grid 2 through the columns suffixed with 2
                // (msgid2, testvalue2, testOK2).
                foreach (DataGridViewRow row in dtGridView2.Rows)
                {
                    if (row.Cells["msgid2"].Value?.ToString() == msgid)
                    {


                        var okConditionalStyle = new DataGridViewCellStyle()
                        {
                            ForeColor = Color.Green,
                            Font = new Font(this.dtGridView2.Font, FontStyle.Bold)
                        };

                        var failConditionalStyle = new DataGridViewCellStyle()
                        {
                            ForeColor = Color.Red,
                            Font = new Font(this.dtGridView2.Font, FontStyle.Bold)
                        };

                        if (info == "")
                        {
                            if (row.Cells["testOK2"].Value.ToString() == "测试中")
                            {
                                row.Cells["testOK2"].Value = "不通过";
                                row.Cells["testOK2"].Style = failConditionalStyle;
                            }
                            break;
                        }

                        if (Math.Abs(int.Parse(info)) <= 55)
                        {
                            row.Cells["testvalue2"].Value = info;
                            row.Cells["testOK2"].Value = "通过";
                            row.Cells["testOK2"].Style = okConditionalStyle;
                        }
                        else
                        {
                            row.Cells["testvalue2"].Value = info;
                            row.Cells["testOK2"].Value = "不通过";
                            row.Cells["testOK2"].Style = failConditionalStyle;
                        }
                        break;
                    }
                }
            }
            else if (wifissid == this.labeldeviceNo3.Text)
            {

                // Same rules as grid 1, applied to grid 3 through the columns suffixed with 3.
                foreach (DataGridViewRow row in dtGridView3.Rows)
                {
                    if (row.Cells["msgid3"].Value?.ToString() == msgid)
                    {

                        var okConditionalStyle = new DataGridViewCellStyle()
                        {
                            ForeColor = Color.Green,
                            Font = new Font(this.dtGridView3.Font, FontStyle.Bold)
                        };

                        var failConditionalStyle = new DataGridViewCellStyle()
                        {
                            ForeColor = Color.Red,
                            Font = new Font(this.dtGridView3.Font, FontStyle.Bold)
                        };

                        if (info == "")
                        {
                            if (row.Cells["testOK3"].Value.ToString() == "测试中")
                            {
                                row.Cells["testOK3"].Value = "不通过";
                                row.Cells["testOK3"].Style = failConditionalStyle;
                            }
                            break;
                        }

                        if (Math.Abs(int.Parse(info)) <= 55)
                        {
                            row.Cells["testvalue3"].Value = info;
                            row.Cells["testOK3"].Value = "通过";
                            row.Cells["testOK3"].Style = okConditionalStyle;
                        }
                        else
                        {
                            row.Cells["testvalue3"].Value = info;
                            row.Cells["testOK3"].Value = "不通过";
                            row.Cells["testOK3"].Style = failConditionalStyle;
                        }
                        break;
                    }
                }
            }
        }

        //把扫描到的结果存到字典中，信号弱于wifidb的从字典中移除
        private void ScanWifiList()
        {
            // Updates DevWifiList from a scan done with interface 0. Nearby devices are added or
            // refreshed, and known devices that have grown weaker than wifidb are removed. Each
            // accepted reading is reported to showWifiDBResult.
            string msg = "ScanWifiList ";
            // This count comes from its own call to WifiDevice.List and is only logged; the loop
            // below lists the devices again.
            int lencount = WifiDevice.List(LocalnetworkInterfacelist[0].Name).Count();

            Log.Information(msg + lencount.ToString());

            foreach (var dev in WifiDevice.List(LocalnetworkInterfacelist[0].Name))
            {
                Log.Information("dev= " + dev.Name + " ss=" + LocalnetworkInterfacelist[0].Name);

                // Networks are read strongest first. A null entry sorts as if its signal were 0
                // and is then skipped by the null check below.
                foreach (var a in dev.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray())
                {

                    if (a != null)
                    {

                        // The SSID only has to contain the prefix somewhere in it, not start with
                        // it.
                        if (a.SSID.Contains(wifipre))
                        {

                            // For a known SSID with wifidb at -55: a signal of -62 gives 62, which
                            // is above 55, so the entry is removed. A signal of -50 gives 50, so
                            // the entry is kept, refreshed and reported.
                            if (DevWifiList.ContainsKey(a.SSID))
                            {
                                if (Math.Abs((float)a.Signal) > Math.Abs(wifidb))
                                {
                                    DevWifiList.Remove(a.SSID);
                                }
                                else
                                {
                                    // DevWifi is compared with null elsewhere in this method, so
                                    // the value returned here is the stored object itself, and
                                    // setting Signal updates the dictionary entry in place.
                                    DevWifiList.GetValueOrDefault(a.SSID).Signal = a.Signal;
                                    // msgid "5" selects the grid row that holds the signal result.
                                    showWifiDBResult(a.SSID, "5", a.Signal.ToString() ?? "");
                                }
                            }
                            else
                            {
                                // A new SSID is accepted only if it is not in testedList and is
                                // within the threshold. A device that has already been tested is
                                // never added again during a scan.
                                if (!testedList.Contains(a.SSID) && Math.Abs((float)a.Signal) <= Math.Abs(wifidb))
                                {
                                    Log.Information("找到机器SSID " + a.SSID);
                                    var dw = new DevWifi();
                                    dw.Signal = a.Signal;
                                    dw.SSID = a.SSID;
                                    dw.BSSID = a.BSSID;
                                    dw.testcout = 1;

                                    // The ContainsKey check above runs outside the lock, so
                                    // presence is checked again inside it. Without this second
                                    // check, Dictionary.Add would throw if another thread had
                                    // added the same SSID in between.
                                    lock (lockerCheck)
                                    {
                                        if (DevWifiList.GetValueOrDefault(a.SSID) == null)
                                        {
                                            DevWifiList.Add(a.SSID, dw);
                                        }
                                    }
                                    // The reading is reported even when another thread inserted
                                    // the entry first, so the grid still gets this scan's value.
                                    showWifiDBResult(a.SSID, "5", a.Signal.ToString() ?? "");
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Startup sequence. The grids are prepared first, then the adapters are set up, then the
        /// threshold and prefix are set, the data is bound, and the players are started. The later
        /// steps depend on LocalnetworkInterfacelist having been filled here.
        /// </summary>
        private async void ProductThreeWifiAP_ByQZForm_Shown(object sender, EventArgs e)
        {
            // The CellFormatting handlers use e.RowIndex to pick the matching Cmdlist entry.
            // Turning off the new-row line and column sorting keeps each grid row at the same
            // index as its command.
            this.dtGridView1.AllowUserToAddRows = false;
            this.dtGridView2.AllowUserToAddRows = false;
            this.dtGridView3.AllowUserToAddRows = false;


            foreach (DataGridViewColumn column in dtGridView1.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewColumn column in dtGridView2.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewColumn column in dtGridView3.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // A missing or empty wifiname setting leaves the textbox text as it is.
            String ss = GlobalVars.ReadIniValue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"), "UserSettings", "wifiname");
            if (ss != null)
            {
                if (ss != "")
                {
                    this.textBoxwifi.Text = ss;
                }
            }

            // Creates one device model per test slot, numbered 1 to 3 and starting in state 0.
            // checkWifiNotConnet resets a slot to these values when its link drops.
            deviceModel1 = new AutoTest.dev_RunningLog.DeviceModel();
            deviceModel2 = new AutoTest.dev_RunningLog.DeviceModel();
            deviceModel3 = new AutoTest.dev_RunningLog.DeviceModel();

            deviceModel1.NO = 1;
            deviceModel1.state = 0;
            deviceModel2.NO = 2;
            deviceModel2.state = 0;
            deviceModel3.NO = 3;
            deviceModel3.state = 0;


            try
            {

                // Adapters are enabled before they are listed. Any failure is only logged, and
                // startup carries on.
                WifiConnector.EnableAllWirelessAdapters();


                Serilog.Log.Error("操作完成。");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("发生错误: " + ex.Message);
            }

            // Interface 0 is kept as the scanning adapter, and interfaces 1 to 3 are shown in
            // labels network1 to network3. The configured wwwwifi ssid value is passed to the
            // lookup.
            LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());

            // Fewer than two wireless adapters leaves no adapter free for testing, so a message
            // shows for 5000 ms and the form closes.
            if (LocalnetworkInterfacelist.Count <= 1)
            {
                AutoClosingMessageBox.Show("至少要有2个无线网卡才能测试", "提示", 5000);
                this.Close();

            }
            else
            {
                // A total of 2, 3 or 4 interfaces gives 1, 2 or 3 test adapters. With more than 4,
                // no label is set and no adapter is disconnected or reset, but the search button
                // is still enabled.
                if (LocalnetworkInterfacelist.Count == 2)
                {
                    labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
                    // Each netsh-style step runs on the thread pool and is awaited in turn. This
                    // keeps the UI responsive and makes sure every adapter is disconnected before
                    // any is reset.
                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name));
                    await Task.Run(() => WifiConnector.ResetAP(LocalnetworkInterfacelist[1].Name));
                }
                else if (LocalnetworkInterfacelist.Count == 3)
                {
                    labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
                    labelnetwork2.Text = "无线网卡:" + LocalnetworkInterfacelist[2].Name;

                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name));
                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name));

                    await Task.Run(() => WifiConnector.ResetAP(LocalnetworkInterfacelist[1].Name));
                    await Task.Run(() => WifiConnector.ResetAP(LocalnetworkInterfacelist[2].Name));
                }
                else if (LocalnetworkInterfacelist.Count == 4)
                {
                    labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
                    labelnetwork2.Text = "无线网卡:" + LocalnetworkInterfacelist[2].Name;
                    labelnetwork3.Text = "无线网卡:" + LocalnetworkInterfacelist[3].Name;

                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name));
                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name));
                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name));



                    await Task.Run(() => WifiConnector.ResetAP(LocalnetworkInterfacelist[1].Name));
                    await Task.Run(() => WifiConnector.ResetAP(LocalnetworkInterfacelist[2].Name));
                    await Task.Run(() => WifiConnector.ResetAP(LocalnetworkInterfacelist[3].Name));


                }
                // The search button is enabled only on this branch, so searching needs at least
                // two adapters.
                btnSerach.ForeColor = Color.Green;
                btnSerach.Font = new Font(this.btnSerach.Font, FontStyle.Bold);
                btnSerach.Enabled = true;

            }

            try
            {
                // The prefix is taken after the config value has been copied into the textbox. Any
                // value from config.ini therefore becomes the scan prefix.
                wifipre = this.textBoxwifi.Text;
                wifidb = -55f;//判断是否是近距离搜索到的wifi信号强度应该高于wifidb

            }
            catch (Exception)
            {
                this.textBoxwifi.Focus();
                MessageBox.Show("请输入正确的wifi前缀");
            }

            // BindData is awaited before BindOrder runs, and both are skipped when ProcessId is
            // empty.
            if (ProcessId != "")
            {
                await BindData();
                BindOrder();
            }



            try
            {
                // 调用 SetProcessDPIAware 方法
                WinAPI.SetProcessDPIAware();
            }
            catch (Exception ee)
            {

                // A failure to set DPI awareness is only logged, and startup continues.
                Log.Error(ee.Message);
            }



            // The IP label reads GlobalVars.localIP after getlocalIP has run.
            getlocalIP();
            txtIP.Text = "本机IP：" + GlobalVars.localIP;

            // The task is stored in playersReady so that other code can wait for player setup. Any
            // exception from InitializePlayers is swallowed, so the task still completes normally.
            await (playersReady = Task.Run(() =>
            {
                try
                {
                    InitializePlayers();
                }
                catch (Exception)
                {


                }

            }));


        }

        /// <summary>
        /// With this handler attached, the grid does not show its default data-error dialog; the
        /// exception is only logged.
        /// </summary>
        private void ipGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Log.Error(e.Exception.ToString());
        }

        /// <summary>
        /// Replaces the display values in grid 1 with results from listResultModel. The command at
        /// the same row index in Cmdlist gives the CmdName, and the first result whose Cmdname
        /// matches it is used. Cmdlist.ToList() builds a new list on every formatted cell.
        /// </summary>
        private void dtGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (Cmdlist == null)
            {
                return;
            }

            if (dtGridView1.Columns[e.ColumnIndex].Name == "testvalue" && e.RowIndex >= 0)//条件转换表格的样式
            {
                // The value column is filled only when there are at least RowIndex + 1 results.
                // For example, row 2 needs at least 3 results; otherwise the cell keeps its bound
                // value.
                if (listResultModel.Count != 0)
                {
                    if (listResultModel.Count >= (e.RowIndex + 1))
                    {
                        if (Cmdlist.Count > 0)
                        {
                            var cmd = Cmdlist.ToList()[e.RowIndex];
                            var findModel = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                            e.Value = findModel != null ? findModel.Cmdvalue : "";
                        }
                    }
                }
            }
            else
            if (dtGridView1.Columns[e.ColumnIndex].Name == "testOK" && e.RowIndex >= 0)//条件转换表格的样式
            {
                // "未开始..." (not started) is shown whenever there are no results yet or the cell
                // value is null.
                string testvalue = "未开始...";

                var req = e.Value;
                if (listResultModel.Count != 0 && req != null)
                {
                    // A cell whose value equals testAgainCmd is shown in red as "正在测试" (testing),
                    // and the result lookup is skipped.
                    if (e.Value != null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = System.Drawing.Color.Red;
                        e.Value = "正在测试";
                        return;
                    }

                    var cmd = Cmdlist.ToList()[e.RowIndex];
                    var findModel = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    // If no result matches, the cell becomes empty text and the status mapping
                    // below is skipped.
                    e.Value = findModel != null ? findModel.Value : "";

                    if ((findModel != null) && e.Value != null)
                    {
                        // Maps the result Value as follows: 0 is "不通过" (fail), 1 is "通过" (pass)
                        // and -1 is "正在测试" (testing). Any other number, such as 2, keeps "未开始...".
                        // Only 1 is shown in green; every other value is red.
                        if (Convert.ToInt32(e.Value) == 0)
                            testvalue = "不通过";
                        else if (Convert.ToInt32(e.Value) == 1)
                            testvalue = "通过";
                        else if (Convert.ToInt32(e.Value) == -1)
                            testvalue = "正在测试";

                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? System.Drawing.Color.Green : System.Drawing.Color.Red;
                        e.Value = testvalue;
                    }

                }
                else
                {
                    e.Value = testvalue;
                }

            }
        }


        /// <summary>
        /// Same formatting as grid 1, applied to grid 2 using listResultModel2 and the columns
        /// suffixed with 2. It shares Cmdlist and testAgainCmd with the other grids.
        /// </summary>
        private void dtGridView2_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (Cmdlist == null)
            {
                return;
            }

            if (dtGridView2.Columns[e.ColumnIndex].Name == "testvalue2" && e.RowIndex >= 0)//条件转换表格的样式
            {
                if (listResultModel2.Count != 0)
                {
                    if (listResultModel2.Count >= (e.RowIndex + 1))
                    {
                        if (Cmdlist.Count > 0)
                        {
                            var cmd = Cmdlist.ToList()[e.RowIndex];
                            var findModel = listResultModel2.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                            e.Value = findModel != null ? findModel.Cmdvalue : "";
                        }
                    }
                }
            }
            else
            if (dtGridView2.Columns[e.ColumnIndex].Name == "testOK2" && e.RowIndex >= 0)//条件转换表格的样式
            {
                string testvalue = "未开始...";

                var req = e.Value;
                if (listResultModel2.Count != 0 && req != null)
                {
                    if (e.Value != null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = System.Drawing.Color.Red;
                        e.Value = "正在测试";
                        return;
                    }

                    var cmd = Cmdlist.ToList()[e.RowIndex];
                    var findModel = listResultModel2.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = findModel != null ? findModel.Value : "";

                    if ((findModel != null) && e.Value != null)
                    {
                        if (Convert.ToInt32(e.Value) == 0)
                            testvalue = "不通过";
                        else if (Convert.ToInt32(e.Value) == 1)
                            testvalue = "通过";
                        else if (Convert.ToInt32(e.Value) == -1)
                            testvalue = "正在测试";

                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? System.Drawing.Color.Green : System.Drawing.Color.Red;
                        e.Value = testvalue;
                    }

                }
                else
                {
                    e.Value = testvalue;
                }

            }
        }


        /// <summary>
        /// Same formatting as grid 1, applied to grid 3 using listResultModel3 and the columns
        /// suffixed with 3.
        /// </summary>
        private void dtGridView3_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (Cmdlist == null)
            {
                return;
            }

            if (dtGridView3.Columns[e.ColumnIndex].Name == "testvalue3" && e.RowIndex >= 0)//条件转换表格的样式
            {
                if (listResultModel3.Count != 0)
                {
                    if (listResultModel3.Count >= (e.RowIndex + 1))
                    {
                        if (Cmdlist.Count > 0)
                        {
                            var cmd = Cmdlist.ToList()[e.RowIndex];
                            var findModel = listResultModel3.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                            e.Value = findModel != null ? findModel.Cmdvalue : "";
                        }
                    }
                }
            }
            else
            if (dtGridView3.Columns[e.ColumnIndex].Name == "testOK3" && e.RowIndex >= 0)//条件转换表格的样式
            {
                string testvalue = "未开始...";

                var req = e.Value;
                if (listResultModel3.Count != 0 && req != null)
                {
                    if (e.Value != null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = System.Drawing.Color.Red;
                        e.Value = "正在测试";
                        return;
                    }

                    var cmd = Cmdlist.ToList()[e.RowIndex];
                    var findModel = listResultModel3.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = findModel != null ? findModel.Value : "";

                    if ((findModel != null) && e.Value != null)
                    {
                        if (Convert.ToInt32(e.Value) == 0)
                            testvalue = "不通过";
                        else if (Convert.ToInt32(e.Value) == 1)
                            testvalue = "通过";
                        else if (Convert.ToInt32(e.Value) == -1)
                            testvalue = "正在测试";

                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? System.Drawing.Color.Green : System.Drawing.Color.Red;
                        e.Value = testvalue;
                    }

                }
                else
                {
                    e.Value = testvalue;
                }

            }
        }


        /// <summary>
        /// Checks each slot in turn. Slot n is checked only while dotestingN is set and interface n
        /// still records testSSIDn as its SSID. The interfaces are listed again, and if the one
        /// with the same name reports a different SSID, that slot's counter goes up. Three
        /// mismatches in a row free the slot, and a single match resets the counter. For example,
        /// mismatch, mismatch, match leaves the counter at 0.
        /// </summary>
        private void checkWifiNotConnet()
        {
            //获取网卡连接状态
            if (dotesting1 && LocalnetworkInterfacelist.Count > 1 && LocalnetworkInterfacelist[1].SSID == testSSID1)
            {
                IList<WifiConnector.WirelessNetworkInterface> localnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());//查看正在检测的网卡是否被人为拔掉
                for (int i = 0; i < localnetworkInterfacelist.Count; i++)
                {
                    if (localnetworkInterfacelist[i].Name == LocalnetworkInterfacelist[1].Name)
                    {
                        if (localnetworkInterfacelist[i].SSID != testSSID1)
                        {
                            dotry1++;
                            if (dotry1 >= 3)
                            {
                                // Clearing the recorded SSID makes the guard above fail on later
                                // calls, so the slot is not checked again until a new SSID is set.
                                LocalnetworkInterfacelist[1].SSID = "";
                                this.dotesting1 = false;
                                deviceModel1.wifiname = "";
                                deviceModel1.state = 0;
                                // The label is cleared through BeginInvoke, so the change runs on
                                // the UI thread. Once the label is empty, showWifiDBResult no
                                // longer matches the device's SSID to grid 1.
                                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                {
                                    labeldeviceNo1.Text = "";
                                }));
                                dotry1 = 0;
                            }
                        }
                        else
                        {
                            dotry1 = 0;
                        }

                    }
                }
            }
            // Same check for slot 2, which uses interface 2, testSSID2, dotry2, deviceModel2 and
            // labeldeviceNo2.
            if (dotesting2 && LocalnetworkInterfacelist.Count > 2 && LocalnetworkInterfacelist[2].SSID == testSSID2)
            {
                IList<WifiConnector.WirelessNetworkInterface> localnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());//查看正在检测的网卡是否被人为拔掉
                for (int i = 0; i < localnetworkInterfacelist.Count; i++)
                {
                    if (localnetworkInterfacelist[i].Name == LocalnetworkInterfacelist[2].Name)
                    {
                        if (localnetworkInterfacelist[i].SSID != testSSID2)
                        {
                            dotry2++;
                            if (dotry2 >= 3)
                            {
                                LocalnetworkInterfacelist[2].SSID = "";
                                this.dotesting2 = false;
                                deviceModel2.wifiname = "";
                                deviceModel2.state = 0;
                                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                {
                                    labeldeviceNo2.Text = "";
                                }));
                                dotry2 = 0;
                            }
                        }
                        else
                        {
                            dotry2 = 0;
                        }

                    }
                }
            }
            // Same check for slot 3, which uses interface 3, testSSID3, dotry3, deviceModel3 and
            // labeldeviceNo3.
            if (dotesting3 && LocalnetworkInterfacelist.Count > 3 && LocalnetworkInterfacelist[3].SSID == testSSID3)
            {
                IList<WifiConnector.WirelessNetworkInterface> localnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString()); ;//查看正在检测的网卡是否被人为拔掉
                for (int i = 0; i < localnetworkInterfacelist.Count; i++)
                {
                    if (localnetworkInterfacelist[i].Name == LocalnetworkInterfacelist[3].Name)
                    {
                        if (localnetworkInterfacelist[i].SSID != testSSID3)
                        {
                            dotry3++;
                            if (dotry3 >= 3)
                            {
                                LocalnetworkInterfacelist[3].SSID = "";
                                this.dotesting3 = false;
                                deviceModel3.wifiname = "";
                                deviceModel3.state = 0;
                                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                {
                                    labeldeviceNo3.Text = "";
                                }));
                                dotry3 = 0;
                            }
                        }
                        else
                        {
                            dotry3 = 0;
                        }
                    }
                }
            }
        }


    }


}
