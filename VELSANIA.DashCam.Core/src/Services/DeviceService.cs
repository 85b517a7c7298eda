/*
 * Wraps the device-mode HTTP endpoints under Public.Webhost's /api/device path. Each method builds
 * one request, gets a new client from the caller's factory, sets a Bearer authorization header,
 * sends the request and maps the response. The create, edit and detail calls return the JSON body
 * deserialized with Newtonsoft.Json. The validity check also reads the body, but as a DeviceMode,
 * and tests its Id. The delete and disable calls look only at whether the status is 200 OK. No
 * state is shared between calls, so they can be made in any order.
 */
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.RequestModel;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System.Text;
using VELSANIA.DashCam.Core.Models;
using System.Net.Http.Headers;

namespace VELSANIA.DashCam.Core.Services;

public class DeviceService : IDeviceService
{
    private readonly IConfiguration _configuration;
    
    public DeviceService(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    /// <summary>
    /// Puts Mode, Page and PageSize into the query string as they are, without URL encoding. For
    /// example, Mode 2, Page 1 and PageSize 20 give ?mode=2&amp;page=1&amp;pageSize=20. The Bearer
    /// value for this call comes from the model's Token property.
    /// </summary>
    public async Task<PaginatedItemsModel<DeviceViewModel>?> GetDeviceModePagedAsync(IHttpClientFactory httpClientFactory,string token,DeviceModeRequestModel model)
    {
        var request = new HttpRequestMessage()
        {
            Method = HttpMethod.Get,
            RequestUri = new Uri($"{Public.Webhost}/api/device/paged?mode={model.Mode}&page={model.Page}&pageSize={model.PageSize}"),
        };
        // CreateClient returns a new HttpClient each time, so setting its headers or BaseAddress
        // here does not change the clients used by other calls.
        var client = httpClientFactory.CreateClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", model.Token);

        // The status code is not inspected, so the result depends only on the body. A JSON body of
        // another shape still deserializes, with unmatched properties left at their defaults. An
        // empty body gives null.
        var response = await client.SendAsync(request);
        var stringContent = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<PaginatedItemsModel<DeviceViewModel>>(stringContent);
    }


    /// <summary>
    /// Sends the id as the modeId query parameter and deserializes the reply into a
    /// DeviceViewModel.
    /// </summary>
    public async Task<DeviceViewModel?> GetDeviceModeDetailAsync(IHttpClientFactory httpClientFactory,string token, int id)
    {
        var request = new HttpRequestMessage()
        {
            Method = HttpMethod.Get,
            RequestUri = new Uri($"{Public.Webhost}/api/device/detail?modeId={id}"),
        };
        var client = httpClientFactory.CreateClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await client.SendAsync(request);
        var stringContent = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<DeviceViewModel>(stringContent);
    }

    /// <summary>
    /// The request has no RequestUri, so HttpClient sends it to the BaseAddress set on the client
    /// below. The model is posted as a UTF-8 JSON body.
    /// </summary>
    public async Task<DeviceViewModel?> CreateDeviceModeAsync(IHttpClientFactory httpClientFactory,string token,DeviceModePostModel model)
    {
        var data = model;
        var request = new HttpRequestMessage()
        {
            Method= HttpMethod.Post,
            Content = new StringContent(JsonConvert.SerializeObject(data),Encoding.UTF8,"application/json")
        };
        var client = httpClientFactory.CreateClient();
        client.BaseAddress = new Uri($"{Public.Webhost}/api/device/create");
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await client.SendAsync(request);
        var stringContent = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<DeviceViewModel>(stringContent);
    }

    /// <summary>
    /// Posts the model to the valid endpoint and reads the reply as a DeviceMode entity rather than
    /// as a view model.
    /// </summary>
    public async Task<bool> ValidDeviceModeAsync(IHttpClientFactory httpClientFactory,string token, DeviceModeValidRequestModel model)
    {
        var data = model;
        var request = new HttpRequestMessage()
        {
            Method= HttpMethod.Post,
            Content = new StringContent(JsonConvert.SerializeObject(data),Encoding.UTF8,"application/json")
        };
        var client = httpClientFactory.CreateClient();
        client.BaseAddress = new Uri($"{Public.Webhost}/api/device/valid");
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await client.SendAsync(request);
        var mode= JsonConvert.DeserializeObject<Core.Models.DeviceMode>(await response.Content.ReadAsStringAsync());
        // A mode counts as valid only when the response parses to an object with a non-zero Id; a
        // literal null body counts as not valid.
        return mode != null && mode.Id!=0;
    }

    /// <summary>
    /// Uses the same pattern as create: a JSON POST to the update endpoint through BaseAddress,
    /// returning the deserialized view model, or null for an empty body.
    /// </summary>
    public async Task<DeviceViewModel?> EditDeviceModeAsync(IHttpClientFactory httpClientFactory, string token, DeviceModeEditRequestModel model)
    {
        var data = model;
        var request = new HttpRequestMessage()
        {
            Method = HttpMethod.Post,
            Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json")
        };
        var client = httpClientFactory.CreateClient();
        client.BaseAddress = new Uri($"{Public.Webhost}/api/device/update");
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await client.SendAsync(request);
        var stringContent = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<DeviceViewModel>(stringContent);
    }

    /// <summary>
    /// Success depends on the status code alone, and only exactly 200 counts. For example, a 204 No
    /// Content reply returns false even though it is a success code.
    /// </summary>
    public async Task<bool> DeleteDeviceModeAsync(IHttpClientFactory httpClientFactory,string token, DeviceModeDeleteRequestModel model)
    {
        var data = model;
        var request = new HttpRequestMessage()
        {
            Method = HttpMethod.Post,
            Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json")
        };
        var client = httpClientFactory.CreateClient();
        client.BaseAddress = new Uri($"{Public.Webhost}/api/device/delete");
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await client.SendAsync(request);
        var stringContent = await response.Content.ReadAsStringAsync();
        return response.StatusCode== System.Net.HttpStatusCode.OK;
    }
    /// <summary>
    /// Posts the same delete request model to the disabled endpoint and applies the same rule that
    /// only a 200 reply counts as success.
    /// </summary>
    public async Task<bool> DisabledDeviceModeAsync(IHttpClientFactory httpClientFactory,string token, DeviceModeDeleteRequestModel model)
    {
        var data = model;
        var request = new HttpRequestMessage()
        {
            Method = HttpMethod.Post,
            Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json")
        };
        var client = httpClientFactory.CreateClient();
        client.BaseAddress = new Uri($"{Public.Webhost}/api/device/disabled");
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await client.SendAsync(request);
        var stringContent = await response.Content.ReadAsStringAsync();
        return response.StatusCode == System.Net.HttpStatusCode.OK;
    }
}
