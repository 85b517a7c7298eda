/*
 * Runs a three-slot Wi-Fi production test for dash cameras. Each slot has its own device label,
 * result grid, local adapter IP (testip1..3), SSID, media player and manual-check dialogs. Slot 1
 * grid clicks send HTTP commands to cameraIp through AutoTestCMD bound to testip1 and report
 * through showautotestResult. Slots 2 and 3 handle the key test and the final check popup. Video
 * uses one shared LibVLC with three players, created lazily by InitializePlayers, for live streams
 * (PlayStream) or a recorded file found through NTKGetFilelist (PlayFile). UpdateTestStatus(-1)
 * tears a slot down, and btnSerach_Click resets all slots and starts the scan loop once. Work
 * running off the UI thread reaches controls through BeginInvoke, guarded by IsHandleCreated.
 */
using VELSANIA.DashCam.Comm;
using LibVLCSharp.Shared;
using Serilog;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Windows.Forms;
using VELSANIA.DashCam.Core.Models;
using System.Collections.Generic;
using LibVLCSharp.WinForms;
using System.Net.NetworkInformation;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductNTKThreeWifiAPTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Only newValue == -1 has any effect, and any other value returns at once. The device
        /// number is matched against the three slot labels in order, and the first match is the
        /// only slot reset. If no label matches, nothing changes. The work is synchronous and the
        /// returned task is already complete.
        /// </summary>
        public Task UpdateTestStatus(string deviceNo, int newValue)
        {
            if (newValue == -1)
            {
                if (labeldeviceNo1.Text == deviceNo)
                {
                    // Slot 1 is reset: its player is stopped, its identity fields are cleared,
                    // dotesting1 is released, and its device model is returned to state 0 so the
                    // slot can take a new camera.
                    StopPlayer1();
                    deviceId1 = "";
                    testip1 = "";
                    testSSID1 = "";
                    dotesting1 = false;
                    // Slot 1 maps to entry 1 of LocalnetworkInterfacelist, slot 2 to entry 2 and
                    // slot 3 to entry 3. Indexing here assumes the list holds at least two
                    // entries.
                    LocalnetworkInterfacelist[1].SSID = "";
                    deviceModel1.wifiname = "";
                    deviceModel1.macid = "";
                    deviceModel1.state = 0;

                    // The adapter is disconnected only when the list holds exactly two entries.
                    // With three or four entries, slot 1's SSID is cleared but no disconnect is
                    // sent.
                    if (LocalnetworkInterfacelist.Count() == 2)
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                    }
                    // The grid and label are cleared later on the UI thread, so a second call made
                    // before that runs can still match labeldeviceNo1. If the handle does not
                    // exist yet, the on-screen clear is skipped, while the fields above are still
                    // reset.
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            dtGridView1.Rows.Clear();
                            labeldeviceNo1.Text = "";
                        }));
                    }


                }
                else if (labeldeviceNo2.Text == deviceNo)
                {
                    // Slot 2 mirrors slot 1, using adapter entry 2, player mp2 and dtGridView2.
                    deviceId2 = "";
                    testip2 = "";
                    testSSID2 = "";
                    dotesting2 = false;
                    StopPlayer2();
                    LocalnetworkInterfacelist[2].SSID = "";
                    deviceModel2.wifiname = "";
                    deviceModel2.macid = "";
                    deviceModel2.state = 0;
                    // For slot 2, the disconnect happens only when the adapter list holds exactly
                    // three entries.
                    if (LocalnetworkInterfacelist.Count() == 3)
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                    }
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            dtGridView2.Rows.Clear();
                            labeldeviceNo2.Text = "";
                        }));
                    }

                }
                else if (labeldeviceNo3.Text == deviceNo)
                {
                    // Slot 3 mirrors the other slots, using adapter entry 3. Here the disconnect
                    // is sent before the SSID is cleared, and only when exactly four entries
                    // exist.
                    deviceId3 = "";
                    testip3 = "";
                    testSSID3 = "";
                    dotesting3 = false;
                    StopPlayer3();
                    if (LocalnetworkInterfacelist.Count() == 4)
                    {
                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                    }

                    LocalnetworkInterfacelist[3].SSID = "";
                    deviceModel3.wifiname = "";
                    deviceModel3.macid = "";
                    deviceModel3.state = 0;
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            dtGridView3.Rows.Clear();
                            labeldeviceNo3.Text = "";
                        }));
                    }

                }
            }

            return Task.CompletedTask;
        }
        /// <summary>
        /// Picks the slot whose label equals deviceNo and shows a non-modal end-of-test dialog
        /// owned by this form. When the dialog reports OK, the slot is reset through
        /// UpdateTestStatus(deviceNo, -1). If no label matches, nothing is shown.
        /// </summary>
        private void showTestisOKForm(string deviceNo)
        {
            if (deviceNo == labeldeviceNo1.Text)
            {
                productFrmManualTest1 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                // The grid's top-left corner is converted to screen coordinates and then back into
                // this form's client coordinates. The dialog is placed 10 px right of that point
                // and one dialog height plus 80 px below it. For example, a grid at client (210,
                // 100) and a dialog 200 tall give (220, 380).
                Point pt = dtGridView1.PointToScreen(Point.Empty);
                Point pt1 = this.PointToClient(pt);
                productFrmManualTest1.Location = new Point(pt1.X + 10, pt1.Y + productFrmManualTest1.Size.Height + 80);
                // Only an OK result resets the slot, so closing the dialog any other way leaves
                // the slot's device and grid in place.
                productFrmManualTest1.SetCallback(new Action<string>(async (result) =>
                {

                    if (productFrmManualTest1.FormResult == DialogResult.OK)
                    {
                        await UpdateTestStatus(deviceNo, -1);
                    }
                }));
                productFrmManualTest1.Show(this);
                return;
            }
            else if (deviceNo == labeldeviceNo2.Text)
            {
                productFrmManualTest2 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                Point pt = dtGridView2.PointToScreen(Point.Empty);
                Point pt1 = this.PointToClient(pt);
                productFrmManualTest2.Location = new Point(pt1.X + 10, pt1.Y + productFrmManualTest2.Size.Height + 80);
               
                productFrmManualTest2.SetCallback(new Action<string>((result) =>
                {
                    if (productFrmManualTest2.FormResult == DialogResult.OK)
                    {
                        // The task is not awaited here, unlike slot 1, but UpdateTestStatus
                        // finishes its work before returning, so the effect is the same.
                        UpdateTestStatus(deviceNo, -1);
                    }
                }));
                productFrmManualTest2.Show(this);
                return;
            }
            else if (deviceNo == labeldeviceNo3.Text)
            {
                productFrmManualTest3 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                Point pt = dtGridView3.PointToScreen(Point.Empty);
                Point pt1 = this.PointToClient(pt);
                productFrmManualTest3.Location = new Point(pt1.X + 10, pt1.Y + productFrmManualTest3.Size.Height + 80);
                productFrmManualTest3.SetCallback(new Action<string>((result) =>
                {
                    if (productFrmManualTest3.FormResult == DialogResult.OK)
                    {
                        UpdateTestStatus(deviceNo, -1);
                    }
                }));
                productFrmManualTest3.Show(this);
                return;
            }

        }

        // 初始化播放器（复用实例）
        private void InitializePlayers()
        {
            // A null libVLC marks "not yet created", so only the first call builds the engine and
            // all three players share it. If the form handle does not exist yet, the views are
            // left unbound; PlayStream and PlayFile bind the view again before playing anyway.
            if (libVLC == null)
            {
                libVLC = new LibVLC();

                mp = new MediaPlayer(libVLC);
                mp2 = new MediaPlayer(libVLC);
                mp3 = new MediaPlayer(libVLC);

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

        // 先停止播放，之后再重新播放
        private void StopPlayer1()
        {
            // mp is null until InitializePlayers has run, so stopping before any video was shown
            // does nothing.
            if (mp != null)
            {
                mp.Stop();
            }
        }

        // 先停止播放，之后再重新播放
        private void StopPlayer2()
        {
            if (mp2 != null)
            {
                mp2.Stop();
            }
        }

        // 先停止播放，之后再重新播放
        private void StopPlayer3()
        {
            if (mp3 != null)
            {
                mp3.Stop();
            }
        }

        // 实时视频：联咏机器固定地址 cameraIp，经本机该网卡地址 deviceIP 访问
        private void PlayStream(MediaPlayer player, VideoView view, string deviceIP, string mode)
        {
            // The URL is a plain concatenation with no separators added, so mode must carry the
            // scheme and rtsp the path that follows the camera address. The 200 ms live and
            // network caching keeps the preview close to real time.
            string rtspUrl = mode + cameraIp + rtsp;
            var media = new Media(libVLC, new Uri(rtspUrl));
            media.AddOption(":live-caching=200");
            media.AddOption(":network-caching=200");
            // A new Media is built on each call. Binding and playback happen on the UI thread, and
            // if the handle does not exist yet the stream is not started.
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

        /// <summary>
        /// The method contains no awaits, so it completes synchronously. It logs the request, makes
        /// sure the players exist, and starts slot 1's live stream. The variants below do the same
        /// for slots 2 and 3.
        /// </summary>
        private async Task showRTSPvideo(string deviceIP, string mode)
        {
            Serilog.Log.Error("showRTSPvideo:" + deviceIP);
            InitializePlayers();
            PlayStream(mp, videoView1, deviceIP, mode);
        }

        private async Task showRTSPvideo2(string deviceIP, string mode)
        {
            Serilog.Log.Error("showRTSPvideo2:" + deviceIP);
            InitializePlayers();
            PlayStream(mp2, videoView2, deviceIP, mode);
        }

        private async Task showRTSPvideo3(string deviceIP, string mode)
        {
            Serilog.Log.Error("showRTSPvideo3:" + deviceIP);
            InitializePlayers();
            PlayStream(mp3, videoView3, deviceIP, mode);
        }

        /// <summary>
        /// 本机拥有该IP的网卡名称，没有返回null
        /// </summary>
        private static string GetInterfaceName(string ip)
        {
            // The first adapter with a unicast address whose text equals ip wins. The comparison
            // is on the string form, so ip must use that same notation. A null or unknown ip
            // returns null.
            foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (var address in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.ToString() == ip)
                    {
                        return networkInterface.Name;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Fetches the camera's file list with a synchronous GET (15 s timeout) and turns each
        /// LIST/ALLFile/File element into a FileModel. Any error, including a network failure, bad
        /// XML or a missing child element, is logged and yields null. One malformed entry therefore
        /// discards the whole list.
        /// </summary>
        private List<FileModel> NTKGetFilelist(string httpip, string httpcmd)
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                httpWebRequest.Timeout = 15000;
                HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(response.GetResponseStream());
                string responseString = streamReader.ReadToEnd();
                response.Close();
                if (responseString != null)
                {
                    List<FileModel> filelist = new List<FileModel>();

                    // The reply is cut just after the first "</LIST>" so that trailing bytes
                    // cannot break LoadXml. If the tag is absent, IndexOf returns -1 and i becomes
                    // 6. Only the first 6 characters are kept, the parse then fails, and the
                    // method returns null.
                    string temp = "</LIST>";
                    int i = responseString.IndexOf(temp) + temp.Length;
                    responseString = responseString.Substring(0, i);
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(responseString);
                    string xPath = "LIST/ALLFile";
                    XmlNodeList nodeList = xmlDocument.SelectNodes(xPath);
                    for (int j = 0; j < nodeList.Count; j++)
                    {
                        XmlNode childNode = nodeList[j].SelectSingleNode("File");
                        FileModel item = new FileModel();
                        item.NAME = childNode["NAME"].InnerText;
                        // The drive prefix is removed from the path, so "A:\DIR\F.MP4" becomes
                        // "DIR\F.MP4". NTKGetFilelistProccess later turns the backslashes into
                        // slashes.
                        item.FPATH = childNode["FPATH"].InnerText.Replace("A:\\", "");
                        item.SIZE = childNode["SIZE"].InnerText;
                        item.TIMECODE = childNode["TIMECODE"].InnerText;
                        item.ATTR = childNode["ATTR"].InnerText;
                        filelist.Add(item);
                    }

                    return filelist;
                }

                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 播放文件
        /// </summary>
        /// <param name="fileurl"></param>
        private async Task PlayFile(MediaPlayer player, VideoView view, string fileurl, string deviceIP)
        {
            // Any current playback is stopped first, followed by a 100 ms pause before the new
            // media is set up. The rest runs on the UI thread, and nothing plays if the form
            // handle does not exist yet.
            if (player != null && player.IsPlaying)
            {
                player.Stop();
            }

            await Task.Delay(100);

            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    videoView1.Refresh();
                    // 释放旧媒体资源（如果存在）
                    if (player.Media != null)
                    {
                        // The previous Media owned by this player is disposed before a new one
                        // replaces it.
                        player.Media.Dispose();
                    }


                    var media = new Media(libVLC, new Uri(fileurl));
                    media.AddOption(":live-caching=15000");
                    media.AddOption(":network-caching=15000");
                    media.AddOption(":aout=directsound"); // 音频输出
                    media.AddOption(":file-caching=15000"); // 增加文件缓存

                    // 替换原有RTSP参数
                    media.AddOption(":network-caching=2000");  // 主缓存
                    media.AddOption(":rtsp-frame-buffer-size=500"); // 帧缓冲区
                    media.AddOption(":mms-timeout=200");       // 网络超时设置
                    media.AddOption(":http-reconnect");        // 自动重连
                    media.AddOption(":network-reconnect=1");    // 网络重连
                    media.AddOption(":network-reconnect-timeout=500"); // 重连超时(ms)
                    media.AddOption(":rtsp-timeout=60000");    // RTSP超时

                    // 延迟优化参数
                    media.AddOption(":drop-late-frames");      // 丢弃过期帧
                    media.AddOption(":skip-frames");           // 跳过非关键帧
                    media.AddOption(":file-caching=0");        // 禁用文件缓存
                    media.AddOption(":rtsp-tcp");              // 强制TCP传输优化

                    // Asks for the stream to use the slot adapter's address. When an adapter owns
                    // that address, its name is also passed as the interface option below.
                    media.AddOption(":source-ip=" + deviceIP);
                    media.AddOption(":avcodec-hw=any");    // 硬件解码加速
                    media.AddOption(":fps=15");         // 限制帧率
                    media.AddOption(":video-filter=scale"); // 启用缩放
                    media.AddOption(":scale=0.5");

                    // 可选：绑定到特定网络接口
                    string interfaceName = GetInterfaceName(deviceIP);
                    if (!string.IsNullOrEmpty(interfaceName))
                    {
                        media.AddOption($"--ipv4-iface={interfaceName}");
                    }

                    // 在Media创建后添加音频选项
                    media.AddOption(":no-audio=0");          // 启用音频
                    media.AddOption(":audio-volume=100");    // 音量设置
                    view.MediaPlayer = player;

                    player.Mute = false;
                    player.Volume = 100;

                    // Waits until the network parse of the media completes, then plays only when
                    // the status is Done. Any other status throws inside the UI-thread delegate,
                    // not in PlayFile's caller, whose task has already finished.
                    var parseTask = media.Parse(MediaParseOptions.ParseNetwork);
                    parseTask.Wait();
                    if (parseTask.Result == MediaParsedStatus.Done)
                    {
                        player.Play(media);
                    }
                    else
                    {
                        throw new Exception($"媒体解析失败: {parseTask.Result}");
                    }

                }));
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it or catch its errors. On a pool thread it
        /// sends command 3001 par=2 to the camera, waits 120 ms, then reads the file list. The
        /// first entry is played on slot 1's player, bound to testip1.
        /// </summary>
        private async void NTKGetFilelistProccess()
        {
            string httpip = "http://" + cameraIp;
            await Task.Run(async () =>
            {
                await AutoTestCMD(testip1, httpip + "/?custom=1&cmd=3001&par=2", "Status");
                await Task.Delay(120);
                var filelist = NTKGetFilelist("http://" + cameraIp, "/?custom=1&cmd=3015");
                if (filelist != null && this.IsHandleCreated)
                {
                    // An empty list, or a form without a handle, ends the work with nothing
                    // played. Playback is started without being awaited.
                    if (filelist.Count >= 1)
                    {
                        string tfpath = filelist[0].FPATH;
                        tfpath = tfpath.Replace("\\", "/");
                        PlayFile(mp, videoView1, Public.DeviceHost("http://192.168.1.254/") + tfpath, testip1);
                    }
                }
            });

        }

        /// <summary>
        /// Runs the slot 1 test named by the msgid of the grid's current row and records that row's
        /// index in CurrentTestOrderSort1. The clicked column is not checked, so any cell-content
        /// click in the row starts its test. Msgids without a branch below do nothing.
        /// </summary>
        private async void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            string msgid = dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();
            CurrentTestOrderSort1 = dtGridView1.CurrentRow.Index;
            string httpip = "http://" + cameraIp;

            // Test 20 restarts slot 1's live stream and marks the row as testing.
            if (msgid == "20")
            {
                this.StopPlayer1();
                await this.showRTSPvideo(testip1, rtspmodel);
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        this.showautotestResult(cameraIp, msgid, "正在测试", "正在测试");                       


                    }));
                }
               
            }
            else if (msgid == "22")//TF卡拍摄视频
            {
                // Test 22 shows a 3-second countdown over slot 1's video panel. It then sends 3001
                // par=1 and 4004, each followed by 100 ms, and then 2001 par=1. Each step only
                // continues when the camera replies "0". The three-second wait between the two
                // 2001 commands matches the countdown.
                var overlay = new CountdownOverlay(panel4, 3);
                this.showautotestResult(cameraIp, msgid, "正在录制3秒的视频", "正在测试");
                await AutoTestCMD(testip1, httpip + "/?custom=1&cmd=3001&par=1", "Status");
                await Task.Delay(100);
                await AutoTestCMD(testip1, httpip + "/?custom=1&cmd=4004", "Status");
                await Task.Delay(100);
                string  cmdvalue = await AutoTestCMD(testip1, httpip + "/?custom=1&cmd=2001&par=1", "Status");
                if (cmdvalue == "0")
                {
                     Task.Delay(3000).Wait();

                    cmdvalue = await AutoTestCMD(testip1, httpip + "/?custom=1&cmd=2001&par=0", "Status");
                    if (cmdvalue == "0")
                    {
                        cmdvalue = "成功";
                        this.showautotestResult(cameraIp, msgid, "开始回放视频文件", "正在测试");
                        // After success, playback of the newest file is queued and the
                        // confirmation dialog is shown. The operator's OK or No answer writes 成功
                        // or 失败, and both answers go on to doManualtest1.
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                NTKGetFilelistProccess(); 
                            }));
                        }
                            if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                productFrmManualTest1 = new ProductFrmManualTest("正在回放TF卡文件，请确认视频画面是否显示正常？", "", null);
                                productFrmManualTest1.setlabdescfont();
                                Point pt = dtGridView1.PointToScreen(Point.Empty);
                                Point pt1 = this.PointToClient(pt);
                                productFrmManualTest1.Location = new Point(pt1.X, pt1.Y + productFrmManualTest1.Size.Height + 80);
                                productFrmManualTest1.SetCallback(new Action<string>((result) =>
                                {
                                    if (productFrmManualTest1.FormResult == DialogResult.OK)
                                    {
                                        this.showautotestResult(cameraIp, msgid, "成功", "");
                                        doManualtest1();
                                    }
                                    else if (productFrmManualTest1.FormResult == DialogResult.No)
                                    {
                                        this.showautotestResult(cameraIp, msgid, "失败", "失败");
                                        doManualtest1();
                                    }
                                }));
                                productFrmManualTest1.Show(this);

                            }));
                        }
                    }
                    else
                    {
                        // A non-"0" reply to 2001 par=0 fails the row and moves on to the next
                        // manual step.
                        cmdvalue = "失败";
                        this.showautotestResult(cameraIp, msgid, cmdvalue, "失败");
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                doManualtest1();
                            }));
                        }
                    }
                }
                else
                {
                    // A non-"0" reply to 2001 par=1 fails the row without waiting or stopping
                    // anything.
                    this.showautotestResult(cameraIp, msgid, "失败", "失败");
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            doManualtest1();
                        }));
                    }
                }
            }
            else if (msgid == "23")
            {
                this.showautotestResult(cameraIp, msgid, "正在测试", "正在测试");
                // Test 23 queues playback only when its msgid is a key in Testlists1. The
                // confirmation dialog below is shown either way.
                foreach (KeyValuePair<string, string> kvp in Testlists1)
                {
                    if (kvp.Key == msgid)
                    {
                        mp.Stop();
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                NTKGetFilelistProccess();
                            }));
                        }
                        break;
                    }
                }
                    if (this.IsHandleCreated)
                     {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        productFrmManualTest1 = new ProductFrmManualTest("正在回放TF卡文件，请确认视频画面是否显示正常？", "", null);
                        productFrmManualTest1.setlabdescfont();
                        Point pt = dtGridView1.PointToScreen(Point.Empty);
                        Point pt1 = this.PointToClient(pt);
                        productFrmManualTest1.Location = new Point(pt1.X, pt1.Y + productFrmManualTest1.Size.Height + 80);

                        productFrmManualTest1.SetCallback(new Action<string>((result) =>
                        {
                            if (productFrmManualTest1.FormResult == DialogResult.OK)
                            {
                                this.showautotestResult(cameraIp, msgid, "成功", "");
                                doManualtest1();
                            }
                            else if (productFrmManualTest1.FormResult == DialogResult.No)
                            {
                                this.showautotestResult(cameraIp, msgid, "失败", "失败");
                                 doManualtest1();
                            }
                        }));
                        productFrmManualTest1.Show(this);

                    }));
                }
            }
            else if (msgid == "1")
            {
                // Test 1 reads the firmware version string, command 3012. The result is stored in
                // fwversion even when it is null, and a null reply shows 失败.
                var cmdvalue = await AutoTestCMD(testip1, httpip + "/?custom=1&cmd=3012", "String");
                fwversion = cmdvalue;
                if (cmdvalue != null)
                {
                    this.showautotestResult(cameraIp, msgid, cmdvalue, "");
                }
                else
                {
                    this.showautotestResult(cameraIp, msgid, "失败", "失败");
                }
            }

            else if (msgid == "2")//设置日期时间
            {
                // Date and time are set by separate commands from the local clock. The time is
                // sent only after the date returns "0"; any other reply shows 失败.
                string nowdate = "/?custom=1&cmd=3005&str=" + DateTime.Now.ToString("yyyy-MM-dd");
                var cmdvalue = await AutoTestCMD(testip1, httpip + nowdate, "Status");

                if (cmdvalue == "0")
                {
                    nowdate = "/?custom=1&cmd=3006&str=" + DateTime.Now.ToString("HH:mm:ss");
                    cmdvalue = await AutoTestCMD(testip1, httpip + nowdate, "Status");

                    if (cmdvalue == "0")
                    {
                        this.showautotestResult(cameraIp, msgid, "成功", "通过");

                    }
                }
                if (cmdvalue != "0")
                {
                    this.showautotestResult(cameraIp, msgid, "失败", "失败");
                }
            }
            else if (msgid == "3")//设置视频分割参数
            {
                // Test 3 passes only when command 3017 returns "0".
                string cmd = "/?custom=1&cmd=3017";
                var cmdvalue = await AutoTestCMD(testip1, httpip + cmd, "Status");

                if (cmdvalue == "0")
                {
                    cmdvalue = "成功";
                    this.showautotestResult(cameraIp, msgid, cmdvalue, "");

                }
                else
                {
                    cmdvalue = "失败";
                    this.showautotestResult(cameraIp, msgid, cmdvalue, cmdvalue);
                }

            }
            else if (msgid == "4")//格式化TF卡
            {
                this.showautotestResult(cameraIp, msgid, "正在格式化", "正在测试");

                // The reply to 2001 par=0 is discarded, because cmdvalue is overwritten by the
                // 3010 reply. That 3010 reply decides the outcome: "0" gives 成功, "-1" gives 无卡,
                // and any other value is shown as is, marked 失败.
                var cmdvalue = await AutoTestCMD(testip1, httpip + "/?custom=1&cmd=2001&par=0", "Status");
                await Task.Delay(500);
                cmdvalue = await AutoTestCMD(testip1, httpip + "/?custom=1&cmd=3010&par=1", "Status");
                if (cmdvalue == "0")
                {
                    await Task.Delay(500);
                    cmdvalue = "成功";
                    this.showautotestResult(cameraIp, msgid, cmdvalue, "通过");

                }else if(cmdvalue == "-1")
                {
                    await Task.Delay(500);
                    this.showautotestResult(cameraIp, msgid, "无卡", "失败");
                }
                else
                {
                    await Task.Delay(500);
                    this.showautotestResult(cameraIp, msgid, cmdvalue, "失败");
                }

            }
        }
        
        /// <summary>
        /// Slot 2 handles only two msgids. 99 opens the final check and 32 opens the key test.
        /// Before either, any visible slot 2 dialog (sound check, manual test or key test) is
        /// closed, so at most one is open. Other msgids are ignored.
        /// </summary>
        private void dtGridView2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            string msgid2 = dtGridView2.CurrentRow.Cells["msgid2"].Value.ToString();
            CurrentTestOrderSort2 = dtGridView2.CurrentRow.Index;
            if (msgid2 == "99")
            {
                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                {

                    productRecodingSoundCheckMicform2.Close();
                }
                if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                {
                    productFrmManualTest2.Close();
                }
                if (ProducKeyform2 != null && ProducKeyform2.Visible)
                {
                    ProducKeyform2.Close();
                }
                this.showTestisOKForm(this.labeldeviceNo2.Text);

            }
            else if (msgid2 == "32")//按键测试
            {
                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                {

                    productRecodingSoundCheckMicform2.Close();
                }
                if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
                {
                    productFrmManualTest2.Close();
                }
                if (ProducKeyform2 != null && ProducKeyform2.Visible)
                {
                    ProducKeyform2.Close();
                }
                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";

                // The key-test command is built locally. SendCmd carries the current
                // presskeycount2 as text, and ProducKeyON receives slot 2's adapter IP.
                SolutionCmdModel commondTest = new SolutionCmdModel
                {
                    Id = int.Parse(msgid2),
                    CmdName = "按键测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = msgid2,
                    OrderSort = 1,
                    Param1 = "",
                    Param2 = "按键测试",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = this.presskeycount2.ToString()

                };
                // New green and red bold styles are built on each click from the grid's font.
                DataGridViewCellStyle style = new DataGridViewCellStyle();
                style.ForeColor = Color.Green;
                style.Font = new Font(dtGridView2.Font, FontStyle.Bold);
                DataGridViewCellStyle stylerror = new DataGridViewCellStyle();
                stylerror.ForeColor = Color.Red;
                stylerror.Font = new Font(dtGridView2.Font, FontStyle.Bold);
                ProducKeyform2 = new ProducKeyON("2", this.testip2, commondTest);

                Point pt = dtGridView2.PointToScreen(Point.Empty);
                Point pt1 = this.PointToClient(pt);
                ProducKeyform2.Location = new Point(pt1.X, pt1.Y + ProducKeyform2.Size.Height + 80);
                // The result is written to whichever row is current when the dialog closes, not
                // necessarily the clicked row. Both OK and No continue with doManualtest2.
                ProducKeyform2.SetCallback(new Action<string>((result) =>
                {
                    if (ProducKeyform2.FormResult == DialogResult.OK)
                    {
                        this.dtGridView2.CurrentRow.Cells["testOK2"].Value = "通过";
                        this.dtGridView2.CurrentRow.Cells["testOK2"].Style = style;
                        doManualtest2();
                    }
                    else if (ProducKeyform2.FormResult == DialogResult.No)
                    {
                        this.dtGridView2.CurrentRow.Cells["testOK2"].Value = "失败";
                        this.dtGridView2.CurrentRow.Cells["testOK2"].Style = stylerror;
                        doManualtest2();
                    }
                }));
                ProducKeyform2.Show(this);
            }
        }

        /// <summary>
        /// Same flow as slot 2, using slot 3's dialogs, grid, IP and presskeycount3.
        /// </summary>
        private void dtGridView3_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            string msgid3 = dtGridView3.CurrentRow.Cells["msgid3"].Value.ToString();
            CurrentTestOrderSort3 = dtGridView3.CurrentRow.Index;
            if (msgid3 == "99")
            {
                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                {

                    productRecodingSoundCheckMicform3.Close();
                }
                if (productFrmManualTest3 != null && productFrmManualTest3.Visible)
                {
                    productFrmManualTest3.Close();
                }
                if (ProducKeyform3 != null && ProducKeyform3.Visible)
                {
                    ProducKeyform3.Close();
                }
                showTestisOKForm(this.labeldeviceNo3.Text);

            }
            else if (msgid3 == "32")//按键测试
            {
                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                {

                    productRecodingSoundCheckMicform3.Close();
                }
                if (productFrmManualTest3 != null && productFrmManualTest3.Visible)
                {
                    productFrmManualTest3.Close();
                }
                if (ProducKeyform3 != null && ProducKeyform3.Visible)
                {
                    ProducKeyform3.Close();
                }
                dtGridView3.CurrentRow.Cells["testOK3"].Value = "正在测试";

                SolutionCmdModel commondTest = new SolutionCmdModel
                {
                    Id = int.Parse(msgid3),
                    CmdName = "按键测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = msgid3,
                    OrderSort = 1,
                    Param1 = "",
                    Param2 = "按键测试",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = this.presskeycount3.ToString()

                };
                DataGridViewCellStyle style = new DataGridViewCellStyle();
                style.ForeColor = Color.Green;
                style.Font = new Font(dtGridView3.Font, FontStyle.Bold);
                DataGridViewCellStyle stylerror = new DataGridViewCellStyle();
                stylerror.ForeColor = Color.Red;
                stylerror.Font = new Font(dtGridView3.Font, FontStyle.Bold);
                ProducKeyform3 = new ProducKeyON("2", this.testip3, commondTest);

                Point pt = dtGridView3.PointToScreen(Point.Empty);
                Point pt1 = this.PointToClient(pt);
                ProducKeyform3.Location = new Point(pt1.X, pt1.Y + ProducKeyform3.Size.Height + 80);
                ProducKeyform3.SetCallback(new Action<string>((result) =>
                {
                    if (ProducKeyform3.FormResult == DialogResult.OK)
                    {
                        this.dtGridView3.CurrentRow.Cells["testOK3"].Value = "通过";
                        this.dtGridView3.CurrentRow.Cells["testOK3"].Style = style;
                        doManualtest3();
                    }
                    else if (ProducKeyform3.FormResult == DialogResult.No)
                    {
                        this.dtGridView3.CurrentRow.Cells["testOK3"].Value = "失败";
                        this.dtGridView3.CurrentRow.Cells["testOK3"].Style = stylerror;
                        doManualtest3();
                    }
                }));
                ProducKeyform3.Show(this);
            }
        }
        /// <summary>
        /// Asks the slot 1 and slot 2 cameras for command 1003 through their own adapters, logs
        /// each reply, and starts each slot's live stream. A failed request logs an empty reply and
        /// still starts the stream.
        /// </summary>
        private async void button1_Click_1(object sender, EventArgs e)
        {
            string result = await SendHttpRequestAsync(testip1, Public.DeviceHost("http://192.168.1.254/?custom=1&cmd=1003"));
            Log.Error("DoTestGrid1:" + testip1 + " ID="+result);
            await this.showRTSPvideo(testip1, rtspmodel);

            result = await SendHttpRequestAsync(testip2, Public.DeviceHost("http://192.168.1.254/?custom=1&cmd=1003"));
            Log.Error("DoTestGrid1:" + testip2 + " ID=" + result);
            await this.showRTSPvideo2(testip2, rtspmodel);
        }
        /// <summary>
        /// Sends a GET from a chosen local address and returns the body. Any failure, including an
        /// unparsable localIp, returns "", which is the same value as an empty body.
        /// </summary>
        private static async Task<string> SendHttpRequestAsync(string localIp, string url)
        {
            try
            {
                // 绑定指定本地IP（端口设为0由系统自动分配）；网卡地址未知时由系统选择
                var request = (HttpWebRequest)WebRequest.Create(url);
                // Keep-alive is off and the connection group is the local IP, so pooled
                // connections are not shared between adapters. Each request then binds afresh to
                // the address the delegate returns.
                request.KeepAlive = false;
                request.ConnectionGroupName = localIp;
                request.ServicePoint.BindIPEndPointDelegate = (servicePoint, remoteEndPoint, retryCount) =>
                    new IPEndPoint(string.IsNullOrEmpty(localIp) ? IPAddress.Any : IPAddress.Parse(localIp), 0);

                // A non-success status throws in GetResponseAsync and lands in the catch. A failed
                // request therefore returns "", the same as an empty reply body.
                using (var response = (HttpWebResponse)await request.GetResponseAsync())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return await reader.ReadToEndAsync();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error ({localIp}): {ex.Message}");
                return "";
            }
        }


        /// <summary>
        /// Reads the Wi-Fi prefix and signal threshold, removes saved networks matching the prefix,
        /// and resets all three slots. It then enables WifiTimer and starts the connect-and-test
        /// loop.
        /// </summary>
        private async void btnSerach_Click(object sender, EventArgs e)
        {
            try
            {
                wifipre = textBoxwifi.Text;
                // "-55" parses to -55f. A value that is not a number, or an error while deleting
                // networks, shows the input message and returns before anything is reset.
                wifidb = float.Parse(textBoxWifiDB.Text);
                WifiConnector.DeleteAllwifi(wifipre);
            }
            catch (Exception)
            {
                MessageBox.Show("请输入正确的字符");
                return;
            }
            // testedList is cleared even when the prefix is empty. Every other reset below runs
            // only for a non-empty prefix.
            this.testedList.Clear();
            if (wifipre != "")
            {
                // The prefix is saved to config.ini next to the executable under
                // UserSettings/wifiname.
                GlobalVars.WriteIniValue(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "config.ini"), "UserSettings", "wifiname", wifipre);
                if (mp != null&& mp.IsPlaying)
                {
                    mp.Stop();
                }
                if(mp2 != null && mp2.IsPlaying) 
                {
                    mp2.Stop();
                }
                if(mp3 != null && mp3.IsPlaying)
                {
                    mp3.Stop();
                }
                // All three slots are returned to empty so that the scan can assign new cameras.
                labeldeviceNo1.Text = "";
                labeldeviceNo2.Text = "";
                labeldeviceNo3.Text = "";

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
                testSSID1 = "";
                testSSID2 = "";
                testSSID3 = "";
                WifiTimer.Enabled = true;
                stopScam = false;

                // The scan runs on a worker thread so the form stays responsive; the loop is
                // started once.
                if (!connectLoopStarted)
                {
                    connectLoopStarted = true;
                    await Task.Run(() =>
                    {
                        CheckDoConnetWifiAndTest();
                    }
                    );
                }

            }
        }
    }

    /// <summary>
    /// 录像倒计时：在面板中间显示剩余秒数，到0自动移除
    /// </summary>
    public class CountdownOverlay
    {
        /// <summary>
        /// The control that hosts the label; the label is removed from it when the count reaches
        /// zero.
        /// </summary>
        private readonly Control parent;
        private readonly Label countdownLabel;
        private readonly System.Windows.Forms.Timer countdownTimer;
        /// <summary>
        /// Seconds still shown. It is decremented before each update, so it reaches 0 on the last
        /// tick.
        /// </summary>
        private int remainingSeconds;

        /// <summary>
        /// Adds a large red number centred in parent and starts a 1 s UI timer. The position uses
        /// integer division. For example, a parent 401 wide and a label 60 wide give x = (401 - 60)
        /// / 2 = 170.
        /// </summary>
        public CountdownOverlay(Control parent, int seconds)
        {
            this.parent = parent;
            remainingSeconds = seconds;
            countdownLabel = new Label
            {
                AutoSize = true,
                Font = new Font("Arial", 48, FontStyle.Bold),
                ForeColor = Color.Red,
                BackColor = Color.Transparent,
                Text = remainingSeconds.ToString()
            };
            parent.Controls.Add(countdownLabel);
            countdownLabel.BringToFront();
            countdownLabel.Location = new Point((parent.Width - countdownLabel.Width) / 2, (parent.Height - countdownLabel.Height) / 2);
            countdownTimer = new System.Windows.Forms.Timer { Interval = 1000 };
            countdownTimer.Tick += CountdownTimer_Tick;
            countdownTimer.Start();
        }

        /// <summary>
        /// Runs on the UI thread once a second. Starting from 3, the ticks show 2 and then 1. The
        /// third tick sets 0, then stops the timer and removes and disposes the label and timer in
        /// the same tick, so 0 is never painted. A start value of 0 or less ends on the first tick.
        /// </summary>
        private void CountdownTimer_Tick(object sender, EventArgs e)
        {
            remainingSeconds--;
            countdownLabel.Text = remainingSeconds.ToString();
            if (remainingSeconds <= 0)
            {
                countdownTimer.Stop();
                parent.Controls.Remove(countdownLabel);
                countdownLabel.Dispose();
                countdownTimer.Dispose();
            }
        }
    }
}
