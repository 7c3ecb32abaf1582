/*
 * Contract for building a marker's list of component settings. It can start from plain column and
 * row counts or from explicit column and row parts, which the ladder methods use. Each form has a
 * one-sided and a two-sided variant, and the two-sided variants also take the back side's layout.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
    using System.Collections.Generic;

    using Ralsalor.Core.MarkerComponents;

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
        /// The lengths of the column and row arrays set the number of cells, and each entry gives
        /// that column's or row's share.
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
