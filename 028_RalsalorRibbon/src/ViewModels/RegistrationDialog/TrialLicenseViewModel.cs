/*
 * Offers the trial license option. One command opens a trial registration web page built from the
 * server address, the checksummed id, the UI culture and the OS version. Activate writes the
 * inherited ActivationCode through the license file writer and closes the dialog with the given
 * Guid. The event aggregator comes from the interaction view-model, not from a separate injection.
 * IsAvailable is set from outside; the registration dialog sets it only when no activation code
 * exists.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Ralsalor.Business.Service;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.License;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    /// <summary>
	/// Provides functionality for trial license.
	/// </summary>
    [CLSCompliant(false)]
    public class TrialLicenseViewModel : LicenseFileLoaderViewModel, ITrialLicenseViewModel
    {
        private readonly IApplicationSettingsWrapper _applicationSettingsWrapper;
        private readonly IRalsalorIdReader _ralsalorIdReader;
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseFileWriter _licenseFileWriter;
        private bool _isAvailable;
        private readonly DelegateCommand _openTrialRegistrationPageCommand;

        /// <inheritdoc/>
        public TrialLicenseViewModel(IContainerProvider containerProvider, IRalsalorIdReader ralsalorIdReader, IApplicationSettingsWrapper applicationSettingsWrapper, IInteractionViewModel interactionViewModel, ILicenseFileWriter licenseFileWriter)
            :base(containerProvider, ralsalorIdReader, interactionViewModel)
        {
            _applicationSettingsWrapper = applicationSettingsWrapper;
            _ralsalorIdReader = ralsalorIdReader;
            _interactionViewModel = interactionViewModel;
            // The interaction view-model supplies the event aggregator used to close the dialog.
            _eventAggregator = interactionViewModel.EventAggregator;
            _licenseFileWriter = licenseFileWriter;

            _openTrialRegistrationPageCommand = new DelegateCommand(OnOpenTrialRegistrationPage);
        }

        private void OnOpenTrialRegistrationPage()
        {
            // The resource format string is filled with the remote server address, the checksummed
            // id, the UI culture's name (for example en-US) and the OS version (for example
            // 10.0.19045.0). Invariant culture keeps the formatting independent of the user's
            // locale.
            var url = string.Format(CultureInfo.InvariantCulture, Resources.OpenTrialRegistrationPageUrlFormatter,
                _applicationSettingsWrapper.RemoteServerAddress, _ralsalorIdReader.RalsalorIdWithChecksum,
                Thread.CurrentThread.CurrentUICulture, Environment.OSVersion.Version);

            // The browser is opened through the interaction view-model, which receives the
            // resource message to show if the browser cannot start.
            _interactionViewModel.ShowBrowser(url, Resources.ErrorCannotStartBrowser, true);
        }

        /// <inheritdoc />
        public string Name => Resources.TrialButton;

        /// <inheritdoc />
        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                // No equality check here, so every assignment raises a change notification.
                _isAvailable = value;

                RaisePropertyChanged(nameof(IsAvailable));
            }
        }

        /// <inheritdoc />
        public void Activate(Guid id)
        {
            // Writes whatever activation code the base currently holds before closing the dialog.
            _licenseFileWriter.UpdateActivationCode(ActivationCode);
            // The null-conditional skips publishing if no close event is returned.
            _eventAggregator.GetEvent<CloseModalDialogEvent>()?.Publish(new ModalDialogInfo(id, true));
        }

        /// <inheritdoc />
        public DelegateCommand OpenTrialRegistrationCommand => _openTrialRegistrationPageCommand;

        /// <summary>
        /// Gets the name of the data template.
        /// </summary>
        /// <value>The name of the data template.</value>
        public string DataTemplateName => nameof(TrialLicenseViewModel);
    }
}
