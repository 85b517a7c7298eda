/*
 * Runs factory tests on up to three devices at once, one per slot, and shows each device's live
 * video. initDataGrid picks a slot by matching the last two octets of the device IP against that
 * slot's label. It copies the shared Testlists into the slot's own dictionary, trimmed to the ids
 * the device reported, fills the slot's grid on the UI thread and then calls the slot's
 * StartAutoTest off that thread. Each StartAutoTest sends HTTP GET requests one at a time through
 * AutoTestCMD and hands every reply to showautotestResult. On the video side, one LibVLC instance
 * is shared by the players mp, mp2 and mp3; InitializePlayers must run before PlayStream, and
 * showRTSPvideo combines pre-play commands, playback and one delayed retry.
 */
using VELSANIA.DashCam.Comm;
using LibVLCSharp.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.UsbTest;
using System.Net;

namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// 三路同时测试
    /// </summary>
    public partial class ProductThreeWifiAPTestForm : Form, IMessageReceiver
    {
        #region 变量测试
        public async void ReceiveMessage(string message, string fromip)
        {
        }
        public async void ReceiveIPMessage(string ip)
        {

        }
        #endregion

        #region 自动化测试开始
   
        /// <summary>
        /// Entry point for one device's test run: stores keycount in the matched slot's
        /// presskeycount field, resets that slot's CurrentTestOrderSort to 0 and starts its test
        /// sequence.
        /// </summary>
        private async Task initDataGrid(string deviceIP, string idlist,  int keycount = 0)
        {
            // 本窗口没有测试项选择框：设备上报的测试项就是要测的项
            msgidlist = idlist;
            // An empty id list means there is nothing to run and no slot is touched. The operator
            // is told only once, because showtestlisting blocks the message box while it stays
            // true. Invoke waits for the modal box to close before this method returns.
            if (msgidlist == "")
            {
                if (showtestlisting == false)
                {
                    showtestlisting = true;
                    Invoke(new Action(() =>
                    {
                        MessageBox.Show("当前没有任何自动化测试项目！");
                    }));

                }
                return;
            }
            //显示这台机器的自动化测试项目
            var machineIndex = deviceIP.Split(".");
            ///只有本地IP网段后两位符合的，才能往这些机器发指令过去
            string wifissid = "";
            if (machineIndex.Count() == 4)
            {
                // int.Parse drops leading zeros, so "010" becomes "10". A non-numeric part throws,
                // and the call ends with a log line and no test.
                try
                {
                    var thirdOct = int.Parse(machineIndex[2]);
                    var fourthOct = int.Parse(machineIndex[3]);
                    wifissid = thirdOct.ToString() + "_" + fourthOct.ToString();
                }
                catch (Exception)
                {
                    Serilog.Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                    return;
                }
            }
         
            // Slots are checked in order 1, 2, 3 and the first label containing the key wins; if
            // no label matches, the device is ignored. Contains is a substring test, so key
            // "69_101" also matches a label holding "169_101".
            if (labeldeviceNo1.Text.Contains(wifissid))
            {
                // ToDictionary gives this slot its own copy, so the removals below leave the
                // shared Testlists and the other slots untouched.
                Testlists1 = Testlists.ToDictionary(entry => entry.Key, entry => entry.Value);
                presskeycount1 = keycount;
                CurrentTestOrderSort1 = 0;
                //删除不适合的测试
                HashSet<string > allowedKeys = new HashSet<string>(idlist.Split(' '));
                // ToList snapshots the keys to drop so the dictionary can be changed inside the
                // loop. With idlist "1 3" and Testlists keys 1, 2, 4 and 99, the slot keeps 1, 2
                // and 99.
                foreach (var key in Testlists1.Keys.Where(k => !allowedKeys.Contains(k)).ToList())
                {
                    // 只保留2和99
                    if (key != "2" && key != "99")
                    {
                        Testlists1.Remove(key);
                    }
                }
                // 确保在主线程操作UI
                if (this.IsHandleCreated)
                {
                    // BeginInvoke only queues the grid fill on the UI thread. Each value must
                    // contain a ';' because its second field fills a column: "Name;1" under key 3
                    // becomes the row 3, "Name", "1", an empty result and the not-started status.
                    BeginInvoke(new MethodInvoker(delegate
                    {
                        // 订单模式的表格绑定方案指令，不按 msgid 填行
                        if (Cmdlist == null)
                        {
                            dtGridView1.Rows.Clear();
                            foreach (var kv in Testlists1)
                            {
                                dtGridView1.Rows.Add(new object[] { kv.Key, kv.Value.Split(";")[0], kv.Value.Split(";")[1], "", "未开始" });
                            }
                        }
                    }));
                }
                // The queued grid fill and the test start are ordered by nothing but this
                // one-second pause.
                await Task.Delay(1000);
                // StartAutoTest1 has no await and blocks on HTTP calls and sleeps, so Task.Run
                // keeps that work off the UI thread. The test starts only when Cmdlist is null,
                // the same condition that filled the grid.
                await Task.Run(async () =>
                {
                    if (Cmdlist == null)
                    {
                        await StartAutoTest1(deviceIP);
                    }
                });

            }
            else if (labeldeviceNo2.Text.Contains(wifissid))
            {
                // Same steps as slot 1, using Testlists2, presskeycount2, CurrentTestOrderSort2,
                // dtGridView2 and StartAutoTest2.
                Testlists2 = Testlists.ToDictionary(entry => entry.Key, entry => entry.Value);
                presskeycount2 = keycount;
                CurrentTestOrderSort2 = 0;
                //删除不适合的测试
                HashSet<string> allowedKeys = new HashSet<string>(idlist.Split(' '));
                foreach (var key in Testlists2.Keys.Where(k => !allowedKeys.Contains(k)).ToList())
                {
                    // 只保留2和99
                    if (key != "2" && key != "99")
                    {
                        Testlists2.Remove(key);
                    }
                }
                // 确保在主线程操作UI
                if (this.IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(delegate
                    {
                        // 订单模式的表格绑定方案指令，不按 msgid 填行
                        if (Cmdlist == null)
                        {
                            dtGridView2.Rows.Clear();
                            foreach (var kv in Testlists2)
                            {
                                dtGridView2.Rows.Add(new object[] { kv.Key, kv.Value.Split(";")[0], kv.Value.Split(";")[1], "", "未开始" });
                            }
                        }
                    }));
                }
                await Task.Delay(1000);
                await Task.Run(async () =>
                {
                    if (Cmdlist == null)
                    {
                        await StartAutoTest2(deviceIP);
                    }
                });

            }
            else if (labeldeviceNo3.Text.Contains(wifissid))
            {
                // Same steps as slot 1, using Testlists3, presskeycount3, CurrentTestOrderSort3,
                // dtGridView3 and StartAutoTest3.
                Testlists3 = Testlists.ToDictionary(entry => entry.Key, entry => entry.Value);
                presskeycount3 = keycount;
                CurrentTestOrderSort3 = 0;
                //删除不适合的测试
                HashSet<string> allowedKeys = new HashSet<string>(idlist.Split(' '));
                foreach (var key in Testlists3.Keys.Where(k => !allowedKeys.Contains(k)).ToList())
                {
                    // 只保留2和99
                    if (key != "2" && key != "99")
                    {
                        Testlists3.Remove(key);
                    }
                }

                // 确保在主线程操作UI
                if (this.IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(delegate
                    {
                        // 订单模式的表格绑定方案指令，不按 msgid 填行
                        if (Cmdlist == null)
                        {
                            dtGridView3.Rows.Clear();
                            foreach (var kv in Testlists3)
                            {
                                dtGridView3.Rows.Add(new object[] { kv.Key, kv.Value.Split(";")[0], kv.Value.Split(";")[1], "", "未开始" });
                            }
                        }
                    }));
                }
                await Task.Delay(1000);
                await Task.Run(async () =>
                {
                    if (Cmdlist == null)
                    {
                        await StartAutoTest3(deviceIP);
                    }
                });
            }
        }

        /// <summary>
        /// 使用最新的http的GET方法，来完成对rxtdevicetest.exe的控制，和返回result参数
        /// </summary>
        /// <param name="httpcmd">http命令内容</param>
        /// <param name="cmdKey">赋值字符来源类型</param>
        /// <returns>返回同样类型的字符串</returns>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdKey)
        {
            HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
            hwr.ProtocolVersion = HttpVersion.Version10;
            hwr.Timeout = 150000;//150秒超时
            hwr.KeepAlive = false;
            // HTTP/1.0 without keep-alive opens a new connection for each request. GetResponse
            // blocks the calling thread until a reply arrives or the timeout passes. Network
            // failures and error statuses surface as exceptions that this method passes to the
            // caller.
            HttpWebResponse wp = (HttpWebResponse)hwr.GetResponse();
            StreamReader sr = new StreamReader(wp.GetResponseStream());
            string sr_temp = sr.ReadToEnd();
            wp.Close();
            if (sr_temp != null)
            {
                // An empty body returns "". Otherwise the body must be a JSON object, and its
                // "info" value is returned as text, so {"info":"ok"} gives "ok". A missing "info"
                // key or a non-object body throws to the caller.
                if (string.IsNullOrEmpty(sr_temp))
                    return "";
                JObject tempJson = (JObject)JsonConvert.DeserializeObject(sr_temp);
                return tempJson["info"].ToString();
            }
            return "";
        }
        private async Task StartAutoTest1(string deviceIP)
        {
            // First pass: each entry whose second field is "1" is sent as msg_id=key, one request
            // at a time, and its reply goes to showautotestResult. Key "5" is logged but not sent.
            // A failed request is swallowed so the pass continues.
            foreach (var dic in Testlists1)
            {
                if (dic.Value.Split(";")[1] == "1")
                {
                    string cmd = "msg_id=" + dic.Key;
                    string httpip = "http://" + deviceIP;
                    string httpcmd = "/app/factorytest?" + cmd;
                    try
                    {
                        //停止不必要的测试检测，减轻机器的测试负担
                        if (dic.Key != "5")
                        {
                            string result = AutoTestCMD(httpip, httpcmd, "info");
                            showautotestResult(deviceIP, dic.Key, result);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    // Logged at error level for every "1" entry, including the unsent key "5" and
                    // failed requests.
                    Serilog.Log.Error($"[{deviceIP} 发送] {cmd}{Environment.NewLine}");
                }
                // The 350 ms pause follows every entry, sent or not, so a list of 20 entries takes
                // at least 7 s plus request time.
                Thread.Sleep(350);

            }
            //发送app_test_done=1
            foreach (var dic in Testlists1)
            {
                if (dic.Value.Split(";")[1] == "2")
                {
                    string cmd = "msg_id=" + dic.Key;
                    string httpip = "http://" + deviceIP;
                    string httpcmd = "/app/factorytest?" + cmd;
                    try
                    {
                        string result = AutoTestCMD(httpip, httpcmd, "info");
                        showautotestResult(deviceIP, dic.Key, result);
                    }
                    catch (Exception)
                    {

                    }
                    Serilog.Log.Error($"[{deviceIP} 发送] {cmd}{Environment.NewLine}");
                    return;
                }
            }
        }

        private async Task StartAutoTest2(string deviceIP)
        {
            // Same as StartAutoTest1, except that in the second pass the "2" entry is also not
            // sent when its key is "5".
            foreach (var dic in Testlists2)
            {
                if (dic.Value.Split(";")[1] == "1")
                {
                    string cmd = "msg_id=" + dic.Key;
                    string httpip = "http://" + deviceIP;
                    string httpcmd = "/app/factorytest?" + cmd;
                    try
                    {
                        //停止不必要的测试检测，减轻机器的测试负担
                        if (dic.Key != "5")
                        {
                            string result = AutoTestCMD(httpip, httpcmd, "info");
                            showautotestResult(deviceIP, dic.Key, result);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    Serilog.Log.Error($"[{deviceIP} 发送] {cmd}{Environment.NewLine}");
                }
                Thread.Sleep(350);

            }
            //发送app_test_done=1
            foreach (var dic in Testlists2)
            {
                if (dic.Value.Split(";")[1] == "2")
                {
                    string cmd = "msg_id=" + dic.Key;

                    string httpip = "http://" + deviceIP;
                    string httpcmd = "/app/factorytest?" + cmd;
                    try
                    {
                        //停止不必要的测试检测，减轻机器的测试负担
                        if (dic.Key != "5")
                        {
                            string result = AutoTestCMD(httpip, httpcmd, "info");
                            showautotestResult(deviceIP, dic.Key, result);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    Serilog.Log.Error($"[{deviceIP} 发送] {cmd}{Environment.NewLine}");
                    return;
                }
            }
        }

        private async Task StartAutoTest3(string deviceIP)
        {
            // Same as StartAutoTest1, except that key "5" is sent like any other id in both
            // passes.
            foreach (var dic in Testlists3)
            {
                if (dic.Value.Split(";")[1] == "1")
                {
                    string cmd = "msg_id=" + dic.Key;
                    string httpip = "http://" + deviceIP;
                    string httpcmd = "/app/factorytest?" + cmd;
                    try
                    {
                        string result = AutoTestCMD(httpip, httpcmd, "info");
                        showautotestResult(deviceIP, dic.Key, result);
                    }
                    catch (Exception)
                    {

                    }
                    Serilog.Log.Error($"[{deviceIP} 发送] {cmd}{Environment.NewLine}");
                }
                Thread.Sleep(350);

            }
            //发送app_test_done=1
            foreach (var dic in Testlists3)
            {
                if (dic.Value.Split(";")[1] == "2")
                {
                    string cmd = "msg_id=" + dic.Key;
                    string httpip = "http://" + deviceIP;
                    string httpcmd = "/app/factorytest?" + cmd;
                    try
                    {
                        string result = AutoTestCMD(httpip, httpcmd, "info");
                        showautotestResult(deviceIP, dic.Key, result);
                    }
                    catch (Exception)
                    {

                    }
                    Serilog.Log.Error($"[{deviceIP} 发送] {cmd}{Environment.NewLine}");
                    return;
                }
            }
        }
        #endregion

        #region 播放器相关

        private void StopPlayer1()
        {
            // 先停止和释放VLC资源
            Task.Run(async () =>
            {
                // Runs on a pool thread so Stop does not block the caller. The player object is
                // kept for reuse; only its media is released.
                if (mp != null)
                {
                    mp.Stop();
                    if (mp.Media != null)
                    {
                        mp.Media.Dispose();   // VLC官方要求先Dispose Media
                        // Clearing Media after Dispose keeps later checks from reaching the
                        // disposed object.
                        mp.Media = null;
                    }
                    // 视图线程切换（可选，避免视图还绑定在marp1,但Media已释放）
                    if (this.IsHandleCreated)
                    {
                        // The view is detached and blanked on the UI thread; without a window
                        // handle it stays bound to the player.
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                videoView1.MediaPlayer = null;
                                videoView1.BackColor = Color.Black;
                            }
                            catch (Exception ex) { Serilog.Log.Error($"停止播放器时出错: " + ex.Message); }
                        }));
                    }
                }
            });
           
         
        }
        private void StopPlayer2()
        {
            // 先停止和释放VLC资源
            Task.Run(async () =>
            {
                // Same as StopPlayer1, for mp2 and videoView2.
                if (mp2 != null)
                {
                    mp2.Stop();
                    if (mp2.Media != null)
                    {
                        mp2.Media.Dispose();   // VLC官方要求先Dispose Media
                        mp2.Media = null;
                    }
                    // 视图线程切换（可选，避免视图还绑定在marp1,但Media已释放）
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                videoView2.MediaPlayer = null;
                                videoView2.BackColor = Color.Black;
                            }
                            catch (Exception ex) { Serilog.Log.Error($"停止播放器时出错: " + ex.Message); }
                        }));
                    }
                }
            });


        }
        private void StopPlayer3()
        {
            // 先停止和释放VLC资源
            Task.Run(async () =>
            {
                // Same as StopPlayer1, for mp3 and videoView3.
                if (mp3 != null)
                {
                    mp3.Stop();
                    if (mp3.Media != null)
                    {
                        mp3.Media.Dispose();   // VLC官方要求先Dispose Media
                        mp3.Media = null;
                    }
                    // 视图线程切换（可选，避免视图还绑定在marp1,但Media已释放）
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                videoView3.MediaPlayer = null;
                                videoView3.BackColor = Color.Black;
                            }
                            catch (Exception ex) { Serilog.Log.Error($"停止播放器时出错: " + ex.Message); }
                        }));
                    }
                }
            });
          
        }
        private void InitializePlayers()
        {
            // libVLC doubles as the one-time guard. The first call creates it and all three
            // players; while it stays set, later calls do nothing, so stopped players are reused.
            if (libVLC == null)
            {
                libVLC = new LibVLC();
                mp = new MediaPlayer(libVLC);
                mp2 = new MediaPlayer(libVLC);
                mp3 = new MediaPlayer(libVLC);
                // Binding the views needs the window handle; if it does not exist yet, each view
                // is bound later by PlayStream.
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
        /// <summary>
        /// 播放具体的视频流 rtsp,http，udp
        /// </summary>
        /// <param name="player"></param>
        /// <param name="view"></param>
        /// <param name="deviceIP"></param>
        /// <param name="mode">rtsp,http,udp,storm</param>
        private void PlayStream(MediaPlayer? player, LibVLCSharp.WinForms.VideoView view, string deviceIP, string mode)
        {
            string rtsptemp = Tools.ReplaceRtspIp(rtsp, deviceIP);
            if (!mode.Contains("://"))
            {
                rtsptemp = mode + "://" + deviceIP + rtsp;
            }
            // new Uri throws on a malformed address here, on the calling thread, before anything
            // is queued.
            var media = new Media(libVLC, new Uri(rtsptemp));
            // 关键：设置低延迟参数
            media.AddOption(":live-caching=150");        // 减少缓存时间
            media.AddOption(":network-caching=150");     // 减少网络缓存
            media.AddOption(":rtsp-frame-buffer-size=0"); // 禁用帧缓冲
            media.AddOption(":avcodec-hw=any");               // 启用硬件解
            media.AddOption(":mms-timeout=200");                               // 更短的超时
            // 添加VLC选项
            media.AddOption(":http-reconnect");
            media.AddOption(":network-reconnect=1");     // 从自动重连
            media.AddOption(":network-reconnect-timeout=30000"); // 重连超时30秒
            media.AddOption(":rtsp-timeout=30000");      // RTSP超时30秒
            media.AddOption(":rtsp-keepalive=3000");     // 保持连接包间隔3秒
            media.AddOption(":rtsp-tcp");                // 使用TCP代替UDP
            
            // Playback starts on the UI thread with volume 0. Without a window handle nothing
            // plays, and the media built above is left unused.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    view.MediaPlayer = player;
                    player.Volume = 0;
                    player.Play(media);
            
                }));
            }
        }
        private void SetupAutoReconnect(MediaPlayer player, string rtspUrl)
        {
            // retryCount and lastError live in the closure, so each call keeps separate retry
            // state for its player.
            int retryCount = 0;
            DateTime lastError = DateTime.MinValue;

            // Each Stopped event schedules one reconnect unless 10 have already been counted. The
            // count restarts when more than 5 s have passed since the last reconnect.
            player.Stopped += (s, e) =>
            {
                if (DateTime.Now - lastError > TimeSpan.FromSeconds(5))
                {
                    retryCount = 0;
                }
                // The delay doubles per retry, capped at 30000 ms: retries 0 to 4 wait 1, 2, 4, 8
                // and 16 s, and later ones wait 30 s.
                if (retryCount < 10)
                {
                    // 指数退避重连
                    int delay = Math.Min(1000 * (int)Math.Pow(2, retryCount), 30000);
                    // The continuation runs on a pool thread. retryCount and lastError change only
                    // after ReconnectStream returns, so events arriving during the wait see the
                    // old count.
                    Task.Delay(delay).ContinueWith(_ =>
                    {
                        ReconnectStream(player, rtspUrl);
                        retryCount++;
                        lastError = DateTime.Now;
                    });
                }
            };
        }
        private void ReconnectStream(MediaPlayer player, string rtspurl)
        {
            // Invoke blocks until the UI thread has started the new media. That fresh Media
            // carries none of the low-latency or reconnect options that PlayStream sets.
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    var newMedia = new Media(libVLC, new Uri(rtspurl));
                    player.Play(newMedia);
                }));
            }
        }
        private void beforeshowvideo(string deviceIP)
        {
            try
            {
                // beforertspCMD holds ';'-separated request paths that are sent to the device in
                // order, 250 ms apart, before video starts. An empty setting sends nothing, and a
                // trailing ';' adds an empty path that is sent as well.
                if (beforertspCMD.Length > 0)
                {
                    string[] beforetests = beforertspCMD.Split(';');
                    for (int i = 0; i < beforetests.Length; i++)
                    {
                        string httpip = "http://" + deviceIP;

                        // A "-1" reply is only logged, and the next command still goes out. An
                        // exception instead skips all remaining commands and is logged once.
                        if (AutoTestCMD(httpip, beforetests[i],"","","") == "-1")
                        {
                            Serilog.Log.Error("AutoTestCMD 出错" + deviceIP);
                        }
                        Thread.Sleep(250);
                    }
                }
            }
            catch (Exception)
            {
                Serilog.Log.Error("AutoTestCMD 出错" + deviceIP);
            }
        }
        private async Task showRTSPvideo(string deviceIP, string mode)
        {
            Serilog.Log.Error("准备开始showRTSPvideo:" + deviceIP);
            // beforeshowvideo runs synchronously here, so all pre-play requests finish before the
            // players are set up.
            beforeshowvideo(deviceIP);          
            InitializePlayers();
            PlayStream(mp, videoView1, deviceIP, mode);
            // After 10000 ms, if mp is still not playing and dotesting1 is still set, one retry
            // runs. tryshowRTSPvideo schedules no further check, so each call retries at most
            // once.
            await DelayedFunction.ExecuteAfterDelayAsync(() =>
            {
                if (mp != null && !mp.IsPlaying&&dotesting1)
                {
                    Serilog.Log.Error("15秒后重新showRTSPvideo：" + deviceIP);
                    tryshowRTSPvideo(deviceIP, mode);
                }
            }, 10000);
        }
        private async void tryshowRTSPvideo(string deviceIP, string mode)
        {
            // Repeats the showRTSPvideo setup once: pre-play commands, player setup, then playback
            // on mp and videoView1.
            Serilog.Log.Error("第2次重新准备开始showRTSPvideo:" + deviceIP);
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp, videoView1, deviceIP,mode);
        }
        private async Task showRTSPvideo2(string deviceIP, string mode)
        {
            // Slot 2 version of showRTSPvideo, using mp2, videoView2 and dotesting2, with one
            // retry via tryshowRTSPvideo2.
            Serilog.Log.Error("showRTSPvideo2:" + deviceIP);
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp2, videoView2, deviceIP, mode);
            await DelayedFunction.ExecuteAfterDelayAsync(() =>
            {
                if (mp2 != null && !mp2.IsPlaying&&dotesting2)
                {
                    tryshowRTSPvideo2(deviceIP, mode);
                }
            }, 10000);
        }

        private async void tryshowRTSPvideo2(string deviceIP, string mode)
        {
            Serilog.Log.Error("第2次showRTSPvideo2:" + deviceIP);
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp2, videoView2, deviceIP,mode);
        }
        private async Task showRTSPvideo3(string deviceIP, string mode)
        {
            // Slot 3 version of showRTSPvideo, using mp3, videoView3 and dotesting3, with one
            // retry via tryshowRTSPvideo3.
            Serilog.Log.Error("showRTSPvideo3:" + deviceIP);
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp3, videoView3, deviceIP, mode);
            await DelayedFunction.ExecuteAfterDelayAsync(() =>
            {
                if (mp3 != null && !mp3.IsPlaying && dotesting3)
                {
                    tryshowRTSPvideo3(deviceIP, mode);
                }

            }, 10000);
        }
        private async void tryshowRTSPvideo3(string deviceIP, string mode)
        {
            Serilog.Log.Error("第2次showRTSPvideo3:" + deviceIP);
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp3, videoView3, deviceIP, mode);
        }
        #endregion

    }
}
