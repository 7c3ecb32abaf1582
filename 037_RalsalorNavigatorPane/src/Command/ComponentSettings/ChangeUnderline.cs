using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    public class ChangeUnderline : ChangeSettingsPerMarkerLineBase<Underline?, ITextBoxSettings>
    {
        private const Underline DefaultValue = Underline.Off;

        public ChangeUnderline(INavigatorViewModelCore navigatorViewModel,
            Underline? targetSetting,
            IMarkerSettingsService markerSettingsService,
            IEventAggregator eventAggregator)
            : base(navigatorViewModel,
                targetSetting,
                markerSettingsService,
                eventAggregator)
        {
        }

        /// <summary>
        /// A missing settings object or a null underline reads as Underline.Off, so the source
        /// value is never null.
        /// </summary>
        protected override Underline? CreateSourceSettings(ITextBoxSettings componentSettings)
             => componentSettings?.Underline ?? DefaultValue;

        /// <summary>
        /// Unlike the read, this dereferences componentSettings directly, so callers must pass a
        /// non-null object.
        /// </summary>
        protected override void UpdateSettings(ITextBoxSettings componentSettings, Underline? targetSetting)
        {
            // Clearing the target (null) stores Underline.Off instead of keeping the current
            // underline.
            componentSettings.Underline = targetSetting ?? DefaultValue;
        }
    }
}
