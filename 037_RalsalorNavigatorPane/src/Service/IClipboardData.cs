/*
 * Exposes one settable slot that holds the current markers clipboard content.
 */
namespace Ralsalor.NavigatorPane.Service
{
    public interface IClipboardData
    {
        IMarkersClipboard Data { get; set; }
    }
}
