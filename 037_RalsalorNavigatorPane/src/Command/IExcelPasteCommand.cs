/*
 * Marker-creating command that can also take its input from clipboard spreadsheet data.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.Models;


namespace Ralsalor.NavigatorPane.Command
{
    public interface IExcelPasteCommand : ICreateMarkerCommand
    {
        void SetFromClipboard(IClipboardExcelData data);
    }
}
