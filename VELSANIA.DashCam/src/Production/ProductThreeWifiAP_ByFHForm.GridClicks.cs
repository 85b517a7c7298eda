/*
 * Runs the clicks on the step grids of test stations 2 and 3. Each click reads the step's msg_id
 * from the grid's current row and does one of three things: shows the final OK form, embeds an
 * interactive key or ACC test form in the station's left panel, or sends the step to the device
 * over HTTP and shows the reply. Before any of these it closes whichever tracked sub-forms of that
 * station are still visible. An embedded form reports back through a callback that marks the
 * clicked row as passed or failed and then calls doManualtest2 or doManualtest3 to continue. The
 * station 2 and station 3 code is parallel and differs only in the grid, fields, address and split
 * container it uses.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QRCoder;
using VELSANIA.DashCam.Core.Models;
using Serilog;
using System;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Net.Http;
using System.Net.Sockets;
using System.Windows.Forms;
using static System.Net.WebRequestMethods;
using System.Windows.Forms.VisualStyles;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByFHForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Closes each of the four station 2 sub-form fields that is set and visible. A null field
        /// or a hidden form is skipped, so calling this with nothing open does nothing. The fields
        /// keep their references after closing.
        /// </summary>
        private void hidetestform2()
        {
            if (productRecodingSoundCheckMicform2 != null && productRecodingSoundCheckMicform2.Visible)
            {
                productRecodingSoundCheckMicform2.Close();
            }
            if (productFrmManualTest2 != null && productFrmManualTest2.Visible)
            {
                productFrmManualTest2.Close();
            }
            if (ProducKeyform2 != null && ProducKeyform2.Visible)
            {
                ProducKeyform2.Close();
            }
            if (ProducAccTestform2 != null && ProducAccTestform2.Visible)
            {
                ProducAccTestform2.Close();
            }
        }
        /// <summary>
        /// The step is taken from CurrentRow, not from the row in e. The msgid2 cell must hold a
        /// value because ToString is called on it directly. Ids 99, 32 and 98 are handled here;
        /// every other id is sent to the device as an automatic step.
        /// </summary>
        private void dtGridView2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            string msgid = dtGridView2.CurrentRow.Cells["msgid2"].Value.ToString();
            // Records the clicked row's index as station 2's current position and scrolls the grid
            // so that row is the first one displayed.
            CurrentTestOrderSort2 = dtGridView2.CurrentRow.Index;
            dtGridView2.FirstDisplayedScrollingRowIndex = CurrentTestOrderSort2;
            // Id 99 ends the run: open sub-forms are closed and the OK form is shown for the
            // device number held in labeldeviceNo2.
            if (msgid == "99")
            {
                hidetestform2();
                showTestisOKForm(labeldeviceNo2.Text);
                return;
            }
            if (msgid == "32") //按键测试
            {
                // Any earlier station 2 test form is closed first, so only the form created below
                // is left waiting for an operator result.
                hidetestform2();

                // The in-progress text stays in the status cell until the callback sees Yes or
                // Abort.
                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";
                // Describes the key step to the form. Id is the parsed msgid, 32 here, and SendCmd
                // carries presskeycount2 as text.
                SolutionCmdModel cmdMod = new SolutionCmdModel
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
                    SendCmd = presskeycount2.ToString()??""
                };
                // Green bold marks a pass and red bold marks a failure, both built on the grid's
                // own font. They are created on each click and captured by the callback below, so
                // each run styles its row independently.
                System.Windows.Forms.DataGridViewCellStyle style = new System.Windows.Forms.DataGridViewCellStyle();
                style.ForeColor = System.Drawing.Color.Green;
                style.Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold);
                System.Windows.Forms.DataGridViewCellStyle stylerror = new System.Windows.Forms.DataGridViewCellStyle();
                stylerror.ForeColor = System.Drawing.Color.Red;
                stylerror.Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold);

                hidePanel2ctr();
                ProducKeyform2 = new ProducKeyON("2", testip2, cmdMod);
                // A form can only be added as a child control once TopLevel is false. With no
                // border and Fill docking, it then covers splitContainer3.Panel1 like an embedded
                // page, and its size is set to the panel's client area after it is added.
                ProducKeyform2.FormBorderStyle = FormBorderStyle.None;
                ProducKeyform2.TopLevel = false;
                ProducKeyform2.Dock = System.Windows.Forms.DockStyle.Fill;
                ProducKeyform2.Location = new System.Drawing.Point(0, 0);
                splitContainer3.Panel1.Controls.Add(ProducKeyform2);
                ProducKeyform2.Size = splitContainer3.Panel1.ClientSize;
                // The callback writes to the row that was clicked, even if another row is current
                // when the result arrives.
                DataGridViewRow keyTestRow2 = dtGridView2.CurrentRow;
                // Yes writes the pass text in green and Abort writes the fail text in red, and
                // both then call doManualtest2 to move on. Any other FormResult leaves the
                // in-progress text and does not advance. A result of "close" leaves the testvalue2
                // cell as it was; any other result text is stored there.
                ProducKeyform2.SetCallback(result =>
                {
                    if (ProducKeyform2.FormResult == DialogResult.Yes)
                    {
                        if (result != "close")
                        {
                            keyTestRow2.Cells["testvalue2"].Value = result;
                        }
                        keyTestRow2.Cells["testOK2"].Value = "通过";
                        keyTestRow2.Cells["testOK2"].Style = style;
                        doManualtest2();
                    }
                    else if (ProducKeyform2.FormResult == DialogResult.Abort)
                    {
                        if (result != "close")
                        {
                            keyTestRow2.Cells["testvalue2"].Value = result;
                        }
                        keyTestRow2.Cells["testOK2"].Value = "失败";
                        keyTestRow2.Cells["testOK2"].Style = stylerror;
                        doManualtest2();

                    }
                });
                // Show makes the child form visible inside the panel. The return keeps the HTTP
                // branch below from also running for this step.
                ProducKeyform2.Show();
                return;
            }
            // ACC test. It uses the same embedding as the key test but with a ProducAccTest form
            // and an empty SendCmd. Param1 and Param2 carry the two operator prompts.
            if (msgid == "98") //acc测试
            {
                hidetestform2();
                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试";
                SolutionCmdModel cmdMod = new SolutionCmdModel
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
                System.Windows.Forms.DataGridViewCellStyle style = new System.Windows.Forms.DataGridViewCellStyle();
                style.ForeColor = System.Drawing.Color.Green;
                style.Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold);
                System.Windows.Forms.DataGridViewCellStyle stylerror = new System.Windows.Forms.DataGridViewCellStyle();
                stylerror.ForeColor = System.Drawing.Color.Red;
                stylerror.Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold);


                hidePanel2ctr();
                ProducAccTestform2 = new ProducAccTest("2", testip2, cmdMod);
                ProducAccTestform2.FormBorderStyle = FormBorderStyle.None;
                ProducAccTestform2.TopLevel = false;
                ProducAccTestform2.Dock = System.Windows.Forms.DockStyle.Fill;
                ProducAccTestform2.Location = new System.Drawing.Point(0, 0);
                splitContainer3.Panel1.Controls.Add(ProducAccTestform2);
                ProducAccTestform2.Size = splitContainer3.Panel1.ClientSize;
                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow accTestRow2 = dtGridView2.CurrentRow;
                // Unlike the key test, the result text is not written to the value cell. Only the
                // status cell and its colour change before doManualtest2 runs.
                ProducAccTestform2.SetCallback(result =>
                {
                    if (ProducAccTestform2.FormResult == DialogResult.Yes)
                    {
                        accTestRow2.Cells["testOK2"].Value = "通过";
                        accTestRow2.Cells["testOK2"].Style = style;
                        doManualtest2();
                    }
                    else if (ProducAccTestform2.FormResult == DialogResult.Abort)
                    {
                        accTestRow2.Cells["testOK2"].Value = "失败";
                        accTestRow2.Cells["testOK2"].Style = stylerror;
                        doManualtest2();

                    }
                });
                ProducAccTestform2.Show();
                return;
            }
            hidetestform2();
            string jsonstr = "msg_id=" + msgid;
            string testip = "http://" + testip2;
            string queryString = "/app/factorytest?" + jsonstr;
            try
            {
                string sDataStr = AutoTestCMD(testip, queryString, "info");
                // The reply text goes to showautotestResult together with the bare address and the
                // msgid. The send is logged only after both calls return.
                showautotestResult(testip2, msgid, sDataStr);
                Log.Error($"[{testip2} 发送] {jsonstr}{Environment.NewLine}");
            }
            catch (Exception ex)
            {
            }

        }
       

        /// <summary>
        /// Station 3 counterpart of hidetestform2. It closes each of the four station 3 sub-form
        /// fields that is set and visible.
        /// </summary>
        private void hidetestform3()
        {
            if (productRecodingSoundCheckMicform3 != null && productRecodingSoundCheckMicform3.Visible)
            {
                productRecodingSoundCheckMicform3.Close();
            }
            if (productFrmManualTest3 != null && productFrmManualTest3.Visible)
            {
                productFrmManualTest3.Close();
            }
            if (ProducKeyform3 != null && ProducKeyform3.Visible)
            {
                ProducKeyform3.Close();
            }
            if (ProducAccTestform3 != null && ProducAccTestform3.Visible)
            {
                ProducAccTestform3.Close();
            }
        }
        /// <summary>
        /// Station 3 counterpart of the station 2 handler. It uses dtGridView3, testip3,
        /// labeldeviceNo3 and splitContainer4.Panel1. Here the 98 check comes before 32, which
        /// changes nothing because each is an exact string match.
        /// </summary>
        private void dtGridView3_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            string msgid = dtGridView3.CurrentRow.Cells["msgid3"].Value.ToString();
            // Stores station 3's current position and scrolls the clicked row to the top of the
            // grid.
            CurrentTestOrderSort3 = dtGridView3.CurrentRow.Index;
            dtGridView3.FirstDisplayedScrollingRowIndex = CurrentTestOrderSort3;
            // As on station 2, id 99 closes the open sub-forms and shows the OK form for this
            // station's device number.
            if (msgid == "99")
            {
                hidetestform3();
                showTestisOKForm(labeldeviceNo3.Text);
                return;
            }
            // ACC test for station 3. It builds the same step description as station 2, with the
            // operator prompts in Param1 and Param2 and an empty SendCmd.
            if (msgid == "98") //acc 测试
            {
                hidetestform3();
                dtGridView3.CurrentRow.Cells["testOK3"].Value = "正在测试";
                SolutionCmdModel cmdMod = new SolutionCmdModel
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
                // Pass and fail styles for this click, built on dtGridView3's font and captured by
                // the callback.
                System.Windows.Forms.DataGridViewCellStyle style = new System.Windows.Forms.DataGridViewCellStyle();
                style.ForeColor = System.Drawing.Color.Green;
                style.Font = new System.Drawing.Font(dtGridView3.Font, System.Drawing.FontStyle.Bold);
                System.Windows.Forms.DataGridViewCellStyle stylerror = new System.Windows.Forms.DataGridViewCellStyle();
                stylerror.ForeColor = System.Drawing.Color.Red;
                stylerror.Font = new System.Drawing.Font(dtGridView3.Font, System.Drawing.FontStyle.Bold);

                hidePanel3ctr();
                ProducAccTestform3 = new ProducAccTest("2", testip3, cmdMod);
                // The form must stop being top-level before it can be added to
                // splitContainer4.Panel1 as a child, where it fills the panel with no border.
                ProducAccTestform3.FormBorderStyle = FormBorderStyle.None;
                ProducAccTestform3.TopLevel = false;
                ProducAccTestform3.Dock = System.Windows.Forms.DockStyle.Fill;
                ProducAccTestform3.Location = new System.Drawing.Point(0, 0);
                splitContainer4.Panel1.Controls.Add(ProducAccTestform3);
                ProducAccTestform3.Size = splitContainer4.Panel1.ClientSize;
                // As on station 2, the result lands on the row that is current when the callback
                // runs, and a Yes or Abort result moves on to the next manual step.
                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow accTestRow3 = dtGridView3.CurrentRow;
                // Only Yes or Abort changes the status cell. Each of them then calls
                // doManualtest3, and any other FormResult leaves the row in progress.
                ProducAccTestform3.SetCallback(result =>
                {
                    if (ProducAccTestform3.FormResult == DialogResult.Yes)
                    {
                        accTestRow3.Cells["testOK3"].Value = "通过";
                        accTestRow3.Cells["testOK3"].Style = style;
                        doManualtest3();
                    }
                    else if (ProducAccTestform3.FormResult == DialogResult.Abort)
                    {
                        accTestRow3.Cells["testOK3"].Value = "失败";
                        accTestRow3.Cells["testOK3"].Style = stylerror;
                        doManualtest3();

                    }
                });
                ProducAccTestform3.Show();
                return;
            }
            // Key test for station 3. SendCmd carries presskeycount3 as text, and the parsed Id is
            // 32.
            if (msgid == "32") //按键测试
            {
                hidetestform3();
                dtGridView3.CurrentRow.Cells["testOK3"].Value = "正在测试";
                SolutionCmdModel cmdMod = new SolutionCmdModel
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
                    SendCmd = presskeycount3.ToString()??""
                };
                // Green bold and red bold styles, created per click on dtGridView3's font.
                System.Windows.Forms.DataGridViewCellStyle style = new System.Windows.Forms.DataGridViewCellStyle();
                style.ForeColor = System.Drawing.Color.Green;
                style.Font = new System.Drawing.Font(dtGridView3.Font, System.Drawing.FontStyle.Bold);
                System.Windows.Forms.DataGridViewCellStyle stylerror = new System.Windows.Forms.DataGridViewCellStyle();
                stylerror.ForeColor = System.Drawing.Color.Red;
                stylerror.Font = new System.Drawing.Font(dtGridView3.Font, System.Drawing.FontStyle.Bold);

                hidePanel3ctr();
                // Embedded the same way as the ACC form, replacing whatever ProducKeyform3 held
                // before.
                ProducKeyform3 = new ProducKeyON("2", testip3, cmdMod);
                ProducKeyform3.FormBorderStyle = FormBorderStyle.None;
                ProducKeyform3.TopLevel = false;
                ProducKeyform3.Dock = System.Windows.Forms.DockStyle.Fill;
                ProducKeyform3.Location = new System.Drawing.Point(0, 0);
                splitContainer4.Panel1.Controls.Add(ProducKeyform3);
                ProducKeyform3.Size = splitContainer4.Panel1.ClientSize;
                // A "close" result keeps the existing value cell. Any other result text is shown
                // as the step's value.
                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow keyTestRow3 = dtGridView3.CurrentRow;
                ProducKeyform3.SetCallback(result =>
                {
                    // Yes marks a pass in green and Abort marks a failure in red, and both advance
                    // through doManualtest3.
                    if (ProducKeyform3.FormResult == DialogResult.Yes)
                    {
                        if (result != "close")
                        {
                            keyTestRow3.Cells["testvalue3"].Value = result;
                        }
                        keyTestRow3.Cells["testOK3"].Value = "通过";
                        keyTestRow3.Cells["testOK3"].Style = style;
                        doManualtest3();
                    }
                    else if (ProducKeyform3.FormResult == DialogResult.Abort)
                    {
                        if (result!= "close")
                        {
                            keyTestRow3.Cells["testvalue3"].Value = result;
                        }
                        keyTestRow3.Cells["testOK3"].Value = "失败";
                        keyTestRow3.Cells["testOK3"].Style = stylerror;
                        doManualtest3();

                    }
                });
                ProducKeyform3.Show();
                return;
            }
            // Automatic step for station 3. The query is built as on station 2 from msgid, but
            // against testip3.
            hidetestform3();
            string jsonstr = "msg_id=" + msgid;
            string testip = "http://" + testip3;
            string queryString = "/app/factorytest?" + jsonstr;
            try
            {
                // The reply, read with the "info" key, goes to showautotestResult. A thrown
                // exception skips both the display and the log line.
                string sDataStr = AutoTestCMD(testip, queryString, "info");
                showautotestResult(testip3, msgid, sDataStr);
                Log.Error($"[{testip3} 发送] {jsonstr}{Environment.NewLine}");
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Disposes the designer component container only when disposing is true and the container
        /// exists. On the finalizer path only the base Form cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
