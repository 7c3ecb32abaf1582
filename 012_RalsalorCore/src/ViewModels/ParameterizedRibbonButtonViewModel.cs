/*
 * A ribbon button that carries a typed command and the fixed argument to pass it, both set once at
 * construction. Text, size and image go through the base constructor, which stores the image by
 * size.
 */
using Prism.Commands;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Core.ViewModels
{
    public class ParameterizedRibbonButtonViewModel<T> : RibbonButtonViewModel
    {
        public T CommandParameter { get; private set; }

        public DelegateCommand<T> ParameterizedCommand { get; private set; }

        public ParameterizedRibbonButtonViewModel(string text, ButtonSize size, string image, T commandParameter, DelegateCommand<T> parameterizedCommand) : base(text, size, image)
        {
            CommandParameter = commandParameter;
            ParameterizedCommand = parameterizedCommand;
        }
    }
}
