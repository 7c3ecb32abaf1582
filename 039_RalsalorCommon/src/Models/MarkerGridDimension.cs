/*
 * Holds the cell, column and row measurements of a marker grid together with a minimum width, and
 * can be cloned.
 */
using System;
using System.Collections.Generic;

namespace Ralsalor.Common.Models
{
    public class MarkerGridDimension : IMarkerGridDimension, ICloneable
    {
        public MarkerGridDimension(ICellDimension[][] cellsDimension,
            IList<int> columnsDimension, IList<int> rowsDimension, decimal minWidth)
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

        public virtual object Clone()
        {
            // Array.Clone copies only the outer array, so the clone shares the inner row arrays
            // and cell objects, while the column and row lists become new lists.
            return new MarkerGridDimension((ICellDimension[][])CellsDimension.Clone(), new List<int>(ColumnsDimension), new List<int>(RowsDimension), MinWidth);
        }
    }
}
