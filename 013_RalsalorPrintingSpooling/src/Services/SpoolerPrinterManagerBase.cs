using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.Spooling.Services
{
    /// <summary>
    /// Device manager of a spooler printer. Its printers are Windows print queues, listed by the
    /// printing service and printed by the spooling processor, so the manager searches no devices
    /// and drives no print steps; it only answers for its documents and their dialog settings.
    /// </summary>
    public abstract class SpoolerPrinterManagerBase : IDeviceManager
    {
        public int MaxCopiesLimit => 999;

        public abstract bool IsSupported(IMarkingDocument document);

        public abstract IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize);

        /// <summary>
        /// Print queues are not part of the installed printers list.
        /// </summary>
        public IList<IPrinterInfo> GetPrintersInfo()
        {
            return new List<IPrinterInfo>();
        }

        /// <summary>
        /// Nothing to search: the result holds no device and removes none.
        /// </summary>
        public IFindDevicesResult FindDevices()
        {
            return new FindDevicesResult
            {
                Tasks = new List<Task<IDeviceDetails>>(),
                UniqueIdsToRemove = new List<int>()
            };
        }

        /// <summary>
        /// No connector belongs to a print queue.
        /// </summary>
        public bool IsSupported(IPrinterConnector connector)
        {
            return false;
        }

        public Task<IPrinterStatus> GetPrinterStatus(IPrinterConnector connector)
        {
            throw new NotSupportedException();
        }

        public IPrintStepStatus InitPrint(IMarkingDocument markingDocument, IPrintSettings printSettings, int maxBufferSize, DeviceOptions options)
        {
            throw new NotSupportedException();
        }

        public Task<IPrintStepStatus> DoPrint(IPrinterConnector printerConnector, IPrintStepStatus prevStatus, IDeviceViewModel requestPrinter)
        {
            throw new NotSupportedException();
        }

        public IDeviceViewModel CreateDeviceViewModel(IDeviceDetails deviceDetails)
        {
            throw new NotSupportedException();
        }

        public int GetMaxBufferSize(IPrinterConnector connector, int deviceCode)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }
    }
}
