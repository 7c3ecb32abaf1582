/*
 * Read-only description of a marker grid: a jagged array of per-cell dimensions, per-column and
 * per-row sizes, and a decimal minimum width, all stored as passed to the constructor.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public class MarkerGridDimension : IMarkerGridDimension
    {
        public MarkerGridDimension(ICellDimension[][] cellsDimension, IList<int> columnsDimension, IList<int> rowsDimension, decimal minWidth)
        {
            CellsDimension = cellsDimension;
            ColumnsDimension = columnsDimension;
            RowsDimension = rowsDimension;
            MinWidth = minWidth;
        }

        public ICellDimension[][] CellsDimension { get; }

        public IList<int> ColumnsDimension { get; }

        public IList<int> RowsDimension { get; }

        public decimal MinWidth { get; }
    }
}
