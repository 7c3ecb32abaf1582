/*
 * Extends the settings grid with a second set of row and column counts and values, for the back
 * side.
 */
using System.Collections.Generic;
using Ralsalor.Common.Models;

namespace Ralsalor.Core.MarkerComponents
{
    public interface IDoubleSidedComponentSettingsGrid : IComponentSettingsGrid
    {
        int BackRows { get; }
        int BackColumns { get; }
        IList<decimal> BackRowsArray { get; }
        IList<decimal> BackColumnsArray { get; }
    }
}
