/*
 * Backs the local-folder entry of the save-as screen: the user picks a folder (Root) and a name,
 * and the command writes the project as name.pmark into that folder. Names are stored without the
 * .pmark extension, which is added back only when saving. A missing Root falls back to the user
 * directory for both saving and browsing. Saving stops with an error dialog if the folder is not
 * writable, and a successful save publishes ProjectSavedAsEvent.
 */
using JetBrains.Annotations;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.Properties;
using Prism.Commands;
using Prism.Events;
using System;
using Ralsalor.Core.Events;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser.Save
{
    [PublicAPI]
    public class FileSaveCrawlerViewModel : FileCrawlerViewModelBase, ISaveFileBrowserViewModel
    {
        #region Fields

        private readonly ISaveDocumentService saveDocumentService;
        private readonly IEventAggregator eventAggregator;
        private readonly ILocalStorageWrapper localStorageWrapper;

        private string fileName;
        /// <summary>
        /// Removed from names set through FileName and appended when saving, so "site.pmark" is
        /// shown as "site" and saved as "site.pmark".
        /// </summary>
        private const string RalsalorFileExtension = ".pmark";

        #endregion Fields

        #region Properties

        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value != null && value.EndsWith(RalsalorFileExtension)
                    ? value.Substring(0, value.Length - RalsalorFileExtension.Length)
                    : value;

                RaisePropertyChanged(nameof(FileName));
                // The command's enabled state depends on FileName, so it is re-evaluated on each
                // change.
                SaveAsCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion Properties

        #region Methods

        public FileSaveCrawlerViewModel(ISaveDocumentService saveDocumentService, ITaskFactoryWrapper taskFactoryWrapper,
            IEventAggregator eventAggregator, ILocalStorageWrapper localStorageWrapper, IInteractionViewModel interactionViewModel)
            : base(taskFactoryWrapper, localStorageWrapper, interactionViewModel)
        {
            this.saveDocumentService = saveDocumentService;
            this.eventAggregator = eventAggregator;
            this.localStorageWrapper = localStorageWrapper;
            SaveAsCommand = new DelegateCommand(ExecuteSaveAsCommand, CanExecuteSaveAsCommand);
        }

        private void ExecuteSaveAsCommand()
        {
            var directory = Root;

            if (!localStorageWrapper.Directory.Exists(directory))
            {
                directory = localStorageWrapper.Directory.UserDirectory;
            }

            // This check runs after the fallback, so an unwritable user directory also ends here,
            // without calling the save service.
            if (!localStorageWrapper.Directory.IsWritable(directory))
            {
                ShowError(Properties.Resources.UnwritableDirectoryDialogTitle, Properties.Resources.UnwritableDirectoryDialogContent);
                return;
            }

            var path = localStorageWrapper.Path.Combine(directory, this.FileName);
            // The boolean returned by SaveAsFile decides whether the saved-as event is published;
            // on false nothing more happens.
            if (this.saveDocumentService.SaveAsFile(path + RalsalorFileExtension))
            {
                this.eventAggregator.GetEvent<ProjectSavedAsEvent>().Publish(true);
            }
        }

        private bool CanExecuteSaveAsCommand()
        {
            // Both values must be non-empty, but Root need not exist, because execution falls back
            // to the user directory.
            return !string.IsNullOrEmpty(this.FileName) && !string.IsNullOrEmpty(this.Root);
        }

        #endregion

        #region Protected methods

        protected internal override void ExecuteBrowseDirectory()
        {
            var newDirectory = Root;

            if (!localStorageWrapper.Directory.Exists(newDirectory))
            {
                newDirectory = localStorageWrapper.Directory.UserDirectory;
            }

            // Browsing is handed to the save service's command, with the start directory as its
            // argument.
            this.saveDocumentService.SaveAsCommand.Execute(newDirectory);
        }

        protected internal override CrawlerFileNodeViewModel CreateFileNode(FileSystemElementInfo fileInfo)
        {
            // The filePath argument is ignored and the node's own name is used; the setter then
            // strips .pmark.
            void ChangeFileName(string filePath) => FileName = fileInfo.Name;
            return new CrawlerFileNodeViewModel(fileInfo, ChangeFileName);
        }

        protected override void RefreshCommands()
        {
            base.RefreshCommands();
            // SaveAsCommand also depends on Root, so it is refreshed together with the base
            // class's commands.
            this.SaveAsCommand.RaiseCanExecuteChanged();
        }

        #endregion Protected methods

        #region Properties

        public DelegateCommand SaveAsCommand { get; }

        #endregion
    }
}
