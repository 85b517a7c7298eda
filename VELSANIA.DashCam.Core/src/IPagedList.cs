/*
 * Read-only paging state: current page, page size, totals and whether neighboring pages exist.
 */
namespace VELSANIA.DashCam.Core
{
    public interface IPagedList {
        int Page { get; }
        int PageSize { get; }
        int TotalCount { get; }
        int TotalPages { get; }
        bool HasPreviousPage { get; }
        bool HasNextPage { get; }
    }
}
