/*
 * Lists the files on a dash camera's storage card as thumbnails and plays a chosen file in an
 * embedded LibVLC player, so an operator can pass or fail the video test with the two buttons.
 * When the form is shown, chipmodel picks one of two device protocols: it sends an enter-playback
 * command, waits, reads the file list (XML for model 1, JSON for model 2) and adds one thumbnail
 * panel per file. Double-clicking a thumbnail builds a playback URL from the path stored in its
 * Tag and hands it to showRTSPvideo. The libVLC and mp fields are shared by the timer-driven
 * initializer, playback and the progress handlers. Closing clears them, releases the player in the
 * background and sends the matching exit-playback command.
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
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using LibVLCSharp.Shared;
using VELSANIA.DashCam.Comm;
using LibVLCSharp.WinForms;
using Newtonsoft.Json;
using Serilog;
using Timer = System.Threading.Timer;


namespace VELSANIA.DashCam.Production
{
    public partial class ProductionSDCard : Form
    {

        /// <summary>
        /// Replaced in Shown by the result of NTKGetFilelist or YZGetFilelist, so it becomes null
        /// whenever the request or the parse fails.
        /// </summary>
        List<FileModel> FileList = new List<FileModel>();
        /// <summary>
        /// Created by whichever of initVLC or showRTSPvideo runs first. Set back to null in
        /// FormClosing, and the progress handlers test mp for null to notice that.
        /// </summary>
        LibVLC? libVLC;
        MediaPlayer? mp;
        /// <summary>
        /// The single instance handed out by CreateInstrance. FormClosed resets it to null, and the
        /// player event handlers return early once it is null.
        /// </summary>
        private static ProductionSDCard frm;

        /// <summary>
        /// 1 selects the query-string command set with an XML file list; 2 selects the app-path
        /// command set with a JSON list. Any other value lists nothing and plays nothing.
        /// </summary>
        int chipmodel = 1;

        public ProductionSDCard(int Chipmodel)
        {
            InitializeComponent();
            chipmodel = Chipmodel;
        }
        //创建对象
        public static ProductionSDCard CreateInstrance(int Chipmodel)
        {
            // A new form is built only when none exists or the previous one was disposed. An
            // existing form is returned unchanged, so a different Chipmodel passed while it is
            // open has no effect.
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductionSDCard(Chipmodel);
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            return frm;
        }


        /// <summary>  
        /// 发送命令  
        /// </summary>  
        /// <param name="httpip">摄像头IP，如：http://192.168.169.1</param>  
        /// <param name="httpcmd">摄像头接收命令，参考文档中的“基本功能分类列表”</param>  
        /// <param name="cmdKey">需截取返回值的节点</param>  
        /// <param name="cmdValue">此值=cmdKey即可表示拍摄成功；若cmdValue为\"\"，则指需要发送命令成功就行</param>  
        /// <param name="fetchType">0:返回XML-Function;1:返回text</param>  
        /// <returns>1成功，0失败</returns>  
        private string SendCMD(string httpip, string httpcmd, string cmdKey, string cmdValue, string fetchType)
        {
            try
            {
                // The URL is the host and command concatenated as given. Any exception here or
                // below, including a timeout or malformed XML, is logged and turns into "0".
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                request.Timeout = 5000;

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader myStreamReader = new StreamReader(response.GetResponseStream());
                string result = myStreamReader.ReadToEnd();
                response.Close();
                if (result != null)
                {
                    if (fetchType == "0")
                    { //如果是xml格式，则只取到</Function>标签  
                        // The body is cut just after the first closing Function tag, so any bytes
                        // the device sends after the XML do not make LoadXml fail.
                        String sTag = "</Function>";
                        int iTag = result.IndexOf(sTag) + sTag.Length;
                        result = result.Substring(0, iTag);
                        XmlDocument xmldoc = new XmlDocument();
                        xmldoc.LoadXml(result);
                        if (cmdKey != "")
                        {
                            // Success needs a Function child named cmdKey whose text equals
                            // cmdValue exactly; for example cmdKey "Status" with cmdValue "0"
                            // succeeds only on a Status element containing 0.
                            string xmlpath = "Function/" + cmdKey;
                            XmlNode xn = xmldoc.SelectSingleNode(xmlpath);
                            if (xn != null)
                            {
                                if (xn.InnerText.ToString() == cmdValue)
                                {
                                    return "1";
                                }
                                return "0";
                            }
                            return "0";
                        }
                    }
                    if (fetchType == "1")
                    {//返回text  
                        // In text mode an empty cmdValue accepts any response, and an exact match
                        // of the whole body also succeeds before any line is inspected.
                        if (string.IsNullOrEmpty(cmdValue))
                            return "1";
                        if (result == cmdValue)
                            return "1";
                        // The first line that contains cmdKey, compared without case, decides the
                        // result; later matching lines are never looked at.
                        string[] ReturnValue = result.Split('\n');
                        foreach (string CMD in ReturnValue)
                        {
                            if (CMD.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                                //【0】   FW Version=9904.1800.2000.2106.2022031012  
                                //【1】>n：大于等于n                  
                                //【1】<n：小于等于n  
                                //【1】{n1,n2}：判断返回值是否包含n1及n2的值  
                                //【1】n：等于n  
                                if (cmdValue.Substring(0, 1) == ">")
                                {
                                    // The text after the first '=' is compared as a decimal; for
                                    // example the line "Version=2106" with cmdValue ">2000" gives
                                    // 2106 >= 2000 and returns "1".
                                    if (Convert.ToDecimal(CMD.Split('=')[1].Trim()) >= Convert.ToDecimal((cmdValue.Substring(1, cmdValue.Length - 1))))
                                    {
                                        return "1";
                                    }
                                    else
                                    {
                                        return "0";
                                    }
                                }
                                if (cmdValue.Substring(0, 1) == "<")
                                {
                                    if (Convert.ToDecimal(CMD.Split('=')[1].Trim()) <= Convert.ToDecimal((cmdValue.Substring(1, cmdValue.Length - 1))))
                                    {
                                        return "1";
                                    }
                                    else
                                    {
                                        return "0";
                                    }
                                }
                                if (cmdValue.Substring(0, 1) == "{")
                                {
                                    // The braces are stripped and the rest is split on commas, so
                                    // "{A,B}" requires both A and B to appear somewhere in the
                                    // matching line.
                                    string[] values = cmdValue.Substring(1, cmdValue.Length - 2).Split(',');
                                    bool boo = true;
                                    for (int i = 0; i < values.Count(); i++)
                                    {
                                        boo = boo && CMD.Contains(values[i]);
                                    }
                                    if (boo)
                                    {
                                        return "1";
                                    }
                                    else
                                    {
                                        return "0";
                                    }
                                }
                                // With no operator prefix, the trimmed text after '=' must equal
                                // cmdValue exactly.
                                if (CMD.Split('=')[1].Trim() == cmdValue)
                                {
                                    return "1";
                                }
                                else
                                {
                                    return "0";
                                }
                            }
                        }
                        // Reached when no line contains cmdKey.
                        return "0";

                    }
                    return "0";
                }
                else
                {
                    return "0";
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return "0";
            }

        }
        /// <summary>
        /// Reads the XML file list with a 30 s timeout and maps each LIST/ALLFile entry's File
        /// child to a FileModel. It returns null on any failure; a File element lacking one of the
        /// six children throws when its InnerText is read, so the whole list is lost rather than
        /// that one entry.
        /// </summary>
        private List<FileModel> NTKGetFilelist(string httpip, string httpcmd)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                request.Timeout = 30000;

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader myStreamReader = new StreamReader(response.GetResponseStream());
                string result = myStreamReader.ReadToEnd();
                response.Close();
                if (result != null)
                {
                    List<FileModel> filelist = new List<FileModel>();
                    String sTag = "</LIST>";
                    // The body is truncated after the first closing LIST tag before parsing, for
                    // the same reason as the Function cut in SendCMD.
                    int iTag = result.IndexOf(sTag) + sTag.Length;
                    result = result.Substring(0, iTag);
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(result);
                    string xmlpath = "LIST/ALLFile";
                    XmlNodeList xnl = xmldoc.SelectNodes(xmlpath);
                    for (int i = 0; i < xnl.Count; i++)
                    {
                        XmlNode node = xnl[i].SelectSingleNode("File");
                        FileModel fileModel = new FileModel();
                        fileModel.NAME = node["NAME"].InnerText;
                        // Dropping the leading drive prefix leaves a relative path that Shown and
                        // FileButton_DoubleClick append to the device host to form thumbnail and
                        // playback URLs.
                        fileModel.FPATH = node["FPATH"].InnerText.Replace("A:\\", "");
                        fileModel.SIZE = node["SIZE"].InnerText;
                        fileModel.TIME = node["TIME"].InnerText;
                        fileModel.TIMECODE = node["TIMECODE"].InnerText;
                        fileModel.ATTR = node["ATTR"].InnerText;
                        filelist.Add(fileModel);
                    }
                    return filelist;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return null;
            }
        }
        /// <summary>
        /// Reads the JSON file list: the top-level object's "info" array, then the first element's
        /// "files" array, with one FileModel per file. A missing "info" key returns null directly,
        /// and an empty array or a missing field throws and also ends in null.
        /// </summary>
        private List<FileModel> YZGetFilelist(string httpip, string httpcmd)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                request.Timeout = 30000;

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader myStreamReader = new StreamReader(response.GetResponseStream());
                string result = myStreamReader.ReadToEnd();
                response.Close();
                if (result != null)
                {
                    Newtonsoft.Json.Linq.JObject json =
                        (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(result);
                    if (!json.ContainsKey("info"))
                    {
                        return null;
                    }

                    // Each step re-serialises the token and parses it again, so the casts to
                    // JArray and JObject apply to freshly parsed values.
                    Newtonsoft.Json.Linq.JArray jArray =
                        (Newtonsoft.Json.Linq.JArray)JsonConvert.DeserializeObject(json["info"].ToString());
                    json = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jArray[0].ToString());
                    jArray = (Newtonsoft.Json.Linq.JArray)JsonConvert.DeserializeObject(json["files"].ToString());
                    List<FileModel> filelist = new List<FileModel>();
                    for (int i = 0; i < jArray.Count; i++)
                    {
                        FileModel fileModel = new FileModel();
                        // NAME keeps only the last path segment for the label, while FPATH keeps
                        // the full name because it is put into the thumbnail and playback URLs.
                        fileModel.NAME = System.IO.Path.GetFileName(jArray[i]["name"].ToString());
                        fileModel.FPATH = jArray[i]["name"].ToString();
                        fileModel.SIZE = jArray[i]["size"].ToString();
                        fileModel.TIME = jArray[i]["createtimestr"].ToString();
                        fileModel.TIMECODE = jArray[i]["createtime"].ToString();
                        fileModel.ATTR = jArray[i]["type"].ToString();
                        filelist.Add(fileModel);
                    }

                    return filelist;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Creates the player here if the timer initializer has not yet done so. It then parses the
        /// media over the network to learn its duration, wires the progress handlers and starts
        /// playback.
        /// </summary>
        private async void showRTSPvideo(string url)
        {
            if (libVLC == null)
            {
                libVLC = new LibVLC();
                mp = new MediaPlayer(libVLC);
                mp.Volume = 0; //音量控制，0 为关闭，可以说 rtsp 视频流的开启和关闭，将音量关闭。
                videoView1.MediaPlayer = mp;
            }

            // Each call builds a new Media, and the progress controls are made visible again, so
            // hiding them for one live stream does not carry over to the next file.
            var media = new Media(libVLC, new Uri(url));
            progressBarvideo.Visible = true;
            labeltime.Visible = true;
            // If parsing ends in any status other than Done, both controls stay visible; a
            // duration of -1 marks a stream without a known length.
            if (await media.Parse(MediaParseOptions.ParseNetwork) == MediaParsedStatus.Done)
            {
                if (media.Duration == -1)
                {
                    progressBarvideo.Visible = false;  //若当前视频为直播视频则无进度条
                    labeltime.Visible = false;
                }

            }



            mp.TimeChanged += Mp_TimeChanged;  //进度条控制
            mp.EndReached += Mp_EndReached;  //结束事件

            // Play switches the player to the new media, replacing whatever was playing before.
            mp.Play(media); //开始播放
        }

        /// <summary>
        /// LibVLC raises this on its own thread, so the UI update is queued onto the form's thread
        /// through BeginInvoke.
        /// </summary>
        private void Mp_EndReached(object sender, EventArgs e)
        {
            // After FormClosed has reset frm, no work is queued against the closed form.
            if (frm == null)
            {
                return;
            }

            this.BeginInvoke(new MethodInvoker(() =>  //调用ui主线程，对界面进行赋值操作，防止进度条一直在最后面
            {
                if (mp == null)
                {
                    return;
                }
                // Shows the full length over itself in whole seconds, for example a duration of
                // 65000 ms shows "65 / 65", and pins the bar at its end.
                labeltime.Text = mp.Media.Duration / 1000 + " / " + mp.Media.Duration / 1000;
                progressBarvideo.Value = progressBarvideo.Maximum;
            }));


        }

        private void Mp_TimeChanged(object sender, MediaPlayerTimeChangedEventArgs e)
        {
            if (frm == null)
            {
                return;
            }

            this.BeginInvoke(new MethodInvoker(() =>  //调用ui主线程，对界面进行赋值操作
            {
                // mp is checked inside the queued delegate because FormClosing can clear it
                // between queuing and running.
                if (mp == null)
                {
                    return;
                }
                // The designer sets Maximum to 0, so the first time event sets the scale in
                // milliseconds. It is set again whenever a new file has a different length.
                if (progressBarvideo.Maximum != (int)mp.Media.Duration)   //第一次赋值进度条最大值
                {
                    progressBarvideo.Maximum = (int)mp.Media.Duration;

                    // Integer division gives whole seconds: Time 12345 and Duration 60000 show "12
                    // / 60".
                    labeltime.Text = (int)mp.Time / 1000 + " / " + mp.Media.Duration / 1000;
                }
                else   //设置当前唱的的进度时间
                {
                    labeltime.Text = (int)mp.Time / 1000 + " / " + mp.Media.Duration / 1000;
                    // Value is the elapsed time in milliseconds, on the same scale as the
                    // current file's Maximum.
                    progressBarvideo.Value = (int)mp.Time;
                }
            }));
        }

        /// <summary>
        /// Runs once on a thread-pool timer about one second after Shown. It queues the LibVLC core
        /// initialisation and player creation onto the UI thread; the player is skipped if
        /// showRTSPvideo already built it.
        /// </summary>
        private void initVLC(object? o)
        {
            BeginInvoke(new MethodInvoker(delegate
            {

                // Core initialisation is skipped while the form is hosted in the designer.
                if (!DesignMode)
                {
                    LibVLCSharp.Shared.Core.Initialize();
                }

                if (libVLC == null)
                {
                    libVLC = new LibVLC();
                    mp = new MediaPlayer(libVLC);
                    mp.Volume = 0; //音量控制，0 为关闭，可以说 rtsp 视频流的开启和关闭，将音量关闭。
                    videoView1.MediaPlayer = mp;
                }
            }));
            (o as Timer).Dispose();
            o = null;
        }

        private async void ProductionSDCard_Shown(object sender, EventArgs e)
        {
            // Clears the designer placeholder texts before any file is chosen.
            labelfilename.Text = "";
            labeltime.Text = "";
            // The player setup is deferred by one second, so listing can start without waiting for
            // LibVLC to load.
            var TimerX = new Timer(new TimerCallback(initVLC));
            TimerX.Change(1000, 300000);
            if (chipmodel == 1)
            {
                // Puts the device into playback mode first; the result is ignored, and the 500 ms
                // pause gives the device time before the list request.
                SendCMD(Public.DeviceHost("http://192.168.1.254"), @"/?custom=1&cmd=3001&par=2", "Status", "0", "0");
                await Task.Delay(500);
                FileList = NTKGetFilelist(Public.DeviceHost("http://192.168.1.254"), @"/?custom=1&cmd=3015");
                if (FileList != null)
                {
                    // Walking the list backwards puts the device's last entry first in the flow
                    // panel.
                    for (int i = FileList.Count - 1; i >= 0; i--)
                    {
                        Panel panel1 = new Panel();
                        panel1.Width = 384;
                        panel1.Height = 276;
                        PictureBox pictureBox1 = new PictureBox();
                        pictureBox1.Dock = DockStyle.Top;
                        pictureBox1.LoadCompleted += pictureBox1_LoadCompleted;
                        pictureBox1.DoubleClick += FileButton_DoubleClick;
                        pictureBox1.Width = 384;
                        pictureBox1.Height = 216;
                        pictureBox1.UseWaitCursor = true;
                        pictureBox1.WaitOnLoad = false;
                        // The Tag carries the device-relative path that FileButton_DoubleClick
                        // turns into the playback URL.
                        pictureBox1.Tag = FileList[i].FPATH;
                        // LoadAsync with WaitOnLoad off fetches the thumbnail without blocking the
                        // UI; LoadCompleted clears the wait cursor set just above.
                        pictureBox1.LoadAsync(Public.DeviceHost("http://192.168.1.254/" + FileList[i].FPATH + "?custom=1&cmd=4001"));
                        pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
                        panel1.Controls.Add(pictureBox1);
                        Label FileLabel = new Label();
                        FileLabel.Dock = DockStyle.Bottom;
                        FileLabel.Width = 384;
                        FileLabel.Height = 50;
                        FileLabel.BackColor = System.Drawing.Color.Transparent;
                        FileLabel.Location = new Point(0, 236);
                        FileLabel.ForeColor = System.Drawing.Color.Black;
                        FileLabel.TextAlign = ContentAlignment.MiddleCenter;
                        // SIZE is in bytes and is shown in megabytes to one decimal: "10485760"
                        // shows as 10M.
                        FileLabel.Text = FileList[i].TIME + "    " + Math.Round(float.Parse(FileList[i].SIZE) / 1024.0 / 1024.0, 1) + "M";
                        panel1.Controls.Add(FileLabel);
                        flowLayoutPanel1.Controls.Add(panel1);

                        // The awaited pause between panels hands control back to the UI thread, so
                        // panels appear one by one and the form stays responsive.
                        await Task.Delay(100);
                    }
                }

            }
            else if (chipmodel == 2)
            {
                // Model 2 uses app-path commands; the result is ignored, as it is for model 1.
                SendCMD(Public.DeviceHost("http://192.168.169.1"), @"/app/playback?param=enter", "info", "success", "2");
                await Task.Delay(500);
                FileList = YZGetFilelist(Public.DeviceHost("http://192.168.169.1"), @"/app/getfilelist");
                if (FileList != null)
                {
                    for (int i = FileList.Count - 1; i >= 0; i--)
                    {
                        Panel panel1 = new Panel();
                        panel1.Width = 384;
                        panel1.Height = 276;
                        PictureBox pictureBox1 = new PictureBox();
                        pictureBox1.Dock = DockStyle.Top;
                        pictureBox1.LoadCompleted += pictureBox1_LoadCompleted;
                        pictureBox1.DoubleClick += FileButton_DoubleClick;
                        pictureBox1.Width = 384;
                        pictureBox1.Height = 216;
                        pictureBox1.UseWaitCursor = true;
                        pictureBox1.WaitOnLoad = false;
                        pictureBox1.Tag = FileList[i].FPATH;
                        // Thumbnails for this model come from a separate endpoint that takes the
                        // file path as a query parameter.
                        pictureBox1.LoadAsync(Public.DeviceHost("http://192.168.169.1/app/getthumbnail?file=" + FileList[i].FPATH));
                        pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
                        panel1.Controls.Add(pictureBox1);
                        Label FileLabel = new Label();
                        FileLabel.Dock = DockStyle.Bottom;
                        FileLabel.Width = 384;
                        FileLabel.Height = 30;
                        FileLabel.BackColor = System.Drawing.Color.Transparent;
                        FileLabel.Location = new Point(0, 226);
                        FileLabel.ForeColor = System.Drawing.Color.Black;
                        FileLabel.TextAlign = ContentAlignment.TopLeft;
                        // SIZE is divided by 1024 once before the "M" suffix, so a SIZE of 20480
                        // shows as 20M.
                        FileLabel.Text = FileList[i].NAME + "    " + Math.Round(float.Parse(FileList[i].SIZE) / 1024.0, 1) + "M";
                        panel1.Controls.Add(FileLabel);
                        flowLayoutPanel1.Controls.Add(panel1);

                        await Task.Delay(100);
                    }
                }

            }
        }

        /// <summary>
        /// LoadCompleted also fires when the load fails, so the wait cursor is cleared either way.
        /// </summary>
        private void pictureBox1_LoadCompleted(object? sender, AsyncCompletedEventArgs e)
        {
            (sender as PictureBox).UseWaitCursor = false;
        }

        private void FileButton_DoubleClick(object? sender, EventArgs e)
        {
            // The header shows the device path of the chosen file; widening it to the video view
            // lets the centred text span the player.
            labelfilename.Text = (sender as PictureBox).Tag?.ToString() ?? "";
            labelfilename.Width = videoView1.Width;
            labelfilename.TextAlign = ContentAlignment.MiddleCenter;
            if (chipmodel == 1)
            {
                // The playback URL is the host, a slash and the relative path stored in the
                // thumbnail's Tag.
                showRTSPvideo(Public.DeviceHost(@"http://192.168.1.254/" + (sender as PictureBox).Tag?.ToString()));
            }
            else if (chipmodel == 2)
            {
                showRTSPvideo(Public.DeviceHost(@"http://192.168.169.1/" + (sender as PictureBox).Tag?.ToString()));
            }

        }

        /// <summary>
        /// On a form shown with ShowDialog, setting DialogResult closes it, which runs FormClosing
        /// and then FormClosed.
        /// </summary>
        private void btnrtspOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void btnrtspNo_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;

        }

        /// <summary>
        /// Clearing frm lets the next CreateInstrance build a fresh form and makes the queued
        /// player handlers return early.
        /// </summary>
        private void ProductionSDCard_FormClosed(object sender, FormClosedEventArgs e)
        {
            frm.Dispose();
            frm = null;
        }

        private void ProductionSDCard_FormClosing(object sender, FormClosingEventArgs e)
        {

            // The player is taken off the form here, on the UI thread, so the progress callbacks
            // still queued find no player; it is released on a background task so that stopping
            // it does not block the UI thread. The playback-exit command below runs without
            // waiting for that task.
            var player = mp;
            var vlc = libVLC;
            mp = null;
            libVLC = null;
            videoView1.MediaPlayer = null;
            Task.Run(async () =>
            {
                if (player != null)
                {
                    if (player.IsPlaying)
                    {
                        player.Stop();
                    }


                    player.Dispose();
                    // The player is disposed before the LibVLC instance it was created from.
                    vlc.Dispose();
                }
            });
            // Sends the exit-playback command matching the one sent in Shown; it runs on the UI
            // thread with SendCMD's 5 s timeout, and its result is ignored.
            if (chipmodel == 1)
            {
                SendCMD(Public.DeviceHost("http://192.168.1.254"), @"/?custom=1&cmd=3001&par=1", "Status", "0", "0");
            }
            else if (chipmodel == 2)
            {
                SendCMD(Public.DeviceHost("http://192.168.169.1"), @"/app/playback?param=exit", "info", "success", "2");
            }

        }

        private void ProductionSDCard_Load(object sender, EventArgs e)
        {

        }
    }

    /// <summary>
    /// Holds one listed file as plain strings. SIZE is parsed as a number for the label and FPATH
    /// is used in URLs; TIMECODE and ATTR are stored but not read within this form.
    /// </summary>
    public class FileModel
    {
        public string NAME;
        public string FPATH;
        public string SIZE;
        public string TIMECODE;
        public string TIME;
        public string ATTR;
    }
}
