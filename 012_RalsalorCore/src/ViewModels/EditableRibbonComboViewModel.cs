/*
 * Base for editable ribbon combo boxes whose typed text and selected value stay in step. Derived
 * classes supply ToText and ToParameter. The UserText setter turns new text into a value and runs
 * the combo command when that value is non-null, changed and allowed by CanExecute.
 */
using Prism.Commands;
using Prism.Events;

namespace Ralsalor.Core.ViewModels
{
    using Prism.Commands;
    using Prism.Events;

    public abstract class EditableRibbonComboViewModel<T> : RibbonItemsButtonWithParamatersViewModel<T, RibbonComboBoxItemViewModel<T>>
    {
        private string _userText;

        protected EditableRibbonComboViewModel(int selectedItemIndex, IEventAggregator eventAggregator, params RibbonComboBoxItemViewModel<T>[] items) : base(selectedItemIndex, eventAggregator, items)
        {
        }

        protected EditableRibbonComboViewModel(int maxWidth, int? selectedItemIndex, DelegateCommand<T> command, IEventAggregator eventAggregator, params RibbonComboBoxItemViewModel<T>[] items) : base(maxWidth, selectedItemIndex, command, eventAggregator, items)
        {
        }

        protected override void UpdateCombo(T parameter)
        {
            // Parameter is set before UserText, so when the setter converts the text back and gets
            // the same value, the command is not run again. For example, in the decimal combo 0
            // becomes AUTO, which converts back to 0.
            Parameter = parameter;
            UserText = ToText(parameter);
        }

        public string UserText
        {
            get => _userText;
            set
            {
                if (value == _userText)
                {
                    return;
                }

                _userText = value;
                RaisePropertyChanged(nameof(UserText));

                var oldValue = Parameter;
                Parameter = ToParameter(_userText);

                if (Parameter != null && !Parameter.Equals(oldValue) && ComboCommand.CanExecute(Parameter))
                {
                    ComboCommand.Execute(Parameter);
                }
            }
        }

        protected abstract string ToText(T parameter);
        protected abstract T ToParameter(string parameterText);
    }
}
