/*
 * One marker entry: its ordering number and position, size in millimetres, copy count and template
 * id, its keyed data values, the ids of its device, media and marking mode, its document details,
 * and its media hole settings. Data starts as an empty list, while MediaSettings stays null until
 * set.
 */
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudMarker : Abstract.ICloudMarker
    {
        public int Id { get; set; }
        public int OrderingNumber { get; set; }
        public int Position { get; set; }
        public decimal LengthInMillimeters { get; set; }
        public decimal HeightInMillimeters { get; set; }
        public int NumberOfCopies { get; set; }
        public int MarkerTemplateId { get; set; }
        public IList<Abstract.ICloudMarkerData> Data { get; set; } = new List<Abstract.ICloudMarkerData>();      
        public int DeviceId { get; set; }
        public int MediaId { get; set; }
        public int MarkingModeId {
            get;
            set;
        }
        public string DocumentName { get; set; }
        public int DocumentId { get; set; }
        public bool IsDocumentTemplate { get; set; }
        public bool IsHoleTypeShiftEnabled { get; set; }
        public int DocumentSettings { get; set; }
        public Abstract.ICloudMediaSettings MediaSettings { get; set; }
    }
}
