/*
 * Supplies double-sided settings grids. It claims support exactly when the caller asks for a
 * double-sided layout, and both Build overloads pass the front and back dimensions unchecked to a
 * DoubleSideComponentSettingsGrid.
 */
namespace Ralsalor.Markers.Double.Navigator
{
    using Ralsalor.Common.Models;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Markers.Navigator;
    using System;
    using System.Collections.Generic;

    public class DoubleSideComponentSettingsGridBuilder : IComponentSettingsGridBuilder
    {
        public bool IsSupported(bool isDoubleSide)
        {
            return isDoubleSide;
        }

        public IComponentSettingsGrid Build(int rows, int columns, int backRows, int backColumns)
        {
            return new DoubleSideComponentSettingsGrid(rows,
                                                         columns,
                                                         backRows,
                                                         backColumns);
        }

        /// <summary>
        /// Takes per-row and per-column decimal sizes instead of counts, and hands the four
        /// collections over as given.
        /// </summary>
        public IComponentSettingsGrid Build(ICollection<decimal> rows, ICollection<decimal> columns, ICollection<decimal> backRows, ICollection<decimal> backColumns)
        {
            return new DoubleSideComponentSettingsGrid(rows, columns, backRows, backColumns);
        }
    }
}
