/*
 * Defines two paged account queries, one for accounts and one for account roles, each filtered by
 * user name and carrying a token.
 */
using VELSANIA.DashCam.Core.Models;
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.RequestModel
{
    public class SystemAccountRequestModel : PagingViewModel
    {
        public string UserName { get; set; }
        public string Token { get; set; }
    }

    public class SystemAccountRoleRequestModel : PagingViewModel
    {
        public string UserName { get; set; }
        public string Token { get; set; }

    }
   
}
