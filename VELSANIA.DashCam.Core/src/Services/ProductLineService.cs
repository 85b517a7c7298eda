/*
 * Wraps the production line endpoints of a web API in six async methods: two reads that turn the
 * reply body into line models, and four writes that POST a JSON-serialized model. Each call takes
 * its own HttpClient from the caller's factory, sets a bearer Authorization header from the token
 * argument and awaits a single SendAsync. Reads build the address from Public.Webhost plus a path
 * in RequestUri, while writes put the full path on BaseAddress and leave RequestUri unset. Create,
 * edit and delete report success by status 200 alone, whereas validation looks at the parsed
 * reply. No exception is caught, so transport and parsing failures reach the caller.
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
    /// Client for the production line endpoints; it follows the same request pattern as
    /// OrderService.
    /// </summary>
    public class ProductLineService : IProductLineService
    {
        private readonly IConfiguration _configuration;
        /// <summary>
        /// The configuration is kept but unused; the host comes from Public.Webhost.
        /// </summary>
        public ProductLineService(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// The list is parsed without a status check; a "null" body gives null.
        /// </summary>
        public async Task<IList<ProductLineModel>> GetProductLineListAsync(IHttpClientFactory httpClientFactory, string token)
        {
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/production/line/list"),

            };
            // A new client on each call means the header set next belongs to this instance only
            // and is not seen by any other call.
            var client = httpClientFactory.CreateClient();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            // A network failure or timeout surfaces here as an exception to the caller, not as a
            // false or null result.
            var response = await client.SendAsync(httpRequestMessage);

            var lisingtr = await response.Content.ReadAsStringAsync();

            // An error reply whose body is a JSON object or HTML rather than an array makes
            // DeserializeObject throw instead of returning an empty list.
            return JsonConvert.DeserializeObject<List<ProductLineModel>>(lisingtr);
        }

        /// <summary>
        /// lineId is passed as its integer text; an unknown id returns whatever the server replies
        /// with.
        /// </summary>
        public async Task<ProductLineModel> GetProductLineDetailAsync(IHttpClientFactory httpClientFactory, string token, int id)
        {
            // The id goes in with no range check, so 7 gives lineId=7 and a negative or zero id is
            // sent as is.
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(Public.Webhost + "/api/production/line/detail?lineId=" + id),

            };
            var client = httpClientFactory.CreateClient();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var lisingtr = await response.Content.ReadAsStringAsync();

            // An empty body deserializes to null, so callers must handle null as well as a model
            // filled from an error reply.
            return JsonConvert.DeserializeObject<ProductLineModel>(lisingtr);
        }

        /// <summary>
        /// BaseAddress carries the whole endpoint path because no RequestUri is set; only status
        /// 200 is success.
        /// </summary>
        public async Task<bool> CreateProductLineAsync(IHttpClientFactory httpClientFactory, string token, ProductLinePostModel model)
        {
            // The model is serialized with default Newtonsoft settings, so the JSON property names
            // follow ProductLinePostModel and any attributes it carries.
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            // With RequestUri null, SendAsync targets this BaseAddress exactly, so changing this
            // string changes the endpoint that is hit.
            client.BaseAddress = new Uri(Public.Webhost + "/api/production/line/create"); ;

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            // The reply is read in full and then discarded.
            var result = await response.Content.ReadAsStringAsync();

            // 201 Created and 204 No Content also return false here, even though they are success
            // codes.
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
        /// The reply is parsed as SolutionCmdModel, not ProductLineModel; validity means a non-zero
        /// Id in it.
        /// </summary>
        public async Task<bool> ValidProductLineAsync(IHttpClientFactory httpClientFactory, string token, ProductLinePostModel model)
        {
            // This takes the same ProductLinePostModel type as CreateProductLineAsync and posts it
            // to the valid path instead.
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            client.BaseAddress = new Uri(Public.Webhost + "/api/production/line/valid"); ;

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var result = await response.Content.ReadAsStringAsync();
            // An empty or "null" body leaves temp null, which counts as not valid.
            var temp = JsonConvert.DeserializeObject<SolutionCmdModel>(result);

            // A body such as {"Id":0} parses to a non-null model but still returns false, because
            // only a non-zero Id passes.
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
        /// Success means status 200 only; the body is ignored.
        /// </summary>
        public async Task<bool> EditProductLineAsync(IHttpClientFactory httpClientFactory, string token, ProductLineEditPostModel model)
        {
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            // The update is sent as a POST to its own path, not as a PUT.
            client.BaseAddress = new Uri(Public.Webhost + "/api/production/line/update"); ;

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var result = await response.Content.ReadAsStringAsync();

            // An error status returns false without any detail, since the body read above is not
            // inspected.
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
        /// Removal goes through a POST with a JSON body; true only on status 200.
        /// </summary>
        public async Task<bool> DeleteProductLineAsync(IHttpClientFactory httpClientFactory, string token, ProductLineDeletePostModel model)
        {
            // The delete model is serialized whole into the body, so the server identifies the
            // line from its fields, not from the URL.
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json")
            };

            var client = httpClientFactory.CreateClient();

            client.BaseAddress = new Uri(Public.Webhost + "/api/production/line/delete"); ;

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            var response = await client.SendAsync(httpRequestMessage);

            var result = await response.Content.ReadAsStringAsync();

            // A redirect that the handler leaves unfollowed also ends here as false.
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
