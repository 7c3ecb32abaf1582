/*
 * Declares the MK series printing operations: preparing print dialog settings, turning a marking
 * document into print commands, querying and parsing printer status, and building connector
 * commands for one print step.
 */
using System.Collections.Generic;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.MkSeriesDevices.Responses;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IPrintingService
    {
        IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize);
        PrintCommandResult PrintDocument(IMarkingDocument markingDocument, int maxBufferSize, IPrintSettings printSettings, DeviceOptions options);
        byte[] PrinterStatusQuery();
        PrinterStatus ParsePrinterStatusResponse(byte[] response);
        IList<IPrinterConnectorCommand> BuildCommands(IPrintStepStatus stepStatus);
    }
}
