/*
 * Spooling printer processor for the Epson printing service: it claims only devices whose DeviceId
 * is PrintersCodes.Epson and starts each print task with a new SpoolerPrintStepStatus on its
 * response.
 */
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.ErrorReporter;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.Services;
using System;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public class EpsonPrinterProcessor : SpoolingPrinterProcessor<IEpsonPrintingService>
    {
        public EpsonPrinterProcessor(IEpsonPrintingService printingService, IErrorProcessor errorProcessor, _AppDomain appDomain)
            : base(printingService, errorProcessor, appDomain)
        {
        }

        public override bool IsSupported(IDeviceViewModel deviceViewModel)
        {
            return deviceViewModel.DeviceId == PrintersCodes.Epson;
        }

        public override void InitPrint(IPrintDocumentTask task)
        {
            task.Response.Status = new SpoolerPrintStepStatus();
        }
    }
}
