/*
 * A ribbon numeric up-down holding a rounded nullable number. It keeps a typed command argument
 * derived from that number through convert, and convertBack maps announced SettingsChangedEvent<T>
 * values back into the box. CanExecuteChanged on the command updates CommandEnabled. The
 * constructor order matters: convert and Precision must be set before Value, because the Value
 * setter uses both.
 */
using System;
using System.Windows.Threading;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core.Events;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonNumericUpDownViewModel<T> : RibbonButtonViewModel
    {
        private readonly Func<NumericUpDownValue, T> _convert;
        private readonly Func<T, NumericUpDownValue> _convertBack;

        #region fields

        private double? _value;
        private bool _commandEnabled;
        private readonly EventHandler _eventHandler;
        private string _unit;
        #endregion fields

        #region constructors

        public RibbonNumericUpDownViewModel(IEventAggregator eventAggregator, NumericUpDownParameters parameters,
            DelegateCommand<T> numericUpDownCommand, Func<NumericUpDownValue, T> convert,
            Func<T, NumericUpDownValue> convertBack)
        {
            _unit = string.Empty;
            _convert = convert;
            _convertBack = convertBack;

            Minimum = parameters.Minimum;
            Maximum = parameters.Maximum;
            Precision = parameters.Precision;
            Value = parameters.Value;
            NumericUpDownCommand = numericUpDownCommand;
            _eventHandler = NumericUpDownCommandCanExecuteChanged;
            // These are fixed defaults regardless of the parameters passed in; callers may change
            // them afterwards.
            IsInteger = true;
            SmallChange = 1;

            NumericUpDownCommand.CanExecuteChanged += _eventHandler;
            // The first evaluation uses the argument from the initial Value. If that Value was
            // null or within 0.01 of 0, the setter returned early and the argument is still
            // default(T).
            CommandEnabled = NumericUpDownCommand.CanExecute(NumericUpDownCommandParameter);

            if (eventAggregator != null)
                eventAggregator.GetEvent<SettingsChangedEvent<T>>()?.Subscribe(UpdateUpDown);
        }

        public double Precision { get;set;}
        public string Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                if (value == _unit)
                    return;

                _unit = value;
                RaisePropertyChanged(nameof(Unit));
            }
        }

        #endregion constructors

        private void UpdateUpDown(T newValue)
        {
            // The converted value goes through the Value setter's filter and rounding; a null
            // result leaves the box unchanged.
            Value = _convertBack(newValue).Value;
        }

        #region methods

        private void NumericUpDownCommandCanExecuteChanged(object sender, EventArgs e)
        {
            CommandEnabled = NumericUpDownCommand.CanExecute(NumericUpDownCommandParameter);
        }

        #endregion methods

        public DelegateCommand<T> NumericUpDownCommand { get; }

        public T NumericUpDownCommandParameter { get; private set; }

        public bool CommandEnabled
        {
            get { return _commandEnabled; }
            // This notifies on every set, even when the value is unchanged.
            private set
            {
                _commandEnabled = value;
                RaisePropertyChanged(nameof(CommandEnabled));
            }
        }

        public bool IsInteger { get; set; }
        public double SmallChange { get; set; }
        
        public double? Value
        {
            get { return _value; }
            set
            {
                // Null is ignored, and so is any change of 0.01 or less, with a missing current
                // value counted as 0. Example: from 5, setting 5.005 is ignored and setting 5.3 is
                // stored.
                if (value == null || !(Math.Abs((_value ?? 0) - value.Value) > 0.01)) return;
                // Rounds to a multiple of Precision. Example: Precision 0.5 turns 2.3 into
                // round(4.6) / 2 = 2.5. Math.Round rounds midpoints to even, so 2.25 becomes 2.0.
                var newval = Math.Round(value.Value * (1d / Precision)) / (1d / Precision);
                _value = newval;
                NumericUpDownCommandParameter = _convert(new NumericUpDownValue(_value));
                RaisePropertyChanged(nameof(NumericUpDownCommandParameter));
                RaisePropertyChanged(nameof(Value));
            }
        }
        /// <summary>
        /// Minimum has no change notification, unlike Maximum.
        /// </summary>
        public double Minimum { get; set; }

        private double _maximum;
        public double Maximum
        {
            get
            {

                return _maximum;
            }
            set
            {
                if (value.Equals(_maximum)) { return; }
                _maximum = value;
                RaisePropertyChanged(nameof(Maximum));
            }
        }
    }
}
