/*
 * Contract for turning a settings grid, a width and top and left margins into a list of component
 * settings, through Build and three named variants. IsSupported reports whether an implementation
 * accepts a given grid, letting a caller test builders before asking one to build.
 */
using System.Collections.Generic;
using Ralsalor.Common.Models;

namespace Ralsalor.Core.MarkerComponents
{
    public interface IMarkerComponentSettingsBuilder
    {
        bool IsSupported(IComponentSettingsGrid settingsGrid);

        IList<IComponentSettings> Build(decimal width,
            decimal marginTop,
            decimal marginLeft,
            IComponentSettingsGrid settingsGrid);

        IList<IComponentSettings> BuildLadder(decimal width,
            decimal marginTop,
            decimal marginLeft,
            IComponentSettingsGrid settingsGrid);

        IList<IComponentSettings> BuildSeparated(decimal width,
            decimal marginTop,
            decimal marginLeft,
            IComponentSettingsGrid settingsGrid);

        IList<IComponentSettings> BuildPct(decimal width,
            decimal marginTop,
            decimal marginLeft,
            IComponentSettingsGrid settingsGrid);
    }
}
