/*
 * Declares two static lock objects and two delegate types for this partial form, covering a device
 * IP alone or alongside a device id and bar number.
 */
using VELSANIA.DashCam.Comm;
using System.Threading;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByQZForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Static, so every instance of the form shares this one lock object.
        /// </summary>
        private static readonly object lockerDB = new object();
        private static readonly object lockerCheck = new object();

        private delegate void UpdateIPDelegate(string DeviceIP);
        //线程直接委托
        private delegate void MyDelegate(string DeviceIP, string deviceId, string devicebarno);
        
    }
}
