/*
 * JSON data models for production records: process settings, per-process pass statistics,
 * individual product test results with their barcodes, and test detail rows. Most properties map
 * to camelCase JSON names through JsonProperty; classes without attributes use their property
 * names as written. The classes hold data only and do no validation.
 */
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models {
    /// <summary>
    /// No JsonProperty attributes, so Newtonsoft.Json writes these under their property names, such
    /// as LeaderId.
    /// </summary>
    public class ProductMesResultModel {
        public int LeaderId { set; get; }

        public string LeaderName { set; get; }
        public decimal Weight { set; get; }

        /// <summary>
        /// PackingQty and SolutionCmdId also appear in ProductProcessModel, which adds JSON names
        /// for them.
        /// </summary>
        public int PackingQty { set; get; }
        public int SolutionCmdId { set; get; }

        public string Remark { set; get; }
    }

    /// <summary>
    /// Pass and fail counts for one process of an order, with a rate supplied by the data rather
    /// than computed here.
    /// </summary>
    public class ProductMesViewModel {
        [JsonProperty("orderId")]
        public int OrderId { set; get; }

        /// <summary>
        /// 流程Id
        /// </summary>
        [JsonProperty("productProcessId")]
        public string ProductProcessId { set; get; }

        [JsonProperty("productProcessName")]
        public string ProductProcessName { set; get; }

        [JsonProperty("processType")]
        public int ProcessType { set; get; }

        [JsonProperty("orderSort")]
        public int OrderSort { set; get; }

        [JsonProperty("passQty")]
        public int PassQty { set; get; }

        [JsonProperty("notPassQty")]
        public int NotPassQty { set; get; }

        /// <summary>
        /// PassRate is a plain decimal; whether it is a fraction or a percent is not fixed here.
        /// </summary>
        [JsonProperty("passRate")]
        public decimal PassRate { set; get; }
    }

    /// <summary>
    /// One product's result for one process, keyed by barcode, product id and packing barcode;
    /// productProcessId is an int here but a string in ProductMesViewModel.
    /// </summary>
    public class ProdcutMesModel {
        [JsonProperty("id")]
        public int Id { set; get; }

        [JsonProperty("orderId")]
        public int OrderId { set; get; }

        /// <summary>
        /// 设备SN
        /// </summary>
        [JsonProperty("barCode")]
        public string BarCode { set; get; }

        /// <summary>
        /// 产品内部码
        /// </summary>
        [JsonProperty("productId")]
        public string ProductId { set; get; }

        /// <summary>
        /// 包装SN
        /// </summary>
        [JsonProperty("packingBarCode")]
        public string PackingBarCode { set; get; }

        /// <summary>
        /// 流程ID
        /// </summary>
        [JsonProperty("productProcessId")]
        public int ProductProcessId { set; get; }

        /// <summary>
        /// 是否通过
        /// </summary>
        [JsonProperty("isPass")]
        public bool IsPass { set; get; }

        /// <summary>
        /// 检测结果
        /// </summary>
        [JsonProperty("result")]
        public string Result { set; get; }

        /// <summary>
        /// The creator and both timestamps are kept as strings, so any date parsing is left to the
        /// caller.
        /// </summary>
        [JsonProperty("createdBy")]
        public string CreatedBy { set; get; }

        [JsonProperty("createdOn")]
        public string CreatedOn { set; get; }

        [JsonProperty("modifyOn")]
        public string ModifyOn { set; get; }
    }

    /// <summary>
    /// Flattened detail row joining order, process, device mode and solution names; unlike
    /// ProdcutMesModel its createdOn is a DateTime.
    /// </summary>
    public class ViewProductTestDetailViewModel {
        [JsonProperty("orderId")]
        public int OrderId { set; get; }

        [JsonProperty("orderNo")]
        public string OrderNo { set; get; }

        [JsonProperty("processId")]
        public int ProcessId { set; get; }

        [JsonProperty("processName")]
        public string ProcessName { set; get; }

        [JsonProperty("processType")]
        public int ProcessType { set; get; }

        [JsonProperty("mode")]
        public string Mode { set; get; }

        [JsonProperty("solutionName")]
        public string SolutionName { set; get; }

        [JsonProperty("productId")]
        public string ProductId { set; get; }

        [JsonProperty("barCode")]
        public string BarCode { set; get; }

        [JsonProperty("isPass")]
        public bool IsPass { set; get; }

        [JsonProperty("createdOn")]
        public DateTime CreatedOn { set; get; }
    }

    /// <summary>
    /// Minimal product identity: record id, order id, device barcode and internal product id.
    /// </summary>
    public class ProductModel {
        [JsonProperty("id")]
        public int Id { set; get; }

        [JsonProperty("orderId")]
        public int OrderId { set; get; }

        /// <summary>
        /// 设备SN
        /// </summary>
        [JsonProperty("barCode")]
        public string BarCode { set; get; }

        /// <summary>
        /// 产品内部码
        /// </summary>
        [JsonProperty("productId")]
        public string ProductId { set; get; }
    }

    /// <summary>
    /// Adds the order number; with no JsonProperty it is serialized as OrderNo.
    /// </summary>
    public class ProductJoinOrderNo : ProductModel {
        public string OrderNo { set; get; }
    }

    /// <summary>
    /// A plain key and value string pair with no JSON name mapping.
    /// </summary>
    public class ProProcessType {
        public string Key { set; get; }


        public string Value { set; get; }
    }

    /// <summary>
    /// Settings of one process within a production line, including weight with tolerance, packing
    /// quantity, a solution command id, four free string parameters and a sort order.
    /// </summary>
    public class ProductProcessModel {
        [JsonProperty("processId")]
        public int ProcessId { set; get; }

        [JsonProperty("productLineId")]
        public int ProductLineId { set; get; }

        [JsonProperty("processName")]
        public string ProcessName { set; get; }

        [JsonProperty("processType")]
        public int ProcessType { set; get; }

        [JsonProperty("leaderId")]
        public int LeaderId { set; get; }

        [JsonProperty("leaderName")]
        public string LeaderName { set; get; }

        [JsonProperty("weight")]
        public decimal Weight { set; get; }

        [JsonProperty("tolerance")]
        public decimal Tolerance { set; get; }

        [JsonProperty("solutionCmdId")]
        public int SolutionCmdId { set; get; }

        [JsonProperty("packingQty")]
        public int PackingQty { set; get; }

        [JsonProperty("param1")]
        public string Param1 { set; get; }

        [JsonProperty("param2")]
        public string Param2 { set; get; }

        [JsonProperty("param3")]
        public string Param3 { set; get; }

        [JsonProperty("param4")]
        public string Param4 { set; get; }

        [JsonProperty("orderSort")]
        public int OrderSort { set; get; }
    }
}
