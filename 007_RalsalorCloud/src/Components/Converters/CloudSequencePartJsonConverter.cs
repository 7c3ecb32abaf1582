/*
 * Reads each sequence part from JSON into a CloudSequencePart, so lists typed by the interface can
 * be filled. No type field is consulted, and writing falls back to Newtonsoft's default rules.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ralsalor.Cloud.Components.Converters
{
  public class CloudSequencePartJsonConverter : JsonConverter<ICloudSequencePart>
  {
    public override bool CanWrite => false;

    public override void WriteJson(JsonWriter writer, ICloudSequencePart value, JsonSerializer serializer)
    {
      throw new NotSupportedException();
    }

    public override ICloudSequencePart ReadJson(JsonReader reader, Type objectType, ICloudSequencePart existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null)
        return null;

      // The object is loaded first so Populate can read it through a new reader that starts at its
      // opening brace.
      var jsonObject = JObject.Load(reader);
      var sequencePart = new CloudSequencePart();

      serializer.Populate(jsonObject.CreateReader(), sequencePart);

      return sequencePart;
    }
  }
}
