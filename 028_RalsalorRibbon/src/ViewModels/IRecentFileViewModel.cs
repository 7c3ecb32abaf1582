/*
 * Recent-file entry wrapping an IRecentFile. It adds a directory, a full name, a last-opened time,
 * settable open-file and open-directory commands, and a bool Exists check.
 */
using System;
using Ralsalor.Database.Core.Files;
using Ralsalor.Ribbon.ViewModels.FileBrowser;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IRecentFileViewModel : IFileViewModel
    {
        IRecentFile File { get; }
        string Directory { get; }
        string FullName { get; }
        DateTime LastOpened { get; set; }
        DelegateCommand OpenFileCommand { get; set; }
        DelegateCommand OpenDirectoryCommand { get; set; }
        bool Exists();
    }
}
