/*
 * Builds the connector command that identifies a T2000 by sending the native system information
 * request. It accepts a reply only when the reply parses to both the ROM country code and the
 * T2000 device code. Other commands are left to PrinterConnectorCommandBuilderBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Printers.TSeries.Responses;
using Ralsalor.Printers.TSeries.Services;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T2000.Services;
using Ralsalor.Printers.T2000.Services;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    class T2000PrinterConnectorCommandBuilder : PrinterConnectorCommandBuilderBase, IT2000PrinterConnectorCommandBuilder
    {
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;

        public T2000PrinterConnectorCommandBuilder(IPrinterNativeCommandsService printerNativeCommandsService) : base(
            printerNativeCommandsService)
        {
            _printerNativeCommandsService = printerNativeCommandsService;
        }

        /// <summary>
        /// ReadAmount is 10 for the system information reply; PredicateMethod decides whether the
        /// bytes read come from a matching printer.
        /// </summary>
        public override IPrinterConnectorCommand BuildSystemInformationCommand()
        {
            return new PrinterConnectorCommand
            {
                Buffer =  _printerNativeCommandsService.SystemInformationCommand.ToArray(),
                ReadAmount = 10,
                Predicate = PredicateMethod
            };
        }

        private bool PredicateMethod(IList<byte> buffer)
        {
            var response = _printerNativeCommandsService.ParseSystemInformation(buffer);
            // Both checks must hold: a reply with the T2000 device code but another country code
            // is rejected.
            return response.CountryCode == Constants.RomCountryCode && response.DeviceCode == DeviceCode.T2000; 
        }
    }
}
