/*
 * Turns a marking document into a FalconPrintCommandResult using a maximum buffer size and print
 * settings. It also supplies the status query bytes and builds connector commands for a print
 * step.
 */
using System.Collections.Generic;

using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.EngravingDevices.Model;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public interface IFalconPrintingService
    {
        FalconPrintCommandResult PrintDocument(IMarkingDocument markingDocument, int maxBufferSize, IPrintSettings printSettings);

        byte[] PrinterStatusQuery();

        IList<IPrinterConnectorCommand> BuildCommands(IPrintStepStatus stepStatus);
    }
}
