namespace VELSANIA.DashCam.Core.Entities {
    /// <summary>
    /// 本地测试结果
    /// </summary>
    public class LocalTestResult : BaseEntity {

        public int OrderId { set; get; }

        public int DeviceModeId { get; set; }
        
        public int ProcessId { set; get; }

        public string ProductId { set; get; }

        public string BarCode { set; get; }

        /// <summary>
        /// 指令
        /// </summary>
        public string SendCmd { set; get; }

        /// <summary>
        /// 指令名称
        /// </summary>
        public string CmdName { set; get; }

        /// <summary>
        /// 检测值
        /// </summary>
        public string Value { set; get; }

        /// <summary>
        /// 指令返回值
        /// </summary>
        public string CmdValue { set; get; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderSort { set; get; }

        /// <summary>
        /// 方法类型1自动2侦听
        /// </summary>
        public int TestMethod { set; get; }

        /// <summary>
        /// The kind of DateTime (local or UTC) is not enforced here.
        /// </summary>
        public DateTime CreatedOn { set; get; }
    }
}
