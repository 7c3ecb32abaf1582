/*
 * Chooses a font size for an inline run from its base size (value[0], a double) and its
 * BaselineAlignment (value[1]). Baseline text keeps the full size, and any other alignment is
 * scaled by IndexedTextMultiplier.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norbeza.Core.Components.Enums;
using BaselineAlignment = Norbeza.Core.Components.Enums.BaselineAlignment;
namespace Ralsalor.Core.ValueConverters
{
    public class FontSizeForInlineConverter : IMultiValueConverter
    {
        /// <summary>
        /// This field is static, so changing it affects every instance and every later conversion.
        /// The default of 0.5 halves the size.
        /// </summary>
        public static double IndexedTextMultiplier = 0.5;

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            double fontSize;
            BaselineAlignment baselineAlignment;
            // A missing or mistyped value in either slot returns 0 instead of throwing.
            if (value[0] is double)
            {
                fontSize = (double)value[0];
                if (value[1] is BaselineAlignment)
                {
                    baselineAlignment = (BaselineAlignment)value[1];
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }

            // Example: 14 with Superscript gives 7, and 14 with Baseline gives 14.
            return baselineAlignment == BaselineAlignment.Baseline
                ? fontSize
                : fontSize * IndexedTextMultiplier;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
