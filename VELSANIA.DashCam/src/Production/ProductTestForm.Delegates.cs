/*
 * Declares two private nested delegate types on the form, both taking the device IP string first.
 */
using System;
using System.Windows.Forms;
using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductTestForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Parameter order is fixed: any method bound here must take IP, id, then devicebarno.
        /// </summary>
        delegate void MyDelegate(String DeviceIP,string deviceId,string devicebarno);
        delegate void UpdateIPDelegate(String DeviceIP);
    }
}
