/*
 * Defines the query and request bodies for a solution's test commands. The paged query filters by
 * solution id and command name. The create body describes how a command is tested: what to listen
 * for, what to send, what reply to expect, an image source and five free parameters. The edit body
 * inherits every create field and adds the id, so a field added to the create body also appears in
 * edits.
 */
using VELSANIA.DashCam.Core.Models;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace VELSANIA.DashCam.Core.RequestModel
{
    public class SolutionCmdRequestModel : PagingViewModel
    {
        public int SolutionId { get; set; }
        public string CmdName { get; set; }
        public string Token { get; set; }

    }
    public class SolutionCmdPostModel
    {
        /// <summary>
        /// DataAnnotations Required rejects a null and, by default, an empty string.
        /// </summary>
        [Required]
        [JsonProperty("cmdName")]
        public string CmdName { get; set; }

        [JsonProperty("solutionId")]
        public int SolutionId { get; set; }

        [JsonProperty("cmdAttr")]
        public int CmdAttr { get; set; }
        [JsonProperty("testMode")]
        public string TestMode { get; set; }
        [JsonProperty("testMethod")]
        public int TestMethod { get; set; }

        [JsonProperty("listenKey")]
        public string ListenKey { get; set; }
        [JsonProperty("listenValue")]
        public string ListenValue { get; set; }
        [JsonProperty("sendCmd")]
        public string SendCmd { get; set; }
        [JsonProperty("returnKey")]
        public string ReturnKey { get; set; }
        [JsonProperty("returnValue")]
        public string ReturnValue { get; set; }
        [JsonProperty("orderSort")]
        public int OrderSort { get; set; }
        [JsonProperty("imgSrc")]
        public string ImgSrc { get; set; }

        [JsonProperty("param1")]
        public string Param1 { get; set; }
        [JsonProperty("param2")]
        public string Param2 { get; set; }
        [JsonProperty("param3")]
        public string Param3 { get; set; }
        [JsonProperty("param4")]
        public string Param4 { get; set; }
        [JsonProperty("param5")]
        public string Param5 { get; set; }
    }

    /// <summary>
    /// Inherits all create fields, so an edit request must resend the full command along with its
    /// id.
    /// </summary>
    public class SolutionCmdEditPostModel : SolutionCmdPostModel
    {

        [Required]
        [JsonProperty("id")]
        public int Id { get; set; }

    }

    public class SolutionCmdDeletePostModel
    {
        [Required]
        [JsonProperty("id")]
        public int Id { get; set; }

    }
}
