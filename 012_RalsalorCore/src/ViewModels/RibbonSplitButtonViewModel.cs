/*
 * A split button: its main part runs a plain command through the base constructor, and DropDownBox
 * holds the drop-down content, set once.
 */
using Prism.Commands;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonSplitButtonViewModel<T> : RibbonButtonViewModel where T:class
    {
        public RibbonSplitButtonViewModel(string text, ButtonSize size, string image, DelegateCommand command, T dropDownBox) : base(text, size, image, command)
        {
            DropDownBox = dropDownBox;
        }

        public T DropDownBox { get; }
    }
}
