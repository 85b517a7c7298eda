/*
 * Declares async production-line list, detail, create, validate, edit and delete. Each takes the
 * caller's IHttpClientFactory and a token.
 */
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;

namespace VELSANIA.DashCam.Core.Services;

public interface IProductLineService
{
    Task<IList<ProductLineModel>> GetProductLineListAsync(IHttpClientFactory httpClientFactory, string token);

    /// <summary>
    /// Nullable result; null must be handled.
    /// </summary>
    Task<ProductLineModel?> GetProductLineDetailAsync(IHttpClientFactory httpClientFactory, string token, int id);
    Task<bool> CreateProductLineAsync(IHttpClientFactory httpClientFactory, string token, ProductLinePostModel model);
    /// <summary>
    /// Uses the same post model as create, so one instance serves both calls.
    /// </summary>
    Task<bool> ValidProductLineAsync(IHttpClientFactory httpClientFactory, string token, ProductLinePostModel model);
    Task<bool> EditProductLineAsync(IHttpClientFactory httpClientFactory, string token, ProductLineEditPostModel model);
    Task<bool> DeleteProductLineAsync(IHttpClientFactory httpClientFactory, string token, ProductLineDeletePostModel model);
}
