/*
 * Choices for a print job: first only, copies, sorting mode, reverse order, print ranges and
 * printer settings.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.Printing
{
    public interface IPrintSettings
    {
        bool FirstOnly { get; }
        int Copies { get; }
        SortingMode SortingMode { get; }
        bool ReverseOrder { get; }
        IList<IPrintRange> Range { get; }
        IPrintDialogPrinterSettings PrinterSettings { get; set; }
    }
}
