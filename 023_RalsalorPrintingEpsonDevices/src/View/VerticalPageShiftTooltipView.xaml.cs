/*
 * Code-behind for the vertical page shift popup; its content comes from XAML.
 */
using System.Windows.Controls.Primitives;

namespace Ralsalor.Printing.EpsonDevices.View
{
    public partial class VerticalPageShiftTooltipView : Popup
    {
        public VerticalPageShiftTooltipView()
        {
            InitializeComponent();
        }
    }
}
