namespace VELSANIA.DashCam.Core.Entities {
    /// <summary>
    /// 本地测试成功但是未连接到服务器时暂存的记录
    /// </summary>
    public class PendingTestResult : BaseEntity {
        /// <summary>
        /// 本地用户ID
        /// </summary>
        public string UserId { set; get; }

        /// <summary>
        /// 产品型号 根据订单号查询
        /// </summary>
        public string ProductModel { set; get; }

        /// <summary>
        /// 产品内部码 根据订单号查询
        /// </summary>
        public string ProductId { set; get; }

        /// <summary>
        /// 应用端Key Key=OrderNo_BarCode_PackingBarCode
        /// </summary>
        public string ClientKey { set; get; }

        /// <summary>
        /// 序列化后的数据
        /// </summary>
        public string Payload { set; get; }

        /// <summary>
        /// 重试次数
        /// </summary>
        public int RetryCount { set; get; }

        /// <summary>
        /// 上传时失败原因
        /// </summary>
        public string LastError { set; get; }

        public DateTime CreatedOn { set; get; }

        /// <summary>
        /// Null until the first upload attempt.
        /// </summary>
        public DateTime? LastUploadTime { set; get; }
    }
}
