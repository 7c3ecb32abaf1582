/*
 * Binds a view to a typed component view model through a settable ViewModel property.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.NavigatorPane.MarkerComponents
{
    public interface IComponentView<T> : IView where T : IComponentViewModel
    {
        T ViewModel { get; set; }

    }
}
