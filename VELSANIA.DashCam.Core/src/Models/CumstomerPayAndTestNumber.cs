/*
 * Carries two 64-bit counts, one paid and one tested, under lowercase JSON keys.
 */
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models
{
    /// <summary>
    /// 客户付款与测试数量
    /// </summary>
    public class CumstomerPayAndTestNumber
    {
        [JsonProperty("paynumber")]
        public long paynumber { get; set; }
        [JsonProperty("testednumber")]
        public long testednumber { get; set; }
    }
}
