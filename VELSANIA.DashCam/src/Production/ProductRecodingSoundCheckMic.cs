/*
 * Runs one audio record-and-playback check against a device reached over HTTP at IP. When shown,
 * it sends the configured command. If the device answers with a pass, it counts down ListenValue
 * seconds on a one-second timer, sends the ListenKey command, then downloads and plays the
 * recorded PCM or skips that step, and lets the operator pick pass or fail. AutoTestCMD is the one
 * request-and-check routine used by Shown, the countdown, both verdict buttons and closing; it
 * reads replies as XML, text or JSON according to fetchType. The verdict reaches the caller
 * through DialogResult, or through FormResult plus a "Close" callback once SetCallback has been
 * used. The shared closed flag and the clearing of ListenKey and closesendcmd after their first
 * send keep those commands from going out twice.
 */
using System;
using System.ComponentModel;
using System.Xml;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using NAudio.Wave;

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Net;


namespace VELSANIA.DashCam.Production
{
    public partial class ProductRecodingSoundCheckMic : Form, IMessageReceiver
    {
        /// <summary>
        /// Verdict read by the caller in callback mode: the pass button sets it to OK and the fail
        /// button to No, just before the form closes itself.
        /// </summary>
        public DialogResult FormResult;
        /// <summary>
        /// Private copy of the caller's model, so splitting SendCmd and clearing ListenKey in this
        /// form never change the caller's object.
        /// </summary>
        private SolutionCmdModel myCmd;
        private string fetchType = "0"; // 0代表XML格式，1代表STRING格式,2代表JSON格式
        /// <summary>
        /// Prefix for every request, which is built by plain concatenation with a command path;
        /// ReceiveMessage also matches senders against it.
        /// </summary>
        private string IP;
        /// <summary>
        /// 软件自动测试相关变量
        /// </summary>
        private int checktime = 10; // 超时时间10秒
        /// <summary>
        /// Index into Param1Str; TimerCallback increments it before displaying, so its first tick
        /// shows element 1, not element 0.
        /// </summary>
        private int curindex;
        private int curcheck;
        /// <summary>
        /// Seconds left in the countdown; Shown sets it from ListenValue and each t3 tick lowers it
        /// by one.
        /// </summary>
        private int leavetime;
        /// <summary>
        /// Second half of an "open;close" SendCmd. It is sent once on pass, fail or closing, and
        /// the buttons clear it afterwards so closing does not send it again.
        /// </summary>
        private string closesendcmd = "";
        /// <summary>
        /// Set first thing in FormClosing. Background callbacks check it before posting to the UI
        /// thread, because BeginInvoke on a form whose handle is gone throws.
        /// </summary>
        private bool closed = false;
        private bool needshowsendcmd = false;
        private bool needloopsendcmd = false;
        private string SendCmd = "";
        private string checkcmd = "";
        public string okkeystr = "";
        public string nokeystr = "";
        /// <summary>
        /// Filled by Shown in step with sendcmdtimelist when SendCmd holds several '#'-separated
        /// entries.
        /// </summary>
        IList<string> sendcmdlist = new BindingList<string>();
        IList<int> sendcmdtimelist = new BindingList<int>();


        /// <summary>
        /// Texts that TimerCallback shows one at a time, indexed by curindex.
        /// </summary>
        IList<string> Param1Str = new BindingList<string>();
        IList<int> Param1time = new BindingList<int>();

        /// <summary>
        /// Kept in a field so either verdict button can stop playback that is still running.
        /// </summary>
        private WaveOutEvent outputDevice;
        /// <summary>
        /// Countdown timer. It is created only when the CmdAttr 22 start command passes, and it is
        /// stopped and released at zero or on closing.
        /// </summary>
        private System.Threading.Timer t3;

        private System.Action<string> _callback; // 外部传入的回调接口

