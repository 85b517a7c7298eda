/*
 * Runs the station's wifi test flow for up to three devices at once and draws each device's
 * results. A self-rescheduling loop takes unclaimed device networks found by the scanner and binds
 * each one to a free slot. Slots 1–3 use wireless interfaces 1–3, and interface 0 does the
 * scanning. For each claimed device the loop connects, derives the device IP from its SSID and
 * starts that slot's test grid. Slot state lives in deviceModel1–3, dotesting1–3, testSSID1–3 and
 * the per-interface SSID fields; the connect loop, the drop-out check and the start button all
 * read and reset it. The start button must run first, since it sets the SSID prefix that gates
 * scanning and launches the loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VELSANIA.DashCam.Core.Models;
using Serilog;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByFHForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Set true once the start button has launched the connect loop, so later clicks don't
        /// start a second copy. The SSID parse-failure path in the loop clears it as it exits, so
        /// the next click can start the loop again.
        /// </summary>
        private bool connectLoopStarted;
        /// <summary>
        /// Handling this event keeps DataGridView from showing its default error dialog; the full
        /// exception text is logged instead.
        /// </summary>
        private void ipGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

            Log.Error(e.Exception.ToString());
        }

        /// <summary>
        /// Formats the first slot's grid. Row N is the Nth command of Cmdlist, and each cell is
        /// filled from listResultModel by matching the command name, not by position in the result
        /// list.
        /// </summary>
        private void dtGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Without a command list no row can be mapped to a result, so every cell keeps its
            // bound value.
            if (Cmdlist == null) return;
            if (dtGridView1.Columns[e.ColumnIndex].Name == "testvalue" && e.RowIndex >= 0)
            {
                // The value column is filled only once at least RowIndex+1 results exist. For
                // example, with 2 results rows 0 and 1 are looked up and row 2 keeps its bound
                // value. Because matching is by name, a looked-up row can still end up empty.
                if (listResultModel.Count != 0 && listResultModel.Count >= e.RowIndex + 1)//如果是执行过的项目
                {
                    if (Cmdlist.Count > 0)
                    {
                        // Cmdlist is copied to a list on every cell paint so it can be indexed by
                        // row, so the grid's row order must match Cmdlist's order.
                        SolutionCmdModel cmd = Cmdlist.ToList()[e.RowIndex];
                        ResultModel result = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                        // Shows the recorded command output (Cmdvalue), or an empty cell when no
                        // result carries this command's name.
                        e.Value = result != null ? result.Cmdvalue : "";
                        return;
                    }
                }
            }
            else if (dtGridView1.Columns[e.ColumnIndex].Name == "testOK" && e.RowIndex >= 0)
            {
                // The default text "未开始..." is kept when there are no results yet or the cell has
                // no bound value.
                string values = "未开始...";
                object envalue = e.Value;
                if (listResultModel.Count != 0 && envalue != null)//如果是执行过的项目
                {
                    // testAgainCmd marks a command that is being re-run. A cell whose bound value
                    // equals it shows "正在测试" in red, whatever result is stored.
                    if (e.Value != null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.Value = "正在测试";
                        return;
                    }
                    // Unlike the value column, this lookup does not check Cmdlist.Count or the
                    // result count against the row index.
                    SolutionCmdModel cmd = Cmdlist.ToList()[e.RowIndex];
                    ResultModel result = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    // When no result matches, the cell becomes "" and the block below is skipped,
                    // so the status cell ends up blank rather than showing "未开始...".
                    e.Value = result != null ? result.Value : "";
                    if (result != null && e.Value != null)
                    {
                        // Result codes map as 1 to "通过", 0 to "不通过" and -1 to "正在测试". Any other
                        // code keeps the default "未开始..." text.
                        if (Convert.ToInt32(e.Value) == 0)
                        {
                            values = "不通过";
                        }
                        else if (Convert.ToInt32(e.Value) == 1)
                        {
                            values = "通过";
                        }
                        else if (Convert.ToInt32(e.Value) == -1)
                        {
                            values = "正在测试";
                        }
                        // Only code 1 is painted green; 0, -1 and any other code are painted red.
                        e.CellStyle.ForeColor = (Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red);
                        e.Value = values;
                        return;
                    }
                }
                else {
                    e.Value = values;
                    return;
                }
            }
        }
        /// <summary>
        /// Same formatting as the first grid, for the second slot. Rows still come from the shared
        /// Cmdlist, but results come from listResultModel2 and the columns are testvalue2 and
        /// testOK2.
        /// </summary>
        private void dtGridView2_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (Cmdlist == null) return;
            if (dtGridView2.Columns[e.ColumnIndex].Name == "testvalue2" && e.RowIndex >= 0)
            {
                // Same count rule as the first grid, measured against listResultModel2.
                if (listResultModel2.Count != 0 && listResultModel2.Count >= e.RowIndex + 1)//如果是执行过的项目
                {
                    if (Cmdlist.Count > 0)
                    {
                        SolutionCmdModel cmd = Cmdlist.ToList()[e.RowIndex];
                        ResultModel result = listResultModel2.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                        e.Value = result != null ? result.Cmdvalue : "";
                        return;
                    }
                }
            }
            else if (dtGridView2.Columns[e.ColumnIndex].Name == "testOK2" && e.RowIndex >= 0)
            {
                string values = "未开始...";
                object envalue = e.Value;
                if (listResultModel2.Count != 0 && envalue != null)//如果是执行过的项目
                {
                    // testAgainCmd is shared by all three grids, so the re-run marker appears on
                    // any grid whose status cell holds that value.
                    if (e.Value != null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.Value = "正在测试";
                        return;
                    }
                    // Row-to-command mapping uses the same Cmdlist as the other grids, so all
                    // three grids list the same commands in the same order.
                    SolutionCmdModel cmd = Cmdlist.ToList()[e.RowIndex];
                    ResultModel result = listResultModel2.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    // As in the first grid, no matching result leaves the status cell blank.
                    e.Value = result != null ? result.Value : "";
                    if (result != null && e.Value != null)
                    {
                        if (Convert.ToInt32(e.Value) == 0)
                        {
                            values = "不通过";
                        }
                        else if (Convert.ToInt32(e.Value) == 1)
                        {
                            values = "通过";
                        } 
                        else if (Convert.ToInt32(e.Value) == -1)
                        {
                            values = "正在测试";
                        }
                        // Green for code 1 only, red for everything else.
                        e.CellStyle.ForeColor = (Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red);
                        e.Value = values;
                        return;
                    }
                }
                else
                {
                    e.Value = values;
                    return;
                }
            }
        }
        /// <summary>
        /// Third slot's copy of the grid formatting, reading listResultModel3 and the columns
        /// testvalue3 and testOK3.
        /// </summary>
        private void dtGridView3_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (Cmdlist == null) return;
            if (dtGridView3.Columns[e.ColumnIndex].Name == "testvalue3" && e.RowIndex >= 0)
            {
                // Same count rule, measured against listResultModel3.
                if (listResultModel3.Count != 0 && listResultModel3.Count >= e.RowIndex + 1)//如果是执行过的项目
                {
                    if (Cmdlist.Count > 0)
                    {
                        SolutionCmdModel cmd = Cmdlist.ToList()[e.RowIndex];
                        ResultModel result = listResultModel3.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                        e.Value = result != null ? result.Cmdvalue : "";
                        return;
                    }
                }
            }
            else if (dtGridView3.Columns[e.ColumnIndex].Name == "testOK3" && e.RowIndex >= 0)
            {
                string values = "未开始...";
                object envalue = e.Value;
                if (listResultModel3.Count != 0 && envalue != null)//如果是执行过的项目
                {
                    if (e.Value != null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.Value = "正在测试";
                        return;
                    }
                    // Looks up the result by the command name at this row, as in the other grids.
                    SolutionCmdModel cmd = Cmdlist.ToList()[e.RowIndex];
                    ResultModel result = listResultModel3.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = result != null ? result.Value : "";
                    if (result != null && e.Value != null)
                    {
                        if (Convert.ToInt32(e.Value) == 0)
                        {
                            values = "不通过";
                        }
                        else if (Convert.ToInt32(e.Value) == 1)
                        {
                            values = "通过";
                        }
                        else if (Convert.ToInt32(e.Value) == -1)
                        {
                            values = "正在测试";
                        }
                        // Green for code 1 only, red for everything else.
                        e.CellStyle.ForeColor = (Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red);
                        e.Value = values;
                        return;
                    }
                }
                else
                {
                    e.Value = values;
                    return;
                }
            }
        }
        /// <summary>
        /// 扫描电脑端连接的wifi，当测试中的wifi机器连接不上时扫描到变为，重新连接wifi，并将状态切换
        /// </summary>
        private void checkWifiNotConnet()
        {
            //检查机器连接的wifi,当电脑没有连接时，等于0
            if (dotesting1 && LocalnetworkInterfacelist.Count > 1 && LocalnetworkInterfacelist[1].SSID == this.testSSID1)
            {
                // Runs only while slot 1 is testing and interface 1 still records testSSID1. It
                // rescans interfaces using the "ssid" value from the "wwwwifi" config section,
                // then finds interface 1 again by name so its live SSID can be compared with
                // testSSID1.
                var lst = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());
                for (int i = 0; i < lst.Count; i++)
                {
                    if (lst[i].Name == LocalnetworkInterfacelist[1].Name)
                    {
                        if (lst[i].SSID != testSSID1)
                        {
                            // Counts consecutive checks in which interface 1 is on some other
                            // network. For example, mismatch, mismatch, mismatch frees the slot on
                            // the third call. Mismatch, match, mismatch never does, because a
                            // match sets the counter back to 0.
                            dotry1++;
                            if (dotry1 >= 3)
                            {
                                //恢复wifi测试
                                LocalnetworkInterfacelist[1].SSID = "";
                                // Clearing the interface SSID, the testing flag and the wifiname,
                                // and setting state 0, frees slot 1. The connect loop can then
                                // claim a device for it on its next pass.
                                this.dotesting1 = false;
                                deviceModel1.wifiname = "";
                                deviceModel1.state = 0;
                                dotry1 = 0;
                                // The label is changed through BeginInvoke so the control is
                                // updated on the UI thread.
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labeldeviceNo1.Text = "";
                                }));
                            }
                        }
                        else {
                            dotry1 = 0;
                        }
                     
                    }
                }
            }
            // Slot 2 runs the same three-strike check on interface 2 against testSSID2, with its
            // own counter dotry2.
            if (dotesting2 && LocalnetworkInterfacelist.Count > 2 && LocalnetworkInterfacelist[2].SSID == testSSID2)
            {
                var lst = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());
                for (int i = 0; i < lst.Count; i++)
                {
                    if (lst[i].Name == LocalnetworkInterfacelist[2].Name)
                    {
                        if (lst[i].SSID != testSSID2)
                        {
                            dotry2++;
                            if (dotry2 >= 3)
                            {
                                //恢复wifi测试
                                LocalnetworkInterfacelist[2].SSID = "";
                                // Frees slot 2 the same way, so the connect loop may bind a new
                                // device to interface 2.
                                this.dotesting2 = false;
                                deviceModel2.wifiname = "";
                                deviceModel2.state = 0;
                                dotry2 = 0;
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labeldeviceNo2.Text = "";
                                }));
                            }
                        }
                        else {
                            dotry2 = 0;
                        }
                       
                    }
                }
            }

            // Slot 3 runs the same check on interface 3 with testSSID3 and dotry3.
            if (dotesting3 && LocalnetworkInterfacelist.Count > 3 && LocalnetworkInterfacelist[3].SSID == testSSID3)
            {
                var lst = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());
                for (int i = 0; i < lst.Count; i++)
                {
                    if (lst[i].Name == LocalnetworkInterfacelist[3].Name)
                    {
                        if (lst[i].SSID != testSSID3)
                        {
                            dotry3++;
                            if (dotry3 >= 3)
                            {
                                //恢复wifi测试
                                LocalnetworkInterfacelist[3].SSID = "";
                                // Frees slot 3 for the connect loop.
                                this.dotesting3 = false;
                                deviceModel3.wifiname = "";
                                deviceModel3.state = 0;
                                dotry3 = 0;
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labeldeviceNo3.Text = "";
                                }));
                            }
                        }
                        else {
                            dotry3 = 0;
                        }
                      
                    }
                }
            }
        }
        /// <summary>
        /// 连接wifi，并测试通后，立即切回AP模式.主要是判断手机处于未开始状态且系统又未连wifi时
        /// 没有连接wifi时才触发
        /// </summary>
        private async void CheckDoConnetWifiAndTest()
        {
            // One pass over DevWifiList under lockerCheck. Each unconnected SSID not already held
            // by a slot goes to the first slot whose state is 0 or 3. The pass runs when the list
            // is non-empty or the form handle exists.
            if (DevWifiList.Count > 0 || this.IsHandleCreated)
            {
                lock (lockerCheck)
                {
                    // Every break below leaves this foreach, so at most one device is connected or
                    // dropped per pass. The continue statements move on to the next SSID instead.
                    foreach (var item in DevWifiList.Keys)
                    {
                        WifiScan.DevWifi wifidev = DevWifiList[item];
                        if (wifidev != null)
                        {
                            if (wifidev.isConnected == false)
                            {
                                string ssid = item;
                                // Skips networks already bound to a slot, so one device is not
                                // given to two slots.
                                if (ssid != deviceModel1.wifiname && ssid != deviceModel2.wifiname && ssid != deviceModel3.wifiname)
                                {
                                    //只找一台机器连接测试，当前对应的网卡进行连接
                                    if (deviceModel1.state == 0 || deviceModel1.state == 3)
                                    {
                                        // If there are too few interfaces for slot 1, the pass
                                        // moves on to the next SSID instead of ending.
                                        if (LocalnetworkInterfacelist.Count <= 1)
                                        {
                                            continue;
                                        }
                                        // Slot 1 always uses interface 1, because interface 0 is
                                        // the one WifiTimer_Tick scans with.
                                        WifiConnector.WirelessNetworkInterface wirelessNetworkInterface = LocalnetworkInterfacelist[1];

                                        //先断开wifi连接
                                        if (wirelessNetworkInterface.SSID != ssid && LocalnetworkInterfacelist.Count() > 1)
                                        {
                                            Log.Error("系统断开 wifi" + LocalnetworkInterfacelist[1].Name);
                                            // Disconnects first only when the interface is on a
                                            // different network. If it is already on this SSID,
                                            // the connect is tried without a disconnect.
                                            WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                                        }
                                        Log.Error("当前电脑wifi" + wirelessNetworkInterface.SSID + " 与机器wifi " + ssid + "不一样，准备连接wifi");
                                        // Connects interface 1 to the device's network with a
                                        // fixed password. The true branch records the binding; the
                                        // false branch drops the device from the list.
                                        if (WifiConnector.ConnectToWifiByAPI(wirelessNetworkInterface.Name, ssid, "12345678"))
                                        {
                                            Log.Error("ConnectToWifiByAPI 完成");
                                            // Stores the SSID on the interface entry, which
                                            // checkWifiNotConnet later compares with testSSID1.
                                            LocalnetworkInterfacelist[1].SSID = ssid;

                                            //执行测试命令
                                            string[] strArr = ssid.Split("_");

                                            string testip = "";
                                            // The SSID must split on "_" into exactly three parts,
                                            // and the last two must be integers. For example,
                                            // "CAM_169_101" gives 192.168.169.101. With any other
                                            // part count testip stays empty, so the slot is not
                                            // claimed even though the interface already records
                                            // the SSID.
                                            if (strArr.Count() == 3)
                                            {
                                                try
                                                {
                                                    int ip1 = int.Parse(strArr[1]);
                                                    int ip2 = int.Parse(strArr[2]);
                                                    //以名字来配置wifi
                                                    testip = "192.168." + ip1.ToString() + "." + ip2.ToString();
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    Serilog.Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                                                    // A non-numeric part ends the whole loop, because
                                                    // returning here skips the 2-second reschedule at
                                                    // the end. Clearing connectLoopStarted lets the
                                                    // start button launch the loop again.
                                                    connectLoopStarted = false;
                                                    return;
                                                }



                                                if (testip != "")
                                                {
                                                    // Claims slot 1. State 1 and the wifiname keep later
                                                    // passes from choosing this slot or this SSID, and
                                                    // isConnected keeps the device entry from being
                                                    // taken again.
                                                    deviceModel1.wifiname = ssid;
                                                    deviceModel1.macid = wifidev.BSSID;
                                                    deviceModel1.state = 1;
                                                    wifidev.isConnected = true;//标记该wifi被使用
                                                    //先切换IP
                                                    if (this.IsHandleCreated)
                                                    {
                                                        this.BeginInvoke(new MethodInvoker(() =>
                                                        {
                                                            this.labeldeviceNo1.Text = ssid;
                                                        }));
                                                    }
                                                    // Starts the first slot's test against the derived
                                                    // IP. The call is made while lockerCheck is still
                                                    // held.
                                                    this.DoTestGrid1(testip, wifidev.SSID);
                                                    break;
                                                }

                                            }
                                            break;
                                        }
                                        else
                                        {
                                            // Monitor locks are reentrant, so taking lockerCheck
                                            // again on the same thread does not block. The break
                                            // right after leaves the loop over the keys just
                                            // changed.
                                            lock (lockerCheck)
                                            {
                                                DevWifiList.Remove(ssid);
                                            }
                                            // The notice closes itself after 5000 ms; the device
                                            // stays out of DevWifiList from here on.
                                            AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                            break;
                                        }

                                    }
                                    else if (deviceModel2.state == 0 || deviceModel2.state == 3)
                                    {
                                        // Slots 2 and 3 are used only when msgidlist is non-empty.
                                        // Otherwise the pass ends here without trying this SSID.
                                        if (msgidlist == "")
                                        {
                                            break;
                                        }
                                        // Same steps as slot 1, but with interface 2,
                                        // deviceModel2, labeldeviceNo2 and DoTestGrid2.
                                        if (LocalnetworkInterfacelist.Count <= 2)
                                        {
                                            continue;
                                        }
                                        WifiConnector.WirelessNetworkInterface wirelessNetworkInterface = LocalnetworkInterfacelist[2];
                                        if (wirelessNetworkInterface.SSID != ssid && LocalnetworkInterfacelist.Count() > 2)
                                        {
                                            Log.Error("系统断开 wifi " + LocalnetworkInterfacelist[2].Name);
                                            WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                                        }
                                        // On failure this device is removed and the pass ends, as
                                        // for slot 1.
                                        if (WifiConnector.ConnectToWifiByAPI(wirelessNetworkInterface.Name, ssid, "12345678"))
                                        {
                                            LocalnetworkInterfacelist[2].SSID = ssid;

                                            //执行测试命令
                                            string[] strArr = ssid.Split("_");
                                            string testip = "";

                                            if (strArr.Count() == 3)
                                            {
                                                try
                                                {
                                                    int ip1 = int.Parse(strArr[1]);
                                                    int ip2 = int.Parse(strArr[2]);
                                                    //以名字来配置wifi
                                                    testip = "192.168." + ip1.ToString() + "." + ip2.ToString();
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    Serilog.Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                                                    connectLoopStarted = false;
                                                    return;
                                                }

                                                if (testip != "")
                                                {
                                                    // Claims slot 2 and marks the device entry as used.
                                                    deviceModel2.wifiname = ssid;
                                                    deviceModel2.macid = wifidev.BSSID;
                                                    deviceModel2.state = 1;
                                                    wifidev.isConnected = true;//标记该wifi被使用
                                                    //先切换IP
                                                    if (this.IsHandleCreated)
                                                    {
                                                        this.BeginInvoke(new MethodInvoker(() =>
                                                        {
                                                            this.labeldeviceNo2.Text = ssid;
                                                        }));
                                                    }
                                                    // Starts the second slot's test, still inside
                                                    // lockerCheck.
                                                    this.DoTestGrid2(testip, wifidev.SSID);
                                                    break;
                                                }

                                            }
                                            break;

                                        }
                                        else
                                        {
                                            lock (lockerCheck)
                                            {
                                                DevWifiList.Remove(ssid);
                                            }
                                            AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                            break;
                                        }
                                    }
                                    else if (deviceModel3.state == 0 || deviceModel3.state == 3)
                                    {
                                        if (msgidlist == "")
                                        {
                                            break;
                                        }
                                        // Same steps again for slot 3, using interface 3,
                                        // deviceModel3, labeldeviceNo3 and DoTestGrid3.
                                        if (LocalnetworkInterfacelist.Count <= 3)
                                        {
                                            continue;
                                        }
                                        WifiConnector.WirelessNetworkInterface wirelessNetworkInterface = LocalnetworkInterfacelist[3];

                                        //先断开wifi连接
                                        if (wirelessNetworkInterface.SSID != ssid && LocalnetworkInterfacelist.Count() > 3)
                                        {
                                            Log.Error("系统断开 wifi" + LocalnetworkInterfacelist[3].Name);
                                            WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                                        }
                                        // Connects interface 3 with the same fixed password. On
                                        // failure the device is dropped and the pass ends.
                                        if (WifiConnector.ConnectToWifiByAPI(wirelessNetworkInterface.Name, ssid, "12345678"))
                                        {
                                            LocalnetworkInterfacelist[3].SSID = ssid;

                                            //执行测试命令
                                            string[] strArr = ssid.Split("_");
                                            string testip = "";
                                            if (strArr.Count() == 3)
                                            {
                                                try
                                                {
                                                    int ip1 = int.Parse(strArr[1]);
                                                    int ip2 = int.Parse(strArr[2]);
                                                    //以名字来配置wifi
                                                    testip = "192.168." + ip1.ToString() + "." + ip2.ToString();
                                                }
                                                catch (System.Exception ex)
                                                {
                                                    Serilog.Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                                                    connectLoopStarted = false;
                                                    return;
                                                }
                                                if (testip != "")
                                                {
                                                    // Claims slot 3 and marks the device entry as used.
                                                    deviceModel3.wifiname = ssid;
                                                    deviceModel3.macid = wifidev.BSSID;
                                                    deviceModel3.state = 1;
                                                    wifidev.isConnected = true;//标记该wifi被使用
                                                    //先切换IP
                                                    if (this.IsHandleCreated)
                                                    {
                                                        this.BeginInvoke(new MethodInvoker(() =>
                                                        {
                                                            this.labeldeviceNo3.Text = ssid;
                                                        }));
                                                    }
                                                    // Starts the third slot's test, still inside
                                                    // lockerCheck.
                                                    this.DoTestGrid3(testip, wifidev.SSID);
                                                    break;
                                                }

                                            }
                                            break;
                                        }
                                        else
                                        {
                                            lock (lockerCheck)
                                            {
                                                DevWifiList.Remove(ssid);
                                            }
                                            AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                            break;
                                        }
                                    }
                                }


                            }
                        }

                    }
                }
            }

            // After each pass the method waits 2 seconds and runs itself again on the thread pool,
            // so once started it keeps polling. The parse-failure return above is the only path in
            // this method that skips this reschedule.
            await Task.Delay(2000);
            await Task.Run(() =>
            {
                CheckDoConnetWifiAndTest();
            });
        }
        /// <summary>
        /// 不停的扫描wifi进入线程池
        /// </summary>

        private async void wlanConnctWiftimer_Tick(object sender, EventArgs e)
        {
            // A zero timeout makes an overlapping tick return at once instead of queuing. The
            // awaited Task.Run finishes when CheckDoConnetWifiAndTest reaches its first await, so
            // the semaphore covers only that first pass, not the repeats it schedules.
            if (!await _semaphore.WaitAsync(timeout: TimeSpan.Zero))
            {
                return;
            }
            try
            {
                await Task.Run(() =>
                {
                    CheckDoConnetWifiAndTest();
                });
            }
            catch (Exception)
            {


            }
            finally
            {
                // Released in finally, so a failing pass does not leave the semaphore taken for
                // later ticks.
                _semaphore.Release();
            }


        }
        /// <summary>
        /// Once a prefix is set, each tick scans on a pool thread for networks with that prefix on
        /// interface 0, then calls ScanWifiList. Both need more than one interface. Scan errors are
        /// discarded, so the next tick simply tries again.
        /// </summary>
        private void WifiTimer_Tick(object sender, EventArgs e)
        {
            //开启扫描wifi
            if (wifipre != "")
            {
                Task.Run(() =>
                {
                    try
                    {
                        if (LocalnetworkInterfacelist.Count > 1)
                        {
                            // Interface 0 is reserved for scanning; the connect loop only drives
                            // interfaces 1 to 3.
                            WifiScan.WifiApi.Snapshoot2(wifipre, LocalnetworkInterfacelist[0].Name);
                            ScanWifiList();
                        }
                    }
                    catch (System.Exception ex)
                    {


                    }
                });
                // refreshTree is posted to the UI thread without waiting for the scan task. The
                // tree therefore shows whatever the lists hold at that moment, possibly before
                // this tick's scan finishes.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        refreshTree();
                    }));
                }
            }
        }
        /// <summary>
        /// Start button. The textbox text becomes the SSID prefix and is passed to DeleteAllwifi;
        /// an exception there shows a message and returns before anything is reset. testedList is
        /// cleared even for an empty prefix, but saving, resetting and starting only happen when
        /// the prefix is non-empty.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            try
            {
                wifipre = textBoxwifi.Text;
                WifiConnector.DeleteAllwifi(wifipre);
            }
            catch (Exception ex)
            {

                MessageBox.Show("请输入正确的字符");
                return;
            }
            testedList.Clear();

            // Saves the prefix under UserSettings/wifiname in config.ini next to the executable.
            if (wifipre != "")
            {
                //保存到config.ini文件中
                GlobalVars.WriteIniValue(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"), "UserSettings", "wifiname", wifipre);

                // Stops any of the three players that is still playing before the slots are
                // cleared.
                if (mp != null && mp.IsPlaying)
                {
                    mp.Stop();
                }
                if (mp2 != null && mp2.IsPlaying)
                {
                    mp2.Stop();
                }
                if (mp3 != null && mp3.IsPlaying)
                {
                    mp3.Stop();
                }
                this.labeldeviceNo1.Text = "";
                this.labeldeviceNo2.Text = "";
                this.labeldeviceNo3.Text = "";
                // Sets all three slots back to state 0 with no wifiname, so the connect loop
                // assigns devices from scratch. Clearing testSSID and dotesting also stops
                // checkWifiNotConnet from acting on old bindings.
                deviceModel1.wifiname = "";
                deviceModel1.state = 0;
                deviceModel2.wifiname = "";
                deviceModel2.state = 0;
                deviceModel3.wifiname = "";
                deviceModel3.state = 0;
                dotesting1 = false;
                dotesting2 = false;
                dotesting3 = false;
                testip1 = "";
                testip2 = "";
                testip3 = "";
                deviceId1 = "";
                deviceId2 = "";
                deviceId3 = "";
                barCode1 = "";
                barCode2 = "";
                barCode3 = "";
                testSSID1 = "";
                testSSID2 = "";
                testSSID3 = "";
                // The scan timer and the first connect pass start only after the reset above; the
                // connect loop is started once.
                WifiTimer.Enabled = true;
                stopScam = false;
                if (!connectLoopStarted)
                {
                    connectLoopStarted = true;
                    // The await returns as soon as the first pass reaches its delay, so the click
                    // handler does not wait on the endless loop.
                    await Task.Run(() =>
                    {
                        CheckDoConnetWifiAndTest();
                    });
                }

            }
        }

        /// <summary>
        /// 屏幕全屏
        /// </summary>

        private void btnfullscren1_Click(object sender, EventArgs e)
        {
            // Moves the first video panel (panel8) between its home container panel4 and
            // scMain.Panel2. The button's own text is the only record of which mode is active, so
            // the "全屏" and "退出屏幕" strings must match those set below.
            if (btnfullscren1.Text == "全屏")
            {

                // The panel is removed from its current parent, added to the other, set to fill it
                // and brought to the front so it covers the other controls there.
                this.panel4.Controls.Remove(this.panel8);
                this.scMain.Panel2.Controls.Add(this.panel8);
                this.panel8.Dock = DockStyle.Fill;
                this.panel8.Location = new Point(0, 0);
                this.panel8.BringToFront();

                btnfullscren1.Text = "退出屏幕";
            }
            else
            {
                // Puts panel8 back into panel4 and restores the button text.
                this.scMain.Panel2.Controls.Remove(panel8);
                this.panel4.Controls.Add(this.panel8);
                this.panel8.Dock = DockStyle.Fill;
                this.panel8.Location = new Point(0, 0);
                this.panel8.BringToFront();
                btnfullscren1.Text = "全屏";
            }
        }

        /// <summary>
        /// Same toggle for panel9, whose home container is panel6.
        /// </summary>
        private void btnfullscren2_Click(object sender, EventArgs e)
        {
            if (btnfullscren2.Text == "全屏")
            {
                this.panel6.Controls.Remove(panel9);
                this.scMain.Panel2.Controls.Add(this.panel9);
                this.panel9.Dock = DockStyle.Fill;
                this.panel9.Location = new Point(0, 0);
                this.panel9.BringToFront();
                btnfullscren2.Text = "退出屏幕";
            }
            else
            {
                // Returns panel9 to panel6 and restores the button text.
                this.scMain.Panel2.Controls.Remove(panel9);
                this.panel6.Controls.Add(this.panel9);
                this.panel9.Dock = DockStyle.Fill;
                this.panel9.Location = new Point(0, 0);
                this.panel9.BringToFront();
                btnfullscren2.Text = "全屏";
            }
        }

        /// <summary>
        /// Same toggle for panel10, whose home container is panel7.
        /// </summary>
        private void btnfullscren3_Click(object sender, EventArgs e)
        {
            if (btnfullscren3.Text == "全屏")
            {
                this.panel7.Controls.Remove(panel10);
                this.scMain.Panel2.Controls.Add(this.panel10);
                this.panel10.Dock = DockStyle.Fill;
                this.panel10.Location = new Point(0, 0);
                this.panel10.BringToFront();
                btnfullscren3.Text = "退出屏幕";
            }
            else
            {
                // Returns panel10 to panel7 and restores the button text.
                this.scMain.Panel2.Controls.Remove(panel10);
                this.panel7.Controls.Add(this.panel10);
                this.panel10.Dock = DockStyle.Fill;
                this.panel10.Location = new Point(0, 0);
                this.panel10.BringToFront();
                btnfullscren3.Text = "全屏";
            }

        }
    }
}
