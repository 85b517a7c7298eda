/*
 * Calls the web host's endpoints for solutions, their commands and device models. GetAsync returns
 * body text that each method deserializes. PostAsync returns the response: create, update, delete,
 * copy and disable test it for 200, while the Valid methods read its body. Methods that fetch
 * commands take isDecrypt and pass their result through the Decrypt overloads. Those overloads
 * change the deserialized objects in place and return the same reference. Each call takes a new
 * client from the factory with its own Bearer header.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Extensions;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using System.Net;
using System.Net.Http.Headers;
using System.Text;

namespace VELSANIA.DashCam.Core.Services;

/// <summary>
/// 生产方案与指令接口，写法同 OrderService。isDecrypt 为 true 时，指令的 SendCmd、ReturnKey、
/// ReturnValue 经 CommonHelper.Decrypt 还原后交给调用方
/// </summary>
public class SolutionService : ISolutionService
{
    private readonly IConfiguration _configuration;

    public SolutionService(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    public async Task<IList<SolutionModel>> GetSolutionsAsync(IHttpClientFactory httpClientFactory, string token)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/solution/list");
        // An empty body makes Json.NET return null, and nothing replaces it, so callers may
        // receive null instead of an empty list.
        return JsonConvert.DeserializeObject<List<SolutionModel>>(content);
    }

    public async Task<SolutionModel?> GetSolutionDetailAsync(IHttpClientFactory httpClientFactory, string token, int id)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/solution/detail?id=" + id);
        return JsonConvert.DeserializeObject<SolutionModel>(content);
    }

    public async Task<bool> CreateSolutionAsync(IHttpClientFactory httpClientFactory, string token, SolutionPostModel model)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/solution/create", model);
        return response.StatusCode == HttpStatusCode.OK;
    }

    /// <summary>
    /// 返回 true 表示同名方案已存在
    /// </summary>
    public async Task<bool> ValidSolutionAsync(IHttpClientFactory httpClientFactory, string token, SolutionPostModel model)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/solution/valid", model);
        var temp = JsonConvert.DeserializeObject<SolutionModel>(await response.Content.ReadAsStringAsync());
        // The null check covers an empty or null body; both that and an Id of 0 mean no such
        // solution, while a reply with Id 5 returns true.
        return temp != null && temp.Id != 0;
    }

    public async Task<bool> EditSolutionAsync(IHttpClientFactory httpClientFactory, string token, SolutionEditPostModel model)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/solution/update", model);
        return response.StatusCode == HttpStatusCode.OK;
    }

    public async Task<bool> DeleteSolutionAsync(IHttpClientFactory httpClientFactory, string token, SolutionDeletePostModel model)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/solution/delete", model);
        return response.StatusCode == HttpStatusCode.OK;
    }

    public async Task<bool> CopySolutionCmdAsync(IHttpClientFactory httpClientFactory, string token, int fromsolutionID, string newsolutionname)
    {
        // The source id and the new name are sent under the JSON keys fromSolutionId and
        // newSolutionName; success means a 200 status.
        var response = await PostAsync(httpClientFactory, token, "/api/solution/copy", new { fromSolutionId = fromsolutionID, newSolutionName = newsolutionname });
        return response.StatusCode == HttpStatusCode.OK;
    }

    public async Task<bool> DisabledSolutionAsync(IHttpClientFactory httpClientFactory, string token, SolutionDeletePostModel model)
    {
        // Disabling posts the same SolutionDeletePostModel as deleting, only to a different path.
        var response = await PostAsync(httpClientFactory, token, "/api/solution/disabled", model);
        return response.StatusCode == HttpStatusCode.OK;
    }

    public async Task<PaginatedItemsModel<SolutionCmdModel>> GetSolutionCmdPagedAsync(IHttpClientFactory httpClientFactory, string token, SolutionCmdRequestModel model)
    {
        // Uses the token parameter; the query values are appended as given, e.g. SolutionId 4,
        // CmdName "id", Page 1 and PageSize 20 give "?solutionId=4&cmdName=id&page=1&pageSize=20".
        var content = await GetAsync(httpClientFactory, token, "/api/solution/cmd/paged?solutionId=" + model.SolutionId + "&cmdName=" + model.CmdName + "&page=" + model.Page + "&pageSize=" + model.PageSize);
        return JsonConvert.DeserializeObject<PaginatedItemsModel<SolutionCmdModel>>(content);
    }

    public async Task<IList<SolutionCmdModel>> GetSolutionCmdListAsync(IHttpClientFactory httpClientFactory, string token, int solutionId, Boolean isDecrypt)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/solution/cmd/list?solutionId=" + solutionId);
        // Decryption runs after deserialization, so with isDecrypt false the command fields stay
        // exactly as the server sent them.
        return Decrypt(JsonConvert.DeserializeObject<List<SolutionCmdModel>>(content), isDecrypt);
    }

    public async Task<SolutionCmdModel?> GetSolutionCmdDetailAsync(IHttpClientFactory httpClientFactory, string token, int id, Boolean isDecrypt)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/solution/cmd/detail?id=" + id);
        // A null result from an empty body passes through unchanged, because the single-item
        // overload skips null.
        return Decrypt(JsonConvert.DeserializeObject<SolutionCmdModel>(content), isDecrypt);
    }

    /// <summary>
    /// 订单所用方案中“获取设备ID”的指令
    /// </summary>
    public async Task<SolutionCmdModel?> GetSolutionCmdByOrderAsync(IHttpClientFactory httpClientFactory, string token, string orderNo, Boolean isDecrypt)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/solution/cmd/order?orderNo=" + orderNo);
        return Decrypt(JsonConvert.DeserializeObject<SolutionCmdModel>(content), isDecrypt);
    }

    public async Task<List<SolutionCmdModel>> GetSolutionCmdByOrderIdAsync(IHttpClientFactory httpClientFactory, string token, int orderId, Boolean isDecrypt)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/solution/cmd/order/list?orderId=" + orderId);
        return Decrypt(JsonConvert.DeserializeObject<List<SolutionCmdModel>>(content), isDecrypt);
    }

    public async Task<List<SolutionCmdModel>> GetSolutionCmdByAndProcessStepAsync(IHttpClientFactory httpClientFactory, string token, int orderId, int processId, bool isDecrypt)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/solution/cmd/process/list?orderId=" + orderId + "&processId=" + processId);
        // Both ids go into the query; orderId 8 and processId 3 give "?orderId=8&processId=3".
        return Decrypt(JsonConvert.DeserializeObject<List<SolutionCmdModel>>(content), isDecrypt);
    }

    public async Task<bool> CreateSolutionCmdAsync(IHttpClientFactory httpClientFactory, string token, SolutionCmdPostModel model)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/solution/cmd/create", model);
        return response.StatusCode == HttpStatusCode.OK;
    }

    /// <summary>
    /// 返回 true 表示方案内同名指令已存在
    /// </summary>
    public async Task<bool> ValidSolutionCmdAsync(IHttpClientFactory httpClientFactory, string token, SolutionCmdPostModel model)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/solution/cmd/valid", model);
        var temp = JsonConvert.DeserializeObject<SolutionCmdModel>(await response.Content.ReadAsStringAsync());
        // Same rule as ValidSolutionAsync: a null reply or an Id of 0 means no duplicate command.
        return temp != null && temp.Id != 0;
    }

    public async Task<bool> EditSolutionCmdAsync(IHttpClientFactory httpClientFactory, string token, SolutionCmdEditPostModel model)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/solution/cmd/update", model);
        return response.StatusCode == HttpStatusCode.OK;
    }

    public async Task<bool> DeleteSolutionCmdAsync(IHttpClientFactory httpClientFactory, string token, SolutionCmdDeletePostModel model)
    {
        var response = await PostAsync(httpClientFactory, token, "/api/solution/cmd/delete", model);
        return response.StatusCode == HttpStatusCode.OK;
    }

    public async Task<IList<DeviceModel>> GetDeviceModeListAsync(IHttpClientFactory httpClientFactory, string token)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/device/list");
        return JsonConvert.DeserializeObject<List<DeviceModel>>(content);
    }

    /// <summary>
    /// 与 DeviceService.GetDeviceModeDetailAsync 同一接口
    /// </summary>
    public async Task<DeviceModel?> GetDeviceModeDetailAsync(IHttpClientFactory httpClientFactory, string token, int modeId)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/device/detail?modeId=" + modeId);
        return JsonConvert.DeserializeObject<DeviceModel>(content);
    }

    /// <summary>
    /// Null or empty fields are left as they are; for example, with SendCmd set, ReturnKey "" and
    /// ReturnValue null, only SendCmd passes through CommonHelper.Decrypt.
    /// </summary>
    private static SolutionCmdModel Decrypt(SolutionCmdModel cmd, bool isDecrypt)
    {
        if (isDecrypt && cmd != null)
        {
            cmd.SendCmd = string.IsNullOrEmpty(cmd.SendCmd) ? cmd.SendCmd : CommonHelper.Decrypt(cmd.SendCmd);
            cmd.ReturnKey = string.IsNullOrEmpty(cmd.ReturnKey) ? cmd.ReturnKey : CommonHelper.Decrypt(cmd.ReturnKey);
            cmd.ReturnValue = string.IsNullOrEmpty(cmd.ReturnValue) ? cmd.ReturnValue : CommonHelper.Decrypt(cmd.ReturnValue);
        }
        return cmd;
    }

    private static List<SolutionCmdModel> Decrypt(List<SolutionCmdModel> cmds, bool isDecrypt)
    {
        // A null list comes back as null; each element is changed in place, so the inner call's
        // return value is not needed.
        cmds?.ForEach(cmd => Decrypt(cmd, isDecrypt));
        return cmds;
    }

    /// <summary>
    /// Sends an authorized GET and returns the body text without checking the status code.
    /// </summary>
    private static async Task<string> GetAsync(IHttpClientFactory httpClientFactory, string token, string path)
    {
        var request = new HttpRequestMessage
        {
            Method = HttpMethod.Get,
            RequestUri = new Uri(Public.Webhost + path),
        };
        var client = httpClientFactory.CreateClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await client.SendAsync(request);
        return await response.Content.ReadAsStringAsync();
    }

    private static async Task<HttpResponseMessage> PostAsync(IHttpClientFactory httpClientFactory, string token, string path, object model)
    {
        var request = new HttpRequestMessage
        {
            Method = HttpMethod.Post,
            Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
        };
        var client = httpClientFactory.CreateClient();
        // The request carries no URI, so it is sent to BaseAddress, which holds the full endpoint
        // path.
        client.BaseAddress = new Uri(Public.Webhost + path);
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        return await client.SendAsync(request);
    }
}
