/*
 * A ribbon entry holding a fixed set of buttons and a spacing value. The buttons are copied into
 * an observable collection created once. The parameterless base constructor runs, so Text, Size
 * and images stay unset, and the first constructor leaves Spacing at 0.
 */
using System.Collections.ObjectModel;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonButtonGroupViewModel : RibbonButtonViewModel, IButtonGroup
    {
        public RibbonButtonGroupViewModel(params RibbonButtonViewModel[] buttons)
        {
            Buttons = new ObservableCollection<RibbonButtonViewModel>(buttons);
        }

        public RibbonButtonGroupViewModel(int spacing, params RibbonButtonViewModel[] buttons)
        {
            Spacing = spacing;
            Buttons = new ObservableCollection<RibbonButtonViewModel>(buttons);
        }

        public ObservableCollection<RibbonButtonViewModel> Buttons { get; }

        public int Spacing { get; set; }
    }
}
