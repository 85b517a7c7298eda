using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using NPOI.OpenXml4Net.Util;
using NPOI.POIFS.Crypt.Dsig;
using NPOI.Util;
using OpenCvSharp;
using QRCoder;
using VELSANIA.DashCam.Core.Extensions;
using VELSANIA.DashCam.Core.Models;
using SimpleWifi;
using System.Drawing.Imaging;
using System.Management;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductNTKThreeWifiAPTestForm : Form, IMessageReceiver
    {


        /// <summary>
        /// Static and null until assigned, so every instance shares one reference.
        /// </summary>
        private static ProductNTKThreeWifiAPTestForm frm = null;
        delegate void MyDelegate(string DeviceIP, string deviceId, string devicebarno);
        delegate void UpdateIPDelegate(string DeviceIP);

        /// <summary>
        /// Static, so every instance of this form shares one lock; readonly keeps the lock object
        /// from being replaced while a thread holds it.
        /// </summary>
        private static readonly object lockerDB = new object();
        /// <summary>
        /// Kept separate from lockerDB, so code holding one lock never waits on code holding the
        /// other.
        /// </summary>
        private static readonly object lockerCheck = new object();
    }
}
