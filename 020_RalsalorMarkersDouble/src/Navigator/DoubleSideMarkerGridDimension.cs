/*
 * Grid dimension for a double-sided marker: the base keeps the cells, columns, rows and minimum
 * width as passed, and BackSide holds a second, separately supplied grid dimension.
 */
using System.Collections.Generic;
using Ralsalor.Common.Models;

namespace Ralsalor.Markers.Double.Navigator
{
    public class DoubleSideMarkerGridDimension : MarkerGridDimension, IDoubleSideMarkerGridDimension
    {
        public DoubleSideMarkerGridDimension(ICellDimension[][] cellsDimension, IList<int> columnsDimension, IList<int> rowsDimension, IMarkerGridDimension backSide, decimal minWidth)
            : base(cellsDimension, columnsDimension, rowsDimension, minWidth)
        {
            BackSide = backSide;
        }

        public IMarkerGridDimension BackSide { get; }
    }
}
