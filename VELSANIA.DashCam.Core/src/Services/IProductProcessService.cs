using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;

namespace VELSANIA.DashCam.Core.Services;

/// <summary>
/// Each process kind has its own create and edit pair, with its own post models; delete and
/// validation are shared by every kind.
/// </summary>
public interface IProductProcessService
{
    /// <summary>
    /// 获取产品工序分页数据
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<PaginatedItemsModel<ProductProcessModel>> GetProductProcessPagedAsync(IHttpClientFactory httpClientFactory,
        string token,ProductProcessRequestModel model);
    /// <summary>
    /// 获取产品流程，根据生产线ID
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="lineId"></param>
    /// <returns></returns>
    Task<IList<ProductProcessModel>> GetProductProcessListAsync(IHttpClientFactory httpClientFactory,
        string token,int lineId);
    /// <summary>
    /// 获取工序详情
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    Task<ProductProcessModel?> GetProductProcessDetailAsync(IHttpClientFactory httpClientFactory,
        string token,int id);
    /// <summary>
    /// 创建自动化工序
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> CreateProductAutoProcessAsync(IHttpClientFactory httpClientFactory, string token,
        ProductAutoProcessPostModel model);
    /// <summary>
    /// 更新自动化工序
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> EditProductAutoProcessAsync(IHttpClientFactory httpClientFactory, string token, 
        ProductAutoProcessUpdatePostModel model);
    /// <summary>
    /// 创建称重工序
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> CreateProductWeightProcessAsync(IHttpClientFactory httpClientFactory, string token,
        ProductWeightProcessPostModel model);
    /// <summary>
    /// The voltage step follows the same create and edit pattern as the other kinds, with its own
    /// post models.
    /// </summary>
    Task<bool> CreateProductVoltageProcessAsync(IHttpClientFactory httpClientFactory, string token,
        ProductVoltageProcessPostModel model);
    Task<bool> EditProductVoltageProcessAsync(IHttpClientFactory httpClientFactory, string token, 
        ProductVoltageProcessUpdatePostModel model);
    /// <summary>
    /// 更新称重工序
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> EditProductWeightProcessAsync(IHttpClientFactory httpClientFactory, string token, 
        ProductWeightProcessUpdatePostModel model);
    /// <summary>
    /// 创建装箱工序
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> CreateProductPackingProcessAsync(IHttpClientFactory httpClientFactory, string token,
        ProductPackingProcessPostModel model);
    /// <summary>
    /// 更新装箱工序
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> EditProductPackingProcessAsync(IHttpClientFactory httpClientFactory, string token, 
        ProductPackingProcessUpdatePostModel model);
    /// <summary>
    /// 创建其他工序
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> CreateProductOtherProcessAsync(IHttpClientFactory httpClientFactory, string token,
        ProductOtherProcessPostModel model);
    /// <summary>
    /// 更新其他工序
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> EditProductOtherProcessAsync(IHttpClientFactory httpClientFactory, string token, 
        ProductOtherProcessUpdatePostModel model);
    /// <summary>
    /// 验证工序能否创建
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> ValidProductProcessAsync(IHttpClientFactory httpClientFactory, string token, 
        ProductProcessValidModel model);
    /// <summary>
    /// 删除产品工序
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> DeleteProductProcessAsync(IHttpClientFactory httpClientFactory,
        string token, ProductProcessDeletePostModel model);
}
