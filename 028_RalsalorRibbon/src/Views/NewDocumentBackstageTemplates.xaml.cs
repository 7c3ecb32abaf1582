using System.Windows;
using Ralsalor.Ribbon.ViewModels.NewDocument;

namespace Ralsalor.Ribbon.Views
{
    /// <summary>
    /// Hands the New page's Loaded event to its view model, which then starts again on its first
    /// option.
    /// </summary>
    public partial class NewDocumentBackstageTemplates
    {
        private void OnNewDocumentLoaded(object sender, RoutedEventArgs e)
        {
            ((NewDocumentBackstageViewModel)((FrameworkElement)sender).DataContext).OnLoaded(sender, e);
        }
    }
}
