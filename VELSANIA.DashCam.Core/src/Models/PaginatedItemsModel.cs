/*
 * Immutable page of results for JSON output, whose snake_case names such as per_page and
 * total_count come from the JsonProperty attributes.
 */
using Newtonsoft.Json;

namespace VELSANIA.DashCam.Core.Models {
    /// <summary>
    /// 分页返回数据模型
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    public class PaginatedItemsModel<TEntity> where TEntity : class {
        [JsonProperty("page")]
        public int PageIndex { get; private set; }

        [JsonProperty("per_page")]
        public int PageSize { get; private set; }

        [JsonProperty("total_count")]
        public int TotalItems { get; private set; }

        [JsonProperty("total_page")]
        public int TotalPages { get; private set; }
        [JsonProperty("items")]
        public IEnumerable<TEntity> Data { get; private set; }

        /// <summary>
        /// Stores the counts as given without checking them; TotalPages is not derived from
        /// totalItems and pageSize.
        /// </summary>
        public PaginatedItemsModel(int pageIndex, int pageSize, int totalItems, int totalPages, IEnumerable<TEntity> data) {
            PageIndex = pageIndex;
            PageSize = pageSize;
            TotalItems = totalItems;
            TotalPages = totalPages;
            Data = data;
        }
    }
}
