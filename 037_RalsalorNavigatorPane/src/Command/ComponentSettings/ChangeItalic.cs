/*
 * Switches the italic flag of text-box components through the per-line base class, with Off
 * filling in wherever a value is missing.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Turns italic on or off for the focused text line, or for all text lines of the selected markers.
    /// </summary>
    public class ChangeItalic : ChangeSettingsPerMarkerLineBase<Italic?, ITextBoxSettings>
    {
        private const Italic DefaultValue = Italic.Off;

        public ChangeItalic(INavigatorViewModelCore navigatorViewModel,
            Italic? targetSetting,
            IMarkerSettingsService markerSettingsService,
            IEventAggregator eventAggregator)
            : base(navigatorViewModel,
                targetSetting,
                markerSettingsService,
                eventAggregator)
        {
        }

        /// <summary>
        /// A null component reads as Off, so this never returns null.
        /// </summary>
        protected override Italic? CreateSourceSettings(ITextBoxSettings componentSettings)
             => componentSettings?.Italic ?? DefaultValue;

        protected override void UpdateSettings(ITextBoxSettings componentSettings, Italic? targetSetting)
        {
            // A null target turns italic off. componentSettings must not be null, since it is
            // dereferenced.
            componentSettings.Italic = targetSetting ?? DefaultValue;
        }
    }
}
