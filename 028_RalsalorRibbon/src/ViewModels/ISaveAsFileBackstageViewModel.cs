/*
 * Save-as backstage item with a WPF Loaded handler, a busy flag, an observable list of file
 * browsers and a save-as command that takes a string parameter.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.ViewModels.FileBrowser;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface ISaveAsFileBackstageViewModel : IRibbonBackstageItemViewModel
    {
        void OnLoaded(object sender, RoutedEventArgs e);
        bool IsBusy { get; set; }
        ObservableCollection<IFileBrowserViewModel> FileBrowsers { get; }
        DelegateCommand<string> SaveAsCommand { get; }
    }
}
