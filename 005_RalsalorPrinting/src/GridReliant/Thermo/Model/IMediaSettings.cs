/*
 * Read-only contract for print media: height, margin, two scale factors, a negative flag and the
 * printer-dialog settings they go with.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.GridReliant.Thermo.Model
{
    public interface IMediaSettings
    {
        int Height { get; }

        Margin Margin { get; }

        decimal ScaleLength { get; }

        decimal ScaleHeight { get; }

        bool IsNegative { get; }

        IPrintDialogPrinterSettings PrinterSettings { get; }
    }
}
