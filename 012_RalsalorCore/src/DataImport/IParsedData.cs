/*
 * Result of ConvertToDataRow: the list of imported rows.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.DataImport
{
    public interface IParsedData
    {
        IList<IDataRow> Rows { get; }
    }
}
