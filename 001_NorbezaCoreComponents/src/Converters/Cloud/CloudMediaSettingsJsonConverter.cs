/*
 * Builds a concrete CloudMediaSettings for any ICloudMediaSettings in incoming JSON and fills it
 * from the object's properties. JSON null stays null. CanWrite is false, so serialization takes
 * the default path.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Core.Components.Converters.Cloud
{
    public class CloudMediaSettingsJsonConverter : JsonConverter<ICloudMediaSettings>, IJsonConverter
    {
        public override void WriteJson(JsonWriter writer, ICloudMediaSettings value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override ICloudMediaSettings ReadJson(JsonReader reader, Type objectType, ICloudMediaSettings existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            // Loading the object first lets Populate replay it into the new instance without
            // sending the root back through this converter.
            var jObject = JObject.Load(reader);
            var target = new CloudMediaSettings();
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

        public override bool CanWrite => false;

        public JsonConverterType Type => JsonConverterType.Read;
    }
}
