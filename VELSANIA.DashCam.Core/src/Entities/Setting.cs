namespace VELSANIA.DashCam.Core.Entities {
    /// <summary>
    /// 系统设置
    /// </summary>
    public class Setting : BaseEntity {
        /// <summary>
        /// 获取或设置 设置名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置 设置值
        /// </summary>
        public string Value { get; set; }
    }
}
