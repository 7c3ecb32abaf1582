/*
 * Declares a factory that builds a markers clipboard object from a navigator view model and the
 * marker controllers being copied.
 */
using System.Collections.Generic;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Service;

namespace Ralsalor.NavigatorPane.Factories
{
    public interface IMarkersClipboardFactory
    {
        IMarkersClipboard CreateFor(INavigatorViewModelCore viewModel, IEnumerable<IMarkerController> forClipboard);
    }
}
