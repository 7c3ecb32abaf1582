/*
 * Root backstage model: an observable list of backstage items and the application version string.
 */
using System.Collections.ObjectModel;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IRibbonBackstageViewModel
    {
        ObservableCollection<IRibbonBackstageItemViewModel> Items { get; }
        string AppVersion { get; }
    }
}
