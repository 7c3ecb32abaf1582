/*
 * Code-behind for a Popup-derived view whose constructor only loads the content declared in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Ralsalor.Printing.LaserPrinters.View
{
  /// <summary>
  /// Interaction logic for VerticalPageShiftTooltipView.xaml
  /// </summary>
  public partial class VerticalPageShiftTooltipView : Popup
  {
    public VerticalPageShiftTooltipView()
    {
      this.InitializeComponent();
    }
  }
}
