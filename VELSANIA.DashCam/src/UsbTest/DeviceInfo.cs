namespace VELSANIA.DashCam.UsbTest
{
    /// <summary>
    /// 设备信息类
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// 设备COM口
        /// </summary>
        public string PortName { get; set; }

        /// <summary>
        /// 硬件ID
        /// </summary>
        public string HardwareId { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceType Type { get; set; }
    }

    /// <summary>
    /// 设备类型
    /// </summary>
    public enum DeviceType
    {
        SerialPort
    }
}
