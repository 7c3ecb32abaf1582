/*
 * A large ribbon radio button without text whose command parameter is a nullable FrameType; empty
 * strings fill both text arguments of the base.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.ViewModels;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Printing.TSeriesDevices.ViewModel.Ribbon
{
    public class MarkerFramesIcon : RibbonRadioItemViewModel<FrameType?>
    {
        public MarkerFramesIcon(FrameType? commandParameter, string image) :
            base(string.Empty, commandParameter, string.Empty, ButtonSize.Large, image)
        {

        }
    }
}
