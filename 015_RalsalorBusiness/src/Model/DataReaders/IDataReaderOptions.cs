using Ralsalor.Core.Models;
using System.Collections.Generic;

namespace Ralsalor.Business.Model.DataReaders {
    /// <summary>
    /// Provides info to data connectors as to how to read the data
    /// </summary>
    public interface IDataReaderOptions {
        /// <summary>
        /// Gets or sets value containing information if the first row contains column names. If false, then default column names are used - "Column" + {position}.
        /// </summary>
        bool IsColumnNameInFirstRow {
            // When false, column names are generated as "Column" plus position, e.g. "Column3".
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value containing filters for columns. For example, if set, only Excel columns with the specific name would be loaded in the application.
        /// </summary>
        IList<IExcelColumnFilter> ColumnFilters {
            // Only a getter exists, so callers add or remove filters on the returned list rather
            // than replacing it.
            get;
        }
    }
}
