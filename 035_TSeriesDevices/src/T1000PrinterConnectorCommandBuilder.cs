/*
 * Builds the T1000 system-information query and the check applied to its reply. The command bytes
 * come from the native commands service, ten bytes are read back, and the reply is accepted only
 * when it parses as a Taiwan T1000XL.
 */
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Printers.T1000.Services;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T1000.Services;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services;

/// <inheritdoc />
internal class T1000PrinterConnectorCommandBuilder : PrinterConnectorCommandBuilderBase, IT1000PrinterConnectorCommandBuilder
{
    #region Private Fields

    private readonly IPrinterNativeCommandsService printerNativeCommandsService;

    #endregion

    #region Constructors

    /// <inheritdoc />
    public T1000PrinterConnectorCommandBuilder(
        IPrinterNativeCommandsService printerNativeCommandsService)
        : base(printerNativeCommandsService)
    {
        this.printerNativeCommandsService = printerNativeCommandsService;
    }

    #endregion

    #region Overrides of PrinterConnectorCommandBuilderBase

    /// <inheritdoc />
    public override IPrinterConnectorCommand BuildSystemInformationCommand()
    {
        // Only the system-information command is overridden here; other commands come from the
        // base builder.
        return new PrinterConnectorCommand
        {
            Buffer = this.printerNativeCommandsService.SystemInformationCommand.ToArray(),
            ReadAmount = 10,
            Predicate = this.IsT1000NxPrinterCommandResponse
        };
    }

    #endregion

    #region Private Methods

    private bool IsT1000NxPrinterCommandResponse(System.Collections.Generic.IList<byte> commandResponse)
    {
        var systemInfo = this.printerNativeCommandsService.ParseSystemInformation(commandResponse);
        // Both conditions must hold: a T1000XL reporting another country code is rejected, and so
        // is another device reporting Taiwan.
        return systemInfo.CountryCode == CustomCountryCodes.Taiwan && systemInfo.DeviceCode == DeviceCode.T1000XL;
    }

    #endregion
}
