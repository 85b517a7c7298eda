/*
 * Wraps the product endpoints on the host in Public.Webhost as async calls. Every method takes the
 * caller's IHttpClientFactory, creates a client, sets a Bearer authorization header, sends one
 * request and reads the whole response body as a string. The GET methods build their query strings
 * by concatenation and parse the body with Newtonsoft.Json into product models. The POST methods
 * send a post model as UTF-8 JSON and report success either by an exact HTTP 200 status or by
 * parsing the body and checking for a nonzero Id. Calls share no state beyond the injected
 * configuration.
 */
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using VELSANIA.DashCam.Core.Models;
using VELSANIA.DashCam.Core.RequestModel;
using VELSANIA.DashCam.Comm;
using System.Net.Http.Json;
using System.Net;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Serilog;
using System.Security.Cryptography;
using System.Net.Http.Headers;

namespace VELSANIA.DashCam.Core.Services
{
    /// <summary>
    /// Apart from the readonly configuration, the class keeps no fields, so each call's client,
    /// headers and request exist only as locals inside that method.
    /// </summary>
    public class ProductService : IProductService
    {
        private readonly IConfiguration _configuration;

        public ProductService(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// Requests one page of an order's products; with OrderId 5, Page 2 and PageSize 20 the URI
        /// ends in paged?orderId=5&amp;page=2&amp;pageSize=20. The bearer value is read from
        /// model.Token.
        /// </summary>
        public async Task<PaginatedItemsModel<ProductModel>> GetProductPagedAsync(IHttpClientFactory httpClientFactory, string token, ProductRequestModel model)
        {
            HttpRequestMessage httpRequest = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/production/product/paged?orderId=" + model.OrderId + "&page=" + model.Page + "&pageSize=" + model.PageSize)
            };
            HttpClient httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", model.Token);

            // The status code is not inspected, so whatever body comes back is handed to the
            // deserializer; an empty body yields null and a body that is not JSON makes the parse
            // throw to the caller.
            HttpResponseMessage response = await httpClient.SendAsync(httpRequest);

            string responseString = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<PaginatedItemsModel<ProductModel>>(responseString);

            return result;
        }



        /// <summary>
        /// Same flow as GetProductPagedAsync against the pagedandhasbarcode endpoint, also taking
        /// the bearer value from model.Token.
        /// </summary>
        public async Task<PaginatedItemsModel<ProductModel>> GetProductHasBarcodePagedAsync(IHttpClientFactory httpClientFactory, string token, ProductRequestModel model)
        {
            HttpRequestMessage httpRequest = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/production/product/pagedandhasbarcode?orderId=" + model.OrderId + "&page=" + model.Page + "&pageSize=" + model.PageSize)
            };
            HttpClient httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", model.Token);

            HttpResponseMessage response = await httpClient.SendAsync(httpRequest);

            string responseString = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<PaginatedItemsModel<ProductModel>>(responseString);

            return result;
        }

        /// <summary>
        /// Sends only orderId with no page arguments and parses the body as a JSON array of
        /// products, giving null for an empty body.
        /// </summary>
        public async Task<IList<ProductModel>?> GetProductListAsync(IHttpClientFactory httpClientFactory,string orderId, string token)
        {
            var httpRequest = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/production/product/paged?orderId=" + orderId)
            };
            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(httpRequest);

            var responseString = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<List<ProductModel>>(responseString);

