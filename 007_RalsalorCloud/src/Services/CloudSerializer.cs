using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Norbeza.Infrastructure.Serializers;

namespace Ralsalor.Cloud.Services
{
  /// <summary>
  /// Converts projects to and from camel-case JSON; the specific kind of each layout cell and text
  /// source is chosen by the converters registered as IJsonConverter.
  /// </summary>
  public class CloudSerializer : ICloudSerializer
  {
    private readonly JsonSerializerSettings _serializerSettings;

    public CloudSerializer(IJsonConverter[] converters)
    {
      _serializerSettings = new JsonSerializerSettings
      {
        TypeNameHandling = TypeNameHandling.None,
        ContractResolver = new CamelCasePropertyNamesContractResolver(),
        Converters = converters.OfType<JsonConverter>().ToList()
      };
    }

    public string Serialize<T>(T item) where T : class
    {
      return JsonConvert.SerializeObject(item, _serializerSettings);
    }

    public T Deserialize<T>(string json) where T : class
    {
      return JsonConvert.DeserializeObject<T>(json, _serializerSettings);
    }
  }
}
