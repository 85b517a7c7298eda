/*
 * JSON models for single-device tests: SigleTestResultModel is a list entry with an id and a test
 * count, and SigleTestDetailResult carries the same product, pass flag, remark, creator and result
 * fields without those two.
 */
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models {
    public class SigleTestResultModel {
        [JsonProperty("id")]
        public int Id { set; get; }

        [JsonProperty("productModel")]
        public string ProductModel { set; get; }

        [JsonProperty("remark")]
        public string Remark { set; get; }

        [JsonProperty("productId")]
        public string ProductId { set; get; }

        [JsonProperty("barCode")]
        public string BarCode { set; get; }

        [JsonProperty("testCount")]
        public int TestCount { set; get; }

        /// <summary>
        /// IsPass is a plain bool, so a JSON null for it fails to bind.
        /// </summary>
        [JsonProperty("isPass")]
        public bool IsPass { set; get; }

        /// <summary>
        /// createdOn binds to DateTime, so Newtonsoft.Json must be able to parse the JSON value as
        /// a date or deserialization fails.
        /// </summary>
        [JsonProperty("createdOn")]
        public DateTime CreatedOn { set; get; }

        [JsonProperty("createdBy")]
        public string CreatedBy { set; get; }

        [JsonProperty("creatorRealName")]
        public string CreatorRealName { set; get; }


        /// <summary>
        /// Result is an opaque string; its format is not parsed here.
        /// </summary>
        [JsonProperty("result")]
        public string Result { set; get; }
    }

    public class SigleTestDetailResult {

        [JsonProperty("productModel")]
        public string ProductModel { set; get; }


        [JsonProperty("productId")]
        public string ProductId { set; get; }


        [JsonProperty("barCode")]
        public string BarCode { set; get; }

        [JsonProperty("isPass")]
        public bool IsPass { set; get; }


        [JsonProperty("remark")]
        public string Remark { set; get; }

        [JsonProperty("createdOn")]
        public DateTime CreatedOn { set; get; }

        [JsonProperty("createdBy")]
        public string CreatedBy { set; get; }

        [JsonProperty("creatorRealName")]
        public string CreatorRealName { set; get; }

        [JsonProperty("result")]
        public string Result { set; get; }


    }
}
