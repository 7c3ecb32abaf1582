/*
 * Builds lists of component settings for a marker layout from a width and top and left margins.
 * The layout is either a uniform grid, given by column and row counts, or a ladder, given by
 * explicit column and row size arrays. Each form has a double-sided variant that takes a second
 * set of columns and rows for the back side.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public interface IMarkerComponentSettingsGenerator
    {
        IList<IComponentSettings> GenerateFor(
            decimal width,
            decimal marginTop,
            decimal marginLeft,
            int colNumber,
            int rowNumber);

        IList<IComponentSettings> GenerateDoubleSideFor(
            decimal width,
            decimal marginTop,
            decimal marginLeft,
            int columnNumber, 
            int rowNumber,
            int backColumnNumber,
            int backRowNumber);

        /// <summary>
        /// Here columns and rows are arrays of sizes rather than counts, so each column or row can
        /// have its own size.
        /// </summary>
        IList<IComponentSettings> GenerateLadderFor(
            decimal width,
            decimal marginTop,
            decimal marginLeft,
            decimal[] columns,
            decimal[] rows);

        IList<IComponentSettings> GenerateDoubleSideLadderFor(
            decimal width,
            decimal marginTop,
            decimal marginLeft,
            decimal[] columns,
            decimal[] rows,
            decimal[] backColumns,
            decimal[] backRows);
    }
}
