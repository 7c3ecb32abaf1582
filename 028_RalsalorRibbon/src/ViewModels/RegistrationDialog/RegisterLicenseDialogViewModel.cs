/*
 * Backs the license registration dialog. It offers the trial and full license view-models as
 * choices, with full selected first, and runs one activate command against whichever is selected.
 * A per-dialog Guid is passed along so the chosen license can close this dialog. Two subscriptions
 * keep the dialog in step: a refresh request re-queries the command, and the busy event sets
 * IsBusy. Changing the selection publishes a refresh request itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Interaction;
using Ralsalor.Domain;
using Ralsalor.Ribbon.Events;
using Ralsalor.Ribbon.License;
using Telerik.Windows.Controls.MaskedInput.Tokens;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    /// <summary>
    /// ViewModel for register license dialog.
    /// </summary>
    public class RegisterLicenseDialogViewModel : BindableBase, IRegisterLicenseDialogViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private bool _isBusy;
        private ILicenseViewModel _selectedLicense;
        private readonly Guid _id;
        private readonly IFullLicenseViewModel _fullLicense;
        private IList<ILicenseViewModel> _licenses;
        private readonly DelegateCommand _activateRalsalorCommand;
        private readonly ITrialLicenseViewModel _trialLicense;

        /// <inheritdoc />
        public Guid Id => _id;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterLicenseDialogViewModel"/> class.
        /// </summary>
        public RegisterLicenseDialogViewModel(IEventAggregator eventAggregator, ITrialLicenseViewModel trialLicense, IFullLicenseViewModel fullLicense)
        {
            _eventAggregator = eventAggregator;

            // A new Guid per dialog instance, passed to Activate and used by licenses to close
            // this exact dialog.
            _id = Guid.NewGuid();

            var serialToken = new SerialToken();
            // TokenLocator is static, so the serial validation rule is added only when none is
            // registered for its token. Opening the dialog again therefore adds no duplicate.
            if (TokenLocator.GetTokenRule(serialToken.Token, TokenTypes.Regular) == null)
            {
                TokenLocator.AddCustomValidationRule(serialToken);
            }
            _trialLicense = trialLicense;
            _fullLicense = fullLicense;
            // Trial comes first and full second in the offered list.
            Licenses = new List<ILicenseViewModel> { TrialLicense, FullLicense };

            // The selection must be set before the command exists and before the refresh
            // subscription. Its change callback publishes a refresh, and a handler already
            // subscribed would call RaiseCanExecuteChanged on a still-null command.
            SelectedLicense = FullLicense;
            _activateRalsalorCommand = new DelegateCommand(OnActivateRalsalorCommandExecuting, OnActivateRalsalorCommandCanExecute);

            eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Subscribe(OnLicenseActivationRefreshRequestEvent);
            eventAggregator.GetEvent<LicenseDialogBusyEvent>().Subscribe(b => IsBusy = b);
        }

        private bool OnActivateRalsalorCommandCanExecute()
        {
            // Passes false as the serial validity. The result then depends on how the selected
            // license treats that flag; the account activation returns false for it.
            return SelectedLicense.CanActivate(false);
        }

        private void OnActivateRalsalorCommandExecuting()
        {
            // Hands this dialog's Id to the selected license so its activation can close the
            // dialog.
            SelectedLicense.Activate(Id);
        }

        public IFullLicenseViewModel FullLicense => _fullLicense;

        public IList<ILicenseViewModel> Licenses
        {
            get => _licenses;
            set => _licenses = value;
        }

        public ILicenseViewModel SelectedLicense
        {
            get => _selectedLicense;
            // SetProperty runs the callback only when the value changes. Each real selection
            // change then triggers a command re-query.
            set => SetProperty(ref _selectedLicense, value, () => _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish());
        }

        /// <inheritdoc />
        public DelegateCommand ActivateRalsalorCommand => _activateRalsalorCommand;

        /// <inheritdoc />
        public void Initialize(string activationCode, RegistrationInfo licenseHolder)
        {
            (TrialLicense as ILicenseViewModel).IsAvailable = string.IsNullOrEmpty(activationCode);

            // Each activation is initialized with the license holder. The account activation, for
            // one, sets its availability from server connection state here.
            FullLicense.Activations.ForEach(e => e.Initialize(licenseHolder));
            var availableActivations = FullLicense.Activations.Where(e => e.IsAvailable).ToList();

            // An activation is auto-selected only when exactly one is available. With three
            // activations of which one is available, that one is selected; with zero or two, the
            // selection is left unchanged.
            if (availableActivations.Count == 1)
            {
                FullLicense.SelectedActivation = availableActivations.Single();
            }
        }

        /// <inheritdoc />
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // Equal values are ignored, so repeated busy events raise no extra notification.
                if (value == _isBusy)
                {
                    return;
                }
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        /// <inheritdoc />
        public ITrialLicenseViewModel TrialLicense => _trialLicense;

        private void OnLicenseActivationRefreshRequestEvent()
        {
            // Re-queries the selected license's CanActivate through the command.
            ActivateRalsalorCommand.RaiseCanExecuteChanged();
        }
    }
}
