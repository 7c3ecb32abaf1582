/*
 * Builds the list of ribbon tab view models that belong to one printer id.
 */
using System.Collections.Generic;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Factories
{
    public interface IRibbonTabFactory
    {
        IList<IRibbonTabViewModel> CreateFor(int printerId);
    }
}
