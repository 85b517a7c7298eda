/*
 * Declares async product MES queries and writes. The two paged queries take only a request model,
 * while the others also take a token.
 */
using VELSANIA.DashCam.Core.Entities;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using System.Collections.Generic;

namespace VELSANIA.DashCam.Core.Services;

public interface IProductMesService
{
    Task<PaginatedItemsModel<ProductMesViewModel>> GetProductMesViewPagedAsync(IHttpClientFactory httpClientFactory, ProductMesViewRequestModel model);
    Task<PaginatedItemsModel<ProdcutMesModel>> GetProductMesPagedAsync(IHttpClientFactory httpClientFactory, ProductMesRequestModel model);
    /// <summary>
    /// Returns a nullable record instead of a bool, so the caller gets the matching entry or null.
    /// </summary>
    Task<ProdcutMesModel?> ValidProductMesAsync(IHttpClientFactory httpClientFactory, string token, ProducMesValidModel model);
    Task<bool> CreateMesAsync(IHttpClientFactory httpClientFactory, string token, ProducMesPostModel model);
    Task<bool> CreateOrEditMesAsync(IHttpClientFactory httpClientFactory, string token, ProducMesPostModel model);
    /// <summary>
    /// Takes a list so several packing entries go in one call.
    /// </summary>
    Task<bool> CreateMesPackingListAsync(IHttpClientFactory httpClientFactory, string token, List<ProducMesPackingPostModel> model);
}
