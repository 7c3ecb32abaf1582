/*
 * A marker with its copy count for one print step; LastInSet marks the final bundle of a set, and
 * ContentLength starts at zero.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.TSeriesDevices.Model
{
    public class RalsalorPrintBundle
    {
        public IMarker Marker { get; set; }

        public int Copies { get; set; }

        public bool LastInSet { get; set; }

        public int ContentLength { get; set; }

        public RalsalorPrintBundle(IMarker marker, int copies)
        {
            Marker = marker;
            Copies = copies;
            LastInSet = false;
            ContentLength = 0;
        }
    }
}
