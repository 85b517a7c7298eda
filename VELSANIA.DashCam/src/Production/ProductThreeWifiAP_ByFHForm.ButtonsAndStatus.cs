/*
 * Runs the operator side of a three-slot production test station, where slot n uses testipn,
 * testSSIDn, deviceModeln and the network adapter at LocalnetworkInterfacelist[n]. Button handlers
 * end a slot by hand, refresh handlers re-check a unit before reopening its RTSP view, and a timer
 * sends a msg_id=10 heartbeat to each slot's unit on a worker thread. UpdateTestStatus is the
 * common release path: it resets the slot's fields at once, queues the UI reset on the UI thread,
 * and with needReTest false records the SSID in testedList (capped at 300) and removes it from
 * DevWifiList under lockerCheck. Clicking a grid row either sends a msg_id command straight to the
 * unit or embeds an ACC, key or final-confirm sub-form in the slot's panel. Each sub-form reports
 * back through a callback.
 */
using System.Net.Http.Json;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Models;
using Serilog;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByFHForm : Form, IMessageReceiver
    {
        #region  切换机器

        /// <summary>
        /// Ends slot 1 by hand: stops its RTSP view, records its SSID as tested, drops the
        /// adapter's Wi-Fi link and marks the slot idle.
        /// </summary>
        private void btnrtspOK1_Click(object sender, EventArgs e)
        {
            stopRTSPVide1();
            // An empty SSID means no unit is assigned to the slot, so nothing is recorded and only
            // the reset below runs.
            if (testSSID1 != "")
            {
                // Keeps testedList from growing past 300. At 300 entries the oldest one (index 0)
                // is removed before the add, so the count goes 300 → 299 → 300.
                if (testedList.Count >= 300)
                {
                    testedList.RemoveAt(0);
                }
                testedList.Add(testSSID1);
                // DevWifiList is changed under lockerCheck here and in UpdateTestStatus. Any new
                // code that touches it must take the same lock.
                lock (lockerCheck)
                {
                    DevWifiList.Remove(testSSID1);
                
                }

            }

            // Slot 1 owns adapter index 1, so the count must be at least 2 before that entry is
            // read. The cached SSID is cleared along with the command-line disconnect.
            if (LocalnetworkInterfacelist.Count() > 1)
            {
                Serilog.Log.Error("手动断开了wifi " + LocalnetworkInterfacelist[1].Name);
                WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                LocalnetworkInterfacelist[1].SSID = "";
            }

            // Marks the slot as not testing and clears the device model's Wi-Fi name and state and
            // the slot label.
            dotesting1 = false;
            deviceModel1.wifiname = "";
            deviceModel1.state = 0;
            labeldeviceNo1.Text = "";
        }

        /// <summary>
        /// Runs exactly the same steps as btnrtspOK1_Click, so pressing No records the SSID in
        /// testedList just as OK does.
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
        }
        /// <summary>
        /// Slot 2 version of the manual end, using testSSID2, deviceModel2 and adapter index 2.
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

            // Index 2 is read only when the list holds at least three adapters.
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

        /// <summary>
        /// Same steps as btnrtspOK2_Click for slot 2.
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


        /// <summary>
        /// Slot 3 version of the manual end, using testSSID3, deviceModel3 and adapter index 3.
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

            // Index 3 is read only when the list holds at least four adapters.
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

        /// <summary>
        /// Same steps as btnrtspOK3_Click for slot 3.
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
        #region 更新RTSP视频源

        /// <summary>
        /// Re-checks the unit in slot 1 before reopening its RTSP stream. It does nothing while no
        /// IP is assigned.
        /// </summary>
        private async void btnrefresh1_Click_1(object sender, EventArgs e)
        {

            if (testip1 != "")
            { //校验设备信息
                // A failed check releases the slot through UpdateTestStatus with needReTest left
                // false, so the SSID is recorded as tested and removed from DevWifiList.
                bool flag = await checkFHDevInfo(testip1);
                if (!flag)
                {
                    Log.Error(" 校验失败，主动退出测试");

                    // The slot is found by its label text, so the label must still hold this
                    // unit's number when the call runs.
                    await UpdateTestStatus(labeldeviceNo1.Text, -1);
                }
                else {
                    // All three slots share the same rtspmodel and differ only in IP and in which
                    // show method they call.
                    await showRTSPvideo(testip1, rtspmodel);
                }
           
            }
        }

        /// <summary>
        /// Slot 2 version of the re-check and RTSP refresh. It does nothing while testip2 is empty.
        /// </summary>
        private async void btnrefresh2_Click_1(object sender, EventArgs e)
        {

            if (testip2 != "")
            {
                //校验设备信息
                bool flag = await checkFHDevInfo(testip2);
                if (!flag)
                {
                    Log.Error(" 校验失败，主动退出测试");
                    await UpdateTestStatus(labeldeviceNo2.Text, -1);
                   
                }
                else
                {
                    await showRTSPvideo2(testip2, rtspmodel);
                }

            }
        }

        /// <summary>
        /// Slot 3 version of the re-check and RTSP refresh. It does nothing while testip3 is empty.
        /// </summary>
        private async void btnrefresh3_Click_1(object sender, EventArgs e)
        {
            if (testip3 != "")
            {
                //校验设备信息
                bool flag = await checkFHDevInfo(testip3);
                if (!flag)
                {
                    Log.Error(" 校验失败，主动退出测试");
                    await UpdateTestStatus(labeldeviceNo3.Text, -1);
                }
                else
                {
                    await showRTSPvideo3(testip3, rtspmodel);
                }
            }
        }
        /// <summary>
        /// Pressing Enter in the Wi-Fi box runs the search button's click handler.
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
        #endregion

        /// <summary>
        /// Sends one heartbeat (msg_id=10) to each slot that has an IP, one slot after another.
        /// Each slot has its own miss counter, so a slow slot 1 delays the checks for slots 2 and 3
        /// within the same round.
        /// </summary>
        private void sendheartcmd()
        {
            //发送心跳 msg_id = 10
            if (testip1 != "")
            {
                string strURL1 = "http://" + testip1;
                string strCommand = "/app/factorytest?msg_id=10";
                try
                {
                    // Any non-empty reply counts as alive and resets the miss count. An empty
                    // reply counts as a miss.
                    string strResult = HeartHttpCMD(strURL1, strCommand, $"info");
                    if (strResult != "")
                    {
                        lostheart1 = 0;
                    }
                    else
                    {
                        lostheart1++;
                    }

                }
                catch (Exception ex1)
                {
                    // A thrown error counts as a miss, the same as an empty reply.
                    lostheart1++;
                }
                // Two misses in a row release the slot. For example, an empty reply brings the
                // count to 1, then a timeout brings it to 2 and the slot is released.
                // UpdateTestStatus also sets the count back to 0.
                if (lostheart1 >= 2)
                {
                    Log.Error("机器掉线了，主动退出测试");
                    // The returned task is not awaited. UpdateTestStatus finishes synchronously
                    // and queues its UI work with BeginInvoke, so calling it from this worker
                    // thread is how the slot gets reset.
                    UpdateTestStatus(labeldeviceNo1.Text, -1);

                }
            }
            else
            {
                // An idle slot's counter is zeroed so that misses from an earlier unit do not
                // carry over to the next one.
                lostheart1 = 0; 
            }

            // Same heartbeat logic for slot 2, using lostheart2.
            if (testip2 != "")
            {
                string strURL1 = "http://" + testip2;
                string strCommand = "/app/factorytest?msg_id=10";
                try
                {
                    string strResult = HeartHttpCMD(strURL1, strCommand, $"info");
                    if (strResult != "")
                    {
                        lostheart2 = 0;
                    }
                    else
                    {
                        lostheart2++;
                    }

                }
                catch (Exception ex1)
                {
                    lostheart2++;
                }
                if (lostheart2 >= 2)
                {
                    Log.Error("机器掉线了，主动退出测试");
                    UpdateTestStatus(labeldeviceNo2.Text, -1);

                }
            }
            else
            {
                lostheart2 = 0;
            }
         

            // Same heartbeat logic for slot 3, using lostheart3.
            if (testip3 != "")
            {
                string strURL1 = "http://" + testip3;
                string strCommand = "/app/factorytest?msg_id=10";
                try
                {
                    string strResult = HeartHttpCMD(strURL1, strCommand, $"info");
                    if (strResult != "")
                    {
                        lostheart3 = 0;
                    }
                    else
                    {
                        lostheart3++;
                    }

                }
                catch (Exception ex1)
                {
                    lostheart3++;
                }

                if (lostheart3 >= 2)
                {
                    Log.Error("机器掉线了，主动退出测试");
                    UpdateTestStatus(labeldeviceNo3.Text, -1);

                }
            }
            else
            {
                lostheart3 = 0;
            }
        }

        /// <summary>
        /// Runs the heartbeat on the thread pool so the blocking HTTP calls do not freeze the UI. A
        /// new task starts on every tick without waiting for the previous one, so rounds can
        /// overlap when calls take longer than the timer interval. Errors are swallowed.
        /// </summary>
        private void checktimer_Tick(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                try
                {
                    sendheartcmd();

                }
                catch (Exception ex1)
                { }

            });
        }

        /// <summary>
        /// Releases the slot whose label equals deviceNo. It resets that slot's fields immediately,
        /// queues the UI reset, and unless needReTest is set moves the SSID into testedList and out
        /// of DevWifiList.
        /// </summary>
        public Task UpdateTestStatus(string deviceNo, int newValue, bool needReTest = false)
        {

            // Any value other than -1 does nothing and returns a completed task.
            if (newValue == -1)
            {

                // Slots are checked in order 1, 2, 3 and the first label that matches wins. An
                // empty deviceNo therefore matches the first slot whose label is also empty.
                if (labeldeviceNo1.Text == deviceNo)
                {
                    if (labeldeviceNo1.Text == deviceNo)
                    {
                        // BeginInvoke queues the UI reset on the UI thread and returns at once.
                        // Without a window handle the UI part is skipped, but the field resets
                        // below still run.
                        if (this.IsHandleCreated)
                        {

                            this.BeginInvoke((MethodInvoker)(() =>
                            {
                                // Closes slot 1's sub-forms first, then restores the splitter to
                                // 55 and shows the panel's controls again. This undoes
                                // hidePanel1ctr.
                                hidetestform1();
                                splitContainer2.SplitterDistance = 55;
                                foreach (Control ctl in this.splitContainer2.Panel1.Controls)
                                {
                                    ctl.Visible = true;    //遍历所有控件，设置为显示。
                                }
                                dtGridView1.Rows.Clear();
                                labeldeviceNo1.Text = "";
                            }));
                        }

                        // With needReTest true the SSID is kept out of testedList and left in
                        // DevWifiList.
                        if (!needReTest)
                        {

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

                        }
                        // These field resets run at once on the calling thread, before the queued
                        // UI work. A later reader may see testip1 empty while the label still
                        // shows the old number.
                        lostheart1 = 0;

                        deviceId1 = "";
                        testip1 = "";
                        testSSID1 = "";
                        dotesting1 = false;
                        // Adapter index 1 is written without a count check, so the list needs at
                        // least two entries. The disconnect itself only runs when the count is
                        // exactly 2.
                        LocalnetworkInterfacelist[1].SSID = "";
                        deviceModel1.wifiname = "";
                        deviceModel1.macid = "";
                        deviceModel1.state = 0;
                        if (LocalnetworkInterfacelist.Count() == 2)
                        {
                            WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                        }


                        // The slot 1 player is stopped last, after all state has been cleared.
                        StopPlayer1();
                    }
                }

                else if (labeldeviceNo2.Text == deviceNo)
                {
                    if (labeldeviceNo2.Text == deviceNo)
                    {
                        if (this.IsHandleCreated)
                        {

                            this.BeginInvoke((MethodInvoker)(() =>
                            {


                                // Same UI reset for slot 2, using splitContainer3 and dtGridView2.
                                hidetestform2();
                                splitContainer3.SplitterDistance = 55;
                                foreach (Control ctl in this.splitContainer3.Panel1.Controls)
                                {
                                    ctl.Visible = true;    //遍历所有控件，设置为显示。
                                }
                                dtGridView2.Rows.Clear();
                                labeldeviceNo2.Text = "";
                            }));
                        }

                        // With needReTest true the SSID is kept out of testedList and left in
                        // DevWifiList.
                        if (!needReTest)
                        {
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

                        }
                        // Slot 2 fields are cleared at once, before the queued UI work runs.
                        lostheart2 = 0;
                        deviceId2 = "";
                        testip2 = "";
                        testSSID2 = "";
                        dotesting2 = false;
                        LocalnetworkInterfacelist[2].SSID = "";
                        deviceModel2.wifiname = "";
                        deviceModel2.macid = "";
                        deviceModel2.state = 0;
                        // Disconnects adapter 2 only when the list holds exactly three entries.
                        if (LocalnetworkInterfacelist.Count() == 3)
                        {
                            WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                        }
                        StopPlayer2();
                    }
                }

                else if (labeldeviceNo3.Text == deviceNo)
                {
                    if (labeldeviceNo3.Text == deviceNo)
                    {

                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke((MethodInvoker)(() =>
                            {


                                // Same UI reset for slot 3, using splitContainer4 and dtGridView3.
                                hidetestform3();
                                splitContainer4.SplitterDistance = 55;
                                foreach (Control ctl in this.splitContainer4.Panel1.Controls)
                                {
                                    ctl.Visible = true;    //遍历所有控件，设置为显示。
                                }
                                dtGridView3.Rows.Clear();
                                labeldeviceNo3.Text = "";
                            }));
                        }
                        // With needReTest true the SSID is kept out of testedList and left in
                        // DevWifiList.
                        if (!needReTest)
                        {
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

                        }
                        // Slot 3 fields are cleared at once, before the queued UI work runs.
                        lostheart3 = 0;

                        deviceId3 = "";
                        testip3 = "";
                        testSSID3 = "";
                        dotesting3 = false;
                        // For slot 3 the disconnect runs before the cached SSID is cleared, when
                        // the list holds exactly four entries.
                        if (LocalnetworkInterfacelist.Count() == 4)
                        {
                            WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                        }
                        LocalnetworkInterfacelist[3].SSID = "";
                        deviceModel3.wifiname = "";
                        deviceModel3.macid = "";
                        deviceModel3.state = 0;
                        StopPlayer3();
                    }
                }


            }
            // Nothing in this method is awaited, so callers that await it do not wait for the
            // queued UI reset.
            return Task.CompletedTask;
        }


        /// <summary>
        /// Shows the final confirm form for the slot whose label matches deviceNo. Both outcomes
        /// send msg_id=99 to the unit and then free the slot; an OK whose send fails shows 失败
        /// and keeps the slot.
        /// </summary>
        private void showTestisOKForm(string deviceNo)
        {
            // Picks the slot whose label equals deviceNo. If no label matches, no form is shown.
            if (deviceNo == labeldeviceNo1.Text)
            {
                RestoreParentForm();
                hidePanel1ctr();
                // The confirm form is embedded as a borderless, non-top-level child that fills the
                // slot's upper panel.
                productFrmManualTest1 = new ProductFrmManualTest($"测试完毕请检查测试结果", "", null);//查看测试结果
                productFrmManualTest1.FormBorderStyle = FormBorderStyle.None; // 移除边框
                productFrmManualTest1.TopLevel = false;
                productFrmManualTest1.Dock = DockStyle.Fill;
                productFrmManualTest1.Location = new Point(0, 0);

                // It is added after hidePanel1ctr has hidden the panel's controls, so the new form
                // stays visible.
                this.splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                productFrmManualTest1.Size = this.splitContainer2.Panel1.ClientSize;
                // The callback runs when the operator closes the confirm form. The slot is
                // released afterwards, unless an OK's send fails.
                productFrmManualTest1.SetCallback(async result =>
                {

                    // testip1 is read when the operator answers, not when the form opens. The
                    // release below only acts while a label still equals the deviceNo captured
                    // here.
                    if (productFrmManualTest1.FormResult == DialogResult.OK)
                    {
                        string payload = "msg_id=99";
                        string strURL1 = "http://" + testip1;
                        string strCommand = "/app/factorytest?msg_id=99";
                        try
                        {

                            // Slot 1 shows 通过 before sending and does not use the reply from
                            // AutoTestCMD. Slots 2 and 3 show the reply instead.
                            showautotestResult(testip1, $"99", "通过");
                            // A failed send shows 失败 and keeps the unit in its slot.
                            AutoTestCMD(strURL1, strCommand, $"info");
                            Log.Error($"[{testip1} 发送] {payload}{Environment.NewLine}");
                        }
                        catch (Exception ex1)
                        {
                            showautotestResult(testip1, $"99", "");
                            return;
                        }


                        // After a successful send, the slot is released and its SSID is recorded
                        // as tested.
                        await UpdateTestStatus(deviceNo, -1);
                    }
                    else
                    {

                        // Any result other than OK takes this branch. Send errors are swallowed
                        // and the slot is released anyway.
                        string payload = "msg_id=99";
                        string strURL1 = "http://" + testip1;
                        string strCommand = "/app/factorytest?msg_id=99";
                        try
                        {

                            showautotestResult(testip1, $"99", "通过");
                            AutoTestCMD(strURL1, strCommand, $"info");
                            Log.Error($"[{testip1} 发送] {payload}{Environment.NewLine}");
                        }
                        catch (Exception ex1)
                        {

                        }


                        await UpdateTestStatus(deviceNo, -1);
                    }


                });
                productFrmManualTest1.Show();

            }
            else if (deviceNo == labeldeviceNo2.Text)
            {
                RestoreParentForm();
                hidePanel2ctr();
                productFrmManualTest2 = new ProductFrmManualTest($"测试完毕请检查测试结果", "", null);//查看测试结果
                productFrmManualTest2.FormBorderStyle = FormBorderStyle.None; // 移除边框
                productFrmManualTest2.TopLevel = false;
                productFrmManualTest2.Dock = DockStyle.Fill;
                productFrmManualTest2.Location = new Point(0, 0);

                this.splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                productFrmManualTest2.Size = this.splitContainer3.Panel1.ClientSize;
                // Slot 2 callback. It is not async, and UpdateTestStatus is called without
                // awaiting because it completes synchronously.
                productFrmManualTest2.SetCallback(result =>
                {

                    if (productFrmManualTest2.FormResult == DialogResult.OK)
                    {

                        string payload = "msg_id=99";
                        string strURL0 = "http://" + testip2;
                        string strCommand = "/app/factorytest?msg_id=99";
                        try
                        {


                            // Unlike slot 1, the unit's reply is what gets shown as the result for
                            // msg_id 99.
                            var result1 = AutoTestCMD(strURL0, strCommand, $"info");
                            showautotestResult(testip2, $"99", result1);
                            Log.Error($"[{testip2} 发送] {payload}{Environment.NewLine}");
                        }
                        catch (Exception ex1)
                        {
                            // A failed send shows an empty result and returns early, keeping slot
                            // 2 occupied.
                            showautotestResult(testip2, $"99", "");
                            return;
                        }
                        UpdateTestStatus(deviceNo, -1);



                    }
                    else
                    {
                        // Non-OK results also send 99. Errors are ignored here and the slot is
                        // released regardless.
                        string payload = "msg_id=99";
                        string strURL0 = "http://" + testip2;
                        string strCommand = "/app/factorytest?msg_id=99";
                        try
                        {

                            var result1 = AutoTestCMD(strURL0, strCommand, $"info");
                            showautotestResult(testip2, $"99", result1);
                            Log.Error($"[{testip2} 发送] {payload}{Environment.NewLine}");
                        }
                        catch (Exception ex1)
                        {

                        }
                        UpdateTestStatus(deviceNo, -1);
                    }


                });
                productFrmManualTest2.Show();
            }
            else if (deviceNo == labeldeviceNo3.Text)
            {
                RestoreParentForm();
                hidePanel3ctr();
                productFrmManualTest3 = new ProductFrmManualTest($"测试完毕请检查测试结果", "", null);//查看测试结果
                productFrmManualTest3.FormBorderStyle = FormBorderStyle.None; // 移除边框
                productFrmManualTest3.TopLevel = false;
                productFrmManualTest3.Dock = DockStyle.Fill;
                productFrmManualTest3.Location = new Point(0, 0);

                this.splitContainer4.Panel1.Controls.Add(productFrmManualTest3);
                productFrmManualTest3.Size = this.splitContainer4.Panel1.ClientSize;
                // Slot 3 callback, with the same flow as slot 2.
                productFrmManualTest3.SetCallback(result =>
                {

                    if (productFrmManualTest3.FormResult == DialogResult.OK)
                    {
                        string payload = "msg_id=99";
                        string strURL0 = "http://" + testip3;
                        string strCommand = "/app/factorytest?msg_id=99";
                        try
                        {

                            // The reply from AutoTestCMD is shown as the msg_id 99 result.
                            var result1 = AutoTestCMD(strURL0, strCommand, $"info");
                            showautotestResult(testip3, $"99", result1);
                            Log.Error($"[{testip3} 发送] {payload}{Environment.NewLine}");
                        }
                        catch (Exception ex1)
                        {
                            // A failed send shows an empty result and returns early, keeping slot
                            // 3 occupied.
                            showautotestResult(testip3, $"99", "");
                            return;
                        }
                        UpdateTestStatus(deviceNo, -1);
                    }
                    else
                    {
                        //失败

                        string payload = "msg_id=99";
                        // On a non-OK result the same 99 command is sent, send errors are ignored,
                        // and the slot is released.
                        string strURL0 = "http://" + testip3;
                        string strCommand = "/app/factorytest?msg_id=99";
                        try
                        {

                            var result1 = AutoTestCMD(strURL0, strCommand, $"info");
                            showautotestResult(testip3, $"99", result1);
                            Log.Error($"[{testip3} 发送] {payload}{Environment.NewLine}");
                        }
                        catch (Exception ex1)
                        {

                        }

                        UpdateTestStatus(deviceNo, -1);
                    }


                });
                productFrmManualTest3.Show();

            }
        }
        /// <summary>
        /// Shrinks the upper panel to 35% of the container height, capped at 200. For example, a
        /// height of 400 gives 140, and a height of 800 gives 280, which is capped to 200.
        /// </summary>
        private void hidePanel1ctr()
        {
            if ((int)(this.splitContainer2.Height * 0.35) > 200)
            {
                this.splitContainer2.SplitterDistance = 200;
            }
            else { this.splitContainer2.SplitterDistance = (int)(this.splitContainer2.Height * 0.35); }

            // Hides the controls currently in the panel. Sub-forms must be added after this call
            // or they would be hidden too.
            foreach (Control ctl in this.splitContainer2.Panel1.Controls)
            {
                ctl.Visible = false;    //遍历所有控件，设置为隐藏。
            }
        }
        /// <summary>
        /// Slot 2 version, applied to splitContainer3 with the same 35% and 200 cap.
        /// </summary>
        private void hidePanel2ctr()
        {
            if ((int)(this.splitContainer3.Height * 0.35) > 200)
            {
                this.splitContainer3.SplitterDistance = 200;
            }
            else { this.splitContainer3.SplitterDistance = (int)(this.splitContainer3.Height * 0.35); }
            foreach (Control ctl in this.splitContainer3.Panel1.Controls)
            {
                ctl.Visible = false;    //遍历所有控件，设置为隐藏。
            }
        }

        /// <summary>
        /// Slot 3 version, applied to splitContainer4 with the same 35% and 200 cap.
        /// </summary>
        private void hidePanel3ctr()
        {
            if ((int)(this.splitContainer4.Height * 0.35) > 200)
            {
                this.splitContainer4.SplitterDistance = 200;
            }
            else { this.splitContainer4.SplitterDistance = (int)(this.splitContainer4.Height * 0.35); }

            foreach (Control ctl in this.splitContainer4.Panel1.Controls)
            {
                ctl.Visible = false;    //遍历所有控件，设置为隐藏。
            }
        }
        /// <summary>
        /// Closes whichever slot 1 sub-forms are open. Null or already hidden ones are skipped, so
        /// it can be called before any test starts.
        /// </summary>
        private void hidetestform1()
        {

            if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
            {
                productRecodingSoundCheckMicform1.Close();
            }
            if (productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
            {
                productFrmManualTest1.Close();
            }
            if (ProducKeyform1 != null && ProducKeyform1.Visible == true)
            {
                ProducKeyform1.Close();
            }
            if (ProducAccTestform1 != null && ProducAccTestform1.Visible == true)
            {
                ProducAccTestform1.Close();
            }

        }



        /// <summary>
        /// Runs the test named in the clicked row's msgid cell for slot 1. The cell value must not
        /// be null, because it is converted with ToString.
        /// </summary>
        private void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            //先取得选取的资料

            string testmode = dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();

            //让此用户列得到focus
            dtGridView1.CurrentRow.Selected = true;
            // The row index is kept in CurrentTestOrderSort1 and then used to scroll that row into
            // view.
            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
            //让此用户列可见
            dtGridView1.FirstDisplayedScrollingRowIndex = CurrentTestOrderSort1;


            // 99 opens the final confirm, 98 opens the ACC form, 32 opens the key form, and any
            // other id is sent straight to the unit.
            if (testmode == "99")
            {
                // Any open sub-form is closed first, so only one occupies the panel at a time.
                hidetestform1();
                showTestisOKForm(labeldeviceNo1.Text);//手动确认界面
            }
            else if (testmode == "98")
            {
                hidetestform1();
                dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";
                dtGridView1.CurrentRow.Selected = true;


                // Id is parsed from the branch's fixed "98", so the parse cannot fail. The ACC
                // form is passed the two operator prompts as Param1 and Param2.
                SolutionCmdModel info = new SolutionCmdModel
                {
                    Id = int.Parse(testmode),
                    CmdName = "ACC测试",
                    TestMethod=2,
                    TestMode = null,
                    CmdAttr=2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = testmode,
                    OrderSort = 1,
                    Param2 = "ACC已离线,请接上电源红线",
                    Param1 = "请拔掉电源红线",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = ""
                };


                // Green bold marks a pass and red bold marks a fail. Both are based on the grid's
                // own font.
                DataGridViewCellStyle style = new DataGridViewCellStyle
                {
                    ForeColor = Color.Green,
                    Font = new Font(dtGridView1.Font, FontStyle.Bold),

                };

                DataGridViewCellStyle stylerror = new DataGridViewCellStyle
                {
                    ForeColor = Color.Red,
                    Font = new Font(dtGridView1.Font, FontStyle.Bold),
                };

                hidePanel1ctr();
                // The form gets the IP that is current at click time.
                ProducAccTestform1 = new ProducAccTest("2", testip1, info);
                ProducAccTestform1.FormBorderStyle = FormBorderStyle.None; // 移除边框
                ProducAccTestform1.TopLevel = false;
                ProducAccTestform1.Dock = DockStyle.Fill;
                ProducAccTestform1.Location = new Point(0, 0);
                this.splitContainer2.Panel1.Controls.Add(ProducAccTestform1);
                ProducAccTestform1.Size = this.splitContainer2.Panel1.ClientSize;

                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow accTestRow1 = dtGridView1.CurrentRow;
                ProducAccTestform1.SetCallback(result =>
                {

                    // Results other than OK or No leave the row at 正在测试 and do not call
                    // doManualtest1.
                    if (ProducAccTestform1.FormResult == DialogResult.OK)
                    {
                        accTestRow1.Cells["testOK"].Value = "通过";
                        accTestRow1.Cells["testOK"].Style = style;
                        doManualtest1();

                    }
                    else if (ProducAccTestform1.FormResult == DialogResult.No)
                    {
                        accTestRow1.Cells["testOK"].Value = "失败";
                        accTestRow1.Cells["testOK"].Style = stylerror;

                        doManualtest1();

                    }

                });
                ProducAccTestform1.Show();

            }
            else if (testmode == "32")
            {
                // The key test goes through the same embed-and-callback flow as the ACC test.
                hidetestform1();
                dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";

                // SendCmd carries presskeycount1 as text for the key form to use.
                SolutionCmdModel info = new SolutionCmdModel
                {
                    Id = int.Parse(testmode),
                    CmdName = "按键测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = testmode,
                    OrderSort = 1,
                    Param1 = "",
                    Param2 = "按键测试",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = presskeycount1.ToString() ?? ""
                };


                DataGridViewCellStyle style = new DataGridViewCellStyle
                {
                    ForeColor = Color.Green,
                    Font = new Font(dtGridView1.Font, FontStyle.Bold),

                };

                DataGridViewCellStyle stylerror = new DataGridViewCellStyle
                {
                    ForeColor = Color.Red,
                    Font = new Font(dtGridView1.Font, FontStyle.Bold),

                };
                hidePanel1ctr();
                ProducKeyform1 = new ProducKeyON("2", testip1, info);
                ProducKeyform1.FormBorderStyle = FormBorderStyle.None; // 移除边框
                ProducKeyform1.TopLevel = false;
                ProducKeyform1.Dock = DockStyle.Fill;
                ProducKeyform1.Location = new Point(0, 0);
                this.splitContainer2.Panel1.Controls.Add(ProducKeyform1);
                ProducKeyform1.Size = this.splitContainer2.Panel1.ClientSize;

                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow keyTestRow1 = dtGridView1.CurrentRow;
                ProducKeyform1.SetCallback(result =>
                {

                    if (ProducKeyform1.FormResult == DialogResult.OK)
                    {
                        // A result of "close" leaves the testvalue cell unchanged. Any other
                        // string is written into it.
                        if (result != "close")

                        {

                            keyTestRow1.Cells["testvalue"].Value = result;
                        }

                        keyTestRow1.Cells["testOK"].Value = "通过";
                        keyTestRow1.Cells["testOK"].Style = style;
                        doManualtest1();

                    }
                    else if (ProducKeyform1.FormResult == DialogResult.No)
                    {
                        if (result != "close")

                        {

                            keyTestRow1.Cells["testvalue"].Value = result;
                        }

                        keyTestRow1.Cells["testOK"].Value = "失败";
                        keyTestRow1.Cells["testOK"].Style = stylerror;

                        doManualtest1();

                    }

                });
                ProducKeyform1.Show();

            }
            else
            {
                // Other ids are sent synchronously from this UI handler, so the form waits for the
                // unit's reply.
                hidetestform1();

                //发送自动测试指令,返回值是result的结果
                string payload = "msg_id=" + testmode;

                string strURL1 = "http://" + testip1;
                string strCommand = "/app/factorytest?msg_id=" + testmode;
                try
                {
                    // The reply is passed to showautotestResult. If the call throws, the error is
                    // swallowed and nothing is shown for the row.
                    string strResult = AutoTestCMD(strURL1, strCommand, $"info");
                    showautotestResult(testip1, testmode, strResult);
                    Log.Error($"[{testip1} 发送] {payload}{Environment.NewLine}");
                }
                catch (Exception ex1)
                {

                }
            }

        }
    }
}
