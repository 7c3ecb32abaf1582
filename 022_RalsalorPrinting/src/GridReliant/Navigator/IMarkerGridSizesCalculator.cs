/*
 * Contract for turning column and row definitions into integer sizes. It can work from a given
 * width or height plus a margin in millimetres, or, for columns, from grid components, marker text
 * and percentages.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
    using System.Collections.Generic;

    using Ralsalor.Core.MarkerComponents;

    public interface IMarkerGridSizesCalculator
    {
        IList<int> CalculateColumnsSize(
            decimal width,
            decimal marginLeftInMm,
            IList<decimal> columns);

        IList<int> CalculateAutoColumnsSize(
            IList<IGridComponentSettings> components, 
            IList<TextModel> markerData,
            int columnsNumber, 
            IList<decimal> columnsPercentages);

        IList<int> CalculateRowsSize(
            decimal height,
            decimal marginTopInMm, 
            IList<decimal> rows);
    }
}
