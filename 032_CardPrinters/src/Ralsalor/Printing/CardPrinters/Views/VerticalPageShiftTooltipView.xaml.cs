/*
 * Code-behind for a popup whose content comes from its XAML.
 */
using System.Windows.Controls.Primitives;
namespace Ralsalor.Printing.CardPrinters.Views
{
  public partial class VerticalPageShiftTooltipView : Popup
  {
    public VerticalPageShiftTooltipView()
    {
      InitializeComponent();
    }
  }
}
