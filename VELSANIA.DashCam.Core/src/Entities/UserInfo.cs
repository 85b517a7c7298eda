namespace VELSANIA.DashCam.Core.Entities {
    /// <summary>
    /// 当前登录用户
    /// </summary>
    public class UserInfo : BaseEntity {

        public string UserName { set; get; }

        public string DisplayName { set; get; }

        public string Phone { set; get; }

        public string UserId { set; get; }

        /// <summary>
        /// ExpiresIn, Issued and Expires are stored as strings, so any expiry check has to parse
        /// them first.
        /// </summary>
        public string ExpiresIn { set; get; }

        /// <summary>
        /// 访问令牌
        /// </summary>
        public string AccessToken { set; get; }

        /// <summary>
        /// 发行时间
        /// </summary>
        public string Issued { set; get; }

        /// <summary>
        /// 到期时间
        /// </summary>
        public string Expires { set; get; }

        public bool IsAdministrator { set; get; }

        /// <summary>
        /// 角色ID，如：role_super,role_user
        /// </summary>
        public string Roles { set; get; }

        /// <summary>
        /// 1自建 0原厂
        /// </summary>
        public bool IsSelfCreate { set; get; }
    }
}
