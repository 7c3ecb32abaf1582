/*
 * Sets the left margin, in millimetres, of the frame settings among a marker's components, and
 * rebuilds the grid through ChangeSettingsWithRebuildGridBase. The current value is read from the
 * first frame settings found. The new value is written to every frame settings. DefaultMargin, 2
 * mm, fills in for a missing frame or value. The derived class differs only in answering false to
 * UseSelectedMarkers.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using System.Linq;
using Prism.Events;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    public class ChangeLeftRightMargin : ChangeSettingsWithRebuildGridBase<LeftMargin>
    {
        private const decimal DefaultMargin = 2m;

        public ChangeLeftRightMargin(INavigatorViewModelCore navigatorViewModel, LeftMargin targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService) : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator, navigatorManagementService)
        {
        }

        protected override LeftMargin CreateSourceSettings(ComponentSettingsList componentSettingses)
        {
            // With no frame settings present, the source value is the 2 mm default, converted to
            // double as LeftMargin expects.
            return new LeftMargin((double)(componentSettingses.OfType<IFrameSettings>().FirstOrDefault()?.MarginLeftInMm ?? DefaultMargin));
        }

        protected override void UpdateSettings(ComponentSettingsList components, LeftMargin targetSetting)
        {
            foreach (var frameSettings in components.OfType<IFrameSettings>())
            {
                // A null target or a null value writes 2 mm, so DefaultValue's LeftMargin(null)
                // ends up as 2 mm here.
                frameSettings.MarginLeftInMm = targetSetting?.Value ?? DefaultMargin;
            }
        }

        protected override LeftMargin DefaultValue()
        {
            return new LeftMargin(null);
        }
    }

    public class ChangeLeftRightMarginForAllMarkers : ChangeLeftRightMargin
    {
        public ChangeLeftRightMarginForAllMarkers(INavigatorViewModelCore navigatorViewModel, LeftMargin targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService) : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator, navigatorManagementService)
        {
        }

        /// <summary>
        /// The only override in this class; it returns false where the base asks whether to use the
        /// selected markers.
        /// </summary>
        protected override bool UseSelectedMarkers()
        {
            return false;
        }
    }
}
