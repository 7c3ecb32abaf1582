using System.Collections.Generic;

namespace Ralsalor.Domain.Entities
{
    /// <summary>
    /// Represents a marker, which holds marker template and data to be printed on marking ladder
    /// </summary>
    public interface IMarker
    {
        int Id { get; set; }
        /// <summary>
        /// The list has only a getter, so callers add and remove data entries in place rather than
        /// swapping the whole list.
        /// </summary>
        IList<IMarkerData> Data { get; }
        /// <summary>
        /// OrderingNumber and Position are separate values; code that sorts markers has to pick
        /// which one it means.
        /// </summary>
        int OrderingNumber { get; set; }
        int Position { get; set; }
        /// <summary>
        /// How many times the same marker content is repeated.
        /// </summary>
        int NumberOfCopies { get; set; }
        /// <summary>
        /// Length is a decimal in millimetres, so fractional lengths such as 12.5 are kept exactly.
        /// </summary>
        decimal LengthInMillimeters { get; set; }
        /// <summary>
        /// Back-reference to the owning document; keep it consistent with the document's own marker
        /// list.
        /// </summary>
        IMarkingDocument MarkingDocument { get; set; }
        IMarkerTemplate MarkerTemplate { get; set; }
    }
}
