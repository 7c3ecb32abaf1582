/*
 * Binds the T2000-specific commands service, connector command builder, print bundle builder and
 * printer settings view model factory into the shared T-series printing service. It adds no
 * behavior of its own, and every constructor argument is passed to TSeriesPrintingServiceBase
 * unchanged.
 */
using System;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printers.T2000.Services;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T2000.ViewModel;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    class T2000PrintingService : TSeriesPrintingServiceBase, IT2000PrintingService
    {
        public T2000PrintingService(IPrinterNativeCommandsService printerNativeCommandsService, IT2000PrintingCommandsService printingCommandsService, 
            ISerializer serializer, IT2000PrinterConnectorCommandBuilder printerConnectorCommandBuilder, IT2000PrintBundleBuilder printBundleBuilder,
            IMediaRepository mediaRepository, Func<IT2000PrintDialogPrinterSettingsViewModel> t2000PrintDialogPrinterSettingsViewModelFactory) : base(
            printerNativeCommandsService, printingCommandsService, serializer, printerConnectorCommandBuilder, printBundleBuilder, mediaRepository,
            t2000PrintDialogPrinterSettingsViewModelFactory)
        {
        }
    }
}
