/*
 * Holds a computed grid layout behind get-only properties. The constructor stores the per-cell
 * dimensions, the integer column and row sizes and the minimum width exactly as passed, and
 * DoubleSideMarkerGridDimension builds on this class for its front side.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
    using System.Collections.Generic;

    using Ralsalor.Core.MarkerComponents;

    public class MarkerGridDimension : IMarkerGridDimension
    {
        public MarkerGridDimension(ICellDimension[][] cellsDimension, IList<int> columnsDimension, IList<int> rowsDimension, decimal minWidth)
        {
            this.CellsDimension = cellsDimension;
            this.ColumnsDimension = columnsDimension;
            this.RowsDimension = rowsDimension;
            this.MinWidth = minWidth;
        }

        public ICellDimension[][] CellsDimension { get; }

        public IList<int> ColumnsDimension { get; }
        public IList<int> RowsDimension { get; }
        public decimal MinWidth { get; }
    }
}
