/*
 * Attached double? property that sizes a DataGrid's marker column and gives the components column
 * the remaining width. Setting a number applies the layout at once, and the first non-null value
 * also hooks SizeChanged so that each resize repeats it. The grid needs at least four columns.
 */
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Windows;
using System.Windows.Controls;

namespace Ralsalor.NavigatorPane.Helpers
{
    public class NavigatorGridWidthHelper : DependencyObject
    {
        const double CheckBoxColumnWidth = 16d;
        const double ComponentsColumnMargin = 20;
        public static readonly DependencyProperty MarkerColumnWidthProperty =
            DependencyProperty.RegisterAttached(
                "MarkerColumnWidth",
                typeof(double?),
                typeof(NavigatorGridWidthHelper),
                new UIPropertyMetadata(
                    null,
                    MarkerColumnWidthPropertyChanged));

        private static void MarkerColumnWidthPropertyChanged(
            DependencyObject element,
            DependencyPropertyChangedEventArgs args)
        {
            // A null value leaves the grid as it is.
            if (!(args.NewValue is double width))
            {
                return;
            }

            if (!(element is DataGrid dataGrid))
            {
                return;
            }

            if (args.OldValue == null)
            {
                dataGrid.SizeChanged += DataGrid_SizeChanged;
            }

            CheckSize(width, dataGrid);
        }

        /// <summary>
        /// Column 1 gets the marker width plus the check-box width; column 3 gets whatever the
        /// grid's actual width leaves after columns 0 to 2, minus a margin. With width 100, a grid
        /// of 600 and actual widths 30, 116 and 50, column 1 becomes 116 and column 3 becomes 600 -
        /// 196 - 20 = 384 pixels.
        /// </summary>
        private static void CheckSize(double width, DataGrid dataGrid)
        {
            var finalGridWidth = dataGrid.ActualWidth;
            dataGrid.Columns[1].Width = new DataGridLength(width + CheckBoxColumnWidth);
            var finalComponentsWidth = finalGridWidth - dataGrid.Columns[0].ActualWidth - dataGrid.Columns[1].ActualWidth - dataGrid.Columns[2].ActualWidth;
            dataGrid.Columns[3].Width = new DataGridLength(finalComponentsWidth - ComponentsColumnMargin, DataGridLengthUnitType.Pixel);
        }

        private static void DataGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!(sender is DataGrid dataGrid))
            {
                return;
            }

            // The marker width is recovered by subtracting the check-box width from column 1's
            // current width, so a resize keeps the last marker width that was set.
            CheckSize(dataGrid.Columns[1].Width.Value - CheckBoxColumnWidth, dataGrid);
        }

        public static double? GetMarkerColumnWidth(DependencyObject element)
        {
            return (double?)element.GetValue(MarkerColumnWidthProperty);
        }

        public static void SetMarkerColumnWidth(
            DependencyObject element,
            double? value)
        {
            element.SetValue(MarkerColumnWidthProperty, value);
        }
    }
}
