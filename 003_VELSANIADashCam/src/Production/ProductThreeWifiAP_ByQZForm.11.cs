using Microsoft.EntityFrameworkCore.Migrations;
using NPOI.HSSF.Record;
using VELSANIA.DashCam.Core;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Production;
using System.Threading;
using static System.Net.WebRequestMethods;
using Timer = System.Windows.Forms.Timer;

namespace VELSANIA.DashCam.Production
{
    public partial class ProductThreeWifiAP_ByQZForm : Form, IMessageReceiver
    {
        /// <summary>
        /// Static, so this single reference is shared by all instances of the form.
        /// </summary>
        private static ProductThreeWifiAP_ByQZForm frm = null;
        /// <summary>
        /// Static and readonly, so every instance and thread locks the same object, which can never
        /// be swapped out.
        /// </summary>
        private static readonly object lockerDB = new object();
        /// <summary>
        /// Kept separate from lockerDB, so holding one lock never blocks code waiting on the other.
        /// </summary>
        private static readonly object lockerCheck = new object();

        private delegate void UpdateIPDelegate(string DeviceIP);
        //线程直接委托
        private delegate void MyDelegate(string DeviceIP, string deviceId, string devicebarno);
        
    }
}
