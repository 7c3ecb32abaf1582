/*
 * Reads ICloudProject values as new CloudProject instances populated from the JSON object,
 * returning null for a null token. Because CanWrite is false, writing falls back to the
 * serializer's defaults.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Core.Components.Converters.Cloud
{
    public class CloudProjectJsonConverter : JsonConverter<ICloudProject>, IJsonConverter
    {
        public override void WriteJson(JsonWriter writer, ICloudProject value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override ICloudProject ReadJson(JsonReader reader, Type objectType, ICloudProject existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            // Buffering the object lets Populate copy it into the concrete instance without this
            // converter being invoked again for it.
            var jObject = JObject.Load(reader);
            var target = new CloudProject();
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

        public override bool CanWrite => false;

        public JsonConverterType Type => JsonConverterType.Read;
    }
}
