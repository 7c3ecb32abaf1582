using Newtonsoft.Json.Serialization;

namespace Norbeza.Infrastructure.Serializers
{
    /// <summary>
    /// Binds the type names written into JSON to the types that read them back.
    /// </summary>
    public interface ISerializationMappings : ISerializationBinder
    {
    }
}
