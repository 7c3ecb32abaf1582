/*
 * One marker in a cloud project. It holds an ordering number and position, length and height in
 * millimetres, copies, and the template, device, media and marking mode ids. It also names its
 * document and whether that document is a template, with an integer DocumentSettings. A hole type
 * shift flag, Guid-keyed data entries and media settings complete it.
 */
using System.Collections.Generic;
using MarkOnline.Core.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudMarker
    {
        int Id { get; set; }
        int OrderingNumber { get; set; }
        int Position { get; set; }
        decimal LengthInMillimeters { get; set; }
        decimal HeightInMillimeters { get; set; }
        int NumberOfCopies { get; set; }
        int MarkerTemplateId { get; set; }
        int DeviceId { get; set; }
        int MediaId { get; set; }
        int MarkingModeId { get; set; }
        string DocumentName { get; set; }
        int DocumentId { get; set; }
        bool IsDocumentTemplate { get; set; }
        bool IsHoleTypeShiftEnabled { get; set; }
        int DocumentSettings { get; set; }
        IList<ICloudMarkerData> Data { get; set; }
        ICloudMediaSettings MediaSettings { get; set; }
    }
}
