/*
 * Sets the length of the selected markers by writing the width of their frame settings. The base
 * class, which also gets the navigator management service, handles the relayout. Lengths are
 * wrapped in MarkerLength, and an empty one changes nothing.
 */
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Length of the selected markers, kept as the width of their frames; the markers are laid
    /// out again afterwards.
    /// </summary>
    public class ChangeMarkerLength : ChangeSettingsWithRebuildGridBase<MarkerLength>
    {
        /// <summary>
        /// The navigator management service is passed only to the base class; this class never uses
        /// it directly.
        /// </summary>
        public ChangeMarkerLength(INavigatorViewModelCore navigatorViewModel, MarkerLength targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator,
            INavigatorManagementService navigatorManagementService)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator, navigatorManagementService)
        {
        }

        protected override MarkerLength CreateSourceSettings(ComponentSettingsList componentSettingses)
        {
            // Only the first frame component is read. A marker without one reports a MarkerLength
            // holding null.
            var frameSettings = componentSettingses.OfType<IFrameSettings>().FirstOrDefault();
            // The width is turned into a double: a frame width of 120 gives MarkerLength(120.0).
            return new MarkerLength(frameSettings == null ? (double?)null : (double)frameSettings.Width);
        }

        /// <summary>
        /// A length without a value leaves the frames as they are.
        /// </summary>
        protected override void UpdateSettings(ComponentSettingsList components, MarkerLength targetSetting)
        {
            // A null MarkerLength and a MarkerLength with a null value both give a null width
            // here, and both end the method without a change.
            var width = targetSetting?.Value;
            if (width == null)
            {
                return;
            }

            foreach (var frameSettings in components.OfType<IFrameSettings>())
            {
                // Every frame component of the marker gets the same width, not only the first one
                // that was read.
                frameSettings.Width = width.Value;
            }
        }

        protected override MarkerLength DefaultValue()
        {
            // The default holds no value, so applying it leaves the frames untouched.
            return new MarkerLength(null);
        }
    }
}
