/*
 * Provides two Prism commands for the view, each created once in the constructor and returned
 * through a property. The scale command publishes the chosen zoom percentage as a
 * ScaleChangedEvent on the event aggregator. The culture command saves a new language code to the
 * default settings and shows an OK dialog whose title and text come from the resources in that new
 * culture.
 */
using System;
using System.Globalization;
using System.Windows;

using Prism.Commands;
using Prism.Events;

using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;

using Ralsalor.NavigatorPane.Events;

using NampResources = Ralsalor.NavigatorPane.Properties.Resources;


namespace Ralsalor.NavigatorPane.Service
{
    [CLSCompliant(false)]
    public class ViewCommandsService : IViewCommandsService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IDefaultSettingsWrapper _defaultSettingsWrapper;

        private readonly DelegateCommand<NullableInt> _changeScaleCommand;
        private readonly DelegateCommand<string> _changeCultureCommand;


        public ViewCommandsService(
            IEventAggregator eventAggregator, 
            IInteractionViewModel interactionViewModel,
            IDefaultSettingsWrapper defaultSettingsWrapper)
        {
            _eventAggregator = eventAggregator;
            _interactionViewModel = interactionViewModel;
            _defaultSettingsWrapper = defaultSettingsWrapper;

            _changeScaleCommand = new DelegateCommand<NullableInt>(ChangeScale);
            _changeCultureCommand = new DelegateCommand<string>(ChangeLanguageCode);
        }


        #region IViewCommandsService Implementation

        public DelegateCommand<NullableInt> ChangeScaleCommand => _changeScaleCommand;

        public DelegateCommand<string> ChangeCultureCommand => _changeCultureCommand;

        #endregion IViewCommandsService Implementation


        #region Private methods

        private void ChangeScale(NullableInt zoomPercentage)
        {
            // The null-conditional check covers both a null parameter and a parameter whose Value
            // is null, so the double Value below cannot be null.
            if (zoomPercentage?.Value is null)
            {
                return;
            }

            _eventAggregator.GetEvent<ScaleChangedEvent>().Publish(zoomPercentage.Value.Value);
        }

        private void ChangeLanguageCode(string cultureName)
        {
            // If the code is the same as the saved one or is null or empty, nothing is saved and
            // no dialog appears.
            if (_defaultSettingsWrapper.LanguageCode == cultureName || string.IsNullOrEmpty(cultureName))
            {
                return;
            }

            var resManager = NampResources.ResourceManager;
           
            // The setting is saved before the CultureInfo objects below are created. If the name
            // is not a culture .NET recognizes, the constructor throws after the new code is
            // already saved.
            _defaultSettingsWrapper.LanguageCode = cultureName;
            _defaultSettingsWrapper.Save();

            CancelableConfirmation confirmation = new CancelableConfirmation
            {
                Buttons = MessageBoxButton.OK,
                Icon = MessageBoxImage.Asterisk,
                Title = resManager.GetString(nameof(NampResources.Restart),
                new CultureInfo(cultureName)),
                Content = resManager.GetString(nameof(NampResources.ApplicationRestart),
                new CultureInfo(cultureName)),
            };

            this._interactionViewModel.ShowConfirmationDialog(confirmation);
        }

        #endregion Private methods
    }
}
