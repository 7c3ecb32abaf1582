using Ralsalor.Core.ViewModels;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Builds the groups of the view tab.
    /// </summary>
    public interface IViewTabGroupsFactory
    {
        RibbonGroupViewModel CreateScaleGroup();
        RibbonGroupViewModel CreateProgramLanguageGroup();
    }
}
