using Ralsalor.Core.ViewModels;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// The view tab of the ribbon.
    /// </summary>
    public interface IViewRibbonTabViewModel : IRibbonTabViewModel
    {
    }
}
