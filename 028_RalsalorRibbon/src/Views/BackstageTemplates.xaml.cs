using System.Windows;
using Ralsalor.Ribbon.ViewModels;

namespace Ralsalor.Ribbon.Views
{
    /// <summary>
    /// Hands the Loaded events of the open, save as and advanced pages to their view models, which
    /// then select and refresh a browser or fill the printer lists.
    /// </summary>
    public partial class BackstageTemplates
    {
        private void OnOpenFileLoaded(object sender, RoutedEventArgs e)
        {
            ((IOpenFileBackstageViewModel)((FrameworkElement)sender).DataContext).OnLoaded(sender, e);
        }

        private void OnSaveAsFileLoaded(object sender, RoutedEventArgs e)
        {
            ((ISaveAsFileBackstageViewModel)((FrameworkElement)sender).DataContext).OnLoaded(sender, e);
        }

        private void OnAdvancedLoaded(object sender, RoutedEventArgs e)
        {
            ((IAdvancedBackstageViewModel)((FrameworkElement)sender).DataContext).OnLoaded(sender, e);
        }
    }
}
