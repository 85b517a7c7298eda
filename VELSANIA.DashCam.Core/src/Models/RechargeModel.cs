/*
 * JSON models for recharge orders: the created order number with its QR content, a status query
 * result, and one history entry.
 */
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models {
    // 创建充值订单返回结果
    public class CreateRechargeOrderResult {
        [JsonProperty("order_no")]
        public string orderNo { get; set; }

        [JsonProperty("qr_content")]
        public string qrContent { get; set; }
    }
        
    // 查询充值订单状态结果
    public class QueryRechargeOrderResult {
        /// <summary>
        /// status, quantity and amount carry no JsonProperty, so they bind to JSON names matching
        /// the property names.
        /// </summary>
        public int status { get; set; }
        public int quantity { get; set; }
        public decimal amount { get; set; }
        
        [JsonProperty("trade_type")]
        public int tradeType { get; set; }
    }
    
    // 充值记录条目
    public class RechargeRecordItem {
        [JsonProperty("order_no")]
        public string orderNo { get; set; }
        
        [JsonProperty("trade_type")]
        public int tradeType { get; set; }
        
        [JsonProperty("pay_type")]
        public string payType { get; set; }
        
        public int quantity { get; set; }
        public decimal amount { get; set; }
        public int status { get; set; }
        
        [JsonProperty("pay_platform_no")]
        public string payPlatformNo { get; set; }
        
        /// <summary>
        /// Both times are nullable, so an absent or null JSON value leaves them null.
        /// </summary>
        [JsonProperty("created_on")]
        public DateTime? createdOn { get; set; }
        
        [JsonProperty("paid_on")]
        public DateTime? paidOn { get; set; }
    }
}
