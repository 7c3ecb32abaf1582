/*
 * Turns a text or line view model into a top-left positioning margin; the right and bottom sides
 * are always 0. Any other value gives a zero Thickness.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Ralsalor.Core.ViewModels;
namespace Ralsalor.Core.ValueConverters
{
    public class TextInformationToMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ITextInformationViewModel textInformation)
            {
                // The two ScriptOffset terms cancel, leaving DiacriticsOffset plus half of
                // FontExternalLeading.
                var symbolTopOffset = textInformation.ScriptOffset + textInformation.DiacriticsOffset - textInformation.ScriptOffset + textInformation.FontExternalLeading / 2;

                // Y is negated. Example: Y 20, DiacriticsOffset 3 and leading 4 give a top of -20
                // + 5 = -15.
                return new Thickness(textInformation.X, -textInformation.Y+symbolTopOffset, 0, 0);
            }

            if (value is ITextLineInformationViewModel lineInformation)
            {
                return new Thickness(lineInformation.X, lineInformation.Y, 0, 0);
            }

            return default(Thickness);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
