/*
 * Runs one manual production test step against a device reached over HTTP and reports pass or fail
 * through the form's DialogResult. The constructor copies the command definition, Shown picks a
 * flow from CmdAttr and the shape of ListenKey on a background task, and AutoTestCMD sends each
 * request and grades the reply as "1", "0" or "-1". Two thread-pool timers share state with the
 * UI: t3 counts leavetime down and unlocks the buttons, and t2 polls checkcmd until checktime runs
 * out. Buttons, F-keys and ReceiveMessage all end the test by setting DialogResult, and every
 * background callback checks IsHandleCreated and closed before posting UI changes through
 * BeginInvoke.
 */
using System.ComponentModel;
using System.Net;
using System.Security.Cryptography;
using System.Xml;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.IO.Ports;
using Serilog;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductManualTest : Form, IMessageReceiver
    {
        /// <summary>
        /// Reply format that AutoTestCMD parses: "0" reads XML cut at "&lt;/Function&gt;", "1"
        /// scans text lines, "2" reads JSON, and any other value grades every reply "0".
        /// ReceiveMessage parses the same string as an int.
        /// </summary>
        string fetchType = "0";
        /// <summary>
        /// Length in seconds of the listen window, 10 until a ":n" suffix in ListenKey replaces it.
        /// ListenCallback polls every 2 s and stops once curcheck*2 reaches this value, and each
        /// countdown restart begins from it.
        /// </summary>
        private int checktime = 10;
        /// <summary>
        /// Prefix of every request URL, joined to the command text with no separator, and the
        /// string that ReceiveMessage tests sender addresses against.
        /// </summary>
        private string IP;
        /// <summary>
        /// Index into Param1Str of the hint on screen; each fire of TimerCallback moves it on by
        /// one, so the staggered timers show the hints in order.
        /// </summary>
        private int curindex = 0;
        /// <summary>
        /// Number of polls ListenCallback has run; each poll stands for 2 s of the listen window.
        /// </summary>
        private int curcheck = 0;
        /// <summary>
        /// Seconds left in the countdown shown in label2; leaveCallback and RecodingleaveCallback
        /// take one off per tick and act once it goes below zero.
        /// </summary>
        private int leavetime = 0;
        /// <summary>
        /// Command after the ";" in SendCmd, sent once when the operator passes or fails the test
        /// or when the form closes; clearing it marks it as already sent.
        /// </summary>
        private string closesendcmd = "";
        /// <summary>
        /// Command that ListenCallback polls. When it is empty, the "是" answer in button1_Click
        /// grades SendCmd once instead of starting a countdown and polling.
        /// </summary>
        private string checkcmd = "";
        /// <summary>
        /// Drives ListenCallback every 2 s; stopped and set to null when polling ends or the form
        /// closes.
        /// </summary>
        System.Threading.Timer? t2;
        /// <summary>
        /// Drives the one-second countdown; every path that stops it also sets it to null, so later
        /// checks see no timer.
        /// </summary>
        System.Threading.Timer? t3;
        /// <summary>
        /// Set first in FormClosing; timer callbacks and queued work read it so they stop posting
        /// UI changes to a closing form.
        /// </summary>
        private bool closed = false;
        /// <summary>
        /// True when SendCmd held a "#"-separated list; Shown reads it at the end to start the
        /// timer that sends that list.
        /// </summary>
        private bool needshowsendcmd = false;
        /// <summary>
        /// Commands split from a "#"-separated SendCmd, in send order, read by doneedshowsendcmd.
        /// </summary>
        private IList<string> sendcmdlist = new BindingList<string>();
        /// <summary>
        /// Seconds to pause after the command at the same index; an entry with an empty "*" suffix
        /// adds nothing here, so this list can be shorter than sendcmdlist.
        /// </summary>
        private IList<int> sendcmdtimelist = new BindingList<int>();
        /// <summary>
        /// Hint texts split from Param1; entry 0 is shown at the start and each later entry when
        /// its timer fires.
        /// </summary>
        private IList<string> Param1Str = new BindingList<string>();
        /// <summary>
        /// Seconds each hint stays up, parallel to Param1Str; a missing or unreadable "_n" part
        /// counts as 1 s.
        /// </summary>
        private IList<int> Param1time = new BindingList<int>();

        /// <summary>
        /// Private copy of the command definition; the constructor rewrites its SendCmd and Shown
        /// may rewrite its ListenKey, while the caller's model, a separate object, keeps the
        /// original values.
        /// </summary>
        private SolutionCmdModel myCmd;
        private string SendCmd = "";
        /// <summary>
        /// Message text that ReceiveMessage treats as a remote pass and turns into a btn1 click.
        /// </summary>
        public string okkeystr = "";
        /// <summary>
        /// Message text that ReceiveMessage treats as a remote fail and turns into a btn2 click.
        /// </summary>
        public string nokeystr = "";
        /// <summary>
        /// Builds the form for one command. The copy is filled property by property, so any
        /// property not assigned here keeps the default of a new SolutionCmdModel.
        /// </summary>
        public ProductManualTest(string sfetchType,string ip, SolutionCmdModel cmdModel)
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
            // SocketlistenKeyDown tests show only the command name and no countdown; Shown returns
            // at once for them, so the result comes from the F-keys, the buttons or
            // ReceiveMessage.
            if (this.myCmd.CmdAttr ==(int)CmdAttr.SocketlistenKeyDown)
            {
                this.label2.Visible= false;
                this.labdesc.Text=cmdModel.CmdName;
            }
            else
            {
                if (this.myCmd.CmdAttr == (int)CmdAttr.Loopsendcmdandcheck)
                {
                    this.needloopsendcmd = true;
                }
                // A SendCmd such as "start;stop" is split: "start" becomes the command sent during
                // the test and "stop" is kept in closesendcmd. Only the first two parts are used.
                if (myCmd != null && myCmd.SendCmd.Contains(";"))
                {
                    closesendcmd = cmdModel.SendCmd.Split(";")[1];
                    myCmd.SendCmd = cmdModel.SendCmd.Split(";")[0];
                }    

            }
           
        }

        private bool needloopsendcmd = false;

        /// <summary>
        /// Fires once per hint change: Shown creates one timer per later hint, due at the running
        /// sum of the earlier durations, and each callback disposes its own timer after its first
        /// fire. With Param1 "A_2;B_3;C", timers fire at 2 s and 5 s, showing B and then C.
        /// </summary>
        private void TimerCallback(object o)
        {
            curindex += 1;
            // BeginInvoke needs a window handle, so IsHandleCreated is checked before every post;
            // closed stops updates once FormClosing has run.
            if (this.IsHandleCreated && !closed)
            {
                // The label is changed on the UI thread; the posted lambda reads curindex when it
                // runs there, not when it was queued.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    if(labdesc!=null)
                        labdesc.Text = Param1Str[curindex];
                }));
            }
            ((System.Threading.Timer)o).Change(-1, -1);
            ((System.Threading.Timer)o).Dispose();
            o = null;

        }
        /// <summary>
        /// Countdown tick for t3, once a second. While leavetime is zero or more, label2 shows it;
        /// the first tick that takes it below zero enables both buttons and stops t3. Starting at
        /// 10, the label shows 9 down to 0 and the buttons unlock on the 11th tick, about 11 s
        /// after the start.
        /// </summary>
        private void leaveCallback(object o)
        {
            leavetime -= 1;
            if (leavetime < 0)
            {
                if (this.IsHandleCreated && !closed)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        btn1.Enabled = true;
                        btn2.Enabled = true;
                    }));
                }
                // Stopping t3 here ends the countdown, so no later tick changes the buttons or the
                // label.
                if (t3 != null)
                {
                    t3.Change(-1, -1);
                    t3.Dispose();
                    t3 = null;
                }
            }
            else
            {
                if (this.IsHandleCreated && !closed)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (label2 != null)
                            label2.Text = "测试倒计时：" + leavetime;
                    }));
                }
            }
        }

        /// <summary>
        /// Countdown used for Recording tests: it ticks like leaveCallback, but when leavetime goes
        /// below zero it passes the test by itself instead of waiting for the operator.
        /// </summary>
        private void RecodingleaveCallback(object o)
        {
            leavetime -= 1;
            if (leavetime < 0)
            {
                if (this.IsHandleCreated && !closed)
                {
                    // Waits one second on a pool thread, then enables only btn1 and sets
                    // DialogResult to OK, which closes the form when it was shown with ShowDialog.
                    System.Threading.ThreadPool.QueueUserWorkItem(st =>
                    {
                        System.Threading.Thread.Sleep(1000);
                        // closed is checked again after the sleep, since the form may have closed
                        // during that second.
                        if (this.IsHandleCreated && !closed)
                        {
                            this.BeginInvoke(new Action(() =>
                            {
                                btn1.Enabled = true;
                                btn2.Enabled = false;
                                this.DialogResult = DialogResult.OK;
                            }));
                        }
                    });
                }
                if (t3 != null)
                {
                    t3.Change(-1, -1);
                    t3.Dispose();
                    t3 = null;
                }
            }
            else
            {
                if (this.IsHandleCreated && !closed)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (label2 != null)
                            label2.Text = "测试倒计时：" + leavetime;
                    }));
                }
            }
        }

        /// <summary>
        /// Poll run by t2 every 2 s: sends checkcmd and grades the reply against the key and value
        /// in ListenValue, written "key=value". Inside the window only a "1" ends the test; the
        /// poll at which curcheck*2 reaches checktime is the last one and also acts on "0". With
        /// checktime 10, polls 1 to 4 wait for a "1" and poll 5 decides.
        /// </summary>
        private void ListenCallback(object o)
        {
            // Polls that arrive after closing, or before the handle exists, do nothing and are not
            // counted.
            if (this.IsHandleCreated && !closed)
            {
                curcheck += 1;
                // A ListenValue without "=" has nothing to grade, so the poll gives "-1".
                string[] listenParts = myCmd.ListenValue.Split("=");
                string result = listenParts.Length > 1 ? AutoTestCMD(IP, checkcmd, listenParts[0].Trim(), listenParts[1].Trim()) : "-1";

                // Elapsed time in seconds is curcheck*2 because t2 fires every 2000 ms. In this
                // part "0" and "-1" are ignored and polling goes on.
                if (curcheck * 2 < checktime)
                {

                    if (result == "1")
                    {
                        if (this.IsHandleCreated && !closed)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                // For PlaySoundAndCheckHorn a "1" does not end the test: Param1 is
                                // shown and both buttons are enabled so the operator decides.
                                // Other tests show the pass text and close with OK one second
                                // later.
                                if (myCmd.CmdAttr == (int)CmdAttr.PlaySoundAndCheckHorn)
                                {
                                    this.labdesc.Text = myCmd.Param1;
                                    this.btn1.Text = "测试通过";
                                    this.btn2.Text = "测试不通过";
                                    this.btn1.Enabled = true;
                                    this.btn2.Enabled = true;
                                }
                                else
                                {
                                    this.labdesc.Text = "测试通过";
                                    this.btn1.Text = "测试通过";
                                    this.btn1.Enabled = true;
                                    this.btn2.Enabled = false;
                                    // The pass text stays on screen for one second before
                                    // DialogResult closes the form; closed is checked again after
                                    // the wait.
                                    System.Threading.ThreadPool.QueueUserWorkItem(st =>
                                    {
                                        System.Threading.Thread.Sleep(1000);
                                        if (this.IsHandleCreated && !closed)
                                        {
                                            this.BeginInvoke(new Action(() =>
                                            {
                                                DialogResult = DialogResult.OK;
                                            }));
                                        }
                                    });
                                }
                                // The countdown is stopped after the buttons are set, so a later
                                // leaveCallback tick cannot enable both buttons again.
                                if (t3 != null)
                                {
                                    t3.Change(-1, -1);
                                    t3.Dispose();
                                    t3 = null;
                                }
                            }));
                        }
                        ((System.Threading.Timer)o).Change(-1, -1);
                        ((System.Threading.Timer)o).Dispose();
                        o = null;
                        return;
                    }
                }
                else
                {
                    ((System.Threading.Timer)o).Change(-1, -1);
                    ((System.Threading.Timer)o).Dispose();
                    o = null;
                    // Last poll: t2 was already stopped above, so only this result counts. "0"
                    // shows the fail text, leaves only btn2 enabled and closes with No after one
                    // second; "-1" changes nothing, and the countdown still unlocks both buttons
                    // when it runs out.
                    if (result == "0")
                    {
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                this.labdesc.Text = "测试不通过";
                                this.btn2.Text = "测试不通过";
                                this.btn2.Enabled = true;

                                btn1.Enabled = false;
                                if (t3 != null)
                                {
                                    t3.Change(-1, -1);
                                    t3.Dispose();
                                    t3 = null;
                                }
                                System.Threading.ThreadPool.QueueUserWorkItem(st =>
                                {
                                    System.Threading.Thread.Sleep(1000);
                                    if (this.IsHandleCreated && !closed)
                                    {
                                        this.BeginInvoke(new Action(() =>
                                        {
                                            this.DialogResult = DialogResult.No;
                                        }));
                                    }
                                });
                            }));
                        }
                    }
                    else if (result == "1")
                    {
                        // A "1" on the last poll is handled the same way as a "1" inside the
                        // window.
                        if (this.IsHandleCreated && !closed)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (myCmd.CmdAttr == (int)CmdAttr.PlaySoundAndCheckHorn)
                                {
                                    this.labdesc.Text = myCmd.Param1;
                                    this.btn1.Text = "测试通过";
                                    this.btn2.Text = "测试不通过";
                                    this.btn1.Enabled = true;
                                    this.btn2.Enabled = true;
                                }
                                else
                                {
                                    this.labdesc.Text = "测试通过";
                                    this.btn1.Text = "测试通过";
                                    this.btn1.Enabled = true;
                                    this.btn2.Enabled = false;
                                    System.Threading.ThreadPool.QueueUserWorkItem(st =>
                                    {
                                        System.Threading.Thread.Sleep(1000);
                                        if (this.IsHandleCreated && !closed)
                                        {
                                            this.BeginInvoke(new Action(() =>
                                            {
                                                DialogResult = DialogResult.OK;
                                            }));
                                        }
                                    });
                                }
                                if (t3 != null)
                                {
                                    t3.Change(-1, -1);
                                    t3.Dispose();
                                    t3 = null;
                                }
                            }));

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Behaves according to btn1's caption, which Shown and the poll change: "是" answers the
        /// prompt shown after a pre-check, while "测试通过" and "测试不通过" end the test. The handler is
        /// async so the first grading can run off the UI thread.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            if (this.btn1.Text == "是")
            {
                // checkcmd is empty when the pre-check came from a single-part ListenKey; SendCmd
                // is then graded once and the form closes a second later, with OK on "1" or No on
                // "0". A "-1" leaves the form open.
                if (checkcmd == "")
                {
                    // Task.Run keeps the UI responsive during the request; the await resumes on
                    // the UI thread, where the label and caption are changed.
                    string result = await Task.Run(() => { return AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue); });
                    if (result == "0")
                    {
                        this.labdesc.Text = "测试不通过";
                        this.btn1.Text = "测试不通过";
                        System.Threading.ThreadPool.QueueUserWorkItem(st =>
                        {
                            System.Threading.Thread.Sleep(1000);
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new Action(() =>
                                {
                                    this.DialogResult = DialogResult.No;
                                }));
                            }
                        });
                    }
                    else if (result == "1")
                    {
                        labdesc.Text = "测试通过";
                        btn1.Text = "测试通过";
                        System.Threading.ThreadPool.QueueUserWorkItem(st =>
                        {
                            System.Threading.Thread.Sleep(1000);
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new Action(() =>
                                {
                                    this.DialogResult = DialogResult.OK;
                                }));
                            }
                        });
                    }
                }
                else
                {
                    // Two-part ListenKey path: Param2 is shown, SendCmd is sent, the countdown
                    // restarts from checktime and polling of checkcmd restarts after a one-second
                    // pause. This request runs on the UI thread, so the window waits for it for up
                    // to the 5 s timeout.
                    labdesc.Text = myCmd.Param2;
                    AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                    leavetime = checktime;
                    // Any earlier countdown is stopped first, so two timers never count leavetime
                    // down together.
                    if (t3 != null)
                    {
                        t3.Change(-1, -1);
                        t3.Dispose();
                        t3 = null;
                    }

                    t3 = new System.Threading.Timer(leaveCallback);
                    t3.Change(1000, 1000);


                    // Polling starts only when the first ";" part of ListenKey is non-empty; the
                    // poll itself sends checkcmd, not that part.
                    if (myCmd.ListenKey.Split(";", StringSplitOptions.None)[0].Trim() != "")
                    {
                        await System.Threading.Tasks.Task.Delay(1000);
                        if (t2 != null)
                        {
                            t2.Change(-1, -1);
                            t2.Dispose();
                            t2 = null;
                        }
                        t2 = new System.Threading.Timer(ListenCallback);
                        t2.Change(2000, 2000);
                    }
                    // The buttons stay locked while there is something to wait for: a "key=value"
                    // ListenValue or a positive checktime. leaveCallback unlocks them when the
                    // countdown runs out, or a poll result sets them earlier.
                    if (myCmd.ListenValue.Split("=").Length == 2 || checktime > 0)
                    {
                        btn1.Enabled = false;
                        btn2.Enabled = false;
                    }
                    else
                    {
                        btn1.Enabled = true;
                        btn2.Enabled = true;
                    }
                }
            }
            else if (this.btn1.Text == "测试通过")
            {
                // closesendcmd is cleared before DialogResult is set, because setting it closes
                // the form and FormClosing would otherwise send the same command a second time.
                if (this.closesendcmd != "")
                {
                    AutoTestCMD(IP, closesendcmd, "", "");
                    this.closesendcmd = "";
                }
                this.DialogResult = DialogResult.OK;
            }
            else if (this.btn1.Text == "测试不通过")
            {
                if (this.closesendcmd != "")
                {
                    AutoTestCMD(IP, closesendcmd, "", "");
                    this.closesendcmd = "";
                }
                this.DialogResult = DialogResult.No;
            }
        }

        /// <summary>
        /// Ends the test from btn2. Under the "否" caption the answer counts as OK, the same result
        /// as a pass; under any other caption it is No.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (this.btn2.Text == "否")
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.No;
            }
            return;

        }
        /// <summary>
        /// Sends one command and grades the reply: "1" pass, "0" fail, "-1" nothing to judge. The
        /// URL is httpip followed directly by httpcmd, so httpip has to hold everything before the
        /// command path. Timeouts, bad replies and parse errors all land in the catch and become
        /// "0". fetchType picks which of three parsers reads the body.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdKey, string okValue)
        {
            // The command text "无" sends no request and returns "-1", which leaves the decision to
            // the operator.
            if(httpcmd=="无")
            {
                return "-1";
            }
            try
            {
                string url = httpip + httpcmd;
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                // The request blocks the calling thread for up to 5000 ms.
                req.Timeout = 5000;
                HttpWebResponse rep = (HttpWebResponse)req.GetResponse();
                using StreamReader sr = new(rep.GetResponseStream());
                string result = sr.ReadToEnd();

                rep.Close();
                if (result != null)
                {
                    // The body is cut just after the first "</Function>" (11 characters) so that
                    // anything after the root element is not parsed. If the tag is missing,
                    // IndexOf gives -1, only the first 10 characters are kept, LoadXml fails and
                    // the catch returns "0".
                    if (fetchType == "0")
                    {
                        string resultend = "</Function>";
                        int indexend = result.IndexOf(resultend) + resultend.Length;
                        result = result.Substring(0, indexend);
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(result);
                        // cmdKey names a child of the Function root: cmdKey "Status" reads
                        // Function/Status and passes only when its text equals okValue exactly. A
                        // missing node fails, and an empty cmdKey gives "-1".
                        if (cmdKey != "")
                        {
                            string key = "Function/" + cmdKey;
                            XmlNode node = doc.SelectSingleNode(key);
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
                        // Checks run in order: the okValue "人工判断" gives "-1" so the operator
                        // decides, an empty okValue passes any reply that arrived, and a body
                        // equal to okValue passes before any line is scanned.
                        if (okValue == "人工判断")
                        {
                            return "-1";
                        }
                        if (string.IsNullOrEmpty(okValue))
                        {
                            return "1";
                        }

                        if (result == okValue)
                        {
                            return "1";
                        }

                        // The first line that contains cmdKey, ignoring case, decides the result
                        // and later lines are not read; an empty cmdKey matches the first line.
                        // The value is the text between the first and second "=" of that line, and
                        // a line with no "=" throws, so the catch returns "0".
                        string[] Lines = result.Split("\n");
                        foreach (string line in Lines)
                        {
                            if (line.ToUpper().Contains(cmdKey.ToUpper()))
                            {
                                // A leading ">" is an inclusive lower bound: line "temp=45" with
                                // okValue ">40" gives 45 >= 40, so "1". A leading "<" is an
                                // inclusive upper bound. A value that is not a decimal number
                                // throws and gives "0".
                                if (okValue.Substring(0, 1) == ">")
                                {
                                    if (Convert.ToDecimal(line.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1)))
                                    {
                                        return "1";
                                    }
                                    else
                                        return "0";
                                }
                                else if (okValue.Substring(0, 1) == "<")
                                {
                                    if (Convert.ToDecimal(line.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1)))
                                    {
                                        return "1";
                                    }
                                    else
                                        return "0";
                                }
                                else if (okValue.Substring(0, 1) == "{")
                                {
                                    // okValue "{SD,OK}" loses its first and last characters and
                                    // splits on commas into "SD" and "OK"; the line passes only if
                                    // it contains every part, case-sensitive, anywhere in the line
                                    // rather than only after "=".
                                    string[] keys = okValue.Substring(1, okValue.Length - 2).Split(',');
                                    bool isall = true;
                                    for (int i = 0; i < keys.Count(); i++)
                                    {
                                        isall = isall && line.Contains(keys[i]);
                                    }
                                    if (isall)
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
                                    // Without a prefix, the trimmed value must equal okValue
                                    // exactly.
                                    if (line.Split("=")[1].Trim() == okValue)
                                    {
                                        return "1";
                                    }
                                    else
                                        return "0";
                                }
                            }
                        }
                        // No line mentioned cmdKey, so the check fails.
                        return "0";
                    }
                    else if (fetchType == "2")
                    {
                        // An empty JSON body fails. When the object has a "Result" member, its
                        // text is parsed again and replaces the top object, so both the direct
                        // lookup and the ">" path below read inside Result.
                        if (string.IsNullOrEmpty(result))
                        {
                            return "0";
                        }
                        JObject dic = (JObject)JsonConvert.DeserializeObject(result);
                        if (dic.ContainsKey("Result"))
                        {
                            dic = (JObject)JsonConvert.DeserializeObject(dic["Result"].ToString());
                            // A key found directly in Result passes when okValue is empty or
                            // equals the value's text; if the key is absent, the code falls
                            // through to the path lookup.
                            if (cmdKey != "" && dic.ContainsKey(cmdKey))
                            {
                                if (string.IsNullOrEmpty(okValue))
                                {
                                    return "1";
                                }

                                if (dic[cmdKey].ToString() == okValue)
                                {
                                    return "1";
                                }
                                else
                                    return "0";
                            }
                        }
                        // cmdKey "Data>Sd>State" walks nested objects: each step takes the
                        // member's text and parses it as a new object, and the last member's text
                        // is compared with okValue. A missing member or a value that is not an
                        // object throws, and the catch gives "0".
                        string[] roocKeys = cmdKey.Split(">");
                        if (roocKeys.Count() > 1)
                        {
                            string vaTmp = dic[roocKeys[0]].ToString();
                            for (int index = 1; index < roocKeys.Count(); index++)
                            {
                                dic = (JObject)JsonConvert.DeserializeObject(vaTmp);
                                vaTmp = dic[roocKeys[index]].ToString();
                            }
                            if (vaTmp == okValue)
                            {
                                return "1";
                            }
                            else
                                return "0";
                        }
                        else
                        {
                            // A plain key is compared as text; if the key is absent the result is
                            // "-1", not a fail.
                            if (dic.ContainsKey(cmdKey))
                            {
                                if (dic[cmdKey].ToString() == okValue)
                                {
                                    return "1";
                                }
                                else
                                    return "0";
                            }
                        }
                        return "-1";
                    }
                    // A fetchType other than "0", "1" and "2" grades every reply as a fail.
                    return "0";
                }
                else
                    return "0";
            }
            catch(Exception ex)
            {
                // Only the message is logged, and the caller sees the same "0" as for a real
                // mismatch.
                Log.Error(ex.Message);
                return "0";
            }

        }

        /// <summary>
        /// Runs however the form closes: through DialogResult, the close box or the owner. closed
        /// is set before the timers stop so callbacks already running stop touching the UI, then
        /// any close command that no button has sent yet goes out.
        /// </summary>
        private void ProductManualTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            closed = true;
            //To stop the timer from firing anymore, tell it to fire in negative
            //one ms (meaning never)
            if (t2 != null)
            {
                t2.Change(-1, -1);
                t2.Dispose();
                t2 = null;
            }
            if (t3 != null)
            {
                t3.Change(-1, -1);
                t3.Dispose();
                t3 = null;
            }
            // This send runs on the UI thread during closing and can hold it for up to 5 s.
            if (this.closesendcmd != "")
            {
                AutoTestCMD(IP, closesendcmd, "", "");
            }
        }

        /// <summary>
        /// Starts the test once the form is visible. All work runs on a pool thread inside
        /// Task.Run; each UI change is posted with BeginInvoke and guarded by IsHandleCreated and
        /// closed. Steps in order: parse the "#" send list, parse and schedule the Param1 hints,
        /// run the flow chosen by ListenKey and CmdAttr, then start the send-list timer.
        /// </summary>
        private async void ProductManualTest_Shown(object sender, EventArgs e)
        {
            await Task.Run(async () =>
            {
                if(this.myCmd.CmdAttr==(int)CmdAttr.SocketlistenKeyDown)
                {
                    return;
                }    
                // SendCmd "a*3#b#c*" gives commands a, b and c with pauses [3, 1]: "a*3" adds 3,
                // "b" has no "*" and adds 1, and "c*" has an empty time and adds nothing.
                if (myCmd != null && myCmd.SendCmd.Contains("#"))
                {

                    string[] cmds = myCmd.SendCmd.Split("#");
                    for (int index = 0; index < cmds.Count(); index++)
                    {
                        string[] fs = cmds[index].Split("*");
                        sendcmdlist.Add(fs[0]);
                        if (fs.Count() == 2)
                        {
                            if (fs[1] != "")
                            {
                                sendcmdtimelist.Add(int.Parse(fs[1]));
                            }
                        }
                        else
                        {
                            sendcmdtimelist.Add(1);
                        }
                        
                        this.needshowsendcmd = true;
                    }
                }    


                // With no Param1, the label shows Param2 for the whole test.
                if (myCmd.Param1 == "")
                {
                    if (this.IsHandleCreated && !closed)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            this.labdesc.Text = myCmd.Param2;
                        }));
                    }
                }
                else
                {
                    // Param1 holds ";"-separated "text_seconds" entries. With "A_2;B_3;C",
                    // Param1Str is [A, B, C] and Param1time is [2, 3, 1]: "C" has no "_" part,
                    // reading fs[1] throws and the catch stores 1. Blank entries are skipped.
                    string[] paramerr = myCmd.Param1.Split(";");
                    for (int index = 0; index < paramerr.Count(); index++)
                    {
                        var tmp = paramerr[index].Trim();
                        if (tmp != "")
                        {
                            string[] fs = tmp.Split("_");
                            Param1Str.Add(fs[0]);
                            try
                            {
                                if (fs[0] != "")
                                {
                                    Param1time.Add(int.Parse(fs[1]));
                                }
                                else
                                {
                                    Param1time.Add(1);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex.Message);
                                Param1time.Add(1);
                            }
                        }
                    }


                    // The first hint is shown here only when there are two or more entries.
                    if (Param1Str.Count > 1)
                    {

                        if (this.IsHandleCreated && !closed)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                this.labdesc.Text = Param1Str[0];
                            }));
                        }
                    }

                    // s is the running sum of durations, so the timer for hint i+1 fires once
                    // hints 0 to i have had their time; the last duration is never added, since no
                    // hint follows it. Each timer gets a 1000 ms period, but its callback disposes
                    // it on the first fire.
                    int s = 0;
                    curindex = 0;
                    for (int index = 0; index < Param1Str.Count-1; index++)
                    {
                        s += Param1time[index];
                        System.Threading.Timer t = new System.Threading.Timer(TimerCallback);
                        t.Change((s ) * 1000, 1000);
                    }
                }
                // An empty ListenKey means no listening and no countdown: label2 is hidden and,
                // unless a "#" send list was given, SendCmd is graded once after one second.
                if (myCmd.ListenKey == "")
                {
                    if (this.IsHandleCreated && !closed)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            this.label2.Visible = false;
                        }));
                    }
                    if (sendcmdlist.Count <= 0)
                    {
                        await System.Threading.Tasks.Task.Delay(1000);
                        string resutl = AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                        if (myCmd.CmdAttr == (int)CmdAttr.ActiveAndManualCheck)//20240919 TCP直接点测试通过，不需要判断，20240731确认 不用判断
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.btn1.Enabled = true;
                                    this.btn2.Enabled = true;
                                }));
                            }
                        }
                        else if (resutl == "1")
                        {
                            // On "1" the command name is shown with "成功", only btn1 is left
                            // enabled and the form closes with OK after one second; "0" shows
                            // "失败", leaves only btn2 and closes with No; "-1" enables both for the
                            // operator.
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labdesc.Text = myCmd.CmdName + "成功";
                                    btn1.Enabled = true;
                                    this.btn2.Enabled = false;
                                }));
                            }
                            System.Threading.ThreadPool.QueueUserWorkItem(st =>
                            {
                                System.Threading.Thread.Sleep(1000);
                                if (this.IsHandleCreated && !closed)
                                {
                                    this.BeginInvoke(new Action(() =>
                                    {
                                        this.DialogResult = DialogResult.OK;
                                    }));
                                }
                            });
                        }
                        else if (resutl == "0")
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labdesc.Text = myCmd.CmdName + "失败";
                                    btn1.Enabled = false;
                                    this.btn2.Enabled = true;
                                }));
                            }
                            System.Threading.ThreadPool.QueueUserWorkItem(st =>
                            {
                                System.Threading.Thread.Sleep(1000);
                                if (this.IsHandleCreated && !closed)
                                {
                                    this.BeginInvoke(new Action(() =>
                                    {
                                        this.DialogResult = DialogResult.No;
                                    }));
                                }
                            });
                        }
                        else if(resutl=="-1")
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    btn1.Enabled = true;
                                    this.btn2.Enabled = true;
                                }));
                            }
                        }    
                    }
                    
                }
                else
                {
                    // A non-empty ListenKey waits one second before the first request. Its meaning
                    // depends on the branch: a number of seconds, commands to send first, a query
                    // to pre-check, or a query with ":seconds" to poll. Outside the CmdAttr cases,
                    // a ListenKey with three or more ";" parts, or a single part with two or more
                    // ":", matches no branch below.
                    await System.Threading.Tasks.Task.Delay(1000);
                    // For AfterSend and Loopsendcmdandcheck, ListenKey is just a number of
                    // seconds: SendCmd is sent and both buttons stay locked until leaveCallback
                    // unlocks them. ListenKey "15" unlocks them on the 16th tick, about 16 s after
                    // the countdown starts.
                    if (myCmd.CmdAttr == (int)CmdAttr.AfterSend || myCmd.CmdAttr == (int)CmdAttr.Loopsendcmdandcheck)
                    {
                        string result = AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                        leavetime = int.Parse(myCmd.ListenKey.Trim());
                        this.t3 = new System.Threading.Timer(leaveCallback);
                        t3.Change(1000, 1000);
                        if (this.IsHandleCreated && !closed)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                this.btn1.Enabled = false;
                                this.btn2.Enabled = false;
                            }));
                        }
                    }
                    else if (myCmd.CmdAttr == (int)CmdAttr.ChangeModeThenSendCmd)
                    {
                        // ChangeModeThenSendCmd: the countdown is hidden and ListenKey holds
                        // commands sent before SendCmd. With ";" each part is sent in order,
                        // ungraded, followed by an extra one-second pause; a single command is
                        // sent with ListenValue as its key and its result is ignored. After one
                        // more second SendCmd is graded and the test ends by itself on "1" or "0".
                        if (this.IsHandleCreated && !closed)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                this.label2.Visible = false;
                            }));
                        }
                        string[] keys = myCmd.ListenKey.Split(";");
                        if (keys.Count() > 1)
                        {
                            for (int index = 0; index < keys.Count(); index++)
                            {
                                AutoTestCMD(IP, keys[index], "", "");
                            }
                            await System.Threading.Tasks.Task.Delay(1000);
                        }
                        else
                        {
                            AutoTestCMD(IP, myCmd.ListenKey, myCmd.ListenValue, "");
                        }
                        await System.Threading.Tasks.Task.Delay(1000);
                        string result = AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                        if (result == "1")
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labdesc.Text = myCmd.CmdName + "成功";
                                    btn1.Enabled = true;
                                    this.btn2.Enabled = false;
                                }));
                            }
                            System.Threading.ThreadPool.QueueUserWorkItem(st =>
                            {
                                System.Threading.Thread.Sleep(1000);
                                if (this.IsHandleCreated && !closed)
                                {
                                    this.BeginInvoke(new Action(() =>
                                    {
                                        this.DialogResult = DialogResult.OK;
                                    }));
                                }
                            });
                        }
                        else if (result == "0")
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labdesc.Text = myCmd.CmdName + "失败";
                                    btn1.Enabled = false;
                                    this.btn2.Enabled = true;
                                }));
                            }
                            System.Threading.ThreadPool.QueueUserWorkItem(st =>
                            {
                                System.Threading.Thread.Sleep(1000);
                                if (this.IsHandleCreated && !closed)
                                {
                                    this.BeginInvoke(new Action(() =>
                                    {
                                        this.DialogResult = DialogResult.No;
                                    }));
                                }
                            });
                        }
                        else if (result == "-1")
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    btn1.Enabled = true;
                                    this.btn2.Enabled = true;
                                }));
                            }
                        }
                    }
                    else if (myCmd.CmdAttr == (int)CmdAttr.Recording)//20240919 录制视频
                    {
                        // Recording: a "1" locks both buttons and starts RecodingleaveCallback,
                        // which passes the test when the seconds taken from ListenKey run out. "0"
                        // and "-1" leave only btn2 enabled, so the operator can only fail the
                        // test.
                        string result = AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                        if (result == "1")
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labdesc.Text = myCmd.CmdName + "成功";
                                    btn1.Enabled = false;
                                    this.btn2.Enabled = false;
                                }));
                            }
                            this.t3 = new System.Threading.Timer(RecodingleaveCallback);
                            t3.Change(1000, 1000);
                        }
                        else if (result == "0")
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labdesc.Text = myCmd.CmdName + "失败";
                                    btn1.Enabled = false;
                                    this.btn2.Enabled = true;
                                }));
                            }
                        }
                        else if (result == "-1")
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    btn1.Enabled = false;
                                    this.btn2.Enabled = true;
                                }));
                            }
                        }
                        leavetime = int.Parse(myCmd.ListenKey.Trim());
                    }
                    else if (myCmd.ListenKey.Split(";").Length == 1 && myCmd.ListenKey.Split(":").Length == 1)
                    {
                        // A single query with no ":" is a one-time pre-check: ListenKey is sent
                        // and graded against the "key=value" in ListenValue. On "1", Param1 is
                        // shown and the captions become pass/fail for horn tests or "是"/"否"
                        // otherwise, and the cleared checkcmd makes "是" grade SendCmd once.
                        // Otherwise Param2 is shown, SendCmd is sent at once and its grade decides
                        // which button is enabled, with no automatic close.
                        if (this.IsHandleCreated && !closed)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                this.label2.Visible = false;
                            }));
                        }
                        checkcmd = "";
                        string result = AutoTestCMD(IP, myCmd.ListenKey, myCmd.ListenValue.Split("=")[0].Trim(), myCmd.ListenValue.Split("=")[1].Trim());
                        if (result == "1")
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labdesc.Text = myCmd.Param1;
                                    if (myCmd.CmdAttr == (int)CmdAttr.PlaySoundAndCheckHorn)
                                    {
                                        this.btn1.Text = "测试通过";
                                        this.btn2.Text = "测试不通过";
                                    }
                                    else
                                    {
                                        this.btn1.Text = "是";
                                        this.btn2.Text = "否";
                                    }
                                }));
                            }
                        }
                        else
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labdesc.Text = myCmd.Param2;
                                }));
                            }
                            string result1 = AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                            if (result1 == "1")
                            {
                                if (this.IsHandleCreated && !closed)
                                {
                                    this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        this.labdesc.Text = myCmd.CmdName + "成功";
                                        btn1.Enabled = true;
                                        this.btn2.Enabled = false;
                                    }));
                                }
                            }
                            else
                            {
                                if (this.IsHandleCreated && !closed)
                                {
                                    this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        this.labdesc.Text = myCmd.CmdName + "失败";
                                        btn1.Enabled = false;
                                        this.btn2.Enabled = true;
                                    }));
                                }
                            }
                        }
                    }
                    else if (myCmd.ListenKey.Split(";").Length == 1 && myCmd.ListenKey.Split(":").Length == 2)
                    {
                        // A single query with ":seconds", such as "Q:10": SendCmd is sent first,
                        // then checkcmd becomes "Q", checktime becomes 10 and ListenKey in the
                        // private copy is rewritten to "Q". The countdown starts at once and
                        // polling of Q one second later, so the first poll comes about 3 s after
                        // the countdown starts.
                        if (this.IsHandleCreated && !closed)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                this.labdesc.Text = myCmd.Param2;
                            }));
                        }
                        AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);

                        checkcmd = myCmd.ListenKey.Split(";")[0];


                        checktime = int.Parse(checkcmd.Split(":")[1].Trim());
                        myCmd.ListenKey = checkcmd.Split(":")[0].Trim();
                        checkcmd = checkcmd.Split(":")[0].Trim();

                        leavetime = checktime;
                        this.t3 = new System.Threading.Timer(leaveCallback);
                        t3.Change(1000, 1000);
                        if (myCmd.ListenKey.Split(";", StringSplitOptions.None)[0].Trim() != "")
                        {
                            await System.Threading.Tasks.Task.Delay(1000);
                            this.t2 = new System.Threading.Timer(ListenCallback);
                            t2.Change(2000, 2000);
                        }
                        if (myCmd.ListenValue.Split("=").Length == 2 || checktime > 0)
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    btn1.Enabled = false;
                                    this.btn2.Enabled = false;
                                }));
                            }
                        }
                        else
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    btn1.Enabled = true;
                                    this.btn2.Enabled = true;
                                }));
                            }
                        }
                    }
                    else if (myCmd.ListenKey.Split(";", StringSplitOptions.None).Length == 2)
                    {
                        // Two parts, such as "P;Q:8": P is a one-time pre-check against
                        // ListenValue and Q is the poll command, with checktime 8 taken from ":8";
                        // without ":" checktime stays at 10. label2 is hidden in this flow.
                        if (this.IsHandleCreated && !closed)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                this.label2.Visible = false;
                            }));
                        }
                        checkcmd = myCmd.ListenKey.Split(";")[1];
                        if (checkcmd.Split(":").Length == 2)
                        {
                            checktime = int.Parse(checkcmd.Split(":")[1].Trim());
                            checkcmd = checkcmd.Split(":")[0].Trim();
                        }
                        // A "1" from P only changes the prompt; SendCmd, the countdown and polling
                        // start when the operator presses "是" in button1_Click. Horn tests get
                        // pass/fail captions instead and skip that step.
                        if (AutoTestCMD(IP, myCmd.ListenKey.Split(";")[0], myCmd.ListenValue.Split("=")[0].Trim(), myCmd.ListenValue.Split("=")[1].Trim()) == "1")
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labdesc.Text = myCmd.Param1;
                                }));
                            }
                            if (myCmd.CmdAttr == (int)CmdAttr.PlaySoundAndCheckHorn)
                            {
                                if (this.IsHandleCreated && !closed)
                                {
                                    this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        this.btn1.Text = "测试通过";
                                        this.btn2.Text = "测试不通过";
                                    }));
                                }
                            }
                            else
                            {
                                if (this.IsHandleCreated && !closed)
                                {
                                    this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        this.btn1.Text = "是";
                                        this.btn2.Text = "否";

                                    }));
                                }
                            }
                        }
                        else
                        {
                            if (this.IsHandleCreated && !closed)
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labdesc.Text = myCmd.Param2;
                                }));
                            }
                            // If P does not pass, SendCmd is sent at once; the countdown and
                            // polling start only when checktime is above zero, otherwise the
                            // buttons are locked or unlocked straight away below. The poll
                            // condition looks at the first part, P, while the poll itself sends Q.
                            AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                            if (checktime > 0)
                            {
                                leavetime = checktime;
                                t3 = new System.Threading.Timer(leaveCallback);
                                t3.Change(1000, 1000);


                                if (myCmd.ListenKey.Split(";", StringSplitOptions.None)[0].Trim() != "")
                                {
                                    await System.Threading.Tasks.Task.Delay(1000);
                                    t2 = new System.Threading.Timer(ListenCallback);
                                    t2.Change(2000, 2000);
                                }
                            }

                            if (myCmd.ListenValue.Split("=").Length == 2 || checktime > 0)
                            {
                                if (this.IsHandleCreated && !closed)
                                {
                                    this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        btn1.Enabled = false;
                                        this.btn2.Enabled = false;
                                    }));
                                }
                            }
                            else
                            {
                                if (this.IsHandleCreated && !closed)
                                {
                                    this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        btn1.Enabled = true;
                                        this.btn2.Enabled = true;
                                    }));
                                }
                            }
                        }
                    }

                }
                // The send list runs on its own timer, first fired after one second; the callback
                // disposes the timer when a pass ends, so the periodic fires stop from then on.
                // Clearing the flag keeps this to one timer.
                if (needshowsendcmd)
                {
                    System.Threading.Timer sendTimer = new System.Threading.Timer(doneedshowsendcmd);
                    sendTimer.Change(1000, 30000);
                    needshowsendcmd = false;
                }
            });
        }

        /// <summary>
        /// Sends each command of the "#" list in order, with the configured pause after it.
        /// Thread.Sleep blocks this pool thread for the whole sequence: "a*3#b#c*" takes at least 4
        /// s plus the time of the requests.
        /// </summary>
        private void doneedshowsendcmd(object o)
        {
            for (int index = 0; index < this.sendcmdlist.Count; index++)
            {
                AutoTestCMD(this.IP, sendcmdlist[index], this.myCmd.ReturnKey, this.myCmd.ReturnValue);
                if (sendcmdtimelist.Count > index)
                {
                    System.Threading.Thread.Sleep(sendcmdtimelist[index] * 1000);
                }

            }
            (o as System.Threading.Timer)?.Dispose();
        }

        /// <summary>
        /// KeyPreview is set on the form, so these keys reach this handler whichever control has
        /// focus. The Enabled checks give the keys the same gating as the mouse, so a locked button
        /// cannot be pressed during the countdown.
        /// </summary>
        private void ProductManualTest_KeyDown(object sender, KeyEventArgs e)
        {
            //f4;f5 测试通过  点击btn1
            //f1;f2 测试不通过 点击btn2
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
        /// <summary>
        /// Part of IMessageReceiver; the body is empty, so IP messages have no effect on this form.
        /// </summary>
        public async void ReceiveIPMessage(string ip)
        {

        }

        /// <summary>
        /// Takes a remote result only when the stored IP contains fromip as a substring, so a
        /// stored value that carries a scheme or port still matches a bare address. The text, read
        /// according to fetchType, is compared with okkeystr and nokeystr, and a match posts a btn1
        /// or btn2 click to the UI thread with the same Enabled gating as the F-keys.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
            if (this.IP.Contains(fromip))
            {
                // fetchType is parsed as a number here and compared with FetchType members, while
                // AutoTestCMD compares it as the strings "0", "1" and "2".
                if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByXml))
                {
                    XmlDocument doc = new XmlDocument();
                    try
                    {
                        // A message that is not well-formed XML is logged and dropped.
                        doc.LoadXml(message);
                    }
                    catch (XmlException ex)
                    {
                        Log.Error(ex.Message);
                        return;
                    }
                    // Only the text of Function/String is compared; other elements are ignored.
                    string key = "Function/String";
                    XmlNode node = doc.SelectSingleNode(key);
                    if (node != null)
                    {
                        string str = node.InnerText.ToString();
                        if (str == this.okkeystr)
                        {
                            // BeginInvoke posts the click to the UI thread, so this works
                            // whichever thread delivers the message.
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (btn1.Enabled) { btn1.PerformClick(); }
                            }));
                        }
                        else if (str == this.nokeystr)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (btn2.Enabled) { btn2.PerformClick(); }
                            }));
                        }
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByText))
                {
                    // Text messages are compared whole, with no parsing, so the sender must send
                    // exactly okkeystr or nokeystr.
                    string str = message;
                    if (str == this.okkeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (btn1.Enabled) { btn1.PerformClick(); }
                        }));
                    }
                    else if (str == this.nokeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (btn2.Enabled) { btn2.PerformClick(); }
                        }));
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByJson))
                {
                    // JSON messages are also compared as raw text; no JSON parsing takes place
                    // here.
                    string str = message;
                    if (str == this.okkeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (btn1.Enabled) { btn1.PerformClick(); }
                        }));
                    }
                    else if (str == this.nokeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (btn2.Enabled) { btn2.PerformClick(); }
                        }));
                    }
                }
            }
        }
    }
}
