/*
 * Wraps the production MES endpoints of the same web host behind IProductMesService, building one
 * request per call and sending it with a client created from the caller's IHttpClientFactory. The
 * two paged GET methods take both their bearer token and their query values from the request
 * model, and return the parsed page without checking the status. Of the four POST methods,
 * ValidProductMesAsync returns the model parsed from the reply, while the three create methods
 * report success only on an exact 200 OK. Each POST leaves the request URI null and puts the full
 * endpoint in the client's BaseAddress.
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
    public class ProductMesService : IProductMesService
    {
        private readonly IConfiguration _configuration;
        public ProductMesService(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// Concatenates the model values into the query, so OrderId 8, Page 1 and PageSize 20 give
        /// a URI containing ?orderId=8&amp;processName=...&amp;page=1&amp;pageSize=20. The header
        /// uses model.Token.
        /// </summary>
        public async Task<PaginatedItemsModel<ProductMesViewModel>> GetProductMesViewPagedAsync(IHttpClientFactory httpClientFactory,ProductMesViewRequestModel model)
        {
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/production/mes/paged?orderId=" + model.OrderId + "&processName=" + model.ProcessName + "&page=" + model.Page + "&pageSize=" + model.PageSize),
            };
            var client = httpClientFactory.CreateClient();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", model.Token);

            var response = await client.SendAsync(httpRequestMessage);

            var lisingtr = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<PaginatedItemsModel<ProductMesViewModel>>(lisingtr);
        }

        /// <summary>
        /// Sends six query values in a fixed order. For example, ProcessId 3, ProductId 5, BarCode
        /// "X9", OrderId 8, Page 1 and PageSize 20 give
        /// ?processId=3&amp;productId=5&amp;barcode=X9&amp;OrderId=8&amp;page=1&amp;pageSize=20.
        /// </summary>
        public async Task<PaginatedItemsModel<ProdcutMesModel>> GetProductMesPagedAsync(IHttpClientFactory httpClientFactory, ProductMesRequestModel model)
        {
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/production/mes/product/paged?processId=" + model.ProcessId + "&productId=" + model.ProductId + "&barcode=" + model.BarCode + "&OrderId=" + model.OrderId+"&page=" + model.Page + "&pageSize=" + model.PageSize),
            };
            var client = httpClientFactory.CreateClient();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", model.Token);

            var response = await client.SendAsync(httpRequestMessage);

            var lisingtr = await response.Content.ReadAsStringAsync();

            // The page is built from the body alone, so an error reply either throws in
            // JsonConvert or yields whatever partial object its JSON maps to.
            return JsonConvert.DeserializeObject<PaginatedItemsModel<ProdcutMesModel>>(lisingtr);
        }

        /// <summary>
        /// Returns whatever the reply parses to, whatever the status, so callers should expect null
        /// or a partly filled model when validation does not find a match.
        /// </summary>
        public async Task<ProdcutMesModel> ValidProductMesAsync(IHttpClientFactory httpClientFactory, string token, ProducMesValidModel model)
        {
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            // The full endpoint goes in BaseAddress because the request carries no URI of its own.
            client.BaseAddress = new Uri(Public.Webhost + "/api/production/mes/valid"); ;

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var result = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<ProdcutMesModel>(result);
        }

        /// <summary>
        /// Posts the model to the create endpoint and maps an exact 200 to true and any other
        /// status to false.
        /// </summary>
        public async Task<bool> CreateMesAsync(IHttpClientFactory httpClientFactory, string token, ProducMesPostModel model)
        {
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            client.BaseAddress = new Uri(Public.Webhost + "/api/production/mes/create"); ;

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var result = await response.Content.ReadAsStringAsync();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Posts the same model type to the createoredit endpoint under the same exact-200 rule.
        /// </summary>
        public async Task<bool> CreateOrEditMesAsync(IHttpClientFactory httpClientFactory, string token, ProducMesPostModel model)
        {
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            client.BaseAddress = new Uri(Public.Webhost + "/api/production/mes/createoredit"); ;

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var result = await response.Content.ReadAsStringAsync();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Posts the whole list as one JSON array, so an empty list still sends [] in a single
        /// request rather than skipping the call.
        /// </summary>
        public async Task<bool> CreateMesPackingListAsync(IHttpClientFactory httpClientFactory, string token, List<ProducMesPackingPostModel> model)
        {
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            client.BaseAddress = new Uri(Public.Webhost + "/api/production/mes/packing/list/create"); ;

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var result = await response.Content.ReadAsStringAsync();

            // A 200 means the server accepted the batch as a whole, and any other status returns
            // false for every item together.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
