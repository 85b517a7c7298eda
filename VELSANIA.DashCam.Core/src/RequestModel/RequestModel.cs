/*
 * Request and post models for device modes, orders, production lines, MES process records, tests,
 * and weight or voltage processes. The classes built on PagingViewModel carry query filters plus a
 * Token string. They have no JsonProperty names, so their keys are the property names as written.
 * The post models map each property to a camelCase JSON key through Newtonsoft and use the
 * DataAnnotations Required attribute, so model validation rejects a body that leaves out a marked
 * member. Edit models either extend their post model with an id or repeat its fields under their
 * own keys.
 */
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Models;
using System.ComponentModel.DataAnnotations;

namespace VELSANIA.DashCam.Core.RequestModel
{
    /// <summary>
    /// Query filter for device modes; Mode and Token are plain strings with no validation, so
    /// either is null when the caller leaves it out.
    /// </summary>
    public class DeviceModeRequestModel: PagingViewModel
    {
        public string Mode { get; set; }

        public string Token { get; set; }
    }

    /// <summary>
    /// Body for creating a device mode; every string member is Required, so a payload missing any
    /// of them fails validation, while IsEnabled is optional and falls back to false.
    /// </summary>
    public class DeviceModePostModel
    {
        [Required]
        [JsonProperty("mode")]
        public string Mode { get; set; }
        [Required]
        [JsonProperty("oemBrand")]
        public string OEMBrand { get; set; }
        [Required]
        [JsonProperty("chip")]
        public string Chip { get; set; }
        [Required]
        [JsonProperty("hardware")]
        public string Hardware { get; set; }
        [Required]
        [JsonProperty("pressKey")]
        public string PressKey { get; set; }
        [Required]
        [JsonProperty("sensor")]
        public string Sensor { get; set; }
        [Required]
        [JsonProperty("wifi")]
        public string Wifi { get; set; }
        [Required]
        [JsonProperty("channels")]
        public string Channels { get; set; }
        /// <summary>
        /// The property Moniter and its JSON key moniter are spelled the same way, so a client must
        /// send exactly that key for the value to bind.
        /// </summary>
        [Required]
        [JsonProperty("moniter")]
        public string Moniter { get; set; }
        [Required]
        [JsonProperty("solutionId")]
        public int SolutionId { get; set; }
        [JsonProperty("isEnabled")]
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// Inherits every Required field of DeviceModePostModel, so an update must resend the whole
    /// record plus its Id, not only the changed values.
    /// </summary>
    public class DeviceModeEditRequestModel:DeviceModePostModel
    {
        [Required]
        [JsonProperty("id")]
        public int Id { get; set; }
    }

    public class DeviceModeDeleteRequestModel
    {
        [Required]
        [JsonProperty("id")]
        public int Id { get; set; }
    }

    /// <summary>
    /// Carries only a Required mode string, under the JSON key mode.
    /// </summary>
    public class DeviceModeValidRequestModel
    {
        [Required]
        [JsonProperty("mode")]
        public string Mode { get; set; }
    }

    /// <summary>
    /// OrderDate is a string here, so no date format is checked when the filter is bound.
    /// </summary>
    public class OrderRequestModel:PagingViewModel
    {
        public string OrderNo { get; set; }
        public string OrderDate { get; set; }
        public string Token { get; set; }
    }

    public class OrderPostModel
    {
        [JsonProperty("orderNo")]
        public string OrderNo { get; set; }
        [JsonProperty("deviceModeId")]
        public int DeviceModeId { get; set; }
        [JsonProperty("deliveryDate")]
        public string DeliveryDate { get; set; }
        [JsonProperty("quantity")]
        public int Quantity { get; set; }
        [JsonProperty("customerName")]
        public string CustomerName { get; set; }
        /// <summary>
        /// Nullable, so an order can be posted with productLineId missing or null, leaving no line
        /// set, while the plain int members fall back to 0 when absent.
        /// </summary>
        [JsonProperty("productLineId")]
        public int? ProductLineId { get; set; }
        [JsonProperty("remark")]
        public string Remark { get; set; }
        /// <summary>
        /// Lowercase property name under the JSON key status; as a byte it holds only 0 to 255.
        /// </summary>
        [JsonProperty("status")]
        public byte status { get; set; }
    }

    /// <summary>
    /// Id binds from the JSON key orderId, the same key OrderDeletePostModel uses, while the rest
    /// of the body comes from OrderPostModel.
    /// </summary>
    public class OrderEditPostModel : OrderPostModel
    {
        [JsonProperty("orderId")]
        public int Id { get; set; }
    }

    public class OrderDeletePostModel
    {
        [JsonProperty("orderId")]
        public int Id { get; set; }
    }

    public class ProductLinePostModel
    {
        [JsonProperty("lineName")]
        public string LineName { get; set; }
        [JsonProperty("deviceModeId")]
        public int DeviceModeId { get; set; }
        [JsonProperty("isEnabled")]
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// Stands alone rather than extending ProductLinePostModel and adds LineId under the key
    /// lineId, so any field added to the post model must be repeated here.
    /// </summary>
    public class ProductLineEditPostModel
    {
        [JsonProperty("lineId")]
        public int LineId { get; set; }
        [JsonProperty("lineName")]
        public string LineName { get; set; }
        [JsonProperty("deviceModeId")]
        public int DeviceModeId { get; set; }
        [JsonProperty("isEnabled")]
        public bool IsEnabled { get; set; }
    }

    public class ProductLineDeletePostModel
    {
        [JsonProperty("lineId")]
        public int LineId { get; set; }
    }

