/*
 * Holds reader options: whether the first row carries column names, which defaults to false, and a
 * list of column filters.
 */
using Ralsalor.Core.Models;
using System.Collections.Generic;

namespace Ralsalor.Business.Model.DataReaders
{
    /// <summary>
    /// Represents reader options.
    /// </summary>
    public class DataReaderOptions : IDataReaderOptions
    {
        /// <summary>
        /// The list has no setter, so callers change its contents in place.
        /// </summary>
        private readonly IList<IExcelColumnFilter> _columnFilters = new List<IExcelColumnFilter>();
        private bool _isColumnNameInFirstRow;

        /// <inheritdoc/>
        public bool IsColumnNameInFirstRow { get => _isColumnNameInFirstRow; set => _isColumnNameInFirstRow = value; }

        /// <inheritdoc/>
        public IList<IExcelColumnFilter> ColumnFilters => _columnFilters;
    }
}
