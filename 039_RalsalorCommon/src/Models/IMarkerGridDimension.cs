using System;
using System.Collections.Generic;

namespace Ralsalor.Common.Models
{
    /// <summary>
    /// MarkerGridDimension
    /// </summary>
    public interface IMarkerGridDimension : ICloneable
    {
        /// <summary>
        /// CellsDimension
        /// </summary>
        ICellDimension[][] CellsDimension { get; }

        /// <summary>
        /// ColumnsDimension
        /// </summary>
        IList<int> ColumnsDimension { get; }

        /// <summary>
        /// RowsDimension
        /// </summary>
        IList<int> RowsDimension { get; }

        /// <summary>
        /// Minimum width of cells grid in pixels
        /// </summary>
        decimal MinWidth { get; }
    }
}
