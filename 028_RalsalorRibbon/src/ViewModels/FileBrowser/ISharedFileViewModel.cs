/*
 * Cloud file entry that adds a read-only flag and the owner's email address.
 */
namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public interface ISharedFileViewModel : ICloudFileViewModelBase, IFileViewModel
    {
        bool IsReadonly { get; set; }
        string OwnerEmail { get; set; }
    }
}
