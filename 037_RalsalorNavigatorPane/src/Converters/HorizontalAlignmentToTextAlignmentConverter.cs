/*
 * Maps a WPF HorizontalAlignment to the TextAlignment used for text layout, for use as a binding
 * converter. Left and Right carry over directly, and every other value becomes centred.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ralsalor.NavigatorPane.Converters
{
    public class HorizontalAlignmentToTextAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any input that is not a HorizontalAlignment falls back to Center rather than
            // throwing.
            if (!(value is HorizontalAlignment translationType))
                return TextAlignment.Center;

            switch (translationType)
            {
                case HorizontalAlignment.Left:
                    return TextAlignment.Left;
                case HorizontalAlignment.Right:
                    return TextAlignment.Right;
                default:
                    return TextAlignment.Center;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
