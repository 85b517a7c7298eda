/*
 * Runs a device's automatic test list over HTTP, previews device video in three LibVLC players
 * bound to three video views, and handles clicks in the manual-test grid by opening test dialogs
 * and saving their results. Every video path takes the same order: beforeshowvideo posts
 * pre-stream commands, InitializePlayers creates the shared LibVLC instance and players once, and
 * PlayStream or PlayFile binds a player to its view and starts playback on the UI thread. The grid
 * handler reads the clicked row, restarts the preview when needed, and then picks a dialog by the
 * command detail's CmdAttr. Modal dialogs leave their result in retValue for one save block at the
 * end. Modeless dialogs save through their own callbacks. Shared form state includes libVLC, mp,
 * mp2, mp3, the rtsp fields, testip1, deviceId1 and barCode1.
 */
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Console = System.Console;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByQZForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Makes two passes over Testlists3. The first pass runs each item whose Value field [1] is
        /// "1" and branches on the item's Key. The second pass stops at the first item whose field
        /// [1] is "2". The method has no await outside key "4", so up to that point it runs
        /// synchronously on the caller's thread.
        /// </summary>
        private async Task StartAutoTest3(string deviceIP)
        {
            string httpip = "http://" + deviceIP;
            foreach (var item in Testlists3)
            {
                // Value is split on ';', so "x;1;cmd" gives field [1] "1" and field [2] "cmd".
                // These two reads sit outside the try. A Value with fewer than two fields, or
                // fewer than three when field [1] is "1", throws here and ends the whole method.
                if (item.Value.Split(";")[1] == "1")
                {
                    string command = item.Value.Split(";")[2];
                    try
                    {
                        // Key "1" stores the reply read under "Version" in fwversion even when it
                        // is empty. A null or empty reply marks the row 失败 in both result columns.
                        if (item.Key == "1")
                        {
                            string value = AutoTestCMD(httpip, command, "Version");
                            fwversion = value;

                            if (!string.IsNullOrEmpty(value))
                            {
                                showautotestResult(deviceIP, item.Key, value, "");
                            }
                            else
                            {
                                showautotestResult(deviceIP, item.Key, "失败", "失败");
                            }

                        }
                        else if (item.Key == "2")
                        {

                            // Key "2" ignores the configured command and builds its own. It posts
                            // the current local date in yyyy-MM-dd form and, only after that
                            // succeeds, the time in 24-hour HH:mm:ss form.
                            command = ":8082/api/setdeviceinfo/?custom=1&cmd=3005&str=" + DateTime.Now.ToString("yyyy-MM-dd");
                            string re = AutoTestPostCMD(httpip, command, "Value");

                            // The time is sent only after the date write returns "0". If either
                            // write returns anything else, the row shows 失败.
                            if (re == "0")
                            {
                                command = ":8082/api/setdeviceinfo/?custom=1&cmd=3006&str=" + DateTime.Now.ToString("HH:mm:ss");
                                re = AutoTestPostCMD(httpip, command, "Value");
                                // Both posts must return exactly "0" before the row shows 成功 and
                                // 通过.
                                if (re == "0")
                                {
                                    showautotestResult(deviceIP, item.Key, "成功", "通过");
                                }
                            }
                            if (re != "0")
                            {
                                showautotestResult(deviceIP, item.Key, "失败", "失败");
                            }
                        }
                        else if (item.Key == "3")
                        {
                            // Key "3" also replaces the configured command. It reads disk_status,
                            // and only "0" counts as success. Any other value, including a null
                            // reply, shows 失败 in both columns.
                            command = ":8082/api/getdeviceinfo/?custom=1&cmd=2004";

                            string value = AutoTestCMD(httpip, command, "disk_status");
                            if (value == "0")
                            {
                                value = "成功";
                                showautotestResult(deviceIP, item.Key, value, "");
                            }
                            else
                            {
                                value = "失败";
                                showautotestResult(deviceIP, item.Key, value, value);
                            }
                        }
                        else if (item.Key == "4")
                        {
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                }));
                            }

                            // Key "4" first shows the in-progress text, then posts cmd 1013 with
                            // par=1. The reply decides the row: "0" gives 成功/通过, "-1" gives 无卡/失败,
                            // and anything else shows the raw reply with 失败. Each outcome waits
                            // 500 ms before the row is updated.
                            showautotestResult(deviceIP, item.Key, "正在格式化", "正在测试");
                            string cmdvalue = "";

                            var vw = AutoTestPostCMD(httpip, ":8082/api/setdeviceinfo/?custom=1&cmd=1013&par=1", "Value");

                            cmdvalue = vw;
                            if (cmdvalue == "0")
                            {
                                await Task.Delay(500);
                                cmdvalue = "成功";
                                showautotestResult(deviceIP, item.Key, cmdvalue, "通过");
                            }
                            else if (cmdvalue == "-1")
                            {
                                await Task.Delay(500);
                                showautotestResult(deviceIP, item.Key, "无卡", "失败");
                            }
                            else
                            {
                                await Task.Delay(500);
                                showautotestResult(deviceIP, item.Key, cmdvalue, "失败");
                            }

                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                }));
                            }
                        }
                        else
                        {
                            // Any other key sends its configured command unchanged. CRLF pairs are
                            // removed only for the comparison, so "Success\r\n" is shown as 成功,
                            // while any other reply is shown raw, line breaks included. A null
                            // reply throws at Replace; the catch absorbs it and the row is left
                            // unchanged.
                            var v = AutoTestCMD(httpip, command, "Value");
                            if (v.Replace("\r\n", "") == "Success")
                            {
                                v = "成功";
                            }
                            showautotestResult(deviceIP, item.Key, v, "");
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    // The log entry sits after the try, so it is written even when the branch
                    // threw. For keys "2" and "3" it logs the replaced command; for key "2" that
                    // is the time command only if the date write returned "0".
                    Serilog.Log.Error($"[{deviceIP} 发送] {command}{Environment.NewLine}");
                }
                // The 350 ms pause runs for every item, skipped ones included, and blocks the
                // current thread. A list of ten items therefore takes at least 3.5 s on top of the
                // device round trips.
                Thread.Sleep(350);
            }
            Serilog.Log.Error("发送人工指令");
            // Only the first item whose field [1] is "2" is looked at, because break follows the
            // check. If that item's key is not "20", nothing is shown. For example, a "19" item
            // before a "20" item ends the loop at "19".
            foreach (var item in Testlists3)
            {
                if (item.Value.Split(";")[1] == "2")
                {
                    if (item.Key == "20")
                    {
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                // The row update is posted to the UI thread. The foreach variable
                                // is fresh on each iteration, so the lambda still sees the key
                                // "20" item after the loop has ended.
                                showautotestResult(deviceIP, item.Key, "正在测试", "正在测试");
                            }));
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Stops mp on a thread-pool task that is not awaited, so the method returns before the
        /// player has stopped. Callers cannot assume mp is idle when this returns.
        /// </summary>
        private void StopPlayer1()
        {


            Task.Run(async () =>
            {
                if (mp != null)
                {
                    mp.Stop();
                    // The media is disposed and set to null, so a later PlayFile finds no media
                    // and does not dispose it a second time.
                    if (mp.Media != null) { mp.Media.Dispose(); mp.Media = null; }
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                // Detaching the view means the view shows nothing until PlayStream
                                // or PlayFile assigns a player to it again; both of those always
                                // reassign view.MediaPlayer before playing.
                                videoView1.MediaPlayer = null; // 重置视频视图
                                videoView1.BackColor = Color.Black; // 设置背景色
                            }


                            catch (Exception ex) { Serilog.Log.Error("停止播放器时出错: " + ex.Message); }
                        }));
                }
            });


        }


        /// <summary>
        /// Same sequence as StopPlayer1, but for mp2 and videoView2.
        /// </summary>
        private void StopPlayer2()
        {

            Task.Run(async () =>
            {
                if (mp2 != null)
                {
                    mp2.Stop();
                    if (mp2.Media != null) { mp2.Media.Dispose(); mp2.Media = null; }
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                videoView2.MediaPlayer = null; // 重置视频视图
                                videoView2.BackColor = Color.Black; // 设置背景色
                            }


                            catch (Exception ex) { Serilog.Log.Error("停止播放器时出错: " + ex.Message); }
                        }));
                }
            });


        }

        /// <summary>
        /// Same sequence as StopPlayer1, but for mp3 and videoView3.
        /// </summary>
        private void StopPlayer3()
        {

            Task.Run(async () =>
            {
                if (mp3 != null)
                {
                    mp3.Stop();
                    if (mp3.Media != null) { mp3.Media.Dispose(); mp3.Media = null; }
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                videoView3.MediaPlayer = null; // 重置视频视图
                                videoView3.BackColor = Color.Black; // 设置背景色
                            }


                            catch (Exception ex) { Serilog.Log.Error("停止播放器时出错: " + ex.Message); }
                        }));
                }
            });
        }

        // 初始化播放器（复用实例）
        private void InitializePlayers()
        {
            // Creation happens only while libVLC is null. Later calls reuse the same LibVLC
            // instance and all three players, so every Media built elsewhere shares this libVLC.
            if (libVLC == null)
            {
                libVLC = new LibVLC();

                mp = new MediaPlayer(libVLC);
                mp2 = new MediaPlayer(libVLC);
                mp3 = new MediaPlayer(libVLC);

                // BeginInvoke needs a window handle. Without one the views stay unbound here, and
                // the play methods bind them later.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        videoView1.MediaPlayer = mp;
                        videoView2.MediaPlayer = mp2;
                        videoView3.MediaPlayer = mp3;
                    }));
                }
            }
        }

        // 统一播放方法
        private void PlayFile(MediaPlayer player, VideoView view, string fileurl)
        {
            // The player is stopped and its old media disposed before new media is created, so
            // each call replaces whatever the player had. Media is not set to null here;
            // Play(media) replaces it.
            Serilog.Log.Error("PlayFile:" + fileurl);
            if (player.IsPlaying)
            {
                player.Stop();
            }

            if (player.Media != null)
            {
                player.Media.Dispose();
            }

            var media = new Media(libVLC, new Uri(fileurl));
            // The caching options are in milliseconds: 3000 ms for network input and 2500 ms for
            // files, which are larger buffers than the live stream uses.
            media.AddOption(":network-caching=3000");
            media.AddOption(":drop-late-frames");
            media.AddOption(":skip-frames");                // 跳帧保同步
            media.AddOption(":file-caching=2500");         // 缓冲调优
            media.AddOption(":avcodec-hw=any");           // 硬件解码
            media.AddOption(":audio-volume=100");  // 初始音量 256=100%

            player.Volume = 100;

            // If the form has no handle yet, the media is built but never played.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    // Binding the view, unmuting and setting volume 100 all run on the UI thread
                    // right before Play, so the player starts audible even if an earlier stream
                    // set its volume to 0.
                    view.MediaPlayer = player;
                    view.MediaPlayer.Mute = false;
                    player.Mute = false;
                    player.Volume = 100;
                    player.Play(media);
                }));
            }
        }

        // 统一播放方法
        private void PlayStream(MediaPlayer player, VideoView view, string deviceIP, string mode)
        {
            string rtspUrl = mode + deviceIP + ":8554/ch00";
            var media = new Media(libVLC, new Uri(rtspUrl));
            // The 200 ms caching and buffer values keep the live preview close to real time at the
            // cost of smoothness. Unlike PlayFile, the previous media is neither stopped nor
            // disposed here.
            media.AddOption(":live-caching=200");
            media.AddOption(":network-caching=200");
            media.AddOption(":rtsp-frame-buffer-size=200");
            media.AddOption(":avcodec-hw=any");
            media.AddOption(":mms-timeout=200");
            media.AddOption(":http-reconnect");

            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    view.MediaPlayer = player;
                    // Volume 0 keeps the preview silent; PlayFile sets volume 100 again on the
                    // same player.
                    player.Volume = 0;
                    player.Play(media);
                }));
            }
        }

        /// <summary>
        /// retryCount is a captured local shared by every Stopped event on this player and is never
        /// reset. Across the player's lifetime at most five failed attempts are made in total.
        /// </summary>
        private void SetupAutoReconnect(MediaPlayer player, string rtspUrl)
        {
            int retryCount = 0;
            DateTime lastAttemptTime = DateTime.MinValue;

            player.Stopped += async (o, e) =>
            {
                // Each attempt waits 1 s, then checks the form is still usable. After five
                // failures, about 5 s in, the loop ends, and later Stopped events skip it because
                // retryCount is already 5.
                while (retryCount < 5)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));

                    if (!this.IsHandleCreated || this.IsDisposed)
                        break;

                    try
                    {
                        // Invoke runs the play call synchronously on the UI thread. Success means
                        // only that Invoke returned without throwing; an exception counts one
                        // failure and the loop tries again.
                        this.Invoke(new MethodInvoker(() =>
                        {
                            var media = new Media(libVLC, new Uri(rtspUrl));
                            player.Play(media);
                        }));

                        return; // 成功重连，退出循环
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"尝试重连失败: {ex.Message}");
                        retryCount++;
                    }
                }
            };
        }
        /// <summary>
        /// Invoke blocks the caller until the UI thread has started the new media. When the form
        /// has no handle or is disposed, nothing happens.
        /// </summary>
        private void ReconnectStream(MediaPlayer player, string rtspurl)
        {

            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    var media = new Media(libVLC, new Uri(rtspurl));
                    player.Play(media);
                }));
            }
        }

        /// <summary>
        /// Posts each ';'-separated command in beforertspCMD to the device, waiting 250 ms after
        /// each one. A trailing ';' yields an empty segment, which is posted too.
        /// </summary>
        private void beforeshowvideo(string deviceIP)
        {
            try
            {
                if (beforertspCMD.Length > 0)
                {
                    var cmdAll = beforertspCMD.Split(';');

                    for (int i = 0; i < cmdAll.Length; i++)
                    {
                        string httpip = "http://" + deviceIP;
                        // A reply other than "0" is only logged, and the next command still runs.
                        // An exception ends the remaining commands and is logged once by the outer
                        // catch.
                        string re = AutoTestPostCMD(httpip, cmdAll[i], "Value");

                        if (re != "0")
                        {
                            Serilog.Log.Error("AutoTestCMD 出错" + deviceIP);
                        }

                        // With "a;b" this adds at least 500 ms. When reached through the grid
                        // handler's BeginInvoke it runs on the UI thread, so the form waits for
                        // the posts and sleeps.
                        Thread.Sleep(250);
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("AutoTestCMD 出错" + deviceIP);
            }



        }

        /// <summary>
        /// The method has no await, so it runs to completion before returning a finished Task. The
        /// order matters: pre-stream commands first, then one-time player creation, then the stream
        /// on mp and videoView1.
        /// </summary>
        private async Task showRTSPvideo(string deviceIP, string mode)
        {

            Serilog.Log.Error("准备开始showRTSPvideo:" + deviceIP);
            beforeshowvideo(deviceIP);
            // 初始化播放器（首次调用）
            InitializePlayers();
            // 使用主播放器播放视频
            PlayStream(mp, videoView1, deviceIP, mode);

        }

        /// <summary>
        /// Same steps as showRTSPvideo with a different log line. Being async void, it cannot be
        /// awaited.
        /// </summary>
        private async void tryshowRTSPvideo(string deviceIP, string mode)
        {

            Serilog.Log.Error("第2次重新准备开始showRTSPvideo:" + deviceIP);
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp, videoView1, deviceIP, mode);

        }


        /// <summary>
        /// Same steps as showRTSPvideo, but for mp2 and videoView2.
        /// </summary>
        private async Task showRTSPvideo2(string deviceIP, string mode)
        {
            Serilog.Log.Error("showRTSPvideo2:" + deviceIP);
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp2, videoView2, deviceIP, mode);

        }
        /// <summary>
        /// Same steps as showRTSPvideo2 with a different log line, as async void.
        /// </summary>
        private async void tryshowRTSPvideo2(string deviceIP, string mode)
        {
            Serilog.Log.Error("第2次showRTSPvideo2:" + deviceIP);
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp2, videoView2, deviceIP, mode);

        }
        /// <summary>
        /// Same steps as showRTSPvideo, but for mp3 and videoView3.
        /// </summary>
        private async Task showRTSPvideo3(string deviceIP, string mode)
        {
            Serilog.Log.Error("showRTSPvideo3:" + deviceIP);
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp3, videoView3, deviceIP, mode);
        }
        /// <summary>
        /// Same steps as showRTSPvideo3 with a different log line, as async void.
        /// </summary>
        private async void tryshowRTSPvideo3(string deviceIP, string mode)
        {
            Serilog.Log.Error("第2次showRTSPvideo3:" + deviceIP);
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp3, videoView3, deviceIP, mode);
        }


        /// <summary>
        /// Handles a cell-content click in grid 1 for the device at testip1. It does nothing while
        /// testip1 is "".
        /// </summary>
        private async void dtManual_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (testip1 == "") return;
            // The reads below use CurrentRow. Each named cell must hold a value, because
            // Value.ToString() on a null cell throws. The 序号, Id and TestCmdAttr cells must also
            // be integer text.
            CurrentTestOrderSort1 = Convert.ToInt32(dtGridView1.CurrentRow.Cells["序号"].Value.ToString());
            int orderId = Convert.ToInt32(lblOrderId.Text);
            int DeviceMode = Convert.ToInt32(lblDeviceMode.Text);
            string testModel = dtGridView1.CurrentRow.Cells["TestMode1"].Value.ToString();
            int TestCmdAttr = int.Parse(dtGridView1.CurrentRow.Cells["TestCmdAttr"].Value.ToString());
            string sendCmd = dtGridView1.CurrentRow.Cells["SendCmd"].Value.ToString();

            string CmdName = dtGridView1.CurrentRow.Cells["CmdName"].Value.ToString();
            string ListenKey = dtGridView1.CurrentRow.Cells["ListenKey"].Value.ToString();
            string ReturnKey = dtGridView1.CurrentRow.Cells["ReturnKey"].Value.ToString();
            string ReturnValue = dtGridView1.CurrentRow.Cells["ReturnValue"].Value.ToString();
            string ListenValue = dtGridView1.CurrentRow.Cells["ListenValue"].Value.ToString();
            string ImgSrc = dtGridView1.CurrentRow.Cells["ImgSrc"].Value.ToString();
            string Param1 = dtGridView1.CurrentRow.Cells["Param1"].Value.ToString();
            string Param2 = dtGridView1.CurrentRow.Cells["Param2"].Value.ToString();
            string Param3 = dtGridView1.CurrentRow.Cells["Param3"].Value.ToString();
            // sort comes from the Id column. It is the detail key passed to
            // GetSolutionCmdDetailAsync and is saved with every result.
            int sort = Convert.ToInt32(dtGridView1.CurrentRow.Cells["Id"].Value.ToString());
            string testvalue = "";

            string retValue = "";

            // A TestCmdAttr 27 row with a non-empty SendCmd becomes the preview source. Its
            // command name, command, Id and TestMode1 are stored in the rtsp fields, and the mode
            // is used as the stream scheme.
            if (TestCmdAttr == 27)
            {
                if (sendCmd != "")
                {
                    rtspCmdName = CmdName;
                    rtsp = sendCmd;
                    rtspid = sort;
                    rtspmodel = testModel.ToString();

                    if (this.IsHandleCreated)
                    {
                        // BeginInvoke queues the preview, so the pre-stream commands and player
                        // start run only after this handler returns or reaches its first await.
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            showRTSPvideo(testip1, rtspmodel);
                        }));
                    }


                }
            }
            else
            {
                // Any other row restarts the preview when mp is not playing, using the mode saved
                // by the last CmdAttr 27 click. mp must already exist here, because its State is
                // read.
                if (mp.State != VLCState.Playing)
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            showRTSPvideo(testip1, rtspmodel);
                        }));
                    }


                }
            }

            // A row whose testMethod is "1" ends here, after the preview handling.
            if (dtGridView1.CurrentRow.Cells["testMethod"].Value.ToString() == "1") return;

            // Only rows whose TestMode1 contains "http" or "rtsp", in any case, go on. The command
            // detail is fetched by Id, and its CmdAttr picks the branch below.
            if (testModel.ToLower().Contains("http") || testModel.ToLower().Contains("rtsp"))
            {
                var httpClientFactory = _serviceProvider.GetService<System.Net.Http.IHttpClientFactory>();
                var solutionCmd = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sort, Public.IsDecrypt);

                // CmdAttr 3 checks every row, the clicked one included, in the testOK column. Any
                // row whose text is not 通过, or is null, stops the command with a message.
                if (solutionCmd.CmdAttr == 3)
                {
                    int isOK = 1;
                    // 循环遍历每一行
                    foreach (DataGridViewRow row in dtGridView1.Rows)
                    {

                        if (row.Cells["testOK"].FormattedValue != null)
                        {
                            if (row.Cells["testOK"].FormattedValue.ToString() != "通过")
                            {
                                isOK = 0;
                            }
                        }
                        else
                        {
                            isOK = 0;
                        }


                    }

                    if (isOK == 1)
                    {
                        string httpip = "http://" + testip1;
                    }
                    else
                    {
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                        return;
                    }
                }
                else if (solutionCmd.CmdAttr == 21)
                {
                    // 上线测试拍照
                    string httpip = "http://" + testip1;
                    // Modal branch: OK sets retValue "1" and Cancel sets "0". Any other close
                    // leaves it empty, so the final save block skips it.
                    var producShootTestForm = new ProductTakePhotoAndCheckCamera(ifetchType.ToString() ?? "", httpip, solutionCmd);
                    producShootTestForm.okkeystr = this.okkeystr;
                    producShootTestForm.nokeystr = this.nokeystr;
                    producShootTestForm.StartPosition = FormStartPosition.CenterScreen;
                    producShootTestForm.ShowDialog();
                    if (producShootTestForm.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (producShootTestForm.DialogResult == DialogResult.Cancel)
                    {
                        retValue = "0";
                    }
                }
                else if (solutionCmd.CmdAttr == 29)
                {
                    string httpip = "http://" + testip1;
                    // CmdAttr 29 and 30 differ only in the first CreateInstrance argument, 1 or 3.
                    // Whatever the dialog returns, the preview on mp is restarted after it closes.
                    var producShootTestForm = ProductionTakeVideoSDCard.CreateInstrance(1, httpip, solutionCmd);
                    producShootTestForm.okkeystr = this.okkeystr;
                    producShootTestForm.nokeystr = this.nokeystr;
                    producShootTestForm.StartPosition = FormStartPosition.CenterScreen;
                    producShootTestForm.ShowDialog();

                    if (producShootTestForm.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo(testip1, rtspmodel);

                    }
                    else if (producShootTestForm.DialogResult == DialogResult.Cancel)
                    {
                        retValue = "0";
                        showRTSPvideo(testip1, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo(testip1, rtspmodel);
                    }
                }
                else if (solutionCmd.CmdAttr == 30)
                {
                    string httpip = "http://" + testip1;
                    var producShootTestForm = ProductionTakeVideoSDCard.CreateInstrance(3, httpip, solutionCmd);
                    producShootTestForm.okkeystr = this.okkeystr;
                    producShootTestForm.nokeystr = this.nokeystr;
                    producShootTestForm.StartPosition = FormStartPosition.CenterScreen;
                    producShootTestForm.ShowDialog();
                    if (producShootTestForm.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo(testip1, rtspmodel);
                    }
                    else if (producShootTestForm.DialogResult == DialogResult.Cancel)
                    {
                        retValue = "0";
                        showRTSPvideo(testip1, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo(testip1, rtspmodel);
                    }
                }
                else if (solutionCmd.CmdAttr == 26)
                {
                    string httpip = "http://" + testip1;

                    // This branch and the CmdAttr 28, 22 and default branches open modeless
                    // dialogs. Show returns at once, so the final save block sees an empty
                    // retValue and the callback does the saving later.
                    var usbTestForm = new ProducKeyON("2", httpip, solutionCmd);
                    usbTestForm.Location = new Point(
                      dtGridView1.Location.X
                      , tableLayoutPanel1.Location.Y);

                    // Modeless dialogs report through this callback. The result is saved only for
                    // OK or No; any other close leaves retValue empty and saves nothing.
                    usbTestForm.SetCallback((result) =>
                    {
                        if (usbTestForm.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (usbTestForm.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            // Label text, deviceId1 and barCode1 are read when the callback runs,
                            // not when the dialog opened. Save runs first, then SetTestResult1,
                            // then SumTestOK. SumTestOK runs even with no result, while moving to
                            // the next row needs one.
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.ManualWork, deviceId1);
                        }
                        LocalDevice item = new LocalDevice { DeviceIP = testip1, DeviceID = deviceId1, DeviceBarNo = barCode1 };
                        SumTestOK(item, 1);
                        if (retValue != "")
                        {
                            ManualTestGrid1Next(testip1);
                        }
                    });
                    usbTestForm.Show(this);
                }
                else if (solutionCmd.CmdAttr == 28)
                {
                    string httpip = "http://" + testip1;

                    // Same callback pattern as the CmdAttr 26 branch: only OK or No records a
                    // result.
                    var GPSTestForm = new ProducGPSTest(ifetchType.ToString() ?? "", httpip, solutionCmd);
                    GPSTestForm.Location = new Point(dtGridView1.Location.X - 2
                      , tableLayoutPanel1.Location.Y);

                    GPSTestForm.SetCallback((result) =>
                    {
                        if (GPSTestForm.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (GPSTestForm.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.ManualWork, deviceId1);
                        }
                        LocalDevice item = new LocalDevice { DeviceIP = testip1, DeviceID = deviceId1, DeviceBarNo = barCode1 };
                        SumTestOK(item, 1);
                        if (retValue != "")
                        {
                            ManualTestGrid1Next(testip1);
                        }
                    });
                    GPSTestForm.Show(this);
                }
                else if (solutionCmd.CmdAttr == 22)
                {
                    string httpip = "http://" + testip1;
                    // Same callback pattern as the CmdAttr 26 branch. This dialog also gets the
                    // okkeystr and nokeystr strings.
                    var recorder = new ProductRecodingSoundCheckMic(ifetchType.ToString() ?? "", httpip, solutionCmd);
                    recorder.okkeystr = this.okkeystr;
                    recorder.nokeystr = this.nokeystr;
                    recorder.Location = new Point(dtGridView1.Location.X - 2
                       , tableLayoutPanel1.Location.Y);

                    recorder.SetCallback((result) =>
                    {
                        if (recorder.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (recorder.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.ManualWork, deviceId1);
                        }
                        LocalDevice item = new LocalDevice { DeviceIP = testip1, DeviceID = deviceId1, DeviceBarNo = barCode1 };
                        SumTestOK(item, 1);
                        if (retValue != "")
                        {
                            ManualTestGrid1Next(testip1);
                        }
                    });
                    recorder.Show(this);
                }
                else if (solutionCmd.CmdAttr == 31)
                {
                    // 录音 pc播放声音
                    string httpip = "http://" + testip1;
                    // Modal like CmdAttr 21: OK gives "1", Cancel gives "0", and any other close
                    // records nothing.
                    var recorder = new ProductRecodingSoundCheckMicByPC(ifetchType.ToString() ?? "", httpip, solutionCmd);
                    recorder.okkeystr = this.okkeystr;
                    recorder.nokeystr = this.nokeystr;
                    recorder.Location = new Point(10, 40);
                    recorder.ShowDialog();
                    if (recorder.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (recorder.DialogResult == DialogResult.Cancel)
                    {
                        retValue = "0";
                    }
                }
                else if (solutionCmd.CmdAttr == 25)
                {

                    // CmdAttr 25 needs Channel_for70Mai to be set before it can open its dialog.
                    if (Channel_for70Mai == "")
                    {
                        MessageBox.Show("机器的固件没有返回Channel号码,不能继续执行,请手动点击自动测试项目里的所有测试项目");
                        return;
                    }

                    int isOK = 1;
                    // 循环遍历每一行
                    foreach (DataGridViewRow row in dtGridView1.Rows)
                    {

                        // Only rows above the clicked one are checked, in the testResult column.
                        // For example, clicking row index 3 requires rows 0 to 2 to read 通过.
                        if (row.Index < e.RowIndex)
                        {
                            if (row.Cells["testResult"].FormattedValue != null)
                            {
                                if (row.Cells["testResult"].FormattedValue.ToString() != "通过")
                                {
                                    isOK = 0;
                                }

                            }
                            else
                            {
                                isOK = 0;
                            }

                        }
                    }

                    if (isOK == 1)
                    {

                        // If a WriteSNFor70Mai form is already open, the handler returns without
                        // opening a second one.
                        foreach (Form item in Application.OpenForms)
                        {
                            if (item is WriteSNFor70Mai)
                            {
                                return;
                            }
                        }

                        string httpip = "http://" + testip1;
                        var producModuleTestForm = WriteSNFor70Mai.CreateInstrance(_serviceProvider, ifetchType.ToString() ?? "", httpip, solutionCmd, selectDeviceID, orderId, Channel_for70Mai);
                        producModuleTestForm.StartPosition = FormStartPosition.CenterScreen;
                        producModuleTestForm.ShowDialog();
                        if (producModuleTestForm.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                            // On OK the dialog's returnKey becomes the saved test value; on Cancel
                            // the value is cleared.
                            testvalue = producModuleTestForm.returnKey;
                        }
                        else if (producModuleTestForm.DialogResult == DialogResult.Cancel)
                        {
                            retValue = "0";
                            testvalue = "";

                        }

                    }
                    else
                    {
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                        return;
                    }

                }
                else if (solutionCmd.CmdAttr == 24)
                {
                    // CmdAttr 24 follows the same rules as CmdAttr 25: rows above the clicked one
                    // must pass, and only one dialog may be open at a time. It uses
                    // ScanORCodeAndWriteSN and has no channel check.
                    int isOK = 1;
                    // 循环遍历每一行
                    foreach (DataGridViewRow row in dtGridView1.Rows)
                    {

                        if (row.Index < e.RowIndex)
                        {
                            if (row.Cells["testResult"].FormattedValue != null)
                            {
                                if (row.Cells["testResult"].FormattedValue.ToString() != "通过")
                                {
                                    isOK = 0;
                                }

                            }
                            else
                            {
                                isOK = 0;
                            }

                        }
                    }

                    if (isOK == 1)
                    {

                        foreach (Form item in Application.OpenForms)
                        {
                            if (item is ScanORCodeAndWriteSN)
                            {
                                return;
                            }
                        }

                        string httpip = "http://" + testip1;
                        var producModuleTestForm = ScanORCodeAndWriteSN.CreateInstrance(_serviceProvider, ifetchType.ToString() ?? "", httpip, solutionCmd, selectDeviceID, orderId);
                        producModuleTestForm.StartPosition = FormStartPosition.CenterScreen;
                        producModuleTestForm.ShowDialog();
                        if (producModuleTestForm.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                            testvalue = producModuleTestForm.returnKey;
                        }
                        else if (producModuleTestForm.DialogResult == DialogResult.Cancel)
                        {
                            retValue = "0";
                            testvalue = "";

                        }

                    }
                    else
                    {
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                        return;
                    }

                }
                else
                {
                    //测试人工指令
                    string httpip = "http://" + testip1;
                    var producModuleTestForm = new ProductFrmManualTest(ifetchType.ToString() ?? "", httpip, solutionCmd);
                    producModuleTestForm.okkeystr = this.okkeystr;
                    producModuleTestForm.nokeystr = this.nokeystr;
                    // The dialog's position starts from the grid's origin, converted from screen
                    // coordinates into this form's client coordinates. It is then moved 30 left
                    // and down by the dialog's own height.
                    Point vDlgPt = dtGridView1.PointToScreen(Point.Empty);
                    Point vDlgPt1 = PointToClient(vDlgPt);

                    producModuleTestForm.Location = new Point(vDlgPt1.X - 30, vDlgPt1.Y + producModuleTestForm.Size.Height);

                    // Same callback pattern as the CmdAttr 26 branch: OK gives "1", No gives "0",
                    // and any other close saves nothing.
                    producModuleTestForm.SetCallback((result) =>
                    {
                        if (producModuleTestForm.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (producModuleTestForm.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.ManualWork, deviceId1);
                        }
                        LocalDevice item = new LocalDevice { DeviceIP = testip1, DeviceID = deviceId1, DeviceBarNo = barCode1 };
                        SumTestOK(item, 1);
                        if (retValue != "")
                        {
                            ManualTestGrid1Next(testip1);
                        }
                    });
                    producModuleTestForm.Show(this);
                }

                // Only the modal branches reach this with a result. It follows the same order as
                // the callbacks: save, set the result, recount, then move to the next manual row.
                if (!string.IsNullOrEmpty(retValue))
                {
                    SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                    SetTestResult1(TestMethod.ManualWork, deviceId1);
                    LocalDevice device = new LocalDevice { DeviceIP = testip1, DeviceID = deviceId1, DeviceBarNo = barCode1 };
                    SumTestOK(device, 1);
                    ManualTestGrid1Next(testip1);
                }
            }

        }
    }
}
