using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;

namespace VELSANIA.DashCam.Core.Services;

/// <summary>
/// Products are identified in several ways here: numeric id, productId string, barcode, and
/// productId together with the order id.
/// </summary>
public interface IProductService
{
    /// <summary>
    /// 产品分页查询
    /// </summary>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<PaginatedItemsModel<ProductModel>> GetProductPagedAsync(IHttpClientFactory httpClientFactory, string token,
        ProductRequestModel model);
    /// <summary>
    /// Same request model as GetProductPagedAsync; only the endpoint differs.
    /// </summary>
    Task<PaginatedItemsModel<ProductModel>> GetProductHasBarcodePagedAsync(IHttpClientFactory httpClientFactory, string token, ProductRequestModel model);

    /// <summary>
    /// 根据订单Id查询有绑定的产品
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="orderId"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<IList<ProductModel>> GetProductListAsync(IHttpClientFactory httpClientFactory,string orderId, string token);
    /// <summary>
    /// 根据产品ID查询详情
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    Task<ProductModel?> GetProductDetailAsync(IHttpClientFactory httpClientFactory, string token, int id);
    
        /// <summary>
        /// 根据产品条码查询详情
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="brCode"></param>
        /// <returns></returns>
    Task<ProductModel?> GetProductBrCodeAsync(IHttpClientFactory httpClientFactory, string token, string brCode);
    /// <summary>
    /// 根据productid查询订单详情
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="productId"></param>
    /// <returns></returns>
    Task<ProductModel?> GetProductByIdAsync(IHttpClientFactory httpClientFactory, string token, string productId);
    /// <summary>
    /// Narrows a productId lookup to one order, because the same productId can be looked up per
    /// order.
    /// </summary>
    Task<ProductModel?> GetProductByIDAndOrderID(IHttpClientFactory httpClientFactory, string token, string productId,int orderid);
    /// <summary>
    /// Matches on productId, order and barcode together; returns null when no product matches all
    /// three.
    /// </summary>
    Task<ProductModel?> GetProductByProductIdAndBarcode(IHttpClientFactory httpClientFactory, string token, string productId,int orderid, string barcode);

    /// <summary>
    /// 创建产品
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> CreateProductAsync(IHttpClientFactory httpClientFactory, string token, 
        ProductPostModel model);
    /// <summary>
    /// Takes the same ProductPostModel as CreateProductAsync, but saves through a separate call
    /// meant for products that carry a barcode.
    /// </summary>
    Task<bool> SaveBarcodeProductAsync(IHttpClientFactory httpClientFactory, string token, ProductPostModel model);

    /// <summary>
    /// 验证产品能否创建
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <param name="token"></param>
    /// <param name="model"></param>
    /// <returns></returns>
    Task<bool> ValidProductAsync(IHttpClientFactory httpClientFactory, string token, 
        ProductPostModel model);
    /// <summary>
    /// Returns a string or null rather than a bool, so the caller receives text back from the
    /// check.
    /// </summary>
    Task<string?> isInOrderValidProductAsync(IHttpClientFactory httpClientFactory, string token, ProductPostModel model);
    /// <summary>
    /// A separate validation path that checks by barcode.
    /// </summary>
    Task<bool> ValidProductByBarcodeAsync(IHttpClientFactory httpClientFactory, string token, ProductPostModel model);
    /// <summary>
    /// 删除产品
    /// </summary>
    /// <param name="httpClientFactory"></param>
    /// <returns></returns>
    Task<bool> DeleteProductAsync(IHttpClientFactory httpClientFactory, string token, ProductDeletePostModel model);
}
