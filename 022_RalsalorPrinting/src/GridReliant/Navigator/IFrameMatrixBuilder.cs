/*
 * Builds jagged matrices of vertical and horizontal frame line styles from grid cell settings and
 * row and column counts.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public interface IFrameMatrixBuilder
    {
        FrameLine[][] CreateVerticalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber, int columnsNumber);
        FrameLine[][] CreateHorizontalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber, int columnsNumber);
    }
}
