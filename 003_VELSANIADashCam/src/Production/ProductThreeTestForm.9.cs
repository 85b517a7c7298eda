using LibVLCSharp.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Newtonsoft.Json;
using NPOI.HSSF.Record;
using NPOI.SS.Formula.Functions;
using QRCoder;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using SimpleWifi;
using System.Drawing.Imaging;
using System.Security.Cryptography;

using SQL_OperateLib;
using System.Management;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

using System.Reflection;
using NPOI.SS.Util;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Configuration;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeTestForm : Form, IMessageReceiver
    {

        private delegate void MyDelegate(string DeviceIP, string deviceId, string devicebarno);
        private delegate void UpdateIPDelegate(string DeviceIP);

        public async Task<bool> beforeTestPC(LocalDevice device, bool filter)
        {
            bool result = false;
            // Without an ID and an IP nothing is sent or saved, and the device's flags are left as
            // they were.
            if (string.IsNullOrEmpty(device.DeviceID) || string.IsNullOrEmpty(device.DeviceIP))
            {
                return await Task.FromResult(result);
            };

            // CurrentDevice is set on the UI thread. Before the form's handle exists, the
            // assignment is skipped.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.CurrentDevice = device;
                }));
            }
            List<SolutionCmdModel> cmdlist = null;
            if (!filter)
            {
                cmdlist = this.Cmdlist;
            }
            else
            {
                cmdlist = this.Cmdlist.Where(c => c.clusterFlag == 1).ToList();
            }
            List<SolutionCmdModel> cmdlist2 = cmdlist;
            string url = "http://" + device.DeviceIP;
            // -1 marks the automatic test as in progress. It may become 0 early on a failing
            // command, and it is always overwritten with the final 1 or 0 after the loop.
            device.AutoTested = -1;
            bool testpass = true;
            List<ResultModel> resultList = new List<ResultModel>();
            object obj = new object();
            for (int i = 0; i < cmdlist2.Count; i++)
            {
                lock (obj)
                {
                    SolutionCmdModel c = cmdlist2[i];
                    Log.Information("start autotest:" + c.SendCmd);

                    string testResult = "";
                    try
                    {
                        if (c.CmdAttr == 4)
                        {
                            // This waits synchronously for the averaged measurement, so the
                            // commands run strictly one after another.
                            testResult = AutoTestAverageCMD(url, c.SendCmd, c.ReturnKey, c.ReturnValue).Result;
                        }
                        else if (c.CmdAttr == 0)
                        {
                            testResult = AutoTestGetFWVersionCMD(url, c.SendCmd, c.Param3, c.ReturnKey, c.ReturnValue);
                        }
                        else
                        {
                            testResult = AutoTestCMD(url, c.SendCmd, c.Param3, c.ReturnKey, c.ReturnValue);
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        //处理Ap通讯异常
                        AutoClosingMessageBox.Show("这个机器自动测试指令出错:" + c.SendCmd, "提示", 3000);
                    }

                    string testdata = "";
                    //测试结果包含两个数据
                    if (testResult.Contains(";"))
                    {
                        testdata = testResult.Split(";")[1].Trim();
                        testResult = testResult.Split(";")[0].Trim();
                    }
                    // Only "0" and "1" count as results. Any other reply is neither saved nor
                    // counted against the pass, and neither is the empty string left behind by an
                    // exception. Such a command is effectively skipped.
                    if (testResult == "0" || testResult == "1")
                    {
                        // The conditional operator binds looser than &&, so this reads as
                        // (testpass && testResult == "1") ? true : false. Once any command returns
                        // "0", testpass stays false for the rest of the run.
                        testpass = testpass && testResult == "1" ? true : false;
                        if (testResult == "0")
                        {
                            device.AutoTested = Convert.ToInt32(testResult);
                        }
                        // 1 records a run of the clusterFlag subset and 2 records a run of the
                        // full command list.
                        int rftype = filter ? 1 : 2;
                        // i + 1 stores a one-based step number within the list that was run. The
                        // order id and device mode are parsed from label text, and a non-numeric
                        // label throws here.
                        SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text), device.DeviceID, c.CmdName, c.SendCmd, testResult, testdata, i + 1, rftype, device.DeviceBarNo);
                        SetTestResult2(TestMethod.AutoTest, device.DeviceID);
                    }
                    
                }
                // This pauses 200 ms between commands so the device is not sent requests back to
                // back.
                await Task.Delay(200);
            }
            // If the command list is empty, or no command returns "0" or "1", testpass is still
            // true and the device is marked as auto-tested pass.
            if (testpass)
            {
                device.AutoTested = 1;
            }
            else
            {
                device.AutoTested = 0;
            }

            // Tested is only ever raised to 1 here and is never cleared. A device that fails now
            // keeps any earlier Tested value.
            if(device.AutoTested == 1 &&  device.ManualTested == 1)
            {
                device.Tested = 1;
            }

            // The device summary is written once, after every command has been attempted.
            SaveLocalDeviceResult(Convert.ToInt32(this.lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo, device.Tested, device.AutoTested, device.ManualTested);
            // The screen is refreshed on the UI thread only when the form's handle exists.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.DisplayData(OrderErrorComboBox.DataBindings, device.DeviceIP, false);
                }));
            }
            return await Task.FromResult(result);

        }

        /// <summary>
        /// This runs the same sequence as beforeTestPC, except that each saved result refreshes the
        /// screen through SetTestResult3.
        /// </summary>
        public async Task<bool> afterTestPC(LocalDevice device, bool filter)
        {
            bool result = false;
            if (string.IsNullOrEmpty(device.DeviceID) || string.IsNullOrEmpty(device.DeviceIP))
            {
                return await Task.FromResult(result);
            };

            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.CurrentDevice = device;
                }));
            }
            List<SolutionCmdModel> cmdlist = null;
            if (!filter)
            {
                cmdlist = this.Cmdlist;
            }
            else
            {
                cmdlist = this.Cmdlist.Where(c => c.clusterFlag == 1).ToList();
            }
            List<SolutionCmdModel> cmdlist2 = cmdlist;
            string url = "http://" + device.DeviceIP;
            device.AutoTested = -1;
            bool testpass = true;
            List<ResultModel> resultList = new List<ResultModel>();
            object obj = new object();
            for (int i = 0; i < cmdlist2.Count; i++)
            {
                lock (obj)
                {
                    SolutionCmdModel c = cmdlist2[i];
                    Log.Information("start autotest:" + c.SendCmd);

                    string testResult = "";
                    try
                    {
                        if (c.CmdAttr == 4)
                        {
                            testResult = AutoTestAverageCMD(url, c.SendCmd, c.ReturnKey, c.ReturnValue).Result;
                        }
                        else if (c.CmdAttr == 0)
                        {
                            testResult = AutoTestGetFWVersionCMD(url, c.SendCmd, c.Param3, c.ReturnKey, c.ReturnValue);
                        }
                        else
                        {
                            testResult = AutoTestCMD(url, c.SendCmd, c.Param3, c.ReturnKey, c.ReturnValue);
                        }

                    }
                    catch (Exception ex)
                    {
                        //处理Ap通讯异常
                        AutoClosingMessageBox.Show("这个机器自动测试指令出错:" + c.SendCmd, "提示", 3000);
                    }

                    string testdata = "";
                    if (testResult.Contains(";"))
                    {
                        testdata = testResult.Split(";")[1].Trim();
                        testResult = testResult.Split(";")[0].Trim();
                    }
                    // Replies other than "0" or "1", including the empty result left after an
                    // exception, are neither saved nor counted.
                    if (testResult == "0" || testResult == "1")
                    {
                        // The conditional operator binds looser than &&, so one "0" keeps testpass
                        // false for the rest of the run.
                        testpass = testpass && testResult == "1" ? true : false;
                        if (testResult == "0")
                        {
                            device.AutoTested = Convert.ToInt32(testResult);
                        }
                        // 1 records a run of the clusterFlag subset and 2 records a run of the
                        // full list. i + 1 is the one-based step number.
                        int rftype = filter ? 1 : 2;
                        SaveLocalTestResult(Convert.ToInt32(this.lblOrderId.Text), Convert.ToInt32(this.lblDeviceMode.Text), device.DeviceID, c.CmdName, c.SendCmd, testResult, testdata, i + 1, rftype, device.DeviceBarNo);
                        SetTestResult3(TestMethod.AutoTest, device.DeviceID);
                    }
                }
                await Task.Delay(200);
            }
            // If the list is empty, or no command returns "0" or "1", the device is marked as
            // pass.
            if (testpass)
            {
                device.AutoTested = 1;
            }
            else
            {
                device.AutoTested = 0;
            }
            // Tested is only raised to 1 here and is never cleared on failure.
            if (device.AutoTested == 1 && device.ManualTested == 1)
            {
                device.Tested = 1;
            }
            SaveLocalDeviceResult(Convert.ToInt32(this.lblOrderId.Text), device.DeviceIP, device.DeviceID, device.DeviceBarNo, device.Tested, device.AutoTested, device.ManualTested);
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.DisplayData(OrderErrorComboBox.DataBindings, device.DeviceIP, false);
                }));
            }
            return await Task.FromResult(result);

        }
    }
}
