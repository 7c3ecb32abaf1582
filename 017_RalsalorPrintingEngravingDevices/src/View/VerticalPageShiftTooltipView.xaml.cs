/*
 * A popup with no logic of its own here; the constructor only calls InitializeComponent to build
 * the content declared in its XAML.
 */
using System.Windows.Controls.Primitives;

namespace Ralsalor.Printing.EngravingDevices.View
{
    /// <summary>
    /// Interaction logic for VerticalPageShiftTooltipView.xaml
    /// </summary>
    public partial class VerticalPageShiftTooltipView : Popup
    {
        public VerticalPageShiftTooltipView()
        {
            InitializeComponent();
        }
    }
}
