/*
 * Adds an id, an owner and an open command to a file view model.
 */
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public interface ICloudFileViewModelBase : IFileViewModel
    {
        string Id { get; set; }
        string Owner { get; set; }

        DelegateCommand OpenFileCommand { get; }
    }
}
