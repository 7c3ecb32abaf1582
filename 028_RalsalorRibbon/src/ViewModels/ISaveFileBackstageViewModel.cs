using Ralsalor.Core.ViewModels;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Backstage entry that saves the project.
    /// </summary>
    public interface ISaveFileBackstageViewModel : IRibbonBackstageItemViewModel
    {
    }
}
