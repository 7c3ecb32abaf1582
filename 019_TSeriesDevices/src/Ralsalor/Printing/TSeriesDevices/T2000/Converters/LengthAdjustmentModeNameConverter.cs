/*
 * Turns a length adjustment mode into its localized display name for WPF bindings. It returns the
 * millimeter text for Millimeter and the percentage text for every other mode.
 */
using System;
using System.Globalization;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printing.TSeriesDevices.Properties;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Converters
{
    public class LengthAdjustmentModeNameConverter : System.Windows.Data.IValueConverter
    {
        #region Constants

        /// <summary>
        /// Returned when the bound value is not a LengthAdjustmentModes, which includes null, since
        /// the is test fails for null.
        /// </summary>
        private const string UnknownText = "???";

        #endregion

        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            LengthAdjustmentModes mode;
            if (value is LengthAdjustmentModes) mode = (LengthAdjustmentModes)value;
            else return UnknownText;
            
            // Any mode other than Millimeter, including a number cast to the enum that names no
            // member, gets the percentage text.
            if (mode != LengthAdjustmentModes.Millimeter) 
            {
                return Resources.PrintDialogPrinterSettingsPrintLengthAdjustmentModePercentage;
            }
            return Resources.PrintDialogPrinterSettingsPrintLengthAdjustmentModeMillimeter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
