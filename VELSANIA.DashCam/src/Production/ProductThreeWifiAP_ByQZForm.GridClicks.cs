/*
 * Runs a production test step on one of two camera devices whenever an operator clicks a row in
 * the second or third test grid. Each handler reads the row's msgid and sends HTTP commands to
 * port 8082 of the device at testip2 or testip3. Results go into the grid through
 * showautotestResult. Steps that need a person's judgement continue the sequence by posting
 * doManualtest2 or doManualtest3 to the UI thread. The two handlers mirror each other and keep
 * separate state per grid, except for rtspmodel, fwversion and the local sunxi.db path, which they
 * share. The Dispose override releases the designer's component container.
 */
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.UsbTest;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;


namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByQZForm : System.Windows.Forms.Form, IMessageReceiver
    {
        /// <summary>
        /// Runs the step for grid 2. The step comes from CurrentRow rather than e.RowIndex, and e
        /// is never read, so any content click in the row starts it. A msgid that matches no branch
        /// does nothing.
        /// </summary>
        private async void dtGridView2_CellContentClick(Object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // If the grid has no current row, or the msgid2 cell is empty, this line throws before
            // any command is sent.
            string msgid = dtGridView2.CurrentRow.Cells["msgid2"].Value.ToString();
            // Kept in a field, so the clicked row's index stays available after this handler
            // returns.
            CurrentTestOrderSort2 = dtGridView2.CurrentRow.Index;
            // Every request below appends a path that begins with ":8082/", which makes a full URL
            // on port 8082 of the grid 2 device.
            string httpip = "http://" + testip2;
            if (msgid == "20")//摄像头
            {
                // Awaited, so the stream has been started before the row is marked. This branch
                // only marks the row as being tested and records no pass or fail.
                await showRTSPvideo2(testip2, rtspmodel);
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {

                    }));
                }
                showautotestResult(testip2, msgid, $"正在测试", "正在测试");
            }
            else if (msgid == "21")//mic
            {
                string miccmd;
                string micvalue;
                //打开mic录音开关
                miccmd = ":8082/api/setdeviceinfo/?custom=1&cmd=3034&par=0";
                // The reply's "Value" field must be exactly "0". Any other reply, including error
                // text, fails the step before the countdown starts and before the sequence moves
                // on.
                micvalue = AutoTestPostCMD(httpip, miccmd, "Value");
                if (micvalue != "0")
                {
                    showautotestResult(testip2, msgid, $"失败", "失败");
                    return;
                }
                // Task.Run only posts InitializeCountdown back to the UI thread. The
                // IsHandleCreated check skips the post when the form has no window handle, because
                // BeginInvoke needs one.
                await Task.Run(() =>
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(delegate ()
                        {
                            InitializeCountdown();
                        }));
                    }
                });
                // Timing after this label: a 200 ms pause, about 4000 ms between the par=1 and
                // par=0 requests, then a 500 ms pause before the next step.
                showautotestResult(testip2, msgid, $"正在录制5秒的视频", "正在测试");
                await Task.Delay(200);
                // Runs on the thread pool so the blocking Wait calls do not freeze the form. Here
                // showautotestResult is called from the pool thread, while doManualtest2 is
                // marshalled to the UI thread.
                await Task.Run(() =>
                {
                    //打开补光灯
                    string cmd = ":8082/api/setdeviceinfo/?custom=1&cmd=1100&par=1";
                    var value = AutoTestPostCMD(httpip, cmd, "Value");
                    if (value == "0")
                    {
                        // Blocks this pool thread for the 4 seconds the setting stays at par=1.
                        Task.Delay(4000).Wait();
                        //关闭补光灯
                        value = AutoTestPostCMD(httpip, ":8082/api/setdeviceinfo/?custom=1&cmd=1100&par=0", "Value");
                        if (value == "0")
                        {
                            value = "成功";
                            // Success passes an empty second argument and failure passes the
                            // failure text. The other branches follow the same pattern.
                            showautotestResult(testip2, msgid, $"{value}", "");
                        }
                        else
                        {
                            value = "失败";
                            showautotestResult(testip2, msgid, $"{value}", "失败");
                        }
                        // Gives the result time to appear before the next manual step starts.
                        Task.Delay(500).Wait();
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(delegate ()
                            {
                                // Reached on success and on failure, so the sequence moves on
                                // either way.
                                doManualtest2();
                            }));
                        }
                    }
                    else
                    {
                        // When the first request fails, the par=0 request is never sent, and the
                        // next step starts without the 500 ms pause.
                        showautotestResult(testip2, msgid, $"失败", $"失败");
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(delegate ()
                            {
                                doManualtest2();
                            }));
                        }
                    }
                });
            }
            else if (msgid == "22")//oled
            {
                showautotestResult(testip2, msgid, $"正在测试", "正在测试");
                // Fetches the device's SQLite database file over HTTP.
                string url = httpip + ":8082/tmp/.data/sqlite/sunxi.db";
                // A fixed file in the working directory. It is overwritten on each run and is the
                // same file the grid 3 handler uses.
                string localFilePath = Directory.GetCurrentDirectory() + "\\sunxi.db";
                string SaveImgePath = Tools.HttpDownloadFile(url, localFilePath);
                // Any return value other than the local path counts as a failed download. Playback
                // is then skipped, but the confirmation dialog below still opens.
                if (SaveImgePath == localFilePath) // 检查文件是否存在
                {
                    // 创建数据库连接字符串
                    String DBPATH = "Data Source=" + localFilePath + ";Version=3;";

                    try
                    {
                        // Only a non-null value leads to playback. A null value is logged to the
                        // console and no file is played.
                        string firstDir = Tools.GetFirstDirValue(DBPATH);

                        // 确保获取到的值不为 null
                        if (firstDir != null)
                        {
                            // 打印获取到的值
                            Log.Error("获取到的 dir 值为: " + firstDir);

                            // Each entry is split on a tab and its second field is used as the
                            // file name. For example, firstDir "DCIM" and entry "7\tA.mp4" give
                            // httpip + ":8082/DCIM/A.mp4". An entry without a tab throws, and the
                            // catch below takes it.
                            var filePaths = Tools.QueryMediaFile100(DBPATH);
                            if (filePaths.Count > 0)
                            {
                                // 播放第一个文件
                                PlayFile(mp2, videoView2, httpip + ":8082/" + firstDir + "/" + filePaths[0].Split('\t')[1]);

                            }
                        }
                        else
                        {
                            // 如果未从 MediaDir 表中获取到数据
                            Console.WriteLine("未从 MediaDir 表中获取到数据");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from the query or from playback are only written to the console,
                        // and the flow continues to the dialog.
                        Console.WriteLine("发生错误: " + ex.Message);
                    }

                }
                // The dialog opens whether or not anything played, and the operator decides the
                // result.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {
                        // A new dialog is made on each click and replaces the field. The callback
                        // below reads the field, so it sees this newest instance.
                        productFrmManualTest2 = new ProductFrmManualTest("正在回放TF卡文件，请确认视频画面是否显示正常？", "", null);
                        productFrmManualTest2.setlabdescfont();
                        Point point1 = dtGridView2.PointToScreen(Point.Empty);
                        Point point2 = this.PointToClient(point1);
                        // Puts the dialog below the grid. The grid's top-left corner is converted
                        // to form client coordinates, then the dialog height plus 80 is added to
                        // Y. For example, a corner at (10,50) with a dialog 200 high gives
                        // (10,330).
                        productFrmManualTest2.Location = new Point(point2.X, point2.Y + productFrmManualTest2.Size.Height + 80);
                        // Checks the dialog's FormResult, not the result argument. OK records a
                        // pass and No records a failure, and both advance. Any other result
                        // records nothing and does not call doManualtest2.
                        productFrmManualTest2.SetCallback(result =>
                        {
                            if (productFrmManualTest2.FormResult == System.Windows.Forms.DialogResult.OK)
                            {
                                showautotestResult(testip2, msgid, $"通过", "");
                                doManualtest2();
                            }
                            else if (productFrmManualTest2.FormResult == System.Windows.Forms.DialogResult.No)
                            {
                                showautotestResult(testip2, msgid, $"失败", "失败");
                                doManualtest2();
                            }
                        });
                        // Non-modal and owned by this form, so the handler returns at once and the
                        // outcome arrives only through the callback.
                        productFrmManualTest2.Show(this);
                    }));
                }
            }
            else if (msgid == "4")//tf卡
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {
                    }));
                }
                showautotestResult(httpip, msgid, $"正在格式化", "正在测试");
                // This reply is never checked. The next assignment replaces it, so only the second
                // request decides the outcome.
                string cmdvalue = AutoTestPostCMD(httpip, ":8082/api/setdeviceinfo/?custom=1&cmd=1100&par=0", "Value");
                await Task.Delay(500);
                cmdvalue = AutoTestPostCMD(httpip, ":8082/api/setdeviceinfo/?custom=1&cmd=1013&par=1", "Value");
                // "0" records a pass and "-1" shows that no card is present. Any other reply is
                // shown as raw text and marked as failed.
                if (cmdvalue == "0")
                {
                    await Task.Delay(500);
                    cmdvalue = "成功";
                    showautotestResult(httpip, msgid, $"{cmdvalue}", "通过");
                }
                else if (cmdvalue == "-1")
                {
                    await Task.Delay(500);
                    showautotestResult(httpip, msgid, $"无卡", "失败");
                }
                else
                {
                    await Task.Delay(500);
                    showautotestResult(httpip, msgid, $"{cmdvalue}", "失败");
                }
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {

                    }));
                }
            }
            else if (msgid == "1")//固件版本
            {
                // Looks up the row's entry in Testlists2 and stops at the first matching key. If
                // no key matches, nothing is sent or shown.
                foreach (KeyValuePair<string, string> kv in Testlists2)
                {
                    if (kv.Key == msgid)
                    {
                        // The entry's value is separated by semicolons, and its third field is the
                        // command path. A value with fewer than three fields throws here.
                        string cmdstr = kv.Value.Split(";")[2];
                        // The command is read from the "info" field of the reply. A non-empty
                        // reply is stored in fwversion, which both grid handlers write, so the
                        // latest reading replaces the earlier one.
                        string cmdvalue = AutoTestCMD(httpip, cmdstr, "info");
                        if (!string.IsNullOrEmpty(cmdvalue))
                        {
                            fwversion = cmdvalue;
                            showautotestResult(testip2, msgid, $"{cmdvalue}", "");
                        }
                        else
                        {
                            showautotestResult(testip2, msgid, $"失败", "失败");
                        }
                        break;
                    }
                }
            }

            else if (msgid == "2")//校准时间
            {
                foreach (KeyValuePair<string, string> kv in Testlists2)
                {
                    if (kv.Key == msgid)
                    {
                        string cmdstr = kv.Value.Split(";")[2];
                        // The placeholder "getdatetime()" is replaced with the PC's local time as
                        // 14 digits, year first, down to seconds.
                        cmdstr = cmdstr.Replace("getdatetime()", System.DateTime.Now.ToString("yyyyMMddHHmmss"));
                        string cmdvalue = AutoTestCMD(httpip, cmdstr, "info");
                        // Removes CRLF before comparing. Any reply other than "Success" is shown
                        // unchanged, with no failure marker.
                        if (cmdvalue.Replace("\r\n", "") == "Success")
                        {
                            cmdvalue = "成功";
                        }
                        showautotestResult(testip2, msgid, $"{cmdvalue}", "");
                        break;
                    }
                }
            }
            else if (msgid == "3")
            {
                // Finds the matching entry and stops. No command is sent and no result is shown
                // for this msgid.
                foreach (KeyValuePair<string, string> kv in Testlists2)
                {
                    if (kv.Key == msgid)
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Runs the step for grid 3. It works the same way as the grid 2 handler, but uses testip3,
        /// Testlists3, mp3, videoView3, productFrmManualTest3 and doManualtest3. It shares
        /// rtspmodel, fwversion and the sunxi.db path with grid 2.
        /// </summary>
        private async void dtGridView3_CellContentClick(Object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Throws if the grid has no current row or the msgid3 cell is empty.
            string msgid = dtGridView3.CurrentRow.Cells["msgid3"].Value.ToString();
            // Kept after this handler returns, separately from CurrentTestOrderSort2.
            CurrentTestOrderSort3 = dtGridView3.CurrentRow.Index;
            string httpip = "http://" + testip3;
            if (msgid == "20")//摄像头
            {
                await showRTSPvideo3(testip3, rtspmodel);
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {

                    }));
                }
                showautotestResult(testip3, msgid, $"正在测试", "正在测试");
            }
            else if (msgid == "21")//mic
            {
                string miccmd;
                string micvalue;
                //打开mic录音开关
                miccmd = ":8082/api/setdeviceinfo/?custom=1&cmd=3034&par=0";
                micvalue = AutoTestPostCMD(httpip, miccmd, "Value");
                // Any reply other than "0" fails the step and ends it without advancing the
                // sequence.
                if (micvalue != "0")
                {
                    showautotestResult(testip3, msgid, $"失败", "失败");
                    return;
                }
                await Task.Run(() =>
                {
                    // Skips the countdown when the form has no window handle, because BeginInvoke
                    // needs one.
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(delegate ()
                        {
                            InitializeCountdown();
                        }));
                    }
                });
                showautotestResult(testip3, msgid, $"正在录制5秒的视频", "正在测试");
                await Task.Delay(200);
                // Blocking waits stay on the thread pool. Only doManualtest3 is marshalled to the
                // UI thread.
                await Task.Run(() =>
                {
                    //打开补光灯
                    string cmd = ":8082/api/setdeviceinfo/?custom=1&cmd=1100&par=1";
                    var value = AutoTestPostCMD(httpip, cmd, "Value");
                    if (value == "0")
                    {
                        // Holds the par=1 setting for about 4 seconds before par=0 is sent.
                        Task.Delay(4000).Wait();
                        //关闭补光灯
                        value = AutoTestPostCMD(httpip, ":8082/api/setdeviceinfo/?custom=1&cmd=1100&par=0", "Value");
                        if (value == "0")
                        {
                            value = "成功";
                            showautotestResult(testip3, msgid, $"{value}", "");
                        }
                        else
                        {
                            value = "失败";
                            showautotestResult(testip3, msgid, $"{value}", "失败");
                        }
                        Task.Delay(500).Wait();
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(delegate ()
                            {
                                // Called after both success and failure, so the sequence keeps
                                // moving.
                                doManualtest3();
                            }));
                        }
                    }
                    else
                    {
                        // The par=0 request is skipped when par=1 was not accepted.
                        showautotestResult(testip3, msgid, $"失败", $"失败");
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(delegate ()
                            {
                                doManualtest3();
                            }));
                        }
                    }
                });

            }
            else if (msgid == "22")//oled
            {
                showautotestResult(testip3, msgid, $"正在测试", "正在测试");
                string url = httpip + ":8082/tmp/.data/sqlite/sunxi.db";
                // Same local file as the grid 2 handler, so running both playback steps at once
                // makes them write the same path.
                string localFilePath = Directory.GetCurrentDirectory() + "\\sunxi.db";
                string SaveImgePath = Tools.HttpDownloadFile(url, localFilePath);
                // Any return value other than the local path skips playback, but the dialog still
                // opens.
                if (SaveImgePath == localFilePath) // 检查文件是否存在
                {
                    // 创建数据库连接字符串
                    String DBPATH = "Data Source=" + localFilePath + ";Version=3;";

                    try
                    {
                        string firstDir = Tools.GetFirstDirValue(DBPATH);

                        // 确保获取到的值不为 null
                        if (firstDir != null)
                        {
                            // 打印获取到的值
                            Log.Error("获取到的 dir 值为: " + firstDir);

                            var filePaths = Tools.QueryMediaFile100(DBPATH);
                            if (filePaths.Count > 0)
                            {
                                // 播放第一个文件
                                PlayFile(mp3, videoView3, httpip + ":8082/" + firstDir + "/" + filePaths[0].Split('\t')[1]);

                            }
                        }
                        else
                        {
                            // 如果未从 MediaDir 表中获取到数据
                            Console.WriteLine("未从 MediaDir 表中获取到数据");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are written only to the console. The dialog below still
                        // opens.
                        Console.WriteLine("发生错误: " + ex.Message);
                    }

                }
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {
                        // Replaces productFrmManualTest3 on each click, and the callback reads
                        // this field.
                        productFrmManualTest3 = new ProductFrmManualTest("正在回放TF卡文件，请确认视频画面是否显示正常？", "", null);
                        productFrmManualTest3.setlabdescfont();
                        Point point1 = dtGridView3.PointToScreen(Point.Empty);
                        Point point2 = this.PointToClient(point1);
                        // Offsets the dialog downward from the grid's corner by its own height
                        // plus 80.
                        productFrmManualTest3.Location = new Point(point2.X, point2.Y + productFrmManualTest3.Size.Height + 80);
                        // Only OK or No records a result and calls doManualtest3. Any other
                        // FormResult leaves the row unresolved.
                        productFrmManualTest3.SetCallback(result =>
                        {
                            if (productFrmManualTest3.FormResult == System.Windows.Forms.DialogResult.OK)
                            {
                                showautotestResult(testip3, msgid, $"通过", "");
                                doManualtest3();
                            }
                            else if (productFrmManualTest3.FormResult == System.Windows.Forms.DialogResult.No)
                            {
                                showautotestResult(testip3, msgid, $"失败", "失败");
                                doManualtest3();
                            }
                        });
                        // Returns immediately. The verdict arrives later through the callback.
                        productFrmManualTest3.Show(this);
                    }));
                }
            }
            else if (msgid == "4")//tf卡
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {
                    }));
                }
                showautotestResult(httpip, msgid, $"正在格式化", "正在测试");
                // This reply is replaced before it is checked, so only the next request's reply
                // matters.
                string cmdvalue = AutoTestPostCMD(httpip, ":8082/api/setdeviceinfo/?custom=1&cmd=1100&par=0", "Value");
                await Task.Delay(500);
                cmdvalue = AutoTestPostCMD(httpip, ":8082/api/setdeviceinfo/?custom=1&cmd=1013&par=1", "Value");
                // "0" records a pass and "-1" means no card. Any other reply is shown raw as a
                // failure.
                if (cmdvalue == "0")
                {
                    await Task.Delay(500);
                    cmdvalue = "成功";
                    showautotestResult(httpip, msgid, $"{cmdvalue}", "通过");
                }
                else if (cmdvalue == "-1")
                {
                    await Task.Delay(500);
                    showautotestResult(httpip, msgid, $"无卡", "失败");
                }
                else
                {
                    await Task.Delay(500);
                    showautotestResult(httpip, msgid, $"{cmdvalue}", "失败");
                }
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(delegate ()
                    {

                    }));
                }
            }
            else if (msgid == "1")//固件版本
            {
                // Stops at the first Testlists3 entry whose key matches. If none matches, nothing
                // happens.
                foreach (KeyValuePair<string, string> kv in Testlists3)
                {
                    if (kv.Key == msgid)
                    {
                        // Takes the third semicolon-separated field as the command path. A shorter
                        // value throws.
                        string cmdstr = kv.Value.Split(";")[2];
                        string cmdvalue = AutoTestCMD(httpip, cmdstr, "info");
                        if (!string.IsNullOrEmpty(cmdvalue))
                        {
                            // Writes the same fwversion field as grid 2.
                            fwversion = cmdvalue;
                            showautotestResult(testip3, msgid, $"{cmdvalue}", "");
                        }
                        else
                        {
                            showautotestResult(testip3, msgid, $"失败", "失败");
                        }
                        break;
                    }
                }
            }

            else if (msgid == "2")//校准时间
            {
                foreach (KeyValuePair<string, string> kv in Testlists3)
                {
                    if (kv.Key == msgid)
                    {
                        string cmdstr = kv.Value.Split(";")[2];
                        // Replaces the placeholder with the PC's current local time in
                        // yyyyMMddHHmmss format.
                        cmdstr = cmdstr.Replace("getdatetime()", System.DateTime.Now.ToString("yyyyMMddHHmmss"));
                        string cmdvalue = AutoTestCMD(httpip, cmdstr, "info");
                        // Only "Success", once CRLF is removed, is shown as success. Anything else
                        // is shown as received.
                        if (cmdvalue.Replace("\r\n", "") == "Success")
                        {
                            cmdvalue = "成功";
                        }
                        showautotestResult(testip3, msgid, $"{cmdvalue}", "");
                        break;
                    }
                }
            }
            else if (msgid == "3")
            {
                // Only finds the matching entry. No request is sent for this msgid.
                foreach (KeyValuePair<string, string> kv in Testlists3)
                {
                    if (kv.Key == msgid)
                    {
                        break;
                    }
                }
            }
        }
        #region "补充UI控件代码"
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer's components are released only when disposing is true, that is, on an
            // explicit Dispose call rather than finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Always called, so the base Form releases its own resources whichever way Dispose was
            // reached.
            base.Dispose(disposing);
        }
        #endregion
    }
}
