/*
 * Declares async operations on device modes: paged query, detail, create, validate, edit, delete
 * and disable. Each takes the caller's IHttpClientFactory and a token.
 */
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;

namespace VELSANIA.DashCam.Core.Services;

public interface IDeviceService
{
    Task<PaginatedItemsModel<DeviceViewModel>> GetDeviceModePagedAsync(IHttpClientFactory httpClientFactory,string token, DeviceModeRequestModel model);
    /// <summary>
    /// Detail, create and edit return nullable models, so null must be handled.
    /// </summary>
    Task<DeviceViewModel?> GetDeviceModeDetailAsync(IHttpClientFactory httpClientFactory, string token, int id);
    Task<DeviceViewModel?> CreateDeviceModeAsync(IHttpClientFactory httpClientFactory, string token, DeviceModePostModel model);
    Task<bool> ValidDeviceModeAsync(IHttpClientFactory httpClientFactory, string token, DeviceModeValidRequestModel model);
    Task<DeviceViewModel?> EditDeviceModeAsync(IHttpClientFactory httpClientFactory, string token, DeviceModeEditRequestModel model);
    Task<bool> DeleteDeviceModeAsync(IHttpClientFactory httpClientFactory, string token, DeviceModeDeleteRequestModel model);
    /// <summary>
    /// Disable takes the same request model as delete.
    /// </summary>
    Task<bool> DisabledDeviceModeAsync(IHttpClientFactory httpClientFactory, string token, DeviceModeDeleteRequestModel model);
}
