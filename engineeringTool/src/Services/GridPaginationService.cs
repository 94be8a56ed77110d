using engineeringTool.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace engineeringTool.Services
{
    /// <summary>
    /// Pages a list into a DataGrid: moves pageIndex by the PagingMode, binds that page's rows,
    /// enables the previous/next buttons and shows "page / pages". pageIndex and
    /// numberOfRecPerPage are the caller's fields, passed by ref so the page is kept between calls.
    /// </summary>
    public static class GridPaginationService
    {
        public static void Navigate<T>(int mode, DataGrid dataGrid, Button btnPrev, Button btnNext, TextBlock pageIndexText, IEnumerable<T> records, ref int pageIndex, ref int numberOfRecPerPage)
        {
            List<T> list = records != null ? records.ToList() : new List<T>();
            int pageCount = Math.Max(1, (list.Count + numberOfRecPerPage - 1) / numberOfRecPerPage);

            switch ((PagingMode)mode)
            {
                case PagingMode.NEXT:
                    pageIndex++;
                    break;
                case PagingMode.PREVIOUS:
                    pageIndex--;
                    break;
                case PagingMode.LAST:
                    pageIndex = pageCount - 1;
                    break;
                case PagingMode.FIRST:
                case PagingMode.PAGE_COUNT_CHANGE:
                    pageIndex = 0;
                    break;
            }
            pageIndex = Math.Max(0, Math.Min(pageIndex, pageCount - 1));

            dataGrid.ItemsSource = list.Skip(pageIndex * numberOfRecPerPage).Take(numberOfRecPerPage).ToList();
            btnPrev.IsEnabled = pageIndex > 0;
            btnNext.IsEnabled = pageIndex < pageCount - 1;
            pageIndexText.Text = (pageIndex + 1) + " / " + pageCount;
        }
    }
}
