using System;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printers.T1000.Services;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T1000.Services;
using Ralsalor.Printing.TSeriesDevices.T1000.ViewModel;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services;

/// <inheritdoc />
internal class T1000PrintingService : TSeriesPrintingServiceBase, IT1000PrintingService
{
    #region Constructors

    /// <inheritdoc />
    public T1000PrintingService(
       IPrinterNativeCommandsService printerNativeCommandsService,
       IT1000PrintingCommandsService ralsalorT100PrintingCommandsService,
       ISerializer serializer,
       IT1000PrinterConnectorCommandBuilder ralsalorT1000PrinterConnectorCommandBuilder,
       IT1000PrintBundleBuilder ralsalorT1000PrintBundleBuilder,
       IMediaRepository mediaRepository,
       Func<IT1000PrintDialogPrinterSettingsViewModel> printSettingsViewModel)
       : base(printerNativeCommandsService,
           ralsalorT100PrintingCommandsService,
           serializer,
           ralsalorT1000PrinterConnectorCommandBuilder,
           ralsalorT1000PrintBundleBuilder,
           mediaRepository, printSettingsViewModel)
    {
    }

    #endregion
}
