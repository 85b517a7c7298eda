/*
 * Mutable paging state for views, filled from any IPagedList by Init, with a page size of 18 by
 * default.
 */
namespace VELSANIA.DashCam.Core.Models {
    public class PagingViewModel : IPagedList {
        private const int DefaultPage = 1;

        private int _page;

        public int Page {
            get {
                // Clamps any page below 1, including the unset 0, to 1 and stores it, so reading
                // Page never yields less than 1.
                if(_page < 1) {
                    _page = 1;
                }
                return _page;
            }

            set => _page = value;
        }

        public int PageSize { get; set; } = 18;

        public int TotalCount { get; set; }

        public int TotalPages { get; set; }

        public bool HasPreviousPage { get; set; }

        public bool HasNextPage { get; set; }

        /// <summary>
        /// 初始化分页数据
        /// </summary>
        /// <param name="pagedList"></param>
        public void Init(IPagedList pagedList) {
            Page = pagedList.Page;
            PageSize = pagedList.PageSize;
            TotalCount = pagedList.TotalCount;
            TotalPages = pagedList.TotalPages;
            // Values are copied as they are; the flags are not recomputed from the counts.
            HasNextPage = pagedList.HasNextPage;
            HasPreviousPage = pagedList.HasPreviousPage;
        }

    }
}
