/*
 * Code-behind for a Popup; the constructor loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls.Primitives;

namespace Ralsalor.Printing.EngravingDevices.View
{
    public partial class HorizontalPageShiftTooltipView : Popup
    {
        public HorizontalPageShiftTooltipView()
        {
            InitializeComponent();
        }
    }
}
