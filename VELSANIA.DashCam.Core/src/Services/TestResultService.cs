/*
 * Calls a remote test-result web service over HTTP. Two methods POST JSON bodies and report
 * success only on a 200 status. The other methods send GET requests and turn the JSON reply into
 * models with Newtonsoft.Json. Each call creates its own client from the factory passed in,
 * attaches the caller's token as a Bearer header, sends once, and reads the body as a string.
 * Hosts and app IDs come from the static Comm.Public values, so there is no required call order
 * and no per-instance state that any method reads.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using VELSANIA.DashCam.Comm;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace VELSANIA.DashCam.Core.Services
{
    /// <summary>
    /// 测试结果服务
    /// </summary>
    public class TestResultService : ITestResultService
    {
        private readonly IConfiguration _configuration;

        public TestResultService(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// 提交测试结果
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<bool> SubmitTestResultAsync(IHttpClientFactory httpClientFactory, string token, TestResultModel model)
        {
            var testResultModel = model;
            // The model is serialized with Newtonsoft's default settings, so JSON property names
            // follow the model's declared names unless the model's own attributes change them.
            var payload = JsonConvert.SerializeObject(testResultModel);
            // No RequestUri is set here: when a request has none, HttpClient sends it to
            // BaseAddress, so the full endpoint is supplied through BaseAddress below.
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(payload, Encoding.UTF8, "application/json")
            };

            // IHttpClientFactory.CreateClient returns a new HttpClient each time, so the
            // BaseAddress, timeout and header set on it here apply to this call only.
            var httpClient = httpClientFactory.CreateClient();
            // BaseAddress and the other client settings must be assigned before the first
            // SendAsync on this client, because HttpClient rejects changes to them once a request
            // has started.
            httpClient.BaseAddress = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/submit");
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            // SendAsync does not throw on an error status code, but connection failures and
            // timeouts raise exceptions that reach the caller instead of yielding false.
            var respone = await httpClient.SendAsync(request);
            var content = await respone.Content.ReadAsStringAsync();

            // Only exactly 200 counts as success. Other 2xx codes such as 201 or 204 return false,
            // and the response body is not inspected.
            return respone.StatusCode == HttpStatusCode.OK;
        }

        /// <summary>
        /// 产品测试提交
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<bool> SubmitProductTestResultAsync(IHttpClientFactory httpClientFactory, string token, ProductTestResultRequestModel model)
        {
            var testResultModel = model;
            // Same flow as SubmitTestResultAsync, but the body comes from
            // ProductTestResultRequestModel and the endpoint is outside the /api/v2/testresult
            // path.
            var payload = JsonConvert.SerializeObject(testResultModel);
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(payload, Encoding.UTF8, "application/json")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.BaseAddress = new Uri(Comm.Public.Webhost + $"/api/sigleproducttestsubmit");
            // This caps the whole send and read at 15 seconds instead of HttpClient's default 100.
            // When the limit is exceeded, the caller gets a cancellation exception rather than a
            // false result.
            httpClient.Timeout = TimeSpan.FromSeconds(15);
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var respone = await httpClient.SendAsync(request);
            var content = await respone.Content.ReadAsStringAsync();

            return respone.StatusCode == HttpStatusCode.OK;
        }

        /// <summary>
        /// 获取测试结果详情
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<TestResultDetailModel> GetTestResultDetailAsync(IHttpClientFactory httpClientFactory, string token, int id)
        {
            // Here RequestUri is absolute, so the client needs no BaseAddress. The integer id is
            // inserted into the query string in its decimal form.
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/detail?id={id}")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();
            // The body is parsed whatever the status code is. For an empty body, Newtonsoft
            // returns null, so callers may receive null as well as a populated model.
            var result = JsonConvert.DeserializeObject<TestResultDetailModel>(content);

            return result;
        }

        /// <summary>
        /// 通过产品ID获取测试结果详情
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public async Task<IList<TestResultDetailModel>> GetTestResultDetailByProductIdAsync(IHttpClientFactory httpClientFactory, string token, string productId)
        {
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/product/detail?productId={productId}")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();

            // The reply must be a JSON array. An object or another non-array body makes Newtonsoft
            // throw a serialization exception, which propagates out of this method.
            var result = JsonConvert.DeserializeObject<List<TestResultDetailModel>>(content);

            return result;
        }

        /// <summary>
        /// 获取测试结果分页列表
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<PaginatedItemsModel<TestResultModelV2>> GetTestResultPagedAsync(IHttpClientFactory httpClientFactory, TestRequestModel model)
        {
            // Unlike most methods here, the token travels inside the request model and is read
            // from model.Token below. OrderId, Page and PageSize go into the query, for example
            // orderId=7&page=1&pageSize=20.
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/list?orderId={model.OrderId}&page={model.Page}&pageSize={model.PageSize}")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", model.Token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();
            // This is the only GET here that checks the status. Any non-200 reply returns null, so
            // callers must check for null before using the page.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<PaginatedItemsModel<TestResultModelV2>>(content);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取测试结果详情分页列表
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<PaginatedItemsModel<TestResultDetailModelV2>> GetTestResultDetailPagedAsync(IHttpClientFactory httpClientFactory, TestDetailRequestModel model)
        {
            // The detail id, page number and page size are all taken from the model, and the token
            // also comes from model.Token.
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/detail/paged?id={model.Id}&page={model.Page}&pageSize={model.PageSize}")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", model.Token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();
            // Without a status check, an error body is parsed as a page. Fields missing from that
            // JSON keep their default values.
            var result = JsonConvert.DeserializeObject<PaginatedItemsModel<TestResultDetailModelV2>>(content);

            return result;
        }

        /// <summary>
        /// 获取工序完成情况
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public async Task<IList<OrderProcessModel>> GetOrderProcessListAsync(IHttpClientFactory httpClientFactory, string token, int orderId)
        {
            // orderId is sent under the query name id, so the server sees ?id=<orderId>.
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/orderprocess/list?id={orderId}")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();

            // The reply must be a JSON array of process entries. A null or empty body yields null
            // rather than an empty list.
            var result = JsonConvert.DeserializeObject<List<OrderProcessModel>>(content);

            return result;
        }

        /// <summary>
        /// 订单测试
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public async Task<OrderTestResultExportViewModel> GetOrderTestExportExcel(IHttpClientFactory httpClientFactory, string token, int orderId)
        {
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/export?orderId={orderId}")
            };

            var httpClient = httpClientFactory.CreateClient();
            // The timeout is raised to 300 seconds, triple the 100-second HttpClient default, so a
            // slow export is not cancelled early. It must be set before SendAsync.
            httpClient.Timeout = TimeSpan.FromSeconds(300);
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<OrderTestResultExportViewModel>(content);

            return result;
        }

        /// <summary>
        /// 订单工序下产品测试列表
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<PaginatedItemsModel<TestResultModelv2>> GetOrderProductListAsync(IHttpClientFactory httpClientFactory, string token, TestProductRequestModel model)
        {
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/product/list?orderId={model.OrderId}&processId={model.ProcessId}&product={model.Product}&page={model.Page}&pageSize={model.PageSize}")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();

            // The status is not checked here. Whatever JSON arrives is mapped onto the paged
            // model.
            return JsonConvert.DeserializeObject<PaginatedItemsModel<TestResultModelv2>>(content);
        }

        /// <summary>
        /// 获取MES系统产品测试情况
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<PaginatedItemsModel<TestResultModelv2>> GetOrderProductMesListAsync(IHttpClientFactory httpClientFactory, string token, TestProductRequestModel model)
        {
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/mes/product/list?orderId={model.OrderId}&processId={model.ProcessId}&product={model.Product}&page={model.Page}&pageSize={model.PageSize}")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<PaginatedItemsModel<TestResultModelv2>>(content);
        }

        /// <summary>
        /// 产品测试-详情
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public async Task<IList<ViewProductTestDetailViewModel>> GetOrderProductTestDetailListAsync(IHttpClientFactory httpClientFactory, string token, int orderId)
        {
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/producttest/list?id={orderId}")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<List<ViewProductTestDetailViewModel>>(content);

            return result;
        }

        /// <summary>
        /// 根据型号 获取产品出货后测试历史记录
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<PaginatedItemsModel<SigleTestResultModel>> GetSigleTestProductListAsync(IHttpClientFactory httpClientFactory, string token, SigleTestProductRequestModel model)
        {
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/sigleproudcttestresultlist?productmodel={model.ProductModel}&customerID={model.customerID}&startday={model.startday}&endday={model.endday}&page={model.Page}&pageSize={model.PageSize}")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();

            // The reply is deserialized without a status check, the same as the other list calls.
            return JsonConvert.DeserializeObject<PaginatedItemsModel<SigleTestResultModel>>(content);
        }

        /// <summary>
        /// 产品测试-ProductID——详情
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="productID"></param>
        /// <returns></returns>
        public async Task<IList<SigleTestDetailResult>> GetSigleTestProductDetailListAsync(IHttpClientFactory httpClientFactory, string token, string productID)
        {
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Comm.Public.Webhost + $"/api/v2/testresult/sigleproudcttestdetailresult?productid={productID}")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();
            // Newtonsoft builds a List behind the IList target type. A JSON array is required, and
            // an empty body gives null.
            var result = JsonConvert.DeserializeObject<IList<SigleTestDetailResult>>(content);

            return result;
        }

        /// <summary>
        /// 获取单客户产品总价和测试记录
        /// </summary>
        /// <param name="httpClientFactory"></param>
        /// <param name="token"></param>
        /// <param name="CustermID"></param>
        /// <returns></returns>
        public async Task<CumstomerPayAndTestNumber> GetCumstomerPayAndTestNumberAsync(IHttpClientFactory httpClientFactory, string token, string CustermID)
        {
            // The URL starts as the main web host and is changed only by the app-ID branch below.
            string URL = Comm.Public.Webhost;

            // When the app ID matches either listed ID, the request goes to a different host and
            // the caller's CustermID is replaced with AppID_XHF, so the passed customer ID is
            // ignored for those apps.
            if (Comm.Public.AppID == Comm.Public.AppID_XHF || Comm.Public.AppID == Comm.Public.AppID_XHFD)
            {
                URL = Comm.Public.Webhost_XHFData;
                CustermID = Comm.Public.AppID_XHF;
            }
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri($@"{URL}/api/CumstomerPaylist/getCustomerPayAndTestNumber?cumstomerID={CustermID}")
            };

            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();
            // No status check is made. An empty reply deserializes to null, and a JSON error
            // object fills only the matching properties.
            return JsonConvert.DeserializeObject<CumstomerPayAndTestNumber>(content);
        }
    }
}
