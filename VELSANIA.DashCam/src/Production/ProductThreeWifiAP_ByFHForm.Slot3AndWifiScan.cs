/*
 * Handles the third device slot's manual test grid, the start of testing on each slot once a
 * device's Wi-Fi is joined, Wi-Fi scanning and its display, and the form's startup. Startup
 * enables the wireless adapters, keeps adapter 0 for scanning and gives adapters 1 to 3 to slots 1
 * to 3, then binds data and starts the video players. ScanWifiList fills the shared DevWifiList
 * keyed by SSID. refreshTree draws that list, and the DoTestGrid methods mark an entry as not
 * connected when its device fails validation. A DoTestGrid call fills in the slot's testip and
 * dotesting flag, and the grid-3 click handler returns at once while testip3 is still empty. Each
 * manual result is saved, the slot's status and pass tally are updated, and the grid moves on to
 * the next item.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.ConstrainedExecution;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Net.Http;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Comm;
using Newtonsoft.Json;
using OpenCvSharp.Flann;
using System.Management;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByFHForm : Form, VELSANIA.DashCam.Comm.IMessageReceiver
    {
        /// <summary>
        /// Runs the manual check for the clicked row of grid 3. It reads the row's command settings
        /// and keeps the RTSP preview going. For HTTP or RTSP test modes it then loads the full
        /// command from the solution service and picks a check dialog by its CmdAttr. Modal dialogs
        /// set retValue before the shared save at the end. Non-modal ones save, tally and advance
        /// from their own callback.
        /// </summary>
        private async void dtManual3_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // No device has passed validation on slot 3 yet, so there is no address to test
            // against.
            if (testip3 == "")
                return;

            // Each cell read below calls ToString without a null check, so an empty cell throws,
            // and Convert or int.Parse throws on non-numeric text.
            CurrentTestOrderSort3 = Convert.ToInt32(dtGridView3.CurrentRow.Cells["序号3"].Value.ToString());
            int OrdId = Convert.ToInt32(lblOrderId.Text);
            int DevTypeID = Convert.ToInt32(lblDeviceMode.Text);
            var TestMode = dtGridView3.CurrentRow.Cells["TestMode3"].Value.ToString();
            var TestCmdAttr = int.Parse(dtGridView3.CurrentRow.Cells["TestCmdAttr3"].Value.ToString());
            var sendCmd = dtGridView3.CurrentRow.Cells["SendCmd3"].Value.ToString();
            var CmdName = dtGridView3.CurrentRow.Cells["CmdName3"].Value.ToString();
            var ListenKey = dtGridView3.CurrentRow.Cells["ListenKey3"].Value.ToString();
            var ListenValue = dtGridView3.CurrentRow.Cells["ListenValue3"].Value.ToString();
            var ImgSrc = dtGridView3.CurrentRow.Cells["ImgSrc3"].Value;
            var Param1 = dtGridView3.CurrentRow.Cells["Param1_3"].Value.ToString();
            var Param2 = dtGridView3.CurrentRow.Cells["Param2_3"].Value.ToString();

            // The Id3 cell, not the display order, is the key passed to the solution service and
            // saved with the result.
            int sort = Convert.ToInt32(dtGridView3.CurrentRow.Cells["Id3"].Value.ToString());

            string testvalue = "";
            string retValue = "";


            // Rows whose testMethod3 is "1" are not run by hand here.
            if (dtGridView3.CurrentRow.Cells["testMethod3"].Value.ToString() == "1")
            {
                return;
            }

            // Attribute 27 marks a stream row: its command, name, id and mode are stored in the
            // rtsp fields, and the preview is restarted through BeginInvoke on the UI thread.
            if (TestCmdAttr == 27)
            {
                if (sendCmd != "")
                {
                    rtspCmdName = CmdName;
                    rtsp = sendCmd;
                    rtspid = sort;
                    rtspmodel = TestMode.ToString();
                    if (IsHandleCreated) this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { showRTSPvideo3(testip3, rtspmodel); }));
                }

            }
            else
            {
                // For any other row the preview is only restarted if the player is not playing, so
                // clicking through rows does not interrupt a running stream.
                if (mp3.State != LibVLCSharp.Shared.VLCState.Playing && IsHandleCreated)
                {
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { showRTSPvideo3(testip3, rtspmodel); }));
                }
            }
            // Only HTTP or RTSP test modes open a check dialog; any other mode ends the handler
            // after the preview step.
            if (TestMode.ToLower().Contains("http") || TestMode.ToLower().Contains("rtsp"))
            {



                var httpClientFactory = _serviceProvider.GetService<IHttpClientFactory>();
                // The CmdAttr of the fetched command, not the grid's TestCmdAttr3, picks the
                // branch below.
                SolutionCmdModel solutionCmdModel = await this._solutionService.GetSolutionCmdDetailAsync(httpClientFactory, token, sort, Public.IsDecrypt);
                if (solutionCmdModel.CmdAttr == 3) //请除记录
                {
                    // This action is allowed only when every row of grid 3 shows 通过. A row with no
                    // formatted value, or with any other text, sets okcount to 0. Example: 10 rows
                    // with one still showing 测试中 give 0, which leads to the warning and return.
                    int okcount = 1;
                    foreach (DataGridViewRow dataRow in dtGridView3.Rows)
                    {
                        if (dataRow.Cells["testOK3"].FormattedValue != null)
                        {
                            if (dataRow.Cells["testOK3"].FormattedValue.ToString() != "通过")
                            {
                                okcount = 0;
                            }
                        }
                        else
                        {
                            okcount = 0;
                        }

                    }
                    if (okcount == 1)
                    {
                        string strCmd = "http://" + testip3 + "";

                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                        return;
                    }
                }                
                else if (solutionCmdModel.CmdAttr == 21)        // 拍照检查摄像头
                {
                    string strCmd = "http://" + testip3 + "";

                    // The photo check is modal, so retValue is known when ShowDialog returns. OK
                    // gives "1" and No gives "0". Any other result leaves it empty, and then
                    // nothing is saved.
                    ProductTakePhotoAndCheckCamera frm = new ProductTakePhotoAndCheckCamera(ifetchType.ToString(), strCmd, solutionCmdModel);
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

                else if (solutionCmdModel.CmdAttr == 29) // 水平录像SD卡
                {
                    string strCmd = "http://" + testip3 + "";
                    // Same modal pattern with mode 1. The slot-3 preview is started again on every
                    // outcome, including one that is neither OK nor No.
                    ProductionTakeVideoSDCard frm = ProductionTakeVideoSDCard.CreateInstrance(1, strCmd, solutionCmdModel);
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
                else if (solutionCmdModel.CmdAttr == 30)
                {
                    string strCmd = "http://" + testip3 + "";
                    // Identical to attribute 29 except that mode 3 is passed to CreateInstrance.
                    ProductionTakeVideoSDCard frm = ProductionTakeVideoSDCard.CreateInstrance(3, strCmd, solutionCmdModel);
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
                else if (solutionCmdModel.CmdAttr == 26)
                {

                    string strCmd = "http://" + testip3 + "";
                    ProducKeyON frm;


                    // Non-modal: Show returns at once and the result arrives later through the
                    // callback. The callback captures retValue and the values read from the
                    // clicked row.
                    frm = new ProducKeyON("2", strCmd, solutionCmdModel);
                    frm.Location = new System.Drawing.Point(dtGridView3.Location.X , tableLayoutPanel1.Location.Y);
                    // Runs when the dialog reports back. It maps FormResult to "1" or "0", saves
                    // and marks the result, and recounts passes for slot 3. It moves to the next
                    // row only when there was a result.
                    frm.SetCallback((string result) =>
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

                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode3); // 更换手动为自动
                            SetTestResult3(TestMethod.Auto, deviceId3);


                        }
                        // The pass tally is recomputed even when no result was given.
                        LocalDevice device = new LocalDevice()
                        { DeviceIP = testip3, DeviceID = deviceId3, DeviceBarNo = barCode3 };
                        SumTestOK(device, 3);
                        if (retValue != "")
                        {
                            ManualTestGrid3Next(testip3);
                        }
                    }

                    );

                    frm.Show(this);
                }
                else if (solutionCmdModel.CmdAttr == 28)  //GPS检查
                {
                    string strCmd = "http://" + testip3 + "";
                    ProducGPSTest frm;
                    // Same non-modal callback pattern as attribute 26, with the dialog placed 2
                    // pixels further left.
                    frm = new ProducGPSTest(ifetchType.ToString(), strCmd, solutionCmdModel);

                    frm.Location = new System.Drawing.Point(dtGridView3.Location.X - 2, tableLayoutPanel1.Location.Y);
                    frm.SetCallback((string result) =>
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
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode3); // 更换手动为自动
                            SetTestResult3(TestMethod.Auto, deviceId3);


                        }
                        LocalDevice device = new LocalDevice()
                        { DeviceIP = testip3, DeviceID = deviceId3, DeviceBarNo = barCode3 };
                        SumTestOK(device, 3);
                        if (retValue != "")
                        {
                            ManualTestGrid3Next(testip3);
                        }
                    }

                    );
                    frm.Show(this);

                }

                else if (solutionCmdModel.CmdAttr == 22)      //录音检查
                {
                    string strCmd = "http://" + testip3 + "";
                    ProductRecodingSoundCheckMic frm;

                    // Microphone check: non-modal with the same callback pattern. Like the photo
                    // check, it also receives okkeystr and nokeystr.
                    frm = new ProductRecodingSoundCheckMic(ifetchType.ToString(), strCmd, solutionCmdModel);
                    frm.okkeystr = okkeystr;
                    frm.nokeystr = nokeystr;
                    frm.Location = new System.Drawing.Point(dtGridView3.Location.X - 2, tableLayoutPanel1.Location.Y);
                    frm.SetCallback((string result) =>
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
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode3); // 更换手动为自动
                            SetTestResult3(TestMethod.Auto, deviceId3);


                        }

                        LocalDevice device = new LocalDevice()
                        { DeviceIP = testip3, DeviceID = deviceId3, DeviceBarNo = barCode3 };
                        SumTestOK(device, 3);
                        if (retValue != "")
                        {
                            ManualTestGrid3Next(testip3);
                        }
                    }
                    );

                    frm.Show(this);




                }
                else if (solutionCmdModel.CmdAttr == 31)      //电脑录音检查
                {
                    string strCmd = "http://" + testip3 + "";
                    ProductRecodingSoundCheckMicByPC frm;

                    // Attribute 31 is modal like the photo check, so its result is saved by the
                    // shared block at the end.
                    frm = new ProductRecodingSoundCheckMicByPC(ifetchType.ToString(), strCmd, solutionCmdModel);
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
                else
                {

                    // Any other attribute uses the generic manual test dialog, non-modal, with the
                    // same callback as above.
                    string strCmd = "http://" + testip3 + "";

                    ProductFrmManualTest frm;

                    frm = new ProductFrmManualTest(ifetchType.ToString(), strCmd, solutionCmdModel);
                    frm.okkeystr = okkeystr;
                    frm.nokeystr = nokeystr;
                    // Converts grid 3's top-left corner from screen to this form's client
                    // coordinates. The dialog is then placed 30 px to the left and one dialog
                    // height lower. Example: the grid at client (400, 120) with a dialog height of
                    // 250 gives (370, 370).
                    System.Drawing.Point controlLocation = dtGridView3.PointToScreen(System.Drawing.Point.Empty);
                    System.Drawing.Point formClientPoint = this.PointToClient(controlLocation);

                    // 调整 x 坐标位置
                    frm.Location = new System.Drawing.Point(formClientPoint.X - 30, formClientPoint.Y + frm.Size.Height); // 控件下面显示表单


                    frm.SetCallback((string result) =>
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
                            SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode3); // 更换手动为自动
                            SetTestResult3(TestMethod.Auto, deviceId3);


                        }
                        LocalDevice device = new LocalDevice()
                        { DeviceIP = testip3, DeviceID = deviceId3, DeviceBarNo = barCode3 };
                        SumTestOK(device, 3);
                        if (retValue != "")
                        {
                            ManualTestGrid3Next(testip3);

                        }

                    }
                    );

                    frm.Show(this);

                }

                // Modal checks have set retValue by now; non-modal ones save from their callback.
                if (!string.IsNullOrEmpty(retValue))
                {
                    SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testvalue, sort, 2, barCode3); // 更换手动为自动
                    SetTestResult3(TestMethod.Auto, deviceId3);
                    LocalDevice device = new LocalDevice()
                    { DeviceIP = testip3, DeviceID = deviceId3, DeviceBarNo = barCode3 };
                    SumTestOK(device, 3);
                    ManualTestGrid3Next(testip3);
                }


            }
        }

        /// <summary>
        /// Clears the shared device IP list and releases the frm field. frm is dereferenced without
        /// a check, so it must be set when the form closes.
        /// </summary>
        private void ProductThreeWifiAPTestForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            GlobalVars.deviceIPlist.Clear();

            frm.Dispose();
            frm = null;
        }


        private void tlpBottom_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Each startsocket method disposes its slot's previous client before making a new one on
        /// port 5000 of the given address. The async start is not awaited, so this method returns
        /// before the connection is made.
        /// </summary>
        private void startsocket1(string ip)
        {
            if (socket1 != null)
            {
                socket1.Dispose();

            }


            socket1 = new SocketClient();
            socket1.StartClientAsync(ip, 5000, false);


        }
        private void startsocket2(string ip)
        {
            if (socket2 != null)
            {
                socket2.Dispose();

            }


            socket2 = new SocketClient();
            socket2.StartClientAsync(ip, 5000, false);


        }
        private void startsocket3(string ip)
        {
            if (socket3 != null)
            {
                socket3.Dispose();

            }


            socket3 = new SocketClient();
            socket3.StartClientAsync(ip, 5000, false);


        }
        /// <summary>
        /// Starts slot 1 on a device address once its Wi-Fi is joined. It waits 6 seconds,
        /// collapses the slot's panel, validates the device, and only then claims the slot and
        /// opens the preview.
        /// </summary>
        async void DoTestGrid1(string ip, string ssids)
        {
            // Returns at once if slot 1 is already testing. The flag is set only after validation,
            // so it does not cover the 6-second wait.
            if (dotesting1)
                return;

            Serilog.Log.Error("DoTestGrid1:" + ip);

            await Task.Delay(6000);
            if (IsHandleCreated) this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { hidetestform1(); splitContainer2.SplitterDistance = 55; }));


            // On failure the slot's status is set to -1 and the SSID's entry is marked not
            // connected. testip1 keeps its old value.
            if (!await checkFHDevInfo(ip, true))
            {
                Serilog.Log.Error(ip + " 校验失败，主动退出测试");
                await UpdateTestStatus(labeldeviceNo1.Text, -1, true);

                DevWifiList[ssids].isConnected = false;
                return;
            }

            // These three fields together mark slot 1 as taken by this device and SSID.
            dotesting1 = true;
            testip1 = ip;
            testSSID1 = ssids;

            await showRTSPvideo(testip1, rtspmodel);
        }

        /// <summary>
        /// Same steps as DoTestGrid1 for slot 2, using splitContainer3, labeldeviceNo2 and the
        /// slot-2 fields.
        /// </summary>
        async void DoTestGrid2(string ip, string ssids)
        {
            if (dotesting2)
                return;

            Serilog.Log.Error("DoTestGrid2:" + ip);
            await Task.Delay(6000);
            if (IsHandleCreated) this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { hidetestform2(); splitContainer3.SplitterDistance = 55; }));


            if (!await checkFHDevInfo(ip, true))
            {
                Serilog.Log.Error(ip + " 校验失败，主动退出测试");
                await UpdateTestStatus(labeldeviceNo2.Text, -1, true);
                DevWifiList[ssids].isConnected = false;
                return;
            }

            dotesting2 = true;
            testip2 = ip;
            testSSID2 = ssids;

            await showRTSPvideo2(testip2, rtspmodel);
        }

        /// <summary>
        /// Same steps for slot 3; testip3 set here is what lets the grid-3 click handler run.
        /// </summary>
        async void DoTestGrid3(string ip, string ssids)
        {
            if (dotesting3)
                return;

            Serilog.Log.Error("DoTestGrid3:" + ip);
            await Task.Delay(6000);
            if (IsHandleCreated) this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { hidetestform3(); splitContainer4.SplitterDistance = 55; }));

            if (!await checkFHDevInfo(ip, true))
            {
                Serilog.Log.Error(ip + " 校验失败，主动退出测试");
                await UpdateTestStatus(labeldeviceNo3.Text, -1, true);
                DevWifiList[ssids].isConnected = false;
                return;
            }

            dotesting3 = true;
            testip3 = ip;
            testSSID3 = ssids;
            await showRTSPvideo3(testip3, rtspmodel);
        }


        /// <summary>
        /// Redraws the Wi-Fi tree from DevWifiList under one root node. When scanning is stopped it
        /// only empties the tree.
        /// </summary>
        async void refreshTree()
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
            TreeNode node = new TreeNode("机器Wifi");
            tvTree.Nodes.Add(node);
            var ss = DevWifiList.Keys;
            Serilog.Log.Information("找到机器SSID 个数 " + ss.Count);

            foreach (var s in ss)
            {
                var wifi = DevWifiList[s];
                TreeNode t = new TreeNode(s + " 信号:" + wifi.Signal);
                // Picks the signal icon: above -60 is 1, above -70 is 2, anything else is 3.
                // Example: -65 fails the first test and passes the second, giving 2.
                var imageIndex = wifi.Signal > -60 ? 1 : wifi.Signal > -70 ? 2 : 3;
                t.SelectedImageIndex = t.ImageIndex = imageIndex;
                node.Nodes.Add(t);
            }
            tvTree.ExpandAll();
            tvTree.EndUpdate();
            tvTree.Refresh();


        }


        /// <summary>
        /// Writes a Wi-Fi reading into the grid of whichever slot shows the same SSID in its device
        /// label, on the first row whose msgid equals the given id. Empty info marks that row
        /// failed only if it still shows 测试中. Otherwise info is parsed as an integer and passes
        /// when its absolute value is at most 55. Example: "-48" gives 48 and 通过, while "-62" gives
        /// 62 and 不通过. Non-integer info makes int.Parse throw.
        /// </summary>
        void showWifiDBResult(string wifissid, string msgid, string info)
        { // 1-velocity1 ,2-velocity2 ,3-plat5g,4-plat2.4g,5-signal;
            if (wifissid == labeldeviceNo1.Text)
            {

                foreach (DataGridViewRow dataRow in dtGridView1.Rows)
                {
                    if (dataRow.Cells["msgid"].Value?.ToString() == msgid)
                    {

                        // Styles are built for the matching row: green bold for a pass and red
                        // bold for a fail, both on the grid's own font.
                        var formatedRow2 = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView1.Font, FontStyle.Bold)
                        };

                        var failRow = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView1.Font, FontStyle.Bold)
                        };
                        if (info == "")
                        { // 测试失败
                            if (dataRow.Cells["testOK"].Value.ToString() == "测试中")
                            {
                                dataRow.Cells["testOK"].Value = " 不通过";
                                dataRow.Cells["testOK"].Style = failRow;
                            }
                        }
                        else
                        {
                            var value = 0;
                            value = int.Parse(info);
                            // 判断内容
                            if (Math.Abs(value) <= 55)
                            {
                                dataRow.Cells["testvalue"].Value = info;
                                dataRow.Cells["testOK"].Value = "通过";
                                dataRow.Cells["testOK"].Style = formatedRow2;

                            }
                            else
                            {
                                dataRow.Cells["testvalue"].Value = info;
                                dataRow.Cells["testOK"].Value = "不通过";
                                dataRow.Cells["testOK"].Style = failRow;

                            }
                        }
                        break;

                    }


                }



            }
            else if (wifissid == labeldeviceNo2.Text)
            {
                // Slot 2 repeats slot 1's logic on the columns with suffix 2.
                foreach (DataGridViewRow dataRow in dtGridView2.Rows)
                {
                    if (dataRow.Cells["msgid2"].Value?.ToString() == msgid)
                    {
                        var formatedRow2 = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView2.Font, FontStyle.Bold)
                        };

                        var failRow = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView2.Font, FontStyle.Bold)
                        };
                        if (info == "")
                        { // 测试失败
                            if (dataRow.Cells["testOK2"].Value.ToString() == "测试中")
                            {
                                dataRow.Cells["testOK2"].Value = "不通过";
                                dataRow.Cells["testOK2"].Style = failRow;
                            }
                        }
                        else
                        {
                            var value = 0;
                            value = int.Parse(info);
                            // 判断内容
                            if (Math.Abs(value) <= 55)
                            {
                                dataRow.Cells["testvalue2"].Value = info;
                                dataRow.Cells["testOK2"].Value = "通过";
                                dataRow.Cells["testOK2"].Style = formatedRow2;

                            }
                            else
                            {
                                dataRow.Cells["testvalue2"].Value = info;
                                dataRow.Cells["testOK2"].Value = "不通过";
                                dataRow.Cells["testOK2"].Style = failRow;

                            }
                        }
                        break;
                    }
                }

            }
            else if (wifissid == labeldeviceNo3.Text)
            {
                // Slot 3 does the same on the suffix-3 columns.
                foreach (DataGridViewRow dataRow in dtGridView3.Rows)
                {

                    if (dataRow.Cells["msgid3"].Value?.ToString() == msgid)
                    {
                        var formatedRow2 = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Green,
                            Font = new Font(dtGridView3.Font, FontStyle.Bold)
                        };

                        var failRow = new DataGridViewCellStyle
                        {
                            ForeColor = Color.Red,
                            Font = new Font(dtGridView3.Font, FontStyle.Bold)
                        };

                        if (info == "")
                        { // 测试失败
                            if (dataRow.Cells["testOK3"].Value.ToString() == "测试中")
                            {
                                dataRow.Cells["testOK3"].Value = "不通过";
                                dataRow.Cells["testOK3"].Style = failRow;

                            }
                        }
                        else
                        {
                            var value = 0;
                            value = int.Parse(info);
                            // 判断内容
                            if (Math.Abs(value) <= 55)
                            {
                                dataRow.Cells["testvalue3"].Value = info;
                                dataRow.Cells["testOK3"].Value = "通过";
                                dataRow.Cells["testOK3"].Style = formatedRow2;

                            }
                            else
                            {
                                dataRow.Cells["testvalue3"].Value = info;
                                dataRow.Cells["testOK3"].Value = "不通过";
                                dataRow.Cells["testOK3"].Style = failRow;

                            }
                        }

                        break;

                    }
                }

            }
        }
        /// <summary>
        /// Scans only on adapter 0, which startup does not assign to a slot. It looks for networks
        /// whose SSID contains wifipre, strongest first.
        /// </summary>
        void ScanWifiList()
        {

            Serilog.Log.Information("ScanWifiList " + WifiScan.WifiDevice.List(LocalnetworkInterfacelist[0].Name).Count);
            foreach (var dd in WifiScan.WifiDevice.List(LocalnetworkInterfacelist[0].Name))
            {
                Serilog.Log.Information("dev= " + dd.Name + " ss=" + LocalnetworkInterfacelist[0].Name);

                // Null entries sort as signal 0 and are then skipped by the null check.
                foreach (var w in (WifiScan.Wifi[])dd.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray())
                {
                    if (w != null)
                    {

                        if (w.SSID.Contains(wifipre))
                        {
                            // A known SSID only has its stored signal updated and its msgid "5"
                            // row refreshed. A grid changes only if the SSID matches a slot's
                            // device label.
                            if (DevWifiList.ContainsKey(w.SSID))
                            {

                                DevWifiList.GetValueOrDefault(w.SSID).Signal = w.Signal;

                                showWifiDBResult(w.SSID, "5", w.Signal.ToString());

                            }
                            else
                            {
                                // A new SSID is added only if it is not in testedList, so a device
                                // already listed there is not added again. Its testcout starts at
                                // 1.
                                if (!testedList.Contains(w.SSID))
                                {

                                    Serilog.Log.Information("找到机器SSID " + w.SSID);
                                    WifiScan.DevWifi wifi = new WifiScan.DevWifi();
                                    wifi.Signal = w.Signal;
                                    wifi.SSID = w.SSID;
                                    wifi.BSSID = w.BSSID;
                                    wifi.testcout = 1;
                                    // The key is checked again inside the lock, so the same SSID
                                    // is added only once even if another thread added it after the
                                    // ContainsKey check.
                                    lock (lockerCheck)
                                    {
                                        if (DevWifiList.GetValueOrDefault(w.SSID) == null)
                                            DevWifiList.Add(w.SSID, wifi);
                                    }
                                    showWifiDBResult(w.SSID, "5", w.Signal.ToString());
                                }

                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Prepares the form when first shown. It fixes the grids, loads the saved Wi-Fi prefix,
        /// creates the three slot models, enables and assigns the wireless adapters, then binds
        /// data, reads the local IP and starts the players.
        /// </summary>
        private async void ProductThreeWifiAPTestForm_Shown(object sender, EventArgs e)
        {

            this.dtGridView1.AllowUserToAddRows = false;
            this.dtGridView2.AllowUserToAddRows = false;
            this.dtGridView3.AllowUserToAddRows = false;
            // Sorting is turned off on all three grids, so rows stay in the order they were
            // loaded.
            foreach (DataGridViewColumn column in dtGridView1.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewColumn column in dtGridView2.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewColumn column in dtGridView3.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }



            // A missing or empty wifiname in config.ini keeps the textbox's current text as the
            // prefix.
            var iniPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");

            var wifiname = GlobalVars.ReadIniValue(iniPath, "UserSettings", "wifiname");
            if (wifiname != null && wifiname != "")
            {
                textBoxwifi.Text = wifiname;

            }


            // Slot models are numbered 1 to 3 and start in state 0.
            deviceModel1 = new DeviceModel();
            deviceModel2 = new DeviceModel();
            deviceModel3 = new DeviceModel();

            deviceModel1.NO = 1;
            deviceModel1.state = 0;

            deviceModel2.NO = 2;
            deviceModel2.state = 0;

            deviceModel3.NO = 3;
            deviceModel3.state = 0;
            // A failure to enable the adapters is logged and startup continues.
            try
            {
                WifiConnector.EnableAllWirelessAdapters();
                Serilog.Log.Error("操作完成。");
            }
            catch (Exception ex) {
                Serilog.Log.Error("发生错误: " + ex.Message);

            }

            // Adapter 0 is kept for scanning and adapters 1 to 3 go to slots 1 to 3, so at least 2
            // adapters are needed. With fewer, the network connections panel is opened and the
            // form is closed.
            LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());
            if (LocalnetworkInterfacelist.Count <= 1)
			{
				AutoClosingMessageBox.Show("至少要有2个无线网卡才能测试", "提示", 5000);
				Process.Start("control.exe", "ncpa.cpl");
				this.Close();
			}
			else
            {
                // Each assigned adapter is first disconnected, then reset, one call after another,
                // each on a worker thread.
                if (LocalnetworkInterfacelist.Count == 2)
                {
                    labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
                    await Task.Run(() => { return WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name); }); 
                    await Task.Run(() => { return WifiConnector.ResetAP(LocalnetworkInterfacelist[1].Name); });

                }
                else if (LocalnetworkInterfacelist.Count == 3)
                {
                    labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
                    labelnetwork2.Text = "无线网卡:" + LocalnetworkInterfacelist[2].Name;
                    await Task.Run(() => { return WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name); });
                    await Task.Run(() => { return WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name); });
                    await Task.Run(() => { return WifiConnector.ResetAP(LocalnetworkInterfacelist[1].Name); });
                    await Task.Run(() => { return WifiConnector.ResetAP(LocalnetworkInterfacelist[2].Name); });

                }
                else if (LocalnetworkInterfacelist.Count == 4)
                {
                    labelnetwork1.Text = "无线网卡:" + LocalnetworkInterfacelist[1].Name;
                    labelnetwork2.Text = "无线网卡:" + LocalnetworkInterfacelist[2].Name;
                    labelnetwork3.Text = "无线网卡:" + LocalnetworkInterfacelist[3].Name;
                    await Task.Run(() => { return WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name); });
                    await Task.Run(() => { return WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name); });
                    await Task.Run(() => { return WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name); });
                    await Task.Run(() => { return WifiConnector.ResetAP(LocalnetworkInterfacelist[1].Name); });
                    await Task.Run(() => { return WifiConnector.ResetAP(LocalnetworkInterfacelist[2].Name); });
                    await Task.Run(() => { return WifiConnector.ResetAP(LocalnetworkInterfacelist[3].Name); });
                }
				// The search button is enabled only when at least 2 adapters were found.
				btnSerach.ForeColor = Color.Green;
				btnSerach.Font = new Font(btnSerach.Font, FontStyle.Bold);
				btnSerach.Enabled = true;
			}
			try
			{
				// wifipre, which ScanWifiList filters on, is taken from the textbox after any
				// saved value has been loaded into it.
				wifipre = textBoxwifi.Text;

			}
			catch (Exception)
			{
				textBoxwifi.Focus();
				System.Windows.Forms.MessageBox.Show("请输入正确的wifi前缀");
			}
            // Grid and order data are loaded only when a process id is set.
            if (ProcessId != "")
            {
                BindData();
                BindOrder();
            }
            try
            {
                // Errors from the DPI-awareness call are logged and ignored.
                WifiScan.WinAPI.SetProcessDPIAware();
            }
            catch (Exception ex) {
                Serilog.Log.Error(ex.Message);

            }
            getlocalIP();

            txtIP.Text = "本机IP：" + GlobalVars.localIP;

            // Player setup runs on a worker thread, and any exception from it is discarded.
            await Task.Run(() => { try { InitializePlayers(); } catch (Exception) { } });


        }


  
    }
}
