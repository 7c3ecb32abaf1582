/*
 * Backstage item that handles a WPF Loaded routed event and exposes a nested printer-disabling
 * view model.
 */
using System.Windows;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IAdvancedBackstageViewModel : IRibbonBackstageItemViewModel
    {
        void OnLoaded(object sender, RoutedEventArgs e);

        IDisablePrinterViewModel DisablePrinterViewModel { get; }
    }
}
