using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Font family of the focused text line, or of all text lines of the selected markers.
    /// </summary>
    public class ChangeFontFamily : ChangeSettingsPerMarkerLineBase<FontFamilyArg?, ITextBoxSettings>
    {
        public ChangeFontFamily(INavigatorViewModelCore navigatorViewModel,
            FontFamilyArg? targetSetting,
            IMarkerSettingsService markerSettingsService,
            IEventAggregator eventAggregator)
            : base(navigatorViewModel,
                targetSetting,
                markerSettingsService,
                eventAggregator)
        {
        }

        protected override FontFamilyArg? CreateSourceSettings(ITextBoxSettings componentSettings)
             => componentSettings == null ? (FontFamilyArg?)null : new FontFamilyArg(componentSettings.FontFamily);

        /// <summary>
        /// A missing target leaves the family as it is.
        /// </summary>
        protected override void UpdateSettings(ITextBoxSettings componentSettings, FontFamilyArg? targetSetting)
        {
            if (targetSetting != null)
            {
                componentSettings.FontFamily = targetSetting.Value.Name;
            }
        }
    }
}
