/*
 * Shows the recently opened project files, most recent first, and opens either a file or its
 * folder. RefreshAsync clears the list, then loads the recent files through the task factory
 * wrapper and wraps each one in a RecentFileViewModel. It attaches open and open-folder commands
 * to each item before adding the items to the list. Opening a file first stamps its LastOpened
 * time, then calls the open project service. If the file no longer exists, a warning is shown
 * instead, the entry is removed and the remaining list is saved back to settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Wrappers;
using Ralsalor.Database.Core.Files;
using Ralsalor.Database.Core.Services;
using Ralsalor.Ribbon.Properties;
using Prism.Commands;
using System.Threading.Tasks;
using Ralsalor.Ribbon.Services;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser.Open
{
    [CLSCompliant(false)]
    public class RecentOpenFileBrowserViewModel : FileListBrowserViewModel<IRecentFileViewModel>, IRecentFileBrowserViewModel
    {
        #region Properties

        private readonly IRecentFilesSettingsManager _recentFilesSettingsManager;
        private readonly IOpenProjectService _openProjectService;
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;

        public override string Name => Resources.FileBrowserRecentFiles;

        #endregion

        #region Construction

        public RecentOpenFileBrowserViewModel(IRecentFilesSettingsManager recentFilesSettingsManager,
            IOpenProjectService openProjectService, IInteractionViewModel interactionViewModel,
            ITaskFactoryWrapper taskFactoryWrapper)
        {
            _recentFilesSettingsManager = recentFilesSettingsManager;
            _openProjectService = openProjectService;
            _interactionViewModel = interactionViewModel;
            _taskFactoryWrapper = taskFactoryWrapper;

            // The sort is set once on the view, so items added later by RefreshAsync appear newest
            // first without the underlying list being sorted.
            FilesCollectionView.SortDescriptions.Add(new SortDescription(nameof(IRecentFileViewModel.LastOpened), ListSortDirection.Descending));
        }

        #endregion

        #region Functions

        private void CreateCommands(RecentFileViewModel f)
        {
            // Both commands capture this particular item, so each row acts on its own file and
            // directory.
            f.OpenFileCommand = new DelegateCommand(() => OnOpenFile(f));
            f.OpenDirectoryCommand = new DelegateCommand(() => _openProjectService.OpenDirectory(f.Directory));
        }

        private void OnOpenFile(IRecentFileViewModel file)
        {
            if (!file.Exists())
            {
                var notification = new CancelableConfirmation
                {
                    Buttons = MessageBoxButton.OK,
                    Content = Resources.MissingFileContent,
                    Icon = MessageBoxImage.Warning,
                    Title = Resources.MissingFileTitle
                };
                _interactionViewModel.ShowConfirmationDialog(notification);

                // The entry is removed before saving, so the saved settings drop the missing file
                // and keep every other entry.
                FilesCollection.Remove(file);
                _recentFilesSettingsManager.Save(FilesCollection.Select(f => f.File));
                return;
            }

            // The timestamp is set before opening, which gives the entry its new sort position.
            file.LastOpened = DateTime.Now;
            _openProjectService.OpenProject(file.FullName);
        }

        public override async Task RefreshAsync()
        {
            IsBusy = true;
            // The list is cleared first so that calling refresh again does not duplicate entries.
            FilesCollection.Clear();

            // Reading the settings and creating the view models happen inside the wrapper's task.
            // Attaching commands and changing the collection happen after the await.
            var task = _taskFactoryWrapper.CreateTaskWithReturnValue(() =>
            {
                return _recentFilesSettingsManager.GetRecentFiles()
                    .Select(v => new RecentFileViewModel(v))
                    .ToList();
            });

            var files = await task;

            files.ForEach(CreateCommands);
            FilesCollection.AddRange(files);
            
            IsBusy = false;
        }

        #endregion
    }
}
