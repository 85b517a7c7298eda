/*
 * Drives the third test slot's manual tests and the Wi-Fi side of the three-slot station. A click
 * on a grid-3 row either starts the slot-3 video preview or fetches the row's command detail and
 * opens the matching test form; its pass or fail verdict is then saved, tallied, and the grid
 * moves to the next row. DoTestGrid1-3 claim a slot for a device IP, read its device ID, open a
 * socket to it and start that slot's preview. Slot 3 must be claimed first, because the click
 * handler ignores clicks until testip3 is set. ScanWifiList collects networks whose SSID contains
 * the prefix into DevWifiList and writes signal results into the grid rows with message ID "5",
 * and refreshTree lists those entries. The Shown handler prepares the grids and wireless adapters,
 * then binds data and starts the players.
 */
using LibVLCSharp.Shared;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using SoundFingerprinting.Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows.Forms;
using WifiScan;
using DeviceModel = AutoTest.dev_RunningLog.DeviceModel;



namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAPTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Handles a content click in grid 3, but reads every value from CurrentRow rather than
        /// from e. Nothing happens until DoTestGrid3 has set testip3. Each cell read below calls
        /// ToString on the cell value, so a row with an empty (null) cell throws here before any
        /// test starts.
        /// </summary>
        private async void dtManual3_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (this.testip3 == "")
            {
                return;
            }
            // Keeps the row's sequence number in a form field so it outlives this handler.
            CurrentTestOrderSort3 = Convert.ToInt32(this.dtGridView3.CurrentRow.Cells["序号3"].Value.ToString());
            // The order ID and device mode come from label text; Convert.ToInt32 throws if either
            // label is empty or not a number.
            int ordernum = Convert.ToInt32(this.lblOrderId.Text);
            int defvicemode = Convert.ToInt32(this.lblDeviceMode.Text);
            object testMethod = this.dtGridView3.CurrentRow.Cells["TestMode3"].Value.ToString();
            // int.Parse throws on a non-numeric TestCmdAttr3 cell.
            int cmdAttr = int.Parse(this.dtGridView3.CurrentRow.Cells["TestCmdAttr3"].Value.ToString());
            string sendCmd = this.dtGridView3.CurrentRow.Cells["SendCmd3"].Value.ToString();
            string CmdName = this.dtGridView3.CurrentRow.Cells["CmdName3"].Value.ToString();
            string ListenKey = this.dtGridView3.CurrentRow.Cells["ListenKey3"].Value.ToString();
            string ListenValue = this.dtGridView3.CurrentRow.Cells["ListenValue3"].Value.ToString();
            object ctg = this.dtGridView3.CurrentRow.Cells["ImgSrc3"].Value;
            string param1 = this.dtGridView3.CurrentRow.Cells["Param1_3"].Value.ToString();
            string param2 = this.dtGridView3.CurrentRow.Cells["Param2_3"].Value.ToString();
            int sort = Convert.ToInt32(this.dtGridView3.CurrentRow.Cells["Id3"].Value.ToString());
            // testvalue is never filled in this handler, so every save below records an empty test
            // value.
            string testvalue = "";
            // Verdict shared by every branch and callback: "" means no verdict yet, "1" is a pass
            // and "0" a fail. The lambdas and HandOn capture this local, so a value set inside a
            // callback is seen by the code that runs after it.
            string retValue = "";

            // Rows whose testMethod3 cell is "1" are left alone by this manual path.
            if (dtGridView3.CurrentRow.Cells["testMethod3"].Value.ToString() == "1")
            {
                return;
            }

            // A preview row with a command stores its name, URL, ID and mode in the shared rtsp
            // fields, so later calls to showRTSPvideo3 reuse this mode. A preview row with an
            // empty SendCmd does nothing here.
            if (cmdAttr == (int)CmdAttr.RtspOrHttpPreview)
            {
                if (sendCmd != "")
                {
                    rtspCmdName = CmdName;
                    rtsp = sendCmd;
                    rtspid = sort;
                    rtspmodel = testMethod.ToString();

                    // BeginInvoke needs a window handle and throws without one, hence the check;
                    // the preview is queued to the UI thread instead of running inline.
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            showRTSPvideo3(testip3, rtspmodel);
                        }));
                    }
                }
            }
            else
            {
                // For any other row, the slot-3 player is restarted with the last stored mode only
                // when it is not already playing.
                if (mp3.State != VLCState.Playing)
                {
                    if (this.IsHandleCreated)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            showRTSPvideo3(testip3, rtspmodel);
                        }));
                    }
                }
            }


            // Only rows whose test mode contains "http" or "rtsp", in any letter case, go on to a
            // test form. The branch is chosen by the CmdAttr of the fetched command detail, not by
            // the grid's TestCmdAttr3 cell.
            if (testMethod.ToString().ToLower().Contains("http") || testMethod.ToString().ToLower().Contains("rtsp"))
            {
                var s1 = _serviceProvider.GetService<IHttpClientFactory>();
                // This awaits inside an async void UI handler, so the code after it resumes on the
                // UI thread. That is why the forms below can be created and shown directly.
                var solutionCmd = await _solutionService.GetSolutionCmdDetailAsync(s1, token, sort, Public.IsDecrypt);

                if (solutionCmd.CmdAttr == (Int32)(CmdAttr.Burn))
                {

                    // Every row's testOK3 text must be the pass text "通过". A null value or any
                    // other text, such as "测试中", blocks the step. For example, with 10 rows where
                    // 9 pass, IsAllPass becomes 0 and the handler returns after the message.
                    int IsAllPass = 1;
                    foreach (DataGridViewRow dr in this.dtGridView3.Rows)
                    {
                        if (dr.Cells["testOK3"].FormattedValue != null)
                        {
                            if (dr.Cells["testOK3"].FormattedValue.ToString() != "通过")
                            {
                                IsAllPass = 0;
                            }
                        }
                        else
                        {
                            IsAllPass = 0;
                        }
                    }
                    if (IsAllPass == 1)
                    {

                        string url = "http://" + testip3;
                    }
                    else
                    {
                        MessageBox.Show("测试项还未全部通过，不能进行:\"" + CmdName + "\"");
                        return;
                    }
                }
                else if (solutionCmd.CmdAttr == (Int32)(CmdAttr.TakePhotoAndCheckCamera))
                {
                    var url =  "http://" + testip3;
                    // ShowDialog is modal, so retValue is set before the handler reaches the
                    // shared result step below. A close result other than OK or No leaves retValue
                    // empty, and nothing is recorded.
                    ProductTakePhotoAndCheckCamera form2 = new ProductTakePhotoAndCheckCamera(ifetchType + "", url, solutionCmd);
                    form2.okkeystr = okkeystr;
                    form2.nokeystr = nokeystr;
                    form2.StartPosition = FormStartPosition.CenterScreen;
                    form2.ShowDialog();

                    if (form2.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (form2.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else if (solutionCmd.CmdAttr == (Int32)(CmdAttr.NTKTakeViodeGetFilelist))
                {
                    var url = "http://" + testip3;
                    // A modal video and file-list dialog created with the first argument 1.
                    // Whatever the result, the slot-3 preview is started again afterwards.
                    var form2 = ProductionTakeVideoSDCard.CreateInstrance(1, url, solutionCmd);
                    form2.StartPosition = FormStartPosition.CenterScreen;
                    form2.ShowDialog();
                    if (form2.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                    else if (form2.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                }
                else if (solutionCmd.CmdAttr == (Int32)(CmdAttr.OLMstarTakeViodeGetFilelist))
                {
                    var url = "http://" + testip3;
                    // Same flow as the branch above, but the dialog is created with the first
                    // argument 3.
                    var form2 = ProductionTakeVideoSDCard.CreateInstrance(3, url, solutionCmd);
                    form2.StartPosition = FormStartPosition.CenterScreen;
                    form2.ShowDialog();
                    if (form2.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                    else if (form2.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                    else
                    {
                        showRTSPvideo3(testip3, rtspmodel);
                    }
                }              
                
                else if (solutionCmd.CmdAttr==(Int32)(CmdAttr.SocketlistenKeyDown))
                {
                    var url = "http://" + testip3;
                    ProducKeyON form2 = new ProducKeyON("2", url, solutionCmd);

                    // The form is placed at the grid's X position and the table layout's Y
                    // position.
                    form2.Location = new System.Drawing.Point(dtGridView3.Location.X, tableLayoutPanel1.Location.Y);

                    form2.SetCallback(new System.Action<string>((result) =>
                    {
                        if (form2.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form2.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
               
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            // The order ID and device mode are parsed again from the labels at
                            // callback time. The result is saved as a manual-work test before grid
                            // 3's result display is updated.
                            SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode3);
                            SetTestResult3(TestMethod.ManualWork, deviceId3);
                        }

                        LocalDevice device = new LocalDevice()
                        {
                            DeviceIP = testip3,
                            DeviceID = deviceId3,
                            DeviceBarNo = barCode3
                        };                        

                        // SumTestOK runs with slot number 3 even when the form closed without OK
                        // or No.
                        SumTestOK(device, 3);

                        if (retValue != "")
                        {
                            // The grid moves to the next manual row only when there is a verdict.
                            ManualTestGrid3Next(testip3);
                        }

                    }));

                    form2.Show(this);
                }
                else if (solutionCmd.CmdAttr == (Int32)(CmdAttr.GPSTest))
                {
                    var url = "http://" + testip3;
                    ProducGPSTest form2 = new ProducGPSTest(ifetchType + "", url, solutionCmd);

                    form2.Location = new System.Drawing.Point(dtGridView3.Location.X - 2, tableLayoutPanel1.Location.Y);

                    form2.SetCallback(new System.Action<string>((result) =>
                    {
                        if (form2.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form2.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode3);
                            SetTestResult3(TestMethod.ManualWork, deviceId3);
                        }

                        LocalDevice device = new LocalDevice()
                        {
                            DeviceIP = testip3,
                            DeviceID = deviceId3,
                            DeviceBarNo = barCode3
                        };

                        SumTestOK(device, 3);

                        if (retValue != "")
                        {
                            ManualTestGrid3Next(testip3);
                        }

                    }));

                    form2.Show(this);
                }
                else if (solutionCmd.CmdAttr == (Int32)(CmdAttr.SoundRecordingAndCheckMic))
                {
                    var url = "http://" + testip3;
                    ProductRecodingSoundCheckMic form2 = new ProductRecodingSoundCheckMic(ifetchType + "", url, solutionCmd);
                    form2.okkeystr = okkeystr;
                    form2.nokeystr = nokeystr;

                    form2.Location = new System.Drawing.Point(dtGridView3.Location.X - 2, tableLayoutPanel1.Location.Y);

                    form2.SetCallback(new System.Action<string>((result) =>
                    {
                        if (form2.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form2.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }

                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode3);
                            SetTestResult3(TestMethod.ManualWork, deviceId3);
                        }

                        LocalDevice device = new LocalDevice()
                        {
                            DeviceIP = testip3,
                            DeviceID = deviceId3,
                            DeviceBarNo = barCode3
                        };


                        SumTestOK(device, 3);

                        if (retValue != "")
                        {
                            ManualTestGrid3Next(testip3);
                        }

                    }));

                    form2.Show(this);

                }
                 else if (solutionCmd.CmdAttr == (Int32)(CmdAttr.CheckMicByPCPlay))
                {
                    var url = "http://" + testip3;
                    ProductRecodingSoundCheckMicByPC form2 = new ProductRecodingSoundCheckMicByPC(ifetchType + "", url, solutionCmd);
                    form2.okkeystr = okkeystr;
                    form2.nokeystr = nokeystr;

                    form2.Location = new Point(10, 40);
                    form2.ShowDialog();
                    if (form2.DialogResult == DialogResult.OK)
                    {
                        retValue = "1";
                    }
                    else if (form2.DialogResult == DialogResult.No)
                    {
                        retValue = "0";
                    }
                }
                else
                {
                    // Any other command attribute opens the general manual-test form, without a
                    // modal wait.
                    string url = "http://" + testip3;
                    ProductFrmManualTest form2 = new ProductFrmManualTest(ifetchType + "", url, solutionCmd);
                    form2.okkeystr = okkeystr;
                    form2.nokeystr = nokeystr;

                    // Converts the grid's origin to screen coordinates and then into this form's
                    // client coordinates. The popup goes 30 pixels left of that point and one
                    // popup height below it. For example, a grid at client (300, 50) with a
                    // 200-pixel-high popup gives (270, 250).
                    System.Drawing.Point deviceGridPoint = dtGridView3.PointToScreen(System.Drawing.Point.Empty);
                    System.Drawing.Point dtPoint = this.PointToClient(deviceGridPoint);
                    form2.Location = new System.Drawing.Point(dtPoint.X -30, dtPoint.Y + form2.Size.Height);

                    form2.SetCallback(new System.Action<string>((result) =>
                    {
                        if (form2.FormResult == DialogResult.OK)
                        {
                            retValue = "1";
                        }
                        else if (form2.FormResult == DialogResult.No)
                        {
                            retValue = "0";
                        }
                        // The callback calls the local function HandOn declared further down; C#
                        // allows this because local functions are in scope for their whole
                        // enclosing block.
                        HandOn();
                    }));

                    form2.Show(this);
                }
                // The modal dialogs above leave their verdict in retValue; it is handed on as the
                // callbacks hand on theirs.
                if (retValue != "")
                {
                    HandOn();
                }
                    // The shared final step. It saves the verdict, if there is one, and updates
                    // grid 3. It then tallies the slot-3 device built from the current slot fields
                    // and advances to the next row only when a verdict exists.
                    void HandOn()
                    {
                        if (!string.IsNullOrEmpty(retValue))
                        {
                            SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text), deviceId3, CmdName, sendCmd, retValue, testvalue, sort, (int)TestMethod.ManualWork, barCode3);
                            SetTestResult3(TestMethod.ManualWork, deviceId3);
                        }

                        LocalDevice device = new LocalDevice()
                        {
                            DeviceIP = testip3,
                            DeviceID = deviceId3,
                            DeviceBarNo = barCode3
                        };

                        SumTestOK(device, 3);

                        if (retValue != "")
                        {
                            ManualTestGrid3Next(testip3);
                        }

                    }
            }
        }

        /// <summary>
        /// Closing the form clears the global device-IP list, then disposes and releases frm.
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
        /// Claims slot 1 for a device IP. A slot that is already testing ignores the call. After a
        /// 5-second wait, the device info is checked; on failure, the label's device is marked with
        /// status -1 and the slot stays free.
        /// </summary>
        private async void DoTestGrid1(string ip, string ssids)
        {
            if (dotesting1)
            {
                return;
            }
            Serilog.Log.Error("DoTestGrid1:" + ip);
            await Task.Delay(5000);
            var success = await checkFHDevInfo(ip, true);
            if (!success)
            {
                await UpdateTestStatus(this.labeldeviceNo1.Text, -1);
                return;
            }
            // The slot is marked busy and takes the IP and SSID only after the check succeeds. A
            // failed check therefore never blocks later attempts.
            dotesting1 = true;
            testip1 = ip;
            testSSID1 = ssids;
            // The device ID is read over HTTP from the device's IP plus the QueryDeviceIDCMD path.
            deviceId1 = await GetDeviceIDAsync(null, "http://" + ip + QueryDeviceIDCMD);

            // Any earlier socket for this slot is disposed before a new one is opened on port
            // 5000. StartClientAsync is not awaited, so the preview starts without waiting for the
            // socket to connect.
            if (socket1 != null)
                socket1.Dispose();
            socket1 = new SocketClient();
            socket1.StartClientAsync(ip, 5000, false);

            await showRTSPvideo(testip1, rtspmodel);
        }
        /// <summary>
        /// Slot 2 version of DoTestGrid1, using the slot-2 label, flag, fields, socket and preview.
        /// </summary>
        private async void DoTestGrid2(string ip, string ssids)
        {
            if (dotesting2)
            {
                return;
            }
            Serilog.Log.Error("DoTestGrid2:" + ip);
            await Task.Delay(5000);
            var success = await checkFHDevInfo(ip, true);
            if (!success)
            {
                await UpdateTestStatus(this.labeldeviceNo2.Text, -1);
                return;
            }
            dotesting2 = true;
            testip2 = ip;
            testSSID2 = ssids;
            deviceId2 = await GetDeviceIDAsync(null, "http://" + ip + QueryDeviceIDCMD);
            if (socket2 != null)
                socket2.Dispose();
            socket2 = new SocketClient();
            socket2.StartClientAsync(ip, 5000, false);

            await showRTSPvideo2(testip2, rtspmodel);
        }
        /// <summary>
        /// Slot 3 version. Setting testip3 here is what enables dtManual3_CellContentClick.
        /// </summary>
        private async void DoTestGrid3(string ip, string ssids)
        {
            if (dotesting3)
            {
                return;
            }
            Serilog.Log.Error("DoTestGrid3:" + ip);
            await Task.Delay(5000);
            var success = await checkFHDevInfo(ip, true);
            if (!success)
            {
                await UpdateTestStatus(this.labeldeviceNo3.Text, -1);
                return;
            }
            dotesting3 = true;
            testip3 = ip;
            testSSID3 = ssids;
            deviceId3 = await GetDeviceIDAsync(null, "http://" + ip + QueryDeviceIDCMD);
            if (socket3 != null)
                socket3.Dispose();
            socket3 = new SocketClient();
            socket3.StartClientAsync(ip, 5000, false);

            await showRTSPvideo3(testip3, rtspmodel);

        }
        /// <summary>
        /// Rebuilds the device Wi-Fi tree from DevWifiList. When stopScam is set, it only empties
        /// the tree. BeginUpdate and EndUpdate stop the tree from repainting for each node added.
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
            var drivenode = new TreeNode("机器Wifi");
            tvTree.Nodes.Add(drivenode);
            ICollection<string> counts = DevWifiList.Keys;
            Serilog.Log.Information("找到机器SSID 个数 " + counts.Count.ToString());

            foreach (string s1 in counts)
            {
                DevWifi devwifi = DevWifiList[s1];

                TreeNode node = new TreeNode(s1 + " 信号:" + devwifi.Signal.ToString());
                // The icon shows signal strength: above -60 gives image 1, above -70 gives image
                // 2, and anything else image 3. For example, -55 gives 1, -65 gives 2, and exactly
                // -70 gives 3.
                int loadImageIndex = devwifi.Signal > -60 ? 1 : (devwifi.Signal > -70 ? 2 : 3);
                node.SelectedImageIndex = node.ImageIndex = loadImageIndex;
                drivenode.Nodes.Add(node);

            }
            tvTree.ExpandAll();

            tvTree.EndUpdate();
            tvTree.Refresh();

        }
        /// <summary>
        /// Writes a Wi-Fi signal result into the slot whose device label text equals the SSID. If
        /// more than one label matches, only the first slot in order 1, 2, 3 is used. Within that
        /// grid, only the first row whose message-ID cell equals msgid is changed, because of the
        /// break.
        /// </summary>
        private void showWifiDBResult(string wifissid, string msgid, string info)
        {
            if (wifissid == this.labeldeviceNo1.Text)
            {
                foreach (DataGridViewRow dr in this.dtGridView1.Rows)
                {
                    if (dr.Cells["msgid"].Value?.ToString() == msgid)
                    {

                        DataGridViewCellStyle style22 = new DataGridViewCellStyle();
                        style22.ForeColor = Color.Green;
                        style22.Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold);
                        DataGridViewCellStyle style33 = new DataGridViewCellStyle();
                        style33.ForeColor = Color.Red;
                        style33.Font = new System.Drawing.Font(dtGridView1.Font, System.Drawing.FontStyle.Bold);
                        // Empty info means no signal reading. A row still showing "测试中" is then
                        // marked as failed in red, and any other state is left as it is.
                        if (info == "")
                        {
                            if (dr.Cells["testOK"].Value.ToString() == "测试中")
                            {
                                dr.Cells["testOK"].Value = " 不通过";
                                dr.Cells["testOK"].Style = style33;
                            }
                        }
                        else
                        {
                            // The reading must parse as an integer, or int.Parse throws. Its
                            // absolute value is compared with 55: "-48" gives 48 and passes in
                            // green, "-60" gives 60 and fails in red, and "-55" still passes.
                            float mysignl = Math.Abs((float)int.Parse(info));
                            if (mysignl <= 55)
                            {
                                dr.Cells["testvalue"].Value = info;
                                dr.Cells["testOK"].Value = "通过";
                                dr.Cells["testOK"].Style = style22;
                            }
                            else
                            {
                                dr.Cells["testvalue"].Value = info;
                                dr.Cells["testOK"].Value = "不通过";
                                dr.Cells["testOK"].Style = style33;
                            }
                        }
                        break;
                    }
                }
            }
            else if (wifissid == this.labeldeviceNo2.Text)
            {
                foreach (DataGridViewRow dr in this.dtGridView2.Rows)
                {
                    if (dr.Cells["msgid2"].Value?.ToString() == msgid)
                    {

                        DataGridViewCellStyle style22 = new DataGridViewCellStyle();
                        style22.ForeColor = Color.Green;
                        style22.Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold);
                        DataGridViewCellStyle style33 = new DataGridViewCellStyle();
                        style33.ForeColor = Color.Red;
                        style33.Font = new System.Drawing.Font(dtGridView2.Font, System.Drawing.FontStyle.Bold);
                        if (info == "")
                        {
                            if (dr.Cells["testOK2"].Value.ToString() == "测试中")
                            {
                                dr.Cells["testOK2"].Value = "不通过";
                                dr.Cells["testOK2"].Style = style33;
                            }
                        }
                        else
                        {
                            float mysignl = Math.Abs((float)int.Parse(info));
                            if (mysignl <= 55)
                            {
                                dr.Cells["testvalue2"].Value = info;
                                dr.Cells["testOK2"].Value = "通过";
                                dr.Cells["testOK2"].Style = style22;
                            }
                            else
                            {
                                dr.Cells["testvalue2"].Value = info;
                                dr.Cells["testOK2"].Value = "不通过";
                                dr.Cells["testOK2"].Style = style33;
                            }
                        }

                        break;
                    }
                }
            }
            else if (wifissid == this.labeldeviceNo3.Text)
            {
                foreach (DataGridViewRow dr in this.dtGridView3.Rows)
                {
                    if (dr.Cells["msgid3"].Value?.ToString() == msgid)
                    {

                        DataGridViewCellStyle style22 = new DataGridViewCellStyle();
                        style22.ForeColor = Color.Green;
                        style22.Font = new System.Drawing.Font(dtGridView3.Font, System.Drawing.FontStyle.Bold);
                        DataGridViewCellStyle style33 = new DataGridViewCellStyle();
                        style33.ForeColor = Color.Red;
                        style33.Font = new System.Drawing.Font(dtGridView3.Font, System.Drawing.FontStyle.Bold);
                        if (info == "")
                        {
                            if (dr.Cells["testOK3"].Value.ToString() == "测试中")
                            {
                                dr.Cells["testOK3"].Value = ("不通过");
                                dr.Cells["testOK3"].Style = style33;
                            }
                        }
                        else
                        {
                            float mysignl = Math.Abs((float)int.Parse(info));
                            if (mysignl <= 55)
                            {
                                dr.Cells["testvalue3"].Value = info;
                                dr.Cells["testOK3"].Value = "通过";
                                dr.Cells["testOK3"].Style = style22;
                            }
                            else
                            {
                                dr.Cells["testvalue3"].Value = info;
                                dr.Cells["testOK3"].Value = "不通过";
                                dr.Cells["testOK3"].Style = style33;
                            }
                        }

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Scans through wireless adapter 0, the one not assigned to a slot in the Shown handler.
        /// WifiDevice.List is called once for the log line and again for the loop.
        /// </summary>
        private void ScanWifiList()
        {
            Serilog.Log.Information("ScanWifiList " + WifiScan.WifiDevice.List(this.LocalnetworkInterfacelist[0].Name).Count.ToString());

            foreach (WifiDevice dev in WifiDevice.List(this.LocalnetworkInterfacelist[0].Name))
            {
                Serilog.Log.Information("dev= " + dev.Name + " ss=" + this.LocalnetworkInterfacelist[0].Name);

                // Networks are visited strongest first; a missing entry counts as signal 0 when
                // sorting. Each entry is null-checked again and must contain the prefix wifipre.
                foreach (Wifi wifi in dev.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray())
                {
                    if (wifi != null && wifi.SSID.Contains(wifipre))
                    {
                        // An SSID already in the list only gets its signal updated and its row "5"
                        // result refreshed.
                        if (DevWifiList.ContainsKey(wifi.SSID))
                        {
                            DevWifiList.GetValueOrDefault(wifi.SSID).Signal = wifi.Signal;
                            showWifiDBResult(wifi.SSID, "5", wifi.Signal.ToString() ?? "");
                        }
                        else
                        {
                            // SSIDs in testedList are not added back. Their row results are not
                            // refreshed either.
                            if (!testedList.Contains(wifi.SSID))
                            {
                                Serilog.Log.Information("找到机器SSID " + wifi.SSID);
                                DevWifi devwifi = new DevWifi();
                                devwifi.Signal = wifi.Signal;
                                devwifi.SSID = wifi.SSID;
                                devwifi.BSSID = wifi.BSSID;
                                devwifi.testcout = 1;  //被测试到次数

                                lock (lockerCheck)
                                {
                                    // ContainsKey above ran outside the lock, so the check is
                                    // repeated inside it. That way only one entry per SSID is
                                    // added, even if another scan added it in between.
                                    if (DevWifiList.GetValueOrDefault(wifi.SSID) == null)
                                    {
                                        DevWifiList.Add(wifi.SSID, devwifi);
                                    }
                                }
                                showWifiDBResult(wifi.SSID, "5", wifi.Signal.ToString() ?? "");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once when the form first appears. The steps run in order and each is awaited before
        /// the next. Grids and the Wi-Fi prefix are set up first, then the adapters, then data
        /// binding, the local IP and the players.
        /// </summary>
        private async void ProductThreeWifiAPTestForm_Shown(object sender, EventArgs e)
        {
            // No blank new-row line, so every row in the grids is a real test row for the pass
            // checks and row lookups.
            dtGridView1.AllowUserToAddRows = false;
            dtGridView2.AllowUserToAddRows = false;
            dtGridView3.AllowUserToAddRows = false;

            // Column sorting is turned off in all three grids, so rows stay in the order they were
            // bound.
            foreach (DataGridViewColumn column in this.dtGridView1.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewColumn column in this.dtGridView2.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewColumn column in this.dtGridView3.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }


            // A non-empty wifiname in the UserSettings section of config.ini replaces the prefix
            // shown in the text box.
            String cmd = GlobalVars.ReadIniValue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"), "UserSettings", "wifiname");
            if (cmd != null && cmd != "")
            {
                textBoxwifi.Text = cmd;
            }

            // One device model per slot, numbered 1 to 3, each starting with state 0.
            deviceModel1 = new DeviceModel();
            deviceModel2 = new DeviceModel();
            deviceModel3 = new DeviceModel();
            deviceModel1.NO = 1; deviceModel1.state = 0;
            deviceModel2.NO = 2; deviceModel2.state = 0;
            deviceModel3.NO = 3; deviceModel3.state = 0;

            // Adapter 0 is kept for scanning, and adapters 1 to 3 map to slots 1 to 3. Fewer than
            // two adapters means no slot can be tested.
            this.LocalnetworkInterfacelist = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());
            if (LocalnetworkInterfacelist.Count <= 1)
            {
                // The message closes by itself after 5000 ms. Close does not end this method, so
                // the steps after this if/else still run.
                AutoClosingMessageBox.Show("至少要有2个无线网卡才能测试", "提示", 5000);
                this.Close();
            }
            else
            {
                // Each slot adapter is disconnected and then reset, one call at a time, on worker
                // threads so the UI stays responsive. With more than four adapters, no branch
                // matches and no adapter is reset, but the search button is still enabled.
                if (LocalnetworkInterfacelist.Count == 2)
                {
                    this.labelnetwork1.Text = "无线网卡:" + this.LocalnetworkInterfacelist[1].Name;
                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(this.LocalnetworkInterfacelist[1].Name));
                    await Task.Run(() => WifiConnector.ResetAP(this.LocalnetworkInterfacelist[1].Name));
                }
                else if (LocalnetworkInterfacelist.Count == 3)
                {
                    this.labelnetwork1.Text = "无线网卡:" + this.LocalnetworkInterfacelist[1].Name;
                    this.labelnetwork2.Text = "无线网卡:" + this.LocalnetworkInterfacelist[2].Name;
                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(this.LocalnetworkInterfacelist[1].Name));
                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(this.LocalnetworkInterfacelist[2].Name));
                    await Task.Run(() => WifiConnector.ResetAP(this.LocalnetworkInterfacelist[1].Name));
                    await Task.Run(() => WifiConnector.ResetAP(this.LocalnetworkInterfacelist[2].Name));
                }
                else if (LocalnetworkInterfacelist.Count == 4)
                {
                    this.labelnetwork1.Text = "无线网卡:" + this.LocalnetworkInterfacelist[1].Name;
                    this.labelnetwork2.Text = "无线网卡:" + this.LocalnetworkInterfacelist[2].Name;
                    this.labelnetwork3.Text = "无线网卡:" + this.LocalnetworkInterfacelist[3].Name;
                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(this.LocalnetworkInterfacelist[1].Name));
                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(this.LocalnetworkInterfacelist[2].Name));
                    await Task.Run(() => WifiConnector.DisconnectToWifiByCmd(this.LocalnetworkInterfacelist[3].Name));
                    await Task.Run(() => WifiConnector.ResetAP(this.LocalnetworkInterfacelist[1].Name));
                    await Task.Run(() => WifiConnector.ResetAP(this.LocalnetworkInterfacelist[2].Name));
                    await Task.Run(() => WifiConnector.ResetAP(this.LocalnetworkInterfacelist[3].Name));
                }
                this.btnSerach.ForeColor = Color.Green;
                this.btnSerach.Font = new System.Drawing.Font(this.btnSerach.Font, System.Drawing.FontStyle.Bold);
                this.btnSerach.Enabled = true;
            }

            try
            {
                // The scan prefix is read from the text box, which may hold the config.ini value
                // set above.
                wifipre = this.textBoxwifi.Text;
            }
            catch (Exception eee)
            {
                textBoxwifi.Focus();
                MessageBox.Show("请输入正确的wifi前缀");
            }

            // Data is bound only when a process ID is set, and BindData finishes before BindOrder
            // runs.
            if (ProcessId != "")
            {
                await BindData();
                BindOrder();
            }

            try
            {
                // If the process cannot be marked as DPI-aware, the error is only logged.
                WifiScan.WinAPI.SetProcessDPIAware();
            }
            catch (Exception ee)
            {
                Serilog.Log.Error(ee.Message);
            }

            // getlocalIP fills GlobalVars.localIP, which is shown right after.
            getlocalIP();
            this.txtIP.Text = "本机IP：" + GlobalVars.localIP;

            // The player setup task is stored in playersReady before it is awaited, so other code
            // can wait on the same task. Exceptions from InitializePlayers are caught inside it,
            // so the task finishes without error either way.
            await (playersReady = Task.Run(() =>
            {
                try
                {
                    InitializePlayers();
                }
                catch (Exception ee)
                {

                }
            }));

        }

        /// <summary>
        /// Handling DataError logs the grid's data exception; with a handler attached, the grid
        /// does not show its own error dialog.
        /// </summary>
        private void ipGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Serilog.Log.Error(e.Exception.ToString());
        }
    }
}
