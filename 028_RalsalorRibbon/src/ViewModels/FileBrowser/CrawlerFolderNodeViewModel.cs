/*
 * Represents a folder in the crawler tree with its name, parent and full path. Its command passes
 * FullName, read when the command runs rather than at construction, to the open action.
 */
using System;
using Prism.Commands;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public class CrawlerFolderNodeViewModel : ICrawlerNodeViewModel
    {
        public CrawlerFolderNodeViewModel(FileSystemElementInfo info, Action<string> openAction)
        {
            Name = info.Name;
            Directory = info.Parent;
            FullName = info.FullName;
            Command = new DelegateCommand(() => openAction.Invoke(FullName));
        }

        public string Name { get; set; }
        public string Directory { get; set; }
        public string FullName { get; set; }
        public DelegateCommand Command { get; set; }
    }
}
