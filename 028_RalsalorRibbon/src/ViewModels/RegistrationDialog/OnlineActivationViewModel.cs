/*
 * Online activation option that gathers registration details, validates them and exchanges them
 * with the serial for an activation code over the license HTTP service. Initialize sets
 * availability from the server connection and prefills the company and address fields. Each
 * validated setter records errors and publishes LicenseActivationRefreshRequestEvent, so
 * CanActivate can be re-queried. Activate marks the dialog busy and requests a code; on success it
 * writes the code and closes the dialog. On failure the service's message appears through
 * ErrorMessage and the dialog stays open.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Cloud;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.Events;
using Ralsalor.Ribbon.License;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    [CLSCompliant(false)]
    public class OnlineActivationViewModel : OnlineActivationViewModelBase, IOnlineActivationViewModel
    {
        private readonly ILicenseFileWriter _licenseFileWriter;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseHttpClientService _licenseHttpClientService;
        private readonly IRalsalorIdReader _ralsalorIdReader;

        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IRalsalorServerConnectionService _ralsalorServerConnectionService;
        private string _activationRequestErrorMessage;

        public OnlineActivationViewModel(ILicenseFileWriter licenseFileWriter, ILicenseHttpClientService licenseHttpClientService, IRalsalorIdReader ralsalorIdReader, IDefaultSettingsWrapper defaultSettingsWrapper, IInteractionViewModel interactionViewModel, IRalsalorServerConnectionService ralsalorServerConnectionService) : base(interactionViewModel.EventAggregator)
        {
            _licenseFileWriter = licenseFileWriter; 
            _licenseHttpClientService= licenseHttpClientService;
            _ralsalorIdReader = ralsalorIdReader;
            _interactionViewModel = interactionViewModel;
            _ralsalorServerConnectionService = ralsalorServerConnectionService;
            _eventAggregator = interactionViewModel.EventAggregator;
            _openDataPrivacyPolicy = new DelegateCommand(OpenDataPrivacyPolicyAddress);
            IsAvailable = true;
            // Built once with the UI culture current at construction; for culture de-DE and base B
            // the address is "B/gdpr?lang=de-DE".
            _dataPolicyAddress = string.Format(CultureInfo.InvariantCulture, "{0}/gdpr?lang={1}", defaultSettingsWrapper.GdprPoliciesAddress, Thread.CurrentThread.CurrentUICulture);
        }

        public string DataTemplateName => nameof(OnlineActivationViewModel);
        public string ActivationButtonName => Resources.ActivationOnlineButton;
        public string ActivationButtonPath => @"/Ralsalor.Resources;component/Images/Licence/webOnline.png";

        /// <summary>
        /// Set from the server connection in Initialize; the setter notifies even when the value is
        /// unchanged.
        /// </summary>
        private bool _isAvailable;
        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                _isAvailable = value;
                RaisePropertyChanged(nameof(IsAvailable));
            }
        }

        public bool IsVisible => true;

        public void Initialize(RegistrationInfo licenseHolder)
        {
            // Availability reflects the connection state at the moment Initialize runs.
            IsAvailable = _ralsalorServerConnectionService.IsServerConnected;

            // A null holder leaves the fields as they were. Names, email and phone are never
            // prefilled. Company and country go through their validating setters, the address
            // parts through plain properties.
            if (licenseHolder != null)
            {
                CompanyName = licenseHolder.CompanyName;
                City = licenseHolder.City;
                Country = licenseHolder.Country;
                PostalCode = licenseHolder.PostCode;
                Address = licenseHolder.Street;
            }
        }

        /// <summary>
        /// Because this is async void, the caller does not wait; progress is signalled through
        /// LicenseDialogBusyEvent instead.
        /// </summary>
        public async void Activate(string serial, Guid id)
        {
            await OnlineActivation(serial, id);
        }

        private async Task OnlineActivation(string serial, Guid id)
        {
            _eventAggregator.GetEvent<LicenseDialogBusyEvent>().Publish(true);

            var activationCode = await RequestOnlineActivation(serial);
            // An empty code means the request failed, so nothing is written, the dialog stays open
            // and only the busy flag is reset.
            if(!string.IsNullOrEmpty(activationCode))
            {
                _licenseFileWriter.UpdateActivationCode(activationCode);
                _eventAggregator.GetEvent<CloseModalDialogEvent>()?.Publish(new ModalDialogInfo(id, true));
            }
            _eventAggregator.GetEvent<LicenseDialogBusyEvent>().Publish(false);
        }

        /// <summary>
        /// HasErrors covers the length and format rules of the validated fields. The emptiness
        /// checks cover fields that were never set and so never validated. Address, postal code,
        /// city and phone are optional.
        /// </summary>
        public bool CanActivate(bool isSerialValid)
        {
            return isSerialValid && !HasErrors && 
                   !string.IsNullOrEmpty(CompanyName) && 
                   !string.IsNullOrEmpty(Country) && 
                   !string.IsNullOrEmpty(FirstName) && 
                   !string.IsNullOrEmpty(LastName) && 
                   !string.IsNullOrEmpty(Email);
        }

        private string _companyName;
        public string CompanyName
        {
            get => _companyName;
            set => SetProperty(ref _companyName, value, ValidateCompanyName);
        }

        /// <summary>
        /// Optional fields, set without change notification or validation.
        /// </summary>
        public string Address { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }

        private string _country;
        public string Country
        {
            get => _country;
            set => SetProperty(ref _country, value, ValidateCountry);
        }

        private string _firstName;
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value, ValidateFirstName);
        }

        private string _lastName;
        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value, ValidateLastName);
        }

        private string _email;
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value, ValidateEmail);
        }

        public string Phone { get; set; }

        public bool Newsletter { get; set; }

        private readonly string _dataPolicyAddress;

        private async Task<string> RequestOnlineActivation(string serial)
        {
            // Expects at least 26 characters, which FullLicenseViewModel's validation requires
            // exactly, and splits them 2-4-4-4-4-4-4. Example: "AB" followed by 24 characters
            // becomes "AB-xxxx-xxxx-xxxx-xxxx-xxxx-xxxx".
            var formattedSerial = string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2}-{3}-{4}-{5}-{6}",
                serial.Substring(0, 2), serial.Substring(2, 4),
                serial.Substring(6, 4), serial.Substring(10, 4),
                serial.Substring(14, 4), serial.Substring(18, 4),
                serial.Substring(22, 4));

            // Names differ between the two models: PostalCode maps to PostCode, Address to Street
            // and Newsletter to IsNewsletterActivated.
            var registrationInfo = new RegistrationInfo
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

            // The machine id with checksum is read at request time, unlike the offline view, which
            // caches it at construction.
            var response = _licenseHttpClientService.RequestOnlineActivationAsync(registrationInfo, _ralsalorIdReader.RalsalorIdWithChecksum, formattedSerial);

            var activationResponse = await response;

            if (!activationResponse.Success)
            {
                // The failure message is kept for display, and the empty string tells
                // OnlineActivation not to write or close.
                ErrorMessage = activationResponse.ErrorMessage;
                return string.Empty;
            }

            return activationResponse.ActivationCode;
        }



        private readonly DelegateCommand _openDataPrivacyPolicy;
        public DelegateCommand OpenDataPrivacyPolicyCommand => _openDataPrivacyPolicy;

        private void OpenDataPrivacyPolicyAddress()
        {
            // Opens the privacy address computed at construction.
            _interactionViewModel.ShowBrowser(DataPolicyAddress, Resources.ErrorCannotStartBrowser, true);
        }

        public string DataPolicyAddress => _dataPolicyAddress;

        public string ErrorMessage
        {
            get => _activationRequestErrorMessage;
            set
            {
                // Skipping an unchanged value avoids a redundant change notification.
                if (value == _activationRequestErrorMessage)
                {
                    return;
                }
                _activationRequestErrorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }

        private void ValidateCountry()
        {
            // Country only needs to be non-empty.
            ClearErrors(nameof(Country));
            if (string.IsNullOrEmpty(Country))
            {
                AddError(nameof(Country), Resources.ValidationCountry);
            }
            // Every validator publishes the refresh event whether or not an error was found.
            _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish();
        }

        private void ValidateCompanyName()
        {
            ClearErrors(nameof(CompanyName));
            // Example: "AB" has length 2, below the minimum of 3, so an error is recorded; "ABC"
            // passes.
            if (string.IsNullOrEmpty(CompanyName) || CompanyName.Length < 3)
            {
                AddError(nameof(CompanyName), Resources.ValidationCompanyNameLength);
            }
            _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish();
        }

        private void ValidateFirstName()
        {
            ClearErrors(nameof(FirstName));
            // First and last names each need at least two characters.
            if (string.IsNullOrEmpty(FirstName) || FirstName.Length < 2)
            {
                AddError(nameof(FirstName), Resources.ValidationFirstNameLength);
            }
            _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish();
        }

        private void ValidateLastName()
        {
            ClearErrors(nameof(LastName));
            if (string.IsNullOrEmpty(LastName) || LastName.Length < 2)
            {
                AddError(nameof(LastName), Resources.ValidationLastNameLength);
            }
            _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish();
        }

        private void ValidateEmail()
        {
            ClearErrors(nameof(Email));
            // Format is judged by RegexUtilities.IsValidEmail; a null or empty address fails
            // before that check is reached.
            if (string.IsNullOrEmpty(Email) || !new RegexUtilities().IsValidEmail(Email))
            {
                AddError(nameof(Email), Resources.ValidationEmailAddress);
            }
            _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish();
        }
    }
}
