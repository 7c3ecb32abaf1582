/*
 * Exposes a computed marker grid: per-cell dimensions as a jagged array, integer column and row
 * sizes, and a minimum width.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public interface IMarkerGridDimension
    {
        ICellDimension[][] CellsDimension { get; }
        IList<int> ColumnsDimension { get; }
        IList<int> RowsDimension { get; }
        decimal MinWidth { get; }
    }
}
