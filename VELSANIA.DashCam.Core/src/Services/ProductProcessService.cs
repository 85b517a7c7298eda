/*
 * Calls the web host's production-process endpoints. Reads go through GetAsync and return
 * deserialized models. Creates, updates and deletes go through PostAsync, which reduces the reply
 * to whether the status was 200. The process kinds (auto, weight, voltage, packing, other) differ
 * only in their path and post model. ValidProductProcessAsync builds its own request because its
 * answer is in the reply body, not the status. Each call takes a new client from the factory with
 * its own Bearer header.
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
/// 生产工序接口，写法同 OrderService；各类工序各有创建、更新接口，删除与验证共用
/// </summary>
public class ProductProcessService : IProductProcessService
{
    private readonly IConfiguration _configuration;

    public ProductProcessService(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    /// <summary>
    /// 令牌取自 model.Token；ProcessName 为 "$$" 表示不按名称过滤
    /// </summary>
    public async Task<PaginatedItemsModel<ProductProcessModel>> GetProductProcessPagedAsync(IHttpClientFactory httpClientFactory, string token, ProductProcessRequestModel model)
    {
        // For example, LineId 3, ProcessName "$$", Page 1 and PageSize 10 give a path ending in
        // "?lineId=3&processName=$$&page=1&pageSize=10".
        var content = await GetAsync(httpClientFactory, model.Token, "/api/production/process/paged?lineId=" + model.LineId + "&processName=" + model.ProcessName + "&page=" + model.Page + "&pageSize=" + model.PageSize);
        return JsonConvert.DeserializeObject<PaginatedItemsModel<ProductProcessModel>>(content);
    }

    public async Task<IList<ProductProcessModel>> GetProductProcessListAsync(IHttpClientFactory httpClientFactory, string token, int lineId)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/production/process/list?lineId=" + lineId);
        // No page parameters are sent, so this returns every process the server lists for the line
        // in one response.
        return JsonConvert.DeserializeObject<List<ProductProcessModel>>(content);
    }

    public async Task<ProductProcessModel?> GetProductProcessDetailAsync(IHttpClientFactory httpClientFactory, string token, int id)
    {
        var content = await GetAsync(httpClientFactory, token, "/api/production/process/detail?processId=" + id);
        // An empty or null body deserializes to null, which the nullable return type allows.
        return JsonConvert.DeserializeObject<ProductProcessModel>(content);
    }

    public async Task<bool> CreateProductAutoProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductAutoProcessPostModel model)
    {
        // The bool is PostAsync's status-200 check; the reply body is never read.
        return await PostAsync(httpClientFactory, token, "/api/production/process/auto/create", model);
    }

    public async Task<bool> EditProductAutoProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductAutoProcessUpdatePostModel model)
    {
        return await PostAsync(httpClientFactory, token, "/api/production/process/auto/update", model);
    }

    /// <summary>
    /// Each remaining kind follows the same create and update pattern; only the path and the model
    /// type change.
    /// </summary>
    public async Task<bool> CreateProductWeightProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductWeightProcessPostModel model)
    {
        return await PostAsync(httpClientFactory, token, "/api/production/process/weight/create", model);
    }

    public async Task<bool> CreateProductVoltageProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductVoltageProcessPostModel model)
    {
        return await PostAsync(httpClientFactory, token, "/api/production/process/voltage/create", model);
    }

    public async Task<bool> EditProductVoltageProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductVoltageProcessUpdatePostModel model)
    {
        return await PostAsync(httpClientFactory, token, "/api/production/process/voltage/update", model);
    }

    public async Task<bool> EditProductWeightProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductWeightProcessUpdatePostModel model)
    {
        return await PostAsync(httpClientFactory, token, "/api/production/process/weight/update", model);
    }

    public async Task<bool> CreateProductPackingProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductPackingProcessPostModel model)
    {
        return await PostAsync(httpClientFactory, token, "/api/production/process/packing/create", model);
    }

    public async Task<bool> EditProductPackingProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductPackingProcessUpdatePostModel model)
    {
        return await PostAsync(httpClientFactory, token, "/api/production/process/packing/update", model);
    }

    public async Task<bool> CreateProductOtherProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductOtherProcessPostModel model)
    {
        return await PostAsync(httpClientFactory, token, "/api/production/process/other/create", model);
    }

    public async Task<bool> EditProductOtherProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductOtherProcessUpdatePostModel model)
    {
        return await PostAsync(httpClientFactory, token, "/api/production/process/other/update", model);
    }

    /// <summary>
    /// 返回 true 表示该生产线已有同名工序
    /// </summary>
    public async Task<bool> ValidProductProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductProcessValidModel model)
    {
        // Same request shape as PostAsync, but the response is kept so its body can be read.
        var request = new HttpRequestMessage
        {
            Method = HttpMethod.Post,
            Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
        };
        var client = httpClientFactory.CreateClient();
        client.BaseAddress = new Uri(Public.Webhost + "/api/production/process/valid");
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await client.SendAsync(request);
        var temp = JsonConvert.DeserializeObject<ProductProcessModel>(await response.Content.ReadAsStringAsync());
        // A reply whose ProcessId is 12 returns true; a ProcessId of 0 means no process with that
        // name exists and returns false.
        return temp.ProcessId != 0;
    }

    public async Task<bool> DeleteProductProcessAsync(IHttpClientFactory httpClientFactory, string token, ProductProcessDeletePostModel model)
    {
        // False means any non-200 status, so it does not tell the caller why the delete failed.
        return await PostAsync(httpClientFactory, token, "/api/production/process/delete", model);
    }

    /// <summary>
    /// Sends an authorized GET and returns the body text whatever the status code is.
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

    /// <summary>
    /// 只有 200 算成功
    /// </summary>
    private static async Task<bool> PostAsync(IHttpClientFactory httpClientFactory, string token, string path, object model)
    {
        var request = new HttpRequestMessage
        {
            Method = HttpMethod.Post,
            Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
        };
        var client = httpClientFactory.CreateClient();
        // The request has no URI, so it goes to BaseAddress, which holds the full endpoint path.
        client.BaseAddress = new Uri(Public.Webhost + path);
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await client.SendAsync(request);
        // The body is discarded; callers learn only whether the status was 200.
        return response.StatusCode == HttpStatusCode.OK;
    }
}
