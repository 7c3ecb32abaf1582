using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.Models;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// The connector commands of an MK printer: the status (9 bytes), extended status (2 bytes) and
    /// firmware queries, and the next batch of a print job.
    /// </summary>
    public class MkPrinterConnectorCommandBuilder : IMkPrinterConnectorCommandBuilder
    {
        internal const int StatusReplyLength = 9;
        internal const int ExtendedStatusReplyLength = 2;
        private const int FirmwareReplyMinLength = 10;
        private const int FirmwareReplyMaxLength = 100;

        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;

        public MkPrinterConnectorCommandBuilder(IPrinterNativeCommandsService printerNativeCommandsService)
        {
            _printerNativeCommandsService = printerNativeCommandsService;
        }

        public IPrinterConnectorCommand BuildStatusCommand()
        {
            return new PrinterConnectorCommand
            {
                Buffer = _printerNativeCommandsService.PrinterStatusQuery(),
                ReadAmount = StatusReplyLength
            };
        }

        /// <summary>
        /// Null for other step statuses. The batch is sent only while there is one left and the
        /// printer did not report printing at the last status; then the step waits.
        /// </summary>
        public IPrinterConnectorCommand BuildPrintBatchCommand(IPrintStepStatus stepStatus)
        {
            var thermoStepStatus = stepStatus as ThermoPrintStepStatus;
            if (thermoStepStatus == null)
            {
                return null;
            }

            var wasPrinting = thermoStepStatus.Status?.IsPrinting == true;
            var batchExists = IsBatchNumberExist(thermoStepStatus);
            return new PrinterConnectorCommand
            {
                NeedResult = false,
                Buffer = batchExists ? thermoStepStatus.PrintBatches.Commands[thermoStepStatus.BatchNumber] : null,
                PreAction = () => !wasPrinting && batchExists
            };
        }

        /// <summary>
        /// A status already in the cache is not asked again.
        /// </summary>
        public IPrinterConnectorCommand BuildExtendedStatusCommand(bool isInCache)
        {
            return new PrinterConnectorCommand
            {
                Buffer = _printerNativeCommandsService.PrinterExtendedStatusQuery(),
                ReadAmount = ExtendedStatusReplyLength,
                PreAction = () => !isInCache
            };
        }

        public IPrinterConnectorCommand BuildFirmwareVersionInfoCommand()
        {
            return new PrinterConnectorCommand
            {
                Buffer = _printerNativeCommandsService.PrinterFirmwareVersionQuery(),
                ReadAmount = FirmwareReplyMinLength,
                MaxReadAmount = FirmwareReplyMaxLength
            };
        }

        private static bool IsBatchNumberExist(ThermoPrintStepStatus stepStatus)
        {
            return stepStatus.BatchNumber > -1 && stepStatus.BatchNumber < stepStatus.PrintBatches.Commands.Count;
        }
    }
}
