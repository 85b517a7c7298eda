/*
 * Runs a two-slot Wi-Fi production test for camera devices. ScanWifiList polls adapter 0 for
 * networks whose SSID contains the prefix wifipre. It records each new SSID once in DevWifiList
 * and writes its signal into the msg_id 5 grid row. DoTestGrid1/DoTestGrid2 claim slot 1 or 2 for
 * a device IP and validate it. They then set dotesting1/dotesting2, send the pre-stream HTTP
 * commands and start that slot's RTSP stream in a VLC view, retrying once after 10 s. The Shown
 * handler must run first: it needs at least two wireless adapters, resets adapters 1 (and 2), and
 * creates the shared VLC players that the stream methods read.
 */
using VELSANIA.DashCam.Comm;
using DirectShowLib;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.UsbTest;
using Serilog;
using SharpDX.Direct3D11;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using WifiScan;
using static WifiScan.WinAPI;
using DeviceModel = AutoTest.dev_RunningLog.DeviceModel;

namespace VELSANIA.DashCam.Production;

public partial class ProductTwoWifiAP_ByFHForm : Form, IMessageReceiver
{
    /// <summary>
    /// Makes two passes over Testlists3, whose values hold a flag as their second ';'-separated
    /// field. The first pass sends an HTTP factory-test request for every entry flagged "1" and
    /// shows each reply. The second pass sends only the first entry flagged "2". Request failures
    /// are swallowed, so one bad item does not stop the run.
    /// </summary>
    private async Task StartAutoTest3(string deviceIP)
    {
        foreach (var kv in Testlists3)
        {
            // Each value must contain a ';'; with no separator, Split returns one element and
            // index 1 throws outside the try.
            if (kv.Value.Split(";")[1] == "1")
            {
                var subCMDInfo = "msg_id=" + kv.Key;

                var host = "http://" + deviceIP;
                var subUrl = "/app/factorytest?" + subCMDInfo;
                try
                {
                    // The msg_id 5 row is not requested here; ScanWifiList fills it from the
                    // scanned signal strength through showWifiDBResult.
                    if (kv.Key != "5")
                    {
                        string testvalue = this.AutoTestCMD(host, subUrl, "info");
                        this.showautotestResult(deviceIP, kv.Key, testvalue);
                    }
                }
                catch (Exception ex)
                {
                }
                // Written after every flagged entry, including the skipped key 5 and requests
                // whose exception was swallowed.
                Log.Error($"[{deviceIP} 发送] {subCMDInfo}{Environment.NewLine}");
            }
            // Thread.Sleep blocks the calling thread for 350 ms after every entry, flagged or not,
            // so ten entries cost at least 3.5 s.
            System.Threading.Thread.Sleep(350);
        }

        foreach (var kv in Testlists3)
        {
            if (kv.Value.Split(";")[1] == "2")
            {

                var subCMDInfo = "msg_id=" + kv.Key;

                var host = "http://" + deviceIP;
                var subUrl = "/app/factorytest?" + subCMDInfo;
                try
                {
                    string testvalue = this.AutoTestCMD(host, subUrl, "info");
                    if (kv.Key == "32")
                    {
                        testvalue = " ";//需要等待摄像头连接第2个wifi处理完后才能读取值
                    }
                    this.showautotestResult(deviceIP, kv.Key, testvalue);
                }
                catch (Exception ex)
                {
                }
                Log.Error($"[{deviceIP} 发送] {subCMDInfo}{Environment.NewLine}");
                // Stops after the first "2" entry, so any later entries flagged "2" are never
                // sent.
                break;
            }
        }
    }
    
