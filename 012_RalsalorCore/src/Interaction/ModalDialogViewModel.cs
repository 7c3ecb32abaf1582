/*
 * Backs the generic modal dialog. OnDialogOpened receives the hosted view, title, startup location
 * and offsets. The dialog closes when a CloseModalDialogEvent arrives whose DialogId matches the
 * hosted view model's Id; the event's Result becomes an OK or Cancel DialogResult carrying
 * "confirmed", which ShowModalDialog copies onto its notification. The subscription is removed in
 * OnDialogClosed.
 */
using System;
using System.Windows;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Ralsalor.Core.Events;

namespace Ralsalor.Core.Interaction
{
    public class ModalDialogViewModel : BindableBase, IDialogAware
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly SubscriptionToken _token;

        private string _title;
        private WindowStartupLocation _startupLocation;

        public ModalDialogViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // The strong reference keeps the subscription alive until OnDialogClosed unsubscribes
            // with this token. The filter runs for each event, so it compares against the current
            // ModalId.
            _token = eventAggregator
                .GetEvent<CloseModalDialogEvent>()?
                .Subscribe(this.OnCloseModal,
                    ThreadOption.UIThread,
                    true,
                    (c) => c.DialogId.Equals(this.ModalId));
        }

        private void OnCloseModal(ModalDialogInfo info)
        {
            var dialogResult = new DialogResult(info.Result ? ButtonResult.OK : ButtonResult.Cancel);
            dialogResult.Parameters.Add("confirmed", info.Result);
            RequestClose?.Invoke(dialogResult);
        }

        public IModalDialogView View { get; set; }

        /// <summary>
        /// ModalId is Guid.Empty until a view with a view model is set, so before OnDialogOpened
        /// only events with an empty DialogId pass the filter.
        /// </summary>
        public Guid ModalId => this.View?.ViewModel?.Id ?? Guid.Empty;

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
            _eventAggregator
                .GetEvent<CloseModalDialogEvent>()
                .Unsubscribe(_token);
        }

        public void OnDialogOpened(Prism.Services.Dialogs.IDialogParameters parameters)
        {
            _title = parameters.GetValue<string>("title");
            this.View = parameters.GetValue<IModalDialogView>("view");
            this.StartupLocation = parameters.GetValue<WindowStartupLocation>("startupLocation");
            this.LeftOffset = parameters.GetValue<double>("leftOffset");
            this.TopOffset = parameters.GetValue<double>("topOffset");
            // Only View and StartupLocation notify; the offsets are plain properties that
            // ModalDialogWindow reads when it loads.
            this.RaisePropertyChanged(nameof(this.View));
        }

        public WindowStartupLocation StartupLocation
        {
            get => _startupLocation;
            set
            {
                _startupLocation = value;
                this.RaisePropertyChanged(nameof(this.StartupLocation));
            }
        }

        public double TopOffset { get; set; }
        public double LeftOffset { get; set; }
        public string Title => _title;
        public event Action<IDialogResult> RequestClose;
    }
}
