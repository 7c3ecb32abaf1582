/*
 * A view holding a settable navigator view model.
 */
using Ralsalor.Core.Views;

namespace Ralsalor.Business.Views
{
    public interface INavigatorView
    {
        INavigatorViewModelCore ViewModel { get; set; }
    }
}
