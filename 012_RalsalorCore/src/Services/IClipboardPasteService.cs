/*
 * Paste handler that checks a given clipboard data object and pastes it.
 */
namespace Ralsalor.Core.Services
{
    public interface IClipboardPasteService
    {
        bool IsSupported(IDataObjectWrapper dataObject);
        void Paste(IDataObjectWrapper dataObject);
    }
}
