/*
 * Binding converter that turns an IContainer into a Thickness with its Left and Top as the left
 * and top margins, which offsets the element from its parent's corner. A value that is not a
 * container gives a zero Thickness, and ConvertBack throws.
 */
using Ralsalor.Printing.Spooling.Models;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ralsalor.Printing.Spooling.Converters;
public class ContainerToMarginConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        IContainer container = value as IContainer;

        if (container == null)
        {
            return new Thickness();
        }

        return new Thickness(container.Left, container.Top, 0, 0);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
