/*
 * A ribbon check box whose checked state, IsEnabled, is mapped to a command argument by the
 * toParameter function. CommandParameter is recomputed on every read. When an aggregator is given,
 * SettingsChangedEvent<T> keeps the check state in step with outside changes. It is built with
 * Medium size and no image.
 */
using System;
using System.Windows.Forms.VisualStyles;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core.Events;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonCheckBoxViewModel<T> : RibbonButtonViewModel
    {
        private readonly Func<bool, T> _toParameter;
        public DelegateCommand<T> ToggleCommand { get; }

        #region fields

        private bool _isEnabled;

        #endregion fields

        #region properties

        public T CommandParameter
        {
            get { return _toParameter(IsEnabled); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (value == _isEnabled) return;
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
                // CommandParameter is derived from IsEnabled, so its notification must go out
                // together with IsEnabled's.
                RaisePropertyChanged(nameof(CommandParameter));
            }
        }

        #endregion properties

        #region constructors

        public RibbonCheckBoxViewModel(string text, DelegateCommand<T> toggleCommand, IEventAggregator eventAggregator, Func<bool, T> toParameter) : base(text, ButtonSize.Medium, null)
        {
            _toParameter = toParameter;
            ToggleCommand = toggleCommand;

            if (eventAggregator != null)
                eventAggregator.GetEvent<SettingsChangedEvent<T>>()?.Subscribe(UpdateToggled);
        }

        #endregion constructors

        #region methods

        protected virtual void UpdateToggled(T parameter)
        {
            // The box is checked exactly when the announced value equals the "on" value. Example:
            // with toParameter b => b ? 1 : 0, receiving 0 unchecks it. Equals(object, object)
            // also copes with null values.
            IsEnabled = Equals(_toParameter(true), parameter);
        }

        #endregion methods
    }
}