            return result;
        }

        /// <summary>
        /// Fetches one product by numeric id; an empty or "null" body returns null instead of
        /// throwing.
        /// </summary>
        public async Task<ProductModel?> GetProductDetailAsync(IHttpClientFactory httpClientFactory, string token, int id)
        {
            var httpRequest = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/production/product/detail?id=" + id)
            };
            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(httpRequest);

            var responseString = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ProductModel>(responseString);

            return result;
        }


       /// <summary>
       /// Looks a product up by its barcode string, which is appended to the query exactly as
       /// given.
       /// </summary>
       public async Task<ProductModel?> GetProductBrCodeAsync(IHttpClientFactory httpClientFactory, string token, string brCode)
        {
            var httpRequest = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/production/product/brcode?brcode=" + brCode)
            };
            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(httpRequest);

            var responseString = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ProductModel>(responseString);

            return result;
        }

        /// <summary>
        /// Looks a product up by its string product id, appended to the query as given; errors from
        /// the send or the parse propagate to the caller.
        /// </summary>
        public async Task<ProductModel?> GetProductByIdAsync(IHttpClientFactory httpClientFactory, string token, string productId)
        {
            var httpRequest = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/production/product/productId?productId=" + productId)
            };
            var httpClient = httpClientFactory.CreateClient();
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await httpClient.SendAsync(httpRequest);

            var responseString = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<ProductModel>(responseString);

            return result;
        }


        /// <summary>
        /// Unlike the plain lookups, any exception here, whether from building the URI, the network
        /// or the JSON parse, is caught and turned into a null result, so a failure and a missing
        /// product look the same to the caller.
        /// </summary>
        public async Task<ProductModel?> GetProductByIDAndOrderID(IHttpClientFactory httpClientFactory, string token, string productId, int orderid)
        {

            try
            {
                var httpRequest = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(Public.Webhost + "/api/production/product/productIdAndOrder?productId=" + productId + "&orderid=" + orderid)
                };
                var httpClient = httpClientFactory.CreateClient();
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = await httpClient.SendAsync(httpRequest);

                var responseString = await response.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<ProductModel>(responseString);
                return result;
            }
            catch (Exception ex)
            {

                return null;
            }
        }
        /// <summary>
        /// The query carries productId, barcode and orderid in that order; the same catch-all
        /// returns null on any failure.
        /// </summary>
        public async Task<ProductModel?> GetProductByProductIdAndBarcode(IHttpClientFactory httpClientFactory, string token, string productId, int orderid,string barcode)
        {

            try
            {
                var httpRequest = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(Public.Webhost + "/api/production/product/GetProductByProductIdAndBarcode?productId="
                    + productId + "&barcode=" + barcode + "&orderid=" + orderid)
                };
                var httpClient = httpClientFactory.CreateClient();
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var response = await httpClient.SendAsync(httpRequest);

                var responseString = await response.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<ProductModel>(responseString);
                return result;
            }
            catch (Exception ex)
            {

                return null;
            }
        }


        /// <summary>
        /// Posts the model as JSON and returns true only for status 200, so another success code
        /// such as 201 or 204 returns false.
        /// </summary>
        public async Task<bool> CreateProductAsync(IHttpClientFactory httpClientFactory, string token, ProductPostModel model)
        {

            var json = JsonConvert.SerializeObject(model);
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
            };


            // The message has no RequestUri, so SendAsync targets the BaseAddress, which is why
            // the full endpoint path goes there. Each CreateClient call returns a new HttpClient,
            // so setting BaseAddress and default headers here affects no other request.
            HttpClient httpClient = httpClientFactory.CreateClient();
            httpClient.BaseAddress = new Uri(Public.Webhost + "/api/production/product/create");
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            HttpResponseMessage response = await httpClient.SendAsync(httpRequestMessage);
            var responseData = await response.Content.ReadAsStringAsync();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Posts to the savebarcode endpoint; as with create, only an exact 200 status counts as
        /// success.
        /// </summary>
        public async Task<bool> SaveBarcodeProductAsync(IHttpClientFactory httpClientFactory, string token, ProductPostModel model)
        {


            var json = JsonConvert.SerializeObject(model);

            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
            };


            HttpClient httpClient = httpClientFactory.CreateClient();
            httpClient.BaseAddress = new Uri(Public.Webhost + "/api/production/product/savebarcode");
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            HttpResponseMessage response = await httpClient.SendAsync(httpRequestMessage);
            var responseData = await response.Content.ReadAsStringAsync();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Asks the valid endpoint about the model; a 200 reply whose product has Id 0 still
        /// returns false.
        /// </summary>
        public async Task<bool> ValidProductAsync(IHttpClientFactory httpClientFactory, string token, ProductPostModel model)
        {

            var json = JsonConvert.SerializeObject(model);
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
            };
   
            HttpClient httpClient = httpClientFactory.CreateClient();
            httpClient.BaseAddress = new Uri(Public.Webhost + "/api/production/product/valid");
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            HttpResponseMessage response = await httpClient.SendAsync(httpRequestMessage);

            var responseData = await response.Content.ReadAsStringAsync();

            // The outcome depends on the parsed body, not the status code. An empty or "null" body
            // leaves result null, which returns false.
            ProductModel? result = JsonConvert.DeserializeObject<ProductModel>(responseData);


            if (result != null && result.Id != 0)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Returns a string rather than a bool: for a parsed result with a nonzero Id it joins
        /// OrderId and OrderNo with a semicolon, so OrderId 42 and OrderNo A7 give "42;A7".
        /// </summary>
        public async Task<string> isInOrderValidProductAsync(IHttpClientFactory httpClientFactory, string token, ProductPostModel model)
        {

            var json = JsonConvert.SerializeObject(model);
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
            };

            HttpClient httpClient = httpClientFactory.CreateClient();
            httpClient.BaseAddress = new Uri(Public.Webhost + "/api/production/product/CheckProductIDCanAdd");
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            HttpResponseMessage response = await httpClient.SendAsync(httpRequestMessage);

            var responseData = await response.Content.ReadAsStringAsync();

            // A null parse result returns "0", just as the validation calls return false.
            ProductJoinOrderNo? result = JsonConvert.DeserializeObject<ProductJoinOrderNo>(responseData);


            if (result != null && result.Id != 0)
            {
                // OrderId is turned into text before the concatenation, and OrderNo is appended as
                // it is.
                return  result.OrderId.ToString() + ";" + result.OrderNo;
            }

            return "0";
        }


        /// <summary>
        /// Posts to validbybarcode and applies the same nonzero-Id rule as ValidProductAsync.
        /// </summary>
        public async Task<bool> ValidProductByBarcodeAsync(IHttpClientFactory httpClientFactory, string token, ProductPostModel model)
        {

            var json = JsonConvert.SerializeObject(model);
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
            };

            HttpClient httpClient = httpClientFactory.CreateClient();
            httpClient.BaseAddress = new Uri(Public.Webhost + "/api/production/product/validbybarcode");
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            HttpResponseMessage response = await httpClient.SendAsync(httpRequestMessage);

            var responseData = await response.Content.ReadAsStringAsync();

            // Needs a JSON object in the body; an empty or "null" body is reported as not
            // valid.
            ProductModel? result = JsonConvert.DeserializeObject<ProductModel>(responseData);



            if (result != null && result.Id != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The delete is sent as a POST with a JSON body rather than an HTTP DELETE, and success
        /// again means status 200 exactly.
        /// </summary>
        public async Task<bool> DeleteProductAsync(IHttpClientFactory httpClientFactory, string token, ProductDeletePostModel model)
        {

            var json = JsonConvert.SerializeObject(model);
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
            };


            HttpClient httpClient = httpClientFactory.CreateClient();
            httpClient.BaseAddress = new Uri(Public.Webhost + "/api/production/product/delete");
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            HttpResponseMessage response = await httpClient.SendAsync(httpRequestMessage);
            var responseData = await response.Content.ReadAsStringAsync();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }

            return false;
        }
    }
}
