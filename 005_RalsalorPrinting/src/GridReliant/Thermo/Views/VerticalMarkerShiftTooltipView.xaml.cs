/*
 * Code-behind of a WPF Popup whose content comes from the XAML that InitializeComponent loads.
 */
using System.Windows.Controls.Primitives;

namespace Ralsalor.Printing.GridReliant.Thermo.Views
{
    public partial class VerticalMarkerShiftTooltipView : Popup
    {
        public VerticalMarkerShiftTooltipView()
        {
            InitializeComponent();
        }
    }
}
