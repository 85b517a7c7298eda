/*
 * Runs the automatic part of a production test for up to three dash cams at once, each shown in
 * its own grid. A grid is chosen by matching the third and fourth octets of the device IP, joined
 * as "169_101", against the text of labeldeviceNo1, 2 or 3. initDataGrid fills that grid from
 * Testlists and runs the matching StartAutoTest loop on a pool thread. The loop sends each
 * automatic command over HTTP through AutoTestCMD or AutoTestPostCMD and reports every reply
 * through showautotestResult, which marshals to the UI thread and colours the row. Row 20 opens a
 * preview prompt, and its answer calls doManualtest to start the next manual row. fwversion and
 * textBoxVersion are shared by all three stations.
 */
using VELSANIA.DashCam.Comm;

using Newtonsoft.Json.Linq;






using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Serilog;
using System.IO;

using System.Net;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByQZForm : System.Windows.Forms.Form, IMessageReceiver
    {

        #region MyRegion

        /// <summary>
        /// Picks the next manual row of grid 2 and runs it by simulating a content click on column
        /// 3. If no row qualifies it totals the grid, so each finished manual test moves the
        /// station forward one step.
        /// </summary>
        void doManualtest2()
        {
            foreach (DataGridViewRow dvrItem in dtGridView2.Rows)
            {
                // Only rows whose method cell is "2" or "0" are candidates; automatic rows ("1")
                // are passed over.
                if (dvrItem.Cells["testMethod2"].Value.ToString() == "2" || dvrItem.Cells["testMethod2"].Value.ToString() == "0") //人工或获取指令
                {
                    object? objtestResult = dvrItem.Cells["testOK2"].FormattedValue;
                    // A row with a null or empty status drops through to the block below and is
                    // taken at once, whatever CurrentTestOrderSort2 holds.
                    if (objtestResult != null && !string.IsNullOrEmpty(objtestResult.ToString()))
                    {
                        // A 未开始 row is taken only if it lies past CurrentTestOrderSort2; with the
                        // counter at 3, a row at index 2 is skipped and one at index 5 is run.
                        if (objtestResult.ToString() == "未开始" && CurrentTestOrderSort2 < dvrItem.Index)
                        {
                            dvrItem.Selected = true;

                            dtGridView2.CurrentCell = dvrItem.Cells[1];
                            // The fake click on column 3 of the selected row starts that row's
                            // test; returning right after means one row is started per call.
                            dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));

                            return;

                        }

                        // Rows already marked 通过, 失败 or 正在测试, or not past the counter, are
                        // skipped.
                        continue;


                    }
                    dvrItem.Selected = true;

                    dtGridView2.CurrentCell = dvrItem.Cells[1];
                    dtGridView2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs(3, dtGridView2.SelectedCells[1].RowIndex));
                    return;

                }
            }
            // Reached only when no candidate row is left, so the grid's results are summed once
            // the manual tests run out.
            sumtestResult2();

        }

        /// <summary>
        /// Same step-through as doManualtest2, but for grid 3, its testMethod3/testOK3 columns and
        /// CurrentTestOrderSort3.
        /// </summary>
        void doManualtest3()
        {
            foreach (DataGridViewRow dvrItem in dtGridView3.Rows)
            {
                // Method "2" or "0" marks a candidate row, as in grid 2.
                if (dvrItem.Cells["testMethod3"].Value.ToString() == "2" || dvrItem.Cells["testMethod3"].Value.ToString() == "0") //人工或获取指令
                {
                    object? objtestResult = dvrItem.Cells["testOK3"].FormattedValue;
                    if (objtestResult != null && !string.IsNullOrEmpty(objtestResult.ToString()))
                    {
                        // Only 未开始 rows past CurrentTestOrderSort3 are run; rows with another
                        // status are skipped by the continue below.
                        if (objtestResult.ToString() == "未开始" && CurrentTestOrderSort3 < dvrItem.Index)
                        {
                            dvrItem.Selected = true;

                            dtGridView3.CurrentCell = dvrItem.Cells[1];
                            dtGridView3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                            return;

                        }
                        continue;
                    }

                    // A row with no status text is run straight away.
                    dvrItem.Selected = true;

                    dtGridView3.CurrentCell = dvrItem.Cells[1];
                    dtGridView3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs(3, dtGridView3.SelectedCells[1].RowIndex));
                    return;
                }
            }
            // No row left to run, so grid 3's results are summed.
            sumtestResult3();

        }
        #endregion
        /// <summary>
        /// 将最小化的窗体最大化显示并置顶
        /// </summary>
        private void RestoreParentForm()
        {
            // 恢复窗体
            if (this.WindowState == FormWindowState.Minimized)
            {
                // A minimised window comes back maximised rather than at its normal size.
                this.WindowState = FormWindowState.Maximized;
            }

            // 确保窗体可见并置顶
            this.BringToFront();
            // Activate gives the form input focus as well as raising it.
            this.Activate();
        }



        /// <summary>
        /// Writes one command result into the grid of the device that sent it, with green for pass
        /// and red for fail. It also handles the firmware comparison and the preview prompt, then
        /// passes the reply to every open IMessageReceiver form. testok "" means pass, but an empty
        /// info always means failure.
        /// </summary>
        private void showautotestResult(string deviceIP, string msgid, string info, string testok = "")
        {
            // Invoke is synchronous, so the calling test loop waits until the row is updated
            // before it sends its next command.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => showautotestResult(deviceIP, msgid, info, testok)));
                return;
            }

            string[] parts = deviceIP.Split('.');
            string wifi = "";
            // With any count other than four, wifi stays "". Contains("") is true for any label
            // text, so such a result goes to grid 1.
            if (parts.Count() == 4)
            {
                try
                {
                    int third = int.Parse(parts[2]);
                    int fourth = int.Parse(parts[3]);
                    wifi = third.ToString() + "_" + fourth.ToString();
                }
                catch (Exception)
                {
                    // A non-numeric octet ends the call before any grid is touched or any message
                    // is forwarded.
                    Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                    return;
                }
            }
            // A null info also skips the forwarding at the end, unlike an empty string.
            if (info == null) return;
            DataGridViewCellStyle style = new DataGridViewCellStyle()
            {
                ForeColor = System.Drawing.Color.Green
            };
            // Both styles take their bold font from grid 1, and all three grids use them.
            style.Font = new Font(dtGridView1.Font, FontStyle.Bold);

            DataGridViewCellStyle stylerror = new DataGridViewCellStyle()
            {
                ForeColor = System.Drawing.Color.Red
            };
            stylerror.Font = new Font(dtGridView1.Font, FontStyle.Bold);
            // Labels are tested in order 1, 2, 3 by substring. Key "169_10" also matches a label
            // containing "169_101", so the first matching label wins.
            if (labeldeviceNo1.Text.Contains(wifi))
            {
                foreach (DataGridViewRow dvrItem in dtGridView1.Rows)
                {
                    // Only the first row whose msgid cell equals msgid is updated; the break after
                    // it stops the search.
                    if (dvrItem.Cells["msgid"].Value?.ToString() == msgid)
                    {

                        var str = info;

                        dvrItem.Cells["testvalue"].Value = str;
                        // An explicit testok is shown as given; only the exact text 失败 is drawn
                        // red, so 正在测试 is drawn green.
                        if (testok != "")
                        {
                            dvrItem.Cells["testOK"].Value = testok;
                            if (testok == "失败")
                            {
                                dvrItem.Cells["testOK"].Style = stylerror;
                            }
                            else
                            {
                                dvrItem.Cells["testOK"].Style = style;
                            }
                        }
                        else
                        {

                            // Callers that pass no testok are reporting a successful value.
                            dvrItem.Cells["testOK"].Value = "通过";
                            dvrItem.Cells["testOK"].Style = style;
                        }
                        // An empty reply turns the row into a failure even if testok said
                        // otherwise.
                        if (str == "")
                        {
                            dvrItem.Cells["testOK"].Value = "失败";
                            dvrItem.Cells["testOK"].Style = stylerror;
                        }
                        else
                        {
                            // Row 20 is the video check: a non-empty reply starts the preview and
                            // asks the operator to judge it.
                            if (msgid == "20" && this.IsHandleCreated)
                            {
                                // Posted so it runs after this call returns. The RTSP stream is
                                // started only if the player is idle, and the row is then focused.
                                this.BeginInvoke(new MethodInvoker(async () =>
                                {
                                    if (!mp.IsPlaying)
                                    {
                                        await showRTSPvideo(testip1, rtspmodel);
                                    }
                                    dvrItem.Selected = true;

                                    dtGridView1.CurrentCell = dvrItem.Cells["testvalue"];
                                }));
                                // A new prompt is created each time and replaces the one held in
                                // the field, which the callback below reads.
                                productFrmManualTest1 = new ProductFrmManualTest("请检查预览画面是否显示正常？", "", null);
                                productFrmManualTest1.setlabdescfont();

                                // 获取DGV左上角相对窗体客户区的坐标
                                var dgvPos = dtGridView1.PointToScreen(System.Drawing.Point.Empty);
                                // The grid's top-left corner is converted from screen to
                                // form-client coordinates so the prompt can be placed just below
                                // it.
                                var locationRelativeToForm = this.PointToClient(dgvPos);

                                // 放在DGV左上角下方
                                productFrmManualTest1.Location = new System.Drawing.Point(
                                    locationRelativeToForm.X,
                                    locationRelativeToForm.Y + productFrmManualTest1.Size.Height + 80);
                                // OK marks the row passed and No marks it failed; both then call
                                // doManualtest1 to start the next manual row. Any other result
                                // leaves the row as it is.
                                productFrmManualTest1.SetCallback((result) =>
                                {
                                    // 处理返回结果
                                    if (productFrmManualTest1.FormResult == System.Windows.Forms.DialogResult.OK)
                                    {


                                        dvrItem.Cells["testOK"].Value = "通过";
                                        dvrItem.Cells["testOK"].Style = style;
                                        dvrItem.Cells["testvalue"].Value = "成功";

                                        doManualtest1();

                                    }
                                    if (productFrmManualTest1.FormResult == System.Windows.Forms.DialogResult.No)
                                    {

                                        dvrItem.Cells["testOK"].Value = "失败";
                                        dvrItem.Cells["testOK"].Style = stylerror;
                                        dvrItem.Cells["testvalue"].Value = "失败";

                                        doManualtest1();

                                    }
                                });

                                // Shown modeless and owned by this form, so this method returns
                                // without waiting for the operator.
                                productFrmManualTest1.Show(this);
                            }

                        }



                        // BeginInvoke needs a window handle; without one the queued follow-up is
                        // skipped.
                        if (!this.IsHandleCreated)
                        {
                            break;
                        }


                        // This runs after the current UI call finishes, so it can override the
                        // pass or fail status just written.
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (msgid == "1")//固件版本
                            {
                                // The first firmware reply fills textBoxVersion and becomes the
                                // reference. Later replies are compared with it, so a device with
                                // a different version fails this row.
                                fwversion = str;
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = str;
                                }
                                else
                                {
                                    if (textBoxVersion.Text == str)
                                    {

                                        dvrItem.Cells["testOK"].Value = "通过";
                                        dvrItem.Cells["testOK"].Style = style;
                                    }
                                    else
                                    {
                                        dvrItem.Cells["testOK"].Value = "失败";
                                        dvrItem.Cells["testOK"].Style = stylerror;

                                    }
                                }
                            }
                            // Moves the grid's focus to the updated row's value cell.
                            if (dtGridView1.Columns.Contains("testvalue"))
                            {
                                dtGridView1.CurrentCell = dvrItem.Cells["testvalue"];
                                dvrItem.Selected = true;
                            }
                        }));
                        break;

                    }
                }


            }
            else if (labeldeviceNo2.Text.Contains(wifi))
            {
                // Grid 2 is handled the same way as grid 1, using the suffixed column names
                // msgid2, testvalue2 and testOK2.
                foreach (DataGridViewRow dvrItem in dtGridView2.Rows)
                {
                    if (dvrItem.Cells["msgid2"].Value?.ToString() == msgid)
                    {

                        var str = info;

                        dvrItem.Cells["testvalue2"].Value = str;
                        if (testok != "")
                        {
                            dvrItem.Cells["testOK2"].Value = testok;
                            if (testok == "失败")
                            {
                                dvrItem.Cells["testOK2"].Style = stylerror;
                            }
                            else
                            {
                                dvrItem.Cells["testOK2"].Style = style;
                            }
                        }
                        else
                        {

                            dvrItem.Cells["testOK2"].Value = "通过";
                            dvrItem.Cells["testOK2"].Style = style;
                        }
                        if (str == "")
                        {
                            dvrItem.Cells["testOK2"].Value = "失败";
                            dvrItem.Cells["testOK2"].Style = stylerror;
                        }
                        else
                        {
                            // For grid 2 the preview uses mp2 and showRTSPvideo2 with testip2.
                            if (msgid == "20" && this.IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(async () =>
                                {
                                    if (!mp2.IsPlaying)
                                    {
                                        await showRTSPvideo2(testip2, rtspmodel);
                                    }


                                    dvrItem.Selected = true;

                                    dtGridView2.CurrentCell = dvrItem.Cells["testvalue2"];
                                }));
                                productFrmManualTest2 = new ProductFrmManualTest("请检查预览画面是否显示正常？", "", null);
                                productFrmManualTest2.setlabdescfont();

                                // 获取DGV左上角相对窗体客户区的坐标
                                var dgvPos = dtGridView2.PointToScreen(System.Drawing.Point.Empty);
                                var locationRelativeToForm = this.PointToClient(dgvPos);

                                // 放在DGV左上角下方
                                productFrmManualTest2.Location = new System.Drawing.Point(
                                    locationRelativeToForm.X,
                                    locationRelativeToForm.Y + productFrmManualTest2.Size.Height + 80);
                                // Grid 2's answer advances through doManualtest2.
                                productFrmManualTest2.SetCallback((result) =>
                                {
                                    // 处理返回结果
                                    if (productFrmManualTest2.FormResult == System.Windows.Forms.DialogResult.OK)
                                    {


                                        dvrItem.Cells["testOK2"].Value = "通过";
                                        dvrItem.Cells["testOK2"].Style = style;
                                        dvrItem.Cells["testvalue2"].Value = "成功";

                                        doManualtest2();

                                    }
                                    if (productFrmManualTest2.FormResult == System.Windows.Forms.DialogResult.No)
                                    {

                                        dvrItem.Cells["testOK2"].Value = "失败";
                                        dvrItem.Cells["testOK2"].Style = stylerror;
                                        dvrItem.Cells["testvalue2"].Value = "失败";

                                        doManualtest2();

                                    }
                                });

                                productFrmManualTest2.Show(this);
                            }

                        }

                        if (!this.IsHandleCreated)
                        {
                            break;
                        }

                        // The firmware check is made against the same textBoxVersion used by grid
                        // 1, so all stations must report one version.
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (msgid == "1")//固件版本
                            {
                                fwversion = str;
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = str;
                                }
                                else
                                {
                                    if (textBoxVersion.Text == str)
                                    {

                                        dvrItem.Cells["testOK2"].Value = "通过";
                                        dvrItem.Cells["testOK2"].Style = style;
                                    }
                                    else
                                    {
                                        dvrItem.Cells["testOK2"].Value = "失败";
                                        dvrItem.Cells["testOK2"].Style = stylerror;

                                    }
                                }
                            }
                            if (dtGridView2.Columns.Contains("testvalue2"))
                            {
                                dtGridView2.CurrentCell = dvrItem.Cells["testvalue2"];
                                dvrItem.Selected = true;
                            }
                        }));
                        break;
                    }
                }
            }
            else if (labeldeviceNo3.Text.Contains(wifi))
            {
                // Grid 3 repeats the same steps with the msgid3, testvalue3 and testOK3 columns.
                foreach (DataGridViewRow dvrItem in dtGridView3.Rows)
                {
                    if (dvrItem.Cells["msgid3"].Value?.ToString() == msgid)
                    {


                        var str = info;
                        dvrItem.Cells["testvalue3"].Value = str;
                        if (testok != "")
                        {
                            dvrItem.Cells["testOK3"].Value = testok;
                            if (testok == "失败")
                            {
                                dvrItem.Cells["testOK3"].Style = stylerror;
                            }
                            else
                            {
                                dvrItem.Cells["testOK3"].Style = style;
                            }
                        }
                        else
                        {

                            dvrItem.Cells["testOK3"].Value = "通过";
                            dvrItem.Cells["testOK3"].Style = style;
                        }
                        if (str == "")
                        {
                            dvrItem.Cells["testOK3"].Value = "失败";
                            dvrItem.Cells["testOK3"].Style = stylerror;
                        }
                        else
                        {
                            // The preview uses mp3 and showRTSPvideo3 with testip3, and its answer
                            // calls doManualtest3.
                            if (msgid == "20" && this.IsHandleCreated)
                            {
                                this.BeginInvoke(new MethodInvoker(async () =>
                                {
                                    if (!mp3.IsPlaying)
                                    {
                                        await showRTSPvideo3(testip3, rtspmodel);
                                    }


                                    dvrItem.Selected = true;

                                    dtGridView3.CurrentCell = dvrItem.Cells["testvalue3"];
                                }));
                                productFrmManualTest3 = new ProductFrmManualTest("请检查预览画面是否显示正常？", "", null);
                                productFrmManualTest3.setlabdescfont();

                                // 获取DGV左上角相对窗体客户区的坐标
                                var dgvPos = dtGridView3.PointToScreen(System.Drawing.Point.Empty);
                                var locationRelativeToForm = this.PointToClient(dgvPos);

                                // 放在DGV左上角下方
                                productFrmManualTest3.Location = new System.Drawing.Point(
                                    locationRelativeToForm.X,
                                    locationRelativeToForm.Y + productFrmManualTest3.Size.Height + 80);
                                productFrmManualTest3.SetCallback((result) =>
                                {
                                    // 处理返回结果
                                    if (productFrmManualTest3.FormResult == System.Windows.Forms.DialogResult.OK)
                                    {


                                        dvrItem.Cells["testOK3"].Value = "通过";
                                        dvrItem.Cells["testOK3"].Style = style;
                                        dvrItem.Cells["testvalue3"].Value = "成功";

                                        doManualtest3();

                                    }
                                    if (productFrmManualTest3.FormResult == System.Windows.Forms.DialogResult.No)
                                    {

                                        dvrItem.Cells["testOK3"].Value = "失败";
                                        dvrItem.Cells["testOK3"].Style = stylerror;
                                        dvrItem.Cells["testvalue3"].Value = "失败";

                                        doManualtest3();

                                    }
                                });

                                productFrmManualTest3.Show(this);
                            }

                        }

                        if (!this.IsHandleCreated)
                        {
                            break;
                        }





                        // The firmware comparison is queued for grid 3 in the same way.
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (msgid == "1")//固件版本
                            {
                                fwversion = str;
                                if (textBoxVersion.Text == "")
                                {
                                    textBoxVersion.Text = str;
                                }
                                else
                                {
                                    if (textBoxVersion.Text == str)
                                    {

                                        dvrItem.Cells["testOK3"].Value = "通过";
                                        dvrItem.Cells["testOK3"].Style = style;
                                    }
                                    else
                                    {
                                        dvrItem.Cells["testOK3"].Value = "失败";
                                        dvrItem.Cells["testOK3"].Style = stylerror;

                                    }
                                }
                            }
                            if (dtGridView3.Columns.Contains("testvalue3"))
                            {
                                dtGridView3.CurrentCell = dvrItem.Cells["testvalue3"];
                                dvrItem.Selected = true;
                            }
                        }));
                        break;
                    }
                }
            }

            // 转发消息到实现了接收接口的窗体
            foreach (Form form in Application.OpenForms)
            {
                // This runs whether or not a row matched. It includes this form, whose own
                // ReceiveMessage does nothing.
                if (form is IMessageReceiver receiver)
                {
                    // 调用接收窗体的接口方法
                    receiver.ReceiveMessage(info, wifi);
                }
            }


        }
        /// <summary>
        /// Empty body, so messages forwarded to this form are ignored.
        /// </summary>
        public async void ReceiveMessage(string message, string fromip)
        {

        }

        /// <summary>
        /// Empty body; calling it has no effect.
        /// </summary>
        public async void ReceiveIPMessage(string ip)
        {

        }


        /// <summary>
        /// Starts one device's run. The device IP picks the station by the same octet key as
        /// showautotestResult. The station takes Testlists as its list, resets its manual-order
        /// counter and rebuilds its grid, then awaits the automatic loop.
        /// </summary>
        private async Task initDataGrid(string deviceIP)
        {
            string[] parts = deviceIP.Split('.');
            string wifi = "";
            // A malformed octet logs and returns before any grid is reset; a non-four-part IP
            // leaves the key "" and selects station 1.
            if (parts.Count() == 4)
            {
                try
                {
                    int third = int.Parse(parts[2]);
                    int fourth = int.Parse(parts[3]);
                    wifi = third.ToString() + "_" + fourth.ToString();
                }
                catch (Exception)
                {
                    Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                    return;
                }
            }
            if (labeldeviceNo1.Text.Contains(wifi))
            {
                // Each Testlists value is read as "name;method;command" fields split on ';'.
                Testlists1 = Testlists;


                // Zero lets doManualtest take any 未开始 manual row past index 0.
                CurrentTestOrderSort1 = 0;
                if (this.IsHandleCreated)
                {
                    // Rebuilding is posted to the UI thread. Results later arrive through Invoke
                    // on the same message queue, after this posted rebuild.
                    this.BeginInvoke(new MethodInvoker(() =>
                       {
                           dtGridView1.DataSource = null;
                           dtGridView1.Rows.Clear();
                           foreach (KeyValuePair<string, string> item in Testlists1)
                           {
                               // A value "A;1;/x" adds a row of key, "A", "1", an empty value cell
                               // and status 未开始; a value with no ';' throws here.
                               dtGridView1.Rows.Add(new object[] { item.Key, item.Value.Split(";")[0], item.Value.Split(";")[1], "", "未开始" });
                           }
                           dtGridView1.AllowUserToAddRows = false;
                       }));
                }
                // The loop runs on a pool thread so its blocking HTTP calls and sleeps do not
                // freeze the form; this task ends when the automatic phase ends.
                await Task.Run(() => StartAutoTest1(deviceIP));

            }
            else if (labeldeviceNo2.Text.Contains(wifi))
            {
                Testlists2 = Testlists;

                CurrentTestOrderSort2 = 0;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                       {
                           dtGridView2.DataSource = null;
                           dtGridView2.Rows.Clear();
                           foreach (KeyValuePair<string, string> item in Testlists2)
                           {
                               dtGridView2.Rows.Add(new object[] { item.Key, item.Value.Split(";")[0], item.Value.Split(";")[1], "", "未开始" });
                           }
                           dtGridView2.AllowUserToAddRows = false;
                       }));
                }
                await Task.Run(() => StartAutoTest2(deviceIP));



            }
            else if (labeldeviceNo3.Text.Contains(wifi))
            {
                Testlists3 = Testlists;

                CurrentTestOrderSort3 = 0;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                       {
                           dtGridView3.DataSource = null;
                           dtGridView3.Rows.Clear();
                           foreach (KeyValuePair<string, string> item in Testlists3)
                           {
                               dtGridView3.Rows.Add(new object[] { item.Key, item.Value.Split(";")[0], item.Value.Split(";")[1], "", "未开始" });
                           }
                           dtGridView3.AllowUserToAddRows = false;
                       }));
                }
                await Task.Run(() => StartAutoTest3(deviceIP));
            }

        }

        /// <summary>
        /// Sends a GET to httpip + httpcmd and returns the string value of cmdKey from the JSON
        /// reply. A missing key, an empty body or any error returns "", which callers treat as
        /// failure.
        /// </summary>
        private string AutoTestCMD(string httpip, string httpcmd, string cmdKey)
        {
            try
            {
                //http://192.168.169.73:8082/api/getdeviceinfo/?custom=1&cmd=1004
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                // Uses HTTP/1.0 with a 300-second timeout, so an unresponsive device can hold the
                // station's loop for up to five minutes per command.
                request.ProtocolVersion = HttpVersion.Version10;
                request.Timeout = 300 * 1000;//300秒超时
                request.KeepAlive = true;
                //发送请求并获取相应回应数据
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream responseStream = response.GetResponseStream();

                // 读取并输出结果
                using (StreamReader reader = new StreamReader(responseStream))
                {
                    string content = reader.ReadToEnd();

                    if (content != null)
                    {
                        // The raw reply is logged at Error level, the level this file uses for all
                        // its trace lines.
                        Log.Error("content=" + content);
                        //解析json str
                        JObject jsondata = (JObject)JsonConvert.DeserializeObject(content);

                        // An empty body deserialises to null and gives "". A reply that is JSON
                        // but not an object fails the cast above and is caught.
                        if (jsondata != null)
                        {
                            // As a side effect, any reply carrying the channel key updates the
                            // shared channel field, even when cmdKey is missing.
                            if (jsondata.ContainsKey(ChannelJson_for70Mai))
                            {
                                Channel_for70Mai = jsondata[ChannelJson_for70Mai].ToString();
                            }
                            if (jsondata.ContainsKey(cmdKey))
                            {
                                return jsondata[cmdKey].ToString();
                            }
                        }
                        return "";
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            catch
            {

                // Network errors, timeouts, HTTP error statuses and bad JSON all end up here as
                // "".
                return "";
            }

        }
        /// <summary>
        /// 设置类指令：以POST方式发送，返回json中cmdKey的值（"0"成功，"-1"无卡），出错返回""
        /// </summary>
        private string AutoTestPostCMD(string httpip, string httpcmd, string cmdKey)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpip + httpcmd);
                request.Method = "POST";
                // The POST is sent with no body; every parameter is in the query string.
                request.ContentLength = 0;
                request.ProtocolVersion = HttpVersion.Version10;
                request.Timeout = 300 * 1000;//300秒超时
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string content = reader.ReadToEnd();
                    // Unlike AutoTestCMD, this reply never updates the channel field.
                    Log.Error("content=" + content);
                    JObject jsondata = (JObject)JsonConvert.DeserializeObject(content);
                    if (jsondata != null && jsondata.ContainsKey(cmdKey))
                    {
                        return jsondata[cmdKey].ToString();
                    }
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Runs station 1's automatic commands in list order, reporting each one through
        /// showautotestResult. It then either stops or starts the preview check. Results are routed
        /// by deviceIP, not by the station number in this method's name.
        /// </summary>
        private async Task StartAutoTest1(string deviceIP)
        {

            string httpip = "http://" + deviceIP;
            foreach (KeyValuePair<string, string> item in Testlists1)
            {
                // Field 1 of the value is the method; only "1" rows are sent here, and manual rows
                // wait for the phase below.
                if (item.Value.Split(";")[1] == "1") //是自动指令
                {
                    string command = item.Value.Split(";")[2];


                    try
                    {
                        if (item.Key == "1")//获取固件版本号
                        {

                            // Key "1" reads the firmware version from the Version field and also
                            // stores it in the shared fwversion.
                            var version = AutoTestCMD(httpip, command, "Version");
                            fwversion = version;
                            if (!string.IsNullOrEmpty(version))
                            {
                                showautotestResult(deviceIP, item.Key, version);
                            }
                            else
                            {
                                showautotestResult(deviceIP, item.Key, "失败", "失败");
                            }


                        }
                        else if (item.Key == "2")//同步机器日期
                        {
                            //0104A6	3005	Set	设置日期，规则：年ASCII-月ASCII-日ASCII。
                            //0104A7	3006	Set	设置时间，规则：时ASCII:分ASCII:秒ASCII。
                            command = ":8082/api/setdeviceinfo/?custom=1&cmd=3005&str=" + DateTime.Now.ToString("yyyy-MM-dd");
                            // The time is sent only after the date is accepted with "0". If either
                            // reply is anything else, the row shows 失败. Date ("yyyy-MM-dd") and
                            // time ("HH:mm:ss") are read from the station clock separately, each
                            // just before its own request.
                            var cmdvalue = AutoTestPostCMD(httpip, command, "Value");
                            if (cmdvalue == "0")
                            {
                                command = ":8082/api/setdeviceinfo/?custom=1&cmd=3006&str=" + DateTime.Now.ToString("HH:mm:ss");
                                cmdvalue = AutoTestPostCMD(httpip, command, "Value");
                                if (cmdvalue == "0")
                                {

                                    showautotestResult(deviceIP, item.Key, "成功", "通过");
                                }

                            }
                            if (cmdvalue != "0")
                            {
                                showautotestResult(deviceIP, item.Key, "失败", "失败");
                            }

                        }
                        else if (item.Key == "3")//Memory检查
                        {
                            //0103E5	2004	Get Memory状态查询
                            command = ":8082/api/getdeviceinfo/?custom=1&cmd=2004";
                            string value = "";
                            // A disk_status of exactly "0" passes; any other value, including ""
                            // from a failed request, is shown as 失败.
                            value = AutoTestCMD(httpip, command, "disk_status");
                            if (value == "0")
                            {
                                value = "成功";
                                showautotestResult(deviceIP, item.Key, value);

                            }
                            else
                            {
                                value = "失败";


                                showautotestResult(deviceIP, item.Key, value, value);

                            }


                        }
                        else if (item.Key == "4")//格式化
                        {
                            //01024A	1013	Set	格式化Memory

                            showautotestResult(deviceIP, item.Key, "正在格式化", "正在测试");
                            // The row shows 正在格式化 first, because the POST can block for up to the
                            // 300-second timeout.
                            var cmdvalue = AutoTestPostCMD(httpip, ":8082/api/setdeviceinfo/?custom=1&cmd=1013&par=1", "Value");
                            if (cmdvalue == "0")
                            {
                                // The half-second pause happens before every outcome and only
                                // delays the report.
                                await Task.Delay(500);
                                cmdvalue = "成功";
                                showautotestResult(deviceIP, item.Key, cmdvalue, "通过");
                            }
                            else if (cmdvalue == "-1")
                            {
                                await Task.Delay(500);
                                showautotestResult(httpip, item.Key, "无卡", "失败");
                            }
                            else
                            {
                                await Task.Delay(500);
                                // Any other reply, including "", is shown as the value with 失败.
                                showautotestResult(deviceIP, item.Key, cmdvalue, "失败");
                            }
                        }
                        else
                        {
                            // Other keys use the command from the list and the Value field;
                            // "Success" with a trailing CRLF is shown as 成功.
                            var val = AutoTestCMD(httpip, command, "Value");
                            if (val.Replace("\r\n", "") == "Success")
                            {
                                val = "成功";
                            }

                            // No testok is passed, so any non-empty value passes and an empty one
                            // fails.
                            showautotestResult(deviceIP, item.Key, val);
                        }

                    }
                    catch (Exception)
                    {
                    }


                    // For keys "2" and "3" this logs the last URL built above, not the list's
                    // command.
                    Log.Error($"[{deviceIP} 发送] {command}{Environment.NewLine}");


                }



                // The pause follows every list item, manual ones included, and blocks the pool
                // thread.
                Thread.Sleep(350);


            }
            Log.Error("发送人工指令");
            //找到第一个人工指令
            foreach (KeyValuePair<string, string> item in Testlists1)
            {
                // Only the first manual row ("2") is checked; later manual rows are started one by
                // one through doManualtest.
                if (item.Value.Split(";")[1] == "2")//是人工指令,找到了就退出，以后自动逻辑来自动驱动它
                {
                    // If the first manual row is not 20, the loop stops without starting anything.
                    if (item.Key != "20")//如果远方视频验证，不自动测试，需要显示画面，方便验证
                    {
                        break;
                    }
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            // The reply "正在测试" is non-empty, so the row-20 branch starts the
                            // preview and opens the operator prompt.
                            showautotestResult(deviceIP, item.Key, "正在测试", "正在测试");
                            //播放视频
                        }));

                    }
                    return;
                }
            }

        }
        /// <summary>
        /// Same automatic sequence as StartAutoTest1, but read from Testlists2; its results still
        /// go to whichever grid matches deviceIP.
        /// </summary>
        private async Task StartAutoTest2(string deviceIP)
        {
            string httpip = "http://" + deviceIP;
            foreach (KeyValuePair<string, string> item in Testlists2)
            {
                // Only "1" rows are sent automatically.
                if (item.Value.Split(";")[1] == "1") //是自动指令
                {
                    string command = item.Value.Split(";")[2];


                    try
                    {
                        if (item.Key == "1")//获取固件版本号
                        {

                            var version = AutoTestCMD(httpip, command, "Version");
                            fwversion = version;
                            if (!string.IsNullOrEmpty(version))
                            {
                                showautotestResult(deviceIP, item.Key, version);
                            }
                            else
                            {
                                showautotestResult(deviceIP, item.Key, "失败", "失败");
                            }


                        }
                        else if (item.Key == "2")//同步机器日期
                        {
                            //0104A6	3005	Set	设置日期，规则：年ASCII-月ASCII-日ASCII。
                            //0104A7	3006	Set	设置时间，规则：时ASCII:分ASCII:秒ASCII。
                            command = ":8082/api/setdeviceinfo/?custom=1&cmd=3005&str=" + DateTime.Now.ToString("yyyy-MM-dd");
                            // The time is sent only if the date reply is "0"; anything else fails
                            // the row.
                            var cmdvalue = AutoTestPostCMD(httpip, command, "Value");
                            if (cmdvalue == "0")
                            {
                                command = ":8082/api/setdeviceinfo/?custom=1&cmd=3006&str=" + DateTime.Now.ToString("HH:mm:ss");
                                cmdvalue = AutoTestPostCMD(httpip, command, "Value");
                                if (cmdvalue == "0")
                                {

                                    showautotestResult(deviceIP, item.Key, "成功", "通过");
                                }

                            }
                            if (cmdvalue != "0")
                            {
                                showautotestResult(deviceIP, item.Key, "失败", "失败");
                            }

                        }
                        else if (item.Key == "3")//Memory检查
                        {
                            //0103E5	2004	Get Memory状态查询
                            command = ":8082/api/getdeviceinfo/?custom=1&cmd=2004";
                            string value = "";
                            value = AutoTestCMD(httpip, command, "disk_status");
                            if (value == "0")
                            {
                                value = "成功";
                                showautotestResult(deviceIP, item.Key, value);

                            }
                            else
                            {
                                value = "失败";


                                showautotestResult(deviceIP, item.Key, value, value);

                            }


                        }
                        else if (item.Key == "4")//格式化
                        {
                            //01024A	1013	Set	格式化Memory

                            showautotestResult(deviceIP, item.Key, "正在格式化", "正在测试");
                            // The format request follows the same "0", "-1", other-reply handling
                            // as station 1.
                            var cmdvalue = AutoTestPostCMD(httpip, ":8082/api/setdeviceinfo/?custom=1&cmd=1013&par=1", "Value");
                            if (cmdvalue == "0")
                            {
                                await Task.Delay(500);
                                cmdvalue = "成功";
                                showautotestResult(deviceIP, item.Key, cmdvalue, "通过");
                            }
                            else if (cmdvalue == "-1")
                            {
                                await Task.Delay(500);
                                showautotestResult(httpip, item.Key, "无卡", "失败");
                            }
                            else
                            {
                                await Task.Delay(500);
                                showautotestResult(deviceIP, item.Key, cmdvalue, "失败");
                            }
                        }
                        else
                        {
                            var val = AutoTestCMD(httpip, command, "Value");
                            if (val.Replace("\r\n", "") == "Success")
                            {
                                val = "成功";
                            }

                            showautotestResult(deviceIP, item.Key, val);
                        }

                    }
                    catch (Exception)
                    {
                    }


                    Log.Error($"[{deviceIP} 发送] {command}{Environment.NewLine}");


                }



                // Pauses after every item, manual or automatic.
                Thread.Sleep(350);


            }
            Log.Error("发送人工指令");
            //找到第一个人工指令
            foreach (KeyValuePair<string, string> item in Testlists2)
            {
                if (item.Value.Split(";")[1] == "2")//是人工指令,找到了就退出，以后自动逻辑来自动驱动它
                {
                    // Only a first manual row of 20 starts the preview and the prompt; any other
                    // first manual row stops the loop without starting anything.
                    if (item.Key != "20")//如果远方视频验证，不自动测试，需要显示画面，方便验证
                    {
                        break;
                    }
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            showautotestResult(deviceIP, item.Key, "正在测试", "正在测试");
                            //播放视频
                        }));
                    }
                    return;
                }
            }

        }

    }
}
