/*
 * A combo box entry pairing display text with the value it stands for. The owning list matches
 * CommandParameter against announced setting values.
 */
namespace Ralsalor.Core.ViewModels
{
    public class RibbonComboBoxItemViewModel<T> : RibbonButtonViewModel, IItemWithParamater<T>
    {
        public T CommandParameter { get; }

        public RibbonComboBoxItemViewModel(string text, T commandParameter)
        {
            CommandParameter = commandParameter;
            Text = text;
        }
    }
}
