/*
 * One part of a variable sequence; the attribute routes JSON reading through the sequence-part
 * converter.
 */
using System;
using Newtonsoft.Json;
using Ralsalor.Cloud.Components.Converters;

namespace Ralsalor.Cloud.Components
{
  [JsonConverter(typeof(CloudSequencePartJsonConverter))]
  public interface ICloudSequencePart
  {
    int Type { get; set; }

    string Text { get; set; }

    Guid ReferenceId { get; set; }

    string SelectedFormat { get; set; }
  }
}
