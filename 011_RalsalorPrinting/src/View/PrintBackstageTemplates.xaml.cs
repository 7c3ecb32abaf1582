using System.Windows;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.View
{
    /// <summary>
    /// Hands the print page's Loaded events to its view models: the page takes the open document,
    /// and the zoom of the chosen printer family fits its preview to the preview area.
    /// </summary>
    public partial class PrintBackstageTemplates
    {
        private void OnPrintPageLoaded(object sender, RoutedEventArgs e)
        {
            ((IPrintBackstageViewModel)((FrameworkElement)sender).DataContext).OnLoaded(sender, e);
        }

        private void OnPreviewLoaded(object sender, RoutedEventArgs e)
        {
            var backstage = (IPrintRelatedBackstageViewModel)((FrameworkElement)sender).DataContext;
            backstage.PrinterBackstageViewModel?.PrintPreview?.ZoomViewModel?.OnLoaded(sender, e);
        }
    }
}
