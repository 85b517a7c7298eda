/*
 * Takes one message, identified by a port name, a message id and an info string, and turns it into
 * a verdict in one of three result grids, then forwards it to every open form that implements
 * IMessageReceiver. The port name chooses the grid by matching the Text of labelusb1, labelusb2 or
 * labelusb3. In that grid, the first row whose id cell equals msgid receives the cleaned info and
 * a pass, fail or in-progress mark. Some ids instead embed a yes/no prompt in that port's panel,
 * and the prompt's callback later writes the verdict and calls the port's doManualtest method to
 * move the sequence on. Each port's prompts are held in fields shared with the rest of the form,
 * so every branch that opens a prompt first closes any visible prompt for the same port. Prompt
 * creation and the final selection step run through Invoke; the plain verdict writes run on the
 * calling thread.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Production;

namespace VELSANIA.DashCam.UsbTest
{
    /// <summary>
    /// USB 设备测试界面
    /// </summary>
    public partial class UsbDShowTestForm : Form
    {

        #region PublicDeclare
      
        /// <summary>
        /// Runs three blocks that mirror each other, one per port. Each block has its own grid, its
        /// own suffixed column names ("msgid"/"msgid2"/"msgid3", likewise for testvalue and
        /// testOK), its own prompt fields, its own split-container panel and its own doManualtest
        /// method. A matched message goes through an if/else chain keyed on msgid. Simple ids get a
        /// verdict at once. Ids 31, 33, 34 and 35 open a sound-check prompt, and ids 51 to 58 may
        /// open a manual-test prompt. After that, a shared Invoke step re-checks id "2" and selects
        /// the row. Only an early return skips the broadcast at the end.
        /// </summary>
        private void showautotestResult(string portName, string msgid, string info)
        {
            // Labels are checked in order 1, 2, 3, and only the first label whose Text equals
            // portName is used. A name that matches none of the labels updates no grid. It still
            // reaches the broadcast loop at the end, so receivers see messages from ports that
            // have no grid here.
            if (portName == labelusb1.Text)
            {
                // Only the first row whose id matches is handled, because of the break at the end
                // of the match block. A row whose msgid cell is null yields null through the ?.
                // operator and never equals a non-null msgid. An empty grid skips the loop
                // entirely and goes straight to the broadcast.
                foreach (DataGridViewRow row in dtGridView1.Rows)
                {
                    // This guard sits inside the loop, so it is tested on the first row before any
                    // id comparison. For id "32" with ProducKeyform1 null or hidden, the whole
                    // method returns: no cell is written and no IMessageReceiver is told. When the
                    // key form is visible, the guard passes on every row.
                    if (msgid == "32")
                    {
                        if (ProducKeyform1 == null || ProducKeyform1.Visible == false)
                        {
                            return;
                        }
                    }
                    // The cell value is compared through ToString. A cell holding the integer 8
                    // therefore matches msgid "8", and "08" does not match "8", because the
                    // comparison is an exact, case-sensitive string equality.
                    if (row.Cells["msgid"].Value?.ToString() == msgid)
                    {
                        // Removes every occurrence of the three markers, wherever it appears, not
                        // just at the start. For example, "Version=1.2.3" becomes "1.2.3" and
                        // "Gsensor x=1" becomes "x=1". The id-specific branches below test this
                        // cleaned text. The wifi branch and the final broadcast use the raw info
                        // instead.
                        var tempstr = info.Replace("Version=", "").Replace("UUID=", "").Replace("Gsensor ", "");
                        // The cleaned value is shown before any verdict logic. It stays even when
                        // a later step returns early, such as the visible-prompt checks in the
                        // "32" branch.
                        row.Cells["testvalue"].Value = tempstr;
                        // New pass and fail styles are built for each matched message, each with a
                        // bold copy of the grid's font. The prompt callbacks below capture these
                        // instances, so a verdict written long after this call still uses green or
                        // red bold.
                        var style = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Green,
                            Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold) // 设置粗体
                        };
                        var stylerror = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Red,
                            Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold) // 设置粗体
                        };
                        // The empty check comes before every id-specific branch. An empty cleaned
                        // value therefore fails the row even for ids that would open a prompt. For
                        // example, an empty "31" message marks 失败 and opens no sound-check prompt,
                        // and the final Invoke step still runs.
                        if (tempstr == "")
                        {
                            row.Cells["testOK"].Value = "失败";
                            row.Cells["testOK"].Style = stylerror;
                        }
                        else if (msgid == "8")
                        {
                            // The whole verdict for this id comes from Tools.FHCheckGPSisOK
                            // applied to the cleaned text: true gives 通过 in green, false gives 失败
                            // in red.
                            if (Tools.FHCheckGPSisOK(tempstr))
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
                        else if (msgid == "4")
                        {
                            // Any exception from the split and index below leaves the testOK cell
                            // untouched, because the catch block is empty. The row then keeps
                            // whatever verdict it had before.
                            try
                            {
                                // Parses the raw info, not the cleaned text. It takes the first
                                // comma-separated field and then the part after its first '='. For
                                // "k=v,x=y" the value is "v" and the row passes; for "k=,x=y" it
                                // is "" and the row fails. For "kv,x=y" there is no '=', so index
                                // 1 throws and the verdict is left unchanged. The value is kept in
                                // wifiname1.
                                wifiname1 = info.Split(',')[0].Split('=')[1];
                                if (wifiname1 != "")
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
                            catch
                            {
                            }
                        }
                        else if (msgid == "5")
                        {
                            // Only the text changes to 测试中; no style is set. The cell keeps
                            // whatever color an earlier verdict gave it, until a later message for
                            // the same row overwrites it.
                            row.Cells["testOK"].Value = "测试中";
                        }
                        else if (msgid == "7")
                        {
                            // String.Contains is an ordinal, case-sensitive match here. "Not
                            // Found" would not count, and any text without the exact substring
                            // "not found" passes.
                            if (tempstr.Contains("not found"))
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
                        else if (msgid == "12")
                        {
                            // Requires an exact match of the whole cleaned string. Trailing spaces
                            // or any extra text make this row fail.
                            if (tempstr == "The voice has been activated")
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
                        else if (msgid == "31")
                        {
                            // Invoke runs the block on the thread that owns the form's handle and
                            // waits until it finishes. The prompt form, its docking and the cell
                            // write below are therefore created and done on that thread.
                            this.Invoke(new Action(() =>
                            {
                                // A fresh command model is built for every prompt and handed to
                                // the ProductRecodingSoundCheckMic constructor. Across the 31, 33,
                                // 34 and 35 branches, only CmdName and Param2 differ; every other
                                // field holds the same literal values.
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "麦克风和喇叭测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "请对讲，然后听机器是否有播放你的对讲声音？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // The row shows 正在测试 until the prompt's callback replaces it with
                                // 通过 or 失败. If the callback fires with any other result, the row
                                // stays in this state.
                                row.Cells["testOK"].Value = "正在测试";
                                // Only port 1's prompt fields are closed. Prompts for ports 2 and
                                // 3 stay as they are, so the three ports can each have one prompt
                                // open at the same time.
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }
                                if (productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
                                {
                                    productFrmManualTest1.Close();
                                }
                                if (ProducKeyform1 != null && ProducKeyform1.Visible == true)
                                {
                                    ProducKeyform1.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // Called after the old prompts are closed and before the new
                                // prompt joins splitContainer2.Panel1. Whatever hidePanel1ctr
                                // hides therefore cannot include the prompt created next.
                                hidePanel1ctr();
                                // Overwrites the field. From here on, any earlier callback that
                                // reads productRecodingSoundCheckMicform1 sees this new instance.
                                // The constructor receives "-1", the port name and the model built
                                // above.
                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                // Among all the sound-check prompts in this method, only port 1's
                                // "31" prompt gets setlabdescfont. Every sound-check prompt gets
                                // notshowtimer, though the call comes at different points.
                                productRecodingSoundCheckMicform1.setlabdescfont();
                                productRecodingSoundCheckMicform1.notshowtimer();
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                // WinForms refuses to add a top-level form to another control's
                                // Controls collection. TopLevel must therefore be false before the
                                // Controls.Add call below, or that call throws.
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new System.Drawing.Point(0, 0);
                                // Port 1's prompts always go into splitContainer2.Panel1. Port 2
                                // uses splitContainer3 and port 3 uses splitContainer4.
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                // Sized to the panel's client area after joining the collection.
                                // Together with Dock.Fill, the prompt covers the whole panel.
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
                                // The callback reads FormResult from the field, not from a
                                // captured instance. It therefore sees whichever prompt the field
                                // holds when the callback runs. Results other than OK and No
                                // set no verdict and do not start the next test.
                                productRecodingSoundCheckMicform1.SetCallback((result) =>
                                {
                                    // A pass writes 通过 with the captured green style and then
                                    // calls doManualtest1 to continue the sequence. The row
                                    // written is the one captured from this message, not the
                                    // grid's current row.
                                    if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        //自动化运行下一个
                                        doManualtest1();
                                    }
                                    else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        // A 失败 answer also advances. A manual failure does not
                                        // stop the sequence; only a result other than OK or No
                                        // leaves it waiting.
                                        doManualtest1();
                                    }

                                });
                                // The callback is registered before Show, so it is already in
                                // place before the prompt appears.
                                productRecodingSoundCheckMicform1.Show();
                            }));
                        }
                        else if (msgid == "32")
                        {
                            // Reached only when ProducKeyform1 is visible, because of the guard at
                            // the top of the loop. While a sound-check or manual-test prompt is
                            // open for port 1, this id returns at once. The testvalue text is
                            // already written, but the final selection step and the broadcast are
                            // skipped.
                            if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
                            {
                                return;
                            }
                            if (productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
                            {
                                return;
                            }
                            this.Invoke(new Action(() =>
                            {
                                // Writes to whichever row is current in dtGridView1, which can
                                // differ from the row whose id matched. The matched row still
                                // becomes current afterwards, in the final Invoke step.
                                dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";
                                //恢复界面
                                RestoreParentForm();
                            }));
                        }
                        else if (msgid == "33")
                        {
                            // Follows the "31" flow with a different question and without
                            // setlabdescfont. Here notshowtimer is called after sizing, and the
                            // callback also sends a command before advancing.
                            this.Invoke(new Action(() =>
                            {
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "开启红外灯测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "红外灯开启后是否有明显效果？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // Marked as in progress inside the Invoke, so the mark and the
                                // prompt appear together on the form's thread.
                                row.Cells["testOK"].Value = "正在测试";
                                // Closing before the field is reassigned makes sure the visible
                                // prompt is the one the field refers to. A callback that reads the
                                // field then matches what the user sees.
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }
                                if (productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
                                {
                                    productFrmManualTest1.Close();
                                }
                                if (ProducKeyform1 != null && ProducKeyform1.Visible == true)
                                {
                                    ProducKeyform1.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // Same place in the order as the "31" branch: after the old
                                // prompts close and before the new one is added to the panel.
                                hidePanel1ctr();
                                // Uses the same constructor arguments as the "31" branch. Only the
                                // model's text differs, so the prompt type is shared by the sound
                                // and the other yes/no checks.
                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new System.Drawing.Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
                                // notshowtimer is called after the prompt is docked and sized, but
                                // still before the callback is set and before Show.
                                productRecodingSoundCheckMicform1.notshowtimer();
                                productRecodingSoundCheckMicform1.SetCallback((result) =>
                                {
                                    // The answer is read from the field when the callback runs, so
                                    // it sees whichever prompt the field holds at that moment.
                                    if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        // On either answer, the text msg_id=34 is sent through
                                        // _portManager to the same port before doManualtest1 runs.
                                        // The send is identical in the pass and fail paths.
                                        string command = "msg_id=34";
                                        _portManager.SendCommand(portName, command);
                                        //自动化运行下一个
                                        doManualtest1();
                                    }
                                    else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                    {
                                        // The fail path sends the same command as the pass path,
                                        // so the follow-up message goes out whatever the user
                                        // answers.
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        string command = "msg_id=34";
                                        _portManager.SendCommand(portName, command);
                                        //自动化运行下一个
                                        doManualtest1();
                                    }

                                });
                                // Shown only after the callback is attached, so an immediate
                                // answer cannot be lost.
                                productRecodingSoundCheckMicform1.Show();
                            }));
                        }
                        else if (msgid == "34")
                        {
                            // Same prompt setup as "33", with the second question text and with no
                            // command sent. For ports 1 and 2 this branch keeps the same CmdName
                            // as "33".
                            this.Invoke(new Action(() =>
                            {
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "开启红外灯测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "红外灯关闭后是否有明显效果？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // The in-progress mark replaces any verdict this row already held,
                                // including one written by an earlier prompt.
                                row.Cells["testOK"].Value = "正在测试";
                                // Each prompt-opening branch repeats this three-field close
                                // sequence, so at most one of port 1's prompts stays visible once
                                // the new one is shown.
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }
                                if (productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
                                {
                                    productFrmManualTest1.Close();
                                }
                                if (ProducKeyform1 != null && ProducKeyform1.Visible == true)
                                {
                                    ProducKeyform1.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // After the old prompts close and before the new prompt is added,
                                // as in the other prompt branches.
                                hidePanel1ctr();
                                // A new instance each time. Earlier instances are closed if they
                                // were visible but are not removed from the panel's Controls here.
                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new System.Drawing.Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
                                // As in "33", notshowtimer runs after docking and sizing and
                                // before the callback is attached.
                                productRecodingSoundCheckMicform1.notshowtimer();
                                productRecodingSoundCheckMicform1.SetCallback((result) =>
                                {
                                    // OK gives a green 通过 and advances; No gives a red 失败 and
                                    // advances. Any other result does nothing.
                                    if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        //自动化运行下一个
                                        doManualtest1();
                                    }
                                    else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                    {
                                        // No command is sent here, unlike the "33" callback. The
                                        // fail path only writes the verdict and advances.
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        //自动化运行下一个
                                        doManualtest1();
                                    }

                                });
                                // Showing the prompt is the last step of the Invoke, so Invoke
                                // returns to the caller only after the prompt is visible.
                                productRecodingSoundCheckMicform1.Show();
                            }));
                        }
                        else if (msgid == "35")
                        {
                            // Same sound-check prompt shape as "33" and "34", with its own CmdName
                            // and question, and no command sent on an answer.
                            this.Invoke(new Action(() =>
                            {
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "Ledd灯测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "是否有看到Led灯在闪烁？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // Set inside the Invoke, before the prompts are closed. If a close
                                // triggers some other handler, this row already reads as in
                                // progress.
                                row.Cells["testOK"].Value = "正在测试";
                                // This close sequence runs before the new prompt replaces the
                                // field, so none of the close calls act on the prompt about to be
                                // created.
                                if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
                                {
                                    productRecodingSoundCheckMicform1.Close();
                                }
                                if (productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
                                {
                                    productFrmManualTest1.Close();
                                }
                                if (ProducKeyform1 != null && ProducKeyform1.Visible == true)
                                {
                                    ProducKeyform1.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // Keeps the same order as the other prompt branches: old prompts
                                // closed, layout reset, then the new prompt added.
                                hidePanel1ctr();
                                // The shared constructor again: "-1", the port name and the model
                                // built for this question.
                                productRecodingSoundCheckMicform1 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                productRecodingSoundCheckMicform1.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform1.TopLevel = false;
                                productRecodingSoundCheckMicform1.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform1.Location = new System.Drawing.Point(0, 0);
                                splitContainer2.Panel1.Controls.Add(productRecodingSoundCheckMicform1);
                                productRecodingSoundCheckMicform1.Size = splitContainer2.Panel1.ClientSize;
                                // notshowtimer after sizing, as in "33" and "34"; only the port 1
                                // "31" prompt calls it right after construction.
                                productRecodingSoundCheckMicform1.notshowtimer();
                                productRecodingSoundCheckMicform1.SetCallback((result) =>
                                {
                                    // The verdict cell and the styles used here are the ones
                                    // captured when this message arrived.
                                    if (productRecodingSoundCheckMicform1.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK"].Value = "通过";
                                        row.Cells["testOK"].Style = style;
                                        //自动化运行下一个
                                        doManualtest1();
                                    }
                                    else if (productRecodingSoundCheckMicform1.FormResult == DialogResult.No)
                                    {
                                        // A 失败 answer still calls doManualtest1, the same as a
                                        // pass.
                                        row.Cells["testOK"].Value = "失败";
                                        row.Cells["testOK"].Style = stylerror;
                                        //自动化运行下一个
                                        doManualtest1();
                                    }

                                });
                                // Shown last; the method continues to the final Invoke step once
                                // this Invoke returns.
                                productRecodingSoundCheckMicform1.Show();
                            }));
                        }
                        else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58")
                        {
                            // The three substring tests run in order and the first hit wins. A
                            // message that contains none of them changes only the testvalue cell:
                            // it sets no verdict, opens no prompt and does not call doManualtest1.
                            // The tests are ordinal and case-sensitive.
                            if (tempstr.Contains("Camera Switch"))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    // Selects the matched row and makes its value cell current
                                    // before clicking btnrefresh1. Whatever the Click handler
                                    // reads from the grid selection therefore already points at
                                    // this row.
                                    row.Selected = true;
                                    dtGridView1.CurrentCell = row.Cells["testvalue"];
                                    // PerformClick raises the button's Click event synchronously,
                                    // inside this Invoke. The refresh runs before the old prompts
                                    // are closed and the new one is built.
                                    btnrefresh1.PerformClick();
                                    // The earlier prompts close after the refresh click, not
                                    // before it. Any of them still visible are therefore still
                                    // open while the Click handler runs.
                                    if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
                                    {
                                        productRecodingSoundCheckMicform1.Close();
                                    }
                                    if (productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
                                    {
                                        productFrmManualTest1.Close();
                                    }
                                    if (ProducKeyform1 != null && ProducKeyform1.Visible == true)
                                    {
                                        ProducKeyform1.Close();
                                    }
                                    //恢复界面
                                    RestoreParentForm();
                                    // Same ordering as in the sound-check branches: hidePanel1ctr
                                    // runs after the old prompts close and before the new one is
                                    // added.
                                    hidePanel1ctr();
                                    // This branch overwrites productFrmManualTest1, not the
                                    // sound-check field. The constructor receives the refresh
                                    // question, an empty string and null.
                                    productFrmManualTest1 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                    // setlabdescfont is called on the "Camera Switch" prompt but
                                    // not on the "Same Camera" prompt below.
                                    productFrmManualTest1.setlabdescfont();
                                    productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest1.TopLevel = false;
                                    productFrmManualTest1.Dock = DockStyle.Fill;
                                    productFrmManualTest1.Location = new System.Drawing.Point(0, 0);
                                    // Goes into the same splitContainer2.Panel1 that the
                                    // sound-check prompts use, so one panel holds whichever port 1
                                    // prompt was opened last.
                                    splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                                    productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;
                                    // Same outcome rule as the sound-check prompts: OK passes,
                                    // No fails, both advance, anything else leaves the row in
                                    // its prior state.
                                    productFrmManualTest1.SetCallback((result) =>
                                    {
                                        // Reads the manual-test field, so a later reassignment of
                                        // productFrmManualTest1 changes which form's result this
                                        // callback sees.
                                        if (productFrmManualTest1.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK"].Value = "通过";
                                            row.Cells["testOK"].Style = style;
                                            //自动化运行下一个
                                            doManualtest1();
                                        }
                                        else if (productFrmManualTest1.FormResult == DialogResult.No)
                                        {
                                            // A failed video check still advances the sequence
                                            // through doManualtest1.
                                            row.Cells["testOK"].Value = "失败";
                                            row.Cells["testOK"].Style = stylerror;
                                            //自动化运行下一个
                                            doManualtest1();
                                        }
                                    });
                                    // Shown after the callback is attached, the same order as
                                    // every other prompt here.
                                    productFrmManualTest1.Show();
                                }));
                            }
                            else if (tempstr.Contains("Same Camera"))
                            {
                                // Like "Camera Switch" but without clicking btnrefresh1 and
                                // without setlabdescfont. The question asks only to confirm the
                                // picture.
                                this.Invoke(new Action(() =>
                                {
                                    // Row selection and the current cell are set first, so the
                                    // grid shows the row under test while the prompt is open.
                                    row.Selected = true;
                                    dtGridView1.CurrentCell = row.Cells["testvalue"];
                                    // Closes the same three port 1 prompts as every other prompt
                                    // branch before replacing productFrmManualTest1.
                                    if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible == true)
                                    {
                                        productRecodingSoundCheckMicform1.Close();
                                    }
                                    if (productFrmManualTest1 != null && productFrmManualTest1.Visible == true)
                                    {
                                        productFrmManualTest1.Close();
                                    }
                                    if (ProducKeyform1 != null && ProducKeyform1.Visible == true)
                                    {
                                        ProducKeyform1.Close();
                                    }
                                    //恢复界面
                                    RestoreParentForm();
                                    // Called after the close sequence and before the new
                                    // manual-test prompt is added to the panel.
                                    hidePanel1ctr();
                                    // Constructed with the shorter question, an empty string and
                                    // null, the same shape as in the "Camera Switch" branch.
                                    productFrmManualTest1 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest1.TopLevel = false;
                                    productFrmManualTest1.Dock = DockStyle.Fill;
                                    productFrmManualTest1.Location = new System.Drawing.Point(0, 0);
                                    splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                                    productFrmManualTest1.Size = splitContainer2.Panel1.ClientSize;
                                    // The callback is set before Show and follows the outcome rule
                                    // described for the manual-test prompt above.
                                    productFrmManualTest1.SetCallback((result) =>
                                    {
                                        // Only OK and No write a verdict; any other result leaves
                                        // 正在测试 or the earlier value in place.
                                        if (productFrmManualTest1.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK"].Value = "通过";
                                            row.Cells["testOK"].Style = style;
                                            //自动化运行下一个
                                            doManualtest1();
                                        }
                                        else if (productFrmManualTest1.FormResult == DialogResult.No)
                                        {
                                            // Fail still advances, so one rejected video check
                                            // does not stall the remaining tests.
                                            row.Cells["testOK"].Value = "失败";
                                            row.Cells["testOK"].Style = stylerror;
                                            //自动化运行下一个
                                            doManualtest1();
                                        }
                                    });
                                    // Show is the last UI step of this Invoke.
                                    productFrmManualTest1.Show();
                                }));
                            }
                            else if (tempstr.Contains("Not support") || tempstr.Contains("Not online"))
                            {
                                // Fails immediately without asking the user and then moves on with
                                // doManualtest1. The matched row is selected, but CurrentCell is
                                // not changed here; the final Invoke step does that.
                                this.Invoke(new Action(() =>
                                {
                                    row.Selected = true;
                                    // Written inside the Invoke, unlike the fail writes in the
                                    // simple branches above, which happen on the calling thread.
                                    row.Cells["testOK"].Value = "失败";
                                    row.Cells["testOK"].Style = stylerror;
                                    //自动化运行下一个
                                    doManualtest1();
                                }));
                            }
                        }
                        else
                        {
                            // Any other matched id with a non-empty value passes outright. That
                            // includes "2", whose verdict is re-evaluated in the Invoke step that
                            // follows.
                            row.Cells["testOK"].Value = "通过";
                            row.Cells["testOK"].Style = style;
                        }
                        // Runs for every matched message that reaches this point, including those
                        // that just opened a prompt. Because it runs after the prompt branches,
                        // this Invoke also moves the current cell to the matched row.
                        this.Invoke(new Action(() =>
                        {
                            // textBoxVersion is shared by all three ports, and the first "2" value
                            // to arrive sets it. Example: port 1 sends "Version=1.0.3", so the box
                            // becomes "1.0.3" and that row keeps the 通过 from the default branch. A
                            // later "1.0.4" from any port then fails, and "1.0.3" passes.
                            if (msgid == "2")
                            {
                                // When the box is empty this step only records the value and
                                // leaves the earlier verdict as it is. An empty value therefore
                                // stays 失败, and the box stays empty.
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = tempstr;
                                }
                                else
                                {
                                    // An exact, case-sensitive string comparison against the
                                    // recorded version. Any difference in the cleaned text fails
                                    // the row.
                                    if (textBoxVersion.Text == tempstr)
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
                            }
                            // The column check keeps CurrentCell from being set to a column that
                            // does not exist. In port 1's block, row selection also depends on
                            // this check; ports 2 and 3 select the row regardless.
                            if (dtGridView1.Columns.Contains("testvalue"))
                            {
                                dtGridView1.CurrentCell = row.Cells["testvalue"];
                                row.Selected = true;
                            }
                        }));
                        // Stops after the first matching row. Duplicate ids further down the grid
                        // never receive this message.
                        break;
                    }
                }
            }
            else if (portName == labelusb2.Text)
            {
                // Mirrors port 1 with dtGridView2 and the "2"-suffixed columns. The prompts go to
                // splitContainer3.Panel1, the sequence advances through doManualtest2, and the
                // prompt fields end in 2.
                foreach (DataGridViewRow row in dtGridView2.Rows)
                {
                    // Same early exit as port 1, keyed on ProducKeyform2. It fires on the first
                    // row for id "32" when that form is null or hidden, and it skips the
                    // broadcast.
                    if (msgid == "32")
                    {
                        if (ProducKeyform2 == null || ProducKeyform2.Visible == false)
                        {
                            return;
                        }
                    }
                    // Matches on the msgid2 column, using the same ToString equality as port 1.
                    if (row.Cells["msgid2"].Value?.ToString() == msgid)
                    {
                        // The same marker removal as port 1. The cleaned text goes to testvalue2
                        // and feeds the branches below.
                        var tempstr = info.Replace("Version=", "").Replace("UUID=", "").Replace("Gsensor ", "");
                        row.Cells["testvalue2"].Value = tempstr;
                        // The styles are built from dtGridView2's font, so the bold text follows
                        // that grid's own font.
                        var style = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Green,
                            Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold) // 设置粗体
                        };
                        var stylerror = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Red,
                            Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold) // 设置粗体
                        };
                        // An empty cleaned value fails the row before any id-specific rule is
                        // tried, as in port 1.
                        if (tempstr == "")
                        {
                            row.Cells["testOK2"].Value = "失败";
                            row.Cells["testOK2"].Style = stylerror;
                        }
                        else if (msgid == "8")
                        {
                            // The same check as port 1, applied to this port's cleaned text.
                            if (Tools.FHCheckGPSisOK(tempstr))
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
                        else if (msgid == "4")
                        {
                            // As in port 1, a parse exception is swallowed and testOK2 keeps its
                            // previous content.
                            try
                            {
                                // Uses the raw info and stores the result in wifiname2. Example:
                                // "a=net,b=1" gives "net" and a pass.
                                wifiname2 = info.Split(',')[0].Split('=')[1];
                                if (wifiname2 != "")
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
                            catch
                            {
                            }
                        }
                        else if (msgid == "5")
                        {
                            // Text only, no style, so an earlier color stays on the cell.
                            row.Cells["testOK2"].Value = "测试中";
                        }
                        else if (msgid == "7")
                        {
                            // Ordinal substring test: only the exact "not found" fails.
                            if (tempstr.Contains("not found"))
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
                        else if (msgid == "12")
                        {
                            // The whole cleaned string must equal the expected sentence exactly.
                            if (tempstr == "The voice has been activated")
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
                        else if (msgid == "31")
                        {
                            // The port 2 sound-check prompt. Unlike port 1, it calls notshowtimer
                            // straight after construction and does not call setlabdescfont.
                            this.Invoke(new Action(() =>
                            {
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "麦克风和喇叭测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "请对讲，然后听机器是否有播放你的对讲声音？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // In progress until the prompt answers OK or No.
                                row.Cells["testOK2"].Value = "正在测试";
                                // Closes only port 2's prompts, leaving ports 1 and 3 untouched.
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }
                                if (productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
                                {
                                    productFrmManualTest2.Close();
                                }
                                if (ProducKeyform2 != null && ProducKeyform2.Visible == true)
                                {
                                    ProducKeyform2.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // hidePanel2ctr is port 2's counterpart and runs after the old
                                // prompts close and before the new one is added.
                                hidePanel2ctr();
                                // Reassigns productRecodingSoundCheckMicform2, which the callback
                                // below reads when it runs.
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                // Here notshowtimer is called before the form is made a child. In
                                // the "33" and "34" branches it is called after sizing.
                                productRecodingSoundCheckMicform2.notshowtimer();
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                // A non-top-level form is required before the Controls.Add into
                                // splitContainer3.Panel1.
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new System.Drawing.Point(0, 0);
                                // Port 2's prompts all share splitContainer3.Panel1.
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
                                productRecodingSoundCheckMicform2.SetCallback((result) =>
                                {
                                    // OK passes and advances through doManualtest2.
                                    if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK2"].Value = "通过";
                                        row.Cells["testOK2"].Style = style;
                                        //自动化运行下一个
                                        doManualtest2();
                                    }
                                    else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        // A failure also advances port 2's sequence.
                                        doManualtest2();
                                    }

                                });
                                // Shown after the callback is attached.
                                productRecodingSoundCheckMicform2.Show();
                            }));
                        }
                        else if (msgid == "32")
                        {
                            // While a port 2 prompt is visible, the message stops here; its
                            // testvalue2 text is already written, and the broadcast is skipped.
                            if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
                            {
                                return;
                            }
                            if (productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
                            {
                                return;
                            }
                            this.Invoke(new Action(() =>
                            {
                                // Writes to dtGridView2's current row, which may not be the row
                                // with id "32".
                                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";
                                //恢复界面
                                RestoreParentForm();
                            }));
                        }
                        else if (msgid == "33")
                        {
                            // Port 2's version of the "33" flow. It sends msg_id=34 to the same
                            // port on either answer before advancing.
                            this.Invoke(new Action(() =>
                            {
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "开启红外灯测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "红外灯开启后是否有明显效果？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // The in-progress mark is written on the form's thread as part of
                                // the Invoke.
                                row.Cells["testOK2"].Value = "正在测试";
                                // The close sequence keeps at most one of port 2's prompts
                                // visible.
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }
                                if (productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
                                {
                                    productFrmManualTest2.Close();
                                }
                                if (ProducKeyform2 != null && ProducKeyform2.Visible == true)
                                {
                                    ProducKeyform2.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // The panel reset runs before the new prompt is added.
                                hidePanel2ctr();
                                // A new instance replaces the field; the callback reads the answer
                                // from this field.
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new System.Drawing.Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
                                // notshowtimer is called after sizing in this branch.
                                productRecodingSoundCheckMicform2.notshowtimer();
                                productRecodingSoundCheckMicform2.SetCallback((result) =>
                                {
                                    // Reads FormResult from the field when the callback runs.
                                    if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK2"].Value = "通过";
                                        row.Cells["testOK2"].Style = style;
                                        // Sends msg_id=34 through _portManager to port 2 before
                                        // doManualtest2 runs.
                                        string command = "msg_id=34";
                                        _portManager.SendCommand(portName, command);
                                        //自动化运行下一个
                                        doManualtest2();
                                    }
                                    else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                    {
                                        // The fail path also sends msg_id=34 and then advances.
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        // The send happens on both answers, so the follow-up
                                        // command does not depend on the verdict.
                                        string command = "msg_id=34";
                                        _portManager.SendCommand(portName, command);
                                        doManualtest2();
                                        //自动化运行下一个
                                    }

                                });
                                // Shown last in the Invoke.
                                productRecodingSoundCheckMicform2.Show();
                            }));
                        }
                        else if (msgid == "34")
                        {
                            // Port 2's "34" prompt: the same setup as "33" with the second
                            // question and no command sent.
                            this.Invoke(new Action(() =>
                            {
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "开启红外灯测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "红外灯关闭后是否有明显效果？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // The in-progress mark replaces any earlier verdict in this row.
                                row.Cells["testOK2"].Value = "正在测试";
                                // Closes port 2's visible prompts before reassigning the field.
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }
                                if (productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
                                {
                                    productFrmManualTest2.Close();
                                }
                                if (ProducKeyform2 != null && ProducKeyform2.Visible == true)
                                {
                                    ProducKeyform2.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // Resets port 2's panel before adding the prompt.
                                hidePanel2ctr();
                                // The shared constructor with "-1", the port name and this model.
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new System.Drawing.Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
                                // notshowtimer after sizing, as in "33".
                                productRecodingSoundCheckMicform2.notshowtimer();
                                productRecodingSoundCheckMicform2.SetCallback((result) =>
                                {
                                    // OK passes and advances.
                                    if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK2"].Value = "通过";
                                        row.Cells["testOK2"].Style = style;
                                        //自动化运行下一个
                                        doManualtest2();
                                    }
                                    else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        // No fails and advances, without sending any command.
                                        doManualtest2();
                                        //自动化运行下一个
                                    }

                                });
                                // Shown after the callback is set.
                                productRecodingSoundCheckMicform2.Show();
                            }));
                        }
                        else if (msgid == "35")
                        {
                            // Port 2's "35" prompt. Like its "31" prompt, it calls notshowtimer
                            // right after construction.
                            this.Invoke(new Action(() =>
                            {
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "Ledd灯测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "是否有看到Led灯在闪烁？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // Marked in progress before the old prompts close.
                                row.Cells["testOK2"].Value = "正在测试";
                                // Keeps port 2 down to one visible prompt.
                                if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
                                {
                                    productRecodingSoundCheckMicform2.Close();
                                }
                                if (productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
                                {
                                    productFrmManualTest2.Close();
                                }
                                if (ProducKeyform2 != null && ProducKeyform2.Visible == true)
                                {
                                    ProducKeyform2.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // Panel reset before the new prompt is added.
                                hidePanel2ctr();
                                productRecodingSoundCheckMicform2 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                // notshowtimer is called right after construction here, before the
                                // docking setup.
                                productRecodingSoundCheckMicform2.notshowtimer();
                                productRecodingSoundCheckMicform2.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform2.TopLevel = false;
                                productRecodingSoundCheckMicform2.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform2.Location = new System.Drawing.Point(0, 0);
                                splitContainer3.Panel1.Controls.Add(productRecodingSoundCheckMicform2);
                                productRecodingSoundCheckMicform2.Size = splitContainer3.Panel1.ClientSize;
                                productRecodingSoundCheckMicform2.SetCallback((result) =>
                                {
                                    // The verdict goes to the row captured from this message.
                                    if (productRecodingSoundCheckMicform2.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK2"].Value = "通过";
                                        row.Cells["testOK2"].Style = style;
                                        //自动化运行下一个
                                        doManualtest2();
                                    }
                                    else if (productRecodingSoundCheckMicform2.FormResult == DialogResult.No)
                                    {
                                        // A failure still continues the sequence.
                                        row.Cells["testOK2"].Value = "失败";
                                        row.Cells["testOK2"].Style = stylerror;
                                        //自动化运行下一个
                                        doManualtest2();
                                    }

                                });
                                // Shown last.
                                productRecodingSoundCheckMicform2.Show();
                            }));
                        }
                        else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58")
                        {
                            // The same three-way substring dispatch as port 1. Text matching none
                            // of the three leaves testOK2 untouched and does not advance.
                            if (tempstr.Contains("Camera Switch"))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    // Selects the row and makes testvalue2 current before
                                    // btnrefresh2 is clicked.
                                    row.Selected = true;
                                    dtGridView2.CurrentCell = row.Cells["testvalue2"];
                                    // Raises btnrefresh2's Click synchronously, before the old
                                    // prompts are closed.
                                    btnrefresh2.PerformClick();
                                    // The old prompts close after the refresh click, as in port 1.
                                    if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
                                    {
                                        productRecodingSoundCheckMicform2.Close();
                                    }
                                    if (productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
                                    {
                                        productFrmManualTest2.Close();
                                    }
                                    if (ProducKeyform2 != null && ProducKeyform2.Visible == true)
                                    {
                                        ProducKeyform2.Close();
                                    }
                                    //恢复界面
                                    RestoreParentForm();
                                    // Panel reset after the close sequence.
                                    hidePanel2ctr();
                                    // Replaces productFrmManualTest2 with the refresh question, an
                                    // empty string and null.
                                    productFrmManualTest2 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                    // setlabdescfont only on this "Camera Switch" prompt, as in
                                    // port 1.
                                    productFrmManualTest2.setlabdescfont();
                                    productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest2.TopLevel = false;
                                    productFrmManualTest2.Dock = DockStyle.Fill;
                                    productFrmManualTest2.Location = new System.Drawing.Point(0, 0);
                                    // Added to splitContainer3.Panel1 alongside any closed earlier
                                    // prompts.
                                    splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                                    productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;
                                    productFrmManualTest2.SetCallback((result) =>
                                    {
                                        // Reads the manual-test field when the callback runs.
                                        if (productFrmManualTest2.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK2"].Value = "通过";
                                            row.Cells["testOK2"].Style = style;
                                            //自动化运行下一个
                                            doManualtest2();
                                        }
                                        else if (productFrmManualTest2.FormResult == DialogResult.No)
                                        {
                                            // Fail still advances through doManualtest2.
                                            row.Cells["testOK2"].Value = "失败";
                                            row.Cells["testOK2"].Style = stylerror;
                                            //自动化运行下一个
                                            doManualtest2();
                                        }
                                    });
                                    // Shown after the callback is set.
                                    productFrmManualTest2.Show();
                                }));
                            }
                            else if (tempstr.Contains("Same Camera"))
                            {
                                // Like "Camera Switch" but with no refresh click and no
                                // setlabdescfont.
                                this.Invoke(new Action(() =>
                                {
                                    // Selection is moved to the matched row before the prompt
                                    // opens.
                                    row.Selected = true;
                                    dtGridView2.CurrentCell = row.Cells["testvalue2"];
                                    // Closes port 2's prompts before replacing the manual-test
                                    // field.
                                    if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible == true)
                                    {
                                        productRecodingSoundCheckMicform2.Close();
                                    }
                                    if (productFrmManualTest2 != null && productFrmManualTest2.Visible == true)
                                    {
                                        productFrmManualTest2.Close();
                                    }
                                    if (ProducKeyform2 != null && ProducKeyform2.Visible == true)
                                    {
                                        ProducKeyform2.Close();
                                    }
                                    //恢复界面
                                    RestoreParentForm();
                                    // Panel reset before the new prompt is added.
                                    hidePanel2ctr();
                                    // Uses the shorter question.
                                    productFrmManualTest2 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest2.TopLevel = false;
                                    productFrmManualTest2.Dock = DockStyle.Fill;
                                    productFrmManualTest2.Location = new System.Drawing.Point(0, 0);
                                    splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                                    productFrmManualTest2.Size = splitContainer3.Panel1.ClientSize;
                                    // OK passes, No fails; both call doManualtest2.
                                    productFrmManualTest2.SetCallback((result) =>
                                    {
                                        if (productFrmManualTest2.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK2"].Value = "通过";
                                            row.Cells["testOK2"].Style = style;
                                            //自动化运行下一个
                                            doManualtest2();
                                        }
                                        else if (productFrmManualTest2.FormResult == DialogResult.No)
                                        {
                                            // A rejected check does not stop the sequence.
                                            row.Cells["testOK2"].Value = "失败";
                                            row.Cells["testOK2"].Style = stylerror;
                                            //自动化运行下一个
                                            doManualtest2();
                                        }
                                    });
                                    // Shown last.
                                    productFrmManualTest2.Show();
                                }));
                            }
                            else if (tempstr.Contains("Not support") || tempstr.Contains("Not online"))
                            {
                                // Fails without a prompt and advances at once.
                                this.Invoke(new Action(() =>
                                {
                                    row.Selected = true;
                                    row.Cells["testOK2"].Value = "失败";
                                    row.Cells["testOK2"].Style = stylerror;
                                    //自动化运行下一个
                                    doManualtest2();
                                }));
                            }
                        }
                        else
                        {
                            // Default pass for any other matched id with non-empty text, including
                            // "2" before its version check.
                            row.Cells["testOK2"].Value = "通过";
                            row.Cells["testOK2"].Style = style;
                        }
                        // The final step for port 2. Unlike port 1, it selects the row even when
                        // the testvalue2 column is missing.
                        this.Invoke(new Action(() =>
                        {
                            if (msgid == "2")
                            {
                                // Uses the same textBoxVersion as ports 1 and 3, so whichever port
                                // reports "2" first sets the reference for all three.
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = tempstr;
                                }
                                else
                                {
                                    // An exact comparison with the recorded version decides pass
                                    // or fail.
                                    if (textBoxVersion.Text == tempstr)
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
                            }
                            // Guards against a missing column before CurrentCell is set.
                            if (dtGridView2.Columns.Contains("testvalue2"))
                            {
                                dtGridView2.CurrentCell = row.Cells["testvalue2"];
                            }

                            // Runs unconditionally, unlike the selection step in port 1's block.
                            row.Selected = true;
                        }));
                        // Only the first row with this id is handled.
                        break;
                    }
                }
            }
            else if (portName == labelusb3.Text)
            {
                // Mirrors the other two ports with dtGridView3, the "3"-suffixed columns,
                // splitContainer4.Panel1, hidePanel3ctr and doManualtest3.
                foreach (DataGridViewRow row in dtGridView3.Rows)
                {
                    if (msgid == "32")
                    {
                        // Same early return for id "32" as ports 1 and 2, keyed on ProducKeyform3.
                        // It skips the broadcast.
                        if (ProducKeyform3 == null || ProducKeyform3.Visible == false)
                        {
                            return;
                        }
                    }
                    // Matches on the msgid3 column.
                    if (row.Cells["msgid3"].Value?.ToString() == msgid)
                    {
                        // The same cleaning as the other ports; the result goes to testvalue3.
                        var tempstr = info.Replace("Version=", "").Replace("UUID=", "").Replace("Gsensor ", "");
                        row.Cells["testvalue3"].Value = tempstr;
                        // The styles are taken from dtGridView3's font.
                        var style = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Green,
                            Font = new System.Drawing.Font(dtGridView3.Font, System.Drawing.FontStyle.Bold) // 设置粗体
                        };
                        var stylerror = new DataGridViewCellStyle
                        {
                            ForeColor = System.Drawing.Color.Red,
                            Font = new System.Drawing.Font(dtGridView3.Font, System.Drawing.FontStyle.Bold) // 设置粗体
                        };
                        // An empty value fails the row before any id-specific rule is applied.
                        if (tempstr == "")
                        {
                            row.Cells["testOK3"].Value = "失败";
                            row.Cells["testOK3"].Style = stylerror;
                        }
                        else if (msgid == "8")
                        {
                            // The same check helper as the other ports.
                            if (Tools.FHCheckGPSisOK(tempstr))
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
                        else if (msgid == "4")
                        {

                            // A parse failure leaves testOK3 unchanged through the empty catch.
                            try
                            {
                                // Parses the raw info into wifiname3: the first comma field, then
                                // the text after its first '='.
                                wifiname3 = info.Split(',')[0].Split('=')[1];
                                if (wifiname3 != "")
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
                            catch
                            {
                            }
                        }
                        else if (msgid == "5")
                        {
                            // Text only; any earlier color stays on the cell.
                            row.Cells["testOK3"].Value = "测试中";
                        }
                        else if (msgid == "7")
                        {
                            // Fails only on the exact substring "not found".
                            if (tempstr.Contains("not found"))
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
                        else if (msgid == "12")
                        {
                            // Passes only on an exact match of the whole sentence.
                            if (tempstr == "The voice has been activated")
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
                        else if (msgid == "31")
                        {
                            // Port 3's sound-check prompt: no setlabdescfont, and notshowtimer
                            // called after sizing.
                            this.Invoke(new Action(() =>
                            {
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "麦克风和喇叭测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "请对讲，然后听机器是否有播放你的对讲声音？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // In progress until the callback gets OK or No.
                                row.Cells["testOK3"].Value = "正在测试";
                                // Closes only port 3's prompts.
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible == true)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }
                                if (productFrmManualTest3 != null && productFrmManualTest3.Visible == true)
                                {
                                    productFrmManualTest3.Close();
                                }
                                if (ProducKeyform3 != null && ProducKeyform3.Visible == true)
                                {
                                    ProducKeyform3.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // Resets port 3's panel before the prompt is added.
                                hidePanel3ctr();
                                // Reassigns productRecodingSoundCheckMicform3; the callback reads
                                // the answer from this field.
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new System.Drawing.Point(0, 0);
                                // Port 3's prompts live in splitContainer4.Panel1.
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;
                                // notshowtimer after sizing, before the callback is set.
                                productRecodingSoundCheckMicform3.notshowtimer();
                                productRecodingSoundCheckMicform3.SetCallback((result) =>
                                {
                                    // OK passes and advances through doManualtest3.
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        //自动化运行下一个
                                        doManualtest3();
                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        // Fail advances as well.
                                        doManualtest3();
                                    }

                                });
                                // Shown after the callback is attached.
                                productRecodingSoundCheckMicform3.Show();
                            }));
                        }
                        else if (msgid == "32")
                        {
                            // While a port 3 prompt is visible, the message stops after its value
                            // is shown; the broadcast is skipped.
                            if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible == true)
                            {
                                return;
                            }
                            if (productFrmManualTest3 != null && productFrmManualTest3.Visible == true)
                            {
                                return;
                            }
                            this.Invoke(new Action(() =>
                            {
                                // Marks dtGridView3's current row, not necessarily the matched
                                // one.
                                dtGridView3.CurrentRow.Cells["testOK3"].Value = "正在测试";
                                //恢复界面
                                RestoreParentForm();
                            }));
                        }
                        else if (msgid == "33")
                        {
                            // Port 3's "33" flow, which sends msg_id=34 on either answer.
                            this.Invoke(new Action(() =>
                            {
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "开启红外灯测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "红外灯开启后是否有明显效果？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // Marked in progress inside the Invoke.
                                row.Cells["testOK3"].Value = "正在测试";
                                // Closes port 3's visible prompts before the field is replaced.
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible == true)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }
                                if (productFrmManualTest3 != null && productFrmManualTest3.Visible == true)
                                {
                                    productFrmManualTest3.Close();
                                }
                                if (ProducKeyform3 != null && ProducKeyform3.Visible == true)
                                {
                                    ProducKeyform3.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // Panel reset before the new prompt is added.
                                hidePanel3ctr();
                                // The shared constructor arguments.
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new System.Drawing.Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;
                                // notshowtimer after sizing.
                                productRecodingSoundCheckMicform3.notshowtimer();
                                productRecodingSoundCheckMicform3.SetCallback((result) =>
                                {
                                    // Reads FormResult from the field at callback time.
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        // Sends msg_id=34 to port 3 through _portManager before
                                        // advancing.
                                        string command = "msg_id=34";
                                        _portManager.SendCommand(portName, command);
                                        //自动化运行下一个
                                        doManualtest3();
                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        // The fail path sends the same command.
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        string command = "msg_id=34";
                                        _portManager.SendCommand(portName, command);
                                        // Advances after the send, the same as the pass path.
                                        doManualtest3();
                                        //自动化运行下一个
                                    }

                                });
                                // Shown last.
                                productRecodingSoundCheckMicform3.Show();
                            }));
                        }
                        else if (msgid == "34")
                        {
                            // Port 3's "34" prompt. Its CmdName differs from the "34" CmdName used
                            // by ports 1 and 2; the question is the same.
                            this.Invoke(new Action(() =>
                            {
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "红外灯测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "红外灯关闭后是否有明显效果？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // Replaces any earlier verdict with the in-progress mark.
                                row.Cells["testOK3"].Value = "正在测试";
                                // Closes port 3's visible prompts.
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible == true)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }
                                if (productFrmManualTest3 != null && productFrmManualTest3.Visible == true)
                                {
                                    productFrmManualTest3.Close();
                                }
                                if (ProducKeyform3 != null && ProducKeyform3.Visible == true)
                                {
                                    ProducKeyform3.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // Panel reset before the prompt is added.
                                hidePanel3ctr();
                                // A new instance; earlier callbacks reading this field will see
                                // it.
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new System.Drawing.Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;
                                // notshowtimer after sizing.
                                productRecodingSoundCheckMicform3.notshowtimer();
                                productRecodingSoundCheckMicform3.SetCallback((result) =>
                                {
                                    // OK passes and advances.
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        //自动化运行下一个
                                        doManualtest3();
                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        // No fails and advances, with no command sent.
                                        doManualtest3();
                                        //自动化运行下一个
                                    }

                                });
                                // Shown after the callback is set.
                                productRecodingSoundCheckMicform3.Show();
                            }));
                        }
                        else if (msgid == "35")
                        {
                            // Port 3's "35" prompt, with the same question as the other ports.
                            this.Invoke(new Action(() =>
                            {
                                VELSANIA.DashCam.Core.Models.SolutionCmdModel cmdm = new Core.Models.SolutionCmdModel();
                                cmdm.Id = 0;
                                cmdm.CmdName = "Ledd灯测试";
                                cmdm.TestMethod = 2;
                                cmdm.TestMode = null;
                                cmdm.CmdAttr = 2;
                                cmdm.ImgSrc = null;
                                cmdm.ListenKey = "15";
                                cmdm.ListenValue = "15";
                                cmdm.OrderSort = 1;
                                cmdm.Param1 = "";
                                cmdm.Param2 = "是否有看到Led灯在闪烁？";
                                cmdm.ReturnKey = "";
                                cmdm.ReturnValue = "";
                                cmdm.SendCmd = "";
                                // Marked in progress before the old prompts close.
                                row.Cells["testOK3"].Value = "正在测试";
                                // Keeps port 3 down to one visible prompt.
                                if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible == true)
                                {
                                    productRecodingSoundCheckMicform3.Close();
                                }
                                if (productFrmManualTest3 != null && productFrmManualTest3.Visible == true)
                                {
                                    productFrmManualTest3.Close();
                                }
                                if (ProducKeyform3 != null && ProducKeyform3.Visible == true)
                                {
                                    ProducKeyform3.Close();
                                }
                                //恢复界面
                                RestoreParentForm();
                                // Panel reset before the new prompt is added.
                                hidePanel3ctr();
                                // The shared constructor with "-1", the port name and this model.
                                productRecodingSoundCheckMicform3 = new ProductRecodingSoundCheckMic("-1", portName, cmdm);
                                productRecodingSoundCheckMicform3.FormBorderStyle = FormBorderStyle.None;
                                productRecodingSoundCheckMicform3.TopLevel = false;
                                productRecodingSoundCheckMicform3.Dock = DockStyle.Fill;
                                productRecodingSoundCheckMicform3.Location = new System.Drawing.Point(0, 0);
                                splitContainer4.Panel1.Controls.Add(productRecodingSoundCheckMicform3);
                                productRecodingSoundCheckMicform3.Size = splitContainer4.Panel1.ClientSize;
                                // notshowtimer after sizing.
                                productRecodingSoundCheckMicform3.notshowtimer();
                                productRecodingSoundCheckMicform3.SetCallback((result) =>
                                {
                                    // The verdict goes to the row captured from this message.
                                    if (productRecodingSoundCheckMicform3.FormResult == DialogResult.OK)
                                    {
                                        row.Cells["testOK3"].Value = "通过";
                                        row.Cells["testOK3"].Style = style;
                                        //自动化运行下一个
                                        doManualtest3();
                                    }
                                    else if (productRecodingSoundCheckMicform3.FormResult == DialogResult.No)
                                    {
                                        // Failure continues the sequence.
                                        row.Cells["testOK3"].Value = "失败";
                                        row.Cells["testOK3"].Style = stylerror;
                                        //自动化运行下一个
                                        doManualtest3();
                                    }

                                });
                                // Shown last.
                                productRecodingSoundCheckMicform3.Show();
                            }));
                        }
                        else if (msgid == "51" || msgid == "52" || msgid == "53" || msgid == "54" || msgid == "55" || msgid == "56" || msgid == "57" || msgid == "58")
                        {
                            // The three-way substring dispatch, with the first match winning;
                            // other text sets no verdict.
                            if (tempstr.Contains("Camera Switch"))
                            {
                                this.Invoke(new Action(() =>
                                {
                                    // The matched row is selected and made current before
                                    // btnrefresh3 is clicked.
                                    row.Selected = true;
                                    dtGridView3.CurrentCell = row.Cells["testvalue3"];
                                    // Raises btnrefresh3's Click synchronously, before any prompt
                                    // is closed.
                                    btnrefresh3.PerformClick();
                                    // The old prompts close after the refresh, as in the other
                                    // ports.
                                    if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible == true)
                                    {
                                        productRecodingSoundCheckMicform3.Close();
                                    }
                                    if (productFrmManualTest3 != null && productFrmManualTest3.Visible == true)
                                    {
                                        productFrmManualTest3.Close();
                                    }
                                    if (ProducKeyform3 != null && ProducKeyform3.Visible == true)
                                    {
                                        ProducKeyform3.Close();
                                    }
                                    //恢复界面
                                    RestoreParentForm();
                                    // Panel reset after the close sequence.
                                    hidePanel3ctr();
                                    // Replaces productFrmManualTest3 with the refresh question.
                                    productFrmManualTest3 = new ProductFrmManualTest("正在刷新视频流，请确认视频画面是否显示正常？", "", null);
                                    // setlabdescfont only on this prompt among port 3's
                                    // manual-test prompts.
                                    productFrmManualTest3.setlabdescfont();
                                    productFrmManualTest3.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest3.TopLevel = false;
                                    productFrmManualTest3.Dock = DockStyle.Fill;
                                    productFrmManualTest3.Location = new System.Drawing.Point(0, 0);
                                    // Added to splitContainer4.Panel1.
                                    splitContainer4.Panel1.Controls.Add(productFrmManualTest3);
                                    productFrmManualTest3.Size = splitContainer4.Panel1.ClientSize;
                                    productFrmManualTest3.SetCallback((result) =>
                                    {
                                        // Reads the manual-test field at callback time.
                                        if (productFrmManualTest3.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK3"].Value = "通过";
                                            row.Cells["testOK3"].Style = style;
                                            //自动化运行下一个
                                            doManualtest3();
                                        }
                                        else if (productFrmManualTest3.FormResult == DialogResult.No)
                                        {
                                            // Fail advances through doManualtest3.
                                            row.Cells["testOK3"].Value = "失败";
                                            row.Cells["testOK3"].Style = stylerror;
                                            //自动化运行下一个
                                            doManualtest3();
                                        }
                                    });
                                    // Shown after the callback is set.
                                    productFrmManualTest3.Show();
                                }));
                            }
                            else if (tempstr.Contains("Same Camera"))
                            {
                                // No refresh click and no setlabdescfont; only the picture check
                                // is asked.
                                this.Invoke(new Action(() =>
                                {
                                    // The row is selected before the prompt opens.
                                    row.Selected = true;
                                    dtGridView3.CurrentCell = row.Cells["testvalue3"];
                                    // Closes port 3's prompts before replacing the field.
                                    if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible == true)
                                    {
                                        productRecodingSoundCheckMicform3.Close();
                                    }
                                    if (productFrmManualTest3 != null && productFrmManualTest3.Visible == true)
                                    {
                                        productFrmManualTest3.Close();
                                    }
                                    if (ProducKeyform3 != null && ProducKeyform3.Visible == true)
                                    {
                                        ProducKeyform3.Close();
                                    }
                                    //恢复界面
                                    RestoreParentForm();
                                    // Panel reset before the new prompt is added.
                                    hidePanel3ctr();
                                    // Uses the shorter question.
                                    productFrmManualTest3 = new ProductFrmManualTest("请确认视频画面是否显示正常？", "", null);
                                    productFrmManualTest3.FormBorderStyle = FormBorderStyle.None;
                                    productFrmManualTest3.TopLevel = false;
                                    productFrmManualTest3.Dock = DockStyle.Fill;
                                    productFrmManualTest3.Location = new System.Drawing.Point(0, 0);
                                    splitContainer4.Panel1.Controls.Add(productFrmManualTest3);
                                    productFrmManualTest3.Size = splitContainer4.Panel1.ClientSize;
                                    // OK passes, No fails; both call doManualtest3.
                                    productFrmManualTest3.SetCallback((result) =>
                                    {
                                        if (productFrmManualTest3.FormResult == DialogResult.OK)
                                        {
                                            row.Cells["testOK3"].Value = "通过";
                                            row.Cells["testOK3"].Style = style;
                                            //自动化运行下一个
                                            doManualtest3();
                                        }
                                        else if (productFrmManualTest3.FormResult == DialogResult.No)
                                        {
                                            // A rejected check still advances.
                                            row.Cells["testOK3"].Value = "失败";
                                            row.Cells["testOK3"].Style = stylerror;
                                            //自动化运行下一个
                                            doManualtest3();
                                        }
                                    });
                                    // Shown last.
                                    productFrmManualTest3.Show();
                                }));
                            }
                            else if (tempstr.Contains("Not support") || tempstr.Contains("Not online"))
                            {
                                // Immediate failure without a prompt, then the sequence moves on.
                                this.Invoke(new Action(() =>
                                {
                                    row.Selected = true;
                                    row.Cells["testOK3"].Value = "失败";
                                    row.Cells["testOK3"].Style = stylerror;
                                    //自动化运行下一个
                                    doManualtest3();
                                }));
                            }
                        }
                        else
                        {
                            // Default pass for other non-empty matched ids, with "2" re-checked
                            // below.
                            row.Cells["testOK3"].Value = "通过";
                            row.Cells["testOK3"].Style = style;
                        }

                        // Port 3's final step, with the same shared version check and
                        // unconditional row selection as port 2.
                        this.Invoke(new Action(() =>
                        {
                            if (msgid == "2")
                            {
                                // An empty box takes this port's value as the reference for all
                                // three ports.
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = tempstr;
                                }
                                else
                                {
                                    // An exact comparison with the recorded version.
                                    if (textBoxVersion.Text == tempstr)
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
                            }
                            // CurrentCell is set only if the testvalue3 column exists.
                            if (dtGridView3.Columns.Contains("testvalue3"))
                            {
                                dtGridView3.CurrentCell = row.Cells["testvalue3"];
                            }

                            // Row selection does not depend on the column check.
                            row.Selected = true;
                        }));
                        // Stops at the first matching row.
                        break;
                    }
                }
            }
          
            // Reached after any port block, or after none matched, unless a "32" return happened
            // first. Every open form that implements IMessageReceiver is notified, in
            // Application.OpenForms order.
            foreach (var form in Application.OpenForms)
            {
                if (form is IMessageReceiver receiver)
                {
                    // Sends the raw info, not the cleaned text, joined to the id with a double
                    // underscore. Example: info "Version=1.0" with msgid "2" becomes
                    // "Version=1.0__2", passed together with the port name.
                    receiver.ReceiveMessage(info + "__" + msgid, portName);
                }
            }
        }
        #endregion
    }
}
