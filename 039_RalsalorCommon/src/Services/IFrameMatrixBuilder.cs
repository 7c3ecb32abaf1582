using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using System.Collections.Generic;

namespace Ralsalor.Common.Services
{
    /// <summary>
    /// Builds a matrix containing information about frame lines usage.
    /// Frame lines are specified between two cells and are needed for drawing outer, inner and perforation frames.
    /// </summary>
    public interface IFrameMatrixBuilder
    {
        /// <summary>
        /// Create matrix for vertical lines.
        /// </summary>
        /// <param name="cells">Cell settings to check frames.</param>
        /// <param name="rowsNumber">Number of rows</param>
        /// <param name="columnsNumber">Number of columns</param>
        /// <returns>Matrix for vertical lines</returns>
        IFrameLineModel[][] CreateVerticalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber, int columnsNumber);

        /// <summary>
        /// Create matrix for horizontal lines.
        /// </summary>
        /// <param name="cells">Cell settings to check frames.</param>
        /// <param name="rowsNumber">Number of rows</param>
        /// <param name="columnsNumber">Number of columns</param>
        /// <returns>Matrix for horizontal lines</returns>
        IFrameLineModel[][] CreateHorizontalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber, int columnsNumber);
    }
}
