/*
 * Turns a JSON object into the concrete cloud settings class named by its numeric "type" property,
 * for values typed as ICloudComponentSettings. ReadJson buffers the object and reads the number.
 * DetermineSettings then builds an empty instance for it, and the serializer populates that
 * instance from the buffered object. The converter only reads; writing is switched off.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Core.Components.Converters.Cloud
{
    public class CloudSettingsJsonConverter : JsonConverter<ICloudComponentSettings>, IJsonConverter
    {
        /// <summary>
        /// With CanWrite false, Json.NET does not use this converter when writing, so WriteJson is
        /// not reached through serialization.
        /// </summary>
        public override bool CanWrite => false;
        public override void WriteJson(JsonWriter writer, ICloudComponentSettings value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override ICloudComponentSettings ReadJson(JsonReader reader, Type objectType, ICloudComponentSettings existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            // JObject.Load reads the whole object, which leaves the reader positioned past it.
            var jsonObject = JObject.Load(reader);

            // A JSON null or an object with no "type" key yields null rather than an exception.
            // The key is matched ordinally, so "Type" spelled with a capital is not found.
            if (!jsonObject.ContainsKey(_typePropertyName))
                return null;

            var settingsTypeToken = jsonObject[_typePropertyName];

            if (settingsTypeToken == null)
                return null;

            // The cast does not check the number: 9 becomes Hole, while 42 becomes an unnamed
            // SettingsType value that reaches the default branch below.
            var settingsType = (SettingsType)settingsTypeToken.Value<int>();

            var componentSettings = DetermineSettings(settingsType);

            // The original reader has been consumed by JObject.Load, so Populate reads from a
            // fresh reader over the buffered object.
            serializer.Populate(jsonObject.CreateReader(), componentSettings);

            return componentSettings;
        }

        private static ICloudComponentSettings DetermineSettings(SettingsType settingsType)
        {
            switch (settingsType)
            {
                case SettingsType.Frame:
                    return new CloudFrameSettings();
                case SettingsType.DoubleSideFrame:
                    return new CloudDoubleSideFrameSettings();
                case SettingsType.TextBox:
                    return new CloudTextBoxSettings();
                case SettingsType.Image:
                    return new CloudImageSettings();
                case SettingsType.Disabled:
                    return new CloudDisabledSettings();
                case SettingsType.Barcode:
                    return new CloudBarcode1DSettings();
                case SettingsType.BarcodeDataMatrix:
                    return new CloudDataMatrixSettings();
                case SettingsType.BarcodeQr:
                    return new CloudQrCodeSettings();
                case SettingsType.BarcodePdf417:
                    return new CloudPdf417Settings();
                case SettingsType.Hole:
                    return new CloudHoleSettings();
                case SettingsType.IndentHole:
                    return new CloudIndentHoleSettings();
                default:
                    //This is a fallback option
                    return new CloudTextBoxSettings();
            }
        }

        public JsonConverterType Type => JsonConverterType.Cloud;
        /// <summary>
        /// The lower-cased name of the Type property, which is "type". It is computed once for each
        /// converter instance.
        /// </summary>
        private readonly string _typePropertyName = nameof(CloudTextBoxSettings.Type).ToLower();
    }
}
