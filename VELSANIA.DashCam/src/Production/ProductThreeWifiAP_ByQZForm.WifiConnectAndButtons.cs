/*
 * Runs the WiFi side of a three-slot device test: devices found in DevWifiList are joined one at a
 * time on wireless adapters 1 to 3, one adapter per slot, while adapter 0 does the scanning and is
 * expected to stay online. button1_Click resets the slots, sets aside the devices already visible
 * and starts a polling chain in CheckDoConnetWifiAndTest, while WifiTimer_Tick scans in the
 * background and refreshes the tree. Each slot has a deviceModel state, an upload flag, a test IP
 * and a test SSID, and its OK or No button frees it again by disconnecting its adapter and adding
 * the SSID to testedList. DevWifiList is shared by these handlers and the poll under lockerCheck,
 * and checktimer_Tick sends a periodic request to each slot's device.
 */
using VELSANIA.DashCam.Comm;
using Serilog;
using Task = System.Threading.Tasks.Task;

namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// 连接wifi 测试
    /// </summary>
    public partial class ProductThreeWifiAP_ByQZForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Polls DevWifiList for a device SSID that is neither connected nor held by a slot and
        /// gives it to the first free slot, in the order 1, 2, 3, using adapter N for slot N. Each
        /// call makes at most one connection attempt, because every attempt leaves the loop.
        /// Afterwards the method waits 2 seconds and calls itself again on the thread pool. Being
        /// async void, that call returns to Task.Run as soon as it reaches its own delay, so the
        /// chain repeats without nesting deeper. Only the return paths end the chain, and each of
        /// them clears connectLoopStarted.
        /// </summary>
        private async void CheckDoConnetWifiAndTest()
        {
            // When the list is empty, the method goes straight to the delay and the next poll.
            if (DevWifiList.Count > 0)
            {
                // button1_Click and the OK/No handlers take the same lock when they change
                // DevWifiList, so those handlers cannot change it while this loop walks its keys.
                lock (lockerCheck)
                {
                    foreach (string ssid in DevWifiList.Keys)
                    {
                        WifiScan.DevWifi devWifi = DevWifiList[ssid];
                        // SSIDs already flagged as connected, or already held by any slot, are
                        // skipped, so one device is never given to two slots.
                        if (devWifi != null && !devWifi.isConnected &&
                            ssid != deviceModel1.wifiname && ssid != deviceModel2.wifiname && ssid != deviceModel3.wifiname)
                        {
                            // A slot in state 0 or 3 counts as free, and a successful connect
                            // below sets it to 1. Every path out of this block breaks, continues
                            // or returns, so slot 2 is only tried when slot 1 is not free.
                            if (deviceModel1.state == 0 || deviceModel1.state == 3)
                            {
                                // When upload1 is false, the whole chain stops, not just this
                                // slot, after a prompt about adapter 0. The OK and No handlers set
                                // upload1 back to true, but a stopped chain only restarts from
                                // button1_Click.
                                if (!upload1)
                                {
                                    AutoClosingMessageBox.Show("请确保另一个无线网卡" + LocalnetworkInterfacelist[0].Name + "连接了互联网", "提示", 8000);
                                    connectLoopStarted = false;
                                    return;
                                }
                                // With fewer than two adapters, slot 1 has no adapter, so this
                                // SSID is skipped. Because the slot 2 and slot 3 checks come after
                                // this block, they are never reached while slot 1 is free.
                                if (LocalnetworkInterfacelist.Count <= 1)
                                {
                                    continue;
                                }
                                WifiConnector.WirelessNetworkInterface localNetwork = LocalnetworkInterfacelist[1];
                                // Whatever network adapter 1 is joined to is dropped before it
                                // joins the new SSID. The Count test repeats the check above and
                                // is always true here.
                                if (localNetwork.SSID != ssid && LocalnetworkInterfacelist.Count > 1)
                                {
                                    Log.Error("系统断开 wifi" + LocalnetworkInterfacelist[1].Name);
                                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                                }
                                bool hasConnect = false;
                                // A non-empty trimmed password picks the password variant;
                                // otherwise the open-network call is used with the empty text.
                                if (this.textBoxpaswd.Text.Trim() != "")
                                {
                                    hasConnect = WifiConnector.ConnectToWifiByAPIWithPaswd(localNetwork.Name, ssid, this.textBoxpaswd.Text.Trim());
                                }
                                else
                                {
                                    hasConnect = WifiConnector.ConnectToWifiByAPI(localNetwork.Name, ssid, this.textBoxpaswd.Text.Trim());
                                }
                                if (hasConnect) // 如果链接成功
                                {
                                    Log.Error("ConnectToWifiByAPI 完成");
                                    // The SSID is stored on the adapter before the name is
                                    // checked, so the adapter keeps it even when a break below
                                    // leaves the slot free.
                                    LocalnetworkInterfacelist[1].SSID = ssid;
                                    string[] parts = ssid.Split("_");
                                    string ip = "";
                                    if (parts.Length != 3)
                                    {
                                        break;
                                    }
                                    // A non-numeric part makes int.Parse throw, and that ends the
                                    // whole chain rather than skipping only this device.
                                    try
                                    {
                                        int ipPart3 = int.Parse(parts[1]);
                                        int ipPart4 = int.Parse(parts[2]);
                                        ip = Public.DeviceHost("192.168." + ipPart3.ToString() + "." + ipPart4.ToString());
                                    }
                                    catch (Exception)
                                    {
                                        Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                                        connectLoopStarted = false;
                                        return;
                                    }
                                    // An empty result from DeviceHost also leaves the slot free
                                    // and retries the SSID on a later poll.
                                    if (ip == "")
                                    {
                                        break;
                                    }
                                    // These fields claim the slot. The wifiname makes the filter
                                    // above skip this SSID for the other slots, and state 1 keeps
                                    // this slot from being picked again until OK or No resets it.
                                    deviceModel1.wifiname = ssid;
                                    deviceModel1.macid = devWifi.BSSID;
                                    deviceModel1.state = 1;
                                    devWifi.isConnected = true;
                                    // This code runs on a pool thread, so the label is set through
                                    // BeginInvoke on the UI thread; if the form handle does not
                                    // exist yet, the update is skipped.
                                    if (IsHandleCreated)
                                    {
                                        BeginInvoke(
                                         new MethodInvoker(() =>
                                         {
                                             this.labeldeviceNo1.Text = ssid;
                                         }));
                                    }
                                    // The test starts with the resolved IP and the SSID while
                                    // lockerCheck is still held.
                                    DoTestGrid1(ip, devWifi.SSID);
                                    break;
                                }
                                // This point is reached only when the connect failed. Monitor
                                // locks are re-entrant, so taking lockerCheck again inside the
                                // outer lock does not block. The break right after the removal
                                // stops the walk over the changed key collection.
                                lock (lockerCheck)
                                {
                                    DevWifiList.Remove(ssid);
                                }
                                AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                break;
                            }
                            // Slot 2 repeats slot 1's steps with adapter 2, upload2, deviceModel2
                            // and DoTestGrid2, and it is reached only while slot 1 is busy.
                            if (deviceModel2.state == 0 || deviceModel2.state == 3)
                            {
                                if (!upload2)
                                {
                                    AutoClosingMessageBox.Show("请确保另一个无线网卡" + LocalnetworkInterfacelist[0].Name + "连接了互联网", "提示", 8000);
                                    connectLoopStarted = false;
                                    return;
                                }
                                // With fewer than three adapters, this SSID is skipped for slot 2,
                                // and slot 3 is never tried while slot 2 is free.
                                if (LocalnetworkInterfacelist.Count <= 2)
                                {
                                    continue;
                                }
                                WifiConnector.WirelessNetworkInterface localNetwork = LocalnetworkInterfacelist[2];
                                if (localNetwork.SSID != ssid && LocalnetworkInterfacelist.Count > 2)
                                {
                                    Log.Error("系统断开 wifi " + LocalnetworkInterfacelist[2].Name);
                                    WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                                }
                                bool hasConnect = false;
                                if (this.textBoxpaswd.Text.Trim() != "")
                                {
                                    hasConnect = WifiConnector.ConnectToWifiByAPIWithPaswd(localNetwork.Name, ssid, this.textBoxpaswd.Text.Trim());
                                }
                                else
                                {
                                    hasConnect = WifiConnector.ConnectToWifiByAPI(localNetwork.Name, ssid, this.textBoxpaswd.Text.Trim());
                                }
                                if (hasConnect) // 如果链接成功
                                {
                                    LocalnetworkInterfacelist[2].SSID = ssid;
                                    string[] parts = ssid.Split("_");
                                    string ip = "";
                                    if (parts.Length != 3)
                                    {
                                        break;
                                    }
                                    try
                                    {
                                        int ipPart3 = int.Parse(parts[1]);
                                        int ipPart4 = int.Parse(parts[2]);
                                        ip = Public.DeviceHost("192.168." + ipPart3.ToString() + "." + ipPart4.ToString());
                                    }
                                    catch (Exception)
                                    {
                                        Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                                        connectLoopStarted = false;
                                        return;
                                    }
                                    if (ip == "")
                                    {
                                        break;
                                    }
                                    deviceModel2.wifiname = ssid;
                                    deviceModel2.macid = devWifi.BSSID;
                                    deviceModel2.state = 1;
                                    devWifi.isConnected = true;
                                    if (IsHandleCreated)
                                    {
                                        BeginInvoke(
                                         new MethodInvoker(() =>
                                         {
                                             this.labeldeviceNo2.Text = ssid;
                                         }));
                                    }
                                    DoTestGrid2(ip, devWifi.SSID);
                                    break;
                                }
                                lock (lockerCheck)
                                {
                                    DevWifiList.Remove(ssid);
                                }
                                AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                break;
                            }
                            // Slot 3 uses adapter 3. When there is no adapter 3, the body simply
                            // ends this iteration, with the same effect as the continue in the
                            // other two slots.
                            if (deviceModel3.state == 0 || deviceModel3.state == 3)
                            {
                                if (!upload3)
                                {
                                    AutoClosingMessageBox.Show("请确保另一个无线网卡" + LocalnetworkInterfacelist[0].Name + "连接了互联网", "提示", 8000);
                                    connectLoopStarted = false;
                                    return;
                                }
                                if (LocalnetworkInterfacelist.Count > 3)
                                {
                                    WifiConnector.WirelessNetworkInterface localNetwork = LocalnetworkInterfacelist[3];
                                    if (localNetwork.SSID != ssid && LocalnetworkInterfacelist.Count > 3)
                                    {
                                        Log.Error("系统断开 wifi" + LocalnetworkInterfacelist[3].Name);
                                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                                    }
                                    bool hasConnect = false;
                                    if (this.textBoxpaswd.Text.Trim() != "")
                                    {
                                        hasConnect = WifiConnector.ConnectToWifiByAPIWithPaswd(localNetwork.Name, ssid, this.textBoxpaswd.Text.Trim());
                                    }
                                    else
                                    {
                                        hasConnect = WifiConnector.ConnectToWifiByAPI(localNetwork.Name, ssid, this.textBoxpaswd.Text.Trim());
                                    }
                                    if (hasConnect) // 如果链接成功
                                    {
                                        LocalnetworkInterfacelist[3].SSID = ssid;
                                        string[] parts = ssid.Split("_");
                                        string ip = "";
                                        if (parts.Length != 3)
                                        {
                                            break;
                                        }
                                        try
                                        {
                                            int ipPart3 = int.Parse(parts[1]);
                                            int ipPart4 = int.Parse(parts[2]);
                                            ip = Public.DeviceHost("192.168." + ipPart3.ToString() + "." + ipPart4.ToString());
                                        }
                                        catch (Exception)
                                        {
                                            Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                                            connectLoopStarted = false;
                                            return;
                                        }
                                        if (ip == "")
                                        {
                                            break;
                                        }
                                        deviceModel3.wifiname = ssid;
                                        deviceModel3.macid = devWifi.BSSID;
                                        deviceModel3.state = 1;
                                        devWifi.isConnected = true;
                                        if (IsHandleCreated)
                                        {
                                            BeginInvoke(
                                             new MethodInvoker(() =>
                                             {
                                                 this.labeldeviceNo3.Text = ssid;
                                             }));
                                        }
                                        DoTestGrid3(ip, devWifi.SSID);
                                        break;
                                    }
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

            // Every break ends up here, so the chain goes on, and the 2-second delay sets the poll
            // rate. The next poll runs on the thread pool, off the UI thread.
            await Task.Delay(2000);
            await Task.Run(() =>
            {
                CheckDoConnetWifiAndTest();
            });
        }

        /// <summary>
        /// The scan only runs once button1_Click has stored a non-empty prefix. It runs in the
        /// background through adapter 0, needs at least two adapters, and swallows its exceptions,
        /// so a failed scan just waits for the next tick.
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
                    catch (Exception)
                    {
                    }
                }
                );
                // refreshTree is queued on the UI thread without waiting for the background scan,
                // so the tree may show the list as it was before this tick's scan finished.
                if (IsHandleCreated)
                {
                    BeginInvoke(
                     new MethodInvoker(() =>
                     {
                         refreshTree();
                     }));
                }
            }
        }

        /// <summary>
        /// Starts a test run. It checks the inputs, resets all three slots and then starts the
        /// polling chain unless one is already running; a chain that ended at a return in
        /// CheckDoConnetWifiAndTest is started again by the next click.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            // A bad threshold text makes float.Parse throw, and DeleteAllwifi can throw too. In
            // either case the prompt is shown and the handler returns before any slot is reset.
            try
            {
                wifipre = this.textBoxwifi.Text;
                wifidb = float.Parse(this.textBoxDB.Text);
                WifiConnector.DeleteAllwifi(wifipre);
            }
            catch (Exception)
            {
                MessageBox.Show("请输入正确的字符");
                return;
            }
            // testedList is cleared even when the prefix is empty, although nothing below runs in
            // that case.
            testedList.Clear();
            if (wifipre != "")
            {
                // The prefix and the trimmed password are saved under UserSettings in config.ini,
                // next to the executable.
                string appPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
                GlobalVars.WriteIniValue(appPath, "UserSettings", "wifiname", this.wifipre);
                GlobalVars.WriteIniValue(appPath, "UserSettings", "wifipassword", this.textBoxpaswd.Text.Trim());
                // Each of the three players is stopped if it is currently playing.
                if ((mp != null && mp.IsPlaying))
                {
                    mp.Stop();
                }
                if ((mp2 != null && mp2.IsPlaying))
                {
                    mp2.Stop();
                }
                if ((mp3 != null && mp3.IsPlaying))
                {
                    mp3.Stop();
                }
                // All three slots are reset to free (state 0), with empty SSID, IP, device id,
                // barcode and test SSID. The upload flags keep their current values.
                this.labeldeviceNo1.Text = "";
                this.labeldeviceNo2.Text = "";
                this.labeldeviceNo3.Text = "";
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

                WifiTimer.Enabled = true;

                // stopScam stays true while the modal dialog below blocks this handler, and it is
                // cleared only after the list has been set aside.
                stopScam = true;

                AutoCloseMessageForm autoCloseMessageForm = new AutoCloseMessageForm();
                autoCloseMessageForm.ShowDialog();


                // Every SSID seen so far is added to testedList and DevWifiList is emptied, so the
                // poll starts without the devices that were visible before this point.
                lock (lockerCheck)
                {
                    foreach (var item in DevWifiList.Keys)
                    {
                        testedList.Add(item);
                    }

                    DevWifiList.Clear();
                }
                AutoClosingMessageBox.Show("现在可以给机器上电了!", "提示", 6000);
                stopScam = false;

                // connectLoopStarted keeps a second chain from starting. The return paths in
                // CheckDoConnetWifiAndTest clear it, so a later click can start a new chain. The
                // awaited Task.Run completes once the first poll reaches its delay.
                if (!connectLoopStarted)
                {
                    connectLoopStarted = true;
                    await Task.Run(() =>
                    {
                        CheckDoConnetWifiAndTest();
                    });
                }
            }
        }

        /// <summary>
        /// Reloads slot 1's stream from testip1; the two handlers below do the same with testip2
        /// and testip3.
        /// </summary>
        private void btnrefresh1_Click(object sender, EventArgs e)
        {
            showRTSPvideo(testip1, rtspmodel);
        }

        private void btnrefresh2_Click(object sender, EventArgs e)
        {
            showRTSPvideo2(testip2, rtspmodel);
        }

        private void btnrefresh3_Click(object sender, EventArgs e)
        {
            showRTSPvideo3(testip3, rtspmodel);
        }

        /// <summary>
        /// The button text is the only record of the mode. "全屏" means panel8 sits in panel4, and a
        /// click moves it into scMain.Panel2, filled and brought to front. Any other text moves it
        /// back, so changing the text elsewhere would break the toggle.
        /// </summary>
        private void btnfullscren1_Click(object sender, EventArgs e)
        {
            if (btnfullscren1.Text == "全屏")
            {
                panel4.Controls.Remove(panel8);
                scMain.Panel2.Controls.Add(panel8);
                panel8.Dock = DockStyle.Fill;
                panel8.Location = new System.Drawing.Point(0, 0);
                panel8.BringToFront();
                btnfullscren1.Text = "退出屏幕";
                return;
            }
            scMain.Panel2.Controls.Remove(panel8);
            panel4.Controls.Add(panel8);
            panel8.Dock = DockStyle.Fill;
            panel8.Location = new System.Drawing.Point(0, 0);
            panel8.BringToFront();
            btnfullscren1.Text = "全屏";
        }

        /// <summary>
        /// The same toggle for panel9, which moves between panel6 and scMain.Panel2.
        /// </summary>
        private void btnfullscren2_Click(object sender, EventArgs e)
        {
            if (btnfullscren2.Text == "全屏")
            {
                panel6.Controls.Remove(panel9);
                scMain.Panel2.Controls.Add(panel9);
                panel9.Dock = DockStyle.Fill;
                panel9.Location = new System.Drawing.Point(0, 0);
                panel9.BringToFront();
                btnfullscren2.Text = "退出屏幕";
                return;
            }
            scMain.Panel2.Controls.Remove(panel9);
            panel6.Controls.Add(panel9);
            panel9.Dock = DockStyle.Fill;
            panel9.Location = new System.Drawing.Point(0, 0);
            panel9.BringToFront();
            btnfullscren2.Text = "全屏";
        }

        /// <summary>
        /// The same toggle for panel10, which moves between panel7 and scMain.Panel2.
        /// </summary>
        private void btnfullscren3_Click(object sender, EventArgs e)
        {
            if (btnfullscren3.Text == "全屏")
            {
                panel7.Controls.Remove(panel10);
                scMain.Panel2.Controls.Add(panel10);
                panel10.Dock = DockStyle.Fill;
                panel10.Location = new System.Drawing.Point(0, 0);
                panel10.BringToFront();
                btnfullscren3.Text = "退出屏幕";
                return;
            }
            scMain.Panel2.Controls.Remove(panel10);
            panel7.Controls.Add(panel10);
            panel10.Dock = DockStyle.Fill;
            panel10.Location = new System.Drawing.Point(0, 0);
            panel10.BringToFront();
            btnfullscren3.Text = "全屏";
        }

        // 测试第 1 个sn 点击 OK 按钮 下一步
        private void btnrtspOK1_Click(object sender, EventArgs e)
        {
            // The slot's video is stopped before its adapter is disconnected below.
            stopRTSPVide1();
            if (testSSID1 != "")
            {
                // testedList holds at most 300 entries. At 300 the oldest entry is removed before
                // the add, so the count goes 300, then 299, then back to 300.
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID1);
                lock (lockerCheck)
                {
                    // The finished SSID is removed under lockerCheck so a running poll cannot give
                    // it to a slot again.
                    DevWifiList.Remove(testSSID1);
                }
            }

            // Adapter 1 is disconnected and its stored SSID cleared, so the next connect on slot 1
            // starts from a known empty state.
            if (LocalnetworkInterfacelist.Count > 1)
            {
                Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[1].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                LocalnetworkInterfacelist[1].SSID = "";
            }
            // Slot 1 is freed (state 0), and upload1 lets the poll fill it again if the chain is
            // still running.
            dotesting1 = false;
            deviceModel1.wifiname = "";
            deviceModel1.state = 0;
            upload1 = true;
            this.labeldeviceNo1.Text = "";


        }

        // 测试第 1 个sn 点击 No 按钮 下一步
        private void btnrtspNo1_Click(object sender, EventArgs e)
        {
            // Runs exactly the same steps as btnrtspOK1_Click; OK and No are handled alike here.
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
            if (LocalnetworkInterfacelist.Count > 1)
            {
                Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[1].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                LocalnetworkInterfacelist[1].SSID = "";
            }

            dotesting1 = false;
            deviceModel1.wifiname = "";
            deviceModel1.state = 0;
            upload1 = true;
            this.labeldeviceNo1.Text = "";
        }



        // 测试第 2 个sn 点击 OK 按钮 下一步
        private void btnrtspOK2_Click(object sender, EventArgs e)
        {
            // Slot 2 version of the OK steps, using adapter 2. With three adapters or fewer, no
            // disconnect is done.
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
            if (LocalnetworkInterfacelist.Count > 2)
            {
                Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[2].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                LocalnetworkInterfacelist[2].SSID = "";
            }
            dotesting2 = false;
            deviceModel2.wifiname = "";
            deviceModel2.state = 0;
            upload2 = true;
            this.labeldeviceNo2.Text = "";
        }

        // 测试第 2 个sn 点击 No 按钮 下一步
        private void btnrtspNo2_Click(object sender, EventArgs e)
        {
            // Runs exactly the same steps as btnrtspOK2_Click.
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
            if (LocalnetworkInterfacelist.Count > 2)
            {
                Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[2].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                LocalnetworkInterfacelist[2].SSID = "";
            }
            dotesting2 = false;
            deviceModel2.wifiname = "";
            deviceModel2.state = 0;
            upload2 = true;

            this.labeldeviceNo2.Text = "";


        }


        // 测试第 3 个sn 点击 OK 按钮 下一步
        private void btnrtspOK3_Click(object sender, EventArgs e)
        {
            // Slot 3 version of the OK steps, using adapter 3. With four adapters or fewer, no
            // disconnect is done.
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
            if (LocalnetworkInterfacelist.Count > 3)
            {
                Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[3].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                LocalnetworkInterfacelist[3].SSID = "";
            }

            dotesting3 = false;
            deviceModel3.wifiname = "";
            deviceModel3.state = 0;
            upload3 = true;
            this.labeldeviceNo3.Text = "";
        }

        // 测试第 3 个sn 点击 No 按钮 下一步
        private void btnrtspNo3_Click(object sender, EventArgs e)
        {
            // Runs exactly the same steps as btnrtspOK3_Click.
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
            if (LocalnetworkInterfacelist.Count > 3)
            {
                Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[3].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                LocalnetworkInterfacelist[3].SSID = "";
            }
            dotesting3 = false;
            deviceModel3.wifiname = "";
            deviceModel3.state = 0;
            upload3 = true;
            this.labeldeviceNo3.Text = "";




        }

        private async void btnrefresh1_Click_1(object sender, EventArgs e)
        {
        }

        private async void btnrefresh2_Click_1(object sender, EventArgs e)
        {
        }

        private async void btnrefresh3_Click_1(object sender, EventArgs e)
        {
        }

        private void textBoxwifi_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the prefix box clicks btnSerach.
            if (e.KeyCode == Keys.Enter)
            {
                btnSerach.PerformClick();
            }
        }

        private void textBoxwifi_TextChanged(object sender, EventArgs e)
        {

        }

        private void sendheartcmd()
        {
            if (testip1 != "")
            {
                string req1 = "/app/getrecduration";
                string s1 = "http://" + testip1;
                try
                {
                    AutoTestCMD(s1, req1, "info");
                }
                catch (Exception)
                {

                }
                

            }
            if (testip2 != "")
            {
                string req1 = "/app/getrecduration";
                string s1 = "http://" + testip2;
                try
                {
                    AutoTestCMD(s1, req1, "info");
                }
                catch (Exception)
                {

                }
                

            }
            if (testip3 != "")
            {
                string req1 = "/app/getrecduration";
                string s1 = "http://" + testip3;
                try
                {
                    AutoTestCMD(s1, req1, "info");
                }
                catch (Exception)
                {

                }
            }
        }
        private void checktimer_Tick(object sender, EventArgs e)
        {
            // sendheartcmd runs on the thread pool so the three requests do not block the timer's
            // thread, and any exception is swallowed.
            Task.Run(() =>
            {
                try
                {
                    sendheartcmd();
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
