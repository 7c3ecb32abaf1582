/*
 * Pairs a column index with the filter values for that column. Both are set once in the
 * constructor, and the list is kept as given.
 */
using Ralsalor.Core.Models;
using System.Collections.Generic;

namespace Ralsalor.Business.Model.DataReaders
{
    public class ExcelColumnFilter : IExcelColumnFilter
    {
        private readonly int _columnIndex;
        private readonly IList<string> _filterValues;

        public int ColumnIndex => _columnIndex;

        public IList<string> FilterValues => _filterValues;

        public ExcelColumnFilter(int columnIndex, IList<string> filterValues)
        {
            _columnIndex = columnIndex;
            _filterValues = filterValues;
        }
    }
}
