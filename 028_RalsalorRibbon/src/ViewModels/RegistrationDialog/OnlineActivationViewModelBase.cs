/*
 * Base view model for the online-activation choices in the registration dialog. Two commands let
 * the user pick this activation or none. Each command publishes an ActivationSelectedEvent and
 * then a LicenseActivationRefreshRequestEvent through the shared event aggregator.
 */
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.Events;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public abstract class OnlineActivationViewModelBase : BindableBaseWithErrorValidation
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly DelegateCommand _selectActivationCommand;
        private readonly DelegateCommand _selectNoActivationCommand;

        public DelegateCommand SelectActivationCommand => _selectActivationCommand;

        public DelegateCommand SelectNoActivationCommand => _selectNoActivationCommand;
        
        /// <summary>
        /// Always true for every subclass, since the getter is a constant.
        /// </summary>
        public bool IsSerialNumberVisible => true;

        protected OnlineActivationViewModelBase(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _selectActivationCommand = new DelegateCommand(ExecuteSelectActivation);
            _selectNoActivationCommand = new DelegateCommand(ExecuteSelectNoActivation);
        }

        private void ExecuteSelectNoActivation()
        {
            // A null payload means no activation was chosen. It is published before the refresh
            // request, so listeners already know the choice when they refresh.
            _eventAggregator.GetEvent<ActivationSelectedEvent>().Publish(null);
            _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish();
        }

        private void ExecuteSelectActivation()
        {
            // The `as` cast yields null when the concrete subclass does not implement
            // IActivationViewModel. Subscribers would then get the same payload as the "no
            // activation" command.
            _eventAggregator.GetEvent<ActivationSelectedEvent>().Publish(this as IActivationViewModel);
            _eventAggregator.GetEvent<LicenseActivationRefreshRequestEvent>().Publish();
        }
        
    }
}
