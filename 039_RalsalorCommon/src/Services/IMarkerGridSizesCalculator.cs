/*
 * Declares a contract that turns decimal column or row definitions, a total size, a millimetre
 * margin and a resolution into lists of integer sizes.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public interface IMarkerGridSizesCalculator
    {
        IList<int> CalculateColumnsSize(decimal width, decimal marginLeftInMm, IList<decimal> columns, IResolution resolution);
        /// <summary>
        /// Unlike the two sibling methods, it takes component settings, marker data, column
        /// percentages and rows instead of a width and margin.
        /// </summary>
        IList<int> CalculateAutoColumnsSize(IList<IGridComponentSettings> components, IList<ITextModelBase> markerData, int columnsNumber, IList<decimal> columnsPercentages, IResolution resolution, IList<decimal> rows, decimal height);
        IList<int> CalculateRowsSize(decimal height, decimal marginTopInMm, IList<decimal> rows, IResolution resolution);
    }
}
