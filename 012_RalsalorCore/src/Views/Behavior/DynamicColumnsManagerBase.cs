/*
 * Shared logic for building grid columns from an IColumnsViewModel, where derived managers supply
 * how to add, count and clear columns for their grid type. ManageColumns replaces the current
 * columns and keeps the grid in step with later changes of the Columns collection. Then it calls
 * ColumnsCreated.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Views.Behavior
{
    public abstract class DynamicColumnsManagerBase<T> : IDynamicColumnsManager
        where T : DependencyObject
    {
        public void ManageColumns(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            T grid = source as T;

            var columnsViewModel = e.NewValue as IColumnsViewModel;

            ClearColumns(grid);

            if (columnsViewModel == null)
            {
                return;
            }

            var columnsCollection = columnsViewModel.Columns;

            int columnIndex = 0;
            foreach (var column in columnsCollection)
            {
                AddColumn(grid, column, columnIndex);
                columnIndex++;
            }           

            // Only Reset and Add are acted on. Other collection actions leave the grid's columns
            // as they are.
            columnsCollection.CollectionChanged += new NotifyCollectionChangedEventHandler((sender, ne) =>
            {
                if (ne.Action == NotifyCollectionChangedAction.Reset)
                {
                    ClearColumns(grid);
                }
                if (ne.Action == NotifyCollectionChangedAction.Add)
                {
                    // New columns take indexes after the existing ones. With three columns, two
                    // added items get 3 and 4 and bind to Data[3] and Data[4].
                    int index = ColumnsCount(grid);
                    foreach (IColumnViewModel newColumn in ne.NewItems)
                    {
                        AddColumn(grid, newColumn, index);
                        index++;
                    }
                }
            });
            
            columnsViewModel.ColumnsCreated();
        }
        protected abstract void AddColumn(T grid, IColumnViewModel column, int index);
        protected abstract int ColumnsCount(T grid);
        protected abstract void ClearColumns(T grid);
    }
}
