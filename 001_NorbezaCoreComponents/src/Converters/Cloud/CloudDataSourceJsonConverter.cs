/*
 * Chooses the concrete ICloudComponentDataSource from the numeric "type" property of the JSON
 * object, then fills that instance from the same object. Writing is disabled, so default
 * serialization applies.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Core.Components.Converters.Cloud
{
    public class CloudDataSourceJsonConverter : JsonConverter<ICloudComponentDataSource>, IJsonConverter
    {
        /// <summary>
        /// Evaluates to "type", the lower-cased Type property name, used as the discriminator key.
        /// JObject key lookup is case-sensitive, so a payload using "Type" is not found.
        /// </summary>
        private readonly string _typePropertyName = nameof(CloudComponentVariableDataSource.Type).ToLower();

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, ICloudComponentDataSource value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override ICloudComponentDataSource ReadJson(JsonReader reader, Type objectType, ICloudComponentDataSource existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            var jObject = JObject.Load(reader);
            // Without a discriminator no concrete type can be chosen, so the object is dropped and
            // null returned rather than guessing.
            if (!jObject.ContainsKey(_typePropertyName))
            {
                return null;
            }
            var jToken = jObject[_typePropertyName];
            if (jToken == null)
            {
                return null;
            }
            // The token is read as an int and cast to the enum. The buffered object, discriminator
            // included, is then replayed into the chosen instance.
            var result = DetermineDataSource((DataSourceType)jToken.Value<int>());
            serializer.Populate(jObject.CreateReader(), result);
            return result;
        }

        /// <summary>
        /// Only DataSourceType.Variable maps to the variable source. Every other value, including a
        /// number that matches no enum member, falls through to the text source.
        /// </summary>
        private static ICloudComponentDataSource DetermineDataSource(DataSourceType type)
        {
            switch (type)
            {
                case DataSourceType.Variable:
                    return new CloudComponentVariableDataSource();
                default:
                    return new CloudComponentTextDataSource();
            }
        }

        public JsonConverterType Type => JsonConverterType.Read;
    }
}
