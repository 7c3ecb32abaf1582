/*
 * Provides a browser entry that lists no files. Its SelectCommand calls OpenProject with a null
 * file name, and refreshing has nothing to load.
 */
using System.Threading.Tasks;
using Prism.Commands;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.Services;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser.Open
{
    public class FileOpenBrowserDialogViewModel : FileBrowserViewModelBase, IFileBrowserDialogViewModel, IOpenFileBrowserViewModel
    {
        #region Properties

        private readonly DelegateCommand _selectCommand;

        public override string Name => Resources.FileBrowserFileDialog;
        public override bool IsSelectable => false;

        public DelegateCommand SelectCommand => _selectCommand;

        #endregion

        #region Construction

        public FileOpenBrowserDialogViewModel(IOpenProjectService openProjectService)
        {
            // The service captured here is kept only by the lambda. This class does not store it
            // in a field.
            _selectCommand = new DelegateCommand(() => openProjectService.OpenProject(null));
        }

        #endregion

        #region Functions

        public override Task RefreshAsync()
        {
            // With no list to load, the refresh returns a task that has already completed.
            return Task.CompletedTask;
        }

        #endregion
    }
}
