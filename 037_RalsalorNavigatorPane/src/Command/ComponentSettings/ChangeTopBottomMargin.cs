/*
 * Reads and writes the top margin, in millimetres, of the frame settings in a component settings
 * list, and uses 0.5 mm whenever no frame or no value is present. The base class drives these
 * overrides, and the subclass differs only in returning false from UseSelectedMarkers.
 */
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Prism.Events;
using Ralsalor.Core.Views;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    public class ChangeTopBottomMargin : ChangeSettingsWithRebuildGridBase<TopMargin>
    {
        private const decimal DefaultValueMarginInMm = 0.5m;

        public ChangeTopBottomMargin(INavigatorViewModelCore navigatorViewModel, TopMargin targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator,
            INavigatorManagementService navigatorManagementService)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator, navigatorManagementService)
        {
        }

        protected override TopMargin CreateSourceSettings(ComponentSettingsList componentSettingses)
        {
            // Only the first IFrameSettings is read, even when there are several. A list with no
            // frames yields TopMargin(0.5), and the decimal is converted to double for the
            // constructor.
            return new TopMargin((double)(componentSettingses.OfType<IFrameSettings>().FirstOrDefault()?.MarginTopInMm ?? DefaultValueMarginInMm));
        }

        protected override void UpdateSettings(ComponentSettingsList components, TopMargin targetSetting)
        {
            foreach (var i in components.OfType<IFrameSettings>())
            {
                // Every frame gets the same value. A null target, or a target whose Value is null,
                // writes 0.5 instead of leaving the margin unchanged.
                i.MarginTopInMm = targetSetting?.Value ?? DefaultValueMarginInMm;
            }
        }

        protected override TopMargin DefaultValue()
        {
            // The default holds a null value, which UpdateSettings turns into 0.5 mm when it is
            // written.
            return new TopMargin(null);
        }
    }

    public class ChangeTopBottomMarginForAllMarkers : ChangeTopBottomMargin
    {
        public ChangeTopBottomMarginForAllMarkers(INavigatorViewModelCore navigatorViewModel, TopMargin targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator,
            INavigatorManagementService navigatorManagementService)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator, navigatorManagementService)
        {
        }

        protected override bool UseSelectedMarkers()
        {
            return false;
        }
    }
}
