/*
 * A project marker with its placement, copy count, device and document fields, plus key/value data
 * where CloudMarkerData pairs a Guid key with a string value.
 */
using System;
using System.Collections.Generic;

namespace Ralsalor.Cloud.Components
{
  public class CloudMarker
  {
    /// <summary>
    /// Data starts as an empty list so a new marker never has a null list unless a caller assigns
    /// one.
    /// </summary>
    public CloudMarker()
    {
      Data = new List<CloudMarkerData>();
    }

    public int Id { get; set; }

    public int OrderingNumber { get; set; }

    public int Position { get; set; }

    public decimal LengthInMillimeters { get; set; }

    public int NumberOfCopies { get; set; }

    public int MarkerTemplateId { get; set; }

    public int DeviceId { get; set; }

    public int MediaId { get; set; }

    public int MarkingModeId { get; set; }

    public string DocumentName { get; set; }

    public int? DocumentId { get; set; }

    public int DocumentSettings { get; set; }

    public bool IsDocumentTemplate { get; set; }

    public List<CloudMarkerData> Data { get; set; }
  }

  public class CloudMarkerData
  {
    public Guid Key { get; set; }

    public string Value { get; set; }
  }
}
