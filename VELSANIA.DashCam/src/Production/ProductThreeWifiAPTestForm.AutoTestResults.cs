/*
 * Routes one test result reported by a device to the matching row of one of three test panels and
 * records a pass or fail mark for it. The device address is turned into a key from its last two
 * octets, and LabelHasCode picks the panel whose device label holds that key as a whole token. In
 * that panel's grid, the first row whose message-id cell equals msgid receives the cleaned value.
 * Some ids are judged at once. Ids 31 to 35 and 51 to 58 instead embed an operator prompt in the
 * panel's split container, and its callback writes the verdict and calls that panel's doManualtest
 * method to go on. Last, the raw info and the key are passed to every open form that implements
 * IMessageReceiver.
 */
using VELSANIA.DashCam.Comm;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.SS.Formula.Functions;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.UsbTest;
using SimpleWifi;
using System;
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Media;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static NPOI.HSSF.Util.HSSFColor;
using Application = System.Windows.Forms.Application;
using Control = System.Windows.Forms.Control;
using Timer = System.Windows.Forms.Timer;
using LibVLCSharp.WinForms;
using LibVLCSharp.Shared;
using Microsoft.Extensions.DependencyInjection;


namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAPTestForm : Form, IMessageReceiver
    {



        /// <summary>
        /// Takes the reporting device's dotted address, the message id of the result and the result
        /// text. The value cell and the immediately judged marks are written on the calling thread.
        /// Every prompt, the version comparison and the final selection run through Invoke, which
        /// waits until the UI thread has run them. The "Not support" branch instead queues its work
        /// with BeginInvoke and does not wait. Nothing is returned; the outcome is the grid state,
        /// the shared version text box and the forwarded message.
        /// </summary>
        private void showautotestResult(string deviceIP, string msgid, string info)
        {
            // Stays empty when the address does not split into exactly four parts. In that case
            // nothing is logged, and the three label checks and the forwarding at the end still
            // run with the empty key.
            string testip = "";
            // Split on "." keeps empty parts, so an address with a doubled dot such as "1..2.3"
            // still has four parts; its empty third part then fails to parse below.
            string[] iptest = deviceIP.Split(".");
            // Only four dotted parts are accepted, so a short text such as "169.101" or an address
            // with more parts keeps the empty key.
            if (iptest.Count() == 4)
            {
                try
                {
                    int dd = int.Parse(iptest[2]); int dd2 = int.Parse(iptest[3]);
                    testip = dd.ToString() + "_" + dd2.ToString();
                }
                catch (Exception ex)
                {
                    // A part that cannot be parsed ends the method here, so no grid is touched and
                    // no form receives the message. An address with the wrong number of parts does
                    // not stop the method this way.
                    Serilog.Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                    return;
                }
            }


            // The panels are checked in the order 1, 2, 3 for the whole key inside the label text.
            // The first label that holds the key takes the message, and the other panels are
            // not checked.
            if (LabelHasCode(labeldeviceNo1.Text, testip))
            {
                // Rows are scanned in grid order and the msgid cell is compared as text, so a row
                // whose cell is null never matches. Because the loop breaks after the first match,
                // only the first row with this id is updated, and a duplicate id further down
                // keeps its old value.
                foreach (DataGridViewRow row in dtGridView1.Rows)
                {
                    if (row.Cells["msgid"].Value?.ToString() == msgid)
                    {
                        // Each Replace removes every occurrence of its prefix anywhere in the
                        // text, not only at the start, and the steps run in the listed order.
                        // Example: "Version=1.2.3" becomes "1.2.3" and "sigLevel: 23" becomes
                        // "23". Text holding none of these prefixes passes through unchanged.
                        string cleanedValue = info.Replace("Version=", "").Replace("UUID=", "")
                            .Replace("Gsensor ", "").Replace("sigLevel: ", "").Replace("IMEI: ", "").Replace("ICCID: ", "")
                            .Replace("ModuleMaker: ", "").Replace("ModuleName: ", "").Replace("ModuleVer: ", "");
                        // The cleaned value is written before any judgement, so a failed row or
                        // one that is still waiting on the operator still shows what the device
                        // sent.
                        row.Cells["testvalue"].Value = cleanedValue;
                        // Only panel 1 selects the row this early. Panels 2 and 3 select it in
                        // their final Invoke.
                        row.Selected = true;
                        // Both styles are built fresh for each match. The prompt callbacks below
                        // capture them and apply them later, when the operator answers.
                        var style = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView1.Font, FontStyle.Bold)
                        };
                        var stylerror = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView1.Font, FontStyle.Bold)
                        };
                        // An empty cleaned value is judged first and fails every id, including the
                        // manual ones, so no prompt opens for an empty report. Example: info
                        // "Version=" cleans to "" and fails here. For id 2, the version check in
                        // the final Invoke leaves this mark failed in every case.
                        if (cleanedValue == "")
                        {
                            row.Cells["testOK"].Value = "失败";
                            row.Cells["testOK"].Style = stylerror;
                        }
                        else
                        if (msgid == "8")//GPS
                        {
                            if (Tools.FHCheckGPSisOK(cleanedValue))
                            {
                                row.Cells["testOK"].Value = "通过";
                                row.Cells["testOK"].Style = style;
                            }
                            else
                            {
                                row.Cells["testOK"].Value = "失败";
                                row.Cells["testOK"].Style = stylerror;
                            }
                        }
                        else if (msgid == "18")
                        {
                            // Id 18 fails only on the exact text "0". Any other non-empty text,
                            // including "00" or " 0", passes.
                            if (cleanedValue == "0")
                            {
                                row.Cells["testOK"].Value = "失败";
                                row.Cells["testOK"].Style = stylerror;
                            }
                            else
                            {
                                row.Cells["testOK"].Value = "通过";
                                row.Cells["testOK"].Style = style;
                            }
                        }
                        else if (msgid == "31")//麦克风喇叭测试
                        {
                            // The prompt is built inside Invoke so the embedded form is created on
                            // the UI thread. The calling thread waits only until the form is
                            // shown, not until the operator answers.
                            this.Invoke(new Action(() =>
                            {
                                // This command model only configures the prompt form. Its fields
                                // are passed as set here to ProductRecodingSoundCheckMic, with
                                // Param2 holding the question text for the operator.
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "麦克风和喇叭测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"请对讲，然后听机器是否有播放你的对讲声音？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                // The row is marked as in progress before the form opens. It keeps
                                // that mark until the callback receives OK or No.
                                row.Cells["testOK"].Value = "正在测试";
                                // A visible earlier prompt on this panel is closed before the
                                // field points at the new form. A hidden one is left as it is.
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }

                                // RestoreParentForm and hidePanel1ctr run before the new prompt is
                                // added, so the panel is prepared before the form docks into
                                // splitContainer2.Panel1.
                                this.RestoreParentForm();
                                hidePanel1ctr();
                                // This check form receives the full label text of device 1. The
                                // key check form receives the device IP instead.
                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo1.Text, manualTest);
                                productRecodingSoundCheckMicform1.setlabdescfont();
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                // TopLevel must be false before the form is added to a control's
                                // Controls collection, because WinForms refuses to parent a
                                // top-level form. Together with no border and fill docking, this
                                // makes the prompt cover the whole panel.
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                // Size is copied from the panel's client area after the form is
                                // added. Fill docking also keeps the form sized to the panel
                                // later.
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
                                productRecodingSoundCheckMicform1.notshowtimer();
                                // The callback reads FormResult through the field rather than
                                // through its argument, so it sees whichever form the field holds
                                // when it fires. Only OK and No write a verdict and call
                                // doManualtest1. Any other result leaves the row marked as in
                                // progress, and the manual sequence does not go on from here.
                                productRecodingSoundCheckMicform1.SetCallback(result =>
                                {
                                    if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest1();

                                    }
                                    else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest1();

                                    }
                                });
                                // Show returns at once because the form is embedded and not modal.
                                // The rest of showautotestResult therefore goes on, including the
                                // final Invoke and the forwarding, while the operator is still
                                // answering.
                                productRecodingSoundCheckMicform1.Show();

                            }));

                        }
                        else if (msgid == "32")
                        {
                            // Id 32 opens the key test form instead of the sound-check form. This
                            // branch does not call notshowtimer or setlabdescfont. The in-progress
                            // mark is written before the model is built.
                            this.Invoke(new Action(() =>
                            {

                                // This marks the matched row as in progress; the outcome below
                                // is written to the same row.
                                row.Cells["testOK"].Value = "正在测试";
                                // ListenValue is the incoming msgid, that is "32". SendCmd is
                                // presskeycount1 turned into text, read when this Invoke runs, so
                                // a count of 3 becomes "3".
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "按键测试",
                                    TestMethod = 2, // 人工测试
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
                                    SendCmd = presskeycount1 + "",//次数
                                };
                                // A visible earlier key form for panel 1 is closed before the
                                // field is replaced. The sound-check form, if open, is not closed
                                // here.
                                if (ProducKeyform1 != null && ProducKeyform1.Visible)
                                {
                                    ProducKeyform1.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel1ctr();
                                // The key form is given the device IP, the sender its socket pushes
                                // carry.
                                ProducKeyform1 = new ProducKeyON("2", deviceIP, manualTest);
                                ProducKeyform1.FormBorderStyle = FormBorderStyle.None;
                                ProducKeyform1.TopLevel = false;
                                ProducKeyform1.Dock = DockStyle.Fill;
                                ProducKeyform1.Location = new Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(ProducKeyform1);
                                ProducKeyform1.Size = splitContainer2.Panel1.ClientSize;
                                // As with the sound prompt, only OK and No record a verdict and
                                // call doManualtest1. The result is read through ProducKeyform1 at
                                // the moment the callback runs.
                                ProducKeyform1.SetCallback(result =>
                                {
                                    if (ProducKeyform1.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest1();

                                    }
                                    else if (ProducKeyform1.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest1();
                                    }
                                });
                                // As with the other prompts, showing the key form does not block,
                                // so the final Invoke below runs while the key test is still open.
                                ProducKeyform1.Show();

                            }));

                        }
                        else if (msgid == "33")//红外灯测试
                        {
                            // Id 33 reuses the sound-check form and its field from id 31 with a
                            // different question. A visible prompt left by 31, 34 or 35 on this
                            // panel is therefore closed first. This branch does not call
                            // setlabdescfont.
                            this.Invoke(new Action(() =>
                            {
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "开启红外灯测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"红外灯开启后是否有明显效果？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                // The in-progress mark is set inside the Invoke, after the model
                                // is built and before the old prompt is closed.
                                row.Cells["testOK"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel1ctr();
                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo1.Text, manualTest);
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
                                productRecodingSoundCheckMicform1.notshowtimer();
                                // OK writes the pass mark and No writes the fail mark, each with
                                // the captured styles, and both then continue with doManualtest1.
                                productRecodingSoundCheckMicform1.SetCallback(result =>
                                {
                                    if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest1();

                                    }
                                    else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest1();

                                    }
                                });
                                productRecodingSoundCheckMicform1.Show();

                            }));

                        }
                        else if (msgid == "34")//红外灯测试
                        {
                            // Id 34 has the same command name as id 33 and differs only in the
                            // question in Param2. Both share productRecodingSoundCheckMicform1, so
                            // either one replaces the other's visible prompt.
                            this.Invoke(new Action(() =>
                            {
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "开启红外灯测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"红外灯关闭后是否有明显效果？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                row.Cells["testOK"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel1ctr();
                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo1.Text, manualTest);
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
                                productRecodingSoundCheckMicform1.notshowtimer();
                                // The verdict handling matches ids 31 and 33: only OK and No end
                                // this step of the manual sequence.
                                productRecodingSoundCheckMicform1.SetCallback(result =>
                                {
                                    if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest1();

                                    }
                                    else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest1();

                                    }
                                });
                                productRecodingSoundCheckMicform1.Show();

                            }));

                        }
                        else if (msgid == "35")//led灯测试
                        {
                            // Id 35 follows the same flow with its own command name and question.
                            // It also docks into splitContainer2.Panel1 and shares the sound-check
                            // field.
                            this.Invoke(new Action(() =>
                            {
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "Ledd灯测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"是否有看到Led灯在闪烁？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                row.Cells["testOK"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel1ctr();
                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo1.Text, manualTest);
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
                                productRecodingSoundCheckMicform1.notshowtimer();
                                // After either answer, doManualtest1 decides what follows. This
                                // code does not count or stop the sequence itself.
                                productRecodingSoundCheckMicform1.SetCallback(result =>
                                {
                                    if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest1();

                                    }
                                    else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest1();

                                    }
                                });
                                productRecodingSoundCheckMicform1.Show();

                            }));

                        }
                        else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58")
                        {
                            // Ids 51 to 58 branch on text inside the cleaned value, checked in the
                            // order "Camera Switch", "Same Camera", "Not support", and the first
                            // match wins. Text containing none of them writes no mark, so the row
                            // keeps whatever testOK value it had before.
                            if (cleanedValue.Contains("Camera Switch"))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    row.Selected = true;
                                    dtGridView1.CurrentCell = row.Cells["testvalue"];
                                    // The video is shown with the testip1 field and rtspmodel, not
                                    // with the local key built above, before the operator is asked
                                    // about the picture.
                                    showRTSPvideo(testip1, rtspmodel);
                                    hidePanel1ctr();
                                    // This prompt takes only the question text, with an empty
                                    // second argument and a null command model, unlike the sound
                                    // and key prompts. The productFrmManualTest1 field is replaced
                                    // without closing an earlier instance.
                                    productFrmManualTest1 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest1.setlabdescfont();
                                    productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest1.TopLevel = false;
                                    productFrmManualTest1.Dock = DockStyle.Fill;
                                    productFrmManualTest1.Location = new Point(0, 0);
                                    splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                                    productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;
                                    // The verdict is written only for OK or No, and either answer
                                    // continues the sequence through doManualtest1.
                                    productFrmManualTest1.SetCallback(result =>
                                    {
                                        if (productFrmManualTest1.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK"].Value = "通过";
                                            row.Cells["testOK"].Style = style;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest1();

                                        }
                                        else if (productFrmManualTest1.FormResult == DialogResult.No)
                                        {
                                            row.Cells["testOK"].Value = "失败";
                                            row.Cells["testOK"].Style = stylerror;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest1();

                                        }
                                    });
                                    productFrmManualTest1.Show();
                                }));

                            }
                            else if (cleanedValue.Contains("Same Camera"))
                            {
                                // For "Same Camera" showRTSPvideo is not called and setlabdescfont
                                // is not applied. Only the selection, the panel preparation and
                                // the prompt are done.
                                this.Invoke(new Action(() =>
                                {
                                    row.Selected = true;
                                    dtGridView1.CurrentCell = row.Cells["testvalue"];
                                    hidePanel1ctr();
                                    productFrmManualTest1 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest1.TopLevel = false;
                                    productFrmManualTest1.Dock = DockStyle.Fill;
                                    productFrmManualTest1.Location = new Point(0, 0);
                                    splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                                    productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;
                                    // Handled like the "Camera Switch" prompt: only OK and No
                                    // write a mark and move on.
                                    productFrmManualTest1.SetCallback(result =>
                                    {
                                        if (productFrmManualTest1.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK"].Value = "通过";
                                            row.Cells["testOK"].Style = style;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest1();

                                        }
                                        else if (productFrmManualTest1.FormResult == DialogResult.No)
                                        {
                                            row.Cells["testOK"].Value = "失败";
                                            row.Cells["testOK"].Style = stylerror;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest1();

                                        }
                                    });
                                    productFrmManualTest1.Show();
                                }));
                            }
                            else if (cleanedValue.Contains("Not support"))
                            {
                                // The handle check keeps BeginInvoke from throwing when the window
                                // does not exist. If there is no handle, nothing is written and
                                // the manual sequence does not go on from this result.
                                if (IsHandleCreated)
                                {
                                    // BeginInvoke queues the async delegate and returns at once,
                                    // so this branch does not wait for the UI thread as the others
                                    // do. Inside, the fail mark is written first. The 100 ms await
                                    // then yields the UI thread before doManualtest1 runs, so the
                                    // grid can repaint the mark before the next test starts.
                                    BeginInvoke(new MethodInvoker(async () =>
                                    {
                                        row.Selected = true;
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        // 推荐使用Task.Delay来避免UI线程阻塞
                                        await Task.Delay(100);
                                        doManualtest1();
                                    }));
                                }

                            }

                        }
                        else//进行刷新界面
                        {
                            // Every other id with a non-empty value passes without its content
                            // being checked. Id 2 also passes here first and is rechecked in the
                            // final Invoke.
                            row.Cells["testOK"].Value = "通过";
                            row.Cells["testOK"].Style = style;

                        }
                        // This Invoke runs after the branch above for every matched id, including
                        // manual ones whose prompts are still open, and the calling thread waits
                        // for it.
                        this.Invoke(new Action(() =>
                        {
                            // textBoxVersion is shared by all three panels, so the first version
                            // reported by any device becomes the reference. Example: panel 1
                            // reports "1.2.3" while the box is empty, so the box takes it and the
                            // row keeps its pass. A later "1.2.4" from panel 2 then fails, and
                            // "1.2.3" from panel 3 passes.
                            if (msgid == "2")//版本号
                            {
                                if (textBoxVersion.Text == "")
                                    textBoxVersion.Text = cleanedValue;
                                else
                                if (textBoxVersion.Text == cleanedValue)
                                {
                                    row.Cells["testOK"].Value = "通过";
                                    row.Cells["testOK"].Style = style;
                                }
                                else
                                {
                                    row.Cells["testOK"].Value = "失败";
                                    row.Cells["testOK"].Style = stylerror;
                                }

                            }
                            // Moving CurrentCell to the value cell brings the row into view. On
                            // panel 1 the row is selected only inside this check.
                            if (dtGridView1.Columns.Contains("testvalue"))
                            {
                                dtGridView1.CurrentCell = row.Cells["testvalue"];
                                row.Selected = true;
                            }
                        }));
                        // Leaving after the first match stops a later row with the same id from
                        // being overwritten or opening a second prompt.
                        break;
                    }
                }
            }
            else if (LabelHasCode(labeldeviceNo2.Text, testip))
            {

                // Panel 2 is reached only when panel 1's label lacks the key. Its grid is
                // dtGridView2, its columns carry the suffix 2, its prompts dock into
                // splitContainer3.Panel1, and its verdicts continue through doManualtest2.
                foreach (DataGridViewRow row in dtGridView2.Rows)
                {
                    if (row.Cells["msgid2"].Value?.ToString() == msgid)
                    {
                        // The prefixes are stripped as for panel 1 and the value is written before
                        // judgement. Unlike panel 1, the row is not selected until the final
                        // Invoke.
                        string cleanedValue = info.Replace("Version=", "").Replace("UUID=", "")
                            .Replace("Gsensor ", "").Replace("sigLevel: ", "").Replace("IMEI: ", "").Replace("ICCID: ", "")
                            .Replace("ModuleMaker: ", "").Replace("ModuleName: ", "").Replace("ModuleVer: ", "");
                        row.Cells["testvalue2"].Value = cleanedValue;
                        var style = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView2.Font, FontStyle.Bold)
                        };
                        var stylerror = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView2.Font, FontStyle.Bold)
                        };
                        // Empty text fails every id on this panel too, so no prompt opens for an
                        // empty report.
                        if (cleanedValue == "")
                        {
                            row.Cells["testOK2"].Value = "失败";
                            row.Cells["testOK2"].Style = stylerror;
                        }
                        else
                        if (msgid == "8")//GPS
                        {
                            // The GPS verdict again rests only on the result of
                            // Tools.FHCheckGPSisOK.
                            if (Tools.FHCheckGPSisOK(cleanedValue))
                            {
                                row.Cells["testOK2"].Value = "通过";
                                row.Cells["testOK2"].Style = style;
                            }
                            else
                            {
                                row.Cells["testOK2"].Value = "失败";
                                row.Cells["testOK2"].Style = stylerror;
                            }
                        }
                        else if (msgid == "18")
                        {
                            // As on panel 1, only the exact text "0" fails id 18.
                            if (cleanedValue == "0")
                            {
                                row.Cells["testOK2"].Value = "失败";
                                row.Cells["testOK2"].Style = stylerror;
                            }
                            else
                            {
                                row.Cells["testOK2"].Value = "通过";
                                row.Cells["testOK2"].Style = style;
                            }
                        }
                        else if (msgid == "31")//麦克风喇叭测试
                        {
                            // Id 31 on panel 2 passes the whole labeldeviceNo2.Text to the
                            // sound-check form and keeps the form in
                            // productRecodingSoundCheckMicform2. The form is embedded through
                            // hidePanel2ctr and splitContainer3.
                            this.Invoke(new Action(() =>
                            {
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "麦克风和喇叭测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"请对讲，然后听机器是否有播放你的对讲声音？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                row.Cells["testOK2"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel2ctr();
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo2.Text, manualTest);
                                productRecodingSoundCheckMicform2.setlabdescfont();
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
                                productRecodingSoundCheckMicform2.notshowtimer();
                                // Only OK and No end the test and call doManualtest2. Any other
                                // result leaves the row marked as in progress.
                                productRecodingSoundCheckMicform2.SetCallback(result =>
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
                                });
                                // The prompt is shown without blocking, so the method goes on to
                                // the final Invoke and the forwarding while the operator decides.
                                productRecodingSoundCheckMicform2.Show();

                            }));


                        }
                        else if (msgid == "32")
                        {
                            // Id 32 on panel 2 uses ProducKeyform2, and SendCmd takes
                            // presskeycount2, the count kept for this panel, as text. The
                            // in-progress mark is written before the model is built.
                            this.Invoke(new Action(() =>
                            {

                                row.Cells["testOK2"].Value = "正在测试";
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "按键测试",
                                    TestMethod = 2, // 人工测试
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
                                    SendCmd = presskeycount2 + "",//次数
                                };
                                if (ProducKeyform2 != null && ProducKeyform2.Visible)
                                {
                                    ProducKeyform2.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel2ctr();
                                // The key form receives the device IP, as in panel 1.
                                ProducKeyform2 = new ProducKeyON("2", deviceIP, manualTest);
                                ProducKeyform2.FormBorderStyle = FormBorderStyle.None;
                                ProducKeyform2.TopLevel = false;
                                ProducKeyform2.Dock = DockStyle.Fill;
                                ProducKeyform2.Location = new Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(ProducKeyform2);
                                ProducKeyform2.Size = splitContainer3.Panel1.ClientSize;
                                // The key result is read through ProducKeyform2 when the callback
                                // fires. OK and No write the mark and call doManualtest2.
                                ProducKeyform2.SetCallback(result =>
                                {
                                    if (ProducKeyform2.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK2"].Value = "通过";
                                        row.Cells["testOK2"].Style = style;
                                        doManualtest2();

                                    }
                                    else if (ProducKeyform2.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        doManualtest2();
                                    }
                                });
                                ProducKeyform2.Show();

                            }));

                        }
                        else if (msgid == "33")//红外灯测试
                        {
                            // Id 33 on panel 2 shares productRecodingSoundCheckMicform2 with ids
                            // 31, 34 and 35, so any visible one of them is closed first.
                            this.Invoke(new Action(() =>
                            {
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "开启红外灯测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"红外灯开启后是否有明显效果？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                row.Cells["testOK2"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel2ctr();
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo2.Text, manualTest);
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
                                productRecodingSoundCheckMicform2.notshowtimer();
                                // OK or No from the infrared prompt writes the testOK2 mark and
                                // continues with doManualtest2.
                                productRecodingSoundCheckMicform2.SetCallback(result =>
                                {
                                    if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK2"].Value = "通过";
                                        row.Cells["testOK2"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest2();

                                    }
                                    else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest2();

                                    }
                                });
                                productRecodingSoundCheckMicform2.Show();

                            }));

                        }
                        else if (msgid == "34")//红外灯测试
                        {
                            // Id 34 differs from id 33 only in its question text. Both use the
                            // same model fields and the same form field.
                            this.Invoke(new Action(() =>
                            {
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "开启红外灯测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"红外灯关闭后是否有明显效果？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                row.Cells["testOK2"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel2ctr();
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo2.Text, manualTest);
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
                                productRecodingSoundCheckMicform2.notshowtimer();
                                productRecodingSoundCheckMicform2.SetCallback(result =>
                                {
                                    if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK2"].Value = "通过";
                                        row.Cells["testOK2"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest2();

                                    }
                                    else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest2();

                                    }
                                });
                                productRecodingSoundCheckMicform2.Show();

                            }));

                        }
                        else if (msgid == "35")//led灯测试
                        {
                            // Id 35 on panel 2 follows the same embedding steps, with its own
                            // command name and question.
                            this.Invoke(new Action(() =>
                            {
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "Ledd灯测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"是否有看到Led灯在闪烁？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                row.Cells["testOK2"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel2ctr();
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo2.Text, manualTest);
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
                                productRecodingSoundCheckMicform2.notshowtimer();
                                // Both answers continue the panel 2 sequence, so a failed LED
                                // check does not stop later tests.
                                productRecodingSoundCheckMicform2.SetCallback(result =>
                                {
                                    if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK2"].Value = "通过";
                                        row.Cells["testOK2"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest2();

                                    }
                                    else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest2();
                                    }
                                });
                                productRecodingSoundCheckMicform2.Show();

                            }));

                        }
                        else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58")
                        {
                            // The camera ids on panel 2 are checked with the same three texts in
                            // the same order. A value matching none of them leaves testOK2
                            // unchanged.
                            if (cleanedValue.Contains("Camera Switch"))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    row.Selected = true;
                                    dtGridView2.CurrentCell = row.Cells["testvalue2"];
                                    // The video is shown with the testip2 field through
                                    // showRTSPvideo2. setlabdescfont is applied after sizing, the
                                    // reverse of panel 1's order.
                                    showRTSPvideo2(testip2, rtspmodel);
                                    hidePanel2ctr();
                                    productFrmManualTest2 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest2.TopLevel = false;
                                    productFrmManualTest2.Dock = DockStyle.Fill;
                                    productFrmManualTest2.Location = new Point(0, 0);
                                    splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                                    productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;
                                    productFrmManualTest2.setlabdescfont();
                                    // As on panel 1, only OK and No give a verdict, and both
                                    // continue with doManualtest2.
                                    productFrmManualTest2.SetCallback(result =>
                                    {
                                        if (productFrmManualTest2.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK2"].Value = "通过";
                                            row.Cells["testOK2"].Style = style;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest2();

                                        }
                                        else if (productFrmManualTest2.FormResult == DialogResult.No)
                                        {
                                            row.Cells["testOK2"].Value = "失败";
                                            row.Cells["testOK2"].Style = stylerror;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest2();

                                        }
                                    });
                                    productFrmManualTest2.Show();
                                }));

                            }
                            else if (cleanedValue.Contains("Same Camera"))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    // Here hidePanel2ctr runs before CurrentCell moves, and
                                    // showRTSPvideo2 is not called. The operator is only prompted.
                                    row.Selected = true;
                                    hidePanel2ctr();
                                    dtGridView2.CurrentCell = row.Cells["testvalue2"];
                                    productFrmManualTest2 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest2 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest2.TopLevel = false;
                                    productFrmManualTest2.Dock = DockStyle.Fill;
                                    productFrmManualTest2.Location = new Point(0, 0);
                                    splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                                    productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;
                                    productFrmManualTest2.SetCallback(result =>
                                    {
                                        if (productFrmManualTest2.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK2"].Value = "通过";
                                            row.Cells["testOK2"].Style = style;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest2();

                                        }
                                        else if (productFrmManualTest2.FormResult == DialogResult.No)
                                        {
                                            row.Cells["testOK2"].Value = "失败";
                                            row.Cells["testOK2"].Style = stylerror;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest2();

                                        }
                                    });
                                    productFrmManualTest2.Show();
                                }));
                            }
                            else if (cleanedValue.Contains("Not support"))
                            {
                                // Without a window handle nothing is queued. When one exists, the
                                // fail mark is written, the 100 ms await yields the UI thread, and
                                // doManualtest2 follows. Unlike panel 1, the row is not selected
                                // here.
                                if (IsHandleCreated)
                                {
                                    BeginInvoke(new MethodInvoker(async () =>
                                    {
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        // 推荐使用Task.Delay来避免UI线程阻塞
                                        await Task.Delay(100);
                                        doManualtest2();
                                    }));
                                }
                            }
                        }
                        else//进行刷新界面
                        {
                            // Any other id with non-empty text passes on panel 2 without its
                            // content being checked.
                            row.Cells["testOK2"].Value = "通过";
                            row.Cells["testOK2"].Style = style;

                        }
                        // Id 2 is compared against the same shared version box as on panels 1 and
                        // 3. Here the row is selected even when the value column is missing.
                        this.Invoke(new Action(() =>
                        {
                            if (msgid == "2")//版本号
                            {
                                if (textBoxVersion.Text == "")
                                    textBoxVersion.Text = cleanedValue;
                                else
                                if (textBoxVersion.Text == cleanedValue)
                                {
                                    row.Cells["testOK2"].Value = "通过";
                                    row.Cells["testOK2"].Style = style;
                                }
                                else
                                {
                                    row.Cells["testOK2"].Value = "失败";
                                    row.Cells["testOK2"].Style = stylerror;
                                }
                            }
                            if (dtGridView2.Columns.Contains("testvalue2"))
                                dtGridView2.CurrentCell = row.Cells["testvalue2"];
                            row.Selected = true;
                        }));
                        // Stops at the first matching row of dtGridView2, as for panel 1.
                        break;
                    }
                }
            }
            else if (LabelHasCode(labeldeviceNo3.Text, testip))
            {


                // Panel 3 is tried last, when neither earlier label holds the key as a whole
                // token. If its label also lacks the key, no grid changes and only the forwarding
                // below runs.
                foreach (DataGridViewRow row in dtGridView3.Rows)
                {
                    if (row.Cells["msgid3"].Value?.ToString() == msgid)
                    {
                        // The same prefix stripping, written to testvalue3 before any verdict.
                        string cleanedValue = info.Replace("Version=", "").Replace("UUID=", "")
                            .Replace("Gsensor ", "").Replace("sigLevel: ", "").Replace("IMEI: ", "").Replace("ICCID: ", "")
                            .Replace("ModuleMaker: ", "").Replace("ModuleName: ", "").Replace("ModuleVer: ", "");
                        row.Cells["testvalue3"].Value = cleanedValue;
                        var style = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView3.Font, FontStyle.Bold)
                        };
                        var stylerror = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView3.Font, FontStyle.Bold)
                        };
                        // Empty text fails every id on panel 3, and no prompt is opened for it.
                        if (cleanedValue == "")
                        {
                            row.Cells["testOK3"].Value = "失败";
                            row.Cells["testOK3"].Style = stylerror;
                        }
                        else
                        if (msgid == "8")//GPS
                        {
                            // The GPS verdict on panel 3 also rests only on Tools.FHCheckGPSisOK.
                            if (Tools.FHCheckGPSisOK(cleanedValue))
                            {
                                row.Cells["testOK3"].Value = "通过";
                                row.Cells["testOK3"].Style = style;
                            }
                            else
                            {
                                row.Cells["testOK3"].Value = "失败";
                                row.Cells["testOK3"].Style = stylerror;
                            }
                        }
                        else if (msgid == "18")
                        {
                            // As on the other panels, only the exact text "0" fails id 18.
                            if (cleanedValue == "0")
                            {
                                row.Cells["testOK3"].Value = "失败";
                                row.Cells["testOK3"].Style = stylerror;
                            }
                            else
                            {
                                row.Cells["testOK3"].Value = "通过";
                                row.Cells["testOK3"].Style = style;
                            }
                        }
                        else if (msgid == "31")//麦克风喇叭测试
                        {
                            // Id 31 on panel 3 passes labeldeviceNo3.Text to the sound-check form,
                            // keeps it in productRecodingSoundCheckMicform3, and docks it into
                            // splitContainer4.Panel1.
                            this.Invoke(new Action(() =>
                            {
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "麦克风和喇叭测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"请对讲，然后听机器是否有播放你的对讲声音？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                row.Cells["testOK3"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel3ctr();
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo3.Text, manualTest);
                                productRecodingSoundCheckMicform3.setlabdescfont();
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;
                                productRecodingSoundCheckMicform3.notshowtimer();
                                // OK or No writes the testOK3 mark and calls doManualtest3. Other
                                // results leave the row in progress.
                                productRecodingSoundCheckMicform3.SetCallback(result =>
                                {
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest3();

                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest3();

                                    }
                                });
                                // Showing the embedded form does not wait for the operator. The
                                // final Invoke and the forwarding run right after.
                                productRecodingSoundCheckMicform3.Show();

                            }));


                        }
                        else if (msgid == "32")
                        {
                            // Id 32 on panel 3 uses ProducKeyform3 and the device IP. The count
                            // sent is presskeycount3 as text.
                            this.Invoke(new Action(() =>
                            {

                                row.Cells["testOK3"].Value = "正在测试";
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "按键测试",
                                    TestMethod = 2, // 人工测试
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
                                    SendCmd = presskeycount3 + "",//次数
                                };
                                if (ProducKeyform3 != null && ProducKeyform3.Visible)
                                {
                                    ProducKeyform3.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel3ctr();
                                ProducKeyform3 = new ProducKeyON("2", deviceIP, manualTest);
                                ProducKeyform3.FormBorderStyle = FormBorderStyle.None;
                                ProducKeyform3.TopLevel = false;
                                ProducKeyform3.Dock = DockStyle.Fill;
                                ProducKeyform3.Location = new Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(ProducKeyform3);
                                ProducKeyform3.Size = splitContainer4.Panel1.ClientSize;
                                // The result is read through ProducKeyform3 when the callback
                                // runs. OK and No both continue with doManualtest3.
                                ProducKeyform3.SetCallback(result =>
                                {
                                    if (ProducKeyform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        doManualtest3();

                                    }
                                    else if (ProducKeyform3.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        doManualtest3();
                                    }
                                });
                                ProducKeyform3.Show();

                            }));

                        }
                        else if (msgid == "33")//红外灯测试
                        {
                            // Id 33 on panel 3 shares productRecodingSoundCheckMicform3 with ids
                            // 31, 34 and 35, and it skips setlabdescfont.
                            this.Invoke(new Action(() =>
                            {
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "开启红外灯测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"红外灯开启后是否有明显效果？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                row.Cells["testOK3"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel3ctr();
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo3.Text, manualTest);
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;
                                productRecodingSoundCheckMicform3.notshowtimer();
                                // Only OK and No record the infrared verdict and move on.
                                productRecodingSoundCheckMicform3.SetCallback(result =>
                                {
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest3();

                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest3();

                                    }
                                });
                                productRecodingSoundCheckMicform3.Show();

                            }));

                        }
                        else if (msgid == "34")//红外灯测试
                        {
                            // Id 34 on panel 3 differs from id 33 only in its question. It
                            // replaces any visible prompt in the shared field.
                            this.Invoke(new Action(() =>
                            {
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "开启红外灯测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"红外灯关闭后是否有明显效果？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                row.Cells["testOK3"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel3ctr();
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo3.Text, manualTest);
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;
                                productRecodingSoundCheckMicform3.notshowtimer();
                                productRecodingSoundCheckMicform3.SetCallback(result =>
                                {
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest3();

                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest3();

                                    }
                                });
                                productRecodingSoundCheckMicform3.Show();

                            }));

                        }
                        else if (msgid == "35")//led灯测试
                        {
                            // Id 35 on panel 3 follows the same steps and continues through
                            // doManualtest3 after an answer.
                            this.Invoke(new Action(() =>
                            {
                                var manualTest = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "Ledd灯测试",
                                    TestMethod = 2, // 人工测试
                                    TestMode = null,
                                    CmdAttr = 2,
                                    ImgSrc = null,
                                    ListenKey = "15",
                                    ListenValue = "15",
                                    OrderSort = 1,
                                    Param1 = "",
                                    Param2 = $"是否有看到Led灯在闪烁？",
                                    ReturnKey = "",
                                    ReturnValue = "",
                                    SendCmd = ""
                                };
                                row.Cells["testOK3"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }

                                this.RestoreParentForm();
                                hidePanel3ctr();
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo3.Text, manualTest);
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;
                                productRecodingSoundCheckMicform3.notshowtimer();
                                productRecodingSoundCheckMicform3.SetCallback(result =>
                                {
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest3();

                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        // 如果测试次数还没达到总数就进行下一个测试
                                        doManualtest3();

                                    }
                                });
                                productRecodingSoundCheckMicform3.Show();

                            }));

                        }

                        else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58")
                        {
                            // Camera ids on panel 3 branch on the same three texts in the same
                            // order. Other text leaves testOK3 as it was.
                            if (cleanedValue.Contains("Camera Switch"))
                            {
                                this.Invoke(new Action(() =>
                                {

                                    row.Selected = true;
                                    dtGridView3.CurrentCell = row.Cells["testvalue3"];
                                    // The video is shown with the testip3 field through
                                    // showRTSPvideo3 before the prompt appears.
                                    showRTSPvideo3(testip3, rtspmodel);
                                    hidePanel3ctr();
                                    productFrmManualTest3 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest3.setlabdescfont();
                                    productFrmManualTest3.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest3.TopLevel = false;
                                    productFrmManualTest3.Dock = DockStyle.Fill;
                                    productFrmManualTest3.Location = new Point(0, 0);
                                    splitContainer4.Panel1.Controls.Add(productFrmManualTest3);
                                    productFrmManualTest3.Size = splitContainer4.Panel1.ClientSize;
                                    // The verdict callback continues with doManualtest3 after OK
                                    // or No, and does nothing for other results.
                                    productFrmManualTest3.SetCallback(result =>
                                    {
                                        if (productFrmManualTest3.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK3"].Value = "通过";
                                            row.Cells["testOK3"].Style = style;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest3();

                                        }
                                        else if (productFrmManualTest3.FormResult == DialogResult.No)
                                        {
                                            row.Cells["testOK3"].Value = "失败";
                                            row.Cells["testOK3"].Style = stylerror;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest3();

                                        }
                                    });
                                    productFrmManualTest3.Show();
                                }));

                            }
                            else if (cleanedValue.Contains("Same Camera"))
                            {
                                // For "Same Camera" on panel 3 the video is not shown again; only
                                // the prompt is created, without setlabdescfont.
                                this.Invoke(new Action(() =>
                                {

                                    row.Selected = true;
                                    dtGridView3.CurrentCell = row.Cells["testvalue3"];
                                    hidePanel3ctr();
                                    productFrmManualTest3 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest3.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest3.TopLevel = false;
                                    productFrmManualTest3.Dock = DockStyle.Fill;
                                    productFrmManualTest3.Location = new Point(0, 0);
                                    splitContainer4.Panel1.Controls.Add(productFrmManualTest3);
                                    productFrmManualTest3.Size = splitContainer4.Panel1.ClientSize;
                                    productFrmManualTest3.SetCallback(result =>
                                    {
                                        if (productFrmManualTest3.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK3"].Value = "通过";
                                            row.Cells["testOK3"].Style = style;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest3();

                                        }
                                        else if (productFrmManualTest3.FormResult == DialogResult.No)
                                        {
                                            row.Cells["testOK3"].Value = "失败";
                                            row.Cells["testOK3"].Style = stylerror;
                                            // 如果测试次数还没达到总数就进行下一个测试
                                            doManualtest3();

                                        }
                                    });
                                    productFrmManualTest3.Show();
                                }));
                            }
                            else if (cleanedValue.Contains("Not support"))
                            {
                                // With a handle, the fail mark is queued with BeginInvoke, the 100
                                // ms await yields the UI thread, and doManualtest3 follows.
                                // Without one, nothing happens.
                                if (IsHandleCreated)
                                {
                                    BeginInvoke(new MethodInvoker(async () =>
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        // 推荐使用Task.Delay来避免UI线程阻塞
                                        await Task.Delay(100);
                                        doManualtest3();
                                    }));
                                }
                            }

                        }
                        else//进行刷新界面
                        {
                            // Any other id with non-empty text passes on panel 3 without its
                            // content being checked.
                            row.Cells["testOK3"].Value = "通过";
                            row.Cells["testOK3"].Style = style;

                        }
                        this.Invoke(new Action(() =>
                        {
                            // The shared version box decides id 2 for panel 3 as well. The first
                            // version seen by any panel is the one compared.
                            if (msgid == "2")//版本号
                            {
                                if (textBoxVersion.Text == "")
                                    textBoxVersion.Text = cleanedValue;
                                else
                                if (textBoxVersion.Text == cleanedValue)
                                {
                                    row.Cells["testOK3"].Value = "通过";
                                    row.Cells["testOK3"].Style = style;
                                }
                                else
                                {
                                    row.Cells["testOK3"].Value = "失败";
                                    row.Cells["testOK3"].Style = stylerror;
                                }
                            }
                            // The value cell becomes current only if its column exists, but the
                            // row is selected in either case.
                            if (dtGridView3.Columns.Contains("testvalue3"))
                                dtGridView3.CurrentCell = row.Cells["testvalue3"];
                            row.Selected = true;
                        }));
                        // Only the first row of dtGridView3 with this id is handled.
                        break;

                    }

                }
            }

            // This loop runs after any panel update, and also when no label or row matched. Only a
            // parse failure of the address parts skips it. The raw info, not the cleaned value, is
            // passed together with the key. This form implements IMessageReceiver too, so it is
            // called as well whenever it is among the open forms.
            foreach (Form form in Application.OpenForms)
            {
                if (form is IMessageReceiver messageReceiver)
                {
                    // 适配多设备情况 传递wifiName
                    messageReceiver.ReceiveMessage(info, testip);
                }
            }

        }

        /// <summary>
        /// Reports whether devicecode appears in labelText as a whole token, meaning the characters
        /// just before and just after the match are not digits or do not exist. Every ordinal
        /// occurrence is tried, and each new search starts one character after the last, so
        /// overlapping matches are also examined. Example: label "CAM_169_101" with key "169_101"
        /// matches at index 4, preceded by '_' and ending at the end of the text, so it returns
        /// true. Key "69_101" is preceded by '1' and key "169_10" is followed by '1', so both
        /// return false.
        /// </summary>
        private static bool LabelHasCode(string labelText, string devicecode)
        {
            // Ordinal search compares exact characters without culture rules. The loop ends when
            // IndexOf finds no further occurrence and returns -1.
            for (int i = labelText.IndexOf(devicecode, StringComparison.Ordinal); i >= 0; i = labelText.IndexOf(devicecode, i + 1, StringComparison.Ordinal))
            {
                int end = i + devicecode.Length;
                // Only digits break a match, so letters, underscores or spaces around the key are
                // accepted. char.IsDigit also counts Unicode decimal digits from other scripts.
                // Example: "No.1 169_101" matches the key "169_101", but "2169_101" does not.
                if ((i == 0 || !char.IsDigit(labelText[i - 1])) && (end == labelText.Length || !char.IsDigit(labelText[end])))
                {
                    return true;
                }
            }
            // Reached when the key never occurs in the label, or when every occurrence touches a
            // digit on one side.
            return false;
        }
    }
}
