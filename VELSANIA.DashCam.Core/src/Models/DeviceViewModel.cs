/*
 * Describes one device model for display. It holds hardware traits as free text, the linked
 * solution by id and name, and who created the model and when. It also records whether the model
 * is enabled, and every property maps to a camelCase key through Newtonsoft attributes.
 */
using VELSANIA.DashCam.Core.RequestModel;
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models
{
    /// <summary>
    /// 设备视图模型
    /// </summary>
    public class DeviceViewModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("mode")]
        public string Mode { get; set; }

        [JsonProperty("oemBrand")]
        public string OEMBrand { get; set; }

        [JsonProperty("chip")]
        public string Chip { get; set; }

        [JsonProperty("hardware")]
        public string Hardware { get; set; }

        [JsonProperty("pressKey")]
        public string PressKey { get; set; }

        [JsonProperty("sensor")]
        public string Sensor { get; set; }

        [JsonProperty("wifi")]
        public string Wifi { get; set; }

        [JsonProperty("channels")]
        public string Channels { get; set; }

        /// <summary>
        /// A rename must keep the JSON key exactly as written here, or existing payloads stop
        /// filling this property.
        /// </summary>
        [JsonProperty("moniter")]
        public string Moniter { get; set; }
        [JsonProperty("solutionId")]
        public int SolutionId { get; set; }
        [JsonProperty("solutionName")]
        public string SolutionName { get; set; }

        [JsonProperty("createdBy")]
        public string CreatedBy { get; set; }

        [JsonProperty("createdOn")]
        public string CreatedOn { get; set; }

        [JsonProperty("isEnabled")]
        public bool IsEnabled { get; set; }
    }
}
