/*
 * Runs a Wi-Fi access-point test station for up to three devices at once. Entry 0 of
 * LocalnetworkInterfacelist scans for devices, and entries 1 to 3 each serve one test slot. A
 * timer-driven scan fills DevWifiList with SSIDs that contain the prefix and pass the signal
 * threshold. CheckDoConnetWifiAndTest polls that dictionary about every two seconds, joins an
 * unassigned SSID on the first free slot's adapter and starts that slot's DoTestGrid method.
 * checkWifiNotConnet frees a slot whose adapter has left its SSID, and the pass/fail buttons
 * record the SSID in testedList, disconnect the adapter and reset the slot; DevWifiList is shared
 * across threads under lockerCheck.
 */
using VELSANIA.DashCam.Comm;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using WifiScan;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductNTKThreeWifiAPTestForm : Form, IMessageReceiver
    {
        private  static string GetInterfaceIPv4Address(string interfaceName)
        {
            var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            foreach (var networkInterface in networkInterfaces)
            {
                if (networkInterface.Id.Equals(interfaceName, StringComparison.OrdinalIgnoreCase))
                {
                    var ipProperties = networkInterface.GetIPProperties();
                    foreach (var ipAddress in ipProperties.UnicastAddresses)
                    {
                        if (ipAddress.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            return ipAddress.Address.ToString();
                        }
                    }
                }
            }

            return null; // Return null if the interface was not found or has no IPv4 address.
        }


        /// <summary>
        /// 按网卡ID取IPv4接口序号，找不到返回-1
        /// </summary>
        private static int GetInterfaceIndex(string interfaceId)
        {
            // Uses the same case-insensitive Id match as GetInterfaceIPv4Address. The IPv4 index
            // returned is the number that route add expects after its if keyword in
            // NetworkConfigurator.
            foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.Id.Equals(interfaceId, StringComparison.OrdinalIgnoreCase))
                {
                    return networkInterface.GetIPProperties().GetIPv4Properties().Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// 给网卡设置静态IP，命令没有输出表示成功
        /// </summary>
        private static bool SetStaticIp(string interfaceName, string ip, string subnetMask)
        {
            string output = WifiConnector.ExecutePowerShellCommand($"netsh interface ipv4 set address name=\"{interfaceName}\" static {ip} {subnetMask}");
            return string.IsNullOrWhiteSpace(output);
        }

        /// <summary>
        /// Gives each test adapter its own static address, a host route to cameraIp and a metric.
        /// Adapters with a lower index get a lower metric, so Windows prefers them when more than
        /// one adapter can reach cameraIp.
        /// </summary>
        private void NetworkConfigurator()
        {
            // Clears existing routes to cameraIp first, so the persistent (-p) routes added below
            // do not stack up with routes left by earlier runs.
            WifiConnector.ExecutePowerShellCommand("route delete "+ cameraIp);

            var staticIpAddresses = new[] { "192.168.1.231", "192.168.1.232", "192.168.1.233" };
            var subnetMask = "255.255.255.0";
           
            for (int i = 1; i < LocalnetworkInterfacelist.Count; i++)
            {
                WifiConnector.WirelessNetworkInterface tt = LocalnetworkInterfacelist[i];
                if (tt!=null)
                {
                    var ip = staticIpAddresses[i - 1];
                    var InterfaceIndex = GetInterfaceIndex(tt.ID);
                    
                    // Route, metric and the cached IPv4Address are set only when the adapter's
                    // index was found and netsh printed nothing, which SetStaticIp counts as
                    // success.
                    if (InterfaceIndex > -1 && SetStaticIp(tt.Name, ip, subnetMask))
                    {
                        LocalnetworkInterfacelist[i].IPv4Address = ip;
                        WifiConnector.ExecutePowerShellCommand($"route -p add {cameraIp} mask 255.255.255.255 {ip} if {InterfaceIndex} metric {i*30}");

                        // Gives the interface the same metric as its route, so the adapters keep
                        // the same order for their other traffic.
                        WifiConnector.ExecutePowerShellCommand($"netsh interface ipv4 set interface \"{tt.Name}\" metric= {i * 30}");
                        // The search button is shown green and bold as soon as one adapter has
                        // been configured.
                        btnSerach.ForeColor = Color.Green;
                        btnSerach.Font = new Font(btnSerach.Font, FontStyle.Bold);
                        btnSerach.Enabled = true;
                    }
                }
            }
        }


        /// <summary>
        /// Runs when the form is first shown. It prepares the three grids, restores the SSID prefix
        /// from config.ini and resets the three slot models. It then requires at least two adapters
        /// and disconnects every test adapter so each slot starts idle. Finally it reads the prefix
        /// and signal threshold and starts the video players in the background.
        /// </summary>
        private async void ProductThreeWifiAPTestForm_Shown(object sender, EventArgs e)
        {
            dtGridView1.AllowUserToAddRows = false;
            dtGridView2.AllowUserToAddRows = false;
            dtGridView3.AllowUserToAddRows = false;

            // Sorting is turned off on every grid because DoTestGrid1 walks rows in their given
            // order and clicks them by row index; a re-sorted grid would change which item runs
            // next.
            foreach (DataGridViewColumn column in dtGridView1.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable; // 禁用排序
            }

            foreach (DataGridViewColumn column in dtGridView2.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable; // 禁用排序
            }

            foreach (DataGridViewColumn column in dtGridView3.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable; // 禁用排序
            }

            // An empty or missing wifiname leaves the prefix that textBoxwifi already holds.
            string aTestWifi = GlobalVars.ReadIniValue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"), "UserSettings", "wifiname");

            if ((aTestWifi != null) && (aTestWifi != ""))
            {
                textBoxwifi.Text = aTestWifi;
            }

            // Each slot model starts at state 0, which CheckDoConnetWifiAndTest treats as a free
            // slot.
            deviceModel1 = new AutoTest.dev_RunningLog.DeviceModel();
            deviceModel2 = new AutoTest.dev_RunningLog.DeviceModel();
            deviceModel3 = new AutoTest.dev_RunningLog.DeviceModel();

            deviceModel1.NO = 1;
            deviceModel1.state = 0;
            deviceModel2.NO = 2;
            deviceModel2.state = 0;
            deviceModel3.NO = 3;
            deviceModel3.state = 0;

            LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());

            // Entry 0 scans and entries 1 to 3 serve the slots, so with fewer than two entries
            // there is no slot to test on. The message closes itself after five seconds.
            if (LocalnetworkInterfacelist.Count<=1)
            {
                AutoClosingMessageBox.Show("至少要有2个无线网卡才能测试", "提示", 5000);

                Close();
            }
            else
            {

                // Disconnects the test adapters one after another on the thread pool so the UI
                // thread is not blocked. Only as many as exist, up to three, are disconnected, and
                // adapter 0 is left untouched.
                if (LocalnetworkInterfacelist.Count == 2)
                {
                    await Task.Run(async () =>
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                    });
                    
                }
                else if (LocalnetworkInterfacelist.Count == 3)
                {
                    await Task.Run(async () =>
                        {
                            WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                        });
                        await Task.Run(async () =>
                        {
                            WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                        });

                    
                }
                else if (LocalnetworkInterfacelist.Count >= 4)
                {
                    await Task.Run(async () =>
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                    });
                    await Task.Run(async () =>
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                    });
                    await Task.Run(async () =>
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                    });
                }
                // Reads the list again after the disconnects so the cached entries, including
                // their SSID fields, match the adapters' current state before any slot is
                // assigned.
                LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());

                // Each slot label names the adapter that slot will use. Slots without an adapter
                // keep their designer text.
                if (LocalnetworkInterfacelist.Count == 2)
                {
                    labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
                }
                else if (LocalnetworkInterfacelist.Count == 3)
                {
                    labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
                    labelnetwork2.Text = "无线网卡:" + LocalnetworkInterfacelist[2].Name;
                }
                else if (LocalnetworkInterfacelist.Count >= 4)
                {
                    labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
                    labelnetwork2.Text = "无线网卡:" + LocalnetworkInterfacelist[2].Name;
                    labelnetwork3.Text = "无线网卡:" + LocalnetworkInterfacelist[3].Name;
                }

                btnSerach.Enabled = true;
                btnSerach.ForeColor = Color.Green;
                btnSerach.Font = new Font(btnSerach.Font, FontStyle.Bold);
                btnSerach.Enabled = true;
            }
            

            // Only float.Parse can throw here. wifipre is already assigned by then, and on a bad
            // threshold wifidb keeps its earlier value.
            try
            {
                wifipre = textBoxwifi.Text;
                wifidb = float.Parse(textBoxWifiDB.Text);
            }
            catch (Exception ex)
            {
                textBoxwifi.Focus();
                MessageBox.Show("请输入正确的wifi前缀");
            }

            try
            {
                // A failure to set DPI awareness is only logged and does not stop the form.
                WinAPI.SetProcessDPIAware();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }

            // txtIP shows GlobalVars.localIP as read right after getlocalIP runs.
            getlocalIP();
            txtIP.Text = "本机IP：" + GlobalVars.localIP;

            // The initialisation task is kept in playersReady while it is awaited. Any exception
            // from InitializePlayers is caught and dropped, so the stored task always completes
            // without fault.
            await (playersReady = Task.Run(() =>
            {
                try
                {
                    InitializePlayers();
                }
                catch (Exception ex)
                {

                }
            }));
        }

        /// <summary>
        /// Having a DataError handler stops DataGridView from showing its default error dialog; bad
        /// cell values are only logged.
        /// </summary>
        private void ipGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Serilog.Log.Error(e.Exception.ToString());
        }

 
        /// <summary>
        /// Frees slots whose adapter has dropped off the test SSID. A slot is checked only while
        /// dotestingN is set and its cached adapter SSID still equals testSSIDN; the adapter list
        /// is then read again and the entry with the same Name is compared. Three mismatches in a
        /// row free the slot, and one match resets the count, so miss, miss, match, miss leaves
        /// dotry1 at 1.
        /// </summary>
        private void checkWifiNotConnet()
        {
           
            if (dotesting1)
            {
                if (LocalnetworkInterfacelist.Count > 1 && LocalnetworkInterfacelist[1].SSID == testSSID1)
                {

                    // A fresh enumeration gives the live SSID, whereas the cached list keeps the
                    // SSID recorded when the slot connected.
                    IList<WifiConnector.WirelessNetworkInterface> networkInterfaces = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());

                    for (int i = 0; i < networkInterfaces.Count; i++)
                    {
                        if (networkInterfaces[i].Name == LocalnetworkInterfacelist[1].Name)
                        {
                            if (networkInterfaces[i].SSID != testSSID1)
                            {
                                dotry1 = dotry1 + 1;
                                if (dotry1>=3)
                                {
                                    // Clearing the cached SSID stops further checks on this
                                    // adapter. wifiname "" with state 0 lets
                                    // CheckDoConnetWifiAndTest assign a new SSID here. The label
                                    // is cleared through BeginInvoke so this method can be called
                                    // from a background thread.
                                    LocalnetworkInterfacelist[1].SSID = "";
                                    dotesting1 = false;
                                    deviceModel1.wifiname = "";
                                    deviceModel1.state =0;
                                    this.BeginInvoke((MethodInvoker)delegate
                                    {
                                        labeldeviceNo1.Text = "";
                                    });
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
            }


            // Applies the same three-strike check to slot 2 on adapter 2, using dotry2 and
            // testSSID2.
            if (dotesting2)
            {
                if (LocalnetworkInterfacelist.Count > 2 && LocalnetworkInterfacelist[2].SSID == testSSID2)
                {

                    IList<WifiConnector.WirelessNetworkInterface> networkInterfaces = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());

                    for (int i = 0; i < networkInterfaces.Count; i++)
                    {
                        if (networkInterfaces[i].Name == LocalnetworkInterfacelist[2].Name)
                        {
                            if (networkInterfaces[i].SSID != testSSID2)
                            {
                                dotry2 = dotry2 + 1;
                                if (dotry2 >= 3)
                                {
                                    LocalnetworkInterfacelist[2].SSID = "";
                                    dotesting2 = false;
                                    deviceModel2.wifiname = "";
                                    this.BeginInvoke((MethodInvoker)delegate
                                    {
                                        labeldeviceNo2.Text = "";
                                    });

                                    deviceModel2.state = 0;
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

            // Applies the same three-strike check to slot 3 on adapter 3, using dotry3 and
            // testSSID3.
            if (dotesting3)
            {
                if (LocalnetworkInterfacelist.Count > 3 && LocalnetworkInterfacelist[3].SSID == testSSID3)
                {
                    IList<WifiConnector.WirelessNetworkInterface> networkInterfaces = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());

                    for (int i = 0; i < networkInterfaces.Count; i++)
                    {
                        if (networkInterfaces[i].Name == LocalnetworkInterfacelist[3].Name)
                        {
                            if (networkInterfaces[i].SSID != testSSID3)
                            {
                                dotry3 = dotry3 + 1;
                                if (dotry3 >= 3)
                                {
                                    LocalnetworkInterfacelist[3].SSID = "";
                                    dotesting3 = false;
                                    deviceModel3.wifiname = "";
                                    this.BeginInvoke((MethodInvoker)delegate
                                    {
                                        labeldeviceNo3.Text = "";
                                    });

                                    deviceModel3.state = 0;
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


        /// <summary>
        /// Polling loop that hands waiting device SSIDs to free slots. Each pass connects at most
        /// one SSID, waits two seconds and then calls itself again on the thread pool. The nested
        /// call returns to Task.Run at its own first await, so the chain keeps going without the
        /// stack growing.
        /// </summary>
        private async void CheckDoConnetWifiAndTest()
        {

            if (DevWifiList.Count > 0)
            {
                // lockerCheck is held for the whole pass, including the blocking connect calls, so
                // ScanWifiList cannot add or remove entries while Keys is enumerated. The loop
                // body only changes isConnected and never changes the dictionary itself.
                lock (lockerCheck)
                {
                    foreach (var ssid in DevWifiList.Keys )
                    {
                        DevWifi tmp = DevWifiList[ssid];
                        if ((tmp != null) && (tmp.isConnected == false))
                        {
                            // An SSID held by no slot goes to slot 1 if its state is 0 or 3,
                            // otherwise to slot 2, otherwise to slot 3. Example: with slot 1 at
                            // state 1 on CAM_A and slot 2 at state 0, the next unconnected SSID,
                            // say CAM_B, goes to adapter 2.
                            if ((deviceModel1.state == 0 || deviceModel1.state == 3) && ssid != deviceModel1.wifiname && ssid != deviceModel2.wifiname && ssid != deviceModel3.wifiname)
                            {
                                // Without adapter 1, continue moves on to the next SSID; it does
                                // not try slot 2 for this one.
                                if (LocalnetworkInterfacelist.Count <= 1)
                                {
                                    continue;
                                }

                                Serilog.Log.Error("系统断开 wifi " + LocalnetworkInterfacelist[1].Name);

                                // The adapter leaves its current network, and auto-connect is
                                // enabled for the target, before it joins with the password from
                                // textBoxpaswd.
                                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                                WifiConnector.EnableAutoConnect(LocalnetworkInterfacelist[1].Name, ssid);

                                if (WifiConnector.ConnectToWifiByAPIWithPaswd(LocalnetworkInterfacelist[1].Name, ssid, textBoxpaswd.Text.Trim()))
                                {
                                    Serilog.Log.Error("ConnectToWifiByAPI 完成");

                                    // Recording the SSID on the adapter entry gives
                                    // checkWifiNotConnet the value it later compares with
                                    // testSSID1.
                                    LocalnetworkInterfacelist[1].SSID = ssid;

                                    string testip = GetInterfaceIPv4Address(LocalnetworkInterfacelist[1].ID);
                                    if (testip != "")
                                    {
                                        deviceModel1.wifiname = ssid;
                                        deviceModel1.macid = tmp.BSSID;
                                        // State 1 marks the slot busy, so later passes skip it
                                        // until a pass/fail button or checkWifiNotConnet sets it
                                        // back to 0.
                                        deviceModel1.state = 1;

                                        tmp.isConnected = true;

                                        if (this.IsHandleCreated)
                                        {
                                            this.BeginInvoke((MethodInvoker)delegate { labeldeviceNo1.Text = ssid; });
                                        }

                                        // The test starts on the thread pool and is not awaited.
                                        // DoTestGrid1 itself waits five seconds before using the
                                        // address.
                                        Task.Run(() =>
                                        {
                                            DoTestGrid1(testip, ssid);
                                        });
                                    }
                                    break;
                                }

                                // Both breaks end the pass after one attempt, whether the connect
                                // worked or not. An SSID that failed stays unconnected and can be
                                // tried again on a later pass.
                                break;

                            }
                            else if ((deviceModel2.state == 0 || deviceModel2.state == 3) && ssid != deviceModel1.wifiname && ssid != deviceModel2.wifiname && ssid != deviceModel3.wifiname)
                            {
                                // Slot 2 runs the same steps on adapter 2 and starts DoTestGrid2.
                                // It is reached only when slot 1 is busy or the SSID is already
                                // held.
                                if (LocalnetworkInterfacelist.Count <= 2)
                                {
                                    continue;
                                }

                                Serilog.Log.Error("系统断开 wifi " + LocalnetworkInterfacelist[2].Name);
                                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                                WifiConnector.EnableAutoConnect(LocalnetworkInterfacelist[2].Name, ssid);

                                if (WifiConnector.ConnectToWifiByAPIWithPaswd(LocalnetworkInterfacelist[2].Name, ssid, textBoxpaswd.Text.Trim()))
                                {
                                    LocalnetworkInterfacelist[2].SSID = ssid;
                                    string testip = GetInterfaceIPv4Address(LocalnetworkInterfacelist[2].ID);

                                    if (testip != "")
                                    {
                                        deviceModel2.wifiname = ssid;
                                        deviceModel2.macid = tmp.BSSID;
                                        deviceModel2.state = 1;
                                        tmp.isConnected = true;
                                        if (this.IsHandleCreated)
                                        {
                                            this.BeginInvoke((MethodInvoker)delegate { labeldeviceNo2.Text = ssid; });
                                        }
                                        Task.Run(() =>
                                        {
                                            DoTestGrid2(testip, ssid);
                                        });
                                    }
                                    break;

                                }

                                break;

                            }
                            else if ((deviceModel3.state == 0 || deviceModel3.state == 3) && ssid != deviceModel1.wifiname && ssid != deviceModel2.wifiname && ssid != deviceModel3.wifiname)
                            {
                                // Slot 3 runs the same steps on adapter 3 and starts DoTestGrid3.
                                // It is reached only when slots 1 and 2 are both busy.
                                if (LocalnetworkInterfacelist.Count <= 3)
                                {
                                    continue;
                                }

                                Serilog.Log.Error("系统断开 wifi" + LocalnetworkInterfacelist[3].Name);
                                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                                WifiConnector.EnableAutoConnect(LocalnetworkInterfacelist[3].Name, ssid);

                                if (WifiConnector.ConnectToWifiByAPIWithPaswd(LocalnetworkInterfacelist[3].Name, ssid, textBoxpaswd.Text.Trim()))
                                {
                                    LocalnetworkInterfacelist[3].SSID = ssid;

                                    string testip = GetInterfaceIPv4Address(LocalnetworkInterfacelist[3].ID);

                                    if (testip != "")
                                    {
                                        deviceModel3.wifiname = ssid;
                                        deviceModel3.macid = tmp.BSSID;
                                        deviceModel3.state = 1;
                                        tmp.isConnected = true;

                                        if (this.IsHandleCreated)
                                        {
                                            this.BeginInvoke((MethodInvoker)delegate { labeldeviceNo3.Text = ssid; });
                                        }


                                        Task.Run(() =>
                                        {
                                            DoTestGrid3(testip, ssid);

                                        });
                                    }

                                    break;
                                }

                                break;
                            }
                        }
                    }
                }
            }

            // Pause between polling passes, giving the scan timer time to refresh DevWifiList.
            await Task.Delay(2000);
          
            await Task.Run(() => this.CheckDoConnetWifiAndTest());
        }

        /// <summary>
        /// 1号位：等机器热点稳定后打开视频，填测试表并依次执行自动测试项，再开始人工测试项
        /// </summary>
        private async void DoTestGrid1(string ip, string ssids)
        {
            // Guards against a second start while slot 1 runs. dotesting1 is set only after the
            // five-second wait, and checkWifiNotConnet starts watching this slot from then on.
            if (dotesting1) return;
            Serilog.Log.Error("DoTestGrid1:" + ip);
            await Task.Delay(5 * 1000);
            dotesting1 = true;
            testip1 = ip;
            testSSID1 = ssids;
            // The video opens before the grid is filled. The UI work below is posted only if the
            // form's handle exists.
            await showRTSPvideo(testip1, rtspmodel);
            if (this.IsHandleCreated)
            {
                // The whole run is posted to the UI thread. Its awaits resume there too, so each
                // 350 ms pause lets the form process other messages between items.
                this.BeginInvoke(new MethodInvoker(async () =>
                {
                    initDataGrid1();
                    foreach (DataGridViewRow dvr in dtGridView1.Rows)
                    {
                        // Only rows whose testMethod cell is "1" run here, in grid order. Each row
                        // is selected, and a click on column 3 of that row goes through the grid's
                        // own CellContentClick handler.
                        if (dvr.Cells["testMethod"].Value.ToString() == "1")//自动指令
                        {
                            dvr.Selected = true;
                            dtGridView1.CurrentCell = dvr.Cells[1];
                            dtGridView1_CellContentClick(dtGridView1, new DataGridViewCellEventArgs(3, dvr.Index));
                            await Task.Delay(350);
                        }
                    }
                    Serilog.Log.Error("发送人工指令");
                    // Manual items start only after every automatic row has been sent.
                    await doManualtest1();
                }));
            }
        }

        /// <summary>
        /// 2号位只有视频，测试项由表格2的按键和完成项处理
        /// </summary>
        private async void DoTestGrid2(string ip, string ssids)
        {
            if (dotesting2) return;
            Serilog.Log.Error("DoTestGrid2:" + ip);
            await Task.Delay(5 * 1000);
            dotesting2 = true;
            // testip2 is read by the slot 2 refresh buttons, and testSSID2 by its pass/fail
            // buttons and by checkWifiNotConnet.
            testip2 = ip;
            testSSID2 = ssids;
            await showRTSPvideo2(testip2, rtspmodel);
        }

        /// <summary>
        /// Slot 3 version of DoTestGrid2: after the guard and a five-second wait it records the
        /// address and SSID for the refresh and pass/fail buttons and opens the third video.
        /// </summary>
        private async void DoTestGrid3(string ip, string ssids)
        {
            if (dotesting3) return;
            Serilog.Log.Error("DoTestGrid3:" + ip);
            await Task.Delay(5 * 1000);
            dotesting3 = true;
            testip3 = ip;
            testSSID3 = ssids;
            await showRTSPvideo3(testip3, rtspmodel);
        }

        //把扫描到的结果存到字典中，信号弱于wifidb的从字典中移除
        private void ScanWifiList()
        {
            // Scans only with adapter 0, so adapters 1 to 3 stay free for test connections.
            foreach (var dev in WifiDevice.List(LocalnetworkInterfacelist[0].Name))
            {
                // Networks are taken strongest first, with a null entry counting as signal 0.
                foreach (var a in dev.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray())
                {
                    if (a != null && a.SSID.Contains(wifipre))
                    {
                        if (DevWifiList.ContainsKey(a.SSID))
                        {
                            // The threshold compares magnitudes: with wifidb -70, a network at -65
                            // is kept (65 ≤ 70) and one at -75 is removed (75 > 70). Removal runs
                            // under lockerCheck because CheckDoConnetWifiAndTest and refreshTree
                            // enumerate the dictionary while holding it.
                            if (Math.Abs((float)a.Signal) > Math.Abs(wifidb))
                            {
                                lock (lockerCheck)
                                {
                                    DevWifiList.Remove(a.SSID);
                                }
                            }
                            else
                            {
                                DevWifiList.GetValueOrDefault(a.SSID).Signal = a.Signal;
                            }
                        }
                        else if (!testedList.Contains(a.SSID) && Math.Abs((float)a.Signal) <= Math.Abs(wifidb))
                        {
                            // A new SSID is added only if it is not in testedList and passes the
                            // same threshold, so a device that was just passed or failed is not
                            // picked up again.
                            Serilog.Log.Information("找到机器SSID " + a.SSID);
                            var dw = new DevWifi();
                            dw.Signal = a.Signal;
                            dw.SSID = a.SSID;
                            dw.BSSID = a.BSSID;
                            dw.testcout = 1;
                            lock (lockerCheck)
                            {
                                // Checked again inside the lock because the ContainsKey test above
                                // ran without it; Dictionary.Add throws on a key that was added in
                                // between.
                                if (DevWifiList.GetValueOrDefault(a.SSID) == null)
                                {
                                    DevWifiList.Add(a.SSID, dw);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the device tree from DevWifiList on the UI thread. While stopScam is set, the
        /// tree is left empty.
        /// </summary>
        private void refreshTree()
        {
            // BeginUpdate and EndUpdate stop the tree from repainting for each node added.
            tvTree.BeginUpdate();
            tvTree.Nodes.Clear();
            if (!stopScam)
            {
                TreeNode parent = new TreeNode("机器Wifi");
                tvTree.Nodes.Add(parent);
                lock (lockerCheck)
                {
                    foreach (var SSID in DevWifiList.Keys)
                    {
                        DevWifi item = DevWifiList[SSID];
                        TreeNode node = new TreeNode(SSID + " 信号:" + item.Signal);
                        // Image 1 is used for a signal above -60, image 2 for one above -70, and
                        // image 3 otherwise: -55 gives 1, -65 gives 2 and -70 gives 3.
                        int imageFlag = item.Signal > -60 ? 1 : (item.Signal > -70 ? 2 : 3);
                        node.ImageIndex = node.SelectedImageIndex = imageFlag;
                        parent.Nodes.Add(node);
                    }
                }
                tvTree.ExpandAll();
            }
            tvTree.EndUpdate();
        }

        private async void wlanConnctWiftimer_Tick(object sender, EventArgs e)
        {
        }



        /// <summary>
        /// Starts a background scan and redraws the tree on each tick. Scanning needs a non-empty
        /// prefix and at least two adapters. A scan error is dropped, so the next tick simply tries
        /// again.
        /// </summary>
        private void WifiTimer_Tick(object sender, EventArgs e)
        {
            if (wifipre != "")
            {
                Task.Run(() =>
                {
                    try
                    {
                        if (LocalnetworkInterfacelist.Count > 1)
                        {
                            WifiScan.WifiApi.Snapshoot2(wifipre, LocalnetworkInterfacelist[0].Name);
                            ScanWifiList();
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                });

                // The tree refresh is posted straight away without waiting for the background
                // scan, so it may show the dictionary as it was before this tick's scan finishes.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        refreshTree();
                    });
                }
            }
        }

        #region btnrefresh

        /// <summary>
        /// Reopens slot 1's stream at testip1 without awaiting it. Unlike btnrefresh1_Click_1, it
        /// does not check for an empty address.
        /// </summary>
        private void btnrefresh1_Click(object sender, EventArgs e)
        {
            showRTSPvideo(testip1, rtspmodel); 
            
        }

        /// <summary>
        /// Reopens slot 2's stream at testip2 without awaiting it or checking for an empty address.
        /// </summary>
        private void btnrefresh2_Click(object sender, EventArgs e)
        {
            showRTSPvideo2(testip2, rtspmodel);
        }

        /// <summary>
        /// Reopens slot 3's stream at testip3 without awaiting it or checking for an empty address.
        /// </summary>
        private void btnrefresh3_Click(object sender, EventArgs e)
        {
            showRTSPvideo3(testip3, rtspmodel);
        }
        #endregion

        #region 全屏
        /// <summary>
        /// Moves slot 1's video panel between panel4 and scMain.Panel2, docked to fill and brought
        /// to the front so it covers Panel2's other content. The button text is the toggle state:
        /// "全屏" means the panel is in its normal place, so changing that text elsewhere changes
        /// which branch runs.
        /// </summary>
        private void btnfullscren1_Click(object sender, EventArgs e)
        {
            if (btnfullscren1.Text == "全屏")
            {
                panel4.Controls.Remove(panel8);
                this.scMain.Panel2.Controls.Add(panel8);
                panel8.Dock = DockStyle.Fill;
                panel8.Location = new Point(0, 0);
                panel8.BringToFront();

                btnfullscren1.Text = "退出屏幕";

            }
            else
            {
                this.scMain.Panel2.Controls.Remove(panel8);

                panel4.Controls.Add(panel8);
                panel8.Dock = DockStyle.Fill;
                panel8.Location = new Point(0, 0);
                panel8.BringToFront();

                btnfullscren1.Text = "全屏";

            }
        }

        /// <summary>
        /// Same toggle for slot 2: panel9 moves between panel6 and scMain.Panel2, and
        /// btnfullscren2's text holds the state.
        /// </summary>
        private void btnfullscren2_Click(object sender, EventArgs e)
        {
            if (btnfullscren2.Text == "全屏")
            {
                panel6.Controls.Remove(panel9);
                this.scMain.Panel2.Controls.Add(panel9);
                panel9.Dock = DockStyle.Fill;
                panel9.Location = new Point(0, 0);
                panel9.BringToFront();

                btnfullscren2.Text = "退出屏幕";

            }
            else
            {
                this.scMain.Panel2.Controls.Remove(panel9);

                panel6.Controls.Add(panel9);
                panel9.Dock = DockStyle.Fill;
                panel9.Location = new Point(0, 0);
                panel9.BringToFront();

                btnfullscren2.Text = "全屏";

            }
        }

        /// <summary>
        /// Same toggle for slot 3: panel10 moves between panel7 and scMain.Panel2, and
        /// btnfullscren3's text holds the state.
        /// </summary>
        private void btnfullscren3_Click(object sender, EventArgs e)
        {
            if (btnfullscren3.Text == "全屏")
            {
                panel7.Controls.Remove(panel10);
                this.scMain.Panel2.Controls.Add(panel10);
                panel10.Dock = DockStyle.Fill;
                panel10.Location = new Point(0, 0);
                panel10.BringToFront();

                btnfullscren3.Text = "退出屏幕";

            }
            else
            {
                this.scMain.Panel2.Controls.Remove(panel10);

                panel7.Controls.Add(panel10);
                panel10.Dock = DockStyle.Fill;
                panel10.Location = new Point(0, 0);
                panel10.BringToFront();

                btnfullscren3.Text = "全屏";

            }
        }
        #endregion

        #region 确认肯定 Button
        /// <summary>
        /// Pass button for slot 1. It stops the video, records the SSID as tested, disconnects
        /// adapter 1 and frees the slot for the next device.
        /// </summary>
        private void btnrtspOK1_Click(object sender, EventArgs e)
        {
            stopRTSPVide1();
            if (testSSID1 != "")
            {
                // testedList keeps at most 300 SSIDs by dropping the oldest before adding.
                // ScanWifiList ignores SSIDs in it, so this device is not taken again until it
                // drops out of the list.
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID1);

                lock (lockerCheck)
                {
                    // Removing the SSID under lockerCheck keeps it out of the tree and out of
                    // later slot assignment.
                    DevWifiList.Remove(testSSID1);
                }
                
            }


            if (LocalnetworkInterfacelist.Count() > 1)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[1].Name);
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                    // Clearing the adapter's cached SSID also stops checkWifiNotConnet from
                    // watching this slot.
                    LocalnetworkInterfacelist[1].SSID = "";

            }

            // wifiname "" and state 0 make the slot free for CheckDoConnetWifiAndTest on its next
            // pass.
            dotesting1 = false;
            deviceModel1.wifiname = "";
            deviceModel1.state = 0;
            labeldeviceNo1.Text = "";
            // The operator prompt closes itself after three seconds.
            AutoClosingMessageBox.Show("测试通过，拔掉这个机器，给另一个机器上电", "成功", 3000);
        }
        #endregion

        #region 否定 Button
        /// <summary>
        /// Fail button for slot 1. It takes the same steps as the pass button, so a failed device
        /// is also kept out of retesting; only the closing message differs.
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

                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID1);
                }
            }


            if (LocalnetworkInterfacelist.Count() > 1)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[1].Name);
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                    LocalnetworkInterfacelist[1].SSID = "";

            }


            dotesting1 = false;
            deviceModel1.wifiname = "";
            deviceModel1.state = 0;
            labeldeviceNo1.Text = "";
            
            AutoClosingMessageBox.Show("测试失败，拔掉这个机器，给另一个机器上电", "失败", 3000);
        }
        #endregion


        #region 确认肯定 Button
        /// <summary>
        /// Pass button for slot 2. It takes the same steps on adapter 2, with no message box.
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

                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID2);
                }
            }


            if (LocalnetworkInterfacelist.Count() > 2)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[2].Name);
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                    LocalnetworkInterfacelist[2].SSID = "";

            }

            dotesting2 = false;
            deviceModel2.wifiname = "";
            deviceModel2.state = 0;
            labeldeviceNo2.Text = "";
        }
        #endregion

        #region 否定 Button
        /// <summary>
        /// Fail button for slot 2. Its steps are identical to the slot 2 pass button.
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
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID2);
                }
            }


            if (LocalnetworkInterfacelist.Count() > 2)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[2].Name);
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                    LocalnetworkInterfacelist[2].SSID = "";

            }

            dotesting2 = false;
            deviceModel2.wifiname = "";
            deviceModel2.state = 0;
            labeldeviceNo2.Text = "";
            
        }
        #endregion


        #region 确认肯定 Button
        /// <summary>
        /// Pass button for slot 3. It takes the same steps on adapter 3, with no message box.
        /// </summary>
        private void btnrtspOK3_Click(object sender, EventArgs e)
        {
            stopRTSPVide3();
            if (testSSID3 != "")
            {
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID3);
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID3);
                }
            }

            if (LocalnetworkInterfacelist.Count() > 3)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[3].Name);
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                    LocalnetworkInterfacelist[3].SSID = "";

            }


            dotesting3 = false;
            deviceModel3.wifiname = "";
            deviceModel3.state = 0;
            labeldeviceNo3.Text = "";
        }
        #endregion

        #region 否定 Button
        /// <summary>
        /// Fail button for slot 3. Its steps are identical to the slot 3 pass button.
        /// </summary>
        private void btnrtspNo3_Click(object sender, EventArgs e)
        {
            stopRTSPVide3();
            if (testSSID3 != "")
            {
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }

                testedList.Add(testSSID3);
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID3);
                }
            }


            if (LocalnetworkInterfacelist.Count() > 3)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[3].Name);
                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                    LocalnetworkInterfacelist[3].SSID = "";

            }


            dotesting3 = false;
            deviceModel3.wifiname = "";
            deviceModel3.state = 0;
            labeldeviceNo3.Text = "";
        }
        #endregion

        /// <summary>
        /// Reopens slot 1's stream only when testip1 is not empty; testip1 is set by DoTestGrid1.
        /// </summary>
        private void btnrefresh1_Click_1(object sender, EventArgs e)
        {
            if (testip1 != "")
            {
                showRTSPvideo(testip1, rtspmodel);
            }
        }

        /// <summary>
        /// Reopens slot 2's stream only when testip2, set by DoTestGrid2, is not empty.
        /// </summary>
        private void btnrefresh2_Click_1(object sender, EventArgs e)
        {
            if (testip2 != "")
            {
                showRTSPvideo2(testip2, rtspmodel);
            }
        }

        /// <summary>
        /// Reopens slot 3's stream only when testip3, set by DoTestGrid3, is not empty.
        /// </summary>
        private void btnrefresh3_Click_1(object sender, EventArgs e)
        {
            if (testip3 != "")
            {
                showRTSPvideo3(testip3, rtspmodel);
            }
        }

        /// <summary>
        /// Pressing Enter in the prefix box acts as a click on the search button.
        /// </summary>
        private void textBoxwifi_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.btnSerach.PerformClick();
            
            }
               
        }

        private void textBoxwifi_TextChanged(object sender, EventArgs e)
        {

        }
    }
}
