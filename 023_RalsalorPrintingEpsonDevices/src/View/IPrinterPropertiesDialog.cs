using Ralsalor.Core.Interaction;

namespace Ralsalor.Printing.EpsonDevices.View
{
    /// <summary>
    /// The modal dialog that sets the Epson hot folder.
    /// </summary>
    public interface IPrinterPropertiesDialog : IModalDialogView
    {
    }
}
