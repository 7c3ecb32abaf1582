/*
 * Code-behind for the horizontal page shift popup; its content comes from XAML.
 */
using System.Windows.Controls.Primitives;

namespace Ralsalor.Printing.EpsonDevices.View
{
    public partial class HorizontalPageShiftTooltipView : Popup
    {
        public HorizontalPageShiftTooltipView()
        {
            InitializeComponent();
        }
    }
}
