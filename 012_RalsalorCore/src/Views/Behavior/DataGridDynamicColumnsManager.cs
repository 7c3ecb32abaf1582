/*
 * Builds text columns for a WPF DataGrid from column view models, for use by
 * DynamicColumnsManagerBase.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Views.Behavior
{
    public class DataGridDynamicColumnsManager : DynamicColumnsManagerBase<DataGrid>
    {
        protected override void AddColumn(DataGrid grid, IColumnViewModel column, int index)
        {
            grid.Columns.Add(CreateColumnFor(column, index));
        }

        protected override int ColumnsCount(DataGrid grid)
        {
            return grid.Columns.Count;
        }

        protected override void ClearColumns(DataGrid grid)
        {
            grid.Columns.Clear();
        }

        /// <summary>
        /// Each column binds to the row's Data indexer at its own position. Index 2 gives the path
        /// Data[2] and DisplayIndex 2.
        /// </summary>
        private static DataGridTextColumn CreateColumnFor(IColumnViewModel column, int index)
        {
            // A filterable column passes the view model itself as Header so a header template can
            // bind to it. Other columns get the plain header text.
            if(column is IFilterableColumnViewModel filterableColumnViewModel)
            {
                return new DataGridTextColumn
                {
                    Header = filterableColumnViewModel,
                    DisplayIndex = index,
                    Binding = new Binding(string.Format(CultureInfo.CurrentCulture, "Data[{0}]", index))
                };
            }

            return new DataGridTextColumn
            {
                Header = column.Header,
                DisplayIndex = index,
                Binding = new Binding(string.Format(CultureInfo.CurrentCulture, "Data[{0}]", index))
            };
        }
    }
}
