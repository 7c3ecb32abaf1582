/*
 * Contract for turning a component settings grid into frame settings, with a check that lets
 * callers test a grid before passing it to Build along with width and margins.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.Markers.MarkerComponents
{
    public interface IMarkerFrameSettingsFactory
    {
        bool IsSupported(IComponentSettingsGrid settingsGrid);
        IFrameSettings Build(
            decimal width,
            decimal marginTop, 
            decimal marginLeft,
            IComponentSettingsGrid settingsGrid);
    }
}
