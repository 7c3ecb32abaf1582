/*
 * Printer backup and restore view model. It has an enabled flag, a printer list, backup and
 * restore commands, progress, an error message, a busy flag and OnLoaded.
 */
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IBackupPrinterViewModel
    {
        bool IsEnabled { get; }

        Core.ViewModels.IPrintersListViewModel PrintersListViewModel { get; }

        DelegateCommand BackupCommand { get; }
        DelegateCommand RestoreCommand { get; }

        double ProgressValue { get; set; }
        string ErrorMessage { get; set; }
        bool IsBusy { get; set; }

        void OnLoaded();

    }
}
