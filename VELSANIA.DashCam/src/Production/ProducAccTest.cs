/*
 * Runs a timed accessory-power (ACC) test dialog that passes once the device reports an unplug
 * followed by a replug. When shown, it displays the first command parameter, disables both buttons
 * and starts a one-second thread-pool timer counting down from 60. ReceiveMessage filters JSON
 * messages from the target address by the command's listen key and value, then reads the return
 * key. An unplug sets one flag and shows the second parameter; a later replug sets the other flag
 * and closes the dialog with OK. The timer callback moves onto the UI thread to refresh the
 * countdown and, at zero, passes or fails depending on both flags. The outcome goes to FormResult
 * plus a "Close" callback when SetCallback was called beforehand, otherwise to DialogResult.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Comm;
using Serilog;

namespace VELSANIA.DashCam.Production
{
    public class ProducAccTest : Form, IMessageReceiver
    {
        /// <summary>
        /// Outcome read by callback-mode callers; only the button handlers and the replug path set
        /// it, and only when a callback is registered.
        /// </summary>
        public DialogResult FormResult = DialogResult.OK;
        /// <summary>
        /// An independent SolutionCmdModel filled field by field from the constructor argument; its
        /// Param1, Param2, ListenKey, ListenValue and ReturnKey drive the display and the message
        /// matching.
        /// </summary>
        private SolutionCmdModel myCmd;

        string IP;
        int curindex;
        int curcheck = 0;
        int leavetime = 0;
        /// <summary>
        /// Set by FormClosing; the timer callback and its queued UI work check it so they neither
        /// post to nor decide on a form that is already closing.
        /// </summary>
        bool closed = false;
        bool needshowsendcmd = false;
        bool needloopsendcmd = false;
        /// <summary>
        /// Replug flag; ReceiveMessage sets it true only if an unplug was already seen, so pass
        /// requires both flags.
        /// </summary>
        bool Accplugin = false;
        bool AccPlugout = false;
        System.Threading.Timer t3;
        /// <summary>
        /// When set, closing goes through Close plus the callback instead of through DialogResult.
        /// </summary>
        private Action<string> _callback;

        private IContainer components = null;
        private Label labdesc;
        private Label label2;
        private Button btn2;
        private Button btn1;

        public void SetCallback(Action<string> callback)
        {
            // Must be called before a verdict is reached, because every close path checks
            // _callback at that moment.
            _callback = callback;
        }
        string fetchType = "0";
        int checktime = 10;
        string closesendcmd = "";
        string SendCmd = "";
        string checkcmd = "";
        IList<string> sendcmdlist = new BindingList<string>();
        IList<int> sendcmdtimelist = new BindingList<int>();

        IList<string> Param1Str = new BindingList<string>();
        IList<int> Param1time = new BindingList<int>();
        public ProducAccTest(string sfetchType, string ip, SolutionCmdModel cmdModel)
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
        }

        private void leaveCallback(object o)
        {
            // Runs on a thread-pool thread once per second; after Shown sets 60, the sixtieth tick
            // brings this to 0 and takes the verdict branch.
            leavetime--;
            if (leavetime == 0)
            {
                if (!closed && this.IsHandleCreated)
                {
                    // Controls may only be touched on the UI thread, so the work is queued with
                    // BeginInvoke.
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (this.label2 != null)
                        {
                            this.label2.Text = "测试倒计时：" + leavetime;
                        }
                        // At timeout the dialog passes only if both the unplug and the replug were
                        // seen; anything less fails. The button handlers close it either way, also
                        // in callback mode.
                        if (!closed && Accplugin && AccPlugout)
                        {
                            button1_Click(this, EventArgs.Empty);
                        }
                        else if (!closed)
                        {
                            button2_Click(this, EventArgs.Empty);
                        }
                    }));
                }
                // Stops and releases the timer so no further ticks arrive after the verdict is
                // queued.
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
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (this.label2 != null)
                        {
                            this.label2.Text = "测试倒计时：" + leavetime;
                        }

                        // An unplug without a replug keeps the second parameter, the replug
                        // instruction, on screen each tick.
                        if (AccPlugout && !Accplugin)
                        {
                            this.labdesc.Text = myCmd.Param2;
                        }
                        else if (AccPlugout && Accplugin && !closed)
                        {
                            this.labdesc.Text = "ACC测试通过";
                            button1_Click(this, EventArgs.Empty);
                        }
                    }));
                }
            }
        }
        private async void button1_Click(object sender, EventArgs e)
        {
            // Callback mode: record the outcome, close, then notify. Otherwise setting
            // DialogResult ends a modal ShowDialog with OK.
            if (_callback != null)
            {

                FormResult = DialogResult.OK;
                this.Close();
                _callback?.Invoke("Close");
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }

        }

        /// <summary>
        /// Fail button, mirroring the pass button with No as the outcome.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (_callback != null)
            {
                FormResult = DialogResult.No;
                this.Close();
                _callback?.Invoke("Close");
               
            }
            else
            {
                this.DialogResult = DialogResult.No;
            }
        }

        private void ProducAccTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close path, including the user's, sets this so pending timer work stops acting
            // on the form.
            closed = true;
        }

        private void ProducAccTest_Shown(object sender, EventArgs e)
        {
            if (myCmd != null && myCmd.Param1 != "")
            {
                labdesc.Text = myCmd.Param1;
            }
            // The countdown is fixed at 60 seconds; the timer first fires one second after Shown
            // and then every second.
            leavetime = 60;
            if (leavetime > 0)
            {
                this.label2.Visible = true;
                t3 = new System.Threading.Timer(leaveCallback);
                t3.Change(1000, 1000);
                // Both buttons start disabled; only an unplug message enables the fail button, and
                // only the replug path enables the pass button.
                btn1.Enabled = false;
                btn2.Enabled = false;
            }
            else
            {
                this.label2.Visible = false;
                btn1.Enabled = false;
                btn2.Enabled = false;
            }
        }

        public async void ReceiveIPMessage(string ip)
        {
         
        }

        public async void ReceiveMessage(string message, string fromip)
        {
            // Every incoming message is logged at Error level before any filtering.
            Log.Error(message);

            // Only messages whose sender is contained in the target IP string are handled, and
            // only for the JSON fetch type. A fetchType that is not numeric makes int.Parse throw.
            if (IP.Contains(fromip) && int.Parse(fetchType) == Convert.ToInt32(FetchType.ByJson))
            {
                // A message that is not a JSON object throws here, either in parsing or in the
                // cast to JObject.
                JObject result = (JObject)JsonConvert.DeserializeObject(message);
                if (result.ContainsKey(myCmd.ListenKey))
                {
                    if (result[myCmd.ListenKey].ToString() == myCmd.ListenValue)
                    {
                        if (result.ContainsKey(myCmd.ReturnKey))
                        {
                            // Return values are compared as exact strings, case and spacing
                            // included.
                            if (result[myCmd.ReturnKey].ToString() == "Acc Plugout")
                            {
                                AccPlugout = true;
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    this.labdesc.Text = myCmd.Param2;
                                    // Shrinks the description from its designed 18 pt to 10 pt
                                    // bold so the longer instruction text fits the label.
                                    this.labdesc.Font = new Font(this.labdesc.Font.FontFamily, 10, FontStyle.Bold);
                                    btn1.Enabled = false;
                                    btn2.Enabled = true;
                                }));
                            }
                            else if (result[myCmd.ReturnKey].ToString() == "Acc Plugin")
                            {
                                // A replug counts only after an unplug: if "Acc Plugin" arrives
                                // first, AccPlugout is false, Accplugin stays false and nothing
                                // changes on screen.
                                Accplugin = AccPlugout;
                                if (AccPlugout)
                                {
                                    // Closes from the UI thread as soon as the replug arrives,
                                    // without waiting for the next timer tick.
                                    this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        this.labdesc.Text = "ACC已经接入，测试通过";
                                        this.labdesc.Font = new Font(this.labdesc.Font.FontFamily, 10, FontStyle.Bold);
                                        btn1.Enabled = true;
                                        btn2.Enabled = false;
                                        if (_callback != null)
                                        {
                                            FormResult = DialogResult.OK;
                                            this.Close();
                                            _callback?.Invoke("Close");
                                        }
                                        else
                                        {
                                            this.DialogResult = DialogResult.OK;
                                        }
                                    }));
                                }
                            }
                        }
                    }
                }
            }

        }

        private void ProducAccTest_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees these keys before any control: F4 or F5 pass and
            // F1 or F2 fail, each only while its button is enabled.
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.F5)
            {
                if (this.btn1.Enabled)
                    this.btn1.PerformClick();
            }
            else if (e.KeyCode == Keys.F1 || e.KeyCode == Keys.F2)
            {
                if (this.btn2.Enabled)
                    this.btn2.PerformClick();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases designer components, then lets the base form release its controls and
            // handle.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the pass button starts disabled, the form is fixed-size with no
        /// minimize or maximize, and it is placed manually rather than centered.
        /// </summary>
        private void InitializeComponent()
        {
            this.labdesc = new Label();
            this.label2 = new Label();
            this.btn2 = new Button();
            this.btn1 = new Button();
            this.SuspendLayout();
            // 
            // labdesc
            // 
            this.labdesc.Font = new Font("Microsoft YaHei UI", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labdesc.Location = new Point(12, 26);
            this.labdesc.Name = "labdesc";
            this.labdesc.Size = new Size(419, 38);
            this.labdesc.TabIndex = 7;
            this.labdesc.Text = "描述";
            this.labdesc.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft YaHei UI", 15F);
            this.label2.Location = new Point(244, -1);
            this.label2.Name = "label2";
            this.label2.Size = new Size(132, 27);
            this.label2.TabIndex = 8;
            this.label2.Text = "测试倒计时：";
            // 
            // btn2
            // 
            this.btn2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btn2.Location = new Point(255, 108);
            this.btn2.Name = "btn2";
            this.btn2.Size = new Size(83, 32);
            this.btn2.TabIndex = 12;
            this.btn2.Text = "测试不通过";
            this.btn2.UseVisualStyleBackColor = true;
            this.btn2.Click += new EventHandler(this.button2_Click);
            // 
            // btn1
            // 
            this.btn1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btn1.Enabled = false;
            this.btn1.Location = new Point(89, 112);
            this.btn1.Name = "btn1";
            this.btn1.Size = new Size(80, 32);
            this.btn1.TabIndex = 11;
            this.btn1.Text = "测试通过";
            this.btn1.UseVisualStyleBackColor = true;
            this.btn1.Click += new EventHandler(this.button1_Click);
            // 
            // ProducAccTest
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(443, 154);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labdesc);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProducAccTest";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "ACC测试";
            this.FormClosing += new FormClosingEventHandler(this.ProducAccTest_FormClosing);
            this.Shown += new EventHandler(this.ProducAccTest_Shown);
            this.KeyDown += new KeyEventHandler(this.ProducAccTest_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
