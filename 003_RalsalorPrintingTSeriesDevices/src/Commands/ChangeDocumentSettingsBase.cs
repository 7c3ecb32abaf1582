/*
 * Base for undoable commands that change one document setting of type T. Execute records the
 * current value through GetSettings on its first run, writes the target through SetSettings, runs
 * the SettingsReady hook and publishes the target to the marker settings service. Undo writes back
 * and publishes the recorded value in the same order. Subclasses supply the read and write mapping
 * and may override the hook.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.TSeriesDevices.Commands
{
    public abstract class ChangeDocumentSettingsBase<T> : ITrackableCommand
    {
        private readonly IDocumentSettingsViewModel _documentSettings;
        private T _oldSettings;
        private readonly T _newSettings;
        private readonly IMarkerSettingsService _markerSettingsService;
        /// <summary>
        /// Set after the first Execute, so a later Execute, such as a redo after Undo, keeps the
        /// value captured before the very first change.
        /// </summary>
        private bool _settingsReceived;

        protected ChangeDocumentSettingsBase(IDocumentSettingsViewModel documentSettings,
                                             T targetSettings,
                                             IMarkerSettingsService markerSettingsService)
        {
            _documentSettings = documentSettings;
            _newSettings = targetSettings;
            _markerSettingsService = markerSettingsService;
        }

        public void Execute()
        {
            if (!_settingsReceived)
            {
                _oldSettings = GetSettings(_documentSettings);
                _settingsReceived = true;
            }
            SetSettings(_documentSettings, _newSettings);
            SettingsReady();
            // Publishing comes last, so listeners see the document already holding the new value
            // and any SettingsReady work done.
            _markerSettingsService.PublishNewSettingsValue(_newSettings);
        }

        protected abstract T GetSettings(IDocumentSettingsViewModel documentSettings);

        protected abstract void SetSettings(IDocumentSettingsViewModel documentSettings, T settings);

        protected virtual void SettingsReady()
        {
        }

        public void Undo()
        {
            SetSettings(_documentSettings, _oldSettings);
            SettingsReady();
            _markerSettingsService.PublishNewSettingsValue(_oldSettings);
        }
    }
}
