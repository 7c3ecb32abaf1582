/*
 * Supplies one extra backstage item by creating its view model.
 */
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Factories
{
    public interface IAdditionalBackstageItem
    {
        IRibbonBackstageItemViewModel CreateBackstageItemViewModel();
    }
}
