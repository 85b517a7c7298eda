/*
 * Runs the main menu window: it shows only the module buttons the signed-in user's roles allow,
 * opens each module window once and raises it if it already exists, checks a remote update.xml for
 * a newer version, and listens for test devices over TCP or UDP. Device traffic feeds the shared
 * GlobalVars.deviceIPlist; known senders have their text pushed to every open IMessageReceiver
 * form, and new senders are queued in udpMessagelist so that transmitUdpMessage can announce their
 * IP. The order is constructor, Load (user and local IP), then Shown (start the listener chosen by
 * configuration, then a silent update check), and finally FormClosing, which sets stopLinsten and
 * closes the sockets. The receive loops share the static udpClient and sock fields, the
 * stopLinsten flag and the lock objects.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Order;
using VELSANIA.DashCam.Production;
using VELSANIA.DashCam.Solution;
using VELSANIA.DashCam.Comm;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

namespace VELSANIA.DashCam
{
    public partial class FrmBase : Form
    {


        /// <summary>
        /// Read in Shown and createudp for the "SocketType" ("tcp" or "udp") and "SocketPort" keys.
        /// </summary>
        private readonly IConfiguration _configuration;

        /// <summary>
        /// Passed on to every child form factory, so modules opened from this menu resolve services
        /// from the same container.
        /// </summary>
        public readonly ServiceProvider _serviceProvider;
        public readonly IUserInfoService _userInfoService;

        /// <summary>
        /// Listening TCP socket; static, so every FrmBase instance and both accept loops share one
        /// listener.
        /// </summary>
        private static Socket sock;
        /// <summary>
        /// Current UDP endpoint, shared by the receive loops, RestartUdpClient and CloseUdpClient;
        /// it is replaced or nulled only under _lockObject, and loops read it again on each pass so
        /// they pick up a restarted client.
        /// </summary>
        private static UdpClient udpClient;
        private static IPEndPoint iep1;
        /// <summary>
        /// Filled in by udpClient.Receive in AcceptudpMessage with the sender of the last datagram.
        /// </summary>
        private static IPEndPoint remoteEndPoint;

        /// <summary>
        /// Serializes closing, restarting and the blocking receive of udpClient; Monitor locks are
        /// reentrant, so RestartUdpClient can call CloseUdpClient while it holds this lock.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Looks up a top-level window by exact title and returns its handle, or 0 when no window
        /// has that title; the module buttons use this to avoid opening a second copy.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Used after ShowWindow to re-apply window position flags to a module window that already
        /// exists.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowPos", CharSet = CharSet.Auto)]
        private static extern int SetWindowPos(nint hWnd, int hWndInsertAfter, int x, int y, int Width, int Height, int flags);

        /// <summary>
        /// Called with command 3, which maximizes the window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(nint hWnd, int nCmdShow);



        /// <summary>
        /// Builds the designer controls first, then resolves the configuration and user service
        /// from the container; no network work happens here.
        /// </summary>
        public FrmBase(ServiceProvider serviceProvider)
        {
            InitializeComponent();

            _serviceProvider = serviceProvider;

            _configuration = serviceProvider.GetService<IConfiguration>();
            _userInfoService = serviceProvider.GetService<IUserInfoService>();
            _configuration = serviceProvider.GetService<IConfiguration>();




            // Created before Shown starts the UDP loops that read and append to it, so the loops
            // never see a null queue.
            udpMessagelist =  new  List<udpMessage>() ;

        }

        private void ChangePwdToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Downloads update.xml from the configured web host and finds the app element whose ID
        /// attribute equals Public.AppID. When its version attribute parses to a larger float than
        /// the running version, it starts Update.exe from the working directory with downloadurl as
        /// the argument, then schedules the exit. A mustupdate value of "1" skips the question; any
        /// other value asks Yes/No. autocheck true stays silent when no update is found. Any
        /// failure (network, timeout, missing attribute, unparsable number) is only logged, and a
        /// missing app element does nothing.
        /// </summary>
        void checkupdate(bool autocheck)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(VELSANIA.DashCam.Comm.Public.Webhost + "/update.xml"));

                // The request waits up to 3 s for a response, and keep-alive is off, so every
                // check opens a new connection.
                request.ProtocolVersion = HttpVersion.Version10; // HTTP/1.0
                request.Timeout = 3000;
                request.KeepAlive = false;
                var response = request.GetResponse();

                // 读取响应内容
                string xmlResult;
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    xmlResult = reader.ReadToEnd();
                }

                // 解析 XML 为对象
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlResult);
                // 根据 Id 查找应用
                XmlNode appNode = xmlDoc.SelectSingleNode($"//app[@ID='{VELSANIA.DashCam.Comm.Public.AppID}']");
                if (appNode != null)
                {
                    // 获取所有属性
                    string version = appNode.Attributes["version"].Value;
                    string filename = appNode.Attributes["update"].Value;
                    string downloadurl = appNode.Attributes["downloadurl"].Value;
                    string mustupdate = appNode.Attributes["mustupdate"].Value;
                    // Example: running "1.19" and remote "1.20" give 1.19 < 1.20, so the update
                    // path runs; equal versions fall through to the "no update" branch.
                    if (float.Parse(VELSANIA.DashCam.Comm.Public.Version) < float.Parse(version))
                    {
                        if (mustupdate == "1")
                        {
                            VELSANIA.DashCam.Production.AutoClosingMessageBox.Show("发现了重要的新版本，必须更新", "强制更新提示", 3000);
                            System.Diagnostics.Process process = new System.Diagnostics.Process();
                            //调用指定路径下exe程序 

                            ProcessStartInfo startInfo = new ProcessStartInfo();
                            startInfo.FileName = System.IO.Directory.GetCurrentDirectory() + @"\Update.exe";  //获取可执行文件的路径和名称 

                            startInfo.Arguments = downloadurl;
                            startInfo.UseShellExecute = true;
                            process.StartInfo = startInfo;
                            process.Start();
                            // The updater process is already running at this point; the app closes
                            // 2 s later, and the forced path gives no chance to refuse.
                            StartCloseTimer();
                        }
                        else
                        {
                            if (MessageBox.Show("发现了新版本，是否立即更新？", "更新提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                System.Diagnostics.Process process = new System.Diagnostics.Process();
                                //调用指定路径下exe程序 

                                ProcessStartInfo startInfo = new ProcessStartInfo();
                                startInfo.FileName = System.IO.Directory.GetCurrentDirectory() + @"\Update.exe";  //获取可执行文件的路径和名称 

                                startInfo.Arguments = downloadurl;
                                startInfo.UseShellExecute = true;
                                process.StartInfo = startInfo;
                                process.Start();

                                StartCloseTimer();
                            }
                        }
                    }
                    else
                    {
                        // Only a check from the menu (autocheck false) reports that no newer
                        // version exists; the check at startup stays quiet.
                        if (autocheck == false)
                        {
                            VELSANIA.DashCam.Production.AutoClosingMessageBox.Show("未发现更新版本", "提示", 3000);
                        }
                    }
                }
            }catch(Exception ex)
            {
                // All update failures end here, so a broken update server never blocks startup.
                Log.Error(ex.Message);
            }
        }

    
        /// <summary>
        /// A check from the menu, so the "no update" notice is shown.
        /// </summary>
        private void UpgradeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            checkupdate(false);
        }

        /// <summary>
        /// Kept in a static field so the pending one-shot timer is not collected before it fires,
        /// and so the callback can dispose it.
        /// </summary>
        private static  System.Threading.Timer closeAppTimer;

        /// <summary>
        /// One-shot timer: the first callback comes after 2000 ms, and Timeout.Infinite as the
        /// period means it never repeats.
        /// </summary>
        static void StartCloseTimer()
        {
            // 启动一个定时器来延迟关闭应用程序
            closeAppTimer = new System.Threading.Timer(TimerCallback, null, 2000, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a thread-pool thread; it disposes the timer before Application.Exit, which
        /// closes the forms and so raises FrmBase_FormClosing.
        /// </summary>
        static void TimerCallback(object state)
        {
            // 释放定时器资源
            closeAppTimer.Dispose();

            // 关闭应用程序
            Application.Exit();
        }
 
        /// <summary>
        /// Application.Exit raises FormClosing on the open forms, so the socket cleanup in
        /// FrmBase_FormClosing still runs.
        /// </summary>
        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Application.Exit();
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
       
        /// <summary>
        /// async void event handler: localIP runs first so that GlobalVars.localIP is filled before
        /// the status label is built. Administrators keep every designer-visible button. Other
        /// users first lose all eight module buttons, then get some back from the comma-separated
        /// codes in Roles. Unknown codes are ignored and repeated codes are harmless. btnNTK is not
        /// touched here and keeps its designer state. Any exception, including a null user, is
        /// logged and leaves the buttons as they were.
        /// </summary>
        private async void FrmBase_Load(object sender, EventArgs e)
        {
            localIP(); //获取本机IP
            try
            {
                var userInfo = await _userInfoService.GetUserInfo();


                lblCurrentUser.Text = "当前用户：" + userInfo.DisplayName + "                                       本机IP：" + GlobalVars.localIP; ;


                if (!userInfo.IsAdministrator)
                {
                    btnUserMgr.Visible = false;
                    btnPreMgr.Visible = false;
                    btnOrderMgr.Visible = false;
                    btnSolutionMgr.Visible = false;
                    btnProcessMgr.Visible = false;
                    btnProductMgr.Visible = false;
                    btnModeMgr.Visible = false;
                    btnReportMgr.Visible = false;

                    // Example: Roles "2,5" shows only btnSolutionMgr and btnProductMgr; code "1"
                    // shows both the user and the permission buttons.
                    var roles = userInfo.Roles.Split(',');

                    foreach (var role in roles)
                    {
                        switch (role)
                        {
                            case "1": //管理用户
                                btnUserMgr.Visible = true;
                                btnPreMgr.Visible = true;
                                break;
                            case "2":  //指令集管理
                                btnSolutionMgr.Visible = true;
                                break;
                            case "3": // 工序管理
                                btnProcessMgr.Visible = true;
                                break;
                            case "4": // 订单管理
                                btnOrderMgr.Visible = true;
                                break;
                            case "5": // 生产管理
                                btnProductMgr.Visible = true;
                                break;
                            case "6": //产品型号管理
                                btnModeMgr.Visible = true;
                                break;
                            case "7": //生产报表
                                btnReportMgr.Visible = true;
                                break;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Each module button follows one pattern: look up the window by the exact title this
        /// handler assigns, create it maximized if none exists, otherwise maximize and re-position
        /// the existing one. The FindWindow string and the Text set below must stay identical, or
        /// every click opens another copy.
        /// </summary>
        private void btnUserMgr_Click(object sender, EventArgs e)
        {
            int hwnd = FindWindow(null, "用户管理");
            if (hwnd == 0)
            {
                var renealManagerForm = SystemAccountForm.CreateInstrance(_serviceProvider, false);
                renealManagerForm.StartPosition = FormStartPosition.CenterScreen;
                renealManagerForm.WindowState = FormWindowState.Maximized;
                renealManagerForm.Text = "用户管理";
                renealManagerForm.Show();
            }
            else
            {
                // Command 3 maximizes the found window, even if it was minimized.
                ShowWindow(hwnd, 3);
                int topmost_flags = -2;
                int flags1 = 0x0001 | 0x0004; int flags2 = 0x0002;
                //SWP_NOSIZE| SWP_NOMOVE| SWP_NOZORDER
                SetWindowPos(hwnd, topmost_flags, 0, 0, 0, 0, flags2 | flags1);
            }


        }

        /// <summary>
        /// async is declared but nothing is awaited; it behaves like the synchronous handlers.
        /// </summary>
        private async void btnPreMgr_Click(object sender, EventArgs e)
        {
            int hwnd = FindWindow(null, "权限管理");
            if (hwnd == 0)
            {
                var renealManagerForm = SystemPremissionForm.CreateInstrance(_serviceProvider, false);
                renealManagerForm.StartPosition = FormStartPosition.CenterScreen;
                renealManagerForm.WindowState = FormWindowState.Maximized;
                renealManagerForm.Text = "权限管理";
                renealManagerForm.Show();
            }
            else
            {
                int topmost_flags = -2;
                int flags1 = 0x0001 | 0x0004; int flags2 = 0x0002;
                //SWP_NOSIZE| SWP_NOMOVE| SWP_NOZORDER

                ShowWindow(hwnd, 3);
                SetWindowPos(hwnd, topmost_flags, 0, 0, 0, 0, flags2 | flags1);
            }
        }

        /// <summary>
        /// Same find-or-open pattern, keyed on the title "指令集管理"; the factory gets null as its
        /// second argument.
        /// </summary>
        private void btnSolutionMgr_Click(object sender, EventArgs e)
        {
            int hwnd = FindWindow(null, "指令集管理");
            if (hwnd == 0)
            {
                var renealManagerForm = FrmSolutionMain.CreateInstrance(_serviceProvider, null);
                renealManagerForm.StartPosition = FormStartPosition.CenterScreen;
                renealManagerForm.WindowState = FormWindowState.Maximized;
                renealManagerForm.Text = "指令集管理";
                renealManagerForm.Show();
            }
            else
            {
                ShowWindow(hwnd, 3);
                int topmost_flags = -2;
                int flags1 = 0x0001 | 0x0004; int flags2 = 0x0002;
                //SWP_NOSIZE| SWP_NOMOVE| SWP_NOZORDER
                SetWindowPos(hwnd, topmost_flags, 0, 0, 0, 0, flags2 | flags1);
            }
        }

        /// <summary>
        /// Same find-or-open pattern for the order module, keyed on its window title.
        /// </summary>
        private void btnOrderMgr_Click(object sender, EventArgs e)
        {
            int hwnd = FindWindow(null, "订单管理");
            if (hwnd == 0)
            {
                var renealManagerForm = FrmOrderMain.CreateInstrance(_serviceProvider, null);
                renealManagerForm.StartPosition = FormStartPosition.CenterScreen;
                renealManagerForm.WindowState = FormWindowState.Maximized;
                renealManagerForm.Text = "订单管理";
                renealManagerForm.Show();
            }
            else
            {
                ShowWindow(hwnd, 3);

                int topmost_flags = -2;
                int flags1 = 0x0001 | 0x0004; int flags2 = 0x0002;
                //SWP_NOSIZE| SWP_NOMOVE| SWP_NOZORDER
                SetWindowPos(hwnd, topmost_flags, 0, 0, 0, 0, flags2 | flags1);
            }
        }

        /// <summary>
        /// Same find-or-open pattern for the process module.
        /// </summary>
        private void btnProcessMgr_Click(object sender, EventArgs e)
        {
            int hwnd = FindWindow(null, "工序管理");
            if (hwnd == 0)
            {
                var renealManagerForm = FrmProcessMain.CreateInstrance(_serviceProvider, null);
                renealManagerForm.StartPosition = FormStartPosition.CenterScreen;
                renealManagerForm.WindowState = FormWindowState.Maximized;
                renealManagerForm.Text = "工序管理";
                renealManagerForm.Show();
            }
            else
            {
                ShowWindow(hwnd, 3);

                int topmost_flags = -2;
                int flags1 = 0x0001 | 0x0004; int flags2 = 0x0002;
                //SWP_NOSIZE| SWP_NOMOVE| SWP_NOZORDER
                SetWindowPos(hwnd, topmost_flags, 0, 0, 0, 0, flags2 | flags1);
            }
        }

        /// <summary>
        /// Same find-or-open pattern for the production module.
        /// </summary>
        private void btnProductMgr_Click(object sender, EventArgs e)
        {
            int hwnd = FindWindow(null, "生产管理");
            if (hwnd == 0)
            {
                var renealManagerForm = FrmProductionMain.CreateInstrance(_serviceProvider, null);
                renealManagerForm.StartPosition = FormStartPosition.CenterScreen;
                renealManagerForm.WindowState = FormWindowState.Maximized;
                renealManagerForm.Text = "生产管理";
                renealManagerForm.Show();
            }
            else
            {
                ShowWindow(hwnd, 3);

                int topmost_flags = -2;
                int flags1 = 0x0001 | 0x0004; int flags2 = 0x0002;
                //SWP_NOSIZE| SWP_NOMOVE| SWP_NOZORDER
                SetWindowPos(hwnd, topmost_flags, 0, 0, 0, 0, flags2 | flags1);
            }
        }

        /// <summary>
        /// The title used here is longer than the button caption; both FindWindow and Text use the
        /// longer title, so the lookup matches.
        /// </summary>
        private void btnModeMgr_Click(object sender, EventArgs e)
        {
            int hwnd = FindWindow(null, "产品型号管理");
            if (hwnd == 0)
            {
                var renealManagerForm = FrmModeMain.CreateInstrance(_serviceProvider, null);
                renealManagerForm.StartPosition = FormStartPosition.CenterScreen;
                renealManagerForm.WindowState = FormWindowState.Maximized;
                renealManagerForm.Text = "产品型号管理";
                renealManagerForm.Show();
            }
            else
            {
                ShowWindow(hwnd, 3);

                int topmost_flags = -2;
                int flags1 = 0x0001 | 0x0004; int flags2 = 0x0002;
                //SWP_NOSIZE| SWP_NOMOVE| SWP_NOZORDER
                SetWindowPos(hwnd, topmost_flags, 0, 0, 0, 0, flags2 | flags1);
            }
        }

        /// <summary>
        /// Keyed on "测试结果报表", which differs from the button caption "生产报表"; the lookup matches
        /// because the new form is given the same title.
        /// </summary>
        private void btnReportMgr_Click(object sender, EventArgs e)
        {
            int hwnd = FindWindow(null, "测试结果报表");
            if (hwnd == 0)
            {
                var renealManagerForm = FrmTestResult.CreateInstrance(_serviceProvider, null);
                renealManagerForm.StartPosition = FormStartPosition.CenterScreen;
                renealManagerForm.WindowState = FormWindowState.Maximized;
                renealManagerForm.Text = "测试结果报表";
                renealManagerForm.Show();
            }
            else
            {
                ShowWindow(hwnd, 3);

                int topmost_flags = -2;
                int flags1 = 0x0001 | 0x0004; int flags2 = 0x0002;
                //SWP_NOSIZE| SWP_NOMOVE| SWP_NOZORDER
                SetWindowPos(hwnd, topmost_flags, 0, 0, 0, 0, flags2 | flags1);
            }
        }

        /// <summary>
        /// Binds a TCP listener on every local interface at fixed port 502 with a backlog of 100,
        /// then hands the socket to AcceptClients on a background task.
        /// </summary>
        private void createSocket()
        {
            sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            iep1 = new IPEndPoint(IPAddress.Any, 502);


            sock = new Socket(iep1.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                sock.Bind(iep1);
            }
            catch (Exception ex)
            {
                MessageBox.Show("请重新启动电脑再运行程序");
                Serilog.Log.Error(ex.Message);
            }
            sock.Listen(100);
            Task.Run(() => AcceptClients());
        }

        /// <summary>
        /// Port comes from "SocketPort"; int.Parse throws when the key is missing or not a number,
        /// and FrmBase_Shown catches that. Any earlier client is closed first so the port is free,
        /// then two tasks start: ReceiveUDPLoop fills the queue and transmitUdpMessage drains it.
        /// </summary>
        private void createudp()
        {
            int udpport = int.Parse(_configuration["SocketPort"]);
            if (udpClient != null)
            {
                CloseUdpClient();
            }
            udpClient = new UdpClient(udpport);
            remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
            // 创建一个用于接收数据的任务
            Task.Run(() => ReceiveUDPLoop());
            Task.Run(() => transmitudpMessage());

        }

        /// <summary>
        /// TCP mode: binds every interface on the "SocketPort" port. On a bind failure it shows a
        /// restart prompt and returns without starting the accept loop. Otherwise AcceptTCPClients
        /// runs on a background task.
        /// </summary>
        void createTCPSocket()
        {

            int tcpport = int.Parse(_configuration["SocketPort"]);

            sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            iep1 = new IPEndPoint(IPAddress.Any, tcpport);


            sock = new Socket(iep1.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                sock.Bind(iep1);
                sock.Listen(tcpport);
            }
            catch (Exception ex)
            {
                MessageBox.Show("请重新启动电脑再运行程序");
                Serilog.Log.Error(ex.Message);
                return;
            }
            Task.Run(() => AcceptTCPClients());
        }

        /// <summary>
        /// Opens UDP on fixed port 49142 and uses the blocking AcceptudpMessage loop instead of
        /// ReceiveUDPLoop.
        /// </summary>
        void createOL_UDPSocket2()
        {
            udpClient = new UdpClient(49142);
            remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
            // 创建一个用于接收数据的任务
            Task.Run(() => AcceptudpMessage());
        }

        /// <summary>
        /// FIFO of newly seen devices; ProcessReceivedData and AcceptudpMessage append under its
        /// lock, transmitUdpMessage reads the head and removes it.
        /// </summary>
        List<udpMessage> udpMessagelist;


        /// <summary>
        /// Delivers a device message and its sender IP to every open form that implements
        /// IMessageReceiver. The try covers the whole loop, so an exception from one receiver stops
        /// delivery to the forms after it.
        /// </summary>
        public void BroadcastMessage(string message, string fromip)
        {
            try
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is IMessageReceiver receiver)
                    {
                        receiver.ReceiveMessage(message, fromip);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("BroadcastMessage 异常" + ex.Message);
            }
        }

        /// <summary>
        /// Completes an asynchronous receive on the socket stored in AsyncState and writes the byte
        /// count to the console; zero bytes prints nothing.
        /// </summary>
        private static void ReceiveCallback(IAsyncResult ar)
        {
            Socket clientSocket = (Socket)ar.AsyncState;
            SocketError errorCode;
            int bytesRead = clientSocket.EndReceive(ar, out errorCode);

            if (bytesRead > 0)
            {
                Console.WriteLine("Received Data: " + bytesRead.ToString());
            }
        }

        //测试定位
        public void BroadcastIPMessage(string ip)
        {
            try
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is IMessageReceiver receiver)
                    {
                        Log.Error("BroadcastIPMessage 收到消息：" + ip);
                        receiver.ReceiveIPMessage(ip);
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error("BroadcastIPMessage 异常" + ex.Message);
            }

        }



        /// <summary>
        /// Endless accept loop for the port-502 listener. Each connection's address "a.b.c.d:port"
        /// is cut at the colon. When scamtype is 0 the IP is added once to deviceIPlist and
        /// announced; any other scamtype empties the list. The client then receives the ASCII text
        /// "Hello!". Errors are logged and the loop keeps accepting.
        /// </summary>
        private void AcceptClients()
        {
            while (true)
            {
                try
                {
                    // 接受一个客户端连接请求
                    var clientSocket = sock.Accept();
                    var ip = clientSocket.RemoteEndPoint.ToString();

                    if (ip != null && ip != "")
                    {
                        if (GlobalVars.scamtype == 0)
                        {
                            lock (GlobalVars.deviceIPlist)
                            {
                                if (GlobalVars.deviceIPlist.IndexOf(ip.Split(":")[0]) == -1)
                                {
                                    GlobalVars.deviceIPlist.Add(ip.Split(":")[0]); //查找列表添加
                                }
                                // Announced on every connection, even when the IP was already in
                                // the list.
                                BroadcastIPMessage(ip.Split(":")[0]);
                            }
                        }
                        else
                        {
                            GlobalVars.deviceIPlist.Clear();
                        }

                        string initialMessage = "Hello!";
                        byte[] initialData = Encoding.ASCII.GetBytes(initialMessage);
                        // 向客户端发送数据
                        clientSocket.Send(initialData);
                    }

                }
                catch (ArgumentNullException ane)
                {
                    Console.WriteLine("ArgumentNullException : {0}", ane.ToString());
                    Serilog.Log.Error(ane.Message);
                }
                catch (SocketException se)
                {
                    Console.WriteLine("SocketException : {0}", se.ToString());
                    Serilog.Log.Error(se.Message);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Unexpected exception : {0}", e.ToString());
                    Serilog.Log.Error(e.Message);
                }
            }
        }

        /// <summary>
        /// Shared stop flag: FrmBase_Shown clears it, Stop and FrmBase_FormClosing set it, and
        /// every UDP loop checks it before its next pass.
        /// </summary>
        bool stopLinsten = false;

        /// <summary>
        /// One queued device announcement: the sender IP and the text that caused it.
        /// </summary>
        class udpMessage
        {
            public string ip;
            public string message;
        }

        /// <summary>
        /// Queue consumer. Every 500 ms it announces the IP at the head of udpMessagelist; the
        /// entry is removed only once GlobalVars.EntertestUI is true, so until then the same IP is
        /// announced again each pass. An empty queue is polled every 100 ms. It ends when udpClient
        /// becomes null or stopLinsten is set.
        /// </summary>
        private async void transmitudpMessage()
        {

            while (udpClient != null && !stopLinsten)
            {
               
                if (udpMessagelist.Count > 0)
                {
                    var msg = udpMessagelist[0];

                    if (msg != null)
                    {
                        var ip = msg.ip;
                        BroadcastIPMessage(ip); //定位         
                        if (GlobalVars.EntertestUI)
                        {
                            lock (udpMessagelist)
                            {
                                udpMessagelist.RemoveAt(0);
                            }
                        }                  
                        await Task.Delay(500);//延时一段时间再去显示
                    }
                }
                else
                {
                    await Task.Delay(100);
                }

            }
        }


        /// <summary>
        /// Async receive loop for createudp. ObjectDisposedException (client closed) ends it. An
        /// interrupted receive clears deviceIPlist and rebinds on the same port, unless a stop was
        /// requested. Other errors wait 1 s before the next attempt, so a failing socket cannot
        /// spin the CPU. Because udpClient is read again on each pass, the loop continues on the
        /// restarted client.
        /// </summary>
        private async Task ReceiveUDPLoop()
        {

            while (!stopLinsten)
            {
                try
                {
                    // 接收数据报
                    UdpReceiveResult result = await udpClient.ReceiveAsync();
                    ProcessReceivedData(result.Buffer,result.RemoteEndPoint);

                  
                }
                catch (ObjectDisposedException)
                {
                    // 客户端已被释放，退出循环
                    Log.Error("UDP客户端已被释放");
                    break;
                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.Interrupted)
                {
                    // 接收被中断，可能是客户端关闭了
                    Log.Error("接收操作被中断");
                     if (!stopLinsten) 
                    {
                        GlobalVars.deviceIPlist.Clear();
                        RestartUdpClient();
                    } 
               
                }
                catch (Exception ex)
                {
                    Log.Error("接收数据时发生错误: " + ex.Message);
                    if (!stopLinsten)
                    {
                        await Task.Delay(1000);//避免死循环
                    }
                   
                }
            }
        }



        /// <summary>
        /// Decodes a datagram as UTF-8 and turns "Hello, UDP!" into "Hello_udp". Only senders
        /// already in deviceIPlist get their text broadcast, on a pool thread. In scamtype 0 an
        /// unseen sender is added to the list and queued for announcement, so its first datagram
        /// only registers it and later datagrams are forwarded. Any other scamtype clears the list.
        /// </summary>
        private void ProcessReceivedData(byte[] data,IPEndPoint endpoint)
        {
            string receivedString = System.Text.Encoding.UTF8.GetString(data);

            if("Hello, UDP!"== receivedString)
            {
                receivedString = "Hello_udp";
            }

            string deviceip = endpoint.ToString().Split(":")[0];

            Log.Error($"收到IP:{deviceip}的数据：{receivedString}");

            if (!string.IsNullOrEmpty(deviceip) && deviceip != "0.0.0.0")
            {
                if (GlobalVars.deviceIPlist.IndexOf(deviceip) != -1)
                {
                    Task.Run(() =>
                    {
                        Log.Error("BroadcastMessage 出去:" + deviceip);
                        BroadcastMessage(receivedString, deviceip); //接收到消息后，发布消息
                    });
                }
                else
                {
                    Log.Error("GlobalVars.deviceIPlist没有找到：" + deviceip);
                }

                if (GlobalVars.scamtype == 0)
                {
                    // Locks are always taken in the order deviceIPlist, then udpMessagelist, here
                    // and in AcceptudpMessage.
                    lock (GlobalVars.deviceIPlist)
                    {
                        if (receivedString == "Hello_udp")
                        {
                            if (GlobalVars.deviceIPlist.IndexOf(deviceip) == -1)
                            {
                                udpMessage msg = new udpMessage();
                                msg.ip = deviceip;
                                msg.message = receivedString;
                                lock (udpMessagelist)
                                {

                                    GlobalVars.deviceIPlist.Add(deviceip); //查找列表添加

                                    udpMessagelist.Add(msg);
                                }

                            }

                        }
                        else
                        {
                            if (GlobalVars.deviceIPlist.IndexOf(deviceip) == -1)
                            {
                                GlobalVars.deviceIPlist.Add(deviceip); //添加列表

                                Log.Error("添加到GlobalVars.deviceIPlist ：" + deviceip);

                                udpMessage msg = new udpMessage();
                                msg.ip = deviceip;
                                msg.message = receivedString;
                                lock (udpMessagelist)
                                {

                                    udpMessagelist.Add(msg);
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
        /// Reads the bound port before CloseUdpClient nulls the field, waits 1 s while still
        /// holding _lockObject, then binds a new client on that port. A failure is logged and
        /// leaves udpClient null, which ends transmitUdpMessage.
        /// </summary>
        void RestartUdpClient()
        {
            Log.Error("RestartUdpClient");  
            lock (_lockObject)
            {
                // 关闭当前的 UDP 客户端
                try
                {
                    int port = ((IPEndPoint)udpClient.Client.LocalEndPoint).Port;

                    CloseUdpClient();

                    // 等待一段时间，确保资源释放
                    Thread.Sleep(1000);

                    udpClient = new UdpClient(port);

                }
                catch (Exception ex)
                {
                    Log.Error("重启UDP客户端失败: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sets the flag before closing, so receive loops that fail because of the close see
        /// stopLinsten and do not restart.
        /// </summary>
        public void Stop()
        {
            stopLinsten = true;
            CloseUdpClient();
        }

        /// <summary>
        /// Shuts down and closes the client under _lockObject. The return inside catch still runs
        /// finally, so even when Shutdown throws, the client is closed and the field becomes null.
        /// Calling it again when udpClient is already null does nothing.
        /// </summary>
        private void CloseUdpClient()
        {
            lock (_lockObject)
            {
                if (udpClient != null)
                {
                    try
                    {
                        udpClient.Client.Shutdown(SocketShutdown.Both);
                    }
                    catch
                    {
                        return;
                    }
                    finally
                    {
                        udpClient.Close();
                        udpClient = null;
                    }
                }
            }

        }


        /// <summary>
        /// Blocking receive loop used with createOL_UDPSocket2; each Receive happens while holding
        /// _lockObject. The sender and scamtype rules match ProcessReceivedData, but the "Hello,
        /// UDP!" text is not rewritten. An empty datagram ends the loop. Any exception, unless
        /// stopping, closes the client, waits 500 ms, and starts createudp, which binds the
        /// "SocketPort" port and uses ReceiveUDPLoop from then on.
        /// </summary>
        private void AcceptudpMessage()
        {
            try
            {
                // 循环接收数据报
                while (udpClient != null && !stopLinsten)
                {
                    lock (_lockObject)
                    {
                        byte[] data = udpClient.Receive(ref remoteEndPoint);
                        if (data.Length == 0)
                        {
                            return;
                        }
                        string receivedString = System.Text.Encoding.UTF8.GetString(data);
                        string deviceip = remoteEndPoint.ToString().Split(":")[0];

                        if (!string.IsNullOrEmpty(deviceip) && deviceip != "0.0.0.0")
                        {

                            if (GlobalVars.deviceIPlist.IndexOf(deviceip) != -1)
                            {
                                Task.Run(() =>
                                {
                                    BroadcastMessage(receivedString, deviceip); //接收到消息后，发布消息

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
                                            GlobalVars.deviceIPlist.Add(deviceip); //查找列表添加

                                            udpMessage msg = new udpMessage();
                                            msg.ip = deviceip;
                                            msg.message = receivedString;
                                            lock (udpMessagelist)
                                            {
                                                udpMessagelist.Add(msg);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        if (GlobalVars.deviceIPlist.IndexOf(deviceip) == -1)
                                        {
                                            GlobalVars.deviceIPlist.Add(deviceip); //添加列表

                                            udpMessage msg = new udpMessage();
                                            msg.ip = deviceip;
                                            msg.message = receivedString;
                                            lock (udpMessagelist)
                                            {
                                                udpMessagelist.Add(msg);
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
                    CloseUdpClient();
                    Thread.Sleep(500);
                    createudp();
                    MessageBox.Show("UDP通信异常");
                }

                Serilog.Log.Error("UDP通信异常:" + ex.ToString());
            }
            catch (Exception ex)
            {
                if (!stopLinsten)
                {
                    CloseUdpClient();
                    Thread.Sleep(500);
                    createudp();
                    MessageBox.Show("UDP通信异常"); //关闭客户连接也会非法异常而中断，直接关闭了
                }

                Serilog.Log.Error("UDP通信异常:" + ex.ToString());
            }

        }

        /// <summary>
        /// Accept loop for TCP mode. Each connection registers or announces the peer IP by the
        /// scamtype rule, reads at most 1024 bytes once, and replies "Hello!" only if something
        /// arrived. The using declaration closes the client at the end of each pass, so every
        /// connection handles a single exchange.
        /// </summary>
        private void AcceptTCPClients()
        {
            while (true)
            {
                try
                {
                    using var clientSocket = sock.Accept();
                    var ip = clientSocket.RemoteEndPoint.ToString();
                    if (ip != null && ip != "")
                    {
                        if (GlobalVars.scamtype == 0)
                        {
                            lock (GlobalVars.deviceIPlist)
                            {
                                if (GlobalVars.deviceIPlist.IndexOf(ip.Split(":")[0]) == -1)
                                {
                                    GlobalVars.deviceIPlist.Add(ip.Split(":")[0]); //查找列表添加
                                }

                                BroadcastIPMessage(ip.Split(":")[0]);
                            }
                        }
                        else
                        {
                            lock (GlobalVars.deviceIPlist)
                            {
                                GlobalVars.deviceIPlist.Clear();
                            }
                        }


                        // A message longer than 1024 bytes is cut off; only the first Receive is
                        // read.
                        byte[] buffer = new byte[1024];
                        int bytes = clientSocket.Receive(buffer);
                        if (bytes > 0)
                        {
                            string json = Encoding.UTF8.GetString(buffer, 0, bytes);
                            System.Console.WriteLine("Received Data: " + json);
                            string initialMessage = "Hello!";
                            byte[] initialData = Encoding.ASCII.GetBytes(initialMessage);
                            // 向客户端发送数据
                            clientSocket.Send(initialData);
                        }
                    }

                }
                catch (ArgumentNullException ane)
                {
                    Console.WriteLine("ArgumentNullException : {0}", ane.ToString());
                    Serilog.Log.Error(ane.ToString());
                }
                catch (SocketException se)
                {
                    Console.WriteLine("SocketException : {0}", se.ToString());
                    Serilog.Log.Error(se.ToString());
                }
                catch (Exception e)
                {
                    Console.WriteLine("Unexpected exception : {0}", e.ToString());
                    Serilog.Log.Error(e.ToString());
                }
            }
        }

        /// <summary>
        /// Stores an IPv4 address of this host in GlobalVars.localIP; with several adapters the
        /// last one listed wins, and with none the value stays as it was. Errors are logged.
        /// </summary>
        private void localIP()
        {         
            // 获取本机的主机名
            try
            {
                string hostName = Dns.GetHostName();

                // 获取本机的 IPv4 地址
                var ipHost = Dns.GetHostEntry(hostName);
                foreach (var ip in ipHost.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        GlobalVars.localIP = ip.ToString();
                    }
                }
            }catch(Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sets stopLinsten first so the background loops treat the socket errors caused by closing
        /// as a stop, not as a reason to restart, then shuts down and closes the TCP socket and the
        /// UDP client.
        /// </summary>
        private void FrmBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            stopLinsten = true;
            if (sock != null)
            {
                if (!sock.Connected)
                {
                    return;
                }

                try
                {
                    sock.Shutdown(SocketShutdown.Both);
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                }
                finally
                {
                    try
                    {
                        sock.Close();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.ToString());
                    }
                }
            }
            CloseUdpClient();
        }



        /// <summary>
        /// Runs once the window is visible: it clears stopLinsten, shows the running version in the
        /// footer, and starts the TCP or UDP listener named by "SocketType" (case-insensitive). Any
        /// other value starts nothing. A missing key or bad port is shown and logged. The silent
        /// update check runs last, so a slow update server does not delay the listener.
        /// </summary>
        private void FrmBase_Shown(object sender, EventArgs e)
        {
            stopLinsten = false;
            labelcampany.Text = "示例科技有限公司 @版权所有 V" + VELSANIA.DashCam.Comm.Public.Version;

            try
            {
                string sockettype = _configuration["SocketType"].ToString();
                if (sockettype.ToLower() == "tcp") //tcp连接
                {
                    createTCPSocket();
                }
                else if (sockettype.ToLower() == "udp") //udp连接
                {
                    createudp();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                Serilog.Log.Error(ex.ToString());
            }

            checkupdate(true);

        }

        /// <summary>
        /// Handler of the hidden btnNTK button; the factory name suggests one shared instance, and
        /// each click shows it centered.
        /// </summary>
        private void btnupdate_Click(object sender, EventArgs e)
        {
            var frm = ProductNTKThreeWifiAPTestForm.CreateSingleInstrance(_serviceProvider);
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.Show();
        }

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// Same find-or-open pattern for the release-notes window, except that a new one opens at
        /// normal size and only an existing window gets maximized.
        /// </summary>
        private void 更新说明ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int hwnd = FindWindow(null, "版本更新说明");
            if (hwnd == 0)
            {
                var renealManagerForm = VELSANIA.DashCam.about.FrmUpdate.CreateInstrance();
                renealManagerForm.StartPosition = FormStartPosition.CenterScreen;
                renealManagerForm.Text = "版本更新说明";
                renealManagerForm.Show();
            }
            else
            {
                ShowWindow(hwnd, 3);

                int topmost_flags = -2;
                int flags1 = 0x0001 | 0x0004; int flags2 = 0x0002;
                //SWP_NOSIZE| SWP_NOMOVE| SWP_NOZORDER
                SetWindowPos(hwnd, topmost_flags, 0, 0, 0, 0, flags2 | flags1);
            }
        }


    }
}
