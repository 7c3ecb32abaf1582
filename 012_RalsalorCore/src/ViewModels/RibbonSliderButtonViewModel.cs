/*
 * A ribbon slider holding an integer Value and a command that takes NullableInt. CommandParameter
 * builds a new NullableInt from Value on every read, so its notification is raised together with
 * Value's.
 */
using System.Windows;
using Prism.Commands;
using Ralsalor.Core.CommandParameters;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonSliderButtonViewModel : RibbonButtonViewModel
    {
        public DelegateCommand<NullableInt> SliderCommand { get; }

        #region fields

        private int _value;

        #endregion fields

        #region properties

        public int Value
        {
            get { return _value; }
            set
            {
                if (value == _value) return;
                _value = value;
                RaisePropertyChanged(nameof(Value));
                RaisePropertyChanged(nameof(CommandParameter));
            }
        }

        public NullableInt CommandParameter
        {
            get { return new NullableInt(Value); }
        }

        #endregion properties
        
        #region constructors

        public RibbonSliderButtonViewModel(string text, ButtonSize size, string image, int value, DelegateCommand<NullableInt> sliderCommand) : base(text, size, image)
        {
            SliderCommand = sliderCommand;
            // With a starting value of 0, the setter returns early, because the field is already 0
            // and no notifications are raised.
            Value = value;
        }

        #endregion constructors
    }
}
