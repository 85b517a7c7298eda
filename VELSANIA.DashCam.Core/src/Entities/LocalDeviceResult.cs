namespace VELSANIA.DashCam.Core.Entities {
    /// <summary>
    /// 本地测试完成的记录
    /// </summary>
    public class LocalDeviceResult : BaseEntity {

        public int OrderId { set; get; }

        public int ProcessId { set; get; }

        /// <summary>
        /// 设备端口IP
        /// </summary>
        public string DeviceIp { set; get; }

        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceId { set; get; }

        /// <summary>
        /// 设备包装条码
        /// </summary>
        public string DeviceBarNo { set; get; }

        /// <summary>
        /// 已检测的数据
        /// </summary>
        public int Tested { set; get; }

        /// <summary>
        /// 已自动测试的数据
        /// </summary>
        public int AutoTested { set; get; }

        /// <summary>
        /// 已手动测试的数据
        /// </summary>
        public int ManualTested { set; get; }

        public DateTime CreatedOn { set; get; }
    }
}
