/*
 * Runs the Wi-Fi side of a form that tests up to three devices at once, each in a slot with its
 * own grid, label, device model and local wireless interface (interface indexes 1 to 3; index 0 is
 * used for scanning). button1_Click saves the SSID prefix, resets every slot, clears the
 * discovered list and starts CheckDoConnetWifiAndTest, which then runs again every two seconds.
 * Each pass joins one free slot to one new device network, works out the device IP from the SSID
 * and hands it to DoTestGrid1/2/3. checkWifiNotConnet frees a slot whose interface has left its
 * test network, and the CellFormatting handlers turn the per-slot result lists into value and
 * pass/fail text.
 */
using VELSANIA.DashCam.Comm;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.Configuration;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.Services;
using Serilog;
using VELSANIA.DashCam.Core.Extensions;
using LibVLCSharp.Shared;
using System.Drawing;
using Newtonsoft.Json;
using NPOI.HSSF.Record;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using OpenCvSharp;
using SimpleWifi;
using SoundFingerprinting;
using SoundFingerprinting.Builder;
using SoundFingerprinting.Audio;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using static System.Net.WebRequestMethods;
using System.Security.Cryptography;
using System.Threading;
using Timer = System.Windows.Forms.Timer;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using JsonSerializer = System.Text.Json.JsonSerializer;
using NPOI.POIFS.Properties;
using Microsoft.EntityFrameworkCore;
using QRCoder;
using System.Xml.Linq;
using VELSANIA.DashCam.Production;
using System.Management;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Models;
using Microsoft.Extensions.Configuration;
using SoundFingerprinting.Audio;
using System.Security.Cryptography;
using OpenCvSharp;
using VELSANIA.DashCam.Core.Services;
using VELSANIA.DashCam.Core.Extensions;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Serilog;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using Microsoft.Win32;
using System.Net;
using VELSANIA.DashCam.Core.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Win32;
using System.Windows.Forms;
using VELSANIA.DashCam.Core.Models;
using System.Runtime.InteropServices;
using System.Reflection;
using LibVLCSharp.Shared;

namespace VELSANIA.DashCam.Production
{
    /// <summary>
    /// 一体式AP热点的
    /// </summary>
    public partial class ProductThreeWifiAPTestForm : Form, IMessageReceiver
    {

        /// <summary>
        /// Formats grid 1 cell by cell, reading listResultModel for its results. Only the
        /// "testvalue" and "testOK" columns are changed; any other column and the header row
        /// (RowIndex -1) are left as they are.
        /// </summary>
        private void dtGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Both branches index into Cmdlist, so nothing is formatted until a command list has
            // been loaded.
            if (this.Cmdlist == null)
            {
                return;
            }
            if (dtGridView1.Columns[e.ColumnIndex].Name== "testvalue"&&e.RowIndex>=0)
            {
                // A value is shown only once there are at least RowIndex+1 results. For example,
                // with 2 results row 1 is filled, but row 2 needs 2 >= 3 and keeps whatever the
                // grid already holds.
                if (listResultModel.Count!=0 && listResultModel.Count >= e.RowIndex+1 && this.Cmdlist.Count>0)
                {
                    // Row N is taken to be the Nth entry of Cmdlist. ToList builds a new list for
                    // every formatted cell, so rows and Cmdlist must stay in the same order.
                    SolutionCmdModel cmd = this.Cmdlist.ToList()[e.RowIndex];
                    // Results are matched to the row's command by name; if two results share a
                    // name, the first one wins. With no match the cell is blank.
                    var cmdmodel = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = cmdmodel != null ? cmdmodel.Cmdvalue : "";
                }
            } else if (dtGridView1.Columns[e.ColumnIndex].Name == "testOK" && e.RowIndex >= 0)
            {
                // Default text is "not started". It is shown while there are no results yet or
                // while the cell has no underlying value.
                string Okstring = "未开始...";
                var value = e.Value;
                if (listResultModel.Count != 0 && value != null)
                {
                    // A cell whose value equals testAgainCmd is shown in red as "testing" without
                    // looking up any result. This check runs before the normal result lookup.
                    if (e.Value!=null &&testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.Value = "正在测试";
                        return;
                    }
                    SolutionCmdModel cmd = this.Cmdlist.ToList()[e.RowIndex];
                    var cmdmodel = listResultModel.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    // The bound value is replaced by the matched result's Value. When no result
                    // matches, it becomes an empty string, the inner block is skipped and the cell
                    // shows blank.
                    e.Value = cmdmodel != null ? cmdmodel.Value : "";
                    if (cmdmodel != null && e.Value != null)
                    {
                        // Result codes map as 0 → fail, 1 → pass, -1 → testing. Any other number
                        // keeps the "not started" text.
                        if (Convert.ToInt32(e.Value) == 0)
                        {
                            Okstring = "不通过";
                        }
                        else if (Convert.ToInt32(e.Value) == 1)
                        {
                            Okstring = "通过";
                        }
                        else if (Convert.ToInt32(e.Value) == -1)
                        {
                            Okstring = "正在测试";
                        }
                        // Only code 1 is green; every other code, including an unknown one such as
                        // 2 shown as red "not started", is red.
                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                        e.Value = Okstring;
                    }
                    
                } else
                {
                    e.Value = Okstring;
                }
            }
        }

