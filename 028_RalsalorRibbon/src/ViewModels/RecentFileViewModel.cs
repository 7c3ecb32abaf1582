using System;
using Prism.Commands;
using Prism.Mvvm;
using Ralsalor.Database.Core.Files;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// A recently opened project file; the open commands are set by the browser that lists it.
    /// </summary>
    public class RecentFileViewModel : BindableBase, IRecentFileViewModel
    {
        private readonly IRecentFile _file;

        public RecentFileViewModel(IRecentFile file)
        {
            _file = file;
            FileName = file.Name;
        }

        public IRecentFile File => _file;

        public string Directory => _file.Directory;

        public string FullName => _file.FullName;

        /// <summary>
        /// Written through to the recent file, so a saved list keeps the new time.
        /// </summary>
        public DateTime LastOpened
        {
            get => _file.LastOpened;
            set
            {
                _file.LastOpened = value;
                RaisePropertyChanged(nameof(LastOpened));
            }
        }

        public string FileName { get; set; }

        public DelegateCommand OpenFileCommand { get; set; }

        public DelegateCommand OpenDirectoryCommand { get; set; }

        public bool Exists()
        {
            return System.IO.File.Exists(FullName);
        }
    }
}
