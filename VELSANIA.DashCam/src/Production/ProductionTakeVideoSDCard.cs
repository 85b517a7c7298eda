/*
 * Drives a dashcam over HTTP through a recording check, then plays back what it recorded. When the
 * form is shown, a worker task picks one of three device protocols by chipmodel. It sends the
 * record and mode commands, fetches the card's file list with the matching parser and builds a
 * thumbnail panel per file on the UI thread; for chipmodels 1 and 3 it also plays the last file
 * listed through LibVLC. Pass or fail comes from playback events, the buttons, F-keys or remote
 * key strings arriving through ReceiveMessage, while a one-second countdown reveals the fail
 * button. The result goes out through DialogResult or, after SetCallback, through FormResult and
 * the callback.
 */
using LibVLCSharp.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Services;
using Serilog;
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

namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// Implements IMessageReceiver so that key strings sent by the device can press the pass and
    /// fail buttons; one instance at a time is kept in the static frm field.
    /// </summary>
    public class ProductionTakeVideoSDCard : Form, IMessageReceiver
    {
        /// <summary>
        /// Set only on the callback path of the two button handlers, for a caller that reads the
        /// outcome after the callback instead of from DialogResult; without a callback it is left
        /// at its default.
        /// </summary>
        public DialogResult FormResult;

        /// <summary>
        /// 定义一个变量来存储传入的值
        /// </summary>
        private List<FileModel> FileList;
        /// <summary>
        /// Test step settings: ListenKey gives the countdown length in seconds, and Param3 chooses,
        /// for chipmodel 3 only, whether both a front and a rear file are required.
        /// </summary>
        private SolutionCmdModel myCmd = null;
        /// <summary>
        /// Base address that every command, thumbnail and playback path is appended to by plain
        /// concatenation; HttpWebRequest.Create and System.Uri need an absolute address, so it must
        /// carry the scheme.
        /// </summary>
        private string IP;

       
        /// <summary>
        /// Selects the device protocol in Shown, the double-click handler, FormClosing and
        /// ReceiveMessage; only 1, 2 and 3 are handled, so any other value lists no files, plays
        /// nothing and ignores remote keys.
        /// </summary>
        private int chipmodel = 1;

        /// <summary>
        /// 心跳回显值
        /// </summary>
        public string okkeystr = "";
        /// <summary>
        /// Caller-set key strings: ReceiveMessage compares each incoming key with okkeystr first
        /// and then with this one, using exact, case-sensitive equality, so a key equal to both
        /// counts as pass.
        /// </summary>
        public string nokeystr = "";
        /// <summary>
        /// Created by whichever of initVLC and showRTSPvideo runs first, reused by every later
        /// play, and disposed together with mp at the end of FormClosing.
        /// </summary>
        private LibVLC libVLC;
        /// <summary>
        /// Attached to videoView1 when created; its TimeChanged and EndReached events drive the
        /// progress bar, the time label and the automatic pass.
        /// </summary>
        private MediaPlayer mp;
        /// <summary>
        /// Countdown timer started in Shown; leaveCallback stops, disposes and clears it once the
        /// count passes zero.
        /// </summary>
        System.Threading.Timer t3;

        private int leavetime;//回片录像时间倒计时
        /// <summary>
        /// Set at the start of FormClosing and read by leaveCallback on a timer thread before it
        /// queues any UI work.
        /// </summary>
        private bool closed;

        /// <summary>
        /// 定义回调方法
        /// </summary>
        private Action<string> _callback;

        private IContainer components = null;
        /// <summary>
        /// Render surface for the player; both creation paths assign mp to its MediaPlayer property
        /// before anything is played.
        /// </summary>
        private LibVLCSharp.WinForms.VideoView videoView1;
        private Panel Clientpanel;
        private Button button2;
        private Panel toppanel;
        private Label labelfilename;
        private Button btnrtspOK;
        private Button btnrtspNo;
        private FlowLayoutPanel flowLayoutPanel1;
        private SplitContainer splitContainer1;
        private Label label1;
        private Label label2;
        private Label labeltime;
        private ProgressBar progressBarvideo;

        /// <summary>
        /// 创建一个方法来设置回调
        /// </summary>
        /// <param name="callback"></param>
        public void SetCallback(Action<string> callback)
        {
            // Once set, the pass and fail handlers close the form themselves and invoke this with
            // an empty string, instead of setting DialogResult.
            _callback = callback;
        }

        /// <summary>
        /// Only stores the settings; no device traffic happens until the Shown event starts the
        /// worker task.
        /// </summary>
        public ProductionTakeVideoSDCard(int Chipmodel, string ip, SolutionCmdModel cmdModel)
        {
            InitializeComponent();
            chipmodel = Chipmodel;
            myCmd = cmdModel;
            IP = ip;
        }
        /// <summary>
        /// Backing field for CreateInstrance; FormClosed disposes and clears it, so the next call
        /// builds a new form.
        /// </summary>
        private static ProductionTakeVideoSDCard frm;

        /// <summary>
        /// Returns the single live instance and only builds a new one when none exists or the old
        /// one was disposed. Arguments passed while an instance is alive are ignored.
        /// </summary>
        public static ProductionTakeVideoSDCard CreateInstrance(int Chipmodel, string ip, SolutionCmdModel cmdModel)
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new ProductionTakeVideoSDCard(Chipmodel, ip, cmdModel);
                // CenterScreen here replaces the designer's CenterParent, but only for forms
                // obtained through this method.
                frm.StartPosition = FormStartPosition.CenterScreen;
            }
            return frm;
        }

        /// <summary>
        /// 进入页面后，录像倒计时计时器
        /// </summary>
        /// <param name="o"></param>
        private void leaveCallback(object o)
        {
            // Runs on a thread-pool thread once a second; leavetime counts down from ListenKey,
            // and at -1 (one tick after showing 0) the countdown label is hidden and the fail
            // button appears.
            leavetime--;
            // Example with ListenKey "10": the tick at one second shows 9, the tick at ten seconds
            // shows 0, and the tick at eleven seconds reaches -1 and swaps the label for the fail
            // button.
            if (leavetime == -1)
            {
                // closed and IsHandleCreated are checked so no BeginInvoke is queued against a
                // form that is closing or has no handle, which would throw.
                if (!closed && this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (label2 != null)
                        {
                            label2.Visible = false;
                        }
                        btnrtspNo.Visible = true;
                    }));
                }

                // The timer stops and disposes itself after the countdown ends, so later ticks
                // never run; t3 is set to null so the field no longer refers to the disposed
                // timer.
                if (t3 != null)
                {
                    t3.Change(-1, -1);
                    t3.Dispose();
                    t3 = null;
                }
            }
            else
            {
                if (!closed && this.IsHandleCreated)
                {
                    // The delegate reads the leavetime field when it runs on the UI thread, not
                    // when it is queued, so a busy UI thread can show a later count than this tick
                    // produced.
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (label2 != null)
                        {
                            label2.Text = "录像倒计时：" + leavetime.ToString();
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// Sends one HTTP GET to httpip + httpcmd and returns "1" or "0" as a string; any
        /// exception, including timeout after 15000 ms, is logged and yields "0".
        /// </summary>
        private string SendCMD(string httpip, string httpcmd, string cmdKey, string cmdValue, string fetchType)
        {
            try
            {
                // The command is joined to the address as it stands; no part of it is URL-encoded
                // here.
                HttpWebRequest myRequest = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                //x.x.x.x/?custom=1&cmd=2001&par=0
                myRequest.Timeout = 15000;
                // GetResponse throws a WebException for non-success status codes and when the
                // 15000 ms timeout expires; both land in the catch and yield "0".
                HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
                StreamReader reader = new StreamReader(myResponse.GetResponseStream());
                string response = reader.ReadToEnd();
                myResponse.Close();

                if (response != null)
                {
                    // fetchType "0": the reply is cut just after the first "</Function>" so
                    // trailing bytes do not break XmlDocument.LoadXml; the result is "1" only if
                    // Function/cmdKey has text equal to cmdValue.
                    if (fetchType == "0")
                    {
                        string endTag = "</Function>";
                        // Without the end tag, IndexOf gives -1 and index becomes 10, so at most
                        // the first 10 characters are kept. That is too short for a complete
                        // Function element, so such a reply always ends in "0", through an
                        // exception or a failed lookup.
                        int index = response.IndexOf(endTag) + endTag.Length;
                        response = response.Substring(0, index);

                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(response);
                        // With an empty cmdKey and fetchType "0", the XML is parsed but the method
                        // falls through to "0".
                        if (cmdKey != "")
                        {
                            string parentNode = "Function";
                            string childNode = parentNode + "/" + cmdKey;
                            // The path is relative to the document, so Function must be the root
                            // element. Example: the reply <Function><Status>0</Status></Function>
                            // with cmdKey "Status" and cmdValue "0" returns "1".
                            XmlNode node = xmlDoc.SelectSingleNode(childNode);
                            if (node != null)
                            {
                                // InnerText is compared exactly, so surrounding whitespace or a
                                // difference in case makes the check fail.
                                if (node.InnerText.ToString() == cmdValue)
                                {
                                    return "1";
                                }
                                else
                                {
                                    return "0";
                                }
                            }
                            else
                            {
                                return "0";
                            }
                        }
                    }
                    else if (fetchType == "1")
                    {
                        // An empty expected value means only that the request succeeded and
                        // returned a body is checked.
                        if (string.IsNullOrEmpty(cmdValue))
                        {
                            return "1";
                        }

                        // The whole body is matched first; the line-by-line rules below apply only
                        // when the body differs from cmdValue.
                        if (response == cmdValue)
                        {
                            return "1";
                        }
                        else
                        {
                            // Lines split on "\n" keep any "\r" from CRLF replies; the numeric and
                            // plain comparisons below Trim the text after "=", which removes it.
                            string[] rspbody = response.Split("\n");
                            foreach (var item in rspbody)
                            {
                                // The first line that contains cmdKey, ignoring case, decides the
                                // result; later matching lines are never checked.
                                if (item.ToUpper().Contains(cmdKey.ToUpper()))
                                {
                                    // ">N" passes when the value after "=" is at least N, so ">5"
                                    // accepts "len = 5.0"; "<N" passes when it is at most N.
                                    if (cmdValue.Substring(0, 1) == ">")
                                    {
                                        // A matched line without "=" makes the [1] index throw,
                                        // and a non-numeric value makes Convert.ToDecimal throw;
                                        // both are caught below and give "0". Only the text
                                        // between the first and second "=" is used.
                                        decimal timevalue = Convert.ToDecimal(item.Split("=")[1].Trim());
                                        if (timevalue >= Convert.ToDecimal(cmdValue.Substring(1, cmdValue.Length - 1)))
                                        {
                                            return "1";
                                        }
                                        else
                                        {
                                            return "0";
                                        }
                                    }
                                    else if (cmdValue.Substring(0, 1) == "<")
                                    {
                                        decimal timevalue = Convert.ToDecimal(item.Split("=")[1].Trim());
                                        if (timevalue <= Convert.ToDecimal(cmdValue.Substring(1, cmdValue.Length - 1)))
                                        {
                                            return "1";
                                        }
                                        else
                                        {
                                            return "0";
                                        }
                                    }
                                    else if (cmdValue.Substring(0, 1) == "{")
                                    {
                                        // The braces are stripped and every comma-separated piece
                                        // must occur in the line, case-sensitive and untrimmed.
                                        // Example: "{H264,1080}" passes for "codec = H264 1080p",
                                        // but "{H264, 1080}" needs " 1080" including its space.
                                        string[] matchiterm = cmdValue.Substring(1, cmdValue.Length - 2).Split(',');
                                        bool isok = true;
                                        for (int i = 0; i < matchiterm.Count(); i++)
                                        {
                                            isok = isok && item.Contains(matchiterm[i]);
                                        }
                                        if (isok)
                                        {
                                            return "1";
                                        }
                                        else
                                        {
                                            return "0";
                                        }
                                    }
                                    else
                                    {
                                        // Plain value: the text after the first "=" is trimmed and
                                        // compared exactly, so the line "mode = 2\r" matches
                                        // cmdValue "2".
                                        if (item.Split("=")[1].Trim() == cmdValue)
                                        {
                                            return "1";
                                        }
                                        else
                                        {

                                            return "0";
                                        }
                                    }
                                }
                            }
                            // No line contained cmdKey, or any other fetchType such as "2", ends
                            // in "0".
                            return "0";
                        }
                    }
                    return "0";
                }
                else
                {
                    return "0";
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and callers receive the same "0" as for a
                // reply that simply did not match.
                Serilog.Log.Error(ex.Message);
                return "0";
            }
        }

        /// <summary>
        /// 获取NTK的播放文件列表
        /// </summary>
        /// <param name="httpip"></param>
        /// <param name="httpcmd"></param>
        /// <returns></returns>
        private List<FileModel> NTKGetFilelist(string httpip, string httpcmd)
        {
            try
            {
                HttpWebRequest myRequest = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                //x.x.x.x/?custom=1&cmd=2001&par=0
                myRequest.Timeout = 15000;
                // Same request pattern as SendCMD, but any failure here returns null instead of
                // "0", and Shown then adds no panels.
                HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
                StreamReader reader = new StreamReader(myResponse.GetResponseStream());
                string response = reader.ReadToEnd();
                myResponse.Close();

                if (response != null)
                {
                    List<FileModel> filelist = new List<FileModel>();

                    string endTag = "</LIST>";
                    // As in SendCMD, a reply without "</LIST>" keeps at most its first 7
                    // characters, so it either fails to parse and gives null or parses without any
                    // ALLFile nodes and gives an empty list.
                    int index = response.IndexOf(endTag) + endTag.Length;
                    response = response.Substring(0, index);

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(response);
                    string parentNode = "LIST/ALLFile";
                    XmlNodeList nodelist = xmlDoc.SelectNodes(parentNode);

                    for (int i = 0; i < nodelist.Count; i++)
                    {
                        // Each ALLFile entry contributes one file, read from its first File child;
                        // any further File children in the same entry are skipped.
                        XmlNode files = nodelist[i].SelectSingleNode("File");
                        FileModel filemodel = new FileModel();
                        // An ALLFile without a File child, or a File missing any of the six child
                        // elements, throws a NullReferenceException here; that discards the whole
                        // list and returns null instead of skipping the entry.
                        filemodel.NAME = files["NAME"].InnerText;
                        // The leading "A:\" is removed so FPATH can be appended to the device
                        // address as a URL path.
                        filemodel.FPATH = files["FPATH"].InnerText.Replace("A:\\", "");
                        filemodel.SIZE = files["SIZE"].InnerText;
                        filemodel.TIME = files["TIME"].InnerText;
                        filemodel.TIMECODE = files["TIMECODE"].InnerText;
                        filemodel.ATTR = files["ATTR"].InnerText;
                        filelist.Add(filemodel);
                    }

                    // An empty list comes back when no ALLFile nodes exist; Shown then adds no
                    // panels and plays nothing.
                    return filelist;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 获取云舟文件的播放列表
        /// </summary>
        /// <param name="httpip"></param>
        /// <param name="httpcmd"></param>
        /// <returns></returns>
        private List<FileModel> YZGetFilelist(string httpip, string httpcmd)
        {
            try
            {
                HttpWebRequest myRequest = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                //x.x.x.x/?custom=1&cmd=2001&par=0
                myRequest.Timeout = 30000;

                // Waits up to 30000 ms, twice the timeout SendCMD uses, before the catch returns
                // null.
                HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
                StreamReader reader = new StreamReader(myResponse.GetResponseStream());
                string response = reader.ReadToEnd();
                myResponse.Close();

                if (response != null)
                {
                    // A body that is not JSON throws in DeserializeObject, and valid JSON that is
                    // not an object makes the cast throw; both return null through the catch.
                    JObject jo = (JObject)JsonConvert.DeserializeObject(response);
                    if (!jo.ContainsKey("info"))
                    {
                        return null;
                    }

                    // Each level is turned back into text and parsed again. Only the first element
                    // of info is read, and an empty info array throws and returns null.
                    JArray ja = (JArray)JsonConvert.DeserializeObject(jo["info"].ToString());
                    jo = (JObject)JsonConvert.DeserializeObject(ja[0].ToString());
                    ja = (JArray)JsonConvert.DeserializeObject(jo["files"].ToString());

                    List<FileModel> filelist = new List<FileModel>();

                    for (int i = 0; i < ja.Count; i++)
                    {
                        // A file entry missing any of the six keys makes the indexer return null
                        // and ToString throw, so one bad entry loses the whole list.
                        FileModel filemodel = new FileModel();
                        // NAME keeps only the file part of the device path, while FPATH keeps the
                        // full path used for thumbnails and playback.
                        filemodel.NAME = Path.GetFileName(ja[i]["name"].ToString());
                        filemodel.FPATH = ja[i]["name"].ToString();
                        filemodel.SIZE = ja[i]["size"].ToString();
                        filemodel.TIME = ja[i]["createtimestr"].ToString();
                        filemodel.TIMECODE = ja[i]["createtime"].ToString();
                        filemodel.ATTR = ja[i]["type"].ToString();
                        filelist.Add(filemodel);
                    }

                    return filelist;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 获取兆业的播放文件列表
        /// </summary>
        /// <param name="httpip"></param>
        /// <param name="httpcmd"></param>
        /// <returns></returns>
        private List<FileModel> OLMstarGetFilelist(string httpip, string httpcmd)
        {
            // These record which cameras appear in the reply, for the two-channel check after the
            // parse.
            bool have_front = false;
            bool have_rear = false;
            // Created before the try, but any exception still returns null, not a partial list.
            List<FileModel> filelist = new List<FileModel>();
            try
            {
                HttpWebRequest myRequest = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                //x.x.x.x/?custom=1&cmd=2001&par=0
                myRequest.Timeout = 30000;
                HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
                StreamReader reader = new StreamReader(myResponse.GetResponseStream());
                string response = reader.ReadToEnd();
                myResponse.Close();

                if (response != null)
                {
                    // Only the third line of the reply is examined; a reply with fewer than three
                    // lines, or whose third line has no "=", gives an empty list.
                    var item = response.Split("\n");
                    if (item.Count() >= 3)
                    {
                        if (item[2].Contains("="))
                        {
                            // The line is split on single spaces into key=value tokens: F marks a
                            // front file and R a rear file, and tokens with no "=" or with more
                            // than one are skipped. Example: "F=a.mp4 R=b.mp4" yields two entries
                            // named a.mp4 and b.mp4.
                            var allstr = item[2].Split(" ");
                            for (int i = 0; i < allstr.Count(); i++)
                            {
                                var astr = allstr[i].Split("=");
                                if (astr.Count() == 2)
                                {
                                    if (astr[0] == "F")
                                    {
                                        // Only NAME is filled; the other FileModel fields stay
                                        // unset, and the chipmodel 3 branch of Shown reads NAME
                                        // alone.
                                        FileModel model = new FileModel();
                                        model.NAME = astr[1].ToString();
                                        filelist.Add(model);
                                        have_front = true;
                                    }
                                    else if (astr[0] == "R")
                                    {
                                        FileModel model = new FileModel();
                                        model.NAME = astr[1].ToString();
                                        filelist.Add(model);
                                        have_rear = true;
                                    }
                                }
                            }
                        }
                    }

                    // When Param3 is "2", both a front and a rear file are required. Otherwise the
                    // pass button is hidden, a failure is shown and the dialog result is No, but
                    // the list is still returned.
                    if (myCmd.Param3 == "2")
                    {
                        if (!have_front || !have_rear)
                        {
                            // This runs on the worker thread, so the UI changes are queued with
                            // BeginInvoke; without a window handle the failure display is skipped
                            // entirely.
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    btnrtspOK.Visible = false;
                                    btnrtspNo.Visible = true;
                                    AutoClosingMessageBox.Show("没有两路视频，测试失败!", "提示", 3000);
                                    this.DialogResult = DialogResult.No;
                                }));
                            }
                        }
                    }

                    return filelist;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Creates the player lazily if initVLC has not run yet, then starts the given URL; the
        /// RTSP option forces UDP transport.
        /// </summary>
        private async void showRTSPvideo(string url)
        {
            // Whichever of this method and initVLC runs first creates the player; the other finds
            // libVLC already set and reuses it.
            if (libVLC == null)
            {
                libVLC = new LibVLC();

                mp = new MediaPlayer(libVLC);

                mp.Volume = 100;
                videoView1.MediaPlayer = mp;
            }

            // A new Media is built for every play, and the URL goes through System.Uri, so it must
            // be absolute, which the IP prefix provides.
            var media = new Media(libVLC, new System.Uri(url));
            media.AddOption(":rtsp-udp");
            media.Parse();

            // The handlers are attached on every call, so each replay adds another subscription
            // and each tick runs the handlers once per earlier call.
            mp.TimeChanged += Mp_TimeChanged;
            mp.EndReached += Mp_EndReached;
            // Playing a new Media replaces whatever was playing, so double-clicking another
            // thumbnail switches clips.
            mp.Play(media);
            // Every caller runs on the UI thread, either from a BeginInvoke delegate or from the
            // double-click handler, which these control changes require.
            progressBarvideo.Visible = true;
            labeltime.Visible = true;
            label2.Visible = false;
        }

        /// <summary>
        /// LibVLC raises its events on its own threads, so this handler and Mp_TimeChanged touch
        /// controls only through BeginInvoke, and do nothing once the window handle is gone.
        /// </summary>
        private void Mp_EndReached(object sender, EventArgs e)
        {
            if (this.IsHandleCreated)
            {
                // Media.Duration is a long in milliseconds divided with integer arithmetic, so an
                // unknown length of -1 shows as "0 秒/ 0 秒" before the bar is filled.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    // Media.Duration is in milliseconds; 65000 ms shows "65 秒/ 65 秒".
                    labeltime.Text = (mp.Media.Duration / 1000).ToString() + " 秒/ " + (mp.Media.Duration / 1000).ToString() + " 秒";
                    progressBarvideo.Value = progressBarvideo.Maximum;
                    if(mp.IsPlaying)
                    {
                        mp.Stop();
                    }
                    // Reaching the end of the clip sets DialogResult to OK, which closes a modally
                    // shown form as passed.
                    this.DialogResult = DialogResult.OK;
                }));
            }
        }

        private void Mp_TimeChanged(object sender, MediaPlayerTimeChangedEventArgs e)
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    // Showing OK here means the pass button only appears once playback has
                    // produced a time update.
                    btnrtspOK.Visible = true;
                    // Maximum starts at 0 from the designer and is used as the "not yet sized"
                    // flag: the first tick only sets Maximum from the media duration in
                    // milliseconds, later ticks update Value.
                    if (progressBarvideo.Maximum == 0)
                    {
                        // Duration is -1 while still unknown, so the bar stays unsized and the
                        // next tick tries again; no pass is recorded until sizing succeeds.
                        if (mp.Media.Duration >= 0)
                        {
                            progressBarvideo.Maximum = (int)mp.Media.Duration;
                            labeltime.Text = ((int)mp.Time / 1000).ToString() + " 秒/ " + (mp.Media.Duration / 1000).ToString() + " 秒";
                        }
                    }
                    else
                    {
                        labeltime.Text = ((int)mp.Time / 1000).ToString() + " 秒/ " + (mp.Media.Duration / 1000).ToString() + " 秒";
                        // Time can run past the duration read at the first tick, so Value is
                        // clamped to Maximum to avoid an ArgumentOutOfRangeException from the
                        // ProgressBar.
                        if (progressBarvideo.Maximum >= (int)mp.Time)
                        {
                            // Example: with Maximum 65000 and Time 65120, the else branch sets
                            // Value to 65000.
                            progressBarvideo.Value = (int)mp.Time;
                        }
                        else
                        {
                            progressBarvideo.Value = progressBarvideo.Maximum;
                        }
                        label1.Text = "测试通过！";
                        label1.ForeColor = Color.Green;
                        // btnrtspOK was made visible earlier in this same delegate; PerformClick
                        // raises Click only for a button that can be selected, so the automatic
                        // pass below relies on that order.
                        btnrtspNo.Visible = false;

                        // The first tick after sizing marks the test as passed and clicks OK, so a
                        // clip that plays at all passes without operator input.
                        btnrtspOK.PerformClick();
                    }
                }));
            }
        }

        /// <summary>
        /// One-shot init run from a thread-pool timer about one second after Shown. The LibVLC core
        /// is initialised on the UI thread, and the timer disposes itself after its first tick so
        /// the 30000 ms period never fires again.
        /// </summary>
        private void initVLC(object o)
        {
            // Without a handle nothing is queued and the player is left for showRTSPvideo to
            // create, but the timer is still disposed below.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    if (!DesignMode)
                    {
                        // Loads the native libvlc libraries, which must happen before a LibVLC
                        // instance is constructed; DesignMode skips this inside the designer.
                        LibVLCSharp.Shared.Core.Initialize();
                    }
                    if (libVLC == null)
                    {
                        libVLC = new LibVLC();

                        mp = new MediaPlayer(libVLC);

                        mp.Volume = 100;
                        videoView1.MediaPlayer = mp;
                    }
                }));
            }
            (o as System.Threading.Timer).Dispose();
            o = null;
        }

        /// <summary>
        /// An async void event handler: it returns control to WinForms at the first await, while
        /// the device work continues on a pool thread and posts its UI changes back.
        /// </summary>
        private async void ProductionTakeVideoSDCard_Shown(object sender, EventArgs e)
        {
            // Clears the designer placeholder texts and hides the playback display until
            // showRTSPvideo reveals it.
            labelfilename.Text = "";
            labelfilename.BackColor = Color.Transparent;
            labeltime.Text = "";
            progressBarvideo.Visible = false;
            labeltime.Visible = false;
            // The one-second delay lets the VideoView get its handle before LibVLC is attached.
            System.Threading.Timer t4 = new System.Threading.Timer(new TimerCallback(initVLC));

            t4.Change(1000, 30000);
            try
            {
                // ListenKey holds the recording countdown in seconds. If it does not parse,
                // leavetime stays 0 and the fail button appears after about two ticks.
                leavetime = int.Parse(myCmd.ListenKey.Trim());
            }
            catch (Exception ex)
            {
                // Parse failures, such as a non-numeric ListenKey, are only logged; the countdown
                // timer below still starts.
                Serilog.Log.Error(ex.Message);
                Console.WriteLine(ex);
            }
            t3 = new System.Threading.Timer(new TimerCallback(leaveCallback));
            // First tick after 1000 ms, then one every 1000 ms, each on a pool thread.
            t3.Change(1000, 1000);

            // All file listing and recording work runs on a worker thread so the form stays
            // responsive while the device is driven; every control change below is marshalled back
            // with BeginInvoke, except in the chipmodel 2 branch, which adds controls directly
            // from the worker.
            await Task.Run(async () =>
            {
                // chipmodel 1: record for about 2.5 s, stop, switch to playback mode and then list
                // files. The 100 ms gaps give the device time to settle between commands; the
                // replies are not checked.
                if (chipmodel == 1)
                {
                    //拍照状态
                    SendCMD(IP, "/?custom=1&cmd=2001&par=0", "Status", "0", "0");
                    Thread.Sleep(100);
                    //设置为CDV模式
                    SendCMD(IP, "/?custom=1&cmd=4004", "Status", "0", "0");
                    Thread.Sleep(100);
                    //设置为录像模式
                    SendCMD(IP, "/?custom=1&cmd=2001&par=1", "Status", "0", "0");
                    Thread.Sleep(2500);
                    //拍照状态
                    SendCMD(IP, "/?custom=1&cmd=2001&par=0", "Status", "0", "0");
                    Thread.Sleep(100);
                    //设置为回放模式
                    SendCMD(IP, "/?custom=1&cmd=3001&par=2", "Status", "0", "0");
                    Thread.Sleep(100);
                    //获取播放文件列表
                    FileList = NTKGetFilelist(IP, "/?custom=1&cmd=3015");
                    // IsHandleCreated guards BeginInvoke, which throws when the form has no window
                    // handle; a null list from any request or parse failure adds nothing, leaving
                    // the countdown to offer fail.
                    if (FileList != null && this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            // Files are added newest-last-first, so the last file reported is
                            // shown first and is the one played automatically.
                            for (int i = FileList.Count - 1; i >= 0; i--)
                            {
                                // Each file gets a 384 x 276 panel with a 216-pixel thumbnail
                                // docked at the top and a caption docked at the bottom, laid out
                                // in order by flowLayoutPanel1.
                                Panel pictureboxpanel = new Panel();
                                pictureboxpanel.Width = 384;
                                pictureboxpanel.Height = 276;

                                PictureBox pb = new PictureBox();
                                pb.Dock = DockStyle.Top;
                                pb.LoadCompleted += pictureBox1_LoadCompleted;
                                pb.DoubleClick += FileButton_DoubleClick;
                                pb.Width = 384;
                                pb.Height = 216;
                                pb.UseWaitCursor = true;
                                pb.WaitOnLoad = false;
                                // The Tag keeps the path that FileButton_DoubleClick turns back
                                // into a playback URL.
                                pb.Tag = FileList[i].FPATH;
                                // LoadAsync fetches the thumbnail in the background while the wait
                                // cursor shows; pictureBox1_LoadCompleted turns the cursor off.
                                pb.LoadAsync(IP + "/" + FileList[i].FPATH + "?custom=1&cmd=4001");
                                pb.SizeMode = PictureBoxSizeMode.CenterImage;
                                pictureboxpanel.Controls.Add(pb);

                                Label lb = new Label();
                                lb.Dock = DockStyle.Bottom;
                                lb.Width = 384;
                                lb.Height = 50;
                                lb.BackColor = Color.Transparent;
                                lb.Location = new Point(0, 236);
                                lb.ForeColor = Color.Black;
                                lb.TextAlign = ContentAlignment.MiddleCenter;
                                // SIZE is in bytes here, so 5242880 shows "5M".
                                lb.Text = FileList[i].TIME + "    " + Math.Round(float.Parse(FileList[i].SIZE) / 1024.0 / 1024.0, 1).ToString() + "M";
                                pictureboxpanel.Controls.Add(lb);

                                flowLayoutPanel1.Controls.Add(pictureboxpanel);
                                // The loop runs from the end, so this is its first pass: the last
                                // listed file is both shown first and played.
                                if (i == FileList.Count - 1)
                                {
                                    label1.Text = "正在播放视频文件";
                                    labelfilename.TextAlign = ContentAlignment.MiddleCenter;
                                    labelfilename.Text = FileList[i].FPATH;
                                    if (chipmodel == 1)
                                    {
                                        showRTSPvideo(IP + "/" + FileList[i].FPATH);
                                    }
                                }
                            }
                        }));
                    }
                }
                else if (chipmodel == 2)
                {
                    // SendCMD returns "0" for fetchType "2" whatever the reply, and the result is
                    // not read, so this request only puts the device into playback mode before the
                    // 500 ms pause.
                    SendCMD(IP, "/app/playback?param=enter", "info", "success", "2");
                    await Task.Delay(500);
                    // Unlike chipmodels 1 and 3, this branch starts no playback; a clip plays only
                    // after a thumbnail is double-clicked, and the countdown keeps running until
                    // then.
                    FileList = YZGetFilelist(IP, "/app/getfilelist");
                    if (FileList != null && this.IsHandleCreated)
                    {
                        // Panels are built one per Invoke with 100 ms between them, so thumbnails
                        // appear one at a time. Invoke waits for its delegate, so the delegate
                        // reads i before the loop decrements it.
                        for (int i = FileList.Count - 1; i >= 0; i--)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                            Panel pictureboxpanel = new Panel();
                            pictureboxpanel.Width = 384;
                            pictureboxpanel.Height = 276;

                            PictureBox pb = new PictureBox();
                            pb.Dock = DockStyle.Top;
                            pb.LoadCompleted += pictureBox1_LoadCompleted;
                            pb.DoubleClick += FileButton_DoubleClick;
                            pb.Width = 384;
                            pb.Height = 216;
                            pb.UseWaitCursor = true;
                            pb.WaitOnLoad = false;
                            // Tag holds the full device path from the list, which the double-click
                            // handler appends after the address and a slash.
                            pb.Tag = FileList[i].FPATH;
                            pb.LoadAsync(IP + "/app/getthumbnail?file=" + FileList[i].FPATH);
                            pb.SizeMode = PictureBoxSizeMode.CenterImage;
                            pictureboxpanel.Controls.Add(pb);

                            Label lb = new Label();
                            lb.Dock = DockStyle.Bottom;
                            lb.Width = 384;
                            lb.Height = 30;
                            lb.BackColor = Color.Transparent;
                            lb.Location = new Point(0, 226);
                            lb.ForeColor = Color.Black;
                            lb.TextAlign = ContentAlignment.TopLeft;
                            // SIZE is divided once by 1024 here, so the device reports this size
                            // in KB; 5120 shows "5M".
                            lb.Text = FileList[i].NAME + "    " + Math.Round(float.Parse(FileList[i].SIZE) / 1024.0, 1).ToString() + "M";
                            pictureboxpanel.Controls.Add(lb);

                            flowLayoutPanel1.Controls.Add(pictureboxpanel);
                            }));
                            await Task.Delay(100);
                        }
                    }
                }
                else if (chipmodel == 3)
                {
                    //记录
                    SendCMD(IP, "/cgi-bin/Config.cgi?action=set&property=Video&value=recordon", "", "", "");
                    // The recordon and recordoff requests bracket a 3000 ms recording; an empty
                    // fetchType always yields "0", so neither reply is checked.
                    Thread.Sleep(3000);
                    SendCMD(IP, "/cgi-bin/Config.cgi?action=set&property=Video&value=recordoff", "", "", "");
                    Thread.Sleep(100);
                    // With Param3 "2" and a missing channel, this call has already queued the
                    // failure display before the panels below are queued.
                    FileList = OLMstarGetFilelist(IP, "/cgi-bin/Config.cgi?action=get&property=recpath");
                    if (FileList != null && this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            for (int i = FileList.Count - 1; i >= 0; i--)
                            {
                                Panel pictureboxpanel = new Panel();
                                pictureboxpanel.Width = 384;
                                pictureboxpanel.Height = 276;

                                PictureBox pb = new PictureBox();
                                pb.Dock = DockStyle.Top;
                                pb.LoadCompleted += pictureBox1_LoadCompleted;
                                pb.DoubleClick += FileButton_DoubleClick;
                                pb.Width = 384;
                                pb.Height = 216;
                                pb.UseWaitCursor = true;
                                pb.WaitOnLoad = false;
                                // NAME is the device path as reported, used alike for the Tag, the
                                // /thumb/ thumbnail URL and the playback URL.
                                pb.Tag = FileList[i].NAME;
                                pb.LoadAsync(IP + "/thumb/" + FileList[i].NAME);
                                pb.SizeMode = PictureBoxSizeMode.CenterImage;
                                pictureboxpanel.Controls.Add(pb);

                                Label lb = new Label();
                                lb.Dock = DockStyle.Bottom;
                                lb.Width = 384;
                                lb.Height = 30;
                                lb.BackColor = Color.Transparent;
                                lb.Location = new Point(0, 226);
                                lb.ForeColor = Color.Black;
                                lb.TextAlign = ContentAlignment.TopLeft;
                                // The caption shows only the file part of NAME; no size is shown
                                // because this reply carries none.
                                lb.Text = Path.GetFileName(FileList[i].NAME);
                                pictureboxpanel.Controls.Add(lb);

                                flowLayoutPanel1.Controls.Add(pictureboxpanel);

                                if (i == FileList.Count - 1)
                                {
                                    label1.Text = "正在播放视频文件";
                                    labelfilename.TextAlign = ContentAlignment.MiddleCenter;
                                    labelfilename.Text = FileList[i].NAME;
                                    showRTSPvideo(IP + "/" + FileList[i].NAME);
                                    // labeltime is hidden again right after showRTSPvideo makes it
                                    // visible.
                                    labeltime.Visible = false;
                                }
                            }
                        }));
                    }
                }
            });
        }
        /// <summary>
        /// LoadCompleted is raised for failed loads as well, so the wait cursor clears even when a
        /// thumbnail cannot be fetched.
        /// </summary>
        private void pictureBox1_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {

            (sender as PictureBox).UseWaitCursor = false;
        }
        /// <summary>
        /// All three chipmodels play IP + "/" + Tag; for any other value the file name label
        /// changes but nothing plays.
        /// </summary>
        private void FileButton_DoubleClick(object sender, EventArgs e)
        {
            //DoubleClick 事件的处理方法
            labelfilename.Text = (sender as PictureBox).Tag?.ToString() ?? "";
            labelfilename.Width = videoView1.Width;
            label1.Text = "正在播放视频文件";
            labelfilename.TextAlign = ContentAlignment.MiddleCenter;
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
        private void btnrtspOK_Click(object sender, EventArgs e)
        {
            // With a callback, the result is stored in FormResult and the form is closed before
            // the callback runs. Without one, setting DialogResult closes a modally shown form.
            if (_callback != null)
            {
                // Close runs FormClosing, with its blocking device request, and FormClosed, which
                // disposes the form, all before the callback is invoked.
                FormResult = DialogResult.OK;
                this.Close();
                _callback?.Invoke("");
            }
            else
            {
                // Setting DialogResult on a modally shown form closes it and makes ShowDialog
                // return OK.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void btnrtspNo_Click(object sender, EventArgs e)
        {
            if (_callback != null)
            {
                // Same order as the pass handler: FormResult is set, the form closes and is
                // disposed, then the callback runs with an empty string.
                FormResult = DialogResult.No;
                this.Close();
                _callback?.Invoke("");
            }
            else
            {
                this.DialogResult = DialogResult.No;
            }
        }

        private void ProductionTakeVideoSDCard_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears the singleton so CreateInstrance builds a fresh form next time.
            frm.Dispose();
            frm = null;
        }

        private async void ProductionTakeVideoSDCard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // closed stops the countdown timer from queuing UI updates while the form is torn
            // down.
            closed = true;
            // The text is set before the blocking request below; chipmodel 3 sends no exit request
            // at all.
            label1.Text = "正在关闭...";
            // Takes the device out of playback mode before closing. This call is synchronous, so
            // closing waits up to the 15 s HTTP timeout.
            if (chipmodel == 1)
            {
                //退出
                SendCMD(IP, "/?custom=1&cmd=3001&par=1", "Status", "0", "0");
            }
            else if (chipmodel == 2)
            {
                SendCMD(IP, "/app/playback?param=exit", "info", "success", "2");
            }
            // The player is stopped and disposed off the UI thread; FormClosing does not wait for
            // this task, so disposal may finish after the form is gone.
            await Task.Run(async () =>
            {
                // Both creation paths set libVLC just before mp, so libVLC is disposed here only
                // together with a non-null mp.
                if (mp != null)
                {
                    if (mp.IsPlaying)
                    {
                        mp.Stop();
                    }
                    mp.Dispose();
                    mp = null;
                    libVLC.Dispose();
                    libVLC = null;
                }
            });
        }

        private void ProductionTakeVideoSDCard_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// F4/F5 pass and F1/F2 fail, but only while the matching button is visible and enabled.
        /// KeyPreview lets the form see these keys before child controls.
        /// </summary>
        private void ProductionTakeVideoSDCard_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.F5)
            {
                if (this.btnrtspOK.Enabled && this.btnrtspOK.Visible)
                {
                    this.btnrtspOK.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F1 || e.KeyCode == Keys.F2)
            {
                if (this.btnrtspNo.Enabled && this.btnrtspNo.Visible)
                {
                    this.btnrtspNo.PerformClick();
                }
            }
        }

        /// <summary>
        /// Required by IMessageReceiver; this form takes no action on it.
        /// </summary>
        public async void ReceiveIPMessage(string ip)
        {


        }
        /// <summary>
        /// Remote-key messages are accepted only from the device address. chipmodel 1 sends XML
        /// whose Function/String text is the key code; chipmodels 2 and 3 send the key string
        /// directly. Both are compared with okkeystr and nokeystr.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
            // Contains is used because IP carries a scheme prefix while fromip is the bare
            // address.
            if (IP.Contains(fromip))
            {
                // chipmodel 1 keys arrive as XML: malformed text is logged and dropped, and a
                // message without a Function/String node is ignored.
                if (chipmodel == 1)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    try
                    {
                        xmlDoc.LoadXml(message);
                    }
                    catch (XmlException ex)
                    {
                        Serilog.Log.Error(ex.Message);
                        return;
                    }
                    string parentNode = "Function/String";
                    XmlNode keystring = xmlDoc.SelectSingleNode(parentNode);
                    if (keystring != null)
                    {
                        // InnerText gathers all the text under the String element, and it must
                        // equal okkeystr or nokeystr exactly.
                        string keycode = keystring.InnerText.ToString();
                        if (keycode == okkeystr)
                        {
                            // The click is queued onto the UI thread with BeginInvoke so that it
                            // runs where the form's controls live.
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                // PerformClick raises Click only when the button can be selected,
                                // so a key arriving while the button is still hidden does nothing
                                // even though Enabled is true.
                                if (btnrtspOK.Enabled)
                                {
                                    btnrtspOK.PerformClick();
                                }
                            }));
                        }
                        else if (keycode == nokeystr)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (btnrtspNo.Enabled)
                                {
                                    btnrtspNo.PerformClick();
                                }
                            }));
                        }
                    }
                }
                else if (chipmodel == 2)//云舟
                {
                    // chipmodels 2 and 3 compare the raw message exactly, with no trimming or XML
                    // unwrapping.
                    if (message == okkeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (btnrtspOK.Enabled)
                            {
                                btnrtspOK.PerformClick();
                            }
                        }));
                    }
                    else if (message == nokeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (btnrtspNo.Enabled)
                            {
                                btnrtspNo.PerformClick();
                            }
                        }));
                    }
                }
                else if (chipmodel == 3)//兆业
                {
                    if (message == okkeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (btnrtspOK.Enabled)
                            {
                                btnrtspOK.PerformClick();
                            }
                        }));
                    }
                    else if (message == nokeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (btnrtspNo.Enabled)
                            {
                                btnrtspNo.PerformClick();
                            }
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container when one exists, then lets Form dispose its
        /// child controls and window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 100-pixel top strip holding the pass and fail buttons, the status text, the
        /// countdown and the progress bar. Below it sits a horizontal split, with the video and its
        /// file-name overlay above the thumbnail list. Both buttons start hidden and
        /// progressBarvideo.Maximum starts at 0, which the playback handlers depend on.
        /// </summary>
        private void InitializeComponent()
        {
            this.videoView1 = new LibVLCSharp.WinForms.VideoView();
            this.toppanel = new Panel();
            this.labeltime = new Label();
            this.progressBarvideo = new ProgressBar();
            this.btnrtspNo = new Button();
            this.label2 = new Label();
            this.btnrtspOK = new Button();
            this.label1 = new Label();
            this.labelfilename = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.splitContainer1 = new SplitContainer();
            this.Clientpanel = new Panel();
            ((ISupportInitialize)(this.videoView1)).BeginInit();
            this.toppanel.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.Clientpanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // videoView1
            // 
            this.videoView1.BackColor = Color.Black;
            this.videoView1.Dock = DockStyle.Fill;
            this.videoView1.Location = new Point(0, 0);
            this.videoView1.MediaPlayer = null;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new Size(845, 378);
            this.videoView1.TabIndex = 3;
            this.videoView1.Text = "videoView1";
            // 
            // toppanel
            // 
            this.toppanel.BackColor = Color.Transparent;
            this.toppanel.Controls.Add(this.labeltime);
            this.toppanel.Controls.Add(this.progressBarvideo);
            this.toppanel.Controls.Add(this.btnrtspNo);
            this.toppanel.Controls.Add(this.label2);
            this.toppanel.Controls.Add(this.btnrtspOK);
            this.toppanel.Controls.Add(this.label1);
            this.toppanel.Dock = DockStyle.Top;
            this.toppanel.Location = new Point(0, 0);
            this.toppanel.Name = "toppanel";
            this.toppanel.Size = new Size(845, 100);
            this.toppanel.TabIndex = 1;
            // 
            // labeltime
            // 
            this.labeltime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.labeltime.AutoSize = true;
            this.labeltime.ForeColor = Color.Black;
            this.labeltime.Location = new Point(773, 40);
            this.labeltime.Name = "labeltime";
            this.labeltime.Size = new Size(43, 17);
            this.labeltime.TabIndex = 13;
            this.labeltime.Text = "label1";
            // 
            // progressBarvideo
            // 
            this.progressBarvideo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.progressBarvideo.BackColor = Color.FromArgb(0, 0, 64);
            this.progressBarvideo.Location = new Point(558, 41);
            this.progressBarvideo.Maximum = 0;
            this.progressBarvideo.Name = "progressBarvideo";
            this.progressBarvideo.Size = new Size(200, 12);
            this.progressBarvideo.Step = 1;
            this.progressBarvideo.TabIndex = 12;
            // 
            // btnrtspNo
            // 
            this.btnrtspNo.Font = new Font("Microsoft YaHei UI", 13.875F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.btnrtspNo.ForeColor = Color.Red;
            this.btnrtspNo.Location = new Point(157, 17);
            this.btnrtspNo.Name = "btnrtspNo";
            this.btnrtspNo.Size = new Size(126, 57);
            this.btnrtspNo.TabIndex = 11;
            this.btnrtspNo.Text = "测试不通过";
            this.btnrtspNo.UseVisualStyleBackColor = true;
            this.btnrtspNo.Visible = false;
            this.btnrtspNo.Click += new EventHandler(this.btnrtspNo_Click);
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft YaHei UI", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new Point(682, 27);
            this.label2.Name = "label2";
            this.label2.Size = new Size(134, 31);
            this.label2.TabIndex = 1;
            this.label2.Text = "录影倒计时";
            // 
            // btnrtspOK
            // 
            this.btnrtspOK.Font = new Font("Microsoft YaHei UI", 13.875F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.btnrtspOK.Location = new Point(33, 17);
            this.btnrtspOK.Name = "btnrtspOK";
            this.btnrtspOK.Size = new Size(108, 57);
            this.btnrtspOK.TabIndex = 10;
            this.btnrtspOK.Text = "测试通过";
            this.btnrtspOK.UseVisualStyleBackColor = true;
            this.btnrtspOK.Visible = false;
            this.btnrtspOK.Click += new EventHandler(this.btnrtspOK_Click);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft YaHei UI", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(354, 26);
            this.label1.Name = "label1";
            this.label1.Size = new Size(158, 31);
            this.label1.TabIndex = 0;
            this.label1.Text = "机器正在录像";
            // 
            // labelfilename
            // 
            this.labelfilename.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelfilename.AutoSize = true;
            this.labelfilename.BackColor = Color.Black;
            this.labelfilename.Font = new Font("Microsoft YaHei UI", 13.875F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labelfilename.ForeColor = Color.White;
            this.labelfilename.Location = new Point(0, 0);
            this.labelfilename.Name = "labelfilename";
            this.labelfilename.Size = new Size(36, 26);
            this.labelfilename.TabIndex = 4;
            this.labelfilename.Text = "11";
            this.labelfilename.TextAlign = ContentAlignment.TopCenter;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Location = new Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(845, 181);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = Color.Black;
            this.splitContainer1.Panel1.Controls.Add(this.labelfilename);
            this.splitContainer1.Panel1.Controls.Add(this.videoView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.flowLayoutPanel1);
            this.splitContainer1.Size = new Size(845, 563);
            this.splitContainer1.SplitterDistance = 378;
            this.splitContainer1.TabIndex = 0;
            // 
            // Clientpanel
            // 
            this.Clientpanel.Controls.Add(this.splitContainer1);
            this.Clientpanel.Dock = DockStyle.Fill;
            this.Clientpanel.Location = new Point(0, 100);
            this.Clientpanel.Name = "Clientpanel";
            this.Clientpanel.Size = new Size(845, 563);
            this.Clientpanel.TabIndex = 2;
            // 
            // ProductionTakeVideoSDCard
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(845, 663);
            this.Controls.Add(this.Clientpanel);
            this.Controls.Add(this.toppanel);
            this.KeyPreview = true;
            this.Name = "ProductionTakeVideoSDCard";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "存储卡文件列表";
            this.FormClosing += new FormClosingEventHandler(this.ProductionTakeVideoSDCard_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.ProductionTakeVideoSDCard_FormClosed);
            this.Load += new EventHandler(this.ProductionTakeVideoSDCard_Load);
            this.Shown += new EventHandler(this.ProductionTakeVideoSDCard_Shown);
            this.KeyDown += new KeyEventHandler(this.ProductionTakeVideoSDCard_KeyDown);
            ((ISupportInitialize)(this.videoView1)).EndInit();
            this.toppanel.ResumeLayout(false);
            this.toppanel.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.Clientpanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
