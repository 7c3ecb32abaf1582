using System.Collections.Generic;
using Ralsalor.Business.Model.DataReaders;
using Ralsalor.Core.Views.Behavior;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Builds the spreadsheet columns, each filterable by its cell values.
    /// </summary>
    public interface IFilterableColumnsViewModelFactory
    {
        IColumnsViewModel CreateFor(IList<IDataRow> dataRows, IList<string> columnNames);
    }
}
