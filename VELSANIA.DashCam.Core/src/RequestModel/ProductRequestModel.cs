/*
 * Defines the request bodies for managing production-line processes. Automatic, packing and other
 * processes each have a create model keyed by ProductLineId and an update model keyed by
 * ProcessId. Automatic processes link to a solution command, packing processes carry a packing
 * quantity, and other processes carry four free parameters. The voltage model updates a process by
 * id with four parameters, and a delete model and a validation model complete the set. No create
 * and update pair shares a base class, so a field added to one must be added to its partner by
 * hand.
 */
using VELSANIA.DashCam.Core.Models;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace VELSANIA.DashCam.Core.RequestModel
{
    /// <summary>
    /// 更新参数
    /// </summary>
    public class ProductVoltageProcessUpdatePostModel
    {
        /// <summary>
        /// Targets an existing process by id, unlike the create models, which name a product line
        /// instead.
        /// </summary>
        [JsonProperty("processId")]
        public int ProcessId { get; set; }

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

    public class ProductAutoProcessPostModel
    {
        [JsonProperty("productLineId")]
        public int ProductLineId { get; set; }

        [JsonProperty("processName")]
        public string ProcessName { get; set; }
        /// <summary>
        /// The leader travels as both an id and a display name, so the caller must keep the two
        /// consistent.
        /// </summary>
        [JsonProperty("leaderId")]
        public int LeaderId { get; set; }
        [JsonProperty("leaderName")]
        public string LeaderName { get; set; }
        /// <summary>
        /// Links the automatic process to one solution command by its id.
        /// </summary>
        [JsonProperty("solutionCmdId")]
        public int SolutionCmdId { get; set; }
        [JsonProperty("orderSort")]
        public int OrderSort { get; set; }
        [JsonProperty("param1")]
        public string Param1 { get; set; }
    }

    /// <summary>
    /// Same fields as ProductAutoProcessPostModel, except that ProcessId replaces ProductLineId.
    /// </summary>
    public class ProductAutoProcessUpdatePostModel
    {
        [JsonProperty("processId")]
        public int ProcessId { get; set; }

        [JsonProperty("processName")]
        public string ProcessName { get; set; }
        [JsonProperty("leaderId")]
        public int LeaderId { get; set; }
        [JsonProperty("leaderName")]
        public string LeaderName { get; set; }
        [JsonProperty("solutionCmdId")]
        public int SolutionCmdId { get; set; }
        [JsonProperty("orderSort")]
        public int OrderSort { get; set; }
        [JsonProperty("param1")]
        public string Param1 { get; set; }
    }

    /// <summary>
    /// 包装
    /// </summary>
    public class ProductPackingProcessPostModel
    {
        [JsonProperty("productLineId")]
        public int ProductLineId { get; set; }

        [JsonProperty("processName")]
        public string ProcessName { get; set; }
        [JsonProperty("leaderId")]
        public int LeaderId { get; set; }
        [JsonProperty("leaderName")]
        public string LeaderName { get; set; }
        [JsonProperty("packingQty")]
        public int PackingQty { get; set; }
        [JsonProperty("orderSort")]
        public int OrderSort { get; set; }
    }

    /// <summary>
    /// Same fields as the packing create model, except that ProcessId replaces ProductLineId.
    /// </summary>
    public class ProductPackingProcessUpdatePostModel
    {
        [JsonProperty("processId")]
        public int ProcessId { get; set; }

        [JsonProperty("processName")]
        public string ProcessName { get; set; }
        [JsonProperty("leaderId")]
        public int LeaderId { get; set; }
        [JsonProperty("leaderName")]
        public string LeaderName { get; set; }
        [JsonProperty("packingQty")]
        public int PackingQty { get; set; }
        [JsonProperty("orderSort")]
        public int OrderSort { get; set; }
    }

    /// <summary>
    /// 其他类型工序
    /// </summary>
    public class ProductOtherProcessPostModel
    {
        [JsonProperty("productLineId")]
        public int ProductLineId { get; set; }

        [JsonProperty("processName")]
        public string ProcessName { get; set; }
        [JsonProperty("leaderId")]
        public int LeaderId { get; set; }
        [JsonProperty("leaderName")]
        public string LeaderName { get; set; }
        [JsonProperty("orderSort")]
        public int OrderSort { get; set; }

        /// <summary>
        /// Only this create model carries ProcessType; the matching update model has no such field,
        /// so an update body carries no type.
        /// </summary>
        [JsonProperty("processType")]
        public int ProcessType { get; set; }
        [JsonProperty("param1")]
        public string Param1 { get; set; }
        [JsonProperty("param2")]
        public string Param2 { get; set; }
        [JsonProperty("param3")]
        public string Param3 { get; set; }
        [JsonProperty("param4")]
        public string Param4 { get; set; }
        
    }

    /// <summary>
    /// Same as the other-process create model without ProductLineId and ProcessType, with ProcessId
    /// added.
    /// </summary>
    public class ProductOtherProcessUpdatePostModel
    {
        [JsonProperty("processId")]
        public int ProcessId { get; set; }

        [JsonProperty("processName")]
        public string ProcessName { get; set; }
        [JsonProperty("leaderId")]
        public int LeaderId { get; set; }
        [JsonProperty("leaderName")]
        public string LeaderName { get; set; }
        [JsonProperty("orderSort")]
        public int OrderSort { get; set; }
        [JsonProperty("param1")]
        public string Param1 { get; set; }
        [JsonProperty("param2")]
        public string Param2 { get; set; }
        [JsonProperty("param3")]
        public string Param3 { get; set; }
        [JsonProperty("param4")]
        public string Param4 { get; set; }
    }
    /// <summary>
    /// Deletion needs only the process id, whatever kind of process it is.
    /// </summary>
    public class ProductProcessDeletePostModel
    {
        [JsonProperty("processId")]
        public int ProcessId { get; set; }

    }
    /// <summary>
    /// Pairs a product line with a process name; only ProductLineId is marked Required for
    /// DataAnnotations validation.
    /// </summary>
    public class ProductProcessValidModel
    {
        /// <summary>
        /// 产品线ID
        /// </summary>
        [Required]
        [JsonProperty("productLineId")]
        public int ProductLineId { get; set; }

        /// <summary>
        /// Has no Required attribute, so validation passes when the name is null or empty.
        /// </summary>
        [JsonProperty("processName")]
        public string ProcessName { get; set; }

    }
}
