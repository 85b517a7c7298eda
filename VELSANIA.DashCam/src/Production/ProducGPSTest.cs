/*
 * Runs a timed GPS signal check against a device reached over HTTP, then ends with a pass or fail
 * verdict. Once shown, it reads a countdown and two thresholds from the command model, builds 20
 * signal bars and starts two timers. A thread-pool timer only counts down the label. The form
 * timer's ticks fetch satellite data, parse it as XML or text into Satlist and redraw the bars,
 * and on the fourth tick they judge the result. The verdict reaches the caller through FormResult
 * plus the callback when one is set, otherwise through DialogResult; closing sets a flag and stops
 * both timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Models;

namespace VELSANIA.DashCam.Production
{
    public partial class ProducGPSTest : Form
    {
        /// <summary>
        /// Private copy of the command model made in the constructor; Shown and each tick read
        /// their settings from it.
        /// </summary>
        SolutionCmdModel myCmd = null;
        private string IP;
        int curindex = 0;
        int curcheck = 0;
        
        /// <summary>
        /// Seconds left on the countdown label, taken from ListenKey; it drives only the label, not
        /// the verdict.
        /// </summary>
        int leavetime = 0;
        /// <summary>
        /// SNR a satellite must reach to count as strong; ReturnKey can override this default.
        /// </summary>
        int GPSMaxValue=50;
        /// <summary>
        /// How many strong satellites a pass needs; ReturnValue can override this default.
        /// </summary>
        int HasGPSMaxCount=6;

        /// <summary>
        /// Set on closing and read from the thread-pool countdown, so that callback stops posting
        /// label updates to a closing window.
        /// </summary>
        Boolean closed = false;
        System.Threading.Timer t3;
        Boolean needshowsendcmd = true;
        Boolean needloopsendcmd = true;
        string fetchType="0";
        int checktime = 10;

        string closesendcmd = string.Empty; // 关闭指令
        string SendCmd = string.Empty; // 进入测试指令
        string checkcmd = string.Empty; // 校验指令
        IList<string> sendcmdlist = new BindingList<string>(); // 发送指令
        IList<int> sendcmdtimelist = new BindingList<int>(); //发送指令的发送事件
        IList<string> Param1Str = new BindingList<string>(); // 返回KEY
        IList<int> Param1time = new BindingList<int>(); //返回VALUE

        /// <summary>
        /// Latest position values parsed from the device; a fetch that lacks them leaves the
        /// previous values in place.
        /// </summary>
        private string timestamp = "";
        private string lng = "";
        private string lat = "";
        /// <summary>
        /// Satellites from the most recent fetch; rebuilt on each tick and read by drawGPSUI and
        /// checkGPS.
        /// </summary>
        List<SAT> Satlist = new List<SAT>();

        /// <summary>
        /// Ticks so far; the verdict is taken once this passes 3.
        /// </summary>
        private int testcount = 0;

        #region Callback

        /// <summary>
        /// 设置产测结果回调
        /// </summary>
        /// <param name="callback"></param>
        public void SetCallback(Action<string> callback)
        {
            _callback = callback;
        }
        /// <summary>
        /// A non-null callback selects callback mode, where the result goes in FormResult and the
        /// form closes itself.
        /// </summary>
        private Action<string> _callback = null;
        /// <summary>
        /// Read by the caller in callback mode; it stays Cancel if the form is closed any way other
        /// than the verdict paths.
        /// </summary>
        public DialogResult FormResult = DialogResult.Cancel;
        #endregion

        public ProducGPSTest(string sfetchType, string ip, SolutionCmdModel cmdModel)
        {
            InitializeComponent();
            Text = cmdModel.CmdName;
            fetchType = sfetchType;
            myCmd = new SolutionCmdModel()
            {
                Param1 = cmdModel.Param1,
                Param2 = cmdModel.Param2,
                Param3 = cmdModel.Param3,
                CmdName = cmdModel.CmdName,
                SendCmd = cmdModel.SendCmd,
                Id = cmdModel.Id,
                CmdAttr = cmdModel.CmdAttr,
                ImgSrc = cmdModel.ImgSrc,
                ListenKey = cmdModel.ListenKey,
                ListenValue = cmdModel.ListenValue,
                OrderSort = cmdModel.OrderSort,
                TestMethod = cmdModel.TestMethod,
                TestMode = cmdModel.TestMode,
                ReturnKey = cmdModel.ReturnKey,
                ReturnValue = cmdModel.ReturnValue
            };
            IP = ip;
        }

        private void leaveCallback(Object o)
        {
            // Runs on a thread-pool thread once a second after Shown starts t3.
            leavetime -= 1;
            // At zero (or at once when ListenKey gave no countdown) the timer stops itself. The
            // label keeps showing the last value.
            if (leavetime <= 0)
            {
                // FormClosing may already have disposed and cleared t3, hence the null check.
                if(t3!=null)
                {
                    t3.Change(-1, -1);
                    t3.Dispose();
                    t3 = null;
                }

            }
            else
            {
                if (!closed)
                {
                    try
                    {
                        // The label may only be touched on the UI thread, so the update is posted
                        // with BeginInvoke.
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (this.label2 != null)
                            {
                                this.label2.Text = "测试倒计时：" + leavetime;
                            }
                        }));
                    }
                    catch (InvalidOperationException)
                    {
                        // The window closed between the check and the post; nothing to update.
                    }
                }
            }
        }

        private async void button1_Click(object sender, EventArgs e)
        {
            // btn1's caption selects the result: the first caption gives OK, the second No, and
            // any other caption does nothing.
            if (btn1.Text == "测试通过")
            {
                if (_callback != null)
                {
                    // FormResult is set before Close and the callback, so the caller finds the
                    // result when notified.
                    FormResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                    _callback?.Invoke("Close");
                }
                else
                {
                    // With no callback the form is expected to run as a dialog, where setting
                    // DialogResult closes it.
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
            else if(btn1.Text == "测试不通过")
            {
                if (_callback != null)
                {
                    FormResult = System.Windows.Forms.DialogResult.No;
                    this.Close();
                    _callback?.Invoke("Close");
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.No;
                }
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (_callback != null)
            {
                FormResult = System.Windows.Forms.DialogResult.No;
                this.Close();
                _callback?.Invoke("Close");
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.No;
            }
        }

        private void drawGPSUI()
        {
            // Bars are keyed by TabIndex holding a satellite number, with 0 meaning a free bar.
            labellog.Text = "经度：" + lng + " 纬度：" + lat + " 搜星数量：" + Satlist.Count().ToString();
            // First pass: every bar whose number matches no satellite in this fetch drops to 0 but
            // keeps its number, so it stays reserved for that satellite.
            foreach (var c in Controls)
            {
                if (c is VerticalProgressBar&&c!=null)
                {
                    bool flag = false;
                    VerticalProgressBar control = (VerticalProgressBar)c;
                    for(int i=0;i<Satlist.Count;i++)
                    {
                        // SatNum must parse as an int; int.Parse throws otherwise, and nothing in
                        // this method catches it.
                        if(control.TabIndex==int.Parse(Satlist[i].SatNum))
                        {
                            flag = true;
                            break;
                        }
                    }
                    if(!flag)
                    {
                        control.Value = 0;
                        control.UpdateLabel(0);
                    }
                }
            }

            // Second pass: each satellite updates its own bar, or else claims the first free one.
            // For example, satellite 12 with SNR 40, seen first, takes a free bar, sets it to 40
            // and stamps TabIndex 12; later fetches match it directly. Once all 20 bars are
            // claimed, new satellites are not drawn.
            for (int i = 0; i < Satlist.Count; i++)
            {
                bool flag = false;
                foreach (var c in Controls)
                {
                    if (c is VerticalProgressBar && c != null)
                    {
                        VerticalProgressBar control = (VerticalProgressBar)c;
                        if (control.TabIndex == int.Parse(Satlist[i].SatNum))
                        {
                            // An SNR above 100 first lifts Maximum to that SNR, so the bar's range
                            // covers the value.
                            if(Satlist[i].SNR>100)
                            {
                                control.Maximum = Satlist[i].SNR;
                            }
                            control.Value = Satlist[i].SNR;
                            control.UpdateLabel(Satlist[i].SNR);
                            flag = true;
                        }
                    }
                }
                if(!flag)
                {
                    foreach (var c in Controls)
                    {
                        if (c is VerticalProgressBar && c != null)
                        {
                            VerticalProgressBar control = (VerticalProgressBar)c;
                            if (control.TabIndex == 0)
                            {
                                if (Satlist[i].SNR > 100)
                                {
                                    control.Maximum = Satlist[i].SNR;
                                }
                                control.Value = Satlist[i].SNR;
                                control.UpdateLabel(Satlist[i].SNR);
                                control.TabIndex = int.Parse(Satlist[i].SatNum);
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void initgpsUI()
        {
            // Locals named Width and Height shadow the form's properties, hence this.Width. For a
            // 480-pixel form each column is (480-60)/20 = 21 px, and bars are 11 px wide, starting
            // at x = 30 + i*21.
            int Width = (this.Width - 60 )/ 20;
            // Bars start a quarter of the form height down and are half its height minus 10 tall.
            int Height = (this.Height) / 2 ;
            for (int i = 0; i < 20; i++)
            {
                VerticalProgressBar progressBar = new VerticalProgressBar();
                progressBar.Location = new System.Drawing.Point(30 + i * Width, Height / 2);
                progressBar.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
                progressBar.Name = "ProgressBar";
                progressBar.Size = new System.Drawing.Size(Width-10, Height-10);
                progressBar.Style = System.Windows.Forms.ProgressBarStyle.Blocks;
                progressBar.Value = 0;
                progressBar.UpdateLabel(0);
                // TabIndex 0 marks the bar as free for drawGPSUI to claim.
                progressBar.TabIndex = 0;
                this.Controls.Add(progressBar);
            }
        }


        private Boolean checkGPS()
        {
            // Counts satellites at or above the SNR threshold. With the defaults 50 and 6, SNRs
            // 52, 50, 61, 49, 55, 70, 48 give 5 and fail; one more at 50 or above would pass. An
            // empty list fails unless the count threshold is 0 or less.
            int geqcount = 0;
            for (int i=0;i< Satlist.Count;i++)
            {
                if(Satlist[i].SNR>= GPSMaxValue)
                {
                    geqcount += 1; 
                }
            }
            if(geqcount >= HasGPSMaxCount)
            {
                return true;
            }
            return false;
        }

        private void AutoTestCMD(string httpip,string httpcmd ,string cmdKey,string okValue)
        {
            // The "无" command skips the fetch before Satlist is cleared, so the previous
            // satellites remain.
            if (httpcmd == "无")
            {
                return;
            }

            // Cleared before the request, so a failed fetch leaves an empty list and that round
            // cannot pass.
            Satlist.Clear();

            try
            {
                var uri = httpip + httpcmd;
                // The URL is the IP string and command simply joined. The request is synchronous
                // with a 5-second timeout and runs on the UI thread from timer1, so the window
                // does not respond while it waits.
                var httpWebRequest = (HttpWebRequest)System.Net.HttpWebRequest.Create(uri);
                httpWebRequest.Timeout = 5000;
                HttpWebResponse webresponse = (HttpWebResponse)httpWebRequest.GetResponse();
                var streamReader = new StreamReader(webresponse.GetResponseStream());
                string locationValue = streamReader.ReadToEnd();
                webresponse.Close();
                if (locationValue != null)
                {
                    // fetchType must parse as an int matching FetchType.ByXml or ByText; any other
                    // value parses nothing, and a non-numeric one throws and is logged.
                    if(int.Parse(this.fetchType)==Convert.ToInt32(FetchType.ByXml))
                    {
                        string endTag = "</Function>";
                        // Cuts the reply after the first closing Function tag so trailing content
                        // cannot break LoadXml. If the tag is absent, IndexOf gives -1 and
                        // endIndex is 10, so only the first 10 characters are loaded; that fails
                        // and is logged.
                        int endIndex = locationValue.IndexOf(endTag) + endTag.Length; // 找到</Function>的结束位置
                        string outputString = locationValue.Substring(0, endIndex); // 获取符合条件的字符串

                        var doc = new XmlDocument();
                        doc.LoadXml(outputString);
                        string xmlpath = @"Function/timestamp";
                        var valueNode = doc.SelectSingleNode(xmlpath);
                        if (valueNode != null)
                        {
                            timestamp = valueNode.InnerText.ToString();
                        }

                        xmlpath = @"Function/lng";
                        valueNode = doc.SelectSingleNode(xmlpath);
                        if (valueNode != null)
                        {
                            lng = valueNode.InnerText.ToString();
                        }

                        xmlpath = @"Function/lat";
                        valueNode = doc.SelectSingleNode(xmlpath);
                        if (valueNode != null)
                        {
                            lat = valueNode.InnerText.ToString();
                        }


                        // Each SAT node needs SatNum and SNR children; a missing child or a
                        // non-numeric SNR throws and ends parsing, keeping the satellites already
                        // added.
                        var nodeDatas = doc.DocumentElement.SelectNodes("/Function/LIST/SAT");
                        foreach (XmlNode nodeData in nodeDatas)
                        {
                            SAT sat = new SAT();
                            sat.SatNum = nodeData["SatNum"].InnerText;
                            sat.SNR = int.Parse(nodeData["SNR"].InnerText);
                            Satlist.Add(sat);
                        }
                    }
                    else if(int.Parse(this.fetchType)==Convert.ToInt32(FetchType.ByText))
                    {
                        // Only the third line is read, as comma-separated fields; a reply with
                        // fewer than 3 lines yields no satellites.
                        string[] lines = locationValue.Split(new[] { '\n' });
                        if (lines.Count() >= 3)
                        {
                            lines = lines[2].Split(new[] { ',' });
                            for (int i = 0; i < lines.Count(); i++)
                            {
                                // Fields are tested in order lng, lat, snr=, so a field matching
                                // an earlier test never reaches a later one. Each value is the
                                // text after the first '='.
                                if (lines[i].Contains("lng"))
                                {
                                    lng = lines[i].Split("=")[1];
                                }
                                else if (lines[i].Contains("lat"))
                                {
                                    lat = lines[i].Split("=")[1];
                                }
                                else if (lines[i].Contains("snr="))
                                {
                                    // A field such as "x=12 snr=40" splits on the space into
                                    // number 12 and SNR 40.
                                    var strlines = lines[i].Split(" ");
                                    SAT temp = new SAT();
                                    temp.SatNum = strlines[0].Split("=")[1];
                                    temp.SNR = int.Parse(strlines[1].Split("=")[1]);
                                    Satlist.Add(temp);
                                }
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // Any network or parse failure is only logged; the tick still redraws and, on the
                // verdict tick, judges whatever Satlist holds.
                Serilog.Log.Error(ex.Message);
            }
        }

        private void ProducGPSTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set first so the thread-pool countdown stops posting before its timer is disposed.
            closed = true;
            if (t3 != null)
            {
                // Change(-1, -1) stops further callbacks before disposal. Stopping timer1 here
                // also ends ticks after a verdict closes the form.
                t3.Change(-1, -1);
                t3.Dispose();
                t3 = null;
            }
            timer1.Stop();
            timer1.Dispose();
        }

        private void ProducGPSTest_Shown(object sender, EventArgs e)
        {
            labellog.Text = "";
            initgpsUI();
            // When Param1 is empty, Param2 becomes the description; otherwise the label keeps its
            // designer text.
            if (myCmd != null && myCmd.Param1 == "")
            {
                this.labdesc.Text = myCmd.Param2;
            }

            try
            {

                // The values parse in order, so a bad ListenKey skips the other two, which keep
                // their defaults; the error is only logged.
                if (myCmd.ListenKey.Trim() != "")
                {
                    leavetime = int.Parse(myCmd.ListenKey.Trim());
                }
                if (myCmd.ReturnKey.Trim() != "")
                {
                    GPSMaxValue = int.Parse(myCmd.ReturnKey.Trim());
                }
                if (myCmd.ReturnValue.Trim() != "")
                {
                    HasGPSMaxCount = int.Parse(myCmd.ReturnValue.Trim());
                }
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex.Message);
            }


            // Created without a start time; Change then fires it first after one second and every
            // second after.
            t3 = new System.Threading.Timer(new TimerCallback(leaveCallback));
            t3.Change(1000, 1000);
            // The buttons stay disabled while the automatic check runs, which also makes the F-key
            // shortcuts do nothing.
            this.btn1.Enabled = false;
            this.btn2.Enabled = false;
            // timer1 ticks every 1000 ms, as set in the designer.
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            testcount++;
            AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
            drawGPSUI();
            // Ticks 1 to 3 only fetch and redraw; the fourth judges only its own fetch, about four
            // seconds after Shown plus request time.
            if (testcount > 3)
            {
                if (checkGPS())
                {
                    if (_callback != null)
                    {
                        FormResult = System.Windows.Forms.DialogResult.OK;
                        this.Close();
                        _callback?.Invoke("Close");
                        return;
                    }
                    else
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                        return;
                    }
                }
                else
                {
                    if (_callback != null)
                    {
                        FormResult = System.Windows.Forms.DialogResult.No;
                        this.Close();
                        _callback?.Invoke("Close");
                        return;
                    }
                    else
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.No;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// KeyPreview is on, so these shortcuts reach the form even when a child control has focus.
        /// F4 and F5 press btn1, F1 and F2 press btn2, each only while that button is enabled.
        /// </summary>
        private void ProducGPSTest_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.F5)
            {
                if (btn1.Enabled)
                {
                    btn1.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F1 || e.KeyCode == Keys.F2)
            {
                if (btn2.Enabled)
                {
                    btn2.PerformClick();
                }
            }
        }

        private void labdesc_Click(object sender, EventArgs e)
        {

        }
    }
}
