using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ralsalor.Printing.MkSeriesDevices.Converters
{
    /// <summary>Icon Size To Margin Converter</summary>
    /// <seealso cref="IValueConverter" />
    public class IconSizeToMarginConverter : IValueConverter
    {
        /// <summary>Converts a value.</summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns <see langword="null" />, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a boxed int, including null or a double, falls through to the
            // small margin. Exactly 24 also gives the small margin.
            if (value is int size && size > 24)
            {
                // Returns a boxed int, not a Thickness; the binding target must accept or convert
                // a number.
                return 10;
            }
            
            // Example: icon size 16 gives 5, size 32 gives 10.
            return 5;
        }

        /// <summary>Converts a value.</summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns <see langword="null" />, the valid null value is used.</returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a TwoWay binding that pushes a value back throws.
            throw new NotImplementedException();
        }
    }
}
