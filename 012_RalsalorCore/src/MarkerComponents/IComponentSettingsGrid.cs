/*
 * Describes a grid by its row and column counts, plus a list of decimal values for the rows and
 * another for the columns.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.MarkerComponents
{
    public interface IComponentSettingsGrid
    {
        int Rows { get; }
        int Columns { get; }
        IList<decimal> RowsArray { get; }
        IList<decimal> ColumnsArray { get; }
    }
}
