/*
 * Maps JSON for ICloudCellSideFeatures onto a new CloudCellSideFeatures, since the interface has
 * no constructor to call. A JSON null token returns null. CanWrite is false, so output uses the
 * serializer's default handling and WriteJson is not reached.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Core.Components.Converters.Cloud
{
    public class CloudCellSideFeaturesJsonConverter : JsonConverter<ICloudCellSideFeatures>, IJsonConverter
    {
        public override void WriteJson(JsonWriter writer, ICloudCellSideFeatures value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override ICloudCellSideFeatures ReadJson(JsonReader reader, Type objectType, ICloudCellSideFeatures existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            // The object is buffered first so its tokens can be fed to Populate. Populate fills
            // the existing instance rather than deserializing it again through this converter.
            var jObject = JObject.Load(reader);
            var target = new CloudCellSideFeatures();
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

        public override bool CanWrite => false;

        public JsonConverterType Type => JsonConverterType.Read;
    }
}
