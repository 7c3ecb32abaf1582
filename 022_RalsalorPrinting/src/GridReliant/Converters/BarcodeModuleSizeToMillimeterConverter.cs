/*
 * Converts an integer barcode module size to millimetres at 0.0833 mm per unit, rounded to two
 * places. Zero and non-integer input give 0.08, and conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Ralsalor.Printing.GridReliant.Converters
{
    public class BarcodeModuleSizeToMillimeterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int moduleSize)
            {
                // For example, 3 gives 0.2499, which rounds to 0.25.
                return moduleSize == 0 ? 0.08 : Math.Round(moduleSize * 0.0833, 2);
            }

            return 0.08;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
