/*
 * Copies a marker into a detached data object. The scalar fields are copied, the template is
 * copied into a new MarkerTemplateDto, and each marker data item becomes a MarkerDataDto that
 * points back at this copy.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.DataTransferObjects
{
    public class MarkerDto : IMarker
    {
        public int Id { get; set; }

        /// <summary>
        /// Get-only, so only a constructor sets it; callers change the list's contents, not the
        /// list.
        /// </summary>
        public IList<IMarkerData> Data { get; }

        public int OrderingNumber { get; set; }

        public int Position { get; set; }

        public int NumberOfCopies { get; set; }

        public decimal LengthInMillimeters { get; set; }

        public IMarkingDocument MarkingDocument { get; set; }

        public IMarkerTemplate MarkerTemplate { get; set; }

        public MarkerDto()
        {
            Data = new List<IMarkerData>();
        }

        public MarkerDto(IMarker marker)
        {
            // As with the other copies, a null source leaves Data null. The owning document is not
            // copied: the document copy sets it.
            if (marker == null) return;

            Id = marker.Id;
            OrderingNumber = marker.OrderingNumber;
            Position = marker.Position;
            NumberOfCopies = marker.NumberOfCopies;
            LengthInMillimeters = marker.LengthInMillimeters;
            MarkerTemplate = marker.MarkerTemplate == null ? null : new MarkerTemplateDto(marker.MarkerTemplate);

            // A null Data on the source gives an empty list. Each copied item's Marker is set to
            // this copy after its constructor runs, overriding any value that constructor gave.
            Data = marker.Data?.Select(e => new MarkerDataDto(e) { Marker = this }).ToList<IMarkerData>() ?? new List<IMarkerData>();
        }
    }
}
