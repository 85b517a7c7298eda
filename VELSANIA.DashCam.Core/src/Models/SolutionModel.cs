/*
 * JSON models for test solutions and devices: device modes, solution names and settings, the
 * command steps a solution runs, and device hardware descriptions. SolutionCmdModel describes one
 * step, with a command string to send, the key and value container expected back, a listen key and
 * value pair for listening steps, a sort order and four parameters that configure video
 * recognition.
 */
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models {
    /// <summary>
    /// Pairs a device mode id with its mode name.
    /// </summary>
    public class DeviceMode {
        [JsonProperty("id")]
        public int Id { set; get; }

        [JsonProperty("mode")]
        public string Mode { set; get; }
    }
    /// <summary>
    /// Pairs a solution id with its name.
    /// </summary>
    public class SolutionMode {

        [JsonProperty("id")]
        public int Id { set; get; }

        [JsonProperty("name")]
        public string Name { set; get; }
    }

    /// <summary>
    /// FetchType, ScamType, ConnectType, WriteSNType and MultipleTest are integer codes whose
    /// meanings are not defined here.
    /// </summary>
    public class SolutionModel {
        [JsonProperty("id")]
        public int Id { set; get; }

        [JsonProperty("name")]
        public string Name { set; get; }

        [JsonProperty("remark")]
        public string Remark { set; get; }

        [JsonProperty("isEnabled")]
        public bool IsEnabled { set; get; }

        [JsonProperty("fetchType")]
        public int FetchType { set; get; }

        [JsonProperty("scamType")]
        public int ScamType { set; get; }

        [JsonProperty("connectType")]
        public int ConnectType { set; get; }

        [JsonProperty("writeSNType")]
        public int WriteSNType { set; get; }

        /// <summary>
        /// MultipleTest is an int, not a bool, so it can carry more than two states.
        /// </summary>
        [JsonProperty("multipleTest")]
        public int MultipleTest { set; get; }


        
    }

    /// <summary>
    /// No JsonProperty attributes, so it binds to JSON names matching Id and CmdName.
    /// </summary>
    public class CmdModel {

        public int Id { set; get; }

        public string CmdName { set; get; }

    }

    /// <summary>
    /// TestMode is a string even though its documented codes are 1 and 2, whereas TestMethod uses
    /// an int for the same style of code, so compare TestMode with "1" or "2", not with numbers.
    /// </summary>
    public class SolutionCmdModel {

        [JsonProperty("id")]
        public int Id { set; get; }

        /// <summary>
        /// 指令名称
        /// </summary>
        [JsonProperty("cmdName")]
        public string CmdName { set; get; }

        /// <summary>
        /// 测试模式1自动2手动
        /// </summary>
        [JsonProperty("testMode")]
        public string TestMode { set; get; }

        /// <summary>
        /// 测试方法1 自动 2侦听
        /// </summary>
        [JsonProperty("testMethod")]
        public int TestMethod { set; get; }

        /// <summary>
        /// “01:02”的Key=01
        /// </summary>
        [JsonProperty("listenKey")]
        public string ListenKey { set; get; }

        /// <summary>
        /// “01:02”的Value=02
        /// </summary>
        [JsonProperty("listenValue")]
        public string ListenValue { set; get; }

        /// <summary>
        /// 发送指令得字符串，如：A2468
        /// </summary>
        [JsonProperty("sendCmd")]
        public string SendCmd { set; get; }

        /// <summary>
        /// 接受返回Key
        /// </summary>
        [JsonProperty("returnKey")]
        public string ReturnKey { set; get; }

        /// <summary>
        /// 接受返回指令容器，如Value1|Value2|Value3
        /// </summary>
        [JsonProperty("returnValue")]
        public string ReturnValue { set; get; }

        /// <summary>
        /// OrderSort is only an integer sort key; this class does not sort anything by it.
        /// </summary>
        [JsonProperty("orderSort")]
        public int OrderSort { set; get; }

        /// <summary>
        /// 指令属性1整机指令2条码指令
        /// </summary>
        [JsonProperty("cmdAttr")]
        public int CmdAttr { set; get; }

        /// <summary>
        /// 图标
        /// </summary>
        [JsonProperty("imgSrc")]
        public string ImgSrc { set; get; }

        /// <summary>
        /// 关联视频识别指令ID
        /// </summary>
        [JsonProperty("param1")]
        public string Param1 { set; get; }

        /// <summary>
        /// 视频识别按钮描述视频指令Id
        /// </summary>
        [JsonProperty("param2")]
        public string Param2 { set; get; }

        /// <summary>
        /// 是否开启视频识别
        /// </summary>
        [JsonProperty("param3")]
        public string Param3 { set; get; }

        /// <summary>
        /// 视频识别达到目标识别次数后检测标记为通过
        /// </summary>
        [JsonProperty("param4")]
        public string Param4 { set; get; }

        /// <summary>
        /// Param5 has no documented meaning, unlike Param1 to Param4.
        /// </summary>
        [JsonProperty("param5")]
        public string Param5 { set; get; }
    }

    /// <summary>
    /// Hardware description of a device model as free-text fields such as Chip, Sensor and Moniter,
    /// plus an integer solution id.
    /// </summary>
    public class DeviceModel {

        [JsonProperty("id")]
        public int Id { set; get; }

        [JsonProperty("mode")]
        public string Mode { set; get; }

        [JsonProperty("oemBrand")]
        public string OEMBrand { set; get; }

        [JsonProperty("chip")]
        public string Chip { set; get; }

        [JsonProperty("hardware")]
        public string Hardware { set; get; }

        [JsonProperty("pressKey")]
        public string PressKey { set; get; }

        [JsonProperty("sensor")]
        public string Sensor { set; get; }

        [JsonProperty("wifi")]
        public string Wifi { set; get; }

        [JsonProperty("channels")]
        public string Channels { set; get; }

        [JsonProperty("moniter")]
        public string Moniter { set; get; }


        [JsonProperty("solutionId")]
        public int SolutionId { set; get; }
    }
}
