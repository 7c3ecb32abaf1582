/*
 * Ribbon toggle built on RibbonCheckBoxViewModel that also records its button size and whether its
 * text is shown.
 */
using Prism.Commands;
using Prism.Events;
using Telerik.Windows.Controls.RibbonView;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonToggleViewModel<T> : RibbonCheckBoxViewModel<T>
    {
        public RibbonToggleViewModel(ButtonSize buttonSize, string imagePath, string text, DelegateCommand<T> toggleCommand, IEventAggregator eventAggregator, System.Func<bool, T> toParameter) :
           base(text, toggleCommand, eventAggregator, toParameter)
        {
            ButtonSize = buttonSize;
            // A Large button gets the image as LargeImage, and every other size uses it as
            // SmallImage.
            if (buttonSize == ButtonSize.Large)
            {
                LargeImage = imagePath;
            }
            else
            {
                SmallImage = imagePath;
            }
        }

        public ButtonSize ButtonSize { get; }
        public bool ShowText { get; set; } = true;
    }
}
