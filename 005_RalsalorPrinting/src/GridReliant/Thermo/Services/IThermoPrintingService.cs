/*
 * Declares the thermo printing entry points: getting printer settings for a marking document,
 * printing it within a maximum buffer size, producing status-query bytes, and building connector
 * commands for a print step.
 */
using System.Collections.Generic;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public interface IThermoPrintingService
    {
        IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize);
        PrintCommandResult PrintDocument(IMarkingDocument markingDocument, int maxBufferSize, IPrintSettings printSettings, DeviceOptions options);
        byte[] PrinterStatusQuery();
        IList<IPrinterConnectorCommand> BuildCommands(IPrintStepStatus stepStatus);
    }
}
