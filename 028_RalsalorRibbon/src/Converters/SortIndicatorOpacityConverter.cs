/*
 * Turns a collection view and a property name into an opacity for a column's sort indicator: 1
 * when that property is sorted, 0 otherwise.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Ralsalor.Ribbon.Converters
{
    /// <summary>
    /// Конвертер видимости индикатора сортировки колонки.
    /// </summary>
    public class SortIndicatorOpacityConverter : IMultiValueConverter
    {
        /// <inheritdoc />
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If either value is not of the expected type, the result is 0.0 and the indicator
            // stays hidden.
            if (!(values[0] is ICollectionView view && values[1] is string propertyName))
                return default(double);

            // Sort direction does not matter here; an ascending or a descending sort on the
            // property both give 1.0.
            return view.SortDescriptions.Any(description => description.PropertyName == propertyName) ? 1d : 0d;
        }

        /// <inheritdoc />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
