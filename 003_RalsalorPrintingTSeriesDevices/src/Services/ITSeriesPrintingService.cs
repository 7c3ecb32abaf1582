/*
 * Contract for printing a marking document within a given maximum buffer size, building print and
 * status commands, and giving print dialog settings for a document.
 */
using System.Collections.Generic;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public interface ITSeriesPrintingService
    {
        /// <summary>
        /// The caller passes in the buffer limit.
        /// </summary>
        PrintCommandResult PrintDocument(IMarkingDocument markingDocument, int maxBufferSize, IPrintSettings printSettings);

        IList<IPrinterConnectorCommand> BuildPrintCommands(IPrintStepStatus stepStatus, IDeviceViewModel requestPrinter);

        IList<IPrinterConnectorCommand> BuildStatusCommands();

        IPrintDialogPrinterSettings PrinterSettings(
            bool print, IMarkingDocument markingDocument, decimal autoSize);
    }
}
