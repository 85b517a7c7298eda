/*
 * Handles clicks on the test-item grids of two stations: dtGridView2 with testip2, and dtGridView3
 * with testip3. Both use the same logic. Each handler reads the clicked row's message id,
 * remembers that row and scrolls to it, then takes one path and returns. Id 99 closes visible test
 * forms and opens the pass check for the device number. Ids 32 and 98 embed a key-test or ACC-test
 * form in the station's split panel and write 通过 or 失败 back to the clicked row when that form
 * calls back. Any other id is sent to the device's factorytest HTTP route and the reply is shown.
 */
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAPTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Station 2 handler. The test is chosen from dtGridView2.CurrentRow, not from e, so the
        /// row the grid treats as current decides which branch runs.
        /// </summary>
        private void dtGridView2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Ids are compared as strings, so "32" matches the key test but " 32" or "032" would
            // fall through to the HTTP path at the end.
            string int_msgid = dtGridView2.CurrentRow.Cells["msgid2"].Value.ToString();
            CurrentTestOrderSort2 = dtGridView2.CurrentRow.Index;
            // Scrolls the grid so the clicked row becomes the first visible row, using the index
            // just stored in CurrentTestOrderSort2.
            dtGridView2.FirstDisplayedScrollingRowIndex = CurrentTestOrderSort2;
            // Id 99 does not start a test; it hands over to the overall pass check.
            if (int_msgid == "99")
            {
                #region   清理当前测试界面

                // Each form is closed only if it exists and is visible, so a form that was never
                // created or is already hidden is skipped without error.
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

                #endregion
                #region 检验是否通过
                // The device number is taken from the label text as it reads at click time.
                showTestisOKForm(labeldeviceNo2.Text);
                #endregion
                #region  返回
                return;
                #endregion
            }

            // Id 32 runs the key test inside the station's panel instead of over HTTP.
            if (int_msgid == "32")
            {
                #region   清理当前测试界面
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
                #endregion 
                #region 
                // The in-progress text stays until the embedded form reports OK or No.
                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试"; 
                // int.Parse cannot fail here because int_msgid is known to be "32", so Id is 32.
                // SendCmd carries the press count as text, e.g. presskeycount2 = 3 gives "3".
                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel()
                {
                    Id = int.Parse(int_msgid),
                    CmdName = "按键测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = int_msgid,
                    OrderSort = 1,
                    Param1 = "",
                    Param2 = "按键测试",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = presskeycount2 + ""
                };

                // The styles are built on each click and captured by the callback below: green for
                // pass and red for fail, both bold versions of the grid's own font.
                DataGridViewCellStyle okstyle = new DataGridViewCellStyle();
                okstyle.ForeColor = Color.Green;
                okstyle.Font = new Font(dtGridView2.Font, FontStyle.Bold);

                DataGridViewCellStyle errorstyle = new DataGridViewCellStyle();
                errorstyle.ForeColor = Color.Red;
                errorstyle.Font = new Font(dtGridView2.Font, FontStyle.Bold);
                // Runs before the new form is placed in splitContainer3.Panel1. Station 3 pairs
                // hidePanel3ctr with splitContainer4 in the same way.
                hidePanel2ctr();
                // Each click creates a new ProducKeyON and replaces the field. The previous one
                // was closed above only if it was still visible.
                ProducKeyform2 = new ProducKeyON("2", testip2, solutionCmdModel2);
                ProducKeyform2.FormBorderStyle = FormBorderStyle.None;
                // TopLevel must be false before a Form can be added to another control's Controls
                // collection; WinForms throws if a top-level form is added.
                ProducKeyform2.TopLevel = false;
                ProducKeyform2.Dock = System.Windows.Forms.DockStyle.Fill; 
                ProducKeyform2.Location = new System.Drawing.Point(0, 0);
                this.splitContainer3.Panel1.Controls.Add(ProducKeyform2);
                // The size is set after the form joins the panel so it matches the panel's client
                // area; Dock Fill keeps it filling the panel on later resizes.
                ProducKeyform2.Size = splitContainer3.Panel1.ClientSize; 
                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow keyTestRow2 = dtGridView2.CurrentRow;
                // The callback ignores its result parameter and reads the ProducKeyform2 field
                // when it runs, so it checks whichever form that field holds at that moment.
                ProducKeyform2.SetCallback((result) => { 
                    // Only OK and No change the cell. Any other FormResult leaves it at 正在测试
                    // and does not call doManualtest2.
                    if (ProducKeyform2.FormResult == DialogResult.OK)
                    {
                        keyTestRow2.Cells["testOK2"].Value = "通过";
                        keyTestRow2.Cells["testOK2"].Style = okstyle; 
                        // The cell is written before doManualtest2 is called, so the row already
                        // shows the outcome. Both OK and No reach this call.
                        doManualtest2();
                        return;
                    }
                    if (ProducKeyform2.FormResult == DialogResult.No)
                    {
                        keyTestRow2.Cells["testOK2"].Value = "失败";
                        keyTestRow2.Cells["testOK2"].Style = errorstyle;
                        doManualtest2();
                    }

                });
                // Show comes after SetCallback so the callback is registered before the form can
                // report a result.
                ProducKeyform2.Show();
                #endregion
                #region  返回
                return;
                #endregion
            }



            // Id 98 runs the ACC test, embedded the same way as the key test but in
            // ProducAccTestform2.
            if (int_msgid == "98")
            {
                #region   清理当前测试界面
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
                #endregion 
                #region 


                dtGridView2.CurrentRow.Cells["testOK2"].Value = "正在测试"; 
                // Id parses to 98 and SendCmd is empty. Param1 asks the operator to unplug the red
                // power wire, and Param2 says ACC is offline and asks them to reconnect it.
                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel()
                {
                    Id = int.Parse(int_msgid),
                    CmdName = "ACC测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = int_msgid,
                    OrderSort = 1,
                    Param2 = "ACC已离线,请接上电源红线",
                    Param1 = "请拔掉电源红线",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = ""
                };

                DataGridViewCellStyle okstyle = new DataGridViewCellStyle();
                okstyle.ForeColor = Color.Green;
                okstyle.Font = new Font(dtGridView2.Font, FontStyle.Bold);

                DataGridViewCellStyle errorstyle = new DataGridViewCellStyle();
                errorstyle.ForeColor = Color.Red;
                errorstyle.Font = new Font(dtGridView2.Font, FontStyle.Bold);
                hidePanel2ctr();
                // Built with the same first argument "2" and the station's testip2 as the key-test
                // form.
                ProducAccTestform2 = new ProducAccTest("2", testip2, solutionCmdModel2);
                ProducAccTestform2.FormBorderStyle = FormBorderStyle.None;
                ProducAccTestform2.TopLevel = false;
                ProducAccTestform2.Dock = System.Windows.Forms.DockStyle.Fill; 
                ProducAccTestform2.Location = new System.Drawing.Point(0, 0);
                this.splitContainer3.Panel1.Controls.Add(ProducAccTestform2);
                ProducAccTestform2.Size = splitContainer3.Panel1.ClientSize; 
                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow accTestRow2 = dtGridView2.CurrentRow;
                // Same outcome rules as the key test: only OK or No change the clicked row and
                // call doManualtest2. Any other result leaves it at 正在测试.
                ProducAccTestform2.SetCallback((result) => { 
                    if (ProducAccTestform2.FormResult == DialogResult.OK)
                    {
                        accTestRow2.Cells["testOK2"].Value = "通过";
                        accTestRow2.Cells["testOK2"].Style = okstyle; 
                        doManualtest2();
                        return;
                    }
                    if (ProducAccTestform2.FormResult == DialogResult.No)
                    {
                        accTestRow2.Cells["testOK2"].Value = "失败";
                        accTestRow2.Cells["testOK2"].Style = errorstyle;
                        doManualtest2();
                    }

                });
                ProducAccTestform2.Show();
                #endregion
                #region  返回
                return;
                #endregion
            }


            #region   可以通过API 发送数据获取
            string int_cmd = "msg_id=" + int_msgid;
            string API = "http://" + testip2;
            string route = "/app/factorytest?" + int_cmd;
            try
            {
                // "info" is the same key the embedded tests use as ReturnKey.
                string res = AutoTestCMD(API, route, "info");
                showautotestResult(testip2, int_msgid, res);
                // The log entry is written only after the result has been shown. If the request or
                // showautotestResult throws, the empty catch drops the exception, the row keeps
                // its earlier value and nothing is logged.
                Log.Error($"[{testip2} 发送] {int_cmd}{Environment.NewLine}");
            }
            catch (Exception)
            {

            }
            #endregion
        }


        /// <summary>
        /// Station 3 handler, with the same flow as station 2 using msgid3, testOK3, testip3,
        /// splitContainer4 and doManualtest3. Here 98 is checked before 32, but the ids are
        /// distinct, so the order does not change which branch runs.
        /// </summary>
        private void dtGridView3_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            string int_msgid = dtGridView3.CurrentRow.Cells["msgid3"].Value.ToString();
            CurrentTestOrderSort3 = dtGridView3.CurrentRow.Index;
            dtGridView3.FirstDisplayedScrollingRowIndex = CurrentTestOrderSort3;
            // As for station 2, id 99 only closes visible test forms and opens the pass check for
            // labeldeviceNo3.
            if (int_msgid == "99")
            {
                #region   清理当前测试界面

                // Null and Visible are both checked, so a missing or hidden form is left alone.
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

                #endregion
                #region 检验是否通过
                showTestisOKForm(labeldeviceNo3.Text);
                #endregion
                #region  返回
                return;
                #endregion
            }



            // ACC test for station 3. The model matches station 2's apart from the target address.
            if (int_msgid == "98")
            {
                #region   清理当前测试界面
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
                #endregion
                #region

                // Marks the row as running. The callback below replaces the text only on OK or No.
                dtGridView3.CurrentRow.Cells["testOK3"].Value = "正在测试";
                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel()
                {
                    Id = int.Parse(int_msgid),
                    CmdName = "ACC测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = int_msgid,
                    OrderSort = 1,
                    Param2 = "ACC已离线,请接上电源红线",
                    Param1 = "请拔掉电源红线",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = ""
                };

                DataGridViewCellStyle okstyle = new DataGridViewCellStyle();
                okstyle.ForeColor = Color.Green;
                okstyle.Font = new Font(dtGridView3.Font, FontStyle.Bold);

                DataGridViewCellStyle errorstyle = new DataGridViewCellStyle();
                errorstyle.ForeColor = Color.Red;
                errorstyle.Font = new Font(dtGridView3.Font, FontStyle.Bold);
                hidePanel3ctr();
                // The form is placed in splitContainer4.Panel1, the station 3 panel, after
                // hidePanel3ctr has run.
                ProducAccTestform3 = new ProducAccTest("2", testip3, solutionCmdModel2);
                ProducAccTestform3.FormBorderStyle = FormBorderStyle.None;
                // TopLevel is cleared before the Controls.Add below, which WinForms requires for a
                // Form hosted inside another control.
                ProducAccTestform3.TopLevel = false;
                ProducAccTestform3.Dock = System.Windows.Forms.DockStyle.Fill;
                ProducAccTestform3.Location = new System.Drawing.Point(0, 0);
                this.splitContainer4.Panel1.Controls.Add(ProducAccTestform3);
                ProducAccTestform3.Size = splitContainer4.Panel1.ClientSize;
                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow accTestRow3 = dtGridView3.CurrentRow;
                // Reads the ProducAccTestform3 field at call time, not the result parameter. Only
                // OK and No update the row.
                ProducAccTestform3.SetCallback((result) => {
                    if (ProducAccTestform3.FormResult == DialogResult.OK)
                    {
                        accTestRow3.Cells["testOK3"].Value = "通过";
                        accTestRow3.Cells["testOK3"].Style = okstyle; 
                        // doManualtest3 runs only after the cell shows the outcome, on both pass
                        // and fail.
                        doManualtest3();
                        return;
                    }
                    if (ProducAccTestform3.FormResult == DialogResult.No)
                    {
                        accTestRow3.Cells["testOK3"].Value = "失败";
                        accTestRow3.Cells["testOK3"].Style = errorstyle;
                        doManualtest3();
                    }

                });
                // Shown after the callback is set, so no result can arrive unhandled.
                ProducAccTestform3.Show();
                #endregion
                #region  返回
                return;
                #endregion
            }

            // Key test for station 3, sending presskeycount3 as SendCmd text, e.g. 2 becomes "2".
            if (int_msgid == "32")
            {
                #region   清理当前测试界面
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
                #endregion
                #region
                dtGridView3.CurrentRow.Cells["testOK3"].Value = "正在测试";
                SolutionCmdModel solutionCmdModel2 = new SolutionCmdModel()
                {
                    Id = int.Parse(int_msgid),
                    CmdName = "按键测试",
                    TestMethod = 2,
                    TestMode = null,
                    CmdAttr = 2,
                    ImgSrc = null,
                    ListenKey = "msg_id",
                    ListenValue = int_msgid,
                    OrderSort = 1,
                    Param1 = "",
                    Param2 = "按键测试",
                    ReturnKey = "info",
                    ReturnValue = "",
                    SendCmd = presskeycount3 + ""
                };

                // Per-click styles captured by the callback, bolded from dtGridView3's font.
                DataGridViewCellStyle okstyle = new DataGridViewCellStyle();
                okstyle.ForeColor = Color.Green;
                okstyle.Font = new Font(dtGridView3.Font, FontStyle.Bold);

                DataGridViewCellStyle errorstyle = new DataGridViewCellStyle();
                errorstyle.ForeColor = Color.Red;
                errorstyle.Font = new Font(dtGridView3.Font, FontStyle.Bold);
                hidePanel3ctr();
                // A fresh ProducKeyON replaces ProducKeyform3 on every click of this row.
                ProducKeyform3 = new ProducKeyON("2", testip3, solutionCmdModel2);
                ProducKeyform3.FormBorderStyle = FormBorderStyle.None;
                ProducKeyform3.TopLevel = false;
                ProducKeyform3.Dock = System.Windows.Forms.DockStyle.Fill;
                ProducKeyform3.Location = new System.Drawing.Point(0, 0);
                this.splitContainer4.Panel1.Controls.Add(ProducKeyform3);
                ProducKeyform3.Size = splitContainer4.Panel1.ClientSize; 
                // The result goes to the row that was clicked, even if another row is current
                // when it arrives.
                DataGridViewRow keyTestRow3 = dtGridView3.CurrentRow;
                // Same rules as station 2: OK writes 通过, No writes 失败, and any other FormResult
                // leaves 正在测试 without calling doManualtest3.
                ProducKeyform3.SetCallback((result) => { 
                    if (ProducKeyform3.FormResult == DialogResult.OK)
                    {
                        keyTestRow3.Cells["testOK3"].Value = "通过";
                        keyTestRow3.Cells["testOK3"].Style = okstyle; 
                        doManualtest3();
                        return;
                    }
                    if (ProducKeyform3.FormResult == DialogResult.No)
                    {
                        keyTestRow3.Cells["testOK3"].Value = "失败";
                        keyTestRow3.Cells["testOK3"].Style = errorstyle;
                        doManualtest3();
                    }

                });
                // Registered callback first, then shown inside the panel.
                ProducKeyform3.Show();
                #endregion
                #region  返回
                return;
                #endregion
            }

            #region   可以通过API 发送数据获取
            // Same factorytest route as station 2, aimed at testip3.
            string int_cmd = "msg_id=" + int_msgid;
            string API = "http://" + testip3;
            string route = "/app/factorytest?" + int_cmd;
            try
            {
                // Any exception from the request or the display step is swallowed below, leaving
                // the row unchanged and nothing logged.
                string res = AutoTestCMD(API, route, "info");
                showautotestResult(testip3, int_msgid, res);
                Log.Error($"[{testip3} 发送] {int_cmd}{Environment.NewLine}");
            }
            catch (Exception)
            {

            }
            #endregion
        }


        #region  设置关闭控件
        /// <summary>
        /// 设置关闭控件
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is the designer container. It is disposed only on an explicit dispose
            // (disposing true) and only when it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose runs in every case. On an explicit dispose it also disposes the form's
            // child controls, including any test form still hosted in a split panel.
            base.Dispose(disposing);
        }
        #endregion
    }

}
