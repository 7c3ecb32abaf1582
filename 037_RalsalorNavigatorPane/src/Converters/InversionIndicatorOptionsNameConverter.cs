/*
 * Turns an InversionIndicatorOptions value into its localized display text from the project
 * resources, for showing the option in bound views; input of any other type gets a placeholder
 * instead.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Ralsalor.NavigatorPane.Command.Args;
using Ralsalor.NavigatorPane.Properties;

namespace Ralsalor.NavigatorPane.Converters
{
    public class InversionIndicatorOptionsNameConverter : IValueConverter
    {
        private const string NotFound = "???";
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, or a value of another type, returns the placeholder text.
            if (!(value is InversionIndicatorOptions inputValue))
                return NotFound;

            switch (inputValue)
            {
                case InversionIndicatorOptions.Remove:
                    return Resources.InversionIndicatorOptionsRemove;
                case InversionIndicatorOptions.Switch:
                    return Resources.InversionIndicatorOptionsSwitch;
                // None and any value outside the named cases, such as an integer cast to the enum,
                // share the None text.
                case InversionIndicatorOptions.None:
                default:
                    return Resources.InversionIndicatorOptionsNone;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
