/*
 * Handles clicks on the two manual-test grids of a form that tests two devices side by side. Each
 * grid is tied to its own device address, id and barcode through the testip1/deviceId1/barCode1
 * and testip2/deviceId2/barCode2 fields. A click reads the command row's cells and keeps that
 * device's video preview going, or switches the stream for an attribute 27 row. For HTTP or RTSP
 * test modes it then fetches the command detail from the solution service and opens the check form
 * chosen by its CmdAttr. Modal checks leave their verdict in retValue for a shared save step at
 * the end, while non-modal checks save from their own callback once the operator decides; both run
 * SaveLocalTestResult, SetTestResult, SumTestOK and the grid's Next method in that order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using System.IO.Ports;
using VELSANIA.DashCam.Core.Models;
using NPOI.OpenXmlFormats.Dml.Chart;
using OpenCvSharp.ML;
using Microsoft.Win32;
using VELSANIA.DashCam.Core.Entities;
using QRCoder;
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByFHForm : System.Windows.Forms.Form, IMessageReceiver
    {
        /// <summary>
        /// Handles a click on grid 1 for the first device. Preconditions: lblOrderId and
        /// lblDeviceMode must hold integer text, and every cell read below except those guarded by
        /// FormattedValue must be non-null, since Convert.ToInt32 and .Value.ToString() throw
        /// otherwise. Being async void, it hands control back to the message loop at the await, so
        /// the grid stays usable while the command detail loads and a second click can start
        /// another run of this handler in the meantime.
        /// </summary>
        private async void dtManual_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // An empty testip1 leaves no device to address, so the click does nothing at all, not
            // even a preview restart.
            if (testip1 == "")
            {
                return;
            }
            // The clicked row's sequence number is recorded before any other check, so it changes
            // even when the row later turns out to be automatic or not HTTP/RTSP.
            CurrentTestOrderSort1 = Convert.ToInt32(dtGridView1.CurrentRow.Cells["序号"].Value.ToString());
            Int32 orderId = Convert.ToInt32(lblOrderId.Text);
            Int32 deviceMode = Convert.ToInt32(lblDeviceMode.Text);

            // All row data comes from CurrentRow, while the prerequisite loops further down
            // compare against e.RowIndex, so both are expected to refer to the same row.
            string? TestMode = dtGridView1.CurrentRow.Cells["TestMode1"].Value.ToString();
            // int.Parse throws on empty or non-numeric text; here the value only decides whether
            // the row is a stream row (27).
            int testCmdAttr = int.Parse(dtGridView1.CurrentRow.Cells["TestCmdAttr"].Value.ToString());
            string sendCmd = dtGridView1.CurrentRow.Cells["SendCmd"].Value.ToString();
            string? CmdName = dtGridView1.CurrentRow.Cells["CmdName"].Value.ToString();
            string? listenKey = dtGridView1.CurrentRow.Cells["ListenKey"].Value.ToString();
            string? ReturnKey = dtGridView1.CurrentRow.Cells["ReturnKey"].Value.ToString();
            string? ReturnValue = dtGridView1.CurrentRow.Cells["ReturnValue"].Value.ToString();
            string? ListenValue = dtGridView1.CurrentRow.Cells["ListenValue"].Value.ToString();
            string? ImgSrc = dtGridView1.CurrentRow.Cells["ImgSrc"].Value.ToString();
            string? param1 = dtGridView1.CurrentRow.Cells["Param1"].Value.ToString();
            string? param2 = dtGridView1.CurrentRow.Cells["Param2"].Value.ToString();
            string? param3 = dtGridView1.CurrentRow.Cells["Param3"].Value.ToString();
            // sort is the row's Id column, not its sequence number; it is the key for fetching the
            // command detail, is stored as rtspid for stream rows and is passed to
            // SaveLocalTestResult.
            Int32 sort = Convert.ToInt32(dtGridView1.CurrentRow.Cells["Id"].Value.ToString());
            // testvalue stays empty except for the serial-number writers (CmdAttr 24 and 25),
            // which put the form's returnKey here. retValue stays empty until a check reports OK
            // ("1") or No ("0"), and while it is empty nothing is saved and the grid does not
            // advance.
            string testvalue = "";
            string retValue = "";

            // A 27 row chooses which stream the preview shows: its SendCmd, name, Id and TestMode
            // are kept in the rtsp fields and the preview is restarted with that mode. Grid 2's
            // handler writes the same fields, so a stream row clicked on either grid changes the
            // rtspmodel that the other grid passes on its next restart.
            if (testCmdAttr == 27)
            {
                // An empty SendCmd leaves the previous stream settings and the running preview
                // untouched.
                if (sendCmd != "")
                {
                    this.rtspCmdName = CmdName;
                    this.rtsp = sendCmd;
                    this.rtspid = sort;
                    string? modelType = TestMode.ToString();
                    this.rtspmodel = modelType;
                    // BeginInvoke throws while the window handle does not exist, hence the check.
                    // The delegate is queued to the UI thread and runs only after this handler
                    // yields, at the await or on return.
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            showRTSPvideo(testip1, rtspmodel);
                        });
                    }

                }
            }
            else
            {
                // Any other row restarts the first preview only when mp.State is anything but
                // Playing, for example Stopped or Error. It reuses whatever rtspmodel the last 27
                // row left behind.
                if (!(mp.State == LibVLCSharp.Shared.VLCState.Playing))
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            showRTSPvideo(testip1, rtspmodel);
                        });
                    }
                }
            }

            // Rows whose testMethod is "1" end here, after the preview step; grid 2 makes this
            // check before its preview step instead. Such rows get no dialog and no saved result
            // from this handler.
            if (dtGridView1.CurrentRow.Cells["testMethod"].Value.ToString() == "1")
            {
                return;
            }
            // Only modes containing "http" or "rtsp" anywhere, ignoring case, reach the check
            // dialogs, so "RTSP-Main" would match. Every other mode ends after the preview step.
            // TestMode must not be null here.
            if (TestMode.ToLower().Contains("http") || TestMode.ToLower().Contains("rtsp"))
            {
                // GetService returns null when no IHttpClientFactory is registered; the result is
                // handed to the solution service as it is.
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // The await resumes on the UI thread through the WinForms synchronization context,
                // which the dialogs below need. From here the CmdAttr of the fetched detail, not
                // the grid's TestCmdAttr cell, decides which check form opens.
                var solutionCmdModel = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sort, Public.IsDecrypt);
                // CmdAttr 3 requires every row of grid 1, the clicked one included, to show the
                // pass text 通过 in testOK; a null formatted value counts as not passed.
                if (solutionCmdModel.CmdAttr == 3)
                {
                    #region 初始化
                    int OK1 = 1;
                    foreach (DataGridViewRow row in dtGridView1.Rows)
                    {
                        if(row.Cells["testOK"].FormattedValue != null)
                        {
                            if (row.Cells["testOK"].FormattedValue.ToString() != "通过")
                            {
                                OK1 = 0;
                            }
                        }
                        else
                        {
                            OK1 = 0;
                        }
                    }
                    if (OK1 == 1)
                    {
                        string surl = "http://" + testip1; ;
                    }
                    else
                    {
                        // If any row has not passed, a message naming this command is shown and
                        // retValue stays empty, so nothing is saved.
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                    }
                    #endregion
                }
                else if (solutionCmdModel.CmdAttr == 21)
                {
                    // CmdAttr 21 opens a modal photo check centred on screen and hands it okkeystr
                    // and nokeystr. OK gives "1", No gives "0", and any other close such as Cancel
                    // leaves retValue empty, so the shared step below skips it.
                    string surl = "http://" + testip1;
                    ProductTakePhotoAndCheckCamera ProductManualTest = new ProductTakePhotoAndCheckCamera(ifetchType.ToString() ?? "", surl, solutionCmdModel);
                    ProductManualTest.okkeystr = okkeystr;
                    ProductManualTest.nokeystr = nokeystr;
                    ProductManualTest.StartPosition = FormStartPosition.CenterScreen;
                    ProductManualTest.ShowDialog();
                    if (ProductManualTest.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (ProductManualTest.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else if (solutionCmdModel.CmdAttr == 29)
                {
                    string surl = "http://" + testip1;

                    // CmdAttr 29 and 30 use the same modal form, built through CreateInstrance
                    // with 1 and 3 respectively, and pass okkeystr and nokeystr like 21.
                    ProductionTakeVideoSDCard ProductManualTest = ProductionTakeVideoSDCard.CreateInstrance(1, surl, solutionCmdModel);
                    ProductManualTest.okkeystr = okkeystr;
                    ProductManualTest.nokeystr = nokeystr;
                    ProductManualTest.StartPosition = FormStartPosition.CenterScreen;
                    ProductManualTest.ShowDialog();
                    if (ProductManualTest.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        // The first preview is restarted in every outcome, called directly because
                        // this code already runs on the UI thread after the await.
                        showRTSPvideo(testip1, rtspmodel);
                    }
                    else if (ProductManualTest.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo(testip1, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo(testip1, rtspmodel);
                    }

                }
                else if (solutionCmdModel.CmdAttr == 30)
                {
                    string surl = "http://" + testip1;
                    // Same flow as 29, with 3 as the first CreateInstrance argument; the verdict
                    // again waits in retValue for the shared step.
                    ProductionTakeVideoSDCard ProductManualTest = ProductionTakeVideoSDCard.CreateInstrance(3, surl, solutionCmdModel);
                    ProductManualTest.okkeystr = okkeystr;
                    ProductManualTest.nokeystr = nokeystr;
                    ProductManualTest.StartPosition = FormStartPosition.CenterScreen;
                    ProductManualTest.ShowDialog();
                    if (ProductManualTest.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo(testip1, rtspmodel);
                    }
                    else if (ProductManualTest.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo(testip1, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo(testip1, rtspmodel);
                    }
                }
                else if (solutionCmdModel.CmdAttr == 26)
                {
                    // CmdAttr 26, 28, 22 and the default case open non-modal forms with
                    // Show(this). The handler therefore runs on to its end with retValue still
                    // empty, which skips the shared step, and the verdict is saved from the
                    // callback instead.
                    string surl = "http://" + testip1;
                    // ProducKeyON is built with "2" as its first argument and, unlike 21 or 22, is
                    // not given okkeystr or nokeystr.
                    ProducKeyON ProductManualTest = new ProducKeyON("2", surl, solutionCmdModel);
                    ProductManualTest.Location = new Point(dtGridView1.Location.X, tableLayoutPanel1.Location.Y);
                    // The callback maps FormResult to "1" or "0" in the captured retValue and
                    // saves and marks the result only when there is a verdict. It calls SumTestOK
                    // for slot 1 even without one, and moves to the next manual row only after a
                    // verdict.
                    ProductManualTest.SetCallback((message) =>
                    {
                        if (ProductManualTest.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (ProductManualTest.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            // This is the same save call as the shared step at the end; it is
                            // repeated here because Show(this) does not wait for the operator's
                            // decision.
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.MANUAL, deviceId1);
                        }

                        // The LocalDevice handed to SumTestOK is built fresh from the slot-1
                        // address, id and barcode on each callback run.
                        LocalDevice ld = new LocalDevice
                        {
                            DeviceIP = testip1,
                            DeviceID = deviceId1,
                            DeviceBarNo = barCode1
                        };
                        SumTestOK(ld, 1);
                        if (retValue != "")
                        {
                            ManualTestGrid1Next(testip1);
                        }
                    });
                    // Show makes this form the owner and returns at once, letting the handler
                    // finish while the check form stays open.
                    ProductManualTest.Show(this);
                }
                else if (solutionCmdModel.CmdAttr == 28)
                {
                    string surl = "http://" + testip1;
                    // CmdAttr 28 follows the same callback pattern with ProducGPSTest, placed 2
                    // pixels left of the grid's X.
                    ProducGPSTest ProductManualTest = new ProducGPSTest(ifetchType.ToString() ?? "", surl, solutionCmdModel);
                    ProductManualTest.Location = new Point(dtGridView1.Location.X - 2, tableLayoutPanel1.Location.Y);
                    ProductManualTest.SetCallback((message) =>
                    {
                        if (ProductManualTest.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (ProductManualTest.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.MANUAL, deviceId1);
                        }
                        LocalDevice ld = new LocalDevice
                        {
                            DeviceIP = testip1,
                            DeviceID = deviceId1,
                            DeviceBarNo = barCode1
                        };
                        SumTestOK(ld, 1);
                        if (retValue != "")
                        {
                            ManualTestGrid1Next(testip1);
                        }
                    });
                    ProductManualTest.Show(this);
                }
                else if (solutionCmdModel.CmdAttr == 22)
                {
                    string surl = "http://" + testip1;
                    // CmdAttr 22 uses the callback pattern too, but like the modal checks it is
                    // given okkeystr and nokeystr.
                    ProductRecodingSoundCheckMic ProductManualTest = new ProductRecodingSoundCheckMic(ifetchType.ToString() ?? "", surl, solutionCmdModel);
                    ProductManualTest.okkeystr = okkeystr;
                    ProductManualTest.nokeystr = nokeystr;
                    ProductManualTest.Location = new Point(dtGridView1.Location.X - 2, tableLayoutPanel1.Location.Y);
                    ProductManualTest.SetCallback((message) =>
                    {
                        if (ProductManualTest.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (ProductManualTest.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.MANUAL, deviceId1);
                        }
                        LocalDevice ld = new LocalDevice
                        {
                            DeviceIP = testip1,
                            DeviceID = deviceId1,
                            DeviceBarNo = barCode1
                        };
                        SumTestOK(ld, 1);
                        if (retValue != "")
                        {
                            ManualTestGrid1Next(testip1);
                        }
                    });
                    ProductManualTest.Show(this);
                }

                else if (solutionCmdModel.CmdAttr == 31)
                {
                    string surl = "http://" + testip1;
                    // CmdAttr 31 is modal again: the verdict is read from DialogResult once
                    // ShowDialog returns and is saved by the shared step below.
                    ProductRecodingSoundCheckMicByPC ProductManualTest = new ProductRecodingSoundCheckMicByPC(ifetchType.ToString() ?? "", surl, solutionCmdModel);
                    ProductManualTest.Location = new Point(10, 40);
                    ProductManualTest.okkeystr = okkeystr;
                    ProductManualTest.nokeystr = nokeystr;
                    ProductManualTest.ShowDialog();

                    if (ProductManualTest.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (ProductManualTest.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else if (solutionCmdModel.CmdAttr == 25)
                {
                    // CmdAttr 25 needs Channel_for70Mai from the device first. While it is empty
                    // the operator is told to run the automatic test items, and the handler
                    // returns without saving anything.
                    if (Channel_for70Mai == "")
                    {
                        MessageBox.Show("机器的固件没有返回Channel号码,不能继续执行," +
                            "请手动点击自动测试项目里的所有测试项目");
                        return;
                    }

                    // Unlike CmdAttr 3, only rows above the clicked one must show 通过, and here it
                    // is the testResult column that is checked. Example: clicking row 3 checks
                    // rows 0, 1 and 2; if row 1 shows anything else or nothing, OK1 becomes 0 and
                    // the message below is shown.
                    int OK1 = 1;
                    foreach (DataGridViewRow row in dtGridView1.Rows)
                    {
                        if (row.Index < e.RowIndex)
                        {
                            if (row.Cells["testResult"].FormattedValue != null)
                            {
                                if (row.Cells["testResult"].FormattedValue.ToString() != "通过")
                                {
                                    OK1 = 0;
                                }
                            }
                            else
                            {
                                OK1 = 0;
                            }
                        }
                    }
                    if (OK1 == 1)
                    {
                        // If a WriteSNFor70Mai form is already open anywhere in the application,
                        // the click is dropped, so at most one such form is opened from here at a
                        // time.
                        foreach (Form form in Application.OpenForms)
                        {
                            if (form is WriteSNFor70Mai)
                            {
                                return;
                            }
                        }
                        string surl = "http://" + testip1;
                        // The form gets the service provider, the selected device id, the order id
                        // and the channel. On OK its returnKey becomes testvalue and is saved with
                        // "1"; on No an empty testvalue is saved with "0".
                        WriteSNFor70Mai ProductManualTest = WriteSNFor70Mai.CreateInstrance(_serviceProvider,ifetchType.ToString() ?? "", surl, solutionCmdModel, selectDeviceID, orderId, Channel_for70Mai);
                        ProductManualTest.StartPosition = FormStartPosition.CenterScreen;
                        ProductManualTest.ShowDialog();
                        if (ProductManualTest.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                            testvalue = ProductManualTest.returnKey;
                        }
                        else if (ProductManualTest.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                            testvalue = "";
                        }
                    }
                    else
                    {
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                    }
                }
                else if (solutionCmdModel.CmdAttr == 24)
                {
                    // CmdAttr 24 repeats the 25 flow with ScanORCodeAndWriteSN but without the
                    // channel precondition; it uses the same check of rows above the clicked one.
                    int OK1 = 1;
                    foreach (DataGridViewRow row in dtGridView1.Rows)
                    {
                        if (row.Index < e.RowIndex)
                        {
                            if (row.Cells["testResult"].FormattedValue != null)
                            {
                                if (row.Cells["testResult"].FormattedValue.ToString() != "通过")
                                {
                                    OK1 = 0;
                                }
                            }
                            else
                            {
                                OK1 = 0;
                            }
                        }
                    }
                    if (OK1 == 1)
                    {
                        // An already open ScanORCodeAndWriteSN makes the click return without
                        // opening a second one.
                        foreach (Form form in Application.OpenForms)
                        {
                            if (form is ScanORCodeAndWriteSN)
                            {
                                return;
                            }
                        }
                        string surl = "http://" + testip1;
                        // On OK the form's returnKey is stored as testvalue for the shared save
                        // step, and No saves "0" with an empty value.
                        ScanORCodeAndWriteSN ProductManualTest = ScanORCodeAndWriteSN.CreateInstrance(_serviceProvider, ifetchType.ToString() ?? "", surl, solutionCmdModel, selectDeviceID, orderId);
                        ProductManualTest.StartPosition = FormStartPosition.CenterScreen;
                        ProductManualTest.ShowDialog();

                        if (ProductManualTest.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                            testvalue = ProductManualTest.returnKey;
                        }
                        else if (ProductManualTest.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                            testvalue = "";
                        }
                    }
                    else
                    {
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                    }
                }
                else
                {
                    // Any other CmdAttr uses the generic ProductFrmManualTest with the callback
                    // pattern and passes okkeystr and nokeystr.
                    string surl = "http://" + testip1;
                    ProductFrmManualTest ProductManualTest = new ProductFrmManualTest(ifetchType.ToString() ?? "", surl, solutionCmdModel);
                    ProductManualTest.okkeystr = okkeystr;
                    ProductManualTest.nokeystr = nokeystr;
                    // The grid's top-left corner is converted from screen to this form's client
                    // coordinates, then the test form is put 30 pixels left of it and one form
                    // height lower. Example: a grid at client (200, 100) and a form 300 high give
                    // (170, 400).
                    Point screenPos = dtGridView1.PointToScreen(Point.Empty);
                    Point clientPos = this.PointToClient(screenPos);
                    ProductManualTest.Location = new Point(clientPos.X - 30, clientPos.Y + ProductManualTest.Size.Height);
                    ProductManualTest.SetCallback((message) =>
                    {
                        if (ProductManualTest.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (ProductManualTest.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                            SetTestResult1(TestMethod.MANUAL, deviceId1);
                        }
                        LocalDevice ld = new LocalDevice
                        {
                            DeviceIP = testip1,
                            DeviceID = deviceId1,
                            DeviceBarNo = barCode1
                        };
                        SumTestOK(ld, 1);
                        if (retValue != "")
                        {
                            ManualTestGrid1Next(testip1);
                        }
                    });

                    ProductManualTest.Show(this);
                }

                // Modal checks have their verdict by now; save it and move the grid on.
                if (!string.IsNullOrEmpty(retValue))
                {
                    // Only modal checks (21, 29, 30, 31, 24 and 25) can arrive here with a
                    // verdict; CmdAttr 3 never sets retValue, and the non-modal forms save from
                    // their callbacks.
                    SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                    SetTestResult1(TestMethod.MANUAL, deviceId1);
                    LocalDevice ld = new LocalDevice
                    {
                        DeviceIP = testip1,
                        DeviceID = deviceId1,
                        DeviceBarNo = barCode1
                    };
                    SumTestOK(ld, 1);
                    // The grid advances last, after the result is stored, marked and counted.
                    ManualTestGrid1Next(testip1);
                }
            }

        }

        /// <summary>
        /// Handles grid 2 for the second device in the same way as grid 1. It uses cell names
        /// suffixed 2 or _2, testip2/deviceId2/barCode2, showRTSPvideo2 with mp2, SetTestResult2,
        /// ManualTestGrid2Next and slot 2 for SumTestOK. It differs in three ways: the testMethod
        /// check comes before the preview step, CmdAttr 24 and 25 have no branch of their own and
        /// fall through to the generic form, and 29 and 30 are not given okkeystr or nokeystr.
        /// </summary>
        private async void dtManual2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (testip2 == "")
            {
                return;
            }
            // The sequence number from 序号2 is recorded first, so even rows that return early
            // update CurrentTestOrderSort2.
            CurrentTestOrderSort2 = Convert.ToInt32(dtGridView2.CurrentRow.Cells["序号2"].Value.ToString());
            Int32 orderId = Convert.ToInt32(lblOrderId.Text);
            Int32 deviceMode = Convert.ToInt32(lblDeviceMode.Text);

            // The same preconditions as grid 1 apply: the label texts must be integers and these
            // cells must be non-null.
            string? TestMode = dtGridView2.CurrentRow.Cells["TestMode2"].Value.ToString();
            int testCmdAttr = int.Parse(dtGridView2.CurrentRow.Cells["TestCmdAttr2"].Value.ToString());
            string sendCmd = dtGridView2.CurrentRow.Cells["SendCmd2"].Value.ToString();
            string? CmdName = dtGridView2.CurrentRow.Cells["CmdName2"].Value.ToString();
            string? listenKey = dtGridView2.CurrentRow.Cells["ListenKey2"].Value.ToString();
            string? ListenValue = dtGridView2.CurrentRow.Cells["ListenValue2"].Value.ToString();
            // ImgSrc2 is kept as the raw cell value without ToString, so a null in this cell does
            // not throw.
            var ImgSrc = dtGridView2.CurrentRow.Cells["ImgSrc2"].Value;
            string? param1 = dtGridView2.CurrentRow.Cells["Param1_2"].Value.ToString();
            string? param2 = dtGridView2.CurrentRow.Cells["Param2_2"].Value.ToString();
            // sort is grid 2's Id column and is the key for the command detail and for the saved
            // result.
            Int32 sort = Convert.ToInt32(dtGridView2.CurrentRow.Cells["Id2"].Value.ToString());
            string testvalue = "";
            string retValue = "";

            // Rows marked "1" in testMethod2 return before the preview step, so clicking them
            // leaves the second preview alone even when it is stopped.
            if (dtGridView2.CurrentRow.Cells["testMethod2"].Value.ToString() == "1")
            {
                return;
            }

            // A 27 row here writes the same rtsp fields as grid 1, so it also changes the
            // rtspmodel that grid 1 passes to showRTSPvideo on its next restart.
            if (testCmdAttr == 27)
            {
                if (sendCmd != "")
                {
                    this.rtspCmdName = CmdName;
                    this.rtsp = sendCmd;
                    this.rtspid = sort;
                    string? modelType = TestMode.ToString();
                    this.rtspmodel = modelType;
                    // The handle check guards BeginInvoke, which throws before the window handle
                    // exists; the restart runs after this handler yields.
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            showRTSPvideo2(testip2, rtspmodel);
                        });
                    }

                }
            }
            else
            {

                // Any other row queues a restart of the second preview only while mp2.State is not
                // Playing, using the current rtspmodel.
                if (!(mp2.State == LibVLCSharp.Shared.VLCState.Playing))
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            showRTSPvideo2(testip2, rtspmodel);
                        });
                    }
                }

            }

            // The same case-insensitive HTTP/RTSP gate as grid 1; other modes end after the
            // preview step.
            if (TestMode.ToLower().Contains("http") || TestMode.ToLower().Contains("rtsp"))
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // The detail is fetched by this grid's row Id, and its CmdAttr decides which check
                // form opens.
                var solutionCmdModel = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sort, Public.IsDecrypt);
                // Every row of grid 2 must show 通过 in testOK2, and a null formatted value counts
                // as not passed. Otherwise the message names the command and retValue stays empty.
                if (solutionCmdModel.CmdAttr == 3)
                {
                    #region 初始化
                    int OK1 = 1;
                    foreach (DataGridViewRow row in dtGridView2.Rows)
                    {
                        if (row.Cells["testOK2"].FormattedValue != null)
                        {
                            if (row.Cells["testOK2"].FormattedValue.ToString() != "通过")
                            {
                                OK1 = 0;
                            }
                        }
                        else
                        {
                            OK1 = 0;
                        }

                    }
                    if (OK1 == 1)
                    {
                        string surl = "http://" + testip2;
                    }
                    else
                    {
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                    }
                    #endregion
                }
                else if (solutionCmdModel.CmdAttr == 21)
                {
                    string surl = "http://" + testip2;
                    //遥控CAM2进行拍照和照片验证测试

                    ProductTakePhotoAndCheckCamera ProductManualTest = new ProductTakePhotoAndCheckCamera(ifetchType.ToString() ?? "", surl, solutionCmdModel);
                    ProductManualTest.okkeystr = okkeystr;
                    ProductManualTest.nokeystr = nokeystr;
                    ProductManualTest.StartPosition = FormStartPosition.CenterScreen;
                    // Modal photo check; OK or No sets retValue for the shared step, and any other
                    // close saves nothing.
                    ProductManualTest.ShowDialog();

                    if (ProductManualTest.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (ProductManualTest.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else if (solutionCmdModel.CmdAttr == 29)
                {
                    string surl = "http://" + testip2;

                    // The video check is built with 1, and okkeystr and nokeystr are not assigned
                    // here, unlike grid 1.
                    ProductionTakeVideoSDCard ProductManualTest = ProductionTakeVideoSDCard.CreateInstrance(1, surl, solutionCmdModel);
                    ProductManualTest.StartPosition = FormStartPosition.CenterScreen;
                    ProductManualTest.ShowDialog();

                    if (ProductManualTest.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        // The second preview is restarted in every outcome, called directly since
                        // this code is on the UI thread.
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else if (ProductManualTest.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo2(testip2, rtspmodel);
                    }

                }
                else if (solutionCmdModel.CmdAttr == 30)
                {
                    string surl = "http://" + testip2;
                    // Same as 29, with 3 as the CreateInstrance argument.
                    ProductionTakeVideoSDCard ProductManualTest = ProductionTakeVideoSDCard.CreateInstrance(3, surl, solutionCmdModel);
                    ProductManualTest.StartPosition = FormStartPosition.CenterScreen;
                    ProductManualTest.ShowDialog();

                    if (ProductManualTest.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else if (ProductManualTest.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                }
                else if (solutionCmdModel.CmdAttr == 26)
                {
                    string surl = "http://" + testip2;
                    //遥控CAM2 KeyOn/KeyOff的场景进行测试
                    ProducKeyON ProductManualTest = new ProducKeyON("2", surl, solutionCmdModel);
                    ProductManualTest.Location = new Point(dtGridView2.Location.X, tableLayoutPanel1.Location.Y);
                    // The callback is the grid 2 version of the pattern: save and mark only for a
                    // verdict, count slot 2 either way, advance only after a verdict.
                    ProductManualTest.SetCallback((message) =>
                    {
                        if (ProductManualTest.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (ProductManualTest.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode2);
                            SetTestResult2(TestMethod.MANUAL, deviceId2);
                        }

                        LocalDevice ld = new LocalDevice
                        {
                            DeviceIP = testip2,
                            DeviceID = deviceId2,
                            DeviceBarNo = barCode2
                        };
                        // SumTestOK runs for slot 2 even when the form reported neither OK nor No.
                        SumTestOK(ld, 2);
                        if (retValue != "")
                        {
                            ManualTestGrid2Next(testip2);
                        }
                    });
                    ProductManualTest.Show(this);
                }
                else if (solutionCmdModel.CmdAttr == 28)
                {
                    string surl = "http://" + testip2;
                    // CmdAttr 28 uses ProducGPSTest with the callback pattern, placed 2 pixels
                    // left of grid 2.
                    ProducGPSTest ProductManualTest = new ProducGPSTest(ifetchType.ToString() ?? "", surl, solutionCmdModel);
                    ProductManualTest.Location = new Point(dtGridView2.Location.X - 2, tableLayoutPanel1.Location.Y);
                    ProductManualTest.SetCallback((message) =>
                    {
                        if (ProductManualTest.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (ProductManualTest.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode2);
                            SetTestResult2(TestMethod.MANUAL, deviceId2);
                        }
                        LocalDevice ld = new LocalDevice
                        {
                            DeviceIP = testip2,
                            DeviceID = deviceId2,
                            DeviceBarNo = barCode2
                        };
                        SumTestOK(ld, 2);
                        if (retValue != "")
                        {
                            ManualTestGrid2Next(testip2);
                        }
                    });
                    ProductManualTest.Show(this);
                }
                else if (solutionCmdModel.CmdAttr == 22)
                {
                    string surl = "http://" + testip2;
                    // CmdAttr 22 uses the callback pattern and is given okkeystr and nokeystr.
                    ProductRecodingSoundCheckMic ProductManualTest = new ProductRecodingSoundCheckMic(ifetchType.ToString() ?? "", surl, solutionCmdModel);
                    ProductManualTest.okkeystr = okkeystr;
                    ProductManualTest.nokeystr = nokeystr;
                    ProductManualTest.Location = new Point(dtGridView2.Location.X - 2, tableLayoutPanel1.Location.Y);
                    ProductManualTest.SetCallback((message) =>
                    {
                        if (ProductManualTest.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (ProductManualTest.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode2);
                            SetTestResult2(TestMethod.MANUAL, deviceId2);
                        }
                        LocalDevice ld = new LocalDevice
                        {
                            DeviceIP = testip2,
                            DeviceID = deviceId2,
                            DeviceBarNo = barCode2
                        };
                        SumTestOK(ld, 2);
                        if (retValue != "")
                        {
                            ManualTestGrid2Next(testip2);
                        }
                    });
                    ProductManualTest.Show(this);
                }
                else if (solutionCmdModel.CmdAttr == 31)
                {
                    string surl = "http://" + testip2;
                    ProductRecodingSoundCheckMicByPC ProductManualTest = new ProductRecodingSoundCheckMicByPC(ifetchType.ToString() ?? "", surl, solutionCmdModel);
                    ProductManualTest.Location = new Point(10, 40);
                    ProductManualTest.okkeystr = okkeystr;
                    ProductManualTest.nokeystr = nokeystr;
                    // CmdAttr 31 is modal; its verdict is saved by the shared step after
                    // ShowDialog returns.
                    ProductManualTest.ShowDialog();

                    if (ProductManualTest.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (ProductManualTest.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else
                {
                    string surl = "http://" + testip2;
                    // Any other CmdAttr, including 24 and 25 on this grid, opens the generic
                    // ProductFrmManualTest with the callback pattern.
                    ProductFrmManualTest ProductManualTest = new ProductFrmManualTest(ifetchType.ToString() ?? "", surl, solutionCmdModel);
                    ProductManualTest.okkeystr = okkeystr;
                    ProductManualTest.nokeystr = nokeystr;
                    // The form is placed 30 pixels left of grid 2's top-left corner in client
                    // coordinates and one form height below it.
                    Point screenPos = dtGridView2.PointToScreen(Point.Empty);
                    Point clientPos = this.PointToClient(screenPos);
                    ProductManualTest.Location = new Point(clientPos.X - 30, clientPos.Y + ProductManualTest.Size.Height);
                    ProductManualTest.SetCallback((message) =>
                    {
                        if (ProductManualTest.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (ProductManualTest.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode2);
                            SetTestResult2(TestMethod.MANUAL, deviceId2);
                        }
                        LocalDevice ld = new LocalDevice
                        {
                            DeviceIP = testip2,
                            DeviceID = deviceId2,
                            DeviceBarNo = barCode2
                        };
                        SumTestOK(ld, 2);
                        if (retValue != "")
                        {
                            ManualTestGrid2Next(testip2);
                        }
                    });
                    ProductManualTest.Show(this);
                }

                // Modal checks have their verdict by now; save it and move the grid on.
                if (!string.IsNullOrEmpty(retValue))
                {
                    // On this grid only the modal checks 21, 29, 30 and 31 can reach here with a
                    // verdict; the result is saved for slot 2 before the counts and the move to
                    // the next row.
                    SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode2);
                    SetTestResult2(TestMethod.MANUAL, deviceId2);
                    LocalDevice ld = new LocalDevice
                    {
                        DeviceIP = testip2,
                        DeviceID = deviceId2,
                        DeviceBarNo = barCode2
                    };
                    SumTestOK(ld, 2);
                    ManualTestGrid2Next(testip2);
                }
            }

        }
    }
}
