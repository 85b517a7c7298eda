/*
 * Holds process-wide static settings: server base addresses, a chosen app identifier, a version
 * string, per-run values and the device address substitutions used by DeviceHost. All members are
 * static and shared, so any assignment changes what every later caller reads.
 */
namespace VELSANIA.DashCam.Comm
{
    public class Public
    {
        public static string Webhost_JWS = "http://jws.vendorhost.example";
        public static string Webhost_KY = "http://autotest.vendorhost.example";
        public static string Webhost_FH = "http://autotest.vendorhost.example";
        public static string Webhost_XHF = "http://192.168.50.22";
        public static string Webhost_XHFData = "http://testapi.vendorhost.example";
        public static string Webhost_HJX = "http://autotest.vendorhost.example";
        public static string Webhost_OL = "http://fkcx.vendorhost.example";
        /// <summary>
        /// Copied from Webhost_KY once at type initialization, so later changes to Webhost_KY do
        /// not reach it.
        /// </summary>
        public static string Webhost = Webhost_KY;
        public static string Version = "1.81";

        /// <summary>
        /// 设备地址改写：appsettings.json 的 DeviceHosts 把代码写定的设备地址（如 "192.168." 开头）
        /// 换成本机地址，使各测试站连到本机的替身设备
        /// </summary>
        public static Dictionary<string, string> DeviceHosts = new Dictionary<string, string>();

        public static string DeviceHost(string address)
        {
            if (string.IsNullOrEmpty(address)) return address;
            foreach (var pair in DeviceHosts)
            {
                address = address.Replace(pair.Key, pair.Value);
            }
            return address;
        }
        
        public static bool IsDecrypt = false;//屏蔽数据传输加密功能  true-需要解密  false-不需要解密
        public static int OrderID { get; set; }
        public static int processID { get; set; }
        public static string DefaultSsid { get; set; }
        public static string DefaultPwd { get; set; }


        public static string AppID_JWS = "<APP_ID_1>";
        public static string AppID_FH = "<APP_ID_2>";
        public static string AppID_Public = "<APP_ID_3>";
        public static string AppID_KY = "<APP_ID_4>";
        public static string AppID_XHF = "<APP_ID_5>";
        public static string AppID_XHFD = "<APP_ID_6>";
        public static string AppID_OL = "<APP_ID_7>";
        public static string AppID_ZH = "<APP_ID_8>";
        public static string AppID_TALRITEC = "<APP_ID_9>";
        public static string AppID_VELSANIA = "<APP_ID_10>";



        /// <summary>
        /// Defaults to the public identifier and, like Webhost, is copied once at type
        /// initialization.
        /// </summary>
        public static string AppID = AppID_Public;




    }
}
