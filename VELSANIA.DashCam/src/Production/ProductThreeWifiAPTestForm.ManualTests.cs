/*
 * Handles clicks in the two manual-test grids of a form that tests two units side by side, one
 * grid per unit. Each click reads the clicked row's command fields, keeps or restarts that unit's
 * video preview, and, for rows whose test mode mentions http or rtsp, fetches the command detail
 * and opens a dialog chosen by the command attribute. Modal dialogs set a verdict in retValue
 * before the handler continues, while modeless ones report it later through a callback. Both paths
 * end in the same steps: save the result, call SumTestOK and move the grid to the next test. The
 * two handlers share the rtsp preview fields, so a preview row clicked in one grid sets the mode
 * the other grid's restart uses.
 */
using AutoTest;
using LibVLCSharp.Shared;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using System.Drawing.Imaging;
using System.IO.Ports;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAPTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Runs when cell content in dtGridView1 is clicked and drives one manual test step for
        /// unit 1, using testip1, deviceId1 and barCode1. The row's fields are read through
        /// CurrentRow, while the prerequisite gates below use e.RowIndex. The handler is async
        /// void, so it returns to the message loop at the await, and any exception thrown after
        /// that surfaces through the WinForms synchronization context rather than to a caller.
        /// </summary>
        private async void dtManual_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            // With no address for unit 1 the click does nothing, not even the preview handling.
            if (testip1 == "")
            {
                return;
            }
            // Records the clicked row's 序号 value in the shared CurrentTestOrderSort1 before any
            // other check. It is therefore updated even when a later check returns early.
            CurrentTestOrderSort1 = Convert.ToInt32(dtGridView1.CurrentRow.Cells["序号"].Value.ToString());

            // Convert.ToInt32 throws FormatException if the label text is not a whole number,
            // which ends the handler here. selectOrderID is passed only to the two serial-number
            // dialogs below.
            int selectOrderID = Convert.ToInt32(lblOrderId.Text);
            int devicemode = Convert.ToInt32(lblDeviceMode.Text);
            // Cells are looked up by column name. A missing column throws ArgumentException, and a
            // null cell value throws NullReferenceException at ToString, so every listed column
            // must exist and hold a value.
            string testMode = dtGridView1.CurrentRow.Cells["TestMode1"].Value.ToString();
            // int.Parse throws on an empty or non-numeric TestCmdAttr, so every row needs a
            // numeric attribute even when it is not a preview row.
            int attr = int.Parse(dtGridView1.CurrentRow.Cells["TestCmdAttr"].Value.ToString());
            string sendCmd = dtGridView1.CurrentRow.Cells["SendCmd"].Value.ToString();
            string CmdName = dtGridView1.CurrentRow.Cells["CmdName"].Value.ToString();
            string listenKey = dtGridView1.CurrentRow.Cells["ListenKey"].Value.ToString();
            string returnKey = dtGridView1.CurrentRow.Cells["ReturnKey"].Value.ToString();
            string returnValue = dtGridView1.CurrentRow.Cells["ReturnValue"].Value.ToString();
            string listenValue = dtGridView1.CurrentRow.Cells["ListenValue"].Value.ToString();
            string imgSrc = dtGridView1.CurrentRow.Cells["ImgSrc"].Value.ToString();
            string param1 = dtGridView1.CurrentRow.Cells["Param1"].Value.ToString();
            string param2 = dtGridView1.CurrentRow.Cells["Param2"].Value.ToString();
            string param3 = dtGridView1.CurrentRow.Cells["Param3"].Value.ToString();
            // sort comes from the Id column, not from 序号. It is both the key used to fetch the
            // command detail and the id stored with the saved result.
            int sort = Convert.ToInt32(dtGridView1.CurrentRow.Cells["Id"].Value.ToString());
            // testvalue and retValue are captured by the dialog callbacks and by HandOn.
            // Assignments made after this method has returned are therefore still seen when the
            // result is saved.
            string testvalue = "";
            string retValue = "";
            // The preview decision uses the attribute stored in the grid row. The dialog dispatch
            // further down uses the attribute of the fetched command instead.
            if (attr == (int)CmdAttr.RtspOrHttpPreview)
            {
                if (sendCmd != "")
                {
                    // A preview row that has a command replaces the shared rtsp fields. The grid 2
                    // handler writes these same fields, so the last preview row clicked in either
                    // grid sets the mode that both restarts use.
                    rtspCmdName = CmdName;
                    rtsp = sendCmd;
                    rtspid = sort;
                    rtspmodel = testMode.ToString();
                    // BeginInvoke needs a window handle and throws without one, hence this check.
                    // The call only queues showRTSPvideo, which runs on the UI thread after this
                    // handler yields.
                    if (this.IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            showRTSPvideo(testip1, rtspmodel);
                        }));
                    }
                }
            }
            else
            {
                // For any other row the preview is restarted only if player mp is not in the
                // Playing state, using whatever rtspmodel was last stored. An idle, stopped or
                // errored player all count as not playing.
                if (mp.State != VLCState.Playing)
                {
                    if (this.IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            showRTSPvideo(testip1, rtspmodel);
                        }));
                    }
                }
            }

            // Rows whose testMethod is "1" stop here, after the preview handling has already run.
            // The grid 2 handler makes the same check before its preview handling.
            if (dtGridView1.CurrentRow.Cells["testMethod"].Value.ToString() == "1")
            {
                return;
            }

            // ToLower makes this test case-insensitive, so "RTSP" or "Http" qualify. A mode that
            // mentions neither ends the click with no dialog and no saved result.
            if (testMode.ToLower().Contains("http") || testMode.ToLower().Contains("rtsp"))
            {
                IHttpClientFactory? httpService = _serviceProvider.GetService<IHttpClientFactory>();
                // The await hands control back to the message loop until the detail arrives, so
                // the grid can be clicked again in the meantime. The fetched CmdAttr, not the
                // grid's TestCmdAttr, selects the branch below.
                SolutionCmdModel? algCmd = await _solutionService.GetSolutionCmdDetailAsync(httpService, token, sort, Public.IsDecrypt);
                #region 指令参数判断
                // Burn is allowed only when every row in the grid, the clicked row included, shows
                // 通过 in testOK.
                if (algCmd.CmdAttr == (int)CmdAttr.Burn)
                {
                    int f = 1;
                    // f starts at 1, and any row whose formatted testOK is null or different
                    // clears it. With the values 通过, 通过 and an empty cell, f ends at 0.
                    foreach (DataGridViewRow row in dtGridView1.Rows)
                    {
                        if (row.Cells["testOK"].FormattedValue != null)
                        {
                            if (row.Cells["testOK"].FormattedValue.ToString() != "通过")
                            {
                                f = 0;
                            }

                        }
                        else
                        {
                            f = 0;
                        }

                    }
                    if (f == 1)
                    {
                        string url = "http://" + testip1;
                    }
                    else
                    {
                        // A failed gate shows a message naming the command and ends the click
                        // without touching any result.
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                        return;
                    }
                }
                else if (algCmd.CmdAttr == (int)CmdAttr.TakePhotoAndCheckCamera)
                {
                    string url = "http://" + testip1;
                    // ShowDialog blocks until the dialog closes. OK gives "1", No gives "0",
                    // and any other result leaves retValue empty.
                    ProductTakePhotoAndCheckCamera form = new ProductTakePhotoAndCheckCamera(this.ifetchType.ToString() ?? "", url, algCmd);
                    form.okkeystr = okkeystr;
                    form.nokeystr = nokeystr;
                    form.StartPosition = FormStartPosition.CenterScreen;
                    form.ShowDialog();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (form.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else if (algCmd.CmdAttr == (int)CmdAttr.NTKTakeViodeGetFilelist)
                {
                    string url = "http://" + testip1;
                    // The video-list dialog is modal. CreateInstrance gets 1 here and 3 in the
                    // OLMstar branch; this is the only difference in how the two dialogs are
                    // created.
                    ProductionTakeVideoSDCard form = ProductionTakeVideoSDCard.CreateInstrance(1, url, algCmd);
                    form.okkeystr = okkeystr;
                    form.nokeystr = nokeystr;
                    form.StartPosition = FormStartPosition.CenterScreen;
                    // Whatever the outcome, including Cancel or closing the window, the preview is
                    // restarted afterwards. The call is direct here, not queued, because
                    // ShowDialog has returned on the UI thread.
                    form.ShowDialog();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo(testip1, rtspmodel);
                    }
                    else if (form.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo(testip1, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo(testip1, rtspmodel);
                    }
                }
                else if (algCmd.CmdAttr == (int)CmdAttr.OLMstarTakeViodeGetFilelist)
                {
                    string url = "http://" + testip1;
                    ProductionTakeVideoSDCard form = ProductionTakeVideoSDCard.CreateInstrance(3, url, algCmd);
                    form.okkeystr = okkeystr;
                    form.nokeystr = nokeystr;
                    form.StartPosition = FormStartPosition.CenterScreen;
                    form.ShowDialog();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo(testip1, rtspmodel);
                    }
                    else if (form.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo(testip1, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo(testip1, rtspmodel);
                    }

                }
                else if (algCmd.CmdAttr == (int)CmdAttr.SocketlistenKeyDown)
                {

                    string url = "http://" + testip1;
                    // For the key test the dialog is modeless, so this branch records nothing
                    // itself. Its callback does the saving, the counting and the advance once the
                    // operator decides.
                    ProducKeyON form = new ProducKeyON("2", url, algCmd);
                    // Places the dialog at the grid's X and the table panel's Y.
                    form.Location = new Point(dtGridView1.Location.X, tableLayoutPanel1.Location.Y);
                    // The callback reads form.FormResult rather than its result argument, and it
                    // writes the captured retValue.
                    form.SetCallback((result) => {

                        if (form.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        // A result is saved only when the dialog ended with OK ("1") or No
                        // ("0"). SumTestOK runs either way, and the grid advances to the next test
                        // only when a result was recorded.
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.ManualWork, deviceId1);
                        }
                        // A new LocalDevice is built from the unit 1 fields on each call and
                        // handed to SumTestOK together with the grid number 1.
                        LocalDevice device1 = new LocalDevice();
                        device1.DeviceIP = testip1;
                        device1.DeviceID = deviceId1;
                        device1.DeviceBarNo = barCode1;
                        SumTestOK(device1, 1);
                        if (retValue != "")
                        {
                            ManualTestGrid1Next(testip1);
                        }

                    });
                    // Show returns at once, so retValue is still empty when the check after the
                    // region runs. This keeps HandOn from running a second time for this dialog.
                    form.Show(this);
                }
                else if (algCmd.CmdAttr == (int)CmdAttr.GPSTest)
                {

                    string url = "http://" + testip1;
                    // The GPS test follows the same flow as the key test, with the dialog 2 pixels
                    // left of the grid. Its callback performs the save, SumTestOK and advance
                    // steps inline instead of calling HandOn.
                    ProducGPSTest form = new ProducGPSTest(this.ifetchType.ToString() ?? "", url, algCmd);
                    form.Location = new Point(dtGridView1.Location.X - 2, tableLayoutPanel1.Location.Y);
                    form.SetCallback((result) => {
                        if (form.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.ManualWork, deviceId1);
                        }
                        LocalDevice device1 = new LocalDevice();
                        device1.DeviceIP = testip1;
                        device1.DeviceID = deviceId1;
                        device1.DeviceBarNo = barCode1;
                        SumTestOK(device1, 1);
                        if (retValue != "")
                        {
                            ManualTestGrid1Next(testip1);
                        }

                    });
                    form.Show(this);

                } 
                else if (algCmd.CmdAttr == (int)CmdAttr.SoundRecordingAndCheckMic)
                {

                    string url = "http://" + testip1;
                    // The microphone recording check passes okkeystr and nokeystr to the dialog,
                    // as the modal dialogs do, but receives its verdict through a callback like
                    // the GPS test.
                    ProductRecodingSoundCheckMic form = new ProductRecodingSoundCheckMic(this.ifetchType.ToString() ?? "", url, algCmd);
                    form.okkeystr = okkeystr;
                    form.nokeystr = nokeystr;

                    form.Location = new Point(dtGridView1.Location.X - 2, tableLayoutPanel1.Location.Y);
                    form.SetCallback((result) => {
                        if (form.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.ManualWork, deviceId1);
                        }
                        LocalDevice device1 = new LocalDevice();
                        device1.DeviceIP = testip1;
                        device1.DeviceID = deviceId1;
                        device1.DeviceBarNo = barCode1;
                        SumTestOK(device1, 1);
                        if (retValue != "")
                        {
                            ManualTestGrid1Next(testip1);
                        }

                    });
                    form.Show(this);

                }
                else if (algCmd.CmdAttr == (int)CmdAttr.CheckMicByPCPlay)
                {
                    string url = "http://" + testip1;
                    ProductRecodingSoundCheckMicByPC form = new ProductRecodingSoundCheckMicByPC(this.ifetchType.ToString() ?? "", url, algCmd);
                    form.okkeystr = okkeystr;
                    form.nokeystr = nokeystr;
                    // The PC-played microphone check opens modally at the fixed point (10, 40).
                    // Its verdict is picked up by the check after the region.
                    form.Location = new Point(10, 40);
                    form.ShowDialog();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (form.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else if (algCmd.CmdAttr == (int)CmdAttr.WriteDIDfor70Mai)
                {
                    // Writing the DID needs the channel reported by the firmware in
                    // Channel_for70Mai. When that channel is empty, a message is shown and the
                    // click ends.
                    if (Channel_for70Mai == "")
                    {
                        MessageBox.Show("机器的固件没有返回Channel号码,不能继续执行,请手动点击自动测试项目里的所有测试项目");
                        return;
                    }
                    //查看是否已经测试通过
                    int f = 1;
                    // With e.RowIndex 3, rows 0 to 2 are checked and row 3 onward is ignored.
                    // Clicking the first row (index 0) checks nothing, so this gate passes.
                    foreach (DataGridViewRow row in dtGridView1.Rows)
                    {
                        // Only rows above the clicked row count. The 功能测试属性 gate checks every
                        // row.
                        if (row.Index < e.RowIndex)
                        {
                            if (row.Cells["testOK"].FormattedValue != null)
                            {
                                if (row.Cells["testOK"].FormattedValue.ToString() != "通过")
                                {
                                    f = 0;
                                }

                            }
                            else
                            {
                                f = 0;
                            }
                        }
                    }
                    if (f == 1)
                    {

                        // If a WriteSNFor70Mai window is already open anywhere in the application,
                        // the click ends silently. Only one such dialog is opened from here at a
                        // time.
                        foreach (Form autoform in Application.OpenForms)
                        {
                            if (autoform is WriteSNFor70Mai)
                            {
                                return;
                            }
                        }

                        string url = "http://" + testip1;
                        // The writer receives the service provider, selectDeviceID, the parsed
                        // order id and the channel, and is shown modally.
                        WriteSNFor70Mai form = WriteSNFor70Mai.CreateInstrance(this._serviceProvider, this.ifetchType.ToString() ?? "", url, algCmd, this.selectDeviceID, selectOrderID, Channel_for70Mai);
                        form.StartPosition = FormStartPosition.CenterScreen;
                        // ShowDialog blocks this click until the writer closes. Any result other
                        // than OK or No leaves both retValue and testvalue empty, so nothing is
                        // saved.
                        form.ShowDialog();
                        if (form.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                            // On OK the dialog's returnKey becomes testvalue, and No clears
                            // it.
                            testvalue = form.returnKey;
                        }
                        else if (form.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                            testvalue = "";
                        }
                    }
                    else
                    {
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                        return;
                    }
                }
                else if (algCmd.CmdAttr == (int)CmdAttr.ScanORCodeAndWriteSN)
                {
                    //查看是否已经测试通过
                    int f = 1;
                    foreach (DataGridViewRow row in dtGridView1.Rows)
                    {
                        // Uses the same prefix gate as the DID write, judged by e.RowIndex rather
                        // than by the current row.
                        if (row.Index < e.RowIndex)
                        {
                            if (row.Cells["testOK"].FormattedValue != null)
                            {
                                if (row.Cells["testOK"].FormattedValue.ToString() != "通过")
                                {
                                    f = 0;
                                }

                            }
                            else
                            {
                                f = 0;
                            }
                        }
                    }
                    if (f == 1)
                    {

                        // An already open ScanORCodeAndWriteSN window ends the click without a
                        // message.
                        foreach (Form autoform in Application.OpenForms)
                        {
                            if (autoform is ScanORCodeAndWriteSN)
                            {
                                return;
                            }
                        }

                        string url = "http://" + testip1;
                        // No channel is passed here; otherwise the dialog is created the same way
                        // as the DID writer.
                        ScanORCodeAndWriteSN form = ScanORCodeAndWriteSN.CreateInstrance(this._serviceProvider, this.ifetchType.ToString() ?? "", url, algCmd, this.selectDeviceID, selectOrderID);
                        form.StartPosition = FormStartPosition.CenterScreen;
                        form.ShowDialog();

                        if (form.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                            // testvalue carries the dialog's returnKey on OK and is empty on
                            // No.
                            testvalue = form.returnKey;
                        }
                        else if (form.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                            testvalue = "";
                        }
                    }
                    else
                    {
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                        return;
                    }
                }
                else
                {
                    // Any other attribute uses the generic manual-test dialog. It is shown
                    // modeless and reports through a callback that calls HandOn.
                    string url = "http://" + testip1;
                    ProductFrmManualTest form = new ProductFrmManualTest(this.ifetchType.ToString() ?? "", url, algCmd);
                    form.okkeystr = okkeystr;
                    form.nokeystr = nokeystr;
                    // The grid's top-left corner is converted into this form's client coordinates,
                    // then moved 30 pixels left and down by the dialog's own height. With the grid
                    // at client (120, 80) and a dialog 200 high, the location is (90, 280).
                    Point screenPoint = dtGridView1.PointToScreen(Point.Empty);
                    Point clientPoint = this.PointToClient(screenPoint);
                    form.Location = new Point(clientPoint.X - 30, clientPoint.Y + form.Size.Height);
                    // Unlike the other callbacks, this one calls HandOn for every close. With
                    // neither OK nor No, HandOn only calls SumTestOK, so nothing is saved and the
                    // grid stays on the row.
                    form.SetCallback((result) => {

                        if (form.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        HandOn();
                    });
                    form.Show(this);
                }
                #endregion
                // The modal dialogs above leave their verdict in retValue; it is handed on as the
                // callbacks hand on theirs.
                if (retValue != "")
                {
                    HandOn();
                }
                    // This local function is declared after its first use, which C# allows. It
                    // shares the handler's locals, so the callback path sees retValue and
                    // testvalue as they are when it runs.
                    void HandOn()
                    {
                        // The save and SetTestResult1 happen only when there is a verdict. The
                        // save comes first, then SetTestResult1 with ManualWork for deviceId1.
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            // Order id and device mode are read again from the labels at call
                            // time, so a label changed while a modeless dialog was open is the
                            // value that gets stored. The literal 2 is passed unchanged on every
                            // save in this file.
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.ManualWork, deviceId1);
                        }
                        LocalDevice device1 = new LocalDevice();
                        device1.DeviceIP = testip1;
                        device1.DeviceID = deviceId1;
                        device1.DeviceBarNo = barCode1;
                        // SumTestOK is outside the verdict check, so it runs on every HandOn call.
                        SumTestOK(device1, 1);
                        if (retValue != "")
                        {
                            // The grid moves to the next manual test only after a recorded
                            // verdict, so it stays on the same row when the dialog was dismissed.
                            ManualTestGrid1Next(testip1);
                        }

                    }
            }
        }
        /// <summary>
        /// Grid 2 counterpart of the handler above. It is bound to testip2, deviceId2, barCode2,
        /// player mp2, SetTestResult2, ManualTestGrid2Next and SumTestOK with 2. Its columns carry
        /// a 2 or _2 suffix, and it reads no ReturnKey, ReturnValue or Param3.
        /// </summary>
        private async void dtManual2_CellContentClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {

            // An empty testip2 ends the click before CurrentTestOrderSort2 is touched.
            if (testip2 == "")
            {
                return;
            }
            // CurrentTestOrderSort2 takes the row's 序号2 value. It is set even when the row turns
            // out to be an automatic one.
            CurrentTestOrderSort2 = Convert.ToInt32(dtGridView2.CurrentRow.Cells["序号2"].Value.ToString());

            int selectOrderID = Convert.ToInt32(lblOrderId.Text);
            int devicemode = Convert.ToInt32(lblDeviceMode.Text);
            string testMode = dtGridView2.CurrentRow.Cells["TestMode2"].Value.ToString();
            int attr = int.Parse(dtGridView2.CurrentRow.Cells["TestCmdAttr2"].Value.ToString());
            string sendCmd = dtGridView2.CurrentRow.Cells["SendCmd2"].Value.ToString();
            string CmdName = dtGridView2.CurrentRow.Cells["CmdName2"].Value.ToString();
            string listenKey = dtGridView2.CurrentRow.Cells["ListenKey2"].Value.ToString();
            string listenValue = dtGridView2.CurrentRow.Cells["ListenValue2"].Value.ToString();
            // ImgSrc2 is kept as the raw cell object, so a null value does not throw here the way
            // grid 1's ToString call does.
            var imgSrc = dtGridView2.CurrentRow.Cells["ImgSrc2"].Value;
            string param1 = dtGridView2.CurrentRow.Cells["Param1_2"].Value.ToString();
            string param2 = dtGridView2.CurrentRow.Cells["Param2_2"].Value.ToString();
            // As in grid 1, the Id2 value is both the lookup key and the stored id.
            int sort = Convert.ToInt32(dtGridView2.CurrentRow.Cells["Id2"].Value.ToString());
            string testvalue = "";
            string retValue = "";

            // Here a testMethod2 of "1" ends the click before the preview logic, so such rows
            // leave the grid 2 preview untouched. Grid 1 runs its preview logic first.
            if (dtGridView2.CurrentRow.Cells["testMethod2"].Value.ToString() == "1")
            {
                return;
            }

            if (attr == (int)CmdAttr.RtspOrHttpPreview)
            {
                if (sendCmd != "")
                {
                    // These are the same shared rtsp fields that grid 1 writes, so rtspmodel
                    // reflects the most recent preview row from either grid.
                    rtspCmdName = CmdName;
                    rtsp = sendCmd;
                    rtspid = sort;
                    rtspmodel = testMode.ToString();
                    if (this.IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            showRTSPvideo2(testip2, rtspmodel);
                        }));
                    }
                }
            }
            else
            {
                // Restarts only when mp2 is not Playing, through the queued showRTSPvideo2 call.
                if (mp2.State != VLCState.Playing)
                {
                    if (this.IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            showRTSPvideo2(testip2, rtspmodel);
                        }));
                    }
                }
            }

            // The same case-insensitive http/rtsp filter applies here. Other modes stop after the
            // preview step.
            if (testMode.ToLower().Contains("http") || testMode.ToLower().Contains("rtsp"))
            {

                IHttpClientFactory? httpService = _serviceProvider.GetService<IHttpClientFactory>();
                // After the await, the fetched CmdAttr picks the branch just as it does for grid
                // 1. Another click can enter the handler while this one is waiting.
                SolutionCmdModel? algCmd = await _solutionService.GetSolutionCmdDetailAsync(httpService, token, sort, Public.IsDecrypt);
                #region 指令参数判断
                if (algCmd.CmdAttr == (int)CmdAttr.Burn)
                {
                    int f = 1;
                    // Burn checks testOK2 in every row of grid 2, the clicked one included. A
                    // single blank or non-通过 cell blocks it with a message.
                    foreach (DataGridViewRow row in dtGridView2.Rows)
                    {
                        if (row.Cells["testOK2"].FormattedValue != null)
                        {
                            if (row.Cells["testOK2"].FormattedValue.ToString() != "通过")
                            {
                                f = 0;
                            }

                        }
                        else
                        {
                            f = 0;
                        }

                    }
                    if (f == 1)
                    {
                        string url = "http://" + testip2;
                    }
                    else
                    {
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                        return;
                    }
                }
                else if (algCmd.CmdAttr == (int)CmdAttr.TakePhotoAndCheckCamera)
                {
                    string url = "http://" + testip2;
                    ProductTakePhotoAndCheckCamera form = new ProductTakePhotoAndCheckCamera(this.ifetchType.ToString() ?? "", url, algCmd);
                    form.okkeystr = okkeystr;
                    form.nokeystr = nokeystr;
                    form.StartPosition = FormStartPosition.CenterScreen;
                    form.ShowDialog();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (form.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else if (algCmd.CmdAttr == (int)CmdAttr.NTKTakeViodeGetFilelist)
                {
                    string url = "http://" + testip2;
                    // Unlike grid 1, the video-list dialogs for grid 2 are not given okkeystr or
                    // nokeystr. The preview of unit 2 is restarted after every outcome.
                    ProductionTakeVideoSDCard form = ProductionTakeVideoSDCard.CreateInstrance(1, url, algCmd);
                    form.StartPosition = FormStartPosition.CenterScreen;
                    form.ShowDialog();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else if (form.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                }
                else if (algCmd.CmdAttr == (int)CmdAttr.OLMstarTakeViodeGetFilelist)
                {
                    string url = "http://" + testip2;
                    // CreateInstrance gets 3 here, matching grid 1's OLMstar branch.
                    ProductionTakeVideoSDCard form = ProductionTakeVideoSDCard.CreateInstrance(3, url, algCmd);
                    form.StartPosition = FormStartPosition.CenterScreen;
                    form.ShowDialog();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else if (form.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                }
                else if (algCmd.CmdAttr == (int)CmdAttr.SocketlistenKeyDown)
                {
                    string url = "http://" + testip2;
                    // The key test dialog is modeless and anchored at grid 2's X. Its callback
                    // saves under deviceId2 and barCode2.
                    ProducKeyON form = new ProducKeyON("2", url, algCmd);
                    form.Location = new Point(dtGridView2.Location.X, tableLayoutPanel1.Location.Y);
                    form.SetCallback((result) => {

                        if (form.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        // A result is saved only for OK or No. SumTestOK for unit 2 always
                        // runs, and the grid advances only after a recorded result.
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode2);
                            SetTestResult2(TestMethod.ManualWork, deviceId2);
                        }
                        LocalDevice device1 = new LocalDevice();
                        device1.DeviceIP = testip2;
                        device1.DeviceID = deviceId2;
                        device1.DeviceBarNo = barCode2;
                        SumTestOK(device1, 2);
                        if (retValue != "")
                        {
                            ManualTestGrid2Next(testip2);
                        }

                    });
                    form.Show(this);
                }
                else if (algCmd.CmdAttr == (int)CmdAttr.GPSTest)
                {

                    string url = "http://" + testip2;
                    // The GPS dialog for unit 2 sits two pixels left of grid 2. Its callback
                    // follows the same steps as the key test's callback.
                    ProducGPSTest form = new ProducGPSTest(this.ifetchType.ToString() ?? "", url, algCmd);
                    form.Location = new Point(dtGridView2.Location.X - 2, tableLayoutPanel1.Location.Y);
                    form.SetCallback((result) => {
                        if (form.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode2);
                            SetTestResult2(TestMethod.ManualWork, deviceId2);
                        }
                        LocalDevice device1 = new LocalDevice();
                        device1.DeviceIP = testip2;
                        device1.DeviceID = deviceId2;
                        device1.DeviceBarNo = barCode2;
                        SumTestOK(device1, 2);
                        if (retValue != "")
                        {
                            ManualTestGrid2Next(testip2);
                        }

                    });
                    form.Show(this);

                }
                else if (algCmd.CmdAttr == (int)CmdAttr.SoundRecordingAndCheckMic)
                {

                    string url = "http://" + testip2;
                    // The recording check for unit 2 receives the operator key strings and is
                    // placed like the GPS dialog.
                    ProductRecodingSoundCheckMic form = new ProductRecodingSoundCheckMic(this.ifetchType.ToString() ?? "", url, algCmd);
                    form.okkeystr = okkeystr;
                    form.nokeystr = nokeystr;
                    form.Location = new Point(dtGridView2.Location.X - 2, tableLayoutPanel1.Location.Y);
                    form.SetCallback((result) => {
                        if (form.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode2);
                            SetTestResult2(TestMethod.ManualWork, deviceId2);
                        }
                        LocalDevice device1 = new LocalDevice();
                        device1.DeviceIP = testip2;
                        device1.DeviceID = deviceId2;
                        device1.DeviceBarNo = barCode2;
                        SumTestOK(device1, 2);
                        if (retValue != "")
                        {
                            ManualTestGrid2Next(testip2);
                        }

                    });
                    form.Show(this);

                }
                else if (algCmd.CmdAttr == (int)CmdAttr.CheckMicByPCPlay)
                {

                    string url = "http://" + testip2;
                    // Uses the same fixed (10, 40) position as grid 1, and its result is taken up
                    // by the check after the region.
                    ProductRecodingSoundCheckMicByPC form = new ProductRecodingSoundCheckMicByPC(this.ifetchType.ToString() ?? "", url, algCmd);
                    form.okkeystr = okkeystr;
                    form.nokeystr = nokeystr;
                    form.Location = new Point(10, 40);
                    // ShowDialog blocks until the PC-side audio dialog closes. OK gives "1",
                    // No gives "0", and anything else leaves retValue empty.
                    form.ShowDialog();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (form.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }

                }
                else
                {
                    // Fallback dialog for grid 2, positioned from dtGridView2's top-left corner
                    // with the same -30 and dialog-height offsets as grid 1.
                    string url = "http://" + testip2;
                    ProductFrmManualTest form = new ProductFrmManualTest(this.ifetchType.ToString() ?? "", url, algCmd);
                    form.okkeystr = okkeystr;
                    form.nokeystr = nokeystr;
                    Point screenPoint = dtGridView2.PointToScreen(Point.Empty);
                    Point clientPoint = this.PointToClient(screenPoint);
                    form.Location = new Point(clientPoint.X - 30, clientPoint.Y + form.Size.Height);
                    form.SetCallback((result) => {

                        if (form.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        // HandOn runs on any close, so SumTestOK for unit 2 is called even on
                        // cancel.
                        HandOn();
                    });
                    form.Show(this);
                }
                #endregion
                // The modal dialogs above leave their verdict in retValue; it is handed on as the
                // callbacks hand on theirs.
                if (retValue != "")
                {
                    HandOn();
                }
                    // Grid 2 version of HandOn. It saves with deviceId2 and barCode2, then calls
                    // SetTestResult2, SumTestOK with 2 and ManualTestGrid2Next.
                    void HandOn()
                    {
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            // Reads the labels again at call time, as grid 1 does.
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode2);
                            SetTestResult2(TestMethod.ManualWork, deviceId2);
                        }
                        LocalDevice device1 = new LocalDevice();
                        device1.DeviceIP = testip2;
                        device1.DeviceID = deviceId2;
                        device1.DeviceBarNo = barCode2;
                        SumTestOK(device1, 2);
                        if (retValue != "")
                        {
                            // Grid 2 advances only after a verdict.
                            ManualTestGrid2Next(testip2);
                        }

                    }
            }
        }


    }
}
