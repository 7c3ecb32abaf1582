/*
 * An imported row is its front and back row counts plus its string cells; the factory takes the
 * cells as params.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.DataImport
{
    public interface IDataRowFactory
    {
        IDataRow CreatFor(int frontRows, int backRows, params string[] data);
    }

    public interface IDataRow
    {
        int FrontRows { get; }
        int BackRows { get; }
        IList<string> RowData { get; }
    }
}
