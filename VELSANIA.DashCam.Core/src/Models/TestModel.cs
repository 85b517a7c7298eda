/*
 * Describes test outcomes. TestResultModel reports one product's result within an order and
 * process, with a list of per-item detail entries. ProductTestResultRequestModel is a flatter
 * upload that names the user, product model and MAC address and carries the detail as one result
 * string. Both identify the product by id and bar code.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models
{
    /// <summary>
    /// 测试结果
    /// </summary>
    public class TestResultModel
    {
        [JsonProperty("orderId")]
        public int OrderId { get; set; }

        [JsonProperty("deviceModeId")]
        public int DeviceModeId { get; set; }

        [JsonProperty("processId")]
        public int ProcessId { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }
        [JsonProperty("barCode")]
        public string BarCode { get; set; }
        [JsonProperty("isPass")]
        public bool IsPass { get; set; }

        [JsonProperty("remark")]
        public string Remark { get; set; }
        /// <summary>
        /// Stays null when the JSON has no details key, so readers should check for null before
        /// iterating.
        /// </summary>
        [JsonProperty("details")]
        public List<TestResultDetailModel> Details { get; set; }

    }
    public class ProductTestResultRequestModel
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("productmodel")]
        public string ProductModel { get; set; }
        [JsonProperty("productId")]
        public string ProductId { get; set; }
        [JsonProperty("barCode")]
        public string BarCode { get; set; }
        [JsonProperty("mac")]
        public string Mac { get; set; }
        [JsonProperty("isPass")]
        public bool IsPass { get; set; }
        [JsonProperty("remark")]
        public string Remark { get; set; }
        /// <summary>
        /// Holds the whole result as one string, in place of the Details list used by
        /// TestResultModel.
        /// </summary>
        [JsonProperty("result")]
        public string Result { get; set; }
    }
    /// <summary>
    /// 测试详情
    /// </summary>
    public class TestResultDetailModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }

        [JsonProperty("barCode")]
        public string BarCode { get; set; }

        [JsonProperty("isPass")]
        public bool IsPass { get; set; }

        [JsonProperty("result")]
        public string Result { get; set; }
    }
}
