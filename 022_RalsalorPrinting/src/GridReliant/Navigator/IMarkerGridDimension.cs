/*
 * Read-only view of a computed marker grid layout: per-cell dimensions, integer column and row
 * sizes, and a minimum width.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
    using System.Collections.Generic;

    using Ralsalor.Core.MarkerComponents;

    public interface IMarkerGridDimension
    {
        ICellDimension[][] CellsDimension { get; }

        IList<int> ColumnsDimension { get; }
        IList<int> RowsDimension { get; }

        decimal MinWidth { get; }
    }
}