    public class ProductMesViewRequestModel:PagingViewModel
    {
        public int OrderId { get; set; }
        public string ProcessName { get; set; }
        public string Token { get; set; }
    }

    public class ProductMesRequestModel : PagingViewModel
    {
        public int OrderId { get; set; }
        public string Token { get; set; }
        public string ProductId { get; set; }
        public string BarCode { get; set; }
        public int ProcessId { get; set; }
    }

    /// <summary>
    /// ProcessId is a string in this and the next two MES bodies but an int in
    /// ProductMesRequestModel and TestMesDetailRequestModel, so code moving values between them
    /// must parse or format it.
    /// </summary>
    public class ProducMesValidModel
    {
        [JsonProperty("orderId")]
        public int OrderId { get; set; }
        [JsonProperty("productId")]
        public string ProductId { get; set; }
        [JsonProperty("processId")]
        public string ProcessId { get; set; }
    }

    public class ProducMesPostModel
    {
        [JsonProperty("orderId")]
        public int OrderId { get; set; }
        [JsonProperty("barCode")]
        public string BarCode { get; set; }
        [JsonProperty("productId")]
        public string ProductId { get; set; }
        [JsonProperty("processId")]
        public string ProcessId { get; set; }
        [JsonProperty("isPass")]
        public bool IsPass { get; set; }
        [JsonProperty("result")]
        public string Result { get; set; }
    }

    public class ProducMesPackingPostModel
    {
        [JsonProperty("orderId")]
        public int OrderId { get; set; }
        [JsonProperty("barCode")]
        public string BarCode { get; set; }
        /// <summary>
        /// PackingBarCode is the only Required member of this body; BarCode, ProductId and the rest
        /// may be omitted.
        /// </summary>
        [JsonProperty("packingBarCode")]
        [Required]
        public string PackingBarCode { get; set; }
        [JsonProperty("productId")]
        public string ProductId { get; set; }
        [JsonProperty("processId")]
        public string ProcessId { get; set; }
        [JsonProperty("isPass")]
        public bool IsPass { get; set; }
        [JsonProperty("result")]
        public string Result { get; set; }
    }

    public class TestRequestModel:PagingViewModel
    {
        public int OrderId { get; set; }
        public string ProcessName { get; set; }
        public string Token { get; set; }
    }

    public class TestDetailRequestModel:PagingViewModel
    {
        public int Id { get; set; }
        public string Token { get; set; }
    }

    public class TestProductRequestModel:PagingViewModel
    {
        public string Product { get; set; }
        public int OrderId { get; set; }
        public int ProcessId { get; set; }
        public string Token { get; set; }
    }

    /// <summary>
    /// startday and endday are free strings bound by those exact property names; nothing here
    /// parses them as dates.
    /// </summary>
    public class SigleTestProductRequestModel : PagingViewModel
    {
        public string ProductModel { get; set; }

        public string customerID { get; set; }

        public string startday { get; set; }

        public string endday { get; set; }

        public string Token { get; set; }
    }

    public class ProductProcessRequestModel: PagingViewModel
    {
        public int LineId { get; set; }
        public string ProcessName { get; set; }
        public string Token { get; set; }
    }

    /// <summary>
    /// Weight and Tolerance are decimal, so a value such as 0.1 is held exactly rather than as a
    /// binary floating-point approximation.
    /// </summary>
    public class ProductWeightProcessPostModel
    {
        [JsonProperty("productLineId")]
        public int ProductLineId { get; set; }
        [JsonProperty("processName")]
        public string ProcessName { get; set; }
        [JsonProperty("leaderId")]
        public int LeaderId { get; set; }
        [JsonProperty("leaderName")]
        public string LeaderName { get; set; }
        [JsonProperty("weight")]
        public decimal Weight { get; set; }
        [JsonProperty("tolerance")]
        public decimal Tolerance { get; set; }
        [JsonProperty("orderSort")]
        public int OrderSort { get; set; }
    }

    /// <summary>
    /// Update counterpart that identifies the record by processId instead of productLineId; the
    /// remaining fields and JSON keys match ProductWeightProcessPostModel.
    /// </summary>
    public class ProductWeightProcessUpdatePostModel
    {
        [JsonProperty("processId")]
        public int ProcessId { get; set; }
        [JsonProperty("processName")]
        public string ProcessName { get; set; }
        [JsonProperty("leaderId")]
        public int LeaderId { get; set; }
        [JsonProperty("leaderName")]
        public string LeaderName { get; set; }
        [JsonProperty("weight")]
        public decimal Weight { get; set; }
        [JsonProperty("tolerance")]
        public decimal Tolerance { get; set; }
        [JsonProperty("orderSort")]
        public int OrderSort { get; set; }

    }

    public class TestMesDetailRequestModel : PagingViewModel
    {
        public string ProductId { get; set; }
        public int ProcessId { get; set; }
        public int OrderId { get; set; }
        public string Token { get; set; }
    }

    /// <summary>
    /// The four parameters are untyped strings under keys param1 to param4, so any number format is
    /// kept exactly as sent.
    /// </summary>
    public class ProductVoltageProcessPostModel
    {
        [JsonProperty("productLineId")]
        public int ProductLineId { get; set; }
        [JsonProperty("processName")]
        public string ProcessName { get; set; }
        [JsonProperty("param1")]
        public string Param1 { get; set; }
        [JsonProperty("param2")]
        public string Param2 { get; set; }
        [JsonProperty("param3")]
        public string Param3 { get; set; }
        [JsonProperty("param4")]
        public string Param4 { get; set; }
        [JsonProperty("orderSort")]
        public int OrderSort { get; set; }
    }
}
