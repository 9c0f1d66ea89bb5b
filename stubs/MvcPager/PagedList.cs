// Stand-in for Webdiyer MvcPager: one page of a list (pages counted from 1), with the counts a pager shows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Webdiyer.WebControls.Mvc
{
    /// <summary>
    /// One page of items with its counts; ToPagedList raises the page to at least 1, then skips
    /// (page − 1) × size items.
    /// </summary>
    public class PagedList<T> : List<T>
    {
        public PagedList(IEnumerable<T> items, int pageIndex, int pageSize, int totalItemCount) : base(items)
        {
            CurrentPageIndex = pageIndex;
            PageSize = pageSize;
            TotalItemCount = totalItemCount;
        }

        public int CurrentPageIndex { get; }
        public int PageSize { get; }
        public int TotalItemCount { get; }
        public int TotalPageCount => (TotalItemCount + PageSize - 1) / PageSize;
    }

    public static class PageLinqExtensions
    {
        public static PagedList<T> ToPagedList<T>(this IQueryable<T> allItems, int pageIndex, int pageSize)
        {
            pageIndex = Math.Max(pageIndex, 1);
            return new PagedList<T>(allItems.Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList(), pageIndex, pageSize, allItems.Count());
        }

        public static PagedList<T> ToPagedList<T>(this IEnumerable<T> allItems, int pageIndex, int pageSize) => allItems.AsQueryable().ToPagedList(pageIndex, pageSize);
    }
}
