using System;
using System.Windows;
using System.Windows.Data;

namespace Ralsalor.NavigatorPane.Converters
{
    /// <summary>
    /// Специальный биндинг свойства Scale textblock'а, который использует диаметр объекта как значение для биндинга.
    /// Позволяет избегать округления при текстах в буквой "I" при микро масштабах.
    /// </summary>
    public class ReservedFontWidthToTextBlockScaleXConverter : IValueConverter
    {
        /// <summary>
        /// Constant added to the source value in the denominator; with 3.0 the factor is 0.25 at
        /// 1.0 and 0.9 at 27.0.
        /// </summary>
        const double fontWidthFactorForValidiy = 3.0;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double sourceValue;
            if (value is double)
            {
                sourceValue = (double)value;
            }
            else
            {
                // Any non-double input, including null, leaves the text unscaled.
                return 1.0;
            }

            // Result lies in [0, 1) for non-negative input and approaches 1 as the value grows,
            // e.g. 9.0 gives 0.75.
            return sourceValue / (sourceValue + fontWidthFactorForValidiy);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
