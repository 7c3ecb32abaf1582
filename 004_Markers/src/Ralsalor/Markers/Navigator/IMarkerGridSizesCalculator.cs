using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Markers.Navigator
{
    public interface IMarkerGridSizesCalculator
    {
        /// <summary>
        /// Calculate columns width.
        /// </summary>
        /// <param name="width">Marker width in mm</param>
        /// <param name="marginLeftInMm">Horizontal margin in mm</param>
        /// <param name="columns">Columns data from more to close</param>
        /// <param name="resolution">Current laser resolution</param>
        /// <returns>Columns width in bits</returns>
        IList<int> CalculateColumnsSize(decimal width, decimal marginLeftInMm, IList<decimal> columns, IResolution resolution);

        /// <summary>
        /// Sizes columns from the components and marker data rather than from a fixed width in
        /// millimetres.
        /// </summary>
        IList<int> CalculateAutoColumnsSize(IList<IGridComponentSettings> components, IList<TextModel> markerData, int columnsNumber, IList<decimal> columnsPercentages, IResolution resolution);

        /// <summary>
        /// Calculate rows height.
        /// </summary>
        /// <param name="height">Marker height in mm</param>
        /// <param name="marginTopInMm">Vertical margin in mm</param>
        /// <param name="rows">Rows data from top to bottom</param>
        /// <param name="resolution">Current laser resolution</param>
        /// <returns>Rows height in bits</returns>
        IList<int> CalculateRowsSize(decimal height, decimal marginTopInMm, IList<decimal> rows, IResolution resolution);
    }
}
