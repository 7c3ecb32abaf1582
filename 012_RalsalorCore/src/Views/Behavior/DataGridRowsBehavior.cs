using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Core.Views.Behavior
{
    /// <summary>
    /// Numbers the rows of a standard WPF DataGrid through DataGridRow.Header, using 1-based
    /// indexes.
    /// </summary>
    public static class DataGridRowsBehavior
    {
        public static readonly DependencyProperty DisplayRowNumberProperty =
            DependencyProperty.RegisterAttached("DisplayRowNumber", typeof(bool), typeof(DataGridRowsBehavior),
            new FrameworkPropertyMetadata(false, OnDisplayRowNumberChanged));

        /// <summary>
        /// Every property change overwrites this field, even for false or a non-DataGrid target.
        /// Both handlers read the property and unsubscribe through it, not through the sender.
        /// </summary>
        private static DataGrid _dataGrid;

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

                // LoadingRow also fires when a row container is reused, so the header is rewritten
                // for its new index.
                _dataGrid.LoadingRow += LoadedRowHandler;
                _dataGrid.ItemContainerGenerator.ItemsChanged += ItemsChangedHandler;
            }
        }

        private static void ItemsChangedHandler(object sender, ItemsChangedEventArgs ea)
        {
            if (!GetDisplayRowNumber(_dataGrid))
            {
                _dataGrid.ItemContainerGenerator.ItemsChanged -= ItemsChangedHandler;
                return;
            }

            foreach (DataGridRow row in VisualHelpers.GetVisualChildCollection<DataGridRow>(_dataGrid))
            {
                // GetIndex is 0-based; adding 1 gives the displayed number.
                row.Header = row.GetIndex() + 1;
            }
        }

        private static void LoadedRowHandler(object sender, DataGridRowEventArgs ea)
        {
            if (!GetDisplayRowNumber(_dataGrid))
            {
                if (_dataGrid != null)
                {
                    _dataGrid.LoadingRow -= LoadedRowHandler;
                }
                return;
            }

            // Pad width is the digit count of Items.Count. For example, 12 items turn row 3 into
            // "3 ".
            int lenght = _dataGrid.Items.Count.ToString(CultureInfo.InvariantCulture).Length;

            ea.Row.Header = (ea.Row.GetIndex() + 1).ToString(CultureInfo.InvariantCulture).PadRight(lenght, ' ');
        }
    }
}
