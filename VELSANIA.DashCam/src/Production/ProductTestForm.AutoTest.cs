/*
 * Runs a device's command list over HTTP, records each step's pass or fail, saves the device's
 * overall state and then starts manual testing. It also holds small helpers that press visible
 * buttons or re-enable the test grids. AutotestDevice keeps the device's IP in CurrentTestIPList
 * for the length of the run. It sends each command through a helper chosen by CmdAttr and splits
 * each reply of the form "flag;output". Results are saved per step and per device, both keyed by
 * the order id parsed from lblOrderId.
 */
using VELSANIA.DashCam.Core.Models;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// 产品测试界面（裸机 + 合格车机电脑）
    /// </summary>
    public partial class ProductTestForm : Form, IMessageReceiver
    {
        private static ProductTestForm frm = null;
        private static readonly object lockerlistdevice = new object();

        /// <summary>
        /// UUT终端测试之前检查
        /// </summary>
        /// <param name="device"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        private async Task<bool> AutotestDevice(LocalDevice device, bool filter)
        {
            // A device with no ID or IP is rejected with false before any state changes, so
            // AutoTested keeps its old value.
            if (String.IsNullOrEmpty(device.DeviceID) || String.IsNullOrEmpty(device.DeviceIP))
                return false;

            List<SolutionCmdModel> cmdlist = new List<SolutionCmdModel>();
            // With filter set, only commands whose TestMethod is Automatic run; otherwise the
            // whole Cmdlist is used. Each step row stores this choice as run type 1 or 2.
            if (!filter)
                cmdlist = Cmdlist;
            else
                cmdlist = Cmdlist.Where(t => t.TestMethod == (int)TestMethod.Automatic).ToList();

            var httpip = "http://" + device.DeviceIP;

            // -1 marks the device as under test until the pass or fail is set after the loop.
            device.AutoTested = -1;

            // Stays true only if no command throws and every saved reply carries flag 1.
            bool testres = true;

            object locker = new object();

            // CurrentTestIPList is shared, so it is locked, and the check keeps an IP from being
            // listed twice when a device is retested.
            lock (CurrentTestIPList)
            {
                if (CurrentTestIPList.IndexOf(device.DeviceIP) == -1)
                    CurrentTestIPList.Add(device.DeviceIP);
            }

            for (var i = 0; i < cmdlist.Count; i++)
            {
                lock (locker)
                {
                    var cmdmodel = cmdlist[i];
                    string testresult = "";
                    string testout = "";
                    Log.Information("start autotest" + cmdmodel.SendCmd);
                    try
                    {
                        // ---------- 根据 CmdAttr 选择调用方式 ----------
                        if (cmdmodel.CmdAttr == (int)CmdAttr.Average)        // 系统状态信息采集
                        {
                            // The async call runs on the pool and is awaited by blocking on Result,
                            // so each command finishes before the next one is sent without its
                            // continuation waiting for the UI thread this method holds.
                            testresult = Task.Run(() => this.AutoTestAverageCMD(httpip, cmdmodel.SendCmd, cmdmodel.ReturnKey, cmdmodel.ReturnValue)).Result;
                        }
                        else if (cmdmodel.CmdAttr == (int)CmdAttr.DeviceMode)       // 底层固件版本查询
                        {
                            testresult = AutoTestGetFWVersionCMD(httpip, cmdmodel.SendCmd,
                                                                 cmdmodel.Param3,
                                                                 cmdmodel.ReturnKey,
                                                                 cmdmodel.ReturnValue);
                            // Unless ListenValue is "1", the flag is forced to pass and only the
                            // version text is kept, e.g. "0;V1.2" becomes "1;V1.2". The version is
                            // recorded but does not decide the result.
                            if (cmdmodel.ListenValue != "1")
                            {
                                if (testresult.Contains(";"))
                                {
                                    testresult = "1;" + testresult.Split(";")[1].Trim();
                                }
                            }
                        }
                        else
                        {                                                       // 其它老指令
                            testresult = AutoTestCMD(httpip,
                                                     cmdmodel.SendCmd,
                                                     cmdmodel.Param3,
                                                     cmdmodel.ReturnKey,
                                                     cmdmodel.ReturnValue);
                        }
                    }
                    catch (Exception ex)
                    {
                        testres = false;
                        // A throwing command fails the device, but testresult stays empty, so no
                        // step row is saved for it. The message box closes itself after 3000 ms.
                        AutoClosingMessageBox.Show("这个机器自动测试指令出错:" + cmdmodel.SendCmd, "提示", 3000);
                    }

                    // "1;OK" gives flag "1" and output "OK"; the output is the text after the
                    // first semicolon up to any next one. A reply with no semicolon is used whole
                    // as the flag.
                    if (testresult.Contains(";"))
                    {
                        testout = testresult.Split(";")[1].Trim();
                        testresult = testresult.Split(";")[0].Trim();
                    }

                    // 写结果
                    if (testresult == "0" || testresult == "1")
                    {
                        // Only flags "0" and "1" reach here. Any other reply is neither saved nor
                        // counted, so it does not fail the device.
                        testres = testres && (testresult == "1");

                        // A failure sets AutoTested to 0 at once, while a pass leaves it at -1
                        // until the loop ends.
                        if (testresult == "0")
                            device.AutoTested = Convert.ToInt32(testresult);

                        // The step number is i + 1, so rows are numbered from 1 in command order.
                        SaveLocalTestResult(
                            Convert.ToInt32(lblOrderId.Text),
                            Convert.ToInt32(lblDeviceMode.Text),
                            device.DeviceID,
                            cmdmodel.CmdName,
                            cmdmodel.SendCmd,
                            testresult,
                            testout,
                            i + 1,
                            filter ? 1 : 2,
                            device.DeviceBarNo);

                        SetTestResult(TestMethod.Automatic);
                    }

                    Task.Delay(100);
                }
            }

            // The IP is removed after all commands have run, whether or not any failed.
            lock (CurrentTestIPList)
            {
                if (CurrentTestIPList.IndexOf(device.DeviceIP) != -1)
                    CurrentTestIPList.Remove(device.DeviceIP);
            }

            if (testres == true)
                device.AutoTested = 1;
            else
                device.AutoTested = 0;

            // Tested is 1 only once both stages have passed, so a failing rerun of a device that
            // passed earlier is stored as failed.
            if (device.AutoTested == 1 && device.ManualTested == 1)
                device.Tested = 1;
            else
                device.Tested = 0;

            // The device row is saved with Tested, AutoTested and ManualTested on every completed
            // run, pass or fail.
            SaveLocalDeviceResult(
                Convert.ToInt32(lblOrderId.Text),
                device.DeviceIP,
                device.DeviceID,
                device.DeviceBarNo,
                device.Tested,
                device.AutoTested,
                device.ManualTested
            );

            if (!dotesting)
            {
                // Manual testing is queued to the UI thread with BeginInvoke rather than called
                // directly from this method.
                BeginInvoke(new MethodInvoker(() =>
                {
                    StartManualTest();
                }));
            }

            return await Task.FromResult(false);
        }

        /// <summary>
        /// Confirms the RTSP prompt only while its OK button is shown, so it does nothing when no
        /// prompt is open.
        /// </summary>
        private void PressRtspOkIfVisible()
        {
            if (btnrtspOK.Visible)
            {
                btnrtspOK.PerformClick();
            }
        }

        /// <summary>
        /// Rejects the RTSP prompt, but only while its No button is shown.
        /// </summary>
        private void PressRtspNoIfVisible()
        {
            if (btnrtspNo.Visible) { btnrtspNo.PerformClick(); }
        }

        /// <summary>
        /// Closes the video panel through its close button's click handler, and only while the
        /// panel is shown.
        /// </summary>
        private void CloseVideoIfVisible()
        {
            if (panelvideo.Visible)
            {
                btnclose.PerformClick();
            }
        }

        /// <summary>
        /// Re-enables both device grids and the manual test grid; RestoreTestGrids and
        /// UnlockTestGrids set the same three controls.
        /// </summary>
        private void EnableTestGrids()
        {
            dtGridView.Enabled = true;
            ipGridView.Enabled = true;
            dtManual.Enabled = true;
        }

        private void RestoreTestGrids()
        {
            dtGridView.Enabled = true;
            ipGridView.Enabled = true;
            dtManual.Enabled = true;
        }

        private void UnlockTestGrids()
        {
            dtGridView.Enabled = true;
            ipGridView.Enabled = true;
            dtManual.Enabled = true;
        }
    }
}
