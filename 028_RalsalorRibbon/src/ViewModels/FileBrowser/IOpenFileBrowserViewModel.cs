namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    /// <summary>
    /// A file browser of the open page.
    /// </summary>
    public interface IOpenFileBrowserViewModel : IFileBrowserViewModel
    {
    }
}
