/*
 * Carries clipboard rows plus a media id and printer id. Rows starts empty and is filled through
 * the list itself.
 */
using System.Collections.Generic;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.Models
{
    public class ClipboardExcelData : IClipboardExcelData
    {
        public int MediaId { get; set; }

        public int PrinterId { get; set; }

        public IList<IClipboardExcelRow> Rows { get; } = new List<IClipboardExcelRow>();
    }
}
