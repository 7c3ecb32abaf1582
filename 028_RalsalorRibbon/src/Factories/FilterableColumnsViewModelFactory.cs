/*
 * Builds a columns view model with one filterable column per column name. Each column's filter
 * choices are the distinct cell values found at that column's position across all rows, in sorted
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.Business.Model.DataReaders;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Ribbon.ViewModels.NewDocument;
using Column = Ralsalor.Core.Views.Behavior.ColumnsViewModel;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Gyári implementáció az <see cref="IFilterableColumnsViewModelFactory"/> interfészhez.
    /// Elkészíti a szűrheő oszlop-nézetmodellt
    /// </summary>
    public class FilterableColumnsViewModelFactory : IFilterableColumnsViewModelFactory
    {
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Létrehoz egy osztálypéldányt a szeparált objektumokkal és szolgáltatásokkal
        /// </summary>
        /// <param name="eventAggregator">Esemény aggregátor</param>
        public FilterableColumnsViewModelFactory(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public IColumnsViewModel CreateFor(IList<IDataRow> dataRows, IList<string> columnNames)
        {
            // The index of each name is used as the cell index, so the column names must line up
            // with the cells in RowData.
            return new Column(columnNames.Select((name, position) => CreateColumnFilter(dataRows, name, position)).ToArray<IColumnViewModel>());
        }

        private IFilterableColumnViewModel CreateColumnFilter(IList<IDataRow> rows, string name, int position)
        {
            // Duplicates are removed before sorting with the default string comparer; for example,
            // cells "b", "a", "b" give the choices "a" and "b".
            var items = rows.Select(row => row.RowData[position]).Distinct()
                .OrderBy(s => s).ToList();

            return new FilterableColumnViewModel(_eventAggregator, name, position, items);
        }
    }
}
