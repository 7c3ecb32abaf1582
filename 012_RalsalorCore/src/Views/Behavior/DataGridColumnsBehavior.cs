/*
 * Attached property that lets a RadGridView or a DataGrid build its columns from a bound
 * IColumnsViewModel. Each change of the property hands the grid and the change data to a columns
 * manager chosen by grid type, which clears the columns and adds new ones.
 */
using System.Windows;

namespace Ralsalor.Core.Views.Behavior
{
    /// <summary>
    /// The behavior responsible for managing columns dynamically by ColumnsViewModel.
    /// </summary>
    /// <example>
    /// <code>
    ///     <DataGrid behaviors:DataGridColumnsBehavior.BindableColumns="{Binding Columns}"/>
    /// </code>
    /// </example>
    public static class DataGridColumnsBehavior
    {
        public static readonly DependencyProperty BindableColumnsProperty =
            DependencyProperty.RegisterAttached("BindableColumns", typeof(IColumnsViewModel), typeof(DataGridColumnsBehavior),
            new UIPropertyMetadata(null, BindableColumnsPropertyChanged));

        public static void SetBindableColumns(DependencyObject element, IColumnsViewModel value)
        {
            element.SetValue(BindableColumnsProperty, value);
        }
        public static IColumnsViewModel GetBindableColumns(DependencyObject element)
        {
            return (IColumnsViewModel)element.GetValue(BindableColumnsProperty);
        }
        private static void BindableColumnsPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            // Any other element type leaves the manager null, so setting the property on it does
            // nothing.
            IDynamicColumnsManager dynamicColumnsManager = null;

            if (source is Telerik.Windows.Controls.RadGridView)
            {
                dynamicColumnsManager = new RadGridViewDynamicColumnsManager();
            }
            if (source is System.Windows.Controls.DataGrid)
            {
                dynamicColumnsManager = new DataGridDynamicColumnsManager();
            }

            if (dynamicColumnsManager != null)
            {
                // A new manager is created on every change, including a change to null, which
                // clears the grid's columns.
                dynamicColumnsManager.ManageColumns(source, e);
            }
        }
    }
}
