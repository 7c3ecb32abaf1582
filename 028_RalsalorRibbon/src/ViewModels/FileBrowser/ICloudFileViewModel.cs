/*
 * Extends the cloud file base with access, ownership, sharing and modified-time values. It also
 * adds share and delete commands.
 */
using System;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public interface ICloudFileViewModel : ICloudFileViewModelBase, IFileViewModel
    {
        int Access { get; set; }
        bool IsOwned { get; set; }
        bool IsShared { get; set; }
        DateTime Modified { get; set; }

        DelegateCommand ShareFileCommand { get; }
        DelegateCommand DeleteFileCommand { get; }
    }
}
