/*
 * Wraps the web host's account endpoints: login, account and role management, host authorization,
 * client registration, server timestamp and recharge orders. Each public method builds a path
 * under Public.Webhost and goes through one of two private helpers. GetAsync returns the raw body,
 * which the caller deserializes with Json.NET. PostAsync sends the model as JSON and returns the
 * whole response, so the caller can test for status 200 or read the body. Only GetTokenAsync
 * builds its own request, because login is form-encoded and sends no Bearer token. Every call
 * takes a new client from the factory and sets the token on that client alone.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using System.Net;
using System.Net.Http.Headers;
using System.Text;

namespace VELSANIA.DashCam.Core.Services;

/// <summary>
/// 账号、主机授权、注册与充值接口，写法同 OrderService：每次调用从工厂取新的 client，带 Bearer 令牌
/// </summary>
public class AccountService : IAccountService
{
    private readonly IConfiguration _configuration;

    public AccountService(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    /// <summary>
    /// 登录：password 方式取令牌，返回的键值（access_token、id、displayname 等）原样交给调用方
    /// </summary>
    public async Task<Dictionary<string, string>> GetTokenAsync(IHttpClientFactory httpClientFactory, string userName, string password)
    {
        // No Authorization header is set here; the user name and password in the form body are the
        // credentials for this request.
        var request = new HttpRequestMessage
        {
            Method = HttpMethod.Post,
            RequestUri = new Uri(Public.Webhost + "/token"),
            Content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "grant_type", "password" },
                { "username", userName },
                { "password", password }
            })
        };
        var client = httpClientFactory.CreateClient();

        var response = await client.SendAsync(request);
        var content = await response.Content.ReadAsStringAsync();

        // Json.NET yields null for an empty body or a literal null, and the fallback turns that
        // into an empty dictionary, so callers can look up keys without a null check.
        return JsonConvert.DeserializeObject<Dictionary<string, string>>(content) ?? new Dictionary<string, string>();
    }

    public async Task<bool> CreateAccountAsync(IHttpClientFactory httpClientFactory, string token, string userName, string displayName, string password, bool isEnabled)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/account/create", new { userName, displayName, password, isEnabled });
        // Only status 200 counts as success; any other status, including other 2xx codes such as
        // 201, yields false and the body is not read.
        return response.StatusCode == HttpStatusCode.OK;
    }

    /// <summary>
    /// 账号分页，令牌取自 model.Token
    /// </summary>
    public async Task<PaginatedItemsModel<AccountModel>> GetAccountPagedAsync(IHttpClientFactory httpClientFactory, SystemAccountRequestModel model)
    {
        // Values are appended as given; for example, UserName "ann", Page 2 and PageSize 20 give
        // "/api/account/paged?userName=ann&page=2&pageSize=20".
        var content = await GetAsync(httpClientFactory, model.Token, "/api/account/paged?userName=" + model.UserName + "&page=" + model.Page + "&pageSize=" + model.PageSize);
        return JsonConvert.DeserializeObject<PaginatedItemsModel<AccountModel>>(content);
    }

    public async Task<AccountModel?> GetAccountAsync(IHttpClientFactory httpClientFactory, string token, string userName)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/account/detail?userName=" + userName);
        return JsonConvert.DeserializeObject<AccountModel>(content);
    }

    public async Task<bool> UpdateAccountPasswordAsync(IHttpClientFactory httpClientFactory, string token, string userName, string password)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/account/password", new { userName, password });
        return response.StatusCode == HttpStatusCode.OK;
    }

    public async Task<bool> UpdateAccountNameAsync(IHttpClientFactory httpClientFactory, string token, string userName, string displayName, bool isEnabled)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/account/update", new { userName, displayName, isEnabled });
        return response.StatusCode == HttpStatusCode.OK;
    }

    public async Task<PaginatedItemsModel<AccountRoleModel>> GetAccountRolePagedAsync(IHttpClientFactory httpClientFactory, SystemAccountRoleRequestModel model)
    {
        var content = await GetAsync(httpClientFactory, model.Token, "/api/account/role/paged?userName=" + model.UserName + "&page=" + model.Page + "&pageSize=" + model.PageSize);
        return JsonConvert.DeserializeObject<PaginatedItemsModel<AccountRoleModel>>(content);
    }

    public async Task<IList<RoleModel>?> GetRoleListAsync(IHttpClientFactory httpClientFactory, string token)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/role/list");
        return JsonConvert.DeserializeObject<List<RoleModel>>(content);
    }

    /// <summary>
    /// 全部角色，用户已有的角色 IsChecked 为 true
    /// </summary>
    public async Task<IList<RoleModel>?> GetUserRoleAsync(IHttpClientFactory httpClientFactory, string token, int userId)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/account/role/list?userId=" + userId);
        return JsonConvert.DeserializeObject<List<RoleModel>>(content);
    }

    /// <summary>
    /// roles 为逗号分隔的角色编号，如 "1,4,7"
    /// </summary>
    public async Task<bool> UpdateAccountRoleAsync(IHttpClientFactory httpClientFactory, string token, string userName, string roles)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/account/role/update", new { userName, roles });
        return response.StatusCode == HttpStatusCode.OK;
    }

    /// <summary>
    /// 主机授权：返回 "noauthorization"、"error" 或授权串，原样交给调用方
    /// </summary>
    public async Task<string> GetPCTokenAsync(IHttpClientFactory httpClientFactory, string token, string sCPUID)
    {
        // The anonymous member name cpuId becomes the JSON key; the body text is returned whatever
        // the status code is.
        var response = await PostAsync(httpClientFactory, token, "/api/account/pctoken", new { cpuId = sCPUID });
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// 注册客户账号，不需令牌；成功返回 "Success"，否则返回服务端的提示文字
    /// </summary>
    public async Task<string> RegisterClientAsync(IHttpClientFactory httpClientFactory, string userName, string company, string phone, string password)
    {
        // The body is returned for every status code, so the caller must compare the text with
        // "Success" itself rather than rely on the status.
        var response = await PostAsync(httpClientFactory, null, "/api/account/register", new { userName, company, phone, password });
        return await response.Content.ReadAsStringAsync();
    }

    public async Task<long> GetTimeStamp(IHttpClientFactory httpClientFactory)
    {
        var content = await GetAsync(httpClientFactory, null, "/api/timestamp");
        // The body must be a bare integer; Convert.ToInt64 throws a FormatException on anything
        // else, such as an error page.
        return Convert.ToInt64(content);
    }

    /// <summary>
    /// 客户已购买数量，与 TestResultService.GetCumstomerPayAndTestNumberAsync 同一接口
    /// </summary>
    public async Task<int> GetCustomerPayNumber(IHttpClientFactory httpClientFactory, string token, string CustomerID)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/CumstomerPaylist/getCustomerPayAndTestNumber?cumstomerID=" + CustomerID);
        // Only the paynumber field is kept, cast to int; the other fields of the reply are
        // dropped.
        return (int)JsonConvert.DeserializeObject<CumstomerPayAndTestNumber>(content).paynumber;
    }

    public async Task<CreateRechargeOrderResult> CreateRechargeOrderAsync(IHttpClientFactory httpClientFactory, string token, string orderNo, int quantity, string payType)
    {
        // The anonymous members order_no and pay_type become JSON keys in exactly that form, while
        // quantity keeps its own name.
        var response = await PostAsync(httpClientFactory, token, "/api/recharge/order/create", new { order_no = orderNo, quantity, pay_type = payType });
        var content = await response.Content.ReadAsStringAsync();
        // Only a 200 response is deserialized; any other status returns null, so callers must
        // check for null before using the result.
        return response.StatusCode == HttpStatusCode.OK ? JsonConvert.DeserializeObject<CreateRechargeOrderResult>(content) : null;
    }

    /// <summary>
    /// status 为 1 表示已支付
    /// </summary>
    public async Task<QueryRechargeOrderResult> QueryRechargeOrderAsync(IHttpClientFactory httpClientFactory, string token, string orderNo)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/recharge/order/query?order_no=" + orderNo);
        return JsonConvert.DeserializeObject<QueryRechargeOrderResult>(content);
    }

    public async Task<List<RechargeRecordItem>> GetRechargeRecordsAsync(IHttpClientFactory httpClientFactory, string token)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/recharge/records");
        return JsonConvert.DeserializeObject<List<RechargeRecordItem>>(content);
    }

    /// <summary>
    /// 当前账号已测试的机器台数
    /// </summary>
    public async Task<long> GetTestedMachineCountAsync(IHttpClientFactory httpClientFactory, string token)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/recharge/tested/count");
        // As in GetTimeStamp, the body must be a bare integer or Convert.ToInt64 throws.
        return Convert.ToInt64(content);
    }

    /// <summary>
    /// Sends an authorized GET to Public.Webhost plus path and returns the body text without
    /// checking the status, so an error reply reaches the caller's deserializer as ordinary text.
    /// </summary>
    private static async Task<string> GetAsync(IHttpClientFactory httpClientFactory, string token, string path)
    {
        var request = new HttpRequestMessage
        {
            Method = HttpMethod.Get,
            RequestUri = new Uri(Public.Webhost + path),
        };
        var client = httpClientFactory.CreateClient();
        // The header is set on this new client only, so a token never carries over into another
        // call.
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await client.SendAsync(request);
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// Returns the raw response so that each caller decides whether the status or the body is its
    /// result.
    /// </summary>
    private static async Task<HttpResponseMessage> PostAsync(IHttpClientFactory httpClientFactory, string token, string path, object model)
    {
        var request = new HttpRequestMessage
        {
            Method = HttpMethod.Post,
            Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
        };
        var client = httpClientFactory.CreateClient();
        // The request has no URI of its own, so HttpClient sends it to BaseAddress, which here
        // already holds the full endpoint path.
        client.BaseAddress = new Uri(Public.Webhost + path);
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        return await client.SendAsync(request);
    }
}
