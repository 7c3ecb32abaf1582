/*
 * Backstage item for saving to a printer. It has an enabled flag and a load handler, and is
 * initialized from the save-to-printer command.
 */
using System.Windows;
using Prism.Commands;

namespace Ralsalor.Core.ViewModels
{
    public interface ISaveToPrinterBackstageViewModel : IRibbonBackstageItemViewModel
    {
        DelegateCommand DoPrint { get; }

        bool IsEnabled { get; set; }

        void OnLoaded(object sender, RoutedEventArgs e);

        void Initialize(DelegateCommand saveToPrinterCommand);
    }
}
