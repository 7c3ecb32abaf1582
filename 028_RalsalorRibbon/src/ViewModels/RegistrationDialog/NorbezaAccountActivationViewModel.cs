/*
 * Drives account-based online activation in the license dialog. It wraps an authentication
 * view-model's login command, and on Activate it turns the serial into a key and asks the license
 * HTTP service for an activation code tied to the id reader's checksummed id. A returned code is
 * written through the license file writer, and the dialog whose Guid was passed is closed. Dialog
 * busy state is signalled with LicenseDialogBusyEvent, and any AuthenticationEvent leads to
 * RequestRefresh, which clears busy and asks the dialog to re-query its activate command.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Ribbon.Events;
using Ralsalor.Ribbon.License;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public class NorbezaAccountActivationViewModel : OnlineActivationViewModelBase, INorbezaAccountActivationViewModel
    {
        private bool _isAvailable;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseFileWriter _licenseFileWriter;
        private readonly ILicenseHttpClientService _licenseHttpClientService;
        private readonly IRalsalorIdReader _ralsalorIdReader;
        private readonly IRalsalorServerConnectionService _ralsalorServerConnectionService;
        private string _errorMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="NorbezaAccountActivationViewModel"/> class.
        /// </summary>
        public NorbezaAccountActivationViewModel(IEventAggregator eventAggregator, IAuthenticationViewModel authenticationViewModel, ILicenseHttpClientService licenseHttpClientService, IRalsalorIdReader ralsalorIdReader, ILicenseFileWriter licenseFileWriter, IRalsalorServerConnectionService ralsalorServerConnectionService)
            : base(eventAggregator)
        {
            _eventAggregator = eventAggregator;
            AuthenticationViewModel = authenticationViewModel;
            _licenseHttpClientService = licenseHttpClientService;
            _ralsalorIdReader = ralsalorIdReader;
            _licenseFileWriter = licenseFileWriter;
            _ralsalorServerConnectionService = ralsalorServerConnectionService;

            // Any authentication result, success or not, leads to RequestRefresh. That is what
            // publishes busy false after the busy true sent when login starts.
            eventAggregator.GetEvent<AuthenticationEvent>().Subscribe(OnAuthenticationEvent);

            // Can-execute is delegated to the inner login command. The next line forwards its
            // CanExecuteChanged so this command's enabled state stays in step.
            LoginCommand = new DelegateCommand(OnLogonCommandExecuting, AuthenticationViewModel.LoginCommand.CanExecute);
            AuthenticationViewModel.LoginCommand.CanExecuteChanged += OnAuthenticationLogonCommandCanExecuteChanged;
            
            // Starts as available. Initialize later replaces this with the server connection
            // state.
            IsAvailable = true;
        }

        ~NorbezaAccountActivationViewModel()
        {
            // Detaches the forwarding handler that the constructor attached to the inner login
            // command.
            AuthenticationViewModel.LoginCommand.CanExecuteChanged -= OnAuthenticationLogonCommandCanExecuteChanged;
        }

        private void OnAuthenticationLogonCommandCanExecuteChanged(object sender, EventArgs e)
        {
            LoginCommand.RaiseCanExecuteChanged();
        }

        private void OnLogonCommandExecuting()
        {
            // Busy is raised before login runs. It is cleared when the resulting
            // AuthenticationEvent reaches RequestRefresh.
            _eventAggregator.GetEvent<LicenseDialogBusyEvent>().Publish(true);
            AuthenticationViewModel.LoginCommand.Execute();
        }

        /// <summary>
        /// Gets the name of the data template.
        /// </summary>
        /// <value>The name of the data template.</value>
        public string DataTemplateName => nameof(NorbezaAccountActivationViewModel);

        public string ActivationButtonName => Resources.ActivationAccountButton;

        /// <inheritdoc />
        public string ActivationButtonPath => nameof(NorbezaAccountActivationViewModel);

        /// <inheritdoc />
        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                _isAvailable = value;

                RaisePropertyChanged(nameof(IsAvailable));
            }
        }

        /// <inheritdoc />
        public bool IsVisible => true;

        public void Initialize(RegistrationInfo licenseHolder)
        {
            // Availability reflects whether the server was connected when this call ran. It is not
            // updated later.
            IsAvailable = _ralsalorServerConnectionService.IsServerConnected;
        }

        /// <inheritdoc />
        public async void Activate(string serial, Guid id)
        {
            // Activate is async void, so callers cannot await it. Progress shows only through busy
            // events, ErrorMessage and the dialog closing.
            await ActivateOnlineAsync(serial, id);
        }

        private async Task ActivateOnlineAsync(string serial, Guid id)
        {
            _eventAggregator.GetEvent<LicenseDialogBusyEvent>().Publish(true);

            var activationCode = await RequestActivationCodeAsync(serial);

            // A null or empty code, which is how a failed request is reported, leaves the license
            // file untouched and the dialog open.
            if (!string.IsNullOrEmpty(activationCode))
            {
                _licenseFileWriter.UpdateActivationCode(activationCode);
                // Closes the modal dialog matching the Guid the caller passed in, reporting true.
                _eventAggregator.GetEvent<CloseModalDialogEvent>()?.Publish(new ModalDialogInfo(id, true));
            }
            // Busy false is published whether or not a code arrived.
            _eventAggregator.GetEvent<LicenseDialogBusyEvent>().Publish(false);
        }

        private async Task<string> RequestActivationCodeAsync(string serial)
        {
            // The serial must be at least 26 characters, or Substring throws. It is cut into parts
            // of 2, 4, 4, 4, 4, 4 and 4 characters at offsets 0, 2, 6, 10, 14, 18 and 22, which
            // the resource format string joins into the key.
            var key = string.Format(CultureInfo.InvariantCulture, Resources.KeyPartsStringFormatter,
                serial.Substring(0, 2),
                serial.Substring(2, 4),
                serial.Substring(6, 4),
                serial.Substring(10, 4),
                serial.Substring(14, 4),
                serial.Substring(18, 4),
                serial.Substring(22, 4));

            var response = await _licenseHttpClientService.RequestOnlineAccountActivationAsync(_ralsalorIdReader.RalsalorIdWithChecksum, key, true);

            // On failure, the service's message is stored for display, and an empty string tells
            // ActivateOnlineAsync that no code arrived.
            if (!response.Success)
            {
                ErrorMessage = response.ErrorMessage;
                return string.Empty;
            }
            return response.ActivationCode;
        }

        /// <inheritdoc />
        public bool CanActivate(bool isSerialValid)
        {
            // Both a valid serial and a logged-in state are required, so a false serial flag alone
            // yields false.
            return isSerialValid && AuthenticationViewModel.IsLogged;
        }

        /// <inheritdoc />
        public void RequestRefresh()
        {
            // Busy is cleared first, then the refresh request makes the registration dialog
            // re-evaluate its activate command.
            _eventAggregator.GetEvent<LicenseDialogBusyEvent>().Publish(false);
            _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish();
        }

        public IAuthenticationViewModel AuthenticationViewModel { get; }

        public DelegateCommand LoginCommand { get; }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                // Skips notification when the message is unchanged.
                if (value == _errorMessage)
                {
                    return;
                }
                _errorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// The authentication result is ignored, so login and logout refresh the same way.
        /// </summary>
        private void OnAuthenticationEvent(bool isAuthenticated)
        {
            RequestRefresh();
        }
    }
}
