/*
 * Declares async order operations: paged and filtered lists, monthly summary, detail, create,
 * validate, edit, delete, and moving an order between finished and unfinished. Each takes the
 * caller's IHttpClientFactory and a token.
 */
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;

namespace VELSANIA.DashCam.Core.Services;

public interface IOrderService
{
    Task<PaginatedItemsModel<OrderModel>> GetOrderPagedAsync(IHttpClientFactory httpClientFactory, string token, OrderRequestModel model);
    Task<IList<OrderModel>> GetOrderListAsync(IHttpClientFactory httpClientFactory, string token);
    Task<IList<OrderModel>> GetunFinishOrderListAsync(IHttpClientFactory httpClientFactory, string token);
    /// <summary>
    /// Returns a non-nullable OrderMoreInfo, unlike GetOrderDetailAsync, whose result may be null.
    /// </summary>
    Task<OrderMoreInfo> GetorderMoreInfoAsync(IHttpClientFactory httpClientFactory, string token, int id);
    Task<IList<OrderModel>> GetFinishOrderListAsync(IHttpClientFactory httpClientFactory, string token);
    Task<IList<OrderMonthModel>> GetOrderMonthAsync(IHttpClientFactory httpClientFactory, string token);
    Task<OrderModel?> GetOrderDetailAsync(IHttpClientFactory httpClientFactory, string token, int id);
    Task<bool> CreateOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderPostModel model);
    /// <summary>
    /// Takes the same OrderPostModel as CreateOrderAsync, so one instance can be passed to both.
    /// </summary>
    Task<bool> ValidOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderPostModel model);
    Task<bool> EditOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderEditPostModel model);
    /// <summary>
    /// Delete, finish and unfinish all take OrderDeletePostModel.
    /// </summary>
    Task<bool> DeleteOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderDeletePostModel model);
    Task<bool> FinishOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderDeletePostModel model);
    Task<bool> UnFinishOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderDeletePostModel model);
}
