using Ralsalor.Core.ViewModels;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// The main tab of the ribbon.
    /// </summary>
    public interface IMainToolsRibbonTabViewModel : IRibbonTabViewModel
    {
    }
}
