namespace VELSANIA.DashCam.Core.Entities {
    /// <summary>
    /// 系统常数集
    /// </summary>
    public class Consts {

        /// <summary>
        /// 系统缓存标识
        /// </summary>
        public const string SYSTEM_CACHE_STATIC = "system_cache_static";

        /// <summary>
        /// 可用设置缓存键。
        /// </summary>
        public const string AVAILABLE_SETTING_KEY = "System.pres.settings.all-{0}";

        /// <summary>
        /// 扫码枪输出长度
        /// </summary>
        public const int BRCODE_LENGTH = 3;
    }
}
