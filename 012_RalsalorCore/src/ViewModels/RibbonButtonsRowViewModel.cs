/*
 * A ribbon entry exposing a row of buttons as Items, copied from the constructor arguments. It
 * sets none of the inherited button properties.
 */
using System.Collections.ObjectModel;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonButtonsRowViewModel : RibbonButtonViewModel
    {
        public RibbonButtonsRowViewModel(params RibbonButtonViewModel[] buttons)
        {
            Items = new ObservableCollection<RibbonButtonViewModel>(buttons);
        }

        public ObservableCollection<RibbonButtonViewModel> Items { get; }
    }
}
