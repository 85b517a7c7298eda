/*
 * Defines the JSON shapes for accounts and roles. AccountModel describes one login.
 * AccountRoleModel spreads a login's roles over seven fixed string slots. RoleModel describes a
 * single role with a sort key and a selection flag.
 */
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models
{
    /// <summary>
    /// 账号信息
    /// </summary>
    public class AccountModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("loginName")]
        public string LoginName { get; set; }
        

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// Typed as string rather than bool, unlike IsEnabled on DeviceViewModel, so callers
        /// compare text instead of testing a flag.
        /// </summary>
        [JsonProperty("isEnabled")]
        public string IsEnabled { get; set; }

        [JsonProperty("avatar")]
        public string Avatar { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// These two use System.Text.Json attributes, which Newtonsoft ignores, so under Newtonsoft
        /// their names follow the serializer's default naming.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("createdOn")]
        public string CreatedOn { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("createdBy")]
        public string CreatedBy { get; set; }

    }
    /// <summary>
    /// 账号信息
    /// </summary>
    public class AccountRoleModel
    {
        [JsonProperty("loginName")]
        public string LoginName { get; set; }


        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Roles sit in seven fixed slots rather than a list, so an account with more than seven
        /// roles cannot be held here.
        /// </summary>
        [JsonProperty("role1")]
        public string Role1 { get; set; }

        [JsonProperty("role2")]
        public string Role2 { get; set; }

        [JsonProperty("role3")]
        public string Role3 { get; set; }
        [JsonProperty("role4")]
        public string Role4 { get; set; }

        [JsonProperty("role5")]
        public string Role5 { get; set; }

        [JsonProperty("role6")]
        public string Role6 { get; set; }

        [JsonProperty("role7")]
        public string Role7 { get; set; }

    }
    

    public class RoleModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("orderSort")]
        public int OrderSort { get; set; }
        /// <summary>
        /// Has no JSON attribute, so its wire name follows the serializer's default naming for the
        /// property.
        /// </summary>
        public bool IsChecked { get; set; }
    }

}
