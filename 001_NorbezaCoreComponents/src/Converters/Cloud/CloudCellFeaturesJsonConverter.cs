/*
 * Deserializes JSON into the concrete CloudCellFeatures wherever ICloudCellFeatures is requested,
 * because an interface can't be instantiated. A JSON null gives null. Writing is switched off, so
 * the serializer falls back to its default output.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Core.Components.Converters.Cloud
{
    public class CloudCellFeaturesJsonConverter : JsonConverter<ICloudCellFeatures>, IJsonConverter
    {
        public override void WriteJson(JsonWriter writer, ICloudCellFeatures value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override ICloudCellFeatures ReadJson(JsonReader reader, Type objectType, ICloudCellFeatures existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            // Loading the whole object into a JObject lets it be replayed into the new instance.
            // Populate fills members without re-entering this converter for the root object.
            var jObject = JObject.Load(reader);
            var target = new CloudCellFeatures();
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

        public override bool CanWrite => false;

        public JsonConverterType Type => JsonConverterType.Read;
    }
}
