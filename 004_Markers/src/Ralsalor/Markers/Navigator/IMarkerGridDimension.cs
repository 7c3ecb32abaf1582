using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ralsalor.Markers.Navigator
{
    /// <summary>
    /// Describes whole marker grid with all components places insed.
    /// </summary>
    public interface IMarkerGridDimension : ICloneable
    {
        /// <summary>
        /// Bi dimensional array that describe all cells dimensions (top, left, width, height).
        /// </summary>
        ICellDimension[][] CellsDimension { get; }

        /// <summary>
        /// Array with columns sizes.
        /// </summary>
        IList<int> ColumnsDimension { get; }
        /// <summary>
        /// Row heights from top to bottom, in the same units as the column sizes.
        /// </summary>
        IList<int> RowsDimension { get; }
        /// <summary>
        /// Kept as decimal, unlike the integer row and column sizes.
        /// </summary>
        decimal MinWidth { get; }
    }
}
