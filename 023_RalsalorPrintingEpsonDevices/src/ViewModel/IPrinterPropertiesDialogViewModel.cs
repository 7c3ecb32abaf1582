/*
 * Defines a modal dialog view model that exposes hot-folder selection and apply commands plus the
 * current hot-folder path.
 */
using Ralsalor.Core.Interaction;
using Prism.Commands;

namespace Ralsalor.Printing.EpsonDevices.ViewModel
{
    public interface IPrinterPropertiesDialogViewModel : IModalDialogViewModel
    {
        DelegateCommand SelectHotFolderCommand { get; }

        DelegateCommand ApplyCommand { get; }

        string CurrentHotFolder { get; set; }
    }
}
