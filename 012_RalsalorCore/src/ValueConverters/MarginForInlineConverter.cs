/*
 * Produces a margin that shifts an inline run vertically from its base font size (value[0]) and
 * its BaselineAlignment (value[1]). Baseline text gets no margin. Superscript gets a bottom margin
 * and every other alignment gets a top margin, each half the font size.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norbeza.Core.Components.Enums;
using BaselineAlignment = Norbeza.Core.Components.Enums.BaselineAlignment;
namespace Ralsalor.Core.ValueConverters
{
    public class MarginForInlineConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            double fontSize;
            BaselineAlignment baselineAlignment;
            if (value[0] is double)
            {
                fontSize = (double)value[0];
                if (value[1] is BaselineAlignment)
                {
                    baselineAlignment = (BaselineAlignment)value[1];
                    // Zero margin is returned for Baseline text and for mistyped inputs, so only a
                    // shifted run reaches the final expression.
                    if (baselineAlignment == BaselineAlignment.Baseline)
                    {
                        return new Thickness(0);
                    }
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

            // Example: font 12 with Superscript gives Thickness(0,0,0,6), and with Subscript gives
            // (0,6,0,0). Any value that is not Superscript takes the top-margin branch.
            return baselineAlignment == BaselineAlignment.Superscript
            ? new Thickness(0, 0, 0, fontSize * 0.5)
            : new Thickness(0, fontSize * 0.5, 0, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
