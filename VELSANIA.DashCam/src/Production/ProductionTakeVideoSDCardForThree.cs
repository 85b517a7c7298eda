/*
 * A WinForms production-test dialog talks to a dashcam over HTTP: it puts the camera into playback
 * mode, fetches its list of recorded files, shows a thumbnail tile for each file and loops one
 * file through LibVLC, then takes the operator's pass or fail verdict. The chip model passed to
 * the constructor selects one of three command sets and list parsers: an XML list (1), a JSON list
 * (2), or a key=value text reply (3), and model 3 records a clip first. On Shown, a timer creates
 * the player on the UI thread, a second timer counts down ListenKey seconds before showing the
 * verdict buttons, and a background task sends the device commands and hands tile building back to
 * the UI thread. The verdict comes from the buttons, F-keys or button strings passed to
 * ReceiveMessage. FormClosing sends the mode-exit command and releases the player.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using LibVLCSharp.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using Serilog;
using DateTime = System.DateTime;
using Type = System.Type;

namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// As an IMessageReceiver, the form receives button strings through ReceiveMessage and maps
    /// them onto the same pass and fail buttons the operator can click.
    /// </summary>
    public class ProductionTakeVideoSDCardForThree : Form, IMessageReceiver
    {
        /// <summary>
        /// Set only on the callback path of the verdict buttons, where the form closes itself
        /// instead of assigning DialogResult. Callers that registered a callback read the verdict
        /// here.
        /// </summary>
        public DialogResult FormResult;
        /// <summary>
        /// Filled on the background task by the parser that matches chipmodel, then read inside
        /// UI-thread delegates. It is null when the request or the parse fails, and then no tiles
        /// are built.
        /// </summary>
        private List<FileModel> FileList;
        /// <summary>
        /// ListenKey supplies the countdown in seconds and, for model 3, the recording length. A
        /// Param3 of "2" requires both a front and a rear file in the model-3 list.
        /// </summary>
        private SolutionCmdModel myCmd;
        private string IP;
        /// <summary>
        /// libVLC and mp are created together by initVLC or by showRTSPvideo, whichever runs first,
        /// and both are disposed and nulled in FormClosing.
        /// </summary>
        LibVLC libVLC;
        MediaPlayer mp;
        /// <summary>
        /// The countdown timer. It stops itself and is set to null once the count passes zero.
        /// </summary>
        System.Threading.Timer t3 = null;
        /// <summary>
        /// Seconds left in the countdown, lowered by one on each tick of t3.
        /// </summary>
        int leavetime = 0;
        /// <summary>
        /// Set at the start of FormClosing so that later timer ticks stop posting UI updates to a
        /// closing form.
        /// </summary>
        bool closed = false;

        /// <summary>
        /// When set, the verdict buttons close the form and invoke this with an empty string. When
        /// it is null, they only assign DialogResult.
        /// </summary>
        private Action<string>? _callback;
        /// <summary>
        /// 設置回調函數
        /// </summary>
        /// <param name="callback"></param>
        public void SetCallback(Action<string> callback)
        {
            this._callback = callback;
        }

        /// <summary>
        /// The last URL given to showRTSPvideo. Mp_EndReached replays it, which makes playback
        /// loop.
        /// </summary>
        private string currentMediaUrl;
        /// <summary>
        /// Selects the command set: 1, 2 or 3. Any other value sends no device commands, builds no
        /// tiles and plays nothing on double-click.
        /// </summary>
        private int chipmodel = 1;
        /// <summary>
        /// okkeystr and nokeystr are public so the caller can set them before messages arrive.
        /// ReceiveMessage compares them exactly against the incoming string, and okkeystr is
        /// checked first.
        /// </summary>
        public string okkeystr = "";
        public string nokeystr = "";

        private IContainer components = null;
        private LibVLCSharp.WinForms.VideoView videoView1;
        private Panel Clientpanel;
        private Button button2;
        private Panel toppanel;
        private Label labelfilename;
        private Button btnrtspOK;
        private Button btnrtspNo;
        private FlowLayoutPanel flowLayoutPanel1;
        private SplitContainer splitContainer1;
        private Label label2;

        /// <summary>
        /// Only stores its arguments. No request reaches the device until the Shown handler runs.
        /// </summary>
        public ProductionTakeVideoSDCardForThree(int Chipmodel, string ip, SolutionCmdModel cmdModel)
        {
            InitializeComponent();
            chipmodel = Chipmodel;
            myCmd = cmdModel;
            IP = ip;
        }
        /// <summary>
        /// Runs on a thread-pool thread once a second. With ListenKey "5", the first five ticks
        /// show 4, 3, 2, 1 and 0, and the sixth tick reaches -1, shows both verdict buttons and
        /// stops the timer, about six seconds after Shown.
        /// </summary>
        private void leaveCallback(object o)
        {
            // 计算剩余时间  
            leavetime--;
            // The timer stops on the tick that reaches -1, so this branch runs once.
            if (leavetime == -1)
            {
                // BeginInvoke throws when the window handle does not exist, and closed keeps ticks
                // from posting to a form that is shutting down.
                if (!closed && this.IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        this.btnrtspNo.Visible = true;
                        this.btnrtspOK.Visible = true;
                    }));

                if (t3 != null)
                {
                    // Change(-1, -1) cancels any further scheduling before the timer is disposed,
                    // and the field is cleared so no other code touches a disposed timer.
                    t3.Change(-1, -1);
                    t3.Dispose();
                    t3 = null;
                }

            }
            else
            {
                if (!closed && this.IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (label2 != null)
                        {
                            // The lambda reads leavetime when it runs on the UI thread, not when
                            // it is posted, so a delayed post can show a later value.
                            label2.Text = "录像倒计时：" + leavetime.ToString();

                        }

                    }));
            }
        }

        /// <summary>
        /// Sends a GET to httpip + httpcmd with a 15 s timeout and reduces the reply to "1" or "0".
        /// fetchType "0" reads an XML reply and fetchType "1" reads a line-based key=value reply.
        /// Any other fetchType (this form passes "2" and "") reads the body and returns "0". Any
        /// exception is logged and returns "0". Every call in this form ignores the result, so only
        /// the side effect of the request matters here.
        /// </summary>
        private string SendCMD(string httpip, string httpcmd, string cmdKey, string cmdValue, string fetchType)
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                httpWebRequest.Timeout = 15000;
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream());
                string textInfo = streamReader.ReadToEnd();
                httpWebResponse.Close();
                if (textInfo != null)
                {
                    // The reply is cut just after the first </Function> before parsing. If the
                    // marker is absent, IndexOf returns -1 and length becomes 10, so only the
                    // first 10 characters are kept.
                    if (fetchType == "0")//xml格式获取
                    {
                        string substr = "</Function>"; //字符串到哪截取
                        int length = textInfo.IndexOf(substr) + substr.Length;
                        textInfo = textInfo.Substring(0, length); //截取指定字段之前的字符串

                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(textInfo);
                        // An empty cmdKey in XML mode skips the lookup and falls through to the
                        // final "0".
                        if (cmdKey != "")
                        {
                            string cmdKeypath = "Function/" + cmdKey;
                            XmlNode xmlnode = xmlDoc.SelectSingleNode(cmdKeypath);
                            if (xmlnode != null)
                            {
                                if (xmlnode.InnerText.ToString() == cmdValue)
                                {
                                    return "1"; //说明之前录影过
                                }
                                else
                                {
                                    return "0"; //说明之前没有开启过录影
                                }
                            }
                            else
                            {
                                return "0";
                            }
                        }
                    }
                    else if (fetchType == "1")//standard格式获取
                    {
                        // An empty expected value counts as a match without inspecting the body.
                        if (String.IsNullOrEmpty(cmdValue))
                        {
                            return "1";
                        }
                        if (textInfo == cmdValue)
                        {
                            return "1";
                        }
                        // The first line whose upper-cased text contains cmdKey decides the
                        // result, and later lines are never checked. The value is the text between
                        // the first and second '=' of that line.
                        string[] infolist = textInfo.Split("\n");
                        foreach (string info in infolist)
                        {
                            if (info.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                                // ">" means greater than or equal. For the line "level=12" and
                                // cmdValue ">10", 12 >= 10 returns "1". A value that is not a
                                // number throws, and the catch returns "0".
                                if (cmdValue.Substring(0, 1) == ">")
                                {
                                    if (Convert.ToDecimal(info.Split("=")[1].Trim()) >= Convert.ToDecimal(cmdValue.Substring(1, cmdValue.Length - 1)))
                                    {
                                        return "1";
                                    }
                                    return "0";
                                }
                                else if (cmdValue.Substring(0, 1) == "<")
                                {
                                    // "<" means less than or equal, with the same numeric parsing
                                    // as above.
                                    if (Convert.ToDecimal(info.Split("=")[1].Trim()) <= Convert.ToDecimal(cmdValue.Substring(1, cmdValue.Length - 1)))
                                    {
                                        return "1";
                                    }
                                    return "0";
                                }
                                else if (cmdValue.Substring(0, 1) == "{")
                                {
                                    // "{a,b}" drops the braces and requires every comma-separated
                                    // item to appear somewhere in the whole line. For "{720,30}"
                                    // and the line "res=1280x720,30fps", both items are present,
                                    // so the result is "1".
                                    string[] strs = cmdValue.Substring(1, cmdValue.Length - 2).Split(',');
                                    bool yescmdvalue = true;
                                    for (int i = 0; i < strs.Count(); i++)
                                    {
                                        yescmdvalue = yescmdvalue && info.Contains(strs[i]);
                                    }
                                    if (yescmdvalue)
                                    {
                                        return "1";
                                    }
                                    return "0";
                                }
                                else
                                {
                                    // Without an operator prefix, the trimmed value must equal
                                    // cmdValue exactly, case-sensitively.
                                    if (info.Split("=")[1].Trim() == cmdValue)
                                    {
                                        return "1";
                                    }
                                    return "0"; //说明之前没有开启过录影
                                }
                            }
                        }
                        return "0";
                    }
                }
                return "0";
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return "0";
            }
        }

        /// <summary>
        /// Fetches the XML list with a 15 s timeout, cuts it after the first &lt;/LIST&gt;, and
        /// maps the File child of each LIST/ALLFile into a FileModel. Any missing element or parse
        /// error makes the catch return null for the whole list, so no partial list is returned.
        /// </summary>
        private List<FileModel> NTKGetFilelist(string httpip, string httpcmd)
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                httpWebRequest.Timeout = 15000;
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream());
                string textInfo = streamReader.ReadToEnd();
                httpWebResponse.Close();
                if (textInfo != null)
                {

                    List<FileModel> filelist = new List<FileModel>();
                    string substr = "</LIST>"; //字符串到哪截取
                    int length = textInfo.IndexOf(substr) + substr.Length;
                    textInfo = textInfo.Substring(0, length); //截取指定字段之前的字符串

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(textInfo);
                    string cmdKeypath = "LIST/ALLFile";
                    XmlNodeList listnodes = xmlDoc.SelectNodes(cmdKeypath);
                    for (int i = 0; i < listnodes.Count; i++)
                    {
                        var node = listnodes[i].SelectSingleNode("File");
                        FileModel model = new FileModel();
                        model.NAME = node["NAME"].InnerText;
                        // FPATH is later appended to the base URL after a '/'. Replace removes
                        // every "A:\" in the path, so "A:\dir\clip.mp4" becomes "dir\clip.mp4"
                        // with its backslashes kept.
                        model.FPATH = node["FPATH"].InnerText.Replace("A:\\", "");
                        model.SIZE = node["SIZE"].InnerText;
                        model.TIME = node["TIME"].InnerText;
                        model.TIMECODE = node["TIMECODE"].InnerText;
                        model.ATTR = node["ATTR"].InnerText;
                        filelist.Add(model);
                    }
                    return filelist;
                }
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return null;
            }
        }
        /// <summary>
        /// Fetches the JSON list with a 30 s timeout. A root without "info" returns null. Only the
        /// first element of the info array is read, and its "files" array gives one FileModel per
        /// entry. An empty info array throws, and the catch returns null.
        /// </summary>
        private List<FileModel> YZGetFilelist(string httpip, string httpcmd)
        {
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                httpWebRequest.Timeout = 30000;
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream());
                string textInfo = streamReader.ReadToEnd();
                httpWebResponse.Close();
                if (textInfo != null)
                {
                    var jo = (JObject)JsonConvert.DeserializeObject(textInfo);
                    if (!jo.ContainsKey("info"))
                    {
                        return null;
                    }
                    var jarrinfo = (JArray)JsonConvert.DeserializeObject(jo["info"].ToString());
                    jo = (JObject)JsonConvert.DeserializeObject(jarrinfo[0].ToString());
                    var jarrfiles = (JArray)JsonConvert.DeserializeObject(jo["files"].ToString());
                    List<FileModel> filelist = new List<FileModel>();
                    for (int j = 0; j < jarrfiles.Count; j++)
                    {
                        FileModel model = new FileModel();
                        // NAME keeps only the last path segment for display, and FPATH keeps the
                        // full name for the thumbnail and playback URLs.
                        model.NAME = Path.GetFileName(jarrfiles[j]["name"].ToString());
                        model.FPATH = jarrfiles[j]["name"].ToString();

                        model.SIZE = jarrfiles[j]["size"].ToString();
                        model.TIME = jarrfiles[j]["createtimestr"].ToString();
                        model.TIMECODE = jarrfiles[j]["createtime"].ToString();
                        model.ATTR = jarrfiles[j]["type"].ToString();
                        filelist.Add(model);
                    }
                    return filelist;
                }
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads only the third line of the reply, as space-separated key=value tokens. A token
        /// with key F or R becomes an entry that has only NAME set, and bf or br records which of
        /// the two appeared. For "F=a.mp4 R=b.mp4", the result is two entries with both flags true.
        /// A token with more than one '=' does not split into two parts and is skipped.
        /// </summary>
        private List<FileModel> OLMstarGetFilelist(string httpip, string httpcmd)
        {
            bool bf = false;//是否有前录影视频文件
            bool br = false;//是否有后录影视频文件

            List<FileModel> filelist = new List<FileModel>();
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                httpWebRequest.Timeout = 30000;
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream());
                string textInfo = streamReader.ReadToEnd();
                httpWebResponse.Close();
                if (textInfo != null)
                {
                    string[] textlines = textInfo.Split("\n");
                    // A reply with fewer than three lines yields an empty list, but the
                    // two-channel check below still runs on it.
                    if (textlines.Count() >= 3)
                    {
                        if (textlines[2].Contains("="))
                        {
                            string[] data_ = textlines[2].Split(" ");
                            for (int i = 0; i < data_.Count(); i++)
                            {
                                string[] keyvalue_ = data_[i].Split("=");
                                if (keyvalue_.Count() == 2)
                                {
                                    if (keyvalue_[0] == "F")
                                    {
                                        FileModel model = new FileModel();
                                        model.NAME = keyvalue_[1].ToString();
                                        filelist.Add(model);
                                        bf = true;
                                    }
                                    else if (keyvalue_[0] == "R")
                                    {
                                        FileModel model = new FileModel();
                                        model.NAME = keyvalue_[1].ToString();
                                        filelist.Add(model);
                                        br = true;
                                    }

                                }
                            }
                        }
                    }
                    // When two channels are required and either the front or the rear file is
                    // missing, the test is failed here. The pass button is hidden and the fail
                    // button is clicked for the operator.
                    if (myCmd.Param3 == "2")//是否有2路视频
                    {
                        if ((!bf) || (!br))
                        {
                            if (this.IsHandleCreated)
                            {
                                // When called from the background task in the Shown handler,
                                // Invoke blocks that task until the delegate finishes. The
                                // delegate's Thread.Sleep runs on the UI thread, so the form does
                                // not repaint for those 2 s before the click.
                                if (this.InvokeRequired)
                                {
                                    this.Invoke(new Action(() =>
                                    {
                                        this.btnrtspOK.Visible = false;
                                        this.btnrtspNo.Visible = true;
                                        this.label2.Text = "没有两路视频，测试失败!";
                                        AutoClosingMessageBox.Show("没有两路视频，测试失败!", "提示", 3000);
                                        Thread.Sleep(2000);
                                        // The fail button was just made visible, so the click goes
                                        // through as long as the button is enabled.
                                        if (this.btnrtspNo.Enabled && this.btnrtspNo.Visible)
                                        {
                                            btnrtspNo.PerformClick();
                                        }
                                    }));
                                }
                                else
                                {
                                    this.btnrtspOK.Visible = false;
                                    this.btnrtspNo.Visible = true;
                                    this.label2.Text = "没有两路视频，测试失败!";
                                    AutoClosingMessageBox.Show("没有两路视频，测试失败!", "提示", 3000);
                                    Thread.Sleep(2000);
                                    if (this.btnrtspNo.Enabled && this.btnrtspNo.Visible)
                                    {
                                        btnrtspNo.PerformClick();
                                    }
                                }
                            }
                        }
                    }
                    return filelist;
                }
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Callers in this form reach it on the UI thread, which the videoView1 assignment
        /// requires. As an async void method, it returns to its caller at the first await, and
        /// exceptions from the Uri or Parse are not passed back. The player is created here if
        /// initVLC has not created it yet.
        /// </summary>
        private async void showRTSPvideo(string url)
        {
            if (libVLC == null)
            {
                libVLC = new LibVLC(enableDebugLogs: false);
                mp = new MediaPlayer(libVLC);

                // 设置音量
                mp.Volume = 100;

                // 将MediaPlayer与VideoView关联
                videoView1.MediaPlayer = mp;

                // 注册事件处理
                mp.TimeChanged += Mp_TimeChanged;
                mp.EndReached += Mp_EndReached;
            }

            // 存储当前视频URL
            currentMediaUrl = url;

            // 创建媒体对象
            Media media = new Media(libVLC, new Uri(url));
            // This per-media option asks LibVLC to carry RTSP over TCP when the URL is an RTSP
            // stream.
            media.AddOption(":rtsp-tcp");
            // Parse completes before Play so that media metadata such as Duration is filled in.
            // Duration is in milliseconds, so it is divided by 1000.
            await media.Parse();

            // 获取视频长度（秒）
            long videoLength = media.Duration / 1000;

            // 播放视频
            mp.Play(media);

            // 更新提示标签
            this.BeginInvoke((MethodInvoker)delegate
            {
                label2.Text = "正在循环播放视频文件";
                label2.Visible = true;
            });
        }
        /// <summary>
        /// LibVLC raises this event on its own thread, and stopping or starting the player from
        /// inside a LibVLC event callback is not supported. Posting through BeginInvoke moves the
        /// restart to the UI thread, where the same URL is played again, so playback loops.
        /// </summary>
        private void Mp_EndReached(object sender, EventArgs e)
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    // 停止当前播放
                    if (mp.IsPlaying)
                    {
                        mp.Stop();
                    }

                    // 重新播放相同视频
                    if (!string.IsNullOrEmpty(currentMediaUrl))
                    {
                        showRTSPvideo(currentMediaUrl);
                    }
                });
            }
        }
        private void Mp_TimeChanged(object sender, MediaPlayerTimeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Timer callback that posts player creation to the UI thread. It disposes its own timer
        /// after the first tick, so the 30 s period set in Shown never fires. If the handle does
        /// not exist yet, the timer is still disposed and the player is left for showRTSPvideo to
        /// create.
        /// </summary>
        private void initVLC(object o)
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    // Core.Initialize loads LibVLC's native libraries, and the designer check
                    // keeps that from happening at design time.
                    if (!DesignMode)
                        LibVLCSharp.Shared.Core.Initialize();
                    if (libVLC == null)
                    {
                        libVLC = new LibVLC(enableDebugLogs: false);
                        mp = new MediaPlayer(libVLC);
                        videoView1.MediaPlayer = mp;
                        mp.Volume = 100;
                        mp.TimeChanged += Mp_TimeChanged;
                        mp.EndReached += Mp_EndReached;
                    }
                });
            }
            (o as System.Threading.Timer).Dispose();
            o = null;
        }

        /// <summary>
        /// Parses the countdown, starts both timers, then awaits a background task that sends the
        /// chip-specific commands, fetches the list and posts tile building to the UI thread. The
        /// handler returns to the message loop at the await, so the form stays responsive while the
        /// blocking HTTP calls run.
        /// </summary>
        private async void ProductionTakeVideoSDCardForThree_Shown(object sender, EventArgs e)
        {
            labelfilename.Text = "";
            labelfilename.BackColor = Color.Transparent;
            System.Threading.Timer t = new System.Threading.Timer(new TimerCallback(initVLC));
            t.Change(1000, 30000);
            try
            {
                // A ListenKey that is null or not an integer lands in the catch and falls back to
                // 3 seconds.
                leavetime = int.Parse(myCmd.ListenKey.Trim());
            }
            catch (Exception ex)
            {
                leavetime = 3;
                Log.Error(ex.Message);
                Console.WriteLine(ex);

            }
            t3 = new(new TimerCallback(leaveCallback));
            // The first tick comes after 1 s and then one each second, which matches the countdown
            // arithmetic in leaveCallback.
            t3.Change(1000, 1000);

            await Task.Run(async () =>
            {
                // Model 1 sends a fixed sequence of commands with fixed pauses and ignores each
                // reply, so only their order and spacing matter. The file list is requested after
                // the playback-mode command.
                if (chipmodel == 1)
                {
                    SendCMD(IP, "/?custom=1&cmd=2001&par=0", "Status", "0", "0");
                    await Task.Delay(100);
                    SendCMD(IP, "/?custom=1&cmd=4004", "Status", "0", "0");
                    await Task.Delay(100);
                    SendCMD(IP, "/?custom=1&cmd=2001&par=1", "Status", "0", "0");
                    await Task.Delay(2500);
                    SendCMD(IP, "/?custom=1&cmd=2001&par=0", "Status", "0", "0");
                    await Task.Delay(100);
                    SendCMD(IP, "/?custom=1&cmd=3001&par=2", "Status", "0", "0"); //进入回放模式
                    await Task.Delay(100);

                    FileList = NTKGetFilelist(IP, "/?custom=1&cmd=3015");
                    if (FileList != null)
                    {
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke((MethodInvoker)delegate
                            {
                                // Tiles are added from the last list entry to the first, so the
                                // device's last file becomes the first tile. The first iteration
                                // (i == Count - 1) also starts its playback.
                                for (int i = FileList.Count - 1; i >= 0; i--)
                                {
                                    Panel panel = new Panel();
                                    panel.Width = 384;
                                    panel.Height = 276;

                                    PictureBox pb = new PictureBox();
                                    pb.Dock = DockStyle.Top;
                                    pb.LoadCompleted += pictureBox1_LoadCompleted;
                                    pb.DoubleClick += FileButton_DoubleClick;
                                    pb.Width = 384;
                                    pb.Height = 216;
                                    pb.UseWaitCursor = true;
                                    pb.WaitOnLoad = false;
                                    pb.Tag = FileList[i].FPATH;
                                    // The thumbnail loads asynchronously from IP/FPATH with the
                                    // thumbnail query appended. The wait cursor stays on until
                                    // LoadCompleted fires.
                                    pb.LoadAsync(IP + "/" + FileList[i].FPATH + "?custom=1&cmd=4001");
                                    pb.SizeMode = PictureBoxSizeMode.CenterImage;
                                    panel.Controls.Add(pb);

                                    Label label = new Label();
                                    label.Dock = DockStyle.Bottom;
                                    label.Width = 384;
                                    label.Height = 50;
                                    label.BackColor = Color.Transparent;
                                    label.Location = new Point(0, 236);
                                    label.ForeColor = Color.Black;
                                    label.TextAlign = ContentAlignment.MiddleCenter;
                                    // SIZE is read as bytes and shown in MB to one decimal, so
                                    // "52428800" shows as "50M". float.Parse uses the current
                                    // culture, and a SIZE it rejects throws inside this UI
                                    // delegate, which ends the remaining tiles.
                                    label.Text = FileList[i].TIME + "    " + Math.Round((float.Parse(FileList[i].SIZE) / 1024.0 / 1024.0), 1).ToString() + "M";
                                    panel.Controls.Add(label);


                                    flowLayoutPanel1.Controls.Add(panel);


                                    if (i == FileList.Count - 1)//显示最后一个视频
                                    {
                                        label2.Text = "正在循环播放视频文件";
                                        this.labelfilename.TextAlign = ContentAlignment.MiddleCenter;
                                        labelfilename.Text = FileList[i].FPATH;
                                        if (chipmodel == 1)
                                        {
                                            showRTSPvideo(IP + "/" + FileList[i].FPATH);
                                        }
                                    }


                                }
                            });
                        }
                    }
                }
                else if (chipmodel == 2)
                {
                    // The model-2 reply is ignored like the others. The 500 ms pause separates
                    // entering playback from requesting the list.
                    SendCMD(IP, "/app/playback?param=enter", "info", "success", "2");//進入回放模式
                    await Task.Delay(500);
                    FileList = YZGetFilelist(IP, "/app/getfilelist");//获取列表
                    if (FileList != null)
                    {
                        // The tiles are built on the UI thread one at a time, and this branch
                        // starts no playback.
                        for (int i = FileList.Count - 1; i >= 0; i--)
                        {
                            // The handle check guards only the Invoke. Invoke blocks the loop
                            // until each tile is added, and the 100 ms delay then spaces out the
                            // tiles.
                            if (this.IsHandleCreated)
                            this.Invoke((MethodInvoker)delegate
                            {
                            Panel panel = new Panel();
                            panel.Width = 384;
                            panel.Height = 276;

                            PictureBox pb = new PictureBox();
                            pb.Dock = DockStyle.Top;
                            pb.LoadCompleted += pictureBox1_LoadCompleted;
                            pb.DoubleClick += FileButton_DoubleClick;
                            pb.Width = 384;
                            pb.Height = 216;
                            pb.UseWaitCursor = true;
                            pb.WaitOnLoad = false;
                            pb.Tag = FileList[i].FPATH;
                            // The thumbnail is requested by passing the full FPATH as the file
                            // query value, unescaped.
                            pb.LoadAsync(IP + "/app/getthumbnail?file=" + FileList[i].FPATH);
                            pb.SizeMode = PictureBoxSizeMode.CenterImage;
                            panel.Controls.Add(pb);

                            Label label = new Label();
                            label.Dock = DockStyle.Bottom;
                            label.Width = 384;
                            label.Height = 30;
                            label.BackColor = Color.Transparent;
                            label.Location = new Point(0, 226);
                            label.ForeColor = Color.Black;
                            label.TextAlign = ContentAlignment.TopLeft;
                            // SIZE is divided by 1024 once before the "M" suffix, so "20480" shows
                            // as "20M".
                            label.Text = FileList[i].NAME + "    " + Math.Round(float.Parse(FileList[i].SIZE) / 1024.0, 1).ToString() + "M";
                            panel.Controls.Add(label);

                            flowLayoutPanel1.Controls.Add(panel);
                            });
                            await Task.Delay(100);
                        }

                    }
                }
                else if (chipmodel == 3)
                {
                    // Model 3 first turns G-Sensor off, then stops, starts and stops recording
                    // before it enters playback. Only after that is the list requested, and this
                    // model's list comes from the text parser.
                    SendCMD(IP, "/cgi-bin/Config.cgi?action=set&property=GSensor&value=OFF", "", "", "");//关闭G-Sensor
                    await Task.Delay(300);
                    SendCMD(IP, "/cgi-bin/Config.cgi?action=set&property=Video&value=recordoff", "", "", "");
                    await Task.Delay(300);
                    SendCMD(IP, "/cgi-bin/Config.cgi?action=set&property=Video&value=recordon", "", "", "");//开启录像
                    // The camera is given ListenKey seconds of recording before recording is
                    // stopped. A ListenKey that fails to parse falls back to 3, as in the
                    // countdown above.
                    await Task.Delay((int.TryParse(myCmd.ListenKey.Trim(), out int recSeconds) ? recSeconds : 3) * 1000);//等待录影完成
                    SendCMD(IP, "/cgi-bin/Config.cgi?action=set&property=Video&value=recordoff", "", "", "");//關閉錄像
                    await Task.Delay(300);
                    SendCMD(IP, "/cgi-bin/Config.cgi?action=set&property=Playback&value=enter", "", "", "");//進入全畫面的播放模式，一定要進入全畫面模式才能獲取到錄像的文件列表
                    await Task.Delay(100);
                    // The model-3 parser fills only NAME, so NAME serves as both the tile Tag and
                    // the playback path below.
                    FileList = OLMstarGetFilelist(IP, "/cgi-bin/Config.cgi?action=get&property=recpath");
                    if (FileList != null)
                    {
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke((MethodInvoker)delegate
                            {
                                for (int i = FileList.Count - 1; i >= 0; i--)
                                {
                                    Panel panel = new Panel();
                                    panel.Width = 384;
                                    panel.Height = 276;

                                    PictureBox pb = new PictureBox();
                                    pb.Dock = DockStyle.Top;
                                    pb.LoadCompleted += pictureBox1_LoadCompleted;
                                    pb.DoubleClick += FileButton_DoubleClick;
                                    pb.Width = 384;
                                    pb.Height = 216;
                                    pb.UseWaitCursor = true;
                                    pb.WaitOnLoad = false;
                                    pb.Tag = FileList[i].NAME;
                                    // Thumbnails for this model come from the /thumb/ folder under
                                    // the same name as the recording.
                                    pb.LoadAsync(IP + "/thumb/" + FileList[i].NAME);
                                    pb.SizeMode = PictureBoxSizeMode.CenterImage;
                                    panel.Controls.Add(pb);

                                    Label label = new Label();
                                    label.Dock = DockStyle.Bottom;
                                    label.Width = 384;
                                    label.Height = 30;
                                    label.BackColor = Color.Transparent;
                                    label.Location = new Point(0, 226);
                                    label.ForeColor = Color.Black;
                                    label.TextAlign = ContentAlignment.TopLeft;
                                    // The label shows only the last path segment of NAME, while
                                    // the Tag keeps the full value for playback.
                                    label.Text = Path.GetFileName(FileList[i].NAME);
                                    panel.Controls.Add(label);

                                    flowLayoutPanel1.Controls.Add(panel);

                                    if (i == FileList.Count - 1)
                                    {
                                        label2.Text = "正在循环播放视频文件";
                                        this.labelfilename.TextAlign = ContentAlignment.MiddleCenter;
                                        labelfilename.Text = FileList[i].NAME;
                                        showRTSPvideo(IP + "/" + FileList[i].NAME);
                                    }


                                }
                            });
                        }
                    }
                }
            });
        }
        /// <summary>
        /// LoadCompleted fires whether the image loaded, failed or was cancelled, so the wait
        /// cursor is cleared in all three cases.
        /// </summary>
        private void pictureBox1_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            (sender as PictureBox).UseWaitCursor = false;
        }
        /// <summary>
        /// The Tag holds FPATH for models 1 and 2 and NAME for model 3, and every model builds the
        /// same IP + "/" + Tag URL. For any other chipmodel the labels still update but nothing
        /// plays. A null Tag gives a URL ending in "/".
        /// </summary>
        private void FileButton_DoubleClick(object sender, EventArgs e)
        {

            labelfilename.Text = (sender as PictureBox).Tag?.ToString() ?? "";
            labelfilename.Width = videoView1.Width;
            label2.Text = "正在循环播放视频文件";
            this.labelfilename.TextAlign = ContentAlignment.MiddleCenter;
            if (chipmodel == 1)
            {
                showRTSPvideo(IP + "/" + (sender as PictureBox).Tag?.ToString());
            }
            else if (chipmodel == 2)
            {
                showRTSPvideo(IP + "/" + (sender as PictureBox).Tag?.ToString());
            }
            else if (chipmodel == 3)
            {
                showRTSPvideo(IP + "/" + (sender as PictureBox).Tag?.ToString());
            }
        }

        /// <summary>
        /// On the callback path, Close raises FormClosing synchronously, and that handler sends the
        /// mode-exit command before its first await. The callback therefore runs after the camera
        /// has been told to leave playback. Without a callback, assigning DialogResult ends a form
        /// shown with ShowDialog.
        /// </summary>
        private void btnrtspOK_Click(object sender, EventArgs e)
        {
            if (_callback != null)
            {
                this.FormResult = DialogResult.OK;
                this.Close();
                _callback?.Invoke("");
            }
            else
            {
                DialogResult = DialogResult.OK;
            }

        }

        /// <summary>
        /// Mirrors the pass handler with DialogResult.No. It is also the button that keys, device
        /// messages and the model-3 two-channel check press to record a failure.
        /// </summary>
        private void btnrtspNo_Click(object sender, EventArgs e)
        {
            if (_callback != null)
            {
                this.FormResult = DialogResult.No;
                this.Close();
                _callback?.Invoke("");
            }
            else
            {
                DialogResult = DialogResult.No;
            }
        }

        private void ProductionTakeVideoSDCardForThree_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Sets closed first so that countdown ticks stop posting to the UI, then sends the chip's
        /// exit command synchronously on the UI thread, which can take up to the 15 s request
        /// timeout. Player teardown then runs on the thread pool, and because the handler is async
        /// void, closing continues without waiting for it.
        /// </summary>
        private async void ProductionTakeVideoSDCardForThree_FormClosing(object sender, FormClosingEventArgs e)
        {
            closed = true;
            label2.Text = "正在关闭...";
            if (chipmodel == 1)//进入待机模式
            {
                SendCMD(IP, "/?custom=1&cmd=3001&par=1", "Status", "0",
                   "0");
            }
            else if (chipmodel == 2)
            {
                SendCMD(IP, "/app/playback?param=exit", "info", "success", "2");//退出录影回放模式
            }
            else if (chipmodel == 3)
            {
                SendCMD(IP, "/cgi-bin/Config.cgi?action=set&property=Playback&value=exit", "", "", "");//離開全螢幕的播放模式，有回到只有錄影畫面的預覽模式
            }

            await Task.Run(async () =>
            {
                // libVLC is released inside the mp check because both are always created together,
                // so they are non-null together.
                if (mp != null)
                {
                    // 停止播放
                    if (mp.IsPlaying)
                        mp.Stop();

                    //释放
                    mp.Dispose();
                    //设置为空
                    mp = null;
                    // 释放资源
                    if (libVLC != null)
                    {
                        libVLC.Dispose();
                        libVLC = null;
                    }
                }
            });
        }

        /// <summary>
        /// KeyPreview is on, so these keys reach the form whichever control has focus. F4 or F5
        /// passes and F1 or F2 fails, but only once the buttons are visible: after the countdown
        /// ends, or after a model-3 failure has shown the fail button.
        /// </summary>
        private void ProductionTakeVideoSDCardForThree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.F5)
            {
                if (btnrtspOK.Enabled && btnrtspOK.Visible)
                {
                    btnrtspOK.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F1 || e.KeyCode == Keys.F2)
            {
                if (btnrtspNo.Enabled && btnrtspNo.Visible)
                {
                    btnrtspNo.PerformClick();
                }
            }
        }

        public async void ReceiveIPMessage(string ip)
        {

        }
        /// <summary>
        /// A message is handled only when fromip appears inside IP, the URL prefix used for
        /// requests. Model 1 takes the button string from the Function/String node of an XML
        /// message and logs and drops messages that are not XML. Models 2 and 3 compare the raw
        /// message. The click is posted to the UI thread and checks only that the button is
        /// enabled.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
            if (IP.Contains(fromip))
            {
                if (chipmodel == 1)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    try
                    {
                        xmlDoc.LoadXml(message);
                    }
                    catch (XmlException ex)
                    {
                        Log.Error(ex.Message);
                        return;
                    }
                    string cfgpath = "Function/String";
                    XmlNode xmlnode = xmlDoc.SelectSingleNode(cfgpath);
                    if (xmlnode != null)
                    {
                        string buttoninfo = xmlnode.InnerText.ToString();

                        if (buttoninfo == okkeystr)
                        {
                            this.BeginInvoke((MethodInvoker)delegate
                            {
                                if (this.btnrtspOK.Enabled)
                                {
                                    btnrtspOK.PerformClick();
                                }
                            });
                        }
                        else if (buttoninfo == nokeystr)
                        {
                            this.BeginInvoke((MethodInvoker)delegate
                            {
                                if (this.btnrtspNo.Enabled)
                                {
                                    btnrtspNo.PerformClick();
                                }
                            });
                        }
                    }
                }
                else if (chipmodel == 2)
                {
                    string buttoninfo = message;
                    if (buttoninfo == okkeystr)
                    {
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            if (this.btnrtspOK.Enabled)
                            {
                                btnrtspOK.PerformClick();
                            }
                        });
                    }
                    else if (buttoninfo == nokeystr)
                    {
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            if (this.btnrtspNo.Enabled)
                            {
                                btnrtspNo.PerformClick();
                            }
                        });
                    }
                }
                else if (chipmodel == 3)
                {
                    string buttoninfo = message;
                    if (buttoninfo == okkeystr)
                    {
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            if (this.btnrtspOK.Enabled)
                            {
                                btnrtspOK.PerformClick();
                            }
                        });
                    }
                    else if (buttoninfo == nokeystr)
                    {
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            if (this.btnrtspNo.Enabled)
                            {
                                btnrtspNo.PerformClick();
                            }
                        });
                    }
                }
            }
        }
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The media player and LibVLC instance
            // are released in FormClosing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.videoView1 = new LibVLCSharp.WinForms.VideoView();
            this.toppanel = new System.Windows.Forms.Panel();
            this.btnrtspNo = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnrtspOK = new System.Windows.Forms.Button();
            this.labelfilename = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.Clientpanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).BeginInit();
            this.toppanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.Clientpanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // videoView1
            // 
            this.videoView1.BackColor = System.Drawing.Color.Black;
            this.videoView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoView1.Location = new System.Drawing.Point(0, 0);
            this.videoView1.MediaPlayer = null;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new System.Drawing.Size(453, 403);
            this.videoView1.TabIndex = 3;
            this.videoView1.Text = "videoView1";
            // 
            // toppanel
            // 
            this.toppanel.BackColor = System.Drawing.Color.Transparent;
            this.toppanel.Controls.Add(this.btnrtspNo);
            this.toppanel.Controls.Add(this.label2);
            this.toppanel.Controls.Add(this.btnrtspOK);
            this.toppanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toppanel.Location = new System.Drawing.Point(0, 0);
            this.toppanel.Name = "toppanel";
            this.toppanel.Size = new System.Drawing.Size(453, 90);
            this.toppanel.TabIndex = 1;
            // 
            // btnrtspNo
            // 
            this.btnrtspNo.Font = new System.Drawing.Font("Microsoft YaHei UI", 13.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnrtspNo.ForeColor = System.Drawing.Color.Red;
            this.btnrtspNo.Location = new System.Drawing.Point(119, 10);
            this.btnrtspNo.Name = "btnrtspNo";
            this.btnrtspNo.Size = new System.Drawing.Size(118, 42);
            this.btnrtspNo.TabIndex = 11;
            this.btnrtspNo.Text = "测试不通过";
            this.btnrtspNo.UseVisualStyleBackColor = true;
            this.btnrtspNo.Visible = false;
            this.btnrtspNo.Click += new System.EventHandler(this.btnrtspNo_Click);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(308, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 22);
            this.label2.TabIndex = 1;
            this.label2.Text = "录影倒计时";
            // 
            // btnrtspOK
            // 
            this.btnrtspOK.Font = new System.Drawing.Font("Microsoft YaHei UI", 13.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnrtspOK.Location = new System.Drawing.Point(12, 12);
            this.btnrtspOK.Name = "btnrtspOK";
            this.btnrtspOK.Size = new System.Drawing.Size(101, 42);
            this.btnrtspOK.TabIndex = 10;
            this.btnrtspOK.Text = "测试通过";
            this.btnrtspOK.UseVisualStyleBackColor = true;
            this.btnrtspOK.Visible = false;
            this.btnrtspOK.Click += new System.EventHandler(this.btnrtspOK_Click);
            // 
            // labelfilename
            // 
            this.labelfilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelfilename.AutoSize = true;
            this.labelfilename.BackColor = System.Drawing.Color.Black;
            this.labelfilename.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelfilename.ForeColor = System.Drawing.Color.White;
            this.labelfilename.Location = new System.Drawing.Point(0, 0);
            this.labelfilename.Name = "labelfilename";
            this.labelfilename.Size = new System.Drawing.Size(28, 21);
            this.labelfilename.TabIndex = 4;
            this.labelfilename.Text = "11";
            this.labelfilename.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(453, 199);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.Black;
            this.splitContainer1.Panel1.Controls.Add(this.labelfilename);
            this.splitContainer1.Panel1.Controls.Add(this.videoView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.flowLayoutPanel1);
            this.splitContainer1.Size = new System.Drawing.Size(453, 606);
            this.splitContainer1.SplitterDistance = 403;
            this.splitContainer1.TabIndex = 0;
            // 
            // Clientpanel
            // 
            this.Clientpanel.Controls.Add(this.splitContainer1);
            this.Clientpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Clientpanel.Location = new System.Drawing.Point(0, 90);
            this.Clientpanel.Name = "Clientpanel";
            this.Clientpanel.Size = new System.Drawing.Size(453, 606);
            this.Clientpanel.TabIndex = 2;
            // 
            // ProductionTakeVideoSDCardForThree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(453, 696);
            this.Controls.Add(this.Clientpanel);
            this.Controls.Add(this.toppanel);
            this.KeyPreview = true;
            this.Name = "ProductionTakeVideoSDCardForThree";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "存储卡文件列表";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProductionTakeVideoSDCardForThree_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProductionTakeVideoSDCardForThree_FormClosed);
            this.Shown += new System.EventHandler(this.ProductionTakeVideoSDCardForThree_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProductionTakeVideoSDCardForThree_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).EndInit();
            this.toppanel.ResumeLayout(false);
            this.toppanel.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.Clientpanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
