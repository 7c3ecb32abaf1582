/*
 * Reads ICloudTextMetadata from JSON by always building a CloudTextMetadata and letting the
 * serializer fill it. A JSON null gives null. Like the settings converter, it cannot write, so
 * Json.NET handles writing itself.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Core.Components.Converters.Cloud
{
    public class CloudTextMetadataJsonConverter : JsonConverter<ICloudTextMetadata>, IJsonConverter
    {
        public override void WriteJson(JsonWriter writer, ICloudTextMetadata value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override ICloudTextMetadata ReadJson(JsonReader reader, Type objectType, ICloudTextMetadata existingValue, bool hasExistingValue,
            JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            // The value is buffered so Populate can read it through a new reader. A token that is
            // not an object makes JObject.Load throw.
            var jsonObject = JObject.Load(reader);

            var textMetadata = new CloudTextMetadata();

            serializer.Populate(jsonObject.CreateReader(), textMetadata);

            return textMetadata;
        }

        public override bool CanWrite => false;

        public JsonConverterType Type => JsonConverterType.Cloud;
    }
}
