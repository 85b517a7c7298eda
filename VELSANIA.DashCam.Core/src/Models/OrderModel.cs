/*
 * Holds three order shapes: the full order record, a month filter for searching orders, and a
 * snake_case view of extra order columns. That view selects single or multi camera and single or
 * multi unit testing. OrderModel and OrderMoreInfo both carry an order id and number, but under
 * different key styles.
 */
using VELSANIA.DashCam.Core.RequestModel;
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models
{
    /// <summary>
    /// 订单模型
    /// </summary>
    public class OrderModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("orderNo")]
        public string OrderNo { get; set; }

        [JsonProperty("deviceModeId")]
        public int DeviceModeId { get; set; }

        [JsonProperty("deviceMode")]
        public string DeviceMode { get; set; }

        [JsonProperty("deliveryDate")]
        public string DeliveryDate { get; set; }

        [JsonProperty("quantity")]
        public int Quantity { get; set; }

        [JsonProperty("customerName")]
        public string CustomerName { get; set; }

        /// <summary>
        /// Nullable, so a missing or null productLineId stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("productLineId")]
        public int? ProductLineId { get; set; }

        [JsonProperty("remark")]
        public string Remark { get; set; }

        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }

        [JsonProperty("createdOn")]
        public string CreatedOn { get; set; }
        /// <summary>
        /// A byte rather than a bool, so the finish state travels as a number.
        /// </summary>
        [JsonProperty("isFinish")]
        public byte IsFinish { get; set; }

    }

    /// <summary>
    /// 搜索月份的订单信息
    /// </summary>
    public class OrderMonthModel
    {
        [JsonProperty("month")]
        public string Month { get; set; }
    }
    /// <summary>
    /// 订单表其他信息
    /// </summary>
    public class OrderMoreInfo
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("order_no")]
        public string OrderNo { get; set; }
        /// <summary>
        /// Nullable, unlike OrderModel.DeviceModeId, so a missing model id stays null rather than
        /// 0.
        /// </summary>
        [JsonProperty("device_model_id")]
        public int? DeviceModelId { get; set; }
        [JsonProperty("scam_type")]
        public int ScamType { get; set; } //== 0 单摄, >0 多摄 DeviceModel.ChannelNumber = (multi-camera)
        [JsonProperty("multiple_test")]
        public int MultipleTest { get; set; } //== 0 单机, > 0 多机同时测试 
        [JsonProperty("wifi")]
        public string? Wifi { get; set; }
    }
}
