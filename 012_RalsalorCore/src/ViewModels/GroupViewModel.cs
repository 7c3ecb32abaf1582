/*
 * Ribbon group of radio-style items whose checked state follows the selected item. Each item is
 * given this group as its container when constructed.
 */
using Prism.Commands;
using Prism.Events;

namespace Ralsalor.Core.ViewModels
{
    public class GroupViewModel<T, TItem> :
        RibbonItemsButtonWithParamatersViewModel<T, TItem>, IRibbonGroupViewModel<T> where TItem : class, IRibbonRadioItemViewModel<T>
    {
        public GroupViewModel(int maxWidth, int selectedItemIndex, DelegateCommand<T> command, IEventAggregator eventAggregator, params TItem[] items) :
            base(maxWidth, selectedItemIndex, command, eventAggregator, items)
        {
            foreach (var item in items)
            {
                item.SetContainer(this);
            }
        }
        protected override void OnSectionChanged()
        {
            // A selection only checks the chosen item here. With no selection, every item is
            // unchecked.
            if (SelectedItem != null)
            {
                SelectedItem.IsChecked = true;
                return;
            }

            foreach (var item in Items)
            {
                item.IsChecked = false;
            }
        }
    }
}
