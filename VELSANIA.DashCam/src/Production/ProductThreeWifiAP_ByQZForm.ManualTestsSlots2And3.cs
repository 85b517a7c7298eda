/*
 * Runs the manual tests for the second and third device slots, and also starts each slot, handles
 * form close and rebuilds the Wi-Fi tree. DoTestGrid1/2/3 start a slot. Each stores the device IP
 * and SSID in per-slot fields, opens a socket client on port 9999, starts the preview and loads
 * the grid. The click handlers do nothing until testip2 or testip3 has been set this way. A click
 * reads the current row, refreshes the slot's video preview, fetches the command detail over HTTP
 * and picks a test form by its CmdAttr. Results go through SaveLocalTestResult, SetTestResult2/3,
 * SumTestOK and ManualTestGrid2Next/3Next in that order, and the rtsp, rtspid, rtspmodel and
 * rtspCmdName fields are shared by every slot.
 */
using VELSANIA.DashCam.Comm;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LibVLCSharp.Shared;
using VELSANIA.DashCam.Core.Models;
using static VELSANIA.DashCam.Comm.Public;
using TreeNode = System.Windows.Forms.TreeNode;
using Microsoft.Extensions.DependencyInjection;
using System.Net.Http;
using Serilog;
namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByQZForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Handles a cell click in slot 2's grid, but acts on dtGridView2.CurrentRow rather than on
        /// the clicked cell in e. It returns at once while testip2 is still empty, that is, before
        /// DoTestGrid2 has started the slot. Being async void, it returns nothing a caller can
        /// await, and an exception thrown after the await goes to the UI thread's exception
        /// handling.
        /// </summary>
        private async void dtManual2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (testip2 == "")
                return;
           
            // Every cell read here must hold a value, because .ToString() on a null Value throws.
            // The numeric cells must also parse as integers. CurrentTestOrderSort2 is set before
            // any early return, so it follows the clicked row even when that row is skipped below.
            CurrentTestOrderSort2 = Convert.ToInt32(dtGridView2.CurrentRow.Cells["序号2"].Value.ToString());
            // orderId and equType are parsed once here and are used only by the shared save at the
            // end. The non-modal callbacks parse the labels again at the time they run.
            int orderId = Convert.ToInt32(lblOrderId.Text);
            int equType = Convert.ToInt32(lblDeviceMode.Text);
            string TestMode = dtGridView2.CurrentRow.Cells["TestMode2"].Value.ToString();
            int TestCmdAttr = int.Parse(dtGridView2.CurrentRow.Cells["TestCmdAttr2"].Value.ToString());
            string sendCmd = dtGridView2.CurrentRow.Cells["SendCmd2"].Value.ToString();
            string CmdName = dtGridView2.CurrentRow.Cells["CmdName2"].Value.ToString();
            string listenKey = dtGridView2.CurrentRow.Cells["ListenKey2"].Value.ToString();
            string listenValue = dtGridView2.CurrentRow.Cells["ListenValue2"].Value.ToString();
            object ImgSrc = dtGridView2.CurrentRow.Cells["ImgSrc2"].Value;
            string Param1 = dtGridView2.CurrentRow.Cells["Param1_2"].Value.ToString();
            string Param2 = dtGridView2.CurrentRow.Cells["Param2_2"].Value.ToString();
            // The Id2 value serves both as the command id passed to GetSolutionCmdDetailAsync and
            // as the sort value saved with the result.
            int sort = Convert.ToInt32(dtGridView2.CurrentRow.Cells["Id2"].Value.ToString());
            string testvalue = "";
            string retValue = "";
            // A row whose testMethod2 cell is "1" is skipped completely, before the preview is
            // touched and before anything is fetched.
            if (dtGridView2.CurrentRow.Cells["testMethod2"].Value.ToString()=="1")  return;

            // A preview row with a non-empty command stores its stream details in the form-wide
            // rtsp fields, which later rows and slot 3 then reuse. Any other row only restarts the
            // stream, and only when mp2 is not playing, using the last stored rtspmodel.
            if (TestCmdAttr == (int)CmdAttr.RtspOrHttpPreview)
            {
                if (sendCmd != "")
                {
                    rtspCmdName = CmdName;
                    rtsp = sendCmd;
                    rtspid = sort;
                    rtspmodel = TestMode.ToString();
                    if (this.IsHandleCreated)
                    {
                        // BeginInvoke only queues the call on the UI thread, so the preview starts
                        // once this handler returns or yields at its await.
                        BeginInvoke(new MethodInvoker(delegate
                        {
                            showRTSPvideo2(testip2, rtspmodel);
                        }));
                    }
                }
            }
            else
            {
                // mp2 is slot 2's player. A stream that is already playing is left alone, so
                // clicking test rows does not restart it.
                if (mp2.State != VLCState.Playing)
                {
                    if (this.IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(delegate
                        {
                            showRTSPvideo2(testip2, rtspmodel);
                        }));
                    }
                }
            }

            // Only rows whose TestMode contains http or rtsp, in any letter case, go on to the
            // detail fetch and a test form. Every other row ends after the preview step.
            if (TestMode.ToLower().Contains("http") || TestMode.ToLower().Contains("rtsp"))
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // The await resumes on the UI thread through the WinForms synchronization context,
                // so the forms below are created and shown from that thread.
                var cmdModel = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sort, IsDecrypt);
                // Photo start is allowed only when every row of dtGridView2 shows 通过 in testOK2. A
                // null formatted value counts as not passed, and a grid with no rows passes.
                if (cmdModel.CmdAttr == (int)CmdAttr.Burn)
                {
                    // For example, with three rows showing 通过, 通过 and an empty cell, OkSum ends at
                    // 0, the message is shown and the step is refused.
                    int OkSum = 1;
                    foreach (DataGridViewRow dr in dtGridView2.Rows)
                    {
                        if (dr.Cells["testOK2"].FormattedValue != null)
                        {
                            if (dr.Cells["testOK2"].FormattedValue.ToString() != "通过")
                            {
                                OkSum = 0;
                            }
                        }
                        else
                        {
                            OkSum = 0;
                        }
                    }

                    if (OkSum == 1)
                    {
                        string camUrl = "http://" + testip2;
                    }
                    else
                    {
                        // The handler returns here, so no result is saved and the grid does not
                        // move to the next row.
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                        return;
                    }
                }
              
                else if (cmdModel.CmdAttr == (int)CmdAttr.TakePhotoAndCheckCamera)
                {
                    string camUrl = "http://" + testip2;
                    // The photo and camera check form gets ifetchType as a string and the okkeystr
                    // and nokeystr values before it is shown.
                    ProductTakePhotoAndCheckCamera frmTakePhotoAndCheckCamera = new ProductTakePhotoAndCheckCamera(ifetchType + "", camUrl, cmdModel);
                    frmTakePhotoAndCheckCamera.okkeystr = okkeystr;
                    frmTakePhotoAndCheckCamera.nokeystr = nokeystr;
                    frmTakePhotoAndCheckCamera.StartPosition = FormStartPosition.CenterScreen;
 
                    // ShowDialog blocks until the form closes. OK maps to "1" and No maps to "0".
                    // Any other result leaves retValue empty, so the shared save at the end is
                    // skipped.
                    frmTakePhotoAndCheckCamera.ShowDialog();
                    if (frmTakePhotoAndCheckCamera.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (frmTakePhotoAndCheckCamera.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else if (cmdModel.CmdAttr == (int)CmdAttr.NTKTakeViodeGetFilelist)
                {
                    // This ProductionTakeVideoSDCard form is created through the factory with
                    // first argument 1. After it closes, the slot 2 preview is restarted on every
                    // outcome, including one that records no result.
                    string camUrl = "http://" + testip2;
                    ProductionTakeVideoSDCard frmRecordingTakeFile =
                        ProductionTakeVideoSDCard.CreateInstrance(1, camUrl, cmdModel);
                    frmRecordingTakeFile.StartPosition = FormStartPosition.CenterScreen;
                   
                    frmRecordingTakeFile.ShowDialog();
                    if (frmRecordingTakeFile.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else if (frmRecordingTakeFile.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                }
                else if (cmdModel.CmdAttr == (int)CmdAttr.OLMstarTakeViodeGetFilelist)
                {
                    // The flow matches the branch above and differs only in the factory's first
                    // argument, which is 3 here.
                    string camUrl = "http://" + testip2;
                    ProductionTakeVideoSDCard frmRecordingTakeFile =
                        ProductionTakeVideoSDCard.CreateInstrance(3, camUrl, cmdModel);
                    frmRecordingTakeFile.StartPosition = FormStartPosition.CenterScreen;

                    frmRecordingTakeFile.ShowDialog();
                    if (frmRecordingTakeFile.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else if (frmRecordingTakeFile.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo2(testip2, rtspmodel);
                    }
                }
                else if (cmdModel.CmdAttr == (int)CmdAttr.SocketlistenKeyDown)
                {
                    string camUrl = "http://" + testip2;
                    // This form is non-modal and owned by this form. Show does not wait for it to
                    // close, so this branch records its result in the callback passed to
                    // SetCallback, not in the save at the end of the handler.
                    ProducKeyON frmRockON = new ProducKeyON("2", camUrl, cmdModel);
                    // The form is placed at the grid's X position and the Y position of
                    // tableLayoutPanel1.
                    frmRockON.Location = new Point(dtGridView2.Location.X, tableLayoutPanel1.Location.Y);
                    // The callback writes to the captured local retValue. Its row argument is not
                    // used.
                    frmRockON.SetCallback(row =>
                    {
                        if (frmRockON.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (frmRockON.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (retValue != "")
                        {
                            // Order id and device mode are read from the labels when the callback
                            // runs, so a label changed while the form was open affects the saved
                            // record.
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text),
                                 deviceId2, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode2);
                            SetTestResult2(TestMethod.ManualWork, deviceId2);
                        }

                        LocalDevice localDevice = new LocalDevice
                        {
                            DeviceIP = testip2,
                            DeviceID = deviceId2,
                            DeviceBarNo = barCode2
                        };
                        // SumTestOK runs even when the form closed without OK or No. The grid
                        // moves to the next manual row only when a result was recorded.
                        SumTestOK(localDevice, 2);
                        if (retValue != "")
                        {
                            ManualTestGrid2Next(testip2);
                        }
                    });
                    frmRockON.Show(this);
                    
                }
                else if (cmdModel.CmdAttr == (int)CmdAttr.GPSTest)
                {
                    string camUrl = "http://" + testip2;
                    // The GPS form works like the key form: it is non-modal, placed two pixels
                    // left of the grid, and records its result only in its callback.
                    ProducGPSTest gpstest = new ProducGPSTest(ifetchType + "", camUrl, cmdModel);
                    gpstest.Location = new Point(dtGridView2.Location.X - 2, tableLayoutPanel1.Location.Y) ;
                    gpstest.SetCallback(row =>
                    {
                        if (gpstest.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (gpstest.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (retValue != "")
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text),
                                             deviceId2, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode2);
                            SetTestResult2(TestMethod.ManualWork, deviceId2);
                        }

                        LocalDevice localDevice = new LocalDevice
                        {
                            DeviceIP = testip2,
                            DeviceID = deviceId2,
                            DeviceBarNo = barCode2
                        };
                        SumTestOK(localDevice,2);
                        if (retValue != "")
                        {
                            ManualTestGrid2Next(testip2);
                        }
                    });
                    gpstest.Show(this);
                }
                else if (cmdModel.CmdAttr == (int)CmdAttr.SoundRecordingAndCheckMic)
                {
                    string camUrl = "http://" + testip2;
                    // The microphone recording form receives the okkeystr and nokeystr values,
                    // then follows the same non-modal callback flow as the GPS form.
                    ProductRecodingSoundCheckMic RSCMfrm = new ProductRecodingSoundCheckMic(ifetchType+"", camUrl, cmdModel);
                    RSCMfrm.okkeystr = okkeystr;
                    RSCMfrm.nokeystr = nokeystr;
                    RSCMfrm.Location = new Point(dtGridView2.Location.X - 2, tableLayoutPanel1.Location.Y);
                    RSCMfrm.SetCallback(row =>
                    {

                        if (RSCMfrm.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (RSCMfrm.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (retValue != "")
                        {

                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text),
                                         deviceId2, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode2);
                            SetTestResult2(TestMethod.ManualWork, deviceId2);
                        }

                        LocalDevice localDevice = new LocalDevice
                        {
                            DeviceIP = testip2,
                            DeviceID = deviceId2,
                            DeviceBarNo = barCode2
                        };
                        SumTestOK(localDevice, 2);
                        if (retValue != "")
                        {
                            ManualTestGrid2Next(testip2);
                        }
                    });
                    RSCMfrm.Show(this);
                }
                else if (cmdModel.CmdAttr == (int)CmdAttr.CheckMicByPCPlay)
                {
                    string camUrl = "http://" + testip2;
                    ProductRecodingSoundCheckMicByPC RSCMPCfrm = new ProductRecodingSoundCheckMicByPC(ifetchType + "", camUrl, cmdModel);
                    RSCMPCfrm.okkeystr = okkeystr;
                    RSCMPCfrm.nokeystr = nokeystr;

                    // This branch is placed at the fixed point (10, 40) and is modal, so its
                    // result goes through the shared save at the end rather than through a
                    // callback.
                    RSCMPCfrm.Location = new Point(10, 40);
                    RSCMPCfrm.ShowDialog();
                    if (RSCMPCfrm.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (RSCMPCfrm.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else
                {
                    string camUrl = "http://" + testip2;
                    // Every CmdAttr not matched above falls through to the general manual test
                    // form, which is non-modal and uses a callback.
                    ProductFrmManualTest frmMannual = new ProductFrmManualTest(ifetchType + "", camUrl, cmdModel);
                    frmMannual.okkeystr = okkeystr;
                    frmMannual.nokeystr = nokeystr;

                    // PointToClient turns the grid's top-left screen point into this form's client
                    // coordinates. The result is then moved 30 left and down by the dialog's own
                    // height. For example, a grid at screen (200, 150), a client origin at screen
                    // (100, 50) and a dialog height of 300 give the Location (70, 400).
                    Point dgvPosition = dtGridView2.PointToScreen(Point.Empty);

                    Point formPosition = PointToClient(dgvPosition);
                    frmMannual.Location = new Point(formPosition.X - 30, formPosition.Y + frmMannual.Size.Height);
                    frmMannual.SetCallback(row =>
                    {
                        if (frmMannual.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (frmMannual.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (retValue != "")
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text),
                                                deviceId2, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode2);
                            SetTestResult2(TestMethod.ManualWork, deviceId2);
                        }

                        LocalDevice localDevice = new LocalDevice
                        {
                            DeviceIP = testip2,
                            DeviceID = deviceId2,
                            DeviceBarNo = barCode2
                        };
                        SumTestOK(localDevice, 2);
                        if (retValue != "")
                        {
                            ManualTestGrid2Next(testip2);
                        }
                    });
                    frmMannual.Show(this);
                }

                // This shared save serves the modal branches and uses orderId and equType from the
                // start. The steps and their order match the callbacks, except that SumTestOK is
                // reached here only when a result exists.
                if (retValue != "")
                {
                    SaveLocalTestResult(orderId, equType,
                        deviceId2, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode2);
                    SetTestResult2(TestMethod.ManualWork, deviceId2);
                    LocalDevice localDevice = new LocalDevice
                    {
                        DeviceIP = testip2,
                        DeviceID = deviceId2,
                        DeviceBarNo = barCode2
                    };
                    SumTestOK(localDevice, 2);
                    ManualTestGrid2Next(testip2);
                }
            }

          
        }

        /// <summary>
        /// Handles clicks for slot 3 the same way, but reads the ...3 columns of dtGridView3 and
        /// uses testip3, deviceId3, barCode3, mp3, SetTestResult3 and ManualTestGrid3Next. It
        /// writes the same shared rtsp fields, so a preview row clicked here changes the stream
        /// details that slot 2 later reuses.
        /// </summary>
        private async void dtManual3_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (testip3 == "")
                return;

            // The same row rules apply: every cell read must hold a value, and
            // CurrentTestOrderSort3 is set even when the row is then skipped.
            CurrentTestOrderSort3 = Convert.ToInt32(dtGridView3.CurrentRow.Cells["序号3"].Value.ToString());
            int orderId = Convert.ToInt32(lblOrderId.Text);
            int equType = Convert.ToInt32(lblDeviceMode.Text);
            string TestMode = dtGridView3.CurrentRow.Cells["TestMode3"].Value.ToString();
            int TestCmdAttr = int.Parse(dtGridView3.CurrentRow.Cells["TestCmdAttr3"].Value.ToString());
            string sendCmd = dtGridView3.CurrentRow.Cells["SendCmd3"].Value.ToString();
            string CmdName = dtGridView3.CurrentRow.Cells["CmdName3"].Value.ToString();
            string listenKey = dtGridView3.CurrentRow.Cells["ListenKey3"].Value.ToString();
            string listenValue = dtGridView3.CurrentRow.Cells["ListenValue3"].Value.ToString();
            object ImgSrc = dtGridView3.CurrentRow.Cells["ImgSrc3"].Value;
            string Param1 = dtGridView3.CurrentRow.Cells["Param1_3"].Value.ToString();
            string Param2 = dtGridView3.CurrentRow.Cells["Param2_3"].Value.ToString();
            int sort = Convert.ToInt32(dtGridView3.CurrentRow.Cells["Id3"].Value.ToString());
            string testvalue = "";
            string retValue = "";
            // A row whose testMethod3 cell is "1" is skipped before any preview or fetch.
            if (dtGridView3.CurrentRow.Cells["testMethod3"].Value.ToString() == "1") return;

            if (TestCmdAttr == (int)CmdAttr.RtspOrHttpPreview)
            {
                if (sendCmd != "")
                {
                    rtspCmdName = CmdName;
                    rtsp = sendCmd;
                    rtspid = sort;
                    rtspmodel = TestMode.ToString();
                    if (this.IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(delegate
                        {
                            showRTSPvideo3(testip3, rtspmodel);
                        }));
                    }
                }
            }
            else
            {
                // The slot 3 stream is restarted only when mp3 is not already playing.
                if (mp3.State != VLCState.Playing)
                {
                    if (this.IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(delegate
                        {
                            showRTSPvideo3(testip3, rtspmodel);
                        }));
                    }
                }
            }

            // Only rows whose TestMode contains http or rtsp, in any letter case, get the command
            // detail and a test form.
            if (TestMode.ToLower().Contains("http") || TestMode.ToLower().Contains("rtsp"))
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var cmdModel = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sort, IsDecrypt);
                // For a Burn command, every row of dtGridView3 must show 通过 in testOK3 before the
                // step may go on.
                if (cmdModel.CmdAttr == (int)CmdAttr.Burn)
                {
                    int OkSum = 1;
                    foreach (DataGridViewRow dr in dtGridView3.Rows)
                    {
                        if (dr.Cells["testOK3"].FormattedValue != null)
                        {
                            if (dr.Cells["testOK3"].FormattedValue.ToString() != "通过")
                            {
                                OkSum = 0;
                            }
                        }
                        else
                        {
                            OkSum = 0;
                        }
                    }

                    // Gate for slot 3 reads testOK3 from dtGridView3. Empty grid passes; a null
                    // formatted value blocks.
                    if (OkSum == 1)
                    {
                        string camUrl = "http://" + testip3;
                    }
                    else
                    {
                        // The handler leaves here without saving anything or moving the grid.
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                        return;
                    }
                }
              
                else if (cmdModel.CmdAttr == (int)CmdAttr.TakePhotoAndCheckCamera)
                {
                    string camUrl = "http://" + testip3;
                    ProductTakePhotoAndCheckCamera frmTakePhotoAndCheckCamera = new ProductTakePhotoAndCheckCamera(ifetchType + "", camUrl, cmdModel);
                    frmTakePhotoAndCheckCamera.okkeystr = okkeystr;
                    frmTakePhotoAndCheckCamera.nokeystr = nokeystr;

                    frmTakePhotoAndCheckCamera.StartPosition = FormStartPosition.CenterScreen;
                   
                   
                    // This modal photo check maps OK to "1" and No to "0". Any other result saves
                    // nothing.
                    frmTakePhotoAndCheckCamera.ShowDialog();
                    if (frmTakePhotoAndCheckCamera.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (frmTakePhotoAndCheckCamera.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else if (cmdModel.CmdAttr == (int)CmdAttr.NTKTakeViodeGetFilelist)
                {
                    string camUrl = "http://" + testip3;
                    ProductionTakeVideoSDCard frmRecordingTakeFile =
                        ProductionTakeVideoSDCard.CreateInstrance(1, camUrl, cmdModel);
                    frmRecordingTakeFile.StartPosition = FormStartPosition.CenterScreen;

                    // The preview is restarted through showRTSPvideo3 on every outcome of this
                    // mode 1 form.
                    frmRecordingTakeFile.ShowDialog();
                    if (frmRecordingTakeFile.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                    else if (frmRecordingTakeFile.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                }
                else if (cmdModel.CmdAttr == (int)CmdAttr.OLMstarTakeViodeGetFilelist)
                {
                    string camUrl = "http://" + testip3;
                    ProductionTakeVideoSDCard frmRecordingTakeFile =
                        ProductionTakeVideoSDCard.CreateInstrance(3, camUrl, cmdModel);
                    frmRecordingTakeFile.StartPosition = FormStartPosition.CenterScreen;

                    // This branch matches the one above, but with factory argument 3.
                    frmRecordingTakeFile.ShowDialog();
                    if (frmRecordingTakeFile.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                    else if (frmRecordingTakeFile.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                }
                else if (cmdModel.CmdAttr == (int)CmdAttr.SocketlistenKeyDown)
                {
                    string camUrl = "http://" + testip3;
                    // The key form gets the same "2" first argument as in slot 2, and it records
                    // its result only in its callback.
                    ProducKeyON frmRockON = new ProducKeyON("2", camUrl, cmdModel);
                    frmRockON.Location = new Point(dtGridView3.Location.X, tableLayoutPanel1.Location.Y);

                    frmRockON.SetCallback(row =>
                    {
                        if (frmRockON.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (frmRockON.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (retValue != "")
                        {

                            // The labels are parsed again at the time the callback runs, not taken
                            // from the values read at the start.
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text),
                                deviceId3, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork,
                                barCode3);
                            SetTestResult3(TestMethod.ManualWork, deviceId3);
                        }

                        LocalDevice localDevice = new LocalDevice
                        {
                            DeviceIP = testip3,
                            DeviceID = deviceId3,
                            DeviceBarNo = barCode3
                        };
                        // The count is refreshed for slot 3 whether or not a result was chosen.
                        // The grid advances only when one was.
                        SumTestOK(localDevice, 3);
                        if (retValue != "")
                        {
                            ManualTestGrid3Next(testip3);
                        }

                    });
                    frmRockON.Show(this);

                }

                else if (cmdModel.CmdAttr == (int)CmdAttr.GPSTest)
                {
                    string camUrl = "http://" + testip3;
                    ProducGPSTest gpstest = new ProducGPSTest(ifetchType + "", camUrl, cmdModel);
                    gpstest.Location = new Point(dtGridView3.Location.X - 2, tableLayoutPanel1.Location.Y);
                    // The GPS callback follows the same order as the others: set the result, save
                    // and mark it, count, then advance.
                    gpstest.SetCallback(row =>
                    {
                        if (gpstest.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (gpstest.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (retValue != "")
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text),
                                        deviceId3, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode3);
                            SetTestResult3(TestMethod.ManualWork, deviceId3);
                        }

                        LocalDevice localDevice = new LocalDevice
                        {
                            DeviceIP = testip3,
                            DeviceID = deviceId3,
                            DeviceBarNo = barCode3
                        };
                        SumTestOK(localDevice, 3);
                        if (retValue != "")
                        {
                            ManualTestGrid3Next(testip3);
                        }
                    });
                    gpstest.Show(this);
                }
                else if (cmdModel.CmdAttr == (int)CmdAttr.SoundRecordingAndCheckMic)
                {
                    string camUrl = "http://" + testip3;
                    ProductRecodingSoundCheckMic RSCMfrm = new ProductRecodingSoundCheckMic(ifetchType + "", camUrl, cmdModel);
                    RSCMfrm.okkeystr = okkeystr;
                    RSCMfrm.nokeystr = nokeystr;
                    RSCMfrm.Location = new Point(dtGridView3.Location.X - 2, tableLayoutPanel1.Location.Y);
                    // The microphone form callback records and advances exactly like the GPS one.
                    RSCMfrm.SetCallback(row =>
                    {
                        if (RSCMfrm.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (RSCMfrm.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (retValue != "")
                        {

                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text),
                                        deviceId3, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode3);
                            SetTestResult3(TestMethod.ManualWork, deviceId3);
                        }

                        LocalDevice localDevice = new LocalDevice
                        {
                            DeviceIP = testip3,
                            DeviceID = deviceId3,
                            DeviceBarNo = barCode3
                        };
                        SumTestOK(localDevice, 3);
                        if (retValue != "")
                        {
                            ManualTestGrid3Next(testip3);
                        }

                    });

                    RSCMfrm.Show(this);
                }
                else if (cmdModel.CmdAttr == (int)CmdAttr.CheckMicByPCPlay)
                {
                    string camUrl = "http://" + testip3;
                    ProductRecodingSoundCheckMicByPC RSCMPCfrm = new ProductRecodingSoundCheckMicByPC(ifetchType + "", camUrl, cmdModel);
                    RSCMPCfrm.okkeystr = okkeystr;
                    RSCMPCfrm.nokeystr = nokeystr;

                    // This form has a fixed position and is modal, so its result is handled by the
                    // shared save below.
                    RSCMPCfrm.Location = new Point(10,40);
                    RSCMPCfrm.ShowDialog();
                    if (RSCMPCfrm.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (RSCMPCfrm.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else
                {
                    string camUrl = "http://" + testip3;
                    ProductFrmManualTest frmMannual = new ProductFrmManualTest(ifetchType + "", camUrl, cmdModel);
                    frmMannual.okkeystr = okkeystr;
                    frmMannual.nokeystr = nokeystr;

                    // The position is the grid's top-left converted to client coordinates, then
                    // moved 30 left and down by the dialog's height, as in slot 2.
                    Point dgvPosition = dtGridView3.PointToScreen(Point.Empty);

                    Point formPosition = PointToClient(dgvPosition);
                    frmMannual.Location = new Point(formPosition.X - 30, formPosition.Y + frmMannual.Size.Height);
                    frmMannual.SetCallback(row =>
                    {
                        if (frmMannual.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (frmMannual.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (retValue != "")
                        {
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text),
                                       deviceId3, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode3);
                            SetTestResult3(TestMethod.ManualWork, deviceId3);
                        }

                        LocalDevice localDevice = new LocalDevice
                        {
                            DeviceIP = testip3,
                            DeviceID = deviceId3,
                            DeviceBarNo = barCode3
                        };
                        SumTestOK(localDevice, 3);
                        if (retValue != "")
                        {
                            ManualTestGrid3Next(testip3);
                        }

                    });
                    frmMannual.Show(this);
                }

                // This save runs only for results set by the modal branches, using the orderId and
                // equType parsed at the start.
                if (retValue != "")
                {
                    SaveLocalTestResult(orderId, equType,
                        deviceId3, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode3);
                    SetTestResult3(TestMethod.ManualWork, deviceId3);
                    LocalDevice localDevice = new LocalDevice
                    {
                        DeviceIP = testip3,
                        DeviceID = deviceId3,
                        DeviceBarNo = barCode3
                    };
                    SumTestOK(localDevice, 3);
                    ManualTestGrid3Next(testip3);
                }
            }

        }
        /// <summary>
        /// Closing the form empties the shared GlobalVars.deviceIPlist, disposes frm and then
        /// clears the field. frm must not be null at this point, or the Dispose call throws.
        /// </summary>
        private void ProductThreeWifiAP_ByQZForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            GlobalVars.deviceIPlist.Clear();
            frm.Dispose();
            frm =null;
            
           
        }

        /// <summary>
        /// Starts slot 1 for a device at ip. It returns at once if dotesting1 is already set.
        /// upload1 is cleared before the wait, and the slot's fields are set only after it.
        /// </summary>
        private async void DoTestGrid1(string ip, string ssids)
        {
            if (dotesting1) return;
            Log.Error("DoTestGrid1:" + ip);
            upload1 = false;
            // The wait is 5 × 1000 ms, which is 5 seconds, before the slot is claimed and
            // connected.
            await Task.Delay(5 * 1000);
            dotesting1 = true;
            testip1 = ip;
            testSSID1 = ssids;
            // Any previous socket client for this slot is disposed before a new one replaces it,
            // so the field holds one client at a time.
            if (socket1!=null)
            {
                socket1.Dispose();
            }
            socket1 = new SocketClient();
            // This connects to port 9999 on the device. The call is not awaited, so the preview
            // and grid setup below do not wait for it.
            socket1.StartClientAsync(ip, 9999, true);
            // The preview is started first, then initDataGrid runs with the same ip. Both are
            // awaited in that order.
            await showRTSPvideo(testip1, rtspmodel);
            await initDataGrid(ip);
        }

        /// <summary>
        /// Starts slot 2 the same way. The testip2 set here is what dtManual2_CellContentClick
        /// checks before doing anything.
        /// </summary>
        private async void DoTestGrid2(string ip, string ssids)
        {
            if (dotesting2) return;

            upload2 = false;
            Log.Error("DoTestGrid2:" + ip);
            await Task.Delay(5 * 1000);
            dotesting2 = true;
            testip2 = ip;
            testSSID2 = ssids;
            if (socket2 != null)
            {
                socket2.Dispose();
            }
            socket2 = new SocketClient();
            socket2.StartClientAsync(ip, 9999, true);
            await showRTSPvideo2(testip2, rtspmodel);
            await initDataGrid(ip);
        }

        /// <summary>
        /// Starts slot 3 the same way, and sets the testip3 that dtManual3_CellContentClick
        /// requires.
        /// </summary>
        private async void DoTestGrid3(string ip, string ssids)
        {
            if (dotesting3) return;
            upload3 = false;
            Log.Error("DoTestGrid3:" + ip);
            await Task.Delay(5 * 1000);
            dotesting3 = true;
            testip3 = ip;
            testSSID3 = ssids;
            if (socket3 != null)
            {
                socket3.Dispose();
            }
            socket3 = new SocketClient();
            socket3.StartClientAsync(ip, 9999, true);
            await showRTSPvideo3(testip3, rtspmodel);
            await initDataGrid(ip);
        }
        
        /// <summary>
        /// Rebuilds tvTree from DevWifiList. When stopScam is set it only clears the tree.
        /// Otherwise it adds one root node with one child per SSID. BeginUpdate and EndUpdate wrap
        /// each rebuild so the tree is drawn once at the end.
        /// </summary>
        private async void refreshTree()
        {
            if (stopScam)
            {
                tvTree.BeginUpdate();
                tvTree.Nodes.Clear();
                tvTree.EndUpdate();
                tvTree.Refresh();
                return;
            }

                tvTree.BeginUpdate();

                tvTree.Nodes.Clear();

                TreeNode parent = new TreeNode("机器Wifi");

                tvTree.Nodes.Add(parent);
   
                // Child nodes follow the dictionary's key order, and the log records how many keys
                // were found.
                var SSIDs = DevWifiList.Keys;
                
                Log.Information("找到机器SSID 个数 " + SSIDs.Count);
                foreach (var SSID in SSIDs)
                {
                    WifiScan.DevWifi item = DevWifiList[SSID];

                    TreeNode node = new TreeNode(SSID + " 信号:" + item.Signal);
                    // The image index depends on signal strength: above -60 gives 1, above -70
                    // gives 2, and anything else gives 3. For example, -55 gives 1, -60 gives 2
                    // because the test is strict, -65 gives 2 and -72 gives 3. The same index is
                    // used when the node is selected.
                    int imageFlag = item.Signal > -60 ? 1 : (item.Signal > -70 ? 2 : 3);
                    node.ImageIndex = node.SelectedImageIndex = imageFlag;
                    parent.Nodes.Add(node);
                }

                // The tree is expanded so every SSID is visible without opening the root.
                tvTree.ExpandAll();
                tvTree.EndUpdate();
                tvTree.Refresh();
           

        }
    }
}
