/*
 * Declares two private delegate types that take an IP string, one with two more device strings,
 * plus static fields shared by every instance of the form: a form reference that starts null and
 * two lock objects.
 */
using DirectShowLib;
using LibVLCSharp.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.UsbTest;
using SimpleWifi;
using System.IO.Ports;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByFHForm : Form, IMessageReceiver
    {
        private delegate void MyDelegate(string DeviceIP, string deviceId, string devicebarno);
        private delegate void UpdateIPDelegate(string DeviceIP);

        /// <summary>
        /// Static, so all instances share one reference, which stays null until something assigns
        /// it.
        /// </summary>
        private static ProductThreeWifiAP_ByFHForm frm = null;
        /// <summary>
        /// Static and readonly, so every instance locks the same object; lockerCheck below is a
        /// separate lock that works the same way.
        /// </summary>
        private static readonly object lockerDB = new object();
        private static readonly object lockerCheck = new object();
    }
}
