/*
 * Turns a raw status reply and an error code into the read-only status shown to the user. The
 * constructor copies the printing state, ribbon validity and remaining amount from the status. It
 * builds a localized ribbon label from the colour and length flags, and looks up a localized
 * message for the error code in a static table. The error flag depends on the code alone.
 */
using System.Collections.Generic;
using System.Globalization;
using Ralsalor.Core.Printing;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Responses;
using PrinterResources = Ralsalor.Printing.TSeriesDevices.Properties.Resources;

namespace Ralsalor.Printing.TSeriesDevices.Model
{
    public class RalsalorDeviceStatus : IPrinterStatus
    {
        /// <summary>
        /// Joins the colour word and the length word with one space, so a black long ribbon gives
        /// the two resource strings separated by a space.
        /// </summary>
        private const string ribbonTip = "{0} {1}";
        private readonly bool isPrinting;
        private readonly bool isError;    
        private readonly bool isRibbonValid;
        private readonly string ribbonName;
        private readonly int ribbonAmountInPercentages;
        private readonly string errorMessage;

        public RalsalorDeviceStatus(StatusInformation status, ErrorCode errorCode)
        {
            // Only the executing-print-task state counts as printing; every other state, standby
            // included, gives false.
            isPrinting = status.PrinterState == TSeriesPrinterState.PrinterIsExecutingPrintingTask;
            isRibbonValid = status.IsEffective;
            ribbonAmountInPercentages = status.Amount;
            ribbonName = CalculateRibbonTip(status.IsBlack, status.IsLong);
            // An error code missing from the table throws KeyNotFoundException here, so each new
            // code needs an entry. The table is static and filled before any instance is built, so
            // its place below the constructor does no harm.
            errorMessage = deviceStatuses[errorCode];
            isError = errorCode != ErrorCode.NoError;
        }

        private static string CalculateRibbonTip(bool isBlack, bool isLong)
        {
            // CurrentCulture governs only the formatting; the words themselves come from the
            // resources.
            return string.Format(CultureInfo.CurrentCulture, ribbonTip, isBlack ? PrinterResources.BlackRibbon : PrinterResources.WhiteRibbon, isLong ? PrinterResources.LongRibbon : PrinterResources.ShortRibbon);
        }

        public bool IsPrinting { get { return isPrinting; } }
        public bool IsError { get { return isError; } }
        public bool IsRibbonValid { get { return isRibbonValid; } }
        public string RibbonName { get { return ribbonName; } }
        public int RibbonAmountInPercentages { get { return ribbonAmountInPercentages; } }
        public string ErrorMessage { get { return errorMessage; } }

        /// <summary>
        /// Maps each error code to its localized message. NoError also has a message, which becomes
        /// ErrorMessage even though IsError is then false.
        /// </summary>
        private static readonly IDictionary<ErrorCode, string> deviceStatuses = new Dictionary<ErrorCode, string>()
        {
            {ErrorCode.NoError, PrinterResources.ErrorNone},
            {ErrorCode.HeadHomeSensorError, PrinterResources.ErrorHeadHomeSensorError},
            {ErrorCode.HeadMovementError, PrinterResources.ErrorHeadMovementError},
            {ErrorCode.CutterMovementErrors, PrinterResources.ErrorCutterMovementErrors},

            {ErrorCode.PrintingMediaNotSet, PrinterResources.ErrorPrintingMediaNotSet},
            {ErrorCode.PrintingMediaEnd, PrinterResources.ErrorPrintingMediaEnd},
            {ErrorCode.CanNotDetectTheTip, PrinterResources.ErrorCanNotDetectTheTip},

            {ErrorCode.RibbonNotSet, PrinterResources.ErrorRibbonNotSet},
            {ErrorCode.RibbonEnd, PrinterResources.ErrorRibbonEnd},
            {ErrorCode.MediaJum, PrinterResources.ErrorMediaJum},
            {ErrorCode.CoverOpen, PrinterResources.ErrorCoverOpen},

            {ErrorCode.RibbonEndSecond, PrinterResources.ErrorRibbonEndSecond},

            {ErrorCode.FeederError, PrinterResources.ErrorFeederError },

            {ErrorCode.BatteryLevelError, PrinterResources.ErrorBatteryLevelError },

            {ErrorCode.WarmerTemperatureRiseError, PrinterResources.ErrorWarmerTemperatureRiseError },
            {ErrorCode.WarmerAbnormalTemperatureError, PrinterResources.ErrorWarmerAbnormalTemperatureError },

            {ErrorCode.InspectionOfSizeSwitchingLever, PrinterResources.ErrorInspectionOfSizeSwitchingLever },

        };
    }
}
