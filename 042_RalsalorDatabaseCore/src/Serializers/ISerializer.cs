/*
 * Converts reference-type objects to strings and back, generic over the type.
 */
namespace Ralsalor.Database.Core.Serializers
{
    public interface ISerializer
    {
        string Serialize<T>(T item) where T : class;

        T Deserialize<T>(string json) where T : class;
    }
}
