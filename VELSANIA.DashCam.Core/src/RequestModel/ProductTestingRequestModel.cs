/*
 * Holds a paged product query with a token, plus request bodies that add a product to an order by
 * bar code and id or delete one by id.
 */
using VELSANIA.DashCam.Core.Models;
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.RequestModel
{
    public class ProductRequestModel : PagingViewModel
    {
        /// <summary>
        /// A string here, while ProductPostModel carries OrderId as an int.
        /// </summary>
        public string OrderId { get; set; }
        public string Token { get; set; }

    }


    public class ProductPostModel
    {
        [JsonProperty("orderId")]
        public int OrderId { get; set; }

        [JsonProperty("barCode")]
        public string BarCode { get; set; }
        [JsonProperty("productId")]
        public string ProductId { get; set; }
    }


    public class ProductDeletePostModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

    }
}
