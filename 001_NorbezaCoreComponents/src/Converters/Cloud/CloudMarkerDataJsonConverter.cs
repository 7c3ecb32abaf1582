/*
 * Deserializes ICloudMarkerData as a new CloudMarkerData populated from the JSON object, returning
 * null for a JSON null. With CanWrite false, output comes from the serializer's defaults.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Core.Components.Converters.Cloud
{
    public class CloudMarkerDataJsonConverter : JsonConverter<ICloudMarkerData>, IJsonConverter
    {
        public override void WriteJson(JsonWriter writer, ICloudMarkerData value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override ICloudMarkerData ReadJson(JsonReader reader, Type objectType, ICloudMarkerData existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            // Buffering and then using Populate fills the concrete instance without passing the
            // root object through this converter a second time.
            var jObject = JObject.Load(reader);
            var target = new CloudMarkerData();
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

        public override bool CanWrite => false;

        public JsonConverterType Type => JsonConverterType.Read;
    }
}
