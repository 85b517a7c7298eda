/*
 * Main launcher window: on Load it records the machine's IPv4 address and shows the current user,
 * on Shown it runs a silent update check, and its buttons open the chip-specific test forms, the
 * report, payment, Wi-Fi adapter settings and help. It also holds device-discovery listeners on
 * the port named by the "SocketPort" configuration key. UDP datagrams and TCP connections have
 * their sender IP recorded in the shared GlobalVars.deviceIPlist while GlobalVars.scamtype is 0.
 * Payloads and newly seen IPs are passed to every open form that implements IMessageReceiver. On
 * the UDP path, ReceiveUDPLoop queues new senders in udpMessagelist and transmitudpMessage drains
 * that queue; stopLinsten ends both loops, and _lockObject serialises closing and recreating the
 * static udpClient.
 */
namespace VELSANIA.DashCam
{
    using VELSANIA.DashCam.about;
    using VELSANIA.DashCam.Comm;
    using VELSANIA.DashCam.Core.Services;
    using VELSANIA.DashCam.Production;
    using VELSANIA.DashCam.Report;
    using VELSANIA.DashCam.UsbTest;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Xml;



    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Serilog;
    public partial class BaseTestMain : Form
    {

        /// <summary>
        /// Read for the "SocketPort" key each time a UDP or TCP listener is created; int.Parse
        /// throws if the key is missing or is not an integer.
        /// </summary>
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Container supplied by the caller; the chip test forms, the report and the payment dialog
        /// are all created from it or given it.
        /// </summary>
        public readonly ServiceProvider _serviceProvider;
        /// <summary>
        /// Supplies the logged-in user for the status bar and decides whether the pay button is
        /// shown.
        /// </summary>
        public readonly IUserInfoService _userInfoService;
        /// <summary>
        /// Listening TCP socket, static and so shared by every instance of this form;
        /// createTCPSocket assigns it and FormClosing shuts it down.
        /// </summary>
        private static Socket sock;
        /// <summary>
        /// The single UDP discovery socket, static; createudp and RestartUdpClient replace it and
        /// CloseUdpClient sets it to null, which is how the loops that test it for null notice it
        /// has gone.
        /// </summary>
        private static UdpClient udpClient;
        /// <summary>
        /// Endpoint for any local address on the configured port, which the TCP socket binds to.
        /// </summary>
        private static IPEndPoint iep1;
        /// <summary>
        /// Receive in AcceptudpMessage overwrites this with the sender of the latest datagram;
        /// createudp resets it to Any:0.
        /// </summary>
        private static IPEndPoint remoteEndPoint;
        /// <summary>
        /// Set by Stop and FormClosing and cleared by Shown; every listener loop checks it before
        /// its next receive or send.
        /// </summary>
        private bool stopLinsten = false;
        /// <summary>
        /// Queue of devices found over UDP; receivers append to it under a lock on the list, and
        /// transmitudpMessage announces the head entry.
        /// </summary>
        private List<udpMessage> udpMessagelist;

        /// <summary>
        /// GetService returns null for a service that is not registered, so a missing
        /// IConfiguration or IUserInfoService only shows up when the field is first used.
        /// </summary>
        public BaseTestMain(ServiceProvider serviceProvider)
        {
            // Builds the controls and hooks Load, Shown and FormClosing; those events fire later,
            // when the form is shown.
            InitializeComponent();
            _serviceProvider = serviceProvider;
            _configuration = _serviceProvider.GetService<IConfiguration>(); ;
            _userInfoService = _serviceProvider.GetService<IUserInfoService>();
            _configuration = _serviceProvider.GetService<IConfiguration>();
            // The queue starts empty and only fills once a UDP receiver is running.
            udpMessagelist = new List<udpMessage>();
        }

        /// <summary>
        /// Looks up a top-level window by its exact title and returns 0 when none has it; the
        /// update-notes and report handlers treat 0 as "not open yet".
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Used by those same handlers on an already open window, with flags that keep its size and
        /// position.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowPos", CharSet = CharSet.Auto)]
        static extern int SetWindowPos(nint hWnd, int hWndInsertAfter,
         int x, int y, int Width, int Height, int flags);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(nint hWnd, int nCmdShow);




        /// <summary>
        /// One-shot timer that ends the application after the updater has been started; it is
        /// static so the static callback can dispose it.
        /// </summary>
        private static System.Threading.Timer closeAppTimer;

