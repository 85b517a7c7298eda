
/*
 * Declares two private delegate signatures for the production test form's partial class, both
 * taking device data as strings.
 */
using System.Windows.Forms;

using VELSANIA.DashCam.Comm;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeTestForm : Form, IMessageReceiver
    {

        /// <summary>
        /// Parameters arrive in order: IP, device id, then bar number.
        /// </summary>
        private delegate void MyDelegate(string DeviceIP, string deviceId, string devicebarno);
        /// <summary>
        /// Carries only the device IP.
        /// </summary>
        private delegate void UpdateIPDelegate(string DeviceIP);
    }
}
