/*
 * Stands for the file-dialog entry among the save-as browsers. It holds no files, cannot be
 * selected, refreshes nothing, and forwards selection to the save service's SaveAsCommand.
 */
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.Properties;
using Prism.Commands;
using System.Threading.Tasks;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser.Save
{
    public class FileSaveBrowserDialogViewModel : IFileBrowserDialogViewModel, ISaveFileBrowserViewModel
    {
        public string Name => Properties.Resources.FileBrowserFileDialog;
        public bool IsBusy { get; set; }
        public bool IsSelectable => false;
        public bool IsActive { get; set; }
        public Task RefreshAsync() => Task.CompletedTask;

        public DelegateCommand<string> SelectCommand { get; }

        public FileSaveBrowserDialogViewModel(ISaveDocumentService saveDocumentService)
        {
            // This is the service's own command instance, so executing it here runs the service's
            // save-as.
            this.SelectCommand = saveDocumentService.SaveAsCommand;
        }
    }
}
