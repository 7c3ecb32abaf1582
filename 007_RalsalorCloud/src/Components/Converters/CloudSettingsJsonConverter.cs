/*
 * Reads one layout cell from JSON: it looks up the numeric type field, maps the code to a settings
 * class and fills that class from the same object. Because every concrete class is chosen here,
 * adding a new kind of cell needs a new enum value and a new case below. Writing is turned off, so
 * output uses Newtonsoft's default rules and includes each class's computed Type.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ralsalor.Cloud.Components.Settings;

namespace Ralsalor.Cloud.Components.Converters
{
  public class CloudSettingsJsonConverter : JsonConverter<ICloudSettings>
  {
    private readonly string _typePropertyName;

    public CloudSettingsJsonConverter()
    {
      // Gives "type", matching the camel-case name CloudSerializer writes; a field spelled "Type"
      // would not be found.
      _typePropertyName = nameof(ICloudSettings.Type).ToLower();
    }

    public override bool CanWrite => false;

    public override void WriteJson(JsonWriter writer, ICloudSettings value, JsonSerializer serializer)
    {
      throw new NotSupportedException();
    }

    public override ICloudSettings ReadJson(JsonReader reader, Type objectType, ICloudSettings existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null)
        return null;

      var jsonObject = JObject.Load(reader);
      // A cell with no type field becomes null in the template's list instead of a default class.
      if (!jsonObject.ContainsKey(_typePropertyName))
        return null;

      // For example, a stored 8 becomes BarcodeQr and so a CloudBarcodeQrCodeSettings; a stored 5
      // becomes Barcode and a CloudBarcodeSettings.
      var type = (CloudSettingsType)jsonObject[_typePropertyName].Value<int>();
      var settings = DetermineSettings(type);

      // The new object is filled from the loaded JSON; the computed Type property is not settable,
      // so the class chosen above fixes it.
      serializer.Populate(jsonObject.CreateReader(), settings);

      return settings;
    }

    private static ICloudSettings DetermineSettings(CloudSettingsType settingsType)
    {
      switch (settingsType)
      {
        case CloudSettingsType.Frame:
          return new CloudFrameSettings();
        case CloudSettingsType.DoubleSideFrame:
          return new CloudDoubleSidedFrameSettings();
        case CloudSettingsType.TextBox:
          return new CloudTextBoxSettings();
        case CloudSettingsType.Image:
          return new CloudImageSettings();
        case CloudSettingsType.Disabled:
          return new CloudDisabledSettings();
        case CloudSettingsType.Barcode:
          return new CloudBarcodeSettings();
        case CloudSettingsType.BarcodeDataMatrix:
          return new CloudBarcodeDataMatrixSettings();
        case CloudSettingsType.BarcodeQr:
          return new CloudBarcodeQrCodeSettings();
        case CloudSettingsType.BarcodePdf417:
          return new CloudBarcodePdf417Settings();
        // Codes outside the enum, such as 9 or -1, fall back to a text box.
        default:
          return new CloudTextBoxSettings();
      }
    }
  }
}
