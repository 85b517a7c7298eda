/*
 * Defines the create, edit and delete bodies for a solution. The edit body repeats every create
 * field and adds the id without inheriting from the create body, so a field added to one must be
 * added to the other by hand.
 */
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.RequestModel
{
    public class SolutionPostModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("remark")]
        public string Remark { get; set; }
        /// <summary>
        /// Each of these type settings is an int code whose values are not named here; an absent
        /// key leaves it at 0.
        /// </summary>
        [JsonProperty("fetchType")]
        public int FetchType { get; set; }
        [JsonProperty("scamType")]
        public int ScamType { get; set; }
        [JsonProperty("connectType")]
        public int ConnectType { get; set; }
        [JsonProperty("writeSNType")]
        public int WriteSNType { get; set; }
        [JsonProperty("multipleTest")]
        public int MultipleTest { get; set; }
        /// <summary>
        /// A missing isEnabled key deserializes as false.
        /// </summary>
        [JsonProperty("isEnabled")]
        public bool IsEnabled { get; set; }
    }

    public class SolutionEditPostModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("remark")]
        public string Remark { get; set; }
        [JsonProperty("fetchType")]
        public int FetchType { get; set; }
        [JsonProperty("scamType")]
        public int ScamType { get; set; }
        [JsonProperty("connectType")]
        public int ConnectType { get; set; }
        [JsonProperty("writeSNType")]
        public int WriteSNType { get; set; }
        [JsonProperty("multipleTest")]
        public int MultipleTest { get; set; }
        [JsonProperty("isEnabled")]
        public bool IsEnabled { get; set; }
    }

    public class SolutionDeletePostModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

    }
}
