/*
 * Handles a click on a row of the second or third device's manual-test grid. It reads the row's
 * test definition, fetches the command's details from the solution service, and opens the matching
 * check window against that device's HTTP address. Modal windows (photo, SD-card video, PC
 * microphone) return their verdict at once, and the end of the handler saves it, tallies it and
 * moves to the next row. Non-modal windows do the same save, tally and advance inside the callback
 * given to SetCallback, after the handler has already returned. Both slot handlers write the same
 * rtsp fields, and closing the form clears global device state and disposes the form held in the
 * frm field.
 */
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;
using System;
using System.Drawing;
using System.Net.Http ;
using System.Windows.Forms;
using VELSANIA.DashCam.Comm;


namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeTestForm : Form, IMessageReceiver
    {

        #region 页面手动操作- 多机1事件
        /// <summary>
        /// Runs for clicks in slot 2's grid. As an async void handler it returns to the message
        /// loop at the await, and the rest, including every window it opens, continues on the UI
        /// thread once the command detail arrives. Exceptions raised after that point are not
        /// caught in this method.
        /// </summary>
        private async void dtManual2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // An empty address means no device is bound to slot 2, so clicks do nothing.
            if (testip2 == "")
            {
                return;
            }

            // Set before any early return, so even a row that is skipped below becomes slot 2's
            // current position. Cells are read through Value.ToString(), so a null cell value
            // throws NullReferenceException, and Convert.ToInt32 or int.Parse throw
            // FormatException on text that is not an integer.
            CurrentTestOrderSort2 = Convert.ToInt32(dtGridView2.CurrentRow.Cells["序号2"].Value.ToString());
            // The label texts are parsed again at save time inside the callbacks, so a save made
            // after a long non-modal test uses the label values current when the window reports
            // back.
            var orderId = Convert.ToInt32(lblOrderId.Text);
            var devicemode = Convert.ToInt32(lblDeviceMode.Text);

            // TestMode decides below whether the row is handled at all; TestCmdAttr only decides
            // whether the stream preview is started.
            var testMode = dtGridView2.CurrentRow.Cells["TestMode2"].Value.ToString();
            var testCmdAttr = int.Parse(dtGridView2.CurrentRow.Cells["TestCmdAttr2"].Value.ToString());
            var sendCmd = dtGridView2.CurrentRow.Cells["SendCmd2"].Value.ToString();
            var CmdName = dtGridView2.CurrentRow.Cells["CmdName2"].Value.ToString();
            var ListenKey = dtGridView2.CurrentRow.Cells["ListenKey2"].Value.ToString();
            var ListenValue = dtGridView2.CurrentRow.Cells["ListenValue2"].Value.ToString();
            var ImageSrc = dtGridView2.CurrentRow.Cells["ImgSrc2"].Value;
            var param1 = dtGridView2.CurrentRow.Cells["Param1_2"].Value.ToString();
            var param2 = dtGridView2.CurrentRow.Cells["Param2_2"].Value.ToString();
            // The Id cell, not the 序号 cell, is the key sent to the solution service and stored
            // with the result.
            var sort = Convert.ToInt32(dtGridView2.CurrentRow.Cells["Id2"].Value.ToString());

            // testValue stays empty on every path except the visual test, which records defect
            // names instead. retValue is "1" for pass, "0" for fail and "" when no verdict was
            // given, and the empty value is what suppresses saving and advancing.
            string testValue = "";
            string retValue = "";

            // Rows whose testMethod cell reads "1" are not run from a manual click.
            if (dtGridView2.CurrentRow.Cells["testMethod2"].Value.ToString() == "1")
            {
                return;
            }
            // A stream row with a command stores its name, command, id and mode in form fields
            // that the slot 3 handler also writes. Whichever slot last clicked a stream row
            // decides the rtspmodel used by later showRTSPvideo calls.
            if (testCmdAttr == 27 && sendCmd != "")
            {
                rtspCmdName = CmdName;
                rtsp = sendCmd;
                rtspid = sort;
                rtspmodel = testMode.ToString();
                // BeginInvoke throws InvalidOperationException when the form has no window handle,
                // hence the guard. It also queues the preview to run after this handler yields,
                // and the lambda reads the rtspmodel field when it runs, not when it is queued.
                if (this.IsHandleCreated) // 确保控件已经实际创建了句柄
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        // Within the queued call the slot 2 preview is started before
                        // extraVLCForm2 runs.
                        this.showRTSPvideo2(testip2, rtspmodel);
                        extraVLCForm2();
                    }));
            }

            // The test is a case-insensitive substring match, so modes such as "RTSP-main" or
            // "https" qualify. Any other mode ends the click here, after the optional stream
            // preview above.
            if (testMode.ToLower().Contains("http") || testMode.ToLower().Contains("rtsp"))
            {
                //HTTP或者RTSP测试
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // The service receives the container's HTTP client factory, the session token, the
                // row Id and Public.IsDecrypt. A null result is treated as a communication failure
                // in the else branch at the end.
                var reponse =await this._solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sort,Public.IsDecrypt);
                if (reponse != null)
                {
                    // CmdAttr from the server, not the grid's TestCmdAttr cell, chooses which
                    // check window opens.
                    if (reponse.CmdAttr == 3)
                    {//判断网络是否正常
                        // Gate: every row of dtGridView1 must show "通过" in its testOK column, and
                        // a null formatted value also counts as not passed. An empty grid leaves
                        // checkok at 1 and lets the item through. Passing records nothing, because
                        // retValue is still empty when the final save block is reached.
                        int checkok = 1;
                        foreach (DataGridViewRow tmpRow in dtGridView1.Rows)
                        {
                            if (tmpRow.Cells["testOK"].FormattedValue != null)
                            {
                                if (tmpRow.Cells["testOK"].FormattedValue.ToString() != "通过")
                                {
                                    checkok = 0;
                                }
                            }
                            else
                                checkok = 0;
                        }
                        if (checkok != 1)
                        {
                            // Blocking returns without advancing, so the same row stays current.
                            MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                            return;
                        }
                    }
                    else if (reponse.CmdAttr == 21)
                    {//拍照判定摄像头
                        string url = "http://" + testip2;
                        // Modal: ShowDialog blocks until the operator closes the window, and the
                        // verdict comes straight from DialogResult. OK maps to "1" and No to "0".
                        // Any other result, such as Cancel, leaves retValue empty, so nothing is
                        // saved and the row does not advance.
                        ProductTakePhotoAndCheckCamera frm = new ProductTakePhotoAndCheckCamera(ifetchType.ToString(), url, reponse);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        frm.StartPosition = FormStartPosition.CenterScreen;
                        frm.ShowDialog();
                        if (frm.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (frm.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                    }
                    else if (reponse.CmdAttr == 29)
                    {//录像
                        string url = "http://" + testip2;
                        // Built through CreateInstrance with 1 as the first argument. Whatever the
                        // outcome, the slot 2 preview is restarted afterwards with the shared
                        // rtspmodel, even when the window was cancelled.
                        ProductionTakeVideoSDCard frm = ProductionTakeVideoSDCard.CreateInstrance(1, url, reponse);
                        frm.StartPosition = FormStartPosition.CenterScreen;
                        frm.ShowDialog();
                        if (frm.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                            showRTSPvideo2(testip2, rtspmodel);
                        }
                        else if (frm.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                            showRTSPvideo2(testip2, rtspmodel);
                        }
                        else
                        {
                            showRTSPvideo2(testip2, rtspmodel);
                        }
                    }
                    else if (reponse.CmdAttr == 30)
                    {//录制50分钟视频
                       
                        string url = "http://" + testip2;
                        // Non-modal: Show(this) returns at once, so retValue is still empty at the
                        // final block and all recording happens in the callback.
                        ProductionTakeVideoSDCardForThree frm = new ProductionTakeVideoSDCardForThree(3, url, reponse);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        // Example: with a working area 1040 high starting at 0 and a window 600
                        // high, Y = (1040 - 600) / 2 + 0 = 220. That centres the window vertically
                        // on the primary screen, with X 10 pixels right of the grid's X.
                        frm.Location = new System.Drawing.Point(dtGridView2.Location.X + 10, (Screen.PrimaryScreen.WorkingArea.Height - frm.Height) / 2 + Screen.PrimaryScreen.WorkingArea.Top);
                        // The callback writes the retValue captured from the handler and reads
                        // frm.FormResult rather than its own argument. It saves only for OK or No,
                        // but calls SumTestOK on every invocation, including a cancel. The grid
                        // moves to the next row only when a verdict exists.
                        frm.SetCallback(result =>
                        {
                            if (frm.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frm.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }
                            if (!string.IsNullOrEmpty(retValue))
                            {
                                // All arguments are read when the callback runs, not when the
                                // window opened: the labels are reparsed, and deviceId2 and
                                // barCode2 are the field values at that moment.
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testValue, sort, 2, barCode2);
                                SetTestResult2(TestMethod.ManualWork, deviceId2);
                            }

                            // A fresh LocalDevice built from slot 2's address, id and barcode is
                            // what SumTestOK tallies against. The second argument is 2 here and 3
                            // in the slot 3 handler.
                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip2,
                                DeviceID = deviceId2,
                                DeviceBarNo = barCode2
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 2);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid2Next(testip2);
                            }


                        });
                        // Show(this) makes this form the owner, so the window stays above it and
                        // closes with it. The handler returns right after this call.
                        frm.Show(this);
                    }
                    else if (reponse.CmdAttr == 26)
                    {//测试按键开关功能
                        string url = "http://" + testip2;
                        // Key and GPS windows sit at the grid's X minus 2, level with
                        // tableLayoutPanel1's Y. Unlike the other windows, they are not given
                        // okkeystr and nokeystr.
                        ProducKeyON frm = new ProducKeyON(ifetchType.ToString(), url, reponse);
                        frm.Location = new System.Drawing.Point(dtGridView2.Location.X - 2, tableLayoutPanel1.Location.Y);
                        frm.SetCallback(result =>
                        {
                            if (frm.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frm.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }
                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testValue, sort, 2, barCode2);
                                SetTestResult2(TestMethod.ManualWork, deviceId2);
                            }

                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip2,
                                DeviceID = deviceId2,
                                DeviceBarNo = barCode2
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 2);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid2Next(testip2);
                            }


                        });
                        // Non-modal like the long video test, so this verdict is recorded only by
                        // the callback above.
                        frm.Show(this);
                    }
                    else if (reponse.CmdAttr == 28)
                    {//测试gps功能
                        string url = "http://" + testip2;
                        // Same callback shape as the key test: OK or No saves and advances, and
                        // anything else only retallies.
                        ProducGPSTest frm = new ProducGPSTest(ifetchType.ToString(), url, reponse);
                        frm.Location = new System.Drawing.Point(dtGridView2.Location.X - 2, tableLayoutPanel1.Location.Y);
                        frm.SetCallback(result =>
                        {
                            if (frm.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frm.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }
                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testValue, sort, 2, barCode2);
                                SetTestResult2(TestMethod.ManualWork, deviceId2);
                            }

                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip2,
                                DeviceID = deviceId2,
                                DeviceBarNo = barCode2
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 2);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid2Next(testip2);
                            }
                        });

                        // Opened owned by this form; the handler finishes without a verdict.
                        frm.Show(this);
                    }
                    else if (reponse.CmdAttr == 22)
                    {//录音功能
                        string url = "http://" + testip2;
                        ProductRecodingSoundCheckMic frm = new ProductRecodingSoundCheckMic(ifetchType.ToString(), url, reponse);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        // Centres the window on the grid's midpoint measured from the panel top,
                        // using integer division. For example, panel Y 80, grid height 600 and
                        // window height 300 give 80 + 300 - 150 = 230.
                        frm.Location = new System.Drawing.Point(dtGridView2.Location.X + 20, tableLayoutPanel1.Location.Y + dtGridView2.Height / 2 - frm.Height / 2);
                        frm.SetCallback(result =>
                        {
                            if (frm.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frm.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }
                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testValue, sort, 2, barCode2);
                                SetTestResult2(TestMethod.ManualWork, deviceId2);
                            }

                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip2,
                                DeviceID = deviceId2,
                                DeviceBarNo = barCode2
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 2);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid2Next(testip2);

                            }

                        });
                        // Non-modal; the recording result is handled by the callback.
                        frm.Show(this);
                    }
                    else if (reponse.CmdAttr == 31)
                    {//录音功能
                        string url = "http://" + testip2;
                        // Modal like the photo check, so its verdict is handled by the shared
                        // block after the branches. Location is set to the fixed point (10, 40).
                        ProductRecodingSoundCheckMicByPC frm = new ProductRecodingSoundCheckMicByPC(ifetchType.ToString(), url, reponse);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        frm.Location = new System.Drawing.Point(10, 40);
                        frm.ShowDialog();
                        if (frm.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (frm.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                    }
                    else if (reponse.CmdAttr == 41)
                    {//检测视觉打标测试功能
                        string url = "http://" + testip2;
                        // This window is built from the address alone, without the command detail.
                        FrmProductionTestVisual frm = new FrmProductionTestVisual(ifetchType.ToString(), url);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        // 将dtGridView2控件的客户区坐标转换为屏幕坐标
                        var screenLocation = dtGridView2.PointToScreen(Point.Empty);
                        // 计算窗体的新位置
                        frm.Location = new System.Drawing.Point(
                            screenLocation.X,
                            tableLayoutPanel1.Location.Y + 150
                        );
                        // This callback receives defect names and codes instead of a dialog
                        // result. An empty names string is a pass saved with an empty test value;
                        // any other string is a fail saved with the names as its test value, and
                        // the codes only go to the console. Every invocation yields a verdict, so
                        // it always saves, tallies and advances.
                        frm.SetCallback((defectNames, defectCodes) =>
                        {
                            Console.WriteLine("不良名称: " + defectNames);
                            Console.WriteLine("不良代码: " + defectCodes);
                            if (defectNames == "")
                            {
                                retValue = "1";
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, "", sort, 2, barCode2);
                            }
                            else
                            {
                                retValue = "0";

                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, defectNames, sort, 2, barCode2);
                            }
                            SetTestResult2(TestMethod.ManualWork, deviceId2);

                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip2,
                                DeviceID = deviceId2,
                                DeviceBarNo = barCode2
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 2);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid2Next(testip2);

                            }
                        }
                        );

                        // Non-modal; the result arrives only through the defect callback.
                        frm.Show(this);
                    }
                    else
                    {
                        //超声波测试、按键测试模式
                        string url = "http://" + testip2;
                        // Every CmdAttr not matched above lands here, in a generic non-modal
                        // window centred on the grid like the recording window.
                        ProductFrmManualTest frm = new ProductFrmManualTest(ifetchType.ToString(), url, reponse);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        frm.Location = new System.Drawing.Point(dtGridView2.Location.X + 20, tableLayoutPanel1.Location.Y + dtGridView2.Height / 2 - frm.Height / 2);
                        frm.SetCallback(result =>
                        {
                            if (frm.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frm.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }
                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testValue, sort, 2, barCode2);
                                SetTestResult2(TestMethod.ManualWork, deviceId2);
                            }

                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip2,
                                DeviceID = deviceId2,
                                DeviceBarNo = barCode2
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 2);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid2Next(testip2);

                            }

                        });

                        // Returns immediately; saving and advancing wait for the callback.
                        frm.Show(this);
                    }
                    // 模态窗口(ShowDialog)的结果在这里保存，再统计并跳到下一项；非模态窗口在回调里处理
                    if (!string.IsNullOrEmpty(retValue))
                    {
                        // Only branches 21, 29 and 31 can reach here with a verdict. The save
                        // comes first, then SetTestResult2, SumTestOK and the advance, in the same
                        // order the callbacks use.
                        SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId2, CmdName, sendCmd, retValue, testValue, sort, 2, barCode2);
                        SetTestResult2(TestMethod.ManualWork, deviceId2);
                        SumTestOK(new LocalDevice() { DeviceIP = testip2, DeviceID = deviceId2, DeviceBarNo = barCode2 }, 2);
                        ManualTestGrid2Next(testip2);
                    }
                }
                else
                {
                    // When the detail is null, the error is shown and the grid still advances, so
                    // the item is skipped without a saved result.
                    MessageBox.Show("与服务器通信异常");
                    ManualTestGrid2Next(testip2);
                }
            }
        }
        #endregion

        #region 页面手动操作事件
        /// <summary>
        /// Slot 3 counterpart of the handler above, reading the columns suffixed 3 and using
        /// testip3, deviceId3 and barCode3. Its branch outcomes match slot 2.
        /// </summary>
        private async void dtManual3_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Same empty-address guard for slot 3.
            if (testip3 == "")
            {
                return;
            }

            // Set before the early returns, as for slot 2. The same null and format exceptions
            // apply to these cell reads.
            CurrentTestOrderSort3 = Convert.ToInt32(dtGridView3.CurrentRow.Cells["序号3"].Value.ToString());
            var orderId = Convert.ToInt32(lblOrderId.Text);
            var devicemode = Convert.ToInt32(lblDeviceMode.Text);

            var testMode = dtGridView3.CurrentRow.Cells["TestMode3"].Value.ToString();
            var testCmdAttr = int.Parse(dtGridView3.CurrentRow.Cells["TestCmdAttr3"].Value.ToString());
            var sendCmd = dtGridView3.CurrentRow.Cells["SendCmd3"].Value.ToString();
            var CmdName = dtGridView3.CurrentRow.Cells["CmdName3"].Value.ToString();
            var ListenKey = dtGridView3.CurrentRow.Cells["ListenKey3"].Value.ToString();
            var ListenValue = dtGridView3.CurrentRow.Cells["ListenValue3"].Value.ToString();
            var ImageSrc = dtGridView3.CurrentRow.Cells["ImgSrc3"].Value;
            var param1 = dtGridView3.CurrentRow.Cells["Param1_3"].Value.ToString();
            var param2 = dtGridView3.CurrentRow.Cells["Param2_3"].Value.ToString();
            var sort = Convert.ToInt32(dtGridView3.CurrentRow.Cells["Id3"].Value.ToString());

            string testValue = "";
            string retValue = "";

            // Rows whose testMethod3 cell reads "1" are skipped.
            if (dtGridView3.CurrentRow.Cells["testMethod3"].Value.ToString() == "1")
            {
                return;
            }
            // Writes the same shared rtsp fields as the slot 2 handler, then queues showRTSPvideo3
            // and extraVLCForm3 through BeginInvoke.
            if (testCmdAttr == 27 && sendCmd != "")
            {
                rtspCmdName = CmdName;
                rtsp = sendCmd;
                rtspid = sort;
                rtspmodel = testMode.ToString();
                if (this.IsHandleCreated) // 确保控件已经实际创建了句柄
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        this.showRTSPvideo3(testip3, rtspmodel);
                        extraVLCForm3();
                    }));
            }

            // Same case-insensitive substring test on the mode; nothing further happens for other
            // modes.
            if (testMode.ToLower().Contains("http") || testMode.ToLower().Contains("rtsp"))
            {
                //HTTP或者RTSP测试
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                var reponse = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sort,Public.IsDecrypt);
                if (reponse != null)
                {
                    // The gate for slot 3 also scans dtGridView1, the same grid the slot 2 handler
                    // checks.
                    if (reponse.CmdAttr == 3)
                    {//判断网络是否正常
                        int checkok = 1;
                        foreach (DataGridViewRow tmpRow in dtGridView1.Rows)
                        {
                            if (tmpRow.Cells["testOK"].FormattedValue != null)
                            {
                                if (tmpRow.Cells["testOK"].FormattedValue.ToString() != "通过")
                                {
                                    checkok = 0;
                                }
                            }
                            else
                                checkok = 0;
                        }
                        if (checkok != 1)
                        {
                            MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                            return;
                        }
                    }
                    else if (reponse.CmdAttr == 21)
                    {//拍照判定摄像头
                        string url = "http://" + testip3;
                        // Modal photo check for slot 3; a result other than OK or No saves
                        // nothing.
                        ProductTakePhotoAndCheckCamera frm = new ProductTakePhotoAndCheckCamera(ifetchType.ToString(), url, reponse);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        frm.StartPosition = FormStartPosition.CenterScreen;
                        frm.ShowDialog();
                        if (frm.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (frm.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                    }
                    else if (reponse.CmdAttr == 29)
                    {//录像
                        string url = "http://" + testip3;
                        // Restarts the slot 3 preview after the window closes, whatever the
                        // result.
                        ProductionTakeVideoSDCard frm = ProductionTakeVideoSDCard.CreateInstrance(1, url, reponse);
                        frm.StartPosition = FormStartPosition.CenterScreen;
                        frm.ShowDialog();
                        if (frm.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                            showRTSPvideo3(testip3, rtspmodel);
                        }
                        else if (frm.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                            showRTSPvideo3(testip3, rtspmodel);
                        }
                        else
                        {
                            showRTSPvideo3(testip3, rtspmodel);
                        }
                    }
                    else if (reponse.CmdAttr == 30)
                    {//录制50分钟视频
                       
                        string url = "http://" + testip3;
                        ProductionTakeVideoSDCardForThree frm = new ProductionTakeVideoSDCardForThree(3, url, reponse);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        // Same vertical centring on the primary screen's working area, offset from
                        // dtGridView3.
                        frm.Location = new System.Drawing.Point(dtGridView3.Location.X + 10, ( Screen.PrimaryScreen.WorkingArea.Height -  frm.Height) / 2 +Screen.PrimaryScreen.WorkingArea.Top);

                        // Saves only on a verdict, always tallies through SumTestOK with slot
                        // number 3, and advances with ManualTestGrid3Next.
                        frm.SetCallback(result =>
                        {
                            if (frm.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frm.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }
                            if (!string.IsNullOrEmpty(retValue))
                            {
                                // deviceId3, barCode3 and the labels are read when the callback
                                // fires.
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testValue, sort, 2, barCode3);
                                SetTestResult3(TestMethod.ManualWork, deviceId3);
                            }

                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip3,
                                DeviceID = deviceId3,
                                DeviceBarNo = barCode3
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 3);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid3Next(testip3);
                            }


                        });
                        frm.Show(this);
                    }
                    else if (reponse.CmdAttr == 26)
                    {//测试按键开关功能
                        string url = "http://" + testip3;
                        // Key-test window for slot 3, aligned to dtGridView3 and the panel top.
                        ProducKeyON frm = new ProducKeyON(ifetchType.ToString(), url, reponse);
                        frm.Location = new System.Drawing.Point(dtGridView3.Location.X - 2, tableLayoutPanel1.Location.Y);
                        frm.SetCallback(result =>
                        {
                            if (frm.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frm.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }
                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testValue, sort, 2, barCode3);
                                SetTestResult3(TestMethod.ManualWork, deviceId3);
                            }

                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip3,
                                DeviceID = deviceId3,
                                DeviceBarNo = barCode3
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 3);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid3Next(testip3);
                            }


                        });
                        frm.Show(this);
                    }
                    else if (reponse.CmdAttr == 28)
                    {//测试gps功能
                        string url = "http://" + testip3;
                        // GPS window for slot 3; its callback matches the key test's.
                        ProducGPSTest frm = new ProducGPSTest(ifetchType.ToString(), url, reponse);
                        frm.Location = new System.Drawing.Point(dtGridView3.Location.X - 2, tableLayoutPanel1.Location.Y);
                        frm.SetCallback(result =>
                        {
                            if (frm.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frm.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }
                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testValue, sort, 2, barCode3);
                                SetTestResult3(TestMethod.ManualWork, deviceId3);
                            }

                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip3,
                                DeviceID = deviceId3,
                                DeviceBarNo = barCode3
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 3);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid3Next(testip3);
                            }
                        });

                        frm.Show(this);
                    }
                    else if (reponse.CmdAttr == 22)
                    {//录音功能
                        string url = "http://" + testip3;
                        // Recording check centred on dtGridView3's midpoint with the same integer
                        // arithmetic as slot 2.
                        ProductRecodingSoundCheckMic frm = new ProductRecodingSoundCheckMic(ifetchType.ToString(), url, reponse);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        frm.Location = new System.Drawing.Point(dtGridView3.Location.X + 20, tableLayoutPanel1.Location.Y + dtGridView3.Height / 2 - frm.Height / 2);
                        frm.SetCallback(result =>
                        {
                            if (frm.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frm.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }
                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testValue, sort, 2, barCode3);
                                SetTestResult3(TestMethod.ManualWork, deviceId3);
                            }

                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip3,
                                DeviceID = deviceId3,
                                DeviceBarNo = barCode3
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 3);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid3Next(testip3);

                            }

                        });
                        frm.Show(this);
                    }
                    else if (reponse.CmdAttr == 31)
                    {//录音功能
                        string url = "http://" + testip3;
                        // PC-side recording check, modal; its verdict reaches the shared block
                        // below.
                        ProductRecodingSoundCheckMicByPC frm = new ProductRecodingSoundCheckMicByPC(ifetchType.ToString(), url, reponse);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        frm.Location = new System.Drawing.Point(10, 40);
                        frm.ShowDialog();
                        if (frm.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (frm.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                    }
                    else if (reponse.CmdAttr == 41)
                    {//检测视觉打标测试功能
                        string url = "http://" + testip3;
                        // Visual test for slot 3: the defect names decide pass or fail and become
                        // the test value on failure.
                        FrmProductionTestVisual frm = new FrmProductionTestVisual(ifetchType.ToString(), url);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        // 将dtGridView3控件的客户区坐标转换为屏幕坐标
                        var screenLocation = dtGridView3.PointToScreen(Point.Empty);
                        // 计算窗体的新位置
                        frm.Location = new System.Drawing.Point(
                            screenLocation.X,
                            tableLayoutPanel1.Location.Y + 150
                        );
                        // Always produces a verdict, so it saves, calls SetTestResult3, tallies
                        // for slot 3 and advances.
                        frm.SetCallback((defectNames, defectCodes) =>
                        {
                            Console.WriteLine("不良名称: " + defectNames);
                            Console.WriteLine("不良代码: " + defectCodes);
                            if (defectNames == "")
                            {
                                retValue = "1";
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, "", sort, 2, barCode3);
                            }
                            else
                            {
                                retValue = "0";

                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, defectNames, sort, 2, barCode3);
                            }
                            SetTestResult3(TestMethod.ManualWork, deviceId3);

                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip3,
                                DeviceID = deviceId3,
                                DeviceBarNo = barCode3
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 3);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid3Next(testip3);

                            }
                        }
                        );

                        frm.Show(this);
                    }
                    else
                    {
                        //超声波测试、按键测试模式
                        string url = "http://" + testip3;
                        // Fallback non-modal window for any other CmdAttr on slot 3.
                        ProductFrmManualTest frm = new ProductFrmManualTest(ifetchType.ToString(), url, reponse);
                        frm.okkeystr = okkeystr;
                        frm.nokeystr = nokeystr;
                        frm.Location = new System.Drawing.Point(dtGridView3.Location.X + 20, tableLayoutPanel1.Location.Y + dtGridView3.Height / 2 - frm.Height / 2);
                        frm.SetCallback(result =>
                        {
                            if (frm.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frm.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }
                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testValue, sort, 2, barCode3);
                                SetTestResult3(TestMethod.ManualWork, deviceId3);
                            }

                            LocalDevice currenttestsituation = new LocalDevice()
                            {
                                DeviceIP = testip3,
                                DeviceID = deviceId3,
                                DeviceBarNo = barCode3
                            };
                            //提交机器测试结果
                            SumTestOK(currenttestsituation, 3);

                            if (retValue != "")
                            {
                                //操作成功，跳到下一行
                                ManualTestGrid3Next(testip3);

                            }

                        });

                        frm.Show(this);
                    }
                    // 模态窗口(ShowDialog)的结果在这里保存，再统计并跳到下一项；非模态窗口在回调里处理
                    if (!string.IsNullOrEmpty(retValue))
                    {
                        // Same save, refresh, tally and advance order as slot 2, reached with a
                        // verdict only after the modal windows.
                        SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testValue, sort, 2, barCode3);
                        SetTestResult3(TestMethod.ManualWork, deviceId3);
                        SumTestOK(new LocalDevice() { DeviceIP = testip3, DeviceID = deviceId3, DeviceBarNo = barCode3 }, 3);
                        ManualTestGrid3Next(testip3);
                    }
                }
                else
                {
                    // A server failure for slot 3 also skips to the next row without saving.
                    MessageBox.Show("与服务器通信异常");
                    ManualTestGrid3Next(testip3);
                }
            }
        }
        #endregion


        /// <summary>
        /// When the form closes, the global device address list is emptied and EntertestUI is
        /// cleared. The frm here is the form's own field, not the locals of the same name inside
        /// the click handlers. Dispose is called on it without a null check, so it must be set at
        /// close. It is then nulled, so later code sees null rather than a disposed form.
        /// </summary>
        private void ProductTestForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            GlobalVars.deviceIPlist.Clear();
            GlobalVars.EntertestUI = false;
            frm.Dispose();
            frm = null;
        }


        /// <summary>
        /// Handles the bottom panel's Paint event without drawing anything.
        /// </summary>
        private void tlpBottom_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
