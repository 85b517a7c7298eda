/*
 * Gathers the version-two test result shapes. TestResultModelV2 summarises testing of one order in
 * one process, with pass and fail counts and a pass rate. TestResultDetailModelV2 records one
 * product's outcome with its creator and time. TestResultModelv2 holds one product's result with a
 * test count and a DateTime modification time. ResultModel describes a command and its value,
 * OrderProcessModel links an order to a process and its type, and OrderTestResultExportViewModel
 * returns an exported file's name and link.
 */
using System;
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models
{
    /// <summary>
    /// 测试结果模型v2
    /// </summary>
    public class TestResultModelV2
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("orderId")]
        public int OrderId { get; set; }

        [JsonProperty("orderNo")]
        public string OrderNo { get; set; }

        /// <summary>
        /// Taken from the order itself and kept apart from the Quantity field further down.
        /// </summary>
        [JsonProperty("orderQuantity")]
        public int OrderQuantity { get; set; }

        [JsonProperty("deviceModelId")]
        public int DeviceModelId { get; set; }

        [JsonProperty("mode")]
        public string Mode { get; set; }

        [JsonProperty("solutionId")]
        public int SolutionId { get; set; }

        [JsonProperty("solutionName")]
        public string SolutionName { get; set; }

        [JsonProperty("quantity")]
        public int Quantity { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }

        [JsonProperty("passQty")]
        public int PassQty { get; set; }

        [JsonProperty("notPassQty")]
        public int NotPassQty { get; set; }

        /// <summary>
        /// Typed as decimal, so the rate keeps exact decimal digits instead of binary
        /// floating-point rounding.
        /// </summary>
        [JsonProperty("passRate")]
        public decimal PassRate { get; set; }

        [JsonProperty("processId")]
        public int ProcessId { get; set; }

        [JsonProperty("processName")]
        public string ProcessName { get; set; }
        [JsonProperty("processType")]
        public int ProcessType { get; set; }

    }
    public class TestResultDetailModelV2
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

        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }

        [JsonProperty("createdOn")]
        public string CreatedOn { get; set; }
    }

    /// <summary>
    /// Pairs a command with a value, a command value, a display name and a sequence number.
    /// </summary>
    public class ResultModel
    {
        [JsonProperty("cmd")]
        public string Cmd { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }
        [JsonProperty("cmdvalue")]
        public string Cmdvalue { get; set; }
        /// <summary>
        /// The JSON key "no" fills a property named OrderSort, so search for both names when
        /// tracing this value.
        /// </summary>
        [JsonProperty("no")]
        public int OrderSort { get; set; }
        [JsonProperty("cmdname")]
        public string Cmdname { get; set; }
    }

    /// <summary>
    /// 订单工序数据(新测试机上传订单数据查工序类型需要用到) 
    /// </summary>
    public class OrderProcessModel
    {
        [JsonProperty("orderId")]
        public int OrderId { get; set; }

        [JsonProperty("orderNo")]
        public string OrderNo { get; set; }

        [JsonProperty("processId")]
        public int ProcessId { get; set; }
        [JsonProperty("processName")]
        public string ProcessName { get; set; }
        [JsonProperty("processType")]
        public int ProcessType { get; set; }
    }

    /// <summary>
    /// 测试结果导出文件返回参数
    /// </summary>
    public class OrderTestResultExportViewModel
    {
        /// <summary>
        /// 导出文件名
        /// </summary>
        [JsonProperty("fileName")]
        public string FileName { get; set; }

        /// <summary>
        /// 文件链接
        /// </summary>
        [JsonProperty("fileUrl")]
        public string FileUrl { get; set; }
    }

    /// <summary>
    /// Differs from TestResultModelV2 only in the case of one letter, and C# treats them as two
    /// distinct types, so check which one a using site means.
    /// </summary>
    public class TestResultModelv2 
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("orderId")]
        public int OrderId { get; set; }
        [JsonProperty("deviceModelId")]
        public int DeviceModelId { get; set; }
        [JsonProperty("remark")]
        public string Remark { get; set; }
        [JsonProperty("processId")]
        public int ProcessId { get; set; }
        [JsonProperty("productId")]
        public string ProductId { get; set; }
        [JsonProperty("barCode")]
        public string BarCode { get; set; }
        [JsonProperty("isPass")]
        public bool IsPass { get; set; }
        [JsonProperty("testCount")]
        public int TestCount { get; set; }
        /// <summary>
        /// A DateTime, unlike the string timestamps elsewhere in these models, so Newtonsoft parses
        /// the JSON text into a date and throws on text it cannot read.
        /// </summary>
        [JsonProperty("modifyOn")]
        public DateTime ModifyOn { get; set; }
    }
}
