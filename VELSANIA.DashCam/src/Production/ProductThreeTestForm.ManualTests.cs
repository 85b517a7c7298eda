/*
 * Handles a click on a manual-test grid row. It reads the row's command definition, may start an
 * RTSP preview, fetches the command's detail from the server and opens the test window chosen by
 * the detail's CmdAttr. Modal windows (ShowDialog) hand their verdict back to the method, which
 * then saves it locally, refreshes the result, updates the pass count and advances to the next
 * row; non-modal windows run those same steps in a callback registered through SetCallback. A
 * verdict is "1" for pass and "0" for fail, and an empty retValue means no verdict, so nothing is
 * saved. All branches share form state such as testip1, deviceId1, barCode1, okkeystr and
 * nokeystr.
 */
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Being async void, exceptions raised after the await surface on the UI synchronization
        /// context rather than to the caller; the whole dispatch runs on the UI thread, which is
        /// why the child windows can be created directly here.
        /// </summary>
        private async void dtManual_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (testip1 == "")
            {              
                return;
            }
            // Records which row is being tested so other methods of the form can refer to it; the
            // "序号" cell must hold an integer or Convert.ToInt32 throws.
            this.CurrentTestOrderSort1 = Convert.ToInt32(dtGridView1.CurrentRow.Cells["序号"].Value.ToString());
            // Both labels must hold integer text; a non-numeric label throws FormatException here,
            // before any test window opens.
            int orderId = Convert.ToInt32(lblOrderId.Text);
            int devOrderID = Convert.ToInt32(lblDeviceMode.Text);
            // Every cell read below must hold a value; a null Value throws on ToString before any
            // test runs.
            string testmodel = dtGridView1.CurrentRow.Cells["TestMode1"].Value.ToString();
            int cmdAttr = int.Parse(dtGridView1.CurrentRow.Cells["TestCmdAttr"].Value.ToString());
            string sendCmd = dtGridView1.CurrentRow.Cells["SendCmd"].Value.ToString();
            string CmdName = dtGridView1.CurrentRow.Cells["CmdName"].Value.ToString();
            string ReturnKey = dtGridView1.CurrentRow.Cells["ReturnKey"].Value.ToString();
            string ReturnValue = dtGridView1.CurrentRow.Cells["ReturnValue"].Value.ToString();
            string ListenKey = dtGridView1.CurrentRow.Cells["ListenKey"].Value.ToString();
            string ListenValue = dtGridView1.CurrentRow.Cells["ListenValue"].Value.ToString();
            string ImgSrc = dtGridView1.CurrentRow.Cells["ImgSrc"].Value.ToString();
            string Param1 = dtGridView1.CurrentRow.Cells["Param1"].Value.ToString();
            string Param2 = dtGridView1.CurrentRow.Cells["Param2"].Value.ToString();
            // The "Id" cell, not "序号", is the key later sent to the server for the command detail
            // and stored with the saved result.
            int sort = Convert.ToInt32(dtGridView1.CurrentRow.Cells["Id"].Value.ToString());
            string testvalue = "";
            string retValue = "";
            // Rows whose testMethod is "1" are skipped entirely by this manual handler.
            if (dtGridView1.CurrentRow.Cells["testMethod"].Value.ToString() == "1")
            {
                return;
            }
            // A row with CmdAttr 27 and a non-empty command stores its RTSP settings on the form;
            // these fields are read again later, for example by the CmdAttr 29 branch after its
            // dialog closes.
            if (cmdAttr == 27 && sendCmd != "")
            {//如果是RTSP
                this.rtspCmdName = CmdName;
                this.rtsp = sendCmd;
                this.rtspid = sort;
                this.rtspmodel = testmodel.ToString();
                // BeginInvoke needs a window handle, so the preview is only queued when one
                // exists; the queued delegate runs after this handler yields, at the await or on
                // return.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        showRTSPvideo(this.testip1, this.rtspmodel);
                        extraVLCForm1();
                    }));
                }
            }
            // The mode is lowercased before matching, so "RTSP_Main" or "Http" both qualify; a row
            // whose mode contains neither word ends here without saving anything.
            if ((testmodel.ToLower()).Contains("http") || (testmodel.ToLower()).Contains("rtsp"))
            {
                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // The detail comes from the server, and its CmdAttr, rather than the grid's
                // TestCmdAttr, picks the test window below.
                var data = await _solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sort, Public.IsDecrypt);
                if (data != null)
                {
                    // This gate walks every row, the clicked one included, and one row whose
                    // "testOK" text is not 通过 or is null blocks the item.
                    if (data.CmdAttr == 3)
                    {//请都指示灯和蓝牙设备操作查看，如果都ok的话，进行判断
                        int chanageall = 1;
                        foreach (DataGridViewRow r in dtGridView1.Rows)
                        {
                            if (r.Cells["testOK"].FormattedValue != null)
                            {
                                if (r.Cells["testOK"].FormattedValue.ToString() != "通过")
                                {
                                    chanageall = 0;
                                }
                            }
                            else
                            {
                                chanageall = 0;
                            }
                        }
                        // When the gate passes, retValue stays empty, so the shared save block at
                        // the end does nothing for this item.
                        if (chanageall == 1)
                        {
                            string url = "http://" + this.testip1;
                        }
                        else
                        {
                            // Returning here leaves the item unsaved and the grid on the same row.
                            MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                            return;
                        }
                    }
                    else if (data.CmdAttr == 21)
                    {//拍照并且看相机
                        string url = "http://" + this.testip1;
                        // ShowDialog blocks until the window closes; any result other than OK or
                        // No leaves retValue empty, so no result is saved and the grid does not
                        // move.
                        ProductTakePhotoAndCheckCamera frmpp = new ProductTakePhotoAndCheckCamera(this.ifetchType.ToString(), url, data);
                        frmpp.okkeystr = this.okkeystr;
                        frmpp.nokeystr = this.nokeystr;
                        frmpp.StartPosition = FormStartPosition.CenterScreen;
                        frmpp.ShowDialog();
                        if (frmpp.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (frmpp.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                    }
                    else if (data.CmdAttr == 29)
                    {//拍照并且看相机 

                        //根据sd卡是否插入，做补全的抓拍和录像
                        string url = "http://" + this.testip1;
                        // The window comes from CreateInstrance with mode 1 and is shown modally
                        // like the CmdAttr 21 case.
                        ProductionTakeVideoSDCard frmpp = ProductionTakeVideoSDCard.CreateInstrance(1, url, data);
                        frmpp.okkeystr = this.okkeystr;
                        frmpp.nokeystr = this.nokeystr;
                        frmpp.StartPosition = FormStartPosition.CenterScreen;
                        // Whatever the dialog result, the preview is restarted afterwards with the
                        // form's stored RTSP mode from the CmdAttr 27 row.
                        frmpp.ShowDialog();
                        if (frmpp.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                            //播放画面 出现rtsp设置，那么开启rtsp.
                            showRTSPvideo(this.testip1, this.rtspmodel);
                        }
                        else if (frmpp.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                            //播放画面 出现rtsp设置，那么开启rtsp.
                            showRTSPvideo(this.testip1, this.rtspmodel);
                        }
                        else
                        {
                            //播放画面 出现rtsp设置，那么开启rtsp.
                            showRTSPvideo(this.testip1, this.rtspmodel);
                        }
                    }
                    else if (data.CmdAttr == 30)
                    {//抓拍+录像+对应的指示灯配置 

                        //根据sd卡是否插入，做补全的抓拍和录像
                        string url = "http://" + this.testip1;
                        // This window is non-modal, so its verdict arrives only through the
                        // callback and the shared save block at the end still sees an empty
                        // retValue.
                        ProductionTakeVideoSDCardForThree frmpp = new ProductionTakeVideoSDCardForThree(3, url, data);
                        frmpp.okkeystr = this.okkeystr;
                        frmpp.nokeystr = this.nokeystr;
                        // Centres the window vertically on the primary screen's working area; with
                        // Top 0, Height 1040 and a 400-pixel window, Y is 0 + (1040 - 400) / 2 =
                        // 320.
                        frmpp.Location = new System.Drawing.Point(this.dtGridView1.Location.X + 10, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Top + (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - frmpp.Height) / 2);
                        // The callback captures the local retValue and testvalue, so it writes the
                        // same variables the shared block reads; the save happens here instead,
                        // once the window reports.
                        frmpp.SetCallback(result =>
                        {
                            if (frmpp.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frmpp.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }
                            // A window closed without OK or No yields no verdict, so nothing is
                            // saved for that item.
                            if (!string.IsNullOrEmpty(retValue))
                            {
                                // Order and device mode are parsed again from the labels when the
                                // callback runs, so they reflect the label text at that moment,
                                // not the values read at the click.
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                                SetTestResult1(VELSANIA.DashCam.Core.Models.TestMethod.ManualWork, deviceId1);
                            }
                            //写本地,等待联网后，会再次上传
                            var device = new LocalDevice()
                            {
                                DeviceIP = this.testip1,
                                DeviceID = deviceId1,
                                DeviceBarNo = barCode1
                            };
                            // The pass count is refreshed even when no verdict was given, unlike
                            // the save above.
                            SumTestOK(device, 1);

                            // The grid only advances to the next item when a verdict was recorded.
                            if (retValue != "")
                            {
                                ManualTestGrid1Next(this.testip1);
                            }
                        });
                        // Show(this) makes this form the owner, so the test window stays above it
                        // while the grid stays usable.
                        frmpp.Show(this);
                    }
                    else if (data.CmdAttr == 26)
                    {//拍照片或者视频 
                        string url = "http://" + this.testip1;
                        // Same non-modal callback pattern as CmdAttr 30, placed at the grid's left
                        // edge and the layout panel's top.
                        ProducKeyON frmpp = new ProducKeyON(this.ifetchType.ToString(), url, data);
                        frmpp.Location = new System.Drawing.Point(this.dtGridView1.Location.X - 2, this.tableLayoutPanel1.Location.Y);
                        frmpp.SetCallback(result =>
                        {
                            if (frmpp.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frmpp.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }

                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                                SetTestResult1(VELSANIA.DashCam.Core.Models.TestMethod.ManualWork, deviceId1);
                            }
                            //写本地,等待联网后，会再次上传 
                            var device = new LocalDevice()
                            {
                                DeviceIP = this.testip1,
                                DeviceID = deviceId1,
                                DeviceBarNo = barCode1
                            };
                            SumTestOK(device, 1);

                            if (retValue != "")
                            {
                                ManualTestGrid1Next(this.testip1);
                            }
                        });
                        frmpp.Show(this);
                    }
                    else if (data.CmdAttr == 28)
                    {//Verify GPS
                        string url = "http://" + this.testip1;
                        // GPS verification follows the same non-modal callback pattern and
                        // placement as the CmdAttr 26 window.
                        ProducGPSTest frmpp = new ProducGPSTest(this.ifetchType.ToString(), url, data);
                        frmpp.Location = new System.Drawing.Point(this.dtGridView1.Location.X - 2, this.tableLayoutPanel1.Location.Y);
                        frmpp.SetCallback(result =>
                        {
                            if (frmpp.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frmpp.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }


                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                                SetTestResult1(VELSANIA.DashCam.Core.Models.TestMethod.ManualWork, deviceId1);
                            }
                            //写本地,等待联网后，会再次上传 
                            var device = new LocalDevice()
                            {
                                DeviceIP = this.testip1,
                                DeviceID = deviceId1,
                                DeviceBarNo = barCode1
                            };
                            SumTestOK(device, 1);

                            if (retValue != "")
                            {
                                ManualTestGrid1Next(this.testip1);
                            }
                        });
                        frmpp.Show(this);
                    }
                    else if (data.CmdAttr == 22)
                    {//录音测试
                        string url = "http://" + this.testip1;
                        ProductRecodingSoundCheckMic frmpp = new ProductRecodingSoundCheckMic(this.ifetchType.ToString(), url, data);
                        frmpp.okkeystr = this.okkeystr;
                        frmpp.nokeystr = this.nokeystr;
                        // Centres the window on the grid; with panel Y 50, grid height 600 and
                        // window height 300, Y is 50 + 300 - 150 = 200.
                        frmpp.Location = new System.Drawing.Point(this.dtGridView1.Location.X + 20, this.tableLayoutPanel1.Location.Y + this.dtGridView1.Height / 2 - frmpp.Height / 2);

                        frmpp.SetCallback(result =>
                        {
                            if (frmpp.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frmpp.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }

                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                                SetTestResult1(VELSANIA.DashCam.Core.Models.TestMethod.ManualWork, deviceId1);
                            }
                            //写本地,等待联网后，会再次上传 
                            var device = new LocalDevice()
                            {
                                DeviceIP = this.testip1,
                                DeviceID = deviceId1,
                                DeviceBarNo = barCode1
                            };
                            SumTestOK(device, 1);

                            if (retValue != "")
                            {
                                ManualTestGrid1Next(this.testip1);
                            }
                        });
                        frmpp.Show(this);
                    }
                    else if (data.CmdAttr == 31)
                    {//录音测试-使用PC扬声器，如果PC有声音会录入成功
                        string url = "http://" + this.testip1;
                        // Modal window at a fixed screen position; its verdict is saved by the
                        // shared block at the end.
                        ProductRecodingSoundCheckMicByPC frmpp = new ProductRecodingSoundCheckMicByPC(this.ifetchType.ToString(), url, data);
                        frmpp.okkeystr = this.okkeystr;
                        frmpp.nokeystr = this.nokeystr;
                        frmpp.Location = new System.Drawing.Point(10, 40);
                        frmpp.ShowDialog();
                        if (frmpp.DialogResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (frmpp.DialogResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                    }
                    else if (data.CmdAttr == 25)
                    {//如果执行写入70迈的测试项 
                        // Without a channel value from the firmware this step cannot run, so the
                        // click stops with a message and nothing is saved.
                        if (Channel_for70Mai == "")
                        {
                            MessageBox.Show("机器的固件没有返回Channel号码,不能继续执行,请手动点击自动测试项目里的所有测试项目");
                            return;
                        }
                        // Unlike the CmdAttr 3 gate, only rows above the clicked row are checked,
                        // and their "testOK" cell is used. For example, clicking row 4
                        // requires rows 0 to 3 to show 通过.
                        int chanageall = 1;
                        foreach (DataGridViewRow r in dtGridView1.Rows)
                        {
                            if (r.Index < e.RowIndex)
                            {
                                if (r.Cells["testOK"].FormattedValue != null)
                                {
                                    if (r.Cells["testOK"].FormattedValue.ToString() != "通过")
                                    {
                                        chanageall = 0;
                                    }
                                }
                                else
                                {
                                    chanageall = 0;
                                }
                            }
                        }
                        if (chanageall == 1)
                        {
                            // If a WriteSNFor70Mai window is already open the click returns at
                            // once, so a second write window is never started.
                            foreach (Form item in Application.OpenForms)
                                if (item is WriteSNFor70Mai)
                                {
                                    return;
                                }
                            string url = "http://" + this.testip1;
                            // The write window receives the service provider, selected device,
                            // order id and firmware channel it needs for the write.
                            WriteSNFor70Mai frmpp = WriteSNFor70Mai.CreateInstrance(this._serviceProvider, this.ifetchType.ToString(), url, data,
                                this.selectDeviceID, orderId, Channel_for70Mai);
                            frmpp.StartPosition = FormStartPosition.CenterScreen;
                            frmpp.ShowDialog();
                            // On pass the value returned by the window becomes the test value
                            // stored with the result; on fail the stored value is empty.
                            if (frmpp.DialogResult == DialogResult.OK)
                            {
                                retValue = "1";
                                testvalue = frmpp.returnKey;
                            }
                            else if (frmpp.DialogResult == DialogResult.No)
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
                    else if (data.CmdAttr == 24)
                    {//如果执行扫码任务 

                        // Same earlier-rows gate as CmdAttr 25, but no firmware channel is
                        // required before scanning.
                        int chanageall = 1;
                        foreach (DataGridViewRow r in dtGridView1.Rows)
                        {
                            if (r.Index < e.RowIndex)
                            {
                                if (r.Cells["testOK"].FormattedValue != null)
                                {
                                    if (r.Cells["testOK"].FormattedValue.ToString() != "通过")
                                    {
                                        chanageall = 0;
                                    }
                                }
                                else
                                {
                                    chanageall = 0;
                                }
                            }
                        }
                        if (chanageall == 1)
                        {
                            // An open ScanORCodeAndWriteSN window blocks a second one in the same
                            // way.
                            foreach (Form item in Application.OpenForms)
                                if (item is ScanORCodeAndWriteSN)
                                {
                                    return;
                                }
                            string url = "http://" + this.testip1;
                            ScanORCodeAndWriteSN frmpp = ScanORCodeAndWriteSN.CreateInstrance(this._serviceProvider, this.ifetchType.ToString(), url, data,
                                this.selectDeviceID, orderId);
                            frmpp.StartPosition = FormStartPosition.CenterScreen;
                            frmpp.ShowDialog();
                            if (frmpp.DialogResult == DialogResult.OK)
                            {
                                retValue = "1";
                                // The scanned result returned by the window is saved as the test
                                // value when the item passes.
                                testvalue = frmpp.returnKey;
                            }
                            else if (frmpp.DialogResult == DialogResult.No)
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
                    else if (data.CmdAttr == 41)
                    {//视觉检测项目
                        string url = "http://" + this.testip1;
                        // The visual check window gets only the fetch type and URL, not the
                        // command detail.
                        FrmProductionTestVisual frmpp = new FrmProductionTestVisual(this.ifetchType.ToString(), url);
                        frmpp.okkeystr = this.okkeystr;
                        frmpp.nokeystr = this.nokeystr;
                        frmpp.Location = new System.Drawing.Point(25, this.tableLayoutPanel1.Location.Y + 150);
                        // This callback reports defect names and codes instead of a dialog result,
                        // and it always produces a verdict.
                        frmpp.SetCallback((defectNames,defectCodes) =>
                        {
                            Console.WriteLine("不良名称: " + defectNames);
                            Console.WriteLine("不良代码: " + defectCodes);
                            // An empty defect-name string means no defect was found, so the item
                            // passes and an empty test value is stored.
                            if (defectNames == "")
                            {
                                retValue = "1";
                                //测试项值给空值
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, "", sort, 2, barCode1);
                            }
                            else
                            {
                                // Any defect name fails the item, and the defect-name text itself
                                // is stored as the test value.
                                retValue = "0";
                                //测试项值赋值不良代码
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, defectNames, sort, 2, barCode1);
                            }


                            // Because retValue is always set here, the result refresh, count and
                            // move to the next row always happen.
                            SetTestResult1(VELSANIA.DashCam.Core.Models.TestMethod.ManualWork, deviceId1);
                            //写本地,等待联网后，会再次上传
                            var device = new LocalDevice()
                            {
                                DeviceIP = this.testip1,
                                DeviceID = deviceId1,
                                DeviceBarNo = barCode1
                            };
                            SumTestOK(device, 1);

                            if (retValue != "")
                            {
                                ManualTestGrid1Next(this.testip1);
                            }
                        });
                        frmpp.Show(this);
                    }
                    else
                    {
                        string url = "http://" + this.testip1;
                        // Any other CmdAttr uses the generic manual test window, with the same
                        // non-modal callback handling as CmdAttr 22.
                        ProductFrmManualTest frmpp = new ProductFrmManualTest(this.ifetchType.ToString(), url, data);
                        frmpp.okkeystr = this.okkeystr;
                        frmpp.nokeystr = this.nokeystr;
                        // Same vertical centring on the grid as the CmdAttr 22 window.
                        frmpp.Location = new System.Drawing.Point(this.dtGridView1.Location.X + 20, this.tableLayoutPanel1.Location.Y + this.dtGridView1.Height / 2 - frmpp.Height / 2);

                        frmpp.SetCallback(result =>
                        {
                            if (frmpp.FormResult == DialogResult.OK)
                            {
                                retValue = "1";
                            }
                            else if (frmpp.FormResult == DialogResult.No)
                            {
                                retValue = "0";
                            }


                            if (!string.IsNullOrEmpty(retValue))
                            {
                                SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                                SetTestResult1(VELSANIA.DashCam.Core.Models.TestMethod.ManualWork, deviceId1);
                            }
                            //写本地,等待联网后，会再次上传
                            var device = new LocalDevice()
                            {
                                DeviceIP = this.testip1,
                                DeviceID = deviceId1,
                                DeviceBarNo = barCode1
                            };
                            SumTestOK(device, 1);

                            if (retValue != "")
                            {
                                ManualTestGrid1Next(this.testip1);
                            }
                        });

                        frmpp.Show(this);
                    }
                    // 模态窗口(ShowDialog)的结果在这里保存，再统计并跳到下一项；非模态窗口在回调里处理
                    if (!string.IsNullOrEmpty(retValue))
                    {
                        // Reached synchronously only after a modal window closed; this saves the
                        // result, refreshes it, updates the count and moves to the next row in
                        // that order.
                        SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId1, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode1);
                        SetTestResult1(VELSANIA.DashCam.Core.Models.TestMethod.ManualWork, deviceId1);
                        SumTestOK(new LocalDevice() { DeviceIP = testip1, DeviceID = deviceId1, DeviceBarNo = barCode1 }, 1);
                        ManualTestGrid1Next(testip1);
                    }

                }
                else
                {
                    // With no detail from the server no test window opens, yet the grid still
                    // advances so the operator can continue with the next item.
                    MessageBox.Show("与服务器通信异常");
                    ManualTestGrid1Next(this.testip1);
                }
            }


        }
    }
}
