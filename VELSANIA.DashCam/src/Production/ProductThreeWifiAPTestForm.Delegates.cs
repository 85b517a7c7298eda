/*
 * Declares, for this part of the partial test form, two private delegate types that carry a device
 * IP (one also carries a device ID and bar number), two static lock objects, and an enum holding
 * the test grid's column number.
 */
using VELSANIA.DashCam.Comm;
using DirectShowLib;
using LibVLCSharp.Shared;
using Microsoft.Win32;
using Newtonsoft.Json;
using NPOI.SS.Formula.Functions;
using NPOI.SS.UserModel;
using QRCoder;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Management;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using OpenCvSharp;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.UsbTest;
using SimpleWifi;
using Size = System.Drawing.Size;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAPTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// 封装委托，传递参数
        /// </summary>
        /// <param name="DeviceIP"></param>
        /// <param name="deviceId"></param>
        /// <param name="devicebarno"></param>

        private delegate void MyDelegate(string DeviceIP, string deviceId, string devicebarno);

        /// <summary>
        /// Unlike MyDelegate, this signature carries only the IP string.
        /// </summary>
        private delegate void UpdateIPDelegate(string DeviceIP);
        /// <summary>
        /// Static, so one lock is shared by every instance of the form; readonly keeps its identity
        /// fixed.
        /// </summary>
        private static readonly object lockerDB = new object();
        /// <summary>
        /// Separate from lockerDB, so code locking one object does not block code locking the
        /// other.
        /// </summary>
        private static readonly object lockerCheck = new object();
    }

    /// <summary>
    /// 测试表格的列号：Test 是测试项点击列
    /// </summary>
    public enum TestGridColumnIndex
    {
        Test = 3
    }
}
