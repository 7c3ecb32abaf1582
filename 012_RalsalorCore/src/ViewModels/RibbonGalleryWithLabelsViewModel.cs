/*
 * Specializes the ribbon items button base for gallery items of T, adding no members of its own.
 */
using Prism.Commands;
using Prism.Events;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonGalleryWithLabelsViewModel<T> : RibbonItemsButtonWithParamatersViewModel<T, RibbonGalleryItemViewModel<T>>
    {
        /// <summary>
        /// Forwards every argument unchanged to the base constructor.
        /// </summary>
        public RibbonGalleryWithLabelsViewModel(int maxWidth, int? selectedItemIndex, DelegateCommand<T> command, IEventAggregator eventAggregator, params RibbonGalleryItemViewModel<T>[] items) : base(maxWidth, selectedItemIndex, command, eventAggregator, items)
        {
        }
    }
}
