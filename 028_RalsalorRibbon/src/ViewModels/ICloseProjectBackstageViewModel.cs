using Ralsalor.Core.ViewModels;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Backstage entry that closes the project.
    /// </summary>
    public interface ICloseProjectBackstageViewModel : IRibbonBackstageItemViewModel
    {
    }
}
