/*
 * Declares a contract that prints a marking document and builds lists of printer connector
 * commands for a print step or for status queries.
 */
using System.Collections.Generic;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public interface IPrintingService
    {
        PrintCommandResult PrintDocument(IMarkingDocument markingDocument, int maxBufferSize, IPrintSettings printSettings);
        IList<IPrinterConnectorCommand> BuildPrintCommands(IPrintStepStatus stepStatus, IDeviceViewModel requestPrinter);
        /// <summary>
        /// Takes no arguments, so status commands cannot vary by document, step or device.
        /// </summary>
        IList<IPrinterConnectorCommand> BuildStatusCommands();
    }
}
