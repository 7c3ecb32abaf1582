/*
 * One table row, held as a list of strings along with a front-row count and a back-row count.
 */
using System.Collections.Generic;

namespace Ralsalor.Business.Model.DataReaders
{
    public interface IDataRow
    {
        int FrontRows { get; }
        int BackRows { get; }
        IList<string> RowData { get; }
    }
}
