/*
 * A named table read from a source, with its rows, column names and a validity flag.
 */
using System.Collections.Generic;

namespace Ralsalor.Business.Model.DataReaders
{
    public interface IDataResult
    {
        string Name { get; }
        IList<IDataRow> Data { get; }
        IList<string> ColumnNames { get; }
        bool IsValid { get; }
    }
}
