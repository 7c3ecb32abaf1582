namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    /// <summary>
    /// The list of recently opened project files.
    /// </summary>
    public interface IRecentFileBrowserViewModel : IFileListBrowserViewModel<IRecentFileViewModel>, IOpenFileBrowserViewModel
    {
    }
}
