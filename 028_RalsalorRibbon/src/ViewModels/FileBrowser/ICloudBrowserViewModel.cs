/*
 * Cloud file browser that lists items of type T, which must derive from ICloudFileViewModelBase.
 * It adds enabled, forbidden, connection-error and logged-in flags and an authentication view
 * model.
 */
using Ralsalor.Core;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public interface ICloudBrowserViewModel<T> : IFileListBrowserViewModel<T>,
        IFileBrowserViewModel
        where T : ICloudFileViewModelBase
    {
        bool IsEnabled { get; }

        bool IsForbidden { get; }
        bool IsConnectionError { get; }

        bool IsUserLogged { get; }

        IAuthenticationViewModel Authentication { get; }
    }
}
