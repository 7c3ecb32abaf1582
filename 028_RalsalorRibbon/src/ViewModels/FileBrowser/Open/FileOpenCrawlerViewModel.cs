/*
 * Lets the user open projects from a crawled local directory tree. The base class does the
 * crawling, and this class decides what a file node and the browse action do. Each file node gets
 * OnOpenFile, which passes the node's file name to the open project service. Browsing opens the
 * crawler root through the same service and falls back to the user directory if the root does not
 * exist.
 */
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.Services;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser.Open
{
    public class FileOpenCrawlerViewModel : FileCrawlerViewModelBase, IOpenFileBrowserViewModel
    {
        #region Properties

        private readonly IOpenProjectService _openProjectService;
        private readonly ILocalStorageWrapper _localStorageWrapper;

        #endregion

        #region Construction

        public FileOpenCrawlerViewModel(IOpenProjectService openProjectService, ITaskFactoryWrapper taskFactoryWrapper,
            ILocalStorageWrapper localStorageWrapper, IInteractionViewModel interactionViewModel)
            : base(taskFactoryWrapper, localStorageWrapper, interactionViewModel)
        {
            _openProjectService = openProjectService;
            _localStorageWrapper = localStorageWrapper;
        }

        #endregion

        #region Functions

        protected internal override void ExecuteBrowseDirectory()
        {
            var root = Root;

            // For example, if Root names a folder that has since been deleted, the user directory
            // is opened instead.
            if (!_localStorageWrapper.Directory.Exists(root))
            {
                root = _localStorageWrapper.Directory.UserDirectory;
            }

            _openProjectService.OpenDirectory(root);
        }

        protected internal override CrawlerFileNodeViewModel CreateFileNode(FileSystemElementInfo info)
        {
            return new CrawlerFileNodeViewModel(info, OnOpenFile);
        }

        private void OnOpenFile(string fileName)
        {
            _openProjectService.OpenProject(fileName);
        }

        #endregion
    }
}
