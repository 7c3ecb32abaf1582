/*
 * Grid shape: row and column counts plus a list of decimal values for each axis.
 */
using System.Collections.Generic;

namespace Ralsalor.Common.Models
{
    public interface IComponentSettingsGrid
    {
        int Rows { get; }
        int Columns { get; }
        IList<decimal> RowsArray { get; }
        IList<decimal> ColumnsArray { get; }
    }
}
