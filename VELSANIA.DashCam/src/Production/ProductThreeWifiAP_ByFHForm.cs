using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QRCoder;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Entities;
using Microsoft.Extensions.Http;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Speech.Synthesis;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Extensions.DependencyInjection;

using Action = System.Action;
using Application = System.Windows.Forms.Application;
using Task = System.Threading.Tasks.Task;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByFHForm : Form, IMessageReceiver
    {

        #region 一号表格机器手动返回结果
        private async void ManualTestGrid1Next(string DeviceIP)
        {
            // The first pass looks only at manual rows (testMethod "2") and picks the one to run
            // next. Returning from inside the loop means at most one manual step is started per
            // call, and each call scans again from the first row.
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                // Value.ToString() needs a non-null testMethod value on every row, otherwise a
                // NullReferenceException ends the method.
                if (row.Cells["testMethod"].Value.ToString() == "2")
                {
                    // FormattedValue is the displayed text, so the checks below compare against
                    // the result string shown in the grid.
                    object cellValue = ((DataGridViewCell)row.Cells["testOK"]).FormattedValue;
                    if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                    {
                        // A non-pass result is retried only when the row's 序号 is beyond
                        // CurrentTestOrderSort1. For example, with CurrentTestOrderSort1 = 4, a
                        // failed row numbered 5 is selected again, while a failed row numbered 3
                        // is passed over through continue.
                        if (cellValue.ToString() != "通过")
                        {
                            //跳过的不选中
                            if (CurrentTestOrderSort1 < Convert.ToInt32(row.Cells["序号"].Value.ToString()))
                            {
                                row.Selected = true;
                                this.dtGridView1.CurrentCell = row.Cells[1];
                                // Starts the row's manual step by calling the grid's click handler
                                // as though column 3 had been clicked. The row index is read back
                                // from the selection just made.
                                this.dtManual_CellContentClick(this.dtGridView1, new DataGridViewCellEventArgs(3, this.dtGridView1.SelectedCells[1].RowIndex));
                                return;
                            }
                            continue;
                        }
                    }
                    else
                    {
                        // A manual row with no result yet is always run next, whatever its order
                        // number.
                        row.Selected = true;
                        dtGridView1.CurrentCell = row.Cells[1];
                        this.dtManual_CellContentClick(this.dtGridView1, new DataGridViewCellEventArgs(3, this.dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            // The second pass grades the whole grid. A value of 1 means every row shows 通过, 0
            // means every row has a result but at least one differs, and -1 means some row is
            // still blank, in which case nothing else happens. For example, 通过, 失败, 通过 gives 0,
            // while 通过 followed by an empty cell gives -1.
            int oOk = 1;
            foreach (DataGridViewRow row in dtGridView1.Rows)
            {
                object cellValue = ((DataGridViewCell)row.Cells["testOK"]).FormattedValue;
                if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                {
                    if (cellValue.ToString() != "通过")
                    {
                        oOk = 0;
                    }
                }
                else
                {
                    // The break keeps -1 from being overwritten by a later row, so a grid that is
                    // not finished is never reported.
                    oOk = -1;
                    break;
                }
            }
            if (oOk == 1)
            {

                // BeginInvoke throws when the form has no window handle, hence the check. The call
                // queues the video stop on the UI thread and does not wait for it.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        this.stopRTSPVide1();
                    }));
                }
                //最后出结果

                List<SolutionCmdModel> cmdkillwifilists = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                // Only the first TestMethod 3 entry is used. When there is none, no closing
                // command is sent, but the result is still submitted.
                if (cmdkillwifilists.Count > 0)
                {
                    var cmdkillwifimodel = cmdkillwifilists[0];
                    if ((cmdkillwifimodel != null))
                    {
                        var httpip = "http://" + DeviceIP;
                        // On a pass the entry's SendCmd is sent. Text with semicolons, such as
                        // "a;b;c", is split into three commands sent one after another.
                        if (cmdkillwifimodel.SendCmd.Contains(";"))
                        {
                            string[] cmdlists = cmdkillwifimodel.SendCmd.Split(";");
                            for (int i = 0; i < cmdlists.Count(); i++)
                            {
                                // Each Task.Run is awaited before i advances, so the lambda reads
                                // the intended index and the commands are issued in order.
                                await Task.Run(async () =>
                                {
                                    AutoTestCMD(httpip, cmdlists[i], "", "", "");
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, cmdkillwifimodel.SendCmd, "", "", "");
                        }
                    }
                }

                // Both labels must hold integer text. A parse failure here ends the method before
                // the slot fields are reset.
                var orderId = Convert.ToInt32(this.lblOrderId.Text);
                var devicemode = Convert.ToInt32(this.lblDeviceMode.Text);
                // The last argument is the grid number, and grids 2 and 3 pass 2 and 3. The result
                // is submitted before deviceId1 is cleared, so the call still sees it.
                await SubmitLocalTestResult(orderId, devicemode, deviceId1, 1);
                // Clearing the device id, IP, SSID and dotesting1 frees slot 1 for the next
                // device.
                deviceId1 = "";
                testip1 = "";
                testSSID1 = "";
                dotesting1 = false;

                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        TipMessage tip1 = new TipMessage("表格1机器测试通过!", "成功", 3000, this.dtGridView1.Width / 2, this.dtGridView1.Height / 2);
                        // The tip is placed from the grid's top-left corner converted to form
                        // coordinates, shifted 30 px left and one tip height down. For example, a
                        // corner at client (200, 100) with a 40 px tall tip puts the tip at (170,
                        // 140).
                        Point LoginPoint = this.dtGridView1.PointToScreen(Point.Empty);
                        Point FormPoint = this.PointToClient(LoginPoint);
                        tip1.Location = new Point(FormPoint.X - 30, FormPoint.Y + tip1.Size.Height);
                        tip1.Show(this);
                    }));
                }

            }
            else if (oOk == 0)
            {

                // The failure branch runs the same stop, send, submit and reset steps as the pass
                // branch. Only the command field and the tip text differ.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        this.stopRTSPVide1();
                    }));
                }

                //最后出结果
                //执行后续
                List<SolutionCmdModel> cmdkillwifilists = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (cmdkillwifilists.Count > 0)
                {
                    var cmdkillwifimodel = cmdkillwifilists[0];
                    if ((cmdkillwifimodel != null))
                    {
                        var httpip = "http://" + DeviceIP;
                        // After a failure, ListenKey rather than SendCmd holds the command text,
                        // and it is split on semicolons in the same way.
                        if (cmdkillwifimodel.ListenKey.Contains(";"))
                        {
                            string[] cmdlist = cmdkillwifimodel.ListenKey.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    AutoTestCMD(httpip, cmdlist[i], "", "", "");
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, cmdkillwifimodel.ListenKey, "", "", "");
                        }

                    }
                }

                var orderId = Convert.ToInt32(this.lblOrderId.Text);
                var devicemode = Convert.ToInt32(this.lblDeviceMode.Text);
                await SubmitLocalTestResult(orderId, devicemode, deviceId1, 1);
                deviceId1 = "";
                testip1 = "";
                testSSID1 = "";
                dotesting1 = false;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        TipMessage tip1 = new TipMessage("表格1机器测试失败!", "失败", 3000, this.dtGridView1.Width / 2, this.dtGridView1.Height / 2);
                        Point LoginPoint = this.dtGridView1.PointToScreen(Point.Empty);
                        Point FormPoint = this.PointToClient(LoginPoint);
                        tip1.Location = new Point(FormPoint.X - 30, FormPoint.Y + tip1.Size.Height);
                        tip1.Show(this);
                    }));
                }
            }
        }
        #endregion


        #region 二号表格机器手动返回结果

        /// <summary>
        /// Same flow as ManualTestGrid1Next for slot 2, using the columns testMethod2, testOK2 and
        /// 序号2 and the order position CurrentTestOrderSort2.
        /// </summary>
        private async void ManualTestGrid2Next(string DeviceIP)
        {
            foreach (DataGridViewRow row in dtGridView2.Rows)
            {
                if (row.Cells["testMethod2"].Value.ToString() == "2")
                {
                    object cellValue = ((DataGridViewCell)row.Cells["testOK2"]).FormattedValue;
                    if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                    {
                        if (cellValue.ToString() != "通过")
                        {
                            //跳过的不选中
                            if (CurrentTestOrderSort2 < Convert.ToInt32(row.Cells["序号2"].Value.ToString()))
                            {
                                row.Selected = true;
                                this.dtGridView2.CurrentCell = row.Cells[1];
                                // Opens the row's manual step through dtManual2_CellContentClick
                                // with column 3 and the selected row's index, then stops scanning.
                                this.dtManual2_CellContentClick(this.dtGridView2, new DataGridViewCellEventArgs(3, this.dtGridView2.SelectedCells[1].RowIndex));
                                return;
                            }
                            continue;
                        }
                    }
                    else
                    {
                        row.Selected = true;
                        dtGridView2.CurrentCell = row.Cells[1];
                        this.dtManual2_CellContentClick(this.dtGridView2, new DataGridViewCellEventArgs(3, this.dtGridView2.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            // Grades grid 2 into 1, 0 or -1 exactly as grid 1 does. A blank testOK2 anywhere
            // leaves the slot untouched.
            int oOk = 1;
            foreach (DataGridViewRow row in dtGridView2.Rows)
            {
                object cellValue = ((DataGridViewCell)row.Cells["testOK2"]).FormattedValue;
                if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                {
                    if (cellValue.ToString() != "通过")
                    {
                        oOk = 0;
                    }
                }
                else
                {
                    oOk = -1;
                    break;
                }
            }
            if (oOk == 1)
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        this.stopRTSPVide2();
                    }));
                }
                //最后出结果

                List<SolutionCmdModel> cmdkillwifilists = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (cmdkillwifilists.Count > 0)
                {
                    var cmdkillwifimodel = cmdkillwifilists[0];
                    if ((cmdkillwifimodel != null))
                    {
                        var httpip = "http://" + DeviceIP;
                        // On a pass the SendCmd parts are issued in sequence, each awaited before
                        // the next starts.
                        if (cmdkillwifimodel.SendCmd.Contains(";"))
                        {
                            string[] cmdlists = cmdkillwifimodel.SendCmd.Split(";");
                            for (int i = 0; i < cmdlists.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    AutoTestCMD(httpip, cmdlists[i], "", "", "");
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, cmdkillwifimodel.SendCmd, "", "", "");
                        }
                    }

                }
                var orderId = Convert.ToInt32(this.lblOrderId.Text);
                var devicemode = Convert.ToInt32(this.lblDeviceMode.Text);
                // Submitted with grid number 2. Afterwards only deviceId2, testip2 and dotesting2
                // are reset.
                await SubmitLocalTestResult(orderId, devicemode, deviceId2, 2);
                deviceId2 = "";
                testip2 = "";
                dotesting2 = false;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        // The x argument here adds dtGridView2.Location.X to half the grid's
                        // width, whereas grid 1 passes half the width alone.
                        TipMessage tip2 = new TipMessage("表格2机器测试通过!", "成功", 3000, this.dtGridView2.Location.X + this.dtGridView2.Width / 2, this.dtGridView2.Height / 2);
                        Point LoginPoint = this.dtGridView2.PointToScreen(Point.Empty);
                        Point FormPoint = this.PointToClient(LoginPoint);
                        tip2.Location = new Point(FormPoint.X - 30, FormPoint.Y + tip2.Size.Height);
                        tip2.Show(this);
                    }));
                }

            }
            else if (oOk == 0)
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        this.stopRTSPVide2();
                    }));
                }
                //最后出结果
                //执行后续
                List<SolutionCmdModel> cmdkillwifilists = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (cmdkillwifilists.Count > 0)
                {
                    var cmdkillwifimodel = cmdkillwifilists[0];
                    if ((cmdkillwifimodel != null))
                    {
                        var httpip = "http://" + DeviceIP;
                        // After a failure the ListenKey string is sent, split on semicolons like
                        // SendCmd.
                        if (cmdkillwifimodel.ListenKey.Contains(";"))
                        {
                            string[] cmdlist = cmdkillwifimodel.ListenKey.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    AutoTestCMD(httpip, cmdlist[i], "", "", "");
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, cmdkillwifimodel.ListenKey, "", "", "");
                        }

                    }
                }
                var orderId = Convert.ToInt32(this.lblOrderId.Text);
                var devicemode = Convert.ToInt32(this.lblDeviceMode.Text);
                // deviceId2 is passed here before it is cleared below.
                await SubmitLocalTestResult(orderId, devicemode, deviceId2, 2);
                deviceId2 = "";
                testip2 = "";
                dotesting2 = false;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        TipMessage tip2 = new TipMessage("表格2机器测试失败!", "失败", 3000, this.dtGridView2.Location.X + this.dtGridView2.Width / 2, this.dtGridView2.Height / 2);
                        Point LoginPoint = this.dtGridView2.PointToScreen(Point.Empty);
                        Point FormPoint = this.PointToClient(LoginPoint);
                        tip2.Location = new Point(FormPoint.X - 30, FormPoint.Y + tip2.Size.Height);
                        tip2.Show(this);
                    }));
                }
            }
        }
        #endregion

        #region 三号表格机器手动返回结果

        /// <summary>
        /// Slot 3 counterpart, driven by testMethod3, testOK3, 序号3, CurrentTestOrderSort3 and
        /// dtManual3_CellContentClick.
        /// </summary>
        private async void ManualTestGrid3Next(string DeviceIP)
        {
            foreach (DataGridViewRow row in dtGridView3.Rows)
            {
                if (row.Cells["testMethod3"].Value.ToString() == "2")
                {
                    object cellValue = ((DataGridViewCell)row.Cells["testOK3"]).FormattedValue;
                    if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                    {
                        if (cellValue.ToString() != "通过")
                        {
                            //跳过的不选中
                            if (CurrentTestOrderSort3 < Convert.ToInt32(row.Cells["序号3"].Value.ToString()))
                            {
                                row.Selected = true;
                                this.dtGridView3.CurrentCell = row.Cells[1];
                                // Only one manual row is started per call, and the next call scans
                                // grid 3 again from the top.
                                this.dtManual3_CellContentClick(this.dtGridView3, new DataGridViewCellEventArgs(3, this.dtGridView3.SelectedCells[1].RowIndex));
                                return;
                            }
                            continue;
                        }
                    }
                    else
                    {
                        row.Selected = true;
                        this.dtGridView3.CurrentCell = row.Cells[1];
                        this.dtManual3_CellContentClick(this.dtGridView3, new DataGridViewCellEventArgs(3, this.dtGridView3.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            // Tallies grid 3. A blank testOK3 anywhere sets -1, and the method ends without
            // submitting.
            int oOk = 1;
            foreach (DataGridViewRow row in dtGridView3.Rows)
            {
                object cellValue = ((DataGridViewCell)row.Cells["testOK3"]).FormattedValue;
                if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                {
                    if (cellValue.ToString() != "通过")
                    {
                        oOk = 0;
                    }
                }
                else
                {
                    oOk = -1;
                    break;
                }
            }
            if (oOk == 1)
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        this.stopRTSPVide3();
                    }));
                }
                //最后出结果

                List<SolutionCmdModel> cmdkillwifilists = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (cmdkillwifilists.Count > 0)
                {
                    var cmdkillwifimodel = cmdkillwifilists[0];
                    if ((cmdkillwifimodel != null))
                    {
                        var httpip = "http://" + DeviceIP;
                        // SendCmd parts go out one at a time, and each await completes before the
                        // loop index moves on.
                        if (cmdkillwifimodel.SendCmd.Contains(";"))
                        {
                            string[] cmdlists = cmdkillwifimodel.SendCmd.Split(";");
                            for (int i = 0; i < cmdlists.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    AutoTestCMD(httpip, cmdlists[i], "", "", "");
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, cmdkillwifimodel.SendCmd, "", "", "");
                        }
                    }
                }

                var orderId = Convert.ToInt32(this.lblOrderId.Text);
                var devicemode = Convert.ToInt32(this.lblDeviceMode.Text);
                // Grid number 3 and deviceId3 identify the slot in the submission.
                await SubmitLocalTestResult(orderId, devicemode, deviceId3, 3);
                deviceId3 = "";
                testip3 = "";
                dotesting3 = false;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        // As with grid 2, the x argument is offset by the grid's Location.X.
                        TipMessage tip3 = new TipMessage("表格3机器测试通过!", "成功", 3000, this.dtGridView3.Location.X + this.dtGridView3.Width / 2, this.dtGridView3.Height / 2);
                        Point LoginPoint = this.dtGridView3.PointToScreen(Point.Empty);
                        Point FormPoint = this.PointToClient(LoginPoint);
                        tip3.Location = new Point(FormPoint.X - 30, FormPoint.Y + tip3.Size.Height);
                        tip3.Show(this);
                    }));
                }

            }
            else if (oOk == 0)
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        this.stopRTSPVide3();
                    }));
                }
                //最后出结果
                //执行后续
                List<SolutionCmdModel> cmdkillwifilists = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (cmdkillwifilists.Count > 0)
                {
                    var cmdkillwifimodel = cmdkillwifilists[0];
                    if ((cmdkillwifimodel != null))
                    {
                        var httpip = "http://" + DeviceIP;
                        // The failure path sends ListenKey commands instead of SendCmd.
                        if (cmdkillwifimodel.ListenKey.Contains(";"))
                        {
                            string[] cmdlist = cmdkillwifimodel.ListenKey.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    AutoTestCMD(httpip, cmdlist[i], "", "", "");
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, cmdkillwifimodel.ListenKey, "", "", "");
                        }
                    }
                }

                var orderId = Convert.ToInt32(this.lblOrderId.Text);
                var devicemode = Convert.ToInt32(this.lblDeviceMode.Text);
                // After submitting, deviceId3, testip3 and dotesting3 are reset so slot 3 can take
                // another device.
                await SubmitLocalTestResult(orderId, devicemode, deviceId3, 3);
                deviceId3 = "";
                testip3 = "";
                dotesting3 = false;
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        TipMessage tip3 = new TipMessage("表格3机器测试失败!", "失败", 3000, this.dtGridView3.Location.X + this.dtGridView3.Width / 2, this.dtGridView3.Height / 2);
                        Point LoginPoint = this.dtGridView3.PointToScreen(Point.Empty);
                        Point FormPoint = this.PointToClient(LoginPoint);
                        tip3.Location = new Point(FormPoint.X - 30, FormPoint.Y + tip3.Size.Height);
                        tip3.Show(this);
                    }));
                }
            }
        }
        #endregion

        #region 更新检测状态
        /// <summary>
        /// Splits one grid's results into auto rows (TestMode "1") and all other rows. Each flag
        /// starts at 1 and drops to 0 on any blank or non-通过 cell. For example, two auto rows
        /// showing 通过 and one blank manual row give AutoTested 1, ManualTested 0 and Tested 0. A
        /// gridindex outside 1 to 3 reads no rows, so both flags stay 1.
        /// </summary>
        private void SumTestOK(LocalDevice device, int gridindex)
        {
            int aTestOk = 1;
            int mTestOk = 1;
            try
            {
                if (gridindex == 1)
                {
                    foreach (DataGridViewRow row in dtGridView1.Rows)
                    {
                        object cellValue = ((DataGridViewCell)row.Cells["testOK"]).FormattedValue;
                        //1为自动，0为手动
                        if (row.Cells["TestMode1"].FormattedValue.ToString() == "1")
                        {
                            if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                            {
                                if (cellValue.ToString() != "通过")
                                {
                                    aTestOk = 0;
                                }

                            }
                            else
                            {
                                // Here a blank cell simply fails its group and does not stop the
                                // scan, unlike the grading in the ManualTestGridNNext methods.
                                aTestOk = 0;
                            }
                        }
                        else
                        {
                            if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                            {
                                if (cellValue.ToString() != "通过")
                                {
                                    mTestOk = 0;
                                }

                            }
                            else
                            {
                                mTestOk = 0;
                            }
                        }
                    }
                }
                else if (gridindex == 2)
                {
                    foreach (DataGridViewRow row in dtGridView2.Rows)
                    {
                        object cellValue = ((DataGridViewCell)row.Cells["testOK2"]).FormattedValue;
                        if (row.Cells["TestMode2"].FormattedValue.ToString() == "1")
                        {
                            if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                            {
                                if (cellValue.ToString() != "通过")
                                {
                                    aTestOk = 0;
                                }

                            }
                            else
                            {
                                aTestOk = 0;
                            }
                        }
                        else
                        {
                            if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                            {
                                if (cellValue.ToString() != "通过")
                                {
                                    mTestOk = 0;
                                }

                            }
                            else
                            {
                                mTestOk = 0;
                            }
                        }
                    }
                }
                else if (gridindex == 3)
                {
                    foreach (DataGridViewRow row in dtGridView3.Rows)
                    {
                        object cellValue = ((DataGridViewCell)row.Cells["testOK3"]).FormattedValue;
                        if (row.Cells["TestMode3"].FormattedValue.ToString() == "1")
                        {
                            if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                            {
                                if (cellValue.ToString() != "通过")
                                {
                                    aTestOk = 0;
                                }

                            }
                            else
                            {
                                aTestOk = 0;
                            }
                        }
                        else
                        {
                            if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()))
                            {
                                if (cellValue.ToString() != "通过")
                                {
                                    mTestOk = 0;
                                }

                            }
                            else
                            {
                                mTestOk = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A scan error is logged and shown, but the method still goes on to save whatever
                // flags were reached before the error.
                Log.Error(ex.Message);
                MessageBox.Show("SumTestOK1:" + ex.Message.ToString());
            }
            try
            {
                // Tested becomes 1 only when both groups passed, and 0 otherwise.
                device.AutoTested = aTestOk;
                device.ManualTested = mTestOk;
                if (aTestOk == 1 && mTestOk == 1)
                {
                    device.Tested = 1;
                }
                else
                {
                    device.Tested = 0;
                }
                // Saves with the order id from lblOrderId and the device's IP, ID and bar number.
                // A non-numeric label ends up in the catch below.
                SaveLocalDeviceResult(Convert.ToInt32(this.lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo, device.Tested, device.AutoTested, device.ManualTested);
            }
            catch (Exception ex)
            {
                MessageBox.Show("SumTestOK2:" + ex.Message.ToString());
                Log.Error(ex.Message);
            }
        }
        #endregion

        private void btnAdd_Click(object sender, EventArgs e)
        {
            //经业务需求，暂时屏蔽该功能
            return;
        }

        /// <summary>
        /// Returns the identifier found in the reply to a GET on httpcmd. It returns an empty
        /// string for a null command or key, a reply without the key, an ifetchType matching no
        /// case, or any error. GetResponse runs synchronously and blocks the calling thread even
        /// though the method is declared async.
        /// </summary>
        private async Task<string> GetDeviceIDAsync(IHttpClientFactory httpClientFactory, string httpcmd)
        {
            if (httpcmd == null || QueryDeviceIDKey == null)
            {
                return "";
            }
            try
            {
                var httpRequest = (HttpWebRequest)WebRequest.Create(httpcmd);
                httpRequest.Method = "GET";
                httpRequest.KeepAlive = false;
                // Timeout is in milliseconds, so GetResponse gives up after 10 seconds and the
                // outer catch returns "".
                httpRequest.Timeout = 10000;

                // HTTP/1.0 with keep-alive turned off asks the device to close the connection
                // after each reply.
                httpRequest.ProtocolVersion = System.Net.HttpVersion.Version10;//必须根据实际情况设置
                using HttpWebResponse response = (HttpWebResponse)httpRequest.GetResponse();
                using Stream rsps = response.GetResponseStream();
                using StreamReader reader = new StreamReader(rsps);
                // Reads the whole body as one string before any key search or parsing.
                string mcontent = reader.ReadToEnd();
                if (mcontent != null)
                {
                    // Both key and body are upper-cased so the presence check ignores case. The
                    // parsers below still work on the original text.
                    string keyword = QueryDeviceIDKey.ToUpper();
                    string mcontents = mcontent.ToUpper();
                    if (mcontents.Contains(keyword))
                    {
                        try
                        {
                            // ifetchType selects the reply format. A value matching none of the
                            // three branches falls through to return "".
                            if (ifetchType == Convert.ToInt32(FetchType.DashCam))
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.LoadXml(mcontent);
                                // Tries the key as given and then upper-cased under the Function
                                // root. For example, a key of "Id" checks Function/Id and then
                                // Function/ID.
                                var xpath1 = "Function/" + QueryDeviceIDKey;
                                XmlNode newRoot1 = doc.SelectSingleNode(xpath1);
                                if (newRoot1 != null)
                                {
                                    return newRoot1.InnerText.ToString();
                                }
                                var xpath2 = "Function/" + QueryDeviceIDKey.ToUpper();
                                XmlNode newRoot2 = doc.SelectSingleNode(xpath2);
                                if (newRoot2 != null)
                                {
                                    return newRoot2.InnerText.ToString();
                                }
                            }
                            else if (ifetchType == Convert.ToInt32(FetchType.Telvorio))
                            {
                                // Returns the trimmed text after the first "=" on the first line
                                // whose upper-cased form contains the key. For example, "KEY =
                                // ab12" yields "ab12", and "a=b=c" yields only "b". A matching
                                // line without "=" throws, which the catch turns into "".
                                string[] contentts = mcontent.Split("\n");
                                foreach (string cont in contentts)
                                {
                                    if (cont.ToUpper().Contains(keyword))
                                    {
                                        return cont.Split("=")[1].Trim();
                                    }
                                }
                            }
                            else if (ifetchType == Convert.ToInt32(FetchType.Zalvatro))
                            {
                                // Expects a JSON object whose info property is returned as text,
                                // whatever its JSON type.
                                var jsonObj = (JObject)JsonConvert.DeserializeObject(mcontent);
                                if (jsonObj.ContainsKey("info"))
                                {
                                    return jsonObj["info"].ToString();
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            // Parse failures are logged and end in the return "" just below.
                            Log.Error(ex.Message);
                        }
                        return "";
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                // Connection failures, timeouts and HTTP error statuses, which GetResponse raises
                // as WebException, are logged together with the request URL.
                Log.Error(httpcmd + ":" + ex.Message);
                return "";
            }
        }
    }
}
