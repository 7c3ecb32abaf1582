/*
 * Base view model for activation by a typed or loaded activation code. Setting ActivationCode
 * trims and length-checks the code; a valid code is published on KeyMessageEvent together with a
 * masked machine identifier. Readiness depends on a flag that each code change clears and only a
 * ValidityChangedEvent notification sets. CanActivate subscribes to that event on its first call.
 * Every code change and every validity notification publishes
 * LicenseActivationRefreshRequestEvent.
 */
using System;
using System.Collections.Generic;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.Events;
using Ralsalor.Ribbon.License;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    [CLSCompliant(false)]
    public abstract class ActivationCodeViewModel : BindableBaseWithErrorValidation
    {
        private readonly IRalsalorIdReader _ralsalorIdReader;
        private readonly IEventAggregator _eventAggregator;
        private readonly IContainerProvider _containerProvider;

        /// <summary>
        /// Always false, because CanActivate here ignores the serial check and so no serial entry
        /// is needed.
        /// </summary>
        public bool IsSerialNumberVisible => false;

        private ActivationHelper _activationHelper;
        private string _activationCode;
        protected SubscriptionToken Token;
        protected bool Set;
        /// <summary>
        /// Required length of an activation code after trimming; a code of any other length gets a
        /// validation error.
        /// </summary>
        protected const int HashLength = 348;

        protected ActivationCodeViewModel(IEventAggregator eventAggregator, IContainerProvider containerProvider, IRalsalorIdReader ralsalorIdReader)
        {
            _eventAggregator = eventAggregator;
            _containerProvider = containerProvider;
            _ralsalorIdReader = ralsalorIdReader;
        }

        /// <summary>
        /// Ignores isSerialValid. The first call subscribes to ValidityChangedEvent with a weak
        /// reference and a filter that accepts every payload. True is returned only once that event
        /// has set Set after the latest code change.
        /// </summary>
        public bool CanActivate(bool isSerialValid)
        {
            if (Token != null && !Set.Equals(false))
            {
                return true;
            }

            Token ??= _eventAggregator.GetEvent<ValidityChangedEvent>().Subscribe(Activated, ThreadOption.PublisherThread, false, _ => true);
            return false;
        }

        public string ActivationCode
        {
            get => _activationCode.Trim();
            set
            {
                CommunicateLicenseFullActivation();
                SetProperty(ref _activationCode, value.Trim(), UpdateRalsalorId);
            }
        }

        private void UpdateRalsalorId()
        {
            // A new code invalidates any earlier validity notification until ValidityChangedEvent
            // arrives again.
            Set = false;

            if (ValidateActivationCode())
            {
                var ralsalorId = _ralsalorIdReader.RalsalorIdWithChecksum;
                // Example: an id ending in "7F3A" gives the key "*********-7F3A\tMachineId: "
                // followed by the machine GUID, with the code itself as the value.
                var partial = ralsalorId.Substring(ralsalorId.Length - 4);

                _eventAggregator.GetEvent<KeyMessageEvent>().Publish(new KeyValuePair<string, string>($"*********-{partial}\tMachineId: {_ralsalorIdReader.MachineGuid}", ActivationCode));
            }
            _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish();
        }

        private bool ValidateActivationCode()
        {
            ClearErrors(nameof(ActivationCode));
            if (!string.IsNullOrEmpty(ActivationCode) && ActivationCode.Length == HashLength)
            {
                return true;
            }

            AddError(nameof(ActivationCode), Resources.ValidationActivationCodeLength);
            return false;
        }

        private void CommunicateLicenseFullActivation()
        {
            if (_activationHelper == null)
            {
                _activationHelper = _containerProvider.Resolve<ActivationHelper>();
            }
        }

        private void Activated(bool a)
        {
            Set = true;
            _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish();
        }
    }
}
