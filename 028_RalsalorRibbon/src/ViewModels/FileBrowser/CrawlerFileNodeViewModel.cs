/*
 * Represents a file in the crawler tree with its name, parent directory, full path and last write
 * time, plus a command that passes the full path to the caller's action.
 */
using System;
using Prism.Commands;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public class CrawlerFileNodeViewModel : ICrawlerNodeViewModel
    {
        public CrawlerFileNodeViewModel(FileSystemElementInfo info, Action<string> action)
        {
            Name = info.Name;
            Directory = info.Parent;
            FullName = info.FullName;
            // LastWriteTime is nullable; when it has no value, ModificationDate stays null.
            if (info.LastWriteTime != null) ModificationDate = info.LastWriteTime.Value;
            Command = new DelegateCommand(() => action.Invoke(FullName));
        }

        public string Name { get; set; }
        public string Directory { get; set; }
        public string FullName { get; set; }
        public DateTime? ModificationDate { get; set; }
        public DelegateCommand Command { get; set; }
    }
}
