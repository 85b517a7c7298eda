/*
 * Holds one device's address, identifiers and three test counts, either left empty for the
 * properties to be set later or copied field by field from a core LocalDeviceResult.
 */
namespace VELSANIA.DashCam.Production
{
    class LocalDevice
    {
        public LocalDevice()
        {

        }

        /// <summary>
        /// Copies each value from the model as it is, with no checks; a null model throws
        /// NullReferenceException at the first read.
        /// </summary>
        public LocalDevice(VELSANIA.DashCam.Core.Entities.LocalDeviceResult model)
        {
            DeviceIP = model.DeviceIp;
            DeviceID = model.DeviceId;
            DeviceBarNo = model.DeviceBarNo;
            Tested = model.Tested;
            AutoTested = model.AutoTested;
            ManualTested = model.ManualTested;

        }

        public string DeviceIP { get; set; }
        public string DeviceID { get; set; }
        public string DeviceBarNo { get; set; }
        public int Tested { get; set; }
        public int AutoTested { get; set; }
        public int ManualTested { get; set; }
    }
}
