using System;
using Prism.Commands;
using Prism.Events;
using Telerik.Windows.Controls.RibbonView;
using Ralsalor.Core.Enums;
using Ralsalor.Core.Events;
using Ralsalor.Core.Events.Args;

namespace Ralsalor.Core.ViewModels
{
    /// <summary>
    /// Toggle for one frame side. It tracks the last settings event for that side to decide
    /// IsEnabled and the parameter its command sends.
    /// </summary>
    public class FrameRibbonToggleViewModel : RibbonButtonViewModel
    {
        private readonly FrameSide _frameSide;
        private readonly Func<decimal> _getFrameThickness;
        private FrameLineEventArgs _currentParameter;
        private bool _isEnabled;

        public FrameRibbonToggleViewModel(string imagePath, string text, DelegateCommand<FrameLineEventArgs?> toggleCommand, IEventAggregator eventAggregator, FrameSide frameSide, Func<decimal> getFrameThickness)
            : base(text, ButtonSize.Small, imagePath)
        {
            _frameSide = frameSide;
            _getFrameThickness = getFrameThickness;
            Size = ButtonSize.Small;
            SmallImage = imagePath;
            ToggleCommand = toggleCommand;

            // A null aggregator leaves the toggle without settings updates.
            eventAggregator?.GetEvent<SettingsChangedEvent<FrameLineEventArgs?>>()?.Subscribe(OnSettingsChanged);
        }

        protected void OnSettingsChanged(FrameLineEventArgs? parameter)
        {
            // Used for its Side, and for its Type, which is always Solid.
            var defaultParameter = CreateFrameLineEventArgs();
            // Events for other sides, or without a thickness, are ignored and leave
            // _currentParameter as it was.
            if (!parameter.HasValue || defaultParameter.Side != parameter.Value.Side || !parameter.Value.Thickness.HasValue)
            {
                return;
            }

            // Solid to Solid with a changed thickness keeps the toggle on.
            if (_currentParameter.Type == Norbeza.Core.Components.Enums.FrameLineType.Solid && parameter.Value.Type == Norbeza.Core.Components.Enums.FrameLineType.Solid && !_currentParameter.Thickness.Equals(parameter.Value.Thickness))
            {
                IsEnabled = true;
                _currentParameter = parameter.Value;
                return;
            }

            // Because defaultParameter.Type is always Solid, the toggle is on exactly when the
            // event's type is Solid.
            IsEnabled = defaultParameter.Type == parameter.Value.Type;
            _currentParameter = parameter.Value;
        }

        public DelegateCommand<FrameLineEventArgs?> ToggleCommand { get; }

        public FrameLineEventArgs? CommandParameter => this.CreateCommandParameter();

        /// <summary>
        /// When off with a thickness different from the last event, it sends Solid. When off with
        /// the same thickness, it sends None. When on, it sends Solid. For example, off with
        /// last thickness 2 and current 3 gives Solid 3.
        /// </summary>
        private FrameLineEventArgs CreateCommandParameter()
        {
            var frameThickness = _getFrameThickness.Invoke();

            if (!IsEnabled && (_currentParameter.Thickness != frameThickness))
            {
                return new FrameLineEventArgs(_frameSide, Norbeza.Core.Components.Enums.FrameLineType.Solid, frameThickness);
            }

            if (!IsEnabled)
            {
                return new FrameLineEventArgs(_frameSide, Norbeza.Core.Components.Enums.FrameLineType.None);
            }

            return new FrameLineEventArgs(_frameSide, Norbeza.Core.Components.Enums.FrameLineType.Solid, frameThickness);
        }

        private FrameLineEventArgs CreateFrameLineEventArgs()
        {
            var frameThickness = _getFrameThickness.Invoke();

            return new FrameLineEventArgs(_frameSide, Norbeza.Core.Components.Enums.FrameLineType.Solid, frameThickness);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            // CommandParameter is computed on each read, so notifying it makes bindings fetch a
            // new value with the current thickness.
            set => this.SetProperty(ref _isEnabled, value, () => RaisePropertyChanged(nameof(CommandParameter)));
        }
    }
}
