/*
 * Runs one manual production step for a camera's microphone. It sends a command to the device over
 * HTTP, counts down while the device records, then downloads the raw recording and plays it on the
 * PC so the operator can press pass or fail. Shown makes the first request on a pool thread and,
 * if it succeeds, starts the one-second timer t3, whose RecodingleaveCallback runs the countdown,
 * download and looping playback. AutoTestCMD is the shared request-and-check helper, and it reads
 * replies as XML, line text or JSON according to fetchType. FormClosing sets closed first so that
 * timer and playback callbacks stop touching the form, and the buttons, function keys and
 * ReceiveMessage all end the step through DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using NAudio.Wave;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductRecodingSoundCheckMicByPC : Form, IMessageReceiver
    {
        /// <summary>
        /// Private copy of the step's settings, filled field by field in the constructor so that
        /// splitting SendCmd never changes the caller's model.
        /// </summary>
        private SolutionCmdModel myCmd;

        /// <summary>
        /// Base address joined to command paths and file paths by plain concatenation, with no
        /// separator added (for example IP + "/voice.pcm").
        /// </summary>
        private string IP;

        /// <summary>
        /// Index into Param1Str, raised by TimerCallback before it reads the list.
        /// </summary>
        private int curindex = 0;

        private int curcheck = 0;

        /// <summary>
        /// Seconds left in the recording countdown, set from ListenValue in Shown and lowered by
        /// one on each t3 tick.
        /// </summary>
        private int leavetime = 0;

        /// <summary>
        /// Set at the start of FormClosing. Background callbacks check it before posting work to
        /// the UI thread or restarting playback.
        /// </summary>
        private bool closed = false;

        /// <summary>
        /// Chooses how AutoTestCMD reads replies: "0" as XML, "1" as line text, "2" as JSON. It
        /// also picks the recording path on the device, and ReceiveMessage parses it as an int.
        /// </summary>
        private string fetchType = "0";

        /// <summary>
        /// Set in Shown whenever SendCmd contains "#"-separated parts.
        /// </summary>
        private bool needshowsendcmd = false;

        private int checktime = 10;

        /// <summary>
        /// Second half of a SendCmd of the form "start;stop", sent to the device when the step
        /// ends. The pass button clears it after sending so it is not sent twice.
        /// </summary>
        private string closesendcmd = "";
        private string SendCmd = "";
        private string checkcmd = "";

        /// <summary>
        /// Texts that ReceiveMessage treats as a remote pass or fail, compared by exact equality.
        /// </summary>
        public string okkeystr = "";
        public string nokeystr = "";

        /// <summary>
        /// True only when CmdAttr is 7.
        /// </summary>
        private bool needloopsendcmd = false;

        /// <summary>
        /// Filled in Shown from SendCmd split on "#". Each part's command goes into sendcmdlist,
        /// and its "*" suffix (or 1 when there is no "*") goes into sendcmdtimelist.
        /// </summary>
        IList<string> sendcmdlist = new BindingList<string>();
        IList<int> sendcmdtimelist = new BindingList<int>();

        /// <summary>
        /// Descriptions that TimerCallback shows one per call, indexed by curindex.
        /// </summary>
        IList<string> Param1Str = new BindingList<string>();
        IList<int> Param1time = new BindingList<int>();
        /// <summary>
        /// Player for the downloaded recording. It is replaced by a new one each time
        /// OnPlaybackStopped restarts playback.
        /// </summary>
        private WaveOutEvent outputDevice;

        /// <summary>
        /// Countdown timer created in Shown. Every path that stops it calls Change(-1, -1), Dispose
        /// and sets null, and the null checks keep a second stop from touching a disposed timer.
        /// </summary>
        private System.Threading.Timer t3;

        /// <summary>
        /// Copies the model, takes the window title from CmdName, and splits SendCmd at ";" into
        /// the command sent now and the closing command.
        /// </summary>
        public ProductRecodingSoundCheckMicByPC(string sfetchType, string ip, SolutionCmdModel cmdModel)
        {
            this.InitializeComponent();
            this.Text = cmdModel.CmdName;
            this.fetchType = sfetchType;
            this.myCmd = new SolutionCmdModel();
            this.myCmd.Param1 = cmdModel.Param1;
            this.myCmd.Param2 = cmdModel.Param2;
            this.myCmd.Param3 = cmdModel.Param3;
            this.myCmd.CmdName = cmdModel.CmdName;
            this.myCmd.SendCmd = cmdModel.SendCmd;
            this.myCmd.Id = cmdModel.Id;
            this.myCmd.CmdAttr = cmdModel.CmdAttr;
            this.myCmd.ImgSrc = cmdModel.ImgSrc;
            this.myCmd.ListenKey = cmdModel.ListenKey;
            this.myCmd.ListenValue = cmdModel.ListenValue;
            this.myCmd.OrderSort = cmdModel.OrderSort;
            this.myCmd.TestMethod = cmdModel.TestMethod;
            this.myCmd.TestMode = cmdModel.TestMode;
            this.myCmd.ReturnKey = cmdModel.ReturnKey;
            this.myCmd.ReturnValue = cmdModel.ReturnValue;
            this.IP = ip;

            // CmdAttr 7 only sets needloopsendcmd here.
            if (this.myCmd.CmdAttr == 7)
            {
                this.needloopsendcmd = true;
            }

            // With SendCmd "a;b" the step sends "a" and keeps "b" as closesendcmd. Only the first
            // two parts are used, and the "#" parsing in Shown sees only the part before ";".
            if (this.myCmd != null && this.myCmd.SendCmd.Contains(";"))
            {
                this.closesendcmd = cmdModel.SendCmd.Split(";")[1];
                this.myCmd.SendCmd = cmdModel.SendCmd.Split(";")[0];
            }
        }

        /// <summary>
        /// One-shot callback for a System.Threading.Timer passed in as its state. It moves to the
        /// next entry of Param1Str, shows it on labdesc through BeginInvoke, then stops and
        /// disposes that timer so it fires only once.
        /// </summary>
        private void TimerCallback(Object o)
        {
            // The index is raised before the read, so the first call, starting from 0, shows
            // Param1Str[1].
            this.curindex += 1;
            if (!closed)
                this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (this.labdesc != null)
                            {
                                this.labdesc.Text = this.Param1Str[this.curindex];
                            }
                        }));

            ((System.Threading.Timer)o).Change(-1, -1);
            ((System.Threading.Timer)o).Dispose();
            // This clears only the local parameter; the timer it referred to has already been
            // disposed above.
            o = null;
        }

        /// <summary>
        /// Countdown tick that shows the remaining seconds and stops and releases t3 once leavetime
        /// falls below zero. Starting from 3, the label shows 2, 1, 0, and the fourth tick stops
        /// the timer.
        /// </summary>
        private void leaveCallback(Object o)
        {
            this.leavetime -= 1;
            if (this.leavetime < 0)
            {
                if (this.t3 != null)
                {
                    this.t3.Change(-1, -1);
                    this.t3.Dispose();
                    this.t3 = null;
                }
            }
            else
            {
                if (!closed)
                    this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (this.label2 != null)
                            {
                                this.label2.Text = "测试倒计时：" + this.leavetime.ToString();
                            }
                        }));
            }

        }

        /// <summary>
        /// Streams the body of a GET request to savePath with HttpClient, overwriting any existing
        /// file, whatever the HTTP status. Because it is async void, callers cannot await it or
        /// observe its exceptions.
        /// </summary>
        private async void downloadfile(string url, string savePath)
        {
            using (HttpClient client = new HttpClient())
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    {
                        using (FileStream fileStream = new FileStream(savePath, FileMode.Create))
                        {
                            await stream.CopyToAsync(fileStream);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blocking download that copies the response to localPath and returns true once the copy
        /// finishes, or false on any exception. Request and response are released on both paths,
        /// and each release has its own empty catch so one failure does not skip the other.
        /// </summary>
        public static Boolean HttpDownloadFile2(string downloadUrl, string localPath)
        {
            bool flag = false;

            // Running total of bytes written. It is counted but not returned.
            int bytesProcessed = 0;


            // Assign values to these objects here so that they can
            // be referenced in the catch block
            Stream remoteStream = null;
            Stream localStream = null;
            HttpWebRequest request = null;
            WebResponse response = null;

            // Use a try/catch block as both the WebRequest and Stream
            // classes throw exceptions upon error
            try
            {
                // Create a request for the specified remote file name
                request = WebRequest.Create(downloadUrl) as HttpWebRequest;
                // Limit in milliseconds for getting the response, here 3 seconds.
                request.Timeout = 3000;
                // Send the request to the server and retrieve the
                // WebResponse object 
                response = request.GetResponse() as HttpWebResponse;

                // Once the WebResponse object has been retrieved,
                // get the stream object associated with the response's data
                remoteStream = response.GetResponseStream();

                // Create the local file
                localStream = new FileStream(localPath, FileMode.Create);

                // Allocate a 1k buffer
                int bytesRead = 0;
                int blockSize = 1024;
                byte[] buffer = new byte[blockSize];

                // Simple do/while loop to read from stream until
                // no bytes are returned
                do
                {
                    // Read data (up to 1k) from the stream
                    bytesRead = remoteStream.Read(buffer, 0, blockSize);

                    // Write the data to the local file
                    localStream.Write(buffer, 0, bytesRead);

                    // Increment total bytes processed
                    bytesProcessed += bytesRead;
                } while (bytesRead > 0);

                localStream.Close();
                remoteStream.Close();

                // flag becomes true only after the whole body has been copied and both streams are
                // closed.
                flag = true;

                try
                {
                    if (response != null)
                    {
                        response.Close();
                        response = null;

                    }
                }
                catch (System.Exception)
                {
                }

                try
                {
                    if (request != null)
                    {
                        request.Abort();
                        request = null;
                    }
                }
                catch (System.Exception)
                {
                }
            }
            catch (Exception)
            {
                // Any exception from creating the request, connecting, reading or writing ends
                // here with false.
                flag = false;
                try
                {
                    if (response != null)
                    {
                        response.Close();
                        response = null;

                    }
                }
                catch (System.Exception)
                {
                }

                try
                {
                    if (request != null)
                    {
                        request.Abort();
                        request = null;
                    }
                }
                catch (System.Exception)
                {
                }


            }

            return flag;
        }

        /// <summary>
        /// Same blocking 1 KB copy as HttpDownloadFile2, but the two streams use using
        /// declarations. It returns path on success and "" on any exception, and
        /// RecodingleaveCallback tells the two apart by comparing the result with the path it
        /// passed.
        /// </summary>
        private string HttpDownloadFile(string url, string path)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            try
            {

                //设置参数
                request = WebRequest.Create(url) as HttpWebRequest;
                request.Timeout = 3000;
                response = request.GetResponse() as HttpWebResponse;

                using Stream responseStream = response.GetResponseStream();

                //创建本地文件写入流
                using Stream stream = new FileStream(path, FileMode.Create);

                byte[] bArr = new byte[1024];

                // Read returns 0 only at the end of the stream, so the loop copies until the
                // device finishes the body. A short read just writes fewer bytes.
                int size = responseStream.Read(bArr, 0, (int)bArr.Length);

                while (size > 0)

                {

                    stream.Write(bArr, 0, size);

                    size = responseStream.Read(bArr, 0, (int)bArr.Length);

                }

                // The explicit Close calls end both streams before the response is released. The
                // using declarations dispose them again when the method exits, which streams
                // allow.
                stream.Close();

                responseStream.Close();

                if (response != null)
                {
                    response.Close();
                    response = null;
                }
                if (request != null)
                {
                    request.Abort();
                    request = null;
                }

                return path;

            }
            catch (System.Exception)
            {
                if (response != null)
                {
                    response.Close();
                    response = null;
                }
                if (request != null)
                {
                    request.Abort();
                    request = null;

                }
                // A partly written file stays on disk after an error; only the "" result marks the
                // failure.
                return "";
            }

        }

        /// <summary>
        /// Playback-stopped handler that plays the recording again while closed is false, so the
        /// operator hears it on a loop until the form closes.
        /// </summary>
        private void OnPlaybackStopped(object sender, StoppedEventArgs e)
        {


            if (!closed)
            {
                if (this.outputDevice != null)
                {
                    // The finished player is disposed and cleared before PlayOnlineAudio builds a
                    // new one, so outputDevice always refers to the current player.
                    this.outputDevice.Dispose();
                    this.outputDevice = null;
                }

                // Same local path that RecodingleaveCallback downloads to, in the process's
                // working directory.
                String savePath = Directory.GetCurrentDirectory() + "\\voice.pcm";
                // The returned task is not awaited; PlayOnlineAudio catches its own exceptions.
                PlayOnlineAudio(savePath);
            }

        }

        /// <summary>
        /// Reads the file at audioUrl from local disk, wraps its bytes as headerless PCM and starts
        /// playback on a new WaveOutEvent. It returns as soon as Play is called, not when the sound
        /// ends, and any error, such as a missing file, is swallowed and nothing plays.
        /// </summary>
        async Task PlayOnlineAudio(string audioUrl)
        {

            try
            {
                // The whole file is read into memory at once, so the file on disk is not held open
                // during playback.
                MemoryStream responseStream = new MemoryStream(File.ReadAllBytes(audioUrl));

                //RawSourceWaveStream没有提供类似WaveFileReader的title,time这些方法，因为RawSourceWaveStream用来各种
                //格式的source
                int sampleRate = 16000;
                // The data is taken as 16 kHz, 16-bit, mono with no header. At that rate one
                // second is 16000 × 2 = 32000 bytes, so a 160000-byte file plays for 5 seconds.
                int sampleBit = 16;
                int channel = 1;
                var format = new NAudio.Wave.WaveFormat(sampleRate, sampleBit, channel);
                var waveStream = new NAudio.Wave.RawSourceWaveStream(responseStream, format);

                this.outputDevice = new WaveOutEvent();

                this.outputDevice.Init(waveStream);
                // Two handlers run on every stop: the first restarts playback, the second disposes
                // this stream.
                this.outputDevice.PlaybackStopped += OnPlaybackStopped;
                this.outputDevice.PlaybackStopped += (s, a) => waveStream.Dispose();
                // Play starts sound on NAudio's own playback thread and returns at once.
                this.outputDevice.Play();


            }
            catch (System.Exception)
            {

            }

        }
        /// <summary>
        /// Per-second t3 tick for the recording phase. If ListenValue is "5", leavetime starts at
        /// 5, the label shows 4, 3, 2 and 1 on the first four ticks, and the fifth tick, at exactly
        /// 0, ends the countdown, downloads the recording and plays it. Any tick where the count is
        /// not exactly 0 only updates the label.
        /// </summary>
        private async void RecodingleaveCallback(object o)
        {
            this.leavetime -= 1;

            if (this.leavetime == 0)
            {
                if (!closed)
                    this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (this.label2 != null)
                            {
                                this.label2.Text = "测试倒计时：" + this.leavetime.ToString();
                            }
                            // Param2 replaces the prompt once recording time is over.
                            this.labdesc.Text = myCmd.Param2;
                        }));

                // When ListenKey is set, it is sent as a further command with ReturnKey and
                // ReturnValue, and its result is ignored.
                if (this.myCmd.ListenKey != "")
                {
                    this.AutoTestCMD(this.IP, myCmd.ListenKey, myCmd.ReturnKey, myCmd.ReturnValue);
                }

                // Stopping and clearing t3 here ends the countdown. FormClosing checks for null,
                // so it does not dispose the timer a second time.
                if (this.t3 != null)
                {
                    this.t3.Change(-1, -1);
                    this.t3.Dispose();
                    this.t3 = null;

                }

                // Device path of the recording: IP + "/voice.pcm" when fetchType is "0" or any
                // other value, and IP + "/mnt/mmc/voice.pcm" when it is "1" or "2".
                string cgi = "";
                //录音
                cgi = IP + "/voice.pcm";
                if (this.fetchType == "2")
                {
                    cgi = IP + "/mnt/mmc/voice.pcm";
                }
                if (this.fetchType == "1")
                {
                    cgi = IP + "/mnt/mmc/voice.pcm";
                }

                String savePath = Directory.GetCurrentDirectory() + "\\voice.pcm";

                // Deleting the old copy first means the file at savePath can only come from this
                // run's download.
                if (File.Exists(savePath))
                {
                    File.Delete(savePath);
                }
                // HttpDownloadFile returns "" on failure, so matching savePath is the success
                // test.
                if (this.HttpDownloadFile(cgi, savePath) == savePath)
                {

                    //播放录音
                    if (!closed)
                    {
                        // Playback has only started when this returns. The buttons are enabled
                        // right away, while the recording loops.
                        await PlayOnlineAudio(savePath);

                        this.BeginInvoke(new MethodInvoker(() =>
                            {
                                this.btn1.Enabled = true;
                                this.btn2.Enabled = true;
                            }));

                    }

                }
                else
                {
                    // After a failed download only the fail button is enabled, so the step can
                    // only end as a failure.
                    this.BeginInvoke(new MethodInvoker(() =>
                        {
                            this.btn1.Enabled = false;
                            this.btn2.Enabled = true;
                        }));
                }

            }
            else
            {
                if (!closed)
                    this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (this.label2 != null)
                            {
                                this.label2.Text = "测试倒计时：" + this.leavetime.ToString();
                            }
                        }));
            }

        }

        /// <summary>
        /// Pass: stops playback, sends the pending closing command if there is one, and sets
        /// DialogResult.OK, which closes the form when it is shown modally.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (this.outputDevice != null && this.outputDevice.PlaybackState == PlaybackState.Playing)
            {
                this.outputDevice.Stop();
            }

            if (this.closesendcmd != "")
            {
                this.AutoTestCMD(this.IP, this.closesendcmd, "", "");
                // Clearing the command stops FormClosing, which runs next, from sending it again.
                this.closesendcmd = "";
            }

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Fail: stops playback and sets DialogResult.No. closesendcmd is left set, so FormClosing
        /// sends it.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (this.outputDevice != null && this.outputDevice.PlaybackState == PlaybackState.Playing)
            {
                this.outputDevice.Stop();
            }

            this.DialogResult = DialogResult.No;
        }

        /// <summary>
        /// Sends one GET to httpip + httpcmd and checks the reply. It returns "1" on a match, "0"
        /// on a mismatch, an unreadable reply or any exception, and "-1" when there is nothing to
        /// check. fetchType decides how the reply is read; cmdKey names the value and okValue gives
        /// the expected text or rule.
        /// </summary>
        string AutoTestCMD(string httpip, string httpcmd, string cmdKey, string okValue)
        {
            // A command equal to "无" returns "-1" without sending any request.
            if (httpcmd == "无")
            {
                return "-1";
            }
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);

                // A 15-second limit. The calling thread blocks until the reply or timeout, and the
                // button handlers and FormClosing call this on the UI thread.
                request.Timeout = 15000;

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                Stream responseStream = response.GetResponseStream();

                StreamReader stream = new StreamReader(responseStream);

                string strResult = stream.ReadToEnd();

                response.Close();



                if (strResult != null)
                {
                    if (fetchType == "0")
                    {

                        // Everything after the first closing Function tag is cut off before
                        // parsing, so extra text after the root element never reaches LoadXml.
                        string endStr = @"</Function>";
                        int index = strResult.IndexOf(endStr) + endStr.Length;
                        strResult = strResult.Substring(0, index);

                        XmlDocument xmlDoc = new XmlDocument();

                        xmlDoc.LoadXml(strResult);

                        // An empty cmdKey gives "-1". Otherwise the text of Function/cmdKey must
                        // equal okValue exactly, and a missing node gives "0".
                        if (cmdKey != "")
                        {
                            string strxml = "Function/" + cmdKey;

                            XmlNode node = xmlDoc.SelectSingleNode(strxml);

                            if (node != null)
                            {
                                if (node.InnerText.ToString() == okValue)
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
                        else
                        {
                            return "-1";
                        }
                    }
                    else if (fetchType == "1")
                    {

                        // Text mode: an empty okValue passes any reply, and so does a reply
                        // exactly equal to okValue. Otherwise the first line that contains cmdKey,
                        // ignoring case, decides, and no later line is looked at. No such line
                        // gives "0", and an empty cmdKey matches the first line.
                        if (string.IsNullOrEmpty(okValue))
                        {
                            return "1";
                        }
                        if (strResult == okValue)
                        {
                            return "1";
                        }


                        string[] strlist = strResult.Split("\n");

                        foreach (string s in strlist)
                        {
                            if (s.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                                // The first character of okValue picks the rule, which is applied
                                // to the trimmed text after the first "=" in the line. ">30"
                                // passes "volume = 35" because 35 >= 30, and "<30" fails it; both
                                // bounds are inclusive. A line without "=" throws, which gives
                                // "0".
                                if (okValue.Substring(0, 1) == ">")
                                {
                                    if (Convert.ToDecimal(s.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {
                                        return "1";
                                    }
                                    else
                                    {
                                        return "0";
                                    }
                                }
                                else if (okValue.Substring(0, 1) == "<")
                                {
                                    if (Convert.ToDecimal(s.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                    {
                                        return "1";
                                    }
                                    else
                                    {
                                        return "0";
                                    }
                                }
                                else if (okValue.Substring(0, 1) == "{")
                                {
                                    // "{a,b}" loses its braces and passes only if the line
                                    // contains every comma-separated item, here both "a" and "b".
                                    string[] listparams = okValue.Substring(1, okValue.Length - 2).Split(",");
                                    var isonlist = true;
                                    for (int i = 0; i < listparams.Count(); i++)
                                    {
                                        isonlist = isonlist && s.Contains(listparams[i]);
                                    }
                                    if (isonlist)
                                    {
                                        return "1";
                                    }
                                    else
                                    {
                                        return "0";
                                    }
                                }
                                else if (s.Split("=")[1].Trim() == okValue)
                                {
                                    // With no prefix, the trimmed text after "=" must equal
                                    // okValue.
                                    return "1";
                                }
                                else
                                {
                                    return "0";
                                }
                            }
                        }



                        return "0";
                    }
                    else if (fetchType == "2")
                    {
                        // JSON mode: an empty reply gives "0".
                        if (string.IsNullOrEmpty(strResult))
                        {
                            return "0";
                        }

                        JObject jo = (JObject)JsonConvert.DeserializeObject(strResult);
                        // When the reply has a "Result" key and cmdKey names a key that is
                        // present, an empty okValue passes; otherwise that value's string form
                        // must equal okValue.
                        if (jo.ContainsKey("Result") && cmdKey != "" && jo.ContainsKey(cmdKey))
                        {
                            if (string.IsNullOrEmpty(okValue))
                            {
                                return "1";
                            }
                            else
                            {
                                if (jo[cmdKey].ToString() == okValue)
                                {
                                    return "1";
                                }
                                else
                                {
                                    return "0";
                                }
                            }

                        }
                        else
                        {
                            // Otherwise cmdKey may be a ">" path through values that are
                            // themselves JSON text. "Data>Mic" reads jo["Data"], parses that
                            // string as an object and compares its "Mic" value with okValue. A
                            // missing key throws, which gives "0".
                            var strConetn = cmdKey.Split(">");

                            if (strConetn.Count() > 1)
                            {
                                var strContentText = jo[strConetn[0]].ToString();
                                for (int i = 1; i < strConetn.Count(); i++)
                                {
                                    jo = (JObject)JsonConvert.DeserializeObject(strContentText);
                                    strContentText = jo[strConetn[i]].ToString();
                                }
                                if (strContentText == okValue)
                                {
                                    return "1";
                                }
                                else
                                {
                                    return "0";
                                }

                            }


                            // A plain key is compared when present and gives "-1" when absent.
                            if (jo.ContainsKey(cmdKey))
                            {
                                if (jo[cmdKey].ToString() == okValue)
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
                                return "-1";
                            }
                        }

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
            catch (System.Exception)
            {
                // Network errors, timeouts, bad XML or JSON, and failed number conversions all end
                // here as "0".
                return "0";
            }
        }

        /// <summary>
        /// Runs on every close, including after either button sets DialogResult.
        /// </summary>
        private void ProductRecodingSoundCheckMic_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set before anything else so that pending timer ticks and playback-stopped handlers
            // stop touching the form.
            this.closed = true;
            if (this.t3 != null)
            {
                this.t3.Change(-1, -1);
                this.t3.Dispose();
                this.t3 = null;
            }
            if (this.closesendcmd != "")
            {
                // Sent here unless the pass button already sent and cleared it. The request runs
                // on the UI thread under AutoTestCMD's 15-second limit.
                this.AutoTestCMD(this.IP, this.closesendcmd, "", "");
            }

            // Playback is stopped only when it is running. closed is already true, so
            // OnPlaybackStopped does not start it again.
            if (this.outputDevice != null && this.outputDevice.PlaybackState == PlaybackState.Playing)
            {
                this.outputDevice.Stop();
                this.outputDevice = null;
            }
        }

        /// <summary>
        /// Starts the step once the window is visible. The work runs on a pool thread through
        /// Task.Run, and every control change is posted back with BeginInvoke after checking
        /// IsHandleCreated and closed.
        /// </summary>
        private async void ProductRecodingSoundCheckMic_Shown(object sender, EventArgs e)
        {
            await Task.Run(async () =>
                {

                    if (this.myCmd != null && this.myCmd.SendCmd.Contains("#"))
                    {
                        // "a*3#b" gives sendcmdlist [a, b] and sendcmdtimelist [3, 1]. A part like
                        // "c*" adds c to sendcmdlist but adds no time, and a suffix that is not a
                        // number makes int.Parse throw.
                        string[] sendcmdarr = this.myCmd.SendCmd.Split("#");
                        for (var i = 0; i < sendcmdarr.Count(); i++)
                        {
                            var arr = sendcmdarr[i].Split("*");
                            this.sendcmdlist.Add(arr[0]);
                            if (arr.Count() == 2)
                            {
                                if (arr[1] != "")
                                {
                                    this.sendcmdtimelist.Add(int.Parse(arr[1]));
                                }
                            }
                            else
                            {
                                this.sendcmdtimelist.Add(1);
                            }
                            this.needshowsendcmd = true;
                        }
                    }
                    // Param1 is the prompt; Param2 is shown instead when Param1 is empty.
                    if (this.IsHandleCreated && !this.closed)
                        this.BeginInvoke(new MethodInvoker(() =>
                            {
                                //设置Label
                                if (this.myCmd.Param1 == "")
                                {
                                    this.labdesc.Text = myCmd.Param2;
                                }
                                else
                                {
                                    this.labdesc.Text = this.myCmd.Param1;
                                }
                            }));
                    // ListenValue is the countdown length in seconds. A value that is not a number
                    // throws here, before any command is sent.
                    leavetime = int.Parse(myCmd.ListenValue.Trim());

                    await Task.Delay(300);

                    // Only CmdAttr 31 sends the start command and runs the recording countdown.
                    // For any other value the form just shows the prompt, and both buttons stay
                    // enabled as the designer leaves them.
                    if (this.myCmd.CmdAttr == 31)
                    {
                        var result = this.AutoTestCMD(this.IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                        if (result == "1")
                        {
                            if (this.IsHandleCreated && !this.closed)
                                this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        // Both buttons stay disabled until RecodingleaveCallback
                                        // has the recording or fails to get it.
                                        this.btn1.Enabled = false;
                                        this.btn2.Enabled = false;
                                    }));

                            // The first tick comes after one second and then one every second, on
                            // pool threads.
                            this.t3 = new System.Threading.Timer(new System.Threading.TimerCallback(RecodingleaveCallback));
                            this.t3.Change(1000, 1000);
                        }
                        else if (result == "0")
                        {
                            // A "0" result shows the failure text and enables only the fail
                            // button. "-1" enables the same button without changing the text.
                            if (this.IsHandleCreated && !this.closed)
                                this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        this.labdesc.Text = myCmd.CmdName + "失败";
                                        this.btn1.Enabled = false;
                                        this.btn2.Enabled = true;
                                    }));
                        }
                        else if (result == "-1")
                        {
                            if (this.IsHandleCreated && !this.closed)
                                this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        this.btn1.Enabled = false;
                                        this.btn2.Enabled = true;
                                    }));
                        }
                    }

                });
        }

        /// <summary>
        /// KeyPreview, set in the designer, lets the form see these keys before the focused control
        /// does. F4 or F5 presses pass and F1 or F2 presses fail, each only while that button is
        /// enabled.
        /// </summary>
        private void ProductRecodingSoundCheckMic_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.F5)
            {
                if (this.btn1.Enabled)
                {
                    this.btn1.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F1 || e.KeyCode == Keys.F2)
            {
                if (this.btn2.Enabled)
                {
                    this.btn2.PerformClick();
                }
            }
        }

        #region 消息提醒
        #region 调度器向客户端发送ip更新消息
        /// <summary>
        /// Empty; this form does not act on IP updates.
        /// </summary>
        public async void ReceiveIPMessage(string ip)
        {
        }
        #endregion

        /// <summary>
        /// Remote verdict: a message from a sender whose address appears in IP is compared with
        /// okkeystr and nokeystr, and it clicks pass or fail on the UI thread. The click happens
        /// only if that button is enabled, so a remote verdict cannot end the step while recording
        /// has the buttons disabled.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
            // Matched by substring, so fromip is found inside the longer IP string.
            if (IP.Contains(fromip))
            {
                // fetchType must parse as an int here. For XML messages the text of
                // Function/String is compared, and a message that is not valid XML is ignored.
                if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByXml))
                {
                    XmlDocument xmlDoc = new XmlDocument();

                    try
                    {
                        xmlDoc.LoadXml(message);
                    }
                    catch (XmlException)
                    {
                        return;
                    }

                    string strxml = "Function/String";

                    XmlNode node = xmlDoc.SelectSingleNode(strxml);

                    if (node != null)
                    {
                        var strresult = node.InnerText.ToString();
                        if (strresult == this.okkeystr)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    if (this.btn1.Enabled)
                                    {
                                        this.btn1.PerformClick();
                                    }
                                }));
                        }
                        else if (strresult == this.nokeystr)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    if (this.btn2.Enabled)
                                    {
                                        this.btn2.PerformClick();
                                    }
                                }));
                        }
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByText))
                {
                    // Text messages are compared whole, without parsing.
                    var strresult = message;
                    if (strresult == this.okkeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (this.btn1.Enabled)
                                {
                                    this.btn1.PerformClick();
                                }
                            }));
                    }
                    else if (strresult == this.nokeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (this.btn2.Enabled)
                                {
                                    this.btn2.PerformClick();
                                }
                            }));
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByJson))
                {
                    // JSON messages are also compared whole as raw text, not parsed.
                    var strresult = message;
                    if (strresult == this.okkeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (this.btn1.Enabled)
                                {
                                    this.btn1.PerformClick();

                                }
                            }));
                    }
                    else if (strresult == this.nokeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (this.btn2.Enabled)
                                {
                                    this.btn2.PerformClick();
                                }
                            }));
                    }
                }
            }

        }
        #endregion
    }
}
