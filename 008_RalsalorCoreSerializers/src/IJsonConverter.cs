namespace Norbeza.Infrastructure.Serializers
{
    /// <summary>
    /// A JSON converter that the serializers collect by its <see cref="Type"/>.
    /// </summary>
    public interface IJsonConverter
    {
        JsonConverterType Type { get; }
    }
}
