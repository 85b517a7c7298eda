/*
 * Declares async account, role, client-registration and recharge operations. Every method takes an
 * IHttpClientFactory from the caller as its first argument rather than the implementation keeping
 * one. Most methods also take a token string second. GetTokenAsync, RegisterClientAsync,
 * GetTimeStamp and the two paged queries take no token, and the paged queries carry their inputs
 * in request models.
 */
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;

namespace VELSANIA.DashCam.Core.Services;

public interface IAccountService
{
    /// <summary>
    /// Takes a user name and password and returns a string-to-string dictionary rather than a
    /// single token value.
    /// </summary>
    Task<Dictionary<string, string>> GetTokenAsync(IHttpClientFactory httpClientFactory, string userName, string password);
    Task<bool> CreateAccountAsync(IHttpClientFactory httpClientFactory, string token, string userName, string displayName, string password, bool isEnabled);
    Task<PaginatedItemsModel<AccountModel>> GetAccountPagedAsync(IHttpClientFactory httpClientFactory, SystemAccountRequestModel model);
    /// <summary>
    /// The result is nullable, so a caller must handle null when no account comes back.
    /// </summary>
    Task<AccountModel?> GetAccountAsync(IHttpClientFactory httpClientFactory, string token, string userName);
    Task<bool> UpdateAccountPasswordAsync(IHttpClientFactory httpClientFactory, string token, string userName, string password);
    Task<bool> UpdateAccountNameAsync(IHttpClientFactory httpClientFactory, string token, string userName, string displayName, bool isEnabled);
    Task<PaginatedItemsModel<AccountRoleModel>> GetAccountRolePagedAsync(IHttpClientFactory httpClientFactory, SystemAccountRoleRequestModel model);
    Task<IList<RoleModel>?> GetRoleListAsync(IHttpClientFactory httpClientFactory, string token);
    /// <summary>
    /// Looks up roles by numeric user id, while the update methods identify the account by user
    /// name.
    /// </summary>
    Task<IList<RoleModel>?> GetUserRoleAsync(IHttpClientFactory httpClientFactory, string token, int userId);
    /// <summary>
    /// Roles are passed as one string, not as a list.
    /// </summary>
    Task<bool> UpdateAccountRoleAsync(IHttpClientFactory httpClientFactory, string token, string userName, string roles);
    Task<string> GetPCTokenAsync(IHttpClientFactory httpClientFactory, string token, string sCPUID);
    Task<string> RegisterClientAsync(IHttpClientFactory httpClientFactory, string userName, string company, string phone, string password);
    /// <summary>
    /// Has no Async suffix but still returns a Task, so it must be awaited like the others; the
    /// same holds for GetCustomerPayNumber.
    /// </summary>
    Task<long> GetTimeStamp(IHttpClientFactory httpClientFactory);
    Task<int> GetCustomerPayNumber(IHttpClientFactory httpClientFactory, string token, string CustomerID);
    /// <summary>
    /// The caller supplies orderNo, and QueryRechargeOrderAsync takes that same number to look the
    /// order up.
    /// </summary>
    Task<CreateRechargeOrderResult> CreateRechargeOrderAsync(IHttpClientFactory httpClientFactory, string token,string orderNo, int quantity, string payType);
    Task<QueryRechargeOrderResult> QueryRechargeOrderAsync(IHttpClientFactory httpClientFactory, string token, string orderNo);
    Task<List<RechargeRecordItem>> GetRechargeRecordsAsync(IHttpClientFactory httpClientFactory, string token);
    Task<long> GetTestedMachineCountAsync(IHttpClientFactory httpClientFactory, string token);
}
