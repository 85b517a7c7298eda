/*
 * Polls the USB and Wi-Fi state of up to three test slots and handles a few form events.
 * timer1_Tick reads the port manager's active ports. It resends the check command to ports that
 * have no active test, using the dotest flags, the row counts of the three grids and the port
 * names held in labelusb1..3. WifiTimer_Tick runs the Wi-Fi snapshot and the ScanWifiList scan off
 * the UI thread. ScanWifiList matches each found SSID to a slot by its wifiname field and reports
 * its signal through showWifiDBResult.
 */
using VELSANIA.DashCam.Production;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WifiScan;

namespace VELSANIA.DashCam.UsbTest
{
    public partial class UsbDShowTestForm : Form
    {
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Nothing happens until a port manager exists, so ticks before connection setup are
            // ignored.
            if (_portManager != null)
            {
                // GetActivePorts is called again for each index below, so the two-port branch
                // relies on the count staying at 2 throughout this tick.
                if (_portManager.GetActivePorts().Count == 2)
                {
                    // Slot 1 is idle but already has grid rows, so the check goes to whichever
                    // active port is not the one shown in labelusb2; if labelusb2 matches neither
                    // port, nothing is sent.
                    if (dotest1 == false && dtGridView1.Rows.Count > 0)
                    {
                        if (labelusb2.Text == _portManager.GetActivePorts()[0])
                        {
                            Serilog.Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
                            SendCheckCMD(_portManager.GetActivePorts()[1]);
                        }
                        else if (labelusb2.Text == _portManager.GetActivePorts()[1])
                        {
                            Serilog.Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
                            SendCheckCMD(_portManager.GetActivePorts()[0]);
                        }
                    }
                    // While slot 1's grid is empty, waittimes1 counts ticks: ticks 1 to 4 only
                    // increment it, tick 5 reaches 5, resends the check and resets it to 0, so the
                    // resend repeats every fifth tick.
                    if (dotest1 == false && dtGridView1.Rows.Count == 0)
                    {
                        waittimes1++;
                        if (waittimes1 >= 5)
                        {
                            if (labelusb2.Text == _portManager.GetActivePorts()[0])
                            {
                                Serilog.Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
                                SendCheckCMD(_portManager.GetActivePorts()[1]);
                            }
                            else if (labelusb2.Text == _portManager.GetActivePorts()[1])
                            {
                                Serilog.Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
                                SendCheckCMD(_portManager.GetActivePorts()[0]);
                            }
                            waittimes1 = 0;
                        }

                    }
                    // This is one if/else-if/else chain, unlike slot 1's two separate ifs, so
                    // exactly one of its three branches runs per tick.
                    if (dotest2 == false && dtGridView2.Rows.Count > 0)
                    {
                        if (labelusb1.Text == _portManager.GetActivePorts()[0])
                        {
                            Serilog.Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
                            SendCheckCMD(_portManager.GetActivePorts()[1]);
                        }
                        else if (labelusb1.Text == _portManager.GetActivePorts()[1])
                        {
                            Serilog.Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
                            SendCheckCMD(_portManager.GetActivePorts()[0]);
                        }
                    }
                    else if (dotest2 == false && dtGridView2.Rows.Count == 0)
                    {
                        waittimes2++;
                        if (waittimes2 >= 5)
                        {
                            if (labelusb1.Text == _portManager.GetActivePorts()[0])
                            {
                                Serilog.Log.Error("启动重连=" + _portManager.GetActivePorts()[1]);
                                SendCheckCMD(_portManager.GetActivePorts()[1]);
                            }
                            else if (labelusb1.Text == _portManager.GetActivePorts()[1])
                            {
                                Serilog.Log.Error("启动重连=" + _portManager.GetActivePorts()[0]);
                                SendCheckCMD(_portManager.GetActivePorts()[0]);
                            }
                            waittimes2 = 0;
                        }


                    }
                    else
                    {
                        // This branch runs when dotest2 is true; waittimes1 is cleared only once
                        // slot 1 is testing or has rows, so slot 1's count survives while its grid
                        // is still empty.
                        if (dotest1 || dtGridView1.Rows.Count > 0)
                            waittimes1 = 0;
                        waittimes2 = 0;

                    }
                  
                }
                else if (_portManager.GetActivePorts().Count == 3)
                {
                    if (dotest1 == false && dtGridView1.Rows.Count > 0)
                    {
                        // ToList materializes the filtered ports before sending; for example, with
                        // ports A, B, C, labelusb2 = B and labelusb3 = C, only A gets the check.
                        foreach (string item in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(_portManager.GetActivePorts(), item => item != labelusb2.Text && item != labelusb3.Text)))
                        {
                            Serilog.Log.Error("启动重连=" + item);
                            SendCheckCMD(item);
                        }
                    }

                    else if (dotest2 == false && dtGridView2.Rows.Count > 0)
                    {
                        foreach (string item in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(_portManager.GetActivePorts(), item => item != labelusb1.Text && item != labelusb3.Text)))
                        {
                            Serilog.Log.Error("启动重连=" + item);
                            SendCheckCMD(item);
                        }
                    }

