/*
 * Offline activation option. The user opens an address that carries this machine's id with
 * checksum and the OS version, obtains an activation code elsewhere, and types it or loads it from
 * a .licence file through the inherited members. Readiness comes from the inherited CanActivate,
 * so no serial is needed. Activate stores the current code through the license file writer and
 * asks the dialog to close.
 */
using System;
using System.Globalization;
using Prism.Events;
using Prism.Ioc;
using Ralsalor.Business.Service;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Ribbon.License;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    [CLSCompliant(false)]
    public class OfflineActivationViewModel : LicenseFileLoaderViewModel, IOfflineActivationViewModel
    {

        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseFileWriter _licenseFileWriter;
        private bool _isAvailable;
        private readonly string _ralsalorIdWithChecksum;

        private readonly string _offlineActivationAddress = Resources.ActivationOfflineAddress;


        public OfflineActivationViewModel(IContainerProvider containerProvider, IRalsalorIdReader ralsalorIdReader, ILicenseFileWriter licenseFileWriter, IInteractionViewModel interactionViewModel) 
            : base(containerProvider, ralsalorIdReader, interactionViewModel)
        {
            _eventAggregator = interactionViewModel.EventAggregator;
            _licenseFileWriter = licenseFileWriter;
            // Read once at construction and reused for every address built afterwards.
            _ralsalorIdWithChecksum = ralsalorIdReader.RalsalorIdWithChecksum;
            IsAvailable = true;
        }

        public string DataTemplateName => nameof(OfflineActivationViewModel);
        public string ActivationButtonName => Resources.ActivationOfflineButton;
        public string ActivationButtonPath => @"/Ralsalor.Resources;component/Images/Licence/webOffline.png";

        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                _isAvailable = value;
                RaisePropertyChanged(nameof(IsAvailable));
            }
        }

        public bool IsVisible => false;

        /// <summary>
        /// Nothing is prefilled offline, so the registration details are not used.
        /// </summary>
        public void Initialize(RegistrationInfo licenseHolder)
        {
        }

        /// <summary>
        /// serial is ignored. The already validated ActivationCode is written, then
        /// CloseModalDialogEvent is published with the dialog id and true.
        /// </summary>
        public void Activate(string serial, Guid id)
        {
            _licenseFileWriter.UpdateActivationCode(ActivationCode);
            _eventAggregator.GetEvent<CloseModalDialogEvent>()?.Publish(new ModalDialogInfo(id, true));
        }

        /// <summary>
        /// The resource text receives the full address with id and OS version as {0} and the bare
        /// base address as {1}.
        /// </summary>
        public string OfflineActivationAddressLinkLabel => string.Format(CultureInfo.InvariantCulture, Resources.ActivationOfflineText, OfflineActivationAddress, _offlineActivationAddress);

        /// <summary>
        /// Example: base "X" gives "X?ralsalorId=&lt;id&gt;&amp;os=10.0.19045.0". The OS version is
        /// the version from Environment.OSVersion.
        /// </summary>
        public string OfflineActivationAddress => string.Format(CultureInfo.InvariantCulture, @"{0}?ralsalorId={1}&os={2}", _offlineActivationAddress, RalsalorIdWithChecksum, Environment.OSVersion.Version);
        public string RalsalorIdWithChecksum => _ralsalorIdWithChecksum;
    }
}
