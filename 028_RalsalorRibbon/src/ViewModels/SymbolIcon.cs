/*
 * Small ribbon radio item that represents a single character symbol.
 */
using Ralsalor.Core.ViewModels;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Ribbon.ViewModels
{
    public class SymbolIcon : RibbonRadioItemViewModel<char?>
    {
        public SymbolIcon(char? commandParameter)
            : base(commandParameter.ToString(), commandParameter, string.Empty,
                ButtonSize.Small, string.Empty)
        {
        }
    }
}
