/*
 * Turns an InversionMarkerOptions value into localized display text from the project resources for
 * bound views, with a placeholder for input of any other type.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Ralsalor.NavigatorPane.Command.Args;
using Ralsalor.NavigatorPane.Properties;

namespace Ralsalor.NavigatorPane.Converters
{
    public class InversionMarkerOptionsNameConverter : IValueConverter
    {
        private const string NotFound = "???";
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null also fails this pattern match and gets the placeholder.
            if (!(value is InversionMarkerOptions inputValue))
                return NotFound;

            switch (inputValue)
            {
                case InversionMarkerOptions.ChangeAdded:
                    return Resources.InversionMarkerOptionsChangeAdded;
                // None, ChangeCurrent and any unnamed value all show the ChangeCurrent text; only
                // ChangeAdded gets its own.
                case InversionMarkerOptions.None:
                case InversionMarkerOptions.ChangeCurrent:
                default:
                    return Resources.InversionMarkerOptionsChangeCurrent;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
