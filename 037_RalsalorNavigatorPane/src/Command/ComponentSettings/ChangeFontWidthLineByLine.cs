/*
 * Changes the font width of text-box components, following focus by the base class default, and
 * falls back to Standard for any missing value.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Font width of the focused text line, or of all text lines of the selected markers.
    /// </summary>
    public class ChangeFontWidthLineByLine : ChangeSettingsPerMarkerLineBase<FontWidth?, ITextBoxSettings>
    {
        /// <summary>
        /// Standard is used both for a null component when reading and for a null target when
        /// writing.
        /// </summary>
        private const FontWidth DefaultValue = FontWidth.Standard;

        public ChangeFontWidthLineByLine(INavigatorViewModelCore navigatorViewModel,
            FontWidth? targetSetting,
            IMarkerSettingsService markerSettingsService,
            IEventAggregator eventAggregator)
            : base(navigatorViewModel,
                targetSetting,
                markerSettingsService,
                eventAggregator)
        {
        }

        /// <summary>
        /// A null component reads as Standard, so the result is never null.
        /// </summary>
        protected override FontWidth? CreateSourceSettings(ITextBoxSettings componentSettings)
             => componentSettings?.FontWidth ?? DefaultValue;

        protected override void UpdateSettings(ITextBoxSettings componentSettings, FontWidth? targetSetting)
        {
            // A null target resets the width to Standard. The component must not be null, since it
            // is dereferenced.
            componentSettings.FontWidth = targetSetting ?? DefaultValue;
        }
    }
}
