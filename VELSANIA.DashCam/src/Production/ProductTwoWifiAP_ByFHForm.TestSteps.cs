/*
 * Runs the operator-confirmed test steps for two cameras tested side by side, each with its own
 * grid, prompt panel and result column. An entry method such as playvideo or ShowPlay3 maps the
 * reporting device IP to unit 1 or 2 with testSlotOf, finds the row with testRowOf, builds green
 * and red styles with testStyle and calls that unit's step. Each step marks its row, embeds a
 * prompt form in the unit's panel and registers a local callback. The callback writes pass or fail
 * and then calls doManualtest1 or doManualtest2 for that unit. The prompt fields are shared
 * between steps, and every grid and control access belongs on the UI thread, as Windows Forms
 * requires.
 */
using VELSANIA.DashCam.Comm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenCvSharp.Dnn;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Models;
using SoundFingerprinting.Data;
using System;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTwoWifiAP_ByFHForm : Form, IMessageReceiver
    {

        private static ProductTwoWifiAP_ByFHForm frm = null;

        // 添加锁对象（静态，确保全局共享）
        private static readonly object lockerDB = new object();
        private static readonly object lockerCheck = new object();

        /// <summary>
        /// 软件版本比对
        /// </summary>
        /// <param name="msgid">消息ID</param>
        /// <param name="row">当前测试行</param>
        /// <param name="value">设备返回的版本号</param>
        private void Receive(string msgid, DataGridViewRow row, string value, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            // Only message ID "2" carries a firmware version. Every other ID skips the comparison
            // and only moves the selection below.
            if (msgid == "2")
            {
                // An empty text box means no baseline yet. The first version read becomes the
                // reference, and that row gets no pass or fail mark.
                if (this.textBoxVersion.Text == "")
                {
                    this.textBoxVersion.Text = value;
                }
                else if (this.textBoxVersion.Text == value)
                {
                    // The comparison is ordinal and exact. A reported value that differs from the
                    // baseline only by case or by a trailing space, such as 1.2.0 against 1.2.0
                    // followed by a space, fails.
                    row.Cells["testOK"].Value = "通过";
                    row.Cells["testOK"].Style = style;
                }
                else
                {
                    // The baseline text box is left unchanged on a mismatch. Later reads are still
                    // compared against the first value read, not against the latest one.
                    row.Cells["testOK"].Value = "失败";
                    row.Cells["testOK"].Style = stylerror;
                }

            }
            // Runs for every message ID. It keeps the current test's value cell selected so the
            // grid scrolls to it.
            if (this.dtGridView1.Columns.Contains("testvalue"))
            {
                // Assigning CurrentCell also makes this row the grid's CurrentRow. That row is
                // what testRowOf returns when it is called with an empty message ID.
                this.dtGridView1.CurrentCell = row.Cells["testvalue"];
                row.Selected = true;
            }
        }

        /// <summary>
        /// 麦克风和喇叭测试
        /// </summary>
        private void doMicSpeakerTest1(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            //制作命令对象
            SolutionCmdModel cmd = new SolutionCmdModel()
            {
                Id = 0,
                CmdName = "麦克风和喇叭测试",
                TestMethod = 2,
                TestMode = null,
                CmdAttr = 2,
                ImgSrc = null,
                ListenKey = "15",
                ListenValue = "15",
                OrderSort = 1,
                Param1 = "",
                Param2 = "请对讲，然后听机器是否有播放你的对讲声音？",
                ReturnKey = "",
                ReturnValue = "",
                SendCmd = "",
            };
            // Marks the row as in progress. Only the callback overwrites this, so the mark stays
            // until the operator answers.
            row.Cells["testOK"].Value = "正在测试";

            // Only a visible earlier prompt is closed. The field is then pointed at the new
            // prompt, and the callbacks read whichever prompt the field holds when they run.
            if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible) { productRecodingSoundCheckMicform1.Close(); }

            this.RestoreParentForm();
            this.hidePanel1ctr();
            // The first argument is the literal "-1". The prompt is given the first unit's label
            // text rather than the device IP that the key test passes.
            productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", this.labeldeviceNo1.Text, cmd);
            // Besides this prompt, only doMicSpeakerTest2 and doVideoTest1 call setlabdescfont.
            // The infrared, LED, key and plain video-confirm prompts are shown without it.
            productRecodingSoundCheckMicform1.setlabdescfont();
            // A Form must stop being top-level before it is added to another control's Controls
            // collection. Otherwise Windows Forms throws when Add is called below.
            productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
            productRecodingSoundCheckMicform1.TopLevel = false;
            // Dock Fill makes the prompt cover the whole panel and follow its resizing. Location
            // (0,0) matches the docked position.
            productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
            productRecodingSoundCheckMicform1.Location = new Point(0, 0);
            // Adding the prompt parents it to the first unit's panel, so it is drawn inside this
            // form rather than as a separate window.
            this.splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
            // The size is set after the prompt joins the panel, so it matches the panel's current
            // client area.
            productRecodingSoundCheckMicform1.Size = this.splitContainer2.Panel1.ClientSize;
            // notshowtimer is called on every ProductRecodingSoundCheckMic prompt built in this
            // file, each time before SetCallback and Show.
            productRecodingSoundCheckMicform1.notshowtimer();
            // The local function captures row, style and stylerror. The mark therefore goes to the
            // row this step was started for, even if the grid's current row changes while the
            // prompt is open.
            productRecodingSoundCheckMicform1.SetCallback(pinfomiccallback1);
            // Show does not block. The method returns here, and the result arrives later through
            // the callback.
            productRecodingSoundCheckMicform1.Show();


            // Callback for the prompt. Only OK and No record a result and advance. Any other
            // FormResult leaves the row "in progress" and the sequence stops until the step is run
            // again.
            void pinfomiccallback1(string result)
            {
                // The result string argument is not used. The decision comes only from FormResult.
                if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                {
                    row.Cells["testOK"].Value = "通过";
                    row.Cells["testOK"].Style = style;
                    // Advancing to the next item happens only here, after the operator has
                    // answered. The manual steps are chained through these callbacks, not run in a
                    // loop.
                    doManualtest1();
                }
                else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                {
                    // No counts as a failure but still advances, so a failed item does not stop
                    // the sequence.
                    row.Cells["testOK"].Value = "失败";
                    row.Cells["testOK"].Style = stylerror;
                    doManualtest1();
                }
            }
        }

        /// <summary>
        /// 按键测试
        /// </summary>
        private void doPressKeyTest1(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror, string msgid, string deviceIP)
        {
            // Marks the row under test as in progress.
            row.Cells["testOK"].Value = "正在测试";
            //制作命令对象
            SolutionCmdModel cmd = new SolutionCmdModel()
            {
                Id = 0,
                CmdName = "按键测试",
                TestMethod = 2,
                TestMode = null,
                CmdAttr = 2,
                ImgSrc = null,
                ListenKey = "msg_id",
                ListenValue = msgid,
                OrderSort = 1,
                Param1 = "",
                Param2 = "按键测试",
                ReturnKey = "info",
                ReturnValue = "",
                SendCmd = this.presskeycount1 + "",
            };

            // A key prompt that is still visible is closed before the field is replaced. One that
            // is no longer visible is only dropped from the field.
            if (ProducKeyform1 != null && ProducKeyform1.Visible) { ProducKeyform1.Close(); }

            this.RestoreParentForm();
            this.hidePanel1ctr();
            // Unlike the yes/no prompts, ProducKeyON gets the device IP and the literal "2". Its
            // command listens on msg_id equal to msgid, has ReturnKey info and sends
            // presskeycount1 as text, made by concatenating it with an empty string.
            ProducKeyform1 = new ProducKeyON("2", deviceIP, cmd);
            ProducKeyform1.FormBorderStyle = FormBorderStyle.None;
            ProducKeyform1.TopLevel = false;
            ProducKeyform1.Dock = DockStyle.Fill;
            ProducKeyform1.Location = new Point(0, 0);
            this.splitContainer2.Panel1.Controls.Add(ProducKeyform1);
            ProducKeyform1.Size = this.splitContainer2.Panel1.ClientSize;
            // Started through ShowPlay2, the captured row is the one whose msgid cell is 32, so
            // the reading and the mark land there.
            ProducKeyform1.SetCallback(pinfokeycallback1);
            ProducKeyform1.Show();


            // The key prompt returns "close" when it has no reading to report. In that case the
            // value cell keeps its previous content.
            void pinfokeycallback1(string result)
            {
                if (ProducKeyform1.FormResult == DialogResult.OK)
                {
                    if (result != "close")
                    {
                        // The reading goes into the value cell of the row under test.
                        row.Cells["testvalue"].Value = result;
                    }

                    row.Cells["testOK"].Value = "通过";
                    row.Cells["testOK"].Style = style;
                    doManualtest1();
                }
                else if (ProducKeyform1.FormResult == DialogResult.No)
                {
                    // The No branch keeps the same rule as OK: a reading is written only when the
                    // prompt reports something other than close.
                    if (result != "close")
                    {
                        row.Cells["testvalue"].Value = result;
                    }
                    row.Cells["testOK"].Value = "失败";
                    row.Cells["testOK"].Style = stylerror;
                    doManualtest1();
                }
            }

        }

        /// <summary>
        /// 开启红外灯测试
        /// </summary>
        private void doInfraredOnTest1(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            //制作命令对象
            SolutionCmdModel cmd = new SolutionCmdModel()
            {
                Id = 0,
                CmdName = "开启红外灯测试",
                TestMethod = 2,
                TestMode = null,
                CmdAttr = 2,
                ImgSrc = null,
                ListenKey = "15",
                ListenValue = "15",
                OrderSort = 1,
                Param1 = "",
                Param2 = "红外灯开启后是否有明显效果？",
                ReturnKey = "",
                ReturnValue = "",
                SendCmd = "",
            };
            row.Cells["testOK"].Value = "正在测试";

            // The microphone, infrared and LED steps all share productRecodingSoundCheckMicform1.
            // This line therefore closes a visible prompt left by any of them, not only an earlier
            // infrared prompt.
            if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible) { productRecodingSoundCheckMicform1.Close(); }

            this.RestoreParentForm();
            this.hidePanel1ctr();
            productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", this.labeldeviceNo1.Text, cmd);
            productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
            productRecodingSoundCheckMicform1.TopLevel = false;
            productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
            productRecodingSoundCheckMicform1.Location = new Point(0, 0);
            this.splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
            productRecodingSoundCheckMicform1.Size = this.splitContainer2.Panel1.ClientSize;
            productRecodingSoundCheckMicform1.notshowtimer();
            // pinfoirooncallback1 differs from the other first-unit yes/no callbacks only in
            // switching the light off before advancing.
            productRecodingSoundCheckMicform1.SetCallback(pinfoirooncallback1);
            productRecodingSoundCheckMicform1.Show();


            // Callback for the infrared-on prompt. OK and No are handled the same way apart from
            // the mark.
            void pinfoirooncallback1(string result)
            {
                if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                {
                    row.Cells["testOK"].Value = "通过";
                    row.Cells["testOK"].Style = style;
                    // The infrared light on the first unit is switched off after either answer.
                    // This way the next step starts with the light off whether this check passed
                    // or failed.
                    closelight(testip1);
                    doManualtest1();
                }
                else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                {
                    row.Cells["testOK"].Value = "失败";
                    row.Cells["testOK"].Style = stylerror;
                    // testip1 is the first unit's address field, not an IP passed into this step.
                    closelight(testip1);
                    doManualtest1();
                }
            }
        }

        /// <summary>
        /// 关闭红外灯测试
        /// </summary>
        private void doInfraredOffTest1(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            //制作命令对象
            SolutionCmdModel cmd = new SolutionCmdModel()
            {
                Id = 0,
                CmdName = "开启红外灯测试",
                TestMethod = 2,
                TestMode = null,
                CmdAttr = 2,
                ImgSrc = null,
                ListenKey = "15",
                ListenValue = "15",
                OrderSort = 1,
                Param1 = "",
                Param2 = "红外灯关闭后是否有明显效果？",
                ReturnKey = "",
                ReturnValue = "",
                SendCmd = "",
            };
            // Same flow as the infrared-on check, but the callback does not switch the light. Any
            // change to the light's state is left to the code that runs this step.
            row.Cells["testOK"].Value = "正在测试";

            if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible) { productRecodingSoundCheckMicform1.Close(); }

            this.RestoreParentForm();
            this.hidePanel1ctr();
            // Built exactly like the infrared-on prompt apart from the question text and the
            // callback.
            productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", this.labeldeviceNo1.Text, cmd);
            productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
            productRecodingSoundCheckMicform1.TopLevel = false;
            productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
            productRecodingSoundCheckMicform1.Location = new Point(0, 0);
            this.splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
            productRecodingSoundCheckMicform1.Size = this.splitContainer2.Panel1.ClientSize;
            productRecodingSoundCheckMicform1.notshowtimer();
            productRecodingSoundCheckMicform1.SetCallback(pinfoiroffcallback1);
            productRecodingSoundCheckMicform1.Show();


            // Callback for the infrared-off prompt. Only OK and No record a result and advance.
            void pinfoiroffcallback1(string result)
            {
                if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                {
                    row.Cells["testOK"].Value = "通过";
                    row.Cells["testOK"].Style = style;
                    doManualtest1();
                }
                else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                {
                    row.Cells["testOK"].Value = "失败";
                    row.Cells["testOK"].Style = stylerror;
                    doManualtest1();
                }
            }
        }

        /// <summary>
        /// Led灯测试
        /// </summary>
        private void doLedTest1(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            //制作命令对象
            SolutionCmdModel cmd = new SolutionCmdModel()
            {
                Id = 0,
                CmdName = "Led灯测试",
                TestMethod = 2,
                TestMode = null,
                CmdAttr = 2,
                ImgSrc = null,
                ListenKey = "15",
                ListenValue = "15",
                OrderSort = 1,
                Param1 = "",
                Param2 = "是否有看到Led灯在闪烁？",
                ReturnKey = "",
                ReturnValue = "",
                SendCmd = "",
            };
            row.Cells["testOK"].Value = "正在测试";

            if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible) { productRecodingSoundCheckMicform1.Close(); }

            this.RestoreParentForm();
            this.hidePanel1ctr();
            productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", this.labeldeviceNo1.Text, cmd);
            productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
            productRecodingSoundCheckMicform1.TopLevel = false;
            productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
            productRecodingSoundCheckMicform1.Location = new Point(0, 0);
            this.splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
            productRecodingSoundCheckMicform1.Size = this.splitContainer2.Panel1.ClientSize;
            productRecodingSoundCheckMicform1.notshowtimer();
            // The LED prompt stores no reading. Only the operator's answer decides the mark.
            productRecodingSoundCheckMicform1.SetCallback(pinfoledcallback1);
            productRecodingSoundCheckMicform1.Show();


            // Callback for the LED prompt. Only OK and No record a result and advance.
            void pinfoledcallback1(string result)
            {
                if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                {
                    row.Cells["testOK"].Value = "通过";
                    row.Cells["testOK"].Style = style;
                    doManualtest1();
                }
                else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                {
                    row.Cells["testOK"].Value = "失败";
                    row.Cells["testOK"].Style = stylerror;
                    doManualtest1();
                }
            }
        }

        /// <summary>
        /// 刷新视频流并人工确认画面
        /// </summary>
        private async void doVideoTest1(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            // This step does not write "in progress". The row only changes when the operator
            // answers.
            row.Selected = true;
            // The current cell is set before the await, so the grid shows which row is waiting
            // while the stream refreshes.
            this.dtGridView1.CurrentCell = row.Cells["testvalue"];
            this.hidePanel1ctr();
            // The stream refresh is awaited first, so the confirmation prompt appears only after
            // showRTSPvideo has finished. Because the method is async void, an exception here is
            // not seen by the caller.
            await showRTSPvideo(this.testip1, this.rtspmodel);

            // A new prompt replaces the field without closing any earlier one. The callback reads
            // the field when it runs.
            productFrmManualTest1 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
            productFrmManualTest1.setlabdescfont();
            productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
            productFrmManualTest1.TopLevel = false;
            productFrmManualTest1.Dock = DockStyle.Fill;
            productFrmManualTest1.Location = new Point(0, 0);
            this.splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
            productFrmManualTest1.Size = this.splitContainer2.Panel1.ClientSize;
            // The callback captures row, which was looked up before the await. It is therefore the
            // row that was current when the step started, not when the prompt appeared.
            productFrmManualTest1.SetCallback(pinfovideocallback1);
            productFrmManualTest1.Show();


            // Callback for the video prompt. Only OK and No record a result and advance.
            void pinfovideocallback1(string result)
            {
                if (productFrmManualTest1.FormResult == DialogResult.OK)
                {
                    row.Cells["testOK"].Value = "通过";
                    row.Cells["testOK"].Style = style;
                    doManualtest1();
                }
                else if (productFrmManualTest1.FormResult == DialogResult.No)
                {
                    row.Cells["testOK"].Value = "失败";
                    row.Cells["testOK"].Style = stylerror;
                    doManualtest1();
                }
            }
        }

        /// <summary>
        /// 人工确认视频画面
        /// </summary>
        private void doVideoConfirm1(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            // Same prompt as the video test but without refreshing the stream. Use it when the
            // picture is already showing.
            row.Selected = true;
            this.dtGridView1.CurrentCell = row.Cells["testvalue"];
            this.hidePanel1ctr();
            // productFrmManualTest1 is shared with doVideoTest1. Starting either step replaces the
            // field, and a pending callback from the other then reads the newer prompt's
            // FormResult.
            productFrmManualTest1 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);
            productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
            productFrmManualTest1.TopLevel = false;
            productFrmManualTest1.Dock = DockStyle.Fill;
            productFrmManualTest1.Location = new Point(0, 0);
            this.splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
            productFrmManualTest1.Size = this.splitContainer2.Panel1.ClientSize;
            productFrmManualTest1.SetCallback(pinfoconfirmcallback1);
            productFrmManualTest1.Show();


            // Callback for the video confirmation prompt. Only OK and No record a result and
            // advance.
            void pinfoconfirmcallback1(string result)
            {
                if (productFrmManualTest1.FormResult == DialogResult.OK)
                {
                    row.Cells["testOK"].Value = "通过";
                    row.Cells["testOK"].Style = style;
                    doManualtest1();
                }
                else if (productFrmManualTest1.FormResult == DialogResult.No)
                {
                    row.Cells["testOK"].Value = "失败";
                    row.Cells["testOK"].Style = stylerror;
                    doManualtest1();
                }
            }
        }

        /// <summary>
        /// 标记失败并继续下一项
        /// </summary>
        private async void doTestFailed1(DataGridViewRow row, DataGridViewCellStyle stylerror)
        {
            // Unlike the prompt steps, this one needs no operator answer. It marks the row failed
            // and advances by itself.
            row.Selected = true;
            row.Cells["testOK"].Value = "失败";
            row.Cells["testOK"].Style = stylerror;
            // The await hands control back to the UI thread's message loop before the next item
            // starts, so the fail mark is drawn first.
            await Task.Delay(100);
            // The await resumes on the UI thread's synchronization context. Because the method is
            // async void, an exception thrown by doManualtest1 here does not reach the caller.
            doManualtest1();
        }

        /// <summary>
        /// 麦克风和喇叭测试
        /// </summary>
        private void doMicSpeakerTest2(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            //制作命令对象
            SolutionCmdModel cmd = new SolutionCmdModel()
            {
                Id = 0,
                CmdName = "麦克风和喇叭测试",
                TestMethod = 2,
                TestMode = null,
                CmdAttr = 2,
                ImgSrc = null,
                ListenKey = "15",
                ListenValue = "15",
                OrderSort = 1,
                Param1 = "",
                Param2 = "请对讲，然后听机器是否有播放你的对讲声音？",
                ReturnKey = "",
                ReturnValue = "",
                SendCmd = "",
            };
            // Second-unit version of the microphone and speaker test. It uses the testOK2 column,
            // splitContainer3, hidePanel2ctr and doManualtest2, so the two units' results and
            // prompts never share a panel or column.
            row.Cells["testOK2"].Value = "正在测试";

            if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible) { productRecodingSoundCheckMicform2.Close(); }


            this.RestoreParentForm();
            this.hidePanel2ctr();
            // The second unit's label supplies the device number shown in the prompt.
            productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", this.labeldeviceNo2.Text, cmd);
            productRecodingSoundCheckMicform2.setlabdescfont();
            productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
            productRecodingSoundCheckMicform2.TopLevel = false;
            productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
            productRecodingSoundCheckMicform2.Location = new Point(0, 0);
            this.splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
            // The size comes from splitContainer3's panel, so the second unit's prompt is fitted
            // to its own panel rather than the first unit's.
            productRecodingSoundCheckMicform2.Size = this.splitContainer3.Panel1.ClientSize;
            productRecodingSoundCheckMicform2.notshowtimer();
            // pinfollcallback reads productRecodingSoundCheckMicform2, the field also used by
            // showCheckForm2. If a second-unit infrared or LED step starts before this prompt is
            // answered, this callback reads the newer prompt.
            productRecodingSoundCheckMicform2.SetCallback(pinfollcallback);
            productRecodingSoundCheckMicform2.Show();


            // Callback for the second unit's prompt. Only OK and No record a result and advance
            // the second unit's sequence.
            void pinfollcallback(string result)
            {
                if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                {
                    row.Cells["testOK2"].Value = "通过";
                    row.Cells["testOK2"].Style = style;
                    doManualtest2();
                }
                else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                {

                    row.Cells["testOK2"].Value = "失败";
                    row.Cells["testOK2"].Style = stylerror;

                    doManualtest2();
                }
            }
        }
        /// <summary>
        /// 按设备IP找到它所在的测试表格（与 showautotestResult 相同：wifi 名 XXXX_169_101 的后两段）
        /// </summary>
        private int testSlotOf(string deviceIP)
        {
            string[] parts = deviceIP.Split(".");
            // An IP without exactly four parts gives an empty Wifiname. string.Contains returns
            // true for an empty string, so such an address maps to unit 1.
            string Wifiname = parts.Count() == 4 ? int.Parse(parts[2]) + "_" + int.Parse(parts[3]) : "";
            // The match is a substring test on the first unit's label only. For example, x.x.169.1
            // gives 169_1, which is found inside a label containing 169_101. Any IP not found
            // there goes to unit 2 without the second label being checked.
            return labeldeviceNo1.Text.Contains(Wifiname) ? 1 : 2;
        }

        /// <summary>
        /// 取测试行并设为当前行：按 msgid 找，msgid 为空时取当前行
        /// </summary>
        private DataGridViewRow testRowOf(int slot, string msgid)
        {
            // Slot 1 selects dtGridView1 and any other value selects dtGridView2, together with
            // the matching column names msgid/testvalue or msgid2/testvalue2.
            DataGridView grid = slot == 1 ? this.dtGridView1 : this.dtGridView2;
            // An empty msgid takes the grid's CurrentRow, which is null when the grid has none.
            // Otherwise the first row whose msgid cell text equals msgid is taken, and
            // Value?.ToString() lets empty cells compare as null instead of throwing.
            DataGridViewRow row = msgid == "" ? grid.CurrentRow
                : grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells[slot == 1 ? "msgid" : "msgid2"].Value?.ToString() == msgid);
            // If no row matched, row is null and this line throws NullReferenceException, so
            // callers must pass a message ID present in that grid. Making the value cell current
            // also makes this row CurrentRow for later lookups with an empty msgid.
            grid.CurrentCell = row.Cells[slot == 1 ? "testvalue" : "testvalue2"];
            return row;
        }

        private DataGridViewCellStyle testStyle(int slot, Color color)
        {
            // Each call builds a new style and a new bold Font from the grid's font, so a step's
            // green and red styles are separate objects. Example: testStyle(2, Color.Red) gives
            // red bold text in dtGridView2's font family and size.
            return new DataGridViewCellStyle { ForeColor = color, Font = new Font((slot == 1 ? this.dtGridView1 : this.dtGridView2).Font, FontStyle.Bold) };
        }

        /// <summary>
        /// 麦克风和喇叭测试（msgid 31）
        /// </summary>
        private void playvideo(string deviceIP)
        {
            int slot = testSlotOf(deviceIP);
            // C# evaluates arguments left to right, so testRowOf has already moved the current
            // cell to row 31 before doMicSpeakerTest1 starts.
            if (slot == 1) doMicSpeakerTest1(testRowOf(1, "31"), testStyle(1, Color.Green), testStyle(1, Color.Red));
            else doMicSpeakerTest2(testRowOf(2, "31"), testStyle(2, Color.Green), testStyle(2, Color.Red));
        }

        /// <summary>
        /// 按键测试（msgid 32）
        /// </summary>
        private void ShowPlay2(string deviceIP)
        {
            int slot = testSlotOf(deviceIP);
            // The message ID 32 is passed twice: once to find the row and once into the key
            // prompt's command, where it becomes ListenValue.
            if (slot == 1) doPressKeyTest1(testRowOf(1, "32"), testStyle(1, Color.Green), testStyle(1, Color.Red), "32", deviceIP);
            else doPressKeyTest2(testRowOf(2, "32"), testStyle(2, Color.Green), testStyle(2, Color.Red), "32", deviceIP);
        }

        /// <summary>
        /// 开启红外灯测试（msgid 33）
        /// </summary>
        private void ShowPlay3(string deviceIP)
        {
            // On either unit the light is switched off after the answer: unit 1 does it in
            // pinfoirooncallback1, and unit 2 through showCheckForm2 with lightoff true.
            int slot = testSlotOf(deviceIP);
            if (slot == 1) doInfraredOnTest1(testRowOf(1, "33"), testStyle(1, Color.Green), testStyle(1, Color.Red));
            else doInfraredOnTest2(testRowOf(2, "33"), testStyle(2, Color.Green), testStyle(2, Color.Red));
        }

        /// <summary>
        /// 关闭红外灯测试（msgid 34）
        /// </summary>
        private void ShowPlay4(string deviceIP)
        {
            // This is the off check for message ID 34. Neither unit's version changes the light
            // after the answer.
            int slot = testSlotOf(deviceIP);
            if (slot == 1) doInfraredOffTest1(testRowOf(1, "34"), testStyle(1, Color.Green), testStyle(1, Color.Red));
            else doInfraredOffTest2(testRowOf(2, "34"), testStyle(2, Color.Green), testStyle(2, Color.Red));
        }

        /// <summary>
        /// Led灯测试（msgid 35）
        /// </summary>
        private void ShowPlay5(string deviceIP)
        {
            // This is the LED check for message ID 35. The second unit reuses showCheckForm2 with
            // lightoff false.
            int slot = testSlotOf(deviceIP);
            if (slot == 1) doLedTest1(testRowOf(1, "35"), testStyle(1, Color.Green), testStyle(1, Color.Red));
            else doLedTest2(testRowOf(2, "35"), testStyle(2, Color.Green), testStyle(2, Color.Red));
        }

        /// <summary>
        /// 摄像头已切换：刷新视频流后人工确认画面（msgid 51-58，当前行）
        /// </summary>
        private void ShowSwitchText(string deviceIP)
        {
            // An empty message ID makes testRowOf use the grid's current row. This step therefore
            // acts on whichever row is current in that unit's grid when it is called.
            int slot = testSlotOf(deviceIP);
            if (slot == 1) doVideoTest1(testRowOf(1, ""), testStyle(1, Color.Green), testStyle(1, Color.Red));
            else doVideoTest2(testRowOf(2, ""), testStyle(2, Color.Green), testStyle(2, Color.Red));
        }

        /// <summary>
        /// 同一个摄像头：直接人工确认画面（msgid 51-58，当前行）
        /// </summary>
        private void ShowSwitchText2(string deviceIP)
        {
            // Same row lookup as ShowSwitchText, but the stream is not refreshed before the
            // prompt.
            int slot = testSlotOf(deviceIP);
            if (slot == 1) doVideoConfirm1(testRowOf(1, ""), testStyle(1, Color.Green), testStyle(1, Color.Red));
            else doVideoConfirm2(testRowOf(2, ""), testStyle(2, Color.Green), testStyle(2, Color.Red));
        }

        /// <summary>
        /// 2号机器的人工确认框：放进 splitContainer3，通过或失败后继续下一项
        /// </summary>
        private void showCheckForm2(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror, string cmdName, string question, bool lightoff)
        {
            // This is the shared body of the second unit's infrared and LED steps. cmdName and
            // question fill CmdName and Param2, and every other field matches the first unit's
            // yes/no prompts.
            SolutionCmdModel cmd = new SolutionCmdModel()
            {
                Id = 0,
                CmdName = cmdName,
                TestMethod = 2,
                TestMode = null,
                CmdAttr = 2,
                ImgSrc = null,
                ListenKey = "15",
                ListenValue = "15",
                OrderSort = 1,
                Param1 = "",
                Param2 = question,
                ReturnKey = "",
                ReturnValue = "",
                SendCmd = "",
            };
            row.Cells["testOK2"].Value = "正在测试";

            // Uses the same field as doMicSpeakerTest2, so a visible second-unit microphone prompt
            // is closed here too.
            if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible) { productRecodingSoundCheckMicform2.Close(); }

            this.RestoreParentForm();
            this.hidePanel2ctr();
            productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", this.labeldeviceNo2.Text, cmd);
            productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
            productRecodingSoundCheckMicform2.TopLevel = false;
            productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
            productRecodingSoundCheckMicform2.Location = new Point(0, 0);
            this.splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
            productRecodingSoundCheckMicform2.Size = this.splitContainer3.Panel1.ClientSize;
            productRecodingSoundCheckMicform2.notshowtimer();
            // pinfocallback2 captures lightoff along with the row and the two styles.
            productRecodingSoundCheckMicform2.SetCallback(pinfocallback2);
            productRecodingSoundCheckMicform2.Show();

            // Any FormResult other than OK or No returns early. In that case the light is not
            // switched off and doManualtest2 is not called.
            void pinfocallback2(string result)
            {
                if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                {
                    row.Cells["testOK2"].Value = "通过";
                    row.Cells["testOK2"].Style = style;
                }
                else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                {
                    row.Cells["testOK2"].Value = "失败";
                    row.Cells["testOK2"].Style = stylerror;
                }
                else
                {
                    return;
                }
                // lightoff is true only when called from doInfraredOnTest2. Only that step
                // switches testip2's light off, after either answer.
                if (lightoff)
                {
                    closelight(testip2);
                }
                // Advances after both pass and fail, and after the optional closelight call.
                doManualtest2();
            }
        }

        /// <summary>
        /// Passes lightoff true, matching the first unit's infrared-on callback, which switches the
        /// light off after either answer.
        /// </summary>
        private void doInfraredOnTest2(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            showCheckForm2(row, style, stylerror, "开启红外灯测试", "红外灯开启后是否有明显效果？", true);
        }

        /// <summary>
        /// Passes lightoff false, so the light is left as it is after the answer.
        /// </summary>
        private void doInfraredOffTest2(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            showCheckForm2(row, style, stylerror, "开启红外灯测试", "红外灯关闭后是否有明显效果？", false);
        }

        private void doLedTest2(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            showCheckForm2(row, style, stylerror, "Led灯测试", "是否有看到Led灯在闪烁？", false);
        }

        /// <summary>
        /// 按键测试（2号机器）
        /// </summary>
        private void doPressKeyTest2(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror, string msgid, string deviceIP)
        {
            // Same flow as doPressKeyTest1 but with testOK2, testvalue2, presskeycount2,
            // ProducKeyform2 and splitContainer3.
            row.Cells["testOK2"].Value = "正在测试";
            SolutionCmdModel cmd = new SolutionCmdModel()
            {
                Id = 0,
                CmdName = "按键测试",
                TestMethod = 2,
                TestMode = null,
                CmdAttr = 2,
                ImgSrc = null,
                ListenKey = "msg_id",
                ListenValue = msgid,
                OrderSort = 1,
                Param1 = "",
                Param2 = "按键测试",
                ReturnKey = "info",
                ReturnValue = "",
                SendCmd = this.presskeycount2 + "",
            };

            if (ProducKeyform2 != null && ProducKeyform2.Visible) { ProducKeyform2.Close(); }

            this.RestoreParentForm();
            this.hidePanel2ctr();
            // The prompt receives the deviceIP passed in, which ShowPlay2 has already matched to
            // this unit.
            ProducKeyform2 = new ProducKeyON("2", deviceIP, cmd);
            ProducKeyform2.FormBorderStyle = FormBorderStyle.None;
            ProducKeyform2.TopLevel = false;
            ProducKeyform2.Dock = DockStyle.Fill;
            ProducKeyform2.Location = new Point(0, 0);
            this.splitContainer3.Panel1.Controls.Add(ProducKeyform2);
            ProducKeyform2.Size = this.splitContainer3.Panel1.ClientSize;
            ProducKeyform2.SetCallback(pinfokeycallback2);
            ProducKeyform2.Show();

            void pinfokeycallback2(string result)
            {
                if (ProducKeyform2.FormResult == DialogResult.OK)
                {
                    if (result != "close")
                    {
                        row.Cells["testvalue2"].Value = result;
                    }
                    row.Cells["testOK2"].Value = "通过";
                    row.Cells["testOK2"].Style = style;
                    doManualtest2();
                }
                else if (ProducKeyform2.FormResult == DialogResult.No)
                {
                    if (result != "close")
                    {
                        row.Cells["testvalue2"].Value = result;
                    }
                    row.Cells["testOK2"].Value = "失败";
                    row.Cells["testOK2"].Style = stylerror;
                    doManualtest2();
                }
            }
        }

        /// <summary>
        /// 刷新视频流并人工确认画面（2号机器）
        /// </summary>
        private async void doVideoTest2(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            // The current cell is not set here. When the step is reached through ShowSwitchText,
            // testRowOf has already made this row's testvalue2 cell current.
            row.Selected = true;
            this.hidePanel2ctr();
            // The await keeps the confirmation prompt from appearing until showRTSPvideo2 finishes
            // for testip2. The rtspmodel field is the same one the first unit's refresh uses.
            await showRTSPvideo2(this.testip2, this.rtspmodel);
            // If the awaited refresh throws, this prompt is never shown. Because the method is
            // async void, the exception does not reach ShowSwitchText.
            showVideoConfirm2(row, style, stylerror, "正在刷新视频流，请确认视频画面是否显示正常？");
        }

        /// <summary>
        /// 人工确认视频画面（2号机器）
        /// </summary>
        private void doVideoConfirm2(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror)
        {
            row.Selected = true;
            this.hidePanel2ctr();
            // Skips the stream refresh and goes straight to the shared prompt builder.
            showVideoConfirm2(row, style, stylerror, "请确认视频画面是否显示正常？");
        }

        /// <summary>
        /// Builds the second unit's video prompt for both doVideoTest2 and doVideoConfirm2. The
        /// question text is the only difference between the two.
        /// </summary>
        private void showVideoConfirm2(DataGridViewRow row, DataGridViewCellStyle style, DataGridViewCellStyle stylerror, string question)
        {
            // A new prompt replaces productFrmManualTest2 without closing an earlier one, and the
            // callback reads whatever the field holds when it runs.
            productFrmManualTest2 = new ProductFrmManualTest(question, "", null);
            productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
            productFrmManualTest2.TopLevel = false;
            productFrmManualTest2.Dock = DockStyle.Fill;
            productFrmManualTest2.Location = new Point(0, 0);
            this.splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
            productFrmManualTest2.Size = this.splitContainer3.Panel1.ClientSize;
            // The callback captures row from the caller, so it writes to the row that was current
            // when the step began.
            productFrmManualTest2.SetCallback(pinfovideocallback2);
            productFrmManualTest2.Show();

            void pinfovideocallback2(string result)
            {
                if (productFrmManualTest2.FormResult == DialogResult.OK)
                {
                    row.Cells["testOK2"].Value = "通过";
                    row.Cells["testOK2"].Style = style;
                    doManualtest2();
                }
                else if (productFrmManualTest2.FormResult == DialogResult.No)
                {
                    row.Cells["testOK2"].Value = "失败";
                    row.Cells["testOK2"].Style = stylerror;
                    doManualtest2();
                }
            }
        }
    }
}
