/*
 * Declares the asynchronous operations for submitting test results and for querying them per
 * product, per order and in pages. Every method takes the caller's IHttpClientFactory as an
 * argument instead of the service holding one, so the caller controls client creation. Submissions
 * report success as a bool, and queries return lists, single details or PaginatedItemsModel pages.
 */
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;

namespace VELSANIA.DashCam.Core.Services
{
    public interface ITestResultService
    {
        Task<bool> SubmitTestResultAsync(IHttpClientFactory httpClientFactory, string token, TestResultModel model);
        Task<bool> SubmitProductTestResultAsync(IHttpClientFactory httpClientFactory, string token, ProductTestResultRequestModel model);
        /// <summary>
        /// Product ids are passed as strings here, while a single detail is looked up by an int id.
        /// </summary>
        Task<IList<TestResultDetailModel>> GetTestResultDetailByProductIdAsync(IHttpClientFactory httpClientFactory, string token, string productId);
        Task<TestResultDetailModel> GetTestResultDetailAsync(IHttpClientFactory httpClientFactory, string token, int id);
        /// <summary>
        /// Unlike the other methods, the two paged V2 queries take no token argument, so only the
        /// request model is passed.
        /// </summary>
        Task<PaginatedItemsModel<TestResultModelV2>> GetTestResultPagedAsync(IHttpClientFactory httpClientFactory, TestRequestModel model);
        Task<PaginatedItemsModel<TestResultDetailModelV2>> GetTestResultDetailPagedAsync(IHttpClientFactory httpClientFactory, TestDetailRequestModel model);

        // ตรวจสอบผลทดสอบ
        Task<IList<OrderProcessModel>> GetOrderProcessListAsync(IHttpClientFactory httpClientFactory, string token, int orderId);
        Task<OrderTestResultExportViewModel> GetOrderTestExportExcel(IHttpClientFactory httpClientFactory, string token, int orderId);
        /// <summary>
        /// Both order product queries share the same request and page types and differ only in
        /// name.
        /// </summary>
        Task<PaginatedItemsModel<TestResultModelv2>> GetOrderProductListAsync(IHttpClientFactory httpClientFactory, string token, TestProductRequestModel model);
        Task<PaginatedItemsModel<TestResultModelv2>> GetOrderProductMesListAsync(IHttpClientFactory httpClientFactory, string token, TestProductRequestModel model);
        Task<IList<ViewProductTestDetailViewModel>> GetOrderProductTestDetailListAsync(IHttpClientFactory httpClientFactory, string token, int orderId);

        Task<PaginatedItemsModel<SigleTestResultModel>> GetSigleTestProductListAsync(IHttpClientFactory httpClientFactory, string token, SigleTestProductRequestModel model);
        Task<IList<SigleTestDetailResult>> GetSigleTestProductDetailListAsync(IHttpClientFactory httpClientFactory, string token, string productID);
        Task<CumstomerPayAndTestNumber> GetCumstomerPayAndTestNumberAsync(IHttpClientFactory httpClientFactory, string token, string CustermID);
    }
}
