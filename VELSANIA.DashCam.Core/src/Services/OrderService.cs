/*
 * Wraps the order endpoints of a remote web host behind IOrderService. Each method builds one HTTP
 * request, sends it through a client created from the caller's IHttpClientFactory, and turns the
 * reply into a model or a flag. The GET methods put their arguments in the query string and return
 * whatever Newtonsoft.Json makes of the body, without looking at the status code. The six POST
 * methods serialize their model as a UTF-8 JSON body. Five of them report success only on an exact
 * 200 OK, while ValidOrderAsync judges by the returned order's Id. Apart from the host prefix in
 * Public.Webhost, calls share no state, and send or parse exceptions reach the caller.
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
    /// Holds no per-request state, because the factory and token arrive with each call, so one
    /// instance can serve any number of callers.
    /// </summary>
    public class OrderService : IOrderService
    {
        private readonly IConfiguration _configuration;
        public OrderService(IConfiguration configuration)
        {
            _configuration = configuration;

        }
        /// <summary>
        /// Builds the paged query by plain string concatenation, so each value appears as its
        /// ToString text and a null value becomes an empty parameter. For example, OrderNo "A1",
        /// Page 2 and PageSize 10 give a URI containing
        /// ?orderNo=A1&amp;orderDate=...&amp;page=2&amp;pageSize=10.
        /// </summary>
        public async Task<PaginatedItemsModel<OrderModel>> GetOrderPagedAsync(IHttpClientFactory httpClientFactory, string token,OrderRequestModel model)
        {
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/v2/order/paged?orderNo=" + model.OrderNo + "&orderDate=" + model.OrderDate + "&page=" + model.Page + "&pageSize=" + model.PageSize),
            };
            // A fresh client per call means the Authorization header set next applies only to this
            // request, while the factory manages the pooled handlers underneath.
            var client = httpClientFactory.CreateClient();

            // The bearer value comes from model.Token, so the request model must carry the token
            // for this call to be authorized.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", model.Token);

            // SendAsync throws on a connection failure, but a non-success status does not throw,
            // and its body is still parsed below.
            var response = await client.SendAsync(httpRequestMessage);

            var lisingtr = await response.Content.ReadAsStringAsync();

            // The result depends on the body alone, since the status code is not consulted. A body
            // that is not JSON of this shape makes JsonConvert throw.
            return JsonConvert.DeserializeObject<PaginatedItemsModel<OrderModel>>(lisingtr);
        }
        /// <summary>
        /// Unlike the paged call, the list endpoints take the bearer token from the token argument.
        /// </summary>
        public async Task<IList<OrderModel>> GetOrderListAsync(IHttpClientFactory httpClientFactory, string token)
        {
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/v2/order/list"),

            };
            var client = httpClientFactory.CreateClient();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var lisingtr = await response.Content.ReadAsStringAsync();

            // The reply is parsed as List<OrderModel>, which satisfies the IList return type.
            return JsonConvert.DeserializeObject<List<OrderModel>>(lisingtr);
        }
        /// <summary>
        /// This is the same exchange as GetOrderListAsync, pointed at the unFinishlist path.
        /// </summary>
        public async Task<IList<OrderModel>> GetunFinishOrderListAsync(IHttpClientFactory httpClientFactory, string token)
        {
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/v2/order/unFinishlist"),

            };
            var client = httpClientFactory.CreateClient();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var lisingtr = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<OrderModel>>(lisingtr);
        }
        /// <summary>
        /// The id is appended as its decimal text, so id 42 gives orderMoreinfo?orderId=42.
        /// </summary>
        public async Task<OrderMoreInfo> GetorderMoreInfoAsync(IHttpClientFactory httpClientFactory, string token, int id)
        {
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/v2/order/orderMoreinfo?orderId="+id),

            };
            var client = httpClientFactory.CreateClient();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var lisingtr = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<OrderMoreInfo>(lisingtr);
        }

        /// <summary>
        /// This is the same exchange as GetOrderListAsync, pointed at the finishlist path.
        /// </summary>
        public async Task<IList<OrderModel>> GetFinishOrderListAsync(IHttpClientFactory httpClientFactory, string token)
        {
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/v2/order/finishlist"),

            };
            var client = httpClientFactory.CreateClient();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var lisingtr = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<OrderModel>>(lisingtr);
        }

        /// <summary>
        /// Returns the per-month entries parsed from the month/list endpoint, with no filter
        /// arguments sent.
        /// </summary>
        public async Task<IList<OrderMonthModel>> GetOrderMonthAsync(IHttpClientFactory httpClientFactory, string token)
        {
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/v2/order/month/list"),
            };
            var client = httpClientFactory.CreateClient();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var lisingtr = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<OrderMonthModel>>(lisingtr);
        }

        /// <summary>
        /// Fetches one order by id. For example, id 7 requests detail?orderId=7, and the reply body
        /// becomes the OrderModel.
        /// </summary>
        public async Task<OrderModel> GetOrderDetailAsync(IHttpClientFactory httpClientFactory, string token, int id)
        {
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/v2/order/detail?orderId=" + id),
            };
            var client = httpClientFactory.CreateClient();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var lisingtr = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<OrderModel>(lisingtr);
        }

        /// <summary>
        /// The request sets only its method and body. Its RequestUri stays null, so HttpClient
        /// falls back to the BaseAddress assigned below.
        /// </summary>
        public async Task<bool> CreateOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderPostModel model)
        {
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            // BaseAddress holds the full endpoint rather than a root, which works because the
            // request has no relative URI to combine with it. It must be set before SendAsync,
            // since HttpClient refuses BaseAddress changes after its first request.
            client.BaseAddress = new Uri(Public.Webhost + "/api/v2/order/create"); ;

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var result = await response.Content.ReadAsStringAsync();

            // Only an exact 200 counts as success, so 201 Created or 204 No Content both return
            // false.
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
        /// Success here depends on the parsed reply rather than the status code, so an error status
        /// whose body still parses to an order with a nonzero Id returns true.
        /// </summary>
        public async Task<bool> ValidOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderPostModel model)
        {
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            client.BaseAddress = new Uri(Public.Webhost + "/api/v2/order/valid"); ;

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var result = await response.Content.ReadAsStringAsync();
            // An empty or "null" body leaves temp null, which returns false.
            var temp = JsonConvert.DeserializeObject<OrderModel>(result);

            // A body of {"Id":7} returns true, while {"Id":0} returns false, as does any order
            // left with the default Id.
            if (temp != null && temp.Id != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This follows the same flow as CreateOrderAsync, posting an OrderEditPostModel to the
        /// update endpoint with the same exact-200 rule.
        /// </summary>
        public async Task<bool> EditOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderEditPostModel model)
        {
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            client.BaseAddress = new Uri(Public.Webhost + "/api/v2/order/update"); ;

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
        /// Delete, finish and unfinish all post an OrderDeletePostModel and differ only in the
        /// endpoint path.
        /// </summary>
        public async Task<bool> DeleteOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderDeletePostModel model)
        {
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            client.BaseAddress = new Uri(Public.Webhost + "/api/v2/order/delete"); ;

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
        /// Posts to the finish endpoint, returning true only for an exact 200 reply.
        /// </summary>
        public async Task<bool> FinishOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderDeletePostModel model)
        {
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            client.BaseAddress = new Uri(Public.Webhost + "/api/v2/order/finish"); ;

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
        /// Posts to the unfinish endpoint, returning true only for an exact 200 reply.
        /// </summary>
        public async Task<bool> UnFinishOrderAsync(IHttpClientFactory httpClientFactory, string token, OrderDeletePostModel model)
        {
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            client.BaseAddress = new Uri(Public.Webhost + "/api/v2/order/unfinish"); ;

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


    }
}
