/*
 * Central device service. It lists printer info, starts a device search, reads status through a
 * connector, and checks support for connectors and documents. Printing runs in steps: InitPrint
 * builds the first step status from the document, print settings, buffer size and options. Each
 * DoPrint call then takes the previous status and returns a new one. GetMaxBufferSize returns a
 * buffer size for a connector and device code.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ralsalor.Core.Services
{
    public interface IDeviceManager : IDisposable
    {
        int MaxCopiesLimit { get; }

        IList<IPrinterInfo> GetPrintersInfo();

        IFindDevicesResult FindDevices();

        Task<IPrinterStatus> GetPrinterStatus(IPrinterConnector connector);

        bool IsSupported(IPrinterConnector connector);

        bool IsSupported(IMarkingDocument document);

        IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize);

        IPrintStepStatus InitPrint(IMarkingDocument markingDocument, IPrintSettings printSettings, int maxBufferSize, DeviceOptions options);

        Task<IPrintStepStatus> DoPrint(IPrinterConnector printerConnector, IPrintStepStatus prevStatus, IDeviceViewModel requestPrinter);

        IDeviceViewModel CreateDeviceViewModel(IDeviceDetails deviceDetails);

        int GetMaxBufferSize(IPrinterConnector connector, int deviceCode);
    }
}
