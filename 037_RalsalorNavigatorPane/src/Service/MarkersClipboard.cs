/*
 * Immutable, serializable snapshot of copied markers held as a string, together with the document
 * template and device id given at construction.
 */
using System;

namespace Ralsalor.NavigatorPane.Service
{
    [Serializable]
    public class MarkersClipboard : IMarkersClipboard
    {
        public MarkersClipboard(string copiedMarkers, string documentTemplate, int deviceId)
        {
            CopiedMarkers = copiedMarkers;
            DocumentTemplate = documentTemplate;
            DeviceId = deviceId;
        }

        public string CopiedMarkers { get; }

        public string DocumentTemplate { get; }

        public int DeviceId { get; }
    }
}
