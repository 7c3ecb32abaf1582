/*
 * Builds RadGridView data columns from column view models for DynamicColumnsManagerBase, binding
 * each to the row's Data indexer at its position.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls;

namespace Ralsalor.Core.Views.Behavior
{
    public class RadGridViewDynamicColumnsManager : DynamicColumnsManagerBase<RadGridView>
    {
        protected override void AddColumn(RadGridView grid, IColumnViewModel column, int index)
        {
            grid.Columns.Add(CreateColumnFor(column, index, grid));
        }

        private static GridViewDataColumn CreateColumnFor(IColumnViewModel column, int index, FrameworkElement grid)
        {
            var radViewModel = column as IRadColumnViewModel;

            object columnHeader = column.Header;
            // A dynamic column gets its header from the CustomColumnHeading template resource,
            // with the column view model as its data context. Without that resource, the plain
            // header text is kept.
            if (radViewModel != null && radViewModel.IsDynamic)
            {
                var template = grid.TryFindResource("CustomColumnHeading") as ControlTemplate;
                if (template != null)
                {
                    var headerContent = template.LoadContent() as FrameworkElement;
                    headerContent.DataContext = column;
                    columnHeader = headerContent;
                }
            }

            // The binding path follows the index, so index 1 binds to Data[1].
            var gridViewColumn = new GridViewDataColumn
            {
                Header = columnHeader,
                DataMemberBinding = new Binding(string.Format(CultureInfo.CurrentCulture, "Data[{0}]", index))
            };

            if (radViewModel == null)
            {
                return gridViewColumn;
            }

            // Links the new grid column back to its view model, which then reports that column's
            // UniqueName.
            radViewModel.SetGridViewDataColumn(gridViewColumn);

            return gridViewColumn;
        }

        protected override int ColumnsCount(RadGridView grid)
        {
            return grid.Columns.Count;
        }

        protected override void ClearColumns(RadGridView grid)
        {
            grid.Columns.Clear();
        }
    }
}
