/*
 * Routes clicks in the two test grids of a two-slot production station to per-unit test steps.
 * Slot 1 uses dtGridView1, splitContainer2, testip1 and the fields ending in 1, and slot 2 mirrors
 * it with dtGridView2, splitContainer3, testip2 and the fields ending in 2. A click reads the
 * row's msgid and closes that slot's visible test forms. For ids 99, 98 and 32 it then embeds a
 * borderless child form in the slot's top pane; any other id is sent to the unit over HTTP through
 * AutoTestCMD and the reply is shown. Embedded forms report back through SetCallback, which writes
 * 通过 or 失败 into the clicked row and calls doManualtest1 or doManualtest2, or, for id 99, sends
 * msg_id=99 and updates the test status.
 */
using VELSANIA.DashCam.Comm;
using System;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core.Models;
using Serilog;
using System.Drawing;
using System.IO.Ports;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.Win32;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using NAudio.Wave;
using System.Runtime.Versioning;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTwoWifiAP_ByFHForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Shows the embedded confirmation form in the slot whose device label text equals
        /// deviceNo, and wires its callback to send msg_id=99 to that slot's unit and then update
        /// the test status. A deviceNo matching neither label does nothing, and if both labels hold
        /// the same text only slot 1 is handled, because the first branch wins.
        /// </summary>
        private void showTestisOKForm(string deviceNo)
        {
            if (deviceNo == labeldeviceNo1.Text) {
                // hidePanel1ctr runs before the new form is added, so its hide loop reaches only
                // the controls already in the pane and leaves the form created here visible.
                RestoreParentForm();
                hidePanel1ctr();
                // A new form is built on each call and the field is reassigned, so hidetestform1
                // can later reach only this newest instance.
                productFrmManualTest1 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                productFrmManualTest1.FormBorderStyle = FormBorderStyle.None;
                // A Form must have TopLevel set to false before WinForms accepts it as a child
                // control; Dock Fill plus the explicit size make it cover the whole top pane.
                productFrmManualTest1.TopLevel = false;
                productFrmManualTest1.Dock = DockStyle.Fill;
                productFrmManualTest1.Location = new Point(0, 0);
                this.splitContainer2.Panel1.Controls.Add(productFrmManualTest1);
                productFrmManualTest1.Size = this.splitContainer2.Panel1.ClientSize;
                // The callback reads FormResult through the field rather than from result, so it
                // sees whichever instance the field holds when the callback runs.
                productFrmManualTest1.SetCallback(async (result) =>
                {
                    // Here 通过 is shown before the command is sent, so if AutoTestCMD throws, the
                    // catch calls showautotestResult a second time with an empty result and
                    // returns.
                    if (productFrmManualTest1.FormResult == DialogResult.OK) {
                        string sendstatus = "msg_id=99";
                        string targetUrl = "http://" + testip1;
                        string remotePath = "/app/factorytest?" + sendstatus;
                        // A failed send shows 失败 and keeps the unit in its slot.
                        try {
                            showautotestResult(testip1, "99", "通过");
                            AutoTestCMD(targetUrl, remotePath, "info");
                            // The sent query is logged at error level with the unit's address as a
                            // prefix, and only when AutoTestCMD returned without throwing.
                            Serilog.Log.Error($"[{testip1} 发送] {sendstatus}{Environment.NewLine}");
                        } catch (Exception) {
                            showautotestResult(testip1, "99", "");
                            return;
                        }
                        // Runs in both branches with -1 and false, whatever the operator chose,
                        // once the OK branch's send went through.
                        await UpdateTestStatus(deviceNo, (int)TestState.Error, false);
                    } else {
                        // In the reject path the catch is empty, so a failed send is swallowed and
                        // the status update below still runs.
                        string sendstatus = "msg_id=99";
                        string targetUrl = "http://" + testip1;
                        string remotePath = "/app/factorytest?" + sendstatus;
                        try {
                            showautotestResult(testip1, "99", "不通过");
                            AutoTestCMD(targetUrl, remotePath, "info");
                            Serilog.Log.Error($"[{testip1} 发送] {sendstatus}{Environment.NewLine}");
                        } catch (Exception) {
                        }
                        await UpdateTestStatus(deviceNo, (int)TestState.Error, false);
                    }

                });
                // Show is not modal: the method returns at once and the operator's choice arrives
                // only through the callback.
                productFrmManualTest1.Show();
            } else if (deviceNo == labeldeviceNo2.Text) {
                RestoreParentForm();
                hidePanel2ctr();
                productFrmManualTest2 = new ProductFrmManualTest("测试完毕请检查测试结果", "", null);
                productFrmManualTest2.FormBorderStyle = FormBorderStyle.None;
                productFrmManualTest2.TopLevel = false;
                productFrmManualTest2.Dock = DockStyle.Fill;
                productFrmManualTest2.Location = new Point(0, 0);
                this.splitContainer3.Panel1.Controls.Add(productFrmManualTest2);
                productFrmManualTest2.Size = this.splitContainer3.Panel1.ClientSize;
                // Slot 2 mirrors slot 1 with one difference in form: this lambda is not async, so
                // UpdateTestStatus is called without await.
                productFrmManualTest2.SetCallback((result) =>
                {
                    if (productFrmManualTest2.FormResult == DialogResult.OK) {
                        string sendstatus = "msg_id=99";
                        string targetUrl = "http://" + testip2;
                        string remotePath = "/app/factorytest?" + sendstatus;
                        try {
                            // The send comes before the display here, so a throwing send skips the
                            // 通过 display and the catch shows an empty result instead.
                            AutoTestCMD(targetUrl, remotePath, "info");
                            showautotestResult(testip2, "99", "通过");
                            Serilog.Log.Error($"[{testip2} 发送] {sendstatus}{Environment.NewLine}");
                        } catch (Exception) {
                            showautotestResult(testip2, "99", "");
                            return;
                        }
                        // Not reached when the send threw, because the catch returns first.
                        UpdateTestStatus(deviceNo, (int)TestState.Error, false);
                    } else {
                        string sendstatus = "msg_id=99";
                        string targetUrl = "http://" + testip2;
                        string remotePath = "/app/factorytest?" + sendstatus;
                        try {
                            // Again the send comes first, so 不通过 appears only if AutoTestCMD did
                            // not throw, while the status update below runs either way.
                            AutoTestCMD(targetUrl, remotePath, "info");
                            showautotestResult(testip2, "99", "不通过");
                            Serilog.Log.Error($"[{testip2} 发送] {sendstatus}{Environment.NewLine}");
                        } catch (Exception) {
                        }
                        UpdateTestStatus(deviceNo, (int)TestState.Error, false);
                    }
                });
                productFrmManualTest2.Show();
            }
        }

        /// <summary>
        /// Shrinks slot 1's top pane to 35% of the container height, capped at 200 pixels, then
        /// hides every control in it. For example, a height of 400 gives 140, and a height of 800
        /// gives 280, which is over 200, so 200 is used. The cast truncates, so 401 gives 140.35,
        /// which becomes 140.
        /// </summary>
        private void hidePanel1ctr()
        {
            if ((int)(this.splitContainer2.Height * 0.35) > 200) {
                this.splitContainer2.SplitterDistance = 200;
            } else {
                this.splitContainer2.SplitterDistance = (int)(this.splitContainer2.Height * 0.35);
            }
            // Controls are only made invisible, not removed, so earlier embedded forms stay in
            // Panel1.Controls.
            foreach (Control c in splitContainer2.Panel1.Controls) {
                c.Visible = false;
            }
        }

        /// <summary>
        /// Applies the same 35%-capped-at-200 rule as hidePanel1ctr to slot 2's splitContainer3,
        /// then hides every control in its top pane.
        /// </summary>
        private void hidePanel2ctr()
        {
            if ((int)(this.splitContainer3.Height * 0.35) > 200) {
                this.splitContainer3.SplitterDistance = 200;
            } else {
                this.splitContainer3.SplitterDistance = (int)(this.splitContainer3.Height * 0.35);
            }
            foreach (Control c in splitContainer3.Panel1.Controls) {
                c.Visible = false;
            }
        }

        /// <summary>
        /// Closes whichever of slot 1's four embedded test forms is currently visible. Null fields
        /// and forms already hidden, for example by hidePanel1ctr, are skipped, and only the
        /// instance each field holds at the moment is reached.
        /// </summary>
        private void hidetestform1()
        {
            if (productRecodingSoundCheckMicform1 != null && productRecodingSoundCheckMicform1.Visible) productRecodingSoundCheckMicform1.Close();
            if (productFrmManualTest1 != null && productFrmManualTest1.Visible) productFrmManualTest1.Close();
            if (ProducKeyform1 != null && ProducKeyform1.Visible) ProducKeyform1.Close();
            if (ProducAccTestform1 != null && ProducAccTestform1.Visible) ProducAccTestform1.Close();
        }

        /// <summary>
        /// Dispatches a click in slot 1's grid on the msgid of the current row: 99 opens the
        /// completion form, 98 the ACC test, 32 the key test, and any other id is sent straight to
        /// the unit. The row comes from CurrentRow rather than from e, and its msgid cell must hold
        /// a value, or ToString throws.
        /// </summary>
        private void dtGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            string msgid = this.dtGridView1.CurrentRow.Cells["msgid"].Value.ToString();
            // Selects the row and scrolls it to the top of the grid; its index is kept in
            // CurrentTestOrderSort1 for the rest of the form.
            this.dtGridView1.CurrentRow.Selected = true;
            this.CurrentTestOrderSort1 = this.dtGridView1.CurrentRow.Index;
            this.dtGridView1.FirstDisplayedScrollingRowIndex = this.CurrentTestOrderSort1;
            if (msgid == "99") {
                hidetestform1();
                showTestisOKForm(labeldeviceNo1.Text);
            } else if (msgid == "98") {
                hidetestform1();
                // The row shows 正在测试 until the callback writes 通过 or 失败; a FormResult other than
                // OK or No leaves it unchanged and does not call doManualtest1.
                this.dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";
                this.dtGridView1.CurrentRow.Selected = true;
                // int.Parse cannot fail here, because msgid equals "98" in this branch; Param1 and
                // Param2 carry the two operator prompts the ACC form shows.
                SolutionCmdModel solutionCmdModel = new SolutionCmdModel()
                {
                    Id = int.Parse(msgid),
                    CmdName = "ACC测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = msgid,
                    OrderSort = 1,
                    Param2 = "ACC已离线,请接上电源红线",
                    Param1 = "请拔掉电源红线",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = ""
                };
                // Green bold marks a pass and red bold a fail; every click builds new style
                // objects with new bold fonts from the grid's current font.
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
                hidePanel1ctr();
                // The ACC form is given slot 1's address along with the command model, and it is
                // added to the pane only after hidePanel1ctr has hidden the old contents.
                ProducAccTestform1 = new ProducAccTest("2", testip1, solutionCmdModel);
                ProducAccTestform1.FormBorderStyle = FormBorderStyle.None;
                ProducAccTestform1.TopLevel = false;
                ProducAccTestform1.Dock = DockStyle.Fill;
                ProducAccTestform1.Location = new Point(0, 0);
                this.splitContainer2.Panel1.Controls.Add(ProducAccTestform1);
                ProducAccTestform1.Size = this.splitContainer2.Panel1.ClientSize;
                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow accTestRow1 = dtGridView1.CurrentRow;
                ProducAccTestform1.SetCallback((result) =>
                {

                    // Both outcomes record the result in the captured row and then call
                    // doManualtest1; only the text and colour differ.
                    if (ProducAccTestform1.FormResult == DialogResult.OK) {
                        accTestRow1.Cells["testOK"].Value = "通过";
                        accTestRow1.Cells["testOK"].Style = style;
                        doManualtest1();
                    } else if (ProducAccTestform1.FormResult == DialogResult.No) {
                        accTestRow1.Cells["testOK"].Value = "失败";
                        accTestRow1.Cells["testOK"].Style = stylerror;
                        doManualtest1();
                    }
                });
                ProducAccTestform1.Show();
            } else if (msgid == "32") {
                hidetestform1();
                this.dtGridView1.CurrentRow.Cells["testOK"].Value = "正在测试";
                // Same command shape as the ACC test, except that SendCmd carries presskeycount1
                // as text; for example, a count of 3 becomes "3".
                SolutionCmdModel solutionCmdModel = new SolutionCmdModel()
                {
                    Id = int.Parse(msgid),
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
                hidePanel1ctr();
                ProducKeyform1 = new ProducKeyON("2", testip1, solutionCmdModel);
                ProducKeyform1.FormBorderStyle = FormBorderStyle.None;
                ProducKeyform1.TopLevel = false;
                ProducKeyform1.Dock = DockStyle.Fill;
                ProducKeyform1.Location = new Point(0, 0);
                this.splitContainer2.Panel1.Controls.Add(ProducKeyform1);
                ProducKeyform1.Size = this.splitContainer2.Panel1.ClientSize;
                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow keyTestRow1 = dtGridView1.CurrentRow;
                ProducKeyform1.SetCallback((result) =>
                {
                    if (ProducKeyform1.FormResult == DialogResult.OK) {
                        // The string "close" is not written to testvalue, so the previous value
                        // stays; any other result, including an empty one, replaces it.
                        if (result != "close")
                            keyTestRow1.Cells["testvalue"].Value = result;
                        keyTestRow1.Cells["testOK"].Value = "通过";
                        keyTestRow1.Cells["testOK"].Style = style;
                        doManualtest1();
                    } else if (ProducKeyform1.FormResult == DialogResult.No) {
                        if (result != "close")
                            keyTestRow1.Cells["testvalue"].Value = result;
                        keyTestRow1.Cells["testOK"].Value = "失败";
                        keyTestRow1.Cells["testOK"].Style = stylerror;
                        doManualtest1();
                    }
                });
                ProducKeyform1.Show();
            } else {
                // Any other id is sent directly. For example, "12" gives the path
                // "/app/factorytest?msg_id=12" on slot 1's unit, and the reply that AutoTestCMD
                // reads under "info" goes to showautotestResult.
                hidetestform1();
                string sendstatus = "msg_id=" + msgid;
                string targetUrl = "http://" + testip1;
                string remotePath = "/app/factorytest?" + sendstatus;
                // A throwing send is swallowed, so neither a result nor a log line appears for
                // that click.
                try {
                    string result = AutoTestCMD(targetUrl, remotePath, "info");
                    showautotestResult(testip1, msgid, result);
                    Serilog.Log.Error($"[{testip1} 发送] {sendstatus}{Environment.NewLine}");
                } catch (Exception) {
                }
            }
        }

        /// <summary>
        /// Slot 2 counterpart of hidetestform1: closes any visible form among the four slot 2
        /// test-form fields and skips null or hidden ones.
        /// </summary>
        private void hidetestform2()
        {
            if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible) productRecodingSoundCheckMicform2.Close();
            if (productFrmManualTest2 != null && productFrmManualTest2.Visible) productFrmManualTest2.Close();
            if (ProducKeyform2 != null && ProducKeyform2.Visible) ProducKeyform2.Close();
            if (ProducAccTestform2 != null && ProducAccTestform2.Visible) ProducAccTestform2.Close();
        }

        /// <summary>
        /// Slot 2 counterpart of the slot 1 handler, using the columns msgid2, testvalue2 and
        /// testOK2, the pane splitContainer3 and the address testip2. Unlike slot 1 it does not set
        /// Selected on the row, and it tests 32 before 98, which does not change the outcome
        /// because the ids differ.
        /// </summary>
        private void dtGridView2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            string msgid = this.dtGridView2.CurrentRow.Cells["msgid2"].Value.ToString();
            this.CurrentTestOrderSort2 = this.dtGridView2.CurrentRow.Index;
            this.dtGridView2.FirstDisplayedScrollingRowIndex = this.CurrentTestOrderSort2;
            if (msgid == "99") {
                hidetestform2();
                showTestisOKForm(labeldeviceNo2.Text);
            } else if (msgid == "32") {
                hidetestform2();
                // The row shows 正在测试 until the key form reports OK or No; any other FormResult
                // leaves it as is and does not call doManualtest2.
                this.dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";
                SolutionCmdModel solutionCmdModel = new SolutionCmdModel()
                {
                    Id = int.Parse(msgid),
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
                hidePanel2ctr();
                ProducKeyform2 = new ProducKeyON("2", testip2, solutionCmdModel);
                ProducKeyform2.FormBorderStyle = FormBorderStyle.None;
                ProducKeyform2.TopLevel = false;
                ProducKeyform2.Dock = DockStyle.Fill;
                ProducKeyform2.Location = new Point(0, 0);
                this.splitContainer3.Panel1.Controls.Add(ProducKeyform2);
                ProducKeyform2.Size = this.splitContainer3.Panel1.ClientSize;

                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow keyTestRow2 = dtGridView2.CurrentRow;
                // Same rule as slot 1: a "close" result leaves testvalue2 untouched, and either
                // outcome ends in doManualtest2.
                ProducKeyform2.SetCallback((result) =>
                {
                    if (ProducKeyform2.FormResult == DialogResult.OK) {
                        if (result != "close")
                            keyTestRow2.Cells["testvalue2"].Value = result;
                        keyTestRow2.Cells["testOK2"].Value = "通过";
                        keyTestRow2.Cells["testOK2"].Style = style;
                        doManualtest2();
                    } else if (ProducKeyform2.FormResult == DialogResult.No) {
                        if (result != "close")
                            keyTestRow2.Cells["testvalue2"].Value = result;
                        keyTestRow2.Cells["testOK2"].Value = "失败";
                        keyTestRow2.Cells["testOK2"].Style = stylerror;
                        doManualtest2();
                    }
                });
                ProducKeyform2.Show();
            } else if (msgid == "98") {
                hidetestform2();
                this.dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";
                SolutionCmdModel solutionCmdModel = new SolutionCmdModel()
                {
                    Id = int.Parse(msgid),
                    CmdName = "ACC测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = msgid,
                    OrderSort = 1,
                    Param2 = "ACC已离线,请接上电源红线",
                    Param1 = "请拔掉电源红线",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = ""
                };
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
                hidePanel2ctr();
                // The ACC form for slot 2 is built with testip2 and added to splitContainer3 only
                // after hidePanel2ctr has hidden the pane's old contents.
                ProducAccTestform2 = new ProducAccTest("2", testip2, solutionCmdModel);
                ProducAccTestform2.FormBorderStyle = FormBorderStyle.None;
                ProducAccTestform2.TopLevel = false;
                ProducAccTestform2.Dock = DockStyle.Fill;
                ProducAccTestform2.Location = new Point(0, 0);
                this.splitContainer3.Panel1.Controls.Add(ProducAccTestform2);
                ProducAccTestform2.Size = this.splitContainer3.Panel1.ClientSize;
                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow accTestRow2 = dtGridView2.CurrentRow;
                ProducAccTestform2.SetCallback((result) =>
                {
                    if (ProducAccTestform2.FormResult == DialogResult.OK) {
                        accTestRow2.Cells["testOK2"].Value = "通过";
                        accTestRow2.Cells["testOK2"].Style = style;
                        doManualtest2();
                    } else if (ProducAccTestform2.FormResult == DialogResult.No) {
                        accTestRow2.Cells["testOK2"].Value = "失败";
                        accTestRow2.Cells["testOK2"].Style = stylerror;
                        doManualtest2();
                    }
                });
                ProducAccTestform2.Show();
            } else {
                // Fallback for any other id, sent to slot 2's unit; as in slot 1, a throwing send
                // is swallowed with nothing shown or logged.
                hidetestform2();
                string sendstatus = "msg_id=" + msgid;
                string targetUrl = "http://" + testip2;
                string remotePath = "/app/factorytest?" + sendstatus;
                try {
                    string result = AutoTestCMD(targetUrl, remotePath, "info");
                    showautotestResult(testip2, msgid, result);
                    Serilog.Log.Error($"[{testip2} 发送] {sendstatus}{Environment.NewLine}");
                } catch (Exception) {
                }
            }
        }

        /// <summary>
        /// When called with disposing true, releases the designer's component container, then
        /// always lets the base Form release its own resources; with disposing false, only the base
        /// call runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
