/*
 * Immutable status snapshot produced by ParseStatusInformation, which
 * PrinterNativeCommandsServiceBase leaves abstract, so how the four flags, the amount, the state
 * and the version are decoded depends on the derived service. The constructor parameter state is
 * stored as PrinterState.
 */
using Ralsalor.Printers.TSeries.Enums;

namespace Ralsalor.Printers.TSeries.Responses
{
    public class StatusInformation
    {
        public StatusInformation(bool isEffective, bool isBlack, bool isLong, bool isNormal, int amount, TSeriesPrinterState state, PrinterVersion printerVersion)
        {
            this.IsEffective = isEffective;
            this.IsBlack = isBlack;
            this.IsLong = isLong;
            this.IsNormal = isNormal;
            this.Amount = amount;
            this.PrinterState = state;
            this.PrinterVersion = printerVersion;
        }

        public bool IsEffective { get; }

        public bool IsBlack { get; }

        public bool IsLong { get; }

        public bool IsNormal { get; }

        public int Amount { get; }

        public TSeriesPrinterState PrinterState { get; }

        public PrinterVersion PrinterVersion { get; }
    }
}
