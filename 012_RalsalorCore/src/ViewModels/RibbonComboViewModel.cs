/*
 * A thin specialisation for combo box items; both constructors pass straight through. The first
 * takes no command, so ComboCommand stays null and MaxWidth stays infinite.
 */
using Prism.Commands;
using Prism.Events;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonComboViewModel<T> : RibbonItemsButtonWithParamatersViewModel<T, RibbonComboBoxItemViewModel<T>>
    {
        public RibbonComboViewModel(int selectedItemIndex, IEventAggregator eventAggregator, params RibbonComboBoxItemViewModel<T>[] items) : base(selectedItemIndex, eventAggregator , items)
        {
        }

        public RibbonComboViewModel(int maxWidth, int? selectedItemIndex, DelegateCommand<T> command, IEventAggregator eventAggregator, params RibbonComboBoxItemViewModel<T>[] items) : base(maxWidth, selectedItemIndex, command, eventAggregator, items)
        {
        }
    }
}
