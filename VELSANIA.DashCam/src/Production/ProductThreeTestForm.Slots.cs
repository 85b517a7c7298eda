/*
 * Runs up to three dashcam test slots side by side, each with its own grid, its own busy flag, its
 * own device IP and its own scanned barcode. ReceiveIPMessage hands each announced IP to
 * checkWhichTestGrid, which takes the first free slot. Under Public.AppID_JWS the slot starts only
 * after the operator scans a serial number and CheckRoutePassedByMes approves it; a rejected or
 * cancelled scan frees the slot again. Each grid's CellFormatting handler turns the stored results
 * into pass, fail or in-progress text. GetTest1Result to GetTest3Result then read that formatted
 * text back into joined strings for submission.
 */
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;





namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Shows the serial scan dialog for slot 1 and defers the test start to that dialog's
        /// callback. The return value only says whether the scan path applies. When it is true,
        /// checkWhichTestGrid must not call doTestGrid1 itself, because the callback does so after
        /// the route check passes. When it is false, the slot starts immediately.
        /// </summary>
        private bool InputMesSN1()
        {
            if (Public.AppID == Public.AppID_JWS)
            {
                if (IsHandleCreated)
                {
                    // The caller runs on a thread-pool worker while it holds lockerCheck, so the
                    // dialog must be created on the UI thread. BeginInvoke queues that work
                    // without waiting, which lets checkWhichTestGrid return and release the lock
                    // at once.
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        ScanMESSN scanSN = new ScanMESSN();
                        Point screenLocation = dtGridView1.PointToScreen(Point.Empty);
                        // Centres the dialog over the slot's grid in screen coordinates. For
                        // example, a grid at screen (100,200) that is 600x400, with a 300x150
                        // dialog, gives x = 100 + 150 = 250 and y = 200 + 125 = 325.
                        int x = screenLocation.X + (dtGridView1.Width - scanSN.Width) / 2;
                        int y = screenLocation.Y + (dtGridView1.Height - scanSN.Height) / 2;
                        scanSN.Location = new Point(x, y);
                        // The callback receives the scanned code, and FormResult tells a confirmed
                        // scan (OK) apart from a cancel (No). Because the lambda is async, the
                        // route check is awaited without blocking the caller.
                        scanSN.SetCallback(async (string SNcode) =>
                        {
                            if (scanSN.FormResult == DialogResult.OK)
                            {
                                // resCode is read when the callback runs. A code saved later with
                                // buttonSaveCode_Click therefore applies to scans made after the
                                // save.
                                var result = await CheckRoutePassedByMes(SNcode, resCode);
                                if (result.Success)
                                {
                                    // The barcode is stored before the test starts so that it is
                                    // already set when doTestGrid1 runs for this device.
                                    barCode1 = SNcode;
                                    doTestGrid1(testip1);
                                }
                                else
                                {
                                    // deviceIPlist is shared and guarded by locking on the list
                                    // itself. Removing the IP and clearing dotesting1 and testip1
                                    // frees slot 1 for the next announced device. This happens
                                    // only if the IP is still in the list.
                                    lock (GlobalVars.deviceIPlist)
                                    {
                                        if (GlobalVars.deviceIPlist.IndexOf(testip1) != -1)
                                        {
                                            GlobalVars.deviceIPlist.Remove(testip1);
                                            dotesting1 = false;
                                            testip1 = "";
                                        }
                                    }
                                    // The error text comes from the route check result and is
                                    // shown after the lock has been released.
                                    MessageBox.Show(result.ErrorMessage);
                                }
                            }
                            else if (scanSN.FormResult == DialogResult.No)
                            {
                                // A cancelled scan releases the slot the same way as a rejected
                                // one, but shows no message. Any other FormResult leaves the slot
                                // state as it was.
                                lock (GlobalVars.deviceIPlist)
                                {
                                    if (GlobalVars.deviceIPlist.IndexOf(testip1) != -1)
                                    {
                                        GlobalVars.deviceIPlist.Remove(testip1);
                                        dotesting1 = false;
                                        testip1 = "";
                                    }
                                }
                            }

                        });
                        // Show(this) opens the dialog modelessly, owned by the form, so the queued
                        // delegate returns at once and the rest happens in the callback.
                        scanSN.Show(this);
                    }));
                }
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Same flow as InputMesSN1, applied to slot 2: dtGridView2, barCode2, testip2, dotesting2
        /// and doTestGrid2.
        /// </summary>
        private bool InputMesSN2()
        {
            if (Public.AppID == Public.AppID_JWS)
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        ScanMESSN scanSN = new ScanMESSN();
                        Point screenLocation = dtGridView2.PointToScreen(Point.Empty);
                        int x = screenLocation.X + (dtGridView2.Width - scanSN.Width) / 2;
                        int y = screenLocation.Y + (dtGridView2.Height - scanSN.Height) / 2;
                        scanSN.Location = new Point(x, y);
                        // As in slot 1, an OK result runs the route check and starts slot 2 on
                        // success. A No result, or a failed check, removes testip2 from
                        // deviceIPlist and frees the slot.
                        scanSN.SetCallback(async (string SNcode) =>
                        {
                            if (scanSN.FormResult == DialogResult.OK)
                            {
                                var result = await CheckRoutePassedByMes(SNcode, resCode);
                                if (result.Success)
                                {
                                    barCode2 = SNcode;
                                    doTestGrid2(testip2);
                                }
                                else
                                {
                                    lock (GlobalVars.deviceIPlist)
                                    {
                                        if (GlobalVars.deviceIPlist.IndexOf(testip2) != -1)
                                        {
                                            GlobalVars.deviceIPlist.Remove(testip2);
                                            dotesting2 = false;
                                            testip2 = "";
                                        }
                                    }
                                    MessageBox.Show(result.ErrorMessage);
                                }

                            }
                            else if (scanSN.FormResult == DialogResult.No)
                            {
                                lock (GlobalVars.deviceIPlist)
                                {
                                    if (GlobalVars.deviceIPlist.IndexOf(testip2) != -1)
                                    {
                                        GlobalVars.deviceIPlist.Remove(testip2);
                                        dotesting2 = false;
                                        testip2 = "";
                                    }
                                }
                            }

                        });
                        scanSN.Show(this);
                    }));
                }
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Same flow as InputMesSN1, applied to slot 3: dtGridView3, barCode3, testip3, dotesting3
        /// and doTestGrid3.
        /// </summary>
        private bool InputMesSN3()
        {
            if (Public.AppID == Public.AppID_JWS)
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        ScanMESSN scanSN = new ScanMESSN();
                        Point screenLocation = dtGridView3.PointToScreen(Point.Empty);
                        int x = screenLocation.X + (dtGridView3.Width - scanSN.Width) / 2;
                        int y = screenLocation.Y + (dtGridView3.Height - scanSN.Height) / 2;
                        scanSN.Location = new Point(x, y);
                        // An OK result starts slot 3 only after CheckRoutePassedByMes succeeds.
                        // Every other path that reaches the lock clears testip3 and dotesting3.
                        scanSN.SetCallback(async (string SNcode) =>
                        {
                            if (scanSN.FormResult == DialogResult.OK)
                            {
                                var result = await CheckRoutePassedByMes(SNcode, resCode);
                                if (result.Success)
                                {
                                    barCode3 = SNcode;
                                    doTestGrid3(testip3);
                                }
                                else
                                {
                                    lock (GlobalVars.deviceIPlist)
                                    {
                                        if (GlobalVars.deviceIPlist.IndexOf(testip3) != -1)
                                        {
                                            GlobalVars.deviceIPlist.Remove(testip3);
                                            dotesting3 = false;
                                            testip3 = "";
                                        }
                                    }
                                    MessageBox.Show(result.ErrorMessage);
                                }
                            }
                            else if (scanSN.FormResult == DialogResult.No)
                            {
                                lock (GlobalVars.deviceIPlist)
                                {
                                    if (GlobalVars.deviceIPlist.IndexOf(testip3) != -1)
                                    {
                                        GlobalVars.deviceIPlist.Remove(testip3);
                                        dotesting3 = false;
                                        testip3 = "";
                                    }
                                }
                            }

                        });
                        scanSN.Show(this);
                    }));
                }
                return true;
            }
            else
                return false;
        }







        /// <summary>
        /// Assigns an IP to the first idle slot, checking them in the order 1, 2, 3. For example,
        /// with slot 1 busy and slot 2 idle, the IP goes to slot 2. The busy flag is set before any
        /// dialog is queued, so the next message, handled under the same lockerCheck, sees the slot
        /// as taken. It returns false only when all three slots are busy.
        /// </summary>
        private bool checkWhichTestGrid(string ip)
        {
            if (!dotesting1)
            {
                dotesting1 = true;
                testip1 = ip;
                // Clears the previous device's barcode so that a test started without the scan
                // path does not carry an old code.
                barCode1 = "";
                // Starts the test directly only when the scan path does not apply. Otherwise the
                // dialog callback starts it.
                if (!InputMesSN1())
                {
                    doTestGrid1(testip1);
                }
                return true;
            }
            else if (!dotesting2)
            {
                // Slot 2 is reached only while slot 1 is busy. It follows the same steps: claim,
                // record the IP, clear the barcode, then scan or start.
                dotesting2 = true;
                testip2 = ip;
                barCode2 = "";
                if (!InputMesSN2())
                {
                    doTestGrid2(testip2);
                }
                return true;
            }
            else if (!dotesting3)
            {
                // Slot 3 is the last candidate and is used only when slots 1 and 2 are both busy.
                dotesting3 = true;
                testip3 = ip;
                barCode3 = "";
                if (!InputMesSN3())
                {
                    doTestGrid3(testip3);
                }
                return true;
            }
            else
            {
                // With no free slot, the IP is not stored in any slot field. The message box is
                // shown from the worker thread that still holds lockerCheck.
                Serilog.Log.Error("没有空位测试");
                MessageBox.Show("没有空位测试");
                return false;
            }
        }
        /// <summary>
        /// Entry point from IMessageReceiver for each device IP announcement. Messages are ignored
        /// until the window handle exists and GlobalVars.EntertestUI is set. The label update is
        /// queued to the UI thread. Slot assignment runs on the thread pool under lockerCheck, so
        /// concurrent announcements are assigned one at a time. The numbered log markers 1 to 3
        /// trace how far a message got.
        /// </summary>
        public async void ReceiveIPMessage(string ip)
        {
            if (IsHandleCreated && GlobalVars.EntertestUI)
            {
                Serilog.Log.Error("ReceiveIPMessage 收到机器消息1：" + ip);
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    Serilog.Log.Error("ReceiveIPMessage收到机器消息2：" + ip);
                    label1.Text = "正在扫描IP:" + ip;
                }));
                // Awaiting Task.Run keeps the caller's thread free. The lock serialises
                // checkWhichTestGrid across overlapping messages.
                await Task.Run(() =>
                {
                    lock (lockerCheck)
                    {
                        Serilog.Log.Error("ReceiveIPMessage 收到机器消息3：" + ip);
                        checkWhichTestGrid(ip);
                    }
                });
            }

        }

        public async void ReceiveMessage(string message, string fromip)
        {

        }


        private void ProductTestForm_Resize(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Timer-callback form of initVLC: it does the same setup, then disposes the timer passed
        /// as state so the setup is triggered once.
        /// </summary>
        private void initVLC(object o)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    // Core.Initialize loads the native VLC libraries and is skipped in the
                    // designer. The libVLC null check makes later calls leave the existing players
                    // in place.
                    if (!DesignMode)
                    {
                        LibVLCSharp.Shared.Core.Initialize();
                    }
                    if (libVLC == null)
                    {
                        libVLC = new LibVLC();
                        // Three players are bound to the three video views, one per slot.
                        mp = new MediaPlayer(libVLC); mp2 = new MediaPlayer(libVLC); mp3 = new MediaPlayer(libVLC);
                        videoView1.MediaPlayer = mp;
                        videoView2.MediaPlayer = mp2;
                        videoView3.MediaPlayer = mp3;

                        // A second set of three players is created on the same LibVLC instance.
                        // This code does not attach them to any view.
                        copymp = new MediaPlayer(libVLC); copymp2 = new MediaPlayer(libVLC); copymp3 = new MediaPlayer(libVLC);
                    }
                }));
            }
            (o as System.Threading.Timer).Dispose();
            o = null;
        }
        /// <summary>
        /// Parameterless form of initVLC, used by ProductTestForm_Shown. The work is queued to the
        /// UI thread, so the players and views are wired there even when this is called from a
        /// worker.
        /// </summary>
        private void initVLC()
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (!DesignMode)
                    {
                        LibVLCSharp.Shared.Core.Initialize();
                    }
                    if (libVLC == null)
                    {
                        libVLC = new LibVLC();
                        mp = new MediaPlayer(libVLC); mp2 = new MediaPlayer(libVLC); mp3 = new MediaPlayer(libVLC);
                        videoView1.MediaPlayer = mp;
                        videoView2.MediaPlayer = mp2;
                        videoView3.MediaPlayer = mp3;

                        copymp = new MediaPlayer(libVLC); copymp2 = new MediaPlayer(libVLC); copymp3 = new MediaPlayer(libVLC);
                    }
                }));
            }
        }
        /// <summary>
        /// Startup sequence on first show. Under Public.AppID_JWS the resource code must be known
        /// before any scan can be checked. It is then followed by the data bindings and, last, by
        /// the video player setup.
        /// </summary>
        private async void ProductTestForm_Shown(object sender, EventArgs e)
        {
            if (Public.AppID == Public.AppID_JWS)
            {
                //也就是工序代号
                var iniPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
                // Reads ResCode from the UserSettings section of config.ini next to the
                // executable, and mirrors it into the text box.
                resCode = GlobalVars.ReadIniValue(iniPath, "UserSettings", "ResCode");
                this.textBoxResCode.Text = resCode;
                if (this.textBoxResCode.Text == "")
                {
                    // An empty stored value prompts the operator. A non-empty answer is used at
                    // once and written back to config.ini, so the prompt does not reappear on the
                    // next start.
                    var inputResCode = Microsoft.VisualBasic.Interaction.InputBox("请先输入正确的岗位资源编号", "岗位资源编号", "");
                    if (!string.IsNullOrEmpty(inputResCode))
                    {
                        this.textBoxResCode.Text = inputResCode;
                        resCode = inputResCode;
                        GlobalVars.WriteIniValue(iniPath, "UserSettings", "ResCode", inputResCode);
                    }
                    else
                    {
                        // An empty answer shows a message that closes itself after 3000 ms, then
                        // closes the form.
                        AutoClosingMessageBox.Show("请输入正确的岗位资源编号", "提示", 3000);
                        this.Close();
                    }

                }

            }
            try
            {
                // BindData is awaited before BindOrder. If either throws, the remaining call is
                // skipped and the form closes after the error message.
                await BindData();
                await BindOrder();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"初始化数据失败: {ex.Message}");
                this.Close();
            }
            // initVLC only queues work to the UI thread, so this task finishes quickly. Exceptions
            // thrown while queuing are caught here and not reported.
            await Task.Run(() =>
            {
                try
                {
                    initVLC();
                }
                catch (Exception m)
                {
                }
            });
        }
        private void ProductTestForm_KeyDown(object sender, KeyEventArgs e)
        {
        }


        /// <summary>
        /// Logs grid data errors instead of letting DataGridView show its default error dialog.
        /// </summary>
        private void ipGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //处理异常
            Log.Error(e.Exception.ToString());
        }

        /// <summary>
        /// Row e.RowIndex maps to the same index in the grid's TestMethod 1 and 2 commands. Results
        /// are matched by command name, not by position.
        /// </summary>
        private void dtGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Formatting can be requested before the command list is loaded. In that case the cell
            // keeps its raw value.
            if (Cmdlist == null) return;
            if (dtGridView1.Columns[e.ColumnIndex].Name == "testvalue")
            {
                if (e.RowIndex >= 0)
                {
                    // Requires at least RowIndex+1 results even though the lookup below goes by
                    // name. For example, row 2 is filled only once three results exist.
                    if (this.listResultModel.Count != 0 && listResultModel.Count >= e.RowIndex + 1 && Cmdlist.Count > 0)
                    {
                        SolutionCmdModel cmdinfo = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList()[e.RowIndex];
                        var value1 = listResultModel.FirstOrDefault(t => t.Cmdname == cmdinfo.CmdName);
                        // The measured value (Cmdvalue) is shown. A command with no result yet
                        // shows as empty.
                        e.Value = value1 != null ? value1.Cmdvalue : "";
                    }
                }
            }

            else if (dtGridView1.Columns[e.ColumnIndex].Name == "testOK")
            {
                if (e.RowIndex >= 0)
                {
                    // This text is the default, used when there are no results or the bound value
                    // is null.
                    string str = "未开始...";
                    var value1 = e.Value;
                    if (this.listResultModel.Count != 0 && value1 != null)
                    {

                        // A cell whose bound value equals testAgainCmd is shown in red as in
                        // progress, ahead of any stored result.
                        if (e.Value != null && testAgainCmd == e.Value.ToString())
                        {
                            e.CellStyle.ForeColor = Color.Red;
                            e.Value = "正在测试";
                        }
                        else
                        {


                            SolutionCmdModel cmdinfo = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList()[e.RowIndex];
                            var valueInfo = listResultModel.FirstOrDefault(t => t.Cmdname == cmdinfo.CmdName);
                            // The result code in Value is read as 0 for fail, 1 for pass and -1
                            // for in progress. A missing result leaves the cell empty.
                            e.Value = valueInfo != null ? valueInfo.Value : "";
                            if (valueInfo != null && e.Value != null)
                            {
                                if (Convert.ToInt32(e.Value) == 0)
                                {
                                    str = "不通过";
                                }
                                else if (Convert.ToInt32(e.Value) == 1)
                                {
                                    str = "通过";
                                }
                                else if (Convert.ToInt32(e.Value) == -1)
                                {
                                    str = "正在测试";
                                }
                                // Only 1 turns green. Any other code is red. A code outside 0, 1
                                // and -1, for example 2, keeps the default text in red.
                                e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                                e.Value = str;
                            }
                        }
                    }
                    else
                    {
                        e.Value = str;
                    }
                }
            }

        }



        /// <summary>
        /// Same formatting as dtGridView1_CellFormatting, for slot 2's columns testvalue2 and
        /// testOK2 and its results in listResultModel2.
        /// </summary>
        private void dtGridView2_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (Cmdlist == null) return;
            if (dtGridView2.Columns[e.ColumnIndex].Name == "testvalue2")
            {
                if (e.RowIndex >= 0)
                {
                    if (this.listResultModel2.Count != 0 && listResultModel2.Count >= e.RowIndex + 1 && Cmdlist.Count > 0)
                    {
                        SolutionCmdModel cmdinfo = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList()[e.RowIndex];
                        var value1 = listResultModel2.FirstOrDefault(t => t.Cmdname == cmdinfo.CmdName);
                        e.Value = value1 != null ? value1.Cmdvalue : "";
                    }
                }
            }

            else if (dtGridView2.Columns[e.ColumnIndex].Name == "testOK2")
            {
                if (e.RowIndex >= 0)
                {
                    string str = "未开始...";
                    var value1 = e.Value;
                    if (this.listResultModel2.Count != 0 && value1 != null)
                    {

                        if (e.Value != null && testAgainCmd == e.Value.ToString())
                        {
                            e.CellStyle.ForeColor = Color.Red;
                            e.Value = "正在测试";
                        }
                        else
                        {


                            // Rows follow the same filtered command order as in slot 1. The result
                            // is matched by CmdName within listResultModel2.
                            SolutionCmdModel cmdinfo = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList()[e.RowIndex];
                            var valueInfo = listResultModel2.FirstOrDefault(t => t.Cmdname == cmdinfo.CmdName);
                            e.Value = valueInfo != null ? valueInfo.Value : "";
                            if (valueInfo != null && e.Value != null)
                            {
                                if (Convert.ToInt32(e.Value) == 0)
                                {
                                    str = "不通过";
                                }
                                else if (Convert.ToInt32(e.Value) == 1)
                                {
                                    str = "通过";
                                }
                                else if (Convert.ToInt32(e.Value) == -1)
                                {
                                    str = "正在测试";
                                }
                                e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                                e.Value = str;
                            }
                        }
                    }
                    else
                    {
                        e.Value = str;
                    }
                }
            }

        }


        /// <summary>
        /// Same formatting as dtGridView1_CellFormatting, for slot 3's columns testvalue3 and
        /// testOK3 and its results in listResultModel3.
        /// </summary>
        private void dtGridView3_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (Cmdlist == null) return;
            if (dtGridView3.Columns[e.ColumnIndex].Name == "testvalue3")
            {
                if (e.RowIndex >= 0)
                {
                    if (this.listResultModel3.Count != 0 && listResultModel3.Count >= e.RowIndex + 1 && Cmdlist.Count > 0)
                    {
                        SolutionCmdModel cmdinfo = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList()[e.RowIndex];
                        var value1 = listResultModel3.FirstOrDefault(t => t.Cmdname == cmdinfo.CmdName);
                        e.Value = value1 != null ? value1.Cmdvalue : "";
                    }
                }
            }

            else if (dtGridView3.Columns[e.ColumnIndex].Name == "testOK3")
            {
                if (e.RowIndex >= 0)
                {
                    string str = "未开始...";
                    var value1 = e.Value;
                    if (this.listResultModel3.Count != 0 && value1 != null)
                    {

                        if (e.Value != null && testAgainCmd == e.Value.ToString())
                        {
                            e.CellStyle.ForeColor = Color.Red;
                            e.Value = "正在测试";
                        }
                        else
                        {


                            // The result code is mapped exactly as in slot 1: 1 is green, and
                            // every other code is red.
                            SolutionCmdModel cmdinfo = Cmdlist.Where(t => t.TestMethod == 1 || t.TestMethod == 2).ToList()[e.RowIndex];
                            var valueInfo = listResultModel3.FirstOrDefault(t => t.Cmdname == cmdinfo.CmdName);
                            e.Value = valueInfo != null ? valueInfo.Value : "";
                            if (valueInfo != null && e.Value != null)
                            {
                                if (Convert.ToInt32(e.Value) == 0)
                                {
                                    str = "不通过";
                                }
                                else if (Convert.ToInt32(e.Value) == 1)
                                {
                                    str = "通过";
                                }
                                else if (Convert.ToInt32(e.Value) == -1)
                                {
                                    str = "正在测试";
                                }
                                e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                                e.Value = str;
                            }
                        }
                    }
                    else
                    {
                        e.Value = str;
                    }
                }
            }

        }





        /// <summary>
        /// Persists the resource code to config.ini and updates resCode. An empty text box is
        /// ignored, and the previous code stays in effect.
        /// </summary>
        private async void buttonSaveCode_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.textBoxResCode.Text))
            {
                var iniPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
                GlobalVars.WriteIniValue(iniPath, "UserSettings", "ResCode", this.textBoxResCode.Text);
                this.resCode = this.textBoxResCode.Text;
            }
        }


        /// <summary>
        /// 获取当前数据的测试结果，并且组装好可以提交的数据
        /// </summary>
        public (string labelName, string testResultCode, string realValue, string failed) GetTest1Result()
        {
            // Reads the grid through FormattedValue, so each cell passes through
            // dtGridView1_CellFormatting and yields the same text the operator sees.
            List<string> labelList = new List<string>();
            List<string> testResultCodeList = new List<string>();
            List<string> realValueList = new List<string>();
            List<string> failedList = new List<string>();

            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                // Rows whose raw testOK value is null are skipped entirely.
                if (row.Cells["testOK"].Value != null)
                {
                    string label = row.Cells["CmdName"].Value?.ToString() ?? "";
                    string testResultCode = row.Cells["testOK"].FormattedValue?.ToString() ?? "";
                    // Only the pass text maps to OK. Fail, in progress, not started and empty all
                    // map to NG.
                    if (testResultCode == "通过")
                    {
                        testResultCode = "OK";
                    }
                    else
                    {
                        testResultCode = "NG";
                    }
                    string realValue = row.Cells["testvalue"].FormattedValue?.ToString();
                    // An empty measured value becomes the literal "null" so that every entry in
                    // the value list has text.
                    realValue = realValue == null || realValue.Trim() == "" ? "null" : realValue;
                    // Label, code and value are added together, keeping the three pipe-joined
                    // lists aligned. A row with an empty label is left out of them but is still
                    // added to the failed list when NG.
                    if (!string.IsNullOrEmpty(label) && !string.IsNullOrEmpty(testResultCode))
                    {
                        labelList.Add(label);
                        testResultCodeList.Add(testResultCode);
                        realValueList.Add(realValue);
                    }
                    if (testResultCode == "NG")
                    {
                        failedList.Add(label);
                    }
                }
            }
            // Example: a row A that passed with "3.3" and a row B that failed with no value give
            // "A|B", "OK|NG", "3.3|null" and failed "B". The failed list is joined with commas,
            // not pipes.
            string labelName = string.Join("|", labelList);
            string testResultCode1 = string.Join("|", testResultCodeList);
            string realValue1 = string.Join("|", realValueList);
            string failed = string.Join(",", failedList);
            return (labelName, testResultCode1, realValue1, failed);
        }
        /// <summary>
        /// Same assembly as GetTest1Result, reading slot 2's columns CmdName2, testOK2 and
        /// testvalue2 from dtGridView2.
        /// </summary>
        public (string labelName, string testResultCode, string realValue, string failed) GetTest2Result()
        {
            List<string> labelList = new List<string>();
            List<string> testResultCodeList = new List<string>();
            List<string> realValueList = new List<string>();
            List<string> failedList = new List<string>();

            foreach (DataGridViewRow row in dtGridView2.Rows)
            {
                // Rows with a null raw testOK2 value are skipped, and every non-pass row counts as
                // NG.
                if (row.Cells["testOK2"].Value != null)
                {
                    string label = row.Cells["CmdName2"].Value?.ToString() ?? "";
                    string testResultCode = row.Cells["testOK2"].FormattedValue?.ToString() ?? "";
                    if (testResultCode == "通过")
                    {
                        testResultCode = "OK";
                    }
                    else
                    {
                        testResultCode = "NG";
                    }
                    string realValue = row.Cells["testvalue2"].FormattedValue?.ToString();
                    realValue = realValue == null || realValue.Trim() == "" ? "null" : realValue;
                    if (!string.IsNullOrEmpty(label) && !string.IsNullOrEmpty(testResultCode))
                    {
                        labelList.Add(label);
                        testResultCodeList.Add(testResultCode);
                        realValueList.Add(realValue);
                    }
                    if (testResultCode == "NG")
                    {
                        failedList.Add(label);
                    }
                }
            }

            string labelName = string.Join("|", labelList);
            string testResultCode1 = string.Join("|", testResultCodeList);
            string realValue1 = string.Join("|", realValueList);
            string failed = string.Join(",", failedList);
            return (labelName, testResultCode1, realValue1, failed);
        }

        /// <summary>
        /// Same assembly as GetTest1Result, reading slot 3's columns CmdName3, testOK3 and
        /// testvalue3 from dtGridView3.
        /// </summary>
        public (string labelName, string testResultCode, string realValue, string failed) GetTest3Result()
        {
            List<string> labelList = new List<string>();
            List<string> testResultCodeList = new List<string>();
            List<string> realValueList = new List<string>();
            List<string> failedList = new List<string>();

            foreach (DataGridViewRow row in dtGridView3.Rows)
            {
                if (row.Cells["testOK3"].Value != null)
                {
                    string label = row.Cells["CmdName3"].Value?.ToString() ?? "";
                    string testResultCode = row.Cells["testOK3"].FormattedValue?.ToString() ?? "";
                    if (testResultCode == "通过")
                    {
                        testResultCode = "OK";
                    }
                    else
                    {
                        testResultCode = "NG";
                    }
                    string realValue = row.Cells["testvalue3"].FormattedValue?.ToString();
                    realValue = realValue == null || realValue.Trim() == "" ? "null" : realValue;
                    // Empty labels are kept out of the three aligned lists, while NG rows still go
                    // into the comma-joined failed list.
                    if (!string.IsNullOrEmpty(label) && !string.IsNullOrEmpty(testResultCode))
                    {
                        labelList.Add(label);
                        testResultCodeList.Add(testResultCode);
                        realValueList.Add(realValue);
                    }
                    if (testResultCode == "NG")
                    {
                        failedList.Add(label);
                    }
                }
            }

            string labelName = string.Join("|", labelList);
            string testResultCode1 = string.Join("|", testResultCodeList);
            string realValue1 = string.Join("|", realValueList);
            string failed = string.Join(",", failedList);
            return (labelName, testResultCode1, realValue1, failed);
        }

    }
}
