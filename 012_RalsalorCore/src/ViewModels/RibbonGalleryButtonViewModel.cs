/*
 * Gallery ribbon button whose items carry values of T. The constructor passes them to the base and
 * sets the large image and text shown when the ribbon is collapsed.
 */
using Prism.Commands;
using Prism.Events;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonGalleryButtonViewModel<T> : RibbonItemsButtonWithParamatersViewModel<T, RibbonGalleryItemViewModel<T>>
    {
        public RibbonGalleryButtonViewModel(int maxWidth, int selectedItemIndex, DelegateCommand<T> command, IEventAggregator eventAggregator, string ribbonCollapsedImage, string ribbonCollapsedText, params RibbonGalleryItemViewModel<T>[] items) : base(maxWidth, selectedItemIndex, command, eventAggregator, items)
        {
            LargeImage = ribbonCollapsedImage;
            Text = ribbonCollapsedText;
        }
    }
}
