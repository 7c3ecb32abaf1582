/*
 * Builds jagged matrices of frame line styles for vertical and horizontal cell borders. It works
 * from grid component settings and the given row and column counts.
 */
#region

using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public interface IFrameMatrixBuilder
    {
        FrameLine[][] CreateVerticalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber, int columnsNumber);

        FrameLine[][] CreateHorizontalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber,
            int columnsNumber);
    }
}
