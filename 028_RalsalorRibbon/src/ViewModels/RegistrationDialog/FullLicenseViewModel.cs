/*
 * Top-level full-license page that holds the available activation methods and forwards to
 * whichever one ActivationSelectedEvent last chose. It owns the serial number and requires it to
 * be exactly 26 characters. It passes the serial and its validity to the selected method for both
 * CanActivate and Activate. The serial entry's visibility follows the selected method, and every
 * serial change publishes LicenseActivationRefreshRequestEvent.
 */
using System;
using System.Collections.ObjectModel;
using Prism.Events;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.Events;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public class FullLicenseViewModel : BindableBaseWithErrorValidation, IFullLicenseViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private IActivationViewModel _selectedActivation;
        private string _serial;
        private bool _isSerialNumberVisible = true;
        private readonly ObservableCollection<IActivationViewModel> _activations;

        public FullLicenseViewModel(IActivationViewModel[] activations, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _activations = new ObservableCollection<IActivationViewModel>(activations);
            eventAggregator.GetEvent<ActivationSelectedEvent>().Subscribe(OnSelectedActivationChanged);
        }

        private void OnSelectedActivationChanged(IActivationViewModel activation)
        {
            SelectedActivation = activation;
        }

        public string Name => Resources.FullLicenseButton;

        public bool IsAvailable
        {
            get => true;
            // The getter is fixed at true; assigning any value only raises a change notification.
            set => RaisePropertyChanged(nameof(IsAvailable));
        }


        public void Activate(Guid id)
        {
            SelectedActivation?.Activate(Serial, id);
        }

        /// <summary>
        /// isSerialValid is ignored and validity is recomputed from Serial. Example: "ABC" has
        /// length 3, gets an error, so false is passed on. With no method selected the result is
        /// false.
        /// </summary>
        public bool CanActivate(bool isSerialValid)
        {
            var canFind = !string.IsNullOrEmpty(Serial) && IsValid(nameof(Serial));
            return SelectedActivation?.CanActivate(canFind) ?? false;
        }

        public string Serial
        {
            get => _serial;
            set => SetProperty(ref _serial, value, ValidateSerial);
        }

        public bool IsSerialNumberVisible
        {
            get => _isSerialNumberVisible;
            private set => SetProperty(ref _isSerialNumberVisible, value);
        }

        public IActivationViewModel SelectedActivation
        {
            get => _selectedActivation;
            set => SetProperty(ref _selectedActivation, value, SetSerialVisibility);
        }

        /// <summary>
        /// With no method selected the serial entry stays visible; otherwise it mirrors the
        /// selected method's own flag.
        /// </summary>
        private void SetSerialVisibility()
        {
            if (_selectedActivation == null)
            {
                IsSerialNumberVisible = true;
                return;
            }
            IsSerialNumberVisible = _selectedActivation.IsSerialNumberVisible;
        }

        public ObservableCollection<IActivationViewModel> Activations => _activations;
        public string DataTemplateName => nameof(FullLicenseViewModel);

        private void ValidateSerial()
        {
            ClearErrors(nameof(Serial));
            if (string.IsNullOrEmpty(Serial) || Serial.Length != 26)
            {
                AddError(nameof(Serial), Resources.ValidationLicenseSerialLength);
            }
            // Published even when the serial is invalid, so that subscribers can re-query
            // CanActivate.
            _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish();
        }
    }
}
