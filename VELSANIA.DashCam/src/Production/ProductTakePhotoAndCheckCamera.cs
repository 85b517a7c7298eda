/*
 * A modal test-station dialog that sends an HTTP command to a camera device, waits for its reply,
 * and lets an operator or a remote message record pass or fail through the dialog result. On show,
 * the form sends the configured command and interprets the reply with AutoTestCMD according to
 * fetchType. The reply can also fill default_path, path2 and path3, which are loaded as up to
 * three photos. Pass and fail are chosen by the two buttons, whose captions decide what a click
 * means, by F-keys, or by ReceiveMessage. Thread-pool timers and delayed tasks post back through
 * BeginInvoke and check the closed flag, so nothing touches the form after FormClosing has run.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production

{
    public partial class ProductTakePhotoAndCheckCamera : Form,IMessageReceiver
    {
        /// <summary>
        /// Private copy of the caller's command model; later writes to SendCmd go to this copy and
        /// leave the caller's model as it was.
        /// </summary>
        SolutionCmdModel myCmd;
        /// <summary>
        /// Reply format as the numeric string of a FetchType value; AutoTestCMD and ReceiveMessage
        /// compare against it, and ReceiveMessage runs int.Parse on it.
        /// </summary>
        string fetchType = "0";
        string IP = "";
        /// <summary>
        /// Listening window in seconds, used as the countdown start for leaveCallback and as the
        /// limit for ListenCallback, which polls every 2 s, so 10 allows 5 polls.
        /// </summary>
        int checktime = 10;
        /// <summary>
        /// Second half of a "main;close" SendCmd; it is sent once when the dialog ends, then
        /// cleared so it is not sent again.
        /// </summary>
        string closesendcmd = "";
        /// <summary>
        /// Index into Param1Str; TimerCallback moves it forward before reading it.
        /// </summary>
        int curindex = 0;
        /// <summary>
        /// Number of ListenCallback polls so far; with the 2 s period, curcheck * 2 is roughly the
        /// seconds elapsed.
        /// </summary>
        int curcheck = 0;
        string SendCmd = "";
        /// <summary>
        /// Command polled by ListenCallback; while it is empty, a "是" click runs SendCmd once and
        /// closes on its result.
        /// </summary>
        string checkcmd = "";
        /// <summary>
        /// Seconds left in the countdown run by leaveCallback or RecodingleaveCallback; the
        /// countdown ends once it goes below zero.
        /// </summary>
        int leavetime = 0;
        /// <summary>
        /// Set first in FormClosing, so timer and pool-thread callbacks stop posting UI work to a
        /// closing form.
        /// </summary>
        bool closed = false;
        /// <summary>
        /// Commands and per-command delays in seconds, paired by index and used by
        /// doneedshowsendcmd.
        /// </summary>
        IList<string> sendcmdlist = new BindingList<string>();
        IList<int> sendcmdtimelist = new BindingList<int>();
        /// <summary>
        /// Texts shown in labdesc one at a time by TimerCallback, indexed by curindex.
        /// </summary>
        IList<string> Param1Str = new BindingList<string>();
        IList<int> Param1time = new BindingList<int>();
        bool needshowsendcmd = false;
        bool needloopsendcmd = false;
        /// <summary>
        /// Image paths taken from a device reply by AutoTestCMD and appended to IP to build photo
        /// URLs; an empty value hides the matching picture box.
        /// </summary>
        string default_path = "";
        string path2 = "";
        string path3 = "";
        /// <summary>
        /// Exact message texts that ReceiveMessage treats as a remote press of btn1 (okkeystr) or
        /// btn2 (nokeystr).
        /// </summary>
        public string okkeystr = "";
        public string nokeystr = "";
        /// <summary>
        /// Takes the fetch type, the address prefix that every command and image path is appended
        /// to, and the command model, and prepares state for the Shown handler.
        /// </summary>
        public ProductTakePhotoAndCheckCamera(string sfetchType, string ip, SolutionCmdModel cmdModel)
        {
            InitializeComponent();
            this.Text = cmdModel.CmdName;
            fetchType = sfetchType;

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
            IP = ip;
            // CmdAttr is stored as an int, so the enum is cast for the comparison.
            if (this.myCmd.CmdAttr == (int)CmdAttr.Loopsendcmdandcheck)
            {
                needloopsendcmd = true;
            }
            if (this.myCmd != null && this.myCmd.SendCmd.Contains(";"))
            {
                // For "a;b", the main command becomes "a" and the close command "b"; anything
                // after a second ';' is dropped.
                closesendcmd = cmdModel.SendCmd.Split(";")[1];
                this.myCmd.SendCmd = cmdModel.SendCmd.Split(";")[0];
            }
        }

        /// <summary>
        /// Timer that drives ListenCallback; it is replaced on each listening "是" click and stopped
        /// in FormClosing.
        /// </summary>
        System.Threading.Timer t2;
        /// <summary>
        /// Timer callback that advances to the next Param1Str text and then stops its own timer, so
        /// each timer shows exactly one step. The state object is the timer itself, as it is when
        /// the timer is built without an explicit state.
        /// </summary>
        private void TimerCallback(Object o)
        {
            curindex++;
            // BeginInvoke needs a window handle and must not run after closing, hence both checks;
            // the label update itself runs on the UI thread.
            if (this.IsHandleCreated&& !closed)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    if (this.labdesc != null)
                    {
                        this.labdesc.Text = Param1Str[curindex];
                    }
                }));
            }
            ((System.Threading.Timer)o).Change(-1, -1);
            ((System.Threading.Timer)o).Dispose();
            // Clearing the parameter only drops this local reference; the timer has already been
            // stopped and disposed above.
            o = null;
        }


        /// <summary>
        /// Countdown timer with a 1 s period, used by leaveCallback; it is stopped and cleared
        /// whenever a final result is reached.
        /// </summary>
        System.Threading.Timer t3;
        /// <summary>
        /// One tick per second: with leavetime 10 the tick that brings it to -1 comes about 11 s
        /// after the start. That tick enables both buttons, so the operator can decide once
        /// listening has timed out, and then stops t3.
        /// </summary>
        private void leaveCallback(Object o)
        {
            leavetime--;
            if (leavetime < 0)
            {
                if (this.IsHandleCreated && !closed)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        this.btn1.Enabled = true;
                        this.btn2.Enabled = true;
                    }));
                }
                // Stopping with Change(-1, -1) before Dispose keeps further ticks from firing; t3
                // is set to null so later code sees that no countdown is running.
                if (t3 != null)
                {
                    t3.Change(-1, -1);
                    t3.Dispose();
                    t3 = null;
                }
                return;
            }
        }


        /// <summary>
        /// Countdown like leaveCallback, but at expiry it closes the dialog as OK, one second after
        /// enabling only btn1, instead of handing the choice to the operator.
        /// </summary>
        private void RecodingleaveCallback(Object o)
        {
            leavetime--;
            if (leavetime < 0)
            {
                if (this.IsHandleCreated && !closed)
                {
                    // The one-second wait runs on a pool thread so the timer thread is not held;
                    // the close is then posted to the UI thread.
                    ThreadPool.QueueUserWorkItem((state) =>
                    {
                        Thread.Sleep(1000); // 等待 1 秒
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new Action(() =>
                            {
                                this.btn1.Enabled = true;
                                this.btn2.Enabled = false;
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
                    return;
                }
            }
        }


        /// <summary>
        /// Polls the device every 2 s with checkcmd, reading the expected key and value from
        /// ListenValue, which must have the form key=value. Inside the window, a "1" ends listening
        /// early and a "0" keeps polling. When the window is over, a final "0" fails and a final
        /// "1" passes, while any other result just stops polling.
        /// </summary>
        private void ListenCallback(Object o)
        {
            if (this.IsHandleCreated && !closed)
            {
                curcheck++;
                // ListenValue "status=1" gives the key "status" and the expected value "1", both
                // trimmed.
                string checkresult = AutoTestCMD(IP, checkcmd, myCmd.ListenValue.Split("=")[0].Trim(), myCmd.ListenValue.Split("=")[1].Trim());
                // With checktime 10, polls 1 to 4 (2 s to 8 s) are inside the window, and poll 5
                // (10 = 10) is the final check.
                if (curcheck * 2 < checktime)
                {
                    // During the window, only a pass acts; a "0" falls through so the timer keeps
                    // polling.
                    if (checkresult == "1")
                    {
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (myCmd.CmdAttr == (int)CmdAttr.PlaySoundAndCheckHorn)
                                {
                                    labdesc.Text = myCmd.Param1;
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

                                    // Waits one second so "测试通过" stays visible, then closes as OK;
                                    // the closed check skips this if the user already closed the
                                    // form.
                                    ThreadPool.QueueUserWorkItem((state) =>
                                    {
                                        Thread.Sleep(1000); // 等待 1 秒
                                        if (this.IsHandleCreated && !closed)
                                        {
                                            this.BeginInvoke(new Action(() =>
                                            {
                                                this.DialogResult = DialogResult.OK;
                                            }));
                                        }
                                    });
                                }
                                // A result has been reached, so the leaveCallback countdown must
                                // not later re-enable btn2.
                                if (t3 != null)
                                {
                                    t3.Change(-1, -1);
                                    t3.Dispose();
                                    t3 = null;
                                }
                            }));
                        }
                        // The timer may already have been disposed by FormClosing, so an
                        // ObjectDisposedException from Change is ignored.
                        try
                        {
                            ((System.Threading.Timer)o).Change(-1, -1);
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                        ((System.Threading.Timer)o).Dispose();
                        o = null;
                        return;
                    }
                }
                else
                {
                    // Last poll: the timer is stopped whatever the result.
                    try
                    {
                        ((System.Threading.Timer)o).Change(-1, -1);
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    ((System.Threading.Timer)o).Dispose();
                    o = null;
                    // The final result is handled like an early one: "0" fails and closes as No
                    // after one second, while "1" repeats the pass handling.
                    if (checkresult == "0")
                    {
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                this.labdesc.Text = "测试不通过";
                                this.btn2.Text = "测试不通过";
                                this.btn2.Enabled = true;
                                this.btn1.Enabled = false;
                                if (t3 != null)
                                {
                                    t3.Change(-1, -1);
                                    t3.Dispose();
                                    t3 = null;
                                }
                                // The one-second delay before DialogResult.No keeps the fail text
                                // on screen briefly.
                                ThreadPool.QueueUserWorkItem((state) =>
                                {
                                    Thread.Sleep(1000); // 等待 1 秒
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
                    else if (checkresult == "1")
                    {
                        if (this.IsHandleCreated)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                // For the horn check, a detected reply does not pass by itself;
                                // Param1 is shown and both buttons are enabled so the operator
                                // judges what was heard.
                                if (myCmd.CmdAttr == (int)CmdAttr.PlaySoundAndCheckHorn)
                                {
                                    labdesc.Text = myCmd.Param1;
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

                                    ThreadPool.QueueUserWorkItem((state) =>
                                    {
                                        Thread.Sleep(1000); // 等待 1 秒
                                        if (this.IsHandleCreated && !closed)
                                        {
                                            this.BeginInvoke(new Action(() =>
                                            {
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
                            }));
                        }
                    }

                }
            }
        }


        /// <summary>
        /// What a btn1 click does depends on its caption. "是" starts a test step, while "测试通过" and
        /// "测试不通过" end the dialog as OK or No after sending any pending close command. Any other
        /// caption does nothing.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            if (this.btn1.Text == "是")
            {
                // With no poll command, SendCmd's own reply decides: it runs off the UI thread,
                // and after one second the dialog closes as OK for "1" or No for "0". For "-1" the
                // dialog stays open.
                if (checkcmd == "")
                {
                    string koukoustatus = await Task.Run(() => {
                        return AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue); });
                    if (koukoustatus == "0")
                    {
                        this.labdesc.Text = "测试不通过";
                        this.btn1.Text = "测试不通过";
                        ThreadPool.QueueUserWorkItem((state) =>
                        {
                            Thread.Sleep(1000); // 等待 1 秒
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new Action(() =>
                                {
                                    this.DialogResult = DialogResult.No;
                                }));
                            }
                        });

                    }
                    else if (koukoustatus == "1")
                    {
                        this.labdesc.Text = "测试通过";
                        this.btn1.Text = "测试通过";
                        ThreadPool.QueueUserWorkItem((state) =>
                        {
                            Thread.Sleep(1000); // 等待 1 秒
                            if (this.IsHandleCreated )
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
                    // Listening path: Param2 is shown as the instruction, and SendCmd is sent on
                    // the UI thread, so the form can block for up to the 5 s request timeout.
                    this.labdesc.Text = myCmd.Param2;
                    AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                    // Restarts the countdown from checktime; an existing t3 is stopped first so
                    // that two countdowns never tick together.
                    leavetime = checktime;
                    if (t3 != null)
                    {
                        t3.Change(-1, -1);
                        t3.Dispose();
                        t3 = null;
                    }

                    // Without a state argument the timer passes itself to leaveCallback; the first
                    // tick comes after 1 s and then one per second.
                    t3 = new System.Threading.Timer(leaveCallback);
                    t3.Change(1000, 1000);

                    // Polling only starts when the first ';' part of ListenKey is non-blank; it
                    // begins after a further 1 s delay plus the timer's own 2 s.
                    if (myCmd.ListenKey.Split(";")[0].Trim() != "")
                    {
                        await Task.Delay(1000);
                        if (t2 != null)
                        {
                            t2.Change(-1, -1);
                            t2.Dispose();
                            t2 = null;
                        }
                        t2 = new System.Threading.Timer(ListenCallback);
                        t2.Change(2000, 2000);
                    }
                    // The buttons stay disabled while a result is awaited; with checktime at its
                    // initial 10 this branch is taken even without a key=value ListenValue.
                    if (myCmd.ListenValue.Split("=").Length == 2 || checktime > 0)
                    {
                        this.btn1.Enabled = false;
                        this.btn2.Enabled = false;
                    }
                    else
                    {
                        this.btn1.Enabled = true;
                        this.btn2.Enabled = true;
                    }
                }
            }
            else if (this.btn1.Text == "测试通过")
            {
                if (closesendcmd != "")
                {
                    AutoTestCMD(IP, closesendcmd, "", "");
                    // Cleared so that FormClosing, which runs when DialogResult closes the modal
                    // form, does not send the close command again.
                    closesendcmd = "";
                }
                this.DialogResult = DialogResult.OK;
            }
            else if (this.btn1.Text == "测试不通过")
            {
                if (closesendcmd != "")
                {
                    AutoTestCMD(IP, closesendcmd, "", "");
                    closesendcmd = "";
                }
                this.DialogResult = DialogResult.No;
            }
        }
        /// <summary>
        /// With the caption "否" the answer still closes the dialog as OK; with any other caption,
        /// such as "测试不通过", it closes as No.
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
        }

        /// <summary>
        /// Sends httpip + httpcmd as an HTTP GET and returns "1" for pass, "0" for fail or error,
        /// or "-1" when the command is "无". As a side effect it can set default_path, path2 and
        /// path3 from the reply. Any exception, including a timeout or a parse failure, is logged
        /// and gives "0".
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdKey, string okValue)
        {
            if (httpcmd == "无")
            {
                return "-1";
            }
            else
            {
                string str;
                try
                {
                    System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(httpip + httpcmd);
                    // The timeout is in milliseconds, so each request waits at most 5 s.
                    request.Timeout = 5 * 1000;
                    System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                    str = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    response.Close();
                    if (str != null)
                    {
                        // fetchType is stored as a string, so each FetchType value is turned into
                        // its number text for the comparison.
                        if (fetchType == ((int)FetchType.ByXml).ToString())
                        {
                            string endTag = "</Function>";

                            // Text after the closing tag is dropped before parsing. If the tag is
                            // missing, IndexOf gives -1 and endIndex becomes 10 (-1 + 11), so only
                            // the first 10 characters are parsed.
                            int endIndex = str.IndexOf(endTag) + endTag.Length;
                            str = str.Substring(0, endIndex);
                            System.Xml.XmlDocument objxmldoc = new System.Xml.XmlDocument();
                            objxmldoc.LoadXml(str);
                            if (cmdKey != "")
                            {
                                // With several keys separated by ';', the result is "1" if any
                                // Function/<key> node exists. The text of the first, second and
                                // third keys goes to default_path, path2 and path3; empty keys are
                                // skipped but still take up their position.
                                if (cmdKey.Contains(";"))
                                {
                                    string[] keysplit = cmdKey.Split(";");
                                    string result = "0";
                                    for (int i = 0; i < keysplit.Count(); i++)
                                    {
                                        if (keysplit[i] != null && keysplit[i] != "")
                                        {
                                            string tempstr = "Function/" + keysplit[i];
                                            System.Xml.XmlNode selectNode = objxmldoc.SelectSingleNode(tempstr);
                                            if (selectNode != null)
                                            {
                                                result = "1";
                                                if(i == 0)
                                                {
                                                    // The "A:" prefix is removed and backslashes become
                                                    // slashes, so "A:\DCIM\1.JPG" turns into
                                                    // "/DCIM/1.JPG", ready to append to IP.
                                                    default_path = selectNode.InnerText.ToString().Replace("A:", "").Replace("\\", "/");
                                                }
                                                else if(i == 1){
                                                    path2 = selectNode.InnerText.ToString().Replace("A:", "").Replace("\\", "/");
                                                }
                                                else if (i == 2)
                                                {
                                                    path3 = selectNode.InnerText.ToString().Replace("A:", "").Replace("\\", "/");
                                                }
                                            }
                                        }
                                    }
                                    return result;
                                }
                                else
                                {
                                    // Single key: the node's presence alone decides the result,
                                    // and its text becomes default_path.
                                    string tempstr = "Function/" + cmdKey;
                                    System.Xml.XmlNode selectNode = objxmldoc.SelectSingleNode(tempstr);
                                    if (selectNode != null)
                                    {
                                        // Same "A:" removal and slash conversion as the multi-key branch.
                                        default_path = selectNode.InnerText.ToString().Replace("A:", "").Replace("\\", "/");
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
                                // An XML reply with no key to look up never passes.
                                return "0";
                            }
                        }
                        else if (fetchType == ((int)FetchType.ByText).ToString())
                        {
                            // An empty expected value passes any reply, and a reply equal to it as
                            // a whole also passes.
                            if (string.IsNullOrEmpty(okValue))
                            {
                                return "1";
                            }
                            else if (str == okValue)
                            {
                                return "1";
                            }
                            else
                            {
                                // The first line that contains cmdKey, ignoring case, decides the
                                // result; its value is the text after the first '='.
                                string[] splitstr = str.Split("\n");
                                foreach (string s in splitstr)
                                {
                                    if (s.ToUpper().Contains(cmdKey.ToUpper()))
                                    {
                                        // ">" is a numeric minimum: the line "volume = 35" with
                                        // okValue ">30" gives 35 >= 30, so "1".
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
                                            // A "{a,b}" form drops the first and last characters
                                            // and passes only if the line contains every
                                            // comma-separated part.
                                            string[] values = okValue.Substring(1, okValue.Length - 2).Split(',');
                                            bool isSatisfye = true;
                                            for (int i = 0; i < values.Count(); i++)
                                            {
                                                isSatisfye = isSatisfye && s.Contains(values[i]);
                                            }
                                            if (isSatisfye)
                                                return "1";
                                            else
                                                return "0";
                                        }
                                        else
                                        {
                                            // Without a prefix, the value must equal okValue
                                            // exactly after trimming.
                                            if (s.Split("=")[1].Trim() == okValue)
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
                                // No line mentions the key, so the reply fails.
                                return "0";
                            }
                        }
                        else if (fetchType == ((int)FetchType.ByJson).ToString())
                        {
                            // res records whether the outer object had ResultCode "0", because
                            // myres is replaced by the inner Result object below.
                            string res = "0";
                            if (string.IsNullOrEmpty(str))
                            {
                                return "0";
                            }
                            else
                            {
                                // The cast to JObject means a reply that is not a JSON object
                                // throws, and the catch turns that into "0".
                                JObject myres = (JObject)JsonConvert.DeserializeObject(str);
                                if (myres.ContainsKey("ResultCode") == true && myres["ResultCode"].ToString() == "0")
                                {
                                    res = "1";
                                }
                                // Result holds a nested object, read from its string form, with
                                // the photo paths; "default_path" fills default_path and "path"
                                // fills path2.
                                if (myres.ContainsKey("Result") == true)
                                {
                                    myres = (JObject)JsonConvert.DeserializeObject(myres["Result"].ToString());
                                    if (myres.ContainsKey("default_path") == true)
                                    {
                                        default_path = myres["default_path"].ToString();
                                    }
                                    if (myres.ContainsKey("path") == true)
                                    {
                                        path2 = myres["path"].ToString();
                                    }


                                }
                                // This checks the inner object when Result was present; otherwise
                                // it repeats the outer check. Either way, an outer ResultCode "0"
                                // still passes through res.
                                if (myres.ContainsKey("ResultCode") == true && myres["ResultCode"].ToString() == "0")
                                {
                                    return "1";
                                }
                                else
                                {

                                    return res;
                                }
                            }
                        }
                    }

                    return "0";
                }
                catch (Exception ee)
                {
                    // Only the message is logged, and the caller sees a plain failure.
                    Serilog.Log.Error(ee.Message);
                    return "0";
                }


            }
        }

        /// <summary>
        /// Runs before the form closes for any reason, including a set DialogResult. It marks the
        /// form closed, stops both timers, and sends the close command if no button has sent it
        /// yet.
        /// </summary>
        private void ProductTakePhotoAndCheckCamera_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set first so that callbacks already running skip their BeginInvoke calls.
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
            if (closesendcmd != "")
            {
                AutoTestCMD(IP, closesendcmd, "", "");
            }
        }

        /// <summary>
        /// Lays out up to three photo boxes, then sends the main command off the UI thread and
        /// reacts to the reply. "1" loads the photos for review, "0" closes as No after a delay,
        /// and "-1" just enables the buttons.
        /// </summary>
        private async void ProductTakePhotoAndCheckCamera_Shown(object sender, EventArgs e)
        {
            // Each box is as big as the panel and they are stacked at y = 0, H + 1 and 2H + 2, so
            // the scrolling panel shows one photo per page.
            this.pictureBox1.Width = this.panel1.Width;
            this.pictureBox1.Height = this.panel1.Height;
            this.pictureBox1.Location=new Point(0,0);

            this.pictureBox2.Width = this.panel1.Width;
            this.pictureBox2.Height = this.panel1.Height;
            this.pictureBox2.Location = new Point(0, this.panel1.Height+1);

            this.pictureBox3.Width = this.panel1.Width;
            this.pictureBox3.Height = this.panel1.Height;
            this.pictureBox3.Location = new Point(0, this.panel1.Height*2+2);
            await Task.Run(async () =>
            {


                // The command runs here so that AutoTestCMD fills the path fields before they are
                // read below.
                string koukoustatus = AutoTestCMD(IP, myCmd.SendCmd, myCmd.ReturnKey, myCmd.ReturnValue);
                // Waits one second before reacting to the reply.
                Thread.Sleep(1000);
                if (koukoustatus == "1")
                {
                    if (this.IsHandleCreated && !closed)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            this.labdesc.Text = "拍照成功，请检查照片";
                            this.btn1.Enabled = true;
                            this.btn2.Enabled = true;
                            // The photo is fetched from IP + path in the background; LoadCompleted
                            // clears the wait cursor that is set before the load.
                            if (default_path != "")
                            {
                                pictureBox1.LoadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(this.pictureBox1_LoadCompleted);
                                this.pictureBox1.UseWaitCursor = true;
                                //设置pictureBox后台异步加载图片
                                pictureBox1.WaitOnLoad = false;
                                pictureBox1.LoadAsync(this.IP + default_path);
                            }
                            else { this.pictureBox1.Visible = false; }
                            if (path2 != "")
                            {

                                pictureBox2.LoadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(this.pictureBox1_LoadCompleted);
                                this.pictureBox2.UseWaitCursor = true;
                                //设置pictureBox后台异步加载图片
                                pictureBox2.WaitOnLoad = false;
                                // 完整的网址：IP地址+图片文件名
                                string imageUrl = this.IP + path2;
                                pictureBox2.LoadAsync(imageUrl);
                            }
                            else
                            {
                                this.pictureBox2.Visible = false;
                            }
                            if (path3 != "")
                            {

                                pictureBox3.LoadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(this.pictureBox1_LoadCompleted);
                                this.pictureBox3.UseWaitCursor = true;
                                //设置pictureBox后台异步加载图片
                                pictureBox3.WaitOnLoad = false;
                                // 完整的网址：IP地址+图片文件名
                                string imageUrl = this.IP + path3;
                                pictureBox3.LoadAsync(imageUrl);
                            }
                            else
                            {
                                this.pictureBox3.Visible = false;
                            }
                        }));
                    }
                }
                else if (koukoustatus == "0")
                {
                    // On failure, "拍照失败" is shown and the dialog closes as No about two seconds
                    // after the reply: one second above and one here.
                    ThreadPool.QueueUserWorkItem((state) =>
                    {
                        Thread.Sleep(1000); // 等待 1 秒
                        if (this.IsHandleCreated && !closed)
                        {
                            this.BeginInvoke(new Action(() =>
                            {
                                this.labdesc.Text = "拍照失败";
                                this.btn1.Enabled = false;
                                this.btn2.Enabled = true;
                                this.DialogResult = DialogResult.No;
                            }));
                        }
                    });

                }
                else if (koukoustatus == "-1")
                {
                    // With the "无" command nothing was sent, so the buttons are simply enabled for
                    // a manual decision.
                    if (this.IsHandleCreated && !closed)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            this.btn1.Enabled = true;
                            this.btn2.Enabled = true;
                        }));
                    }
                }
            });
        }

        /// <summary>
        /// Sends each command of sendcmdlist in order, sleeping the paired number of seconds where
        /// a delay exists. The pool thread is held for the total of all delays, after which the
        /// timer passed as state is disposed.
        /// </summary>
        private void doneedshowsendcmd(Object o)
        {
            for (int i = 0; i < sendcmdlist.Count; i++)
            {
                AutoTestCMD(IP, sendcmdlist[i], myCmd.ReturnKey, myCmd.ReturnValue);
                // The delay list may be shorter than the command list; commands without a delay
                // are sent back to back.
                if (sendcmdtimelist.Count > i)
                {
                    System.Threading.Thread.Sleep(sendcmdtimelist[i] * 1000);
                }
            }

            (o as System.Threading.Timer).Dispose();
        }

        /// <summary>
        /// Clears the wait cursor of whichever picture box raised the event; LoadCompleted below
        /// does the same.
        /// </summary>
        private void pictureBox1_LoadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            (sender as PictureBox).UseWaitCursor = false;
        }

        private void pictureBox1_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            (sender as PictureBox).UseWaitCursor = false;
        }


        /// <summary>
        /// The form sees keys before its controls because KeyPreview is on. F4 and F5 press btn1
        /// and F1 and F2 press btn2, each only when that button is enabled, so keys follow the same
        /// gating as the mouse.
        /// </summary>
        private void ProductTakePhotoAndCheckCamera_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.F5)
            {
                if (this.btn1.Enabled == true)
                {
                    this.btn1.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F1 || e.KeyCode == Keys.F2)
            {
                if (this.btn2.Enabled == true)
                {
                    this.btn2.PerformClick();
                }
            }


        }

        /// <summary>
        /// Part of IMessageReceiver; IP-only messages are ignored here.
        /// </summary>
        public async void ReceiveIPMessage(string ip)
        {

        }
        /// <summary>
        /// Handles a remote message as a button press. The sender is matched by whether IP contains
        /// fromip, not by equality, and the message text, or for XML its Function/String node, is
        /// compared with okkeystr and nokeystr.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
            if (IP.Contains(fromip))
            {
                // fetchType must be an integer string here, because int.Parse throws on anything
                // else.
                if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByXml))
                {
                    System.Xml.XmlDocument objxmldoc = new System.Xml.XmlDocument();
                    try
                    {
                        objxmldoc.LoadXml(message);
                    }
                    catch (System.Xml.XmlException ee)
                    {
                        Serilog.Log.Error(ee.Message);
                        return;
                    }
                    string tempstr = "Function/" + "String";
                    System.Xml.XmlNode selectNode = objxmldoc.SelectSingleNode(tempstr);
                    if (selectNode != null)
                    {
                        string result = selectNode.InnerText.ToString();
                        if (result == okkeystr)
                        {
                            // The message may arrive on another thread, so the press is posted to
                            // the UI thread and only happens if the button is enabled.
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (this.btn1.Enabled == true)
                                {
                                    this.btn1.PerformClick();
                                }
                            }));
                        }
                        else if (result == nokeystr)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                            {
                                if (this.btn2.Enabled == true)
                                {
                                    this.btn2.PerformClick();
                                }
                            }));
                        }
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByText))
                {
                    // Text and JSON messages are compared as raw strings, with no parsing.
                    string result = message;
                    if (result == okkeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (this.btn1.Enabled == true)
                            {
                                this.btn1.PerformClick();
                            }
                        }));
                    }
                    else if (result == nokeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (this.btn2.Enabled == true)
                            {
                                this.btn2.PerformClick();
                            }
                        }));
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByJson))
                {
                    string result = message;
                    if (result == okkeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (this.btn1.Enabled == true)
                            {
                                this.btn1.PerformClick();
                            }
                        }));
                    }
                    else if (result == nokeystr)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (this.btn2.Enabled == true)
                            {
                                this.btn2.PerformClick();
                            }
                        }));
                    }
                }

            }
        }
    }
}
