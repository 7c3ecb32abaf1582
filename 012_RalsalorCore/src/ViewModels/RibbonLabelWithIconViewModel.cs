/*
 * A ribbon label with text and an image. The short constructor uses Small size, so the image goes
 * into the small slot and the getter fallback applies.
 */
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonLabelWithIconViewModel : RibbonButtonViewModel
    {
        public RibbonLabelWithIconViewModel(string text, string image) : base(text, ButtonSize.Small, image)
        {

        }

        public RibbonLabelWithIconViewModel(string text, ButtonSize size, string image) : base(text, size, image)
        {

        }
    }
}
