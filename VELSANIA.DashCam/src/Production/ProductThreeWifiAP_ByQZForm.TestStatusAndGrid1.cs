/*
 * Runs the per-slot parts of a three-slot production test form: freeing a slot when its device is
 * done, showing the final confirmation panel, resizing a slot's upper panel around embedded prompt
 * forms, a five-second countdown overlay, and the step handlers for slot 1's test grid. Each slot
 * is identified by the device number shown in labeldeviceNo1 to labeldeviceNo3. Each slot's state
 * is kept in matching numbered fields (testip, testSSID, deviceModel, player, grid, split
 * container). Device commands go over HTTP to the slot's IP, and results are reported through
 * showautotestResult. A confirmed final check sends msg_id=99 and then calls UpdateTestStatus with
 * -1, which clears the slot's fields at once and queues the UI reset with BeginInvoke.
 */
using VELSANIA.DashCam.Comm;
using System.Windows.Forms;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using VELSANIA.DashCam.UsbTest;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByQZForm : Form, IMessageReceiver
    {
        #region UpdateTestStatus
        /// <summary>
        /// Only newValue -1 does anything; any other value returns straight away. The device number
        /// is compared with the three slot labels in order, and only the first match is cleared; if
        /// none matches, nothing happens. All work before BeginInvoke runs on the caller's thread.
        /// The returned task is already complete, so awaiting it does not wait for the queued UI
        /// reset.
        /// </summary>
        public Task UpdateTestStatus(string deviceNo, int newValue)
        {
            if (newValue == -1)
            {
                //在热点列表中移除
                if (labeldeviceNo1.Text == deviceNo)
                {
                    // A slot with no SSID skips the bookkeeping below but is still reset.
                    if (testSSID1 != "")
                    {
                        // testedList is kept at no more than 300 entries by dropping the oldest
                        // first: with 300 entries, index 0 is removed and the new SSID is added,
                        // leaving 300.
                        if (testedList.Count >= 300)
                            testedList.RemoveAt(0);
                        testedList.Add(testSSID1);

                        // The finished SSID leaves DevWifiList while lockerCheck is held, but
                        // stays recorded in testedList.
                        lock (lockerCheck)
                        {
                            DevWifiList.Remove(testSSID1);
                        }
                    }

                    StopPlayer1();

                    deviceId1 = "";
                    testip1 = "";
                    testSSID1 = "";
                    dotesting1 = false;
                    // Slot 1 uses interface index 1, slot 2 uses index 2 and slot 3 uses index 3.
                    LocalnetworkInterfacelist[1].SSID = "";
                    deviceModel1.wifiname = "";
                    deviceModel1.macid = "";
                    deviceModel1.state = 0;
                    // The disconnect runs only when the interface list has exactly two entries;
                    // with any other count, slot 1's adapter is not disconnected here.
                    if (LocalnetworkInterfacelist.Count() == 2)
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                    }
                    // BeginInvoke queues the UI reset for the form's thread and returns without
                    // waiting. If the handle is not created, the fields above are still cleared,
                    // but the forms, panel, grid and label stay as they are.
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            #region 关闭手工测试界面
                            if (productRecodingSoundCheckMicform1 is not null && productRecodingSoundCheckMicform1.Visible)
                                productRecodingSoundCheckMicform1.Close();
                            if (productFrmManualTest1 is not null && productFrmManualTest1.Visible)
                                productFrmManualTest1.Close();
                            if (ProducKeyform1 is not null && ProducKeyform1.Visible)
                                ProducKeyform1.Close();
                            if (ProducAccTestform1 is not null && ProducAccTestform1.Visible)
                                ProducAccTestform1.Close();
                            // Returns the upper panel to 55 pixels and shows its controls again,
                            // undoing hidePanel1ctr.
                            splitContainer2.SplitterDistance = 55;
                            foreach (var item in splitContainer2.Panel1.Controls)
                            {
                                if (item is Control control)
                                {
                                    control.Visible = true;
                                }
                            }
                            #endregion
                            dtGridView1.Rows.Clear();
                            // The label is cleared last and only when the queued delegate runs;
                            // until then it still holds the old device number.
                            labeldeviceNo1.Text = "";
                        }));
                }
                else if (labeldeviceNo2.Text == deviceNo)
                {
                    if (testSSID2 != "")
                    {
                        if (testedList.Count >= 300)
                            testedList.RemoveAt(0);
                        testedList.Add(testSSID2);

                        lock (lockerCheck)
                        {
                            DevWifiList.Remove(testSSID2);
                        }
                    }
                    deviceId2 = "";
                    testip2 = "";
                    testSSID2 = "";
                    dotesting2 = false;
                    StopPlayer2();
                    LocalnetworkInterfacelist[2].SSID = "";
                    deviceModel2.wifiname = "";
                    deviceModel2.macid = "";
                    deviceModel2.state = 0;
                    // As for slot 1, the disconnect runs only when there are exactly three
                    // interfaces.
                    if (LocalnetworkInterfacelist.Count() == 3)
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                    }
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            #region 关闭手工测试界面
                            if (productRecodingSoundCheckMicform2 is not null && productRecodingSoundCheckMicform2.Visible)
                                productRecodingSoundCheckMicform2.Close();
                            if (productFrmManualTest2 is not null && productFrmManualTest2.Visible)
                                productFrmManualTest2.Close();
                            if (ProducKeyform2 is not null && ProducKeyform2.Visible)
                                ProducKeyform2.Close();
                            if (ProducAccTestform2 is not null && ProducAccTestform2.Visible)
                                ProducAccTestform2.Close();
                            splitContainer3.SplitterDistance = 55;
                            foreach (var item in splitContainer3.Panel1.Controls)
                            {
                                if (item is Control control)
                                {
                                    control.Visible = true;
                                }
                            }
                            #endregion

                            dtGridView2.Rows.Clear();
                            labeldeviceNo2.Text = "";
                        }));
                }
                else if (labeldeviceNo3.Text == deviceNo)
                {
                    if (testSSID3 != "")
                    {
                        if (testedList.Count >= 300)
                            testedList.RemoveAt(0);
                        testedList.Add(testSSID3);
                        lock (lockerCheck)
                        {
                            DevWifiList.Remove(testSSID3);
                        }
                    }
                    deviceId3 = "";
                    testip3 = "";
                    testSSID3 = "";
                    dotesting3 = false;
                    StopPlayer3();
                    // Slot 3 disconnects before clearing the interface SSID, and only when there
                    // are exactly four interfaces.
                    if (LocalnetworkInterfacelist.Count() == 4)
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                    }
                    LocalnetworkInterfacelist[3].SSID = "";
                    deviceModel3.wifiname = "";
                    deviceModel3.macid = "";
                    deviceModel3.state = 0;
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            #region 关闭手工测试界面
                            if (productRecodingSoundCheckMicform3 is not null && productRecodingSoundCheckMicform3.Visible)
                                productRecodingSoundCheckMicform3.Close();
                            if (productFrmManualTest3 is not null && productFrmManualTest3.Visible)
                                productFrmManualTest3.Close();
                            if (ProducKeyform3 is not null && ProducKeyform3.Visible)
                                ProducKeyform3.Close();
                            if (ProducAccTestform3 is not null && ProducAccTestform3.Visible)
                                ProducAccTestform3.Close();
                            splitContainer4.SplitterDistance = 55;
                            foreach (var item in splitContainer4.Panel1.Controls)
                            {
                                if (item is Control control)
                                {
                                    control.Visible = true;
                                }
                            }
                            #endregion

                            dtGridView3.Rows.Clear();
                            labeldeviceNo3.Text = "";
                        }));
                }
            }

            return Task.CompletedTask;
        }
        #endregion

        /// <summary>
        /// Embeds the final "check the results" form in the slot's upper panel. Only an OK answer
        /// sends msg_id=99 and frees the slot; any other answer, or a send that fails (shown as
        /// 失败), leaves the slot occupied.
        /// </summary>
        private void showTestisOKForm(string deviceNo)
        {
            // The slot is chosen by matching deviceNo against the three labels; a number that
            // matches none does nothing.
            if (deviceNo == labeldeviceNo1.Text)
            {
                // The panel is shrunk and its existing controls are hidden before the new form is
                // added, so the prompt is the only visible control in it.
                RestoreParentForm();
                hidePanel1ctr();
                productFrmManualTest1 = new ProductFrmManualTest("测试完毕请检查测试结果", "",null);
                productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                // TopLevel must be false before the form is added to a Controls collection, since
                // Windows Forms refuses to add a top-level control as a child.
                productFrmManualTest1.TopLevel = false;
                productFrmManualTest1.Dock = DockStyle.Fill;
                productFrmManualTest1.Location = new Point(0, 0);
                splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;
                // The callback reads FormResult from whatever form productFrmManualTest1 holds
                // when it runs, not from the result argument. It also reads testip1 at that
                // moment.
                productFrmManualTest1.SetCallback(async (result) =>
                {
                    if (productFrmManualTest1.FormResult == DialogResult.OK)
                    {
                        string httpip = "http://" + testip1;
                        string cmd = "msg_id=99";

                        string apiUrl = httpip;
                        string Command = "/app/factorytest?" + cmd;
                        try
                        {
                            // Slot 1 records 通过 before sending; if the send throws, the catch
                            // overwrites it with 失败. Slots 2 and 3 show the device's reply
                            // instead.
                            showautotestResult(testip1,"99",  "通过","");
                            var currendResult = AutoTestCMD(apiUrl, Command, "info");
                            Serilog.Log.Error($"[{testip1} 发送] {cmd}{Environment.NewLine}");
                        }
                        catch (Exception) { showautotestResult(testip1, "99", "失败", "失败"); return; }
                        // Reached only when the send did not throw; the slot is then freed.
                        await UpdateTestStatus(deviceNo, -1);
                    }
                });
                productFrmManualTest1.Show();
            }
            else if (deviceNo == labeldeviceNo2.Text)
            {
                RestoreParentForm();
                hidePanel2ctr();
                productFrmManualTest2 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                productFrmManualTest2.TopLevel = false;
                productFrmManualTest2.Dock = DockStyle.Fill;
                productFrmManualTest2.Location = new Point(0, 0);
                splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;
                productFrmManualTest2.SetCallback(result =>
                {
                    if (productFrmManualTest2.FormResult == DialogResult.OK)
                    {
                        string httpip = "http://" + testip2;
                        string cmd = "msg_id=99";
                        string apiUrl = httpip;
                        string Command = "/app/factorytest?" + cmd;
                        try
                        {
                            var currendResult = AutoTestCMD(apiUrl, Command, "info");
                            showautotestResult(testip2, "99", currendResult, "");
                            Serilog.Log.Error($"[{testip2} 发送] {cmd}{Environment.NewLine}");
                        }
                        catch (Exception) { showautotestResult(testip2, "99", "失败", "失败"); return; }
                        // Not awaited, but UpdateTestStatus returns a completed task, so its
                        // synchronous clearing has finished before the callback returns.
                        UpdateTestStatus(deviceNo, -1);
                    }
                });
                productFrmManualTest2.Show();
            }
            else if (deviceNo == labeldeviceNo3.Text)
            {
                RestoreParentForm();
                hidePanel3ctr();
                productFrmManualTest3 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                productFrmManualTest3.FormBorderStyle = FormBorderStyle.None;
                productFrmManualTest3.TopLevel = false;
                productFrmManualTest3.Dock = DockStyle.Fill;
                productFrmManualTest3.Location = new Point(0, 0);
                splitContainer4.Panel1.Controls.Add(productFrmManualTest3);
                productFrmManualTest3.Size = splitContainer4.Panel1.ClientSize;
                productFrmManualTest3.SetCallback(result =>
                {
                    if (productFrmManualTest3.FormResult == DialogResult.OK)
                    {
                        string httpip = "http://" + testip3;
                        string cmd = "msg_id=99";
                        string apiUrl = httpip;
                        string Command = "/app/factorytest?" + cmd;
                        try
                        {
                            var currendResult = AutoTestCMD(apiUrl, Command, "info");
                            showautotestResult(testip3, "99", currendResult, "");
                            Serilog.Log.Error($"[{testip3} 发送] {cmd}{Environment.NewLine}");
                        }
                        catch (Exception) { showautotestResult(testip3, "99", "失败", "失败"); return; }
                        UpdateTestStatus(deviceNo, -1);
                    }
                });
                productFrmManualTest3.Show();
            }
        }

        /// <summary>
        /// Sets the upper panel to 35% of the container height, capped at 200 pixels. A height of
        /// 400 gives 140; a height of 800 gives 280, which is capped to 200. Every control
        /// currently in the panel is hidden; controls added afterwards keep their own visibility.
        /// </summary>
        private void hidePanel1ctr()
        {
            if ((int)(splitContainer2.Height * 0.35) > 200)
                splitContainer2.SplitterDistance = 200;
            else
                splitContainer2.SplitterDistance = (int)(splitContainer2.Height * 0.35);
           
            foreach (var item in splitContainer2.Panel1.Controls)
            {
                if (item is Control control)
                {
                    control.Visible = false;
                }
            }
        }
        /// <summary>
        /// Same as hidePanel1ctr, applied to slot 2's splitContainer3.
        /// </summary>
        private void hidePanel2ctr()
        {
            if ((int)(splitContainer3.Height * 0.35) > 200)
                splitContainer3.SplitterDistance = 200;
            else
                splitContainer3.SplitterDistance = (int)(splitContainer3.Height * 0.35);
            foreach (var item in splitContainer3.Panel1.Controls)
            {
                if (item is Control control)
                {
                    control.Visible = false;
                }
            }
        }
        /// <summary>
        /// Same as hidePanel1ctr, applied to slot 3's splitContainer4.
        /// </summary>
        private void hidePanel3ctr()
        {
            if ((int)(splitContainer4.Height * 0.35) > 200)
                splitContainer4.SplitterDistance = 200;
            else
                splitContainer4.SplitterDistance = (int)(splitContainer4.Height * 0.35);
            foreach (var item in splitContainer4.Panel1.Controls)
            {
                if (item is Control control)
                {
                    control.Visible = false;
                }
            }
        }


        /// <summary>
        /// Builds a red 48-point label counting down from 5 in the middle of panel8 and starts a
        /// Forms timer that lowers it. This must run on the UI thread; the recording step queues it
        /// there with BeginInvoke.
        /// </summary>
        private void InitializeCountdown()
        {
            remainingSeconds = 5;
            // 创建标签控件
            countdownLabel = new Label
            {
                AutoSize = true,
                Font = new Font("Arial", 48, FontStyle.Bold),
                ForeColor = System.Drawing.Color.Red,
                BackColor = Color.Transparent
            };
            // The text is set before centering, so the AutoSize width and height used below are
            // those of the digit in this font.
            countdownLabel.Text = remainingSeconds.ToString();
            // 添加到面板
            panel8.Controls.Add(countdownLabel);
            // 将 Label 控件上移到最上层
            countdownLabel.BringToFront();
            // 居中显示标签
            countdownLabel.Location = new System.Drawing.Point(
                (panel8.Width - countdownLabel.Width) / 2,
                (panel8.Height - countdownLabel.Height) / 2);

            // 初始化并启动计时器
            countdownTimer = new System.Windows.Forms.Timer();
            // Start comes before Interval and the Tick handler. This works because a Forms timer
            // raises Tick through this thread's message loop, which cannot run until this method
            // returns. At 900 ms per tick, five ticks take about 4.5 seconds.
            countdownTimer.Start();
            countdownTimer.Interval = 900;
            countdownTimer.Tick += CountdownTimer_Tick;
            countdownLabel.Text = remainingSeconds.ToString();
        }
        // 计时器事件处理
        private void CountdownTimer_Tick(object? sender, EventArgs e)
        {
            // This handler runs on the UI thread, but the label update is still queued with
            // BeginInvoke and so runs after the handler returns.
            remainingSeconds--;
            if (this.IsHandleCreated)
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    countdownLabel.Text = remainingSeconds.ToString();
                }));
            // On the fifth tick, when the count reaches 0, the label is removed from panel8 and
            // disposed. The timer is disposed too, which stops further ticks; a later call to
            // InitializeCountdown makes a new label and timer.
            if (remainingSeconds <= 0)
            {
                // 移除标签
                panel8.Controls.Remove(countdownLabel);
                countdownLabel.Dispose();
                countdownTimer.Dispose();
            }
        }


        /// <summary>
        /// Runs the test step for the current row of slot 1's grid, chosen by the row's msgid cell,
        /// and keeps the row index in CurrentTestOrderSort1. Everything up to the first await runs
        /// on the UI thread, including blocking HTTP calls. A msgid not handled here does nothing.
        /// </summary>
        private async void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            string msgid = dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();
            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
            string httpip = "http://" + testip1;
            if (msgid == "20")///LCD/LED灯 人工--模型1样机主板，2生产主板：2 录像预览  看设备是否有显示视频画面
            {
                // Starts the device's RTSP stream view and then marks the step 正在测试; no pass or
                // fail is recorded in this branch.
                await showRTSPvideo(testip1, rtspmodel);
                if (this.IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                    }));
                showautotestResult(testip1, msgid, "正在测试", "正在测试");
            }
            else if (msgid == "21")///录像--生产主板：21 录像：发3034录像 开始/停止 录像，播放录像文件开始/停止 录像文件回放 @Value以外的值都为失败
            {
                string autotest = "";
                string cmd = ":8082/api/setdeviceinfo/?custom=1&cmd=3034&par=0";
                // Command 3034 must answer Value 0; any other reply fails the step and stops here.
                autotest = AutoTestPostCMD(httpip, cmd, "Value");
                if (autotest != "0")
                {
                    showautotestResult(testip1, msgid, "失败", "失败");
                    return;
                }
                //录像
                await Task.Run(() =>
                    {
                        if (this.IsHandleCreated)
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                InitializeCountdown();
                            }));
                    });
                showautotestResult(testip1, msgid, "正在录制5秒的视频", "正在测试");
                await Task.Delay(200);
                // Recording runs on a thread-pool thread, so the blocking waits do not freeze the
                // UI. It sends cmd 1100 with par=1, waits 4000 ms, then sends cmd 1100 with par=0.
                // With the 200 ms delay this roughly spans the 4.5-second countdown. Both replies
                // must be 0 for 成功.
                await Task.Run(() =>
                    {
                        //录像
                        string cmdv = ":8082/api/setdeviceinfo/?custom=1&cmd=1100&par=1";
                        string cmdvalue = AutoTestPostCMD(httpip, cmdv, "Value");
                        if (cmdvalue == "0")
                        {
                            Task.Delay(4000).Wait();
                            cmdv = ":8082/api/setdeviceinfo/?custom=1&cmd=1100&par=0";
                            cmdvalue = AutoTestPostCMD(httpip, cmdv, "Value");
                            if (cmdvalue == "0")
                            {
                                cmdvalue = "成功";
                                showautotestResult(testip1, msgid, cmdvalue, "");
                            }
                            else
                            {
                                cmdvalue = "失败";
                                showautotestResult(testip1, msgid, cmdvalue, "失败");
                            }

                            // After a 500 ms pause, the next manual step is started on the UI
                            // thread. The failure path below starts it without the pause, so
                            // either outcome moves on.
                            Task.Delay(500).Wait();
                            if (this.IsHandleCreated)
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    doManualtest1();
                                }));

                        }
                        else
                        {
                            showautotestResult(testip1, msgid, "失败", "失败");
                            if (this.IsHandleCreated)
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    doManualtest1();
                                }));
                        }
                    });
            }
            else if (msgid == "22")//回放：
            {
                showautotestResult(testip1, msgid, "正在测试", "正在测试");
                // The device's media database is fetched over port 8082 into sunxi.db in the
                // current working directory.
                string url = httpip + ":8082/tmp/.data/sqlite/sunxi.db";
                string new_sqlite = Directory.GetCurrentDirectory() + "\\sunxi.db";
                string dbPath = Tools.HttpDownloadFile(url, new_sqlite);
                // The file is read only when HttpDownloadFile returns exactly the target path.
                // Otherwise playback is skipped, but the question below is still shown.
                if (dbPath == new_sqlite)
                {
                    try
                    {
                        // SQLite数据库连接字符串（路径 + 版本号）
                        string connectionString = $"Data Source={dbPath};Version=3;";
                        // 调用封装方法查询 MediaDir 表
                        string? dirValue = Tools.GetFirstDirValue(connectionString);
                        // 输出结果
                        if (dirValue != null)
                        {
                            Serilog.Log.Error("获取到的 dir 值为: " + dirValue);
                            //获取视频文件
                            var status = Tools.QueryMediaFile100(connectionString);
                            if (status.Count > 0)
                            {
                                PlayFile(mp, videoView1, httpip + ":8082/" + dirValue + "/" + status[0].Split('\t')[1]);
                            }
                        }
                        else
                        {
                            Console.WriteLine("未从 MediaDir 表中获取到数据");
                        }

                    }
                    catch (Exception ex)
                    {
                        // Errors go only to the console, and the question is still asked.
                        Console.WriteLine("发生错误: " + ex.Message);
                    }
                }

                // The question is asked whether or not playback started; the operator's answer
                // decides the result. OK passes and No fails; any other result records nothing
                // and does not move on.
                if (this.IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(delegate
                    {
                        // This reassigns productFrmManualTest1, the same field that slot 1's final
                        // confirmation and UpdateTestStatus use.
                        productFrmManualTest1 = new ProductFrmManualTest("正在回放TF卡文件，请确认视频画面是否显示正常？", "", null);
                        productFrmManualTest1.setlabdescfont();
                        // The grid's origin is converted from screen to this form's client
                        // coordinates. The prompt is then moved below it by its own height plus 80
                        // pixels; Show(this) opens it as an owned window, not a panel child.
                        Point p = dtGridView1.PointToScreen(Point.Empty);
                        Point point = this.PointToClient(p);
                        productFrmManualTest1.Location = new Point(point.X, point.Y + productFrmManualTest1.Size.Height + 80);
                        productFrmManualTest1.SetCallback(result =>
                        {
                            if (productFrmManualTest1.FormResult == DialogResult.OK)
                            {
                                showautotestResult(testip1, msgid, "通过","");
                                doManualtest1();
                            }
                            else if (productFrmManualTest1.FormResult == DialogResult.No)
                            {
                                showautotestResult(testip1, msgid, "失败", "失败");
                                doManualtest1();
                            }

                        });
                        productFrmManualTest1.Show(this);
                    }));
            }
            else if (msgid == "4")///格式化 发1013 ,等待2秒，看是否等于0 
            {
                if (this.IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                    }));
                showautotestResult(httpip, msgid, "正在格式化", "正在测试");

                // Cmd 1100 par=0 is sent first and its reply is overwritten unchecked. After 500
                // ms the format command 1013 par=1 is sent.
                string cmdvalue = AutoTestPostCMD(httpip, ":8082/api/setdeviceinfo/?custom=1&cmd=1100&par=0", "Value");
                await Task.Delay(500);
                cmdvalue = AutoTestPostCMD(httpip, ":8082/api/setdeviceinfo/?custom=1&cmd=1013&par=1", "Value");
                // Reply 0 passes. Reply -1 is shown as 无卡 and fails. Any other value is shown as
                // it is and fails. Each case waits 500 ms before reporting.
                if (cmdvalue == "0")
                {
                    await Task.Delay(500);
                    cmdvalue = "成功";
                    showautotestResult(httpip, msgid, cmdvalue, "通过");
                }
                else if (cmdvalue == "-1")
                {
                    await Task.Delay(500);
                    showautotestResult(httpip, msgid, "无卡", "失败");

                }
                else
                {
                    await Task.Delay(500);
                    showautotestResult(httpip, msgid, cmdvalue, "失败");
                }
                if (this.IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                    }));
            }
            else if (msgid == "1")//进入软件版本：
            {
                // Testlists1 values are ';'-separated, and their third field is the command path:
                // a value a;b;/cmd sends /cmd. Only the first entry whose key matches is used, and
                // the handler then returns.
                foreach (KeyValuePair<string, string> item in Testlists1)
                {
                    if (item.Key == msgid)
                    {
                        string cmdline = item.Value.Split(";")[2];
                        string currendResult = AutoTestCMD(httpip, cmdline, "info");
                        // A non-empty reply is stored in fwversion and shown; an empty reply fails
                        // the step.
                        if (!string.IsNullOrEmpty(currendResult))
                        {
                            fwversion = currendResult;
                            showautotestResult(testip1, msgid, currendResult, "");
                        }
                        else
                            showautotestResult(testip1, msgid, "失败", "失败");
                        return;
                    }
                }
            }
            else if (msgid == "2")//系统时间;
            {
                foreach (KeyValuePair<string, string> item in Testlists1)
                {
                    if (item.Key == msgid)
                    {
                        string cmdline = item.Value.Split(";")[2];
                        // The placeholder getdatetime() is replaced by the PC's local time as 14
                        // digits, from year down to second.
                        cmdline = cmdline.Replace("getdatetime()", DateTime.Now.ToString("yyyyMMddHHmmss"));
                        string currendResult = AutoTestCMD(httpip, cmdline, "info");
                        // A reply of Success, after removing CR LF pairs, is shown as 成功. Any
                        // other reply is shown unchanged and is not marked as failed.
                        if (currendResult.Replace("\r\n", "") == "Success")
                        {
                            currendResult = "成功";

                        }
                        showautotestResult(testip1, msgid, currendResult, "");
                        return;
                    }
                }


            }
            else if (msgid == "3")//进入报警信息 OK
            {
                foreach (KeyValuePair<string, string> item in Testlists1)
                {
                    if (item.Key == msgid)
                    {
                        break;
                    }
                }
            }

        }

    }
}
