/*
 * Represents a drive as a node in the crawler tree, and uses the drive's name as both its Name and
 * its FullName.
 */
using System;
using Prism.Commands;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public class CrawlerDriveNodeViewModel : ICrawlerNodeViewModel
    {
        public CrawlerDriveNodeViewModel(FileSystemElementInfo info, Action<string> openAction)
        {
            Name = info.Name;
            FullName = info.Name;
            // The lambda reads FullName when the command runs, not at construction, so a later
            // change to FullName changes the path passed to the open action.
            Command = new DelegateCommand(() => openAction.Invoke(FullName));
        }

        public string Name { get; set; }
        public string FullName { get; set; }
        public DelegateCommand Command { get; set; }
    }
}
