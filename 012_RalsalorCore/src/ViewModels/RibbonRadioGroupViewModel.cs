/*
 * A radio group built on GroupViewModel with radio items. The constructor forwards width, selected
 * index, command, aggregator and items unchanged.
 */
using Prism.Commands;
using Prism.Events;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonRadioGroupViewModel<T> : GroupViewModel<T, IRibbonRadioItemViewModel<T>>
    {
        public RibbonRadioGroupViewModel(int maxWidth, int selectedItemIndex, DelegateCommand<T> command, IEventAggregator eventAggregator, params IRibbonRadioItemViewModel<T>[] items) : base(maxWidth, selectedItemIndex, command, eventAggregator, items)
        {
        }
    }
}
