namespace WifiScan
{
    /// <summary>
    /// 测试中的机器热点
    /// </summary>
    public class DevWifi
    {
        public string SSID { get; set; }
        public string BSSID { get; set; }
        /// <summary>信号强度 dBm（累加时为总和）</summary>
        public int Signal { get; set; }
        /// <summary>达标次数</summary>
        public int testcout { get; set; }
        public bool isConnected { get; set; }
        /// <summary>已上传</summary>
        public bool isadd { get; set; }
    }

    /// <summary>
    /// Wifi 信号测试结果（上传到 MES 的 Result）
    /// </summary>
    public class wifitestResult
    {
        public string 名称 { get; set; }
        public int 信号量 { get; set; }
    }
}
