/*
 * Drives the sign-in controls through three commands whose CanExecute reads the state flags and
 * the selected country. Login runs in two flagged phases: first loading the selected country's
 * domain configuration, then the interactive browser sign-in, which only Cancel can stop.
 * IsLogged, FullName and Email are not set by the login flow itself. They follow
 * AuthenticationEvent, which the service publishes on every interactive login and logout.
 */
using System;
using System.Linq;
using System.Threading;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Properties;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Authorization.ViewModels
{
    /// <summary>
    /// Sign-in state shared by the ribbon, the cloud browsers and the sign-in dialog. Login loads
    /// the domain configuration of the selected country first, then runs the browser sign-in;
    /// the state follows AuthenticationEvent.
    /// </summary>
    public class AuthenticationViewModel : BindableBase, IAuthenticationViewModel
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IDefaultSettingsWrapper _defaultSettings;
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly Guid _id = Guid.NewGuid();
        /// <summary>
        /// Source of the running login attempt, kept so that CancelCommand can reach it; null
        /// before the first login.
        /// </summary>
        private CancellationTokenSource _cancellation;
        private bool _isLogged;
        private bool _isBusy;
        private bool _isCountryInfoGathering;
        private string _fullName;
        private string _email;
        private string _selectedCountry;

        public AuthenticationViewModel(IAuthenticationService authenticationService, IDefaultSettingsWrapper defaultSettings,
            IInteractionViewModel interactionViewModel, IEventAggregator eventAggregator)
        {
            _authenticationService = authenticationService;
            _defaultSettings = defaultSettings;
            _interactionViewModel = interactionViewModel;

            // Every flag in these predicates except IsEnabled has a setter that raises
            // CanExecuteChanged on all three commands. IsEnabled has no setter, so a change to it
            // is only seen when another flag changes.
            LoginCommand = new DelegateCommand(OnLogin,
                () => IsEnabled && !IsLogged && !IsBusy && !IsCountryInfoGathering && !string.IsNullOrEmpty(SelectedCountry));
            CancelCommand = new DelegateCommand(OnCancel, () => IsBusy);
            LogoutCommand = new DelegateCommand(OnLogout, () => IsLogged && !IsBusy);

            // Set on the field, so no notification is raised during construction; OnLogin writes
            // the country back to the settings only after its configuration has loaded.
            _selectedCountry = defaultSettings.UserCountry;
            // Applies the current state once, because the subscription below only sees later
            // events.
            OnAuthentication(authenticationService.IsLogged);
            eventAggregator.GetEvent<AuthenticationEvent>().Subscribe(OnAuthentication);
        }

        public Guid Id => _id;

        public bool IsEnabled => _authenticationService.IsEnabled;

        public bool IsLogged
        {
            get => _isLogged;
            set => SetProperty(ref _isLogged, value, RaiseCommandsCanExecuteChanged);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value, RaiseCommandsCanExecuteChanged);
        }

        public bool IsCountryInfoGathering
        {
            get => _isCountryInfoGathering;
            set => SetProperty(ref _isCountryInfoGathering, value, RaiseCommandsCanExecuteChanged);
        }

        public string FullName
        {
            get => _fullName;
            set => SetProperty(ref _fullName, value, () => RaisePropertyChanged(nameof(Initials)));
        }

        /// <summary>
        /// First letters of the first two words of the full name, e.g. "JS" for "John Smith".
        /// </summary>
        public string Initials => string.Concat((FullName ?? string.Empty)
            .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Take(2)
            .Select(word => char.ToUpperInvariant(word[0])));

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public string SelectedCountry
        {
            get => _selectedCountry;
            set => SetProperty(ref _selectedCountry, value, RaiseCommandsCanExecuteChanged);
        }

        public DelegateCommand CancelCommand { get; }
        public DelegateCommand LoginCommand { get; }
        public DelegateCommand LogoutCommand { get; }

        private void OnAuthentication(bool isLogged)
        {
            IsLogged = isLogged;
            // LoginInteractive saves the name and email to the settings before it publishes true,
            // so they are already there when this handler reads them.
            FullName = isLogged ? _defaultSettings.UserFullName : null;
            Email = isLogged ? _defaultSettings.UserEmail : null;
        }

        private async void OnLogin()
        {
            // A new source for each attempt, so Cancel affects only the attempt that is running.
            _cancellation = new CancellationTokenSource();
            bool logged = false;
            try
            {
                IsCountryInfoGathering = true;
                await _authenticationService.GetDomainConfigurationAsync(SelectedCountry);
                // Reached only if loading the configuration did not throw, so an unusable country
                // is never stored.
                _defaultSettings.UserCountry = SelectedCountry;
                IsCountryInfoGathering = false;
                // CancelCommand requires IsBusy, so Cancel becomes available only in the browser
                // phase, not while the configuration loads.
                IsBusy = true;
                logged = await _authenticationService.LoginInteractive(_cancellation.Token);
            }
            catch (Exception ex) when (ex is UriFormatException || ex is ArgumentNullException)
            {
                // A missing or malformed RemoteServerAddress makes the configuration request throw; the
                // sign-in is then reported as failed below.
            }
            finally
            {
                // Both flags are cleared on every exit, including an exception the filter lets
                // through, so the commands become available again.
                IsCountryInfoGathering = false;
                IsBusy = false;
            }

            // For example, if the user presses Cancel, LoginInteractive returns false while
            // IsCancellationRequested is true, and no dialog appears. An error result or a caught
            // exception without cancellation does show the warning.
            if (!logged && !_cancellation.IsCancellationRequested)
            {
                _interactionViewModel.ShowWarningDialog(Resources.AuthorizationFailedDialogTitle,
                    Resources.AuthorizationFailedDialogContent);
            }
        }

        private void OnCancel()
        {
            // Before the first login there is no source, and the call does nothing.
            _cancellation?.Cancel();
        }

        private void OnLogout()
        {
            _authenticationService.Logout();
        }

        private void RaiseCommandsCanExecuteChanged()
        {
            LoginCommand?.RaiseCanExecuteChanged();
            CancelCommand?.RaiseCanExecuteChanged();
            LogoutCommand?.RaiseCanExecuteChanged();
        }
    }
}
