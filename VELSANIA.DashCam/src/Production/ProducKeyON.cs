/*
 * Runs a key-press production test dialog that shows a description and an optional countdown, then
 * turns device messages or operator clicks into a pass or fail result. The comm layer calls
 * ReceiveMessage through IMessageReceiver with each message and its source. The method filters by
 * source, parses the message as XML, plain text or JSON according to fetchType, and then updates
 * labels or closes the form on the UI thread through BeginInvoke. The Shown handler reads a
 * countdown length from ListenKey and starts a one-second timer whose callback enables the pass
 * and fail buttons when it reaches zero. With a callback set by SetCallback, the result goes to
 * FormResult and the callback gets a text; without one, the result is set through DialogResult.
 * F4/F5 press the pass button and F1/F2 the fail button, but only while each is enabled.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
namespace VELSANIA.DashCam.Production
{
    public partial class ProducKeyON : Form, IMessageReceiver
    {
        /// <summary>
        /// Set only on the callback path, right before Close; callers without a callback read
        /// DialogResult instead.
        /// </summary>
        public System.Windows.Forms.DialogResult FormResult;
        /// <summary>
        /// Parsed with int.Parse on every message and compared with FetchType values to pick the
        /// XML, text or JSON branch in ReceiveMessage.
        /// </summary>
        string fetchType = "0";
        int checktime = 10;
        string closesendcmd = "";
        string SendCmd = "";
        SolutionCmdModel myCmd;
        string checkcmd = "";
        string IP = "";
        IList<string> sendcmdlist = new BindingList<string>();
        IList<int> sendcmdtimelist = new BindingList<int>();

        IList<string> Param1Str = new BindingList<string>();
        IList<int> Param1time = new BindingList<int>();
        int curindex = 0;
        int curcheck = 0;
        /// <summary>
        /// Seconds left on the countdown; the timer thread decrements it and the UI thread reads it
        /// to build the label text.
        /// </summary>
        int leavetime = 0;
        /// <summary>
        /// Set in FormClosing so that timer ticks stop posting label updates to a form that is
        /// going away.
        /// </summary>
        bool closed = false;
        bool needshowsendcmd = false;//发送命令的开关

        bool needloopsendcmd = false;//发送命令的开关
        
        /// <summary>
        /// A System.Threading.Timer fires leaveCallback on a pool thread, not the UI thread, so
        /// every control change in that callback goes through BeginInvoke.
        /// </summary>
        System.Threading.Timer t3;
        private System.Action<string> _callback;
        /// <summary>
        /// Decides which result path every handler takes: when set, the handlers close the form
        /// themselves and hand the callback a text; when null, they only assign DialogResult.
        /// </summary>
        public void SetCallback(System.Action<string> callback)
        {
            _callback = callback;
        }
        /// <summary>
        /// Copies the command model field by field into a new instance, so reassigning properties
        /// on the caller's model later does not change what this dialog tests.
        /// </summary>
        public ProducKeyON(string sfetchType, string ip, SolutionCmdModel cmdModel)
        {
            InitializeComponent();

            // Replaces the designer's window title with the command name.
            this.Text = cmdModel.CmdName;

            fetchType = sfetchType;
            myCmd = new SolutionCmdModel();
            myCmd.Param1 = cmdModel.Param1;
            myCmd.Param2 = cmdModel.Param2;
            myCmd.Param3 = cmdModel.Param3;
            myCmd.CmdName = cmdModel.CmdName;
            myCmd.SendCmd = cmdModel.SendCmd;
            myCmd.Id = cmdModel.Id;
            myCmd.CmdAttr= cmdModel.CmdAttr;
            myCmd.ImgSrc= cmdModel.ImgSrc;
            myCmd.ListenKey = cmdModel.ListenKey;
            myCmd.ListenValue= cmdModel.ListenValue;
            myCmd.OrderSort= cmdModel.OrderSort;
            myCmd.TestMethod= cmdModel.TestMethod;
            myCmd.TestMode= cmdModel.TestMode;
            myCmd.ReturnKey= cmdModel.ReturnKey;
            myCmd.ReturnValue= cmdModel.ReturnValue;


            IP = ip;





        }
        /// <summary>
        /// Text set here can later be replaced, by Param2 in Shown when Param1 is empty, or by
        /// received key messages.
        /// </summary>
        public void setDescText(string desc)
        {
            labdesc.Text = desc;
        }
        /// <summary>
        /// Counts down one step per tick. For example, with ListenKey "3" the ticks show 2 and then
        /// 1; on the third tick leavetime reaches 0, the timer is stopped and disposed, and the
        /// label shows 0 while both buttons are enabled.
        /// </summary>
        private void leaveCallback(object o)
        {
            leavetime--;

            if (leavetime <= 0)
            {
                if (t3 != null)
                {
                    // Stops further callbacks before disposing, and nulling the field makes later
                    // ticks skip this block.
                    t3.Change(-1, -1);
                    t3.Dispose();
                    t3 = null;
                }
                // BeginInvoke needs a window handle, and closed keeps ticks from posting once
                // FormClosing has run.
                if (closed == false && this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (label2 != null)
                        {
                            label2.Text = "测试倒计时：" + leavetime.ToString();
                        }

                        btn1.Enabled = true;
                        btn2.Enabled = true;
                    }));
                }
            }
            else
            {
                if (closed == false && this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (label2 != null)
                        {
                            label2.Text = "测试倒计时：" + leavetime.ToString();
                        }
                    }));
                }
            }
        }
        /// <summary>
        /// Pass button. With a callback, it removes the received-key prefix from the label so the
        /// callback gets only the key text, e.g. "收到按键消息:\r\nK1 K2" becomes "K1 K2".
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            if (_callback != null)
            {
                string mes = labdesc.Text.Replace("收到按键消息:\r\n", "");
                // FormResult is assigned before Close so the result is already set while the form
                // closes and when the callback runs.
                this.FormResult = DialogResult.OK;
                this.Close();
                _callback?.Invoke(mes);
            }
            else
            {
                // On a modal form, assigning DialogResult closes it and returns the value from
                // ShowDialog.
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Fail button; it mirrors button1_Click with DialogResult.No.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (_callback != null)
            {
                string mes = labdesc.Text.Replace("收到按键消息:\r\n", "");
                this.FormResult = DialogResult.No;
                this.Close();
                _callback?.Invoke(mes);
            }
            else
            {
                this.DialogResult = DialogResult.No;
            }
        }

        private void ProducKeyON_FormClosing(object sender, FormClosingEventArgs e)
        {
            closed = true;
        }

        private void ProducKeyON_Shown(object sender, EventArgs e)
        {
            // When Param1 is empty, the description shown comes from Param2 instead of any text
            // set through setDescText.
            if (myCmd != null)
            {
                if (myCmd.Param1 == "")
                {
                    labdesc.Text = myCmd.Param2;
                }
            }
            try
            {
                // ListenKey holds the countdown length in seconds here; text that is not a number
                // is logged and leaves leavetime at 0, which is treated as no countdown.
                leavetime = int.Parse(myCmd.ListenKey.Trim());
            }
            catch (Exception er)
            {
                Console.WriteLine(er);
                Log.Error(er.Message);
            }
            // Both branches disable the buttons: with a countdown they unlock at zero, and without
            // one only a matching received message enables them.
            if (leavetime > 0)
            {
                label2.Visible = true;
                // 使用上面定义的回调方法创建定时器
                t3 = new System.Threading.Timer(leaveCallback, null, 1000, 1000);
                btn1.Enabled = false;
                btn2.Enabled = false;
            }
            else
            {
                label2.Visible = false;
                btn1.Enabled = false;
                btn2.Enabled = false;
                // With the countdown label hidden, the description moves to the top-left.
                labdesc.Location = new Point(5, 6);
            }
        }

        public async void ReceiveIPMessage(string ip)
        {

        }
        /// <summary>
        /// May run on a non-UI thread, so each branch posts its control changes and Close through
        /// BeginInvoke. The source check is a substring test of IP against fromip, not an equality
        /// test.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {
            if (IP.Contains(fromip))
            {
                if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByXml))
                {
                    XmlDocument xd = new XmlDocument();
                    try
                    {
                        xd.LoadXml(message);
                    }
                    catch (XmlException er)
                    {
                        Log.Error(er.Message);
                        return;
                    }
                    // The path is relative to the document, so the root element must be Function
                    // with a String child, and its text must match ListenValue exactly for the
                    // test to pass.
                    string REF_NODES = "Function/String";
                    XmlNode cnode = xd.SelectSingleNode(REF_NODES);
                    if (cnode != null)
                    {
                        if (cnode.InnerText.ToString() == myCmd.ListenValue)
                        {
                            this.BeginInvoke(new MethodInvoker(() => {
                                if (_callback != null)
                                {
                                    this.FormResult = DialogResult.OK;
                                    this.Close();
                                    _callback?.Invoke("Close");
                                }
                                else
                                {
                                    DialogResult = DialogResult.OK;
                                }
                            }));
                        }
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByText))
                {
                    string Mes = message;
                    // A source address beginning with "COM" is handled as serial text, which
                    // carries either a verdict or key values.
                    if (IP.StartsWith("COM"))
                    {
                        // "HX-key:" lines carry a verdict: any such line containing "ok" passes
                        // and any other fails. The callback gets the text before the first "__".
                        if (Mes.StartsWith("HX-key:"))
                        {
                            if (message.Contains("ok"))
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                        {

                            btn1.Enabled = true;

                                    if (_callback != null)
                                    {
                                        this.FormResult = DialogResult.OK;
                                        this.Close();
                                        _callback?.Invoke(Mes.Split("__")[0]);
                                    }
                                    else
                                    {
                                        DialogResult = DialogResult.OK;
                                    }
                        }));
                            }
                            else
                            {
                                this.BeginInvoke(new MethodInvoker(() =>
                        {
                            btn2.Enabled = true;

                                    if (_callback != null)
                                    {
                                        this.FormResult = DialogResult.No;
                                        this.Close();
                                        _callback?.Invoke(Mes.Split("__")[0]);
                                    }
                                    else
                                    {
                                        DialogResult = DialogResult.No;
                                    }
                        }));
                            }
                        }
                        else
                        {
                            // For other serial lines, the "Key value:" prefix is removed; a line
                            // split by "__" into exactly two parts carries a command id, and only
                            // an id equal to myCmd.Id is handled. For example, "Key value:K1
                            // K2__7" with Id 7 shows "K1 K2".
                            Mes = Mes.Replace("Key value:", "");
                            if (Mes.Split("__").Count() == 2)
                            {
                                if (myCmd.Id == int.Parse(Mes.Split("__")[1]))
                                {
                                    this.BeginInvoke(new MethodInvoker(() =>
                        {


                            labdesc.Text = "收到按键消息:\r\n" + Mes.Split("__")[0];
                            labdesc.Font = new Font(labdesc.Font.FontFamily, 10, FontStyle.Bold);
                            btn1.Enabled = true;
                            btn2.Enabled = true;
                                        // A positive SendCmd is the expected number of
                                        // space-separated keys. For example, "K1 K2" with SendCmd
                                        // "2" gives two tokens and passes at once; any other count
                                        // leaves the decision to the operator through the
                                        // now-enabled buttons.
                                        if (int.Parse(myCmd.SendCmd) > 0)
                                        {


                                            if (Mes.Split("__")[0].Split(" ").Count() == int.Parse(myCmd.SendCmd))
                                            {
                                                if (_callback != null)
                                                {
                                                    this.FormResult = DialogResult.OK;
                                                    this.Close();
                                                    _callback?.Invoke(Mes.Split("__")[0]);
                                                }
                                                else
                                                {
                                                    DialogResult = DialogResult.OK;
                                                }
                                            }
                                        }



                        }));
                                }
                            }
                            else
                            {
                                // A line without an id suffix is shown whole and checked against
                                // the same key-count rule.
                                this.BeginInvoke(new MethodInvoker(() =>
                    {
                                    

                        labdesc.Text = "收到按键消息:\r\n" + Mes;
                                    labdesc.Font = new Font(labdesc.Font.FontFamily, 10, FontStyle.Bold);
                                    btn1.Enabled = true;

                                    btn2.Enabled = true;
                                    if (int.Parse(myCmd.SendCmd) > 0)
                                    {


                                        if (Mes.Split(" ").Count() == int.Parse(myCmd.SendCmd))
                                        {
                                            if (_callback != null)
                                            {
                                                this.FormResult = DialogResult.OK;
                                                this.Close();
                                                _callback?.Invoke(Mes);
                                            }
                                            else
                                            {
                                                DialogResult = DialogResult.OK;
                                            }
                                        }
                                    }

                    }));
                            }
                        }
                    }
                    else
                    {
                        // For non-serial text sources, only an exact match with ListenValue
                        // passes, and the callback receives "Close".
                        if (Mes == myCmd.ListenValue)
                        {
                            this.BeginInvoke(new MethodInvoker(() =>
                    {

                                if (_callback != null)
                                {
                                    this.FormResult = DialogResult.OK;
                                    this.Close();
                                    _callback?.Invoke("Close");
                                }
                                else
                                {
                                    DialogResult = DialogResult.OK;
                                }
                    }));
                        }
                    }
                }
                else if (int.Parse(fetchType) == Convert.ToInt32(FetchType.ByJson))
                {
                    string Mes = message;

                    // An exact match of the whole message with ListenValue passes at once.
                    // Otherwise the message must parse as a JSON object whose ListenKey field
                    // equals ListenValue and which has a ReturnKey field.
                    if (Mes == myCmd.ListenValue)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (_callback != null)
                            {
                                this.FormResult = DialogResult.OK;
                                this.Close();
                                _callback?.Invoke("Close");
                            }
                            else
                            {
                                DialogResult = DialogResult.OK;
                            }
                        }));
                    }
                    else if (Mes != null && Mes != "")
                    {
                        
                        try
                        {
                            // The cast throws when the JSON is not an object, and the catch below
                            // then ignores the message.
                            JObject jo = (JObject)JsonConvert.DeserializeObject(Mes);
                            if (jo != null)
                            {
                                if (jo.ContainsKey(myCmd.ListenKey))
                                {
                                    if (jo[myCmd.ListenKey].ToString() == myCmd.ListenValue)
                                    {
                                        if (jo.ContainsKey(myCmd.ReturnKey))
                                        {
                                            this.BeginInvoke(new MethodInvoker(() =>
                                    {


                                        labdesc.Text = "收到按键消息:\r\n" + jo[myCmd.ReturnKey].ToString().Replace("Key value:", "");
                                        labdesc.Font = new Font(labdesc.Font.FontFamily, 10, FontStyle.Bold);
                                        btn1.Enabled = true;
                                        btn2.Enabled = true;
                                        if (int.Parse(myCmd.SendCmd) > 0)
                                        {


                                            // Applies the same key-count rule as the serial text
                                            // path to the ReturnKey value once its "Key value:"
                                            // prefix is removed.
                                            if (jo[myCmd.ReturnKey].ToString().Replace("Key value:", "").Split(" ").Count() == int.Parse(myCmd.SendCmd))
                                            {
                                                if (_callback != null)
                                                {
                                                    this.FormResult = DialogResult.OK;
                                                    this.Close();
                                                    _callback?.Invoke(jo[myCmd.ReturnKey].ToString().Replace("Key value:", ""));
                                                }
                                                else
                                                {
                                                    DialogResult = DialogResult.OK;
                                                }
                                            }
                                        }




                                    }));
                                        }

                                    }
                                }
                            }


                        }
                        catch
                        {

                        }

                    }
                }
            }



        }

        /// <summary>
        /// The designer sets KeyPreview, so the form sees these keys even while a button has focus;
        /// PerformClick has no effect on a disabled button, which is why Enabled is checked first.
        /// </summary>
        private void ProducKeyON_KeyDown(object sender, KeyEventArgs e)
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
    }
}
