using Prism.Commands;

namespace Ralsalor.Printing.Services
{
    /// <summary>
    /// The commands behind the ribbon's print and save-to-printer buttons and the print shortcut.
    /// </summary>
    public interface IPrintCommandService
    {
        DelegateCommand PrintCommand { get; }

        DelegateCommand SaveToPrinterCommand { get; }
    }
}
