/*
 * JSON model of a production line with its id, name, device mode id and enabled flag.
 */
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models {
    public class ProductLineModel {
        [JsonProperty("lineId")]
        public int LineId { set; get; }

        [JsonProperty("lineName")]
        public string LineName { set; get; }

        [JsonProperty("deviceModeId")]
        public int DeviceModeId { set; get; }

        [JsonProperty("isEnabled")]
        public bool IsEnabled { set; get; }  
    }
}
