/*
 * Chooses a font size from a base size (value[0]) and a TextTypes flags value (value[1]). Text
 * flagged Superscript or Subscript is scaled by IndexedTextMultiplier, and all other text keeps
 * its size.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Common.Enums;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.ValueConverters
{
    public class FontSizeForTextInformationConverter : IMultiValueConverter
    {
        /// <summary>
        /// This field is static and shared by all instances, and it is separate from the field of
        /// the same name in FontSizeForInlineConverter.
        /// </summary>
        public static double IndexedTextMultiplier = 0.5;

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
                    return 0;
                }
            }
            else
            {
                return 0;
            }

            // HasFlag means a combined value that contains either flag also shrinks. Example: 16
            // with Subscript gives 8.
            return baselineAlignment.HasFlag(TextTypes.Superscript)
                   || baselineAlignment.HasFlag(TextTypes.Subscript)
                ? fontSize * IndexedTextMultiplier
                : fontSize;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