        /// <summary>
        /// Once a callback is set, the verdict buttons close the form themselves and report "Close"
        /// instead of relying on DialogResult.
        /// </summary>
        public void SetCallback(Action<string> callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// Copies the model field by field into myCmd, then marks CmdAttr 7 for repeated sending
        /// and splits off any close command.
        /// </summary>
        public ProductRecodingSoundCheckMic(string sfetchType, string ip, SolutionCmdModel cmdModel)
        {
            InitializeComponent();
            this.Text = cmdModel.CmdName;
            fetchType = sfetchType;
            myCmd = new SolutionCmdModel();
            myCmd.Param1 = cmdModel.Param1;
            myCmd.Param2 = cmdModel.Param2;
            myCmd.Param3 = cmdModel.Param3;

            myCmd.CmdName = cmdModel.CmdName;
            myCmd.SendCmd = cmdModel.SendCmd;
            myCmd.Id = cmdModel.Id;
            myCmd.CmdAttr = cmdModel.CmdAttr;
            myCmd.ImgSrc = cmdModel.ImgSrc;
            myCmd.ListenKey = cmdModel.ListenKey;
            myCmd.ListenValue = cmdModel.ListenValue;
            myCmd.OrderSort = cmdModel.OrderSort;
            myCmd.TestMethod = cmdModel.TestMethod;
            myCmd.TestMode = cmdModel.TestMode;
            myCmd.ReturnKey = cmdModel.ReturnKey;
            myCmd.ReturnValue = cmdModel.ReturnValue;
            IP = ip;
            if (myCmd.CmdAttr == 7)
            {
                //CMD声卡 如果CmdAttr为7时，需要重复发送cmd
                needloopsendcmd = true;
            }
            if (myCmd != null)
            {
                // Example: SendCmd "a;b" leaves myCmd.SendCmd as "a" and closesendcmd as "b"; any
                // text after a second ';' is dropped.
                if (myCmd.SendCmd.Contains(";"))
                {
                    //有关闭命令
                    closesendcmd = cmdModel.SendCmd.Split(";")[1];
                    myCmd.SendCmd = cmdModel.SendCmd.Split(";")[0];
                }
            }

        }

        /// <summary>
        /// Changes only the size, to 14 points, and keeps the current family and style.
        /// </summary>
        public void setlabdescfont()
        {
            labdesc.Font = new Font(labdesc.Font.FontFamily, 14f, labdesc.Font.Style);

        }


        /// <summary>
        /// Hides the countdown label and moves the description up into the space the label used.
        /// </summary>
        public void notshowtimer()
        {
            this.label2.Visible = false;
            //重新定位labdesc的位置
            labdesc.Location = new Point(5, 6);
        }

        /// <summary>
        /// One-shot callback. It casts its state object to the timer, so the timer must be created
        /// with itself as state; after one tick it stops and releases that timer.
        /// </summary>
        private void TimerCallback(Object o)
        {
            curindex++;//显示下一个内容
            if (!closed)
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    if (labdesc != null)
                        labdesc.Text = Param1Str[curindex];
                }));
            ((System.Threading.Timer)o).Change(-1, -1);
            ((System.Threading.Timer)o).Dispose(); o = null;
        }

        /// <summary>
        /// Downloads url to savePath with HttpClient. It is async void, so a caller cannot await it
        /// and any exception is not returned to the caller.
        /// </summary>
        private async void downloadfile(string url, string savePath)
        {
            using (var client = new System.Net.Http.HttpClient())
            {
                using (var response = await client.GetAsync(url))
                {
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        using (var fileStream = new FileStream(savePath, FileMode.Create))
                        {
                            await stream.CopyToAsync(fileStream);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Performs the same download as HttpDownloadFile but reports the outcome as a bool. It
        /// returns true only after the whole body has been copied; on any exception it closes the
        /// response, aborts the request and returns false.
        /// </summary>
        public static bool HttpDownloadFile2(string downloadUrl, string localPath)
        {
            bool flag = false;
            System.Net.HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            try
            {
                httpWebRequest = System.Net.WebRequest.Create(downloadUrl) as HttpWebRequest;
                httpWebRequest.Timeout = 3000;
                httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
                Stream responseStream = httpWebResponse.GetResponseStream();
                FileStream fileStream = new FileStream(localPath, FileMode.Create);
                // Running total of bytes written; it is not returned.
                long num = (long)0;
                int num2 = 1024;
                byte[] array = new byte[num2];
                int num3 = responseStream.Read(array, 0, num2);
                while (num3 > 0)
                {
                    fileStream.Write(array, 0, num3);
                    num += (long)num3;
                    num3 = responseStream.Read(array, 0, num2);
                }
                fileStream.Close();
                responseStream.Close();
                flag = true;
                try
                {
                    if (httpWebResponse != null)
                    {
                        httpWebResponse.Close();
                        httpWebResponse = null;
                    }
                }
                catch (Exception ex)
                {
                }
                try
                {
                    if (httpWebRequest != null)
                    {
                        httpWebRequest.Abort();
                        httpWebRequest = null;
                    }
                }
                catch (Exception ex2)
                {
                }
            }
            catch (Exception ex3)
            {
                flag = false;
                try
                {
                    if (httpWebResponse != null)
                    {
                        httpWebResponse.Close();
                        httpWebResponse = null;
                    }
                }
                catch (Exception ex4)
                {
                }
                try
                {
                    if (httpWebRequest != null)
                    {
                        httpWebRequest.Abort();
                        httpWebRequest = null;
                    }
                }
                catch (Exception ex5)
                {
                }
            }
            return flag;
        }
        /// <summary>
        /// Fetches url with a 3-second timeout, copies the body in 1 KB chunks into path
        /// (overwriting it), and returns path on success or "" on any exception.
        /// RecodingleaveCallback detects success by comparing the result with the path it passed.
        /// </summary>
        private static string HttpDownloadFile(string url, string path)
        {
            System.Net.HttpWebRequest httpWebRequest = null;
            HttpWebResponse webResponse = null;
            try
            {
                httpWebRequest = System.Net.WebRequest.Create(url) as HttpWebRequest;
                httpWebRequest.Timeout = 3000;
                webResponse = httpWebRequest.GetResponse() as HttpWebResponse;
                using Stream stream = webResponse.GetResponseStream();
                using Stream stream2 = new FileStream(path, FileMode.Create);
                byte[] bArr = new byte[1024];
                int size = stream.Read(bArr, 0, (int)bArr.Length);
                while (size > 0)
                {
                    stream2.Write(bArr, 0, size);
                    size = stream.Read(bArr, 0, (int)bArr.Length);
                }
                stream2.Close();
                stream.Close();
                if (webResponse != null)
                {
                    webResponse.Close();
                    webResponse = null;
                }
                if (httpWebRequest != null)
                {
                    httpWebRequest.Abort();
                    httpWebRequest = null;
                }
                return path;
            }
            catch (Exception ex)
            {
                if (webResponse != null)
                {
                    webResponse.Close();
                    webResponse = null;
                }
                if (httpWebRequest != null)
                {
                    httpWebRequest.Abort();
                    httpWebRequest = null;
                }
                return "";
            }
        }
        /// <summary>
        /// Reads the whole local file into memory and plays it. The method contains no await, so it
        /// runs synchronously and returns once Play has started; playback continues on
        /// WaveOutEvent's own thread. Any error is swallowed and nothing plays.
        /// </summary>
        private async Task PlayOnlineAudio(string audioUrl)
        {
            try
            {
                MemoryStream audioStream = new MemoryStream(File.ReadAllBytes(audioUrl));
                int sampleRate = 16000; // 采样率 采样率不要超过44100和太低，播放会出现杂音
                int bitsPerSample = 16; // 量化位数
                int channels = 1; // 声道数
                // The bytes carry no header, so this format alone decides how they are read: 32000
                // bytes count as one second (16000 samples × 2 bytes × 1 channel).
                WaveFormat waveFormat = new WaveFormat(sampleRate, bitsPerSample, channels);
                RawSourceWaveStream source = new RawSourceWaveStream(audioStream, waveFormat);
                outputDevice = new WaveOutEvent();
                outputDevice.Init(source);
                outputDevice.Play();
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Tick handler for t3, run on a thread-pool thread. With ListenValue "5", ticks show 4, 3,
        /// 2 and 1, and the fifth tick, about five seconds in, reaches zero and runs the end step:
        /// it shows Param2, sends ListenKey, then fetches or skips the recording and enables the
        /// buttons.
        /// </summary>
        private async void RecodingleaveCallback(Object o)
        {
            leavetime--;
            if (leavetime == 0)
            {
                if (this.t3 != null)
                {
                    // The timer is stopped before the slow HTTP work below, so no further tick
                    // reruns the end step while those requests run.
                    t3.Change(-1, -1); t3.Dispose(); t3 = null;
                }
                if (!closed)
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (label2 != null)
                            this.label2.Text = "测试倒计时：0";
                        labdesc.Text = myCmd.Param2;
                    }));
                //开始检测
                //判断需不需要 关闭本地
                if (myCmd.ListenKey != "")
                {
                    // Sent here once and cleared, so the buttons and FormClosing skip it; the
                    // one-second wait comes before the recording is fetched.
                    AutoTestCMD(IP, myCmd.ListenKey, myCmd.ReturnKey, myCmd.ReturnValue);
                    myCmd.ListenKey = "";
                    await Task.Delay(1000);
                }
                // fetchType "1" and "2" use the /mnt/mmc path; other types use the root path.
                string url = IP + "/voice.pcm";//播放url
                if (fetchType == "2")
                    url = IP + "/mnt/mmc/voice.pcm";
                if (fetchType == "1")
                    url = IP + "/mnt/mmc/voice.pcm";
                // Fixed file in the working directory. It is deleted first, so a failed download
                // cannot leave an older recording to be played.
                string playsavePath = (Directory.GetCurrentDirectory() + "\\voice.pcm");
                if (File.Exists(playsavePath))
                {
                    File.Delete(playsavePath);
                }
                // For XML and text devices nothing is downloaded; the operator judges directly
                // with both buttons enabled.
                if (fetchType == "0" || fetchType == "1")
                {
                    if (this.IsHandleCreated && !closed)
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            btn1.Enabled = true;
                            btn2.Enabled = true;
                        }));
                }
                else if (HttpDownloadFile(url, playsavePath) == playsavePath)
                {

                    // The download succeeded: JSON devices (fetchType "2") play the file first,
                    // and both buttons are enabled once playback has started.
                    if (!closed)
                    {
                        if (fetchType == "2")
                        {
                            await PlayOnlineAudio(playsavePath);
                        }
                        this.BeginInvoke(new MethodInvoker(() =>
                       {
                           btn1.Enabled = true;
                           btn2.Enabled = true;
                       }));
                    }

                }
                else
                {
                    // The download failed, so only the fail button is offered.
                    if (this.IsHandleCreated && !closed)
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            this.btn1.Enabled = false;
                            this.btn2.Enabled = true;
                        }));
                }


            }
            else
            {
                // Not yet zero: show the remaining seconds.
                if (!closed)//还没结束
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (label2 != null)
                            this.label2.Text = "测试倒计时：" + leavetime;

                    }));
            }
        }




        /// <summary>
        /// Pass verdict. Order: stop playback, send ListenKey if the countdown has not already sent
        /// it, wait 300 ms, send the close command once, then report OK. The later FormClosing
        /// finds both commands cleared and does not resend them.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            if (outputDevice != null && outputDevice.PlaybackState == PlaybackState.Playing)
            {
                outputDevice.Stop(); // 先停止之前的播放
            }
            //按键
            if (myCmd.ListenKey != "")
            {
                //关闭
                AutoTestCMD(IP, myCmd.ListenKey, myCmd.ReturnKey, myCmd.ReturnValue);
                myCmd.ListenKey = "";
                await Task.Delay(300);
            }
            if (closesendcmd != "")
            {
                AutoTestCMD(IP, closesendcmd, "", "");
                // Cleared so FormClosing, which runs after Close or after DialogResult is set,
                // does not send it again.
                closesendcmd = "";
            }
            if (_callback != null)
            {


                FormResult = DialogResult.OK;
                // FormResult is assigned before Close and before the callback, so the caller sees
                // the verdict when it is notified.
                this.Close();
                _callback?.Invoke("Close");
            }
            else
            {
                // On a form shown with ShowDialog, setting DialogResult ends the dialog with this
                // value.
                DialogResult = DialogResult.OK;
            }
        }



        /// <summary>
        /// Fail verdict; same sequence as button1_Click but reports No.
        /// </summary>
        private async void button2_Click(object sender, EventArgs e)
        {
            if (outputDevice != null && outputDevice.PlaybackState == PlaybackState.Playing)
            {
                outputDevice.Stop(); // 先停止之前的播放
            }
            //按键
            if (myCmd.ListenKey != "")
            {
                //关闭
                AutoTestCMD(IP, myCmd.ListenKey, myCmd.ReturnKey, myCmd.ReturnValue);
                myCmd.ListenKey = "";
                await Task.Delay(300);
            }
            //关闭
            if (closesendcmd != "")
            {
                AutoTestCMD(IP, closesendcmd, "", "");
                closesendcmd = "";
            }

            if (_callback != null)
            {


                FormResult = DialogResult.No;
                this.Close();
                _callback?.Invoke("Close");
            }
            else
            {
                DialogResult = DialogResult.No;
            }
        }

        /// <summary>
        /// Sends httpip + httpcmd as an HTTP GET with a 15-second timeout, waits for the reply, and
        /// checks it according to fetchType. Returns "1" for pass, "0" for fail, an unknown
        /// fetchType or any exception, and "-1" when no check could be made. Called from the button
        /// handlers, it blocks the UI thread until the reply arrives or the timeout ends.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdKey, string okValue)
        {

            // This command value means nothing to send, so it returns "-1" without a request.
            if (httpcmd == "无")
                return ("-1");
            try
            {
                System.Net.HttpWebRequest httpWebRequest;

                httpWebRequest = (System.Net.HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                httpWebRequest.Timeout = 15000;
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader sr = new StreamReader(httpWebResponse.GetResponseStream());
                string strread = sr.ReadToEnd();
                httpWebResponse.Close();
                if (strread != null)
                {
                    if (fetchType == "0")
                    {
                        string endTag = "</Function>"; // 需要截断的结束标签
                        // If the tag is absent, IndexOf gives -1, so endIndex is the tag length
                        // (11) minus 1, which is 10, and only the first ten characters are kept.
                        int endIndex = strread.IndexOf(endTag) + endTag.Length;
                        strread = strread.Substring(0, endIndex);

                        XmlDocument xml1 = new XmlDocument();
                        xml1.LoadXml(strread);

                        // With no key to check, the request was still sent but the result is "-1".
                        if (cmdKey != "")
                        {
                            string commondstr = "Function/" + cmdKey;
                            XmlNode node = xml1.SelectSingleNode(commondstr);
                            if (node != null)   // 节点非空
                            {
                                if (node.InnerText.ToString() == okValue)
                                {
                                    return ("1");
                                }
                                else
                                {
                                    return ("0");
                                }
                            }
                            else
                                return ("0");
                        }
                        else
                        {
                            return ("-1");
                        }
                    }
                    else if (fetchType == "1")
                    {
                        // An empty okValue lets any reply pass.
                        if (string.IsNullOrEmpty(okValue))
                            return ("1");
                        else
                        {
                            if (strread == okValue)
                                return ("1");
                            // Lines are scanned in order, and only the first one containing cmdKey
                            // (case-insensitive) decides; its value is the text after its first
                            // '='. Example: okValue ">30" with the line "vol = 35" gives 35 >= 30,
                            // so "1". Both '>' and '<' include equality. A missing '=' or a
                            // non-numeric value throws and ends as "0".
                            string[] sArray = strread.Split("\n");
                            foreach (string str in sArray)
                            {
                                if (str.ToUpper().Contains(cmdKey.ToUpper()))
                                {
                                    //判断是否数值
                                    if (okValue.Substring(0, 1) == ">")
                                    {
                                        //大于
                                        if (Convert.ToDecimal(str.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            return ("1");
                                        else return ("0");
                                    }
                                    else if (okValue.Substring(0, 1) == "<")
                                    {
                                        //小于
                                        if (Convert.ToDecimal(str.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
                                            return ("1");
                                        else return ("0");
                                    }
                                    else if (okValue.Substring(0, 1) == "{")
                                    {
                                        //包含全部
                                        string[] okValue_Array = okValue.Substring(1, okValue.Length - 2).Split(',');
                                        // Example: okValue "{on,ok}" drops its first and last
                                        // characters and gives ["on","ok"]; the line must contain
                                        // both.
                                        bool isok = true;
                                        for (int i = 0; i < okValue_Array.Count(); i++)
                                        {
                                            isok = isok && str.Contains(okValue_Array[i]);
                                        }
                                        return (isok ? "1" : "0");
                                    }
                                    else if (str.Split("=")[1].Trim() == okValue)
                                        return ("1");
                                    else return ("0");
                                }
                            }
                            // No line contains the key, so the check fails.
                            return ("0");
                        }
                    }
                    else if (fetchType == "2")
                    {
                        // An empty body counts as a fail.
                        if (string.IsNullOrEmpty(strread))
                            return ("0");
                        else
                        {
                            //Json的话
                            JObject jo = (JObject)JsonConvert.DeserializeObject(strread);

                            // Flat reply holding "Result" and cmdKey at the top level: the value
                            // is compared directly, and an empty okValue passes.
                            if (jo.ContainsKey("Result") && cmdKey != "" && jo.ContainsKey(cmdKey))
                            {
                                if (string.IsNullOrEmpty(okValue))
                                    return ("1");
                                if (jo[cmdKey].ToString() == okValue)
                                    return ("1");
                                else
                                    return ("0");
                            }
                            else
                            {
                                // Otherwise cmdKey may be a '>' path. Example: "A>B" takes jo["A"]
                                // as text, parses it again as an object, then compares its "B"
                                // value with okValue. A missing key along the path throws and ends
                                // as "0".
                                string[] cmdKey_array = cmdKey.Split(">");
                                if (cmdKey_array.Count() > 1)
                                {
                                    string switchstring = jo[cmdKey_array[0]].ToString();
                                    for (int i = 1; i < cmdKey_array.Count(); i++)
                                    {
                                        jo = (JObject)JsonConvert.DeserializeObject(switchstring);
                                        switchstring = jo[cmdKey_array[i]].ToString();
                                    }
                                    if (switchstring == okValue)
                                        return ("1");
                                    else
                                        return ("0");
                                }
                                else
                                {
                                    // Single key without "Result": compared if present; if absent,
                                    // the result falls through to "-1".
                                    if (jo.ContainsKey(cmdKey))
                                    {
                                        if (jo[cmdKey].ToString() == okValue)
                                            return ("1");
                                        else
                                            return ("0");

                                    }
                                }
                                return ("-1");
                            }
                        }
                    }
                    else
                        return ("0");

                }
                else
                    return ("0");
            }
            catch (Exception ex)
            {
                // Network errors, timeouts, parse failures and conversion errors all count as a
                // fail.
                return ("0");
            }
        }

        /// <summary>
        /// Runs on every close path. It sets closed first so pending background callbacks stop
        /// posting, stops the timer, then sends any leftover ListenKey and close commands. Because
        /// it is async void, the close goes on at the first await, so the close command is sent 300
        /// ms after the form has already begun closing.
        /// </summary>
        private async void ProductRecodingSoundCheckMic_FormClosing(object sender, FormClosingEventArgs e)
        {
            closed = true;
            if (this.t3 != null)
            {
                t3.Change(-1, -1); t3.Dispose(); t3 = null;
            }
            //判断需不需要 关闭本地
            if (myCmd.ListenKey != "")
            {
                AutoTestCMD(IP, myCmd.ListenKey, myCmd.ReturnKey, myCmd.ReturnValue);
                myCmd.ListenKey = "";
                await Task.Delay(300);
            }
            //关闭
            if (closesendcmd != "")
            {
                // Not cleared here; the verdict buttons clear it before they close the form.
                AutoTestCMD(IP, closesendcmd, "", "");
            }


        }
        /// <summary>
        /// Does its work inside Task.Run, so every UI change goes through BeginInvoke with the
        /// handle and closed checks. It parses multi-command lists, shows the description, reads
        /// the countdown length, then either starts the CmdAttr 22 check or enables both buttons.
        /// </summary>
        private async void ProductRecodingSoundCheckMic_Shown(object sender, EventArgs e)
        {
            await Task.Run(async () =>
            {
                if (myCmd != null)
                {
                    // Example: "x*3#y#z*" gives sendcmdlist [x, y, z] and sendcmdtimelist [3, 1].
                    // The entry whose seconds part is empty adds no time, so the two lists can
                    // differ in length; non-numeric seconds make int.Parse throw.
                    if (myCmd.SendCmd.Contains("#"))//需要发送多个cmd
                    {
                        string[] CmdArray = myCmd.SendCmd.Split("#");
                        for (int i = 0; i < CmdArray.Count(); i++)
                        {
                            var tmepArray = CmdArray[i].Split("*");
                            sendcmdlist.Add(tmepArray[0]);
                            if (tmepArray.Count() == 2)
                            {
                                if (tmepArray[1] != "")
                                    sendcmdtimelist.Add(int.Parse(tmepArray[1]));
                            }
                            else
                                sendcmdtimelist.Add(1);//默认显示1秒
                            needshowsendcmd = true;
                        }
                    }

                }

                // 开始执行命令
                if (this.IsHandleCreated && !closed)
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        // Param1 is preferred and Param2 is the fallback; Param2 also replaces the
                        // text when the countdown ends.
                        if (myCmd.Param1 == "")
                            labdesc.Text = myCmd.Param2;
                        else
                            labdesc.Text = myCmd.Param1;
                    }));
                // ListenValue must hold an integer count of seconds; surrounding whitespace is
                // trimmed and any other text makes int.Parse throw.
                leavetime = int.Parse(myCmd.ListenValue.Trim());

                await Task.Delay(300);
                // Only CmdAttr 22 sends the start command and runs the countdown; every other
                // value enables both buttons for direct judgement.
                if (myCmd.CmdAttr == 22)
                {

                    // SendCmd here has already lost its close part in the constructor; the reply
                    // is checked against ReturnKey and ReturnValue.
                    var ret = AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                    if (ret == "1")
                    {

                        if (this.IsHandleCreated && !closed)
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                this.btn1.Enabled = false;
                                this.btn2.Enabled = false;
                            }));
                        // First tick after one second, then one tick every second.
                        t3 = new System.Threading.Timer(new System.Threading.TimerCallback(RecodingleaveCallback));
                        t3.Change(1000, 1000);
                    }
                    else if (ret == "0")
                    {

                        // The start command failed, so the description shows the failure and only
                        // the fail button is offered.
                        if (this.IsHandleCreated && !closed)
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                this.labdesc.Text = myCmd.CmdName + "失败";
                                this.btn1.Enabled = false;
                                this.btn2.Enabled = true;
                            }));
                    }
                    else
                    {
                        // No check was possible: only the fail button is offered and the
                        // description is unchanged.
                        if (ret == "-1")
                        {
                            if (this.IsHandleCreated && !closed)
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.btn1.Enabled = false;
                                    this.btn2.Enabled = true;
                                }));
                        }
                    }
                }
                else
                {
                    if (this.IsHandleCreated && !closed)
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            this.btn1.Enabled = true;
                            this.btn2.Enabled = true;
                        }));
                }
            });

        }



        /// <summary>
        /// KeyPreview lets the form see these keys before the focused control does. F4 or F5
        /// presses pass and F1 or F2 presses fail, each only while that button is enabled, so no
        /// key gives a verdict during the countdown.
        /// </summary>
        private void ProductRecodingSoundCheckMic_KeyDown(object sender, KeyEventArgs e)  // 可通过按键控制测试结果
        {
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.F5)//开始1键
            {
                if (btn1.Enabled)
                    this.btn1.PerformClick();
            }
            else if (e.KeyCode == Keys.F1 || e.KeyCode == Keys.F2)
            {
                if (btn2.Enabled)
                    this.btn2.PerformClick();
            }
        }

        /// <summary>
        /// Interface member; it does nothing here.
        /// </summary>
        public async void ReceiveIPMessage(string ip)
        {
        }

        /// <summary>
        /// Handles messages pushed from devices. Only those whose fromip appears as a substring of
        /// IP are used; the extracted text is compared with okkeystr and nokeystr to press pass or
        /// fail, and only an enabled button is pressed.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
            if (IP != "" && IP.Contains(fromip))//本窗体IP相关数据
            {
                // XML messages: invalid XML is ignored, and the inner text of Function/String is
                // compared.
                if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByXml))
                {
                    XmlDocument xml1 = new XmlDocument();
                    try
                    {
                        xml1.LoadXml(message);
                    }
                    catch (XmlException)
                    {
                        return;
                    }
                    string commondstr = "Function/String";
                    XmlNode node = xml1.SelectSingleNode(commondstr);
                    if (node != null)   // 节点非空
                    {
                        string str = node.InnerText.ToString();
                        if (str == okkeystr)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {

                                if (btn1.Enabled)
                                    this.btn1.PerformClick();

                            }));
                        }
                        else if (str == nokeystr)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (btn2.Enabled)
                                    this.btn2.PerformClick();
                            }));
                        }
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByText))
                {
                    // Text messages are compared whole, as received.
                    string str = message;
                    if (str == okkeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            //点击确认
                            if (btn1.Enabled)
                                this.btn1.PerformClick();
                        }));
                    }
                    else if (str == nokeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (btn2.Enabled)
                                this.btn2.PerformClick();
                        }));
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByJson))
                {
                    // JSON messages are also compared as raw text and are not parsed.
                    string str = message;
                    if (str == okkeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            //点击确认
                            if (btn1.Enabled)
                                this.btn1.PerformClick();
                        }));
                    }
                    else if (str == nokeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (btn2.Enabled)
                                this.btn2.PerformClick();
                        }));
                    }
                }
            }
        }

        private void ProductRecodingSoundCheckMic_Load(object sender, EventArgs e)
        {

        }



    }
}