    /// <summary>
    /// Stops slot 1 on a thread-pool task and returns at once without waiting. The player mp itself
    /// is kept, so InitializePlayers (guarded on libVLC) will not rebuild it and PlayStream can
    /// reuse it. Only the Media is disposed, and the view is detached on the UI thread.
    /// </summary>
    private  void StopPlayer1()
    {
        Task.Run(async () =>
        {
            if (mp is not null)
            {
                mp.Stop();
                if (mp.Media is not null)
                {
                    mp.Media.Dispose();
                    mp.Media = null;
                }
                // BeginInvoke needs a window handle; without one, videoView1 keeps its reference
                // to the player.
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            videoView1.MediaPlayer = null;
                            videoView1.BackColor = Color.Black;
                        }
                        catch (Exception ex)
                        {
                            Log.Error("停止播放器时出错: " + ex.Message);
                        }
                    }));
                }
            }
            return;
        });


    }
    /// <summary>
    /// Same sequence as StopPlayer1, for mp2 and videoView2.
    /// </summary>
    private  void StopPlayer2()
    {
        Task.Run(async () =>
        {
            if (mp2 is not null)
            {
                mp2.Stop();
                if (mp2.Media is not null)
                {
                    mp2.Media.Dispose();
                    mp2.Media = null;
                }
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            videoView2.MediaPlayer = null;
                            videoView2.BackColor = Color.Black;
                        }
                        catch (Exception ex)
                        {
                            Log.Error("停止播放器时出错: " + ex.Message);
                        }
                    }));
                }
            }
            return;
        });
    }

    
    /// <summary>
    /// Creates the LibVLC instance and three players only once, because later calls see libVLC set
    /// and do nothing. Only mp and mp2 are bound to views here.
    /// </summary>
    private void InitializePlayers()
    {
        if (libVLC == null)
        {
            libVLC = new LibVLCSharp.Shared.LibVLC();
            mp = new LibVLCSharp.Shared.MediaPlayer(libVLC);
            mp2 = new LibVLCSharp.Shared.MediaPlayer(libVLC);
            mp3 = new LibVLCSharp.Shared.MediaPlayer(libVLC);

            // With no handle yet, binding is left to PlayStream, which assigns view.MediaPlayer
            // itself.
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    videoView1.MediaPlayer = mp;
                    videoView2.MediaPlayer = mp2;
                }));
            }
        }
    }
    private void PlayStream(LibVLCSharp.Shared.MediaPlayer player, LibVLCSharp.WinForms.VideoView view, string deviceIP,string mode)
    {
        string url = Tools.ReplaceRtspIp(rtsp, deviceIP);
        if (mode.Contains("://") == false)
        {
            url = $"{mode}://{deviceIP}{rtsp}"; 
        }

        // new Uri throws UriFormatException when the composed string is not a valid absolute URI.
        var media = new LibVLCSharp.Shared.Media(libVLC, new Uri(url), []);

        // These options keep input and network buffering at 150 ms and disable the RTSP frame
        // buffer to reduce latency. They also let VLC pick any hardware decoder and force RTP over
        // UDP.
        media.AddOption(":live-caching=150");
        media.AddOption(":network-caching=150");
        media.AddOption(":rtsp-frame-buffer-size=0");
        media.AddOption(":avcodec-hw=any");
        media.AddOption(":rtsp-keepalive=3000"); // 3秒发一次保活
        media.AddOption(":rtsp-udp"); 

        if (IsHandleCreated)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                view.MediaPlayer = player;

                // Muted so that two slots playing at once produce no audio.
                player.Volume = 0;
                player.Play(media);
            }));
        }
    }



    /// <summary>
    /// Replays rtspUrl each time the player raises Stopped, up to 99999 times, because retryCount
    /// is captured per call. Task.Delay(...).Wait() blocks the thread raising the event for 10 s
    /// before each retry. Every call adds another handler, so calling it twice for one player gives
    /// two replays per stop.
    /// </summary>
    private void SetupAutoReconnect(LibVLCSharp.Shared.MediaPlayer player, string rtspUrl)
    {
        int retryCount = 0;

        DateTime lastPlayTime = DateTime.MinValue;

        player.Stopped += (sender, e) =>
        {
            // 简单的重试逻辑
            if (retryCount++ < 99999)  // 无限重试次数
            {
                Task.Delay(10 * 1000).Wait(); // 无限重连间隔
                ReconnectStream(player, rtspUrl);
            }
        };
    }

    /// <summary>
    /// Uses the synchronous Invoke, so the caller waits for Play to be issued on the UI thread. The
    /// new Media carries none of the low-latency options that PlayStream sets.
    /// </summary>
    private void ReconnectStream(LibVLCSharp.Shared.MediaPlayer player, string rtspurl)
    {
        if (IsHandleCreated && !IsDisposed)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                var media = new LibVLCSharp.Shared.Media(libVLC, new Uri(rtspurl), []);

                player.Play(media);
            }));
        }
    }

    void beforeshowvideo(string deviceIP)
    {
        try
        {

            //打开线路烧机模式
            if (beforertspCMD.Length > 0)
            {
                var cmds = beforertspCMD.Split(';');
                for (int i = 0; i < cmds.Length; i++)
                {
                    var host = "http://" + deviceIP;
                    if (AutoTestCMD(host, cmds[i], "") == "-1")
                    {
                        Log.Error("AutoTestCMD 出错" + deviceIP);
                    }

                    System.Threading.Thread.Sleep(250);
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("AutoTestCMD 出错" + deviceIP);
        }
    }
    /// <summary>
    /// Starts slot 1's stream unless mp is already playing. mp is read before InitializePlayers
    /// runs, so the Shown handler must already have created the players. After 10 s it checks again
    /// and retries once through tryshowRTSPvideo. The retry happens only if slot 1 is still marked
    /// as testing, and the retry itself schedules no further check.
    /// </summary>
    private async Task showRTSPvideo(string deviceIP, string mode)
    {
        Log.Error("准备开始showRTSPvideo:" + deviceIP);
        if (mp.IsPlaying == false)
        {
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp, videoView1, deviceIP, mode);

            await DelayedFunction.ExecuteAfterDelayAsync(async () =>
            {
                // 检查mp是否已经被设置为null
                if (mp is null)
                {
                    return;
                }

                if (!mp.IsPlaying)
                {
                    if (dotesting1)
                    {
                        Log.Error("15秒后重新showRTSPvideo：" + deviceIP);
                        await this.tryshowRTSPvideo(deviceIP, mode);
                    }

                }

            }, 10000);
        }
    }

    /// <summary>
    /// Repeats the start sequence without the IsPlaying guard and without scheduling another check.
    /// </summary>
    private async Task tryshowRTSPvideo(string deviceIP, string mode)
    {
        Log.Error("第2次重新准备开始showRTSPvideo:" + deviceIP);
        beforeshowvideo(deviceIP);
        InitializePlayers();
        PlayStream(mp, videoView1, deviceIP, mode);
    }
    /// <summary>
    /// Slot 2 counterpart of showRTSPvideo, using mp2, videoView2 and dotesting2 for the single
    /// retry after 10 s.
    /// </summary>
    private async Task showRTSPvideo2(string deviceIP, string mode)
    {
        Log.Error("showRTSPvideo2:" + deviceIP);
        if (mp2.IsPlaying == false)
        {
            beforeshowvideo(deviceIP);
            InitializePlayers();
            PlayStream(mp2, videoView2, deviceIP, mode);
            
            await DelayedFunction.ExecuteAfterDelayAsync(async () =>
            {
                // 检查mp是否已经被设置为null
                if (mp2 is null)
                {
                    return;
                }

                if (!mp2.IsPlaying)
                {
                    if (dotesting2)
                    {
                        await this.tryshowRTSPvideo2(deviceIP, mode);
                    }

                }

            }, 10000);
        }
    }
    /// <summary>
    /// Slot 2 counterpart of tryshowRTSPvideo.
    /// </summary>
    private async Task tryshowRTSPvideo2(string deviceIP, string mode)
    {
        Log.Error("第2次showRTSPvideo2:" + deviceIP);
        beforeshowvideo(deviceIP);
        InitializePlayers();
        PlayStream(mp2, videoView2, deviceIP, mode);
    }

    /// <summary>
    /// Clears the shared device IP list and releases the frm reference so that it can be created
    /// again.
    /// </summary>
    private void ProductTwoWifiAP_ByFHForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        GlobalVars.deviceIPlist.Clear();
        frm.Dispose();
        frm = null;
    }
    private void tlpBottom_Paint(object sender, PaintEventArgs e)
    {

    }
    /// <summary>
    /// Replaces any existing slot 1 socket client with a new one connected to ip on port 5000. The
    /// method is async void, so callers cannot await it, and start failures are only written to the
    /// console. Messages and connection changes are likewise only printed.
    /// </summary>
    private async void startsocket1(string ip)
    {
        if (socket1 != null)
        {
            socket1.Dispose();
        }
        socket1 = new SocketClient();
        socket1.MessageReceived += (message, fromIp) =>
        {
            Console.WriteLine($"收到消息: {message} from {fromIp}");
        };

        socket1.ConnectionStatusChanged += (isConnected) =>
        {
            Console.WriteLine($"连接状态: {isConnected}");
        };

        try
        {
            await socket1.StartClientAsync(ip, 5000);

            Console.WriteLine("Socket客户端已启动");
        }
        catch (Exception ex)
        {

            Console.WriteLine("启动Socket客户端失败: " + ex.Message);
        }
    }
    /// <summary>
    /// Slot 2 counterpart of startsocket1, using socket2.
    /// </summary>
    private async void startsocket2(string ip)
    {
        if (socket2 != null)
        {
            socket2.Dispose();
        }
        socket2 = new SocketClient();
        socket2.MessageReceived += (message, fromIp) =>
        {
            Console.WriteLine($"收到消息: {message} from {fromIp}");
        };

        socket2.ConnectionStatusChanged += (isConnected) =>
        {
            Console.WriteLine($"连接状态: {isConnected}");
        };

        try
        {
            await socket2.StartClientAsync(ip, 5000);

            Console.WriteLine("Socket客户端已启动");
        }
        catch (Exception ex)
        {

            Console.WriteLine("启动Socket客户端失败: " + ex.Message);
        }
    }

    /// <summary>
    /// Claims slot 1 for a device. It returns at once if slot 1 is already testing. Otherwise it
    /// waits 6 s, collapses the slot's panel and validates the device with checkFHDevInfo.
    /// </summary>
    private async void DoTestGrid1(string ip, string ssids)
    {
        if (dotesting1)
        {
            return;
        }

        Log.Error($"DoTestGrid1:" + ip);
        await System.Threading.Tasks.Task.Delay(6000);
        if (IsHandleCreated)
        {
            BeginInvoke(new MethodInvoker(() =>
            {

                hidetestform1();
                splitContainer2.SplitterDistance = 55;
            }));
        }
       
        // dotesting1 is set only after this check passes, so a failed device leaves the slot free
        // for the next one. Clearing isConnected lets that SSID be picked up again.
        var checkResult1 = await this.checkFHDevInfo(ip);
        if (checkResult1 == false)
        {
            Log.Error($"{ip}" + " 校验失败，主动退出测试");
            await UpdateTestStatus(labeldeviceNo1.Text, (int)TestState.Error, true);
            DevWifiList[ssids].isConnected = false;
            return;
        }
        dotesting1 = true;

        // testip1 and testSSID1 must be set before the stream starts, because later steps of the
        // slot read them.
        testip1 = ip;
        testSSID1 = ssids;
        await this.showRTSPvideo(testip1, rtspmodel);
    }

    /// <summary>
    /// Slot 2 counterpart of DoTestGrid1, using dotesting2, labeldeviceNo2, splitContainer3 and
    /// testip2/testSSID2.
    /// </summary>
    private async void DoTestGrid2(string ip, string ssids)
    {
        if (dotesting2)
        {
            return;
        }

        Log.Error($"DoTestGrid2:" + ip);
        await System.Threading.Tasks.Task.Delay(6000);
        if (IsHandleCreated)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                hidetestform2();

                splitContainer3.SplitterDistance = 55;
            }));
        }
      

        var checkResult1 = await this.checkFHDevInfo(ip);
        if (checkResult1 == false)
        {
            Log.Error($"{ip}" + " 校验失败，主动退出测试");
            await UpdateTestStatus(labeldeviceNo2.Text, (int)TestState.Error, true);
            DevWifiList[ssids].isConnected = false;
            return;
        }

        dotesting2 = true;

        testip2 = ip;
        testSSID2 = ssids;
        await this.showRTSPvideo2(testip2, rtspmodel);
    }

    /// <summary>
    /// Rebuilds the SSID tree from DevWifiList and touches tvTree directly, so it must run on the
    /// UI thread. When stopScam is set it only empties the tree.
    /// </summary>
    private async void refreshTree()
    {
        if (stopScam)
        {
            tvTree.BeginUpdate();
            tvTree.Nodes.Clear();
            tvTree.EndUpdate();
            tvTree.Refresh();
            return;
        }

        tvTree.BeginUpdate();
        tvTree.Nodes.Clear();
        TreeNode root = new TreeNode("机器Wifi");
        tvTree.Nodes.Add(root);

        // 获取dictionary的所有key并逐一赋值给TreeNodeList
        var dictKeys = DevWifiList.Keys;
        Log.Information("找到机器SSID 个数 " + dictKeys.Count);
        foreach (var ssid in dictKeys)
        {
            var devinfo = DevWifiList[ssid];
            TreeNode node = new TreeNode(ssid + " 信号:" + devinfo.Signal);
            // Picks the icon by signal: above -60 gets 1, above -70 gets 2, anything else gets 3.
            // So -55 gives 1, -60 gives 2 because the comparison is strict, and -72 gives 3.
            int index = devinfo.Signal > -60 ? 1 : devinfo.Signal > -70 ? 2 : 3;
            node.SelectedImageIndex = node.ImageIndex = index;
            root.Nodes.Add(node);
        }


        tvTree.ExpandAll();
        tvTree.EndUpdate();
        tvTree.Refresh();
    }

    /// <summary>
    /// Writes a result into the grid whose device label equals wifissid; other SSIDs change
    /// nothing. Only the first row whose msgid cell matches is updated.
    /// </summary>
    void showWifiDBResult(string wifissid, string msgid, string info)
    {
        if (wifissid == labeldeviceNo1.Text)
        {
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                if (row.Cells["msgid"].Value?.ToString() == msgid)
                {
                    DataGridViewCellStyle Agreencell = new DataGridViewCellStyle
                    {
                        ForeColor = Color.Green,
                        Font = new Font(dtGridView1.Font, FontStyle.Bold)
                    };
                    DataGridViewCellStyle redcell = new DataGridViewCellStyle
                    {
                        ForeColor = Color.Red,
                        Font = new Font(dtGridView1.Font, FontStyle.Bold)
                    };

                    // An empty reading fails the row only while it is still "测试中", so a result
                    // that is already set is not overwritten.
                    if (info == "")
                    {
                        if (row.Cells["testOK"].Value.ToString() == "测试中")
                        {
                            row.Cells["testOK"].Value = " 不通过";
                            row.Cells["testOK"].Style = redcell;
                        }
                    }
                    else
                    {

                        // info must parse as an int or int.Parse throws FormatException. The
                        // absolute value is compared with 55: -48 passes, -55 passes, and -60
                        // fails.
                        if (Math.Abs(int.Parse(info)) > 55)
                        {
                            row.Cells["testvalue"].Value = info;
                            row.Cells["testOK"].Value = "不通过";
                            row.Cells["testOK"].Style = redcell;
                        }
                        else
                        {
                            row.Cells["testvalue"].Value = info;
                            row.Cells["testOK"].Value = "通过";
                            row.Cells["testOK"].Style = Agreencell;
                        }
                    }
                    break;
                }
            }

        }
        else if (wifissid == labeldeviceNo2.Text)
        {
            // Same rules as the first grid, applied to dtGridView2 and its "2"-suffixed columns.
            foreach (DataGridViewRow row in dtGridView2.Rows)
            {
                if (row.Cells["msgid2"].Value?.ToString() == msgid)
                {
                    DataGridViewCellStyle Agreencell = new DataGridViewCellStyle
                    {
                        ForeColor = Color.Green,
                        Font = new Font(dtGridView2.Font, FontStyle.Bold)
                    };
                    DataGridViewCellStyle redcell = new DataGridViewCellStyle
                    {
                        ForeColor = Color.Red,
                        Font = new Font(dtGridView2.Font, FontStyle.Bold)
                    };

                    if (info == "")
                    {
                        if (row.Cells["testOK2"].Value.ToString() == "测试中")
                        {
                            row.Cells["testOK2"].Value = "不通过";
                            row.Cells["testOK2"].Style = redcell;
                        }
                    }
                    else
                    {
                        if (Math.Abs(int.Parse(info)) > 55)
                        {
                            row.Cells["testvalue2"].Value = info;
                            row.Cells["testOK2"].Value = "不通过";
                            row.Cells["testOK2"].Style = redcell;
                        }
                        else
                        {
                            row.Cells["testvalue2"].Value = info;
                            row.Cells["testOK2"].Value = "通过";
                            row.Cells["testOK2"].Style = Agreencell;
                        }

                    }
                    break;
                }
            }
        }

    }

    /// <summary>
    /// Scans with adapter 0, the one not reserved for the test slots, and looks only at networks
    /// whose SSID contains wifipre. Known SSIDs get their signal updated. Unknown SSIDs not yet in
    /// testedList are added once.
    /// </summary>
    private void ScanWifiList()
    {
        Log.Information("ScanWifiList " + WifiDevice.List(LocalnetworkInterfacelist[0].Name).Count);
        foreach (var dev in WifiDevice.List(LocalnetworkInterfacelist[0].Name))
        {
            Log.Information("dev= " + dev.Name + " ss=" + LocalnetworkInterfacelist[0].Name);
            // Strongest networks are visited first; a null entry sorts as signal 0 and is then
            // skipped.
            foreach (var info in dev.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray())
            {
                if (info != null)
                {
                    if (info.SSID.Contains(wifipre))
                    {
                        if (DevWifiList.ContainsKey(info.SSID))
                        {
                            //更新信号
                            DevWifiList.GetValueOrDefault(info.SSID).Signal = info.Signal;
                            this.showWifiDBResult(info.SSID, "5", info.Signal.ToString() ?? "");
                        }
                        else
                        {
                            //只测试一次
                            if (testedList.Contains(info.SSID) == false)//没有测过
                            {
                                Log.Information("找到机器SSID " + info.SSID);
                                DevWifi newdevwifi = new DevWifi();
                                newdevwifi.Signal = info.Signal;
                                newdevwifi.SSID = info.SSID;
                                newdevwifi.BSSID = info.BSSID;
                                newdevwifi.testcout = 1;

                                // The ContainsKey test above runs outside the lock, so the lookup
                                // is repeated inside it. Concurrent scans then add only one entry
                                // per SSID, and a losing scan's DevWifi is dropped.
                                lock (lockerCheck)
                                {
                                    if (DevWifiList.GetValueOrDefault(info.SSID) == null)//保证只创建1次
                                    {
                                        DevWifiList.Add(info.SSID, newdevwifi);
                                    }
                                }

                                this.showWifiDBResult(info.SSID, "5", info.Signal.ToString() ?? "");
                            }
                        }

                    }
                }


            }
        }



    }

    /// <summary>
    /// Prepares the form and runs once when it is first shown. It locks both grids against user
    /// rows and sorting and fills the Wi-Fi prefix from config.ini when one is set. It also marks
    /// both device models Offline and enables all wireless adapters.
    /// </summary>
    private async void ProductTwoWifiAP_ByFHForm_Shown(object sender, EventArgs e)
    {
        dtGridView1.AllowUserToAddRows = false;
        dtGridView2.AllowUserToAddRows = false;

        foreach (DataGridViewColumn c in dtGridView1.Columns)
        {
            c.SortMode = DataGridViewColumnSortMode.NotSortable;
        }
        foreach (DataGridViewColumn c in dtGridView2.Columns)
        {
            c.SortMode = DataGridViewColumnSortMode.NotSortable;
        }


        var hostname = GlobalVars.ReadIniValue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"), "UserSettings", "wifiname");
        if (hostname != null && hostname != "")
        {
            textBoxwifi.Text = hostname;
        }


        deviceModel1 = new DeviceModel();
        deviceModel2 = new DeviceModel();

        deviceModel1.NO = 1;
        deviceModel1.state = (int)DeviceState.Offline;
        deviceModel2.NO = 2;
        deviceModel2.state = (int)DeviceState.Offline;


        try
        {
            // 调用方法启用所有无线适配器
            WifiConnector.EnableAllWirelessAdapters();
            Log.Error("操作完成。");
        }
        catch (Exception ex)
        {
            Log.Error("发生错误: " + ex.Message);
        }

        // Adapter 0 scans for devices; adapters 1 and 2 are assigned to slots 1 and 2.
        LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());
        // With fewer than two adapters the test cannot run, so the network connections panel is
        // opened and the form is closed. The message box closes itself after 5000 ms.
        if (LocalnetworkInterfacelist.Count <= 1)
        {
            AutoClosingMessageBox.Show("至少要有2个无线网卡才能测试", "提示", 5000);

            System.Diagnostics.Process.Start("control.exe", "ncpa.cpl"); // 打开网络连接设置 
            this.Close();
        }
        else
        {
            // With exactly two adapters only slot 1 gets one. Each disconnect and reset runs on
            // the thread pool and is awaited in turn, so the UI stays responsive.
            if (LocalnetworkInterfacelist.Count == 2)
            {
                labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;

                await Task.Run(() =>
                {
                    return WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                });
                await Task.Run(() =>
                {
                    return WifiConnector.ResetAP(LocalnetworkInterfacelist[1].Name);
                });
            }
            else//>=3个
            {

                labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
                labelnetwork2.Text = "无线网卡:" + LocalnetworkInterfacelist[2].Name;
                await Task.Run(() =>
                {
                    return WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                });
                await Task.Run(() =>
                {
                    return WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                });
                await Task.Run(() =>
                {
                    return WifiConnector.ResetAP(LocalnetworkInterfacelist[1].Name);
                });
                await Task.Run(() =>
                {
                    return WifiConnector.ResetAP(LocalnetworkInterfacelist[2].Name);
                });
            }

            // The search button is enabled only on this path, after the slot adapters have been
            // reset.
            btnSerach.ForeColor = Color.Green;
            btnSerach.Font = new Font(btnSerach.Font, FontStyle.Bold);
            btnSerach.Enabled = true;
        }


        try
        {
            // wifipre is taken from the textbox here, so a prefix typed later is not used until it
            // is read again elsewhere.
            wifipre = textBoxwifi.Text;
        }
        catch (Exception ex)
        {
            textBoxwifi.Focus();
            MessageBox.Show("请输入正确的wifi前缀");
        }

        
        try
        {
            //自动适应高分辨率屏
            SetProcessDPIAware();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message);
        }
        this.getlocalIP();
        this.txtIP.Text = "本机IP：" + GlobalVars.localIP;

        // Players are created last on the thread pool and any error is swallowed. The handle
        // already exists, so the views are bound through BeginInvoke, and showRTSPvideo relies on
        // mp existing afterwards.
        await Task.Run(() =>
        {
            try
            {
                InitializePlayers();
            }
            catch (Exception ex)
            {
            }
        });


        

        
    }
    /// <summary>
    /// Handling DataError logs the exception and keeps the grid from showing its default error
    /// dialog.
    /// </summary>
    private void ipGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
        //显示异常
        Log.Error(e.Exception.ToString());
    }

    /// <summary>
    /// Formats dtGridView1 cells from the result list. Row N is matched to the Nth command in
    /// Cmdlist, and its result is looked up by command name in listResultModel. The handler returns
    /// early until Cmdlist is set.
    /// </summary>
    private void dtGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {

        if (Cmdlist is null)
        {
            return;
        }

        if (dtGridView1.Columns[e.ColumnIndex].Name == "testvalue")
        {
            //自动显示值
            if (e.RowIndex >= 0)
            {
                // A value is shown only when at least RowIndex+1 results exist, so row 2 needs
                // three results; otherwise the cell keeps its value.
                if (listResultModel.Count != 0 && listResultModel.Count >= e.RowIndex + 1 && Cmdlist.Count > 0)
                {
                    SolutionCmdModel cmd = Cmdlist.ToList()[e.RowIndex];
                    var model = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = model != null ? model.Cmdvalue : "";
                    return;
                }
            }
        }
        else if (dtGridView1.Columns[e.ColumnIndex].Name == "testOK")
        {
            if (e.RowIndex >= 0)
            {
                string testRes = "未开始...";
                object value = e.Value;
               
                // With no results or an empty cell, the status falls through to "未开始...".
                if (listResultModel.Count != 0 && value != null)
                {
                    // A row whose cell matches testAgainCmd is being retested and shows "正在测试" in
                    // red, without a result lookup.
                    if (e.Value != null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.Value = "正在测试";
                        return;
                    }

                    SolutionCmdModel cmd = Cmdlist.ToList()[e.RowIndex];
                    var model = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = model != null ? model.Value : "";
                    if (model != null && e.Value != null)
                    {
                        // Maps the stored result: 0 gives 不通过, 1 gives 通过 and -1 gives 正在测试. Any
                        // other number keeps "未开始...". Only 1 is drawn green; every other value is
                        // red.
                        if (Convert.ToInt32(e.Value) == 0)
                        {
                            testRes = "不通过";
                        }
                        else if (Convert.ToInt32(e.Value) == 1)
                        {
                            testRes = "通过";
                        }
                        else if (Convert.ToInt32(e.Value) == -1)
                        {
                            testRes = "正在测试";
                        }
                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                        e.Value = testRes;

                        return;
                    }
                }
                else
                {

                    e.Value = testRes;
                }
            }
        }
    }

}
