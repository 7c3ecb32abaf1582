/*
 * Attached property that shows one-based row numbers in a DataGrid's row headers. Setting it to
 * true subscribes to the grid's LoadingRow event and its item generator's ItemsChanged event.
 * Setting it to false unsubscribes nothing directly; each handler removes itself the next time it
 * runs and finds the property false. ItemsChanged is raised by the generator, so GeneratorGrids
 * maps each generator back to its grid.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Core.Views.Behavior
{
    public static class DataGridRowsBehavior
    {
        public static readonly DependencyProperty DisplayRowNumberProperty =
            DependencyProperty.RegisterAttached("DisplayRowNumber", typeof(bool), typeof(DataGridRowsBehavior),
            new FrameworkPropertyMetadata(false, OnDisplayRowNumberChanged));

        /// <summary>
        /// Every property change overwrites this field, even for false or a non-DataGrid target.
        /// The handlers resolve their grid from the sender instead of reading this field.
        /// </summary>
        private static DataGrid _dataGrid;

        /// <summary>
        /// Weak keys let a generator and its grid be collected even while they are listed here.
        /// </summary>
        private static readonly ConditionalWeakTable<ItemContainerGenerator, DataGrid> GeneratorGrids =
            new ConditionalWeakTable<ItemContainerGenerator, DataGrid>();

        public static bool GetDisplayRowNumber(DependencyObject target)
        {
            return (bool)target.GetValue(DisplayRowNumberProperty);
        }
        public static void SetDisplayRowNumber(DependencyObject target, bool value)
        {
            target.SetValue(DisplayRowNumberProperty, value);
        }

        private static void OnDisplayRowNumberChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            _dataGrid = target as DataGrid;
            if ((bool)e.NewValue == true)
            {
                if (_dataGrid == null)
                {
                    return;
                }

                _dataGrid.LoadingRow += LoadedRowHandler;
                // ConditionalWeakTable.Add throws on an existing key, so any earlier entry for
                // this generator is removed first.
                GeneratorGrids.Remove(_dataGrid.ItemContainerGenerator);
                GeneratorGrids.Add(_dataGrid.ItemContainerGenerator, _dataGrid);
                _dataGrid.ItemContainerGenerator.ItemsChanged += ItemsChangedHandler;
            }
        }

        private static void ItemsChangedHandler(object sender, ItemsChangedEventArgs ea)
        {
            DataGrid dataGrid;
            if (!GeneratorGrids.TryGetValue((ItemContainerGenerator)sender, out dataGrid))
            {
                return;
            }

            if (!GetDisplayRowNumber(dataGrid))
            {
                dataGrid.ItemContainerGenerator.ItemsChanged -= ItemsChangedHandler;
                return;
            }

            // Renumbers every row currently in the visual tree, without padding, so the numbers
            // follow inserts and removals.
            foreach (DataGridRow row in VisualHelpers.GetVisualChildCollection<DataGridRow>(dataGrid))
            {
                row.Header = row.GetIndex() + 1;
            }
        }

        private static void LoadedRowHandler(object sender, DataGridRowEventArgs ea)
        {
            DataGrid dataGrid = (DataGrid)sender;
            if (!GetDisplayRowNumber(dataGrid))
            {
                if (dataGrid != null)
                {
                    dataGrid.LoadingRow -= LoadedRowHandler;
                }
                return;
            }

            // Pads the number to the digit count of the item count. With 120 items, the fifth row
            // gets the header "5  ".
            int lenght = dataGrid.Items.Count.ToString(CultureInfo.InvariantCulture).Length;

            ea.Row.Header = (ea.Row.GetIndex() + 1).ToString(CultureInfo.InvariantCulture).PadRight(lenght, ' ');
        }
    }
}
