/*
 * Creates one additional ribbon group view model for the main tools tab.
 */
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Factories
{
    public interface IMainToolsRibbonTabGroupFactory
    {
        RibbonGroupViewModel CreateAdditionalGroup();
    }
}
