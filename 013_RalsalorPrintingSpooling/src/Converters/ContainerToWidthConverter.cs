/*
 * Binding converter that gives an IContainer's Width to a bound element. Any other value, null
 * included, yields 0. ConvertBack throws NotSupportedException, so the binding can only be
 * one-way.
 */
using Ralsalor.Printing.Spooling.Models;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Ralsalor.Printing.Spooling.Converters;
public class ContainerToWidthConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        IContainer container = value as IContainer;

        if (container == null)
        {
            return 0;
        }

        return container.Width;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
