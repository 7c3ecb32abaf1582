/*
 * Deserializes ICloudVariableSequencePart into a new CloudVariableSequencePart filled from the
 * JSON object's properties. A JSON null returns null. CanWrite is false, so output comes from
 * default serialization and WriteJson is unreachable through the serializer.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Core.Components.Converters.Cloud
{
    public class CloudSequencePartJsonConverter : JsonConverter<ICloudVariableSequencePart>, IJsonConverter
    {
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, ICloudVariableSequencePart value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override ICloudVariableSequencePart ReadJson(JsonReader reader, Type objectType, ICloudVariableSequencePart existingValue, bool hasExistingValue,
            JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            // The object is loaded whole so Populate can replay it into the concrete part.
            // Populate fills members without re-entering this converter for the root.
            var jObject = JObject.Load(reader);
            var target = new CloudVariableSequencePart();
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

        public JsonConverterType Type => JsonConverterType.Read;
    }
}
