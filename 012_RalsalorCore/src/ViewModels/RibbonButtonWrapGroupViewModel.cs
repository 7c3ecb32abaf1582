/*
 * Has the same shape as RibbonButtonGroupViewModel but is a separate IButtonGroup type: a spacing
 * value plus an observable collection copied from the given buttons. The constructor without
 * spacing leaves Spacing at 0.
 */
using System.Collections.ObjectModel;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonButtonWrapGroupViewModel : RibbonButtonViewModel, IButtonGroup
    {
        public RibbonButtonWrapGroupViewModel(int spacing, params RibbonButtonViewModel[] buttons)
        {
            Spacing = spacing;
            Buttons = new ObservableCollection<RibbonButtonViewModel>(buttons);
        }

        public RibbonButtonWrapGroupViewModel(params RibbonButtonViewModel[] buttons)
        {
            Buttons = new ObservableCollection<RibbonButtonViewModel>(buttons);
        }

        public ObservableCollection<RibbonButtonViewModel> Buttons { get; }

        public int Spacing { get; set; }
    }
}
