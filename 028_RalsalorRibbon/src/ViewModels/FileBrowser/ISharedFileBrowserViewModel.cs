namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    /// <summary>
    /// The list of cloud files other users share with the signed-in user.
    /// </summary>
    public interface ISharedFileBrowserViewModel : ICloudBrowserViewModel<ISharedFileViewModel>, IOpenFileBrowserViewModel
    {
    }
}
