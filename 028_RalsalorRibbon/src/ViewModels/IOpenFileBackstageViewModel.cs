/*
 * Open-file backstage item with a WPF Loaded handler, a busy flag and two observable lists of file
 * browsers, regular and advanced. Both lists use the IFileBrowserViewModel contract.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.ViewModels.FileBrowser;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IOpenFileBackstageViewModel : IRibbonBackstageItemViewModel
    {
        void OnLoaded(object sender,RoutedEventArgs e);
        bool IsBusy { get; set; }
        ObservableCollection<IFileBrowserViewModel> FileBrowsers { get; }
        ObservableCollection<IFileBrowserViewModel> AdvancedFileBrowsers { get; }
    }
}
