/*
 * Turns decimal column and row sizes into integer grid sizes, from a width or height and a
 * millimetre margin, or, for columns, from components and marker text.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public interface IMarkerGridSizesCalculator
    {
        IList<int> CalculateColumnsSize(decimal width, decimal marginLeftInMm, IList<decimal> columns);
        IList<int> CalculateAutoColumnsSize(IList<IGridComponentSettings> components, IList<TextModel> markerData, int columnsNumber, IList<decimal> columnsPercentages);
        IList<int> CalculateRowsSize(decimal height, decimal marginTopInMm, IList<decimal> rows);
    }
}
