namespace Norbeza.Infrastructure.Serializers
{
    /// <summary>
    /// Provides methods for serializing and deserializing objects
    /// </summary>
    public interface ISerializer
    {
        /// <summary>
        /// Serializes the specified object into a json string
        /// </summary>
        /// <typeparam name="T">The type of object to serialize</typeparam>
        /// <param name="item">The serialized object</param>
        /// <returns>JSON</returns>
        string Serialize<T>(T item)
            where T : class;

        /// <summary>
        /// Deserializes the specified serialized object
        /// </summary>
        /// <typeparam name="T">The type of the object to deserialize into</typeparam>
        /// <param name="json">The JSON for the object to deserialize.</param>
        /// <returns>Deserialized object based on the JSON string</returns>
        T Deserialize<T>(string json)
            where T : class;
    }
}
