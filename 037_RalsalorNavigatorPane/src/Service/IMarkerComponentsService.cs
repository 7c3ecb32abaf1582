/*
 * Declares the single operation that fills a marker view with its component views.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Service
{
    public interface IMarkerComponentsService
    {
        void InitializeComponents(IMarkerView view);
    }
}
