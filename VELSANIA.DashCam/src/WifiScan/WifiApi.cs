using System.Runtime.InteropServices;

namespace WifiScan
{
    /// <summary>
    /// 扫描热点，结果由 WifiDevice.Networks 读取
    /// </summary>
    public static class WifiApi
    {
        /// <summary>
        /// 所有无线网卡扫描一次
        /// </summary>
        public static void Snapshoot(string prefix)
        {
            foreach (WifiDevice dev in WifiDevice.List())
            {
                dev.Snapshoot(prefix);
            }
        }

        /// <summary>
        /// 只用 interfaceName 这张网卡扫描一次
        /// </summary>
        public static void Snapshoot2(string prefix, string interfaceName)
        {
            foreach (WifiDevice dev in WifiDevice.List(interfaceName))
            {
                dev.Snapshoot(prefix);
            }
        }
    }

    public static class WinAPI
    {
        [DllImport("user32.dll")]
        public static extern bool SetProcessDPIAware();
    }
}
