/*
 * Creates the list of command binding view models used for global key bindings.
 */
using System.Collections.Generic;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Factories
{
    public interface IGlobalKeyBindingFactory
    {
        IList<ICommandBindingViewModel> CreateCommandBindingViewModel();
    }
}
