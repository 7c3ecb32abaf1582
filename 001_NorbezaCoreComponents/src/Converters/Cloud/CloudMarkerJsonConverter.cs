/*
 * Reads and writes markers as JSON. Reading buffers the object and populates a new CloudMarker by
 * the serializer's own name matching. Writing is done by hand: a static map built once in the
 * static constructor turns each CloudMarker property name into its camelCase key. WriteJson then
 * emits the scalar fields in a fixed order, followed by the Data items as an array, and finally
 * MediaSettings only when it is set. Unlike the other cloud converters here, CanWrite is true, so
 * the serializer calls WriteJson for markers instead of its default output.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Core.Components.Converters.Cloud
{
    public class CloudMarkerJsonConverter : JsonConverter<ICloudMarker>, IJsonConverter
    {
        /// <summary>
        /// Keyed by the PascalCase property name and valued by the camelCase JSON key. It holds 17
        /// entries and can't be changed after the static constructor.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> NameMap;

        /// <summary>
        /// Lower-cases only the first character and leaves the rest unchanged, so
        /// "MarkerTemplateId" becomes "markerTemplateId" and "Id" becomes "id". It indexes name[0],
        /// so an empty name would throw, which nameof never produces.
        /// </summary>
        private static (string upper, string camel) GetCamelCase(string name)
        {
            var camelCase = $"{char.ToLowerInvariant(name[0])}{name.Substring(1)}";
            return (name, camelCase);
        }
        
        /// <summary>
        /// Runs once before the class is first used. Dictionary.Add throws on a repeated key, so
        /// each property can be registered only once. A property added to CloudMarker has no key
        /// until it is registered here too, and WriteJson's lookup for it would throw
        /// KeyNotFoundException.
        /// </summary>
        static CloudMarkerJsonConverter()
        {
            var nameMap = new Dictionary<string, string>();

            var id = GetCamelCase(nameof(CloudMarker.Id));
            var orderingNumber = GetCamelCase(nameof(CloudMarker.OrderingNumber));
            var position = GetCamelCase(nameof(CloudMarker.Position));
            var lengthInMillimeters = GetCamelCase(nameof(CloudMarker.LengthInMillimeters));
            var heightInMillimeters = GetCamelCase(nameof(CloudMarker.HeightInMillimeters));
            var numberOfCopies = GetCamelCase(nameof(CloudMarker.NumberOfCopies));
            var markerTemplateId = GetCamelCase(nameof(CloudMarker.MarkerTemplateId));
            var deviceId = GetCamelCase(nameof(CloudMarker.DeviceId));
            var mediaId = GetCamelCase(nameof(CloudMarker.MediaId));
            var markingModeId = GetCamelCase(nameof(CloudMarker.MarkingModeId));
            var documentName = GetCamelCase(nameof(CloudMarker.DocumentName));
            var documentId = GetCamelCase(nameof(CloudMarker.DocumentId));
            var isDocumentTemplate = GetCamelCase(nameof(CloudMarker.IsDocumentTemplate));
            var isHoleTypeShiftEnabled = GetCamelCase(nameof(CloudMarker.IsHoleTypeShiftEnabled));
            var documentSettings = GetCamelCase(nameof(CloudMarker.DocumentSettings));
            var data = GetCamelCase(nameof(CloudMarker.Data));
            var mediaSettings = GetCamelCase(nameof(CloudMarker.MediaSettings));
            
            nameMap.Add(id.upper, id.camel);
            nameMap.Add(orderingNumber.upper, orderingNumber.camel);
            nameMap.Add(position.upper, position.camel);
            nameMap.Add(lengthInMillimeters.upper, lengthInMillimeters.camel);
            nameMap.Add(heightInMillimeters.upper, heightInMillimeters.camel);
            nameMap.Add(numberOfCopies.upper, numberOfCopies.camel);
            nameMap.Add(markerTemplateId.upper, markerTemplateId.camel);
            nameMap.Add(deviceId.upper, deviceId.camel);
            nameMap.Add(mediaId.upper, mediaId.camel);
            nameMap.Add(markingModeId.upper, markingModeId.camel);
            nameMap.Add(documentName.upper, documentName.camel);
            nameMap.Add(documentId.upper, documentId.camel);
            nameMap.Add(isDocumentTemplate.upper, isDocumentTemplate.camel);
            nameMap.Add(isHoleTypeShiftEnabled.upper, isHoleTypeShiftEnabled.camel);
            nameMap.Add(documentSettings.upper, documentSettings.camel);
            nameMap.Add(data.upper, data.camel);
            nameMap.Add(mediaSettings.upper, mediaSettings.camel);
            
            // Exposing the map only through a ReadOnlyDictionary keeps the shared static lookup
            // from being changed through NameMap.
            NameMap = new System.Collections.ObjectModel.ReadOnlyDictionary<string, string>(nameMap);
        }

        /// <summary>
        /// The order of the WritePropertyName calls fixes the key order in the output. Keys are
        /// looked up by nameof, so a renamed property stays in step with its map entry.
        /// </summary>
        public override void WriteJson(JsonWriter writer, ICloudMarker value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.Id)]);
            writer.WriteValue(value.Id);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.OrderingNumber)]);
            writer.WriteValue(value.OrderingNumber);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.Position)]);
            writer.WriteValue(value.Position);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.LengthInMillimeters)]);
            writer.WriteValue(value.LengthInMillimeters);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.HeightInMillimeters)]);
            writer.WriteValue(value.HeightInMillimeters);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.NumberOfCopies)]);
            writer.WriteValue(value.NumberOfCopies);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.MarkerTemplateId)]);
            writer.WriteValue(value.MarkerTemplateId);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.DeviceId)]);
            writer.WriteValue(value.DeviceId);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.MediaId)]);
            writer.WriteValue(value.MediaId);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.MarkingModeId)]);
            writer.WriteValue(value.MarkingModeId);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.DocumentName)]);
            writer.WriteValue(value.DocumentName);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.DocumentId)]);
            writer.WriteValue(value.DocumentId);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.IsDocumentTemplate)]);
            writer.WriteValue(value.IsDocumentTemplate);

            writer.WritePropertyName(NameMap[nameof(CloudMarker.IsHoleTypeShiftEnabled)]); 
            writer.WriteValue(value.IsHoleTypeShiftEnabled);
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.DocumentSettings)]);
            writer.WriteValue(value.DocumentSettings);
            
            // Each Data element goes through serializer.Serialize, so any converter registered for
            // its type applies. The array is written even when it has no items.
            writer.WritePropertyName(NameMap[nameof(CloudMarker.Data)]);
            writer.WriteStartArray();
            foreach (var markerData in value.Data)
            {
                serializer.Serialize(writer, markerData);
            }
            writer.WriteEndArray();
            
            // When MediaSettings is null the key is omitted entirely rather than written as null,
            // so the object is closed here and readers see the property absent.
            if (value.MediaSettings == null)
            {
                writer.WriteEndObject();
                return;
            }
            
            writer.WritePropertyName(NameMap[nameof(CloudMarker.MediaSettings)]);
            serializer.Serialize(writer, value.MediaSettings);
            
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reading does not use NameMap. Populate matches JSON keys to CloudMarker members by the
        /// serializer's own rules.
        /// </summary>
        public override ICloudMarker ReadJson(JsonReader reader, Type objectType, ICloudMarker existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            var jObject = JObject.Load(reader);
            var target = new CloudMarker();
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

        /// <summary>
        /// Setting this to true is what makes the serializer call the hand-written WriteJson above.
        /// </summary>
        public override bool CanWrite => true;

        public JsonConverterType Type => JsonConverterType.Read;
    }
}
