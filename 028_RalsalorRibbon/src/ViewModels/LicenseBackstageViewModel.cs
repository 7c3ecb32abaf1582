/*
 * Shows the licence state on a backstage page and runs its server actions. The constructor copies
 * the short activation code, expiry date and days left from the backstage service once, derives
 * the used share of a 365-day period, and builds the four commands. When a long activation code is
 * stored and the server is connected, it also starts a background query whose successful reply
 * later fills LicenseHolder through change notification. Fetching a new code sends RalsalorId to
 * the server, stores a returned code through the licence info service and then asks the backstage
 * service for a restart prompt.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Ribbon.License;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.Services;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Licence page of the backstage: the stored activation code, the Ralsalor ID, the expiry and
    /// the licence holder the server knows for them; it opens the activation dialog and fetches an
    /// activation code issued for this machine.
    /// </summary>
    public class LicenseBackstageViewModel : BindableBase, ILicenseBackstageViewModel
    {
        /// <summary>
        /// Length of a licence period, the base of CurrentLicenseExpiryPercentage.
        /// </summary>
        private const int LicensePeriodDays = 365;

        private readonly ILicenseBackstageService _licenseBackstageService;
        private readonly ILicenseInfoService _licenseInfoService;
        private readonly IRalsalorIdReader _ralsalorIdReader;
        private readonly IInteractionViewModel _interactionViewModel;
        /// <summary>
        /// Its connection state gates both server calls through AuthorizationEnabled.
        /// </summary>
        private readonly IRalsalorServerConnectionService _ralsalorServerConnectionService;

        /// <summary>
        /// Backing fields of bound properties; each setter goes through SetProperty, which raises a
        /// change notification only when the value differs.
        /// </summary>
        private int _currentLicenseExpiryPercentage;
        private int _daysLeft;
        private string _activationCode;
        private RegistrationInfo _licenseHolder;
        private DateTime? _expiryDate;
        private bool _isQrCodeVisible;

        public LicenseBackstageViewModel(ILicenseBackstageService licenseBackstageService, ILicenseInfoService licenseInfoService,
            IRalsalorIdReader ralsalorIdReader, IInteractionViewModel interactionViewModel,
            IRalsalorServerConnectionService ralsalorServerConnectionService)
        {
            _licenseBackstageService = licenseBackstageService;
            _licenseInfoService = licenseInfoService;
            _ralsalorIdReader = ralsalorIdReader;
            _interactionViewModel = interactionViewModel;
            _ralsalorServerConnectionService = ralsalorServerConnectionService;

            // These values are read only here, so the page shows the licence state as it was when
            // the page was created.
            ActivationCode = licenseBackstageService.ActivationCodeShort;
            ExpiryDate = licenseBackstageService.ExpiryDate;
            // DaysLeft must be set before the next line, which derives the percentage from it. For
            // 100 days left: (365 - 100) * 100 / 365 = 72 by integer division; 0 days gives 100,
            // 400 days gives -9 and is clamped to 0, -10 days gives 102 and is clamped to 100.
            DaysLeft = licenseBackstageService.DaysLeft;
            // Days used of the period: none left means the whole period is used.
            CurrentLicenseExpiryPercentage = Math.Max(0, Math.Min(100, (LicensePeriodDays - DaysLeft) * 100 / LicensePeriodDays));

            // Passes LicenseHolder as it is at click time, which is null until
            // ReadLicenseHolderAsync has succeeded.
            RegisterLicenseCommand = new DelegateCommand(() => _licenseBackstageService.OpenActivationDialog(LicenseHolder));
            // The can-execute check reads AuthorizationEnabled, so fetching a code is offered only
            // while the server is connected.
            GetActivationCodeCommand = new DelegateCommand(GetActivationCode, () => AuthorizationEnabled);
            // Copies the long code, while the page displays the short one in ActivationCode.
            CopyActivationCodeToClipboardCommand = new DelegateCommand(() => _interactionViewModel.Clipboard.SetText(_licenseBackstageService.ActivationCodeLong));
            CopyRalsalorIdToClipboardCommand = new DelegateCommand(() => _interactionViewModel.Clipboard.SetText(RalsalorId));

            // The holder is known to the server only for a stored code.
            if (!string.IsNullOrEmpty(licenseBackstageService.ActivationCodeLong) && AuthorizationEnabled)
            {
                // Started without awaiting: the constructor returns at once, and LicenseHolder is
                // set later, only if the reply reports success.
                ReadLicenseHolderAsync().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Orders this page among the backstage items.
        /// </summary>
        public byte Priority => BackstageItemsPriority.ItemLicense;
        /// <summary>
        /// Selecting the entry opens this page rather than running a command, so Command is null
        /// and the backstage stays open.
        /// </summary>
        public bool CloseOnClick => false;
        public DelegateCommand Command => null;
        public string Header => Resources.License;
        public bool IsSelectable => true;
        public bool IsGroupSeparator => false;

        /// <summary>
        /// Evaluated on each read, so it reflects the connection at that moment.
        /// </summary>
        public bool AuthorizationEnabled => _ralsalorServerConnectionService.IsServerConnected;

        public int CurrentLicenseExpiryPercentage
        {
            get => _currentLicenseExpiryPercentage;
            set => SetProperty(ref _currentLicenseExpiryPercentage, value);
        }

        public int DaysLeft
        {
            get => _daysLeft;
            set => SetProperty(ref _daysLeft, value);
        }

        public string ActivationCode
        {
            get => _activationCode;
            set => SetProperty(ref _activationCode, value);
        }

        /// <summary>
        /// Read through on each access; the same value is sent to the server and copied to the
        /// clipboard.
        /// </summary>
        public string RalsalorId => _ralsalorIdReader.RalsalorIdWithChecksum;

        public RegistrationInfo LicenseHolder
        {
            get => _licenseHolder;
            set => SetProperty(ref _licenseHolder, value);
        }

        public DateTime? ExpiryDate
        {
            get => _expiryDate;
            set => SetProperty(ref _expiryDate, value);
        }

        public DelegateCommand RegisterLicenseCommand { get; }
        public DelegateCommand GetActivationCodeCommand { get; }
        public DelegateCommand CopyActivationCodeToClipboardCommand { get; }
        public DelegateCommand CopyRalsalorIdToClipboardCommand { get; }

        public bool IsQrCodeVisible
        {
            get => _isQrCodeVisible;
            set => SetProperty(ref _isQrCodeVisible, value);
        }

        /// <summary>
        /// Sends the Ralsalor ID with the stored long code; a failed reply leaves LicenseHolder
        /// unchanged.
        /// </summary>
        private async System.Threading.Tasks.Task ReadLicenseHolderAsync()
        {
            var response = await _licenseInfoService.GetLicenseInfoAsync(RalsalorId, _licenseBackstageService.ActivationCodeLong);
            if (response.Success)
            {
                LicenseHolder = response.LicenseHolder;
            }
        }

        /// <summary>
        /// A code the server issued for this Ralsalor ID is stored and takes effect after a restart;
        /// a refusal is shown as a warning.
        /// </summary>
        private async void GetActivationCode()
        {
            // An empty code counts as a failure even when Success is set, and the warning then
            // shows the response's ErrorMessage.
            var activationInfo = await _licenseInfoService.GetActivationCodeAsync(RalsalorId);
            if (!activationInfo.Success || string.IsNullOrEmpty(activationInfo.ActivationCode))
            {
                _interactionViewModel.ShowWarningDialog(Resources.Error, activationInfo.ErrorMessage);
                return;
            }

            // The new code is stored before the restart prompt is shown; this method leaves
            // ActivationCode as it is.
            _licenseInfoService.UpdateActivationCode(activationInfo.ActivationCode);
            _licenseBackstageService.ShowLicenseRestartConfirmation();
        }
    }
}
