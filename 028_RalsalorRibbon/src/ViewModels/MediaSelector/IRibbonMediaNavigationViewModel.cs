/*
 * Navigation level in the media selector, with a title and a go-back flag.
 */
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Ribbon.ViewModels.MediaSelector
{
    public interface IRibbonMediaNavigationViewModel
    {
        string Title { get; }
        bool CanGoBack { get; }
    }
}
