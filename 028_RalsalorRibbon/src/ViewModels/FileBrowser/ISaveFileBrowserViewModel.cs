namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    /// <summary>
    /// A file browser of the save as page.
    /// </summary>
    public interface ISaveFileBrowserViewModel : IFileBrowserViewModel
    {
    }
}
