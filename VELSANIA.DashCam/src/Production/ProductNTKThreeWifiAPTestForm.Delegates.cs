/*
 * Declares per-class state for this form: a static form reference, two delegate signatures taking
 * device strings, and two static lock objects.
 */
using VELSANIA.DashCam.Comm;
using System.Net.Http;
using System.Threading;
using System.Windows.Forms;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductNTKThreeWifiAPTestForm : Form, IMessageReceiver
    {


        private static ProductNTKThreeWifiAPTestForm frm = null;
        delegate void MyDelegate(string DeviceIP, string deviceId, string devicebarno);
        delegate void UpdateIPDelegate(string DeviceIP);

        /// <summary>
        /// Both lockers are static, so each is shared by every instance of the form.
        /// </summary>
        private static readonly object lockerDB = new object();
        private static readonly object lockerCheck = new object();
    }
}
