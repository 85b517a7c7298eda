/*
 * Runs a two-slot Wi-Fi test station. A self-rescheduling loop takes device access points from
 * DevWifiList and joins each one to a free adapter: slot 1 uses interface index 1 and slot 2 uses
 * index 2. It then derives the device IP from the SSID and passes it to that slot's test grid.
 * Timers refresh the scan list, run the connect loop behind a semaphore, and send HTTP heartbeats;
 * repeated heartbeat failure ends a slot's test through UpdateTestStatus. Each slot's state lives
 * in testSSIDn, testipn, dotestingn, deviceModeln and labeldeviceNon. DevWifiList is locked with
 * lockerCheck, and testedList is capped at 300. The search button has to run first, because it
 * sets the prefix the scan timer needs and starts the connect loop.
 */
using VELSANIA.DashCam.Comm;
using AutoTest;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Versioning;
using Newtonsoft.Json.Linq;
using System.Text.Json.Nodes;
using LibVLCSharp.Shared;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using WifiScan;
using Microsoft.Extensions.Configuration;
using DirectShowLib;
using Serilog;
using static System.Net.WebRequestMethods;
using System.Reflection.Emit;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using static System.Net.Mime.MediaTypeNames;
using static System.Windows.Forms.AxHost;
using System.Numerics;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.CompilerServices;
using System.Net.NetworkInformation;
using System.Drawing.Imaging;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTwoWifiAP_ByFHForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Fills slot 2's value and status columns for each row as it is painted. The row index is
        /// the position in Cmdlist, and the result is found in listResultModel2 by matching command
        /// name.
        /// </summary>
        private void dtGridView2_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Until a command list is loaded, both columns keep their raw cell values.
            if (Cmdlist == null)
                return;
            if (dtGridView2.Columns[e.ColumnIndex].Name == "testvalue2" && e.RowIndex >= 0)
            {
                // The row is only filled once listResultModel2 has at least RowIndex + 1 entries.
                // For example, row 3 needs four results, even though the lookup below goes by
                // name, not by position.
                if (listResultModel2.Count != 0 && listResultModel2.Count >= e.RowIndex + 1)
                {
                    if (Cmdlist.Count > 0)
                    {
                        // Cmdlist is copied with ToList on every formatted cell so it can be
                        // indexed by row. The command name then picks the matching result, and an
                        // empty string is shown when there is none.
                        SolutionCmdModel cmd = Cmdlist.ToList()[e.RowIndex];
                        ResultModel model = listResultModel2.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                        e.Value = model?.Cmdvalue ?? "";
                    }
                }
            }
            else if (dtGridView2.Columns[e.ColumnIndex].Name == "testOK2" && e.RowIndex >= 0)
            {
                // The default label is used when there are no results yet or the cell has no
                // value.
                string testtemp = "未开始...";
                object valueold = e.Value;
                if (listResultModel2.Count != 0 && valueold != null)
                {
                    // A cell whose current value equals testAgainCmd is being re-run, so it shows
                    // the in-progress label in red before any lookup.
                    if (e.Value != null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.Value = "正在测试";
                        return;
                    }

                    // This branch indexes Cmdlist by row without the count check used for the
                    // value column.
                    SolutionCmdModel cmd = Cmdlist.ToList()[e.RowIndex];
                    ResultModel model = listResultModel2.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    // Value holds a numeric status code. Convert.ToInt32 below turns it into a
                    // label: 0 becomes "不通过", 1 becomes "通过" and -1 becomes "正在测试".
                    e.Value = model?.Value ?? "";
                    if (model != null && e.Value != null)
                    {
                        if (Convert.ToInt32(e.Value) == 0)
                        {
                            testtemp = "不通过";
                        }
                        else if (Convert.ToInt32(e.Value) == 1)
                        {
                            testtemp = "通过";
                        }
                        else if (Convert.ToInt32(e.Value) == -1)
                        {
                            testtemp = "正在测试";
                        }

                        // Only code 1 is drawn green. Every other code, including one outside 0, 1
                        // and -1 that keeps the "未开始..." label, is drawn red.
                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                        e.Value = testtemp;
                    }
                }
                else
                {
                    e.Value = testtemp;
                }
            }
        }

        /// <summary>
        /// Checks whether each slot's adapter is still joined to the device it is testing. After
        /// three mismatches in a row the slot is released, so the connect loop can give it a new
        /// device.
        /// </summary>
        private void checkWifiNotConnet()
        {
            // Slot 1 is only checked while it is testing and its recorded SSID equals testSSID1.
            // After a release the SSID is blank, so later calls skip the slot.
            if (dotesting1 && LocalnetworkInterfacelist.Count > 1 && LocalnetworkInterfacelist[1].SSID == testSSID1)
            {
                // The live SSIDs are fetched again through WifiConnector, and only the entry whose
                // interface name matches slot 1's adapter is compared.
                var templist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());
                for (int i = 0; i < templist.Count; i++)
                {
                    if (templist[i].Name == LocalnetworkInterfacelist[1].Name)
                    {
                        if (templist[i].SSID != testSSID1)
                        {
                            // A mismatch adds one to dotry1. On the third one the slot's SSID,
                            // testing flag and device model are cleared, and the counter goes back
                            // to 0.
                            dotry1++;
                            if (dotry1 >= 3)
                            {
                                LocalnetworkInterfacelist[1].SSID = "";
                                dotesting1 = false;
                                deviceModel1.wifiname = "";
                                deviceModel1.state = (int)DeviceState.Offline;
                                // The label is changed through BeginInvoke because this check can
                                // run off the UI thread.
                                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                {
                                    labeldeviceNo1.Text = "";
                                }));
                                dotry1 = 0;
                            }
                        }
                        else
                        {
                            // Any matching reading resets the count, so a run of 2 mismatches
                            // followed by a match needs three fresh mismatches before release.
                            dotry1 = 0;
                        }
                    }
                }
            }
            // Slot 2 goes through the same three-strike check against adapter index 2 and
            // testSSID2, using its own counter dotry2.
            if (dotesting2 && LocalnetworkInterfacelist.Count > 2 && LocalnetworkInterfacelist[2].SSID == testSSID2)
            {
                var templist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());
                for (int i = 0; i < templist.Count; i++)
                {
                    if (templist[i].Name == LocalnetworkInterfacelist[2].Name)
                    {
                        if (templist[i].SSID != testSSID2)
                        {
                            dotry2++;
                            if (dotry2 >= 3)
                            {
                                LocalnetworkInterfacelist[2].SSID = "";
                                dotesting2 = false;
                                deviceModel2.wifiname = "";
                                deviceModel2.state = (int)DeviceState.Offline;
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
        }

        /// <summary>
        /// Makes one connect pass, then schedules the next one two seconds later by running itself
        /// again. Each pass assigns at most one device: the first break leaves the foreach.
        /// </summary>
        private async void CheckDoConnetWifiAndTest()
        {
            // This only waits and retries when the device list is empty and the form has no window
            // handle yet. If either condition is false, the pass goes ahead.
            if (DevWifiList.Count <= 0 && !IsHandleCreated)
            {
                await Task.Delay(2000);//2秒再尝试 下一轮
                await Task.Run(CheckDoConnetWifiAndTest);
                return;
            }

            // The whole pass holds lockerCheck, so the button handlers and UpdateTestStatus cannot
            // edit DevWifiList while its keys are being enumerated.
            lock (lockerCheck)
            {
                foreach (var ssid in DevWifiList.Keys)
                {
                    var devwifimodel = DevWifiList[ssid];
                    if (devwifimodel == null)
                        continue;
                    // SSIDs that are already connected or already assigned to either slot are
                    // skipped, so one device is never given to both adapters.
                    if (devwifimodel.isConnected == true)
                        continue;

                    if (ssid == deviceModel1.wifiname)
                        continue;
                    if (ssid == deviceModel2.wifiname)
                        continue;


                    // Slot 1 is preferred. A device only goes to slot 2 when slot 1 is busy,
                    // meaning its state is neither Offline nor Cmplate.
                    if (deviceModel1.state == (int)DeviceState.Offline || deviceModel1.state == (int)DeviceState.Cmplate)
                    {
                        //第一个设备没有在测试
                        if (LocalnetworkInterfacelist.Count <= 1)
                            continue;

                        // With two or fewer entries in LocalnetworkInterfacelist, slot 1's adapter
                        // does not exist, so the SSID is skipped and the next one is tried.
                        var inter = LocalnetworkInterfacelist[1];
                        // If the adapter is on a different network, it is disconnected first. The
                        // connect call below then joins the device's SSID using the fixed
                        // passphrase.
                        if (inter.SSID != ssid)
                        {
                            if (LocalnetworkInterfacelist.Count() > 1)
                            {
                                Log.Error("系统断开 wifi" + LocalnetworkInterfacelist[1].Name);
                                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                            }
                        }

                        Log.Error("当前电脑wifi" + inter.SSID + " 与机器wifi " + ssid + "不一样，准备连接wifi");
                        if (WifiConnector.ConnectToWifiByAPI(inter.Name, ssid, "12345678"))
                        {
                            Log.Error("ConnectToWifiByAPI 完成");
                            LocalnetworkInterfacelist[1].SSID = ssid;

                            var wifiids = ssid.Split('_');
                            string testip = "";
                            if (wifiids.Count() == 3)
                            {
                                try
                                {
                                    int wifiip1 = int.Parse(wifiids[1]);
                                    int wifiip2 = int.Parse(wifiids[2]);
                                    testip = Public.DeviceHost("192.168." + wifiip1.ToString() + "." + wifiip2.ToString());
                                }
                                catch (Exception)
                                {
                                    Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                                    // A name whose second or third part is not an integer clears
                                    // connectLoopStarted and returns before the rescheduling at
                                    // the end. That stops the loop until the search button starts
                                    // it again.
                                    connectLoopStarted = false;
                                    return;
                                }
                                if (testip != "")
                                {
                                    deviceModel1.wifiname = ssid;
                                    deviceModel1.macid = devwifimodel.BSSID;
                                    deviceModel1.state = (int)DeviceState.Connected;

                                    // isConnected is set before the grid starts, so later passes
                                    // skip this access point while it is under test.
                                    devwifimodel.isConnected = true;
                                    if (IsHandleCreated)
                                    {
                                        this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                        {
                                            labeldeviceNo1.Text = ssid;
                                        }));
                                    }

                                    // Only a non-empty host hands the device to the slot 1 test
                                    // grid. A name that does not split into exactly three parts
                                    // reaches the break below without assigning the slot.
                                    DoTestGrid1(testip, devwifimodel.SSID);
                                    break;
                                }

                            }
                            break;

                        }
                        else
                        {
                            // The lock is already held by this thread, and C# locks can be
                            // re-entered by the same thread. Removing the key and then breaking at
                            // once means the loop never touches the key collection again after the
                            // change.
                            lock (lockerCheck)
                            {
                                DevWifiList.Remove(ssid);
                            }
                            AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                            break;
                        }

                    }
                    else if (deviceModel2.state == (int)DeviceState.Offline || deviceModel2.state == (int)DeviceState.Cmplate)
                    {
                        // While msgidlist is empty, no test items are set up, so slot 2 is not
                        // filled and this pass ends.
                        if (msgidlist == "")
                        {
                            //当前机器还没有用户设置测试的项目，跳过本次测试
                            break;
                        }
                        //第二个设备没有在测试
                        if (LocalnetworkInterfacelist.Count <= 2)
                        {
                            // Slot 2 needs at least three entries in the adapter list, because it
                            // uses index 2.
                            continue;
                        }
                        var inter = LocalnetworkInterfacelist[2];
                        if (inter.SSID != ssid)
                        {
                            if (LocalnetworkInterfacelist.Count() > 2)
                            {
                                Log.Error("系统断开 wifi " + LocalnetworkInterfacelist[2].Name);
                                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                            }
                        }


                        // Slot 2 uses the same connect, parse and hand-off steps as slot 1, but
                        // with adapter index 2, deviceModel2 and DoTestGrid2.
                        if (WifiConnector.ConnectToWifiByAPI(inter.Name, ssid, "12345678"))
                        {
                            LocalnetworkInterfacelist[2].SSID = ssid;

                            var wifiids = ssid.Split('_');
                            string testip = "";
                            if (wifiids.Count() == 3)
                            {
                                try
                                {
                                    int wifiip1 = int.Parse(wifiids[1]);
                                    int wifiip2 = int.Parse(wifiids[2]);
                                    testip = Public.DeviceHost("192.168." + wifiip1.ToString() + "." + wifiip2.ToString());
                                }
                                catch (Exception)
                                {
                                    Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                                    connectLoopStarted = false;
                                    return;
                                }
                                if (testip != "")
                                {
                                    deviceModel2.wifiname = ssid;
                                    deviceModel2.macid = devwifimodel.BSSID;
                                    deviceModel2.state = (int)DeviceState.Connected;

                                    devwifimodel.isConnected = true;
                                    if (IsHandleCreated)
                                    {
                                        this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                        {
                                            labeldeviceNo2.Text = ssid;
                                        }));
                                    }

                                    DoTestGrid2(testip, devwifimodel.SSID);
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

            // This is reached only when the pass did not return early. Task.Run is given an async
            // void method, so it finishes as soon as the next pass reaches its first await.
            await Task.Delay(2000);//2秒再尝试
            await Task.Run(CheckDoConnetWifiAndTest);
        }

        /// <summary>
        /// Timer entry for the connect loop. A semaphore keeps ticks from overlapping.
        /// </summary>
        private async void wlanConnctWiftimer_Tick(object sender, EventArgs e)
        {
            // WaitAsync with a zero timeout does not wait. It returns false right away when
            // another tick holds the semaphore.
            if (!await _semaphore.WaitAsync(TimeSpan.Zero)) return; // 有任务在执行，直接跳过

            try
            {
                // The awaited task completes when the pass reaches its first await, so the
                // semaphore covers only the part of the pass that holds the lock.
                await Task.Run(CheckDoConnetWifiAndTest);
            }
            catch (Exception)
            {
                
            }
            finally
            {
                _semaphore.Release();//任务执行完毕，释放锁
            }

        }

        //刷新界面上的wifi列表
        private void WifiTimer_Tick(object sender, EventArgs e)
        {
            // Scanning only starts after the search button has set a non-empty SSID prefix.
            if (wifipre != "")
            {
                // The scan runs on a worker thread and is not awaited, and any exception from it
                // is discarded.
                Task.Run(() =>
                {
                    try
                    {
                        if (LocalnetworkInterfacelist.Count > 1)
                        {
                            // The snapshot uses adapter index 0, which leaves adapters 1 and 2 for
                            // the test slots. It only runs when there are at least two adapters.
                            WifiApi.Snapshoot2(wifipre, LocalnetworkInterfacelist[0].Name);

                            ScanWifiList();
                        }

                    }
                    catch (Exception)
                    {
                       
                        return;
                    }
                   
                });
              
                // The tree refresh is queued straight away without waiting for this tick's scan,
                // so it can show the results of the previous scan.
                if (this.IsHandleCreated)
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        refreshTree();
                    }));
            }
        }

        /// <summary>
        /// Search button handler. It sets the SSID prefix, resets both slots, turns on scanning and
        /// starts the connect loop.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            try
            {
                wifipre = textBoxwifi.Text;
                // The prefix is passed to WifiConnector.DeleteAllwifi before anything else. If
                // that throws, a message box asks for valid characters and nothing is reset.
                WifiConnector.DeleteAllwifi(wifipre);
            }
            catch (Exception ex)
            {
                MessageBox.Show("请输入正确的字符");
                return;
            }

            // testedList is cleared even when the prefix is empty, so SSIDs tested earlier can be
            // picked up again.
            testedList.Clear();//清除掉所有已经测试过的，然后重新开始搜索

            if (wifipre != "")
            {
                //写入文本信息
                string iniFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
                // The prefix is saved under UserSettings/wifiname in config.ini, next to the
                // executable.
                GlobalVars.WriteIniValue(iniFile, "UserSettings", "wifiname", wifipre);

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

                // Both slots go back to Offline with empty names, IPs, device IDs, barcodes and
                // test SSIDs, so the connect loop sees two free slots.
                labeldeviceNo1.Text = "";
                labeldeviceNo2.Text = "";
                deviceModel1.wifiname = "";
                deviceModel1.state = (int)DeviceState.Offline;
                deviceModel2.wifiname = "";
                deviceModel2.state = (int)DeviceState.Offline;


                dotesting1 = false;
                dotesting2 = false;
                testip1 = "";
                testip2 = "";
                deviceId1 = "";
                deviceId2 = "";
                barCode1 = "";
                barCode2 = "";
                testSSID1 = "";
                testSSID2 = "";
                // Enabling WifiTimer starts the periodic scan, which needs the non-empty wifipre
                // set above.
                WifiTimer.Enabled = true;

                stopScam = false;

                // This starts the connect loop once. Later passes keep running on their own
                // 2-second schedule.
                if (!connectLoopStarted)
                {
                    // The flag is set before the await, so clicking again while the first pass
                    // runs does not start a second loop. The loop clears this flag itself when an
                    // SSID has a bad format.
                    connectLoopStarted = true;
                    await Task.Run(CheckDoConnetWifiAndTest);
                }

            }
           

        }



        /// <summary>
        /// Moves panel8 between panel4 and scMain.Panel2 to toggle full screen. The button's text
        /// is the only record of which mode is active.
        /// </summary>
        private void btnfullscren1_Click(object sender, EventArgs e)
        {
            // The text is compared exactly, so changing the caption without updating it here and
            // below would break the toggle.
            if (this.btnfullscren1.Text == "全屏")
            {
                this.panel4.Controls.Remove(panel8);
                this.scMain.Panel2.Controls.Add(panel8);
                panel8.Dock = DockStyle.Fill;
                panel8.Location = new Point(0, 0);
                panel8.BringToFront();
                this.btnfullscren1.Text = "退出屏幕";
            }
            else
            {
                this.scMain.Panel2.Controls.Remove(panel8);
                this.panel4.Controls.Add(panel8);
                panel8.Dock = DockStyle.Fill;
                panel8.Location = new Point(0, 0);
                panel8.BringToFront();
                this.btnfullscren1.Text = "全屏";
            }
        }

        /// <summary>
        /// Does the same toggle for slot 2, moving panel9 between panel6 and scMain.Panel2.
        /// </summary>
        private void btnfullscren2_Click(object sender, EventArgs e)
        {
            if (this.btnfullscren2.Text == "全屏")
            {
                this.panel6.Controls.Remove(panel9);
                this.scMain.Panel2.Controls.Add(panel9);
                panel9.Dock = DockStyle.Fill;
                panel9.Location = new Point(0, 0);
                panel9.BringToFront();
                this.btnfullscren2.Text = "退出屏幕";
            }
            else
            {
                this.scMain.Panel2.Controls.Remove(panel9);
                this.panel6.Controls.Add(panel9);
                panel9.Dock = DockStyle.Fill;
                panel9.Location = new Point(0, 0);
                panel9.BringToFront();
                this.btnfullscren2.Text = "全屏";
            }
        }

        /// <summary>
        /// Ends slot 1's test after a pass verdict and frees the slot. The fail handler below runs
        /// exactly the same steps.
        /// </summary>
        private void btnrtspOK1_Click(object sender, EventArgs e)
        {
            stopRTSPVide1();
            if (testSSID1 != "")
            {
                // testedList is capped at 300 entries. At 300 the oldest is removed first, so
                // adding one keeps it at 300.
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID1);
            }
            // The SSID is removed from DevWifiList under lockerCheck, so the connect loop cannot
            // pick this device again while it is iterating.
            lock (lockerCheck)
            {
                if (testSSID1 != "")
                {
                    DevWifiList.Remove(testSSID1);
                }
            }
            // Adapter 1 is disconnected and its SSID cleared, so checkWifiNotConnet stops watching
            // it and the loop sees the slot as idle.
            if (LocalnetworkInterfacelist.Count() > 1)
            {
                Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[1].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                LocalnetworkInterfacelist[1].SSID = "";
            }

            dotesting1 = false;
            deviceModel1.wifiname = "";
            deviceModel1.state = (int)DeviceState.Offline;
            labeldeviceNo1.Text = "";
        }

        /// <summary>
        /// Fail verdict for slot 1. It stops video, records and removes the SSID, disconnects
        /// adapter 1 and marks the slot Offline, the same as the pass handler.
        /// </summary>
        private void btnrtspNo1_Click(object sender, EventArgs e)
        {
            stopRTSPVide1();
            if (testSSID1 != "")
            {
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID1);
            }
            lock (lockerCheck)
            {
                if (testSSID1 != "")
                {
                    DevWifiList.Remove(testSSID1);
                }
            }
            if (LocalnetworkInterfacelist.Count() > 1)
            {
                Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[1].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                LocalnetworkInterfacelist[1].SSID = "";
            }

            dotesting1 = false;
            deviceModel1.wifiname = "";
            deviceModel1.state = (int)DeviceState.Offline;
            labeldeviceNo1.Text = "";
        }

        /// <summary>
        /// Ends slot 2's test after a pass verdict, using adapter index 2 and testSSID2. The fail
        /// handler below matches it step for step.
        /// </summary>
        private void btnrtspOK2_Click(object sender, EventArgs e)
        {
            stopRTSPVide2();
            if (testSSID2 != "")
            {
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID2);
            }
            lock (lockerCheck)
            {
                if (testSSID2 != "")
                {
                    DevWifiList.Remove(testSSID2);
                }
            }
            if (LocalnetworkInterfacelist.Count() > 2)
            {
                Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[2].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                LocalnetworkInterfacelist[2].SSID = "";
            }

            dotesting2 = false;
            deviceModel2.wifiname = "";
            deviceModel2.state = (int)DeviceState.Offline;
            labeldeviceNo2.Text = "";
        }

        /// <summary>
        /// Fail verdict for slot 2. It records and removes testSSID2, disconnects adapter 2 and
        /// sets deviceModel2 back to Offline.
        /// </summary>
        private void btnrtspNo2_Click(object sender, EventArgs e)
        {
            stopRTSPVide2();
            if (testSSID2 != "")
            {
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID2);
            }
            lock (lockerCheck)
            {
                if (testSSID2 != "")
                {
                    DevWifiList.Remove(testSSID2);
                }
            }
            if (LocalnetworkInterfacelist.Count() > 2)
            {
                Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[2].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                LocalnetworkInterfacelist[2].SSID = "";
            }
            dotesting2 = false;
            deviceModel2.wifiname = "";
            deviceModel2.state = (int)DeviceState.Offline;
            labeldeviceNo2.Text = "";
        }

        /// <summary>
        /// Checks the slot 1 device again and restarts its video stream. It does nothing until a
        /// device IP has been assigned.
        /// </summary>
        private async void btnrefresh1_Click_1(object sender, EventArgs e)
        {
            if (testip1 != "")
            {
                // 校验机器信息
                var bresult = await checkFHDevInfo(testip1, false);
                // If the check fails, slot 1 ends with an Error status. The SSID is recorded as
                // tested, so it will not be connected again.
                if (!bresult)
                {
                    Log.Error(" 校验失败，主动退出测试");
                    await UpdateTestStatus(labeldeviceNo1.Text, (int)TestState.Error);
                    return;
                }
                else
                {
                    await showRTSPvideo(testip1, rtspmodel);
                }
            }
        }

        /// <summary>
        /// Checks the slot 2 device again and restarts its video stream, using testip2 and
        /// showRTSPvideo2.
        /// </summary>
        private async void btnrefresh2_Click_1(object sender, EventArgs e)
        {
            if (testip2 != "")
            {
                // 校验机器信息
                var bresult = await checkFHDevInfo(testip2, false);
                if (!bresult)
                {
                    Log.Error(" 校验失败，主动退出测试");
                    await UpdateTestStatus(labeldeviceNo2.Text, (int)TestState.Error);
                    return;
                }
                else
                {
                    await showRTSPvideo2(testip2, rtspmodel);
                }
            }
        }

        /// <summary>
        /// Pressing Enter in the prefix box clicks btnSerach in code.
        /// </summary>
        private void textBoxwifi_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnSerach.PerformClick();
            }
        }

        private void textBoxwifi_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sends one heartbeat to each slot's device over HTTP. An empty reply or an exception
        /// counts as a miss.
        /// </summary>
        private void sendheartcmd()
        {
            if (testip1 != "")
            {
                string msgid = "msg_id=10";
                string s1ip = "http://" + testip1;
                string httpuit = "/app/factorytest?" + msgid;
                try
                {
                    var temp1 = HeartHttpCMD(s1ip, httpuit, "info");
                    // Any non-empty reply resets the miss count, so only misses in a row count.
                    // For example, miss, reply, miss gives 1, 0, 1 and does not stop the test.
                    if (temp1 != "")
                    {
                        lostheart1 = 0;
                    }
                    else
                    {
                        lostheart1++;
                    }
                }
                catch (Exception ex)
                {
                    lostheart1++;
                }

                //当至少2次通讯失败 才算是断开， 考虑到htp 测试偶尔可能被阻塞为高强度的测试
                if (lostheart1 >= 2)
                {
                    Log.Error("机器掉线了，主动退出测试");
                    // Two misses in a row end slot 1 with Error. The returned task is already
                    // complete, so not awaiting it loses nothing. That call also clears testip1,
                    // so later heartbeats skip this slot.
                    UpdateTestStatus(labeldeviceNo1.Text, (int)TestState.Error);
                }
            }
            else
            {
                lostheart1 = 0;
            }


            // Slot 2 uses the same heartbeat and the same two-miss limit, with testip2 and
            // lostheart2.
            if (testip2 != "")
            {
                string msgid = "msg_id=10";
                string s1ip = "http://" + testip2;
                string httpuit = "/app/factorytest?" + msgid;

                try
                {
                    var temp1 = HeartHttpCMD(s1ip, httpuit, "info");
                    if (temp1 != "")
                    {
                        lostheart2 = 0;
                    }
                    else
                    {
                        lostheart2++;
                    }
                }
                catch (Exception ex)
                {
                    lostheart2++;
                }

                // After reporting slot 2's error the method returns, which ends the heartbeat run.
                if (lostheart2 >= 2)
                {
                    Log.Error("机器掉线了，主动退出测试");
                    UpdateTestStatus(labeldeviceNo2.Text, (int)TestState.Error);
                    return;
                }
            }
            else
            {
                // With no device assigned, the miss count is kept at zero, so a new device starts
                // with no misses.
                lostheart2 = 0;
            }
        }

        /// <summary>
        /// Runs the heartbeat on a worker thread so the HTTP calls do not block the UI thread. Any
        /// exception is discarded.
        /// </summary>
        private void checktimer_Tick(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                try
                {
                    sendheartcmd();
                }
                catch (Exception ex)
                {
                }

            });

        }

        /// <summary>
        /// Handles only the Error status: it ends the slot whose label equals deviceNo, and any
        /// other value does nothing. It runs synchronously and returns a task that is already
        /// complete.
        /// </summary>
        public Task UpdateTestStatus(string deviceNo, int newValue, bool needReTest = false)
        {
            // The slot is chosen by comparing label text, so an empty deviceNo matches whichever
            // slot's label is empty, checking slot 1 first.
            if (newValue == (int)TestState.Error)
            {
                // 停止测试
                if (labeldeviceNo1.Text == deviceNo)
                {
                    // The UI reset is queued through BeginInvoke. The label is cleared after this
                    // method returns, while the fields below are cleared right away.
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                        {
                            hidetestform1();

                            splitContainer2.SplitterDistance = 55;
                            foreach (Control ctl in splitContainer2.Panel1.Controls)
                            {
                                ctl.Visible = true;
                            }
                            dtGridView1.DataSource = null;
                            labeldeviceNo1.Text = "";
                        }));
                    // With needReTest true, the SSID is neither recorded nor removed from
                    // DevWifiList, so the connect loop can connect to the same device again.
                    if (!needReTest)
                    {
                        //确定要把这个测试过的wifi名字记下来，防止反复测试
                        if (testSSID1 != "")
                        {
                            if (testedList.Count >= 300)
                            {
                                testedList.RemoveAt(0);
                            }
                            testedList.Add(testSSID1);
                        }
                        lock (lockerCheck)
                        {
                            if (testSSID1 != "")
                            {
                                DevWifiList.Remove(testSSID1);
                            }
                        }
                    }
                    // These resets make the slot look idle to the heartbeat, to checkWifiNotConnet
                    // and to the connect loop. The slot's state goes to Offline.
                    lostheart1 = 0;
                    deviceId1 = "";
                    testip1 = "";
                    testSSID1 = "";
                    dotesting1 = false;

                    // This line indexes entry 1 directly, so it expects at least two adapters.
                    this.LocalnetworkInterfacelist[1].SSID = "";
                    deviceModel1.wifiname = "";
                    deviceModel1.macid = "";
                    deviceModel1.state = (int)DeviceState.Offline;

                    // The disconnect only happens when there are exactly two adapters. With three,
                    // adapter 1 stays joined until the next connect pass disconnects it.
                    if (LocalnetworkInterfacelist.Count() == 2)
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                    }
                    StopPlayer1();
                }
                else if (labeldeviceNo2.Text == deviceNo)
                {
                    // Slot 2 is reset the same way, using splitContainer3, dtGridView2 and
                    // hidetestform2.
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                        {
                            hidetestform2();
                            splitContainer3.SplitterDistance = 55;
                            foreach (Control ctl in splitContainer3.Panel1.Controls)
                            {
                                ctl.Visible = true;
                            }
                            dtGridView2.DataSource = null;
                            labeldeviceNo2.Text = "";
                        }));
                    // With needReTest false, testSSID2 goes into the capped testedList and is
                    // removed from DevWifiList under lockerCheck.
                    if (!needReTest)
                    {
                        //确定要把这个测试过的wifi名字记下来，防止反复测试
                        if (testSSID2 != "")
                        {
                            if (testedList.Count >= 300)
                            {
                                testedList.RemoveAt(0);
                            }
                            testedList.Add(testSSID2);
                        }
                        lock (lockerCheck)
                        {
                            if (testSSID2 != "")
                            {
                                DevWifiList.Remove(testSSID2);
                            }
                        }
                    }
                    lostheart2 = 0;
                    deviceId2 = "";
                    testip2 = "";
                    testSSID2 = "";
                    dotesting2 = false;

                    this.LocalnetworkInterfacelist[2].SSID = "";
                    deviceModel2.wifiname = "";
                    deviceModel2.macid = "";
                    deviceModel2.state = (int)DeviceState.Offline;
                    // Adapter 2 is disconnected only when there are exactly three adapters.
                    if (LocalnetworkInterfacelist.Count() == 3)
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                    }

                    StopPlayer2();
                }
            }

            // The same completed task is returned for every status, so callers can await it
            // without ever waiting.
            return Task.CompletedTask;
        }




    }
}
