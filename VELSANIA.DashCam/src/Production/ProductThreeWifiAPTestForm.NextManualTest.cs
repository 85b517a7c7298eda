/*
 * Moves each of three device test grids on after a manual check, decides when a device has
 * finished, reports the outcome and resets that grid's state, and also reads a device ID over
 * HTTP. ManualTestGrid1Next, 2Next and 3Next run one flow over dtGridView1, 2 and 3. Each either
 * reopens the next manual row that still needs an operator or, once every row holds a result,
 * stops that grid's video, sends the device its pass or fail commands, submits the result and
 * clears the per-grid device fields. SumTestOK folds a grid's result column into auto, manual and
 * overall flags on a LocalDevice and saves them. GetDeviceIDAsync makes a blocking GET and pulls
 * an ID out of XML, key=value text or JSON, chosen by ifetchType.
 */
using VELSANIA.DashCam.Comm;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using DirectShowLib;
using LibVLCSharp.Shared;
using Microsoft.Extensions.DependencyInjection;
using VELSANIA.DashCam.Core.Models;
using Serilog;
using SimpleWifi;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAPTestForm : Form,IMessageReceiver
    {
        #region 自动化操作
        /// <summary>
        /// Works in two phases for grid 1: first it hands control to the click handler for the next
        /// manual row still waiting, and only when none is waiting does it tally the grid and
        /// report. Being async void, it cannot be awaited by its caller.
        /// </summary>
        private async void ManualTestGrid1Next(string DeviceIP)
        {
            //人工待测试的项目,跳过后续所有行手动项未测试的行
            foreach (DataGridViewRow current in dtGridView1.Rows)
            {
                // Only rows whose testMethod cell reads "2" are treated as manual here;
                // Value.ToString() throws if that cell has no value.
                if (current.Cells["testMethod"].Value.ToString() == "2" )
                {
                    // FormattedValue is the text shown in the result cell, so null or an empty
                    // string means the row has no result yet.
                    object formattedValue = current.Cells["testOK"].FormattedValue;
                    if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                    {
                        // A row that has a result is skipped when it passed, or when its 序号 number
                        // is at or below CurrentTestOrderSort1. Example: with
                        // CurrentTestOrderSort1 = 4, a failed row numbered 3 is skipped, while a
                        // failed row numbered 6 is reopened.
                        if ((formattedValue.ToString() == "通过")|| this.CurrentTestOrderSort1 >= Convert.ToInt32(current.Cells["序号"].Value.ToString()))
                        {         
                            continue;
                        }
                        // Selecting the row and making its second cell current mirrors an operator
                        // click before the handler is called. The row index given to the handler
                        // is read back from that selection. Returning skips the tally below while
                        // a manual row is still open.
                        current.Selected = true;
                        dtGridView1.CurrentCell = current.Cells[1];
                        this.dtManual_CellContentClick(dtGridView1, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                    else
                    {
                        // A manual row with no result is opened at once, whatever its order
                        // number.
                        current.Selected = true;
                        dtGridView1.CurrentCell = current.Cells[1];
                        this.dtManual_CellContentClick(dtGridView1, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView1.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            //所有人为检测项目都通过
            int testresult = 1;
            // Tallies every row, automatic and manual alike. The result starts at 1, drops to 0 on
            // any result other than 通过, and becomes -1 and stops at the first row with no result.
            // Example: rows reading 通过, a failure, then an empty cell end at -1, so the empty row
            // outweighs the earlier failure. A -1 matches neither branch below, and the method
            // ends without reporting.
            foreach (object row in dtGridView1.Rows)
            {
                object formattedValue = ((DataGridViewRow)row).Cells["testOK"].FormattedValue;
                if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                {
                    if (formattedValue.ToString() != "通过")
                    {
                        testresult = 0;
                    }
                }
                else
                {
                    testresult = -1;
                    break;
                }
            }
            
            // Every row reads 通过: the device passed.
            if (testresult == 1)//所有项目测试完成
            {
                // BeginInvoke queues the video stop on the UI thread without waiting for it. The
                // IsHandleCreated check is needed because BeginInvoke requires a window handle.
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide1(); })); }
                // Only the first command model with TestMethod 3 is used. If there is none, no
                // command is sent, but the result is still submitted below. The pass branch sends
                // its SendCmd text, and the failure branch sends ListenKey instead.
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        // Only the scheme is added, so any port DeviceIP needs must already be
                        // part of it.
                        var httpip = "http://" + DeviceIP;
                        if (model.SendCmd.Contains(";"))
                        {
                            var cmdlist = model.SendCmd.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                // Each request is awaited before i advances, so the lambda's
                                // captured loop variable still holds this iteration's index. Every
                                // request gets its own HttpClient with a 10 second timeout. Any
                                // failure, including a timeout, is swallowed so the remaining
                                // commands and the submission still run, and the response body is
                                // never read.
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            // Called without await, so submission follows as soon as AutoTestCMD
                            // returns.
                            AutoTestCMD(httpip, model.SendCmd, "", "", "");
                        }
                    }
                }
                // Order ID and device mode are parsed from label text. Convert.ToInt32 throws on
                // non-numeric text, which ends the method before the grid fields below are
                // cleared. The last argument of the submit call is the grid number, matching 2 and
                // 3 in the sibling methods.
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                await SubmitLocalTestResult(orderID, itype, deviceId1, 1);
                
                // Clearing the device ID, IP, SSID and the dotesting1 flag only after the
                // submission has completed frees grid 1 for the next device. Clearing them earlier
                // would hand the submit an empty device ID.
                deviceId1 = "";
                testip1 = "";
                testSSID1 = "";
                dotesting1 = false;
                // The tip is created inside the UI-thread delegate because controls must be built
                // and shown on that thread. Its position is the grid's top-left corner, converted
                // from screen to form client coordinates, then moved 30 pixels left and down by
                // the tip's own height. Example: a grid at client (200, 100) with an 80-pixel-high
                // tip gives (170, 180).
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate ()
                {
                    TipMessage tipMsgBox1 = new TipMessage("表格1机器测试通过!", "成功", 3000, dtGridView1.Width / 2, dtGridView1.Height / 2);
                    Point screenLocation = dtGridView1.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox1.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox1.Size.Height);
                    tipMsgBox1.Show(this);
                })); }
            }
            else if(testresult == 0)//测试失败
            {
                // Reached when there are no empty rows and at least one result other than 通过. The
                // steps match the pass branch, except that the commands come from ListenKey.
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide1(); })); }
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        var httpip = "http://" + DeviceIP;
                        // ListenKey is split on ";" and sent path by path exactly as SendCmd is on
                        // success.
                        if (model.ListenKey.Contains(";"))
                        {
                            var cmdlist = model.ListenKey.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, model.ListenKey, "", "", "");
                        }
                    }
                }
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                // A failed device is also submitted and its grid freed, so the station can take
                // the next device either way.
                await SubmitLocalTestResult(orderID, itype, deviceId1, 1);
                
                deviceId1 = "";
                testip1 = "";
                testSSID1 = "";
                dotesting1 = false;
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate ()
                {
                    // Same placement as the pass tip, with failure text.
                    TipMessage tipMsgBox1 = new TipMessage("表格1机器测试失败!", "失败", 3000, dtGridView1.Width / 2, dtGridView1.Height / 2);
                    Point screenLocation = dtGridView1.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox1.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox1.Size.Height);
                    tipMsgBox1.Show(this);
                })); }
            }
            
        }
        /// <summary>
        /// Grid 2's copy of the flow. It uses testMethod2, testOK2, 序号2, CurrentTestOrderSort2 and
        /// dtManual2_CellContentClick, and its reset clears deviceId2, testip2 and dotesting2.
        /// </summary>
        private async void ManualTestGrid2Next(string DeviceIP)
        {
            //人工待测试的项目,跳过后续所有行手动项未测试的行
            foreach (DataGridViewRow current in dtGridView2.Rows)
            {
                // Manual rows are those whose testMethod2 cell reads "2".
                if (current.Cells["testMethod2"].Value.ToString() == "2")
                {
                    object formattedValue = current.Cells["testOK2"].FormattedValue;
                    if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                    {
                        // A passed row, or one numbered at or below CurrentTestOrderSort2, is
                        // passed over; a failed row beyond that position is reopened.
                        if ((formattedValue.ToString() == "通过") || this.CurrentTestOrderSort2 >= Convert.ToInt32(current.Cells["序号2"].Value.ToString()))
                        {
                            continue;
                        }
                        // Selects the row and fires the grid 2 click handler, then returns before
                        // any tally.
                        current.Selected = true;
                        dtGridView2.CurrentCell = current.Cells[1];
                        this.dtManual2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView2.SelectedCells[1].RowIndex));
                        return;
                    }
                    else
                    {
                        // A manual row with no result yet is opened regardless of its number.
                        current.Selected = true;
                        dtGridView2.CurrentCell = current.Cells[1];
                        this.dtManual2_CellContentClick(dtGridView2, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView2.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            //所有人为检测项目都通过
            int testresult = 1;
            // Same three-way tally as grid 1: 1 if all rows passed, 0 if any failed, -1 as soon as
            // one is empty, and -1 reports nothing.
            foreach (object row in dtGridView2.Rows)
            {
                object formattedValue = ((DataGridViewRow)row).Cells["testOK2"].FormattedValue;
                if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                {
                    if (formattedValue.ToString() != "通过")
                    {
                        testresult = 0;
                    }
                }
                else
                {
                    testresult = -1;
                    break;
                }
            }

            if (testresult == 1)//所有项目测试完成
            {
                // Stops grid 2's video on the UI thread when a handle exists.
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide2(); })); }
                // The first TestMethod 3 model supplies the pass commands from SendCmd.
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        var httpip = "http://" + DeviceIP;
                        if (model.SendCmd.Contains(";"))
                        {
                            var cmdlist = model.SendCmd.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                // Each path is awaited in turn, so the captured index is correct;
                                // errors and timeouts are ignored.
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, model.SendCmd, "", "", "");
                        }
                    }
                }
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                // Submits with grid number 2 once the commands have been sent.
                await SubmitLocalTestResult(orderID, itype, deviceId2, 2);
                

                // Frees grid 2 for the next device after submission.
                deviceId2 = "";
                testip2 = "";
                dotesting2 = false;
                // The X argument passed to TipMessage adds the grid's Location.X. The final
                // Location is still set from the converted screen point, as for grid 1.
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () {
                    TipMessage tipMsgBox = new TipMessage("表格2机器测试通过!", "成功", 3000, dtGridView2.Location.X + dtGridView2.Width / 2, dtGridView2.Height / 2);
                    Point screenLocation = dtGridView2.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox.Size.Height);
                    tipMsgBox.Show(this);
                })); }
            }
            else if (testresult == 0)//测试失败
            {
                // Failure branch for grid 2; same steps, with commands taken from ListenKey.
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide2(); })); }
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        var httpip = "http://" + DeviceIP;
                        // A ListenKey containing ";" is sent as separate paths, and otherwise goes
                        // whole to AutoTestCMD.
                        if (model.ListenKey.Contains(";"))
                        {
                            var cmdlist = model.ListenKey.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, model.ListenKey, "", "", "");
                        }
                    }
                }
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                // A failed device on grid 2 is submitted too.
                await SubmitLocalTestResult(orderID, itype, deviceId2, 2);
                

                // Reset happens only after the awaited submission.
                deviceId2 = "";
                testip2 = "";
                dotesting2 = false;
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () {
                    TipMessage tipMsgBox = new TipMessage("表格2机器测试失败!", "失败", 3000, dtGridView2.Location.X + dtGridView2.Width / 2, dtGridView2.Height / 2);
                    Point screenLocation = dtGridView2.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox.Size.Height);
                    tipMsgBox.Show(this);
                })); }
            }
        }
        /// <summary>
        /// Grid 3's copy of the flow, using testMethod3, testOK3, 序号3, CurrentTestOrderSort3 and
        /// dtManual3_CellContentClick. Its reset clears deviceId3, testip3 and dotesting3.
        /// </summary>
        private async void ManualTestGrid3Next(string DeviceIP)
        {
            //人工待测试的项目,跳过后续所有行手动项未测试的行
            foreach (DataGridViewRow current in dtGridView3.Rows)
            {
                if (current.Cells["testMethod3"].Value.ToString() == "2")
                {
                    object formattedValue = current.Cells["testOK3"].FormattedValue;
                    if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                    {
                        // Skips passed rows and those at or below CurrentTestOrderSort3; a later
                        // failed row is reopened.
                        if ((formattedValue.ToString() == "通过") || this.CurrentTestOrderSort3 >= Convert.ToInt32(current.Cells["序号3"].Value.ToString()))
                        {
                            continue;
                        }
                        current.Selected = true;
                        dtGridView3.CurrentCell = current.Cells[1];
                        // Hands control to the grid 3 click handler for this row and leaves before
                        // tallying.
                        this.dtManual3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView3.SelectedCells[1].RowIndex));
                        return;
                    }
                    else
                    {
                        current.Selected = true;
                        dtGridView3.CurrentCell = current.Cells[1];
                        this.dtManual3_CellContentClick(dtGridView3, new DataGridViewCellEventArgs((int)TestGridColumnIndex.Test, dtGridView3.SelectedCells[1].RowIndex));
                        return;
                    }
                }
            }
            //所有人为检测项目都通过
            int testresult = 1;
            // Tally for grid 3: an empty result cell ends it at -1, and nothing is reported then.
            foreach (object row in dtGridView3.Rows)
            {
                object formattedValue = ((DataGridViewRow)row).Cells["testOK3"].FormattedValue;
                if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                {
                    if (formattedValue.ToString() != "通过")
                    {
                        testresult = 0;
                    }
                }
                else
                {
                    testresult = -1;
                    break;
                }
            }

            if (testresult == 1)//所有项目测试完成
            {
                // Pass branch: stops grid 3's video on the UI thread.
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide3(); })); }
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        var httpip = "http://" + DeviceIP;
                        if (model.SendCmd.Contains(";"))
                        {
                            var cmdlist = model.SendCmd.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                // Sequential GETs with a 10 second timeout each; exceptions are
                                // swallowed.
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            AutoTestCMD(httpip, model.SendCmd, "", "", "");
                        }
                    }
                }
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                // Submits with grid number 3.
                await SubmitLocalTestResult(orderID, itype, deviceId3, 3);
                

                // Clears grid 3's device fields after submission.
                deviceId3 = "";
                testip3 = "";
                dotesting3 = false;
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () {
                    TipMessage tipMsgBox = new TipMessage("表格3机器测试通过!", "成功", 3000, dtGridView3.Location.X + dtGridView3.Width / 2, dtGridView3.Height / 2);
                    Point screenLocation = dtGridView3.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox.Size.Height);
                    tipMsgBox.Show(this);
                })); }
            }
            else if (testresult == 0)//测试失败
            {
                // Failure branch for grid 3, sending ListenKey commands.
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () { stopRTSPVide3(); })); }
                List<SolutionCmdModel> DeviceMode = Cmdlist.Where(t => t.TestMethod == 3).ToList();
                if (DeviceMode.Count > 0)
                {
                    SolutionCmdModel model = (SolutionCmdModel)DeviceMode[0];
                    if (model != null)
                    {
                        var httpip = "http://" + DeviceIP;
                        if (model.ListenKey.Contains(";"))
                        {

                            // Each ";"-separated part of ListenKey becomes its own request path.
                            var cmdlist = model.ListenKey.Split(";");
                            for (int i = 0; i < cmdlist.Count(); i++)
                            {
                                await Task.Run(async () =>
                                {
                                    using (HttpClient client = new HttpClient())
                                    {
                                        try
                                        {
                                            client.Timeout = TimeSpan.FromSeconds(10);
                                            await client.GetAsync($"{httpip}/{cmdlist[i]}");
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                });
                            }
                        }
                        else
                        {
                            // Without ";" the whole ListenKey goes to AutoTestCMD.
                            AutoTestCMD(httpip, model.ListenKey, "", "", "");
                        }
                    }
                }
                int orderID = Convert.ToInt32(this.lblOrderId.Text);
                int itype = Convert.ToInt32(this.lblDeviceMode.Text);
                // A failed device on grid 3 is submitted as well.
                await SubmitLocalTestResult(orderID, itype, deviceId3, 3);
                

                deviceId3 = "";
                testip3 = "";
                dotesting3 = false;
                if (this.IsHandleCreated) { this.BeginInvoke(new MethodInvoker(delegate () {
                    // Failure tip, placed like the others relative to dtGridView3.
                    TipMessage tipMsgBox = new TipMessage("表格3机器测试失败!", "失败", 3000, dtGridView3.Location.X + dtGridView3.Width / 2, dtGridView3.Height / 2);
                    Point screenLocation = dtGridView3.PointToScreen(Point.Empty);
                    Point clientLocation = this.PointToClient(screenLocation);
                    tipMsgBox.Location = new Point(clientLocation.X - 30, clientLocation.Y + tipMsgBox.Size.Height);
                    tipMsgBox.Show(this);
                })); }
            }
        }

        /// <summary>
        /// Splits one grid's rows by their TestMode cell: "1" counts as automatic, anything else as
        /// manual. Each flag starts at 1 and drops to 0 on a result that is not 通过 or is empty.
        /// Unlike the tally in the Next methods, an empty row counts as a failure here. Example:
        /// all automatic rows 通过 and one manual row empty gives AutoTested 1, ManualTested 0,
        /// Tested 0.
        /// </summary>
        private void SumTestOK(LocalDevice device, int gridindex)
        {

            // If gridindex is not 1, 2 or 3, no row is read, both flags stay 1, and the device is
            // recorded as fully passed.
            int autotestresult = 1;
            int manualtestresult = 1;
            try
            {
                if (gridindex == 1)
                {
                    foreach (DataGridViewRow dataGridViewRow in dtGridView1.Rows)
                    {
                        object formattedValue = dataGridViewRow.Cells["testOK"].FormattedValue;
                        // TestMode1 is read through FormattedValue.ToString(), which throws on a
                        // null display value and lands in the catch below.
                        if (dataGridViewRow.Cells["TestMode1"].FormattedValue.ToString() == "1")//自动检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    autotestresult = 0;
                                }
                            }
                            else
                            {
                                autotestresult = 0;
                            }
                        }
                        else//人工检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    manualtestresult = 0;
                                }
                            }
                            else
                            {
                                manualtestresult = 0;
                            }
                        }
                    }
                }
                else if (gridindex == 2)
                {
                    foreach (DataGridViewRow dataGridViewRow in dtGridView2.Rows)
                    {
                        object formattedValue = dataGridViewRow.Cells["testOK2"].FormattedValue;
                        // Grid 2 uses TestMode2 and testOK2 under the same rules.
                        if (dataGridViewRow.Cells["TestMode2"].FormattedValue.ToString() == "1")//自动检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    autotestresult = 0;
                                }
                            }
                            else
                            {
                                autotestresult = 0;
                            }
                        }
                        else//人工检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    manualtestresult = 0;
                                }
                            }
                            else
                            {
                                manualtestresult = 0;
                            }
                        }
                    }
                }
                else if (gridindex == 3)
                {
                    foreach (DataGridViewRow dataGridViewRow in dtGridView3.Rows)
                    {
                        object formattedValue = dataGridViewRow.Cells["testOK3"].FormattedValue;
                        // Grid 3 uses TestMode3 and testOK3 under the same rules.
                        if (dataGridViewRow.Cells["TestMode3"].FormattedValue.ToString() == "1")//自动检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    autotestresult = 0;
                                }
                            }
                            else
                            {
                                autotestresult = 0;
                            }
                        }
                        else//人工检测项
                        {
                            if (formattedValue != null && !string.IsNullOrEmpty(formattedValue.ToString()))
                            {
                                if (formattedValue.ToString() != "通过")
                                {
                                    manualtestresult = 0;
                                }
                            }
                            else
                            {
                                manualtestresult = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception mid-scan is logged and shown, and the flags keep whatever was
                // gathered so far. The second block still writes them to the device.
                Log.Error(ex.Message);
                MessageBox.Show("SumTestOK1:" + ex.Message.ToString());
            }
            try
            {
                // Tested is 1 only when both flags are 1. All three values are then saved through
                // SaveLocalDeviceResult, together with the order ID, IP, device ID and bar number.
                // A non-numeric lblOrderId throws there, after the device fields have already been
                // set.
                device.AutoTested = autotestresult;
                device.ManualTested = manualtestresult;
                if ((autotestresult == 1) && (manualtestresult == 1))
                {
                    device.Tested = 1;
                }
                else
                {
                    device.Tested = 0;
                }

                //保存内存中测试结果
                SaveLocalDeviceResult(Convert.ToInt32(this.lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo, device.Tested, device.AutoTested, device.ManualTested);
            }
            catch (Exception ex)
            {
                // Errors from setting or saving are shown to the operator and logged; nothing is
                // retried.
                MessageBox.Show("SumTestOK2:" + ex.Message.ToString());
                Log.Error(ex.Message);
            }
        }
        #endregion
        private void btnAdd_Click(object sender, EventArgs e)
        {
            
        }
        #region 机芯ID
        /// <summary>
        /// Returns "" on every failure or no-match path, never null, so callers can test for an
        /// empty string. A null command or a null QueryDeviceIDKey returns at once.
        /// </summary>
        async Task<string> GetDeviceIDAsync(IHttpClientFactory httpClientFactory, string httpcmd)
        {
            if (httpcmd == null || QueryDeviceIDKey == null)
            {
                return "";
            }
            try
            {
                // 使用 HttpWebRequest 直接获取响应
                HttpWebRequest httpWebRequest = (HttpWebRequest)System.Net.WebRequest.Create(httpcmd);
                // A blocking GET over HTTP/1.0 without keep-alive and with a 10 second timeout.
                // The calling thread waits for the whole response, and a timeout or error status
                // throws into the outer catch.
                httpWebRequest.Method = "GET";
                httpWebRequest.KeepAlive = false;
                httpWebRequest.Timeout = 10000;
                httpWebRequest.ProtocolVersion = HttpVersion.Version10;
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream responseStream = httpWebResponse.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream);
                // The whole body is read as one string before the response is closed.
                var result = streamReader.ReadToEnd();
                httpWebResponse.Close();
                // The body must contain QueryDeviceIDKey, ignoring case, before any parsing;
                // otherwise "" is returned. This check also applies to the JSON path, even though
                // that path reads "info".
                if (result != null && result.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                {
                    try
                    {
                        if (ifetchType == Convert.ToInt32(FetchType.ByXml))
                        {
                            XmlDocument xmlDocument = new XmlDocument();
                            xmlDocument.LoadXml(result);
                            // The XPath is evaluated from the document, so Function must be the
                            // root element and the key a direct child of it. The key is tried as
                            // given, then upper-cased; for example "devid" tries Function/devid,
                            // then Function/DEVID.
                            string XPathStr = "Function/" + QueryDeviceIDKey;
                            XmlNode xn = xmlDocument.SelectSingleNode(XPathStr);
                            if (xn != null)
                            {
                                return xn.InnerText.ToString();
                            }
                            XPathStr = "Function/" + QueryDeviceIDKey.ToUpper();
                            xn = xmlDocument.SelectSingleNode(XPathStr);
                            if (xn != null)
                            {
                                return xn.InnerText.ToString();
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByText))
                        {
                            // Text mode splits on "\n" and takes the first line containing the
                            // key, ignoring case. The value is the text between the first and
                            // second "=", trimmed, so "DeviceID=AB12\r" gives "AB12". A matching
                            // line with no "=" throws, is caught, and yields "".
                            var split = result.Split("\n");
                            foreach (var item1 in split)
                            {
                                if (item1.ToUpper().Contains(QueryDeviceIDKey.ToUpper()))
                                {
                                    return item1.Split("=")[1].Trim();
                                }
                            }
                        }
                        else if (ifetchType == Convert.ToInt32(FetchType.ByJson))
                        {
                            // JSON mode needs an object at the top level; any other shape fails
                            // the cast and is caught. For a string "info" value, ToString gives
                            // the text itself.
                            Newtonsoft.Json.Linq.JObject jsonInfo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);
                            if (jsonInfo.ContainsKey("info"))
                            {
                                return jsonInfo["info"].ToString();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Parse errors are logged and fall through to "". An unknown fetch type or
                        // a missing node also ends at that return.
                        Log.Error(ex.Message);
                    }
                    return "";

                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                // Request failures are logged with the command URL, so the device that failed can
                // be identified.
                Log.Error(httpcmd + ":" + ex.Message);
                return "";
            }
        }
        #endregion
    }
}
