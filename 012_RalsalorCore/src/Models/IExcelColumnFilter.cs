/*
 * Filter made of the values listed for a single column index.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.Models
{
    public interface IExcelColumnFilter
    {
        int ColumnIndex { get; }
        IList<string> FilterValues { get; }
    }
}
