/*
 * Places an element relative to its owner: the owner's margin (second binding value) is subtracted
 * from the caret margin (first binding value), side by side. ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ralsalor.Core.ValueConverters
{
    public class EditableAreaMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var caretMargin = (Thickness)values[0];
            var ownerMargin = (Thickness)values[1];
            // Example: a caret Left of 30 and an owner Left of 10 give Left 20. The other sides
            // work the same way.
            return new Thickness(caretMargin.Left - ownerMargin.Left, caretMargin.Top - ownerMargin.Top,
                caretMargin.Right - ownerMargin.Right, caretMargin.Bottom - ownerMargin.Bottom);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
