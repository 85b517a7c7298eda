/*
 * Runs one production test step for a device, either as a plain operator confirmation or as HTTP
 * commands whose replies AutoTestCMD grades as "1" (pass), "0" (fail) or "-1" (undecided)
 * according to fetchType. The constructor copies the command model, and the Shown handler then
 * parses Param1 prompts, "#" command sequences and the ListenKey/ListenValue settings on a pool
 * thread. From those it sends requests and starts timers for prompt rotation, for the countdown
 * (t3) and for polling (t2). Timer and worker callbacks post UI changes through BeginInvoke and
 * check the shared closed flag, which FormClosing sets before it stops the timers and sends any
 * deferred close command. Mouse clicks, F keys and remote messages all reach the two button
 * handlers, which set FormResult, close the form and report "Close" through the callback.
 */
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using Newtonsoft.Json.Linq;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// Modal step dialog. It also receives remote key messages as an IMessageReceiver, and
    /// ReceiveMessage maps them onto the same two buttons as the mouse and F keys.
    /// </summary>
    public class ProductFrmManualTest : Form, IMessageReceiver
    {
        /// <summary>
        /// Read by the owner after the dialog closes. Each close path in this class sets it to OK
        /// or No before calling Close. A close through the window frame keeps whatever was set
        /// before, which is DialogResult.None if nothing was.
        /// </summary>
        public DialogResult FormResult;
        /// <summary>
        /// Compared with the FetchType constants. It stays XML unless a device IP is given.
        /// </summary>
        private string fetchType = ((int)FetchType.ByXml).ToString();
        /// <summary>
        /// Stays null in manual-confirm mode. Every method that reads it runs only when IP was
        /// given: the Shown work, the timers it starts, and the "是" branch that exists only after
        /// that work.
        /// </summary>
        private SolutionCmdModel myCmd;
        /// <summary>
        /// Joined directly in front of each command to form the request URL, and matched against
        /// the sender in ReceiveMessage with Contains. It is only assigned when the constructor
        /// gets a non-empty ip, so it is null in manual-confirm mode.
        /// </summary>
        private string IP;

        /// <summary>
        /// Index into Param1Str of the prompt now shown.
        /// </summary>
        private int curindex = 0;
        /// <summary>
        /// Number of listen polls so far. Each poll is 2 s apart.
        /// </summary>
        private int curcheck = 0;
        /// <summary>
        /// Check window in seconds. The value 10 applies when the listen key gives none.
        /// </summary>
        private int checktime = 10;
        /// <summary>
        /// Seconds left on the countdown shown in label2.
        /// </summary>
        private int leavetime = 0;

        /// <summary>
        /// Written on the UI thread in FormClosing. Read by timer and pool-thread callbacks before
        /// each BeginInvoke or Close, so that work queued late does nothing once closing has begun.
        /// </summary>
        private bool closed = false;

        /// <summary>
        /// Command sent once when the dialog closes. An empty value means none.
        /// </summary>
        private string closesendcmd = "";

        /// <summary>
        /// Raised while Shown parses a SendCmd containing "#". It is lowered again after the
        /// sequence timer is started, so the sequence is scheduled at most once per Shown run.
        /// </summary>
        private bool needshowsendcmd = false;
        private bool needloopsendcmd = false;
        private string SendCmd = "";
        /// <summary>
        /// Command polled by ListenCallback. An empty value makes "是" decide with one request.
        /// </summary>
        private string checkcmd = "";
        /// <summary>
        /// Commands taken from a "#" SendCmd, sent in order by doneedshowsendcmd. sendcmdtimelist
        /// holds the pause after command j at index j and can be shorter than this list.
        /// </summary>
        IList<String> sendcmdlist = new BindingList<string>();
        IList<int> sendcmdtimelist = new BindingList<int>();

        /// <summary>
        /// t2 polls the check command and t3 drives the countdown. Each is stopped and set to null
        /// before it is replaced or when the dialog closes.
        /// </summary>
        System.Threading.Timer t2;
        System.Threading.Timer t3;

        /// <summary>
        /// Prompts and their display times parsed from Param1. Each non-empty entry adds exactly
        /// one time, through the try or through the catch, so both lists keep the same length.
        /// </summary>
        IList<String> Param1Str = new BindingList<string>();
        IList<int> Param1time = new BindingList<int>();
        /// <summary>
        /// Remote messages equal to okkeystr press btn1 and those equal to nokeystr press btn2.
        /// Both are set by the owner.
        /// </summary>
        public string okkeystr = "";
        public string nokeystr = "";
        /// <summary>
        /// ip decides the mode, and in device mode cmdModel is dereferenced at once, so it must be
        /// given with any non-empty ip. sfetchType is the label text in manual mode and the fetch
        /// type number as a string in device mode.
        /// </summary>
        public ProductFrmManualTest(string sfetchType, string ip = "", SolutionCmdModel cmdModel = null)
        {
            // Must run first, because both branches below write to the labels and to the form text
            // that it creates.
            InitializeComponent();
            // An empty ip means a plain manual confirmation. The first argument is then the text
            // to show, not a fetch type, and no device command is ever sent.
            if (ip == "")
            {
                Text = "人工确认";
                labdesc.Text = sfetchType;
                // Moves the description 4 px above its designer position (3,30), into the room
                // left by the hidden countdown label.
                labdesc.Location = new Point(3,26);
                label2.Visible = false;
            }
            else
            {
                Text = cmdModel.CmdName;
                // Kept as a string. AutoTestCMD compares it with the FetchType numbers turned into
                // strings, and ReceiveMessage parses it with int.Parse, so it should be a plain
                // integer such as the value of ((int)FetchType.ByXml).ToString().
                fetchType = sfetchType;
                // Works on a copy so that later rewrites of SendCmd and ListenKey do not reach the
                // caller's model.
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
                // Set only in this branch. Everything that sends a request reads it.
                IP = ip;
                // Loop-check steps keep SendCmd whole and show no countdown label.
                if (myCmd.CmdAttr == (int)CmdAttr.SocketlistenKeyDown)
                {
                    label2.Visible = false;
                    // Remote-key steps show only the command name. Shown sends nothing for this
                    // attribute, so the verdict comes from the keys or buttons alone.
                    labdesc.Text = cmdModel.CmdName;
                }
                else
                {
                    if (myCmd.CmdAttr == (int)CmdAttr.Loopsendcmdandcheck)
                    {
                        needloopsendcmd = true;
                    }
                    // SendCmd "start;stop" runs "start" now and keeps "stop" to send once when the
                    // dialog closes, whatever the verdict.
                    if (myCmd != null && myCmd.SendCmd.Contains(";"))
                    {
                        // Only the first two parts of the split are used. "a;b;c" sends "a" now
                        // and "b" at close, and "c" is dropped. The split reads cmdModel.SendCmd,
                        // which still equals myCmd.SendCmd at this point.
                        closesendcmd = cmdModel.SendCmd.Split(";")[1];
                        myCmd.SendCmd = cmdModel.SendCmd.Split(";")[0];
                    }
                }
            }
        }
        /// <summary>
        /// Shrinks the description to 13 pt for longer texts and keeps the family and style.
        /// </summary>
        public void setlabdescfont()
        {
            labdesc.Font = new Font(labdesc.Font.FontFamily, 13, labdesc.Font.Style);
        }
        /// <summary>
        /// Each prompt timer is one-shot. On its first firing it stops and disposes itself, so the
        /// 1000 ms period given in Shown never causes a repeat.
        /// </summary>
        private void TimerCallback(Object o)
        {
            // The index is raised before the UI post, and the lambda reads the field when it runs.
            // Each firing therefore shows the next entry in Param1Str, and the number of timers is
            // one less than the number of entries.
            curindex++;
            // Skips the UI post once the form is closing. The index is still advanced and the
            // timer is still disposed below.
            if (closed == false) {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    if (labdesc != null)
                    {
                        labdesc.Text = Param1Str[curindex];
                    }
                }));
            }
            // Dispose of the timer.
            ((System.Threading.Timer)o).Change(-1, -1);
            ((System.Threading.Timer)o).Dispose();
            o = null;
        }
        /// <summary>
        /// Countdown tick for manual steps. With leavetime 10 the label shows 9 down to 0, and on
        /// the eleventh second both buttons unlock and the timer stops.
        /// </summary>
        private void leaveCallback(Object o)
        {
            // Runs on a timer thread once a second. Starting from leavetime 10, the first tick
            // leaves 9 and shows it, and the eleventh tick takes it to -1 and unlocks the buttons.
            leavetime--;
            if (leavetime < 0)
            {
                if (closed == false)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        // Unlocks both buttons so the operator decides once the countdown runs out
                        // without an automatic verdict.
                        btn1.Enabled = true;
                        btn2.Enabled = true;
                    }));
                }
                // Disposes the shared countdown timer from inside its own callback and clears the
                // field. A later restart in button1_Click then creates a fresh timer instead of
                // reusing this one.
                if (t3 != null)
                {
                    t3.Change(-1, -1);
                    t3.Dispose();
                    t3 = null;
                }
            }
            else
            {
                if (closed == false)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        if (label2 != null)
                        {
                            // The label shows the value after the decrement, so the first number
                            // seen is one less than the starting leavetime.
                            label2.Text = "测试倒计时：" + leavetime;
                        }
                    }));
                }
            }
        }
        /// <summary>
        /// Countdown for the recording-current step. When it passes zero the step passes
        /// automatically after a one-second pause, instead of unlocking the buttons.
        /// </summary>
        private void RecodingleaveCallback(Object o)
        {
            // Same countdown as leaveCallback, but running out means the recording step passed
            // rather than that the operator must decide.
            leavetime--;
            if (leavetime < 0)
            {
                if (closed == false)
                {
                    // The pause runs on a pool thread so the timer thread is not held. closed is
                    // checked again after the sleep because the operator may have closed the form
                    // in the meantime.
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        Thread.Sleep(1000);
                        if (closed == false)
                        {
                            this.BeginInvoke((Action)(() =>
                            {
                                btn1.Enabled = true;
                                btn2.Enabled = false;
                                // Sets the verdict before Close so it is already in place when
                                // FormClosing runs and when the owner reads it.
                                FormResult = DialogResult.OK;
                                this.Close();
                                // The owner hears "Close" only after Close has been called for
                                // this step.
                                _callback?.Invoke("Close");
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
                if (closed == false)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        if (label2 != null)
                        {
                            label2.Text = "测试倒计时：" + leavetime;
                        }
                    }));
                }
            }
        }
        /// <summary>
        /// Polls checkcmd every 2 s while the countdown runs. Before the deadline only a pass acts,
        /// and at the deadline a pass or a fail ends the step. A deadline result of "-1" leaves t3
        /// to unlock the buttons.
        /// </summary>
        private void ListenCallback(Object o)
        {
            if (closed == false)
            {
                curcheck++;
                // ListenValue has the form "key=value". Without an "=" there is nothing to grade,
                // so the poll gives "-1" and the countdown unlocks the buttons.
                string[] listenParts = myCmd.ListenValue.Split("=");
                string result = listenParts.Length > 1 ? AutoTestCMD(IP, checkcmd, listenParts[0].Trim(), listenParts[1].Trim()) : "-1";
                // The listen timer ticks every 2 s, so this keeps checking while less than
                // checktime seconds have passed. With checktime 10, ticks 1 to 4 only act on a
                // pass. On tick 5 the timer stops and the result is final.
                if (curcheck * 2 < checktime)
                {
                    // Before the deadline, "0" and "-1" are ignored and the poll repeats 2 s
                    // later. This lets the device reach the expected state at any time inside the
                    // window.
                    if (result == "1")
                    {
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            // For horn checks a device pass only shows the Param1 prompt and
                            // leaves both buttons open. The operator still has to confirm what was
                            // heard.
                            if (myCmd.CmdAttr==(int)CmdAttr.PlaySoundAndCheckHorn)
                            {
                                labdesc.Text = myCmd.Param1;
                                btn1.Text = "测试通过";
                                btn2.Text = "测试不通过";
                                btn1.Enabled = true;
                                btn2.Enabled = true;
                            }
                            else
                            {
                                // Any other attribute passes on its own: btn2 is locked and the
                                // dialog closes with OK after a one-second pause.
                                labdesc.Text = "测试通过";
                                btn1.Text = "测试通过";
                                btn1.Enabled = true;
                                btn2.Enabled = false;
                                ThreadPool.QueueUserWorkItem(state =>
                                {
                                    Thread.Sleep(1000);
                                    if (closed == false)
                                    {
                                        this.BeginInvoke((Action)(() =>
                                        {
                                            FormResult = DialogResult.OK;
                                            this.Close();
                                            _callback?.Invoke("Close");
                                        }));
                                    }
                                });
                            }
                            // Stops the countdown here. Otherwise its last tick would enable btn2
                            // again on a step that has already passed.
                            if (t3 != null)
                            {
                                t3.Change(-1, -1);
                                t3.Dispose();
                                t3 = null;
                            }
                        }));
                        // Dispose of the timer.
                        ((System.Threading.Timer)o).Change(-1, -1);
                        ((System.Threading.Timer)o).Dispose();
                        o = null;
                    }
                }
                else
                {
                    ((System.Threading.Timer)o).Change(-1, -1);
                    ((System.Threading.Timer)o).Dispose();
                    o = null;
                    // The deadline has been reached, so the timer is already stopped. "0" fails
                    // the step, and "-1" falls through with no action so that the countdown
                    // unlocks the buttons.
                    if (result == "0")
                    {
                        // The handle check guards BeginInvoke, which needs a window handle to
                        // exist.
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke((MethodInvoker)(() =>
                            {
                                labdesc.Text = "测试不通过";
                                btn2.Text = "测试不通过";
                                btn2.Enabled = true;
                                btn1.Enabled = false;
                                // Stops the countdown before the pause so that it cannot unlock
                                // btn1 while the fail verdict is shown.
                                if (t3 != null)
                                {
                                    t3.Change(-1, -1);
                                    t3.Dispose();
                                    t3 = null;
                                }
                                ThreadPool.QueueUserWorkItem(state =>
                                {
                                    Thread.Sleep(1000);
                                    if (closed == false)
                                    {
                                        this.BeginInvoke((Action)(() =>
                                        {
                                            FormResult = DialogResult.No;
                                            this.Close();
                                            _callback?.Invoke("Close");
                                        }));
                                    }
                                });
                            }));
                        }
                    }
                    else if (result == "1")
                    {
                        // Same pass handling as before the deadline, for a pass that arrives on
                        // the final poll.
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            if (myCmd.CmdAttr == (int)CmdAttr.PlaySoundAndCheckHorn)
                            {
                                labdesc.Text = myCmd.Param1;
                                btn1.Text = "测试通过";
                                btn2.Text = "测试不通过";
                                btn1.Enabled = true;
                                btn2.Enabled = true;
                            }
                            else
                            {
                                labdesc.Text = "测试通过";
                                btn1.Text = "测试通过";
                                btn1.Enabled = true;
                                btn2.Enabled = false;
                                ThreadPool.QueueUserWorkItem(state =>
                                {
                                    Thread.Sleep(1000);
                                    if (closed == false)
                                    {
                                        this.BeginInvoke((Action)(() =>
                                        {
                                            FormResult = DialogResult.OK;
                                            this.Close();
                                            _callback?.Invoke("Close");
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
        /// <summary>
        /// Branches on the current btn1 text. "是" runs the follow-up check, "测试通过" closes with OK
        /// and "测试不通过" closes with No. The texts therefore act as the state of the step, and the
        /// other handlers change them to move between these branches.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            // "是" appears after the listen check passed with a non-voice attribute. With no check
            // command the step is decided by one request. Otherwise the countdown and polling
            // start again.
            if (btn1.Text == "是")
            {
                // checkcmd is empty after the single-command ListenKey branch in Shown. Only then
                // is the verdict settled by one SendCmd request.
                if (checkcmd == "")
                {
                    // The request runs off the UI thread because it can block for up to the 5 s
                    // timeout.
                    string result = await Task.Run(()=> { return AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue); });
                    // A "-1" reply matches neither branch, so the labels and buttons stay as they
                    // are and the operator can press again.
                    if (result == "0")
                    {
                        labdesc.Text = "测试不通过";
                        // Changing the button text means a press of btn1 during the one-second
                        // pause takes the "测试不通过" branch and closes with No at once.
                        btn1.Text = "测试不通过";
                        ThreadPool.QueueUserWorkItem(state =>
                        {
                            // Holds the verdict on screen for a second before the dialog closes.
                            Thread.Sleep(1000);
                            if (closed == false)
                            {
                                this.BeginInvoke((Action)(() =>
                                {
                                    FormResult = DialogResult.No;
                                    this.Close();
                                    _callback?.Invoke("Close");
                                }));
                            }
                        });
                    }
                    else if (result == "1")
                    {
                        labdesc.Text = "测试通过";
                        // As above, a press during the pause now takes the "测试通过" branch and
                        // closes with OK.
                        btn1.Text = "测试通过";
                        ThreadPool.QueueUserWorkItem(state =>
                        {
                            Thread.Sleep(1000);
                            if (closed == false)
                            {
                                this.BeginInvoke((Action)(() =>
                                {
                                    FormResult = DialogResult.OK;
                                    this.Close();
                                    _callback?.Invoke("Close");
                                }));
                            }
                        });
                    }
                }
                else
                {
                    // Shows the Param2 prompt while the device works on the command sent next.
                    labdesc.Text = myCmd.Param2;
                    // Runs on the UI thread and ignores the reply. The form does not respond until
                    // the reply arrives or the 5 s timeout passes. Polling decides the verdict.
                    AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                    // Restarts the countdown from the configured check time. Any earlier countdown
                    // timer is dropped first so two timers never decrement leavetime together.
                    leavetime = checktime;

                    // Disposes any countdown left from an earlier round, so that two timers never
                    // decrement leavetime together.
                    if (t3 != null)
                    {
                        t3.Change(-1, -1);
                        t3.Dispose();
                        t3 = null;
                    }
                    // Ticks every second, first after one second, so the label starts at checktime
                    // minus one.
                    t3 = new System.Threading.Timer(leaveCallback);
                    t3.Change(1000, 1000);
                    // After the ":" branch in Shown this is the bare check command. After the ";"
                    // branch it is the first of the two ListenKey commands. In both cases
                    // ListenCallback polls checkcmd.
                    if (myCmd.ListenKey.Split(";")[0].Trim() != "")
                    {
                        Task.Delay(1000);
                        // Disposes any earlier poller so that only one timer advances curcheck.
                        if (t2 != null)
                        {
                            t2.Change(-1, -1);
                            t2.Dispose();
                            t2 = null;
                        }
                        // Polls the check command every 2 s. ListenCallback stops this timer on a
                        // pass or at the deadline.
                        t2 = new System.Threading.Timer(ListenCallback);
                        // First poll after 2 s, then every 2 s, which is the spacing that
                        // ListenCallback's deadline arithmetic assumes.
                        t2.Change(2000, 2000);
                    }
                    
                    // Buttons stay locked while a check is running or a check time is set. The
                    // countdown or the poller unlocks them.
                    if (myCmd.ListenValue.Split("=").Length == 2 || checktime>0)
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
            else if (btn1.Text == "测试通过")
            {
                // Sends the closing command here and clears it, so FormClosing does not repeat it.
                if(closesendcmd != "")
                {
                    // The close command is sent with an empty key and value, so its grade is "-1"
                    // in XML mode. The reply is not used in any case.
                    AutoTestCMD(IP, closesendcmd, "", "");
                    closesendcmd = "";
                }
                // FormResult is set before Close because FormClosing and the owner both run after
                // this point.
                FormResult = DialogResult.OK;
                this.Close();
                _callback?.Invoke("Close");
            }
            else if (btn1.Text == "测试不通过")
            {
                if (closesendcmd != "")
                {
                    AutoTestCMD(IP, closesendcmd, "", "");
                    closesendcmd = "";
                }
                FormResult = DialogResult.No;
                this.Close();
                _callback?.Invoke("Close");
            }
        }

        /// <summary>
        /// Unlike btn1, this handler does not send closesendcmd itself. FormClosing sends it
        /// because it is still set.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // When the buttons read "是"/"否", answering "否" still records OK. Any other text on
            // btn2 records a fail.
            if (btn2.Text == "否")
            {
                // The "否" label exists only after a passed listen check on a non-horn step, so it
                // still records the step as OK.
                FormResult = DialogResult.OK;
            }
            else
            {
                FormResult = DialogResult.No;
            }
            this.Close();
            _callback?.Invoke("Close");
        }
        //sendAutoTestCMD成功返回1 失败返回0 返回值不确定返回-1
        private string AutoTestCMD(string httpip, string httpcmd, string cmdKey, string okValue)
        {
            // The command "无" skips the request entirely and leaves the verdict to the operator.
            // Otherwise httpip and httpcmd are joined with no separator, so httpip must end where
            // the command path begins.
            if (httpcmd == "无")
            {
                return "-1";
            }
            try
            {
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(httpip + httpcmd);
                // Applies to the whole request. A timeout, a refused connection or an error HTTP
                // status makes GetResponse throw a WebException, which the catch below turns into
                // "0".
                req.Timeout = 5000;
                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                // The whole body is read as one string before any parsing. Each fetch type below
                // then grades that string.
                string receiveStr = new System.IO.StreamReader(res.GetResponseStream()).ReadToEnd();
                res.Close();
                if (receiveStr != null)
                {
                    // fetchType is a numeric string, so the FetchType values are turned into
                    // strings for these comparisons.
                    if (fetchType == ((int)FetchType.ByXml).ToString())
                    {
                        string endString = "</Function>";
                        // Cuts off anything the device sends after the root element so LoadXml
                        // accepts it. If "</Function>" is absent, IndexOf gives -1, only the first
                        // ten characters remain, and the parse error ends in the catch as "0".
                        int end = receiveStr.IndexOf(endString) + endString.Length;
                        // For a reply such as "<Function>..</Function>junk", end points just past
                        // the closing tag, and the junk is removed.
                        receiveStr = receiveStr.Substring(0, end);
                        XmlDocument document = new XmlDocument();
                        // Malformed XML throws XmlException here, and the catch reports it as "0".
                        document.LoadXml(receiveStr);
                        // An empty key means nothing is graded, which is how the close and series
                        // commands call this method. The result is then "-1".
                        if (cmdKey != "")
                        {
                            // The path starts at the document node, so the root element must be
                            // Function. A key such as "A/B" reaches a nested element.
                            string stringNodePath = "Function/"+ cmdKey;
                            XmlNode rootNode = document.SelectSingleNode(stringNodePath);
                            if (rootNode != null)
                            {
                                string my = rootNode.InnerText.ToString();
                                // Exact, case-sensitive comparison of the element's full inner
                                // text with okValue.
                                if (my == okValue)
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
                                // A missing element counts as a fail, not as undecided.
                                return "0";
                            }
                        }
                        else
                        {
                            return "-1";
                        }
                    }
                    else if (fetchType == ((int)FetchType.ByText).ToString())
                    {
                        // This okValue marks a step where the reply is not graded and the operator
                        // decides.
                        if(okValue == "人工判断")
                        {
                            return "-1";
                        }
                        else if (string.IsNullOrEmpty(okValue))
                        {
                            // With no expected value, any reply that arrived without an exception
                            // passes.
                            return "1";
                        }
                        else if (receiveStr == okValue)
                        {
                            // A reply that equals okValue exactly passes before the line-by-line
                            // search starts.
                            return "1";
                        }
                        else
                        {
                            // The first reply line that contains cmdKey decides the result,
                            // compared without case. An empty cmdKey matches the very first line.
                            string[] receivearr = receiveStr.Split("\n");
                            // The reply is split on "\n" only, so each line keeps any "\r". The
                            // value comparisons below trim it off.
                            foreach (string str in receivearr)
                            {
                                if (str.ToUpper().Contains(cmdKey.ToUpper()))
                                {
                                    // A leading ">" sets a lower bound that includes the limit.
                                    // For the line "volt = 3.7" and okValue ">3.5", 3.7 >= 3.5
                                    // gives "1". The text after the first "=" on the line must
                                    // parse as a decimal, or the catch returns "0".
                                    if (okValue.Substring(0, 1) == ">")//判断比较数字型大小
                                    {
                                        // okValue is not empty at this point, because of the check
                                        // above, so taking its first character is safe. The line
                                        // must contain "=", or indexing [1] throws and the catch
                                        // returns "0".
                                        if (Convert.ToDecimal(str.Split("=")[1].Trim()) >= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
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
                                        // A leading "<" sets an upper bound that includes the
                                        // limit. For "temp = 40" and "<45", 40 <= 45 gives "1".
                                        // For "temp = 46" the result is "0".
                                        if (Convert.ToDecimal(str.Split("=")[1].Trim()) <= Convert.ToDecimal(okValue.Substring(1, okValue.Length - 1)))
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
                                        // "{OK,READY}" drops the braces and splits on commas.
                                        // Every part must then appear in the matched line, with
                                        // case kept. "state=OK READY" gives "1" and "state=OK"
                                        // gives "0".
                                        string[] okstrs = okValue.Substring(1, okValue.Length - 2).Split(',');
                                        bool containsAllStrs = true;
                                        for (int i = 0; i < okstrs.Count(); i++)
                                        {
                                            // The check only narrows, so one missing part makes
                                            // the line fail. Spaces after the commas stay in the
                                            // parts and must match too.
                                            containsAllStrs = containsAllStrs && str.Contains(okstrs[i]);
                                        }

                                        if (containsAllStrs)
                                        {
                                            return "1";
                                        }
                                        else
                                        {
                                            return "0";
                                        }
                                    }
										else if (str.Split("=")[1].Trim() == okValue)
                                    {
                                        // Compares the trimmed text between the first and the
                                        // second "=" of the line. "mode = ON" with okValue "ON"
                                        // passes, while "a=b=c" compares only "b".
                                        return "1";
                                    }
                                    else
                                    {
                                        return "0";
                                    }
                                }
                            }
                            // No line contains cmdKey, so the reply counts as a fail.
                            return "0";
                        }
                    }
                    else if (fetchType == ((int)FetchType.ByJson).ToString())
                    {
                        // 使用Json.NET库解析Json字符串  
                        if(string.IsNullOrEmpty(receiveStr)){ return "0"; }
                        // The cast expects a top-level object. A JSON array reply fails the cast
                        // and the catch returns "0".
                        JObject jObject = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(receiveStr);
                        // Some replies wrap the payload in a "Result" member whose value is parsed
                        // again as an object. A key found there settles the result. An empty
                        // okValue then only requires the key to be present.
                        if (jObject.ContainsKey("Result"))
                        {
                            // If Result holds an object, ToString gives its JSON. If it holds a
                            // string, ToString gives the raw text. Both forms can be parsed again.
                            // jObject is replaced here, so all later checks read the inner object.
                            jObject = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(jObject["Result"].ToString());
                            // If the key is not found in the inner object, the code continues to
                            // the ">" path and the plain key lookup below, both on the inner
                            // object.
                            if (cmdKey != ""  && jObject.ContainsKey(cmdKey)) {
                                if(string.IsNullOrEmpty(okValue))
                                {
                                    return "1";
                                }else
                                {
                                    if (jObject[cmdKey].ToString() == okValue)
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
                        // cmdKey "a>b>c" walks nested objects, parsing each level's string again.
                        // For {"a":"{\"b\":\"{\\\"c\\\":\\\"1\\\"}\"}"} and okValue "1", the
                        // result is "1". A missing level throws and the catch returns "0".
                        string[] temp = cmdKey.Split(">");
                        // A key without ">" gives one part and takes the plain lookup below.
                        if (temp.Count() > 1)
                        {
                            // Each level's value is turned back into text and parsed as an object,
                            // so nested levels may be real objects or JSON stored in strings.
                            string tempvalue = jObject[temp[0]].ToString();
                            for(int i = 1; i < temp.Count(); i++)
                            {
                                jObject = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(tempvalue);
                                tempvalue = jObject[temp[i]].ToString();
                            }
                            if (tempvalue == okValue)
                            {
                                return "1";
                            }
                            else
                            {
                                return "0";
                            }
                        }
                        else if (jObject.ContainsKey(cmdKey))
                        {
                            // The value is compared as text. A JSON number 1 becomes "1" and a
                            // string value gives its contents without quotes.
                            if (jObject[cmdKey].ToString() == okValue)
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
                            // A key that is absent, including an empty cmdKey, gives "-1" and
                            // leaves the verdict to the operator.
                            return "-1";
                        }
                    }else{
                        // A fetchType that matches none of the three kinds grades every reply as a
                        // fail.
                        return "0";
                    }
                }
                else
                {
                    return "0";
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. Every exception in the request or the parsing ends
                // as a fail.
                Log.Error(ex.Message);
                return "0";
            }
        }
        /// <summary>
        /// Runs for every close: the button handlers, the automatic verdicts and the window frame.
        /// </summary>
        private void ProductManualTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set first so that timer and worker callbacks stop posting to a form whose handle is
            // going away.
            closed = true;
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
            // Sends the deferred closing command. The buttons clear closesendcmd before closing so
            // it is not sent twice.
            if (closesendcmd != "")
            {
                // Runs on the UI thread during closing, so the form stays until the device answers
                // or the 5 s timeout passes.
                AutoTestCMD(IP, closesendcmd, "", "");
            }
        }
        /// <summary>
        /// The async void handler awaits one pool-thread task that holds all of the device work.
        /// Only BeginInvoke calls touch the controls, and an exception thrown in the task is
        /// rethrown here.
        /// </summary>
        private async void ProductManualTest_Shown(object sender, EventArgs e)
        {
            // Manual-confirm mode leaves IP null, so nothing is sent and the designer buttons
            // decide.
            if (IP != null && IP != "")
            {
                await Task.Run(async () =>
                {
                    // Remote-key steps send nothing. Keys and ReceiveMessage drive the buttons.
                    if (myCmd.CmdAttr == (int)CmdAttr.SocketlistenKeyDown)
                    {

                    }
                    else
                    {
                        // SendCmd "a*2#b*3#c" gives commands [a,b,c] with pauses [2,3,1] seconds.
                        // A part like "b*" with nothing after "*" adds no pause, so later pauses
                        // pair with earlier commands.
                        if (myCmd != null && myCmd.SendCmd.Contains("#"))
                        {
                            // Each "#" part is a command, optionally followed by "*" and a pause
                            // in seconds.
                            string[] sendcmds = myCmd.SendCmd.Split("#");
                            for (int i = 0; i < sendcmds.Count(); i++)
                            {
                                string[] temp = sendcmds[i].Split("*");
                                sendcmdlist.Add(temp[0]);
                                // Exactly one "*" with a number adds that pause. "b*" adds none.
                                // No "*", or more than one as in "a*2*3", adds a pause of 1.
                                if (temp.Count() == 2)
                                {
                                    if (temp[1] != "")
                                    {
                                        // A pause that is not a number throws. The exception
                                        // leaves the task and ends the rest of the Shown work.
                                        sendcmdtimelist.Add(int.Parse(temp[1]));
                                    }
                                }
                                else
                                {
                                    sendcmdtimelist.Add(1);
                                }

                                // Lowered again only after the sequence timer is started at the
                                // end of this task.
                                needshowsendcmd = true;
                            }
                        }
                        // With no prompts, Param2 is shown instead.
                        if (myCmd.Param1 == "")
                        {
                            // The Shown task runs on the thread pool, so every UI change goes
                            // through BeginInvoke, and only while the handle exists and the form
                            // is not closing.
                            if (this.IsHandleCreated && closed == false)
                            {
                                this.BeginInvoke((MethodInvoker)(() =>
                                {
                                    labdesc.Text = myCmd.Param2;
                                }));
                            }
                        }
                        else
                        {
                            // Param1 "text_secs;text_secs" lists prompts shown in turn. An entry
                            // without a number falls into the catch and gets 1 second.
                            string[] Param1Strs = myCmd.Param1.Split(";");///可变Param1字符串
                            // Blank entries such as the one after a trailing ";" are skipped and
                            // add neither a prompt nor a time.
                            for (int i = 0; i < Param1Strs.Count(); i++)
                            {
                                string str = Param1Strs[i].Trim();
                                if (str != "")
                                {
                                    // The text before the first "_" is the prompt, and the part
                                    // after it is the number of seconds the prompt stays.
                                    string[] temp1Strs = str.Split("_");
                                    Param1Str.Add(temp1Strs[0]);
                                    try
                                    {
                                        // An entry such as "_5" has an empty prompt and gets 1
                                        // second, so the 5 is ignored. "A" has no second part, so
                                        // indexing [1] throws and the catch also gives 1.
                                        if (temp1Strs[0] != "")
                                        {
                                            Param1time.Add(int.Parse(temp1Strs[1]));//可变Param1的时间间隔
                                        }
                                        else
                                        {
                                            Param1time.Add(1);//可变Param1的时间间隔
                                        }
                                    }
                                    catch (Exception ex1)
                                    {
                                        Log.Error(ex1.Message);
                                        Param1time.Add(1);//可变Param1的时间间隔  
                                    }
                                }
                            }
                            // Only a list of two or more prompts replaces the text here. A single
                            // prompt leaves the designer text in place.
                            if (Param1Str.Count > 1)
                            {
                                if (this.IsHandleCreated && closed == false)
                                {
                                    this.BeginInvoke((MethodInvoker)(() =>
                                    {
                                        labdesc.Text = Param1Str[0];
                                    }));
                                }
                            }
                            // curindex restarts at zero so that the first TimerCallback moves to
                            // entry 1.
                            int tt = 0; curindex = 0;
                            // Starts one timer per prompt change, each due at the running sum of
                            // the earlier intervals. Param1 "A_2;B_3;C" gives Param1Str [A,B,C]
                            // and times [2,3,1], so the timers fire at 2 s and 5 s and the last
                            // interval is never used.
                            for (int i = 0; i < Param1Str.Count() - 1; i++)
                            {
                                tt += Param1time[i];
                                // The timers are not stored in a field. Each one stops and
                                // disposes itself in TimerCallback, and FormClosing does not reach
                                // them.
                                System.Threading.Timer t = new System.Threading.Timer(TimerCallback);
                                t.Change(tt * 1000, 1000);
                            }
                        }
                        // An empty ListenKey means there is no listen or countdown stage, so the
                        // label is hidden and a single request or the sequence decides.
                        if (myCmd.ListenKey == "")
                        {
                            if (this.IsHandleCreated && closed == false)
                            {
                                this.BeginInvoke((MethodInvoker)(() =>
                                {
                                    label2.Visible = false;
                                }));
                            }
                            // Without a listen key and a command sequence, one request decides the
                            // step. "1" passes and "0" fails, each after a one-second pause, while
                            // "-1" leaves both buttons for the operator.
                            if (sendcmdlist.Count <= 0)
                            {
                                Task.Delay(1000);
                                // Called directly on the pool thread, so the wait for the reply
                                // does not block the UI.
                                string result = AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                                // Excel insert steps ignore the reply and always wait for the
                                // operator.
                                if (myCmd.CmdAttr == (int)CmdAttr.ActiveAndManualCheck)
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            btn1.Enabled = true;
                                            btn2.Enabled = true;
                                        }));
                                    }
                                }
                                else if (result == "1")
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            // The command name with a suffix becomes the verdict
                                            // text, and only the button that matches the verdict
                                            // stays enabled.
                                            labdesc.Text = myCmd.CmdName + "成功";
                                            btn1.Enabled = true;
                                            btn2.Enabled = false;
                                        }));
                                    }
                                    ThreadPool.QueueUserWorkItem(state =>
                                    {
                                        Thread.Sleep(1000);
                                        if (closed == false)
                                        {
                                            this.BeginInvoke((Action)(() =>
                                            {
                                                FormResult = DialogResult.OK;
                                                this.Close();
                                                _callback?.Invoke("Close");
                                            }));
                                        }
                                    });
                                }
                                else if (result == "0")
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            labdesc.Text = myCmd.CmdName + "失败";
                                            btn1.Enabled = false;
                                            btn2.Enabled = true;
                                        }));
                                    }
                                    ThreadPool.QueueUserWorkItem(state =>
                                    {
                                        Thread.Sleep(1000);
                                        if (closed == false)
                                        {
                                            this.BeginInvoke((Action)(() =>
                                            {
                                                FormResult = DialogResult.No;
                                                this.Close();
                                                _callback?.Invoke("Close");
                                            }));
                                        }
                                    });
                                }
                                else if (result == "-1")
                                {
                                    // An undecided reply opens both buttons for the operator.
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {  // 按钮的状态改变
                                            btn1.Enabled = true;
                                            btn2.Enabled = true;
                                        }));
                                    }
                                }
                            }
                        }
                        else
                        {
                            Task.Delay(1000);
                            // For these attributes ListenKey must be a plain integer, or int.Parse
                            // below throws.
                            if (myCmd.CmdAttr == (int)CmdAttr.AfterSend || myCmd.CmdAttr == (int)CmdAttr.Loopsendcmdandcheck)
                            {
                                // Sends SendCmd once and does not use the result.
                                AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                                // For loop-send and evidence checks, ListenKey is only the
                                // countdown length in seconds. The buttons unlock when it runs
                                // out.
                                leavetime = int.Parse(myCmd.ListenKey.Trim());
                                // The countdown starts before the buttons are locked by the post
                                // below. The first tick comes one second later.
                                t3 = new System.Threading.Timer(leaveCallback);
                                t3.Change(1000, 1000);
                                if (this.IsHandleCreated && closed == false)
                                {
                                    this.BeginInvoke((MethodInvoker)(() =>
                                    {  // 按钮的状态改变
                                        btn1.Enabled = false;
                                        btn2.Enabled = false;
                                    }));
                                }
                            }
                            else if(myCmd.CmdAttr == (int)CmdAttr.ChangeModeThenSendCmd)
                            {
                                if (this.IsHandleCreated && closed == false)
                                {
                                    this.BeginInvoke((MethodInvoker)(() =>
                                    {
                                        label2.Visible = false;
                                    }));
                                }
                                // ListenKey "a;b;c" sends each command in turn without checking. A
                                // single ListenKey is sent with ListenValue as its key, and only
                                // then is SendCmd checked.
                                string[] seriaCmds = myCmd.ListenKey.Split(";");
                                // Two or more commands are sent in series with their results
                                // ignored. A single command takes the else branch.
                                if(seriaCmds.Count() > 1)
                                {
                                    for (int i = 0; i < seriaCmds.Count(); i++)
                                    {
                                        AutoTestCMD(IP, seriaCmds[i], "", "");
                                    }
                                    Task.Delay(1000);
                                }
                                else
                                {
                                    // ListenValue is passed as the key and no value is expected.
                                    // The result is not used.
                                    AutoTestCMD(IP, myCmd.ListenKey, myCmd.ListenValue, "");
                                }
                                Task.Delay(1000);
                                // Only this request, made after the mode commands, decides the
                                // step.
                                string result = AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                                if (result == "1")
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            labdesc.Text = myCmd.CmdName + "成功";
                                            btn1.Enabled = true;
                                            btn2.Enabled = false;
                                        }));
                                    }
                                    ThreadPool.QueueUserWorkItem(state =>
                                    {
                                        Thread.Sleep(1000);
                                        if (closed == false)
                                        {
                                            this.BeginInvoke((Action)(() =>
                                            {
                                                FormResult = DialogResult.OK;
                                                this.Close();
                                                _callback?.Invoke("Close");
                                            }));
                                        }
                                    });
                                }
                                else if (result == "0")
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            labdesc.Text = myCmd.CmdName + "失败";
                                            btn1.Enabled = false;
                                            btn2.Enabled = true;
                                        }));
                                    }
                                    ThreadPool.QueueUserWorkItem(state =>
                                    {
                                        Thread.Sleep(1000);
                                        if (closed == false)
                                        {
                                            this.BeginInvoke((Action)(() =>
                                            {
                                                FormResult = DialogResult.No;
                                                this.Close();
                                                _callback?.Invoke("Close");
                                            }));
                                        }
                                    });
                                }
                                else if (result == "-1")
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {  // 按钮的状态改变
                                            btn1.Enabled = true;
                                            btn2.Enabled = true;
                                        }));
                                    }
                                }
                            }
                            else if (myCmd.CmdAttr == (int)CmdAttr.Recording)
                            {
                                // Recording steps grade SendCmd first. A pass then starts the
                                // automatic countdown.
                                string result = AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);

                                if (result=="1")
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            labdesc.Text = myCmd.CmdName + "成功";
                                            btn1.Enabled = false;
                                            btn2.Enabled = false;
                                        }));
                                    }
                                    // The timer's first tick is one second away, so leavetime set
                                    // after this, from ListenKey, is already in place when it
                                    // fires.
                                    t3 = new System.Threading.Timer(RecodingleaveCallback);
                                    t3.Change(1000, 1000);
                                }
                                else if (result == "0")
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            labdesc.Text = myCmd.CmdName + "失败";
                                            btn1.Enabled = false;
                                            btn2.Enabled = true;
                                        }));
                                    }
                                }
                                else if (result == "-1")
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {  // 按钮的状态改变
                                            // An undecided reply leaves only btn2 enabled, so the
                                            // operator can fail the step but not pass it.
                                            btn1.Enabled = false;
                                            btn2.Enabled = true;
                                        }));
                                    }
                                }
                                // ListenKey holds a plain number of seconds for this attribute. A
                                // non-numeric value throws inside the Shown task.
                                leavetime = int.Parse(myCmd.ListenKey.Trim());
                            }
                            else if (myCmd.ListenKey.Split(";").Length == 1 && myCmd.ListenKey.Split(":").Length == 1)
                            {
                                // A single ListenKey without ":", such as ListenKey "cmdA" with
                                // ListenValue "Mode=1", is checked once with no countdown or
                                // polling.
                                if (this.IsHandleCreated && closed == false)
                                {
                                    this.BeginInvoke((MethodInvoker)(() =>
                                    {
                                        label2.Visible = false;
                                    }));
                                }
                                // An empty checkcmd makes a later press of "是" decide with one
                                // SendCmd request.
                                checkcmd = "";
                                // ListenValue must contain "=". Without it, indexing [1] throws
                                // and ends the Shown work.
                                string result = AutoTestCMD(IP, myCmd.ListenKey, myCmd.ListenValue.Split("=")[0].Trim(), myCmd.ListenValue.Split("=")[1].Trim());
                                if (result == "1")
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            // On a pass only the texts change. The buttons keep
                                            // their designer state, so both stay enabled for the
                                            // operator.
                                            labdesc.Text = myCmd.Param1;
                                            if (myCmd.CmdAttr == (int)CmdAttr.PlaySoundAndCheckHorn)
                                            {
                                                btn1.Text = "测试通过";
                                                btn2.Text = "测试不通过";
                                            }
                                            else
                                            {
                                                btn1.Text = "是";
                                                btn2.Text = "否";
                                            }
                                        }));
                                    }
                                }
                                else
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            // On "0" or "-1" the prompt changes to Param2 and
                                            // SendCmd is graded directly.
                                            labdesc.Text = myCmd.Param2;
                                        }));
                                    }
                                    // Only "1" passes here. "0" and "-1" are both shown as a fail
                                    // with btn2 enabled, and neither closes the dialog
                                    // automatically.
                                    if (AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue) == "1")
                                    {
                                        if (this.IsHandleCreated && closed == false)
                                        {
                                            this.BeginInvoke((MethodInvoker)(() =>
                                            {
                                                labdesc.Text = myCmd.CmdName + "成功";
                                                btn1.Enabled = true;
                                                btn2.Enabled = false;
                                            }));
                                        }
                                    }
                                    else
                                    {
                                        if (this.IsHandleCreated && closed == false)
                                        {
                                            this.BeginInvoke((MethodInvoker)(() =>
                                            {
                                                labdesc.Text = myCmd.CmdName + "失败";
                                                btn1.Enabled = false;
                                                btn2.Enabled = true;
                                            }));
                                        }
                                    }
                                }
                            }
                            else if (myCmd.ListenKey.Split(";").Length == 1 && myCmd.ListenKey.Split(":").Length == 2)
                            {
                                // ListenKey "cmd:15" polls "cmd" with checktime 15. curcheck*2 <
                                // 15 holds for polls 1 to 7, so poll 8, at 16 s, gives the final
                                // result.
                                if (this.IsHandleCreated && closed == false)
                                {
                                    this.BeginInvoke((MethodInvoker)(() =>
                                    {
                                        labdesc.Text = myCmd.Param2;
                                    }));
                                }
                                // Sends SendCmd without using its result. Polling decides the
                                // verdict.
                                AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);

                                // ListenKey is rewritten to the bare command so that a later press
                                // of "是" sees the same check command.
                                checkcmd = myCmd.ListenKey.Split(";")[0];
                                // The part after ":" must be an integer, or int.Parse throws and
                                // ends the Shown work.
                                checktime = int.Parse(checkcmd.Split(":")[1].Trim());
                                myCmd.ListenKey = checkcmd.Split(":")[0].Trim();
                                checkcmd = checkcmd.Split(":")[0].Trim();
                                leavetime = checktime;
                                t3 = new System.Threading.Timer(leaveCallback);
                                t3.Change(1000, 1000);
                                // Polling starts only when a check command remains after the
                                // rewrite.
                                if (myCmd.ListenKey.Split(";")[0].Trim() != "")
                                {
                                    Task.Delay(1000);
                                    t2 = new System.Threading.Timer(ListenCallback);
                                    t2.Change(2000, 2000);
                                }

                                // checktime was just parsed, so the buttons lock unless it is zero
                                // or negative and ListenValue has no single "=".
                                if (myCmd.ListenValue.Split("=").Length == 2 || checktime > 0)
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            btn1.Enabled = false;
                                            btn2.Enabled = false;
                                        }));
                                    }
                                }
                                else
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            btn1.Enabled = true;
                                            btn2.Enabled = true;
                                        }));
                                    }
                                }
                            }
                            else if (myCmd.ListenKey.Split(";").Length == 2)
                            {
                                // ListenKey "first;check:t" checks "first" at once against
                                // ListenValue. It keeps "check" for polling with a window of t
                                // seconds.
                                if (this.IsHandleCreated && closed == false)
                                {
                                    this.BeginInvoke((MethodInvoker)(() =>
                                    {
                                        label2.Visible = false;
                                    }));
                                }
                                // The second command becomes the poll target. Any parts after a
                                // second ";" never reach this branch, because of the length test.
                                checkcmd = myCmd.ListenKey.Split(";")[1];
                                if (checkcmd.Split(":").Length == 2)
                                {
                                    checktime = int.Parse(checkcmd.Split(":")[1].Trim());
                                    checkcmd = checkcmd.Split(":")[0].Trim();
                                }
                                // The first command is checked against ListenValue, which must
                                // contain "=".
                                var result = AutoTestCMD(IP, myCmd.ListenKey.Split(";")[0], myCmd.ListenValue.Split("=")[0].Trim(), myCmd.ListenValue.Split("=")[1].Trim());
                                // A pass on the first command asks the follow-up question, and
                                // anything else goes straight to the polled check.
                                if (result == "1")
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            labdesc.Text = myCmd.Param1;
                                        }));
                                    }
                                    if (myCmd.CmdAttr == (int)CmdAttr.PlaySoundAndCheckHorn)
                                    {
                                        if (this.IsHandleCreated && closed == false)
                                        {
                                            this.BeginInvoke((MethodInvoker)(() =>
                                            {
                                                btn1.Text = "测试通过";
                                                btn2.Text = "测试不通过";
                                            }));
                                        }
                                    }
                                    else
                                    {
                                        if (this.IsHandleCreated && closed == false)
                                        {
                                            this.BeginInvoke((MethodInvoker)(() =>
                                            {
                                                btn1.Text = "是";
                                                btn2.Text = "否";
                                            }));
                                        }
                                    }
                                }
                                else
                                {
                                    if (this.IsHandleCreated && closed == false)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            labdesc.Text = myCmd.Param2;
                                        }));
                                    }
                                    // Sends SendCmd without using its result. Polling or the
                                    // countdown decides.
                                    AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                                    // Without a time after ":", checktime keeps its default of 10
                                    // and polling still starts.
                                    if (checktime > 0)
                                    {
                                        leavetime = checktime;
                                        t3 = new System.Threading.Timer(leaveCallback);
                                        t3.Change(1000, 1000);
                                        // Tests the first ListenKey command, not checkcmd. Polling
                                        // still reads checkcmd.
                                        if (myCmd.ListenKey.Split(";")[0].Trim() != "")
                                        {
                                            Task.Delay(1000);
                                            t2 = new System.Threading.Timer(ListenCallback);
                                            t2.Change(2000, 2000);
                                        }
                                    }
									if (myCmd.ListenValue.Split("=").Length == 2 || checktime > 0)
                                    {
                                        if (this.IsHandleCreated && closed == false)
                                        {
                                            this.BeginInvoke((MethodInvoker)(() =>
                                            {
                                                btn1.Enabled = false;
                                                btn2.Enabled = false;
                                            }));
                                        }
                                    }
                                    else
                                    {
                                        if (this.IsHandleCreated && closed == false)
                                        {
                                            this.BeginInvoke((MethodInvoker)(() =>
                                            {
                                                btn1.Enabled = true;
                                                btn2.Enabled = true;
                                            }));
                                        }
                                    }
                                }
                            }
                        }
                        // The sequence timer runs on its own thread so that the pauses between
                        // commands do not hold this task.
                        if (needshowsendcmd == true)
                        {
                            // The sequence runs once, starting one second after this. The callback
                            // disposes its own timer after the pass, so the 30 s period has no
                            // effect unless a pass takes longer.
                            System.Threading.Timer t = new System.Threading.Timer(doneedshowsendcmd);
                            // Starts one second after the rest of the Shown work. needshowsendcmd
                            // is lowered so that this task schedules it only once.
                            t.Change(1000, 30000);
                            needshowsendcmd = false;
                        }
                    }

                });
            }
        }
        /// <summary>
        /// Sends the parsed sequence in order on a timer thread. The pauses from sendcmdtimelist
        /// block only this thread.
        /// </summary>
        private void doneedshowsendcmd(Object o)
        {
            for (int j = 0; j < sendcmdlist.Count; j++)
            {
                // Each command is graded with the step's ReturnKey and ReturnValue, but the result
                // is not used, so the sequence never decides the step.
                AutoTestCMD(IP, sendcmdlist[j], myCmd.ReturnKey, myCmd.ReturnValue);
                // Commands past the end of the pause list are sent back to back.
                if (sendcmdtimelist.Count > j)
                {
                    // A pause of 3 holds the thread for 3000 ms before the next command.
                    Thread.Sleep(sendcmdtimelist[j] * 1000);
                }
            }

            (o as System.Threading.Timer).Dispose();
        }

        /// <summary>
        /// Handles keys at form level, so they work whichever control has focus.
        /// </summary>
        private void ProductManualTest_KeyDown(object sender, KeyEventArgs e)
        {
            // F4/F5 act as btn1 and F1/F2 as btn2, only while that button is enabled. The form
            // receives these because KeyPreview is on.
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.F5)
            {
                if (btn1.Enabled == true)
                {
                    // PerformClick goes through the same handler as a mouse click, so the
                    // text-based branching applies.
                    btn1.PerformClick();
                }
            }else if(e.KeyCode == Keys.F1 || e.KeyCode == Keys.F2)
            {
                if (btn2.Enabled == true)
                {
                    btn2.PerformClick();
                }
            }
        }


        #region 握力板数据接收
        /// <summary>
        /// Stays null until SetCallback is called. The ?. calls then skip the notification.
        /// </summary>
        private Action<string> _callback;
        /// <summary>
        /// The callback receives "Close" after every path that closes the dialog, so the owner
        /// learns when it is done.
        /// </summary>
        public void SetCallback(Action<string> callback)
        {
            // Replaces any earlier callback, so only the last one set is notified.
            _callback = callback;
        }

        /// <summary>
        /// Does nothing with the reported address.
        /// </summary>
        public async void ReceiveIPMessage(string ip)
        {
            //nothing
        }

        /// <summary>
        /// Every button action goes through BeginInvoke, so this method may be called off the UI
        /// thread. The enabled checks run on the UI thread when the post executes.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
            // Only messages whose sender address appears in IP are used. okkeystr presses btn1 and
            // nokeystr presses btn2, with the same enabled checks as the keys.
            if (IP != null && IP.Contains(fromip))
            {
                // fetchType must hold an integer string here. int.Parse throws on anything else,
                // as in the manual-confirm mode where it was never set.
                if (int.Parse(fetchType) == Convert.ToInt32(VELSANIA.DashCam.Core.Models.FetchType.ByXml))
                {
                    // XML mode reads the key name from the message. The other two modes compare
                    // the whole message.
                    XmlDocument document = new XmlDocument();
                    // XML remote keys carry the key name in Function/String.
                    try
                    {
                        document.LoadXml(message);
                    }
                    catch (XmlException ex)
                    {
                        Log.Error(ex.Message);
                        return;
                    }
                    // The root element must be Function, and its String child carries the key
                    // name.
                    string stringNodePath = "Function/String";
                    XmlNode rootNode = document.SelectSingleNode(stringNodePath);
                    if (rootNode != null)
                    {
                        string my = rootNode.InnerText.ToString();
                        if (my == okkeystr)
                        {
                            this.BeginInvoke((MethodInvoker)(() =>
                            {
                                if (btn1.Enabled == true)
                                {
                                    btn1.PerformClick();
                                }
                            }));
                        }
                        else if (my == nokeystr)
                        {
                            this.BeginInvoke((MethodInvoker)(() =>
                            {
                                if (btn2.Enabled == true)
                                {
                                    btn2.PerformClick();
                                }
                            }));
                        }
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(VELSANIA.DashCam.Core.Models.FetchType.ByText))
                {
                    // The whole message must equal okkeystr or nokeystr. Surrounding whitespace or
                    // a line ending makes it match neither.
                    string my = message;
                    if (my == okkeystr)
                    {
                        // INI and JSON remote messages are compared whole with the key strings.
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            if (btn1.Enabled == true)
                            {
                                btn1.PerformClick();
                            }
                        }));
                    }
                    else if (my == nokeystr)
                    {
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            if (btn2.Enabled == true)
                            {
                                btn2.PerformClick();
                            }
                        }));
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(VELSANIA.DashCam.Core.Models.FetchType.ByJson))
                {
                    // Same whole-message comparison as the text mode. The JSON is not parsed.
                    string my = message;
                    if (my == okkeystr)
                    {
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            if (btn1.Enabled == true)
                            {
                                btn1.PerformClick();
                            }
                        }));
                    }
                    else if (my == nokeystr)
                    {
                        this.BeginInvoke((MethodInvoker)(() =>
                        {
                            if (btn2.Enabled == true)
                            {
                                btn2.PerformClick();
                            }
                        }));
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Designer fields. Handlers branch on the button texts, so changing the designer texts
        /// changes behaviour.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btn2;
        private System.Windows.Forms.Button btn1;
        private System.Windows.Forms.Label labdesc;
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// Disposes designer components when they exist, then the form itself.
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
        /// Besides the layout, this wires the three form events and the two button clicks that
        /// drive the step. StartPosition is Manual, so the form opens wherever the owner places it.
        /// </summary>
        private void InitializeComponent()
        {
            btn2 = new System.Windows.Forms.Button();
            btn1 = new System.Windows.Forms.Button();
            labdesc = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // btn2
            // 
            btn2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn2.Location = new Point(251, 86);
            btn2.Name = "btn2";
            btn2.Size = new Size(80, 32);
            btn2.TabIndex = 6;
            btn2.Text = "测试不通过";
            btn2.UseVisualStyleBackColor = true;
            btn2.Click += button2_Click;
            // 
            // btn1
            // 
            btn1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn1.Location = new Point(83, 86);
            btn1.Name = "btn1";
            btn1.Size = new Size(80, 32);
            btn1.TabIndex = 5;
            btn1.Text = "测试通过";
            btn1.UseVisualStyleBackColor = true;
            btn1.Click += button1_Click;
            // 
            // labdesc
            // 
            labdesc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labdesc.Font = new Font("Microsoft YaHei UI", 18F, FontStyle.Regular, GraphicsUnit.Point, 134);
            labdesc.Location = new Point(3, 30);
            labdesc.Name = "labdesc";
            labdesc.Size = new Size(422, 37);
            labdesc.TabIndex = 7;
            labdesc.Text = "描述";
            labdesc.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft YaHei UI", 15F);
            label2.Location = new Point(251, 4);
            label2.Name = "label2";
            label2.Size = new Size(132, 27);
            label2.TabIndex = 8;
            label2.Text = "测试倒计时：";
            // 
            // ProductFrmManualTest
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(426, 132);
            Controls.Add(label2);
            Controls.Add(labdesc);
            Controls.Add(btn2);
            Controls.Add(btn1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ProductFrmManualTest";
            StartPosition = FormStartPosition.Manual;
            Text = "ProductManualTest";
            FormClosing += ProductManualTest_FormClosing;
            Shown += ProductManualTest_Shown;
            KeyDown += ProductManualTest_KeyDown;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
