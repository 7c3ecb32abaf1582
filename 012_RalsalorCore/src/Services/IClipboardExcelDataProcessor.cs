/*
 * Turns clipboard text into row data tagged with the given media and printer ids.
 */
using Ralsalor.Core.Models;

namespace Ralsalor.Core.Services
{
    public interface IClipboardExcelDataProcessor
    {
        IClipboardExcelData Process(string content, int mediaId, int printerId);
    }
}
