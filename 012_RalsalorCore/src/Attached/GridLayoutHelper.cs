/*
 * Attached properties that rebuild a Grid's column and row definitions from arrays of view-model
 * items. Setting DynamicColumns or DynamicRows on a Grid clears that grid's matching definitions
 * and adds one per array element, in array order, with a star size equal to the item's percentage
 * value. Values set on something other than a Grid, or arrays of the wrong element type, are
 * stored but leave the layout unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Attached
{
    public static class GridLayoutHelper
    {
        public static readonly DependencyProperty DynamicColumnsProperty =
            DependencyProperty.RegisterAttached("DynamicColumns", typeof(Array),
                typeof(GridLayoutHelper), new PropertyMetadata(null, DynamicColumnsChanged));

        private static void DynamicColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null value, or an array that is not an IDynamicGridColumn array, returns here
            // before Clear, so the previous columns stay.
            if (!(d is Grid grid) || !(e.NewValue is IDynamicGridColumn[] dynamicColumns))
                return;

            grid.ColumnDefinitions.Clear();

            foreach (var column in dynamicColumns)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength((double)column.PercentageWidth, GridUnitType.Star)
                });
            }

        }

        public static void SetDynamicColumns(DependencyObject element, Array value)
        {
            element.SetValue(DynamicColumnsProperty, value);
        }

        public static Array GetDynamicColumns(DependencyObject element)
        {
            return (Array)element.GetValue(DynamicColumnsProperty);
        }

        public static readonly DependencyProperty DynamicRowsProperty =
            DependencyProperty.RegisterAttached(
                "DynamicRows", typeof(Array),
                typeof(GridLayoutHelper), new PropertyMetadata(null, DynamicRowsChanged));

        private static void DynamicRowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Same rule as for columns: a null or wrongly typed value leaves the existing rows in
            // place.
            if (!(d is Grid grid) || !(e.NewValue is IDynamicGridRow[] dynamicRows))
                return;

            grid.RowDefinitions.Clear();

            foreach (var row in dynamicRows)
            {
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength((double)row.PercentageHeight, GridUnitType.Star)
                });
            }

        }

        public static void SetDynamicRows(DependencyObject element, Array value)
        {
            element.SetValue(DynamicRowsProperty, value);
        }

        public static Array GetDynamicRows(DependencyObject element)
        {
            return (Array)element.GetValue(DynamicRowsProperty);
        }
    }
}