        /// <summary>
        /// Due time 2000 ms with period Infinite, so the callback fires exactly once, two seconds
        /// after Update.exe is started rather than at once.
        /// </summary>
        private static void StartCloseTimer()
        {
            // 创建定时器对象，指定回调方法、定时器状态、定时间隔等参数
            closeAppTimer = new System.Threading.Timer(TimerCallback, null, 2000, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread; it disposes the timer first and then
        /// asks the application to exit.
        /// </summary>
        private static void TimerCallback(object state)
        {
            // 程序退出前停止定时器
            closeAppTimer.Dispose();

            Application.Exit();
        }

        /// <summary>
        /// Application.Exit closes the open forms, which runs BaseTestMain_FormClosing and so sets
        /// the stop flag and closes the sockets.
        /// </summary>
        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Application.Exit();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// async void event handler: localIP runs synchronously first, so GlobalVars.localIP is set
        /// before the status text is built, and exceptions after the await are caught here rather
        /// than escaping the handler.
        /// </summary>
        private async void BaseTestMain_Load(object sender, EventArgs e)
        {
            localIP();

            try
            {
                // The await resumes on the UI thread, so the label and button below are updated
                // from the thread that owns them.
                var currentUser = await _userInfoService.GetUserInfo();
                // If GetUserInfo returns null, reading DisplayName throws; the catch below logs it
                // and the label keeps its designer text.
                lblCurrentUser.Text = "当前用户：" + currentUser.DisplayName + "                                       本机IP：" + GlobalVars.localIP;
                // The pay button starts hidden in the designer and is shown only for users whose
                // IsSelfCreate is true.
                buttonpay.Visible = currentUser != null && currentUser.IsSelfCreate;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

        }

        /// <summary>
        /// Downloads update.xml from Public.Webhost, finds the app element whose ID attribute
        /// equals Public.AppID, and offers Update.exe when that element's version is higher than
        /// Public.Version. autocheck true (from Shown) stays silent when no newer version exists;
        /// false (menu item and button) shows a three-second notice. Network errors, the timeout,
        /// bad XML, a missing attribute or an unparsable version are only logged.
        /// </summary>
        private void checkupdate(bool autocheck)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(new Uri(Public.Webhost + "/update.xml"));
                // HTTP/1.0 without keep-alive and a 3000 ms timeout; the call is synchronous on
                // the UI thread, so the window can freeze for up to that long.
                req.ProtocolVersion = HttpVersion.Version10;
                req.Timeout = 3000;
                req.KeepAlive = false;

                string xmlstring;
                using (var response = req.GetResponse()) xmlstring = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();

                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(xmlstring);

                // The XPath is built by string concatenation and selects the first matching app
                // element; if none matches, node is null and nothing is shown, even for a manual
                // check.
                XmlNode node = xmldoc.SelectSingleNode("//app[@ID='" + Public.AppID + "']");

                if (node != null)
                {
                    // The attribute indexer returns null for an absent attribute, so all four
                    // attributes are required; a missing one throws and ends in the catch.
                    string version = node.Attributes["version"].Value;
                    string updaterecord = node.Attributes["update"].Value;
                    string downloadurl = node.Attributes["downloadurl"].Value;
                    string mustupdate = node.Attributes["mustupdate"].Value;

                    // Versions are compared as decimal numbers, not segment by segment: local
                    // "1.19" against remote "1.2" gives 1.19 < 1.20, so an update is offered.
                    if (float.Parse(Public.Version) < float.Parse(version))
                    {
                        // Only the text "1" forces the update with no question asked; any other
                        // value leads to a yes/no prompt.
                        if (mustupdate == "1")
                        {
                            AutoClosingMessageBox.Show("发现了重要的新版本，必须更新", "强制更新提示", 3000);
                            // 设置更新程序的路径
                            ProcessStartInfo startInfo = new ProcessStartInfo();
                            // Update.exe is resolved against the current working directory, not
                            // the executable's folder, and receives the download URL as its whole
                            // command line.
                            startInfo.FileName = Directory.GetCurrentDirectory() + "\\Update.exe"; // 更新程序名称
                            startInfo.Arguments = downloadurl;
                            startInfo.UseShellExecute = true;

                            // 启动更新程序
                            System.Diagnostics.Process q = new System.Diagnostics.Process();
                            q.StartInfo = startInfo;
                            q.Start();

                            // The window stays open and usable for the two seconds before the
                            // timer exits the application.
                            StartCloseTimer();
                        }
                        else
                        {
                            if (MessageBox.Show("发现了新版本，是否立即更新？", "更新提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                // 设置更新程序的路径
                                ProcessStartInfo startInfo = new ProcessStartInfo();
                                startInfo.FileName = Directory.GetCurrentDirectory() + "\\Update.exe"; // 更新程序名称
                                startInfo.Arguments = downloadurl;
                                startInfo.UseShellExecute = true;

                                // 启动更新程序
                                System.Diagnostics.Process q = new System.Diagnostics.Process();
                                q.StartInfo = startInfo;
                                q.Start();

                                // Same launch as the forced case; answering No leaves the program
                                // running with no further prompt until the next check.
                                StartCloseTimer();
                            }
                        }
                    }
                    else
                    {
                        // Only manual checks tell the user that no newer version exists.
                        if (autocheck == false)
                        {
                            AutoClosingMessageBox.Show("未发现更新版本", "提示", 3000);
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                // Errors are logged only; a manual check that fails shows the user nothing.
                Log.Error(ex.Message);
            }
        }


        /// <summary>
        /// Parses the port, closes any existing client, binds a new UdpClient to that port on all
        /// local addresses, then starts two background tasks: ReceiveUDPLoop fills udpMessagelist
        /// and transmitudpMessage drains it. AcceptudpMessage calls this again after a failure,
        /// which is why an old client is closed first.
        /// </summary>
        private void createudp()
        {

            int port = int.Parse(_configuration["SocketPort"]);
            if (udpClient != null)
            {
                CloseUdpClient();
            }
            // The constructor binds the socket at once and throws SocketException if another
            // socket already holds the port.
            udpClient = new UdpClient(port);
            remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
            // Both loops run on pool threads and end when stopLinsten is set or, for the sender,
            // when udpClient becomes null.
            Task.Run(ReceiveUDPLoop);
            Task.Run(()=> {

                transmitudpMessage();
            }); 
        }

        /// <summary>
        /// Opens a TCP listener for any IPv4 address on the same configured port. If Bind or Listen
        /// fails, for example because the port is taken, the user is asked to restart the computer,
        /// the error is logged and no accept task is started.
        /// </summary>
        private void createTCPSocket()
        {
            int port = int.Parse(_configuration["SocketPort"]);
            sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            iep1 = new IPEndPoint(IPAddress.Any, port);
            sock = new Socket(iep1.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            try
            {
                // 将套接字绑定到指定的IP和端口
                sock.Bind(iep1);

                // 在指定的端口上监听连接请求
                sock.Listen(port);
            }
            catch (Exception ex)
            {
              
                MessageBox.Show("请重新启动电脑再运行程序");
                Log.Error(ex.Message);
                return;
            }

            // Accept blocks, so the accept loop runs on a pool thread to keep the UI responsive.
            Task.Run(() =>
            { // 启动线程来异步监听和处理客户端连接
                AcceptTCPClients();
            });

        }

        /// <summary>
        /// Called from background threads: every open form that implements IMessageReceiver gets
        /// the payload and sender IP, and ReceiveMessage runs on this same thread, so any control
        /// access inside it needs Invoke.
        /// </summary>
        public void BroadcastMessage(string message, string fromip)
        {
            foreach (Form openForm in Application.OpenForms)
            {
                if (openForm is IMessageReceiver)
                {
                    ((IMessageReceiver)openForm).ReceiveMessage(message, fromip);
                }
            }
        }

        /// <summary>
        /// The same fan-out as BroadcastMessage, but only announces a device IP.
        /// </summary>
        public void BroadcastIPMessage(string ip)
        {
            foreach (Form openForm in Application.OpenForms)
            {
                if (openForm is IMessageReceiver)
                {
                    ((IMessageReceiver)openForm).ReceiveIPMessage(ip);
                }
            }
        }


        /// <summary>
        /// Endless blocking accept loop on sock: for each connection it records the peer address
        /// while scamtype is 0, announces it and replies with ASCII "Hello!". Each exception is
        /// logged and the loop goes straight on to the next Accept.
        /// </summary>
        private void AcceptClients()
        {
            while (true)
            {
                try
                {
                    // 阻塞等待客户端连接
                    Socket client = sock.Accept();

                    //记录设备IP地址
                    string deviceip = client.RemoteEndPoint.ToString();
                    if (deviceip != null && deviceip != "")
                    {
                        // scamtype 0 collects devices; any other value empties the list, so no
                        // sender passes the known-device check in ProcessReceivedData.
                        if (GlobalVars.scamtype==0)
                        {
                            lock (GlobalVars.deviceIPlist)
                            {
                                // Duplicates are not added again, but the IP is announced on every
                                // connection, new or not.
                                if (GlobalVars.deviceIPlist.IndexOf(deviceip.Split(":")[0])== -1)
                                {
                                    GlobalVars.deviceIPlist.Add(deviceip.Split(":")[0]);
                                }
                                BroadcastIPMessage(deviceip.Split(":")[0]);
                            }
                        }
                        else
                        {
                            GlobalVars.deviceIPlist.Clear();
                        }


                        //发送消息
                        string messagestring = "Hello!" ;
                        byte[] messageSent = Encoding.ASCII.GetBytes(messagestring);
                        client.Send(messageSent);
                    }
           
                }
                catch (ArgumentNullException ane)
                {
                    Console.WriteLine("ArgumentNullException : {0}", ane.ToString());
                    Log.Error(ane.Message);
                }
                catch (SocketException se)
                {
                    Console.WriteLine("SocketException : {0}", se.ToString());
                    Log.Error(se.Message);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Unexpected exception : {0}", e.ToString());
                    Log.Error(e.Message);
                }
            }
        }


        /// <summary>
        /// async void sender loop: while the client exists and no stop is requested, it announces
        /// the IP of the first queued device.
        /// </summary>
        private async void transmitudpMessage() {
 
            while (udpClient != null && !stopLinsten)
            {
                if (udpMessagelist.Count > 0)
                {
                    var message = udpMessagelist[0];
                    if (message != null)
                    {
                        var deviceip = message.ip;
                        BroadcastIPMessage(deviceip);
                        // The entry leaves the queue only once GlobalVars.EntertestUI is true;
                        // until then the same first device is announced again every 500 ms and
                        // later devices wait behind it.
                        if (GlobalVars.EntertestUI)
                        {
                            lock (udpMessagelist)
                            {
                                udpMessagelist.RemoveAt(0);
                            }
                        }
                        // Paces announcements at one per 500 ms.
                        await Task.Delay(500);
                    }
                }


            }
         
        }

        /// <summary>
        /// Async receive loop that hands each datagram to ProcessReceivedData. Every pass reads the
        /// static udpClient afresh, so after RestartUdpClient or createudp swaps the instance, the
        /// next receive uses the new socket.
        /// </summary>
        private async Task ReceiveUDPLoop()
        {
            while (!stopLinsten)
            {
                try
                {
                    UdpReceiveResult result = await udpClient.ReceiveAsync();
                    ProcessReceivedData(result.Buffer, result.RemoteEndPoint);
                }
                catch (ObjectDisposedException)
                {
                    // 当连接被关闭时会引发此异常
                   Log.Error("UDP客户端已被释放");
                    // Closing the client while a receive is pending ends this task for good; only
                    // createudp starts a new one.
                    break;
                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.Interrupted)
                {
                    Log.Error("接收操作被中断");
                    // 处理中断，例如重启监听
                    if (!stopLinsten)
                    {
                        // The restart runs on this loop, 1 s sleep included, and the next pass
                        // receives on the new client.
                        RestartUdpClient();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("接收数据时发生错误: " + ex.Message);
                    // 处理其他异常，例如短暂延迟后重试
                    if (!stopLinsten)
                    {
                        // While udpClient is null, ReceiveAsync throws and this branch retries
                        // once a second until a client exists again or the stop flag is set.
                        await Task.Delay(1000);
                    }
                }
            }
        }

        /// <summary>
        /// Decodes the payload as UTF-8 and takes the sender's IPv4 address. A sender already in
        /// deviceIPlist has its payload forwarded to open receivers on a separate task. While
        /// scamtype is 0, a new sender is added to the list and queued for announcement, so its
        /// first datagram is queued but not forwarded, and only later datagrams reach the
        /// receivers.
        /// </summary>
        private void ProcessReceivedData(byte[] data, IPEndPoint endpoint)
        {
            string receivedString = Encoding.UTF8.GetString(data);
            var deviceip = endpoint.ToString().Split(":")[0];
        
            if (!string.IsNullOrEmpty(deviceip) && deviceip!= "0.0.0.0")
            {
                if (GlobalVars.deviceIPlist.IndexOf(deviceip) != -1)
                {
                    // 处理数据
                    Task.Run(() => {
                        BroadcastMessage(receivedString, deviceip);
                    });
     

                }
                    // Any scamtype other than 0 empties the list, so nothing is forwarded until
                    // scamtype is 0 again and devices are found anew.
                    if (GlobalVars.scamtype == 0)
                    {
                        lock (GlobalVars.deviceIPlist)
                        {
                            // Both branches end the same way, sender added and queued; they differ
                            // only in whether the list add happens inside the udpMessagelist lock.
                            if (receivedString == "Hello_udp" )
                            {
                                if (GlobalVars.deviceIPlist.IndexOf(deviceip) == -1)
                                {
                                    var udpmessage = new udpMessage();
                                    udpmessage.ip = deviceip;
                                    udpmessage.message = receivedString;
                                    lock (udpMessagelist)
                                    {
                                        // Locks are taken in the order deviceIPlist, then
                                        // udpMessagelist; other code that takes both must use the
                                        // same order so that two threads cannot deadlock.
                                        GlobalVars.deviceIPlist.Add(deviceip);
                                        udpMessagelist.Add(udpmessage);
                                    }

                                    
                                   
                                }
                            }
                            else {
                                if (GlobalVars.deviceIPlist.IndexOf(deviceip) == -1)
                                {
                                    GlobalVars.deviceIPlist.Add(deviceip);
                                    var udpmessage = new udpMessage();
                                    udpmessage.ip = deviceip;
                                    udpmessage.message = receivedString;
                                    lock (udpMessagelist)
                                    {
                                      
                                        udpMessagelist.Add(udpmessage);
                                    }
                                }
                            }
                           
                        }
                    }
                    else
                    {
                        GlobalVars.deviceIPlist.Clear();
                    }
            }
        }

        /// <summary>
        /// Under _lockObject it notes the current port, closes the client, waits 1 s and binds a
        /// new UdpClient on the same port. No new loops are started; the calling ReceiveUDPLoop
        /// picks up the new instance. If udpClient is already null, reading the port throws, the
        /// error is logged and the client stays null.
        /// </summary>
        private void RestartUdpClient()
        {
            Log.Error("RestartUdpClient");
            // A C# lock is re-entrant on the same thread, so CloseUdpClient can take _lockObject
            // again inside this block without blocking.
            lock (_lockObject)
            {
                try
                {
                    int port = ((IPEndPoint)udpClient.Client.LocalEndPoint).Port;
                    CloseUdpClient();
                    // The sleep holds the lock, so a Stop or FormClosing on another thread waits
                    // up to a second to close the client.
                    System.Threading.Thread.Sleep(1000); // 等待1秒钟后重启
                    udpClient = new UdpClient(port);
   
                }
                catch (Exception ex)
                {
                    Log.Error( "重启UDP客户端失败: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sets the flag before closing, so a loop woken by the close sees the stop and does not
        /// restart the client.
        /// </summary>
        public void Stop()
        {
            stopLinsten = true;
            CloseUdpClient();
        }

        /// <summary>
        /// A second call finds udpClient null and does nothing. Shutdown on a connectionless socket
        /// may throw, and that error is ignored; Close and the reset to null sit in finally so they
        /// run either way.
        /// </summary>
        private void CloseUdpClient()
        {
            lock (_lockObject)
            {
                if (udpClient != null)
                {
                    try
                    {
                        udpClient.Client.Shutdown(SocketShutdown.Both); // 先尝试安全地关闭连接
                    }
                    catch { /* 忽略可能的异常，仅用于关闭过程 */ }
                    finally
                    {
                        udpClient.Close();
                        udpClient = null; // 确保完全释放资源
                    }
                }
            }
        }


        /// <summary>
        /// Field initialisers run before the constructor body, so the lock object exists before any
        /// listener can start.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Synchronous receive loop with the same sorting of senders as ProcessReceivedData, except
        /// that a new device is added to the list before it is queued. A zero-length datagram ends
        /// the method. Unless stopping, any exception closes the client, waits 500 ms, calls
        /// createudp (which starts ReceiveUDPLoop and transmitudpMessage, not this method) and then
        /// shows a message.
        /// </summary>
        private void AcceptudpMessage()
        {
            try
            {
                while (udpClient != null && !stopLinsten)
                {
                    lock (_lockObject)
                    {
                        byte[] udpbuffer = udpClient.Receive(ref remoteEndPoint);
                        
                        if (udpbuffer.Length == 0)
                        {

                            return;
                        }
                        string receivedString = Encoding.UTF8.GetString(udpbuffer);
                        // The address is taken from remoteEndPoint, which Receive just filled in
                        // with this datagram's sender.
                        var deviceip = remoteEndPoint.ToString().Split(":")[0];
                        if (!string.IsNullOrEmpty(deviceip) && deviceip!="0.0.0.0")
                        {
                            if (GlobalVars.deviceIPlist.IndexOf(deviceip) != -1)
                            {
                                // 处理数据
                                Task.Run(() =>
                                {
                                    BroadcastMessage(receivedString, deviceip);
                                });


                            }
                                if (GlobalVars.scamtype == 0)
                                {
                                    lock (GlobalVars.deviceIPlist)
                                    {
                                        if (receivedString == "Hello_udp")
                                        {
                                            if (GlobalVars.deviceIPlist.IndexOf(deviceip) == -1)
                                            {
                                                GlobalVars.deviceIPlist.Add(deviceip);

                                                var udpmessage = new udpMessage();
                                                udpmessage.ip = deviceip;
                                                udpmessage.message = receivedString;
                                                lock (udpMessagelist)
                                                {
                                                    udpMessagelist.Add(udpmessage);
                                                }
                                            }
                                      
                                        }
                                        else
                                        {
                                            if (GlobalVars.deviceIPlist.IndexOf(deviceip) == -1)
                                            {
                                                GlobalVars.deviceIPlist.Add(deviceip);
                                                var udpmessage = new udpMessage();
                                                udpmessage.ip = deviceip;
                                                udpmessage.message = receivedString;
                                                lock (udpMessagelist)
                                                {
                                                    udpMessagelist.Add(udpmessage);
                                                }
                                            }
                
                                        }
             

                                    }
                                }
                                else
                                {
                                    GlobalVars.deviceIPlist.Clear();
                                }                    


                    }

                    }
              
                }
            }
            catch (SocketException ex) when (ex.SocketErrorCode == SocketError.Interrupted)
            {
                if (!stopLinsten)
                {
                    // 在这里重启UDP监听器，避免死循环
                    CloseUdpClient();
                    System.Threading.Thread.Sleep(500); // 等待片刻再重启，避免立即重启
                    createudp();
                    // The restart comes before the message box, so listening resumes while the
                    // dialog is open.
                    MessageBox.Show("UDP通信异常");
                }
                Log.Error("UDP通信异常:" + ex.ToString());
            }
            catch (Exception ex)
            {
                if (!stopLinsten)
                {
                    // 在这里重启UDP监听器，避免死循环
                    CloseUdpClient();
                    System.Threading.Thread.Sleep(500); // 等待片刻再重启，避免立即重启
                    createudp();
                    MessageBox.Show("UDP通信异常");
                }
                Log.Error("UDP通信异常:" + ex.ToString());
            }

        }






        /// <summary>
        /// Accept loop started by createTCPSocket; connections are served one at a time: record the
        /// IP while scamtype is 0, announce it, read once into a 1024-byte buffer, and reply
        /// "Hello!" only if bytes arrived. The using declaration closes the client socket at the
        /// end of every pass, including after an exception.
        /// </summary>
        private void AcceptTCPClients()
        {
            while (true)
            {
                try
                {
                    // 阻塞等待客户端连接
                    using Socket client = sock.Accept();
                 

                    //记录设备IP地址
                    string deviceip = client.RemoteEndPoint.ToString();
                    if (deviceip != null && deviceip != "")
                    {
                        if (GlobalVars.scamtype == 0)
                        {
                            lock (GlobalVars.deviceIPlist)
                            {
                                if (GlobalVars.deviceIPlist.IndexOf(deviceip.Split(":")[0]) == -1)
                                {
                                    GlobalVars.deviceIPlist.Add(deviceip.Split(":")[0]);
                                }
                                BroadcastIPMessage(deviceip.Split(":")[0]);
                            }
                        }
                        else
                        {
                            // Unlike the UDP paths, the clear here is done under the list lock.
                            lock (GlobalVars.deviceIPlist)
                            {
                                GlobalVars.deviceIPlist.Clear();
                            }
                        }
                        // 处理从客户端接收到的数据
                        byte[] buffer = new byte[1024];
                        // A blocking read: a client that connects and sends nothing holds up later
                        // Accept calls until it sends or disconnects; a disconnect returns 0, so
                        // no reply is sent.
                        int bytesRead = client.Receive(buffer);
                        if (bytesRead > 0)
                        {
                            // Only the bytesRead bytes received are decoded, not the whole buffer.
                            string received = Encoding.UTF8.GetString(buffer, 0, bytesRead);
                            // 处理接收到的数据
                            Console.WriteLine("Received Data: " + received);
                        
                            
                            string messagestring = "Hello!";
                            byte[] messageSent = Encoding.ASCII.GetBytes(messagestring);
                            client.Send(messageSent);
                        }
                    }

                }
                catch (ArgumentNullException ane)
                {
                    Console.WriteLine("ArgumentNullException : {0}", ane.ToString());
                    Log.Error(ane.ToString());
                }
                catch (SocketException se)
                {
                    Console.WriteLine("SocketException : {0}", se.ToString());
                    Log.Error(se.ToString());
                }
                catch (Exception e)
                {
                    Console.WriteLine("Unexpected exception : {0}", e.ToString());
                    Log.Error(e.ToString());
                }
            }
        }

        /// <summary>
        /// Completion callback for a BeginReceive whose state object is the socket; the EndReceive
        /// overload with an out SocketError reports failure through that value instead of throwing,
        /// and only the byte count is printed.
        /// </summary>
        private static void ReceiveCallback(IAsyncResult ar)
        {
            int bytesRead;
            SocketError socketerror;
            bytesRead = ((Socket)ar.AsyncState).EndReceive(ar, out socketerror);

            if (bytesRead > 0)
            {
                // 处理接收到的数据
                Console.WriteLine("Received Data: " + bytesRead);
            }
        }

        private void localIP()
        {

            try
            {
                IPHostEntry host;

                //获取本机IP  
                host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (IPAddress ip in host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork) //AddressFamily.InterNetwork  表示此IP为IPv4,  AddressFamily.InterNetworkV6  表示此地址为IPv6类型  
                    {
                        GlobalVars.localIP = ip.ToString();

                    }
                }
      
            }
            catch (Exception ex )
            {

                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sets the stop flag first so that the loops stop instead of restarting, then shuts down
        /// and closes the TCP socket in separate try blocks, so a failed Shutdown still lets Close
        /// run, and finally closes the UDP client.
        /// </summary>
        private void BaseTestMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            stopLinsten = true;
            if (sock != null)
            {
                if (!sock.Connected)
                {
                    return;
                }

                // 发送TCP连接关闭请求
                try
                {
                    sock.Shutdown(SocketShutdown.Both);
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                }
                // 关闭套接字

                try
                {
                    sock.Close();
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                }
            }
            CloseUdpClient();

        }


        /// <summary>
        /// Shown fires after Load; it clears the stop flag, writes Public.Version into the footer
        /// and runs the silent update check synchronously on the UI thread.
        /// </summary>
        private void BaseTestMain_Shown(object sender, EventArgs e)
        {
            stopLinsten = false;
            labelcampany.Text = "示例公司@版权所有 版本号V" + Public.Version;
            checkupdate(true);

        }

        /// <summary>
        /// Single-window lookup by title: if no top-level window is titled "版本更新说明", a new
        /// FrmUpdate is created and given that exact title so the next click finds it; otherwise
        /// the existing window is shown and repositioned in z-order. A window of another process
        /// with the same title also matches.
        /// </summary>
        private void 更新说明ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            int Id = FindWindow(null, "版本更新说明");
            if (Id == 0)
            {

                FrmUpdate form = FrmUpdate.CreateInstrance();
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Text = "版本更新说明";
                form.Show();
            }
            else
            {
                //具体请看：https://msdn.microsoft.com/en-us/library/windows/desktop/ms633545(v=vs.85).aspx#SWP_DEFERERASE 

                const int SWP_NOSIZE = 0x0001;

                const int SWP_NOMOVE = 0x0002;

                const int SWP_NOZORDER = 0x0004;

                ShowWindow(Id, 3);//显示窗口

                SetWindowPos(Id, -2, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER);
            }
        }

        /// <summary>
        /// Each chip button gets its form from that type's CreateSingleInstrance factory with the
        /// service provider and shows it modelessly, so the main window stays usable.
        /// </summary>
        private void btnGK_Click(object sender, EventArgs e)
        {

            var form = ProductGKSigleWifiAPTestForm.CreateSingleInstrance(_serviceProvider);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Show();

        }

        private void btnQZ_Click(object sender, EventArgs e)
        {
            var form = ProductThreeWifiAP_ByQZForm.CreateSingleInstrance(_serviceProvider);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Show();

        }

  

        private void btnAllWinActionCamera_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Same title lookup as the update notes, here for "测试报表"; a new report is created
        /// maximised from the provider with null as its second argument.
        /// </summary>
        private void buttonReport_Click(object sender, EventArgs e)
        {

            int Id = FindWindow(null, "测试报表");
            if (Id == 0)
            {

                var form = SigleTestReport.CreateInstrance(_serviceProvider, null);
                form.StartPosition = FormStartPosition.CenterScreen;
                form.WindowState = FormWindowState.Maximized;
                form.Text = "测试报表";
                form.Show();
            }
            else
            {
                //具体请看：https://msdn.microsoft.com/en-us/library/windows/desktop/ms633545(v=vs.85).aspx#SWP_DEFERERASE 
                const int SWP_NOSIZE = 0x0001;

                const int SWP_NOMOVE = 0x0002;

                const int SWP_NOZORDER = 0x0004;

                ShowWindow(Id, 3);//显示窗口

                SetWindowPos(Id, -2, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER);
            }
        }

        /// <summary>
        /// This form is built directly, without the service provider; its button starts hidden in
        /// the designer.
        /// </summary>
        private void btnHX_Click(object sender, EventArgs e)
        {

            var form = new TALRITECTwoUsbDShowTestForm();
            form.StartPosition = FormStartPosition.CenterScreen;

            form.Show();

        }

        private void btnTX_Click(object sender, EventArgs e)
        {
            var form = ProductTaiXinSigleWifiAPTestForm.CreateSingleInstrance(_serviceProvider);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Show();

        }

        /// <summary>
        /// The three services are resolved when the button is clicked; ShowDialog with this as
        /// owner blocks the main window until the dialog closes and lets CenterParent centre it on
        /// this window.
        /// </summary>
        private void buttonpay_Click(object sender, EventArgs e)
        {
            PaymentForm payform = new PaymentForm(
            _serviceProvider.GetService<IUserInfoService>(),
            _serviceProvider.GetService<IAccountService>(),
            _serviceProvider.GetService<IHttpClientFactory>())
            {
                StartPosition = FormStartPosition.CenterParent
            };
            payform.ShowDialog(this);
        }

        /// <summary>
        /// Looks for help.html first in the application base folder and then in the working
        /// directory; if neither exists, a three-second notice is shown and the path is logged. The
        /// page opens in a modal maximised form with a WebBrowser whose navigation is filtered
        /// below.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                var helpPath = Path.Combine(AppContext.BaseDirectory, "help.html");
                if (!File.Exists(helpPath))
                {
                    helpPath = Path.Combine(Directory.GetCurrentDirectory(), "help.html");
                }
                if (!File.Exists(helpPath))
                {
                    AutoClosingMessageBox.Show("未找到使用帮助文件", "提示", 3000);
                    Log.Error("使用帮助文件不存在:" + helpPath);
                    return;
                }

                using (var helpForm = new Form())
                {
                    helpForm.Text = "软件使用帮助";
                    helpForm.Icon = this.Icon;
                    helpForm.WindowState = FormWindowState.Maximized;
                    // Setting MinimumSize to the same size means the help window cannot be shrunk
                    // below 1920x1080 when restored.
                    helpForm.Size = new Size(1920, 1080);
                    helpForm.MinimumSize = new Size(1920, 1080);
                    helpForm.StartPosition = FormStartPosition.CenterScreen;
                    helpForm.ShowInTaskbar = false;
                    // KeyPreview lets the form handle Escape before the focused child control.
                    helpForm.KeyPreview = true;
                    helpForm.KeyDown += (s, key) =>
                    {
                        if (key.KeyCode == Keys.Escape)
                        {
                            helpForm.Close();
                        }
                    };

                    var browser = new WebBrowser
                    {
                        Dock = DockStyle.Fill,
                        ScriptErrorsSuppressed = true,
                        AllowWebBrowserDrop = false,
                        IsWebBrowserContextMenuEnabled = true,
                        WebBrowserShortcutsEnabled = true
                    };

                    browser.Navigating += (s, arg) =>
                    {
                        if (arg.Url == null)
                        {
                            return;
                        }

                        var scheme = arg.Url.Scheme ?? string.Empty;
                        // data: URLs are cancelled outright.
                        if (string.Equals(scheme, "data", StringComparison.OrdinalIgnoreCase))
                        {
                            arg.Cancel = true;
                            return;
                        }

                        // Web links are cancelled inside the control and opened with the shell's
                        // default handler instead; file and other schemes continue inside the
                        // control.
                        if (string.Equals(scheme, "http", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(scheme, "https", StringComparison.OrdinalIgnoreCase))
                        {
                            arg.Cancel = true;
                            try
                            {
                                System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = arg.Url.ToString(), UseShellExecute = true });
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex.Message);
                            }
                        }
                    };

                    // Every request for a new window is cancelled, and the help file itself is
                    // opened with the shell instead.
                    browser.NewWindow += (s, arg) =>
                    {
                        arg.Cancel = true;
                        try
                        {
                            System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = helpPath, UseShellExecute = true });
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex.Message);
                        }
                    };

                    helpForm.Controls.Add(browser);
                    // The local path becomes a file URI; the dialog is disposed by the using block
                    // when it closes.
                    browser.Navigate(new Uri(helpPath));
                    helpForm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                MessageBox.Show("打开帮助页面失败:" + ex.Message);
            }
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            try
            {
                // Network interface names are read first, so a failure here shows the warning
                // below and the settings dialog is not opened.
                var nvisList = WifiConnector.GetLocalNetworkInterfaceNames("");
                // The settings form receives the appsettings.json path in the working directory,
                // which may differ from the executable's folder.
                var filePath = Path.Combine(Directory.GetCurrentDirectory(), "appsettings.json");
                using var adapterSettingForm = new WifiAdapterForm(nvisList, filePath);
                adapterSettingForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                MessageBox.Show("读取本机无线网卡失败:" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnMstar_Click(object sender, EventArgs e)
        {

            var form = ProductMstarSigleWifiAPTestForm.CreateSingleInstrance(_serviceProvider);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Show();
        }

        private void btnYz_Click(object sender, EventArgs e)
        {
            var form = ProductYZSigleWifiAPTestForm.CreateSingleInstrance(_serviceProvider);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Show();
        }

        private void btnICatch_Click(object sender, EventArgs e)
        {
            var form = ProductICatchSigleWifiAPTestForm.CreateSingleInstrance(_serviceProvider);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Show();
        }

        /// <summary>
        /// The menu item and the toolbar button both run the manual check, which reports "no newer
        /// version" too.
        /// </summary>
        private void 检查更新ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            checkupdate(false);
        }

        private void btnNTK_Click(object sender, EventArgs e)
        {
            var form = ProductNTKThreeWifiAPTestForm.CreateSingleInstrance(_serviceProvider);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Show();
        }

        private void btnCheckUpdate_Click(object sender, EventArgs e)
        {
            checkupdate(false);
        }
    }
}
