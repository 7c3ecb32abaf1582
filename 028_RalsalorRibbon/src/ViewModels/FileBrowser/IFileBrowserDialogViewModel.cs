namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    /// <summary>
    /// An entry that only opens the system file dialog; it has no list of its own.
    /// </summary>
    public interface IFileBrowserDialogViewModel : IFileBrowserViewModel
    {
    }
}
