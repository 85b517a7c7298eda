using SimpleWifi;
using SimpleWifi.Win32;

namespace WifiScan
{
    /// <summary>
    /// 本机无线网卡，及它最近一次扫描（WifiApi.Snapshoot）看到的热点
    /// </summary>
    public class WifiDevice
    {
        // 同一张网卡始终是同一个对象，界面按对象找它的节点
        private static readonly Dictionary<string, WifiDevice> devices = new Dictionary<string, WifiDevice>();

        private List<Wifi> snapshot = new List<Wifi>();

        private WifiDevice(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// 所有无线网卡
        /// </summary>
        public static List<WifiDevice> List()
        {
            lock (devices)
            {
                var list = new List<WifiDevice>();
                foreach (WlanInterface wlanIface in new WlanClient().Interfaces)
                {
                    if (!devices.TryGetValue(wlanIface.InterfaceName, out WifiDevice dev))
                    {
                        dev = new WifiDevice(wlanIface.InterfaceName);
                        devices[wlanIface.InterfaceName] = dev;
                    }
                    list.Add(dev);
                }
                return list;
            }
        }

        /// <summary>
        /// 名为 interfaceName 的无线网卡
        /// </summary>
        public static List<WifiDevice> List(string interfaceName)
        {
            return List().Where(dev => dev.Name == interfaceName).ToList();
        }

        /// <summary>
        /// 最近一次扫描到的、名称以 prefix 开头的热点
        /// </summary>
        public IEnumerable<Wifi> Networks(string prefix)
        {
            lock (this)
            {
                return snapshot.Where(w => w.SSID.StartsWith(prefix ?? "")).ToList();
            }
        }

        /// <summary>
        /// 扫描并保存名称以 prefix 开头的热点
        /// </summary>
        internal void Snapshoot(string prefix)
        {
            var wlanIface = new WlanClient().Interfaces.FirstOrDefault(item => item.InterfaceName == Name);
            var list = new List<Wifi>();
            if (wlanIface != null)
            {
                wlanIface.Scan();
                foreach (AccessPoint ap in wlanIface.GetAccessPoints())
                {
                    if (ap.Name.StartsWith(prefix ?? ""))
                    {
                        list.Add(new Wifi(ap.Name, ap.BssId, (int)ap.SignalStrength / 2 - 100));
                    }
                }
            }
            lock (this)
            {
                snapshot = list;
            }
        }
    }

    /// <summary>
    /// 扫描到的热点
    /// </summary>
    public class Wifi
    {
        // 每个热点（BSSID）的显示设置，重新扫描后保留
        private static readonly Dictionary<string, WifiConf> confs = new Dictionary<string, WifiConf>();

        public Wifi(string ssid, string bssid, int signal)
        {
            SSID = ssid;
            BSSID = bssid;
            Signal = signal;
            lock (confs)
            {
                if (!confs.TryGetValue(bssid, out WifiConf conf))
                {
                    conf = new WifiConf();
                    confs[bssid] = conf;
                }
                Conf = conf;
            }
        }

        public string SSID { get; }

        public string BSSID { get; }

        /// <summary>信号强度 dBm（由信号质量百分比换算：质量/2-100）</summary>
        public int Signal { get; }

        public string DisplayName => SSID;

        public WifiConf Conf { get; }
    }

    /// <summary>
    /// 热点在界面上的显示设置
    /// </summary>
    public class WifiConf
    {
        public bool Visible { get; set; } = true;

        /// <summary>频段颜色</summary>
        public Color Color { get; set; } = Color.SteelBlue;
    }
}
