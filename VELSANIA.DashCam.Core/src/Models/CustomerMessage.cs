/*
 * Wraps a single custom prompt text under the JSON key "message".
 */
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models
{
    /// <summary>
    /// 自定义提示消息
    /// </summary>
    public class CustomerMessage
    {
        [JsonProperty("message")]
        public string message { get; set; }
    }


}
