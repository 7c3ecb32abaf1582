/*
 * Read-only clipboard payload: copied markers as a string, document template and device id.
 */
namespace Ralsalor.NavigatorPane.Service
{
    public interface IMarkersClipboard
    {
        string CopiedMarkers { get; }
        string DocumentTemplate { get; }
        int DeviceId { get; }
    }
}
