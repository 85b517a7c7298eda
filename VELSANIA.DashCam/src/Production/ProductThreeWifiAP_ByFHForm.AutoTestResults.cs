/*
 * Turns one test reply from a device into a pass or fail verdict in one of three result grids, one
 * grid per unit under test. showautotestResult builds a short code such as "169_101" from the last
 * two parts of the sender's address. It uses LabelHasCode to pick the first of three unit labels
 * holding that code, then finds the grid row whose message id equals the reply's id. Simple ids
 * get a verdict at once; ids 31 to 35 and the camera ids 51 to 58 embed an operator prompt form in
 * that unit's panel, or fail and move on, and the prompt's callback writes the verdict and calls
 * the unit's doManualtest method. Last, every open form that implements IMessageReceiver gets the
 * raw reply text and the code.
 */
using System.Runtime.InteropServices;
using LibVLCSharp.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.UsbTest;
using Serilog;
using System;
using System.Collections.Concurrent;
namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByFHForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Handles one reply: deviceIP is the sender's dotted address, msgid is the test id as
        /// text, and info is the reply text. The cleaned value goes into the matched row's value
        /// column and the verdict into its result column. At most one row in one grid is touched
        /// per call. Cell writes for the simple ids happen directly in this method, while the
        /// prompt branches, the camera branches and the closing version check go through Invoke or
        /// BeginInvoke so their work runs on the UI thread.
        /// </summary>
        private void showautotestResult(string deviceIP, string msgid, string info)
        {
            string[] deviceIPArray = deviceIP.Split('.');
            string devicecode = "";
            // ipd3 and ipd4 hold the third and fourth address parts as numbers; they are used only
            // to rebuild the code text.
            int ipd3, ipd4;
            // Only a four-part address is parsed. A three-part or six-part string skips straight
            // to the label checks without logging anything.
            if (deviceIPArray.Count() == 4)
            {
                try
                {
                    ipd3 = int.Parse(deviceIPArray[2]);
                    ipd4 = int.Parse(deviceIPArray[3]);
                    devicecode = ipd3.ToString() + "_" + ipd4.ToString();
                }
                catch (Exception)
                {
                    // On a parse failure the method logs and returns before touching any grid and
                    // before the IMessageReceiver broadcast at the end, so no receiver hears about
                    // this reply.
                    Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                    return;
                }
            }
            // Labels are matched by the whole code inside their text, not equality, and in the
            // fixed order 1, 2, 3. Only the first label that holds the code gets the reply, even
            // if a later label would also match.
            if (LabelHasCode(labeldeviceNo1.Text, devicecode))
            {
                // Rows are scanned in grid order. The loop breaks after the first row whose id
                // cell matches, so if two rows carry the same id only the first one is ever
                // updated.
                foreach (DataGridViewRow row in dtGridView1.Rows)
                {
                    // The id cell is compared as text. A null cell gives null through the ?.
                    // operator, which does not equal any non-null msgid, so blank rows are passed
                    // over without throwing.
                    if (row.Cells["msgid"].Value?.ToString() == msgid)
                    {
                        // Each Replace removes its tag wherever it appears, matched ordinally and
                        // case-sensitively, and leaves the payload. For example, "Version=1.2.3"
                        // becomes "1.2.3" and "sigLevel: 25" becomes "25". A reply that is only a
                        // tag, such as "Version=", becomes empty and is judged a failure below.
                        // Tags in other letter cases stay in the text.
                        string valueresult = info.Replace("Version=", "").Replace("UUID=", "").Replace("Gsensor ", "")
                            .Replace("sigLevel: ", "").Replace("IMEI: ", "").Replace("ICCID: ", "")
                            .Replace("ModuleMaker: ", "").Replace("ModuleName: ", "").Replace("ModuleVer: ", "");
                        // The cleaned value is written before any verdict, so the operator sees it
                        // even when the verdict fails or waits on a prompt.
                        row.Cells["testvalue"].Value = valueresult;
                        // The row is selected straight away; the closing Invoke block selects it
                        // again and also makes its value cell current.
                        row.Selected = true;

                        // Both styles are built fresh for each reply from the grid's font with
                        // bold added: green for pass and red for fail. The prompt callbacks below
                        // capture them, so a verdict given later by the operator has the same look
                        // as an immediate one.
                        DataGridViewCellStyle style = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView1.Font, FontStyle.Bold)
                        };

                        DataGridViewCellStyle stylerror = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView1.Font, FontStyle.Bold)
                        };
                        // An empty value fails at once, ahead of every id-specific branch. So an
                        // empty reply for an interactive id such as 31 or 51 does not open its
                        // prompt form; only the closing Invoke block still runs.
                        if (valueresult == "")
                        {
                            row.Cells["testOK"].Value = "失败";
                            row.Cells["testOK"].Style = stylerror;
                        }
                        else if (msgid == "8")
                        {
                            // For id 8 the whole verdict comes from Tools.FHCheckGPSisOK on the
                            // cleaned value: true gives pass and false gives fail. The value is
                            // already known to be non-empty here.
                            if (Tools.FHCheckGPSisOK(valueresult))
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
                        else if (msgid == "7")
                        {
                            // Id 7 passes unless the value contains the exact, case-sensitive text
                            // "not found". Any other non-empty text counts as a pass.
                            if (valueresult.Contains("not found"))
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
                        else if (msgid == "13" || msgid == "14" || msgid == "15" || msgid == "16" || msgid == "17")
                        {
                            // Ids 13 to 17 share one rule: fail only when the value contains "not
                            // connect", matched case-sensitively. Every other non-empty reply
                            // passes.
                            if (valueresult.Contains("not connect"))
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
                        else if (msgid == "18")
                        {
                            // Id 18 fails only on a value of exactly "0". Values such as "00" or
                            // "0 " pass, because the check is plain string equality.
                            if (valueresult == "0")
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
                        else if (msgid == "31")
                        {
                            // Invoke runs the block on the UI thread and waits for it, which
                            // creating and embedding controls needs. The wait ends once the prompt
                            // is shown, not when the operator answers; the verdict arrives later
                            // through the callback.
                            Invoke(new Action(() =>
                            {
                                // The command model is built locally and handed to the prompt
                                // form. Param2 holds the question shown to the operator, and the
                                // other fields are fixed values passed as they stand.
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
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

                                // The row shows the in-progress marker until the callback replaces
                                // it with pass or fail.
                                row.Cells["testOK"].Value = "正在测试";
                                // Any still-visible prompt from an earlier test on unit 1 is
                                // closed first, so only the new prompt is left showing in the
                                // unit's panel.
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }
                                // RestoreParentForm and then hidePanel1ctr run before the new form
                                // is added. Every interactive branch of unit 1 keeps this same
                                // order.
                                RestoreParentForm();
                                hidePanel1ctr();

                                // The prompt receives the unit 1 label text rather than the
                                // address. The field is reassigned here, and the callback below
                                // reads FormResult through this field.
                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo1.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform1.setlabdescfont();
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                // TopLevel has to be false before a Form can go into another
                                // control's Controls collection; WinForms throws ArgumentException
                                // when a top-level form is added as a child.
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                // Size is copied from the panel's client area after the form is
                                // added; Dock is already Fill, so both give the same bounds.
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
                                productRecodingSoundCheckMicform1.notshowtimer();

                                // The callback reads FormResult through the field, so it sees
                                // whichever form the field holds when it fires. A result other
                                // than OK or No leaves the in-progress marker in place and does
                                // not call doManualtest1.
                                productRecodingSoundCheckMicform1.SetCallback((result) =>
                                {
                                    if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        // After the verdict, doManualtest1 is called to carry on
                                        // with unit 1's tests; nothing from this row or result is
                                        // passed to it.
                                        doManualtest1();
                                    }
                                    else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        doManualtest1();
                                    }

                                });
                                // Show displays the embedded form without blocking, and the
                                // surrounding Invoke then returns.
                                productRecodingSoundCheckMicform1.Show();
                            }));
                        }
                        else if (msgid == "32")
                        {
                            // The button check for id 32 writes its in-progress marker and the
                            // reported value to the captured row.
                            Invoke(new Action(() =>
                            {
                                // Here the marker is set before the model is built and before any
                                // earlier key form is closed; the microphone branch builds its
                                // model first. In both cases the marker shows before the form
                                // does.
                                row.Cells["testOK"].Value = "正在测试";
                                // ListenValue carries the reply's own id, and SendCmd carries unit
                                // 1's key-press counter as text. ProducKeyON receives both as they
                                // stand.
                                SolutionCmdModel solutionCmdModel = new SolutionCmdModel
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
                                    SendCmd = presskeycount1.ToString() ?? ""
                                };
                                if (ProducKeyform1 != null && ProducKeyform1.Visible)
                                {
                                    ProducKeyform1.Close();
                                }
                                RestoreParentForm();
                                hidePanel1ctr();
                                // The key form gets the sender's address, deviceIP, whereas the
                                // prompt forms get the unit's label text.
                                ProducKeyform1 = new ProducKeyON("2", deviceIP, solutionCmdModel);
                                ProducKeyform1.FormBorderStyle = FormBorderStyle.None;
                                ProducKeyform1.TopLevel = false;
                                ProducKeyform1.Dock = DockStyle.Fill;
                                ProducKeyform1.Location = new Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(ProducKeyform1);
                                ProducKeyform1.Size = splitContainer2.Panel1.ClientSize;

                                // The callback's result string replaces the value cell unless it
                                // is "close"; in that case the cell keeps the reply value written
                                // earlier.
                                ProducKeyform1.SetCallback((result) =>
                                {
                                    if (ProducKeyform1.FormResult == DialogResult.OK)
                                    {
                                        if (result != "close")
                                        {
                                            row.Cells["testvalue"].Value = result;
                                        }
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        // On both OK and No, doManualtest1 runs after the cells
                                        // are written, so the next step sees this row already
                                        // judged.
                                        doManualtest1();
                                    }
                                    else if (ProducKeyform1.FormResult == DialogResult.No)
                                    {
                                        if (result != "close")
                                        {
                                            row.Cells["testvalue"].Value = result;
                                        }
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        doManualtest1();
                                    }
                                });
                                // Show is the last step, after the callback is set, so the form
                                // cannot report before the callback is in place.
                                ProducKeyform1.Show();
                            }));
                        }
                        else if (msgid == "33")
                        {
                            // Id 33 uses the same prompt type and field as id 31 but skips
                            // setlabdescfont. Its callback also calls closelight with testip1
                            // before moving on.
                            Invoke(new Action(() =>
                            {
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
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
                                // Closing a visible earlier prompt matters here as well, because
                                // ids 31 to 35 all share productRecodingSoundCheckMicform1.
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }
                                RestoreParentForm();
                                hidePanel1ctr();

                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo1.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;

                                // notshowtimer is called after sizing and before the callback is
                                // set, as in the other unit 1 prompts that call it.
                                productRecodingSoundCheckMicform1.notshowtimer();
                                productRecodingSoundCheckMicform1.SetCallback((result) =>
                                {
                                    if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        // closelight runs on both pass and fail, after the verdict
                                        // is written and before doManualtest1, so the next test
                                        // starts only once closelight has returned.
                                        closelight(testip1);
                                        doManualtest1();
                                    }
                                    else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        closelight(testip1);
                                        doManualtest1();
                                    }

                                });
                                productRecodingSoundCheckMicform1.Show();
                            }));
                        }
                        else if (msgid == "34")
                        {
                            // Id 34 repeats the id 33 flow with its own question; its callback has
                            // no closelight call.
                            Invoke(new Action(() =>
                            {
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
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
                                row.Cells["testOK"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }
                                // The restore-and-hide pair runs before the new prompt replaces
                                // the field, the same as in the other unit 1 prompts.
                                RestoreParentForm();
                                hidePanel1ctr();
                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo1.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;

                                productRecodingSoundCheckMicform1.notshowtimer();
                                productRecodingSoundCheckMicform1.SetCallback((result) =>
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

                                });
                                productRecodingSoundCheckMicform1.Show();
                            }));
                        }
                        else if (msgid == "35")
                        {
                            // Id 35 is the same prompt flow with its own question; the callback
                            // only records the verdict and moves on.
                            Invoke(new Action(() =>
                            {
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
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
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }
                                RestoreParentForm();
                                hidePanel1ctr();
                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo1.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;

                                productRecodingSoundCheckMicform1.notshowtimer();
                                // As in the other prompts, only OK and No produce a verdict and
                                // advance the sequence.
                                productRecodingSoundCheckMicform1.SetCallback((result) =>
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

                                });
                                productRecodingSoundCheckMicform1.Show();
                            }));
                        }
                        else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58")
                        {
                            // For camera ids 51 to 58 the text of the value picks the path.
                            // Contains is tested in this order, so a value holding both "Camera
                            // Switch" and "Same Camera" takes the first path.
                            if (valueresult.Contains("Camera Switch"))
                            {
                                Invoke(new Action(() =>
                                {
                                    // Selecting the row and making its value cell current scrolls
                                    // the grid to this row before the video prompt opens.
                                    row.Selected = true;
                                    dtGridView1.CurrentCell = row.Cells["testvalue"];

                                    // Unlike the Same Camera path, this one calls showRTSPvideo
                                    // with testip1 and rtspmodel before the prompt is built. The
                                    // operator judges the picture after that call.
                                    showRTSPvideo(testip1, rtspmodel);
                                    hidePanel1ctr();

                                    // The manual-test form takes the question as its first
                                    // argument. Like the other prompts, its callback reads
                                    // FormResult through the field it is stored in.
                                    productFrmManualTest1 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest1.setlabdescfont();
                                    productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest1.TopLevel = false;
                                    productFrmManualTest1.Dock = DockStyle.Fill;
                                    productFrmManualTest1.Location = new Point(0, 0);
                                    splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                                    productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;
                                    // The callback writes into the row captured for this reply,
                                    // even if the grid's selection has moved on by the time the
                                    // operator answers.
                                    productFrmManualTest1.SetCallback((result) =>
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
                                    });

                                    productFrmManualTest1.Show();
                                }));
                            }
                            else if (valueresult.Contains("Same Camera"))
                            {
                                // Same Camera skips the video call and only asks the operator to
                                // confirm the picture already showing.
                                Invoke(new Action(() =>
                                {
                                    row.Selected = true;
                                    dtGridView1.CurrentCell = row.Cells["testvalue"];
                                    hidePanel1ctr();
                                    // This path does not call setlabdescfont, so the question
                                    // keeps the form's own label font.
                                    productFrmManualTest1 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest1.TopLevel = false;
                                    productFrmManualTest1.Dock = DockStyle.Fill;
                                    productFrmManualTest1.Location = new Point(0, 0);
                                    splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                                    productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;

                                    productFrmManualTest1.SetCallback((result) =>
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
                                    });

                                    productFrmManualTest1.Show();

                                }));
                            }
                            else if (valueresult.Contains("Not support") || valueresult.Contains("Not online"))
                            {
                                // BeginInvoke needs a window handle, so the failure is recorded
                                // and doManualtest1 is called only when the form has one.
                                if (IsHandleCreated)
                                {
                                    // BeginInvoke queues the async lambda on the UI thread without
                                    // waiting. The await yields for about 100 ms, and the WinForms
                                    // synchronization context resumes on the UI thread before
                                    // doManualtest1 runs.
                                    BeginInvoke(new MethodInvoker(async () =>
                                        {
                                            row.Selected = true;
                                            row.Cells["testOK"].Value = "失败";
                                            row.Cells["testOK"].Style = stylerror;
                                            await Task.Delay(100);
                                            doManualtest1();
                                        }));
                                }
                            }
                            else
                            {
                                // Any other camera reply is also a failure, handled just like the
                                // not-supported and not-online case.
                                if (IsHandleCreated)
                                {
                                    BeginInvoke(new MethodInvoker(async () =>
                                    {
                                        row.Selected = true;
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        await Task.Delay(100);
                                        doManualtest1();
                                    }));
                                }
                            }
                        }
                        else
                        {
                            // Ids with no branch of their own pass on any non-empty value. Id 2 is
                            // one of them and is judged again in the block below.
                            row.Cells["testOK"].Value = "通过";
                            row.Cells["testOK"].Style = style;
                        }
                        // This block runs for the matched row after whichever branch ran,
                        // synchronously and on the UI thread.
                        Invoke(new Action(() =>
                        {
                            // Version check across units: the first id 2 reply while
                            // textBoxVersion is empty fills the box and keeps the pass set above.
                            // Later id 2 replies pass only on an exact match. For example, unit 1
                            // reports "1.2.3" and fills the box; unit 2 then reporting "1.2.4"
                            // fails.
                            if (msgid == "2")
                            {
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = valueresult;
                                }
                                else if (textBoxVersion.Text == valueresult)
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
                            // The column check guards the CurrentCell assignment, because the
                            // row's string cell indexer throws ArgumentException for a column name
                            // the grid does not have. For unit 1, the row is selected inside this
                            // guard.
                            if (dtGridView1.Columns.Contains("testvalue"))
                            {
                                dtGridView1.CurrentCell = row.Cells["testvalue"];
                                row.Selected = true;
                            }
                        }));

                        // Leaving the loop here keeps later rows with the same id from being
                        // judged by this reply.
                        break;
                    }
                }
            }
            else if (LabelHasCode(labeldeviceNo2.Text, devicecode))
            {
                // Unit 2 mirrors unit 1 on dtGridView2. It uses the columns msgid2, testvalue2 and
                // testOK2, the first panel of splitContainer3, testip2, presskeycount2 and
                // doManualtest2.
                foreach (DataGridViewRow row in dtGridView2.Rows)
                {
                    if (row.Cells["msgid2"].Value?.ToString() == msgid)
                    {
                        string valueresult = info.Replace("Version=", "").Replace("UUID=", "").Replace("Gsensor ", "")
                            .Replace("sigLevel: ", "").Replace("IMEI: ", "").Replace("ICCID: ", "")
                            .Replace("ModuleMaker: ", "").Replace("ModuleName: ", "").Replace("ModuleVer: ", "");
                        // Unlike unit 1, the row is not selected here; selection waits for the
                        // closing Invoke block.
                        row.Cells["testvalue2"].Value = valueresult;

                        // The styles come from dtGridView2's font, so a font change on one grid
                        // does not affect the verdict look on the others.
                        DataGridViewCellStyle style = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView2.Font, FontStyle.Bold)
                        };

                        DataGridViewCellStyle stylerror = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView2.Font, FontStyle.Bold)
                        };
                        // As for unit 1, an empty value fails before any id branch, so no unit 2
                        // prompt opens for an empty reply.
                        if (valueresult == "")
                        {
                            row.Cells["testOK2"].Value = "失败";
                            row.Cells["testOK2"].Style = stylerror;
                        }
                        else if (msgid == "8")
                        {
                            // The GPS id uses the same Tools.FHCheckGPSisOK rule for every unit.
                            if (Tools.FHCheckGPSisOK(valueresult))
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
                        else if (msgid == "7")
                        {
                            if (valueresult.Contains("not found"))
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
                        else if (msgid == "13" || msgid == "14" || msgid == "15" || msgid == "16" || msgid == "17")
                        {
                            if (valueresult.Contains("not connect"))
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
                        else if (msgid == "18")
                        {
                            // Exact equality with "0" is the only failure for id 18 on this unit
                            // too.
                            if (valueresult == "0")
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

                        else if (msgid == "31")
                        {
                            // This is the microphone-and-speaker prompt from unit 1, hosted in
                            // splitContainer3 and held in the unit 2 field.
                            Invoke(new Action(() =>
                            {
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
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

                                row.Cells["testOK2"].Value = "正在测试";
                                // Only the unit 2 prompt field is checked and closed, so a prompt
                                // open on another unit stays where it is.
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }
                                RestoreParentForm();
                                hidePanel2ctr();

                                // The prompt gets the unit 2 label text; the callback below reads
                                // FormResult through productRecodingSoundCheckMicform2.
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo2.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform2.setlabdescfont();
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
                                productRecodingSoundCheckMicform2.notshowtimer();

                                // Only OK and No produce a verdict; each is followed by
                                // doManualtest2.
                                productRecodingSoundCheckMicform2.SetCallback((result) =>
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
                                productRecodingSoundCheckMicform2.Show();
                            }));
                        }
                        else if (msgid == "32")
                        {
                            // As for unit 1, the in-progress marker and the key result go to the
                            // captured row.
                            Invoke(new Action(() =>
                            {
                                // The key test on unit 2 sets its marker before building the
                                // model, as unit 1 does.
                                row.Cells["testOK2"].Value = "正在测试";
                                SolutionCmdModel solutionCmdModel = new SolutionCmdModel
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
                                    SendCmd = presskeycount2.ToString() ?? ""
                                };
                                // Closing a visible earlier key form keeps only one key form in
                                // unit 2's panel.
                                if (ProducKeyform2 != null && ProducKeyform2.Visible)
                                {
                                    ProducKeyform2.Close();
                                }
                                RestoreParentForm();
                                hidePanel2ctr();
                                // The key form again receives the sender's address, not the label
                                // text.
                                ProducKeyform2 = new ProducKeyON("2", deviceIP, solutionCmdModel);
                                ProducKeyform2.FormBorderStyle = FormBorderStyle.None;
                                ProducKeyform2.TopLevel = false;
                                ProducKeyform2.Dock = DockStyle.Fill;
                                ProducKeyform2.Location = new Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(ProducKeyform2);
                                ProducKeyform2.Size = splitContainer3.Panel1.ClientSize;
                                // A "close" result leaves the reply value in testvalue2; any other
                                // result string overwrites it.
                                ProducKeyform2.SetCallback((result) =>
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
                                });
                                ProducKeyform2.Show();
                            }));
                        }
                        else if (msgid == "33")
                        {
                            // Id 33 on unit 2 mirrors unit 1, with closelight taking testip2.
                            Invoke(new Action(() =>
                            {
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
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
                                row.Cells["testOK2"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }
                                RestoreParentForm();
                                hidePanel2ctr();
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo2.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;

                                // The timer call comes before the callback is set, the same order
                                // as in the other prompts.
                                productRecodingSoundCheckMicform2.notshowtimer();
                                productRecodingSoundCheckMicform2.SetCallback((result) =>
                                {
                                    if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK2"].Value = "通过";
                                        row.Cells["testOK2"].Style = style;
                                        // As for unit 1, the light is closed on both outcomes
                                        // before doManualtest2.
                                        closelight(testip2);
                                        doManualtest2();
                                    }
                                    else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        closelight(testip2);
                                        doManualtest2();
                                    }

                                });
                                productRecodingSoundCheckMicform2.Show();
                            }));
                        }
                        else if (msgid == "34")
                        {
                            // Id 34 on unit 2 repeats the prompt with its own question and no
                            // closelight call.
                            Invoke(new Action(() =>
                            {
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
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
                                row.Cells["testOK2"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }
                                // RestoreParentForm runs first and hidePanel2ctr second, the order
                                // every unit 2 prompt follows.
                                RestoreParentForm();
                                hidePanel2ctr();
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo2.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;

                                productRecodingSoundCheckMicform2.notshowtimer();
                                productRecodingSoundCheckMicform2.SetCallback((result) =>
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
                                productRecodingSoundCheckMicform2.Show();
                            }));
                        }
                        else if (msgid == "35")
                        {
                            // Id 35 on unit 2 asks its question through the same prompt field and
                            // advances with doManualtest2.
                            Invoke(new Action(() =>
                            {
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "Ledd灯测试",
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
                                row.Cells["testOK2"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }
                                RestoreParentForm();
                                hidePanel2ctr();
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo2.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;

                                productRecodingSoundCheckMicform2.notshowtimer();
                                productRecodingSoundCheckMicform2.SetCallback((result) =>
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
                                productRecodingSoundCheckMicform2.Show();
                            }));
                        }
                        else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58")
                        {
                            // The same ordered Contains checks choose the camera path for unit 2.
                            if (valueresult.Contains("Camera Switch"))
                            {
                                Invoke(new Action(() =>
                                {
                                    row.Selected = true;
                                    // Making the value cell current scrolls dtGridView2 to the row
                                    // before the video prompt opens.
                                    dtGridView2.CurrentCell = row.Cells["testvalue2"];

                                    // showRTSPvideo2 receives testip2 and the same rtspmodel that
                                    // unit 1 uses.
                                    showRTSPvideo2(testip2, rtspmodel);
                                    hidePanel2ctr();

                                    productFrmManualTest2 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest2.TopLevel = false;
                                    productFrmManualTest2.Dock = DockStyle.Fill;
                                    productFrmManualTest2.Location = new Point(0, 0);
                                    splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                                    productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;

                                    // Here setlabdescfont is called after sizing; unit 1 calls it
                                    // right after construction.
                                    productFrmManualTest2.setlabdescfont();
                                    productFrmManualTest2.SetCallback((result) =>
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
                                    });
                                    productFrmManualTest2.Show();
                                }));
                            }
                            else if (valueresult.Contains("Same Camera"))
                            {
                                // Same Camera on unit 2 asks for confirmation without a video
                                // call.
                                Invoke(new Action(() =>
                                {
                                    row.Selected = true;
                                    // On this unit hidePanel2ctr runs before the current cell is
                                    // moved; unit 1 moves the cell first.
                                    hidePanel2ctr();
                                    dtGridView2.CurrentCell = row.Cells["testvalue2"];
                                    productFrmManualTest2 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);

                                    productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest2.TopLevel = false;
                                    productFrmManualTest2.Dock = DockStyle.Fill;
                                    productFrmManualTest2.Location = new Point(0, 0);
                                    splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                                    productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;

                                    productFrmManualTest2.SetCallback((result) =>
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
                                    });
                                    productFrmManualTest2.Show();
                                }));
                            }
                            else if (valueresult.Contains("Not support") || valueresult.Contains("Not online"))
                            {
                                // As before, the failure is recorded only when the form has a
                                // window handle.
                                if (IsHandleCreated)
                                {
                                    BeginInvoke(new MethodInvoker(async () =>
                                    {
                                        // This branch does not select the row, whereas the
                                        // catch-all branch below does.
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        await Task.Delay(100);
                                        doManualtest2();
                                    }));
                                }
                            }
                            else
                            {
                                if (IsHandleCreated)
                                {
                                    // The catch-all camera failure selects the row, marks it
                                    // failed and advances after about 100 ms.
                                    BeginInvoke(new MethodInvoker(async () =>
                                    {
                                        row.Selected = true;
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        await Task.Delay(100);
                                        doManualtest2();
                                    }));
                                }
                            }

                        }
                        else
                        {
                            // Unbranched ids, id 2 among them, pass on any non-empty value before
                            // the version check below.
                            row.Cells["testOK2"].Value = "通过";
                            row.Cells["testOK2"].Style = style;
                        }

                        // The closing block for unit 2 runs after every branch, on the UI thread.
                        Invoke(new Action(() =>
                        {
                            // The same shared textBoxVersion is used, so the first id 2 reply from
                            // any unit sets the reference version for all three.
                            if (msgid == "2")
                            {
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = valueresult;
                                }
                                else if (textBoxVersion.Text == valueresult)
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
                            // This guard again protects the CurrentCell assignment against a
                            // missing testvalue2 column.
                            if (dtGridView2.Columns.Contains("testvalue2"))
                            {
                                dtGridView2.CurrentCell = row.Cells["testvalue2"];
                            }

                            // Here the row is selected outside the column check, unlike unit 1.
                            row.Selected = true;
                        }));

                        // Breaking here limits the reply to the first unit 2 row with this id.
                        break;
                    }
                }
            }
            else if (LabelHasCode(labeldeviceNo3.Text, devicecode))
            {
                // Unit 3 mirrors the others on dtGridView3. It uses the columns msgid3, testvalue3
                // and testOK3, the first panel of splitContainer4, testip3, presskeycount3 and
                // doManualtest3. It is tried only when neither earlier label holds the code.
                foreach (DataGridViewRow row in dtGridView3.Rows)
                {
                    if (row.Cells["msgid3"].Value?.ToString() == msgid)
                    {
                        string valueresult = info.Replace("Version=", "").Replace("UUID=", "").Replace("Gsensor ", "")
                            .Replace("sigLevel: ", "").Replace("IMEI: ", "").Replace("ICCID: ", "")
                            .Replace("ModuleMaker: ", "").Replace("ModuleName: ", "").Replace("ModuleVer: ", "");
                        // As on unit 2, the value is written without selecting the row.
                        row.Cells["testvalue3"].Value = valueresult;

                        DataGridViewCellStyle style = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView3.Font, FontStyle.Bold)
                        };

                        DataGridViewCellStyle stylerror = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView3.Font, FontStyle.Bold)
                        };
                        // The empty-value failure comes first for unit 3 as well.
                        if (valueresult == "")
                        {
                            row.Cells["testOK3"].Value = "失败";
                            row.Cells["testOK3"].Style = stylerror;
                        }
                        else if (msgid == "8")
                        {
                            // The GPS rule is unchanged for unit 3.
                            if (Tools.FHCheckGPSisOK(valueresult))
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
                        else if (msgid == "7")
                        {
                            if (valueresult.Contains("not found"))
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
                        else if (msgid == "13" || msgid == "14" || msgid == "15" || msgid == "16" || msgid == "17")
                        {
                            // The "not connect" rule for ids 13 to 17 applies here unchanged.
                            if (valueresult.Contains("not connect"))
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
                        else if (msgid == "18")
                        {
                            if (valueresult == "0")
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
                        else if (msgid == "31")
                        {
                            // The microphone-and-speaker prompt for unit 3 lives in
                            // splitContainer4 and uses the unit 3 field.
                            Invoke(new Action(() =>
                            {
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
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

                                row.Cells["testOK3"].Value = "正在测试";
                                // A visible earlier unit 3 prompt is closed before the new one is
                                // built.
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }
                                RestoreParentForm();
                                hidePanel3ctr();

                                // The prompt gets the unit 3 label text.
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo3.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform3.setlabdescfont();
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;
                                productRecodingSoundCheckMicform3.notshowtimer();
                                // Only OK and No write a verdict; both advance with doManualtest3.
                                productRecodingSoundCheckMicform3.SetCallback((result) =>
                                {
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        doManualtest3();
                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        doManualtest3();
                                    }

                                });
                                productRecodingSoundCheckMicform3.Show();
                            }));
                        }
                        else if (msgid == "32")
                        {
                            // As for the other units, the in-progress marker and key result go
                            // to the captured row.
                            Invoke(new Action(() =>
                            {
                                // The key test marker is set on the unit 3 row before the model is
                                // built.
                                row.Cells["testOK3"].Value = "正在测试";
                                SolutionCmdModel solutionCmdModel = new SolutionCmdModel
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
                                    SendCmd = presskeycount3.ToString() ?? ""
                                };
                                if (ProducKeyform3 != null && ProducKeyform3.Visible)
                                {
                                    ProducKeyform3.Close();
                                }
                                RestoreParentForm();
                                hidePanel3ctr();
                                // The key form gets the sender's address, as it does on the other
                                // units.
                                ProducKeyform3 = new ProducKeyON("2", deviceIP, solutionCmdModel);
                                ProducKeyform3.FormBorderStyle = FormBorderStyle.None;
                                ProducKeyform3.TopLevel = false;
                                ProducKeyform3.Dock = DockStyle.Fill;
                                ProducKeyform3.Location = new Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(ProducKeyform3);
                                ProducKeyform3.Size = splitContainer4.Panel1.ClientSize;
                                // A "close" result keeps the reply value in testvalue3.
                                ProducKeyform3.SetCallback((result) =>
                                {
                                    if (ProducKeyform3.FormResult == DialogResult.OK)
                                    {
                                        if (result != "close")
                                        {
                                            row.Cells["testvalue3"].Value = result;
                                        }
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        doManualtest3();
                                    }
                                    else if (ProducKeyform3.FormResult == DialogResult.No)
                                    {
                                        if (result != "close")
                                        {
                                            row.Cells["testvalue3"].Value = result;
                                        }
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        doManualtest3();
                                    }
                                });
                                ProducKeyform3.Show();
                            }));
                        }
                        else if (msgid == "33")
                        {
                            // Id 33 on unit 3 follows the same flow, with closelight taking
                            // testip3.
                            Invoke(new Action(() =>
                            {
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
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
                                row.Cells["testOK3"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }
                                RestoreParentForm();
                                hidePanel3ctr();
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo3.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;
                                productRecodingSoundCheckMicform3.notshowtimer();
                                productRecodingSoundCheckMicform3.SetCallback((result) =>
                                {
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        // The light is closed on both outcomes before
                                        // doManualtest3 runs.
                                        closelight(testip3);
                                        doManualtest3();
                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        closelight(testip3);
                                        doManualtest3();
                                    }

                                });
                                productRecodingSoundCheckMicform3.Show();
                            }));
                        }
                        else if (msgid == "34")
                        {
                            // Id 34 on unit 3 repeats the prompt without a closelight call.
                            Invoke(new Action(() =>
                            {
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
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
                                row.Cells["testOK3"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }
                                RestoreParentForm();
                                hidePanel3ctr();
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo3.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;
                                productRecodingSoundCheckMicform3.notshowtimer();
                                productRecodingSoundCheckMicform3.SetCallback((result) =>
                                {
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        doManualtest3();
                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        doManualtest3();
                                    }

                                });
                                productRecodingSoundCheckMicform3.Show();
                            }));
                        }
                        else if (msgid == "35")
                        {
                            // Id 35 on unit 3 uses the same prompt field and advances with
                            // doManualtest3.
                            Invoke(new Action(() =>
                            {
                                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel
                                {
                                    Id = 0,
                                    CmdName = "Ledd灯测试",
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
                                row.Cells["testOK3"].Value = "正在测试";
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }
                                RestoreParentForm();
                                hidePanel3ctr();
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", labeldeviceNo3.Text, solutionCmdModel2);
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;

                                productRecodingSoundCheckMicform3.notshowtimer();
                                productRecodingSoundCheckMicform3.SetCallback((result) =>
                                {
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        doManualtest3();
                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        doManualtest3();
                                    }

                                });
                                productRecodingSoundCheckMicform3.Show();
                            }));
                        }
                        else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58")
                        {
                            // The camera path for unit 3 is chosen by the same ordered Contains
                            // checks.
                            if (valueresult.Contains("Camera Switch"))
                            {
                                Invoke(new Action(() =>
                                {
                                    row.Selected = true;
                                    dtGridView3.CurrentCell = row.Cells["testvalue3"];

                                    // showRTSPvideo3 receives testip3 and the shared rtspmodel
                                    // before the prompt opens.
                                    showRTSPvideo3(testip3, rtspmodel);
                                    hidePanel3ctr();

                                    productFrmManualTest3 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                    // setlabdescfont is called right after construction here, as
                                    // on unit 1.
                                    productFrmManualTest3.setlabdescfont();
                                    productFrmManualTest3.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest3.TopLevel = false;
                                    productFrmManualTest3.Dock = DockStyle.Fill;
                                    productFrmManualTest3.Location = new Point(0, 0);
                                    splitContainer4.Panel1.Controls.Add(productFrmManualTest3);
                                    productFrmManualTest3.Size = splitContainer4.Panel1.ClientSize;
                                    productFrmManualTest3.SetCallback((result) =>
                                    {
                                        if (productFrmManualTest3.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK3"].Value = "通过";
                                            row.Cells["testOK3"].Style = style;
                                            doManualtest3();
                                        }
                                        else if (productFrmManualTest3.FormResult == DialogResult.No)
                                        {
                                            row.Cells["testOK3"].Value = "失败";
                                            row.Cells["testOK3"].Style = stylerror;
                                            doManualtest3();
                                        }
                                    });

                                    productFrmManualTest3.Show();
                                }));
                            }
                            else if (valueresult.Contains("Same Camera"))
                            {
                                // Same Camera on unit 3 skips the video call.
                                Invoke(new Action(() =>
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
                                    productFrmManualTest3.SetCallback((result) =>
                                    {
                                        if (productFrmManualTest3.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK3"].Value = "通过";
                                            row.Cells["testOK3"].Style = style;
                                            doManualtest3();
                                        }
                                        else if (productFrmManualTest3.FormResult == DialogResult.No)
                                        {
                                            row.Cells["testOK3"].Value = "失败";
                                            row.Cells["testOK3"].Style = stylerror;
                                            doManualtest3();
                                        }
                                    });

                                    productFrmManualTest3.Show();
                                }));
                            }

                            else if (valueresult.Contains("Not support") || valueresult.Contains("Not online"))
                            {
                                // A window handle is needed for BeginInvoke, so without one this
                                // failure is not recorded.
                                if (IsHandleCreated)
                                {
                                    // This branch marks the failure without selecting the row,
                                    // then advances after about 100 ms.
                                    BeginInvoke(new MethodInvoker(async () =>
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        await Task.Delay(100);
                                        doManualtest3();
                                    }));
                                }
                            }
                            else
                            {
                                if (IsHandleCreated)
                                {
                                    // The catch-all camera failure selects the row, marks it
                                    // failed and advances.
                                    BeginInvoke(new MethodInvoker(async () =>
                                    {
                                        row.Selected = true;
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        await Task.Delay(100);
                                        doManualtest3();
                                    }));
                                }
                            }
                        }
                        else
                        {
                            // Unbranched ids pass on any non-empty value; id 2 is judged again
                            // just below.
                            row.Cells["testOK3"].Value = "通过";
                            row.Cells["testOK3"].Style = style;
                        }

                        // The closing block for unit 3 runs after every branch, on the UI thread
                        // and synchronously.
                        Invoke(new Action(() =>
                        {
                            // The version rule is the same as for the other units, against the one
                            // shared textBoxVersion.
                            if (msgid == "2")
                            {
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = valueresult;
                                }
                                else if (textBoxVersion.Text == valueresult)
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
                            // The column guard protects the CurrentCell assignment for unit 3.
                            if (dtGridView3.Columns.Contains("testvalue3"))
                            {
                                dtGridView3.CurrentCell = row.Cells["testvalue3"];
                            }

                            row.Selected = true;

                        }));
                        // Only the first unit 3 row with this id is judged.
                        break;
                    }
                }
            }
            // The broadcast runs whether or not a label matched. It is skipped only when the
            // address parse failed and returned early.
            foreach (Form form in Application.OpenForms)
            {
                if (form is IMessageReceiver receiver)
                {
                    // info is passed in its raw form, before the tags are stripped, together with
                    // the derived code. This form implements IMessageReceiver itself, so it is
                    // among the receivers whenever it is open.
                    receiver.ReceiveMessage(info, devicecode);
                }
            }
        }

        /// <summary>
        /// Returns true when devicecode appears in labelText as a whole number group, with no digit
        /// directly before or after it. This keeps "169_101" from matching inside "1169_101" or
        /// "169_1010".
        /// </summary>
        private static bool LabelHasCode(string labelText, string devicecode)
        {
            // Each pass searches with ordinal IndexOf starting one character after the last hit,
            // so overlapping occurrences are checked as well. The loop ends when IndexOf returns
            // -1.
            for (int i = labelText.IndexOf(devicecode, StringComparison.Ordinal); i >= 0; i = labelText.IndexOf(devicecode, i + 1, StringComparison.Ordinal))
            {
                // end is the index just past the hit; it equals the text's length when the code
                // sits at the very end.
                int end = i + devicecode.Length;
                // Worked cases for code "169_101": in "Unit_169_101" the hit is at 5 with '_'
                // before it and the text ending at 12, so the result is true. "Unit_169_1010" has
                // a digit after the hit, so the search goes on and finds nothing. In "1169_101"
                // the hit at 1 follows '1', so it is rejected.
                if ((i == 0 || !char.IsDigit(labelText[i - 1])) && (end == labelText.Length || !char.IsDigit(labelText[end])))
                {
                    return true;
                }
            }
            // If no occurrence has non-digit boundaries on both sides, the label is treated as not
            // holding the code.
            return false;
        }
    }
}