                    else if (dotest3 == false && dtGridView3.Rows.Count > 0)
                    {
                        foreach (string item in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(_portManager.GetActivePorts(), item => item != labelusb1.Text && item != labelusb2.Text)))
                        {
                            Serilog.Log.Error("启动重连=" + item);
                            SendCheckCMD(item);
                        }
                    }
                }

            }
        }

        private void button1_Click(object sender, EventArgs e)
        {   
            // An empty msgidlist is taken to mean that no device has been connected over USB yet,
            // so the item dialog is not opened.
            if (msgidlist != "") {
                
                testItemListform = new TestItemListForm(msgidlist,0);
                testItemListform.ShowDialog();
                // msgidlist is replaced only when the dialog closes with OK; cancelling keeps the
                // previous list.
                if (testItemListform.DialogResult ==
                      DialogResult.OK)
                {

                    msgidlist = testItemListform.returnKey;

                }
            }
            else
            {
                // Shows a message box that closes itself after the given delay.
                AutoClosingMessageBox.Show("请先通过usb连接测试机器", "提示", 40000);
            }
            

        }
        private void UsbDShowTestForm_Activated(object sender, EventArgs e)
        {







        }
        private void dtGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {


        }

        #region wifi
        /// <summary>
        /// Reads the networks found by the last snapshot and reports the signal of each one whose
        /// SSID matches a configured slot name.
        /// </summary>
        private void ScanWifiList()
        {

            // Networks are sorted by signal strongest first, with null entries ranked as signal 0
            // and then skipped below.
            foreach (WifiDevice wifiList in WifiDevice.List())
                foreach (var wifiitem in wifiList.Networks(wifipre).OrderByDescending(o => o?.Signal ?? 0).ToArray())
                {

                    if (wifiitem != null)
                    {
                        if (wifiitem.SSID.Contains(wifipre))
                        {

                            Log.Information("找到机器SSID " + wifiitem.SSID);
                            DevWifi devWifi = new DevWifi();
                            devWifi.Signal = wifiitem.Signal;
                            devWifi.SSID = wifiitem.SSID;
                            devWifi.BSSID = wifiitem.BSSID;
                            devWifi.testcout = 1;

                            // An empty wifiname never matches, so unconfigured slots get no
                            // result; an SSID equal to two slot names is credited only to the
                            // first.
                            if (wifiitem.SSID == wifiname1 && wifiname1 != "")
                            {
                                // The result goes to the port shown in that slot's label, with a
                                // fixed "5" argument and the signal as text.
                                showWifiDBResult(this.labelusb1.Text, "5", devWifi.Signal.ToString() ?? "");


                            }
                            else if (wifiitem.SSID == wifiname2 && wifiname2 != "")
                            {
                                showWifiDBResult(this.labelusb2.Text, "5", devWifi.Signal.ToString() ?? "");


                            }
                            else if (wifiitem.SSID == wifiname3 && wifiname3 != "")
                            {
                                showWifiDBResult(this.labelusb3.Text, "5", devWifi.Signal.ToString() ?? "");


                            }



                        }
                    }


                }



        }
        /// <summary>
        /// Does its work on the thread pool, so a slow Wi-Fi snapshot or scan does not block the UI
        /// timer thread.
        /// </summary>
        void WifiTimer_Tick(object sender, EventArgs e)
        {

            Task.Run(() =>
            {
                try
                {
                    // The scan runs only when at least one local network interface is listed.
                    if (LocalnetworkInterfacelist.Count > 0)
                    {
                        // The snapshot must run before ScanWifiList, which reads the networks it
                        // collected for the same prefix.
                        WifiApi.Snapshoot(wifipre);
                        ScanWifiList();

                    }
                }
                catch (Exception)
                {

                }


            }

            );

        }
        #endregion

        /// <summary>
        /// Uses the standard WinForms dispose pattern: the designer's components container is
        /// disposed only on explicit disposal, and then the base Form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
