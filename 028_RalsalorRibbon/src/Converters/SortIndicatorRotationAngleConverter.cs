/*
 * Picks the rotation angle for a column's sort indicator from the view's sort description for the
 * given property: 0 for ascending, 180 for descending, and 0 when the column is unsorted or the
 * inputs are unusable.
 */
using System.Windows.Data;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using Telerik.Windows.Controls;

namespace Ralsalor.Ribbon.Converters
{
    /// <summary>
    /// Возвращает угол поворота иконки индикатора сортировки в зависимости от направления сортировки
    /// </summary>
    public class SortIndicatorRotationAngleConverter : IMultiValueConverter
    {
        /// <inheritdoc />
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(values[0] is ICollectionView view && values[1] is string propertyName))
                return default(double);
            // SortDescription is a struct, so when nothing matches, FirstOrDefault returns a
            // default instance whose PropertyName is null.
            var saa = view.SortDescriptions.FirstOrDefault(description => description.PropertyName == propertyName);
            if (saa.PropertyName == null)
                return default(double);
            // For example, a descending sort on the bound property gives 180.0, which turns the
            // same icon upside down.
            return saa.Direction == System.ComponentModel.ListSortDirection.Ascending ? 0d : 180d;
        }

        /// <inheritdoc />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
