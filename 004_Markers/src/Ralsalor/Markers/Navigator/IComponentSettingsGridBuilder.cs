/*
 * Contract for building a component settings grid, matched by single- or double-sidedness, from
 * either row and column counts or decimal row and column collections, each with separate back
 * values.
 */
using System.Collections.Generic;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Markers.Navigator
{
    public interface IComponentSettingsGridBuilder
    {
        bool IsSupported(bool isDoubleSide);

        IComponentSettingsGrid Build(
            int rows,
            int columns,
            int backRows,
            int backColumns);

        IComponentSettingsGrid Build(
            ICollection<decimal> rows,
            ICollection<decimal> columns,
            ICollection<decimal> backRows,
            ICollection<decimal> backColumns);
    }
}
