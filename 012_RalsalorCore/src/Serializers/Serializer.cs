/*
 * Converts objects to and from JSON with Json.NET. Each call builds the same settings, so type
 * names written by Serialize can be read back by Deserialize.
 */
using Newtonsoft.Json;

namespace Ralsalor.Core.Serializers
{
    public class Serializer : ISerializer
    {
        public string Serialize<T>(T item) where T : class
        {
            // TypeNameHandling.Auto writes a $type entry only where the runtime type differs from
            // the declared one. For example, a UsbPrinterInfo held in an IPrinterInfo collection
            // gets one, which lets interface-typed items be rebuilt.
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            return JsonConvert.SerializeObject(item, settings);
        }

        public T Deserialize<T>(string json) where T : class
        {
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            return JsonConvert.DeserializeObject<T>(json, settings);
        }
    }
}
