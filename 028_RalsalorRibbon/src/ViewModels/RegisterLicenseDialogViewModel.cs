/*
 * Backs the license registration dialog, which activates either online from a serial plus
 * registration data or from a pasted activation code. WPF bindings set plain properties and read
 * validation messages through the IDataErrorInfo indexer, which records each message in a
 * dictionary and re-queries the activate command. In full online mode that dictionary decides
 * whether activation is allowed. In the other modes a LicenseRequestEvent decides instead, after
 * the ActivationCode setter publishes a 36-character code. Online activation runs on a background
 * task whose continuation writes the code. Both paths store the code through the license file
 * writer and publish CloseModalEvent with true to close the dialog.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Unity;
using Ralsalor.Business.Service;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.License;
using Ralsalor.Ribbon.Properties;
using Telerik.Windows.Controls.MaskedInput.Tokens;
using System;
using System.Collections.Generic;
using Settings = Ralsalor.Core.Properties.Settings;

namespace Ralsalor.Ribbon.ViewModels
{
    [CLSCompliant(false)]
    public class RegisterLicenseDialogViewModel : NotificationObject, IRegisterLicenseDialogViewModel, IDataErrorInfo
    {
        private readonly IRalsalorIdReader _ralsalorIdReader;
        private readonly IEventAggregator _eventAggregator;
        private readonly IUnityContainer _container;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IHttpClientWrapper _httpClientWrapper;
        private readonly IInteractionViewModel _interactionRequest;
        private readonly ILicenseFileWriter _licenseFileWriter;
        private string _activationCode;
        private bool _trialAllowed;
        private SubscriptionToken _licenseRequestSubscriptionToken;
        private bool _licenseRequestSuccess;
        private ILicenseRequest _licenseRequestService;
        private DelegateCommand _openDataPrivacyPolicyCommand;
        private bool _isOnlineActivation;
        private bool _isOnlineActivationPossible;
        private string _serial;
        private string _companyName;
        private string _address;
        private string _postalCode;
        private string _city;
        private string _country;
        private string _firstName;
        private string _lastName;
        private string _email;
        private string _phone;
        private bool _newsletter;
        private DelegateCommand _activateRalsalorCommand;
        private DelegateCommand _openTrialRegistrationCommand;
        /// <summary>
        /// Names of the registration fields seeded into the validation dictionary. Serial is not
        /// listed here; the indexer adds it the first time the binding validates it.
        /// </summary>
        private static readonly string[] _properties =
            {
                "CompanyName",
                "Country",
                "FirstName",
                "LastName",
                "Email"
            };
        /// <summary>
        /// Maps a property name to its last validation message. A null or empty value means no
        /// error, so the null seeds do not block activation until the indexer records a message.
        /// </summary>
        private readonly Dictionary<string, string> _dictionary;
        /// <summary>
        /// The dialog starts in full license mode, not trial mode.
        /// </summary>
        private bool _fullLicense = true;
        private bool _trialLicense;
        private bool _isOfflineActivation;
        private string _errorMessage;
        private bool _isBusy;
        /// <summary>
        /// Built once at construction from the policies base address, a slash and the UI culture
        /// name at that moment, for example "…/en-US". A later culture change does not update it.
        /// </summary>
        private readonly string _dataPolicyAddress = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", Settings.Default.GdprPoliciesAddress, Thread.CurrentThread.CurrentUICulture);

        public RegisterLicenseDialogViewModel(
            IRalsalorIdReader ralsalorIdReader,
            IEventAggregator eventAggregator,
            IUnityContainer container,
            ITaskFactoryWrapper taskFactoryWrapper,
            IHttpClientWrapper httpClientWrapper,
            IInteractionViewModel interactionViewModel,
            ILicenseFileWriter licenseFileWriter)
        {
            // Adds the SerialToken masked-input rule to Telerik's static TokenLocator only when no
            // rule for that token exists yet. Building a second view model therefore does not
            // register it twice.
            var serialTokenRule = new SerialToken();
            if (TokenLocator.GetTokenRule(serialTokenRule.Token, TokenTypes.AllowedValue) == null)
            {
                TokenLocator.AddCustomValidationRule(serialTokenRule);
            }

            _ralsalorIdReader = ralsalorIdReader;
            _eventAggregator = eventAggregator;
            _container = container;
            _taskFactoryWrapper = taskFactoryWrapper;
            _httpClientWrapper = httpClientWrapper;
            _interactionRequest = interactionViewModel;
            _licenseFileWriter = licenseFileWriter;
            // Registers LicenseRequestViewModel as ILicenseRequest in the shared container. The
            // ActivationCode setter resolves it later, so this registration must come first.
            _container.RegisterType<ILicenseRequest, LicenseRequestViewModel>();
            ActivateRalsalorCommand = new DelegateCommand(ActivateRalsalor, IsActivationPossible);
            OpenTrialRegistrationCommand = new DelegateCommand(OpenTrialRegistration);
            OpenDataPrivacyPolicyCommand = new DelegateCommand(OpenDataPrivacyPolicy);
            // These setters raise no PropertyChanged, so the starting state is online activation
            // without a change notification.
            IsOnlineActivationPossible = true;
            IsOnlineActivation = true;

            _dictionary = new Dictionary<string, string>();
            foreach (var property in _properties)
            {
                _dictionary.Add(property, null);
            }
        }

        public IRalsalorIdReader RalsalorIdReader
        {
            get { return _ralsalorIdReader; }
        }

        public DelegateCommand OpenDataPrivacyPolicyCommand
        {
            get { return _openDataPrivacyPolicyCommand; }
            set { _openDataPrivacyPolicyCommand = value; }
        }

        private void OpenTrialRegistration()
        {
            // The trial page URL carries the server address, the id with checksum, the current UI
            // culture and the OS version as query values.
            var address = string.Format(
                CultureInfo.InvariantCulture,
                "{0}/Account/PersonalData?RalsalorId={1}&locale={2}&OSVersion={3}",
                Settings.Default.RemoteServerAddress,
                RalsalorIdReader.RalsalorIdWithChecksum,
                Thread.CurrentThread.CurrentUICulture,
                Environment.OSVersion.Version);
            OpenLink(address);
        }

        private void OpenDataPrivacyPolicy()
        {
            OpenLink(DataPolicyAddress);
        }

        /// <summary>
        /// Process.Start on a URL asks the shell to open the default handler. When none exists it
        /// throws Win32Exception, and the address is shown in an error box so the user can open it
        /// by hand.
        /// </summary>
        private void OpenLink(string address)
        {
            try
            {
                Process.Start(address);
            }
            catch (Win32Exception)
            {
                // No application available to process the URL. Show an error message.
                var confirmation = new CancelableConfirmation
                                       {
                                           Buttons = MessageBoxButton.OK,
                                           Icon = MessageBoxImage.Error,
                                           Content = Resources.ErrorCannotStartBrowser + Environment.NewLine + address
                                       };
                _interactionRequest.ConfirmationRequest.Raise(confirmation);
            }
        }

        /// <summary>
        /// Can-execute for ActivateRalsalorCommand. In full online mode it only reflects field
        /// validation. In any other mode it is true only after a LicenseRequestEvent has arrived
        /// since the last ActivationCode change. The first call in such a mode subscribes to that
        /// event and returns false.
        /// </summary>
        private bool IsActivationPossible()
        {
            if (FullLicense && IsOnlineActivation)
            {
                return InputIsValid;
            }

            // The same as testing that _licenseRequestSuccess is true. The ActivationCode setter
            // resets the flag and LicenseRequestEventHandler sets it again.
            if (_licenseRequestSubscriptionToken != null && !_licenseRequestSuccess.Equals(false))
            {
                return true;
            }

            if (_licenseRequestSubscriptionToken == null)
            {
                var licenseRequestEvent = _eventAggregator.GetEvent<LicenseRequestEvent>();
                // The handler runs on the publisher's thread. The false argument asks Prism not to
                // keep the subscriber alive, and the filter accepts every payload.
                _licenseRequestSubscriptionToken = licenseRequestEvent.Subscribe(
                    _ => LicenseRequestEventHandler(),
                    ThreadOption.PublisherThread,
                    false,
                    _ => true);
            }
            return false;
        }

        public string DataPolicyAddress
        {
            get { return _dataPolicyAddress; }
        }

        public bool TrialLicense
        {
            get
            {
                return _trialLicense;
            }

            set
            {
                if (value == _trialLicense)
                {
                    return;
                }

                _trialLicense = value;
                RaisePropertyChanged(() => TrialLicense);
            }
        }

        public bool FullLicense
        {
            get
            {
                return _fullLicense;
            }

            // Switching license kind clears ActivationCode. That setter resets the request flag
            // and re-queries the command, so a code typed for one mode cannot carry over into the
            // other.
            set
            {
                if (value == _fullLicense)
                {
                    return;
                }

                _fullLicense = value;

                ActivationCode = string.Empty;
                RaisePropertyChanged(() => FullLicense);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }

            set
            {
                if (value == _errorMessage)
                {
                    return;
                }

                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        /// <summary>
        /// Raises no PropertyChanged and does not re-query the command. Can-execute reflects a
        /// change here only at the next RaiseCanExecuteChanged, from the indexer or from
        /// ActivationCode.
        /// </summary>
        public bool IsOnlineActivation
        {
            get { return _isOnlineActivation; }

            set
            {
                _isOnlineActivation = value;
            }
        }

        public bool IsOnlineActivationPossible
        {
            get { return _isOnlineActivationPossible; }

            set
            {
                _isOnlineActivationPossible = value;
            }
        }

        public bool IsOfflineActivation
        {
            get
            {
                return _isOfflineActivation;
            }

            // Like FullLicense, changing the mode clears the activation code and its request
            // state.
            set
            {
                if (value == _isOfflineActivation)
                {
                    return;
                }

                _isOfflineActivation = value;

                ActivationCode = string.Empty;
                RaisePropertyChanged(() => IsOfflineActivation);
            }
        }

        public string OfflineActivationAddress
        {
            // Rebuilt on every read, so it always uses the current id with checksum and OS
            // version.
            get
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}/Account/GetLicense?RalsalorId={1}&OSVersion={2}",
                    Settings.Default.RemoteServerAddress,
                    RalsalorIdReader.RalsalorIdWithChecksum,
                    Environment.OSVersion.Version);
            }
        }

        /// <summary>
        /// This setter and the field setters below store values without notification. Their checks
        /// run when the binding queries the IDataErrorInfo indexer.
        /// </summary>
        public string Serial
        {
            get { return _serial; }

            set
            {
                _serial = value;
            }
        }

        public string CompanyName
        {
            get { return _companyName; }

            set
            {
                _companyName = value;
            }
        }

        public string Address
        {
            get { return _address; }

            set
            {
                _address = value;
            }
        }

        public string PostalCode
        {
            get { return _postalCode; }

            set
            {
                _postalCode = value;
            }
        }

        public string City
        {
            get { return _city; }

            set
            {
                _city = value;
            }
        }

        public string Country
        {
            get { return _country; }

            set
            {
                _country = value;
            }
        }

        public string FirstName
        {
            get { return _firstName; }

            set
            {
                _firstName = value;
            }
        }

        public string LastName
        {
            get { return _lastName; }

            set
            {
                _lastName = value;
            }
        }

        public string Email
        {
            get { return _email; }

            set
            {
                _email = value;
            }
        }

        public string Phone
        {
            get { return _phone; }

            set
            {
                _phone = value;
            }
        }

        public bool Newsletter
        {
            get { return _newsletter; }

            set
            {
                _newsletter = value;
            }
        }

        /// <summary>
        /// Online full activation sets IsBusy, then runs SendActivationRequest as a task with
        /// OnlineActivationResult as its continuation. Every other mode writes the pasted code at
        /// once.
        /// </summary>
        private void ActivateRalsalor()
        {
            if (FullLicense && IsOnlineActivation)
            {
                IsBusy = true;
                _taskFactoryWrapper.CreateTaskWithContinuation(SendActivationRequest, (t) => OnlineActivationResult(t));
            }
            else
            {
                // Joins nine 4-character pieces, which equals the first 36 characters of
                // ActivationCode. A 40-character code keeps its first 36. A code shorter than 36
                // makes Substring throw ArgumentOutOfRangeException.
                var licenseFile = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}{1}{2}{3}{4}{5}{6}{7}{8}",
                    ActivationCode.Substring(0, 4),
                    ActivationCode.Substring(4, 4),
                    ActivationCode.Substring(8, 4),
                    ActivationCode.Substring(12, 4),
                    ActivationCode.Substring(16, 4),
                    ActivationCode.Substring(20, 4),
                    ActivationCode.Substring(24, 4),
                    ActivationCode.Substring(28, 4),
                    ActivationCode.Substring(32, 4));
                _licenseFileWriter.UpdateActivationCode(licenseFile);
                // The true payload is what closes the modal. The ?. skips publishing if GetEvent
                // returns null.
                _eventAggregator.GetEvent<CloseModalEvent>()?.Publish(true);
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                if (value == _isBusy)
                {
                    return;
                }

                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        private string SendActivationRequest()
        {
            // Pieces of 2 + 6×4 = 26 characters rebuild the whole serial, which CheckForSerial
            // requires to be exactly 26 characters. A shorter serial makes Substring throw inside
            // the task.
            string serial = string.Format(
                                CultureInfo.InvariantCulture,
                                "{0}{1}{2}{3}{4}{5}{6}",
                                Serial.Substring(0, 2),
                                Serial.Substring(2, 4),
                                Serial.Substring(6, 4),
                                Serial.Substring(10, 4),
                                Serial.Substring(14, 4),
                                Serial.Substring(18, 4),
                                Serial.Substring(22, 4));

            var registrationInfo = new RegistrationInfo()
                                        {
                                            City = City,
                                            CompanyName = CompanyName,
                                            Country = Country,
                                            Email = Email,
                                            Phone = Phone,
                                            PostCode = PostalCode,
                                            Street = Address,
                                            IsNewsletterActivated = Newsletter,
                                            UserFirstName = FirstName,
                                            UserLastName = LastName
                                        };

            // Runs on the task created by ActivateRalsalor, not on the UI thread. The serial is
            // sent together with the id with checksum.
            var activationResponse = _httpClientWrapper.RequestOnlineActivation(registrationInfo, RalsalorIdReader.RalsalorIdWithChecksum, serial);

            if (!activationResponse.Success)
            {
                // On failure it returns an empty string, so OnlineActivationResult writes nothing
                // and the dialog stays open showing this message.
                ErrorMessage = activationResponse.ErrorMessage;
                return string.Empty;
            }

            // Going through the setter publishes LicenseRequestValueChangedEvent when the code has
            // 36 characters, and it resets the request flag.
            ActivationCode = activationResponse.ActivationCode;

            return activationResponse.ActivationCode;
        }

        public bool TrialAllowed
        {
            get
            {
                return _trialAllowed;
            }
            // Enabling trial also selects TrialLicense. Disabling it leaves TrialLicense as it
            // was.
            set
            {
                if (value == _trialAllowed)
                {
                    return;
                }

                _trialAllowed = value;

                if (_trialAllowed)
                {
                    TrialLicense = true;
                }

                RaisePropertyChanged(() => TrialAllowed);
            }
        }

        public DelegateCommand ActivateRalsalorCommand
        {
            get
            {
                return _activateRalsalorCommand;
            }
            set
            {
                _activateRalsalorCommand = value;
            }
        }

        public DelegateCommand OpenTrialRegistrationCommand
        {
            get
            {
                return _openTrialRegistrationCommand;
            }
            set
            {
                _openTrialRegistrationCommand = value;
            }
        }

        public string ActivationCode
        {
            get
            {
                return _activationCode;
            }

            // Resolves the ILicenseRequest instance on the first assignment, before the equality
            // check, so even setting the same value creates it. After a real change the setter
            // notifies, clears the request flag, publishes the machine GUID with the code when the
            // length is exactly 36, and re-queries the command. For example, a 35-character code
            // publishes nothing and keeps the command disabled outside online full mode.
            set
            {
                if (_licenseRequestService == null)
                {
                    GetLicenseRequestServiceFromContainer();
                }

                if (value == _activationCode)
                {
                    return;
                }

                _activationCode = value;
                RaisePropertyChanged(() => ActivationCode);

                _licenseRequestSuccess = false;
                
                // ?. makes a null code compare unequal to 36 instead of throwing.
                if (ActivationCode?.Length == 36)
                {
                    _eventAggregator.GetEvent<LicenseRequestValueChangedEvent>().Publish(new KeyValuePair<Guid, string>(RalsalorIdReader.MachineGuid, ActivationCode));
                }

                ActivateRalsalorCommand.RaiseCanExecuteChanged();
            }
        }

        private void GetLicenseRequestServiceFromContainer()
        {
            _licenseRequestService = _container.Resolve<ILicenseRequest>();
        }

        /// <summary>
        /// True when every recorded message is null or empty. A single Email error makes it false.
        /// The indexer also stores entries for Serial and for any other column it is asked about.
        /// </summary>
        private bool InputIsValid
        {
            get
            {
                return _dictionary.All(property => string.IsNullOrEmpty(property.Value));
            }
        }

        /// <summary>
        /// Provides validation for data entry (display of error messages)
        /// </summary>
#pragma warning disable SA1414
        public string this[string columnName]
        {
            // Each call computes the message for one column, stores it and re-queries the command,
            // so validation state changes as a side effect of bindings reading errors. An unknown
            // column returns an empty string.
            get
            {
                string returnString = string.Empty;

                switch (columnName)
                {
                    case "CompanyName":
                        returnString = CheckCompanyName(CompanyName);
                        _dictionary[nameof(CompanyName)] = returnString;
                        break;
                    case "Country":
                        // Country has no separate check method; any non-empty value passes.
                        if (string.IsNullOrEmpty(Country))
                        {
                            returnString = Resources.ValidationCountryTooShort;
                        }

                        _dictionary[nameof(Country)] = returnString;
                        break;
                    case "FirstName":
                        returnString = CheckFirstName(FirstName);
                        _dictionary[nameof(FirstName)] = returnString;

                        break;
                    case "LastName":
                        returnString = CheckLastName(LastName);
                        _dictionary[nameof(LastName)] = returnString;
                        break;
                    case "Email":
                        returnString = CheckEmail(Email);
                        _dictionary[nameof(Email)] = returnString;
                        break;
                    case "Serial":
                        returnString = CheckForSerial(Serial);
                        _dictionary[nameof(Serial)] = returnString;
                        break;
                    default:
                        returnString = string.Empty;
                        break;
                }

                // Also writes the entry under the exact column name. For the known columns this
                // repeats the key set above; an unknown column gets an empty entry added.
                _dictionary[columnName] = returnString;
                ActivateRalsalorCommand.RaiseCanExecuteChanged();
                return returnString;
            }
        }

        private static string CheckForSerial(string serial)
        {
            // Only exactly 26 characters pass; null and empty fail the same way.
            if (string.IsNullOrEmpty(serial) || serial.Length != 26)
            {
                return Resources.ValidationLicenseSerialLength;
            }

            return string.Empty;
        }

        private static string CheckCompanyName(string companyName)
        {
            // Requires at least 3 characters; "AB" fails and "ABC" passes.
            if (string.IsNullOrEmpty(companyName) || companyName.Length < 3)
            {
                return Resources.ValidationCompanyNameLength;
            }

            return string.Empty;
        }

        private static string CheckFirstName(string firstName)
        {
            // Requires at least 2 characters; the last-name check uses the same rule.
            if (string.IsNullOrEmpty(firstName) || firstName.Length < 2)
            {
                return Resources.ValidationFirstNameLength;
            }

            return string.Empty;
        }

        private static string CheckLastName(string lastName)
        {
            if (string.IsNullOrEmpty(lastName) || lastName.Length < 2)
            {
                return Resources.ValidationLastNameLength;
            }

            return string.Empty;
        }

        private static string CheckEmail(string email)
        {
            // The address must be non-empty and pass RegexUtilities.IsValidEmail. A new helper is
            // created on each call.
            var regex = new RegexUtilities();

            if (string.IsNullOrEmpty(email) || !regex.IsValidEmail(email))
            {
                return Resources.ValidationEmailAddress;
            }

            return string.Empty;
        }
#pragma warning restore SA1414

        public string Error
        {
            get
            {
                // Null reports no object-level error, so only the per-property messages from the
                // indexer show up.
                return null;
            }
        }

        /// <summary>
        /// Called for every LicenseRequestEvent. It allows activation until the next ActivationCode
        /// change resets the flag.
        /// </summary>
        private void LicenseRequestEventHandler()
        {
            _licenseRequestSuccess = true;
            ActivateRalsalorCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Continuation of the online request. task.Result holds the code returned by
        /// SendActivationRequest. An empty code means failure: ErrorMessage is already set and
        /// nothing is written.
        /// </summary>
        private void OnlineActivationResult(Task<string> task)
        {
            var activationCode = task.Result;
            if (!string.IsNullOrEmpty(activationCode))
            {
                _licenseFileWriter.UpdateActivationCode(activationCode);
                _eventAggregator.GetEvent<CloseModalEvent>()?.Publish(true);
            }

            // Clears the busy indicator whether or not a code came back, so the user can retry
            // after a failure.
            IsBusy = false;
        }
    }
}
