/*
 * Builds a vertical shift margin from a font size (value[0]) and TextTypes flags (value[1]).
 * Superscript adds a bottom margin of half the size, and Subscript adds a top margin of half the
 * size. Anything else, or mistyped input, gives zero.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Ralsalor.Common.Enums;

namespace Ralsalor.Core.ValueConverters
{
    public class MarginForTextInformationConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            double fontSize;
            TextTypes baselineAlignment;
            if (value[0] is double)
            {
                fontSize = (double)value[0];
                if (value[1] is TextTypes)
                {
                    baselineAlignment = (TextTypes)value[1];
                }
                else
                {
                    return new Thickness(0);
                }
            }
            else
            {
                return new Thickness(0);
            }

            // Superscript is tested first, so a value carrying both flags gets the bottom margin.
            // Example: size 10 gives (0,0,0,5).
            if (baselineAlignment.HasFlag(TextTypes.Superscript))
            {
                return new Thickness(0, 0, 0, fontSize * 0.5);
            }
            if (baselineAlignment.HasFlag(TextTypes.Subscript))
            {
                return new Thickness(0, fontSize * 0.5, 0, 0);
            }
            return new Thickness(0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
