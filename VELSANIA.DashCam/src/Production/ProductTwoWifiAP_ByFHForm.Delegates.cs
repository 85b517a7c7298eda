/*
 * Declares two private delegate signatures on the production form. It also declares two enums: the
 * state of a test slot holding a connected device, and the status codes passed to
 * UpdateTestStatus.
 */
using VELSANIA.DashCam.Comm;
using DirectShowLib;
using LibVLCSharp.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core;
using Serilog;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTwoWifiAP_ByFHForm : Form, IMessageReceiver 
    {
        private delegate void UpdateIPDelegate(string DeviceIP);

        private delegate void MyDelegate(string DeviceIP,string deviceId,string devicebarno);

    }

    /// <summary>
    /// 测试位（连上的机器）的状态
    /// </summary>
    public enum DeviceState
    {
        Offline = 0,
        Connected = 1,
        /// <summary>
        /// No member has the value 2; Cmplate is 3.
        /// </summary>
        Cmplate = 3
    }

    /// <summary>
    /// UpdateTestStatus 的测试状态
    /// </summary>
    public enum TestState
    {
        /// <summary>
        /// Error, at -1, is the only TestState member.
        /// </summary>
        Error = -1
    }
}
