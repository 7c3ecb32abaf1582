using Ralsalor.Ribbon.ViewModels;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Builds the tabs the ribbon always shows, before any printer tab.
    /// </summary>
    public interface IInitialRibbonTabsFactory
    {
        IMainToolsRibbonTabViewModel CreateMainToolsTab();
        IViewRibbonTabViewModel CreateViewTab();
    }
}
