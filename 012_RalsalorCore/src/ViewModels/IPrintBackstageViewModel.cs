/*
 * Print backstage item that combines the backstage, data error, marker list, selectable marker and
 * property change contracts. It adds print and print-first commands, an enabled flag, a load
 * handler, and initialization from a print command.
 */
using Ralsalor.Core.Views;
using Prism.Commands;
using System.ComponentModel;
using System.Windows;

namespace Ralsalor.Core.ViewModels
{
    public interface IPrintBackstageViewModel : IRibbonBackstageItemViewModel, IDataErrorInfo, IMarkerListWithSettings, ISelectableMarkersList, INotifyPropertyChanged
    {        
        DelegateCommand DoPrint { get; }

        DelegateCommand PrintFirst { get; }

        bool IsEnabled { get; set; }

        void OnLoaded(object sender, RoutedEventArgs e);

        void Initialize(DelegateCommand printCommand); 
    }
}
