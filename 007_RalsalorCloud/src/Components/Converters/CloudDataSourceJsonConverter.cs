/*
 * Reads a text source from JSON by checking its numeric type field, creating the matching class
 * and filling its other fields from the same object. Writing is turned off, so Newtonsoft writes
 * these objects with its default rules, which include the computed Type value.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ralsalor.Cloud.Components.DataSources;

namespace Ralsalor.Cloud.Components.Converters
{
  public class CloudDataSourceJsonConverter : JsonConverter<ICloudDataSource>
  {
    private readonly string _typePropertyName;

    public CloudDataSourceJsonConverter()
    {
      // Gives "type", the same name the camel-case resolver in CloudSerializer writes, and the
      // lookup below is case-sensitive.
      _typePropertyName = nameof(ICloudDataSource.Type).ToLower();
    }

    public override bool CanWrite => false;

    public override void WriteJson(JsonWriter writer, ICloudDataSource value, JsonSerializer serializer)
    {
      throw new NotSupportedException();
    }

    public override ICloudDataSource ReadJson(JsonReader reader, Type objectType, ICloudDataSource existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null)
        return null;

      var jsonObject = JObject.Load(reader);
      // An object without a type field becomes null rather than a guessed class.
      if (!jsonObject.ContainsKey(_typePropertyName))
        return null;

      // A stored 1 becomes Variable; the code is then passed to DetermineDataSource.
      var type = (CloudDataSourceType)jsonObject[_typePropertyName].Value<int>();
      var dataSource = DetermineDataSource(type);

      // Populate fills the new instance from a fresh reader over the loaded object, so the
      // remaining fields land on the chosen class.
      serializer.Populate(jsonObject.CreateReader(), dataSource);

      return dataSource;
    }

    /// <summary>
    /// Any code other than Variable, including unknown numbers such as 7, yields a text source.
    /// </summary>
    private static ICloudDataSource DetermineDataSource(CloudDataSourceType type)
    {
      if (type == CloudDataSourceType.Variable)
        return new CloudVariableDataSource();

      return new CloudTextDataSource();
    }
  }
}