        /// <summary>
        /// Same formatting as grid 1, but for grid 2: columns "testvalue2"/"testOK2" and results
        /// from listResultModel2. It shares Cmdlist and testAgainCmd with the other grids, so all
        /// three grids use the same row-to-command order.
        /// </summary>
        private void dtGridView2_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (this.Cmdlist == null)
            {
                return;
            }
            if (dtGridView2.Columns[e.ColumnIndex].Name == "testvalue2" && e.RowIndex >= 0)
            {
                // Same row-count rule as grid 1, applied to listResultModel2.
                if (listResultModel2.Count != 0 && listResultModel2.Count >= e.RowIndex + 1 && this.Cmdlist.Count > 0)
                {
                    SolutionCmdModel cmd = this.Cmdlist.ToList()[e.RowIndex];
                    var cmdmodel = listResultModel2.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = cmdmodel != null ? cmdmodel.Cmdvalue : "";
                }
            }
            else if (dtGridView2.Columns[e.ColumnIndex].Name == "testOK2" && e.RowIndex >= 0)
            {
                string Okstring = "未开始...";
                var value = e.Value;
                if (listResultModel2.Count != 0 && value!=null)
                {
                    // A re-test marker takes priority over the stored result, as in grid 1.
                    if (e.Value != null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.Value = "正在测试";
                        return;
                    }
                    SolutionCmdModel cmd = this.Cmdlist.ToList()[e.RowIndex];
                    var cmdmodel = listResultModel2.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    // No matching result leaves an empty string and a blank cell.
                    e.Value = cmdmodel != null ? cmdmodel.Value : "";
                    if (cmdmodel != null && e.Value!=null)
                    {
                        if (Convert.ToInt32(e.Value)==0)
                        {
                            Okstring = "不通过";
                        }
                        else if (Convert.ToInt32(e.Value) == 1)
                        {
                            Okstring = "通过";
                        }
                        else if (Convert.ToInt32(e.Value) == -1)
                        {
                            Okstring = "正在测试";
                        }
                        // Green for code 1 only, red for the rest.
                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value)==1?Color.Green:Color.Red;
                        e.Value = Okstring;
                    }
                } else
                {
                    e.Value = Okstring;
                }
            }
        }

        /// <summary>
        /// Grid 3 version, using columns "testvalue3"/"testOK3" and listResultModel3. It uses the
        /// same Cmdlist row order and the same testAgainCmd marker.
        /// </summary>
        private void dtGridView3_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (this.Cmdlist == null)
            {
                return;
            }
            if (dtGridView3.Columns[e.ColumnIndex].Name == "testvalue3" && e.RowIndex >= 0)
            {
                // Formats the value only when listResultModel3 holds at least RowIndex+1 entries.
                if (listResultModel3.Count != 0 && listResultModel3.Count >= e.RowIndex + 1 && this.Cmdlist.Count > 0)
                {
                    SolutionCmdModel cmd = this.Cmdlist.ToList()[e.RowIndex];
                    var cmdmodel = listResultModel3.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    e.Value = cmdmodel != null ? cmdmodel.Cmdvalue : "";
                }
            }
            else if (dtGridView3.Columns[e.ColumnIndex].Name == "testOK3" && e.RowIndex >= 0)
            {
                string Okstring = "未开始...";
                var value = e.Value;
                // With no results, or a null cell value, the cell reads "not started".
                if (listResultModel3.Count != 0 && value!=null)
                {
                    if (e.Value != null && testAgainCmd == e.Value.ToString())
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.Value = "正在测试";
                        return;
                    }
                    SolutionCmdModel cmd = this.Cmdlist.ToList()[e.RowIndex];
                    var cmdmodel = listResultModel3.FirstOrDefault(t => t.Cmdname == cmd.CmdName);
                    // The displayed code comes from the result whose Cmdname matches this row's
                    // command.
                    e.Value = cmdmodel != null ? cmdmodel.Value : "";
                    if (cmdmodel != null && e.Value!=null)
                    {
                        if (Convert.ToInt32(e.Value) == 0)
                        {
                            Okstring = "不通过";
                        }
                        else if (Convert.ToInt32(e.Value) == 1)
                        {
                            Okstring = "通过";
                        }
                        else if (Convert.ToInt32(e.Value) == -1)
                        {
                            Okstring = "正在测试";
                        }
                        // Colour follows the same rule: green only for 1.
                        e.CellStyle.ForeColor = Convert.ToInt32(e.Value) == 1 ? Color.Green : Color.Red;
                        e.Value = Okstring;
                    }
                } else
                {
                    e.Value = Okstring;
                }
            }
        }

        /// <summary>
        /// Watches each active slot and frees it once its local interface has been found on a
        /// different network in three checks in a row. A freed slot has state 0, which is one of
        /// the states CheckDoConnetWifiAndTest accepts for a new device.
        /// </summary>
        void checkWifiNotConnet()
        {
            // Slot 1 is checked only while its test is running and interface 1 is still recorded
            // as joined to testSSID1. The recorded SSID is set by CheckDoConnetWifiAndTest and is
            // not live data, which is why it is re-queried below.
            if (dotesting1 && LocalnetworkInterfacelist.Count>1&&LocalnetworkInterfacelist[1].SSID== testSSID1)
            {
                // Fetches the current interface list each time, passing the "ssid" value of the
                // "wwwwifi" config section. A missing section or key makes ToString throw here.
                IList<WifiConnector.WirelessNetworkInterface> currentLocalWifiNames = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());
                for (int i = 0; i < currentLocalWifiNames.Count; i++)
                {
                    // Interfaces are matched by name, because the stored entry's SSID may be
                    // stale.
                    if (currentLocalWifiNames[i].Name == LocalnetworkInterfacelist[1].Name)
                    {
                        if (currentLocalWifiNames[i].SSID != testSSID1)
                        {
                            // Mismatches are counted rather than acted on at once. For example,
                            // readings of other, other, match reset the count to 0, while other,
                            // other, other reaches 3 and frees the slot.
                            dotry1 += 1;
                            if (dotry1 >= 3)
                            {
                                // Clearing the recorded SSID, stopping the test and setting state
                                // 0 together free slot 1 for the next device.
                                LocalnetworkInterfacelist[1].SSID = "";
                                dotesting1 = false;
                                deviceModel1.wifiname = "";
                                deviceModel1.state = 0;
                                // The label update is posted to the UI thread with BeginInvoke, so
                                // it does not block this method or wait for the change.
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    labeldeviceNo1.Text = "";
                                }));
                                dotry1 = 0;
                            }
                        }
                        else
                        {// 如果发现当前已连接的WiFi名称与测试SSID相符，则将dotry1清零
                            dotry1 = 0;
                        }
                    }
                }
            }
            // Slot 2 works like slot 1, using interface index 2, testSSID2 and its own counter
            // dotry2.
            if (dotesting2 && LocalnetworkInterfacelist.Count > 2 && LocalnetworkInterfacelist[2].SSID == testSSID2)
            {
                IList<WifiConnector.WirelessNetworkInterface> currentLocalWifiNames = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());
                for (int i = 0; i < currentLocalWifiNames.Count; i++)
                {
                    if (currentLocalWifiNames[i].Name == LocalnetworkInterfacelist[2].Name)
                    {
                        // A reading that differs from testSSID2 counts toward the three-strike
                        // limit; a match resets the count.
                        if (currentLocalWifiNames[i].SSID != testSSID2)
                        {
                            dotry2 += 1;
                            if (dotry2 >= 3)
                            {
                                // Frees slot 2 by clearing its recorded SSID, test flag and device
                                // model.
                                LocalnetworkInterfacelist[2].SSID = "";
                                dotesting2 = false;
                                deviceModel2.wifiname = "";
                                deviceModel2.state = 0;
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    labeldeviceNo2.Text = "";
                                }));
                                dotry2 = 0;
                            }
                        }
                        else
                        {// 如果发现当前已连接的WiFi名称与测试SSID相符，则将dotry2清零
                            dotry2 = 0;
                        }
                    }
                }
            }
            // Slot 3 uses interface index 3, testSSID3 and dotry3. It needs at least four
            // interfaces, since index 0 is not a slot.
            if (dotesting3 && LocalnetworkInterfacelist.Count > 3 && LocalnetworkInterfacelist[3].SSID == testSSID3)
            {
                IList<WifiConnector.WirelessNetworkInterface> currentLocalWifiNames = WifiConnector.GetLocalNetworkInterfaceNames(_configuration.GetSection("wwwwifi")["ssid"].ToString());
                for (int i = 0; i < currentLocalWifiNames.Count; i++)
                {
                    if (currentLocalWifiNames[i].Name == LocalnetworkInterfacelist[3].Name)
                    {
                        if (currentLocalWifiNames[i].SSID != testSSID3)
                        {
                            dotry3 += 1;
                            if (dotry3 >= 3)
                            {
                                // Frees slot 3 the same way as slots 1 and 2.
                                LocalnetworkInterfacelist[3].SSID = "";
                                dotesting3 = false;
                                deviceModel3.wifiname = "";
                                deviceModel3.state = 0;
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    labeldeviceNo3.Text = "";
                                }));
                                dotry3 = 0;
                            }
                        }
                        else
                        {// 如果发现当前已连接的WiFi名称与测试SSID相符，则将dotry3清零
                            dotry3 = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 检查有没有wifi，有wifi就自动去连接，不管到底有多少个WiFi可以连接，还有机器是什么状态的。
        /// </summary>
        private async void CheckDoConnetWifiAndTest()
        {
            // With no discovered device networks, the pass does nothing but still reschedules
            // itself below.
            if (DevWifiList.Count>0)
            {
                // The lock on lockerCheck is held for the whole pass. The inner lock statements
                // below take the same object on the same thread, so they re-enter rather than
                // block.
                lock (lockerCheck)
                {
                    foreach (string ssid in DevWifiList.Keys)
                    {
                        var devWifi = DevWifiList[ssid];
                        // A network is a candidate only if it is not yet marked connected and no
                        // slot already holds its SSID. This keeps the same device from being
                        // assigned twice.
                        if (devWifi != null
                            //机器未设置过
                            && !devWifi.isConnected && ssid != deviceModel1.wifiname && ssid != deviceModel2.wifiname && ssid != deviceModel3.wifiname)
                        {
                            // Slots are filled in order 1, 2, 3; a slot is free when its state is
                            // 0 or 3. Because of else-if, a free slot 1 with no interface 1 skips
                            // this SSID without trying slots 2 or 3, and the loop moves on to the
                            // next SSID.
                            if (deviceModel1.state == 0 || deviceModel1.state == 3)
                            {
                                // Slot 1 uses wireless interface index 1. When that interface does
                                // not exist, no break happens and the next SSID is considered.
                                if (LocalnetworkInterfacelist.Count > 1)
                                {
                                    var localwifi = LocalnetworkInterfacelist[1];
                                    // The interface is dropped from its current network first if
                                    // it is on some other SSID.
                                    if (localwifi.SSID != ssid && LocalnetworkInterfacelist.Count() > 1)
                                    {
                                        Log.Error("系统断开 wifi" + LocalnetworkInterfacelist[1].Name);
                                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[1].Name);
                                    }
                                    Log.Error("当前电脑wifi" + localwifi.SSID + " 与机器wifi " + ssid + "不一样，准备连接wifi");
                                    // Joins the device network through the API with a fixed
                                    // passphrase. The result decides between claiming the slot and
                                    // discarding the SSID.
                                    if (WifiConnector.ConnectToWifiByAPI(localwifi.Name, ssid, "12345678"))
                                    {
                                        Serilog.Log.Error("ConnectToWifiByAPI 完成");
                                        // Records the joined SSID, which checkWifiNotConnet later
                                        // compares with the live interface state.
                                        LocalnetworkInterfacelist[1].SSID = ssid;
                                        string[] ssidpart = ssid.Split("_");
                                        string ip = "";
                                        if (ssidpart.Count() == 3)
                                        {
                                            try
                                            {
                                                int part2 = int.Parse(ssidpart[1]);
                                                int part3 = int.Parse(ssidpart[2]);
                                                ip = Public.DeviceHost("192.168." + part2.ToString() + "." + part3.ToString());
                                            }
                                            catch (Exception)
                                            {
                                                Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                                                connectLoopStarted = false;
                                                return;
                                            }
                                        }
                                        // With an empty ip the slot is not claimed and its state
                                        // is unchanged, but the interface stays joined and the
                                        // pass still ends at the break.
                                        if (ip != "")
                                        {
                                            // Claims slot 1: state 1 marks it busy, and
                                            // isConnected keeps later passes from choosing this
                                            // network again.
                                            deviceModel1.wifiname = ssid;
                                            deviceModel1.macid = devWifi.BSSID;
                                            deviceModel1.state = 1;
                                            devWifi.isConnected = true;
                                            // BeginInvoke needs a window handle, so the label is
                                            // updated only once the form's handle exists.
                                            if (this.IsHandleCreated)
                                            {
                                                this.BeginInvoke(new MethodInvoker(() =>
                                                {
                                                    labeldeviceNo1.Text = ssid;
                                                }));
                                            }
                                            // Hands the computed IP and the network's SSID to the
                                            // slot 1 test routine.
                                            DoTestGrid1(ip, devWifi.SSID);
                                        }
                                        // Only one device is connected per pass; the next free
                                        // slot is filled on a later pass.
                                        break;
                                    }
                                    else
                                    {
                                        // A network that cannot be joined is removed from
                                        // DevWifiList. The break comes straight after, so the
                                        // enumeration over Keys does not continue after the
                                        // removal.
                                        lock (lockerCheck)
                                        {
                                            DevWifiList.Remove(ssid);
                                        }
                                        // The notice closes itself after 5000 ms.
                                        AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                        break;
                                    }
                                }
                            }
                            else if (deviceModel2.state == 0 || deviceModel2.state == 3)
                            {
                                // Slot 2 is used only when slot 1 is busy, and mirrors slot 1 on
                                // interface index 2.
                                if (LocalnetworkInterfacelist.Count > 2)
                                {
                                    var localwifi = LocalnetworkInterfacelist[2];
                                    if (localwifi.SSID != ssid && LocalnetworkInterfacelist.Count() > 2)
                                    {
                                        Log.Error("系统断开 wifi " + LocalnetworkInterfacelist[2].Name);
                                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[2].Name);
                                    }

                                    // A successful join records the SSID and derives the IP
                                    // exactly as for slot 1.
                                    if (WifiConnector.ConnectToWifiByAPI(localwifi.Name, ssid, "12345678"))
                                    {
                                        LocalnetworkInterfacelist[2].SSID = ssid;
                                        string[] ssidpart = ssid.Split("_");
                                        string ip = "";
                                        if (ssidpart.Count() == 3)
                                        {
                                            try
                                            {
                                                int part2 = int.Parse(ssidpart[1]);
                                                int part3 = int.Parse(ssidpart[2]);
                                                ip = Public.DeviceHost("192.168." + part2.ToString() + "." + part3.ToString());
                                            }
                                            catch (Exception)
                                            {
                                                // A bad SSID format also ends the loop, here from
                                                // slot 2.
                                                Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                                                connectLoopStarted = false;
                                                return;
                                            }
                                        }

                                        if (ip != "")
                                        {
                                            // Claims slot 2 and marks the network as taken.
                                            deviceModel2.wifiname = ssid;
                                            deviceModel2.macid = devWifi.BSSID;
                                            deviceModel2.state = 1;
                                            devWifi.isConnected = true;
                                            if (this.IsHandleCreated)
                                            {
                                                this.BeginInvoke(new MethodInvoker(() =>
                                                {
                                                    labeldeviceNo2.Text = ssid;
                                                }));
                                            }
                                            // Starts the slot 2 test on the derived IP.
                                            DoTestGrid2(ip, devWifi.SSID);
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        // Drops the unreachable network and stops enumerating, as
                                        // in slot 1.
                                        lock (lockerCheck)
                                        {
                                            DevWifiList.Remove(ssid);
                                        }
                                        AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                        break;
                                    }
                                }
                            }
                            else if (deviceModel3.state == 0 || deviceModel3.state == 3)
                            {
                                // Slot 3 is used only when slots 1 and 2 are both busy; it needs
                                // interface index 3.
                                if (LocalnetworkInterfacelist.Count > 3)
                                {
                                    var localwifi = LocalnetworkInterfacelist[3];
                                    if (localwifi.SSID != ssid && LocalnetworkInterfacelist.Count() > 3)
                                    {
                                        Log.Error("系统断开 wifi" + LocalnetworkInterfacelist[3].Name);
                                        WifiConnector.DisconnectToWifiByCmd(LocalnetworkInterfacelist[3].Name);
                                    }
                                    // Join, IP derivation and failure handling follow the slot 1
                                    // steps.
                                    if (WifiConnector.ConnectToWifiByAPI(localwifi.Name, ssid, "12345678"))
                                    {
                                        LocalnetworkInterfacelist[3].SSID = ssid;
                                        string[] ssidpart = ssid.Split("_");
                                        string ip = "";
                                        if (ssidpart.Count() == 3)
                                        {
                                            try
                                            {
                                                int part2 = int.Parse(ssidpart[1]);
                                                int part3 = int.Parse(ssidpart[2]);
                                                ip = Public.DeviceHost("192.168." + part2.ToString() + "." + part3.ToString());
                                            }
                                            catch (Exception)
                                            {
                                                Log.Error("机器的wifi名格式不对，需要这样的格式：XXXX_169_101");
                                                connectLoopStarted = false;
                                                return;
                                            }
                                        }
                                        if (ip != "")
                                        {
                                            // Claims slot 3 for this network.
                                            deviceModel3.wifiname = ssid;
                                            deviceModel3.macid = devWifi.BSSID;
                                            deviceModel3.state = 1;
                                            devWifi.isConnected = true;
                                            if (this.IsHandleCreated)
                                            {
                                                this.BeginInvoke(new MethodInvoker(() =>
                                                {
                                                    labeldeviceNo3.Text = ssid;
                                                }));
                                            }
                                            // Starts the slot 3 test.
                                            DoTestGrid3(ip, devWifi.SSID);
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        // On a failed join the network is removed and the pass
                                        // ends.
                                        lock (lockerCheck)
                                        {
                                            DevWifiList.Remove(ssid);
                                        }
                                        AutoClosingMessageBox.Show(ssid + " 这个wifi无法连接，自动换下个设备", "提示", 5000);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // After a two-second pause the method queues itself on the thread pool again, so it
            // keeps polling until one of the returns in the catch blocks ends the chain.
            await Task.Delay(2000);

            //递归调用
            await Task.Run(() => CheckDoConnetWifiAndTest());
        }


        /// <summary>
        /// Timer handler that runs one connection pass in the background, skipping the tick if the
        /// previous one still holds _semaphore.
        /// </summary>
        private async void wlanConnctWiftimer_Tick(object sender, EventArgs e)
        {
            // WaitAsync with a zero timeout returns false at once instead of waiting, so
            // overlapping ticks are dropped, not queued.
            if (!await _semaphore.WaitAsync(TimeSpan.Zero))
            {
                return; // 无法获取信号量（即当前有另一个实例在执行），直接返回
            }

            // CheckDoConnetWifiAndTest is async void, so the awaited Task.Run finishes when the
            // pass reaches its first await. The semaphore therefore covers that synchronous part
            // only, and exceptions thrown after it are not seen by this catch.
            try
            {
                // 将耗时操作放在异步方法中执行
                await Task.Run(() => CheckDoConnetWifiAndTest());
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Releasing in finally keeps later ticks from being locked out after a failure.
                _semaphore.Release(); // 释放信号量
            }
        }

        /// <summary>
        /// Timer handler that rescans for device networks matching the saved prefix, then refreshes
        /// the tree view.
        /// </summary>
        private void WifiTimer_Tick(object sender, EventArgs e)
        {
            // Nothing is scanned until button1 has set a non-empty prefix.
            if (wifipre != "")
            {
                Task.Run(() =>
                {
                    try
                    {
                        // The scan uses interface 0 and needs at least two interfaces. Errors
                        // inside the background task are swallowed.
                        if (LocalnetworkInterfacelist.Count > 1)
                        {
                            WifiScan.WifiApi.Snapshoot2(wifipre, LocalnetworkInterfacelist[0].Name);
                            ScanWifiList();
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                });
                // refreshTree is queued right away and does not wait for the background scan, so
                // it may show the list from an earlier tick.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        refreshTree();
                    }));
                }
            }
        }

        /// <summary>
        /// Starts a test round: saves the prefix, resets all three slots, discards networks already
        /// visible, then prompts for power-on and starts the connection loop.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // The prefix comes from the text box. If deleting saved networks throws, the user
                // is asked for valid characters and nothing else changes.
                wifipre = textBoxwifi.Text;
                // 删除已保存网络
                WifiConnector.DeleteAllwifi(wifipre);
            }
            catch (Exception ex)
            {
                MessageBox.Show("请输入正确的字符");
                return;
            }
            // testedList is cleared even when the prefix is empty; it is refilled below from the
            // networks present before power-on.
            testedList.Clear();
            if (wifipre != "")
            {
                // The prefix is saved under UserSettings/wifiname in config.ini next to the
                // executable.
                GlobalVars.WriteIniValue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"), "UserSettings", "wifiname", wifipre);
                // Any running video players for the three slots are stopped before the slots are
                // reset.
                if (mp != null && mp.IsPlaying)
                {
                    mp.Stop();
                }
                if (mp2 != null && mp2.IsPlaying)
                {
                    mp2.Stop();
                }
                if (mp3 != null && mp3.IsPlaying)
                {
                    mp3.Stop();
                }
                // Every slot goes back to state 0 with empty SSID, IP, device id, barcode and test
                // SSID, so the loop sees all three slots as free.
                labeldeviceNo1.Text = "";
                labeldeviceNo2.Text = "";
                labeldeviceNo3.Text = "";
                deviceModel1.wifiname = "";
                deviceModel1.state = 0;
                deviceModel2.wifiname = "";
                deviceModel2.state = 0;
                deviceModel3.wifiname = "";
                deviceModel3.state = 0;
                dotesting1 = false;
                dotesting2 = false;
                dotesting3 = false;
                testip1 = "";
                testip2 = "";
                testip3 = "";
                deviceId1 = "";
                deviceId2 = "";
                deviceId3 = "";
                barCode1 = "";
                barCode2 = "";
                barCode3 = "";
                testSSID1 = "";
                testSSID2 = "";
                testSSID3 = "";
                // Scanning is enabled, and stopScam stays raised while the modal
                // AutoCloseMessageForm is open.
                WifiTimer.Enabled = true;
                stopScam = true;
                new AutoCloseMessageForm().ShowDialog();
                // Networks already discovered are copied into testedList and then removed from
                // DevWifiList, so the loop starts from an empty list.
                foreach (string ii in DevWifiList.Keys)
                {
                    testedList.Add(ii);
                }
                DevWifiList.Clear();
                // The power-on prompt closes after 6000 ms, after which stopScam is lowered.
                AutoClosingMessageBox.Show("现在可以给机器上电了!", "提示", 6000);
                stopScam = false;
                // 连接循环只启动一次，之后每2秒自己重排；CheckDoConnetWifiAndTest 在 return 处停下后，再按一次重新启动
                if (!connectLoopStarted)
                {
                    // The flag is set before the loop is started, so a second click while the loop
                    // runs does not start another one.
                    connectLoopStarted = true;
                    await Task.Run(() => CheckDoConnetWifiAndTest());
                }
            }
        }
        //网口1.查看视频按钮
        private void btnrefresh1_Click(object sender, EventArgs e)
        {
            // Shows the RTSP stream of the device at slot 1's current IP, using the shared
            // rtspmodel.
            showRTSPvideo(testip1, rtspmodel);
        }
        //网口2.查看视频按钮
        private void btnrefresh2_Click(object sender, EventArgs e)
        {
            // Same as slot 1 for the slot 2 IP.
            showRTSPvideo2(testip2, rtspmodel);
        }
        private void btnrefresh3_Click(object sender, EventArgs e)
        {
            // Same as slot 1 for the slot 3 IP.
            showRTSPvideo3(testip3, rtspmodel);
        }
        /// <summary>
        /// Moves slot 1's panel8 between its own panel4 and the main split panel. The button text
        /// is the toggle state, so changing the "全屏" caption breaks the toggle.
        /// </summary>
        private void btnfullscren1_Click(object sender, EventArgs e)
        {
            if (btnfullscren1.Text == "全屏")
            {
                //测试界面中1号的取出到大屏显示
                panel4.Controls.Remove(panel8);
                // The panel is removed from panel4 first, then docked in scMain.Panel2 and brought
                // to the front over other content.
                scMain.Panel2.Controls.Add(panel8);
                panel8.Dock = DockStyle.Fill;
                panel8.Location = new System.Drawing.Point(0, 0);     //[左,上]
                panel8.BringToFront();
                btnfullscren1.Text = "退出屏幕";
            }
            else
            {
                //大屏放大的放回到测试界面中1号
                scMain.Panel2.Controls.Remove(panel8);
                // Putting panel8 back restores the slot layout and the "全屏" caption.
                panel4.Controls.Add(panel8);
                panel8.Dock = DockStyle.Fill;
                panel8.Location = new System.Drawing.Point(0, 0);     //[左,上]
                panel8.BringToFront();
                btnfullscren1.Text = "全屏";
            }
        }
        /// <summary>
        /// Same toggle for slot 2, moving panel9 between panel6 and scMain.Panel2.
        /// </summary>
        private void btnfullscren2_Click(object sender, EventArgs e)
        {
            if (btnfullscren2.Text == "全屏")
            {
                //测试界面中2号的取出到大屏显示
                panel6.Controls.Remove(panel9);
                scMain.Panel2.Controls.Add(panel9);
                panel9.Dock = DockStyle.Fill;
                panel9.Location = new System.Drawing.Point(0, 0);     //[左,上]
                panel9.BringToFront();
                btnfullscren2.Text = "退出屏幕";
            }
            else
            {
                //大屏放大的放回到测试界面中2号
                scMain.Panel2.Controls.Remove(panel9);
                panel6.Controls.Add(panel9);
                panel9.Dock = DockStyle.Fill;
                panel9.Location = new System.Drawing.Point(0, 0);     //[左,上]
                panel9.BringToFront();
                btnfullscren2.Text = "全屏";
            }
        }

        /// <summary>
        /// Same toggle for slot 3, moving panel10 between panel7 and scMain.Panel2.
        /// </summary>
        private void btnfullscren3_Click(object sender, EventArgs e)
        {
            if (btnfullscren3.Text == "全屏")
            {
                //测试界面中3号的取出到大屏显示
                panel7.Controls.Remove(panel10);
                scMain.Panel2.Controls.Add(panel10);
                panel10.Dock = DockStyle.Fill;
                panel10.Location = new System.Drawing.Point(0, 0);     //[左,上]
                panel10.BringToFront();
                btnfullscren3.Text = "退出屏幕";
            }
            else
            {
                //大屏放大的放回到测试界面中3号
                scMain.Panel2.Controls.Remove(panel10);
                panel7.Controls.Add(panel10);
                panel10.Dock = DockStyle.Fill;
                panel10.Location = new System.Drawing.Point(0, 0);     //[左,上]
                panel10.BringToFront();
                btnfullscren3.Text = "全屏";
            }
        }
    }
}
