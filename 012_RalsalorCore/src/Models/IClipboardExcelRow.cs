/*
 * One pasted row, split into front and back line lists, with methods that remove empty lines and
 * fix the row.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.Models
{
    public interface IClipboardExcelRow
    {
        IList<string> FrontLines { get; }
        IList<string> BackLines { get; }
        void RemoveEmptyLines();
        void FixRow();
    }
}
