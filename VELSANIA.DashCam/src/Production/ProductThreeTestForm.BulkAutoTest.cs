/*
 * Runs a test plan's automatic commands over HTTP against one device shown in grid 1–3. Each
 * command is sent through one of three test routines, chosen by the command's CmdAttr. Each "0" or
 * "1" result is saved and shown in that grid. When all commands are done, the method sets the
 * device's auto and overall flags and saves the device record. It then moves the grid on to manual
 * testing, on the UI thread.
 */
using VELSANIA.DashCam.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeTestForm : Form, IMessageReceiver
    {
        static ProductThreeTestForm frm = null;//定义静态变量
        static readonly object lockerDB = new object();
        static readonly object lockerCheck = new object();

        /// <summary>
        /// 一次自动测试表格gridindex(1-3)里设备的所有自动指令
        /// </summary>
        /// <param name="device"></param>
        private async Task<bool> BulkAutoTestGridDevice(LocalDevice device, bool filter, int gridindex)
        {
            bool result = false;
            // A device without an ID or IP is skipped, and its flags are left as they were.
            if (string.IsNullOrEmpty(device.DeviceID) || string.IsNullOrEmpty(device.DeviceIP))
            {
                return await Task.FromResult(result);
            }

            // 方案里有实时流指令才打开视频
            if (this.IsHandleCreated && rtsp != "")
            {
                // BeginInvoke runs the player on the UI thread; any gridindex other than 1 or 2
                // uses the third player.
                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    if (gridindex == 1) showRTSPvideo(this.testip1, rtspmodel);
                    else if (gridindex == 2) showRTSPvideo2(this.testip2, rtspmodel);
                    else showRTSPvideo3(this.testip3, rtspmodel);
                }));
            }
            // With filter set, only commands with TestMethod 1 run, and results are saved with
            // test type 1 instead of 2.
            List<SolutionCmdModel> lisCmd = filter ? this.Cmdlist.Where(t => t.TestMethod == 1).ToList() : this.Cmdlist;
            string httpip = "http://" + device.DeviceIP;

            // -1 marks the device as under test until the final verdict below.
            device.AutoTested = -1;
            bool ret = true;

            List<ResultModel> listResult = new List<ResultModel>();

            object obj = new object();

            for (int i = 0; i < lisCmd.Count; i++)
            {
                lock (obj)
                {
                    var item = lisCmd[i];
                    Serilog.Log.Information("start autotest :" + item.SendCmd);

                    string ret1 = "";
                    try
                    {
                        // CmdAttr 4 runs the averaging test on the thread pool and waits for it, 0
                        // runs the firmware-version test, and every other value runs the plain
                        // command test.
                        if (item.CmdAttr == 4)
                        {
                            ret1 = Task.Run(() => AutoTestAverageCMD(httpip, item.SendCmd, item.ReturnKey, item.ReturnValue)).Result;
                        }
                        else if (item.CmdAttr == 0)
                        {
                            ret1 = AutoTestGetFWVersionCMD(httpip, item.SendCmd, item.Param3, item.ReturnKey, item.ReturnValue);
                        }
                        else
                        {
                            ret1 = AutoTestCMD(httpip, item.SendCmd, item.Param3, item.ReturnKey, item.ReturnValue);
                        }
                    }
                    catch (Exception)
                    {
                        // ret1 stays empty, so nothing is saved for this command, but the device's
                        // whole auto test fails.
                        ret = false;
                        AutoClosingMessageBox.Show($"这个机器自动测试指令出错:{item.SendCmd}", "提示", 3000);
                    }
                    var version = "";
                    // For example, "1;V2.3" gives the result "1" and the version "V2.3"; any
                    // further parts after a second semicolon are dropped.
                    if (ret1.Contains(";"))
                    {
                        version = ret1.Split(";")[1].Trim();
                        ret1 = ret1.Split(";")[0].Trim();
                    }

                    // Results other than "0" or "1" are neither saved nor counted here; a caught
                    // exception has already marked the run as failed.
                    if (ret1 == "0" || ret1 == "1")
                    {
                        // Once ret is false it stays false, so a single "0" fails the device.
                        ret = ret ? (ret1 == "1") : false;
                        if (ret1 == "0")
                        {
                            device.AutoTested = Convert.ToInt32(ret1);
                        }

                        int testtype = filter ? 1 : 2;
                        // The order ID and device mode are parsed from label text, and i + 1 gives
                        // a step number that starts at 1.
                        SaveLocalTestResult(Convert.ToInt32(lblOrderId.Text), Convert.ToInt32(lblDeviceMode.Text), device.DeviceID, item.CmdName, item.SendCmd, ret1, version, i + 1, testtype, device.DeviceBarNo);

                        if (gridindex == 1) SetTestResult1(TestMethod.Automatic, device.DeviceID);
                        else if (gridindex == 2) SetTestResult2(TestMethod.Automatic, device.DeviceID);
                        else SetTestResult3(TestMethod.Automatic, device.DeviceID);
                    }

                    Task.Delay(200);
                }
            }

            // ret starts true, so a run where no command failed or threw ends with AutoTested set
            // to 1.
            if (ret)
            {
                device.AutoTested = 1;
            }
            else
            {
                device.AutoTested = 0;
            }
            // Tested is 1 only when both the auto and manual tests have passed; otherwise it is 0.
            if (device.AutoTested == 1 && device.ManualTested == 1)
            {
                device.Tested = 1;
            }
            else
            {
                device.Tested = 0;
            }
            // This saves the final flags, which are set only after every command has run.
            SaveLocalDeviceResult(Convert.ToInt32(lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo, device.Tested, device.AutoTested, device.ManualTested);

            if (this.IsHandleCreated)
            {
                // Passes the device IP so the grid's manual test can go on to the next step.
                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    if (gridindex == 1) ManualTestGrid1Next(device.DeviceIP);
                    else if (gridindex == 2) ManualTestGrid2Next(device.DeviceIP);
                    else ManualTestGrid3Next(device.DeviceIP);
                }));
            }

            return await Task.FromResult(result);
        }
    }
}
