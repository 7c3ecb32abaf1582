/*
 * Pasted table data: its rows, plus the media id and printer id it was processed for.
 */
using System.Collections.Generic;

namespace Ralsalor.Core.Models
{
    public interface IClipboardExcelData
    {
        int MediaId { get; set; }
        int PrinterId { get; set; }
        IList<IClipboardExcelRow> Rows { get; }
    }
}
