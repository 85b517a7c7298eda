/*
 * A form that tests up to three devices side by side, giving each slot its own label, copy of the
 * test list, socket, media player and video view. initDataGrid matches a device IP to a slot,
 * trims the shared Testlists to the requested ids and shows them, opens the slot's socket, and
 * then runs StartAutoTestN. That method sends each item as an HTTP factorytest request and passes
 * the JSON "info" field to showautotestResult. The showRTSPvideo methods send the configured
 * pre-stream HTTP commands, create the shared LibVLC players on first use, start an RTSP stream,
 * and retry once if the slot is still testing and not playing ten seconds later.
 */
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.UsbTest;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Sources;
using System.Timers;
using System.Windows.Forms;
using MethodInvoker = System.Windows.Forms.MethodInvoker;


namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByFHForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Only the "WifiDisconnecting" message is acted on. It is logged first, then the sender IP
        /// is compared with testip1, testip2 and testip3 in that order, and the matching slot's
        /// device number goes to UpdateTestStatus with -1 and false. A sender that matches none of
        /// them is only logged.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
            if (message == "WifiDisconnecting")
            {
                Log.Error("socket 消息：" + message + " from ip=" + fromip);
                if (fromip == testip1)
                {
                    UpdateTestStatus(labeldeviceNo1.Text, -1, false);
                }
                else if (fromip == testip2)
                {
                    UpdateTestStatus(labeldeviceNo2.Text, -1, false);
                }
                else if (fromip == testip3)
                {
                    UpdateTestStatus(labeldeviceNo3.Text, -1, false);

                }
            }
        }
        public async void ReceiveIPMessage(string ip)
        {

        }
        /// <summary>
        /// Has two modes chosen by msgidlist. When it is empty, the full list is shown once.
        /// Otherwise deviceIP is routed to one slot, whose test run is awaited to the end, so this
        /// task completes only after that slot's HTTP test pass.
        /// </summary>
        private async Task initDataGrid(string deviceIP, string idlist, int keycount = 0)//显示当前device的检测项目列表
        {
            // The showtestlisting flag makes only the first call in this mode show the list; later
            // calls return without doing anything.
            if (msgidlist == "")//part1 and part2 and part3 的时候
            {
                if (!showtestlisting)
                {
                    showtestlisting = true;
                    // Invoke runs synchronously on the UI thread, so this call waits until the
                    // list has been drawn.
                    Invoke(new Action(() =>
                    {
                        showTestListOnFrom(deviceIP, idlist);
                    }));
                }
            }
            else
            {
                string[] parts = deviceIP.Split(".");
                string wifinameStr = "";
                if (parts.Count() == 4)
                {
                    try
                    {
                        // int.Parse throws on a non-numeric part; the catch logs and returns, so
                        // no slot is started.
                        int part3 = int.Parse(parts[2]);
                        int part4 = int.Parse(parts[3]);
                        wifinameStr = part3.ToString() + "_" + part4.ToString();
                    }
                    catch (Exception)
                    {
                        Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                        return;
                    }
                }
                // Labels are tried in order 1, 2, 3 and the first match wins. The test is a
                // substring match, so "169_10" is also found in a label that holds "169_101".
                if (labeldeviceNo1.Text.Contains(wifinameStr))
                {
                    // ToDictionary builds a fresh dictionary for this slot, so the removals below
                    // leave the shared Testlists and the other slots' lists unchanged; the order
                    // counter restarts at 0 for the new run.
                    Testlists1 = this.Testlists.ToDictionary(entry => entry.Key, entry => entry.Value);
                    CurrentTestOrderSort1 = 0;
                    // idlist is split on single spaces and ids are compared as exact strings, so
                    // "07" does not match "7". Doubled spaces only add an empty entry that matches
                    // no key.
                    var allowedKeys = new HashSet<string>(idlist.Split(' '));
                    // Keys not named in idlist are removed, except "2" and "99", which always stay.
                    // The matching keys are copied to a list first so that Remove never runs while
                    // Keys is being enumerated.
                    foreach (var key in Testlists1.Keys.Where(k => !allowedKeys.Contains(k)).ToList())
                    {
                        if (key != "2" && key != "99")
                        {
                            Testlists1.Remove(key);
                        }
                    }
                    // BeginInvoke queues the list display without waiting, and it is skipped if
                    // the form has no handle yet; the socket and test run go ahead either way.
                    if (IsHandleCreated) { BeginInvoke(new MethodInvoker(() => { showTestListOnFrom_part1(deviceIP, idlist); })); }
                    // The socket is started before the one-second pause and the HTTP run, so it is
                    // already open while the requests go out.
                    startsocket1(deviceIP);
                    await Task.Delay(1000);

                    // Task.Run moves StartAutoTest1 off the calling thread, because its loop
                    // blocks on synchronous HTTP calls and Thread.Sleep.
                    await Task.Run(async () => { await StartAutoTest1(deviceIP); });
                }
                else if (labeldeviceNo2.Text.Contains(wifinameStr))
                {
                    // Same steps as slot 1, using Testlists2, CurrentTestOrderSort2, socket 2 and
                    // StartAutoTest2.
                    Testlists2 = this.Testlists.ToDictionary(entry => entry.Key, entry => entry.Value);
                    CurrentTestOrderSort2 = 0;
                    var allowedKeys = new HashSet<string>(idlist.Split(' '));
                    foreach (var key in Testlists2.Keys.Where(k => !allowedKeys.Contains(k)).ToList())
                    {
                        if (key != "2" && key != "99")
                        {
                            Testlists2.Remove(key);
                        }
                    }
                    if (IsHandleCreated) { BeginInvoke(new MethodInvoker(() => { showTestListOnFrom_part2(deviceIP, idlist); })); }
                    startsocket2(deviceIP);
                    await Task.Delay(1000);

                    await Task.Run(async () => { await StartAutoTest2(deviceIP); });
                }
                else if (labeldeviceNo3.Text.Contains(wifinameStr))
                {
                    // Same steps as slot 1, using Testlists3, CurrentTestOrderSort3, socket 3 and
                    // StartAutoTest3.
                    Testlists3 = this.Testlists.ToDictionary(entry => entry.Key, entry => entry.Value);
                    CurrentTestOrderSort3 = 0;
                    var allowedKeys = new HashSet<string>(idlist.Split(' '));
                    foreach (var key in Testlists3.Keys.Where(k => !allowedKeys.Contains(k)).ToList())
                    {
                        if (key != "2" && key != "99")
                        {
                            Testlists3.Remove(key);
                        }
                    }
                    if (IsHandleCreated) { BeginInvoke(new MethodInvoker(() => { showTestListOnFrom_part3(deviceIP, idlist); })); }
                    startsocket3(deviceIP);
                    await Task.Delay(1000);

                    await Task.Run(async () => { await StartAutoTest3(deviceIP); });
                }


            }

        }

        /// <summary>
        /// Sends a synchronous GET to httpip + httpcmd over HTTP/1.0 with a 15-second timeout and
        /// no keep-alive, and returns the "info" property of the JSON reply as a string. For
        /// example, the body {"info":"OK"} returns "OK". An empty body returns "". Timeouts, error
        /// status codes and unparsable bodies surface as exceptions, which callers catch.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdKey)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
            request.ProtocolVersion = HttpVersion.Version10;
            request.Timeout = 15 * 1000;
            request.KeepAlive = false;
            // GetResponse throws WebException on a timeout, a connection failure or an error
            // status code, so nothing below runs in those cases.
            Stream? responseStream = ((HttpWebResponse)request.GetResponse()).GetResponseStream();
            string responseContent = new StreamReader(responseStream).ReadToEnd();

            if (responseContent != null)

            {
                // An empty body returns "" without being parsed.
                if (string.IsNullOrEmpty(responseContent))
                {
                    return "";
                }

                // The cast throws if the body is a JSON array or a bare value. A missing "info"
                // key gives null, and ToString then throws. A string value comes back as plain
                // text, and an object value comes back as JSON text.
                JObject jobject = (JObject)JsonConvert.DeserializeObject(responseContent);

                return jobject["info"].ToString();
            }
            return "";
        }

        /// <summary>
        /// Same request and parsing as AutoTestCMD, but with a 5-second timeout, so an unreachable
        /// device fails faster.
        /// </summary>
        private string HeartHttpCMD(string httpip, string httpcmd, string cmdKey)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
            request.ProtocolVersion = HttpVersion.Version10;
            request.Timeout = 5 * 1000;
            request.KeepAlive = false;
            Stream? responseStream = ((HttpWebResponse)request.GetResponse()).GetResponseStream();
            string responseContent = new StreamReader(responseStream).ReadToEnd();

            if (responseContent != null)

            {
                if (string.IsNullOrEmpty(responseContent))
                {
                    return "";
                }

                JObject jobject = (JObject)JsonConvert.DeserializeObject(responseContent);

                return jobject["info"].ToString();
            }
            return "";
        }
        /// <summary>
        /// Makes two passes over Testlists1 in the dictionary's enumeration order. Each value is a
        /// ';'-separated string whose field at index 1 chooses the pass. The first pass requests
        /// every "1" item; the second requests only the first "2" item. A failed request is
        /// swallowed and no result is shown for it, but the send is still logged.
        /// </summary>
        private async Task StartAutoTest1(string deviceIP)
        {
            foreach (var pair in Testlists1)
            {
                // Example: a value "A;1" splits into ["A","1"], so index 1 is "1". A value with no
                // ';' makes index 1 throw outside the try, which ends the whole run.
                if (pair.Value.Split(";")[1] == "1")//如果是自动测试的检测值
                {
                    string msgcmd = "msg_id=" + pair.Key;
                    string httpip = @"http://" + deviceIP;
                    string httpcmd = @"/app/factorytest?" + msgcmd;
                    try
                    {


                        // Key "5" is logged as sent below, but no request goes out for it.
                        if (pair.Key != "5")
                        {
                            var resultinfo = AutoTestCMD(httpip, httpcmd, "info");
                            showautotestResult(deviceIP, pair.Key, resultinfo);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    // Logged at Error level whether or not the request succeeded.
                    Log.Error($"[{deviceIP} 发送] {msgcmd}{Environment.NewLine}");
                }


                // The 350 ms pause follows every entry, including those skipped by the check
                // above, so a 20-entry list takes at least 7 seconds. It blocks the pool thread
                // that Task.Run supplied.
                Thread.Sleep(350);
            }

            foreach (var pair in Testlists1)
            {
                // The break below stops this pass after the first matching entry, so at most one
                // "2" item is requested per run.
                if (pair.Value.Split(";")[1] == "2")//如果不是自动测试的检测值
                {
                    string msgcmd = "msg_id=" + pair.Key;
                    string httpip = @"http://" + deviceIP;
                    string httpcmd = @"/app/factorytest?" + msgcmd;
                    try
                    {
                        var resultinfo = AutoTestCMD(httpip, httpcmd, "info");
                        // The reply for this key is still requested, but a single space is shown
                        // in place of its content.
                        if (pair.Key == "32")//32 累积工作时长
                        {
                            resultinfo = " ";
                        }
                        showautotestResult(deviceIP, pair.Key, resultinfo);
                    }
                    catch (Exception)
                    {

                    }
                    Log.Error($"[{deviceIP} 发送] {msgcmd}{Environment.NewLine}");
                    break;
                }
            }
        }
        /// <summary>
        /// Same two passes as StartAutoTest1, over Testlists2.
        /// </summary>
        private async Task StartAutoTest2(string deviceIP)
        {
            foreach (var pair in Testlists2)
            {
                if (pair.Value.Split(";")[1] == "1")//如果是自动测试的检测值
                {
                    string msgcmd = "msg_id=" + pair.Key;
                    string httpip = @"http://" + deviceIP;
                    string httpcmd = @"/app/factorytest?" + msgcmd;
                    try
                    {


                        if (pair.Key != "5")
                        {
                            var resultinfo = AutoTestCMD(httpip, httpcmd, "info");
                            showautotestResult(deviceIP, pair.Key, resultinfo);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    Log.Error($"[{deviceIP} 发送] {msgcmd}{Environment.NewLine}");
                }


                Thread.Sleep(350);
            }

            foreach (var pair in Testlists2)
            {
                if (pair.Value.Split(";")[1] == "2")//如果不是自动测试的检测值
                {
                    string msgcmd = "msg_id=" + pair.Key;
                    string httpip = @"http://" + deviceIP;
                    string httpcmd = @"/app/factorytest?" + msgcmd;
                    try
                    {
                        var resultinfo = AutoTestCMD(httpip, httpcmd, "info");
                        if (pair.Key == "32")//32 累积工作时长
                        {
                            resultinfo = " ";
                        }
                        showautotestResult(deviceIP, pair.Key, resultinfo);
                    }
                    catch (Exception)
                    {

                    }
                    Log.Error($"[{deviceIP} 发送] {msgcmd}{Environment.NewLine}");
                    break;
                }


            }

        }

        /// <summary>
        /// Same two passes as StartAutoTest1, over Testlists3.
        /// </summary>
        private async Task StartAutoTest3(string deviceIP)
        {
            foreach (var pair in Testlists3)
            {
                if (pair.Value.Split(";")[1] == "1")//如果是自动测试的检测值
                {
                    string msgcmd = "msg_id=" + pair.Key;
                    string httpip = @"http://" + deviceIP;
                    string httpcmd = @"/app/factorytest?" + msgcmd;
                    try
                    {


                        if (pair.Key != "5")
                        {
                            var resultinfo = AutoTestCMD(httpip, httpcmd, "info");
                            showautotestResult(deviceIP, pair.Key, resultinfo);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    Log.Error($"[{deviceIP} 发送] {msgcmd}{Environment.NewLine}");
                }


                Thread.Sleep(350);
            }

            foreach (var pair in Testlists3)
            {
                if (pair.Value.Split(";")[1] == "2")//如果不是自动测试的检测值
                {
                    string msgcmd = "msg_id=" + pair.Key;
                    string httpip = @"http://" + deviceIP;
                    string httpcmd = @"/app/factorytest?" + msgcmd;
                    try
                    {
                        var resultinfo = AutoTestCMD(httpip, httpcmd, "info");
                        if (pair.Key == "32")//32 累积工作时长
                        {
                            resultinfo = " ";
                        }
                        showautotestResult(deviceIP, pair.Key, resultinfo);
                    }
                    catch (Exception)
                    {

                    }
                    Log.Error($"[{deviceIP} 发送] {msgcmd}{Environment.NewLine}");
                    break;
                }
            }
        }

        /// <summary>
        /// Returns at once and does the work on a pool thread. It stops mp, disposes its current
        /// Media and clears it, then detaches the player from videoView1 on the UI thread. mp
        /// itself is kept so that PlayStream can reuse it. If the form has no handle, the view is
        /// left as it is.
        /// </summary>
        private void StopPlayer1()
        {
            Task.Run(async () =>
            {
                if (mp != null)
                {
                    mp.Stop();
                    if (mp.Media != null)
                    {
                        mp.Media.Dispose();
                        mp.Media = null;
                    }

                    // 确保在UI线程更新VideoView
                    if (IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                // Detaching the player lets the view fall back to its black
                                // background.
                                videoView1.MediaPlayer = null;
                                videoView1.BackColor = Color.Black; // 恢复默认背景色
                            }
                            catch (Exception ex)
                            {
                                Log.Error("停止播放器时出错: " + ex.Message);
                            }
                        }));
                    }
                }
            });
        }

        /// <summary>
        /// Same steps as StopPlayer1, for mp2 and videoView2.
        /// </summary>
        private void StopPlayer2()
        {
            Task.Run(async () =>
            {
                if (mp2 != null)
                {
                    mp2.Stop();
                    if (mp2.Media != null)
                    {
                        mp2.Media.Dispose();
                        mp2.Media = null;
                    }

                    // 确保在UI线程更新VideoView
                    if (IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                videoView2.MediaPlayer = null;
                                videoView2.BackColor = Color.Black; // 恢复默认背景色
                            }
                            catch (Exception ex)
                            {
                                Log.Error("停止播放器时出错: " + ex.Message);
                            }
                        }));
                    }
                }
            });
        }
        /// <summary>
        /// Same steps as StopPlayer1, for mp3 and videoView3.
        /// </summary>
        private void StopPlayer3()
        {
            Task.Run(async () =>
            {
                if (mp3 != null)
                {
                    mp3.Stop();
                    if (mp3.Media != null)
                    {
                        mp3.Media.Dispose();
                        mp3.Media = null;
                    }

                    // 确保在UI线程更新VideoView
                    if (IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                videoView3.MediaPlayer = null;
                                videoView3.BackColor = Color.Black; // 恢复默认背景色
                            }
                            catch (Exception ex)
                            {
                                Log.Error("停止播放器时出错: " + ex.Message);
                            }
                        }));
                    }
                }
            });
        }
        /// <summary>
        /// Only the first call does anything, because libVLC is non-null afterwards. All three
        /// players share that one LibVLC instance. Binding them to the views is skipped when there
        /// is no handle, but PlayStream sets view.MediaPlayer again before playing.
        /// </summary>
        private void InitializePlayers()
        {
            if (libVLC == null)
            {
                libVLC = new LibVLC();

                mp = new MediaPlayer(libVLC);
                mp2 = new MediaPlayer(libVLC);
                mp3 = new MediaPlayer(libVLC);
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        videoView1.MediaPlayer = mp;
                        videoView2.MediaPlayer = mp2;
                        videoView3.MediaPlayer = mp3;
                    }));
                }
            }
        }

        private void PlayStream(MediaPlayer player, VideoView view, string deviceIP, string mode)
        {
            string url = Tools.ReplaceRtspIp(rtsp, deviceIP);
            if (!mode.Contains("://"))
            {
                url = mode + "://" + deviceIP + rtsp;
            }
            var media = new Media(libVLC, new Uri(url));
            // The 150 ms live and network caches keep delay low; these options apply only to this
            // Media.
            media.AddOption(":live-caching=150");     // 缓存大小(ms)
            media.AddOption(":network-caching=150");  // 网络缓存
            media.AddOption(":rtsp-frame-buffer-size=0");
            media.AddOption(":avcodec-hw=any");       // 硬件解码
            media.AddOption(":rtsp-keepalive=3000");  // RTSP保活
            // Forces RTSP to use TCP for the stream rather than UDP.
            media.AddOption(":rtsp-tcp");

            if (IsHandleCreated)
            {
                // The view is bound before Play so that frames go to the right window. If the form
                // has no handle, the Media is built but never played.
                BeginInvoke(new MethodInvoker(() =>
                {
                    view.MediaPlayer = player;
                    player.Volume = 0; // 静音
                    player.Play(media);
                }));
            }
        }

        private void SetupAutoReconnect(MediaPlayer player, string rtspUrl)
        {
            // 断开事件处理
            int retryCount = 0;
            DateTime lastConnectTime = DateTime.MinValue;

            player.Stopped += (sender, e) =>
            {
            };
        }

        /// <summary>
        /// Invoke blocks the caller until the UI thread has built the new Media and started it. It
        /// does nothing once the form is disposed or before its handle exists. None of the caching
        /// or TCP options from PlayStream are added to this Media.
        /// </summary>
        private void ReconnectStream(MediaPlayer player, string rtspurl)
        {
            if (IsHandleCreated && !IsDisposed)
            {
                Invoke(new MethodInvoker(() =>
                {
                    var newMedia = new Media(libVLC,
                        new Uri(rtspurl));
                    player.Play(newMedia);
                }));
            }
        }

        /// <summary>
        /// Splits beforertspCMD on ';' and sends each part as an HTTP path to the device, pausing
        /// 250 ms after each one. For example, "/a;/b" gives two requests about half a second
        /// apart. A reply of "-1" is logged and the loop continues, but an exception stops the
        /// remaining commands and is logged once.
        /// </summary>
        private void beforeshowvideo(string deviceIP)
        {
            try
            {
                if (beforertspCMD.Length > 0)
                {
                    var cmds = beforertspCMD.Split(';');
                    for (int i = 0; i < cmds.Length; i++)
                    {
                        var httpip = @"http://" + deviceIP;
                        if (AutoTestCMD(httpip, cmds[i], "", "", "") == "-1")
                        {
                            Log.Error("AutoTestCMD 出错" + deviceIP);
                        }
                        System.Threading.Thread.Sleep(250);
                    }
                }
            }
            catch (Exception)
            {
                Log.Error("AutoTestCMD 出错" + deviceIP);
            }
        }
        /// <summary>
        /// For slot 1, the setup commands run synchronously before the players are created and the
        /// stream starts. After 10 seconds, if mp is not playing and dotesting1 is still set,
        /// tryshowRTSPvideo makes one more attempt. That retry schedules no further check, so each
        /// call makes at most two attempts.
        /// </summary>
        private async Task showRTSPvideo(string deviceIP, string mode)//首次
        {
            Log.Error("准备开始showRTSPvideo:" + deviceIP);

            beforeshowvideo(deviceIP);

            InitializePlayers();
            PlayStream(this.mp, this.videoView1, deviceIP, mode);
            await DelayedFunction.ExecuteAfterDelayAsync(() =>
            {
                if (mp != null && !mp.IsPlaying && dotesting1)
                {
                    Log.Error("15秒后重新showRTSPvideo：" + deviceIP);
                    tryshowRTSPvideo(deviceIP, mode);
                }
            }, 10000);

        }
        /// <summary>
        /// Repeats the setup commands and starts a new Media on mp, with no follow-up check.
        /// </summary>
        private async void tryshowRTSPvideo(string deviceIP, string mode)
        {
            Log.Error("第2次重新准备开始showRTSPvideo:" + deviceIP);

            beforeshowvideo(deviceIP);

            InitializePlayers();
            PlayStream(this.mp, this.videoView1, deviceIP, mode);
        }
        /// <summary>
        /// Same sequence as showRTSPvideo, for mp2, videoView2 and dotesting2.
        /// </summary>
        private async Task showRTSPvideo2(string deviceIP, string mode)
        {
            Log.Error("showRTSPvideo2:" + deviceIP);
            beforeshowvideo(deviceIP);


            InitializePlayers();
            PlayStream(this.mp2, this.videoView2, deviceIP, mode);
            await DelayedFunction.ExecuteAfterDelayAsync(() =>
            {
                if (mp2 != null && !mp2.IsPlaying && dotesting2)
                {
                    tryshowRTSPvideo2(deviceIP, mode);
                }
            }, 10000);

        }

        /// <summary>
        /// Repeats the setup commands and starts a new Media on mp2, with no follow-up check.
        /// </summary>
        private async void tryshowRTSPvideo2(string deviceIP, string mode)//第2次
        {
            Log.Error("第2次showRTSPvideo2:" + deviceIP);
            beforeshowvideo(deviceIP);


            InitializePlayers();
            PlayStream(this.mp2, this.videoView2, deviceIP, mode);
        }
        /// <summary>
        /// Same sequence as showRTSPvideo, for mp3, videoView3 and dotesting3.
        /// </summary>
        private async Task showRTSPvideo3(string deviceIP, string mode)
        {
            Log.Error("showRTSPvideo3:" + deviceIP);
            beforeshowvideo(deviceIP);


            InitializePlayers();
            PlayStream(this.mp3, this.videoView3, deviceIP, mode);
            await DelayedFunction.ExecuteAfterDelayAsync(() =>
            {
                if (mp3 != null && !mp3.IsPlaying && dotesting3)
                {
                    tryshowRTSPvideo3(deviceIP, mode);
                }
            }, 10000);

        }
        /// <summary>
        /// Repeats the setup commands and starts a new Media on mp3, with no follow-up check.
        /// </summary>
        private async void tryshowRTSPvideo3(string deviceIP, string mode)
        {
            Log.Error("第2次showRTSPvideo3:" + deviceIP);
            beforeshowvideo(deviceIP);


            InitializePlayers();
            PlayStream(this.mp3, this.videoView3, deviceIP, mode);
        }
    }
}
